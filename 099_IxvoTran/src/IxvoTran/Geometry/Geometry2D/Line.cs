using System;
using System.Drawing;

namespace IxvoTran.Geometry.Geometry2D
{
	// Joined from 099_IxvoTran/src/IxvoTran/Geometry2D/GeometryUtility.cs (the UWP copy, class
	// Line), ported to GDI+ points, with the members its caller SpringLayout2 uses.
	/// <summary>
	/// Represents a line given by two points.
	/// </summary>
	public class Line
	{
		private PointF pa, pb;

		/// <summary>
		/// Creates a new Line object.
		/// </summary>
		public Line(PointF a, PointF b)
		{
			pa = a;
			pb = b;
		}

		/// <summary>
		/// Calculates the intersection point of this line and the line through a and b, or a point
		/// with infinite coordinates if they are parallel.
		/// </summary>
		public PointF IntersectLine(PointF a, PointF b)
		{
			PointF result = new PointF(float.PositiveInfinity, float.PositiveInfinity);

			// Two vertical lines are parallel or identical, so there is no single point.
			if (pa.X == pb.X && a.X == b.X)
				return result;

			if (pa.X == pb.X)
			{
				double m = (a.Y - b.Y) / (double)(a.X - b.X);
				double e = (a.X * (double)b.Y - b.X * (double)a.Y) / (a.X - b.X);
				return new PointF(pa.X, (float)(m * pa.X + e));
			}

			if (a.X == b.X)
			{
				double m = (pa.Y - pb.Y) / (double)(pa.X - pb.X);
				double e = (pa.X * (double)pb.Y - pb.X * (double)pa.Y) / (pa.X - pb.X);
				return new PointF(a.X, (float)(m * a.X + e));
			}

			double ms = (pa.Y - pb.Y) / (double)(pa.X - pb.X);
			double es = (pa.X * (double)pb.Y - pb.X * (double)pa.Y) / (pa.X - pb.X);
			double mo = (a.Y - b.Y) / (double)(a.X - b.X);
			double eo = (a.X * (double)b.Y - b.X * (double)a.Y) / (a.X - b.X);

			// Equal slopes mean parallel or coincident lines, and the result stays at infinity.
			if (ms != mo)
			{
				result.X = (float)((eo - es) / (ms - mo));
				result.Y = (float)(ms * (eo - es) / (ms - mo) + es);
			}

			return result;
		}

		/// <summary>
		/// Calculates the intersection point of this segment and the segment from a to b, or a
		/// point with infinite coordinates if they do not cross.
		/// </summary>
		public PointF IntersectSegment(PointF a, PointF b)
		{
			PointF result = IntersectLine(a, b);

			if (!EqualsInRange(result.X, pa.X, pb.X, pa.X == pb.X) ||
				!EqualsInRange(result.Y, pa.Y, pb.Y, pa.Y == pb.Y) ||
				!EqualsInRange(result.X, a.X, b.X, a.X == b.X) ||
				!EqualsInRange(result.Y, a.Y, b.Y, a.Y == b.Y))
				result.X = result.Y = float.PositiveInfinity;

			return result;
		}

		/// <summary>
		/// Checks whether a lies between b and c; an axis-aligned segment (d) allows 0.0001 of slack.
		/// </summary>
		private static bool EqualsInRange(float a, float b, float c, bool d)
		{
			float min = Math.Min(b, c);
			float max = Math.Max(b, c);
			if (d)
			{
				min -= 0.0001f;
				max += 0.0001f;
			}
			return min <= a && a <= max;
		}
	}
}
