namespace IxvoTran.Excel
{
    using System;

    /// <summary>
    /// Associates a field with the name used for it in the document markup.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class XmlNameAttribute : Attribute
    {
        /// <summary>
        /// The name is stored as given; null or empty is accepted and not checked here.
        /// </summary>
        public XmlNameAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Settable so callers can also set the name after construction.
        /// </summary>
        public string Name { get; set; }
    }
}
