using System;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Enables control over the way an object is serialized using XmlSerializer.
    /// </summary>
    public class SerializeTagEventArgs : EventArgs
    {
        /// <summary>
        /// The handler can replace Tag, Representation and Handled; the item, context and property
        /// name stay read-only.
        /// </summary>
        private object item;
        private object tag;
        private XElement representation;
        private XmlPersistContext context;
        private bool handled;
        private string propertyName;

        /// <summary>
        /// Handled starts as false, so the event counts as unhandled until a handler sets it.
        /// </summary>
        internal SerializeTagEventArgs(object item, object tag, string propertyName, XElement element, XmlPersistContext context)
        {
            this.item = item;
            this.tag = tag;
            this.representation = element;
            this.context = context;
            this.propertyName = propertyName;
            this.handled = false;
        }

        /// <summary>
        /// Gets the object being serialized.
        /// </summary>
        public object Object
        {
            get { return this.item; }
        }

        /// <summary>
        /// Gets or sets the tag object.
        /// </summary>
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Gets or sets the XML serialized representation of the object.
        /// </summary>
        public XElement Representation
        {
            get { return this.representation; }
            // A handler may swap in a different element; the serializer is expected to use
            // whatever value remains after the event.
            set { this.representation = value; }
        }

        /// <summary>
        /// Gets or sets whether this event has been handled.
        /// </summary>
        public bool Handled
        {
            get { return this.handled; }
            set { this.handled = value; }
        }

        /// <summary>
        /// Gets the serialization context.
        /// </summary>
        public XmlPersistContext Context
        {
            get { return this.context; }
        }

        /// <summary>
        /// Gets the name of the XML property being serialized.
        /// </summary>
        public string PropertyName
        {
            get { return this.propertyName; }
        }
    }
}
