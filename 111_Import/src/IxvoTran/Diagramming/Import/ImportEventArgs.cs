using System;
using System.Xml;
using IxvoTran.Diagramming;
using SM = System.Math;

namespace IxvoTran.Diagramming.Import
{
    /// <summary>
    /// Provides data about an imported connector.
    /// </summary>
    public class ConnectorImportedEventArgs : EventArgs
    {
        DiagramLink link;
        string shapeName;
        XmlNode connectorXml;

        internal ConnectorImportedEventArgs(
            DiagramLink link, string shapeName, XmlNode connectorXml)
        {
            this.link = link;
            this.shapeName = shapeName;
            this.connectorXml = connectorXml;
        }

        /// <summary>
        /// Gets the diagram link that has been imported.
        /// </summary>
        public DiagramLink Link
        {
            get { return link; }
        }

        /// <summary>
        /// Gets the name of the shape from which the connector has been
        /// imported.
        /// </summary>
        public string ShapeName
        {
            get { return shapeName; }
        }

        /// <summary>
        /// Gets the original imported XML containing the connector.
        /// </summary>
        public XmlNode ConnectorXml
        {
            get { return connectorXml; }
        }
    }

    /// <summary>
    /// Provides data about an imported shape.
    /// </summary>
    public class ShapeImportedEventArgs : EventArgs
    {
        ShapeNode shape;
        string shapeName;
        XmlNode shapeXml;

        internal ShapeImportedEventArgs(
            ShapeNode shape, string shapeName, XmlNode shapeXml)
        {
            this.shape = shape;
            this.shapeName = shapeName;
            this.shapeXml = shapeXml;
        }

        /// <summary>
        /// Gets the shape that has been imported.
        /// </summary>
        public ShapeNode Shape
        {
            get { return shape; }
        }

        /// <summary>
        /// Gets the name of the imported shape.
        /// </summary>
        public string ShapeName
        {
            get { return shapeName; }
        }

        /// <summary>
        /// Gets the original imported XML containing the shape.
        /// </summary>
        public XmlNode ShapeXml
        {
            get { return shapeXml; }
        }
    }

    /// <summary>
    /// Provides data about an imported group.
    /// </summary>
    public class GroupImportedEventArgs : EventArgs
    {
        Group group;

        internal GroupImportedEventArgs(Group group)
        {
            this.group = group;
        }

        /// <summary>
        /// Gets the imported diagram group.
        /// </summary>
        public Group Group
        {
            get { return group; }
        }
    }

    /// <summary>
    /// Provides information about imported diagram item.
    /// </summary>
    public class ImportItemEventArgs : EventArgs
    {
        DiagramItem item;
        XmlNode shapeXml;
        XmlNode masterXml;
        XmlNamespaceManager ns;
        string masterName;

        internal ImportItemEventArgs(
            XmlNode shapeXml,
            XmlNode masterXml,
            string masterName,
            DiagramItem item,
            XmlNamespaceManager ns)
        {
            this.shapeXml = shapeXml;
            this.masterXml = masterXml;
            this.item = item;
            this.masterName = masterName;
            this.ns = ns;
        }

        /// <summary>
        /// Gets the XML Node that defines the instance of the shape master.
        /// </summary>
        public XmlNode ShapeXml
        {
            get { return shapeXml; }
        }

        /// <summary>
        /// Gets the XML node that defines the shape master.
        /// </summary>
        public XmlNode MasterXml
        {
            get { return masterXml; }
        }

        /// <summary>
        /// Gets or sets the imported item.
        /// </summary>
        public DiagramItem Item
        {
            get { return item; }
            set { item = value; }
        }

        /// <summary>
        /// Gets the namespace manager that can be used to select namespace qualified nodes from inside the XML node.
        /// </summary>
        public XmlNamespaceManager NamespaceManager
        {
            get { return ns; }
        }

        /// <summary>
        /// Gets the shape master name.
        /// </summary>
        public string MasterName
        {
            get { return masterName; }
        }
    }
}
