using System;
using System.Drawing;

/// <summary>
/// Geometry on points and polylines, as extension methods. Written from their callers:
/// CurvedLinkBehavior places a link's label half way along the sampled curve of a segment
/// (pathLen), and LinkSpreader counts where the segments of spread links cross
/// (SegmentIntersect).
/// </summary>
internal static class PointExtensions
{
	/// <summary>
	/// Returns the length of the polyline through the points: the sum of the distances between
	/// neighbouring points (0 for fewer than two points).
	/// </summary>
	internal static double pathLen(this PointF[] points)
	{
		double length = 0;
		for (int i = 1; i < points.Length; i++)
		{
			double dx = points[i].X - points[i - 1].X, dy = points[i].Y - points[i - 1].Y;
			length += Math.Sqrt(dx * dx + dy * dy);
		}
		return length;
	}

	/// <summary>
	/// Returns whether the segment from start1 to end1 crosses the segment from start2 to end2;
	/// when it does, intersection receives the crossing point. Parallel segments (also when they
	/// overlap) do not cross; segments that only touch at an end point do.
	/// </summary>
	internal static bool SegmentIntersect(this PointF start1, PointF end1, PointF start2, PointF end2,
		ref PointF intersection)
	{
		double rX = end1.X - start1.X, rY = end1.Y - start1.Y;
		double sX = end2.X - start2.X, sY = end2.Y - start2.Y;
		double denom = rX * sY - rY * sX;
		if (Math.Abs(denom) < 1e-9)
			return false;
		double qX = start2.X - start1.X, qY = start2.Y - start1.Y;
		double t = (qX * sY - qY * sX) / denom;
		double u = (qX * rY - qY * rX) / denom;
		const double eps = 1e-9;
		if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps)
			return false;
		intersection = new PointF((float)(start1.X + t * rX), (float)(start1.Y + t * rY));
		return true;
	}
}
