using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Geometry.Geometry2D
{
	/// <summary>
	/// A closed polygon given by its vertices.
	/// </summary>
	/// <remarks>
	/// Written from its caller in the diagramming core (ShapeConnectionPoint), which needs a point
	/// inside a node's outline when the outline's center lies outside it.
	/// </remarks>
	public class Polygon
	{
		private readonly List<PointF> points;

		/// <summary>
		/// Initializes a polygon with the specified vertices; the last vertex joins the first.
		/// </summary>
		public Polygon(IEnumerable<PointF> points)
		{
			this.points = new List<PointF>(points);
		}

		/// <summary>
		/// Gets the vertices of the polygon.
		/// </summary>
		public List<PointF> Points
		{
			get { return points; }
		}

		/// <summary>
		/// Returns the bounding rectangle of the vertices.
		/// </summary>
		public RectangleF GetBounds()
		{
			if (points.Count == 0)
				return RectangleF.Empty;
			float left = points[0].X, top = points[0].Y, right = left, bottom = top;
			foreach (PointF p in points)
			{
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}
			return RectangleF.FromLTRB(left, top, right, bottom);
		}

		/// <summary>
		/// Returns whether a point lies inside the polygon (even-odd rule).
		/// </summary>
		public bool Contains(PointF point)
		{
			bool inside = false;
			for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
			{
				PointF a = points[i], b = points[j];
				if ((a.Y > point.Y) != (b.Y > point.Y) &&
					point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// Returns a point strictly inside the polygon: the middle of the widest span that a
		/// horizontal line through the polygon cuts out of it. The lines tried run through the
		/// middle of the bounding box first, then at other heights. For fewer than three vertices,
		/// or a polygon without area, the center of the bounding box is returned.
		/// </summary>
		public PointF GetInternalPoint()
		{
			RectangleF bounds = GetBounds();
			PointF fallback = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			if (points.Count < 3 || bounds.Height <= 0)
				return fallback;

			float[] fractions = { 0.5f, 0.25f, 0.75f, 0.125f, 0.375f, 0.625f, 0.875f };
			foreach (float f in fractions)
			{
				float y = bounds.Y + bounds.Height * f;
				List<float> xs = new List<float>();
				for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
				{
					PointF a = points[i], b = points[j];
					if ((a.Y > y) != (b.Y > y))
						xs.Add((b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X);
				}
				xs.Sort();

				float bestWidth = 0, bestX = 0;
				for (int k = 0; k + 1 < xs.Count; k += 2)
				{
					float width = xs[k + 1] - xs[k];
					if (width > bestWidth)
					{
						bestWidth = width;
						bestX = (xs[k] + xs[k + 1]) / 2;
					}
				}
				if (bestWidth > 0)
					return new PointF(bestX, y);
			}
			return fallback;
		}
	}
}
