/*
 * Holds Angle 45, Step 15 and Limit 75 as compile-time constants.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class SweepMetrics
	{
		public const double Angle = 45d;
		public const double Step = 15d;
		public const double Limit = 75d;
	}
}
