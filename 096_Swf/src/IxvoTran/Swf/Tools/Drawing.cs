namespace IxvoTran.Swf.Tools;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;

/// <summary>
///    GDI+ helpers of the tags: text measuring, text and images to bitmaps, colors and masks.
/// </summary>
internal static class Drawing
{
	private static System.Drawing.Graphics Surface
	{
		get { return Settings.rotateTransform; }
	}

	/* measuring */

	public static SizeF MeasureStr(string text, Font font, StringFormat format, SizeF area)
	{
		return Surface.MeasureString(text, font, area, format);
	}

	public static RectangleF toRect(string text, Font font, PointF location, StringFormat format)
	{
		return new RectangleF(location, Surface.MeasureString(text, font, location, format));
	}

	public static RectangleF toRect(string text, Font font, float x, float y, StringFormat format)
	{
		return toRect(text, font, new PointF(x, y), format);
	}

	public static RectangleF toRect(string text, Font font, PointF location)
	{
		return new RectangleF(location, Surface.MeasureString(text, font));
	}

	public static RectangleF toRect(string text, Font font, float x, float y)
	{
		return toRect(text, font, new PointF(x, y));
	}

	/* text to bitmaps */

	/// <summary>
	///    Draws the text on a transparent bitmap the size of the rectangle, in pixels.
	/// </summary>
	public static Image TextToImage(string text, Font font, Brush brush, RectangleF rect, StringFormat format)
	{
		float factor = Settings.GraphicsFactor;
		Bitmap bitmap = NewBitmap(rect.Width * factor, rect.Height * factor);
		using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
		{
			g.PageUnit = Surface.PageUnit;
			g.PageScale = Surface.PageScale;
			g.TextRenderingHint = TextRenderingHint.AntiAlias;
			g.DrawString(text, font, brush, new RectangleF(0, 0, rect.Width, rect.Height), format);
		}
		return bitmap;
	}

	public static Image TextToImage(string text, Font font, Brush brush, RectangleF rect)
	{
		return TextToImage(text, font, brush, rect, StringFormat.GenericDefault);
	}

	public static Image TextToImage(string text, Font font, Brush brush, PointF location, StringFormat format)
	{
		return TextToImage(text, font, brush, toRect(text, font, location, format), format);
	}

	public static Image TextToImage(string text, Font font, Brush brush, float x, float y, StringFormat format)
	{
		return TextToImage(text, font, brush, toRect(text, font, x, y, format), format);
	}

	public static Image TextToImage(string text, Font font, Brush brush, PointF location)
	{
		return TextToImage(text, font, brush, toRect(text, font, location), StringFormat.GenericDefault);
	}

	public static Image TextToImage(string text, Font font, Brush brush, float x, float y)
	{
		return TextToImage(text, font, brush, toRect(text, font, x, y), StringFormat.GenericDefault);
	}

	/* images */

	/// <summary>
	///    Returns the image drawn to the size of the bounds in pixels, at the surface's resolution.
	/// </summary>
	public static Image ClipImage(Image image, RectangleF bounds, System.Drawing.Graphics graphics, float factor)
	{
		Bitmap bitmap = NewBitmap(bounds.Width * factor, bounds.Height * factor);
		bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
		using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
		{
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.DrawImage(image, 0, 0, bitmap.Width, bitmap.Height);
		}
		return bitmap;
	}

	/// <summary>
	///    Returns the alpha of each pixel, row by row, one byte a pixel.
	/// </summary>
	public static byte[] toMask(Image image)
	{
		Bitmap bitmap = image as Bitmap ?? new Bitmap(image);
		try
		{
			Rectangle area = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData data = bitmap.LockBits(area, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] mask = new byte[area.Width * area.Height];
			byte[] row = new byte[area.Width * 4];
			for (int y = 0; y < area.Height; y++)
			{
				Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), row, 0, row.Length);
				for (int x = 0; x < area.Width; x++)
				{
					// Pixels lie as B, G, R, A.
					mask[y * area.Width + x] = row[x * 4 + 3];
				}
			}
			bitmap.UnlockBits(data);
			return mask;
		}
		finally
		{
			if (bitmap != image)
			{
				bitmap.Dispose();
			}
		}
	}

	/* geometry and colors */

	public static GraphicsPath toPath(RectangleF bounds)
	{
		GraphicsPath path = new GraphicsPath();
		path.AddRectangle(bounds);
		return path;
	}

	/// <summary>
	///    Gets the one color that stands for a brush: a solid brush's color, a gradient's first.
	/// </summary>
	public static Color toColor(Brush brush)
	{
		if (brush is SolidBrush)
		{
			return ((SolidBrush)brush).Color;
		}
		if (brush is LinearGradientBrush)
		{
			return ((LinearGradientBrush)brush).LinearColors[0];
		}
		if (brush is PathGradientBrush)
		{
			return ((PathGradientBrush)brush).CenterColor;
		}
		if (brush is HatchBrush)
		{
			return ((HatchBrush)brush).ForegroundColor;
		}
		return Color.Black;
	}

	private static Bitmap NewBitmap(float width, float height)
	{
		return new Bitmap(
			Math.Max(1, (int)Math.Ceiling(width)),
			Math.Max(1, (int)Math.Ceiling(height)),
			PixelFormat.Format32bppArgb);
	}
}
