using System;
using System.Xml;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Lets you handle custom serialization of the tags of individual diagram items.
	/// </summary>
	public class SerializeTagEventArgs : EventArgs
	{
		private object obj;
		private object tag;
		private XmlElement repr;
		private XmlPersistContext context;
		private bool handled;
		/// <summary>
		/// Passed in by the caller as is; it may be null when no property name applies.
		/// </summary>
		private string propName;

		internal SerializeTagEventArgs(
			object obj, object tag, string propName, XmlElement repr,
			XmlPersistContext context)
		{
			this.obj = obj;
			this.tag = tag;
			this.repr = repr;
			this.context = context;
			this.propName = propName;
			// Starts false; a handler sets Handled to true to take over writing the tag.
			this.handled = false;
		}

		/// <summary>
		/// Gets the object whose tag is being serialized.
		/// </summary>
		public object Object
		{
			get { return obj; }
		}

		/// <summary>
		/// Gets or sets the object's tag.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			// Settable, so a handler can replace the tag value before it is written.
			set { tag = value; }
		}

		/// <summary>
		/// Gets or sets the XML element where the actual tag
		/// value is to be serialized.
		/// </summary>
		public XmlElement Representation
		{
			get { return repr; }
			// Settable, so a handler may swap in another element to receive the tag.
			set { repr = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating if the event was handled.
		/// </summary>
		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}

		/// <summary>
		/// Gets the serialization context.
		/// </summary>
		public XmlPersistContext Context
		{
			get { return context; }
		}

		/// <summary>
		/// Gets the provided property name.
		/// </summary>
		public string PropertyName
		{
			get { return propName; }
		}
	}
}
