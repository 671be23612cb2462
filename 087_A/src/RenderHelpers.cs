/*
 * Measures the width of a sample glyph for font sizing, and writes a WPF bitmap to a stream by
 * converting it to 32-bit BGRA, passing each pixel to the PngImage writer and copying the saved
 * bytes to the caller's stream.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxvoTran.Excel.Wpf;

internal static class RenderHelpers
{
    public static double DefaultFontWidth()
    {
        return MeasureTextWidth("Calibri", 11);
    }

    public static double MeasureTextWidth(string fontName, double fontSize)
    {
        // Measures a lowercase "o" at the given font and size; culture and flow direction are
        // fixed, so only font and size change the result.
        FormattedText text = new FormattedText(
            "o",
            System.Globalization.CultureInfo.InvariantCulture,
            FlowDirection.LeftToRight,
            new Typeface(fontName),
            fontSize,
            Brushes.Black); 
        return text.Width;
    }

    public static void WriteBitmap(BitmapSource source, Stream stream)
    {
        // Null, zero-size and unconvertible sources write nothing and raise no error, leaving the
        // caller's stream unchanged.
        if (source == null)
            return;
        
        if (source.PixelWidth == 0 || source.PixelHeight == 0)
            return;

        WriteableBitmap bitmap = null;
        try
        {
            // Converting to Bgra32 fixes 4 bytes per pixel, which the stride of 4 times the width
            // and the bit shifts below rely on.
            bitmap = new WriteableBitmap(new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0));
        }
        catch
        {
            return;
        }

        A.PngImage writer = new A.PngImage(bitmap.PixelWidth, bitmap.PixelHeight);
        int[] pixels = new int[bitmap.PixelWidth * bitmap.PixelHeight];
        int stride = 4 * bitmap.PixelWidth;
        bitmap.CopyPixels(pixels, stride, 0);

        for (int i = 0; i < pixels.Length; i++)
        {
            // Pixels are stored row by row, so with width 10, index 23 maps to x 3, y 2.
            int x = i % bitmap.PixelWidth;
            int y = i / bitmap.PixelWidth;
            int pixel = pixels[i];
            // A Bgra32 pixel read as an int holds blue in the low byte, then green, red, and alpha
            // in the high byte.
            int r = (pixel >> 16) & 0xff;
            int g = (pixel >> 8) & 0xff;
            int b = (pixel >> 0) & 0xff;
            int a = (pixel >> 24) & 0xff;
            writer.SetPixel(x, y, (byte)r, (byte)g, (byte)b, (byte)a);
        }

        Stream imageStream = writer.Save();
        byte[] raw = new byte[imageStream.Length];
        imageStream.Read(raw, 0, (int)imageStream.Length);
        stream.Write(raw, 0, raw.Length);
    }
}
