namespace NatShareU.Docs {

    using System;

    /// <summary>
    /// Code example. Used to give examples of proper API consumption.
    /// </summary>
    public sealed class CodeAttribute : Attribute {
        /// <summary>
        /// Create a code example with a usage explanation key.
        /// </summary>
        /// <param name="key">Usage key. Supports Markdown.</param>
        public CodeAttribute (string key) { }
    }
}
