namespace IxvoTran.Charting
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Represents a two-dimensional vector.
	/// </summary>
	public struct Vector : IFormattable
	{
		public Vector(double x, double y)
		{
			_x = x;
			_y = y;
		}

		#region Static Members

		/// <summary>
		/// Compare two vectors for mathematical equality
		/// </summary>
		public static bool Equals(Vector vector1, Vector vector2)
		{
			// Uses double.Equals, so NaN components compare equal here, unlike operator ==.
			if (vector1.X.Equals(vector2.X))
				return vector1.Y.Equals(vector2.Y);

			return false;
		}

		#endregion Static Members

		#region Methods

		/// <summary>
		/// Compare two Vector instances for exact equality.
		/// Note that double values can acquire error when operated upon, such that
		/// an exact comparison between two values which are logically equal may fail.
		/// Furthermore, using this equality operator, Double.NaN is not equal to itself.
		/// </summary>
		/// <returns>
		/// bool - true if the two Vectors are exactly equal.
		/// </returns>
		/// <param name='o'>The object to compare to "this"</param>
		public override bool Equals(object o)
		{
			if ((null == o) || !(o is Vector))
				return false;

			Vector value = (Vector)o;
			return Equals(this, value);
		}

		/// <summary>
		/// Compare two Vector instances for exact equality.
		/// Note that double values can acquire error when operated upon, such that
		/// an exact comparison between two values which are logically equal may fail.
		/// Furthermore, using this equality operator, Double.NaN is not equal to itself.
		/// </summary>
		/// <returns>
		/// bool - true if the two Vectors are exactly equal.
		/// </returns>
		/// <param name='value'>The vector to compare to "this"</param>
		public bool Equals(Vector value)
		{
			return Equals(this, value);
		}

		/// <summary>
		/// Returns the hash code of the vector.
		/// </summary>
		public override int GetHashCode()
		{
			// Equal vectors hash alike. Note that (a,b) and (b,a) also collide.
			return _x.GetHashCode() ^ _y.GetHashCode();
		}

		/// <summary>
		/// Returns a string representation of the vector.
		/// </summary>
		public override string ToString()
		{
			// Delegate to the internal method which implements all ToString calls.
			return ToStringWithFormat(null /* format string */, null /* format provider */);
		}


		/// <summary>
		/// Returns a string representation of the vector.
		/// </summary>
		public string ToString(IFormatProvider provider)
		{
			// Delegate to the internal method which implements all ToString calls.
			return ToStringWithFormat(null /* format string */, provider);
		}


		/// <summary>
		/// Returns a string representation of the vector.
		/// </summary>
		string IFormattable.ToString(string format, IFormatProvider provider)
		{
			// Delegate to the internal method which implements all ToString calls.
			return ToStringWithFormat(format, provider);
		}


		/// <summary>
		/// Returns a string representation of the vector.
		/// </summary>
		internal string ToStringWithFormat(string format, IFormatProvider provider)
		{
			char separator = GetListSeparator(provider);

			string r = string.Format(provider,

				"{1:" + format + "}{0}{2:" + format + "}",
				separator,
				_x,
				_y);

			return r;
		}

		/// <summary>
		/// Returns the character used to separate the vector components.
		/// </summary>
		internal static char GetListSeparator(IFormatProvider provider)
		{
			char separator = ',';

			// The separator is a comma unless the culture's decimal separator is a comma, in which
			// case it is a semicolon. This keeps the two numbers distinguishable.
			NumberFormatInfo info = NumberFormatInfo.GetInstance(provider);
			if (info.NumberDecimalSeparator.Length > 0)
			{
				if (separator == info.NumberDecimalSeparator[0])
					separator = ';';
			}

			return separator;
		}

		/// <summary>
		/// Normalize - Scale the vector so that its length is 1.
		/// </summary>
		public void Normalize()
		{
			// Pre-scaling by the larger component keeps Length from overflowing when it squares.
			// For example, (3e200,4e200) becomes (0.75,1), then length 1.25, then (0.6,0.8). A
			// zero vector ends up as NaN components.
			this = this / Math.Max(Math.Abs(_x), Math.Abs(_y));

			this = this / Length;
		}

		/// <summary>
		/// CrossProduct - Returns the cross product: vector1.X * vector2.Y  -  vector1.Y * vector2.X
		/// </summary>
		public static double CrossProduct(Vector vector1, Vector vector2)
		{
			return vector1._x * vector2._y - vector1._y * vector2._x;
		}

		/// <summary>
		/// AngleBetween - the angle between 2 vectors
		/// </summary>
		/// <returns>
		/// Returns the signed angle between 2 vectors in degrees [-180,180] from vector1 to vector2.
		/// Returns a negative angle if vector2 is counterclockwise from vector1, where counterclockwise
		/// is defined as it would appear on the screen, that is as in a left-handed coordinate
		/// system with X horizontal, +X to the right, and Y vertical, +Y down.
		/// Accurate computation even when the angle is very small.
		/// </returns>
		public static double AngleBetween(Vector vector1, Vector vector2)
		{
			// The cross product gives the sine part and the dot product the cosine part. Atan2 of
			// the two stays accurate for small angles. For example, (1,0) to (0,1) gives 90.
			double y = vector1._x * vector2._y - vector2._x * vector1._y;
			double x = vector1._x * vector2._x + vector1._y * vector2._y;

			double ret = (Math.Atan2(y, x) * 180 / (Math.PI));

			return ret;
		}

		/// <summary>
		/// Negate the vector
		/// </summary>
		public void Negate()
		{
			// Mutates this instance in place, unlike unary minus, which returns a copy.
			_x = -_x;
			_y = -_y;
		}

		#region Operators

		/// <summary>
		/// Add two Vectors
		/// </summary>
		public static Vector Add(Vector vector1, Vector vector2)
		{
			return new Vector(vector1._x + vector2._x, vector1._y + vector2._y);
		}

		/// <summary>
		/// Subtract two Vectors
		/// </summary>
		public static Vector Subtract(Vector vector1, Vector vector2)
		{
			return new Vector(vector1._x - vector2._x, vector1._y - vector2._y);
		}

		/// <summary>
		/// Add a Point and a Vector, result type is Point
		/// </summary>
		public static PointD Add(Vector vector, System.Drawing.PointF point)
		{

			return new PointD(
				point.X + vector._x,
				point.Y + vector._y);
		}
		/// <summary>
		/// Multiply a Vector by a scalar
		/// </summary>
		public static Vector Multiply(Vector vector, double scalar)
		{
			return new Vector(vector._x * scalar, vector._y * scalar);
		}


		/// <summary>
		/// Multiply a Vector by a scalar
		/// </summary>
		public static Vector Multiply(double scalar, Vector vector)
		{
			return new Vector(vector._x * scalar, vector._y * scalar);
		}


		/// <summary>
		/// Divide a Vector by a scalar
		/// </summary>
		public static Vector Divide(Vector vector, double scalar)
		{
			// Dividing by zero yields infinite or NaN components; no exception is raised.
			return vector * (1.0 / scalar);
		}


		/// <summary>
		/// Multiply two Vectors - dot vector product
		///
		/// Result = V1.X * V2.X + V1.Y * V2.Y
		/// </summary>
		public static double Multiply(Vector vector1, Vector vector2)
		{
			return vector1._x * vector2._x + vector1._y * vector2._y;
		}

		/// <summary>
		/// Determinant - Returns the determinant of the 2x2 matrix defined by the 2 vectors.
		///
		///      | V1.X   V2.X |
		///      |             |   = V1.X * V2.Y - V1.Y * V2.X
		///      | V1.Y   V2.Y |
		/// </summary>
		public static double Determinant(Vector vector1, Vector vector2)
		{
			return vector1._x * vector2._y - vector1._y * vector2._x;

		}


		#endregion Operators


		#endregion Methods


		#region Operators

		/// <summary>
		/// Operator == (double equality)
		/// </summary>
		public static bool operator == (Vector vector1, Vector vector2)
		{
			// Uses the == operator on doubles, so a vector with a NaN component is never equal to
			// itself.
			return vector1.X == vector2.X && vector1.Y == vector2.Y;
		}

		/// <summary>
		/// Operator !=
		/// </summary>
		public static bool operator != (Vector vector1, Vector vector2)
		{
			return !(vector1 == vector2);
		}

		/// <summary>
		/// Explicit conversion to PointF.
		/// </summary>
		public static explicit operator System.Drawing.PointF (Vector vector)
		{
#if MAUI || XAMARIN
			return new System.Drawing.PointF((float)vector._x, (float)vector._y);
#else
			return (System.Drawing.PointF)new PointD(vector._x, vector._y);
#endif
		}


		/// <summary>
		/// Operator +
		/// </summary>
		public static Vector operator + (Vector vector1, Vector vector2)
		{
			return new Vector(vector1._x + vector2._x, vector1._y + vector2._y);
		}


		/// <summary>
		/// Operator + (Vector)
		/// </summary>
		public static System.Drawing.PointF operator + (Vector vector, System.Drawing.PointF point)
		{
#if MAUI || XAMARIN
			return new System.Drawing.PointF(
				(float)(point.X + vector._x),
				(float)(point.Y + vector._y));
#else
			return (System.Drawing.PointF)new PointD(
				point.X + vector._x,
				point.Y + vector._y);
#endif
		}


		/// <summary>
		/// Operator - (unary negation)
		/// </summary>
		public static Vector operator - (Vector vector)
		{
			return new Vector (-vector._x, -vector._y);
		}


		/// <summary>
		/// Operator -
		/// </summary>
		public static Vector operator - (Vector vector1, Vector vector2)
		{
			return new Vector(vector1._x - vector2._x, vector1._y - vector2._y);
		}


		/// <summary>
		/// Operator / (Vector / scalar)
		/// </summary>
		public static Vector operator / (Vector vector, double scalar)
		{
			return vector * (1.0 / scalar);
		}


		/// <summary>
		/// Operator * (dot vector product)
		///
		/// Result = V1.X * V2.X + V1.Y * V2.Y
		/// </summary>
		public static double operator * (Vector vector1, Vector vector2)
		{
			return vector1._x * vector2._x + vector1._y * vector2._y;
		}


		/// <summary>
		/// Operator * (Vector, scalar)
		/// </summary>
		public static Vector operator * (double scalar, Vector vector)
		{
			return new Vector(vector._x * scalar, vector._y * scalar);
		}


		/// <summary>
		/// Operator * (Vector, scalar)
		/// </summary>
		public static Vector operator * (Vector vector, double scalar)
		{
			return new Vector(vector._x * scalar, vector._y * scalar);
		}
		#endregion Operators

		#region Properties

		/// <summary>
		/// X - double.  Default value is 0.
		/// </summary>
		public double X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		/// <summary>
		/// Y - double.  Default value is 0.
		/// </summary>
		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}


		/// <summary>
		/// Length
		/// </summary>
		public double Length
		{
			get
			{
				return Math.Sqrt(_x * _x + _y * _y);
			}
		}

		public double LengthSquared
		{
			get
			{
				return _x * _x + _y * _y;
			}
		}

		#endregion Properties


		#region Data

		private double _x;
		private double _y;

		#endregion Data
	}
}
