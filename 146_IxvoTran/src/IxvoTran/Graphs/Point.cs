using System;

namespace IxvoTran.Graphs
{
	using IxvoTran.Graphs;

	/// <summary>
	///  Represents a point in 2D space.
	/// </summary>
	public struct Point
	{
		/// <summary>
		///  Specifies the X coordinate of the point.
		/// </summary>
		public int X;

		/// <summary>
		///  Specifies the Y coordinate of the point.
		/// </summary>
		public int Y;

		/// <summary>
		///  Constructs a Point from provided x and y coordinates. 
		/// </summary>
		/// <param name="x">The X coordinate of the point.</param>
		/// <param name="y">The Y coordinate of the point.</param>
		public Point (int x, int y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		///  Computes the Manhattan distance between points.
		/// </summary>
		/// <param name="p">The second point.</param>
		public int ManhDistance (Point p)
		{
			// Sum of axis distances; (1,2) to (4,0) gives 3 + 2 = 5.
			return Math.Abs(X - p.X) + Math.Abs(Y - p.Y);
		}

		/// <summary>
		///  Checks whether this point equals another point.
		/// </summary>
		/// <param name="obj">The point to compare to.</param>
		public override bool Equals (object obj)
		{
			// The cast throws for anything that is not a Point, including null, instead of
			// returning false.
			Point other = (Point)obj;
			return X == other.X && Y == other.Y;
		}

		/// <summary>
		///  Computes the hash code of the point.
		/// </summary>
		public override int GetHashCode ()
		{
			// (1,0) and (-49,1) both hash to 1; equal points always hash equally.
			return X + Y*50;
		}

		/// <summary>
		///  Builds a string representation of the Point.
		/// </summary>
		/// <returns>A string representation of the Point.</returns>
		public override string ToString ()
		{
			return X + ", " + Y;
		}
	}


	/// <summary>
	///  Represents a point in 2D space with floating-point coordinates.
	/// </summary>
	public struct PointF
	{
		/// <summary>
		///  Specifies the X coordinate of the point.
		/// </summary>
		public float X;

		/// <summary>
		///  Specifies the Y coordinate of the point.
		/// </summary>
		public float Y;

		/// <summary>
		///  Constructs a PointF from provided x and y coordinates. 
		/// </summary>
		/// <param name="x">The X coordinate of the point.</param>
		/// <param name="y">The Y coordinate of the point.</param>
		public PointF (float x, float y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		///  Checks whether this point equals another point.
		/// </summary>
		/// <param name="obj">The point to compare to.</param>
		public override bool Equals (object obj)
		{
			// The cast throws for anything that is not a PointF, including null.
			PointF other = (PointF)obj;
			return X == other.X && Y == other.Y;
		}

		/// <summary>
		///  Computes the hash code of the point.
		/// </summary>
		public override int GetHashCode ()
		{
			// The sum is truncated toward zero, so nearby points often share a hash code.
			return (int)(X + Y*50f);
		}

		/// <summary>
		///  Builds a string representation of the PointF.
		/// </summary>
		/// <returns>A string representation of the PointF.</returns>
		public override string ToString ()
		{
			return X + ", " + Y;
		}
	}


	/// <summary>
	///  Represents a point in 2D space with double-precision floating-point coordinates.
	/// </summary>
	public struct PointD
	{
		/// <summary>
		///  Specifies the X coordinate of the point.
		/// </summary>
		public double X;

		/// <summary>
		///  Specifies the Y coordinate of the point.
		/// </summary>
		public double Y;

		/// <summary>
		///  Constructs a PointD from provided x and y coordinates. 
		/// </summary>
		/// <param name="x">The X coordinate of the point.</param>
		/// <param name="y">The Y coordinate of the point.</param>
		public PointD (double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		///  Checks whether this point equals another point.
		/// </summary>
		/// <param name="obj">The point to compare to.</param>
		public override bool Equals (object obj)
		{
			// The cast throws for anything that is not a PointD, including null.
			PointD other = (PointD)obj;
			return X == other.X && Y == other.Y;
		}

		/// <summary>
		///  Computes the hash code of the point.
		/// </summary>
		public override int GetHashCode ()
		{
			// The sum is truncated toward zero, so nearby points often share a hash code.
			return (int)(X + Y*50d);
		}

		/// <summary>
		///  Builds a string representation of the PointD.
		/// </summary>
		/// <returns>A string representation of the PointD.</returns>
		public override string ToString ()
		{
			return X + ", " + Y;
		}
	}
}
