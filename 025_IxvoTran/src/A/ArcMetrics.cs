/*
 * Holds one compile-time constant, Angle, with the value 60.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class ArcMetrics
	{
		public const double Angle = 60d;
	}
}
