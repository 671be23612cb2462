namespace IxvoTran.Diagramming.Silverlight
{
    using System;
    using System.Xml.Linq;
	using System.Windows;

    /// <summary>
    /// Provides data for the SerializeTag event.
    /// </summary>
    public class SerializeTagEventArgs : EventArgs
    {
        private object item;
        private object tag;
        private XElement representation;
        private XmlPersistContext context;
        private bool handled;

        /// <summary>
        /// Only library code constructs these arguments. Handlers read or replace Tag and
        /// Representation.
        /// </summary>
        internal SerializeTagEventArgs(
            object item,
            object tag,
            XElement element,
            XmlPersistContext context)
        {
            this.item = item;
            this.tag = tag;
            this.representation = element;
            // Context stays null when a whole diagram is serialized.
            this.context = context;

            // Starts false, and a handler sets it to report that it processed the tag.
            handled = false;
        }

        /// <summary>
        /// Gets a pointer to the DiagramItem or DiagramLink object 
        /// that should be serialized.
        /// </summary>
        public object Object
        {
            get { return item; }
        }

        /// <summary>
        /// Gets or sets the assigned Tag object.
        /// </summary>
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Gets or sets the XML element that represents the tag.
        /// </summary>
        public XElement Representation
        {
            get { return this.representation; }
            set { this.representation = value; }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the 
        /// event has been processed.
        /// </summary>
        public bool Handled
        {
            get { return this.handled; }
            set { this.handled = value; }
        }

        /// <summary>
        /// Gets the context in which the item is being serialized.
        /// </summary>
        /// <remarks>The value of this property equals null 
        /// if you are serializing a diagram.</remarks>
        public XmlPersistContext Context
        {
            get { return context; }
        }
    }
}
