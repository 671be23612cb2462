/*
 * Holds Horizontal and Vertical constants, both 30, as compile-time values.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class MarginMetrics
	{
		public const double Horizontal = 30d;
		public const double Vertical = 30d;
	}
}
