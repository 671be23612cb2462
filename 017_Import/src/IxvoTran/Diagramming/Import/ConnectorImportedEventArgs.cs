using System;
using System.Xml;

namespace IxvoTran.Diagramming.Import
{
	/// <summary>
	/// The event is fired when the plugin encounters an Connector shape inside an imported diagram.
	/// </summary>
	public class ConnectorImportedEventArgs : EventArgs
	{
		private DiagramLink link;
		private string shapeName;
		private XmlNode connectorXml;

		internal ConnectorImportedEventArgs(
			DiagramLink link,
			string shapeName,
			XmlNode connectorXml)
		{
			this.link = link;
			this.shapeName = shapeName;
			this.connectorXml = connectorXml;
		}

		/// <summary>
		/// The diagram link created for the connector; it is fixed at construction because this
		/// property has no setter.
		/// </summary>
		public DiagramLink Link
		{
			get { return link; }
		}

		public string ShapeName
		{
			get { return shapeName; }
		}

		/// <summary>
		/// The connector's source XML, which handlers can read for data the import did not map.
		/// </summary>
		public XmlNode ConnectorXml
		{
			get { return connectorXml; }
		}
	}
}
