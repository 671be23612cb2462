/*
 * Converts WPF visuals, geometries, brushes, pens, colors, points and transforms into their
 * System.Drawing (GDI+) counterparts, and holds bitmap helpers used alongside that conversion.
 * ConvertPath is the main path: it walks each figure and segment of a geometry, turns points into
 * floats through ConvPointF, turns arcs into a center and angles through GetArcsNoScale, and
 * applies the matrix built by ConvMatrix. ConvPen and ConvBrush feed each other, since a pen with
 * a non-solid brush is built from a converted brush. The MakeTransparent overloads clip a scaled
 * copy of an image to a region and clear its black, partly transparent pixels. The region overload
 * reads the shared static scale at call time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using System.Drawing.Imaging;
using IxvoTran.Pdf;
using System.Drawing.Drawing2D;

using System.Windows.Markup;

using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Brush = System.Windows.Media.Brush;
using Pen = System.Windows.Media.Pen;
using LinearGradientBrush = System.Windows.Media.LinearGradientBrush;

namespace A
{
    /// <summary>
    /// All members are static, and the only state is the scale value and its matching transform.
    /// </summary>
    static class WpfDrawingConverter
    {
        /// <summary>
        /// Only the element's own Visibility is checked, so Hidden and Collapsed both give false,
        /// while a visible child of a collapsed parent still gives true. Visuals that are not
        /// UIElements count as visible.
        /// </summary>
        public static bool IsVisible(Visual visual)
        {
            if (visual is UIElement)
                return (visual as UIElement).Visibility == Visibility.Visible;

            return true;
        }



        /// <summary>
        /// Serializes the drawing content of the visual's own render data as XAML. Any exception
        /// from fetching or writing is caught, and an empty string is returned instead.
        /// </summary>
        public static string GetXaml(Visual visual)
        {
            string str = "";
            try
            {
                str = XamlWriter.Save(VisualTreeHelper.GetDrawing(visual));
            }
            catch (Exception e)
            {
                str = "";
            }
            return str;
        }

        #region Image processing

        /// <summary>
        /// Wraps the path in a temporary Region because the other overload transforms the region it
        /// is given in place; this leaves the caller's path unchanged. The region is disposed after
        /// the result is returned.
        /// </summary>
        public static Image MakeTransparent(Image img, GraphicsPath path, RectangleF rect, Color clr)
        {
            using (Region region = new Region(path))
                return MakeTransparent(img, region, rect, clr);
        }

        /// <summary>
        /// Returns a new bitmap the size of rect scaled by twice the static scale, holding img
        /// stretched to fill it and clipped to reg, with clr and partly transparent black pixels
        /// cleared. A null region or an empty rect instead returns a clone of the image. The region
        /// passed in is scaled and shifted in place, so the caller sees it changed afterwards.
        /// </summary>
        public static Image MakeTransparent(Image img, Region reg, RectangleF rect, Color clr)
        {
            Bitmap bm = null;
            RectangleF newRect = RectangleF.Empty;
            Color pixCol = Color.Empty;


            if (reg == null)
                return img.Clone() as Image;

            if (rect.IsEmpty)
            {
                return img.Clone() as Image;
            }

            // For example, scale 1.5 gives a factor of 3, and a rect at 10,20 sized 100 by 50
            // becomes 30,60 sized 300 by 150, so the bitmap is 300 by 150 pixels.
            float fScale = (float)scale * 2;
            newRect = ScaleRectF(fScale, rect);
            // The int casts truncate width and height toward zero. Copying the resolution keeps
            // the image's DPI on the result.
            bm = new Bitmap((int)newRect.Width, (int)newRect.Height, PixelFormat.Format32bppArgb);
            bm.SetResolution(img.HorizontalResolution, img.VerticalResolution);

            using (Graphics g = Graphics.FromImage(bm))
            {
                using (Matrix m = new Matrix())
                {
                    m.Scale(fScale, fScale);
                    // The region is scaled by the same factor as the rect and then moved by minus
                    // its top-left corner, so region coordinates line up with the bitmap's pixel
                    // origin before clipping.
                    reg.Transform(m);
                    reg.Translate(-newRect.Left, -newRect.Top);
                    g.SetClip(reg, CombineMode.Intersect);
                    // The whole source image is stretched across the full bitmap, and only pixels
                    // inside the clip are written.
                    g.DrawImage(img, 0F, 0F, newRect.Width, newRect.Height);
                }
            }

            // Pixels exactly equal to clr become fully transparent before the pass below.
            bm.MakeTransparent(clr);

            // Pixels left unwritten by the clipped draw start as all-zero ARGB, so they match the
            // test, along with any semi-transparent pure black, and are replaced with
            // Color.Transparent. Fully opaque black stays unless it equals clr. Every pixel is
            // visited with GetPixel and SetPixel, so cost grows with the bitmap area.
            for (int x = 0; x < bm.Width; x++)
            {
                for (int y = 0; y < bm.Height; y++)
                {
                    pixCol = bm.GetPixel(x, y);
                    if (pixCol.A < 255 &&
                         pixCol.R == 0 &&
                         pixCol.G == 0 &&
                         pixCol.B == 0)
                    {
                        bm.SetPixel(x, y, Color.Transparent);
                    }
                }
            }

            return bm;
        }

        /// <summary>
        /// Setting scale also rebuilds scaleTransform as a uniform ScaleTransform, so the two stay
        /// in step. Until the first set, scale reads 0 while scaleTransform is Identity.
        /// </summary>
        public static double scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                _scaleTransform = new ScaleTransform(_scale, _scale);
            }
        }

        static private double _scale = 0;
        static private Transform _scaleTransform = Transform.Identity;
        public static Transform scaleTransform
        {

            get { return _scaleTransform; }
        }
        /// <summary>
        /// Scales the rect about the origin by multiplying its top-left and bottom-right corners.
        /// For example, factor 2 turns a rect at 10,20 sized 30 by 40 into one at 20,40 sized 60 by
        /// 80. The matrix is disposed in the finally block even if the transform throws.
        /// </summary>
        public static RectangleF ScaleRectF(float scale, RectangleF origRect)
        {
            Matrix m = null;
            PointF[] pts = null;

            try
            {
                m = new Matrix();
                m.Scale(scale, scale);
                pts = new PointF[]{new PointF(origRect.Left, origRect.Top),
                                 new PointF(origRect.Right, origRect.Bottom)
                                };

                m.TransformPoints(pts);

            }
            finally
            {
                if (m != null)
                    (m as IDisposable).Dispose();
            }

            return RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
        }



        /// <summary>
        /// Works like the region overload, but takes the clip of origGraph as the region and
        /// thickness as the scale factor, and clears black rather than a given color. A null clip,
        /// an infinite clip or an empty rect returns a clone of the image unchanged. The region is
        /// declared with using, so it is disposed when the method returns.
        /// </summary>
        public static Image MakeTransparent(Image img, RectangleF rect, Graphics origGraph, float thickness)
        {
            Bitmap bm = null;
            RectangleF newRect = RectangleF.Empty;
            using Region reg = origGraph.Clip;
            Color pixCol = Color.Empty;


            if (reg == null)
                return img.Clone() as Image;


            // IsInfinite is evaluated in origGraph's coordinate space. An unclipped Graphics
            // reports an infinite clip, so there is nothing to mask.
            if (reg.IsInfinite(origGraph))
                return img.Clone() as Image;



            if (rect.IsEmpty)
            {
                return img.Clone() as Image;
            }

            // thickness scales the rect here and the region below by the same factor, which keeps
            // the clip aligned with the bitmap.
            newRect = ScaleRectF(thickness, rect);
            bm = new Bitmap((int)newRect.Width, (int)newRect.Height, PixelFormat.Format32bppArgb);
            bm.SetResolution(img.HorizontalResolution, img.VerticalResolution);

            using (Graphics g = Graphics.FromImage(bm))

            {
                using Matrix m = new Matrix();
                m.Scale(thickness, thickness);
                reg.Transform(m);
                reg.Translate(-newRect.Left, -newRect.Top);
                g.SetClip(reg, CombineMode.Intersect);
                g.DrawImage(img, 0F, 0F, newRect.Width, newRect.Height);

            }

            // The cleanup matches the other overload: black becomes transparent, then the
            // remaining partly transparent black pixels, including the unwritten ones outside the
            // clip, are set to Color.Transparent.
            bm.MakeTransparent(Color.Black);

            for (int x = 0; x < bm.Width; x++)
            {
                for (int y = 0; y < bm.Height; y++)
                {
                    pixCol = bm.GetPixel(x, y);
                    if (pixCol.A < 255 &&
                         pixCol.R == 0 &&
                         pixCol.G == 0 &&
                         pixCol.B == 0)
                    {
                        bm.SetPixel(x, y, Color.Transparent);
                    }
                }
            }

            return bm;
        }

        /// <summary>
        /// Returns a new width by height 24-bit RGB bitmap with the whole source image stretched to
        /// fit using bicubic filtering, without keeping the aspect ratio. The format has no alpha
        /// channel, so any transparency in the source is lost.
        /// </summary>
        public static Image ResampleImage(Image image, int width, int height)
        {
            Bitmap outputImage = null;
            Graphics graphics = null;
            int sourceWidth = image.Width;
            int sourceHeight = image.Height;

            outputImage = new Bitmap(width, height,
                      PixelFormat.Format24bppRgb);
            outputImage.SetResolution(image.HorizontalResolution,
                       image.VerticalResolution);
            graphics = Graphics.FromImage(outputImage);
            // The background is filled with red before drawing, so any pixel the scaled image does
            // not cover shows red.
            graphics.Clear(Color.Red);
            graphics.InterpolationMode =
                      System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // The source rectangle covers the full image in pixels and the destination covers the
            // full output. For example, a 200 by 100 source resized to 50 by 50 is squeezed to a
            // quarter of its width and half its height.
            graphics.DrawImage(image, new System.Drawing.Rectangle(0, 0,
                      width, height),
                   new System.Drawing.Rectangle(0, 0, sourceWidth, sourceHeight),
                   GraphicsUnit.Pixel);

            // The Graphics is disposed here, but the returned bitmap belongs to the caller.
            graphics.Dispose();
            return outputImage;
        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Maps the page size enum to the matching PageSizes value of the PDF library, using A4 for
        /// any value not listed.
        /// </summary>
        public static SizeF ConvertPaperSize(PageSize size, PageOrientation orientation)
        {
            SizeF ret = SizeF.Empty;
            switch (size)
            {
                case PageSize.Letter:
                    ret = IxvoTran.Pdf.PageSizes.Letter;
                    break;
                case PageSize.Note:
                    ret = IxvoTran.Pdf.PageSizes.Note;
                    break;
                case PageSize.Legal:
                    ret = IxvoTran.Pdf.PageSizes.Legal;
                    break;
                case PageSize.A0:
                    ret = IxvoTran.Pdf.PageSizes.A0;
                    break;
                case PageSize.A1:
                    ret = IxvoTran.Pdf.PageSizes.A1;
                    break;
                case PageSize.A2:
                    ret = IxvoTran.Pdf.PageSizes.A2;
                    break;
                case PageSize.A3:
                    ret = IxvoTran.Pdf.PageSizes.A3;
                    break;
                case PageSize.A4:
                    ret = IxvoTran.Pdf.PageSizes.A4;
                    break;
                case PageSize.A5:
                    ret = IxvoTran.Pdf.PageSizes.A5;
                    break;
                case PageSize.A6:
                    ret = IxvoTran.Pdf.PageSizes.A6;
                    break;
                case PageSize.B0:
                    ret = IxvoTran.Pdf.PageSizes.B0;
                    break;
                case PageSize.B1:
                    ret = IxvoTran.Pdf.PageSizes.B1;
                    break;
                case PageSize.B2:
                    ret = IxvoTran.Pdf.PageSizes.B2;
                    break;
                case PageSize.B3:
                    ret = IxvoTran.Pdf.PageSizes.B3;
                    break;
                case PageSize.B4:
                    ret = IxvoTran.Pdf.PageSizes.B4;
                    break;
                case PageSize.B5:
                    ret = IxvoTran.Pdf.PageSizes.B5;
                    break;
                default:
                    ret = IxvoTran.Pdf.PageSizes.A4;
                    break;
            }

            // Landscape swaps the two sides, so a W by H size becomes H by W. Any other
            // orientation keeps the size as given.
            if (orientation == PageOrientation.Landscape)
            {
                ret = new SizeF(ret.Height, ret.Width);
            }

            return ret;
        }

        /// <summary>
        /// Finds the center of a circular arc from start to end, plus its start angle and sweep in
        /// degrees. Only radX sets the radius. If radX is shorter than half the chord, the square
        /// root below is NaN, and so are the center and both angles.
        /// </summary>
        public static void GetArcs(System.Windows.Point start, System.Windows.Point end,
                    bool isLarge, bool clockWise, double radX, double radY,
                    double rotAngle, out System.Windows.Point center, out double startAngle, out double sweepAngle)
        {

            var mid = new System.Windows.Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);

            var seg = end - start;
            double halfLen = seg.Length / 2;

            System.Windows.Vector v;

            // The center lies on the perpendicular bisector of the chord. When isLarge and
            // clockWise differ, the left-hand normal is used; otherwise the right-hand one. A
            // zero-length chord makes the normal NaN.
            if (isLarge == !clockWise)
            {
                v = new System.Windows.Vector(-seg.Y, seg.X);
            }
            else
            {
                v = new System.Windows.Vector(seg.Y, -seg.X);
            }
            v.Normalize();

            // Use Pythagorean equation to find the 
            // distance between midpoint and center
            double cdist = Math.Sqrt(radX * radX - halfLen * halfLen);

            // For example, start 0,0, end 2,0, radX √2, isLarge false and clockWise true give
            // halfLen 1, cdist 1, normal 0,1 and center 1,1.
            center = mid + cdist * v;

            // Calculate start and end points
            startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);
            sweepAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);

            // Large arcs reflect both radian angles as 2π minus their value before conversion.
            if (isLarge)
            {
                startAngle = 2 * Math.PI - startAngle;
                sweepAngle = 2 * Math.PI - sweepAngle;
            }

            startAngle *= 180 / Math.PI;
            // Continuing the example, the radian angles are -3π/4 and -π/4, so startAngle becomes
            // -135 and sweepAngle is 45 minus 135, which is -90.
            sweepAngle = Math.Abs(sweepAngle * 180 / Math.PI) - Math.Abs(startAngle);



        }

        /// <summary>
        /// Handles elliptical arcs by mapping the ellipse onto a circle. Points are rotated by
        /// minus rotAngle and x is scaled by radY over radX, giving a circle of radius radY. The
        /// circle's center and angles are found there, and the center is mapped back through the
        /// inverse matrix. The returned angles stay in that local circle space, in degrees, with
        /// startAngle in 0 to 360.
        /// </summary>
        public static void GetArcsNoScale(System.Windows.Point start, System.Windows.Point end,
            bool IsLargeArc, bool clockWise, double radX, double radY,
            double rotAngle, out System.Windows.Point center, out double startAngle, out double sweepAngle)
        {
            // Transform points so that RadY and RadX are equal
            System.Windows.Media.Matrix m;
            // Rotate and then Scale each append to the matrix, so points are rotated first and
            // scaled second. For example, radX 4 and radY 2 halve x, turning a 4 by 2 ellipse into
            // a circle of radius 2.
            m = new System.Windows.Media.Matrix();
            m.Rotate(-rotAngle);
            m.Scale(radY / radX, 1);

            start = m.Transform(start);
            end = m.Transform(end);


            var mid = new System.Windows.Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
            var seg = end - start;
            double halfLen = seg.Length / 2;
            System.Windows.Vector v;
            // This pairs IsLargeArc equal to clockWise with the left-hand normal, the reverse of
            // the pairing in GetArcs.
            if (IsLargeArc == clockWise)
            {
                v = new System.Windows.Vector(-seg.Y, seg.X);
            }
            else
            {
                v = new System.Windows.Vector(seg.Y, -seg.X);
            }
            v.Normalize();

            // When the chord is longer than the diameter, the squared distance is not positive. It
            // is then clamped to 0, so the center falls on the chord's midpoint instead of
            // becoming NaN.
            double hyp = radY * radY - halfLen * halfLen;
            double dist = hyp > 0 ? Math.Sqrt(hyp) : 0;

            System.Windows.Point localCenter = mid + dist * v;

            // Calculate start and end points
            double localStartAngle = Math.Atan2(start.Y - localCenter.Y, start.X - localCenter.X);
            double localSweepAngle = Math.Atan2(end.Y - localCenter.Y, end.X - localCenter.X);
            // If the raw angle gap disagrees with the requested arc size (a small gap for a large
            // arc, or a large gap for a small one), the smaller of the two angles is raised by 2π
            // so the difference runs the other way round the circle.
            if (IsLargeArc == (Math.Abs(localSweepAngle - localStartAngle) < Math.PI))
            {
                if (localStartAngle < localSweepAngle)
                {
                    localStartAngle += 2 * Math.PI;
                }
                else
                {
                    localSweepAngle += 2 * Math.PI;
                }
            }

            // Convert to degrees
            startAngle = (localStartAngle * 180 / Math.PI) % 360;

            // For clockWise, both angles are moved from the -π to π range of Atan2 into 0 to 2π
            // before the sweep is taken; for example, -π/2 becomes 3π/2.
            if (clockWise)
            {
                localStartAngle = localStartAngle < 0 ? 2 * Math.PI - Math.Abs(localStartAngle) : localStartAngle;
                localSweepAngle = localSweepAngle < 0 ? 2 * Math.PI - Math.Abs(localSweepAngle) : localSweepAngle;
            }

            sweepAngle = ((localSweepAngle - localStartAngle) * 180 / Math.PI) % 360;
            // The sweep is forced to the requested size: a large arc below 180 degrees, or a small
            // arc above it, is replaced by the complementary angle of opposite sign. So 90 for a
            // large arc becomes -270, and 300 for a small arc becomes -60. A zero sweep stays zero
            // because Math.Sign returns 0.
            if (IsLargeArc)
            {
                if (Math.Abs(sweepAngle) < 180)
                {
                    sweepAngle = -(360 - Math.Abs(sweepAngle)) * Math.Sign(sweepAngle);
                }
            }
            else
            {
                if (Math.Abs(sweepAngle) > 180)
                {
                    sweepAngle = -(360 - Math.Abs(sweepAngle)) * Math.Sign(sweepAngle);
                }
            }
            // Negative angles are shifted into 0 to 360, so -30 becomes 330. The sweep is shifted
            // the same way only when clockWise is false, so it can be negative only when clockWise
            // is true.
            startAngle = startAngle < 0 ? 360 - Math.Abs(startAngle) : startAngle;
            if (!clockWise)
            {
                sweepAngle = sweepAngle < 0 ? 360 - Math.Abs(sweepAngle) : sweepAngle;
            }

            // Rotate center
            m.Invert();
            // The inverted matrix carries the center back to the original coordinates, while the
            // angles stay in local space. A zero radY makes the matrix singular, and Invert then
            // throws.
            center = m.Transform(localCenter);
        }


        /// <summary>
        /// Rounds each value to 15 decimal places and narrows it to float. Position, width and
        /// height are copied directly rather than recomputed from the corners.
        /// </summary>
        public static RectangleF RectRnd(Rect rect)
        {
            return new RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15), (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
        }

        /// <summary>
        /// The four byte channels, alpha included, are copied one to one.
        /// </summary>
        public static Color ConvColor(System.Windows.Media.Color col)
        {
            return Color.FromArgb(
                (int)col.A,
                (int)col.R,
                (int)col.G,
                (int)col.B);
        }

        /// <summary>
        /// Casting to int truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
        /// </summary>
        public static Point ConvPoint(System.Windows.Point pt)
        {
            Point retPt = new Point();
            retPt.X = (int)pt.X;
            retPt.Y = (int)pt.Y;

            return retPt;
        }

        /// <summary>
        /// Coordinates are rounded to 15 decimal places and then narrowed to float, which keeps
        /// about seven significant digits.
        /// </summary>
        public static PointF ConvPointF(System.Windows.Point pt)
        {
            PointF retPt = new PointF();

            retPt.X = (float)Math.Round(pt.X, 15);
            retPt.Y = (float)Math.Round(pt.Y, 15);

            return retPt;
        }

        /// <summary>
        /// Returns an array of the same length and order as pts, with each point converted by
        /// ConvPoint and collected in an ArrayList before being copied to a typed array.
        /// ConvPointFs below does the same using ConvPointF.
        /// </summary>
        public static System.Drawing.Point[] ConvPoints(System.Windows.Point[] pts)
        {
            ArrayList alPts = new System.Collections.ArrayList();
            foreach (System.Windows.Point pt in pts)
            {
                alPts.Add(ConvPoint(pt));
            }

            return alPts.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
        }

        public static System.Drawing.PointF[] ConvPointFs(System.Windows.Point[] pts)
        {
            ArrayList alPts = new System.Collections.ArrayList();
            foreach (System.Windows.Point pt in pts)
            {
                alPts.Add(ConvPointF(pt));
            }

            return alPts.ToArray(typeof(PointF)) as PointF[];
        }


        /// <summary>
        /// convert to System.Drawing.Brush
        /// </summary>
        /// <param name="brush"></param>
        /// <returns></returns>
        public static System.Drawing.Brush ConvBrush(Brush brush)
        {
            return ConvBrush(brush, System.Windows.Rect.Empty, Transform.Identity);
        }

        /// <summary>
        /// Converts a WPF brush to a new GDI+ brush that the caller owns. A null brush gives null,
        /// and any brush type not handled below throws. geomRect and tf affect only linear
        /// gradients with relative mapping.
        /// </summary>
        public static System.Drawing.Brush ConvBrush(Brush brush, Rect geomRect, Transform tf)
        {
            System.Drawing.Brush ret = null;
            LinearGradientBrush lgb;
            System.Drawing.Color col;

            if (brush == null) return null;

            if (brush is SolidColorBrush)
            {
                ret = new SolidBrush(ConvColor((brush as SolidColorBrush).Color));
            }
            else if (brush is LinearGradientBrush)
            {
                lgb = brush as LinearGradientBrush;
                if (lgb != null)
                {

                    bool isAbs = lgb.MappingMode == BrushMappingMode.Absolute;
                    System.Windows.Media.Matrix mat = tf.Value;
                    // Relative start and end points are fractions of the transformed bounds. For
                    // example, 0.5 across a rectangle with X 10 and width 100 gives 60. Absolute
                    // points are used as given. Empty bounds are replaced with a 100 by 100 box.
                    if (geomRect.IsEmpty)
                        geomRect = new Rect(0, 0, 100, 100);
                    // Rect is a value type, so this changes only the local copy. The result is the
                    // axis-aligned bounds of the transformed rectangle.
                    geomRect.Transform(mat);


                    System.Windows.Point startPt = isAbs ? lgb.StartPoint : new System.Windows.Point(geomRect.X + lgb.StartPoint.X * geomRect.Width, geomRect.Y + lgb.StartPoint.Y * geomRect.Height);
                    System.Windows.Point endPt = isAbs ? lgb.EndPoint : new System.Windows.Point(geomRect.X + lgb.EndPoint.X * geomRect.Width, geomRect.Y + lgb.EndPoint.Y * geomRect.Height);




                    // Only the first and last gradient stops are used. Middle stops are dropped,
                    // and the blend is reset to a linear one.
                    ret = new System.Drawing.Drawing2D.LinearGradientBrush(ConvPointF(startPt), ConvPointF(endPt),
                        ConvColor(lgb.GradientStops[0].Color), ConvColor(lgb.GradientStops[lgb.GradientStops.Count - 1].Color));
                    (ret as System.Drawing.Drawing2D.LinearGradientBrush).Blend = new Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } };

                }
            }
            else if (brush is RadialGradientBrush)
            {
                // A radial gradient becomes a solid brush of its first stop's color, dropping the
                // rest of the gradient. A brush with no stops throws here.
                return new SolidBrush(ConvColor((brush as RadialGradientBrush).GradientStops[0].Color));
            }
            else if (brush is DrawingBrush)
            {
                // A drawing brush becomes a solid brush whose color comes from the drawing's pen,
                // or, for a group, from the first direct child GeometryDrawing that has a pen;
                // black is used when none is found. Only GeometryDrawing and DrawingGroup contents
                // are handled, and other drawings throw.
                col = System.Drawing.Color.Black;
                DrawingBrush db = brush as DrawingBrush;
                if (db.Drawing is GeometryDrawing)
                {
                    if ((db.Drawing as GeometryDrawing).Pen != null)
                        using (System.Drawing.Pen gp = ConvPen((db.Drawing as GeometryDrawing).Pen))
                            col = gp.Color;
                }
                else if (db.Drawing is DrawingGroup)
                {
                    foreach (Drawing d in ((db.Drawing as DrawingGroup).Children))
                    {
                        if (d is GeometryDrawing)
                        {
                            Pen p = (d as GeometryDrawing).Pen;
                            if (p != null)
                            {
                                using (System.Drawing.Pen gp = ConvPen(p))
                                    col = gp.Color;
                                break;
                            }
                        }
                    }
                }
                else
                    throw new Exception(String.Format("Unhandled type : {0}", brush.GetType()));

                // Alpha is replaced with 50 of 255 while red, green and blue are kept, so the
                // result is a faint tint of the pen color.
                col = System.Drawing.Color.FromArgb(50, col);
                ret = new SolidBrush(col);
            }
            else
                throw new Exception(String.Format("Unhandled type : {0}", brush.GetType()));



            return ret;
        }



        /// <summary>
        /// convert to System.Drawing.Pen
        /// </summary>
        /// <param name="pen"></param>
        /// <returns></returns>
        public static System.Drawing.Pen ConvPen(System.Windows.Media.Pen pen)
        {
            // Converts a WPF pen to a new GDI+ pen of the same thickness. A null pen gives null,
            // and a pen without a brush draws transparent. Non-solid brushes go through ConvBrush
            // with no bounds or transform, and that temporary brush is disposed as soon as the pen
            // is built. Dash style, caps and joins are not carried over.
            if (pen == null)
                return null;

            System.Drawing.Pen ret;
            if (pen.Brush == null)
                ret = new System.Drawing.Pen(Color.Transparent);
            else if (pen.Brush is SolidColorBrush)
                ret = new System.Drawing.Pen(ConvColor((pen.Brush as SolidColorBrush).Color));
            else
                using (System.Drawing.Brush tmpBrush = ConvBrush(pen.Brush))
                    ret = new System.Drawing.Pen(tmpBrush);

            (ret as System.Drawing.Pen).Width = (float)pen.Thickness;

            return ret;
        }

        /// <summary>
        /// Works like ConvPen(pen), but passes geomRect and tf on to ConvBrush and multiplies the
        /// thickness by the scale of tf. For example, thickness 2 under a uniform scale of 3 gives
        /// width 6.
        /// </summary>
        public static System.Drawing.Pen ConvPen(System.Windows.Media.Pen pen, Rect geomRect, Transform tf)
        {
            if (pen == null)
                return null;

            System.Drawing.Pen ret;
            if (pen.Brush == null)
                ret = new System.Drawing.Pen(Color.Transparent);
            else if (pen.Brush is SolidColorBrush)
                ret = new System.Drawing.Pen(ConvColor((pen.Brush as SolidColorBrush).Color));
            else
                using (System.Drawing.Brush tmpBrush = ConvBrush(pen.Brush, geomRect, tf))
                    ret = new System.Drawing.Pen(tmpBrush);

            (ret as System.Drawing.Pen).Width = (float)(pen.Thickness * ScaleOfTransform(tf));

            return ret;
        }

        /// <summary>
        /// Measures how far tf moves a unit step along y by transforming 0,0 and 0,1 and taking
        /// their distance, so translation cancels out. ScaleTransform(2,3) gives 3 and a 90 degree
        /// rotation gives 1, so the x scale alone never changes the result.
        /// </summary>
        private static double ScaleOfTransform(Transform tf)
        {
            double ret;

            System.Windows.Point origin = tf.Transform(new System.Windows.Point(0, 0));
            System.Windows.Point yscale = tf.Transform(new System.Windows.Point(0, 1));
            double dx = origin.X - yscale.X;
            double dy = origin.Y - yscale.Y;
            ret = Math.Sqrt(dx * dx + dy * dy);

            return ret;
        }

        /// <summary>
        /// convert to System.Drawing.Drawing2D.Matrix
        /// </summary>
        /// <param name="trans"></param>
        /// <returns></returns>
        public static System.Drawing.Drawing2D.Matrix ConvMatrix(System.Windows.Media.Matrix trans)
        {
            // M11, M12, M21, M22, OffsetX and OffsetY go into the GDI+ matrix in the same order,
            // narrowed to float. The caller owns the result and must dispose it.
            return new System.Drawing.Drawing2D.Matrix(
                (float)trans.M11, (float)trans.M12, (float)trans.M21, (float)trans.M22,
                (float)trans.OffsetX, (float)trans.OffsetY);
        }

        public static System.Drawing.Drawing2D.Matrix ConvMatrix(Transform trans)
        {
            // A null transform is treated as the identity.
            return ConvMatrix((trans == null) ? System.Windows.Media.Matrix.Identity : trans.Value);
        }

        /// <summary>
        /// convert Geometry object to Path object (using Path.Add* methods)
        /// </summary>
        /// <param name="gd"></param>
        /// <param name="tf"></param>
        public static GraphicsPath[] ConvertPath(GeometryDrawing gd, Transform tf)
        {
            // Uses only the drawing's geometry; its pen and brush play no part here.
            return ConvertPath(gd.Geometry, tf);
        }

        /// <summary>
        /// Returns one GraphicsPath per figure for path and stream geometries, or a single path for
        /// an ellipse or a line, each already transformed by tf when tf is not null. Rectangles are
        /// flattened first so they take the path branch, and any other geometry type throws. The
        /// caller owns the returned paths.
        /// </summary>
        public static GraphicsPath[] ConvertPath(Geometry geom, Transform tf)
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            System.Windows.Point start = new System.Windows.Point(0, 0);
            System.Windows.Point lastStart = new System.Windows.Point(0, 0);
            System.Windows.Point last = new System.Windows.Point(0, 0);
            System.Windows.Point[] pts = null;

            PathFigureCollection pfCol = null;
            ArrayList alPaths = new System.Collections.ArrayList();

            // Extract Geometry object into Path object (using Path.Add* methods)
            if (geom is RectangleGeometry)
            {
                // GetFlattenedPathGeometry returns a PathGeometry, so the rectangle reaches the
                // figure loop below.
                geom = geom.GetFlattenedPathGeometry();
            }

            if (geom is EllipseGeometry)
            {
                var eg = geom as EllipseGeometry;
                path.AddEllipse(RectRnd(eg.Bounds));
                // A fresh GDI+ matrix is built and disposed each time a transform is applied.
                if (tf != null) using (Matrix gdiMatrix = ConvMatrix(tf)) path.Transform(gdiMatrix);
                alPaths.Add(path);
            }
            else if (geom is LineGeometry)
            {
                var lg = geom as LineGeometry;
                path.AddLine(ConvPointF(lg.StartPoint), ConvPointF(lg.EndPoint));
                if (tf != null) using (Matrix gdiMatrix = ConvMatrix(tf)) path.Transform(gdiMatrix);
                alPaths.Add(path);
            }
            else if ((geom is PathGeometry) || (geom is StreamGeometry))
            {
                // Cast or convert to PathFigureCollection
                pfCol = geom is PathGeometry
                            ? (geom as PathGeometry).Figures
                            : PathFigureCollection.Parse(geom.ToString(System.Globalization.CultureInfo.InvariantCulture));


                // Iterate through path figures, adding on points
                foreach (System.Windows.Media.PathFigure pf in pfCol)
                {
                    // Each figure starts at its StartPoint, and last tracks the current point so
                    // every segment is drawn from where the previous one ended. Shapes added in
                    // turn join into one figure of the GraphicsPath.
                    start = pf.StartPoint;
                    last = start;

                    // Any segment type not handled below makes the method throw.
                    foreach (PathSegment ps in pf.Segments)
                    {
                        pts = null;

                        if (ps is LineSegment)
                        {
                            var point = (ps as LineSegment).Point;
                            path.AddLine(ConvPointF(last), ConvPointF(point));
                            last = point;
                        }
                        else if (ps is PolyLineSegment)
                        {
                            // The current point is placed before the polyline's points so the
                            // first line starts where the previous segment ended. For example,
                            // last 0,0 with points 1,0 and 1,1 gives the chain 0,0, then 1,0, then
                            // 1,1.
                            ArrayList alTmp = new ArrayList();
                            alTmp.Add(last);
                            alTmp.AddRange((ICollection)(ps as PolyLineSegment).Points);
                            pts = alTmp.ToArray(typeof(System.Windows.Point)) as System.Windows.Point[];

                            var conPts = ConvPointFs(pts);
                            // AddLines leaves the segment open, like a polyline.
                            path.AddLines(conPts);

                            // The current point moves to the polyline's final point.
                            last = (ps as PolyLineSegment).Points[(ps as PolyLineSegment).Points.Count - 1];
                        }
                        else if (ps is ArcSegment)
                        {
                            System.Windows.Point arcCenter = new System.Windows.Point(0, 0);
                            double arcStartAngle = 0, arcSweepAngle = 0;

                            // True is passed for clockWise when SweepDirection is
                            // Counterclockwise. Size.Width and Size.Height serve as the x and y
                            // radii.
                            GetArcsNoScale(last, (ps as ArcSegment).Point,
                                (ps as ArcSegment).IsLargeArc,
                                 (ps as ArcSegment).SweepDirection == SweepDirection.Counterclockwise,
                                      (ps as ArcSegment).Size.Width,
                                     (ps as ArcSegment).Size.Height,
                                     (ps as ArcSegment).RotationAngle,
                                     out arcCenter, out arcStartAngle, out arcSweepAngle);
                            // The box is centered on the computed center with half-sizes equal to
                            // the radii; for example, center 5,5 and size 2 by 1 give a box at 3,4
                            // sized 4 by 2. AddArc then draws arcSweepAngle degrees from
                            // arcStartAngle within it.
                            var _rect = new System.Windows.Rect(arcCenter.X - (ps as ArcSegment).Size.Width, arcCenter.Y - (ps as ArcSegment).Size.Height,
                                                        (ps as ArcSegment).Size.Width * 2, (ps as ArcSegment).Size.Height * 2);
                            path.AddArc(RectRnd(_rect), (float)arcStartAngle, (float)arcSweepAngle);
                            last = (ps as ArcSegment).Point;
                        }
                        else if (ps is BezierSegment)
                        {
                            path.AddBezier(ConvPointF(last),
                                ConvPointF((ps as BezierSegment).Point1),
                                ConvPointF((ps as BezierSegment).Point2),
                                 ConvPointF((ps as BezierSegment).Point3));
                            last = (ps as BezierSegment).Point3;
                        }
                        else if (ps is PolyBezierSegment)
                        {
                            var pbeziers = (ps as PolyBezierSegment).Points;
                            // Points are taken in groups of three, two control points and an end
                            // point, with each curve starting at the current point. Leftover
                            // points that do not fill a group are skipped, so 7 points give two
                            // curves.
                            for (int f = 0; f < pbeziers.Count - 2; f += 3)
                            {
                                path.AddBezier(ConvPointF(last),
                                   ConvPointF(pbeziers[f]),
                                   ConvPointF(pbeziers[f + 1]),
                                    ConvPointF(pbeziers[f + 2]));
                                last = pbeziers[f + 2];
                            }

                        }
                        else
                            throw new Exception(XCY.I(780));
                    }
                    // The figure is closed before the transform. Each figure is transformed and
                    // stored on its own, so it becomes a separate GraphicsPath.
                    if (pf.IsClosed) path.CloseFigure();
                    if (tf != null) using (Matrix gdiMatrix = ConvMatrix(tf)) path.Transform(gdiMatrix);
                    alPaths.Add(path);
                    // A fresh path is started for the next figure, and the one just stored is not
                    // touched again here.
                    path = new System.Drawing.Drawing2D.GraphicsPath();
                }
            }
            else
                throw new Exception(String.Format("Unhandled type : {0}", geom.GetType()));

            // A path geometry with no figures gives an empty array.
            return alPaths.ToArray(typeof(GraphicsPath)) as GraphicsPath[];
        }

        #endregion
    }

}
