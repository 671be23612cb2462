using System.Drawing;

/// <summary>
/// This class is for evil epsilon only.
/// </summary>
static class Precision
{
	/// <summary>
	/// The 1e-5f literal is a float, widened to double, so the value is not exactly 1e-5.
	/// </summary>
	private const double Epsilon = 1e-5f;

	internal static bool AreEqual(double a, double b)
	{
		return a == b;
	}

	internal static bool NearlyEqual(double a, double b)
	{
		// Evil epsilon...
		double diff = a - b;
		// True when |a - b| < Epsilon; e.g. 1.000001 and 1.000009 count as equal.
		return diff >= 0 ? diff < Epsilon : -diff < Epsilon;
	}

	/// <summary>
	/// The PointF coordinates are compared after widening to double.
	/// </summary>
	internal static bool NearlyEqualPoints(PointF a, PointF b)
	{
		return NearlyEqual(a.X, b.X) && NearlyEqual(a.Y, b.Y);
	}
}
