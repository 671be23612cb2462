using System;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Holds methods for retrieving information about links.
	/// </summary>
	class LinkOperations
	{
		/// <summary>
        /// The method returns back the X or Y offset of a Point to another.
        /// </summary>
        /// <param name="a">the flag to find the horizontal offset</param>
        /// <param name="b">the : head</param>
        /// <param name="c">the : tail</param>
        /// <param name="d">the point</param>
        /// <param name="e">the result</param>
        /// <returns></returns>
		public static bool akq(bool a, Point b, Point c, Point d, out double e)
		{
			// Steps closer than e^-12 count as zero, to avoid dividing by near-zero.
			double tolerance = Math.Pow(Math.E, -12d);
			e = 0d;
			double dx = c.X - b.X;
			double dy = c.Y - b.Y;

			if (a)
			{
				if (Math.Abs(dx) < tolerance)
				{
					// On a vertical line every point has x = head X, but only while d.Y lies
					// within the segment's Y range.
					if (akr(b, c, d.Y, false))
					{
						e = b.X;
						return true;
					}
					return false;
				}
				// A horizontal line has no single X for a given Y, so this fails.
				if (Math.Abs(dy) < tolerance)
					return false;
				// Result is on the infinite line, not limited to the segment; e.g. head (0,0),
				// tail (4,2), d.Y = 1 gives 2.
				e = dx / dy * (d.Y - b.Y) + b.X;
				return true;
			}

			// Mirror case: on a horizontal line the Y is head Y only while d.X lies within the
			// segment's X range.
			if (Math.Abs(dy) < tolerance)
			{
				if (akr(b, c, d.X, true))
				{
					e = b.Y;
					return true;
				}
				return false;
			}
			if (Math.Abs(dx) < tolerance)
				return false;
			e = dy / dx * (d.X - b.X) + b.Y;
			return true;
		}

        /// <summary>
        /// The method returns back true if the specified value is between the X-values
        /// (or Y-values) of the specified points.
        /// </summary>
        /// <param name="a">the : head</param>
        /// <param name="b">the : tail</param>
        /// <param name="c">the value to check</param>
        /// <param name="d">true to compare X-values, false to compare Y-values</param>
        /// <returns>true if the specified value is between the points of the link</returns>
        public static bool akr(Point a, Point b, double c, bool d)
		{
			// Both ends are inclusive, and the order of the two points does not matter.
			if (d)
				return c - Math.Min(a.X, b.X) >= 0d && c - Math.Max(a.X, b.X) <= 0d;
			return c - Math.Min(a.Y, b.Y) >= 0d && c - Math.Max(a.Y, b.Y) <= 0d;
		}

        /// <summary>
        /// The method returns back true if the point is between X0,X1,Y0,Y1 points of the link
        /// </summary>
        /// <param name="a">the : head</param>
        /// <param name="b">the : tail</param>
        /// <param name="c">the point</param>
        /// <returns>true, if is between X1 and X0 and Y0 Y1</returns>
        public static bool aks(Point a, Point b, Point c)
		{
			// Tests the bounding box of the two points, not whether c lies on the line itself.
			return akr(a, b, c.X, true) && akr(a, b, c.Y, false);
		}
	}
}
