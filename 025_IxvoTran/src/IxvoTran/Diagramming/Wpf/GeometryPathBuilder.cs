/*
 * Turns a stream of drawing commands from a Vsx geometry visitor into a WPF PathGeometry,
 * converting each coordinate from inches into the diagram's measure unit. MoveTo starts a new
 * PathFigure and records its first point. LineTo, EllipticalArcTo, ArcTo and PolylineTo append
 * segments to the current figure and move the pen position (cx, cy); they do nothing until a
 * figure exists. Ellipse starts a figure itself when none exists. A figure is marked closed only
 * when CloseFigureIfAtStart runs, on the next MoveTo or an explicit call, and finds the pen back
 * at the figure's start.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Adapts image style visitor interface to WPF Geometry.
	/// </summary>
	class GeometryPathBuilder : Vsx.GeometryVisitor
	{
		public PathGeometry Path
		{
			get { return path; }
			set { path = value; }
		}
		PathGeometry path;

		Diagram root;
		/// <summary>
		/// Current figure; it stays null until MoveTo or Ellipse creates one, and that null check
		/// gates the other segment commands.
		/// </summary>
		PathFigure pfg;
		/// <summary>
		/// Pen position, already in measure units; each segment starts here and moves it to its end
		/// point.
		/// </summary>
		double cx;
		double cy;

		/// <summary>
		/// Start point of the current figure, compared with the pen position to decide whether to
		/// close it.
		/// </summary>
		double? firstX;
		double? firstY;

		public GeometryPathBuilder(Diagram root)
		{
			this.root = root;
			this.Path = new PathGeometry();
		}

		public void CloseFigureIfAtStart()
		{
			if (this.pfg != null)
			{
				// The tolerance is 0.001 measure units on each axis, so a start of (1, 1) and a
				// pen at (1.0004, 1) close the figure.
				if (this.firstX != null && this.firstY != null &&
					Math.Abs((double)this.firstX - this.cx) < 1e-3 &&
					Math.Abs((double)this.firstY - this.cy) < 1e-3)
				{
					this.pfg.IsClosed = true;
				}
			}
		}

		public override void MoveTo(double x, double y)
		{
			// The previous figure has to be checked here, because the pen position and first point
			// are overwritten below.
			CloseFigureIfAtStart();

			pfg = new PathFigure();
			this.Path.Figures.Add(pfg);

			cx = GraphicsUnit.Inch.Convert(x, root.MeasureUnit);
			cy = GraphicsUnit.Inch.Convert(y, root.MeasureUnit);

			firstX = cx;
			firstY = cy;

			pfg.StartPoint = new Point(cx, cy);
		}

		public override void LineTo(double x, double y)
		{
			if (pfg == null)
				return;

			double targetX = GraphicsUnit.Inch.Convert(x, root.MeasureUnit);
			double targetY = GraphicsUnit.Inch.Convert(y, root.MeasureUnit);
			pfg.Segments.Add(new LineSegment(new Point(targetX, targetY), true));

			cx = targetX;
			cy = targetY;
		}

		public override void EllipticalArcTo(double ctrlX, double ctrlY, 
			double x, double y, double rotAngle, double sweepAngle)
		{
			if (pfg == null)
				return;

			double p1x = GraphicsUnit.Inch.Convert(ctrlX, root.MeasureUnit);
			double p1y = GraphicsUnit.Inch.Convert(ctrlY, root.MeasureUnit);

			double p2x = GraphicsUnit.Inch.Convert(x, root.MeasureUnit);
			double p2y = GraphicsUnit.Inch.Convert(y, root.MeasureUnit);

			// Only the rotation goes through Utilities.Degrees; the sweep is passed on unchanged.
			double angleRot = Utilities.Degrees(rotAngle);
			double angleSweep = sweepAngle;
			Vsx.EllipticalArc earc = new Vsx.EllipticalArc(new List<Vsx.Point>
			{ new Vsx.Point(cx, cy), new Vsx.Point(p1x, p1y), new Vsx.Point(p2x, p2y)},
				angleRot, angleSweep
			);

			// Radii are half the arc's bounds, the large-arc flag is set when the sweep exceeds
			// 180 in magnitude, and a positive sweep draws clockwise.
			pfg.Segments.Add(new ArcSegment(new Point(p2x, p2y),
				new Size(earc.Bounds.Width / 2, earc.Bounds.Height / 2),
				angleRot, Math.Abs(earc.Sweep) > 180,
				earc.Sweep > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true));

			cx = p2x;
			cy = p2y;
		}

		public override void Ellipse(double ctrlX, double ctrlY, double x0, double y0, double x1, double y1)
		{
			double ccx = GraphicsUnit.Inch.Convert(ctrlX, root.MeasureUnit);
			double ccy = GraphicsUnit.Inch.Convert(ctrlY, root.MeasureUnit);

			double cx0 = GraphicsUnit.Inch.Convert(x0, root.MeasureUnit);
			double cy0 = GraphicsUnit.Inch.Convert(y0, root.MeasureUnit);

			double cx1 = GraphicsUnit.Inch.Convert(x1, root.MeasureUnit);
			double cy1 = GraphicsUnit.Inch.Convert(y1, root.MeasureUnit);

			// Ellipse needs no prior MoveTo; if no figure exists it starts one at (x0, y0).
			if (pfg == null)
			{
				pfg = new PathFigure();
				pfg.StartPoint = new Point(cx0, cy0);
				this.Path.Figures.Add(pfg);

				firstX = cx0;
				firstY = cy0;

				this.cx = cx0;
				this.cy = cy0;
			}

			Vsx.Ellipse ellipse = new Vsx.Ellipse(
				new Vsx.Point(ccx, ccy), new Vsx.Point(cx0, cy0), new Vsx.Point(cx1, cy1));

			if (ellipse.Bounds != null)
				DrawingHelpers.AddArcSegments(
					this.pfg, this.ToRect(ellipse.Bounds), 0, 360, false);
		}

		public override void ArcTo(double x, double y, double rad)
		{
			if (pfg == null)
				return;

			double cx0 = GraphicsUnit.Inch.Convert(x, root.MeasureUnit);
			double cy0 = GraphicsUnit.Inch.Convert(y, root.MeasureUnit);
			
			double r = GraphicsUnit.Inch.Convert(rad, root.MeasureUnit);

			Point p0 = new Point(this.cx, this.cy);
			Point p1 = new Point(cx0, cy0);

			double dx = this.cx - cx0;
			double dy = this.cy - cy0;
			// The signed rad chooses the side of the chord that holds the center and the turning
			// direction; zero draws a straight line.
			double chlen = r;
			if (chlen == 0)
			{
				pfg.Segments.Add(new LineSegment(p1, true));
				cx = cx0;
				cy = cy0;
				return;
			}
			double chlen2 = Math.Sqrt(dx*dx+dy*dy);
			// Circle radius from chord length c and rad h is (4h² + c²) / (8|h|); a chord of 2
			// with rad 1 gives 1, a semicircle centred on the midpoint.
			double dist = (4 * chlen * chlen + chlen2 * chlen2) / (8 * Math.Abs(chlen));

			Point midpoint = new Point((this.cx + cx0) / 2, (this.cy + cy0) / 2);
			Vector perp = new Vector(p1.X - p0.X, p1.Y - p0.Y);
			perp.Normalize();

			Point pc = chlen > 0 ? midpoint + Utilities.Right(perp) * (dist - chlen) :
				midpoint + Utilities.Left(perp) * (dist + chlen);

			// Converting the chord points to polar coordinates in the pc coordinate system
			// allows us to explot the existing AddArc() implementation

			double startAngle = 0, angle0 = 0, angle1 = 0;
			Geometry2D.Convert.CartesianToPolar(pc, p0, ref angle0, ref startAngle);
			Geometry2D.Convert.CartesianToPolar(pc, p1, ref angle1, ref startAngle);

			// Fix angles to astronomical CS
			angle0 = -angle0;
			angle1 = -angle1;

			// A negative rad needs a decreasing sweep and a positive one an increasing sweep; with
			// angle0 350 and angle1 10, a positive rad makes angle1 370, a sweep of 20.
			if (chlen < 0)
			{
				if (angle1 > angle0)
					angle0 += 360;
			}
			else
			{
				if (angle1 < angle0)
					angle1 += 360;
			}

			DrawingHelpers.AddArcSegments(pfg, new Rect(pc.X-dist, pc.Y-dist, dist*2, dist*2), angle0, angle1-angle0, false);
			cx = cx0;
			cy = cy0;
		}

		public override void PolylineTo(double x, double y, double[] coordinates)
		{
			if (pfg == null)
				return;

			// Intermediate points within two pixels (Manhattan distance) of the last kept point
			// are dropped; the end point is always kept.
			double minimumLength = Constants.GetPixel(root.MeasureUnit) * 2;

			var measureUnit = root.MeasureUnit;

			List<Point> points = new List<Point>(coordinates.Length / 2 + 1);
			Point? lastValid = null;

			// Coordinates are read as x, y pairs; an odd trailing value is ignored.
			for (int i = 0; i < coordinates.Length / 2; i++)
			{
				double ptX = GraphicsUnit.Inch.Convert(coordinates[i*2], measureUnit);
				double ptY = GraphicsUnit.Inch.Convert(coordinates[i*2+1], measureUnit);

				if (lastValid != null)
				{
					if (Math.Abs(ptX-lastValid.Value.X) + Math.Abs(ptY-lastValid.Value.Y) <= minimumLength)
						continue;
				}

				Point valid = new Point(ptX, ptY);
				points.Add(valid);
				lastValid = valid;
			}

			Point endPt = new Point(GraphicsUnit.Inch.Convert(x, measureUnit), GraphicsUnit.Inch.Convert(y, measureUnit));
			points.Add(endPt);

			pfg.Segments.Add(new PolyLineSegment(points, true));

			cx = endPt.X;
			cy = endPt.Y;
		}

		private Rect ToRect(Vsx.Rect vr)
		{
			return new Rect(vr.X, vr.Y, vr.Width, vr.Height);
		}
	}
}
