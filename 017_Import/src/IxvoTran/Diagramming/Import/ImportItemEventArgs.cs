using System;
using System.Xml;

namespace IxvoTran.Diagramming.Import
{
	/// <summary>
	/// The event is fired for each item that is about to be added and completes its import.
	/// It allows the user to do post-processing, for example provide additional formatting.
	/// </summary>
	public class ImportItemEventArgs : EventArgs
	{
		private DiagramItem item;
		private XmlNode shapeXml;
		private XmlNode masterXml;
		private XmlNamespaceManager ns;
		private string masterName;

		internal ImportItemEventArgs(
			XmlNode shapeNode,
			XmlNode masterNode,
			string masterName,
			DiagramItem item,
			XmlNamespaceManager ns)
		{
			// The shape and master nodes are kept so that handlers can read extra data when
			// formatting the item.
			this.shapeXml = shapeNode;
			this.masterXml = masterNode;
			this.item = item;
			this.masterName = masterName;
			this.ns = ns;
		}

		public XmlNode ShapeXml
		{
			get { return shapeXml; }
		}

		public XmlNode MasterXml
		{
			get { return masterXml; }
		}

		/// <summary>
		/// This is the only writable member, so a handler can swap in a different item to be added.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
			set { item = value; }
		}

		/// <summary>
		/// XPath queries against ShapeXml or MasterXml need this manager to resolve the file's
		/// namespace prefixes.
		/// </summary>
		public XmlNamespaceManager NamespaceManager
		{
			get { return ns; }
		}

		public string MasterName
		{
			get { return masterName; }
		}
	}
}
