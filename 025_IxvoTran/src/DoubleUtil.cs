/*
 * Compares doubles exactly or within an absolute tolerance near 0.00001, and compares points
 * coordinate by coordinate.
 */
using System.Windows;

internal static class DoubleUtil
{
	internal static bool AreEqual(double d1, double d2)
	{
		return d1 == d2;
	}

	internal static bool IsClose(double d1, double d2)
	{
		var diff = d1 - d2;
		// Takes the absolute difference without Math.Abs.
		if (diff >= 0.0)
			return diff < 0.00001f;
		return -diff < 0.00001f;
	}

	internal static bool ArePointsClose(Point p1, Point p2)
	{
		return IsClose(p1.X, p2.X) &&
			   IsClose(p1.Y, p2.Y);
	}
}
