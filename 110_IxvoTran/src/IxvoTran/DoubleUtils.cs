using System;
using System.ComponentModel;

namespace IxvoTran
{
	/// <summary>
	/// A utility class for working with double values.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DoubleUtils
	{
		/// <summary>
		/// Determines whether two double values are close enough.
		/// </summary>
		/// <param name="a">The first value.</param>
		/// <param name="b">The second value.</param>
		/// <returns>True if the two values are close eneough. False otherwise.</returns>
		public static bool AreClose(double a, double b)
		{
			// Exact equality is checked first, so equal infinities count as close even though
			// their difference would be NaN.
			if (a == b)
				return true;

			// Tolerance scales with the size of the values, about 1e-6 near zero; for a = 1000 it
			// is about 1e-4.
			double eps = (Math.Abs(a) + Math.Abs(b) + 10) * Epsilon;
			double delta = a - b;

			return (-eps < delta) && (eps > delta);
		}

		/// <summary>
		/// Determines whether two double values are equal.
		/// </summary>
		/// <param name="a">The first value.</param>
		/// <param name="b">The second value.</param>
		/// <returns>True if the two values are equal. False otherwise.</returns>
		public static bool Equals(double a, double b)
		{
			return a == b;
		}

		/// <summary>
		/// Determines whether a double value is zero.
		/// </summary>
		/// <param name="a">The value.</param>
		/// <returns>True if the value is zero. False otherwise.</returns>
		public static bool IsZero(double a)
		{
			// Absolute threshold, unlike AreClose; it is not scaled by magnitude.
			return Math.Abs(a) < Epsilon;
		}

		/// <summary>
		/// Defines a value used in double comparisons. By default it equals 1e-7.
		/// </summary>
		public static readonly double Epsilon = 0.0000001;
	}
}
