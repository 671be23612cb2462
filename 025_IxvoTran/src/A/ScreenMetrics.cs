/*
 * Holds one compile-time constant, Dpi, with the value 96.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class ScreenMetrics
	{
		public const double Dpi = 96d;
	}
}
