using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	// Used only to simplify calculations on vectors

	/// <summary>Represents a mathematical vector.</summary>
	internal struct Vector
	{
		/// <summary>The X component of the vector.</summary>
		internal double X
		{
			get { return cx; }
			set { cx = value; }
		}

		/// <summary>The Y component of the vector.</summary>
		internal double Y
		{
			get { return cy; }
			set { cy = value; }
		}

		/// <summary>Initializes a new vector with the specified components.</summary>
		internal Vector(double x, double y)
			: this()
		{
			X = x;
			Y = y;
		}

		/// <summary>Negates a vector's components.</summary>
		public static Vector operator -(Vector v)
		{
			// Point operators take the point on the left only; there is no Point+Vector
			// commutation the other way.
			return new Vector(-v.X, -v.Y);
		}

		/// <summary>Subtracts a vector from a point.</summary>
		public static Point operator -(Point p, Vector v)
		{
			return new Point(p.X - v.X, p.Y - v.Y);
		}

		/// <summary>Adds a vector to a point.</summary>
		public static Point operator +(Point p, Vector v)
		{
			return new Point(p.X + v.X, p.Y + v.Y);
		}

		/// <summary>Multiplies a vector by a scalar.</summary>
		public static Vector operator *(Vector v, double d)
		{
			return new Vector(v.X * d, v.Y * d);
		}

		/// <summary>Divides a vector by a scalar.</summary>
		public static Vector operator /(Vector v, double d)
		{
			return new Vector(v.X / d, v.Y / d);
		}

		/// <summary>Performs vector normalization.</summary>
		/// <returns>The vector divided by its Cartesian magnitude.</returns>
		public Vector Normalize()
		{
			// Normalize divides by the Cartesian magnitude, so a zero vector yields NaN components
			// rather than throwing.
			return this / Utilities.Distance(X, Y);
		}

		/// <summary>Returns the string representation of the vector.</summary>
		public override string ToString()
		{
			// Uses the current culture's number formatting, so the decimal separator may vary.
			return "{" + X + ", " + Y + "}";
		}

		private double cx;
		private double cy;
	}
}
