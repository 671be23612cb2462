/*
 * Converts WPF drawing objects into System.Drawing (GDI+) equivalents for PDF export: colors,
 * points, rectangles, matrices, brushes, pens, geometries and page sizes. Arcs given by their
 * endpoints and radii are turned into the centre, start angle and sweep that GraphicsPath.AddArc
 * takes. Geometry conversion walks each path figure segment by segment and calls the arc math for
 * arc segments, while pen conversion calls brush conversion for pens with non-solid brushes.
 * ClipImage redraws an image through a clip region into a new transparent bitmap; the overloads
 * taking a transparent color read their factor from the static scale property, and the one taking
 * a target Graphics is given it as an argument. State is static and process-wide: the scale and
 * its matching transform, an optional hatch replacement for drawing brushes, and a list of bitmaps
 * from ToBitmap that stay alive until DisposeBitmaps is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Pen = System.Drawing.Pen;
using Matrix = System.Drawing.Drawing2D.Matrix;
using DashStyle = System.Drawing.Drawing2D.DashStyle;
using PageSize = IxvoTran.Pdf.PageSize;
using PageOrientation = IxvoTran.Pdf.PageOrientation;
using PageSizes = IxvoTran.Pdf.PageSizes;

namespace A
{
    /// <summary>
    /// Every member is static, so the scale, hatch replacement and bitmap list are shared by all
    /// callers in the process, and settings made for one export remain for the next until they are
    /// changed.
    /// </summary>
    internal static class PdfExportHelpers
    {
        /// <summary>
        /// Starts at 0. ClipImage with a transparent color multiplies it by 2, so it must be set to
        /// a positive value through scale before that call; otherwise the bitmap it creates would
        /// have zero size.
        /// </summary>
        private static double scaleValue = 0;
        /// <summary>
        /// Kept equal to a uniform ScaleTransform of scaleValue by the scale setter; it is the
        /// identity until scale is first assigned.
        /// </summary>
        private static Transform scaleTransformValue = Transform.Identity;

        /// <summary>
        /// Non-UIElement visuals have no Visibility property and count as visible. A UIElement
        /// counts only when it is Visible, so Hidden and Collapsed both give false. Ancestors are
        /// not checked.
        /// </summary>
        public static bool IsVisible(Visual visual) {
            if (!(visual is UIElement)) return true;
            return (visual as UIElement).Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Serializes the visual's rendered content as XAML by taking its DrawingGroup from
        /// VisualTreeHelper and passing it to XamlWriter.
        /// </summary>
        public static string GetXaml(Visual visual)
        {
            string val = "";

            try
            {
                DrawingGroup drawing = VisualTreeHelper.GetDrawing(visual);
                val = XamlWriter.Save(drawing);
            }
            catch (Exception)
            {
                // Any failure while getting or saving the drawing yields an empty string instead
                // of an exception.
                val = "";
            }
            return val;
        }

        /// <summary>
        /// Wraps the clip path in a Region that is disposed after the call. A null path gives a
        /// null region, which the other overload treats as no clipping and answers with a clone of
        /// the image.
        /// </summary>
        public static Image ClipImage(Image image, GraphicsPath clipPath, RectangleF bounds, Color transparentColor) {
            using (Region region = (clipPath == null) ? null : new Region(clipPath))
            {
                return ClipImage(image, region, bounds, transparentColor);
            }
        }

        /// <summary>
        /// Draws the image, stretched over the clip bounds and scaled by twice the static scale,
        /// into a new 32-bit ARGB bitmap, and lets only the clip region show. The region passed in
        /// is transformed in place, so the caller's region object is changed by this call. The
        /// source image is not modified.
        /// </summary>
        public static Image ClipImage(Image image, Region clipRegion, RectangleF bounds, Color transparentColor) {
            Bitmap result = null;
            RectangleF scaledBounds = RectangleF.Empty;
            Color pixel = Color.Empty;

            // With no region or empty bounds there is nothing to clip. A clone is returned so the
            // caller always owns a separate image.
            if (clipRegion == null) return image.Clone() as Image;
            if (bounds.IsEmpty) return image.Clone() as Image;

            // Example: scale 1.5 gives factor 3, so bounds (10,20,30,40) become (30,60,90,120) and
            // the bitmap is 90 by 120 pixels. Fractional sizes are truncated by the int cast.
            var factor = (float)scale * 2;
            scaledBounds = ScaleRect(factor, bounds);
            result = new Bitmap((int)scaledBounds.Width, (int)scaledBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(result))
            {
                using (Matrix matrix = new Matrix())
                {
                    matrix.Scale(factor, factor);

                    // The region is scaled by the same factor and then shifted by the scaled
                    // top-left corner, so it lines up with the bitmap, whose origin is that
                    // corner.
                    clipRegion.Transform(matrix);
                    clipRegion.Translate(-scaledBounds.Left, -scaledBounds.Top);
                    graphics.SetClip(clipRegion, CombineMode.Intersect);
                    // The whole image is stretched over the full bitmap, so it is taken to span
                    // exactly the given bounds.
                    graphics.DrawImage(image, 0f, 0f, scaledBounds.Width, scaledBounds.Height);
                }

            }

            // Pixels of the given color become transparent first. The loop then also clears any
            // partly transparent pure-black pixel, so ARGB (128,0,0,0) becomes fully transparent.
            // GetPixel and SetPixel are called once per pixel, so the cost grows with the bitmap
            // area.
            result.MakeTransparent(transparentColor);
            for (int i = 0; i < result.Width; i = i + 1)
            {
                for (int j = 0; j < result.Height; j = j + 1)
                {
                    pixel = result.GetPixel(i, j);
                    if (pixel.A < 255 && pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
                    {
                        result.SetPixel(i, j, Color.Transparent);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Setting the scale also rebuilds scaleTransform, so the two always describe the same
        /// uniform factor; for example, 2 gives a ScaleTransform of (2,2).
        /// </summary>
        public static double scale
        {
            get {
                return scaleValue;
            }
            set
            {
                scaleValue = value;
                scaleTransformValue = new ScaleTransform(scaleValue, scaleValue);
            }
        }

        /// <summary>
        /// Read-only view of the transform built by the scale setter. It is the identity until
        /// scale is first set.
        /// </summary>
        public static Transform scaleTransform
        {
            get {
                return scaleTransformValue;
            }
        }

        /// <summary>
        /// Holds every bitmap created by ToBitmap so that each stays alive while GDI+ brushes use
        /// it. Only DisposeBitmaps empties it.
        /// </summary>
        private static List<Image> bitmaps = new List<Image>();

        /// <summary>
        /// When set, every DrawingBrush converted by ToDrawingBrush becomes a hatch brush of this
        /// style instead of a faint solid color.
        /// </summary>
        internal static IxvoTran.Diagramming.Wpf.HatchStyle? DrawingBrushReplacement
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the two scale fields to the same values as their initializers: scale 0 and an
        /// identity transform.
        /// </summary>
        static PdfExportHelpers()
        {
            scaleValue = 0;
            scaleTransformValue = Transform.Identity;
        }

        /// <summary>
        /// Scales both corners about the origin, not about the rectangle's own corner, so the
        /// position scales too. Example: factor 2 on (5,10,20,30) gives corners (10,20) and
        /// (50,80), which is the rectangle (10,20,40,60).
        /// </summary>
        public static RectangleF ScaleRect(float factor, RectangleF rect)
        {
            PointF[] aray;
            Matrix matrix = new Matrix();
            try
            {
                matrix.Scale(factor, factor);

                aray = new PointF[2]{
                    new PointF(rect.Left, rect.Top),
                    new PointF(rect.Right, rect.Bottom)
                };
                matrix.TransformPoints(aray);
            }
            finally
            {
                // The GDI+ matrix is released whether or not the transform succeeds.
                if (matrix != null)
                {
                    matrix.Dispose();
                }
            }

            return RectangleF.FromLTRB(aray[0].X, aray[0].Y, aray[1].X, aray[1].Y);
        }

        /// <summary>
        /// Does the same clipping as the transparent-color overload. Here the clip comes from the
        /// target Graphics, the factor is passed in, and pure black is the color made transparent.
        /// </summary>
        public static Image ClipImage(Image image, RectangleF bounds, System.Drawing.Graphics target, float factor) {
            Bitmap result = null;
            RectangleF scaledBounds = RectangleF.Empty;
            using Region clipRegion = target.Clip;
            Color pixel = Color.Empty;

            if (clipRegion == null) return image.Clone() as Image;
            // A target with no clip set has an infinite region, so the image is returned as an
            // unchanged clone.
            if (clipRegion.IsInfinite(target)) return image.Clone() as Image;
            if (bounds.IsEmpty) return image.Clone() as Image;

            // Example: factor 2 on bounds (0,0,50,25) gives a 100 by 50 pixel bitmap. The factor
            // must be positive for the bitmap to get a positive size.
            scaledBounds = ScaleRect(factor, bounds);
            result = new Bitmap((int)scaledBounds.Width, (int)scaledBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(result))
            {
                using Matrix matrix = new Matrix();
                matrix.Scale(factor, factor);

                clipRegion.Transform(matrix);
                clipRegion.Translate(-scaledBounds.Left, -scaledBounds.Top);
                graphics.SetClip(clipRegion, CombineMode.Intersect);
                graphics.DrawImage(image, 0f, 0f, scaledBounds.Width, scaledBounds.Height);
            }

            // Opaque black pixels from the image are made transparent too, because Color.Black is
            // passed here. The loop then clears partly transparent black pixels as in the other
            // overload.
            result.MakeTransparent(Color.Black);
            for (int i = 0; i < result.Width; i = i + 1)
            {
                for (int j = 0; j < result.Height; j = j + 1)
                {
                    pixel = result.GetPixel(i, j);
                    if (pixel.A < 255 && pixel.R==0 && pixel.G==0 && pixel.B==0)
                    {
                        result.SetPixel(i, j, Color.Transparent);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stretches the whole source image onto a new width by height bitmap with high-quality
        /// bicubic sampling and keeps the source resolution. The aspect ratio is not kept, so a 200
        /// by 100 image resized to 100 by 100 is squeezed horizontally. The caller owns the result.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height) {
            int originalWidth = image.Width;
            int originalHeight = image.Height;
            // The result is 24-bit RGB with no alpha channel, so any transparency in the source is
            // lost.
            Bitmap result = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(result);
            // Red is painted first, so transparent parts of the source show up as red in the
            // result.
            graphics.Clear(Color.Red);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, originalWidth, originalHeight), GraphicsUnit.Pixel);
            graphics.Dispose();
            return result;
        }

        /// <summary>
        /// Looks up the size for the named page. Any value not listed in the switch falls back to
        /// A4.
        /// </summary>
        public static SizeF GetPageSize(PageSize pageSize, PageOrientation orientation)
        {
            SizeF size = SizeF.Empty;
            switch (pageSize)
            {
                case PageSize.Letter:
                    size = PageSizes.Letter;
                    break;
                case PageSize.Note:
                    size = PageSizes.Note;
                    break;
                case PageSize.Legal:
                    size = PageSizes.Legal;
                    break;
                case PageSize.A0:
                    size = PageSizes.A0;
                    break;
                case PageSize.A1:
                    size = PageSizes.A1;
                    break;
                case PageSize.A2:
                    size = PageSizes.A2;
                    break;
                case PageSize.A3:
                    size = PageSizes.A3;
                    break;
                case PageSize.A4:
                    size = PageSizes.A4;
                    break;
                case PageSize.A5:
                    size = PageSizes.A5;
                    break;
                case PageSize.A6:
                    size = PageSizes.A6;
                    break;
                case PageSize.B0:
                    size = PageSizes.B0;
                    break;
                case PageSize.B1:
                    size = PageSizes.B1;
                    break;
                case PageSize.B2:
                    size = PageSizes.B2;
                    break;
                case PageSize.B3:
                    size = PageSizes.B3;
                    break;
                case PageSize.B4:
                    size = PageSizes.B4;
                    break;
                case PageSize.B5:
                    size = PageSizes.B5;
                    break;
                default:
                    size = PageSizes.A4;
                    break;
            }
            // Landscape swaps width and height, so a portrait size (w,h) becomes (h,w). Other
            // orientations keep the size as listed.
            if (orientation == PageOrientation.Landscape)
            {
                size = new SizeF(size.Height, size.Width);
            }

            return size;
        }

        /// <summary>
        /// Finds the circle of radius radiusX through start and end, and returns its centre plus a
        /// start angle and a sweep in degrees for a GDI+ arc.
        /// </summary>
        public static void ComputeCircularArc(Point start, Point end, bool isLargeArc, bool counterClockwise, double radiusX, double radiusY, double rotation, out Point center, out double startAngle, out double sweepAngle)
        {
            // A radius below 0.0001 returns the start point with zero angles, so the arc has no
            // sweep.
            if (radiusX < 0.0001 || radiusY < 0.0001) {
                center = start;
                startAngle = 0;
                sweepAngle = 0;
                return;
            }

            Point middle = new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
            Vector chord = end - start;
            // Coincident endpoints define no chord, so the same empty result is returned.
            if (chord.Length < 0.0001) {
                center = start;
                startAngle = 0;
                sweepAngle = 0;
                return;
            }
            double halfChord = chord.Length / 2;
            // The centre lies on the perpendicular bisector of the chord. The side is chosen by
            // whether isLargeArc equals counterClockwise, which picks either the left or the right
            // normal of the chord.
            Vector normal = ((isLargeArc == counterClockwise) ? new Vector(0 - chord.Y, chord.X) : new Vector(chord.Y, 0 - chord.X));
            normal.Normalize();
            // By Pythagoras the centre is sqrt(r^2 - (chord/2)^2) from the midpoint. When the
            // radius is too small to span the chord, the difference is not positive and the centre
            // sits on the midpoint.
            double distanceSquared = radiusX * radiusX - halfChord * halfChord;
            double distance = ((distanceSquared > 0) ? Math.Sqrt(distanceSquared) : 0);
            center = middle + distance * normal;
            // The end angle is held in sweepAngle until the last line turns it into a difference.
            startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);
            sweepAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);
            if (isLargeArc)
            {
                // For a large arc both angles are mirrored as 2*pi minus the angle before they are
                // converted.
                startAngle = (Math.PI * 2 - startAngle);
                sweepAngle = (Math.PI * 2 - sweepAngle);
            }

            startAngle = startAngle * 180 / Math.PI;
            // Example: start (0,0), end (2,0), radius 1, small clockwise arc. The normal is (0,1),
            // the distance is 0 and the centre is (1,0). The start angle is 180 and the end angle
            // 0, so the sweep is 0 - 180 = -180 degrees.
            sweepAngle = Math.Abs(sweepAngle * 180 / Math.PI) - Math.Abs(startAngle);
        }

        /// <summary>
        /// Solves an elliptical arc by mapping the ellipse to a circle. Points are rotated by minus
        /// the rotation and their x is scaled by radiusY/radiusX, which makes the ellipse a circle
        /// of radius radiusY. The centre is found as in the circular case and mapped back with the
        /// inverse matrix. The angles stay measured in the circle's space.
        /// </summary>
        public static void ComputeEllipticalArc(Point start, Point end, bool isLargeArc, bool counterClockwise, double radiusX, double radiusY, double rotation, out Point center, out double startAngle, out double sweepAngle)
        {
            // A radius below 0.0001 returns the start point with zero angles, so the arc has no
            // sweep.
            if (radiusX < 0.0001 || radiusY < 0.0001) {
                center = start;
                startAngle = 0;
                sweepAngle = 0;
                return;
            }

            System.Windows.Media.Matrix m = new System.Windows.Media.Matrix();
            m.Rotate(0 - rotation);
            m.Scale(radiusY / radiusX, 1.0);
            start = m.Transform(start);
            end = m.Transform(end);
            Point pt = new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
            Vector chord = end - start;
            // Endpoints that coincide after the mapping give the same empty result.
            if (chord.Length < 0.0001) {
                center = start;
                startAngle = 0;
                sweepAngle = 0;
                return;
            }
            double halfChord = chord.Length / 2;
            Vector normal;
            // As in the circular case, the flag comparison picks the side of the chord on which
            // the centre lies.
            if (isLargeArc == counterClockwise)
            {
                normal = new Vector(0 - chord.Y, chord.X);
            }
            else
            {
                normal = new Vector(chord.Y, 0 - chord.X);
            }
            normal.Normalize();
            // Centre distance from the chord midpoint, using radiusY because x has been rescaled
            // to match it. It is clamped to 0 when the radius cannot span the chord.
            double distanceSquared = radiusY * radiusY - halfChord * halfChord;
            double distance = ((distanceSquared > 0) ? Math.Sqrt(distanceSquared) : 0);
            Point circleCenter = pt + distance * normal;
            double startRadians = Math.Atan2(start.Y - circleCenter.Y, start.X - circleCenter.X);
            double endRadians = Math.Atan2(end.Y - circleCenter.Y, end.X - circleCenter.X);
            // Sometimes the raw angle gap disagrees with the large-arc flag: a large arc with a
            // gap under pi, or a small arc with a gap of pi or more. Then 2*pi is added to the
            // smaller angle, so the gap becomes 2*pi minus its old size, going round the other
            // way.
            if (isLargeArc == (Math.Abs(endRadians - startRadians) < Math.PI))
            {
                if (startRadians < endRadians)
                {
                    startRadians += Math.PI * 2;
                }
                else
                {
                    endRadians += Math.PI * 2;
                }
            }

            // Degrees are reduced with %, which keeps the sign of the dividend, so results lie
            // between -360 and 360.
            startAngle = startRadians * 180 / Math.PI % 360;
            sweepAngle = (endRadians - startRadians) * 180.0 / Math.PI % 360.0;
            // The sweep sign is then forced to match the direction: positive for clockwise and
            // negative for counterclockwise.
            if (!counterClockwise && sweepAngle < 0)
            {
                sweepAngle = (0 - sweepAngle);
            }
            else if (counterClockwise && sweepAngle > 0)
            {
                sweepAngle = (0 - sweepAngle);
            }

            // Example: radii (2,1), no rotation, start (0,0), end (4,0), small clockwise arc.
            // Halving x gives (0,0) and (2,0), and the circle centre is (1,0). The start angle is
            // 180 and the end angle 0. Because the gap equals pi, the end gains 2*pi, which gives
            // a sweep of 180. The inverse matrix then maps the centre to (2,0).
            m.Invert();
            center = m.Transform(circleCenter);
        }

        /// <summary>
        /// Each value is rounded to 15 decimal places, the most Math.Round allows, and then
        /// narrowed to float.
        /// </summary>
        public static RectangleF ToRectangleF(Rect rect) {
            return new RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15), (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
        }

        /// <summary>
        /// Copies the channels one for one, alpha included.
        /// </summary>
        public static Color ToDrawingColor(System.Windows.Media.Color color) {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// The casts truncate toward zero, so (2.7,-1.5) becomes (2,-1).
        /// </summary>
        public static System.Drawing.Point ToDrawingPoint(Point point) {
            return new System.Drawing.Point((int)point.X, (int)point.Y);
        }

        /// <summary>
        /// Uses the same rounding as ToRectangleF and then narrows to float.
        /// </summary>
        public static PointF ToPointF(Point point) {
            return new PointF((float)Math.Round(point.X, 15), (float)Math.Round(point.Y, 15));
        }

        /// <summary>
        /// Converts each point with ToDrawingPoint, keeping the order and the count.
        /// </summary>
        public static System.Drawing.Point[] ToDrawingPoints(Point[] points) {
            ArrayList list = new ArrayList();
            foreach (Point point in points)
            {
                list.Add(ToDrawingPoint(point));
            }

            return list.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
        }

        /// <summary>
        /// Converts each point with ToPointF, keeping the order and the count.
        /// </summary>
        public static PointF[] ToPointFArray(Point[] points) {
            ArrayList list = new ArrayList();
            foreach (Point point in points)
            {
                list.Add(ToPointF(point));
            }

            return list.ToArray(typeof(PointF)) as PointF[];
        }

        /// <summary>
        /// Converts without bounds or a transform, so gradient brushes use a 100 by 100 box at the
        /// origin for relative coordinates.
        /// </summary>
        public static System.Drawing.Brush ToDrawingBrush(System.Windows.Media.Brush brush) {
            return ToDrawingBrush(brush, Rect.Empty, Transform.Identity);
        }

        /// <summary>
        /// Converts by brush type, checking solid, image, linear gradient, radial gradient and then
        /// drawing brush; any other type throws with a message naming it. A null brush gives null.
        /// </summary>
        public static System.Drawing.Brush ToDrawingBrush(System.Windows.Media.Brush brush, Rect bounds, Transform transform) {
            if (brush == null) return null;

            SolidColorBrush solidBrush = brush as SolidColorBrush;
            if (solidBrush != null)
            {
                System.Windows.Media.Color color = solidBrush.Color;
                Color drawingColor = ToDrawingColor(color);
                return new SolidBrush(drawingColor);
            }

            ImageBrush imageBrush = brush as ImageBrush;
            if (imageBrush != null)
            {
                // The image source must be a BitmapSource, or the cast throws. The bitmap is
                // tracked in the static list, so the texture stays usable until DisposeBitmaps
                // runs. Bounds and transform are not applied to it.
                ImageSource imgSource = imageBrush.ImageSource;
                Bitmap bitmap = ToBitmap((BitmapSource)imgSource);
                return new TextureBrush(bitmap);
            }

            System.Windows.Media.LinearGradientBrush linearBrush = brush as System.Windows.Media.LinearGradientBrush;
            if (linearBrush != null)
            {
                bool isAbsolute = linearBrush.MappingMode == BrushMappingMode.Absolute;
                System.Windows.Media.Matrix matrix = transform.Value;
                // Relative mapping places the points inside the bounds. For example, bounds
                // (10,20,100,50) with start (0.5,0) give (60,20). The transform is applied after
                // that. Empty bounds are replaced with a 100x100 box, as for radial brushes.
                if (bounds.IsEmpty)
                {
                    bounds = new Rect(0, 0, 100, 100);
                }
                Point startPoint = (isAbsolute ? linearBrush.StartPoint : new Point(bounds.X + linearBrush.StartPoint.X * bounds.Width, bounds.Y + linearBrush.StartPoint.Y * bounds.Height));
                Point endPoint = (isAbsolute ? linearBrush.EndPoint : new Point(bounds.X + linearBrush.EndPoint.X * bounds.Width, bounds.Y + linearBrush.EndPoint.Y * bounds.Height));
                startPoint = matrix.Transform(startPoint);
                endPoint = matrix.Transform(endPoint);
                PointF start = ToPointF(startPoint);
                PointF end = ToPointF(endPoint);
                // The brush needs at least one stop. With one or two stops the gradient runs from
                // the first stop's color at the start point to the last stop's color at the end
                // point. With more stops, CreateColorBlend supplies every stop.
                Color startColor = ToDrawingColor(linearBrush.GradientStops[0].Color);
                Color endColor = ToDrawingColor(linearBrush.GradientStops[linearBrush.GradientStops.Count - 1].Color);
                System.Drawing.Drawing2D.LinearGradientBrush result = new System.Drawing.Drawing2D.LinearGradientBrush(start, end, startColor, endColor);
                if (linearBrush.GradientStops.Count > 2)
                {
                    result.InterpolationColors = CreateColorBlend(linearBrush.GradientStops);
                }

                return result;
            }

            RadialGradientBrush radialBrush = brush as RadialGradientBrush;
            if (radialBrush != null)
            {
                // The brush needs at least one stop, because both the first and the last stop are
                // read.
                int count = radialBrush.GradientStops.Count;
                Rect rect = bounds;
                if (rect.IsEmpty)
                { 
                    rect = new Rect(0,0,100,100);
                }
                // The bounds are replaced by the axis-aligned bounding box of their transformed
                // corners, and the gradient ellipse is inscribed in that box.
                rect.Transform(transform.Value);
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(ToRectangleF(rect));
                PathGradientBrush result = new PathGradientBrush(path);
                path.Dispose();
                // The centre takes the first stop's color and the outer edge takes the last stop's
                // color.
                result.CenterColor = ToDrawingColor(radialBrush.GradientStops[0].Color);
                result.SurroundColors = new Color[1]
                {
                    ToDrawingColor(radialBrush.GradientStops[count - 1].Color)
                };
                // A relative centre point is placed inside the ellipse.
                result.CenterPoint = ToPointF((radialBrush.MappingMode == BrushMappingMode.Absolute) ? radialBrush.Center : new Point(rect.X + radialBrush.Center.X * rect.Width, rect.Y + radialBrush.Center.Y * rect.Height));
                if (radialBrush.GradientStops.Count > 2)
                {
                    // Blend position 0 is the boundary of a path gradient, so the stops are reversed.
                    ColorBlend blend = CreateColorBlend(radialBrush.GradientStops);
                    // Example: stops red at 0, green at 0.3 and blue at 1 become colors blue,
                    // green, red at positions 0, 0.7 and 1.
                    Array.Reverse(blend.Colors);
                    Array.Reverse(blend.Positions);
                    for (int i = 0; i < blend.Positions.Length; i++)
                        blend.Positions[i] = 1 - blend.Positions[i];
                    result.InterpolationColors = blend;
                }

                return result;
            }

            DrawingBrush drawingBrush = brush as DrawingBrush;
            if (drawingBrush == null)
            {
                // A brush that is none of the handled types throws here.
                throw new Exception(string.Format(YJQ.K(134), brush.GetType()));
            }

            IxvoTran.Diagramming.Wpf.HatchStyle? drawingBrushReplacement = DrawingBrushReplacement;
            if (drawingBrushReplacement.HasValue)
            {
                // The replacement style is cast by its numeric value to the GDI+ HatchStyle and
                // drawn white on black.
                return new HatchBrush((HatchStyle)DrawingBrushReplacement.Value, Color.White, Color.Black);
            }

            // Without a replacement, the drawing brush becomes a faint solid color taken from its
            // first pen: the pen of a GeometryDrawing, or the first child GeometryDrawing with a
            // pen inside a DrawingGroup. Black is used when no pen is found.
            Color lineColor = Color.Black;
            GeometryDrawing geometryDrawing = drawingBrush.Drawing as GeometryDrawing;
            if (geometryDrawing != null)
            {
                System.Windows.Media.Pen pen = geometryDrawing.Pen;
                if (pen != null)
                {
                    // The temporary GDI+ pen is disposed once its color has been read.
                    using (Pen drawingPen = ToDrawingPen(pen))
                        lineColor = drawingPen.Color;
                }
            }

            DrawingGroup drawingGroup = drawingBrush.Drawing as DrawingGroup;
            if (drawingGroup != null)
            {
                DrawingCollection.Enumerator enumerator = drawingGroup.Children.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        System.Windows.Media.Drawing child = enumerator.Current;
                        GeometryDrawing childGeometry = child as GeometryDrawing;
                        if (childGeometry != null && childGeometry.Pen != null)
                        {
                            System.Windows.Media.Pen pen = childGeometry.Pen;
                            using (Pen drawingPen = ToDrawingPen(pen))
                                lineColor = drawingPen.Color;
                            // Stops at the first child that has a pen.
                            break;
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            else if (geometryDrawing == null)
            {
                // A drawing that is neither a GeometryDrawing nor a DrawingGroup throws.
                string message = string.Format(YJQ.K(134), brush.GetType());
                throw new Exception(message);
            }

            // Alpha is replaced with 50 out of 255 while red, green and blue are kept, so a black
            // pen gives ARGB (50,0,0,0).
            lineColor = Color.FromArgb(50, lineColor);
            return new SolidBrush(lineColor);
        }

        /// <summary>
        /// Builds a GDI+ ColorBlend from the stops in collection order, so stops should be sorted
        /// by offset. InterpolationColors needs the first position to be 0 and the last to be 1. So
        /// the first color is repeated at 0 when the first offset is not 0, and the last color at 1
        /// when the last offset is below 1. Example: red at 0.2 and blue at 0.8 give red 0, red
        /// 0.2, blue 0.8, blue 1.
        /// </summary>
        private static ColorBlend CreateColorBlend(IList<GradientStop> stops) {
            int offset = 0;
            int count = stops.Count;
            ColorBlend blend = new ColorBlend();
            bool padStart = stops[0].Offset != 0;
            bool padEnd = stops[count - 1].Offset < 1;
            if (padStart)
            {
                offset = 1;
            }

            // Both arrays hold the stop count plus one slot for each padding entry.
            blend.Colors = new Color[count + offset + (padEnd ? 1 : 0)];
            blend.Positions = new float[count + offset + (padEnd ? 1 : 0)];
            if (padStart)
            {
                blend.Colors[0] = ToDrawingColor(stops[0].Color);
                blend.Positions[0] = 0;
            }

            for (int i = 0; i < count; i = i + 1)
            {
                // Stops move up by one slot when a leading pad was added.
                blend.Colors[offset + i] = ToDrawingColor(stops[i].Color);
                blend.Positions[offset + i] = (float)stops[i].Offset;
            }

            if (padEnd)
            {
                blend.Colors[count + offset] = ToDrawingColor(stops[count - 1].Color);
                blend.Positions[count + offset] = 1;
            }

            return blend;
        }

        /// <summary>
        /// Converts a WPF pen with no transform, so the width equals the WPF thickness. Null gives
        /// null, and a pen with no brush draws transparent.
        /// </summary>
        public static Pen ToDrawingPen(System.Windows.Media.Pen wpfPen) {
            if (wpfPen == null) return null;

            // A non-solid brush is converted and wrapped in a pen, and the temporary brush is
            // disposed right after the pen is created.
            Pen pen;
            if (wpfPen.Brush == null)
                pen = new Pen(Color.Transparent);
            else if (wpfPen.Brush is SolidColorBrush)
                pen = new Pen(ToDrawingColor((wpfPen.Brush as SolidColorBrush).Color));
            else
                using (System.Drawing.Brush drawingBrush = ToDrawingBrush(wpfPen.Brush))
                    pen = new Pen(drawingBrush);
            pen.Width = (float)wpfPen.Thickness;
            // Dash style and caps are applied after the width is set.
            ApplyPenStyle(wpfPen, pen, Transform.Identity);
            return pen;
        }

        /// <summary>
        /// Works like the other overload, but non-solid brushes receive the bounds and transform,
        /// and the width is multiplied by the transform's vertical scale. Example: thickness 1.5
        /// under ScaleTransform(2,3) gives width 4.5.
        /// </summary>
        public static Pen ToDrawingPen(System.Windows.Media.Pen wpfPen, Rect bounds, Transform transform) {
            if (wpfPen == null) return null;
            
            Pen pen;
            if (wpfPen.Brush == null)
                pen = new Pen(Color.Transparent);
            else if (wpfPen.Brush is SolidColorBrush)
                pen = new Pen(ToDrawingColor((wpfPen.Brush as SolidColorBrush).Color));
            else
                using (System.Drawing.Brush drawingBrush = ToDrawingBrush(wpfPen.Brush, bounds, transform))
                    pen = new Pen(drawingBrush);
            pen.Width = (float)(wpfPen.Thickness * GetTransformScale(transform));
            ApplyPenStyle(wpfPen, pen, transform);
            return pen;
        }

        /// <summary>
        /// Copies the dash pattern, dash offset and caps. Dash lengths and the offset are copied
        /// with a multiplier of 1.0; both WPF and GDI+ give dash lengths as multiples of the pen
        /// width.
        /// </summary>
        private static void ApplyPenStyle(System.Windows.Media.Pen wpfPen, Pen pen, Transform transform) {
            var scale = 1.0;

            pen.DashStyle = ToDrawingDashStyle(wpfPen.DashStyle);
            if (pen.DashStyle == DashStyle.Custom)
            {
                // Only a Custom style copies the dash array; the named styles use the patterns
                // built into GDI+.
                pen.DashPattern = wpfPen.DashStyle.Dashes.Select(it=>(float)(it*scale)).ToArray();
            }
            if (wpfPen.DashStyle != null)
            {
                // A null WPF dash style leaves the GDI+ offset at its default.
                pen.DashOffset = (float)(wpfPen.DashStyle.Offset * scale);
            }

            pen.DashCap = ToDashCap(wpfPen.DashCap);
            pen.StartCap = ToLineCap(wpfPen.StartLineCap);
            pen.EndCap = ToLineCap(wpfPen.EndLineCap);
        }

        /// <summary>
        /// GDI+ dash caps have only flat, round and triangle, so WPF Square and Triangle both map
        /// to triangle. Unknown values map to flat.
        /// </summary>
        private static DashCap ToDashCap(PenLineCap cap) {
            switch (cap)
            {
                case PenLineCap.Flat:
                    return DashCap.Flat;
                case PenLineCap.Round:
                    return DashCap.Round;
                case PenLineCap.Square:
                case PenLineCap.Triangle:
                    return DashCap.Triangle;
                default:
                    return DashCap.Flat;
            }
        }

        /// <summary>
        /// Maps each cap one to one; unknown values map to flat.
        /// </summary>
        private static LineCap ToLineCap(PenLineCap cap) {
            switch (cap)
            {
                case PenLineCap.Flat:
                    return LineCap.Flat;
                case PenLineCap.Round:
                    return LineCap.Round;
                case PenLineCap.Square:
                    return LineCap.Square;
                case PenLineCap.Triangle:
                    return LineCap.Triangle;
                default:
                    return LineCap.Flat;
            }
        }

        /// <summary>
        /// The five named WPF styles are matched with Equals against the shared DashStyles
        /// instances. A null style or one with no dashes counts as solid. Anything else is Custom,
        /// and ApplyPenStyle then copies its dash array.
        /// </summary>
        private static DashStyle ToDrawingDashStyle(System.Windows.Media.DashStyle dashStyle) {
            if (System.Windows.Media.DashStyles.Solid.Equals(dashStyle))
            {
                return DashStyle.Solid;
            }
            if (System.Windows.Media.DashStyles.Dash.Equals(dashStyle))
            {
                return DashStyle.Dash;
            }
            if (System.Windows.Media.DashStyles.Dot.Equals(dashStyle))
            {
                return DashStyle.Dot;
            }
            if (System.Windows.Media.DashStyles.DashDot.Equals(dashStyle))
            {
                return DashStyle.DashDot;
            }
            if (System.Windows.Media.DashStyles.DashDotDot.Equals(dashStyle))
            {
                return DashStyle.DashDotDot;
            }

            if (dashStyle == null || dashStyle.Dashes.Count == 0) return DashStyle.Solid;

            return DashStyle.Custom;
        }

        /// <summary>
        /// Measures how far the transform moves one unit step along y, as the distance between the
        /// images of (0,0) and (0,1). ScaleTransform(2,3) gives 3, and a 90-degree rotation gives
        /// 1. Only the y direction is measured, so ScaleTransform(5,1) gives 1.
        /// </summary>
        private static double GetTransformScale(Transform transform) {
            Point origin = transform.Transform(new Point(0.0, 0.0));
            Point unitY = transform.Transform(new Point(0.0, 1.0));
            double dx = origin.X - unitY.X;
            double dy = origin.Y - unitY.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// WPF and GDI+ matrices share the same six-element layout (M11, M12, M21, M22 and the two
        /// offsets), so the values map in order and are narrowed to float.
        /// </summary>
        public static Matrix ToDrawingMatrix(System.Windows.Media.Matrix matrix) {
            return new Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
        }

        /// <summary>
        /// A null transform gives the identity matrix.
        /// </summary>
        public static Matrix ToDrawingMatrix(Transform transform) {
            return ToDrawingMatrix((transform == null) ? System.Windows.Media.Matrix.Identity : transform.Value);
        }

        /// <summary>
        /// Converts only the drawing's geometry; its pen and brush are not read.
        /// </summary>
        public static GraphicsPath ToGraphicsPath(GeometryDrawing drawing, Transform transform)
        {
            return ToGraphicsPath(drawing.Geometry, transform);
        }

        /// <summary>
        /// Builds a GraphicsPath from the geometry and then applies the transform to the whole
        /// path. Ellipse, line, rectangle, path and stream geometries are handled; any other
        /// geometry type throws with a message naming it.
        /// </summary>
        public static GraphicsPath ToGraphicsPath(Geometry geometry, Transform transform)
        {
            GraphicsPath path = new GraphicsPath();
            PathFigureCollection pathFigureCollection = null;

            if (geometry is RectangleGeometry)
            {
                // A rectangle is flattened to a PathGeometry first so the figure loop can handle
                // it, with any rounded corners approximated by line segments.
                geometry = geometry.GetFlattenedPathGeometry();
            }

            if (geometry is EllipseGeometry)
            {
                EllipseGeometry ellipse = geometry as EllipseGeometry;
                path.AddEllipse(ToRectangleF(ellipse.Bounds));
            }
            else if (geometry is LineGeometry)
            {
                LineGeometry line = geometry as LineGeometry;
                path.AddLine(ToPointF(line.StartPoint), ToPointF(line.EndPoint));
            }
            else if (geometry is PathGeometry || geometry is StreamGeometry)
            {
                StreamGeometry streamGeometry = geometry as StreamGeometry;
                if (streamGeometry != null)
                {
                    // A StreamGeometry exposes no figures, so it is written to text with the
                    // invariant culture and parsed back to get its figures and fill rule.
                    PathGeometry parsed = ParsePathGeometry(streamGeometry.ToString(CultureInfo.InvariantCulture));
                    pathFigureCollection = parsed.Figures;
                    if (parsed.FillRule == FillRule.EvenOdd)
                    {
                        // EvenOdd maps to GDI+ Alternate and Nonzero maps to Winding.
                        path.FillMode = FillMode.Alternate;
                    }
                    else
                    {
                        path.FillMode = FillMode.Winding;
                    }
                }
                else
                {
                    PathGeometry pathGeometry = (PathGeometry)geometry;
                    pathFigureCollection = pathGeometry.Figures;
                    if (pathGeometry.FillRule == FillRule.EvenOdd)
                    {
                        path.FillMode = FillMode.Alternate;
                    }
                    else
                    {
                        path.FillMode = FillMode.Winding;
                    }
                }

                PathFigureCollection.Enumerator figureEnumerator = pathFigureCollection.GetEnumerator();
                try
                {
                    while (figureEnumerator.MoveNext())
                    {
                        PathFigure figure = figureEnumerator.Current;
                        // Each WPF figure starts a new GDI+ figure, so figures are not joined to
                        // one another.
                        path.StartFigure();
                        // GDI+ segments need an explicit start point, so currentPoint tracks the
                        // pen position after each segment.
                        Point currentPoint = figure.StartPoint;
                        PathSegmentCollection.Enumerator segmentEnumerator = figure.Segments.GetEnumerator();
                        try
                        {
                            while (segmentEnumerator.MoveNext())
                            {
                                PathSegment segment = segmentEnumerator.Current;
                                if (segment is LineSegment)
                                {
                                    Point nextPoint = (segment as LineSegment).Point;
                                    path.AddLine(ToPointF(currentPoint), ToPointF(nextPoint));
                                    currentPoint = nextPoint;
                                }
                                else if (segment is PolyLineSegment)
                                {
                                    ArrayList arrayList = new ArrayList();
                                    // The current point is put first so that the polyline starts
                                    // where the previous segment ended.
                                    arrayList.Add(currentPoint);
                                    arrayList.AddRange((segment as PolyLineSegment).Points);
                                    PointF[] pts = ToPointFArray(arrayList.ToArray(typeof(Point)) as Point[]);
                                    path.AddLines(pts);
                                    currentPoint = (segment as PolyLineSegment).Points[(segment as PolyLineSegment).Points.Count - 1];
                                }
                                else if (segment is ArcSegment)
                                {
                                    Point center = new Point(0.0, 0.0);
                                    double startAngle = 0.0;
                                    double sweepAngle = 0.0;
                                    // The centre and angles come from ComputeEllipticalArc. The
                                    // arc rectangle is the axis-aligned box of the radii around
                                    // that centre.
                                    ComputeEllipticalArc(currentPoint, (segment as ArcSegment).Point, (segment as ArcSegment).IsLargeArc, (segment as ArcSegment).SweepDirection == SweepDirection.Counterclockwise, (segment as ArcSegment).Size.Width, (segment as ArcSegment).Size.Height, (segment as ArcSegment).RotationAngle, out center, out startAngle, out sweepAngle);
                                    Rect arcRect = new Rect(center.X - (segment as ArcSegment).Size.Width, center.Y - (segment as ArcSegment).Size.Height, (segment as ArcSegment).Size.Width * 2.0, (segment as ArcSegment).Size.Height * 2.0);
                                    path.AddArc(ToRectangleF(arcRect), (float)startAngle, (float)sweepAngle);
                                    currentPoint = (segment as ArcSegment).Point;
                                }
                                else if (segment is BezierSegment)
                                {
                                    path.AddBezier(ToPointF(currentPoint), ToPointF((segment as BezierSegment).Point1), ToPointF((segment as BezierSegment).Point2), ToPointF((segment as BezierSegment).Point3));
                                    currentPoint = (segment as BezierSegment).Point3;
                                }
                                else if (segment is PolyBezierSegment)
                                {
                                    PointCollection points = (segment as PolyBezierSegment).Points;
                                    // Points are taken three at a time as control, control and end
                                    // point. With 7 points the loop draws two curves and the
                                    // seventh point is not used.
                                    for (int i = 0; i < points.Count - 2; i += 3)
                                    {
                                        path.AddBezier(ToPointF(currentPoint), ToPointF(points[i]), ToPointF(points[i + 1]), ToPointF(points[i + 2]));
                                        currentPoint = points[i + 2];
                                    }
                                }
                                else
                                {
                                    // Any other segment type, such as a quadratic Bézier, throws.
                                    throw new Exception(YJQ.K(217));
                                }
                            }
                        }
                        finally
                        {
                            ((IDisposable)segmentEnumerator).Dispose();
                        }

                        if (figure.IsClosed)
                        {
                            // Closing joins the last point back to the figure's start.
                            path.CloseFigure();
                        }
                    }
                }
                finally
                {
                    ((IDisposable)figureEnumerator).Dispose();
                }
            }
            else
            {
                string message = string.Format(YJQ.K(262), geometry.GetType());
                throw new Exception(message);
            }

            // The transform is applied after the whole path is built; null leaves the path in
            // geometry coordinates.
            if (transform != null)
            {
                using (Matrix gdiMatrix = ToDrawingMatrix(transform))
                {
                    path.Transform(gdiMatrix);
                }
            }

            return path;
        }

        /// <summary>
        /// Rebuilds a PathGeometry from path markup text. Null or empty text gives an empty
        /// geometry.
        /// </summary>
        private static PathGeometry ParsePathGeometry(string data) {
            if (string.IsNullOrEmpty(data))
            {
                return new PathGeometry();
            }

            PathGeometry geometry = new PathGeometry();
            string s = data;
            // When the text begins with the marker from YJQ.K(339), its second character sets the
            // fill rule ('0' for EvenOdd, anything else for Nonzero), and the first two characters
            // are removed before the figures are parsed.
            if (s.StartsWith(YJQ.K(339)))
            {
                if (s[1] == '0')
                {
                    geometry.FillRule = System.Windows.Media.FillRule.EvenOdd;
                }
                else
                {
                    geometry.FillRule = System.Windows.Media.FillRule.Nonzero;
                }
                s = s.Substring(2);
            }

            // The rest of the text must be valid figure markup for PathFigureCollectionConverter,
            // or the conversion throws.
            geometry.Figures = (PathFigureCollection)new PathFigureCollectionConverter().ConvertFromString(s);
            return geometry;
        }

        /// <summary>
        /// Encodes the source as PNG in memory and loads that into a GDI+ Bitmap. The memory stream
        /// is left open, because a Bitmap created from a stream needs the stream for its whole
        /// lifetime.
        /// </summary>
        public static Bitmap ToBitmap(BitmapSource source) {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            MemoryStream stream = new MemoryStream();
            encoder.Save(stream);
            Bitmap bitmap = new Bitmap(stream);
            // The bitmap is tracked in the static list, so DisposeBitmaps should be called once
            // the export no longer uses it.
            bitmaps.Add(bitmap);
            return bitmap;
        }

        /// <summary>
        /// Disposes every bitmap made by ToBitmap and empties the list. Bitmaps from ClipImage and
        /// ResizeImage are not tracked here and are the caller's to dispose.
        /// </summary>
        public static void DisposeBitmaps() {
            foreach (Image bitmap in bitmaps)
            {
                bitmap.Dispose();
            }
            bitmaps.Clear();
        }
    }
}
