using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// It provides methods to handle line operations
	/// </summary>
	class LineOperations
	{
		#region Line Formulas
		/// <summary>
		/// This method is used to calculate the gradient of a linear function
		/// with two 'GraphLink' points.
		/// </summary>
		/// <param name="a">Pass 2 Points (head-tail) to calculate the gradient (m)</param>
		/// <returns>The gradient (m).</returns>
		public static double ajp(GraphLink a)
		{
			Point head = a.gpa.gov;
			Point tail = a.gpb.gov;
			double headX = Math.Round(head.X, 2);
			double tailX = Math.Round(tail.X, 2);
			double headY = Math.Round(head.Y, 2);
			double tailY = Math.Round(tail.Y, 2);

			// Coordinates are rounded to two decimals first, so nearly horizontal or vertical
			// links compare equal; both horizontal and vertical lines return 0 instead of dividing
			// by zero, so callers cannot tell them apart by the result.
			if (headY == tailY || headX == tailX)
				return 0d;
			return (headY - tailY) / (headX - tailX);
		}

		/// <summary>
		/// This method is used to calculate the gradient of a linear function
		/// with two points.
		/// </summary>
		/// <param name="a">The first point.</param>
		/// <param name="b">The second point.</param>
		/// <returns>The gradient (m).</returns>
		public static double ajq(Point a, Point b)
		{
			double xp1 = Math.Round(a.X, 2);
			double xp2 = Math.Round(b.X, 2);
			double yp1 = Math.Round(a.Y, 2);
			double yp2 = Math.Round(b.Y, 2);

			// Same rounding and zero result as the link overload; e.g. (0,0) and (2,4) give 2.
			if (yp1 == yp2 || xp1 == xp2)
				return 0d;
			return (yp1 - yp2) / (xp1 - xp2);
		}
		#endregion

		#region Private and Internal Methods
		/// <summary>
        /// This method returns back the gradient of a linear function with two points
        /// </summary>
        /// <param name="a">the list</param>
        /// <returns></returns>
		public static double ajr(List<object> a)
		{
			// The list must hold at least two items and the first two must be boxed Points,
			// otherwise indexing or the cast throws.
			Point b = (Point)a[0];
			Point c = (Point)a[1];
			return ajq(b,c);
		}
		#endregion
	}
}
