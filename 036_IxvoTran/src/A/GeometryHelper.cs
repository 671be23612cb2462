/*
 * Stateless point and bitmap helpers; PathParser calls IsNaNPoint to test its NaN-marked start and
 * control points.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace A
{
    internal static class GeometryHelper
    {
        internal static Boolean IsNaNPoint(Point point)
        {
            if (double.IsNaN(point.X) || double.IsNaN(point.Y))
            {
                return true;
            }
            return false;
        }

        internal static void ComputeAngleAndLength(Point from, Point to, ref Double angle, ref Double length)
        {
            // Equal points give zero for both results, which also avoids the 0/0 division below.
            if (from == to)
            {
                angle = 0;
                length = 0;
                return;
            }
            Double dx = to.X - from.X;
            Double dy = to.Y - from.Y;
            length = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            // The angle is in degrees with y negated, so upward counts as positive, and dx < 0
            // adds 180 to cover the left half-plane. Example: from (0,0) to (-1,-1) gives atan(-1)
            // = -45, then 135. With dx = 0 the division gives an infinity and Atan returns ±90.
            angle = Math.Atan(-dy / dx) * 180 / Math.PI;
            if (dx < 0)
            {
                angle = angle + 180;
            }
        }
        
        internal static Color GetPixelColor(BitmapSource bitmap, Int32 x, Int32 y)
        {
            Color color;
            // Rounds bits up to whole bytes, so 32 gives 4 and 24 gives 3. With a one-pixel-wide
            // rect this byte count is also the stride passed to CopyPixels.
            int bytesPerPixel = (bitmap.Format.BitsPerPixel + 7) / 8;
            byte[] pixel = new byte[bytesPerPixel];
            Int32Rect rect = new Int32Rect(x, y, 1, 1);
            bitmap.CopyPixels(rect, pixel, bytesPerPixel, 0);
            // Bgra32 and Bgr32 store blue, green and red first, then alpha or an unused byte. Any
            // other pixel format yields black.
            if (bitmap.Format == PixelFormats.Bgra32)
            {
                color = Color.FromArgb(pixel[3], pixel[2], pixel[1], pixel[0]);
            }
            else if (bitmap.Format == PixelFormats.Bgr32)
            {
                color = Color.FromRgb(pixel[2], pixel[1], pixel[0]);
            }
            else
            {
                color = Colors.Black;
            }
            return color;
        }
    }
}
