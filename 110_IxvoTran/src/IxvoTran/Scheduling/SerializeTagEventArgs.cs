using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Passed to <see cref="XmlSerializationContext.SerializeTag"/> and <see cref="XmlSerializationContext.DeserializeTag"/> events.
	/// </summary>
	public class SerializeTagEventArgs : EventArgs
	{
		/// <summary>
		/// Handled always starts false, so default processing runs unless a handler opts out.
		/// </summary>
		internal SerializeTagEventArgs(object obj, object tag, System.Xml.XmlElement rep, XmlSerializationContext ctx)
		{
			this.obj = obj;
			this.tag = tag;
			this.rep = rep;
			this.ctx = ctx;
			this.handled = false;
		}

		/// <summary>
		/// Gets the object which Tag property must be serialized.
		/// </summary>
		public object Object
		{
			get { return obj; }
		}
		private object obj;

		/// <summary>
		/// The object preceding the <b>tag</b> element when serializing and the object following it when deserializing. Can be changed in an event handler.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
		private object tag;

		/// <summary>
		/// The xml node corresponding to the <b>tag</b> element when serializing and the node to deserialize from. Can be changed in an event handler.
		/// </summary>
		public System.Xml.XmlElement Representation
		{
			get { return rep; }
			set { rep = value; }
		}		
		private System.Xml.XmlElement rep;

		/// <summary>
		/// Prevents further processing of the node. If you set <b>tag</b> through <see cref="XmlSerializationContext.DeserializeTag"/>, the <see cref="Representation"/> node will be ignored.
		/// </summary>
		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}
		private bool handled;

		/// <summary>
		/// Gets the context of the serialization/deserialization operation.
		/// </summary>
		public XmlSerializationContext Context
		{
			get { return ctx; }
		}
		private XmlSerializationContext ctx;

	}
}
