using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// A <see cref="LineTemplate"/> is basic shape that is used in the definition of visual patterns
	/// for <see cref="AnchorPoint">anchor points</see>. A line is a set of two points with specified coordinates.
	/// </summary>
	/// <seealso cref="AnchorPoint"/>
	public class LineTemplate : ElementTemplate
	{
		/// <summary>
		/// Holds x1, y1, x2, y2 as percentages of the target rectangle. Values from 0 to 100 lie
		/// inside it.
		/// </summary>
		double[] pts;

		/// <summary>
		/// Initializes a new instance of the <see cref="LineTemplate" /> class.
		/// </summary>
		/// <param name="x1">The x-coordinate of the first point.</param>
		/// <param name="y1">The y-coordinate of the first point.</param>
		/// <param name="x2">The x-coordinate of the second point.</param>
		/// <param name="y2">The y-coordinate of the second point.</param>
		public LineTemplate(double x1, double y1, double x2, double y2)
		{
			pts = new double[] { x1, y1, x2, y2 };
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineTemplate" /> class.
		/// </summary>
		/// <param name="x1">The x-coordinate of the first point.</param>
		/// <param name="y1">The y-coordinate of the first point.</param>
		/// <param name="x2">The x-coordinate of the second point.</param>
		/// <param name="y2">The y-coordinate of the second point.</param>
		/// <param name="color">The color.</param>
		/// <param name="width">The width.</param>
		public LineTemplate(double x1, double y1, double x2, double y2, Color color, double width)
			:
			this(x1, y1, x2, y2)
		{
			Color = color;
			Width = width;
		}

		/// <summary>
		/// Creates a clone of the element template.
		/// </summary>
		/// <returns>
		/// The newly created <see cref="ElementTemplate">element template</see>.
		/// </returns>
		public override object Clone()
		{
			// A new array is built, so the clone never shares coordinates with this template.
			return new LineTemplate(pts[0], pts[1], pts[2], pts[3])
			{
				Color = Color,
				Width = Width
			};
		}

		internal override double[] InitData(Rect rc, double rotation)
		{
			double[] data = new double[4];
			UpdateData(rc, data, rotation);
			return data;
		}

		internal override void UpdateData(Rect rc, double[] data, double rotation)
		{
			// Rotation is applied to the percentage coordinates before they are scaled to the
			// rectangle.
			Point[] pt = new Point[pts.Length / 2];
			for (int i = 0; i < pt.Length; i++)
				pt[i] = Utilities.GetRotatedPt(new Point(
					pts[i * 2],
					pts[i * 2 + 1]), rotation);

			// Percentages scale to the rectangle. With rc at (10, 20) sized 200 by 100, a point at
			// (50, 25) maps to (110, 45).
			data[0] = rc.X + pt[0].X * rc.Width / 100;
			data[1] = rc.Y + pt[0].Y * rc.Height / 100;
			data[2] = rc.X + pt[1].X * rc.Width / 100;
			data[3] = rc.Y + pt[1].Y * rc.Height / 100;
		}

		internal override void UpdatePath(PathFigure path, double[] data)
		{
			Utilities.AddLine(path, data[0], data[1], data[2], data[3]);
		}

		internal override void UpdatePath(PathFigure pf, Size size)
		{
			// Only a segment to the end point is added. The figure's start is expected to hold the
			// first point.
			Point pt = Utilities.RectPtFromPercent(new Point(pts[2], pts[3]), size);
			LineSegment line = new LineSegment();
			line.Point = pt;
			Utilities.Add(pf, line);
		}

		internal override bool OutsideBounds()
		{
			// Any coordinate below 0 or above 100 counts. Exactly 0 or 100 is inside.
			for (int i = 0; i < pts.Length; i++)
				if (pts[i] < 0 || pts[i] > 100)
					return true;
			return false;
		}

		internal override bool HitTest(Point point, double[] data, double maxDist)
		{
			Point[] pp = new Point[2]
			{
				new Point(data[0], data[1]),
				new Point(data[2], data[3])
			};
			return Utilities.DistToPolyline(point, pp, 2) < maxDist;
		}

		internal override void CreatePath(PathFigure figure)
		{
			if (figure == null)
				return;

			LineSegment line = new LineSegment();
			// Unlike the size-based overload, the raw percentage values are used without scaling.
			line.Point = new Point(pts[2], pts[3]);
			figure.Segments.Add(line);
		}

		internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			// Both points share one element name, so the loader relies on their order.
			context.WritePointF(pts[0], pts[1], "point", xmlElement);
			context.WritePointF(pts[2], pts[3], "point", xmlElement);
		}

		internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			var elements = xmlElement.Elements("point");
			Point[] pts = null;
			if (elements != null)
			{
				List<Point> loadedPoints = new List<Point>();
				foreach (XElement pointElement in elements)
					loadedPoints.Add(context.ReadPointF(pointElement));
				pts = loadedPoints.ToArray();
			}

			// With fewer than two points the current coordinates stay. Points beyond the second
			// are ignored.
			if (pts == null || pts.Length < 2)
				return;

			this.pts = new double[] { pts[0].X, pts[0].Y, pts[1].X, pts[1].Y };
		}

		internal override Point StartPoint
		{
			get { return new Point(pts[0], pts[1]); }
		}

		internal Point EndPoint
		{
			get { return new Point(pts[2], pts[3]); }
		}

		internal override string XmlName
		{
			get { return "line"; }
		}
	}
}
