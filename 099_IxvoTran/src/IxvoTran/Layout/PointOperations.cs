using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// This class holds methods to perform algebraic and geometric operations
	/// on a Point object.
	/// </summary>
	class PointOperations
	{
		#region Calculate Distance from Point p(x0,y0) to q(x1,y1)
		/// <summary>
        /// The method calculates the mid point between two points.
        /// </summary>
        /// <param name="a">the first point</param>
        /// <param name="b">the second point</param>
        /// <returns>the mid point</returns>
		public static Point akk(Point a, Point b)
		{
			// Same as the average of the coordinates, e.g. (4,0) and (0,2) give (2,1).
			return new Point(Math.Min(a.X, b.X) + Math.Abs(a.X - b.X) / 2d, Math.Min(a.Y, b.Y) + Math.Abs(a.Y - b.Y) / 2d);
		}

		/// <summary>
        /// This method returns a point offset by the specified distance from one end of line AB
        /// </summary>
        /// <param name="a">first point</param>
        /// <param name="b">second point</param>
        /// <param name="c">the distance</param>
        /// <param name="d">offset from the first point if true, otherwise from the second</param>
        /// <returns></returns>
		public static Point akl(Point a, Point b, double c, bool d)
		{
			// A tolerance of e^-12 (about 6.1e-6) treats the line as vertical and avoids dividing
			// by a near-zero dx.
			double tolerance = Math.Pow(Math.E, -12d);
			double newX, newY;

			if (Math.Abs(b.X - a.X) < tolerance)
			{
				newX = b.X;
				double dy = b.Y - a.Y;

				if (d)
					newY = a.Y + Math.Sign(dy) * c;
				else
					newY = b.Y - Math.Sign(dy) * c;

				return new Point(newX, newY);
			}

			double m = (b.Y - a.Y) / (b.X - a.X);
			double offsetX, offsetY;
			if (Math.Abs(m + 1d) < tolerance)
			{
				// A slope of exactly -1 uses c squared over 2, with opposite signs.
				offsetX = Math.Sqrt(c * c / 2d);
				offsetY = -offsetX;
			}
			else
			{
				// The divisor is m * m + 1, so the offset along the line equals c.
				offsetX = Math.Sqrt(c * c / (m * m + 1d));
				offsetY = m * offsetX;
			}

			if (d)
			{
				// The direction comes from which point lies further right, so the point moves
				// toward the other end.
				newX = a.X + Math.Sign(b.X - a.X) * offsetX;
				newY = a.Y + Math.Sign(b.X - a.X) * offsetY;
			}
			else
			{
				newX = b.X - Math.Sign(b.X - a.X) * offsetX;
				newY = b.Y - Math.Sign(b.X - a.X) * offsetY;
			}

			return new Point(newX, newY);
		}

		/// <summary>
        /// This method is used to calculate the distance between two Points.
        /// </summary>
        /// <param name="a">the first point</param>
        /// <param name="b">the second point</param>
        /// <returns>the magnitude</returns>
		public static double akm(Point a, Point b)
		{
			return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
		}

		/// <summary>
        /// This method is used to calculate the distance between two Points.
        /// </summary>
        /// <param name="a">the first point</param>
        /// <param name="b">the second point</param>
        /// <param name="c">the padding added</param>
        /// <returns>the magnitude</returns>
		public static double akn(Point a, Point b, double c)
		{
			// c is added under the square root, to the squared distance; e.g. (0,0), (3,4), c = 11
			// gives 6.
			return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y) + c);
		}
		#endregion

		#region Transform Methods
		/// <summary>
        /// Inserts the middle point between the two vertices of a straight link
        /// </summary>
        /// <param name="a">the link vertices</param>
        /// <returns>the new bends</returns>
		internal static List<Point> akp(List<Point> a)
		{
			// Only two-point lists are changed, in place; other lists are returned as they came.
			if (a.Count == 2)
			{
				Point middle = akk(a[0], a[1]);
				a.Insert(1, middle);
			}
			return a;
		}
		#endregion
	}
}
