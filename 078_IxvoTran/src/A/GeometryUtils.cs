/*
 * Planar geometry helpers over mapping points, used for hit testing, intersection checks and label
 * placement. The point-in-polygon test casts a horizontal ray past the polygon's box and counts
 * edge crossings through SegmentsIntersect, which is built on the sign test Orientation.
 * PolylinesIntersect narrows both point lists to the overlap of the two W rectangles and
 * recursively subdivides that region until the pair count is small enough for a brute-force
 * near-equality check. Distance to a polyline is the minimum over its segments, each found by
 * projecting onto the segment through ClosestPointOnSegment, Perpendicular and LineIntersection.
 */
namespace A {
	using System;
	using System.Collections.Generic;
	using Rect = IxvoTran.Mapping.Rect;

	internal class GeometryUtils {
		/// <summary>
		/// This is a ray-casting test: hrz copies p but moves its X to 50 past box.XMax, which
		/// forms a rightward ray, so box must enclose pts. A point lying on any edge counts as
		/// inside. An empty list fails when it reaches pts[pts.Count - 1].
		/// </summary>
		public static bool IsPointInPolygon(IList<IxvoTran.Mapping.Point> pts, Rect box,
			IxvoTran.Mapping.Point p)
		{
			int j = 0;
			IxvoTran.Mapping.Point hrz = p.Clone();
			hrz.X = box.XMax + 50;

			for (int i = 0; i < pts.Count - 1; ++i) {
				if (GeometryUtils.IsPointOnSegment(p, pts[i], pts[i + 1])) {
					return true;
				}

				if (GeometryUtils.SegmentsIntersect(p, hrz, pts[i], pts[i + 1])) {
					++j;
				}
			}

			// This checks the closing edge from the last point back to the first, which the loop
			// does not visit.
			if (GeometryUtils.IsPointOnSegment(p, pts[pts.Count - 1], pts[0])) {
				return true;
			}

			if (GeometryUtils.SegmentsIntersect(p, hrz, pts[pts.Count - 1], pts[0])) {
				++j;
			}

			// An odd number of crossings means the point is inside.
			return j % 2 > 0;
		}

		/// <summary>
		/// The method first rejects points outside the box spanned by a and b. Vertical and
		/// horizontal segments then need only a coordinate match, and any other segment uses an
		/// exact cross-product equality with no tolerance.
		/// </summary>
		public static bool IsPointOnSegment(IxvoTran.Mapping.Point p,
			IxvoTran.Mapping.Point a, IxvoTran.Mapping.Point b)
		{
			Rect box = new Rect(a, b);

			// test box
			if (p.X < box.XMin) { return false; }
			if (p.X > box.XMax) { return false; }
			if (p.Y < box.YMin) { return false; }
			if (p.Y > box.YMax) { return false; }

			// colinear test
			if (a.X == b.X) {
				return p.X == a.X; // vertical => must have same x
			}

			if (a.Y == b.Y) {
				return p.Y == a.Y; // horizontal => must have same y
			}

			if (p.Equals(a)) {
				return true;
			}

			if (p.Equals(b)) {
				return true;
			}

			// For example, with a=(0,0), b=(2,4) and p=(1,2), both sides give 4, so the result is
			// true.
			return (p.X - a.X) * (b.Y - a.Y) == (p.Y - a.Y) * (b.X - a.X);
		}

		public static bool SegmentsIntersect(IxvoTran.Mapping.Point p,
			IxvoTran.Mapping.Point hrzEnd,
			IxvoTran.Mapping.Point edg0,
			IxvoTran.Mapping.Point edg1)
		{
			// The segments intersect only if the endpoints of each segment are not both on the
			// same side of the other segment's line. For example, with p=(0,0), hrzEnd=(10,0) and
			// an edge from (5,-1) to (5,1), both products are -1, so the result is true.
			if ((GeometryUtils.Orientation(p, hrzEnd, edg0) *
				GeometryUtils.Orientation(p, hrzEnd, edg1)) > 0) {
				return false;
			}

			return (GeometryUtils.Orientation(edg0, edg1, p) *
				GeometryUtils.Orientation(edg0, edg1, hrzEnd)) <= 0;
		}

		// a helper function to check two segments for intersection.
		// returns 1 or -1 depending on which side of p-q the point r lies
		public static int Orientation(IxvoTran.Mapping.Point p,
			IxvoTran.Mapping.Point q, IxvoTran.Mapping.Point r)
		{
			double a = q.X - p.X;
			double b = r.X - p.X;
			double c = q.Y - p.Y;
			double d = r.Y - p.Y;

			// area is the cross product (q−p)×(r−p). A zero area, meaning collinear points, yields
			// -1, the same result as a negative area.
			double area = a * d - c * b;
			return area > 0 ? 1 : -1;
		}

		// used to check if 2 polylines really intersect
		// using the per segment method may yield a lot of tests
		// if each polyline has many points
		public static bool PolylinesIntersect(PolygonShape poly1, PolygonShape poly2) {
			// If the W rectangles do not overlap, the result is false at once; otherwise the
			// search is confined to their overlap box.
			if (!poly1.W.Intersects(poly2.W)) {
				return false;
			}

			Rect box = poly1.W.Intersect(poly2.W);
			IList<IxvoTran.Mapping.Point> pts1 = poly1.O;
			IList<IxvoTran.Mapping.Point> pts2 = poly2.O;
			// The product is taken in long so large counts cannot overflow int. Above 3600 pairs
			// (for example 70×60=4200), both lists are first filtered to points inside the overlap
			// box.
			long n = pts1.Count * (long)pts2.Count;

			if (n > 3600 || n < 0) {
				pts1 = GeometryUtils.PointsInRect(pts1, box);
				pts2 = GeometryUtils.PointsInRect(pts2, box);
			}

			// Here, intersection means that a vertex of one list lies within 0.00001 of a vertex
			// of the other.
			return GeometryUtils.PointsIntersect(box, pts1, pts2);
		}

		private static bool PointsIntersect(Rect box,
			IList<IxvoTran.Mapping.Point> pts1,
			IList<IxvoTran.Mapping.Point> pts2)
		{
			long counts = pts1.Count * (long)pts2.Count;
			// While the pair count exceeds 3600, the box is split with Divide and the method
			// recurses on each sub-rectangle's filtered points, returning true on the first hit.
			if (counts > 3600 || counts < 0) {
				foreach (Rect rc in box.Divide()) {
					IList<IxvoTran.Mapping.Point> rcPts1 = GeometryUtils.PointsInRect(pts1, rc);
					IList<IxvoTran.Mapping.Point> rcPts2 = GeometryUtils.PointsInRect(pts2, rc);

					if (GeometryUtils.PointsIntersect(rc, rcPts1, rcPts2)) {
						return true;
					}
				}

				return false;
			}

			// If either list is empty, the result is false; the int product cannot overflow here
			// because it is at most 3600.
			if (pts1.Count * pts2.Count == 0) {
				return false;
			}

			foreach (IxvoTran.Mapping.Point p1 in pts1) {
				foreach (IxvoTran.Mapping.Point p2 in pts2) {
					if (p1.Distance(p2) < 0.00001) { return true; }
				}
			}

			return false;
		}

		private static IList<IxvoTran.Mapping.Point> PointsInRect(
			IList<IxvoTran.Mapping.Point> pts, Rect box)
		{
			IList<IxvoTran.Mapping.Point> rcPts = new List<IxvoTran.Mapping.Point>();
			foreach (IxvoTran.Mapping.Point p in pts) {
				// Keeps the points that box.ContainsPoint accepts, in their original order.
				if (box.ContainsPoint(p)) { rcPts.Add(p); }
			}

			return rcPts;
		}

		// distance calculation for polylines
		public static double DistanceToPolyline(IxvoTran.Mapping.Point p,
			IList<IxvoTran.Mapping.Point> pts)
		{
			int index = 0;
			return GeometryUtils.DistanceToPolyline(p, pts, ref index);
		}

		public static double DistanceToPolyline(IxvoTran.Mapping.Point p,
			IList<IxvoTran.Mapping.Point> pts, ref int index)
		{
			// index receives the i of the nearest segment pts[i]..pts[i+1], and the strict < keeps
			// the earliest on ties. With fewer than two points, double.MaxValue is returned and
			// index stays 0.
			index = 0;
			double min = double.MaxValue;
			for (int i = 0; i < pts.Count - 1; ++i) {
				IxvoTran.Mapping.Point start = pts[i];
				IxvoTran.Mapping.Point end = pts[i + 1];

				double distance = GeometryUtils.DistanceToSegment(p, start, end);
				if (distance < min) {
					min = distance;
					index = i;
				}
			}

			return min;
		}

		// distance from a given point to a 2d segment
		public static double DistanceToSegment(IxvoTran.Mapping.Point p,
			IxvoTran.Mapping.Point start, IxvoTran.Mapping.Point end)
		{
			return p.Distance(GeometryUtils.ClosestPointOnSegment(p, start, end));
		}

		// closest point on 2d segment to a given point
		internal static IxvoTran.Mapping.Point ClosestPointOnSegment(
			IxvoTran.Mapping.Point point, IxvoTran.Mapping.Point start,
			IxvoTran.Mapping.Point end)
		{
			// A zero-length segment reduces to its start point.
			if (start.X == end.X && start.Y == end.Y) {
				return start;
			}

			// A negative dot product means the projection lies before start. For example, with
			// start=(0,0), end=(4,0) and point=(-1,3), dotP is -4, so start is returned.
			double dotP = (point.X - start.X) * (end.X - start.X) +
				(point.Y - start.Y) * (end.Y - start.Y);
			if (dotP < 0.0) {
				return start;
			}

			// The same test from the end side: a negative value means the projection lies beyond
			// end.
			dotP = (end.X - point.X) * (end.X - start.X) +
				(end.Y - point.Y) * (end.Y - start.Y);
			if (dotP < 0.0) {
				return end;
			}

			// Otherwise the foot is found by intersecting the segment's line with the
			// perpendicular through point. For start=(0,0), end=(4,0) and point=(1,3), seg is
			// (0,4), lineStart is (1,7), and the vertical branch of LineIntersection returns
			// (1,0).
			IxvoTran.Mapping.Vector seg = GeometryUtils.Perpendicular(
				new IxvoTran.Mapping.Vector(start.X - end.X, start.Y - end.Y));

			// normal line which passes through the point
			IxvoTran.Mapping.Point lineStart = new IxvoTran.Mapping.Point(
				point.X + seg.X, point.Y + seg.Y);

			return GeometryUtils.LineIntersection(start, end, point, lineStart);
		}

		// vector perpendicular to the specified
		// it's always a clockwise shift => x1 = y0, y1 = -x0
		internal static IxvoTran.Mapping.Vector Perpendicular(
			IxvoTran.Mapping.Vector line)
		{
			return new IxvoTran.Mapping.Vector(line.Y, -line.X);
		}

		// intersection point of two lines
		public static IxvoTran.Mapping.Point LineIntersection(IxvoTran.Mapping.Point leg0,
			IxvoTran.Mapping.Point leg1, IxvoTran.Mapping.Point npl0,
			IxvoTran.Mapping.Point npl1)
		{
			// Lines are expressed as y = kx + b, with vertical lines handled separately, and two
			// vertical lines yield (NaN, NaN). Parallel non-vertical lines divide by zero in
			// doubles and give infinite or NaN coordinates rather than an exception.
			IxvoTran.Mapping.Point result = new IxvoTran.Mapping.Point(double.NaN, double.NaN);
			if (leg0.X == leg1.X) {
				// 2 parallel vertical lines
				if (npl0.X == npl1.X) {
					return result;
				}
			}

			if (leg0.X == leg1.X) {
				double k2 = (npl0.Y - npl1.Y) / (npl0.X - npl1.X);
				// The intercept from two points is b = (x0·y1 − x1·y0)/(x0 − x1).
				double b2 = (npl0.X * npl1.Y - npl1.X * npl0.Y) / (npl0.X - npl1.X);
				result.X = leg0.X;
				result.Y = k2 * result.X + b2;
				return result;
			}

			if (npl0.X == npl1.X) {
				double k1 = (leg0.Y - leg1.Y) / (leg0.X - leg1.X);
				double b1 = (leg0.X * leg1.Y - leg1.X * leg0.Y) / (leg0.X - leg1.X);
				result.X = npl0.X;
				result.Y = k1 * result.X + b1;
				return result;
			}

			// normal way - the legs are arbitrary
			double k1v2 = (leg0.Y - leg1.Y) / (leg0.X - leg1.X);
			double b1v2 = (leg0.X * leg1.Y - leg1.X * leg0.Y) / (leg0.X - leg1.X);

			double k2v2 = (npl0.Y - npl1.Y) / (npl0.X - npl1.X);
			double b2v2 = (npl0.X * npl1.Y - npl1.X * npl0.Y) / (npl0.X - npl1.X);

			result.X = (b2v2 - b1v2) / (k1v2 - k2v2);
			result.Y = k1v2 * (b2v2 - b1v2) / (k1v2 - k2v2) + b1v2;
			return result;
		}

		// bounding box of a given collection of points
		// returns null if no points are supplied
		internal static Rect GetBoundingBox(
			IList<IxvoTran.Mapping.Point> pts)
		{
			if (pts.Count == 0) { return null; }

			// The extremes are seeded so that the first point replaces all four values.
			double minX = double.MaxValue;
			double minY = double.MaxValue;
			double maxX = double.MinValue;
			double maxY = double.MinValue;

			foreach (IxvoTran.Mapping.Point p in pts) {
				minX = Math.Min(p.X, minX);
				minY = Math.Min(p.Y, minY);
				maxX = Math.Max(p.X, maxX);
				maxY = Math.Max(p.Y, maxY);
			}

			return new Rect(minX, minY, maxX, maxY);
		}
	}
}
