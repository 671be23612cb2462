// Stand-in for Microsoft.Maui.Graphics.Skia (not served here): conversions between the
// Microsoft.Maui.Graphics types and SkiaSharp's.
using System.Numerics;
using SkiaSharp;

namespace Microsoft.Maui.Graphics.Skia
{
	public static class SkiaGraphicsExtensions
	{
		public static SKMatrix AsMatrix(this Matrix3x2 m)
		{
			return new SKMatrix(m.M11, m.M21, m.M31, m.M12, m.M22, m.M32, 0, 0, 1);
		}

		public static SKColor AsSKColor(this Color color)
		{
			if (color == null)
				return SKColors.Transparent;
			return new SKColor((byte)(color.Red * 255), (byte)(color.Green * 255), (byte)(color.Blue * 255), (byte)(color.Alpha * 255));
		}

		public static SKRect AsSKRect(this RectF rect)
		{
			return new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
		}

		public static SKTypeface ToSKTypeface(this IFont font)
		{
			if (font == null || string.IsNullOrEmpty(font.Name))
				return SKTypeface.Default;
			var slant = font.StyleType == FontStyleType.Italic ? SKFontStyleSlant.Italic :
				font.StyleType == FontStyleType.Oblique ? SKFontStyleSlant.Oblique : SKFontStyleSlant.Upright;
			return SKTypeface.FromFamilyName(font.Name, font.Weight, (int)SKFontStyleWidth.Normal, slant) ?? SKTypeface.Default;
		}
	}
}
