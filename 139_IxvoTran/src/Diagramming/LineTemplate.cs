using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Printing;
using System.Windows.Ink;
using System.Xml.Linq;
using IxvoTran.Diagramming;
using IxvoTran.Graphs;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Describes a single line in a shape.
	/// </summary>
	/// <seealso cref="Shape"/>
	/// <seealso cref="PolylineTemplate"/>
	public class LineTemplate : ElementTemplate
	{
		double[] pts;

		/// <summary>
		/// Creates a new <b>LineTemplate</b> object.
		/// </summary>
		/// <param name="x1">X-coordinate of the line's start point.</param>
		/// <param name="y1">Y-coordinate of the line's start point.</param>
		/// <param name="x2">X-coordinate of the line's end point.</param>
		/// <param name="y2">Y-coordinate of the line's end point.</param>
		public LineTemplate(double x1, double y1, double x2, double y2)
		{
			pts = new double[] { x1, y1, x2, y2 };
		}

		/// <summary>
		/// Creates a new <b>LineTemplate</b> object given a set of point coordinates, color and width.
		/// </summary>
		/// <param name="x1">X-coordinate of the line's start point.</param>
		/// <param name="y1">Y-coordinate of the line's start point.</param>
		/// <param name="x2">X-coordinate of the line's end point.</param>
		/// <param name="y2">Y-coordinate of the line's end point.</param>
		/// <param name="color">Line color.</param>
		/// <param name="width">Line width.</param>
		public LineTemplate(double x1, double y1, double x2, double y2,
			Color color, double width)
			:this(x1, y1, x2, y2)
		{
			this.Color = color;
			this.Width = width;
		}

		/// <summary>
		/// Creates a copy of the template.
		/// </summary>
		/// <returns>The copy created.</returns>
		public override object Clone()
		{
			return new LineTemplate(
				pts[0], pts[1], pts[2], pts[3])
				{
					Color = this.Color,
					Width = this.Width
				};
		}

		/// <summary>
		/// Returns the line in diagram coordinates as x1, y1, x2, y2, sized for UpdateData.
		/// </summary>
		internal override double[] InitData(Rect rc, double rotation)
		{
			double[] data = new double[4];
			UpdateData(rc, data, rotation);
			return data;
		}

		internal override void UpdateData(Rect rc, double[] data, double rotation)
		{
			// Only the first two rotated points are read below; pts always holds exactly four
			// values here, giving two points.
			Point[] list = new Point[pts.Length / 2];
			for (int i = 0; i < list.Length; ++i)
				list[i] = Utilities.GetRotatedPt(
					new Point(pts[i * 2], pts[i * 2 + 1]), rotation);

			// Template points are percentages of the bounding rect, rotated first and then scaled,
			// so 50,0 in a rect at X=10, Width=200 lands at X 10+50*200/100 = 110.
			data[0] = rc.X + list[0].X * rc.Width / 100;
			data[1] = rc.Y + list[0].Y * rc.Height / 100;
			data[2] = rc.X + list[1].X * rc.Width / 100;
			data[3] = rc.Y + list[1].Y * rc.Height / 100;
		}

		internal override void UpdatePath(PathFigure path, double[] data)
		{
			Utilities.AddLine(path, data[0], data[1], data[2], data[3]);
		}

		internal override void UpdatePath(PathFigure pf, Size size)
		{
			// Only the end point is added, because the figure is expected to sit at the line's
			// start already, as the previous element's end or the figure's start.
			Point p1 = Utilities.RectPtFromPercent(new Point(pts[2], pts[3]), size);

			LineSegment seg = new LineSegment();
			seg.Point = p1;

			Utilities.Add(pf, seg);
		}

		/// <summary>
		/// Any coordinate below 0 or above 100 puts the line outside the item's bounding rect.
		/// </summary>
		internal override bool OutsideBounds()
		{
			for (int i = 0; i < pts.Length; i++)
				if (pts[i] < -0 || pts[i] > 100)
					return true;

			return false;
		}

		internal override bool HitTest(Point point, double[] data, double maxDist)
		{
			Point[] list = new Point[2];
			list[0] = new Point(data[0], data[1]);
			list[1] = new Point(data[2], data[3]);

			// The hit succeeds only when the distance is strictly less than maxDist; a point at
			// exactly maxDist misses.
			return Utilities.DistToPolyline(point, list, 2) < maxDist;
		}

		internal override void CreatePath(PathFigure figure)
		{
			if (figure == null)
				return;

			LineSegment segment = new LineSegment();
			// The raw percentage coordinates go into the segment unscaled, unlike the Size
			// overload of UpdatePath.
			segment.Point = new Point(pts[2], pts[3]);
			figure.Segments.Add(segment);
		}

		internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			// Two "point" children are written in order, start then end, and LoadFromXml reads
			// them back in the same order.
			context.WritePointF(pts[0], pts[1], "point", xmlElement);
			context.WritePointF(pts[2], pts[3], "point", xmlElement);
		}

		internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// load and check validity of point coordinates
			var xmlPoints = xmlElement.Elements("point");
			Point[] loadPts = null;
			if (xmlPoints != null)
			{
				var list = new List<Point>();
				foreach (var xmlPoint in xmlPoints)
					list.Add(context.ReadPointF(xmlPoint));
				loadPts = list.ToArray();
			}

			// With fewer than two points the existing coordinates stay unchanged, and any points
			// after the second are ignored.
			if (loadPts == null || loadPts.Length < 2)
				return;

			// apply loaded template properties
			this.pts = new double[] { loadPts[0].X, loadPts[0].Y, loadPts[1].X, loadPts[1].Y };
		}

		internal override Point StartPoint 
		{
			get
			{
				return new Point(pts[0], pts[1]);
			}
		}

		internal Point EndPoint
		{
			get
			{
				return new Point(pts[2], pts[3]);
			}
		}

		internal override string XmlName
		{
			get
			{
				return "line";
			}
		}
	}
}
