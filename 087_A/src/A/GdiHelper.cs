/*
 * Measures the rendered width of the text "8888" using WPF's FormattedText, and copies a
 * BitmapSource into a stream as a PNG. WritePng converts the frame to Bgra32 and unpacks each
 * pixel into channel bytes for a PngWriter. It then copies the PNG that writer produces into the
 * target stream.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using A;

namespace A
{
    static class GdiHelper
    {
        /// <summary>
        /// Calculates width of a text string in the default font.
        /// </summary>
        /// <returns>The width of the text.</returns>
        public static double CalcWidth()
        {
            // Passes the resource string as the font family name, with a font size of 11.
            return CalcWidth(Properties.Resources.ExpectedOutputFinallyCorrect, 11);
        }

        /// <summary>
        /// Returns width of string
        /// </summary>
        /// <param name="fontFamilyString">string of font family("Arial")</param>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        public static double CalcWidth(string fontFamilyString, double fontSize)
        {
            string text = @"8888";
            FormattedText formattedText = new FormattedText(
                text,
                System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight
                , new Typeface(fontFamilyString), fontSize, System.Windows.Media.Brushes.Black);
            return formattedText.Width;
        }

        /// <summary>
        /// Saves BitmapSource into a PNG stream.
        /// </summary>
        /// <param name="frame">Source bitmap.</param>
        /// <param name="stream">Target stream.</param>
        public static void WritePng(BitmapSource frame, Stream stream)
        {
            // A null frame, a frame with zero width or height, or a frame that fails pixel format
            // conversion returns without writing anything to the stream.
            if (null == frame)
                return;

            if (frame.PixelWidth == 0 || frame.PixelHeight == 0)
                return;

            WriteableBitmap bmp = null;
            try
            {
                bmp = new WriteableBitmap(new FormatConvertedBitmap(frame, PixelFormats.Bgra32, null, 0));
            }
            catch
            {
                return;
            }
            PngWriter pngWriter = new PngWriter(bmp.PixelWidth, bmp.PixelHeight);

            // With Bgra32 and a stride of four bytes per pixel, each int holds one pixel and rows
            // follow one another. Index i therefore maps to x = i % width and y = i / width; for
            // width 10, i = 23 gives (3, 2).
            int[] pixels = new int[bmp.PixelWidth * bmp.PixelHeight];
            int stride = 4 * bmp.PixelWidth;
            bmp.CopyPixels(pixels, stride, 0);

            for (int i = 0; i < pixels.Length; i++)
            {
                int x = i % bmp.PixelWidth;
                int y = i / bmp.PixelWidth;
                int c = pixels[i];
                // On a little-endian machine, an int read from Bgra32 has blue in its low byte and
                // alpha in its high byte, so the masks yield red, green, blue and alpha in that
                // order.
                pngWriter.SetPixel(x, y,
                    (byte)((c & 0xFF0000) >> 16),
                    (byte)((c & 0x00FF00) >> 8),
                    (byte)(c & 0x0000FF),
                    (byte)((c >> 24) & 0xFF));
            }

            // The finished PNG is buffered whole, then written to the target stream in one call.
            Stream image = pngWriter.WritePngStream();

            byte[] buffer = new byte[image.Length];
            int readCount = image.Read(buffer, 0, (int)image.Length);

            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
