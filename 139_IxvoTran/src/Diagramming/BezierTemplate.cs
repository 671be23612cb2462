using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Serialization;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a curve segment defined by four points: two end points and two control points.
	/// </summary>
	public class BezierTemplate : ElementTemplate
	{
		/// <summary>
		/// Eight coordinates in the order start, control 1, control 2, end, as X,Y pairs in percent
		/// of the bounds.
		/// </summary>
		private double[] pts;

		/// <summary>
		/// Initializes an BezierTemplate class.
		/// </summary>
		/// <param name="x1">The X coordinate of the start point, in percentages.</param>
		/// <param name="y1">The Y coordinate of the start point, in percentages.</param>
		/// <param name="x2">The X coordinate of the first control point, in percentages.</param>
		/// <param name="y2">The Y coordinate of the first control point, in percentages.</param>
		/// <param name="x3">The X coordinate of the second control point, in percentages.</param>
		/// <param name="y3">The Y coordinate of the second control point, in percentages.</param>
		/// <param name="x4">The X coordinate of the end point, in percentages.</param>
		/// <param name="y4">The Y coordinate of the end point, in percentages.</param>
		public BezierTemplate(
			double x1, double y1,
			double x2, double y2,
			double x3, double y3,
			double x4, double y4)
		{
			pts = new double[] { x1, y1, x2, y2, x3, y3, x4, y4 };
		}

		/// <summary>
		/// Initializes an BezierTemplate class.
		/// </summary>
		/// <param name="x1">The X coordinate of the start point, in percentages.</param>
		/// <param name="y1">The Y coordinate of the start point, in percentages.</param>
		/// <param name="x2">The X coordinate of the first control point, in percentages.</param>
		/// <param name="y2">The Y coordinate of the first control point, in percentages.</param>
		/// <param name="x3">The X coordinate of the second control point, in percentages.</param>
		/// <param name="y3">The Y coordinate of the second control point, in percentages.</param>
		/// <param name="x4">The X coordinate of the end point, in percentages.</param>
		/// <param name="y4">The Y coordinate of the end point, in percentages.</param>
		/// <param name="color">The color in which to paint the lines.</param>
		/// <param name="width">The lines width.</param>
		public BezierTemplate(
			double x1, double y1,
			double x2, double y2,
			double x3, double y3,
			double x4, double y4,
			System.Windows.Media.Color color,
			double width)
			: this(x1, y1, x2, y2, x3, y3, x4, y4)
		{
			this.Color = color;
			this.Width = width;
		}

		public override object Clone()
		{
			// Gives the clone a new coordinate array, so changes to the clone do not affect this
			// template.
			return new BezierTemplate(pts[0], pts[1], pts[2], pts[3], pts[4], pts[5], pts[6], pts[7])
			{
				Color = this.Color,
				Width = this.Width
			};
		}

		internal override double[] InitData(Rect rc, double rotation)
		{
			double[] data = new double[8];
			UpdateData(rc, data, rotation);
			return data;
		}

		internal override void UpdateData(Rect rc, double[] data, double rotation)
		{
			// Points are rotated in percent space first, then mapped into rc; for example 50% of a
			// 200-wide rect at X 10 gives 110.
			Point[] rotatedPts = new Point[pts.Length / 2];
			for (int i = 0; i < rotatedPts.Length; i++)
			{
				rotatedPts[i] = Utilities.GetRotatedPt(new Point(pts[i * 2], pts[i * 2 + 1]), rotation);
			}

			data[0] = rc.X + rotatedPts[0].X * rc.Width / 100;
			data[1] = rc.Y + rotatedPts[0].Y * rc.Height / 100;
			data[2] = rc.X + rotatedPts[1].X * rc.Width / 100;
			data[3] = rc.Y + rotatedPts[1].Y * rc.Height / 100;
			data[4] = rc.X + rotatedPts[2].X * rc.Width / 100;
			data[5] = rc.Y + rotatedPts[2].Y * rc.Height / 100;
			data[6] = rc.X + rotatedPts[3].X * rc.Width / 100;
			data[7] = rc.Y + rotatedPts[3].Y * rc.Height / 100;
		}

		internal override void UpdatePath(PathFigure path, double[] data)
		{
			Utilities.AddBezier(path, data);
		}

		/// <summary>
		/// Only the control points and the end point are added; the figure must already be at the
		/// start point.
		/// </summary>
		internal override void UpdatePath(PathFigure pf, Size size)
		{
			BezierSegment bs = new BezierSegment();
			bs.Point1 = Utilities.RectPtFromPercent(new Point(pts[2], pts[3]), size);
			bs.Point2 = Utilities.RectPtFromPercent(new Point(pts[4], pts[5]), size);
			bs.Point3 = Utilities.RectPtFromPercent(new Point(pts[6], pts[7]), size);

			pf.Segments.Add(bs);
		}

		internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WritePointF(pts[0], pts[1], "point", xmlElement);
			context.WritePointF(pts[2], pts[3], "point", xmlElement);
			context.WritePointF(pts[4], pts[5], "point", xmlElement);
			context.WritePointF(pts[6], pts[7], "point", xmlElement);
		}

		internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// Elements never returns null, so only a count below four stops the load.
			IEnumerable<XElement> IPts = xmlElement.Elements("point");
			Point[] pt = null;
			if (IPts != null)
			{
				List<Point> loadedpts = new List<Point>();
				foreach (XElement ipt in IPts)
					loadedpts.Add(context.ReadPointF(ipt));
				pt = loadedpts.ToArray();
			}

			// With fewer than four points, the existing coordinates are kept.
			if (pt == null || pt.Length < 4)
				return;

			// Points beyond the first four are ignored.
			pts = new double[] { pt[0].X, pt[0].Y, pt[1].X, pt[1].Y, pt[2].X, pt[2].Y, pt[3].X, pt[3].Y };
		}

		internal override bool OutsideBounds()
		{
			// True when any coordinate lies outside the 0 to 100 percent range.
			for (int i = 0; i < pts.Length; i++)
			{
				if (pts[i] < 0 || pts[i] > 100)
					return true;
			}

			return false;
		}

		internal override bool HitTest(Point point, double[] data, double maxDist)
		{
			Point[] ctrlPts = new Point[]
				{
					new Point(data[0], data[1]),
					new Point(data[2], data[3]),
					new Point(data[4], data[5]),
					new Point(data[6], data[7])
				};

			// data must hold at least eight values, in the layout written by UpdateData.
			return Utilities.DistToBezier(point, ctrlPts, 4) < maxDist;
		}

		internal override void CreatePath(PathFigure figure)
		{
			if (figure == null)
				return;

			// Draws a straight line to the start point before the curve, so it joins the previous
			// segment without a gap.
			var lineSeg = new LineSegment();
			lineSeg.Point = new Point(pts[0], pts[1]);
			figure.Segments.Add(lineSeg);

			Utilities.AddBezier(figure, pts);
		}
		internal override Point StartPoint
		{
			get
			{
				return new Point(pts[0], pts[1]);
			}
		}

		internal Point[] Points
		{
			get
			{
				// Returns a new array each time; changing it does not change the template.
				return new Point[]
				{
					new Point(pts[0], pts[1]),
					new Point(pts[2], pts[3]),
					new Point(pts[4], pts[5]),
					new Point(pts[6], pts[7])
				};
			}
		}

		/// <summary>
		/// The element name used for this template in saved XML.
		/// </summary>
		internal override string XmlName { get { return "bezier"; } }
	}
}
