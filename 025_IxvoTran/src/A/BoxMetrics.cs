/*
 * Groups three compile-time constants: Width and Height of 45, Padding of 6.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal static class BoxMetrics
	{
		public const double Width = 45d;

		public const double Height = 45d;

		public const double Padding = 6d;
	}
}
