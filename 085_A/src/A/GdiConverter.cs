/*
 * Translates WPF drawing objects into System.Drawing (GDI+) equivalents: colors, points,
 * rectangles, matrices, brushes, pens and geometries become GDI+ values, paths and brushes, and
 * images can be clipped or resized as bitmaps. Geometry conversion walks each figure's segments
 * and turns arcs into GDI+ angle form through CalculateEllipticalArc, while brush and pen
 * conversion call each other for non-solid strokes. All members are static and share process-wide
 * state: scale, with its matching scaleTransform, sizes the bitmap built by the region overload of
 * ClipImage, and DrawingBrushReplacement decides how DrawingBrush fills are approximated. Calls
 * that read these use whatever was set last.
 */
using System.Collections;
using System.Globalization;
using System.Windows.Markup;
using System.Drawing.Drawing2D;
using System;
using System.Windows;
using System.Windows.Media;
using System.Drawing;
using Point = System.Windows.Point;
namespace A
{
    static class GdiConverter
    {
        /// <summary>
        /// Non-UIElement visuals count as visible; a UIElement counts only when its own Visibility
        /// is Visible, so Hidden and Collapsed both give false and ancestor visibility is not
        /// checked.
        /// </summary>
        public static bool IsVisible(Visual visual)
        {
            if (!(visual is UIElement))
            {
                return true;
            }
            return (visual as UIElement).Visibility == Visibility.Visible;
        }
        /// <summary>
        /// Backing field of scale. It starts at 0, so scale must be set to a positive value before
        /// the region overload of ClipImage runs, because a zero scale gives a zero-size bitmap,
        /// which the Bitmap constructor rejects.
        /// </summary>
        static double scaleValue = 0.0;
        /// <summary>
        /// Kept in step with scaleValue by the scale setter; until scale is first set it is the
        /// identity while scale reads 0.
        /// </summary>
        static Transform scaleTransformValue = Transform.Identity;
        /// <summary>
        /// Null means DrawingBrush fills are approximated from their pen color; a value makes
        /// ToDrawingBrush return a hatch brush instead.
        /// </summary>
        static IxvoTran.Diagramming.Wpf.HatchStyle? drawingBrushReplacement;
        /// <summary>
        /// Gets the XAML of the drawing of a visual.
        /// </summary>
        public static string GetXaml(Visual visual)
        {
            string xaml = "";
            // Any exception thrown while getting or serializing the drawing yields an empty string
            // rather than propagating.
            try
            {
                xaml = XamlWriter.Save(VisualTreeHelper.GetDrawing(visual));
            }
            catch (Exception)
            {
                xaml = "";
            }
            return xaml;
        }
        /// <summary>
        /// Wraps the path in a temporary region that is disposed after the region overload has
        /// rendered the clipped bitmap.
        /// </summary>
        public static System.Drawing.Image ClipImage(System.Drawing.Image image, GraphicsPath clipPath, System.Drawing.RectangleF bounds, System.Drawing.Color transparentColor)
        {
            using (System.Drawing.Region region = new System.Drawing.Region(clipPath))
            {
                return GdiConverter.ClipImage(image, region, bounds, transparentColor);
            }
        }
        /// <summary>
        /// Renders the image into a new ARGB bitmap sized to bounds scaled by twice the shared
        /// scale, clipped to the region, with clipRegion and bounds in the same unscaled
        /// coordinates. A null region or empty bounds returns a clone instead. clipRegion is scaled
        /// and shifted in place, so a caller's region is left in bitmap coordinates afterwards.
        /// </summary>
        public static System.Drawing.Image ClipImage(System.Drawing.Image image, Region clipRegion, System.Drawing.RectangleF bounds, System.Drawing.Color transparentColor)
        {
            Bitmap bitmap = null;
            System.Drawing.RectangleF rectangle = System.Drawing.Rectangle.Empty;
            System.Drawing.Color pixel = System.Drawing.Color.Empty;
            if (clipRegion == null)
            {
                return image.Clone() as System.Drawing.Image;
            }
            if (bounds.IsEmpty)
            {
                return image.Clone() as System.Drawing.Image;
            }
            // Example: scale 1.5 gives clipScale 3, so bounds (10, 20, 30, 40) become (30, 60, 90,
            // 120) and the bitmap is 90 by 120 pixels.
            float clipScale = (float)scale * 2f;
            rectangle = GdiConverter.ScaleRectangle(clipScale, bounds);
            // Width and height are truncated to whole pixels, e.g. 90.7 becomes 90.
            bitmap = new Bitmap((int)rectangle.Width, (int)rectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
                {
                    matrix.Scale(clipScale, clipScale);
                    // The region is scaled like the bounds and then shifted by the scaled top-left
                    // corner, so that corner lands on pixel (0, 0); in the example above it moves
                    // by (-30, -60).
                    clipRegion.Transform(matrix);
                    clipRegion.Translate(-rectangle.Left, -rectangle.Top);
                    graphics.SetClip(clipRegion, CombineMode.Intersect);
                    // The whole image is stretched over the whole bitmap, so the image must
                    // correspond to the bounds for the clip to line up; only pixels inside the
                    // clip are painted.
                    graphics.DrawImage(image, 0f, 0f, rectangle.Width, rectangle.Height);
                }
            }
            // After the chosen color is made transparent, every pixel with alpha below 255 and
            // zero red, green and blue is replaced by Color.Transparent, so all partly transparent
            // black pixels end up fully transparent.
            bitmap.MakeTransparent(transparentColor);
            for (int i = 0; i < bitmap.Width; i++)
            {
                int j = 0;
                while (j < bitmap.Height)
                {
                    pixel = bitmap.GetPixel(i, j);
                    if (pixel.A < 255)
                    {
                        if (pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
                        {
                            bitmap.SetPixel(i, j, System.Drawing.Color.Transparent);
                        }
                    }
                    j++;
                }
            }
            return bitmap;
        }
        /// <summary>
        /// Gets or sets the uniform scale applied to shapes during export.
        /// </summary>
        public static double scale
        {
            get
            {
                return scaleValue;
            }
            set
            {
                // Setting scale also rebuilds scaleTransform; writing scaleValue directly would
                // leave the two out of step.
                scaleValue = value;
                scaleTransformValue = new ScaleTransform(scaleValue, scaleValue);
            }
        }
        /// <summary>
        /// Gets the transform that corresponds to the uniform scale applied to shapes during export.
        /// </summary>
        public static Transform scaleTransform
        {
            get
            {
                return scaleTransformValue;
            }
        }
        /// <summary>
        /// Gets or sets the hatch style used in place of drawing brushes.
        /// </summary>
        internal static IxvoTran.Diagramming.Wpf.HatchStyle? DrawingBrushReplacement
        {
            get
            {
                return drawingBrushReplacement;
            }
            set
            {
                drawingBrushReplacement = value;
            }
        }
        /// <summary>
        /// Scales the top-left and bottom-right corners by the same factor and rebuilds the
        /// rectangle from them. Example: factor 2 on (10, 20, 30, 40) gives corners (20, 40) and
        /// (80, 120), so the result is (20, 40, 60, 80).
        /// </summary>
        public static System.Drawing.RectangleF ScaleRectangle(float factor, System.Drawing.RectangleF rect)
        {
            System.Drawing.PointF[] points = null;
            using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
            {
                matrix.Scale(factor, factor);
                points = new System.Drawing.PointF[]
                           {
                    new System.Drawing.PointF(rect.Left, rect.Top),
                    new System.Drawing.PointF(rect.Right, rect.Bottom)
                           };
                matrix.TransformPoints(points);
            }
            return System.Drawing.RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
        }
        /// <summary>
        /// Works like the region overload, but the clip comes from target's current clip and the
        /// scale is the given factor instead of twice the shared scale. A null or infinite clip,
        /// meaning nothing is clipped, or empty bounds returns a clone; otherwise black is the
        /// color made transparent.
        /// </summary>
        public static System.Drawing.Image ClipImage(System.Drawing.Image image, System.Drawing.RectangleF bounds, Graphics target, float factor)
        {
            Bitmap bitmap = null;
            System.Drawing.RectangleF rectangle = System.Drawing.Rectangle.Empty;
            using Region clip = target.Clip;
            System.Drawing.Color pixel = System.Drawing.Color.Empty;
            if (clip == null)
            {
                return image.Clone() as System.Drawing.Image;
            }
            if (clip.IsInfinite(target))
            {
                return image.Clone() as System.Drawing.Image;
            }
            if (bounds.IsEmpty)
            {
                return image.Clone() as System.Drawing.Image;
            }
            rectangle = GdiConverter.ScaleRectangle(factor, bounds);
            bitmap = new Bitmap((int)rectangle.Width, (int)rectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                using System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
                matrix.Scale(factor, factor);
                // The clip is taken to be in the same unscaled units as bounds; scaling by factor
                // and subtracting the scaled top-left maps it onto the bitmap's pixels.
                clip.Transform(matrix);
                clip.Translate(-rectangle.Left, -rectangle.Top);
                graphics.SetClip(clip, CombineMode.Intersect);
                graphics.DrawImage(image, 0f, 0f, rectangle.Width, rectangle.Height);
            }
            // Black is the transparent color here, then the same pass as in the other overload
            // clears every non-opaque black pixel.
            bitmap.MakeTransparent(System.Drawing.Color.Black);
            for (int i = 0; i < bitmap.Width; i++)
            {
                int j = 0;
                while (j < bitmap.Height)
                {
                    pixel = bitmap.GetPixel(i, j);
                    if (pixel.A < 255)
                    {
                        if (pixel.R == 0 && pixel.G == 0)
                        {
                            if (pixel.B == 0)
                            {
                                bitmap.SetPixel(i, j, System.Drawing.Color.Transparent);
                            }
                        }
                    }
                    j++;
                }
            }
            return bitmap;
        }
        /// <summary>
        /// Stretches the whole image to newWidth by newHeight with no aspect correction into a
        /// 24-bit RGB bitmap, so any alpha is lost. Transparent parts of the source show the red
        /// background, because the image is drawn over it.
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image image, int newWidth, int newHeight)
        {
            int width = image.Width;
            int height = image.Height;
            Bitmap bitmap = new Bitmap(newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(System.Drawing.Color.Red);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(image, new System.Drawing.Rectangle(0, 0, newWidth, newHeight), new System.Drawing.Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            graphics.Dispose();
            return bitmap;
        }
        /// <summary>
        /// Finds the circle through start and end with radius radiusX, then gives its center, the
        /// start angle in degrees and a sweep in degrees. The center lies on the chord's
        /// perpendicular at a distance of the square root of r squared minus h squared from the
        /// midpoint, h being half the chord length; the side is picked from isLargeArc and
        /// isCounterclockwise. A radius smaller than h gives NaN results.
        /// </summary>
        public static void CalculateArc(Point start, Point end, bool isLargeArc, bool isCounterclockwise, double radiusX, double radiusY, double rotationAngle, out Point center, out double startAngle, out double sweepAngle)
        {
            Point midPoint = new Point((start.X + end.X) / 2.0, (start.Y + end.Y) / 2.0);
            Vector chord = end - start;
            double length = chord.Length / 2.0;
            Vector normal = (isLargeArc == !isCounterclockwise) ? new Vector(-chord.Y, chord.X) : new Vector(chord.Y, -chord.X);
            normal.Normalize();
            double centerDistance = Math.Sqrt(radiusX * radiusX - length * length);
            center = midPoint + centerDistance * normal;
            // Example: start (0, 0), end (2, 0), radius 1, small clockwise arc: h is 1, so the
            // center is (1, 0); the start angle is 180 degrees, the end angle 0, and the sweep is
            // 0 - 180 = -180 degrees.
            startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);
            sweepAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);
            if (isLargeArc)
            {
                // For a large arc both raw angles are mirrored as 2π minus the angle before
                // conversion.
                startAngle = Math.PI * 2 - startAngle;
                sweepAngle = Math.PI * 2 - sweepAngle;
            }
            // Radians are converted to degrees.
            startAngle = startAngle * 180.0 / Math.PI;
            // The sweep is the end angle's magnitude in degrees minus the start angle's magnitude,
            // so the signs of the raw angles are dropped.
            sweepAngle = Math.Abs(sweepAngle * 180.0 / Math.PI) - Math.Abs(startAngle);
        }
        /// <summary>
        /// Handles an elliptical arc by mapping it onto a circle: the endpoints are rotated by
        /// -rotationAngle and their x is scaled by radiusY / radiusX, so the ellipse becomes a
        /// circle of radius radiusY. The circle's center is found as in CalculateArc and then
        /// mapped back through the inverse matrix, while the returned angles stay in degrees
        /// measured in the circle space. ToGraphicsPaths uses this for every ArcSegment.
        /// </summary>
        public static void CalculateEllipticalArc(Point start, Point end, bool isLargeArc, bool isCounterclockwise, double radiusX, double radiusY, double rotationAngle, out Point center, out double startAngle, out double sweepAngle)
        {
            System.Windows.Media.Matrix matrix = default(System.Windows.Media.Matrix);
            matrix.Rotate(-rotationAngle);
            // Matrix operations append, so points are first rotated and then scaled; for example,
            // radii 4 and 2 halve every x after the rotation.
            matrix.Scale(radiusY / radiusX, 1.0);
            start = matrix.Transform(start);
            end = matrix.Transform(end);
            Point midPoint = new Point((start.X + end.X) / 2.0, (start.Y + end.Y) / 2.0);
            Vector chord = end - start;
            double length = chord.Length / 2.0;
            Vector normal;
            // The normal side uses the opposite test from CalculateArc: it is the left-hand
            // perpendicular (-y, x) when isLargeArc equals isCounterclockwise.
            if (isLargeArc == isCounterclockwise)
            {
                normal = new Vector(-chord.Y, chord.X);
            }
            else
            {
                normal = new Vector(chord.Y, -chord.X);
            }
            normal.Normalize();
            double distanceSquared = radiusY * radiusY - length * length;
            double centerDistance;
            // When the radius is too small to reach both endpoints, the distance is clamped to 0
            // and the center sits on the chord's midpoint, so the result stays finite.
            if (distanceSquared > 0.0)
            {
                centerDistance = Math.Sqrt(distanceSquared);
            }
            else
            {
                centerDistance = 0.0;
            }
            Point circleCenter = midPoint + centerDistance * normal;
            double startRadians = Math.Atan2(start.Y - circleCenter.Y, start.X - circleCenter.X);
            double endRadians = Math.Atan2(end.Y - circleCenter.Y, end.X - circleCenter.X);
            // When the raw angle gap disagrees with the requested arc size (a large arc with a gap
            // below π, or a small arc with a gap of π or more), the smaller angle is raised by 2π
            // so the arc goes the other way round.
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
            // C#'s % keeps the sign of the dividend, so a negative angle stays negative here and
            // is folded into 0 to 360 a few lines below; e.g. -90 becomes 270.
            startAngle = (startRadians * 180.0 / Math.PI % 360.0);
            if (isCounterclockwise)
            {
                // For counterclockwise sweeps, negative radians are moved into 0 to 2π (2π minus
                // the magnitude) before the difference is taken.
                startRadians = ((startRadians < 0.0) ? (Math.PI * 2 - Math.Abs(startRadians)) : startRadians);
                endRadians = ((endRadians < 0.0) ? (Math.PI * 2 - Math.Abs(endRadians)) : endRadians);
            }
            // Example: equal radii 1, no rotation, start (0, 0), end (2, 0), small clockwise arc:
            // the center is (1, 0) and the raw angles are π and 0; the gap π is not below π, so
            // the end is raised to 2π, giving a start angle of 180 and a sweep of 180 degrees.
            sweepAngle = ((endRadians - startRadians) * 180.0 / Math.PI % 360.0);
            startAngle = ((startAngle < 0.0) ? (360.0 - Math.Abs(startAngle)) : startAngle);
            // Only clockwise sweeps are forced non-negative; a counterclockwise sweep keeps its
            // sign.
            if (!isCounterclockwise)
            {
                sweepAngle = ((sweepAngle < 0.0) ? (360.0 - Math.Abs(sweepAngle)) : sweepAngle);
            }
            // Inverting the matrix maps the circle center back to the original coordinates.
            matrix.Invert();
            center = matrix.Transform(circleCenter);
        }
        /// <summary>
        /// Math.Round allows at most 15 decimals, so these calls only round the value to that
        /// precision before the narrowing cast to float.
        /// </summary>
        public static System.Drawing.RectangleF ToRectangleF(Rect rect)
        {
            return new System.Drawing.RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15), (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
        }
        public static System.Drawing.Color ToDrawingColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb((int)color.A, (int)color.R, (int)color.G, (int)color.B);
        }
        public static System.Drawing.Point ToDrawingPoint(Point point)
        {
            // The casts truncate toward zero, e.g. 2.7 becomes 2 and -2.7 becomes -2.
            return new System.Drawing.Point((int)point.X, (int)point.Y);
        }
        public static System.Drawing.PointF ToPointF(Point point)
        {
            return new System.Drawing.PointF((float)Math.Round(point.X, 15), (float)Math.Round(point.Y, 15));
        }
        /// <summary>
        /// Converts element by element, keeping order and length; an empty input gives an empty
        /// array.
        /// </summary>
        public static System.Drawing.Point[] ToDrawingPoints(Point[] points)
        {
            ArrayList arrayList = new ArrayList();
            foreach (Point point in points)
            {
                arrayList.Add(ToDrawingPoint(point));
            }
            return arrayList.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
        }
        /// <summary>
        /// Same as ToDrawingPoints, but keeps fractions through ToPointF.
        /// </summary>
        public static System.Drawing.PointF[] ToPointFArray(Point[] points)
        {
            ArrayList arrayList = new ArrayList();
            foreach (Point point in points)
            {
                arrayList.Add(ToPointF(point));
            }
            return arrayList.ToArray(typeof(System.Drawing.PointF)) as System.Drawing.PointF[];
        }
        /// <summary>
        /// Passes empty bounds and the identity transform, so relative gradients resolve against
        /// the 100 by 100 fallback box.
        /// </summary>
        public static System.Drawing.Brush ToDrawingBrush(System.Windows.Media.Brush brush)
        {
            return GdiConverter.ToDrawingBrush(brush, Rect.Empty, Transform.Identity);
        }
        /// <summary>
        /// Returns null for a null brush and throws for brush kinds other than solid, linear,
        /// radial and drawing brushes. Gradients keep only their first and last stop colors, except
        /// radial brushes with more than two stops; bounds and transform are used only to place
        /// gradient geometry.
        /// </summary>
        public static System.Drawing.Brush ToDrawingBrush(System.Windows.Media.Brush brush, Rect bounds, Transform transform)
        {
            if (brush == null)
            {
                return null;
            }
            System.Drawing.Brush result = null;
            if (brush is SolidColorBrush)
            {
                result = new SolidBrush(GdiConverter.ToDrawingColor((brush as SolidColorBrush).Color));
            }
            else if (brush is System.Windows.Media.LinearGradientBrush)
            {
                System.Windows.Media.LinearGradientBrush linearGradientBrush = brush as System.Windows.Media.LinearGradientBrush;
                if (linearGradientBrush != null)
                {
                    bool absolute = linearGradientBrush.MappingMode == BrushMappingMode.Absolute;
                    // Relative start and end points are resolved against the transformed bounds.
                    // Empty bounds are replaced with a 100 by 100 box, as for radial brushes.
                    if (bounds.IsEmpty)
                    {
                        bounds = new Rect(0.0, 0.0, 100.0, 100.0);
                    }
                    // Rect.Transform replaces the rectangle with the axis-aligned box around the
                    // transformed corners, so a rotation widens the box rather than tilting the
                    // gradient.
                    bounds.Transform(transform.Value);
                    // Absolute points are used as given, ignoring bounds and transform. Relative
                    // example: bounds (0, 0, 100, 100), StartPoint (0, 0.5) and EndPoint (1, 0.5)
                    // give (0, 50) and (100, 50).
                    Point startPoint = absolute
                        ? linearGradientBrush.StartPoint
                        : new Point(bounds.X + linearGradientBrush.StartPoint.X * bounds.Width, bounds.Y + linearGradientBrush.StartPoint.Y * bounds.Height);
                    Point endPoint = absolute
                        ? linearGradientBrush.EndPoint
                        : new Point(bounds.X + linearGradientBrush.EndPoint.X * bounds.Width, bounds.Y + linearGradientBrush.EndPoint.Y * bounds.Height);
                    GradientStopCollection gradientStops = linearGradientBrush.GradientStops;
                    // Indexing stop 0 needs at least one gradient stop; middle stops and all
                    // offsets are ignored here.
                    System.Drawing.Color firstColor = GdiConverter.ToDrawingColor(gradientStops[0].Color);
                    System.Drawing.Color lastColor = GdiConverter.ToDrawingColor(gradientStops[gradientStops.Count - 1].Color);
                    result = new System.Drawing.Drawing2D.LinearGradientBrush(GdiConverter.ToPointF(startPoint), GdiConverter.ToPointF(endPoint), firstColor, lastColor);
                    (result as System.Drawing.Drawing2D.LinearGradientBrush).Blend = new Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } };
                }
            }
            else if (brush is RadialGradientBrush)
            {
                RadialGradientBrush radialGradientBrush = (RadialGradientBrush)brush;
                GradientStopCollection gradientStops = radialGradientBrush.GradientStops;
                int stopCount = gradientStops.Count;
                Rect rect = bounds;
                if (rect.IsEmpty)
                {
                    rect = new Rect(0.0, 0.0, 100.0, 100.0);
                }
                // As for linear brushes, the ellipse fills the axis-aligned box around the
                // transformed rectangle.
                rect.Transform(transform.Value);
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(GdiConverter.ToRectangleF(rect));
                PathGradientBrush pathGradientBrush = new PathGradientBrush(path);
                path.Dispose();
                pathGradientBrush.CenterColor = GdiConverter.ToDrawingColor(gradientStops[0].Color);
                pathGradientBrush.SurroundColors = new System.Drawing.Color[] { GdiConverter.ToDrawingColor(gradientStops[stopCount - 1].Color) };
                // A relative Center is placed inside the ellipse.
                pathGradientBrush.CenterPoint = GdiConverter.ToPointF((radialGradientBrush.MappingMode == BrushMappingMode.Absolute) ? radialGradientBrush.Center : new Point(rect.X + radialGradientBrush.Center.X * rect.Width, rect.Y + radialGradientBrush.Center.Y * rect.Height));
                // With more than two stops the full stop list replaces the center and surround
                // colors, in reverse order since blend position 0 is the boundary; the end
                // positions are pinned to 0 and 1.
                if (stopCount > 2)
                {
                    // Example: stops A at 0, B at 0.4 and C at 1 become colors C, B, A at
                    // positions 0, 0.6, 1.
                    ColorBlend colorBlend = new ColorBlend();
                    colorBlend.Colors = new System.Drawing.Color[stopCount];
                    colorBlend.Positions = new float[stopCount];
                    for (int i = 0; i < stopCount; i++)
                    {
                        colorBlend.Colors[i] = GdiConverter.ToDrawingColor(gradientStops[stopCount - 1 - i].Color);
                        colorBlend.Positions[i] = (float)(1 - gradientStops[stopCount - 1 - i].Offset);
                    }
                    colorBlend.Positions[0] = 0f;
                    colorBlend.Positions[stopCount - 1] = 1f;
                    pathGradientBrush.InterpolationColors = colorBlend;
                }
                result = pathGradientBrush;
            }
            else if (brush is DrawingBrush)
            {
                // When a replacement is set, every drawing brush becomes a white-on-black hatch;
                // the enum is converted by numeric value, so the two hatch enums must agree value
                // for value.
                if (GdiConverter.DrawingBrushReplacement.HasValue)
                {
                    System.Drawing.Drawing2D.HatchStyle hatchStyle = (System.Drawing.Drawing2D.HatchStyle)GdiConverter.DrawingBrushReplacement.Value;
                    return new HatchBrush(hatchStyle, System.Drawing.Color.White, System.Drawing.Color.Black);
                }
                // Black is the fallback when no pen is found.
                System.Drawing.Color color = System.Drawing.Color.Black;
                DrawingBrush drawingBrush = brush as DrawingBrush;
                // The pen of a single geometry drawing sets the color.
                if (drawingBrush.Drawing is GeometryDrawing)
                {
                    if ((drawingBrush.Drawing as GeometryDrawing).Pen != null)
                    {
                        using (System.Drawing.Pen drawingPen = GdiConverter.ToDrawingPen((drawingBrush.Drawing as GeometryDrawing).Pen))
                            color = drawingPen.Color;
                    }
                }
                else if (drawingBrush.Drawing is DrawingGroup)
                {
                    // Only the first direct child GeometryDrawing that has a pen is used; nested
                    // groups are not searched.
                    foreach (System.Windows.Media.Drawing drawing in (drawingBrush.Drawing as DrawingGroup).Children)
                    {
                        if (drawing is GeometryDrawing)
                        {
                            System.Windows.Media.Pen pen = (drawing as GeometryDrawing).Pen;
                            if (pen != null)
                            {
                                using (System.Drawing.Pen drawingPen = GdiConverter.ToDrawingPen(pen))
                                    color = drawingPen.Color;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Any other Drawing, including a null one, ends here; the message is formatted
                    // with the brush type.
                    throw new Exception(string.Format(SBQ.K(134), brush.GetType()));
                }
                // The pen color is kept but its alpha is set to 50, e.g. opaque red (255, 255, 0,
                // 0) becomes (50, 255, 0, 0).
                color = System.Drawing.Color.FromArgb(50, color);
                result = new SolidBrush(color);
            }
            else
            {
                // ImageBrush, VisualBrush and any other brush type throw, with the message
                // formatted from the type.
                Type type = brush.GetType();
                string format = SBQ.K(134);
                string message = string.Format(format, type);
                throw new Exception(message);
            }
            return result;
        }
        /// <summary>
        /// A null pen gives null and a pen with no brush becomes a transparent GDI+ pen. Non-solid
        /// brushes go through ToDrawingBrush with the 100 by 100 fallback box, and the width is the
        /// pen thickness unscaled.
        /// </summary>
        public static System.Drawing.Pen ToDrawingPen(System.Windows.Media.Pen pen)
        {
            if (pen == null)
            {
                return null;
            }
            System.Drawing.Pen result;
            if (pen.Brush == null)
            {
                result = new System.Drawing.Pen(System.Drawing.Color.Transparent);
            }
            else if (!(pen.Brush is SolidColorBrush))
            {
                result = new System.Drawing.Pen(GdiConverter.ToDrawingBrush(pen.Brush));
            }
            else
            {
                result = new System.Drawing.Pen(GdiConverter.ToDrawingColor((pen.Brush as SolidColorBrush).Color));
            }
            result.Width = (float)pen.Thickness;
            result.DashStyle = GdiConverter.ToDrawingDashStyle(pen.DashStyle);
            return result;
        }
        /// <summary>
        /// Same as the single-argument overload, except that gradient brushes are resolved against
        /// bounds and transform, and the width is multiplied by the vertical scale from
        /// GetScaleFactor; e.g. thickness 2 under ScaleTransform(3, 4) gives width 8.
        /// </summary>
        public static System.Drawing.Pen ToDrawingPen(System.Windows.Media.Pen pen, Rect bounds, Transform transform)
        {
            if (pen == null)
            {
                return null;
            }
            System.Drawing.Pen result;
            if (pen.Brush == null)
            {
                result = new System.Drawing.Pen(System.Drawing.Color.Transparent);
            }
            else if (!(pen.Brush is SolidColorBrush))
            {
                result = new System.Drawing.Pen(GdiConverter.ToDrawingBrush(pen.Brush, bounds, transform));
            }
            else
            {
                result = new System.Drawing.Pen(GdiConverter.ToDrawingColor((pen.Brush as SolidColorBrush).Color));
            }
            result.Width = (float)(pen.Thickness * GdiConverter.GetScaleFactor(transform));
            result.DashStyle = GdiConverter.ToDrawingDashStyle(pen.DashStyle);
            return result;
        }
        /// <summary>
        /// Only the five DashStyles presets are mapped, compared with Equals; null and any style
        /// not equal to a preset fall back to Solid.
        /// </summary>
        private static System.Drawing.Drawing2D.DashStyle ToDrawingDashStyle(System.Windows.Media.DashStyle dashStyle)
        {
            if (DashStyles.Solid.Equals(dashStyle))
            {
                return System.Drawing.Drawing2D.DashStyle.Solid;
            }
            if (DashStyles.Dash.Equals(dashStyle))
            {
                return System.Drawing.Drawing2D.DashStyle.Dash;
            }
            if (DashStyles.Dot.Equals(dashStyle))
            {
                return System.Drawing.Drawing2D.DashStyle.Dot;
            }
            if (DashStyles.DashDot.Equals(dashStyle))
            {
                return System.Drawing.Drawing2D.DashStyle.DashDot;
            }
            if (DashStyles.DashDotDot.Equals(dashStyle))
            {
                return System.Drawing.Drawing2D.DashStyle.DashDotDot;
            }
            return System.Drawing.Drawing2D.DashStyle.Solid;
        }
        /// <summary>
        /// Returns the length of the transformed unit vector along y, since the translation cancels
        /// out in the difference. Example: ScaleTransform(2, 3) gives 3 and a 90 degree rotation
        /// gives 1, so horizontal-only scaling is not reflected.
        /// </summary>
        private static double GetScaleFactor(Transform transform)
        {
            Point origin = transform.Transform(new Point(0.0, 0.0));
            Point unitY = transform.Transform(new Point(0.0, 1.0));
            double dx = origin.X - unitY.X;
            double dy = origin.Y - unitY.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// Both matrix types store M11, M12, M21, M22 and the offsets in the same order, so the
        /// values map one to one, narrowed to float.
        /// </summary>
        public static System.Drawing.Drawing2D.Matrix ToDrawingMatrix(System.Windows.Media.Matrix matrix)
        {
            return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
        }
        public static System.Drawing.Drawing2D.Matrix ToDrawingMatrix(Transform transform)
        {
            // A null transform converts to the identity matrix.
            return GdiConverter.ToDrawingMatrix((transform == null) ? System.Windows.Media.Matrix.Identity : transform.Value);
        }
        public static GraphicsPath[] ToGraphicsPaths(GeometryDrawing drawing, Transform transform)
        {
            return GdiConverter.ToGraphicsPaths(drawing.Geometry, transform);
        }
        /// <summary>
        /// Converts a geometry to GDI+ paths: an ellipse or a line gives one path, while a path or
        /// stream geometry gives one path per figure, each transformed by transform when it is not
        /// null. Rectangles are first flattened into a path geometry. Any other geometry type, such
        /// as GeometryGroup or CombinedGeometry, throws with its type in the message.
        /// </summary>
        public static GraphicsPath[] ToGraphicsPaths(Geometry geometry, Transform transform)
        {
            GraphicsPath path = new GraphicsPath();
            Point currentPoint = new Point(0.0, 0.0);
            Point lineEnd = new Point(0.0, 0.0);
            ArrayList paths = new ArrayList();
            if (geometry is RectangleGeometry)
            {
                geometry = geometry.GetFlattenedPathGeometry();
            }
            if (geometry is EllipseGeometry)
            {
                EllipseGeometry ellipseGeometry = geometry as EllipseGeometry;
                // The ellipse geometry's bounds give the rectangle, so the GDI+ ellipse is
                // axis-aligned.
                path.AddEllipse(GdiConverter.ToRectangleF(ellipseGeometry.Bounds));
                if (transform != null)
                {
                    using (System.Drawing.Drawing2D.Matrix gdiMatrix = GdiConverter.ToDrawingMatrix(transform))
                    {
                        path.Transform(gdiMatrix);
                    }
                }
                paths.Add(path);
            }
            else if (geometry is LineGeometry)
            {
                LineGeometry lineGeometry = geometry as LineGeometry;
                path.AddLine(GdiConverter.ToPointF(lineGeometry.StartPoint), GdiConverter.ToPointF(lineGeometry.EndPoint));
                if (transform != null)
                {
                    using (System.Drawing.Drawing2D.Matrix gdiMatrix = GdiConverter.ToDrawingMatrix(transform))
                    {
                        path.Transform(gdiMatrix);
                    }
                }
                paths.Add(path);
            }
            else if (geometry is PathGeometry || geometry is StreamGeometry)
            {
                // A StreamGeometry has no figure list to read, so it is written out as
                // invariant-culture path markup and parsed back into figures.
                PathFigureCollection figures = (geometry is PathGeometry) ? (geometry as PathGeometry).Figures : PathFigureCollection.Parse(geometry.ToString(CultureInfo.InvariantCulture));
                foreach (PathFigure figure in figures)
                {
                    // Each figure starts at its own StartPoint; currentPoint carries the end of
                    // each segment into the next one.
                    currentPoint = figure.StartPoint;
                    foreach (PathSegment segment in figure.Segments)
                    {
                        if (segment is LineSegment)
                        {
                            lineEnd = (segment as LineSegment).Point;
                            // GDI+ joins consecutive lines and curves within one figure, so
                            // adjacent segments form one connected outline.
                            path.AddLine(GdiConverter.ToPointF(currentPoint), GdiConverter.ToPointF(lineEnd));
                            currentPoint = lineEnd;
                        }
                        else if (segment is PolyLineSegment)
                        {
                            PolyLineSegment polyLineSegment = segment as PolyLineSegment;
                            ArrayList polyLinePoints = new ArrayList();
                            polyLinePoints.Add(currentPoint);
                            polyLinePoints.AddRange(polyLineSegment.Points);
                            System.Drawing.PointF[] points = GdiConverter.ToPointFArray(polyLinePoints.ToArray(typeof(Point)) as Point[]);
                            // The current point is prepended and the points are added as open
                            // lines that continue the current figure.
                            path.AddLines(points);
                            // The current point moves to the last polyline point, which needs at
                            // least one point in the segment.
                            currentPoint = polyLineSegment.Points[polyLineSegment.Points.Count - 1];
                        }
                        else if (segment is ArcSegment)
                        {
                            ArcSegment arcSegment = segment as ArcSegment;
                            Point center = new Point(0.0, 0.0);
                            double startAngle = 0.0;
                            double sweepAngle = 0.0;
                            // Size.Width and Size.Height act as radiusX and radiusY.
                            GdiConverter.CalculateEllipticalArc(currentPoint, arcSegment.Point, arcSegment.IsLargeArc, arcSegment.SweepDirection == SweepDirection.Counterclockwise, arcSegment.Size.Width, arcSegment.Size.Height, arcSegment.RotationAngle, out center, out startAngle, out sweepAngle);
                            // The arc's bounding box is the ellipse of those radii around the
                            // computed center, and the angles from CalculateEllipticalArc are
                            // passed unchanged.
                            Rect arcBounds = new Rect(center.X - arcSegment.Size.Width, center.Y - arcSegment.Size.Height, arcSegment.Size.Width * 2.0, arcSegment.Size.Height * 2.0);
                            path.AddArc(GdiConverter.ToRectangleF(arcBounds), (float)startAngle, (float)sweepAngle);
                            currentPoint = arcSegment.Point;
                        }
                        else if (segment is BezierSegment)
                        {
                            BezierSegment bezierSegment = segment as BezierSegment;
                            path.AddBezier(GdiConverter.ToPointF(currentPoint), GdiConverter.ToPointF(bezierSegment.Point1), GdiConverter.ToPointF(bezierSegment.Point2), GdiConverter.ToPointF(bezierSegment.Point3));
                            currentPoint = bezierSegment.Point3;
                        }
                        else if (segment is PolyBezierSegment)
                        {
                            PointCollection bezierPoints = (segment as PolyBezierSegment).Points;
                            int index = 0;
                            // Points are taken in groups of three (two controls and an end), each
                            // curve starting from the current point; leftover points after the
                            // last full group are skipped, e.g. 7 points give two curves.
                            while (index < bezierPoints.Count - 2)
                            {
                                path.AddBezier(GdiConverter.ToPointF(currentPoint), GdiConverter.ToPointF(bezierPoints[index]), GdiConverter.ToPointF(bezierPoints[index + 1]), GdiConverter.ToPointF(bezierPoints[index + 2]));
                                currentPoint = bezierPoints[index + 2];
                                index += 3;
                            }
                        }
                        else
                        {
                            // Quadratic Bezier segments and any other segment type throw.
                            throw new Exception(SBQ.K(217));
                        }
                    }
                    // Closing happens before the transform; each figure's path is transformed on
                    // its own before a fresh path is started for the next figure.
                    if (figure.IsClosed)
                    {
                        path.CloseFigure();
                    }
                    if (transform != null)
                    {
                        using (System.Drawing.Drawing2D.Matrix gdiMatrix = GdiConverter.ToDrawingMatrix(transform))
                        {
                            path.Transform(gdiMatrix);
                        }
                    }
                    paths.Add(path);
                    path = new GraphicsPath();
                }
            }
            else
            {
                throw new Exception(string.Format(SBQ.K(262), geometry.GetType()));
            }
            // The list holds only GraphicsPath objects, so the typed copy keeps their order;
            // disposing the returned paths is up to the caller.
            return (GraphicsPath[])paths.ToArray(typeof(GraphicsPath));
        }
    }
}
