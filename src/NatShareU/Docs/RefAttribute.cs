namespace NatShareU.Docs {

    using System;

    /// <summary>
    /// Reference link.
    /// </summary>
    public sealed class RefAttribute : Attribute {
        /// <summary>
        /// Create a reference link with optional reference keys.
        /// </summary>
        /// <param name="keys">Reference keys, if any.</param>
        public RefAttribute (params string[] keys) { }
    }
}
