#if MAUI
using Rectangle = Microsoft.Maui.Graphics.Rect;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran
{
	/// <summary>
	/// Helpers for rectangles given by two corners.
	/// </summary>
	public static class RectangleUtils
	{
		/// <summary>
		/// Returns the rectangle with a non-negative width and height that covers the same area,
		/// e.g. (10, 10, -4, -6) becomes (6, 4, 4, 6).
		/// </summary>
		public static Rectangle Normalize(Rectangle rect)
		{
			return Rectangle.FromLTRB(
				System.Math.Min(rect.Left, rect.Right), System.Math.Min(rect.Top, rect.Bottom),
				System.Math.Max(rect.Left, rect.Right), System.Math.Max(rect.Top, rect.Bottom));
		}
	}
}
