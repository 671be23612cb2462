#if MAUI
using System;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Charting
{
	/// <summary>
	/// The GDI+ members that the engine's files call on colors, string formats and graphics,
	/// given to the MAUI.Graphics types that stand for them in this flavour. A MAUI color is a
	/// class: the empty color is null.
	/// </summary>
	internal static class GdiNames
	{
		extension(Color)
		{
			public static Color Empty => null;
			public static Color Black => Colors.Black;
			public static Color White => Colors.White;
			public static Color Gray => Colors.Gray;
			public static Color LightGray => Colors.LightGray;
			public static Color DarkGray => Colors.DarkGray;

			public static Color FromArgb(int red, int green, int blue)
				=> Color.FromRgb(red, green, blue);

			public static Color FromArgb(int alpha, int red, int green, int blue)
				=> Color.FromRgba(red, green, blue, alpha);

			public static Color FromArgb(int alpha, Color baseColor)
				=> baseColor.WithAlpha(alpha / 255f);
		}

		extension(Color color)
		{
			public byte A => ToByte(color.Alpha);
			public byte R => ToByte(color.Red);
			public byte G => ToByte(color.Green);
			public byte B => ToByte(color.Blue);
			public bool IsEmpty => color == null;
		}

		extension(IxvoTran.Drawing.StringFormat)
		{
			/// <summary>
			/// MAUI text has no GDI+ padding to leave out: a plain format.
			/// </summary>
			public static IxvoTran.Drawing.StringFormat GenericTypographic => new IxvoTran.Drawing.StringFormat();
		}

		/// <summary>
		/// Measures text wrapped at the given width in the default format.
		/// </summary>
		public static Size MeasureString(this IxvoTran.Drawing.IGraphics graphics, string text,
			IxvoTran.Drawing.Font font, int width)
		{
			return graphics.MeasureString(text, font, width, new IxvoTran.Drawing.StringFormat());
		}

		/// <summary>
		/// Measures text laid out in the given area.
		/// </summary>
		public static Size MeasureString(this IxvoTran.Drawing.IGraphics graphics, string text,
			IxvoTran.Drawing.Font font, Size layoutArea, IxvoTran.Drawing.StringFormat format)
		{
			return graphics.MeasureString(text, font, layoutArea, format, out _, out _);
		}

		/// <summary>
		/// Measures text drawn from a point: one line, wrapped only at its breaks.
		/// </summary>
		public static Size MeasureString(this IxvoTran.Drawing.IGraphics graphics, string text,
			IxvoTran.Drawing.Font font, Point origin, IxvoTran.Drawing.StringFormat format)
		{
			return graphics.MeasureString(text, font, 32767, format);
		}

		public static void DrawString(this IxvoTran.Drawing.IGraphics graphics, string text,
			IxvoTran.Drawing.Font font, IxvoTran.Drawing.Brush brush, Point point)
		{
			graphics.DrawString(text, font, brush, point.X, point.Y);
		}

		public static void DrawString(this IxvoTran.Drawing.IGraphics graphics, string text,
			IxvoTran.Drawing.Font font, IxvoTran.Drawing.Brush brush, double x, double y,
			IxvoTran.Drawing.StringFormat format)
		{
			graphics.DrawString(text, font, brush, new Point(x, y), format);
		}

		extension(IImage)
		{
			public static IImage FromStream(System.IO.Stream stream)
				=> Microsoft.Maui.Graphics.Skia.SkiaImage.FromStream(stream);

			public static IImage FromFile(string fileName)
			{
				using (var stream = System.IO.File.OpenRead(fileName))
					return Microsoft.Maui.Graphics.Skia.SkiaImage.FromStream(stream);
			}
		}

		/// <summary>
		/// RectD.Intersects of the GDI+ flavour: rectangles that only touch do not intersect.
		/// </summary>
		public static bool Intersects(this Rect rect, Rect other)
		{
			return rect.IntersectsWith(other);
		}

		/// <summary>
		/// Adds a cardinal spline through the points, as MauiGraphics.DrawCurve draws it.
		/// </summary>
		public static void AddCurve(this IxvoTran.Drawing.MauiGraphicsPath path, Point[] points)
		{
			new IxvoTran.Drawing.CardinalSpline(new System.Collections.Generic.List<Point>(points)).AddToPath(path);
		}

		/// <summary>
		/// Adds a pie: a line from the centre to the arc, the arc, and back to the centre.
		/// </summary>
		public static void AddPie(this IxvoTran.Drawing.MauiGraphicsPath path, double x, double y,
			double width, double height, double startAngle, double sweepAngle)
		{
			double centerX = x + width / 2;
			double centerY = y + height / 2;
			path.StartFigure();
			path.AddLine(centerX, centerY, centerX, centerY);
			path.AddArc(x, y, width, height, startAngle, sweepAngle);
			path.CloseFigure();
		}

		// GDI+ fonts, brushes, pens, formats and paths hold native handles that their users
		// release; the MAUI ones hold none.
		public static void Dispose(this IxvoTran.Drawing.Font font) { }
		public static void Dispose(this IxvoTran.Drawing.Brush brush) { }
		public static void Dispose(this IxvoTran.Drawing.Pen pen) { }
		public static void Dispose(this IxvoTran.Drawing.StringFormat format) { }
		public static void Dispose(this IxvoTran.Drawing.MauiGraphicsPath path) { }

		static byte ToByte(float component)
		{
			return (byte)Math.Round(component * 255);
		}
	}
}
#endif
