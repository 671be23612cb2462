/*
 * Planar geometry for map shapes: an even-odd ray test for point in polygon, point-on-segment and
 * segment-crossing tests built on an orientation sign, vertex-based adjacency of two polygons with
 * recursive splitting of the search area, distance from a point to segments and polylines, line
 * intersection, and bounding boxes. PointInPolygon combines PointInSegment, Intersect and Ccw.
 * Polyline distance goes through DistToLineSegment, DistancePoint, Left and LineIntersectNaN. All
 * methods are static and keep no state.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Mapping
{
	internal class Geometry
	{
		//--------------------------------------
		// http://www.codeproject.com/KB/graphics/PointInPoly.aspx

		public static bool PointInPolygon(IList<Point> poly, Rect bounds, Point ptTest)
		{
			int n, i, intersectCount = 0;
			Point p2 = ptTest.Clone();
			// p2 ends a horizontal ray at ptTest's Y that starts at ptTest and reaches 50 units
			// past the right edge of bounds, outside the polygon.
			p2.X = bounds.XMax + 50;

			// A point on any edge counts as inside at once; otherwise an edge counts when the ray
			// crosses it.
			for (n = 0; n < poly.Count - 1; n++)
			{
				if (PointInSegment(ptTest, poly[n], poly[n + 1]))
					return true;
				if (Intersect(ptTest, p2, poly[n], poly[n + 1]))
					intersectCount++;
			}

			// The loop stops before the closing edge, so the edge from the last vertex back to the
			// first is tested here.
			if (PointInSegment(ptTest, poly[poly.Count - 1], poly[0]))
				return true;

			if (Intersect(ptTest, p2, poly[poly.Count - 1], poly[0]))
				intersectCount++;

			// Even-odd rule: 3 crossings give true, 2 give false.
			return intersectCount % 2 > 0;
		}

		public static bool PointInSegment(Point pt, Point sgm1, Point sgm2)
		{
			var Bounds = new Rect(sgm1, sgm2);
			if (pt.X >= Bounds.XMin && pt.X <= Bounds.XMax && pt.Y >= Bounds.YMin && pt.Y <= Bounds.YMax)
			{
				// Vertical and horizontal segments are decided by one coordinate. Other segments
				// use an exact cross-product test, so a point counts only if it lies exactly on
				// the line, e.g. (1,1) on (0,0)-(2,2) gives 1*2 == 1*2.
				if (sgm1.X == sgm2.X)
					return pt.X == sgm1.X;
				else if (sgm1.Y == sgm2.Y)	// Horizontal line
					return pt.Y == sgm1.Y;		// between sgm1.X and sgm2.X
				else if (pt.Equals(sgm1)) return true;
				else if (pt.Equals(sgm2)) return true;
				else return (pt.X - sgm1.X) * (sgm2.Y - sgm1.Y) == (pt.Y - sgm1.Y) * (sgm2.X - sgm1.X);
			}
			else
				return false;
		}

		public static bool Intersect(Point p1, Point p2, Point p3, Point p4)
		{
			// Ccw returns only 1 or -1, so each product is -1 exactly when the two points fall on
			// different sides; the segments count as crossing when each straddles the other's
			// line.
			return (Ccw(p1, p2, p3) * Ccw(p1, p2, p4) <= 0)
				&& !(Ccw(p3, p4, p1) * Ccw(p3, p4, p2) > 0);
		}

		/// <summary>
		/// Sign of the cross product of p0→p1 and p0→p2: 1 when p2 lies counterclockwise of p0→p1,
		/// otherwise -1, collinear included. p0 (0,0), p1 (1,0), p2 (0,1) gives 1 &gt; 0, so 1.
		/// </summary>
		public static int Ccw(Point p0, Point p1, Point p2)
		{
			double dx1 = p1.X - p0.X, dx2 = p2.X - p0.X;
			double dy1 = p1.Y - p0.Y, dy2 = p2.Y - p0.Y;

			return ((dx1 * dy2 > dy1 * dx2) ? 1 : -1);
		}

		//-----------------------------------

		public static bool AdjacentPolygons(Polygon polygon1, Polygon polygon2)
		{
			if (!polygon1.BoundingBox.Intersects(polygon2.BoundingBox))
				return false;

			var bounds = polygon1.BoundingBox.Intersect(polygon2.BoundingBox);
			IList<Point> points1 = polygon1.Points;
			IList<Point> points2 = polygon2.Points;

			long combinations = (long)points1.Count * (long)points2.Count;
			// Above 3600 pairs, e.g. 100 by 50 vertices = 5000, only vertices inside the overlap
			// of both boxes are kept.
			if (combinations > 3600 || combinations < 0)
			{
				points1 = PointsInRect(points1, bounds);
				points2 = PointsInRect(points2, bounds);
			}

			return AdjacentPolygons(bounds, points1, points2);
		}

		/// <summary>
		/// Two polygons count as adjacent when some vertex of one lies within 1e-5 of some vertex
		/// of the other. While the pair count is above 3600, bounds is split with Divide and each
		/// subrect is searched recursively, stopping at the first match.
		/// </summary>
		private static bool AdjacentPolygons(Rect bounds, IList<Point> points1, IList<Point> points2)
		{
			long combinations = (long)points1.Count * (long)points2.Count;
			if (combinations > 3600 || combinations < 0)
			{
				Rect[] subrects = bounds.Divide();
				foreach (var subrect in subrects)
				{
					var subpoints1 = PointsInRect(points1, subrect, 1e-5);
					var subpoints2 = PointsInRect(points2, subrect, 1e-5);
					if (AdjacentPolygons(subrect, subpoints1, subpoints2))
						return true;
				}

				return false;
			}

			if (points1.Count * points2.Count == 0)
				return false;

			// At this point there are at most 3600 pairs, so a brute-force search is used.
			foreach (var p1 in points1)
				foreach (var p2 in points2)
					if (p1.Distance(p2) < 1e-5)
						return true;

			return false;
		}

		private static IList<Point> PointsInRect(IList<Point> points, Rect rect, double tolerance = 0)
		{
			var pointsInRect = new List<Point>();
			foreach (var point in points)
				if (rect.ContainsPoint(point, tolerance))
					pointsInRect.Add(point);

			return pointsInRect;
		}
		public static double DistToPolyline(Point point, IList<Point> points)
		{
			int segmNum = 0;
			return DistToPolyline(point, points, ref segmNum);
		}

		/// <summary>
		/// Returns the smallest distance from pt to any segment k..k+1 and sets segmNum to the
		/// first such k; no closing segment is measured. Fewer than two points give double.MaxValue
		/// and segmNum 0. For (0,0),(2,0),(2,2) and pt (3,1), segment 0 gives about 1.41 and
		/// segment 1 gives 1, so 1 with segmNum 1.
		/// </summary>
		public static double DistToPolyline(Point pt, IList<Point> line_pts, ref int segmNum)
		{
			double u, u_temp = double.MaxValue;

			segmNum = 0;
			for (int k = 0; k < line_pts.Count - 1; k++)
			{
				Point p1 = line_pts[k];
				Point p2 = line_pts[k + 1];
				u = DistToLineSegment(pt, p1, p2);
				if (u < u_temp)
				{
					u_temp = u;
					segmNum = k;
				}
			}

			return u_temp;
		}

		public static double DistToLineSegment(Point pt, Point p1, Point p2)
		{
			Point p_temp = DistancePoint(pt, p1, p2);
			return pt.Distance(p_temp);
		}

		/// <summary>
		/// Nearest point to p on segment a-b. A negative dot product of a→p with a→b means p
		/// projects before a; of p→b with a→b, past b; either case clamps to that endpoint.
		/// Otherwise the perpendicular through p meets the segment's line. For a (0,0), b (4,0), p
		/// (1,3) the result is (1,0).
		/// </summary>
		internal static Point DistancePoint(Point p, Point a, Point b)
		{
			if (a == b)
				return a;


			double dx = b.X - a.X;
			double dy = b.Y - a.Y;
			double temp = (p.X - a.X) * dx + (p.Y - a.Y) * dy;
			if (temp < 0)
				return a;
			temp = (b.X - p.X) * dx + (b.Y - p.Y) * dy;
			if (temp < 0)
				return b;

			// LeftPt is p moved along a perpendicular of the segment, so p-LeftPt is the
			// perpendicular line through p.
			Vector vLeft = Left(new Vector(a.X - b.X, a.Y - b.Y));
			Point LeftPt = new Point(p.X + vLeft.X, p.Y + vLeft.Y);

			return LineIntersectNaN(a, b, p, LeftPt);
		}

		/// <summary>
		/// Maps (x, y) to (y, -x), a perpendicular of the same length: (1,0) becomes (0,-1).
		/// </summary>
		internal static Vector Left(Vector v)
		{
			return new Vector(v.Y, -v.X);
		}

		/// <summary>
		/// Intersects the infinite lines through m1-m2 and n1-n2 in slope-intercept form, with b =
		/// (x1*y2 - x2*y1)/(x1 - x2). A vertical line fixes X and the other line gives Y. If both
		/// lines are vertical, the result is (NaN, NaN).
		/// </summary>
		public static Point LineIntersectNaN(Point m1, Point m2, Point n1, Point n2)
		{
			Point pt = new Point(double.NaN, double.NaN);
			if (m1.X == m2.X && n1.X == n2.X)
				return pt;

			double k1, b1;

			if (m1.X == m2.X)
			{
				k1 = (n1.Y - n2.Y) / (n1.X - n2.X);
				b1 = (n1.X * n2.Y - n2.X * n1.Y) / (n1.X - n2.X);

				pt.X = m1.X;
				pt.Y = k1 * pt.X + b1;

				return pt;
			}
			else if (n1.X == n2.X)
			{
				k1 = (m1.Y - m2.Y) / (m1.X - m2.X);
				b1 = (m1.X * m2.Y - m2.X * m1.Y) / (m1.X - m2.X);

				pt.X = n1.X;
				pt.Y = k1 * pt.X + b1;

				return pt;
			}

			double k2 = (m1.Y - m2.Y) / (m1.X - m2.X);
			double b2 = (m1.X * m2.Y - m2.X * m1.Y) / (m1.X - m2.X);
			double k3 = (n1.Y - n2.Y) / (n1.X - n2.X);
			double b3 = (n1.X * n2.Y - n2.X * n1.Y) / (n1.X - n2.X);
			// Solving k2*x + b2 = k3*x + b3 gives x = (b3 - b2)/(k2 - k3). For y = x and y = -x +
			// 2 this gives x = 2/2 = 1, y = 1.
			pt.X = (b3 - b2) / (k2 - k3);
			pt.Y = k2 * (b3 - b2) / (k2 - k3) + b2;
			return pt;
		}

		internal static Rect GetBoundingBox(IList<Point> points)
		{
			// An empty list gives null, which callers must check.
			if (points.Count == 0)
				return null;

			// Min values start at double.MaxValue and max values at double.MinValue, so the first
			// point sets all four; (1,5) and (3,2) give 1, 2, 3, 5.
			var xMin = double.MaxValue;
			var yMin = double.MaxValue;
			var xMax = double.MinValue;
			var yMax = double.MinValue;
			foreach (var pt in points)
			{
				xMin = Math.Min(pt.X, xMin);
				yMin = Math.Min(pt.Y, yMin);
				xMax = Math.Max(pt.X, xMax);
				yMax = Math.Max(pt.Y, yMax);
			}

			return new Rect(xMin, yMin, xMax, yMax);
		}
	}
}
