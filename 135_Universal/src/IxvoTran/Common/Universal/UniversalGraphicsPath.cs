using System;
using System.Collections.Generic;
using System.Numerics;
using IxvoTran.Drawing;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Geometry;
using Xamarin.Forms;

namespace IxvoTran.Common.Universal
{
	/// <summary>
	/// A path on UWP. Its figures are kept as lists of segments (lines and cubic Beziers), from
	/// which the native Win2D geometry is built on demand; every edit drops the cached geometry.
	/// </summary>
	public class UniversalGraphicsPath : IGraphicsPath
	{
		private sealed class Figure
		{
			/// <summary>
			/// The start point followed by the segments: one point per line, three per Bezier.
			/// </summary>
			public readonly List<Point> Points = new List<Point>();
			/// <summary>
			/// For each point after the start, whether it belongs to a Bezier.
			/// </summary>
			public readonly List<bool> IsBezier = new List<bool>();
			public bool Closed;
		}

		public UniversalGraphicsPath(ICanvasResourceCreator canvas)
			: this(canvas, FillMode.Alternate)
		{
		}

		public UniversalGraphicsPath(ICanvasResourceCreator canvas, FillMode fillMode)
		{
			this.canvas = canvas;
			this.fillMode = fillMode;
		}

		/// <summary>
		/// Gets the native geometry of the path.
		/// </summary>
		public CanvasGeometry PathGeometry
		{
			get
			{
				if (geometry == null)
					geometry = BuildGeometry();
				return geometry;
			}
		}

		public CanvasGeometry ToCanvasGeometry()
		{
			return PathGeometry;
		}

		private CanvasGeometry BuildGeometry()
		{
			using (var builder = UniversalUtilities.CreatePathBuilder(canvas, fillMode))
			{
				foreach (var figure in figures)
				{
					builder.BeginFigure(figure.Points[0].ToCanvasVector());
					for (int i = 1; i < figure.Points.Count; i++)
					{
						if (figure.IsBezier[i - 1])
						{
							builder.AddCubicBezier(figure.Points[i].ToCanvasVector(),
								figure.Points[i + 1].ToCanvasVector(), figure.Points[i + 2].ToCanvasVector());
							i += 2;
						}
						else
						{
							builder.AddLine(figure.Points[i].ToCanvasVector());
						}
					}
					builder.EndFigure(figure.Closed ? CanvasFigureLoop.Closed : CanvasFigureLoop.Open);
				}

				return CanvasGeometry.CreatePath(builder);
			}
		}

		#region Figures
		/// <summary>
		/// Continues the open figure when it ends at the start point, otherwise starts a new one.
		/// </summary>
		private Figure Continue(Point start)
		{
			geometry = null;
			var figure = figures.Count > 0 ? figures[figures.Count - 1] : null;
			if (figure == null || figure.Closed || !figureOpen ||
				!DoubleUtils.AreClose(figure.Points[figure.Points.Count - 1].X, start.X) ||
				!DoubleUtils.AreClose(figure.Points[figure.Points.Count - 1].Y, start.Y))
			{
				figure = new Figure();
				figure.Points.Add(start);
				figures.Add(figure);
				figureOpen = true;
			}

			return figure;
		}

		private static void AddLineTo(Figure figure, Point point)
		{
			figure.Points.Add(point);
			figure.IsBezier.Add(false);
		}

		private static void AddBezierTo(Figure figure, Point p2, Point p3, Point p4)
		{
			figure.Points.Add(p2);
			figure.Points.Add(p3);
			figure.Points.Add(p4);
			figure.IsBezier.Add(true);
			figure.IsBezier.Add(true);
			figure.IsBezier.Add(true);
		}

		private void AddClosed(IList<Point> points)
		{
			StartFigure();
			var figure = Continue(points[0]);
			for (int i = 1; i < points.Count; i++)
				AddLineTo(figure, points[i]);
			CloseFigure();
		}

		public void StartFigure()
		{
			figureOpen = false;
		}

		public void CloseFigure()
		{
			if (figures.Count > 0)
			{
				figures[figures.Count - 1].Closed = true;
				geometry = null;
			}
			figureOpen = false;
		}

		public void AddRectangle(double x, double y, double width, double height)
		{
			AddRectangle(new Rectangle(x, y, width, height));
		}

		public void AddRectangle(Rectangle rect)
		{
			AddClosed(new[] { rect.Location, new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) });
		}

		/// <summary>
		/// Adds an arc of the ellipse in the rectangle, in degrees clockwise from the x axis, as
		/// Bezier segments of at most 90 degrees each.
		/// </summary>
		public void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			double rx = width / 2, ry = height / 2, cx = x + rx, cy = y + ry;
			int count = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweepAngle) / 90));
			double step = Utilities.Radians(sweepAngle) / count;
			double angle = Utilities.Radians(startAngle);
			// The control arm of a Bezier that follows a circular arc of the step angle.
			double k = 4.0 / 3 * Math.Tan(step / 4);

			var figure = Continue(new Point(cx + rx * Math.Cos(angle), cy + ry * Math.Sin(angle)));
			for (int i = 0; i < count; i++)
			{
				double a1 = angle + i * step, a2 = a1 + step;
				AddBezierTo(figure,
					new Point(cx + rx * (Math.Cos(a1) - k * Math.Sin(a1)), cy + ry * (Math.Sin(a1) + k * Math.Cos(a1))),
					new Point(cx + rx * (Math.Cos(a2) + k * Math.Sin(a2)), cy + ry * (Math.Sin(a2) - k * Math.Cos(a2))),
					new Point(cx + rx * Math.Cos(a2), cy + ry * Math.Sin(a2)));
			}
		}

		public void AddArc(Rectangle rect, double startAngle, double sweepAngle)
		{
			AddArc(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
		}

		public void AddEllipse(double x, double y, double width, double height)
		{
			StartFigure();
			AddArc(x, y, width, height, 0, 360);
			CloseFigure();
		}

		public void AddEllipse(Rectangle rect)
		{
			AddEllipse(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public void AddLine(double x1, double y1, double x2, double y2)
		{
			AddLine(new Point(x1, y1), new Point(x2, y2));
		}

		public void AddLine(Point p1, Point p2)
		{
			AddLineTo(Continue(p1), p2);
		}

		public void AddLines(IList<Point> points)
		{
			if (points.Count < 2)
				return;

			var figure = Continue(points[0]);
			for (int i = 1; i < points.Count; i++)
				AddLineTo(figure, points[i]);
		}

		public void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			AddBezier(new Point(x1, y1), new Point(x2, y2), new Point(x3, y3), new Point(x4, y4));
		}

		public void AddBezier(Point p1, Point p2, Point p3, Point p4)
		{
			AddBezierTo(Continue(p1), p2, p3, p4);
		}

		/// <summary>
		/// The first point starts the curves; each following three make one Bezier.
		/// </summary>
		public void AddBeziers(IList<Point> points)
		{
			if (points.Count < 4)
				return;

			var figure = Continue(points[0]);
			for (int i = 1; i + 2 < points.Count; i += 3)
				AddBezierTo(figure, points[i], points[i + 1], points[i + 2]);
		}

		/// <summary>
		/// Fits a smooth cubic spline through every point. Fewer than 4 points add nothing.
		/// </summary>
		public void AddCurve(IList<Point> points)
		{
			if (points.Count < 4)
				return;

			int n = points.Count;
			double[] v = new double[n];
			for (int i = 0; i < n; i++) v[i] = points[i].X;
			UniversalUtilities.GetCubicBezierCoefficients(v, out double[] a, out double[] b);
			for (int i = 0; i < n; i++) v[i] = points[i].Y;
			UniversalUtilities.GetCubicBezierCoefficients(v, out double[] y, out double[] c);

			var figure = Continue(points[0]);
			for (int i = 0; i < n - 1; i++)
				AddBezierTo(figure, new Point(a[i], y[i]), new Point(b[i], c[i]), points[i + 1]);
		}

		public void AddRoundRect(double x, double y, double width, double height, double radius)
		{
			// A radius that is negative or over half a side gives a plain rectangle.
			if (radius <= 0 || radius > width / 2 || radius > height / 2)
			{
				AddRectangle(x, y, width, height);
				return;
			}

			double d = 2 * radius;
			StartFigure();
			AddArc(x + width - d, y, d, d, 270, 90);
			AddArc(x + width - d, y + height - d, d, d, 0, 90);
			AddArc(x, y + height - d, d, d, 90, 90);
			AddArc(x, y, d, d, 180, 90);
			var figure = figures[figures.Count - 1];
			AddLineTo(figure, figure.Points[0]);
			CloseFigure();
		}

		/// <summary>
		/// Joins the points with lines and closes the figure. Fewer than 3 points add nothing.
		/// </summary>
		public void AddPolygon(IList<Point> points)
		{
			if (points.Count < 3)
				return;

			AddClosed(points);
		}
		#endregion

		#region Queries
		public void Transform(IMatrix matrix)
		{
			foreach (var figure in figures)
				matrix.TransformPoints(figure.Points);
			geometry = null;
		}

		public void Flatten()
		{
			Flatten(1);
		}

		/// <summary>
		/// Replaces each Bezier with lines; a flatness of 1 gives 10 lines a curve, larger
		/// flatness fewer (at least one).
		/// </summary>
		public void Flatten(double flatness)
		{
			int steps = Math.Max(1, (int)Math.Round(10 / Math.Max(flatness, 0.1)));
			foreach (var figure in figures)
			{
				var points = new List<Point> { figure.Points[0] };
				for (int i = 1; i < figure.Points.Count; i++)
				{
					if (figure.IsBezier[i - 1])
					{
						var approx = Utilities.ApproxBezier(new[] { figure.Points[i - 1], figure.Points[i], figure.Points[i + 1], figure.Points[i + 2] }, 0, steps);
						for (int j = 1; j < approx.Length; j++)
							points.Add(approx[j]);
						i += 2;
					}
					else
						points.Add(figure.Points[i]);
				}
				figure.Points.Clear();
				figure.Points.AddRange(points);
				figure.IsBezier.Clear();
				figure.IsBezier.AddRange(new bool[points.Count - 1]);
			}
			geometry = null;
		}

		public Point? GetLastPoint()
		{
			if (figures.Count == 0)
				return null;

			var points = figures[figures.Count - 1].Points;
			return points[points.Count - 1];
		}

		public Rectangle GetBounds()
		{
			return PathGeometry.ComputeBounds().ToRect();
		}

		/// <summary>
		/// True when the filled areas overlap or one holds the other. Paths of another
		/// implementation never intersect.
		/// </summary>
		public bool IntersectsWith(IGraphicsPath path)
		{
			var other = path as UniversalGraphicsPath;
			if (other == null)
				return false;

			return PathGeometry.CompareWith(other.PathGeometry) != CanvasGeometryRelation.Disjoint;
		}

		public bool IsVisible(Point point)
		{
			return PathGeometry.FillContainsPoint(point.ToCanvasVector());
		}

		/// <summary>
		/// The points of all figures, Bezier control points included.
		/// </summary>
		public List<Point> PathPoints
		{
			get
			{
				var points = new List<Point>();
				foreach (var figure in figures)
					points.AddRange(figure.Points);
				return points;
			}
		}

		public int PointCount
		{
			get { return PathPoints.Count; }
		}
		#endregion

		private readonly ICanvasResourceCreator canvas;
		private readonly FillMode fillMode;
		private readonly List<Figure> figures = new List<Figure>();
		private bool figureOpen;
		private CanvasGeometry geometry;
	}
}
