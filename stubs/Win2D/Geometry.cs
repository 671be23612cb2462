// Stand-in for Win2D's geometry (Microsoft.Graphics.Canvas.Geometry): a CanvasPathBuilder's
// figures are flattened to polylines (a cubic Bezier becomes 16 segments, an arc steps of 5
// degrees at most); a CanvasGeometry holds them with the fill rule, transforms them, bounds them,
// hit-tests points and compares itself with another geometry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Windows.Foundation;

namespace Microsoft.Graphics.Canvas.Geometry
{
	public enum CanvasFilledRegionDetermination { Alternate, Winding }
	public enum CanvasFigureLoop { Open, Closed }
	public enum CanvasFigureFill { Default, DoesNotAffectFills }
	public enum CanvasLineJoin { Miter, Bevel, Round, MiterOrBevel }
	public enum CanvasCapStyle { Flat, Square, Round, Triangle }
	public enum CanvasDashStyle { Solid, Dash, Dot, DashDot, DashDotDot }
	public enum CanvasSweepDirection { CounterClockwise, Clockwise }
	public enum CanvasArcSize { Small, Large }
	public enum CanvasGeometryRelation { Disjoint, Contained, Contains, Overlap }

	public class CanvasStrokeStyle : IDisposable
	{
		public CanvasLineJoin LineJoin { get; set; }
		public float MiterLimit { get; set; } = 10;
		public CanvasDashStyle DashStyle { get; set; }
		public float[] CustomDashStyle { get; set; }
		public CanvasCapStyle StartCap { get; set; }
		public CanvasCapStyle EndCap { get; set; }
		public void Dispose() { }
	}

	public class CanvasPathBuilder : IDisposable
	{
		internal readonly List<(List<Vector2> Points, bool Closed)> Figures = new List<(List<Vector2>, bool)>();
		List<Vector2> current;

		public CanvasPathBuilder(ICanvasResourceCreator resourceCreator)
		{
		}

		internal CanvasFilledRegionDetermination FillRule { get; private set; }

		public void SetFilledRegionDetermination(CanvasFilledRegionDetermination filledRegionDetermination) => FillRule = filledRegionDetermination;

		public void BeginFigure(Vector2 startPoint, CanvasFigureFill figureFill = CanvasFigureFill.Default)
		{
			if (current != null)
				throw new InvalidOperationException("EndFigure must be called before BeginFigure");
			current = new List<Vector2> { startPoint };
		}

		public void BeginFigure(float x, float y) => BeginFigure(new Vector2(x, y));

		List<Vector2> Current => current ?? throw new InvalidOperationException("BeginFigure must be called first");

		public void AddLine(Vector2 endPoint) => Current.Add(endPoint);
		public void AddLine(float x, float y) => AddLine(new Vector2(x, y));

		public void AddCubicBezier(Vector2 controlPoint1, Vector2 controlPoint2, Vector2 endPoint)
		{
			var p0 = Current[Current.Count - 1];
			for (int i = 1; i <= 16; i++)
			{
				float t = i / 16f, u = 1 - t;
				Current.Add(u * u * u * p0 + 3 * u * u * t * controlPoint1 + 3 * u * t * t * controlPoint2 + t * t * t * endPoint);
			}
		}

		public void AddQuadraticBezier(Vector2 controlPoint, Vector2 endPoint)
		{
			var p0 = Current[Current.Count - 1];
			AddCubicBezier(p0 + 2f / 3 * (controlPoint - p0), endPoint + 2f / 3 * (controlPoint - endPoint), endPoint);
		}

		/// <summary>An arc of the ellipse about a centre, from a start angle over a sweep (radians,
		/// clockwise on screen); a line joins the current point to the arc's start.</summary>
		public void AddArc(Vector2 centerPoint, float radiusX, float radiusY, float startAngle, float sweepAngle)
		{
			int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweepAngle) / (Math.PI / 36) - 1e-4));
			for (int i = 0; i <= steps; i++)
			{
				double a = startAngle + sweepAngle * i / steps;
				Current.Add(centerPoint + new Vector2(radiusX * (float)Math.Cos(a), radiusY * (float)Math.Sin(a)));
			}
		}

		public void EndFigure(CanvasFigureLoop figureLoop)
		{
			Figures.Add((Current, figureLoop == CanvasFigureLoop.Closed));
			current = null;
		}

		public void AddGeometry(CanvasGeometry geometry)
		{
			foreach (var f in geometry.Figures)
				Figures.Add((new List<Vector2>(f.Points), f.Closed));
		}

		public void Dispose() { }
	}

	public class CanvasGeometry : IDisposable
	{
		internal CanvasGeometry(IEnumerable<(List<Vector2> Points, bool Closed)> figures, CanvasFilledRegionDetermination fillRule)
		{
			Figures = figures.ToList();
			FillRule = fillRule;
		}

		internal List<(List<Vector2> Points, bool Closed)> Figures { get; }
		public CanvasFilledRegionDetermination FillRule { get; }

		/// <summary>The figures' points: one list per figure.</summary>
		public IEnumerable<Vector2[]> GetFigures() => Figures.Select(f => f.Points.ToArray());

		public static CanvasGeometry CreatePath(CanvasPathBuilder pathBuilder) => new CanvasGeometry(pathBuilder.Figures, pathBuilder.FillRule);

		public static CanvasGeometry CreateRectangle(ICanvasResourceCreator resourceCreator, Rect rect)
		{
			float l = (float)rect.X, t = (float)rect.Y, r = (float)(rect.X + rect.Width), b = (float)(rect.Y + rect.Height);
			return new CanvasGeometry(new[] { (new List<Vector2> { new Vector2(l, t), new Vector2(r, t), new Vector2(r, b), new Vector2(l, b) }, true) }, CanvasFilledRegionDetermination.Alternate);
		}

		public static CanvasGeometry CreateEllipse(ICanvasResourceCreator resourceCreator, Vector2 centerPoint, float radiusX, float radiusY)
		{
			var builder = new CanvasPathBuilder(resourceCreator);
			builder.BeginFigure(centerPoint + new Vector2(radiusX, 0));
			builder.AddArc(centerPoint, radiusX, radiusY, 0, (float)(2 * Math.PI));
			builder.EndFigure(CanvasFigureLoop.Closed);
			return CreatePath(builder);
		}

		public static CanvasGeometry CreatePolygon(ICanvasResourceCreator resourceCreator, Vector2[] points) =>
			new CanvasGeometry(new[] { (points.ToList(), true) }, CanvasFilledRegionDetermination.Alternate);

		public CanvasGeometry Transform(Matrix3x2 transformMatrix) =>
			new CanvasGeometry(Figures.Select(f => (f.Points.Select(p => Vector2.Transform(p, transformMatrix)).ToList(), f.Closed)), FillRule);

		public Rect ComputeBounds()
		{
			var points = Figures.SelectMany(f => f.Points).ToList();
			if (points.Count == 0)
				return Rect.Empty;
			float l = points.Min(p => p.X), t = points.Min(p => p.Y);
			return new Rect(l, t, points.Max(p => p.X) - l, points.Max(p => p.Y) - t);
		}

		public Rect ComputeBounds(Matrix3x2 transform) => Transform(transform).ComputeBounds();

		public bool FillContainsPoint(Vector2 point)
		{
			int winding = 0, crossings = 0;
			foreach (var (p, _) in Figures)
				for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
					if ((p[i].Y > point.Y) != (p[j].Y > point.Y) &&
						point.X < p[j].X + (point.Y - p[j].Y) / (p[i].Y - p[j].Y) * (p[i].X - p[j].X))
					{
						crossings++;
						winding += p[i].Y > p[j].Y ? 1 : -1;
					}
			return FillRule == CanvasFilledRegionDetermination.Alternate ? crossings % 2 == 1 : winding != 0;
		}

		/// <summary>How the filled areas relate: edges crossing overlap; otherwise a figure point
		/// inside the other geometry means containment.</summary>
		public CanvasGeometryRelation CompareWith(CanvasGeometry otherGeometry)
		{
			foreach (var a in Edges())
				foreach (var b in otherGeometry.Edges())
					if (Cross(a.Item1, a.Item2, b.Item1, b.Item2))
						return CanvasGeometryRelation.Overlap;
			var mine = Figures.SelectMany(f => f.Points).ToList();
			var theirs = otherGeometry.Figures.SelectMany(f => f.Points).ToList();
			if (theirs.Count > 0 && theirs.All(FillContainsPoint))
				return CanvasGeometryRelation.Contains;
			if (mine.Count > 0 && mine.All(otherGeometry.FillContainsPoint))
				return CanvasGeometryRelation.Contained;
			return CanvasGeometryRelation.Disjoint;
		}

		IEnumerable<(Vector2, Vector2)> Edges()
		{
			foreach (var (p, closed) in Figures)
				for (int i = 0; i < p.Count; i++)
					if (i + 1 < p.Count)
						yield return (p[i], p[i + 1]);
					else if (p.Count > 2)
						yield return (p[i], p[0]);
		}

		static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			float Side(Vector2 p, Vector2 q, Vector2 r) => (q.X - p.X) * (r.Y - p.Y) - (q.Y - p.Y) * (r.X - p.X);
			float d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
			return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
		}

		public void Dispose() { }
	}
}
