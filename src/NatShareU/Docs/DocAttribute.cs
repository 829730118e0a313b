namespace NatShareU.Docs {

    using System;

    /// <summary>
    /// Documentation comment.
    /// Used to apply documentation comments (written in Markdown) on methods, fields, and properties.
    /// </summary>
    public sealed class DocAttribute : Attribute {

        /// <summary>
        /// Create a documentation comment with a description key.
        /// </summary>
        /// <param name="descriptionKey">Description key. Supports Markdown.</param>
        public DocAttribute (string descriptionKey) { }

        /// <summary>
        /// Create a documentation comment with a summary key and a
        /// description key.
        /// </summary>
        /// <param name="summaryKey">Summary key. Supports Markdown.</param>
        /// <param name="descriptionKey">Description key. Supports Markdown.</param>
        public DocAttribute (string summaryKey, string descriptionKey) { }
    }
}
