/*
 * Holds one compile-time constant, Angle, with the value 225.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class StartAngleMetrics
	{
		public const double Angle = 225d;
	}
}
