using System;

namespace IxvoTran
{
    /// <summary>
    /// Specifies the name of a simple data type when serializing it
    /// with an XmlSerializer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, Inherited = false, AllowMultiple = false)]
    public sealed class XmlElementNameAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the XmlElementNameAttribute class.
        /// </summary>
        public XmlElementNameAttribute(string name)
        {
            // Set only here, so the name stays fixed once built; null is stored as given. The
            // attribute fits enums only, once each.
            this.Name = name;
        }

        /// <summary>
        /// Gets the element name.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }
    }
}
