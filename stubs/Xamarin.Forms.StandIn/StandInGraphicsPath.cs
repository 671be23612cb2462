// Stand-in for a platform's IGraphicsPath (Android.Graphics.Path, CGPath): figures kept as
// polylines (arcs and Beziers flattened as they are added), with bounds, even-odd hit testing
// and intersection.
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Drawing;

namespace Xamarin.Forms.StandIn
{
	public sealed class StandInGraphicsPath : IGraphicsPath
	{
		const int CurveSegments = 16;
		readonly List<List<Point>> figures = new List<List<Point>>();
		readonly List<bool> closed = new List<bool>();
		bool startNew = true;

		public StandInGraphicsPath(FillMode fillMode = FillMode.Alternate) { FillMode = fillMode; }

		public FillMode FillMode { get; }

		/// <summary>The figures as polylines, each with whether it is closed.</summary>
		public IEnumerable<(IList<Point> Points, bool Closed)> Figures =>
			figures.Select((f, i) => ((IList<Point>)f, closed[i]));

		List<Point> Current
		{
			get
			{
				if (startNew || figures.Count == 0)
				{
					figures.Add(new List<Point>());
					closed.Add(false);
					startNew = false;
				}
				return figures[figures.Count - 1];
			}
		}

		public void Transform(IMatrix matrix)
		{
			foreach (var f in figures)
				matrix.TransformPoints(f);
		}

		public void Flatten() { }

		public void Flatten(double flatness) { }

		public Point? GetLastPoint() =>
			figures.Count > 0 && figures[figures.Count - 1].Count > 0 ? figures[figures.Count - 1].Last() : (Point?)null;

		public Rectangle GetBounds() => Bounds(PathPoints);

		public bool IntersectsWith(IGraphicsPath path)
		{
			var other = path as StandInGraphicsPath;
			if (other == null || !GetBounds().IntersectsWith(other.GetBounds()))
				return false;
			foreach (var a in Edges())
				foreach (var b in other.Edges())
					if (Cross(a.Item1, a.Item2, b.Item1) * Cross(a.Item1, a.Item2, b.Item2) <= 0 &&
						Cross(b.Item1, b.Item2, a.Item1) * Cross(b.Item1, b.Item2, a.Item2) <= 0)
						return true;
			return PathPoints.Any(other.IsVisible) || other.PathPoints.Any(IsVisible);
		}

		public bool IsVisible(Point point)
		{
			bool inside = false;
			foreach (var f in figures)
				for (int i = 0, j = f.Count - 1; i < f.Count; j = i++)
					if ((f[i].Y > point.Y) != (f[j].Y > point.Y) &&
						point.X < (f[j].X - f[i].X) * (point.Y - f[i].Y) / (f[j].Y - f[i].Y) + f[i].X)
						inside = !inside;
			return inside;
		}

		public void StartFigure() => startNew = true;

		public void CloseFigure()
		{
			if (figures.Count > 0)
				closed[figures.Count - 1] = true;
			startNew = true;
		}

		public void AddRectangle(double x, double y, double width, double height) =>
			AddPolygon(new[] { new Point(x, y), new Point(x + width, y), new Point(x + width, y + height), new Point(x, y + height) });

		public void AddRectangle(Rectangle rect) => AddRectangle(rect.X, rect.Y, rect.Width, rect.Height);

		public void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle) =>
			Current.AddRange(ArcPoints(x, y, width, height, startAngle, sweepAngle));

		public void AddArc(Rectangle rect, double startAngle, double sweepAngle) =>
			AddArc(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);

		public void AddEllipse(double x, double y, double width, double height)
		{
			StartFigure();
			AddArc(x, y, width, height, 0, 360);
			CloseFigure();
		}

		public void AddEllipse(Rectangle rect) => AddEllipse(rect.X, rect.Y, rect.Width, rect.Height);

		public void AddLine(double x1, double y1, double x2, double y2) => AddLine(new Point(x1, y1), new Point(x2, y2));

		public void AddLine(Point p1, Point p2) => AddLines(new[] { p1, p2 });

		public void AddLines(IList<Point> points)
		{
			var f = Current;
			foreach (var p in points)
				if (f.Count == 0 || f[f.Count - 1] != p)
					f.Add(p);
		}

		public void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) =>
			AddBezier(new Point(x1, y1), new Point(x2, y2), new Point(x3, y3), new Point(x4, y4));

		public void AddBezier(Point p1, Point p2, Point p3, Point p4) => AddLines(BezierPoints(p1, p2, p3, p4).ToList());

		public void AddBeziers(IList<Point> points)
		{
			for (int i = 0; i + 3 < points.Count; i += 3)
				AddBezier(points[i], points[i + 1], points[i + 2], points[i + 3]);
		}

		public void AddRoundRect(double x, double y, double width, double height, double radius)
		{
			double d = Math.Min(2 * radius, Math.Min(width, height));
			StartFigure();
			AddArc(x + width - d, y, d, d, 270, 90);
			AddArc(x + width - d, y + height - d, d, d, 0, 90);
			AddArc(x, y + height - d, d, d, 90, 90);
			AddArc(x, y, d, d, 180, 90);
			CloseFigure();
		}

		public void AddPolygon(IList<Point> points)
		{
			StartFigure();
			AddLines(points);
			CloseFigure();
		}

		public List<Point> PathPoints => figures.SelectMany(f => f).ToList();

		public int PointCount => figures.Sum(f => f.Count);

		IEnumerable<Tuple<Point, Point>> Edges()
		{
			for (int k = 0; k < figures.Count; k++)
			{
				var f = figures[k];
				for (int i = 1; i < f.Count; i++)
					yield return Tuple.Create(f[i - 1], f[i]);
				if (closed[k] && f.Count > 2)
					yield return Tuple.Create(f[f.Count - 1], f[0]);
			}
		}

		static double Cross(Point o, Point a, Point b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

		/// <summary>Angles in degrees, clockwise from the positive x axis (y grows downward).</summary>
		internal static IEnumerable<Point> ArcPoints(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			double cx = x + width / 2, cy = y + height / 2;
			for (int i = 0; i <= CurveSegments; i++)
			{
				double a = (startAngle + sweepAngle * i / CurveSegments) * Math.PI / 180;
				yield return new Point(cx + Math.Cos(a) * width / 2, cy + Math.Sin(a) * height / 2);
			}
		}

		internal static IEnumerable<Point> BezierPoints(Point p1, Point p2, Point p3, Point p4)
		{
			for (int i = 0; i <= CurveSegments; i++)
			{
				double t = (double)i / CurveSegments, u = 1 - t;
				yield return new Point(
					u * u * u * p1.X + 3 * u * u * t * p2.X + 3 * u * t * t * p3.X + t * t * t * p4.X,
					u * u * u * p1.Y + 3 * u * u * t * p2.Y + 3 * u * t * t * p3.Y + t * t * t * p4.Y);
			}
		}

		internal static Rectangle Bounds(IList<Point> points)
		{
			if (points.Count == 0)
				return Rectangle.Zero;
			double l = points.Min(p => p.X), t = points.Min(p => p.Y);
			return new Rectangle(l, t, points.Max(p => p.X) - l, points.Max(p => p.Y) - t);
		}
	}
}
