using System;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A marker definition: the geometry of its shapes and how it is placed on a path.
	/// </summary>
	public class SvgMarker : SvgElement
	{
		public SvgMarker()
		{
		}

		public SvgMarker(Svg parent)
			: base(parent)
		{
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			this.Path = new PathGeometry();

			RefX = SvgHelper.GetDouble(xmlElement.GetAttribute("refX"));
			RefY = SvgHelper.GetDouble(xmlElement.GetAttribute("refY"));
			MarkerWidth = SvgHelper.GetNumber(xmlElement.GetAttribute("markerWidth"), 3);
			MarkerHeight = SvgHelper.GetNumber(xmlElement.GetAttribute("markerHeight"), 3);

			MarkerUnits = xmlElement.GetAttribute("markerUnits");
			if (MarkerUnits == String.Empty)
				MarkerUnits = "strokeWidth";

			Orient = xmlElement.GetAttribute("orient");

			string viewBox = xmlElement.GetAttribute("viewBox");
			if (viewBox != String.Empty)
			{
				viewBox = viewBox.Replace("-", ",-");
				string[] values = viewBox.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				ViewBox = new Rect(Conversions.ParseDouble(values[0]), Conversions.ParseDouble(values[1]),
					Conversions.ParseDouble(values[2]), Conversions.ParseDouble(values[3]));
			}

			base.LoadFromXml(xmlElement);

			// The geometries of the marker's shapes are joined into its path.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				SvgElement shape = null;
				switch (node.Name)
				{
					case "path": shape = new SvgPath(); break;
					case "line": shape = new SvgLine(); break;
					case "rect": shape = new SvgRect(); break;
					case "circle": shape = new SvgCircle(); break;
					case "ellipse": shape = new SvgEllipse(); break;
					case "polyline": shape = new SvgPolyline(); break;
					case "polygon": shape = new SvgPolygon(); break;
				}

				if (shape != null)
				{
					shape.LoadFromXml((XmlElement)node);
					if (shape.Path != null)
						this.Path.AddGeometry(shape.Path);
				}
			}
			return true;
		}

		public string MarkerUnits { get; set; }

		public double RefX { get; set; }

		public double RefY { get; set; }

		public double MarkerWidth { get; set; }

		public double MarkerHeight { get; set; }

		/// <summary>
		/// "auto" or an angle in degrees.
		/// </summary>
		public string Orient { get; set; }

		public Rect ViewBox { get; set; } = Rect.Empty;
	}
}
