#if UWP
using Windows.Foundation;

namespace IxvoTran.Layout
{
	// Helpers the UWP layout engine calls on its Interop and that stand nowhere (Interop.cs holds the
	// others), written from the calls.
	static partial class Interop
	{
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
