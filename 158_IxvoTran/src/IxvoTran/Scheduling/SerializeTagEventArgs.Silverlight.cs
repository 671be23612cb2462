using System;
using System.Xml.Linq;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides data for the SerializeTag event.
	/// </summary>
	public class SerializeTagEventArgs : EventArgs
	{
		/// <summary>
		/// Handled always starts out false. Handlers may replace Tag and Representation, but Object
		/// and Context stay fixed.
		/// </summary>
		internal SerializeTagEventArgs(
			object obj, object tag, XElement repr, XmlSerializationContext context)
		{
			this.Object = obj;
			this.Tag = tag;
			this.Representation = repr;
			this.Context = context;
			this.Handled = false;
		}

		/// <summary>
		/// Gets the object being serialized.
		/// </summary>
		public object Object { get; private set; }

		/// <summary>
		/// Gets or sets the Tag being serialized.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// Gets or sets the Xml for this tag.
		/// </summary>
		public XElement Representation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the event has been handled.
		/// </summary>
		public bool Handled { get; set; }

		/// <summary>
		/// Gets the context of the Xml serialization.
		/// </summary>
		public XmlSerializationContext Context { get; private set; }
	}
}
