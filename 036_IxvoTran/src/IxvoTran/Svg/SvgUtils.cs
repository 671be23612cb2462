/*
 * Small geometry and pixel helpers: emptiness tests for points and rectangles, conversion of a
 * segment into an angle and a length, and reading one pixel's color from a bitmap. The methods are
 * independent and share no state.
 */
namespace IxvoTran.Svg;

using System;
using SWM = System.Windows.Media;

internal static class SvgUtils {
    internal static bool IsEmpty(System.Windows.Point p) {
        if (double.IsNaN(p.X) || double.IsNaN(p.Y))
            return true;

        return false;
    }

    internal static bool IsEmpty(System.Windows.Rect r) {
        if (r.IsEmpty)
            return true;

        // A rectangle also counts as empty when both width and height are zero; one that is 0 wide
        // and 5 high does not.
        if (r.Width == 0.0 && r.Height == 0.0)
            return true;

        return false;
    }

    // angle is in degrees
    internal static void CartesianToPolar(System.Windows.Point p1, System.Windows.Point p2, ref double a, ref double r) {
        // Identical points have no direction, so both angle and radius are reported as 0.
        if (p1 == p2) {
            a = 0;
            r = 0;
            return;
        }

        double dx = p2.X - p1.X;
        double dy = p2.Y - p1.Y;

        r = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
        // dy is negated so that, with y growing downward, a segment going up gets a positive
        // angle. Atan covers only -90 to 90, so leftward segments get 180 added: (0,0) to (-1,0)
        // gives 0 + 180 = 180. A vertical segment divides by zero, and Atan of the resulting
        // infinity gives ±90.
        a = Math.Atan(-dy / dx) * 180 / Math.PI;
        if (dx < 0)
            a = a + 180;
    }

    internal static SWM.Color GetPixelColor(SWM.Imaging.BitmapSource bitmap, int x, int y) {
        SWM.Color color;
        // The byte count rounds up, so 32 bits give 4 and 24 give 3. With a one-pixel rectangle,
        // that count also serves as the stride.
        int bytePerPixel = (bitmap.Format.BitsPerPixel + 7) / 8;
        byte[] bytes = new byte[bytePerPixel];
        System.Windows.Int32Rect rect = new System.Windows.Int32Rect(x, y, 1, 1);
        bitmap.CopyPixels(rect, bytes, bytePerPixel, 0);
        // Bgra32 stores blue, green, red and alpha in that order, hence the reversed indices.
        // Formats other than Bgra32 and Bgr32 return black.
        if (bitmap.Format == SWM.PixelFormats.Bgra32) {
            color = SWM.Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
        }
        else if (bitmap.Format == SWM.PixelFormats.Bgr32) {
            color = SWM.Color.FromRgb(bytes[2], bytes[1], bytes[0]);
        }
        else
            color = SWM.Colors.Black;


        return color;
    }
}
