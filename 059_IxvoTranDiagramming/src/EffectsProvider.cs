/*
 * Builds two effect bitmaps from a diagram path: a blurred shadow tinted by a caller brush, and an
 * emboss layer lit from the top-left. Both methods first convert the path points to pixels and
 * halve them. They then rebuild the path as a copy, translate it into a bitmap padded with a
 * margin and render it through a clip. Finally they process the pixels through unsafe pointers
 * over locked 32bpp ARGB data. Each method returns a new Bitmap that the caller owns, or null for
 * a path with no points, and disposes the other GDI+ objects it creates.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Provides built-in drawing effects such as shadows and embossing.
    /// </summary>
    public sealed class EffectsProvider : IEffectsProvider
    {
        /// <summary>
        /// Returns a bitmap whose alpha is the path mask averaged over a square window of side
        /// 2*blurRadius+1 and whose color comes from the brush. For example, blurRadius 2 averages
        /// 25 pixels.
        /// </summary>
        unsafe Bitmap IEffectsProvider.GenerateShadow(
            Diagram diagram, GraphicsPath path, int blurRadius, IxvoTran.Drawing.Brush brush)
        {
            // Callers receive null, not a bitmap, for a path with no points.
            if (path.PointCount == 0)
                return null;

            PointF[] points = path.PathPoints;

            for (int i = 0; i < points.Length; i++)
            {
                // Points are mapped to pixels and then halved, so the shadow is drawn at half the
                // diagram's pixel scale. The copy keeps the original point types and fill mode.
                points[i] = (PointF)diagram.UnitToPixel(points[i]);
                points[i].X /= 2;
                points[i].Y /= 2;
            }
            GraphicsPath copy = new GraphicsPath(points, path.PathTypes, path.FillMode);

            RectangleF pathBounds = copy.GetBounds();

            // This adds a margin of 2*blurRadius on each side. The path starts at 2*blurRadius,
            // and the blur spreads it at most blurRadius outward, which still lands inside the
            // band the blur loop computes. A path 40.3 wide with radius 3 gives 41 + 12 = 53.
            int width = (int)Math.Ceiling(pathBounds.Width) + blurRadius * 4;
            int height = (int)Math.Ceiling(pathBounds.Height) + blurRadius * 4;

            // Filling with a zero-alpha copy of the brush, then with the brush clipped to the
            // path, leaves a mask in plain's alpha channel: alpha 0 outside the path and the
            // brush's alpha inside it.
            System.Drawing.Brush backBrush = 
                InternalUtils.SetBrushAlpha(brush, 0).CreateGdiBrush(pathBounds);
            System.Drawing.Brush solidBrush =
                brush.CreateGdiBrush(pathBounds);

            Rectangle bounds = new Rectangle(0, 0, width, height);
            Bitmap plain = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            Bitmap hblur = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            Bitmap vblur = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            Graphics plainGfx = Graphics.FromImage(plain);

            GraphicsPath translatedPath = copy;
            Matrix matrix = new Matrix();
            matrix.Translate(
                2 * blurRadius - pathBounds.X, 2 * blurRadius - pathBounds.Y);
            translatedPath.Transform(matrix);
            matrix.Dispose();

            GraphicsContainer container = plainGfx.BeginContainer();

            plainGfx.FillRectangle(backBrush, 0, 0, width, height);
            plainGfx.SetClip(translatedPath);
            plainGfx.FillRectangle(solidBrush, 0, 0, width, height);

            plainGfx.EndContainer(container);
            plainGfx.Dispose();

            // Second stage: fill the color source bitmap with the shadow brush
            Graphics colorGfx = Graphics.FromImage(vblur);
            // vblur is only a color source: filled entirely with the brush, it supplies the
            // blurred color, while plain's alpha alone carries the shape.
            colorGfx.FillRectangle(solidBrush, 0, 0, width, height);


            BitmapData lockedPlain = plain.LockBits(
                bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData lockedHBlur = hblur.LockBits(
                bounds, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            BitmapData lockedVBlur = vblur.LockBits(
                bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            int radius = blurRadius;
            // Strides are in bytes, so dividing by 4 gives the row length in uint pixels for the
            // pointer arithmetic below.
            int plainStride = lockedPlain.Stride / 4;
            int hblurStride = lockedHBlur.Stride / 4;
            int vblurStride = lockedVBlur.Stride / 4;

            uint* ppl = (uint*)lockedPlain.Scan0;
            uint* vpr = (uint*)lockedVBlur.Scan0;
            uint* hor = (uint*)lockedHBlur.Scan0;

            uint pixelCount = (uint)((2 * radius + 1) * (2 * radius + 1));

            // One pass averages the full square window in both directions into hblur. Pixels
            // within radius of any edge are never written, so the window never reads outside the
            // bitmap.
            for (int i = radius; i < width - radius; i++)
            {
                for (int j = radius; j < height - radius; j++)
                {
                    UInt32 a = 0, r = 0, g = 0, b = 0;
                    for (int m = -radius; m <= radius; m++)
                    {
                        for (int n = -radius; n <= radius; n++)
                        {
                            // Alpha comes from the mask, and red, green and blue come from the
                            // color source, each taken by shifting and truncating to a byte.
                            a += (byte)(ppl[(j + n) * plainStride + i + m] >> 24);
                            r += (byte)(vpr[(j + n) * vblurStride + i + m] >> 16);
                            g += (byte)(vpr[(j + n) * vblurStride + i + m] >> 8);
                            b += (byte)(vpr[(j + n) * vblurStride + i + m]);
                        }
                    }

                    // With radius 2, a window holding 10 pixels of alpha 255 and 15 of alpha 0
                    // gives 2550 / 25 = 102.
                    a /= pixelCount;
                    r /= pixelCount;
                    g /= pixelCount;
                    b /= pixelCount;

                    hor[j * hblurStride + i] = (a << 24) | (r << 16) | (g << 8) | b;
                }
            }

            plain.UnlockBits(lockedPlain);
            hblur.UnlockBits(lockedHBlur);
            vblur.UnlockBits(lockedVBlur);

            // Only hblur survives, and the caller owns it.
            plain.Dispose();
            backBrush.Dispose();
            solidBrush.Dispose();
            translatedPath.Dispose();
            colorGfx.Dispose();
            vblur.Dispose();

            return hblur;
        }

        /// <summary>
        /// Produces a gray emboss layer whose alpha is zero over flat gray and grows with the
        /// filtered value's distance from 127, so edges and the background stay visible while the
        /// flat interior does not.
        /// </summary>
        unsafe Bitmap IEffectsProvider.GenerateEmboss(
            Diagram diagram, GraphicsPath path)
        {
            if (path.PointCount == 0)
                return null;

            int radius = 2;

            // The kernel equals its transpose, so the x and y offsets in the lookup below can be
            // swapped without changing the result. Positive weights toward the upper left and
            // negative ones toward the lower right light edges from that side.
            int[][] kernel = new int[][] {
                new int[] { 1, 1,  1,  0,  0 },
                new int[] { 1, 1,  1,  0,  0 },
                new int[] { 1, 1,  5, -1, -1 },
                new int[] { 0, 0, -1, -1, -1 },
                new int[] { 0, 0, -1, -1, -1 } };

            // The kernel entries sum to 5, so a flat area keeps its value: gray 127 stays 127 and
            // white 255 stays 255.
            int kernelWeight = 5;

            // Standard emboss lighting colors: white background, 50% gray object
            System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(Color.FromArgb(255, 255, 255));
            System.Drawing.Brush solidBrush = new System.Drawing.SolidBrush(Color.FromArgb(127, 127, 127));

            PointF[] points = path.PathPoints;

            for (int i = 0; i < points.Length; i++)
            {
                points[i] = (PointF)diagram.UnitToPixel(points[i]);
                points[i].X /= 2;
                points[i].Y /= 2;
            }

            GraphicsPath copy = new GraphicsPath(points, path.PathTypes, path.FillMode);

            RectangleF pathBounds = copy.GetBounds();
            // The margin equals the kernel's reach, so the loop can start at radius and still read
            // from column 0.
            int width = (int)Math.Ceiling(pathBounds.Width) + 2 * radius;
            int height = (int)Math.Ceiling(pathBounds.Height) + 2 * radius;

            Rectangle bounds = new Rectangle(0, 0, width, height);
            Bitmap first = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            Bitmap middle = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            // Stage 1: render path with standard lighting colors
            Graphics firstStage = Graphics.FromImage(first);

            GraphicsPath translatedPath = copy;
            Matrix matrix = new Matrix();
            matrix.Translate(radius - pathBounds.X, radius - pathBounds.Y);
            translatedPath.Transform(matrix);
            matrix.Dispose();

            GraphicsContainer container = firstStage.BeginContainer();

            // Both colors have equal red, green and blue, so any single channel carries the full
            // gray level.
            firstStage.FillRectangle(backBrush, 0, 0, width, height);
            firstStage.SetClip(translatedPath);
            firstStage.FillRectangle(solidBrush, 0, 0, width, height);

            firstStage.EndContainer(container);

            // get first stage
            BitmapData locked1 = first.LockBits(
                bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // middle stage array
            BitmapData locked2 = middle.LockBits(
                bounds, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            // One stride serves both locked bitmaps, which share width, height and pixel format.
            int stride = locked1.Stride / 4;

            uint* midptr = (uint*)locked1.Scan0; 
            uint* dstptr = (uint*)locked2.Scan0;

            uint alpha = 255;
            for (int i = radius; i < width - radius; i++)
            {
                for (int j = radius; j < height - radius; j++)
                {
                    Int32 kvalue = 0;
                    for (int k = -radius; k <= radius; k++)
                    {
                        for (int n = -radius; n <= radius; n++)
                        {
                            // Casting the pixel to byte keeps its lowest byte, which is the blue
                            // channel in this layout and equals the gray level.
                            kvalue += (byte)midptr[(j + n) * stride + i + k]
                                * kernel[k + radius][n + radius];
                        }
                    }

                    // Integer division truncates toward zero before the clamp to 0..255.
                    kvalue /= kernelWeight;

                    if (kvalue < 0)
                        kvalue = 0;

                    if (kvalue > 255)
                        kvalue = 255;

                    // Flat gray 127 gives alpha 0, flat white 255 gives alpha 128, and clamped
                    // edge values 0 or 255 give 127 or 128.
                    alpha = (byte)Math.Abs(kvalue - 127);
                    alpha <<= 24;

                    // The gray value goes into all three color channels. Pixels in the outer
                    // radius band are never written.
                    dstptr[j * stride + i] = alpha | (uint)(kvalue << 16) | 
                        (uint)(kvalue << 8) | (uint)kvalue;
                }
            }

            first.UnlockBits(locked1);
            middle.UnlockBits(locked2);

            first.Dispose();
            backBrush.Dispose();
            solidBrush.Dispose();
            translatedPath.Dispose();
            firstStage.Dispose();

            // The caller owns the returned bitmap, and the intermediate objects have already been
            // disposed.
            return middle;           
        }
    }
}
