/*
 * Polygon record whose parts are classed by winding: clockwise rings, with negative signed area,
 * are filled as outer shapes, and counterclockwise rings are holes. The constructor records each
 * part's orientation, picks the largest clockwise part, and places the label at a point inside it,
 * using that part's box as label bounds. Drawing fills outer rings with the holes clipped out,
 * then outlines every ring. Hit testing applies the same outer-versus-hole rule. The hole list is
 * cached beside the inherited part cache and cleared with it.
 */
namespace IxvoTran.Mapping
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	internal class Polygon : PolyLine
	{
		/// <summary>
		/// Index of the largest clockwise part, or -1 when no part is clockwise.
		/// </summary>
		private int maxPart = -1;

		private bool[] partsClockwise;
		private List<IList<Point>> cachedHolePoints;

		private Point center;
		private Rect labelBounds;

		public Polygon(int id, BinaryReader reader)
			: base(id, reader)
		{
			double maxArea = 0;
			partsClockwise = new bool[NumParts];
			for (int k = 0; k < NumParts; k++)
			{
				double area = SignedArea(k);
				bool clockwise = IsClockwise(area);
				partsClockwise[k] = clockwise;
				// The areas are compared by absolute value because clockwise areas are negative.
				if (clockwise && Math.Abs(area) > Math.Abs(maxArea))
				{
					maxPart = k;
					maxArea = area;
				}
			}

			// Without a clockwise part, the label sits at (0,0) and labelBounds stays null.
			center = maxPart > -1 ? PointInside(maxPart) : new Point(0, 0);
			if (maxPart > -1)
				labelBounds = Geometry.GetBoundingBox(this.partPoints[maxPart]);
		}

		protected internal override void Draw(ICanvas canvas)
		{
			canvas.SetFillColor(this.Color);
			canvas.SetLineColor();

			var cachedParts = GetCachedParts(canvas);
			var holes = GetCachedHoles(canvas);
			// Holes are excluded from the clip before filling so they stay empty. The clip is
			// reset before outlining so hole borders are still drawn.
			canvas.ClipExclude(holes);

			for (int k = 0; k < NumParts; k++)
				if (partsClockwise[k])
					canvas.FillPolygon(cachedParts[k]);

			canvas.ResetClip();

			for (int k = 0; k < NumParts; k++)
				canvas.DrawPolyline(cachedParts[k]);
		}

		protected internal override void DrawLabel(ICanvas canvas)
		{
			canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Center);
			canvas.DrawString(Label, center, labelBounds, FontName, FontSize);
		}

		protected internal override void Highlight(ICanvas canvas)
		{
			canvas.SetHighlightColor();


			var cached = GetCachedParts(canvas);
			for (int k = 0; k < NumParts; k++)
				if (partsClockwise[k])
					canvas.FillPolygon(cached[k]);
		}

		protected internal override bool HitTest(Point point, ITransform transform)
		{
			if (!BoundingBox.ContainsPoint(point))
				return false;

			bool hitAtLeastOnePart = false;
			for (int k = 0; k < NumParts; k++)
			{
				var pts = this.partPoints[k];
				bool clockwise = partsClockwise[k];
				// The point is a hit when it is inside some clockwise part and in no
				// counterclockwise part. Being inside a hole returns false at once, whatever the
				// part order.
				if (Geometry.PointInPolygon(pts, BoundingBox, point))
				{
					if (clockwise)
					{
						hitAtLeastOnePart = true;
					}
					else
					{
						return false;
					}
				}
			}

			return hitAtLeastOnePart;
		}

		public bool IsClockwise(int part)
		{
			double area = SignedArea(part);
			return IsClockwise(area);
		}

		public bool IsClockwise(double area)
		{
			return area < 0;
		}

		/// <summary>
		/// Shoelace formula, with the last vertex wrapping to the first. (0,0),(1,0),(1,1),(0,1)
		/// gives (0 + 1 + 1 + 0)/2 = 1, which is positive, so this square is not clockwise.
		/// </summary>
		public double SignedArea(int part)
		{
			var pts = partPoints[part];
			double area = 0.0;
			for (int k = 0; k < pts.Count; k++)
			{
				var p0 = pts[k];
				var p1 = pts[(k + 1) % pts.Count];
				area += (p0.X * p1.Y) - (p1.X * p0.Y);
			}

			return area / 2;
		}

		private Point Centroid(int part, double area)
		{
			var pts = partPoints[part];
			double cx = 0;
			double cy = 0;
			for (int k = 0; k < pts.Count; k++)
			{
				var p0 = pts[k];
				var p1 = pts[(k + 1) % pts.Count];
				cx += (p0.X + p1.X) * ((p0.X * p1.Y) - (p1.X * p0.Y));
				cy += (p0.Y + p1.Y) * ((p0.X * p1.Y) - (p1.X * p0.Y));
			}

			cx /= (6 * area);
			cy /= (6 * area);

			return new Point(cx, cy);
		}

		// http://www.mapwindow.org/phorum/read.php?5,5307,6810
		private Point PointInside(int part)
		{
			// Casts a vertical line through the middle of the part's box, from just below the box
			// to just above it, and collects where that line crosses the part's edges.
			var pts = partPoints[part];
			var env = Geometry.GetBoundingBox(pts);
			double avgX = (env.XMin + env.XMax) / 2;
			Point ptMin = new Point(avgX, env.YMin - 1);
			Point ptMax = new Point(avgX, env.YMax + 1);
			var intersections = new List<Point>();
			for (int k = 0; k < pts.Count; k++)
			{
				var pt0 = pts[k];
				var pt1 = pts[(k + 1) % pts.Count];
				if (pt0.Equals(ptMin))
					continue;

				if (!Geometry.Intersect(ptMin, ptMax, pt0, pt1))
					continue;

				intersections.Add(Geometry.LineIntersectNaN(ptMin, ptMax, pt0, pt1));
			}

			// Once sorted by Y, the crossings pair up 0-1, 2-3 and so on, and the midpoint of the
			// widest pair is returned. Crossings at y 1, 3, 4, 9 give gaps 2 and 5, so the result
			// is (avgX, 6.5). A leftover odd crossing is ignored, and fewer than two crossings
			// give null.
			intersections.Sort((p1, p2) => p1.Y.CompareTo(p2.Y));
			Point bestPoint = null;
			double bestScore = double.MinValue;
			for (int k = 0; k < intersections.Count; k += 2)
			{
				if (k >= intersections.Count - 1)
					break;

				var pt0 = intersections[k];
				var pt1 = intersections[k + 1];
				double score = pt1.Y - pt0.Y;
				if (score > bestScore)
				{
					bestScore = score;
					bestPoint = new Point(avgX, (pt0.Y + pt1.Y) / 2);
				}
			}

			return bestPoint;
		}

		protected internal override void ClearCache()
		{
			base.ClearCache();
			cachedHolePoints = null;
		}

		protected List<IList<IxvoTran.Mapping.Point>> GetCachedHoles(ICanvas canvas)
		{
			// Built once from the cached parts, keeping the counterclockwise ones in part order.
			// ClearCache resets it together with the part cache.
			if (cachedHolePoints == null)
			{
				cachedHolePoints = new List<IList<IxvoTran.Mapping.Point>>();
				var parts = GetCachedParts(canvas);

				for (int k = 0; k < NumParts; k++)
				{
					var part = parts[k];
					if (!partsClockwise[k])
						cachedHolePoints.Add(part);
				}
			}

			return cachedHolePoints;
		}

		public override ShapeType Type
		{
			get { return ShapeType.Polygon; }
		}
	}
}
