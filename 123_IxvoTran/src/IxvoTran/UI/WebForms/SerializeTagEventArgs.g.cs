using System;
using System.Web.UI;
using System.Web;
using System.Xml;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Provides information about the SerializeTag event.
    /// </summary>
    public class SerializeTagEventArgs : EventArgs
	{
		private object item;
		private object tag;
		private XmlElement element;
		private XmlPersistContext context;
		private bool isHandled;

		internal SerializeTagEventArgs(
			object item,
			object tag,
			XmlElement element,
			XmlPersistContext context)
		{
			this.item = item;
			this.tag = tag;
			this.element = element;
			this.context = context;
			this.isHandled = false;
		}

		/// <summary>
		/// The item whose tag will be serialized.
		/// </summary>
		public object Item
		{
			get { return item; }
		}

		/// <summary>
		/// The item's tag.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Used for serializing tag values.
		/// </summary>
		/// <remarks>
		/// Use the element's InnerText and InnerXml properties to access or
		/// modify the stored values.
		/// </remarks>
		public XmlElement Element
		{
			get { return element; }
			set { element = value; }
		}

		/// <summary>
		/// Gets or sets whether the item's tag has been serialized to xml.
		/// </summary>
		/// <remarks>
		/// When set to true, the control will not perform default serialization
		/// of the item's tag.
		/// </remarks>
		public bool Handled
		{
			get { return isHandled; }
			set { isHandled = value; }
		}

		/// <summary>
		/// The persistence context.
		/// </summary>
		public XmlPersistContext Context
		{
			get { return context; }
		}
	}
}
