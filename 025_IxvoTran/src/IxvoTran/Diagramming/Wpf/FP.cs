using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// Floating-point comparisons of the routing tiles (Tile, RoutingTree). 139 holds this class
	// in its Utilities.cs beside Silverlight copies of DRect, DPoint and NodeUpdateMediator, of
	// which 025 has its own WPF versions, so that file cannot be built here.
	/// <summary>
	/// Floating-point comparisons.
	/// </summary>
	internal static class FP
	{
		internal static bool Equal(double f1, double f2)
		{
			return f1 == f2;
		}

		internal static bool EqualEpsilon(double f1, double f2)
		{
			const float epsilon = 0.00001f;
			return System.Math.Abs(f1 - f2) < epsilon;
		}

		internal static bool EqualEpsilon(Point p1, Point p2)
		{
			return EqualEpsilon(p1.X, p2.X) && EqualEpsilon(p1.Y, p2.Y);
		}
	}
}
