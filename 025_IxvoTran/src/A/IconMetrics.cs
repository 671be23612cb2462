/*
 * Holds Width and Height constants, both 48, as compile-time values.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class IconMetrics
	{
		public const double Width = 48d;

		public const double Height = 48d;
	}
}
