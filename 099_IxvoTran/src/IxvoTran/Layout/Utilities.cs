using System;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	#region Min/Max Bounds Utility Functions
	/// <summary>
	/// Contains methods that access utility functions to provide shortcuts and validations
	/// </summary>
	static partial class Utilities
	{
		/// <summary>
		/// Inflates a rectangle by the specified horizontal and vertical padding,
		/// without letting its size drop below zero.
		/// </summary>
		/// <param name="a">the rectangle</param>
		/// <param name="b">the horizontal padding</param>
		/// <param name="c">the vertical padding</param>
		/// <returns></returns>
		public static Rect ais(Rect a, double b, double c)
		{
			// A negative padding may shrink the rectangle only down to zero width; e.g. width 10
			// with b = -8 becomes b = -5, giving width 0 centred on the old middle.
			if (a.Width + 2d * b < 0d)
				b = -a.Width / 2d;
			// Same clamp for the height, so the returned Rect never gets a negative size, which
			// its constructor would reject.
			if (a.Height + 2d * c < 0d)
				c = -a.Height / 2d;
			return new Rect(a.X - b, a.Y - c, a.Width + 2d * b, a.Height + 2d * c);
		}

		/// <summary>
		/// Checks whether segment ab intersects segment cd, using cross products.
		/// </summary>
		/// <param name="a">First point of the first segment</param>
		/// <param name="b">Second point of the first segment</param>
		/// <param name="c">First point of the second segment</param>
		/// <param name="d">Second point of the second segment</param>
		/// <returns>true/false</returns>
		public static bool ait(Point a, Point b, Point c, Point d)
		{
			// Each segment must have the other's endpoints on opposite sides (product of signs not
			// positive); because the side test never returns 0, collinear or touching cases fall
			// to -1 and are decided by sign only.
			return aiu(a, b, c) * aiu(a, b, d) <= 0 && !(aiu(c, d, a) * aiu(c, d, b) > 0);
		}

		/// <summary>
		/// This method checks to see if a point lies left or right to a vector.
		/// </summary>
		/// <param name="a">Start point of the vector</param>
		/// <param name="b">End point of the vector</param>
		/// <param name="c">The point to check</param>
		/// <returns>-1/1</returns>
		public static int aiu(Point a, Point b, Point c)
		{
			// The test is the z component of the cross product (b - a) x (c - a); in screen
			// coordinates with Y down, 1 means one side and -1 covers the other side and the
			// collinear case.
			double x = b.X - a.X;
			double z = c.X - a.X;
			double y = b.Y - a.Y;
			double x1 = c.Y - a.Y;

			// Ties (a collinear point) return -1, never 0.
			if (x * x1 > y * z)
				return 1;
			else
				return -1;
		}

		/// <summary>
		/// Moves the rectangle left corner analogously with the specified offset
		/// </summary>
		/// <param name="a">the rectangle</param>
		/// <param name="b">the x offset</param>
		/// <param name="c">the y offset</param>
		/// <returns></returns>
		public static Rect aiv(Rect a, double b, double c)
		{
			// Rect is a struct, so the copy is shifted and the argument stays unchanged; only the
			// position moves, the size is kept.
			Rect d = a;
			d.X += b;
			d.Y += c;
			return d;
		}

		/// <summary>
		/// This method returns back the item passed to it
		/// Suitable to use for Debugging through break points
		/// </summary>
		/// <param name="a">the object</param>
		/// <returns></returns>
		public static Rect aiw(Rect a)
		{
			return a;
		}
		
		/// <summary>
		/// Gets the distance between a source and target Point
		/// </summary>
		/// <param name="a">the source point</param>
		/// <param name="b">the target point</param>
		/// <returns></returns>
		public static double aix(this Point a, Point b)
		{
			// Plain Euclidean distance; e.g. (0,0) to (3,4) gives 5.
			double xDiff = a.X - b.X;
			double yDiff = a.Y - b.Y;
			return Math.Sqrt(xDiff * xDiff + yDiff * yDiff);

		}
	}
	#endregion
}
