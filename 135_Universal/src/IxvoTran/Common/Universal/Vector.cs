using System;

namespace IxvoTran.Common.Universal
{
	/// <summary>
	/// A two-dimensional vector for the arc geometry of <see cref="UniversalUtilities"/>: it
	/// scales, normalizes and moves a point.
	/// </summary>
	internal struct Vector
	{
		public Vector(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }

		public double Y { get; set; }

		public double Length
		{
			get { return Math.Sqrt(X * X + Y * Y); }
		}

		/// <summary>
		/// Scales the vector to length 1; a zero vector stays as it is.
		/// </summary>
		public void Normalize()
		{
			double length = Length;
			if (length == 0)
				return;

			X /= length;
			Y /= length;
		}

		public static Vector operator *(double scalar, Vector vector)
		{
			return new Vector(scalar * vector.X, scalar * vector.Y);
		}

		public static Windows.Foundation.Point operator +(Windows.Foundation.Point point, Vector vector)
		{
			return new Windows.Foundation.Point(point.X + vector.X, point.Y + vector.Y);
		}
	}
}
