#if MAUI
// The MAUI.Graphics flavour of IxvoTran.Text: its files name the GDI+ geometry, color and text
// types, which in this flavour stand for the float MAUI.Graphics ones and IxvoTran.Drawing's, and
// call the GDI+ members below on them (the diagram core's item model names them the same way).
// StyledText names its color type itself: 110's brushes alias Color per file.
global using PointF = Microsoft.Maui.Graphics.PointF;
global using SizeF = Microsoft.Maui.Graphics.SizeF;
global using RectangleF = Microsoft.Maui.Graphics.RectF;
global using StringAlignment = IxvoTran.Drawing.StringAlignment;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Text
{
	/// <summary>
	/// GDI+ members on the MAUI.Graphics color that IxvoTran.Text calls. A MAUI color is a
	/// class: the empty color is null.
	/// </summary>
	internal static class GdiColorNames
	{
		extension(Color)
		{
			public static Color Empty => null;

			public static Color FromArgb(int argb) =>
				Color.FromRgba((argb >> 16) & 0xFF, (argb >> 8) & 0xFF, argb & 0xFF, (argb >> 24) & 0xFF);

			public static Color FromArgb(int alpha, Color baseColor) => baseColor.WithAlpha(alpha / 255f);

			public static Color FromName(string name) => Color.Parse(name);
		}

		extension(Color color)
		{
			public bool IsEmpty => color is null;
		}

	}

	/// <summary>
	/// GDI+ members on the MAUI.Graphics float size.
	/// </summary>
	internal static class GdiSizeNames
	{
		extension(SizeF)
		{
			public static SizeF Empty => SizeF.Zero;
		}
	}

	/// <summary>
	/// GDI+ members on the MAUI.Graphics float rectangle.
	/// </summary>
	internal static class GdiRectangleNames
	{
		extension(RectF)
		{
			public static RectF Empty => RectF.Zero;

			public static RectF FromLTRB(float left, float top, float right, float bottom) =>
				new RectF(left, top, right - left, bottom - top);
		}
	}
}
#endif
