using System;
using System.Drawing;
using IxvoTran.Layout;

/// <summary>
/// Defines commonly used vector functions.
/// </summary>
internal class LineIntersection
{
	/// <summary>
	/// Checks whether the line parallel to X or Y axes (determined by 'parallelToX' value) and
	/// containing point 'p0' does intersect the line defined by points 'p1' and 'p2'.
	/// If it does, 'intersectionCoordinate' is set to the coordinate of the intersection
	/// along that axis. Otherwise it's set to 0.
	/// </summary>
	public static bool IntersectAxisLine(bool parallelToX, PointF p1, PointF p2, PointF p0,
		out float intersectionCoordinate)
	{
		// Same threshold, e to the power -12, as used for near-zero deltas elsewhere.
		float epsilon = (float) Math.Pow(Math.E, -12);
		intersectionCoordinate = 0;
		float mX = p2.X - p1.X;
		float mY = p2.Y - p1.Y;
		if (parallelToX)
		{
			if (Math.Abs(mX) < epsilon)
			{
				// A vertical segment meets the horizontal line through p0 only if p0.Y lies within
				// the segment's Y range; the result is then the segment's X.
				if (IsCoordinateInRange(p1, p2, p0.Y, false))
				{
					intersectionCoordinate = p1.X;
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				if (Math.Abs(mY) < epsilon)
				{
					// A horizontal segment is parallel to a horizontal line, so it never counts as
					// intersecting, even when they coincide.
					return false;
				}
				else
				{
					// Solves x on the infinite line through p1 and p2; no range check is made
					// here, so points beyond the segment still return true.
					intersectionCoordinate = mX / mY * (p0.Y - p1.Y) + p1.X;
				}
			}
		}
		else
		{
			if (Math.Abs(mY) < epsilon)
			{
				if (IsCoordinateInRange(p1, p2, p0.X, true))
				{
					intersectionCoordinate = p1.Y;
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				if (Math.Abs(mX) < epsilon)
				{
					return false;
				}
				else
				{
					// Solves y on the infinite line at p0.X, again without checking the segment's
					// range.
					intersectionCoordinate = mY / mX * (p0.X - p1.X) + p1.Y;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Checks whether coordinate defined by 'distance' along 'xAxis' is between p1 and p2.
	/// </summary>
	public static bool IsCoordinateInRange(PointF p1, PointF p2, float distance, bool xAxis)
	{
		// Both ends are inclusive, so a coordinate equal to an endpoint counts as in range.
		if (xAxis)
			return ((distance - Math.Min(p1.X, p2.X)) >= 0 && (distance - Math.Max(p1.X, p2.X)) <= 0);
		else
			return ((distance - Math.Min(p1.Y, p2.Y)) >= 0 && (distance - Math.Max(p1.Y, p2.Y)) <= 0);
	}
}
