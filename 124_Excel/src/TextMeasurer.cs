/// <summary>
/// Measures font widths in points on one shared off-screen graphics surface, created once by the
/// static constructor, and saves images as PNG.
/// </summary>
internal static class TextMeasurer
{
	static System.Drawing.Bitmap bitmap;
	static System.Drawing.Graphics graphics;
	static TextMeasurer()
	{
		bitmap = new System.Drawing.Bitmap(1, 1, 
			System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		graphics = System.Drawing.Graphics.FromImage(bitmap);
		graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
	}

	public static double MeasureDefaultWidth()
	{
		return MeasureTextWidth("Calibri", 11d);
	}

	/// <summary>
	/// Returns the width of a fixed sample string, measured with typographic formatting and no wrap
	/// limit; the temporary font is disposed after measuring.
	/// </summary>
	public static double MeasureTextWidth(string fontName, double fontSize)
	{
		System.Drawing.Font f = new System.Drawing.Font(fontName,
			(float)fontSize);
		string text = "+00.0%0MfflWAAQQqgjTO";
		int width = int.MaxValue;
		System.Drawing.SizeF size = graphics.MeasureString(text, f, width,
			System.Drawing.StringFormat.GenericTypographic);
		f.Dispose();
		return size.Width;
	}

	public static void SaveAsPng(System.Drawing.Image image, System.IO.Stream stream)
	{
		// Null or zero-sized images are skipped, leaving the stream untouched.
		if (image == null) return;

		if (image.Width == 0 || image.Height == 0) return;

		image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
	}
}
