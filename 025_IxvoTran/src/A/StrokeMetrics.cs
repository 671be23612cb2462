/*
 * Holds one compile-time constant, Thickness, with the value 3.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class StrokeMetrics
	{
		public const double Thickness = 3d;
	}
}
