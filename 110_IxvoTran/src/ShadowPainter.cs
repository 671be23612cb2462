/*
 * Paints a soft drop shadow by computing a box-blurred rectangle in an offscreen ARGB bitmap, then
 * drawing it offset onto the target. Each bitmap pixel's intensity equals how much of a
 * (2r+1)-square window around it overlaps the rectangle. The rectangle sits 2r pixels inside the
 * bitmap, and the blur spreads r pixels beyond each side. Only GdiGraphics targets are supported.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

internal static class ShadowPainter
{
    /// <summary>
    /// Creates a "blur" effect by averaging nearby pixels.
    /// </summary>
    /// <param name="r">The blur radius - the number of pixels around the current one taken into account.</param>
    public static unsafe void DrawShadow(
        IxvoTran.Drawing.IGraphics g,
        Rectangle bounds, Color color, int r, System.Drawing.Size offset)
    {
        // Other IGraphics implementations get no shadow at all, because direct pixel access needs
        // the underlying GDI+ Graphics.
        var gdiGraphics = g as IxvoTran.Drawing.GdiGraphics;
        if (gdiGraphics == null)
            return;

        Graphics gfx = gdiGraphics.Graphics;

        // Shadow size is the rectangle grown by r on each side, the reach of the blur.
        int w = bounds.Width + 2 * r;
        int h = bounds.Height + 2 * r;
        if (w == 0 || h == 0)
            return;

        // An extra r margin plus one pixel keeps every kernel window inside the locked buffer.
        int sw = w + 2 * r + 1;
        int sh = h + 2 * r + 1;
        Bitmap bmp = new Bitmap(sw, sh, gfx);
        BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, sw, sh), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

        // Access individual color components
        int colorArgb = color.ToArgb();
        // Splits the colour into 8-bit channels, which are scaled separately and reassembled
        // below.
        uint cA = (uint)colorArgb >> 24;
        uint cR = (uint)((colorArgb & 0x00FFFFFF) >> 16);
        uint cG = (uint)((colorArgb & 0x0000FFFF) >> 8);
        uint cB = (uint)(colorArgb & 0x000000FF);

        // initialize the kernel
        int maxW = bmpData.Width - r;
        int maxH = bmpData.Height - r;
        // Number of pixels in the full window; for r = 2, that is 5*5 = 25.
        uint kernelSize = (uint)Math.Pow(2 * r + 1, 2);
        // The rectangle occupies columns and rows 2r up to 2r plus its size in bitmap coordinates.
        int minX = 2 * r;
        int minY = 2 * r;
        int maxX = minX + bounds.Width;
        int maxY = minY + bounds.Height;

        // apply the kernel
        byte* scan0 = (byte*)bmpData.Scan0.ToPointer();
        for (int y = r; y < maxH; ++y)
        {
            int n = bmpData.Stride * y;
            uint* line = (uint*)(scan0 + n);
            for (int x = r; x < maxW; ++x)
            {
                uint* pixel = line + x;
                // Overlap of the window with the rectangle on each axis. With r = 2 at x = minX,
                // the span is Max(minX-2, minX) to Min(minX+3, maxX), so kw = 3. That pixel gets
                // 3/5 of full intensity horizontally, while interior pixels reach 25/25.
                int kw = Math.Min(x + r + 1, maxX) - Math.Max(x - r, minX);
                int kh = Math.Min(y + r + 1, maxY) - Math.Max(y - r, minY);
                uint coverage = (uint)(kw * kh);

                // Integer division truncates, so only full coverage reproduces the colour exactly.
                uint resultA = (cA * coverage) / kernelSize;
                uint resultR = (cR * coverage) / kernelSize;
                uint resultG = (cG * coverage) / kernelSize;
                uint resultB = (cB * coverage) / kernelSize;

                // Composing the results with alpha channel
                *pixel = (resultA << 24) | (resultR << 16) | (resultG << 8) | resultB;
            }
        }
        bmp.UnlockBits(bmpData);

        // Copying from bitmap offset (r, r) maps bitmap column 2r onto bounds.X, so the unblurred
        // core lines up with the bounds before the offset is added.
        Rectangle drawBounds = new Rectangle(
            bounds.X - r + offset.Width, bounds.Y - r + offset.Height, w, h);

        gfx.DrawImage(
            bmp, drawBounds, r, r, w, h, GraphicsUnit.Pixel);

        bmp.Dispose();
    }
}
