#if UWP
using System;
using Windows.Foundation;

namespace IxvoTran
{
	// The UWP layout engine's geometry helpers over XAML's double Rect (it names them
	// IxvoTran.Diagramming.Utilities, the UWP core's helpers, which stand in no part; this
	// flavour's model helpers are IxvoTran.Utilities), written from the engine's calls.
	static partial class Utilities
	{
		/// <summary>
		/// An angle in degrees as radians.
		/// </summary>
		public static double Radians(double degrees) => IxvoTran.Geometry.Radians(degrees);

		public static Point TopLeft(Rect rect)
		{
			return new Point(rect.Left, rect.Top);
		}

		public static Point TopRight(Rect rect)
		{
			return new Point(rect.Right, rect.Top);
		}

		public static Point BottomLeft(Rect rect)
		{
			return new Point(rect.Left, rect.Bottom);
		}

		public static Point BottomRight(Rect rect)
		{
			return new Point(rect.Right, rect.Bottom);
		}
	}
}
#endif
