#if UWP
using Windows.Foundation;
using PointCollection = Windows.UI.Xaml.Media.PointCollection;

namespace IxvoTran.Layout
{
	// Helpers the UWP layout engine calls on its Interop and that stand nowhere (Interop.cs holds the
	// others), written from the calls.
	static partial class Interop
	{
		/// <summary>
		/// The first point of a link's waypoints (as getFirst is of a point list).
		/// </summary>
		internal static Point GetFirstPoint(PointCollection points)
		{
			return points[0];
		}

		internal static Point GetLastPoint(PointCollection points)
		{
			return points[points.Count - 1];
		}

		/// <summary>
		/// True when the two rectangles overlap (XAML's Rect.Intersect leaves an empty rect when they
		/// don't).
		/// </summary>
		internal static bool RectsIntersect(Rect a, Rect b)
		{
			a.Intersect(b);
			return !a.IsEmpty;
		}
	}
}
#endif
