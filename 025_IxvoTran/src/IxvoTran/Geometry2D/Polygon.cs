using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Geometry2D
{
	/// <summary>
	/// A closed polygon given by its vertices, in WPF coordinates.
	/// </summary>
	/// <remarks>
	/// Written from its caller, the text layout that fits lines of text inside a node's outline
	/// (PolygonTextLayout): it needs the bounds, a point-in-polygon test and the points where a
	/// horizontal scan line crosses the outline. The GDI+ polygon of IxvoTran.Common is another
	/// class on System.Drawing points.
	/// </remarks>
	public class Polygon
	{
		private readonly List<Point> points;

		/// <summary>
		/// Initializes a polygon with the four corners of the specified rectangle.
		/// </summary>
		public Polygon(Rect rect)
			: this(new Point[] { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft })
		{
		}

		/// <summary>
		/// Initializes a polygon with the specified vertices; the last vertex joins the first.
		/// </summary>
		public Polygon(IEnumerable<Point> points)
		{
			this.points = new List<Point>(points);
		}

		/// <summary>
		/// Gets the vertices of the polygon.
		/// </summary>
		public List<Point> Points
		{
			get { return points; }
		}

		/// <summary>
		/// Gets the smallest rectangle that contains the polygon.
		/// </summary>
		public Rect Bounds
		{
			get
			{
				if (points.Count == 0)
					return Rect.Empty;

				double left = double.MaxValue, top = double.MaxValue;
				double right = double.MinValue, bottom = double.MinValue;
				foreach (Point p in points)
				{
					left = Math.Min(left, p.X);
					top = Math.Min(top, p.Y);
					right = Math.Max(right, p.X);
					bottom = Math.Max(bottom, p.Y);
				}
				return new Rect(left, top, right - left, bottom - top);
			}
		}

		/// <summary>
		/// Returns whether the point lies inside the polygon (even-odd rule).
		/// </summary>
		public bool Contains(Point point)
		{
			bool inside = false;
			for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
			{
				Point a = points[i];
				Point b = points[j];
				if ((a.Y > point.Y) != (b.Y > point.Y) &&
					point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// Returns the points where the segment from start to end crosses the polygon's edges, in
		/// the order of the edges.
		/// </summary>
		public List<Point> IntersectSegment(Point start, Point end)
		{
			List<Point> result = new List<Point>();
			for (int i = 0; i < points.Count; i++)
			{
				Point a = points[i];
				Point b = points[(i + 1) % points.Count];

				double d = (end.X - start.X) * (b.Y - a.Y) - (end.Y - start.Y) * (b.X - a.X);
				if (d == 0)
					continue; // parallel

				double t = ((a.X - start.X) * (b.Y - a.Y) - (a.Y - start.Y) * (b.X - a.X)) / d;
				double u = ((a.X - start.X) * (end.Y - start.Y) - (a.Y - start.Y) * (end.X - start.X)) / d;
				if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
					result.Add(new Point(start.X + t * (end.X - start.X), start.Y + t * (end.Y - start.Y)));
			}
			return result;
		}

		/// <summary>
		/// Returns a point inside the polygon: the middle of the widest inner span of the
		/// horizontal line through the polygon's vertical center, or the center of the bounds
		/// when the polygon has no area.
		/// </summary>
		public Point GetInternalPoint()
		{
			Rect bounds = Bounds;
			double y = bounds.Top + bounds.Height / 2;
			System.Collections.Generic.List<double> xs = new System.Collections.Generic.List<double>();
			int count = points.Count;
			for (int i = 0; i < count; i++)
			{
				Point a = points[i];
				Point b = points[(i + 1) % count];
				if ((a.Y <= y && b.Y > y) || (b.Y <= y && a.Y > y))
					xs.Add(a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y));
			}
			xs.Sort();
			double bestWidth = -1;
			Point best = new Point(bounds.Left + bounds.Width / 2, y);
			for (int i = 0; i + 1 < xs.Count; i += 2)
			{
				double width = xs[i + 1] - xs[i];
				if (width > bestWidth)
				{
					bestWidth = width;
					best = new Point((xs[i] + xs[i + 1]) / 2, y);
				}
			}
			return best;
		}
	}
}
