using System;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// A displacement in the plane.
	/// </summary>
	public struct Vector
	{
		public double X;
		public double Y;

		public Vector(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// The vector leading from one point to another.
		/// </summary>
		public Vector(Point from, Point to)
		{
			X = to.X - from.X;
			Y = to.Y - from.Y;
		}

		public double Length
		{
			get { return Math.Sqrt(X * X + Y * Y); }
		}

		/// <summary>
		/// Scales the vector to length 1.
		/// </summary>
		public void Normalize()
		{
			double length = Length;
			X /= length;
			Y /= length;
		}

		public static Vector operator *(Vector v, double factor)
		{
			return new Vector(v.X * factor, v.Y * factor);
		}

		public static Vector operator +(Vector v1, Vector v2)
		{
			return new Vector(v1.X + v2.X, v1.Y + v2.Y);
		}

		/// <summary>
		/// The point moved by the vector.
		/// </summary>
		public static Point operator +(Vector v, Point p)
		{
			return new Point(p.X + v.X, p.Y + v.Y);
		}
	}
}
