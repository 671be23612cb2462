using System;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// This class holds methods that deal with rectangle operations and intersections.
	/// </summary>
	class RectangleOperations
	{
		#region Is Intersecting Methods

		#region Vertices Methods
		/// <summary>
		/// Detects if rectangle 'a' is intersecting point 'b'
		/// </summary>
		/// <param name="a">The first rectangle</param>
		/// <param name="b">The vertex</param>
		/// <returns></returns>
		public static bool ajs(Rect a, Point b)
		{
			// The point counts as inside if it or any of its eight neighbours 0.01 away lies in
			// the rectangle, so points just outside an edge still match.
			Point topLeft = new Point(b.X - Constants.gpw, b.Y - Constants.gpw);
			Point bottomRight = new Point(b.X + Constants.gpw, b.Y + Constants.gpw);
			Point left = new Point(b.X - Constants.gpw, b.Y);
			Point top = new Point(b.X, b.Y - Constants.gpw);
			Point right = new Point(b.X + Constants.gpw, b.Y);
			Point bottom = new Point(b.X, b.Y + Constants.gpw);
			Point topRight = new Point(b.X + Constants.gpw, b.Y - Constants.gpw);
			Point bottomLeft = new Point(b.X - Constants.gpw, b.Y + Constants.gpw);

			return a.Contains(b) || a.Contains(topLeft) || a.Contains(bottomRight) || a.Contains(left) ||
				a.Contains(top) || a.Contains(right) || a.Contains(bottom) ||
				a.Contains(topRight) || a.Contains(bottomLeft);
		}

		/// <summary>
		/// Detects if rectangle 'a' is intersecting point 'b' within tolerance 'c'
		/// </summary>
		/// <param name="a">The first rectangle</param>
		/// <param name="b">The vertex</param>
		/// <param name="c">The tolerance</param>
		/// <returns></returns>
		public static bool ajt(Rect a, Point b, double c)
		{
			// Same eight-neighbour test with a caller-supplied tolerance instead of 0.01.
			Point topLeft = new Point(b.X - c, b.Y - c);
			Point bottomRight = new Point(b.X + c, b.Y + c);
			Point left = new Point(b.X - c, b.Y);
			Point top = new Point(b.X, b.Y - c);
			Point right = new Point(b.X + c, b.Y);
			Point bottom = new Point(b.X, b.Y + c);
			Point topRight = new Point(b.X + c, b.Y - c);
			Point bottomLeft = new Point(b.X - c, b.Y + c);

			return a.Contains(b) || a.Contains(topLeft) || a.Contains(bottomRight) || a.Contains(left) ||
				a.Contains(top) || a.Contains(right) || a.Contains(bottom) ||
				a.Contains(topRight) || a.Contains(bottomLeft);
		}

		/// <summary>
		/// Detects if rectangle 'a' is intersected by 'b' and 'c'
		/// </summary>
		/// <param name="a">The first rectangle</param>
		/// <param name="b">First point</param>
		/// <param name="c">Second point</param>
		/// <returns></returns>
		public static bool aju(Rect a, Point b, Point c)
		{
			// True only when both points pass the tolerant test, so a segment just crossing the
			// rectangle without an endpoint inside does not count.
			return ajs(a, b) && ajs(a, c);
		}

		/// <summary>
		/// This method checks if the first rectangle intersects the second rectangle.
		/// The method returns back true only if the rectangle is fully contained.
		/// </summary>
		/// <param name="a">First Rectangle</param>
		/// <param name="b">Second Rectangle</param>
		/// <returns></returns>
		public static bool ajv(Rect a, Rect b)
		{
			// Only the top-left and bottom-right corners of b are tested; because a rectangle is
			// convex, containing both means b lies within a, up to the 0.01 tolerance.
			Point p1 = new Point(b.X, b.Y);
			Point p2 = new Point(b.Right, b.Bottom);
			return aju(a, p1, p2);
		}
		#endregion

		#region Rectangle Methods
		/// <summary>
		/// This method accepts two points and returns back the surface with the specified minimum height
		/// and width.
		/// </summary>
		/// <param name="a">First Point</param>
		/// <param name="b">Second Point</param>
		/// <returns></returns>
		public static Rect ajw(Point a, Point b)
		{
			// Width and height are kept at least 0.01, so two equal points still give a
			// non-degenerate rectangle.
			return new Rect(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(Constants.gpw, Math.Abs(a.X - b.X)), Math.Max(Constants.gpw, Math.Abs(a.Y - b.Y)));
		}

		/// <summary>
		/// This method accepts a Rectangle and a value and by modifying the rectangle
		/// width and height using that value returns back a new Rectangle.
		/// </summary>
		/// <param name="a">The original rectangle</param>
		/// <param name="b">The value</param>
		/// <returns></returns>
		public static Rect ajx(Rect a, double b)
		{
			// The origin moves by b on each axis but the size grows by b only once, so the right
			// and bottom edges stay where they were; e.g. (0,0,10,10) with b = 2 gives
			// (-2,-2,12,12).
			return new Rect(a.X - b, a.Y - b, a.Width + b, a.Height + b);
		}

		/// <summary>
		/// This method accepts two points and returns back the surface with the 
		/// specified minimum height and width.
		/// </summary>
		/// <param name="a">First Point</param>
		/// <param name="b">Second Point</param>
		/// <param name="c">The margin</param>
		/// <returns></returns>
		public static Rect ajy(Point a, Point b, double c)
		{
			return new Rect(Math.Min(b.X, a.X) - c, Math.Min(b.Y, a.Y) - c, Math.Abs(b.X - a.X) + c, Math.Abs(b.Y - a.Y) + c);
		}

		/// <summary>
		/// This method multiplies the rectangles width with its height and returns the result.
		/// </summary>
		/// <param name="a"></param>
		/// <returns></returns>
		public static double ajz(Rect a)
		{
			return a.Width * a.Height;
		}

		/// <summary>
		/// This method returns back a Point which represents the center of the Rectangle.
		/// </summary>
		/// <param name="a"></param>
		/// <returns></returns>
		public static Point aka(Rect a)
		{
			// Goes through the identity helper, so the result is a plain centre: (0,0,10,4) gives
			// (5,2).
			Rect b = Utilities.aiw(a);
			return new Point(b.Left + b.Width / 2d, b.Top + b.Height / 2d);
		}
		#endregion

		#region Nested Traversing Rectangles 
		/// <summary>
		/// True when position and size each differ by less than pi to the power -6 (about 0.00104).
		/// </summary>
		public static bool akb(Rect a, Rect b)
		{
			double tolerance = Math.Pow(Math.PI, -6d);
			return Math.Abs(a.Width - b.Width) < tolerance &&
				Math.Abs(a.Height - b.Height) < tolerance &&
				Math.Abs(a.X - b.X) < tolerance &&
				Math.Abs(a.Y - b.Y) < tolerance;
		}
		#endregion
		#endregion
	}
}
