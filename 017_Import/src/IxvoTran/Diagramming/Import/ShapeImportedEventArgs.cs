using System;
using System.Xml;

namespace IxvoTran.Diagramming.Import
{
	/// <summary>
	/// The event is fired when the plugin encounters an Shape shape inside an imported diagram.
	/// </summary>
	public class ShapeImportedEventArgs : EventArgs
	{
		private ShapeNode shape;
		private string shapeName;
		private XmlNode shapeXml;

		internal ShapeImportedEventArgs(
			ShapeNode shape,
			string shapeName,
			XmlNode shapeXml)
		{
			// All three values are fixed once the event is raised because no property has a
			// setter.
			this.shape = shape;
			this.shapeName = shapeName;
			this.shapeXml = shapeXml;
		}

		public ShapeNode Shape
		{
			get { return shape; }
		}

		public string ShapeName
		{
			get { return shapeName; }
		}

		/// <summary>
		/// The raw shape XML, which handlers can use to read cells the importer ignores.
		/// </summary>
		public XmlNode ShapeXml
		{
			get { return shapeXml; }
		}
	}
}
