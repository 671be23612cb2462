using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Resources;
using System.Linq;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	///  Represents a Bezier curve element for use in a <see cref="CustomShape"/>.
	/// </summary>
	public class BezierTemplate : ElementTemplate {

		// P0: (pts[0], pts[1])
		// [CortP1: (pts[2], pts[3])]
		// CortP2: (pts[4], pts[5])
		// P1: (pts[6], pts[7])
		// The points are stored as percentage of the shape rect

		private double[] pts;

		/// <summary>
		///  Initializes a new instance of the BezierTemplate class.
		/// </summary>
		/// <param name="x1">X coordinate of the first point.</param>
		/// <param name="y1">Y coordinate of the first point.</param>
		/// <param name="x2">X coordinate of the first control point.</param>
		/// <param name="y2">Y coordinate of the first control point.</param>
		/// <param name="x3">X coordinate of the second control point.</param>
		/// <param name="y3">Y coordinate of the second control point.</param>
		/// <param name="x4">X coordinate of the second point.</param>
		/// <param name="y4">Y coordinate of the second point.</param>
		public BezierTemplate(
			double x1, double y1,
			double x2, double y2,
			double x3, double y3,
			double x4, double y4) {
			// Stores start point, two control points and end point as percentages of the shape
			// rectangle, with 0 to 100 lying inside it.
			pts = new double[8] { x1, y1, x2, y2, x3, y3, x4, y4 };
		}

		/// <summary>
		/// Initializes a new instance of the BezierTemplate class.
		/// </summary>
		/// <param name="x1">X coordinate of the first point.</param>
		/// <param name="y1">Y coordinate of the first point.</param>
		/// <param name="x2">X coordinate of the first control point.</param>
		/// <param name="y2">Y coordinate of the first control point.</param>
		/// <param name="x3">X coordinate of the second control point.</param>
		/// <param name="y3">Y coordinate of the second control point.</param>
		/// <param name="x4">X coordinate of the second point.</param>
		/// <param name="y4">Y coordinate of the second point.</param>
		/// <param name="color">Color of the element.</param>
		/// <param name="width">Width of the element's stroke.</param>
		public BezierTemplate(
			double x1, double y1,
			double x2, double y2,
			double x3, double y3,
			double x4, double y4,
			System.Windows.Media.Color color,
			double width)
			: this(x1,y1,x2,y2,x3,y3,x4,y4) {
			Color = color;
			Width = width;
		}

		/// <summary>
		///  Creates a copy of the object.
		/// </summary>
		/// <returns>A <see cref="BezierTemplate"/> object.</returns>
		public override object Clone() {
			return new BezierTemplate(
				pts[0], pts[1], pts[2], pts[3],
				pts[4], pts[5], pts[6], pts[7])
			{
				Color = Color,
				Width = Width
			};
		}

		internal override double[] InitData(Rect rc, double rotation) {
			double[] data = new double[8];
			UpdateData(rc, data, rotation);
			return data;
		}

		internal override void UpdateData(Rect rc, double[] data, double rotation) {
			// Each percentage point is rotated first and then scaled into rc. Example with no
			// rotation: (50, 25) in a 200 by 80 rect at (10, 10) maps to (110, 30).
			Point[] percs = new Point[pts.Length / 2];
			for (int i = 0; i < percs.Length; i++) {
				percs[i] = Utilities.GetRotatedPt(
					new Point(pts[i * 2], pts[i * 2 + 1]), rotation);
			}

			data[0] = rc.X + percs[0].X * rc.Width / 100;
			data[1] = rc.Y + percs[0].Y * rc.Height / 100;
			data[2] = rc.X + percs[1].X * rc.Width / 100;
			data[3] = rc.Y + percs[1].Y * rc.Height / 100;
			data[4] = rc.X + percs[2].X * rc.Width / 100;
			data[5] = rc.Y + percs[2].Y * rc.Height / 100;
			data[6] = rc.X + percs[3].X * rc.Width / 100;
			data[7] = rc.Y + percs[3].Y * rc.Height / 100;
		}

		internal override void UpdatePath(PathFigure path, double[] data) {
			Utilities.AddBezier(path, data);
		}

		internal override void UpdatePath(PathFigure pf, Size size) {
			BezierSegment bezierSegment = new BezierSegment();
			// The start point is skipped because the figure's current point already serves as the
			// curve start.
			bezierSegment.Point1 = Utilities.RectPtFromPercent(
				new Point(pts[2], pts[3]), size);
			bezierSegment.Point2 = Utilities.RectPtFromPercent(
				new Point(pts[4], pts[5]), size);
			bezierSegment.Point3 = Utilities.RectPtFromPercent(
				new Point(pts[6], pts[7]), size);

			pf.Segments.Add(bezierSegment);
		}

		internal override void SaveToXml(XElement xmlElement, XmlPersistContext context) {
			base.SaveToXml(xmlElement, context);

			context.WritePointF(pts[0], pts[1], "point", xmlElement);
			context.WritePointF(pts[2], pts[3], "point", xmlElement);
			context.WritePointF(pts[4], pts[5], "point", xmlElement);
			context.WritePointF(pts[6], pts[7], "point", xmlElement);
		}

		internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context) {
			base.LoadFromXml(xmlElement, context);

			// Reads every "point" child in order; only the first four are used.
			var items = xmlElement.Elements( "point" );
			Point[] pts = null;
			if( items != null ) {
				var list = new List<Point>();
				foreach( var current in items )
					list.Add( context.ReadPointF( current ) );
				pts = list.ToArray();
			}
			// Fewer than four points leaves the existing coordinates untouched instead of failing.
			if (pts == null || pts.Length < 4) return;

			this.pts = new double[] {
				pts[0].X, pts[0].Y,
				pts[1].X, pts[1].Y,
				pts[2].X, pts[2].Y,
				pts[3].X, pts[3].Y
			};
		}

		internal override bool OutsideBounds () {
			for (int i=0; i<pts.Length; i++) {
				// Any coordinate below 0 or above 100 lies outside the shape rectangle.
				if (pts[i] < 0 || pts[i] > 100)
					return true;
			}

			return false;
		}

		internal override bool HitTest (Point point, double[] data, double maxDist) {
			Point[] percs = new Point[]{
				new Point(data[0], data[1]),
				new Point(data[2], data[3]),
				new Point(data[4], data[5]),
				new Point(data[6], data[7])};

			// Data holds absolute coordinates from UpdateData, so maxDist is in the same units as
			// point.
			return Utilities.DistToBezier(point, percs, 4) < maxDist;
		}

		/// <summary>
		/// Adds the element to a path figure.
		/// </summary>
		/// <param name="figure">The figure.</param>
		internal override void CreatePath(PathFigure figure) {
			if (figure == null)
				return;

			// Draws a line to the start point first so the curve joins the figure's previous end,
			// using raw percentage values.
			LineSegment lineSegment = new LineSegment();
			lineSegment.Point = new Point(pts[0], pts[1]);

			figure.Segments.Add(lineSegment);
			Utilities.AddBezier(figure, pts);
		}

		internal override Point StartPoint {
			get {
				return new Point(pts[0], pts[1]);
			}
		}

		internal Point[] Points { 
			get { 
				// A new array is built on each call, so changing it leaves the template untouched.
				return new Point[]{
					new Point(pts[0], pts[1]),
					new Point(pts[2], pts[3]),
					new Point(pts[4], pts[5]),
					new Point(pts[6], pts[7])};
			}
		}

		internal override string XmlName {
			get { return "bezier"; }
		}
	}
}
