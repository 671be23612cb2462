/*
 * Converts WPF drawing objects into System.Drawing (GDI+) objects so a WPF visual can be painted
 * again onto a GDI+ surface. It handles colors, points, rectangles, brushes, pens with dash and
 * cap styles, matrices, geometries built into GraphicsPath figures, arc parameters and bitmaps.
 * Everything is static and shares three pieces of state: the export scale that multiplies pen
 * widths and clipped image sizes, the optional hatch style used in place of DrawingBrush fills,
 * and a list of bitmaps made from WPF image sources. BrushMaker and PenMaker call each other for
 * pens with non-solid brushes, and PathMaker depends on GetArcParams2 for arc segments. Bitmaps
 * from ConvertImage stay alive in the shared list until DisposeImages runs, which its own comment
 * places after the GDI+ image has been saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using FillRule = System.Windows.Media.FillRule;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;
using Point = System.Windows.Point;
using Matrix = System.Drawing.Drawing2D.Matrix;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using LinearGradientBrush = System.Windows.Media.LinearGradientBrush;
using System.Globalization;
using System.Linq;
using System.IO;

namespace IxvoTran.Diagramming.Wpf.Export
{
    static class WpfToGdi
    {
        /// <summary>
        /// Export scale shared by every conversion. It starts at 0, so any pen made before it is
        /// set gets width 0.
        /// </summary>
        private static double m_scale = 0;

        /// <summary>
        /// Setting the scale also rebuilds scaleTransform as a uniform ScaleTransform, so a value
        /// of 1.5 gives ScaleTransform(1.5, 1.5).
        /// </summary>
        public static double scale
        {
            get { return m_scale; }
            set
            {
                m_scale = value;
                m_scaleTransform = new ScaleTransform(m_scale, m_scale);
            }
        }

        /// <summary>
        /// Starts as the identity and changes only through the scale setter, so before the first
        /// assignment it does not reflect m_scale of 0.
        /// </summary>
        private static Transform m_scaleTransform = Transform.Identity;
        public static Transform scaleTransform { get { return m_scaleTransform; } }

        /// <summary>
        /// Replaces DrawingBrush with the specified brush. If doesn't have value, the DrawingBrushReplacement is converted to a solid brush in the Export
        /// </summary>
        internal static HatchStyle? DrawingBrushReplacement { get; set; }

        /// <summary>
        /// Only a UIElement has a Visibility, so any other Visual counts as visible, while Hidden
        /// and Collapsed both give false.
        /// </summary>
        public static bool IsVisible(Visual visual)
        {
            if (!(visual is UIElement))
            {
                return true;
            }
            else
            {
                return (visual as UIElement).Visibility == Visibility.Visible;
            }
        }

        /// <summary>
        /// Serializes the visual's drawing content, not the visual itself, to XAML. Any exception
        /// during retrieval or serialization gives an empty string instead.
        /// </summary>
        public static string GetXaml(Visual visual)
        {
            string result = "";
            try
            {
                result = System.Windows.Markup.XamlWriter.Save(VisualTreeHelper.GetDrawing(visual));
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Scales the top-left and bottom-right corners about the origin, so position and size both
        /// grow. With UnitScale 2, the rectangle (1, 2, 3, 4) has corners (2, 4) and (8, 12) and
        /// becomes (2, 4, 6, 8). The matrix is disposed once the corners are mapped.
        /// </summary>
        public static RectangleF ConvertRect(float UnitScale, RectangleF rect)
        {
            Matrix transform = new Matrix();
            transform.Scale(UnitScale, UnitScale);
            PointF[] points = new PointF[2] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Bottom) };
            transform.TransformPoints(points);

            RectangleF result = RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
            transform.Dispose();

            return result;
        }

        /// <summary>
        /// Wraps the path in a temporary Region, so the caller's path stays untouched while the
        /// region overload scales and moves this copy.
        /// </summary>
        public static System.Drawing.Image ClipImage(System.Drawing.Image srcImage, GraphicsPath clipPath, RectangleF ImageRect, Color TransparencyColor)
        {
            using (Region region = new Region(clipPath))
            {
                return ClipImage(srcImage, region, ImageRect, TransparencyColor);
            }
        }

        /// <summary>
        /// Draws srcImage into a new ARGB bitmap sized to ImageRect scaled by twice the export
        /// scale, clipped to the region mapped into the same pixel space. The region passed in is
        /// scaled and translated in place, so a caller that reuses it sees the changed region.
        /// </summary>
        public static System.Drawing.Image ClipImage(System.Drawing.Image srcImage, Region clipRegion, RectangleF ImageRect, Color TransparencyColor)
        {
            Bitmap result = null;
            RectangleF rect = Rectangle.Empty;
            Color CurrentPixel = System.Drawing.Color.Empty;

            // With no region or no target rectangle there is nothing to clip against. A copy is
            // returned, so the caller can dispose the result in every case.
            if (clipRegion == null)
                return srcImage.Clone() as System.Drawing.Image;

            if (ImageRect.IsEmpty)
                return srcImage.Clone() as System.Drawing.Image;
            // With scale 1.5 the factor is 3. ImageRect (10, 20, 40, 30) becomes (30, 60, 120,
            // 90), which gives a 120x90 bitmap and shifts the region by (-30, -60) so its top-left
            // lands on pixel (0, 0).
            float unitScale = (float)scale * 2;
            rect = WpfToGdi.ConvertRect(unitScale, ImageRect);

            // Width and height are truncated to whole pixels, so 120.9 becomes 120.
            result = new Bitmap((int)rect.Width, (int)rect.Height, PixelFormat.Format32bppArgb);
            result.SetResolution(srcImage.HorizontalResolution, srcImage.VerticalResolution);
            using (Graphics g = Graphics.FromImage(result))
            {
                using (Matrix transform = new Matrix())
                {
                    transform.Scale(unitScale, unitScale);
                    // The region is scaled first and then translated, because it starts in the
                    // units of ImageRect while the translation is already in pixels.
                    clipRegion.Transform(transform);
                    clipRegion.Translate(-rect.Left, -rect.Top);
                    g.SetClip(clipRegion, CombineMode.Intersect);
                    // The whole source is stretched over the bitmap, and only pixels inside the
                    // clip are written.
                    g.DrawImage(srcImage, 0, 0, rect.Width, rect.Height);
                }
            }

            // Makes the chosen color fully transparent. The loop below then also handles pixels
            // that are only partly transparent.
            result.MakeTransparent(TransparencyColor);

            // Every pixel with alpha below 255 and pure black RGB is set to Color.Transparent
            // (alpha 0, white RGB), so half-transparent black pixels disappear as well. GetPixel
            // and SetPixel cost one call per pixel over the whole bitmap.
            for (int i = 0; i < result.Width; i++)
            {
                for (int j = 0; j < result.Height; j++)
                {
                    CurrentPixel = result.GetPixel(i, j);
                    if ((CurrentPixel.A < 255) && (CurrentPixel.R == 0) && (CurrentPixel.G == 0) && (CurrentPixel.B == 0))
                    {
                        result.SetPixel(i, j, Color.Transparent);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Clips the same way as the region overload, but the clip comes from g and is scaled by
        /// the scale argument rather than twice the export scale. Black is always the color made
        /// transparent.
        /// </summary>
        public static System.Drawing.Image ClipImage(System.Drawing.Image srcImage, RectangleF ImageRect, Graphics g, float scale)
        {
            Bitmap result = null;
            RectangleF rect = Rectangle.Empty;
            using Region clipRegion = g.Clip;
            Color CurrentPixel = System.Drawing.Color.Empty;

            // The Clip getter hands back a Region that this method owns. It is disposed at the
            // end, and transforming it leaves g's own clip unchanged.
            if (clipRegion == null)
                return srcImage.Clone() as System.Drawing.Image;

            // An infinite clip, meaning none is set on g, would cut nothing, so the source is
            // copied as it is.
            if (clipRegion.IsInfinite(g))
                return srcImage.Clone() as System.Drawing.Image;

            if (ImageRect.IsEmpty)
                return srcImage.Clone() as System.Drawing.Image;

            // With scale 2, ImageRect (5, 5, 50, 25) becomes (10, 10, 100, 50), and the clip is
            // shifted by (-10, -10).
            rect = WpfToGdi.ConvertRect(scale, ImageRect);

            result = new Bitmap((int)rect.Width, (int)rect.Height, PixelFormat.Format32bppArgb);
            result.SetResolution(srcImage.HorizontalResolution, srcImage.VerticalResolution);
            using (Graphics clippedGraphics = Graphics.FromImage(result))
            {
                Matrix transform = new Matrix();
                transform.Scale(scale, scale);
                clipRegion.Transform(transform);
                transform.Dispose();

                clipRegion.Translate(-rect.Left, -rect.Top);
                clippedGraphics.SetClip(clipRegion, CombineMode.Intersect);
                clippedGraphics.DrawImage(srcImage, 0, 0, rect.Width, rect.Height);

            }

            // Because black is fixed here, truly black image content also becomes transparent.
            result.MakeTransparent(Color.Black);

            for (int i = 0; i < result.Width; i++)
            {
                for (int j = 0; j < result.Height; j++)
                {
                    CurrentPixel = result.GetPixel(i, j);
                    if ((CurrentPixel.A < 255) && (CurrentPixel.R == 0) && (CurrentPixel.G == 0) && (CurrentPixel.B == 0))
                    {
                        result.SetPixel(i, j, Color.Transparent);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Stretches the whole source over a destWidth x destHeight bitmap without keeping the
        /// aspect ratio. A 400x200 image resized to 100x100 is squeezed by 4 horizontally and by 2
        /// vertically.
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image imgPhoto, int destWidth, int destHeight)
        {
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;
            // The 24-bit format has no alpha channel, and the red fill shows through wherever the
            // source is transparent or does not paint.
            Bitmap bmPhoto = new Bitmap(destWidth, destHeight, PixelFormat.Format24bppRgb);
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);
            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.Clear(Color.Red);
            grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            grPhoto.DrawImage(imgPhoto,
                new Rectangle(0, 0, destWidth, destHeight),
                new Rectangle(0, 0, sourceWidth, sourceHeight),
                System.Drawing.GraphicsUnit.Pixel);
            // Only the Graphics is disposed here. The returned bitmap belongs to the caller, and
            // imgPhoto is left alone.
            grPhoto.Dispose();

            return bmPhoto;
        }

        /// <summary>
        /// Convert WPF arc parameters to GDI plus.
        /// </summary>
        /// <param name="startPt">The start point of the arc.</param>
        /// <param name="endPt">The end point of the arc.</param>
        /// <param name="IsLargeArc">Indicate whether the arc is greater than or less than 180 degree.</param>
        /// <param name="IsClockwise">The direction to evaluate the arc.</param>
        /// <param name="radiusX">The x-radius of the arc.</param>
        /// <param name="radiusY">The y-radius of the arc.</param>
        /// <param name="RotationAngle">The angle to rotate the arc.</param>
        /// <param name="centerPt">The round center of the ellipse.</param>
        /// <param name="startAngle">The angle to start drawing.</param>
        /// <param name="sweepAngle">The angle to draw.</param>
        public static void GetArcParams(Point startPt, Point endPt, bool IsLargeArc, bool IsClockwise, double radiusX, double radiusY, double RotationAngle, out Point centerPt, out double startAngle, out double sweepAngle)
        {
            // First convert from WPF to GDI arc params.

            // Restore the arc to a regular ellipse with specific center.
            Point midPoint = new Point((startPt.X + endPt.X) / 2, (startPt.Y + endPt.Y) / 2);
            // The center lies on the perpendicular bisector of the chord, on the side chosen by
            // IsLargeArc == !IsClockwise, at distance sqrt(radiusX² − halfChord²). For start (0,
            // 0), end (6, 0), radiusX 5 and a small clockwise arc, the normal is (0, 1), the
            // distance is 4 and the center is (3, 4).
            Vector vec = endPt - startPt;
            double halfChord = vec.Length / 2;
            Vector vecN = IsLargeArc == !IsClockwise ? new Vector(-vec.Y, vec.X) : new Vector(vec.Y, -vec.X);
            vecN.Normalize();
            double dist = Math.Sqrt(radiusX * radiusX - halfChord * halfChord);
            centerPt = midPoint + dist * vecN;

            // Convert from WPF parameters to actual angles.
            startAngle = Math.Atan2(startPt.Y - centerPt.Y, startPt.X - centerPt.X);
            // Both angles come from Atan2 in radians within (−π, π]. In the example, the start is
            // about −126.87° and the end about −53.13°. sweepAngle holds the end angle until the
            // last line.
            sweepAngle = Math.Atan2(endPt.Y - centerPt.Y, endPt.X - centerPt.X);
            // For a large arc, both angles are reflected to 2π − a before conversion.
            if (IsLargeArc)
            {
                startAngle = 2 * Math.PI - startAngle;
                sweepAngle = 2 * Math.PI - sweepAngle;
            }
            startAngle = startAngle * 180 / Math.PI;
            // The sweep is |end°| − |start°|, so in the example 53.13 − 126.87 gives −73.74. The
            // start was converted to degrees on the line above, while the end is converted inside
            // this expression.
            sweepAngle = Math.Abs(sweepAngle * 180 / Math.PI) - Math.Abs(startAngle);
        }

        /// <summary>
        /// Maps the arc into a space where the ellipse becomes a circle of radius radiusY, finds
        /// the circle's center there and measures the start and sweep angles in degrees. The center
        /// is then mapped back with the inverted matrix. PathMaker calls this for every ArcSegment,
        /// passing Size.Width and Size.Height as the radii.
        /// </summary>
        public static void GetArcParams2(Point pt1, Point pt2, bool isLargeArc, bool isCounterclockwise, double radiusX, double radiusY, double angleRotation, out Point centerPt, out double startAngle, out double sweepAngle)
        {
            System.Windows.Media.Matrix matrix = System.Windows.Media.Matrix.Identity;
            // The rotation is undone before the scale, so the scale acts along the ellipse's own
            // axes. With radiusX 10 and radiusY 5, every x is halved after rotation.
            matrix.Rotate(-angleRotation);
            matrix.Scale(radiusY / radiusX, 1);
            pt1 = matrix.Transform(pt1);
            pt2 = matrix.Transform(pt2);

            Point midPoint = new Point((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
            Vector vecChord = pt2 - pt1;
            double halfChord = vecChord.Length / 2;

            Vector vecN;
            // Equal flags put the center to the left of the chord direction at (−y, x), otherwise
            // to the right. Small clockwise arcs and large counterclockwise arcs therefore share a
            // side.
            if (isLargeArc == isCounterclockwise)
            {
                vecN = new Vector(-vecChord.Y, vecChord.X);
            }
            else
            {
                vecN = new Vector(vecChord.Y, -vecChord.X);
            }
            vecN.Normalize();

            // When the chord is at least the diameter, the term is zero or negative, and the
            // center falls on the chord midpoint rather than taking the square root of a negative
            // number.
            double term = radiusY * radiusY - halfChord * halfChord;
            double dist = (term > 0) ? Math.Sqrt(term) : 0;
            // Example: pt1 (0, 0), pt2 (6, 0), both radii 5, no rotation and a small clockwise arc
            // give halfChord 3, term 16, dist 4, normal (0, 1) and center (3, 4).
            Point pt0 = midPoint + dist * vecN;

            double angle1 = Math.Atan2(pt1.Y - pt0.Y, pt1.X - pt0.X);
            double angle2 = Math.Atan2(pt2.Y - pt0.Y, pt2.X - pt0.X);

            // If the angular gap does not match the large-arc flag, the smaller angle gains 2π so
            // the difference goes the other way round the circle. In the example, angle1 ≈ −2.214
            // and angle2 ≈ −0.927 differ by less than π, which fits a small arc, so neither
            // changes.
            if (isLargeArc == (Math.Abs(angle2 - angle1) < Math.PI))
            {
                if (angle1 < angle2)
                    angle1 += 2 * Math.PI;
                else
                    angle2 += 2 * Math.PI;
            }

            // The remainder keeps the sign of its left operand, so both values stay within (−360,
            // 360). The example gives a start of about −126.87° and a sweep of about 73.74°.
            startAngle = (angle1 * 180 / Math.PI) % 360;
            sweepAngle = ((angle2 - angle1) * 180 / Math.PI) % 360;

            // On a y-down surface, GDI+ sweeps clockwise for positive angles, so the sign is
            // forced from the direction: positive for clockwise and negative for counterclockwise.
            // The example stays at 73.74.
            if (!isCounterclockwise && sweepAngle < 0)
                sweepAngle = -sweepAngle;
            else if (isCounterclockwise && sweepAngle > 0)
                sweepAngle = -sweepAngle;

            // The inverse undoes the scale and rotation so the center comes back in the caller's
            // coordinates. The angles stay as measured in the circle space.
            matrix.Invert();
            centerPt = matrix.Transform(pt0);
        }

        /// <summary>
        /// Only TopLeft and BottomRight are mapped, and Rect(Point, Point) spans them in whatever
        /// order they land, so a mirroring transform still gives a positive size. A null transform
        /// leaves rect unchanged.
        /// </summary>
        public static RectangleF TransformedRect(Rect rect, Transform transform)
        {
            if (transform != null)
            {
                rect = new Rect(transform.Transform(rect.TopLeft), transform.Transform(rect.BottomRight));
            }
            return RectFMaker(rect);
        }

        /// <summary>
        /// Each double is rounded to 15 decimals, the most Math.Round accepts, before it is
        /// narrowed to float.
        /// </summary>
        public static RectangleF RectFMaker(Rect rect)
        {
            return new RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15), (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
        }

        /// <summary>
        /// The A, R, G and B bytes are copied one to one, so alpha is kept.
        /// </summary>
        public static Color ColorMaker(System.Windows.Media.Color wpcolor)
        {
            return Color.FromArgb(wpcolor.A, wpcolor.R, wpcolor.G, wpcolor.B);
        }

        /// <summary>
        /// The casts truncate toward zero, so (2.7, −1.5) becomes (2, −1).
        /// </summary>
        public static System.Drawing.Point PointMaker(System.Windows.Point wpoint)
        {
            return new System.Drawing.Point((int)wpoint.X, (int)wpoint.Y);
        }

        public static PointF PointFMaker(System.Windows.Point wpoint)
        {
            return new PointF((float)Math.Round(wpoint.X, 15), (float)Math.Round(wpoint.Y, 15));
        }

        /// <summary>
        /// Collects the points in an untyped ArrayList, then copies them into a typed array. An
        /// empty input gives an empty array.
        /// </summary>
        public static System.Drawing.Point[] PointMakerA(System.Windows.Point[] wpoints)
        {
            ArrayList points = new ArrayList();
            foreach (System.Windows.Point p in wpoints)
            {
                points.Add(PointMaker(p));
            }
            return points.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
        }

        public static PointF[] PointFMakerA(System.Windows.Point[] wpoints)
        {
            ArrayList points = new ArrayList();
            foreach (System.Windows.Point p in wpoints)
            {
                points.Add(PointFMaker(p));
            }
            return points.ToArray(typeof(PointF)) as PointF[];
        }

        /// <summary>
        /// With empty bounds and an identity transform, gradient brushes fall back to a 100x100 box
        /// at the origin.
        /// </summary>
        public static Brush BrushMaker(System.Windows.Media.Brush wpbrush)
        {
            return BrushMaker(wpbrush, Rect.Empty, Transform.Identity);
        }

        /// <summary>
        /// Returns a Brush with the interpolated Bounds Transform
        /// </summary>
        public static Brush BrushMaker(System.Windows.Media.Brush wpbrush, Rect bounds, Transform transform)
        {
            // A null brush gives null, so callers must accept a missing GDI+ brush.
            if (wpbrush == null)
            {
                return null;
            }

            if (wpbrush is SolidColorBrush)
            {
                return new SolidBrush(ColorMaker((wpbrush as SolidColorBrush).Color));
            }
            else if (wpbrush is ImageBrush)
            {
                // The ImageSource is cast to BitmapSource, so any other kind of image source
                // throws here. ConvertImage registers the bitmap behind the texture in the shared
                // image list.
                return new TextureBrush(ConvertImage((BitmapSource) ((wpbrush as ImageBrush).ImageSource)));
            }
            else if (wpbrush is LinearGradientBrush)
            {
                // Only the first and last gradient stops are used. Intermediate stops and their
                // offsets are not carried over.
                var lgb = (wpbrush as LinearGradientBrush);
                var IsAbsoluteMapping = lgb.MappingMode == BrushMappingMode.Absolute;
                var matrix = transform.Value;
                // Relative start and end points are mapped into the transformed bounds. For
                // example, bounds (10, 20, 100, 50) with StartPoint (0.5, 0) give (60, 20).
                // Absolute points are used as they are. Without bounds, a 100x100 box is used,
                // as for radial brushes.
                if (bounds.IsEmpty)
                    bounds = new Rect(0, 0, 100, 100);
                // Rect.Transform replaces bounds with the axis-aligned box around the transformed
                // rectangle, so a rotation enlarges it.
                bounds.Transform(matrix);

                var StartPoint = IsAbsoluteMapping ? lgb.StartPoint : new Point(bounds.X + lgb.StartPoint.X * bounds.Width, bounds.Y + lgb.StartPoint.Y * bounds.Height);
                var EndPoint = IsAbsoluteMapping ? lgb.EndPoint : new Point(bounds.X + lgb.EndPoint.X * bounds.Width, bounds.Y + lgb.EndPoint.Y * bounds.Height);
                // A Blend with factors 0 and 1 at positions 0 and 1 gives a plain linear change
                // between the two end colors.
                return new System.Drawing.Drawing2D.LinearGradientBrush(PointFMaker(StartPoint), PointFMaker(EndPoint),
                    ColorMaker(lgb.GradientStops[0].Color),
                    ColorMaker(lgb.GradientStops[lgb.GradientStops.Count - 1].Color)
                    )
                    {
                        Blend = new System.Drawing.Drawing2D.Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } },
                    };
            }
            else if (wpbrush is RadialGradientBrush)
            {
                var rgb = (wpbrush as RadialGradientBrush);
                // Reading the first and last stops needs at least one stop. A single stop makes
                // the center and surround the same color.
                int stopCount = rgb.GradientStops.Count;
                Rect rect = bounds;
                if (rect.IsEmpty)
                {
                    rect = new Rect(0, 0, 100, 100);
                }

                var matrix = transform.Value;
                // As with linear brushes, the box defaults to 100x100 and is replaced by the
                // axis-aligned box around the transformed rectangle.
                rect.Transform(matrix);

                // The gradient's boundary is the ellipse inscribed in that box. The path is
                // disposed once the brush has been built from it.
                GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                path.AddEllipse(RectFMaker(rect));
                var brush = new System.Drawing.Drawing2D.PathGradientBrush(path);
                path.Dispose();
                brush.CenterColor = ColorMaker(rgb.GradientStops[0].Color);
                brush.SurroundColors = new Color[] { ColorMaker(rgb.GradientStops[stopCount - 1].Color) };
                // A relative center is mapped into the box, so (0.5, 0.5) in the box (0, 0, 100,
                // 100) gives (50, 50).
                brush.CenterPoint = PointFMaker(rgb.MappingMode == BrushMappingMode.Absolute ? rgb.Center : new Point(rect.X + rgb.Center.X * rect.Width, rect.Y + rgb.Center.Y * rect.Height));

                // With only two stops, the center and surround colors already describe the
                // gradient. Beyond that, a ColorBlend copies every stop with its offset, in reverse
                // order since blend position 0 is the boundary; the end positions are pinned to 0
                // and 1.
                if (stopCount > 2)
                {
                    // If there are more control colors, create a color blend to match WPF greadient mode
                    var blend = new System.Drawing.Drawing2D.ColorBlend();
                    // Stops at offsets 0, 0.4 and 1 with colors A, B and C give colors C, B and A
                    // at positions 0, 0.6 and 1.
                    blend.Colors = new Color[stopCount];
                    blend.Positions = new float[stopCount];
                    for (int i = 0; i < stopCount; i++)
                    {
                        blend.Colors[i] = ColorMaker(rgb.GradientStops[stopCount - 1 - i].Color);
                        blend.Positions[i] = (float)(1 - rgb.GradientStops[stopCount - 1 - i].Offset);
                    }
                    blend.Positions[0] = 0f;
                    blend.Positions[stopCount - 1] = 1f;
                    brush.InterpolationColors = blend;

                }

                return brush;
            }
            else if (wpbrush is DrawingBrush)
            {
                // When a replacement style is set, a hatch with a white foreground and black
                // background is returned without looking at the drawing.
                if (DrawingBrushReplacement.HasValue)
                    return new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)DrawingBrushReplacement.Value, Color.White, Color.Black);
                else
                {
                    // Otherwise the first pen color found in the drawing becomes a solid fill at
                    // alpha 50 of 255, with black used if no pen is found. For a group, only
                    // direct GeometryDrawing children are checked, and the search stops at the
                    // first one with a pen.
                    Color pen_col = Color.Black;

                    var bgrush = wpbrush as DrawingBrush;
                    if (bgrush.Drawing is GeometryDrawing)
                    {
                        // PenMaker builds a full GDI+ pen only so its Color can be read, and that
                        // pen is disposed right away.
                        var geopen = (bgrush.Drawing as GeometryDrawing).Pen;
                        if (geopen != null)
                            using (var gdipen = PenMaker(geopen))
                                pen_col = gdipen.Color;
                    }
                    else if (bgrush.Drawing is DrawingGroup)
                    {
                        foreach (var it in (bgrush.Drawing as DrawingGroup).Children)
                        {
                            if (it is GeometryDrawing)
                            {
                                var geogrouppen = (it as GeometryDrawing).Pen;
                                if (geogrouppen != null)
                                {
                                    using (var gdipen = PenMaker(geogrouppen))
                                        pen_col = gdipen.Color;
                                    break;
                                }
                            }
                        }
                    }
                    else
                        throw new Exception(string.Format("Can't convert the brush of the '{0}' type", wpbrush.GetType()));

                    // Color.FromArgb(alpha, baseColor) replaces the alpha and keeps the RGB, so
                    // pure red becomes (50, 255, 0, 0).
                    pen_col = Color.FromArgb(50, pen_col);

                    return new SolidBrush(pen_col);
                }
            }
            else
            {
                // Any brush type not matched above raises an exception rather than being skipped,
                // and so does a DrawingBrush whose drawing is neither a GeometryDrawing nor a
                // DrawingGroup.
                throw new Exception(string.Format("Can't convert the brush of the '{0}' type", wpbrush.GetType()));
            }
        }

        /// <summary>
        /// Converts a WPF pen without a transform. A missing brush gives a transparent pen, a solid
        /// brush gives a color pen, and any other brush goes through BrushMaker with default
        /// bounds.
        /// </summary>
        public static System.Drawing.Pen PenMaker(System.Windows.Media.Pen wppen)
        {
            if (wppen == null)
            {
                return null;
            }
            // Only consider the simple case for the PEN
            System.Drawing.Pen result;
            if (wppen.Brush == null)
                result = new System.Drawing.Pen(Color.Transparent);
            else if (wppen.Brush is SolidColorBrush)
                result = new System.Drawing.Pen(ColorMaker((wppen.Brush as SolidColorBrush).Color));
            else
                using (var gdibrush = BrushMaker(wppen.Brush))
                    result = new System.Drawing.Pen(gdibrush);
            // Thickness 2 at scale 1.5 gives width 3.
            result.Width = (float)((double)wppen.Thickness * scale);

            ConvertDashStyle(wppen, result, Transform.Identity);

            return result;
        }

        /// <summary>
        /// In contrast to the simple version, this allows us to specify proper Bounds and Transform so that the calculated pen brush would be in correct size
        /// </summary>
        public static System.Drawing.Pen PenMaker(System.Windows.Media.Pen wppen, Rect bounds, Transform transform)
        {
            if (wppen == null)
            {
                return null;
            }
            // Only consider the simple case for the PEN
            System.Drawing.Pen result;
            if (wppen.Brush == null)
                result = new System.Drawing.Pen(Color.Transparent);
            else if (wppen.Brush is SolidColorBrush)
                result = new System.Drawing.Pen(ColorMaker((wppen.Brush as SolidColorBrush).Color));
            else
                using (var gdibrush = BrushMaker(wppen.Brush, bounds, transform))
                    result = new System.Drawing.Pen(gdibrush);
            // The width also includes the transform's scale along y. With ScaleTransform(2, 3)
            // that factor is 3, so thickness 1.5 at export scale 2 gives 1.5 × 2 × 3 = 9. The
            // brush receives the same bounds and transform, so a gradient stroke lines up with the
            // filled shape.
            double scale_tran = ScaleFromTransform(transform);
            result.Width = (float)((double)wppen.Thickness * scale * scale_tran);

            ConvertDashStyle(wppen, result, transform);

            return result;
        }

        /// <summary>
        /// The local factor of 1 hides the export scale. WPF dash lengths and offsets are multiples
        /// of the pen thickness, just as GDI+ dash patterns are multiples of the pen width, so they
        /// carry over unchanged.
        /// </summary>
        private static void ConvertDashStyle(System.Windows.Media.Pen wppen, System.Drawing.Pen gdipen, Transform transform)
        {
            double scale = 1;

            gdipen.DashStyle = ConvertDashStyle(wppen.DashStyle);
            // Custom is returned only for a non-null style that matches no preset and has dashes,
            // so Dashes is always available here.
            if (gdipen.DashStyle == System.Drawing.Drawing2D.DashStyle.Custom)
            {
                gdipen.DashPattern = wppen.DashStyle.Dashes.Select((dash) => (float)(dash * scale)).ToArray();
            }
            // A null DashStyle leaves the GDI+ default offset in place.
            if (wppen.DashStyle != null)
            {
                gdipen.DashOffset = (float)(wppen.DashStyle.Offset * scale);
            }

            gdipen.DashCap = ToDashCap(wppen.DashCap);
            gdipen.StartCap = ToLineCap(wppen.StartLineCap);
            gdipen.EndCap = ToLineCap(wppen.EndLineCap);
        }

        /// <summary>
        /// GDI+ dash caps offer only Flat, Round and Triangle, so Square maps to Triangle. Unknown
        /// values fall back to Flat.
        /// </summary>
        private static System.Drawing.Drawing2D.DashCap ToDashCap(System.Windows.Media.PenLineCap cap)
        {
            switch (cap)
            {
                case System.Windows.Media.PenLineCap.Flat:
                    return System.Drawing.Drawing2D.DashCap.Flat;
                case System.Windows.Media.PenLineCap.Round:
                    return System.Drawing.Drawing2D.DashCap.Round;
                case System.Windows.Media.PenLineCap.Square:
                    return System.Drawing.Drawing2D.DashCap.Triangle;
                case System.Windows.Media.PenLineCap.Triangle:
                    return System.Drawing.Drawing2D.DashCap.Triangle;
                default:
                    return System.Drawing.Drawing2D.DashCap.Flat;
            }
        }

        /// <summary>
        /// Each WPF cap has a GDI+ LineCap of the same name, and any other value becomes Flat.
        /// </summary>
        private static System.Drawing.Drawing2D.LineCap ToLineCap(System.Windows.Media.PenLineCap cap)
        {
            switch (cap)
            {
                case System.Windows.Media.PenLineCap.Flat:
                    return System.Drawing.Drawing2D.LineCap.Flat;
                case System.Windows.Media.PenLineCap.Round:
                    return System.Drawing.Drawing2D.LineCap.Round;
                case System.Windows.Media.PenLineCap.Square:
                    return System.Drawing.Drawing2D.LineCap.Square;
                case System.Windows.Media.PenLineCap.Triangle:
                    return System.Drawing.Drawing2D.LineCap.Triangle;
                default:
                    return System.Drawing.Drawing2D.LineCap.Flat;
            }
        }

        /// <summary>
        /// Equals on these WPF objects compares references, so only the shared DashStyles instances
        /// match their named GDI+ styles. A new DashStyle with the same dashes comes back as
        /// Custom, and a null style or one without dashes counts as solid.
        /// </summary>
        private static System.Drawing.Drawing2D.DashStyle ConvertDashStyle(System.Windows.Media.DashStyle dashStyle)
        {
            if (DashStyles.Solid.Equals(dashStyle))
                return System.Drawing.Drawing2D.DashStyle.Solid;

            if (DashStyles.Dash.Equals(dashStyle))
                return System.Drawing.Drawing2D.DashStyle.Dash;

            if (DashStyles.Dot.Equals(dashStyle))
                return System.Drawing.Drawing2D.DashStyle.Dot;

            if (DashStyles.DashDot.Equals(dashStyle))
                return System.Drawing.Drawing2D.DashStyle.DashDot;

            if (DashStyles.DashDotDot.Equals(dashStyle))
                return System.Drawing.Drawing2D.DashStyle.DashDotDot;

            if (dashStyle == null || dashStyle.Dashes.Count == 0)
                return System.Drawing.Drawing2D.DashStyle.Solid;

            return System.Drawing.Drawing2D.DashStyle.Custom;
        }

        /// <summary>
        /// Measures how far the transform carries the unit y vector. A rotation gives 1, and
        /// ScaleTransform(2, 3) gives 3. Translation cancels out because both points shift by the
        /// same amount.
        /// </summary>
        private static double ScaleFromTransform(Transform transform)
        {
            Point origin = transform.Transform(new Point(0,0));
            Point unitY = transform.Transform(new Point(0, 1));
            Vector difference = origin - unitY;

            return Math.Sqrt(difference.X * difference.X + difference.Y * difference.Y); 
        }

        /// <summary>
        /// Both libraries store an affine matrix as the same six elements in row-vector order, so
        /// the elements copy across directly after narrowing to float.
        /// </summary>
        public static System.Drawing.Drawing2D.Matrix MatrixMaker(System.Windows.Media.Matrix wpfMatrix)
        {
            return new System.Drawing.Drawing2D.Matrix((float)wpfMatrix.M11, (float)wpfMatrix.M12,
                (float)wpfMatrix.M21, (float)wpfMatrix.M22,
                (float)wpfMatrix.OffsetX, (float)wpfMatrix.OffsetY);
        }

        /// <summary>
        /// A null transform becomes the identity matrix.
        /// </summary>
        public static System.Drawing.Drawing2D.Matrix MatrixMaker(Transform transform_orig)
        {
            return MatrixMaker(transform_orig == null ? System.Windows.Media.Matrix.Identity : transform_orig.Value);
        }

        /// <summary>
        /// with transform
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath PathMaker(System.Windows.Media.GeometryDrawing geodrawing, Transform transform)
        {
            // Only the Geometry is used. The drawing's brush and pen play no part in the path.
            return PathMaker(geodrawing.Geometry, transform);
        }

        /// <summary>
        /// with transform applied
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath PathMaker(Geometry geo, Transform transform)
        {
            // Builds the path figure by figure, then applies the transform to the whole result.
            // Ellipses and lines become single GDI+ shapes, path and stream geometries are walked
            // segment by segment, and any other geometry throws.
            System.Drawing.Drawing2D.GraphicsPath gdipath = new System.Drawing.Drawing2D.GraphicsPath();
            System.Windows.Point StartPoint = new System.Windows.Point(0, 0);
            System.Windows.Point lineEnd = new System.Windows.Point(0, 0);
            PathFigureCollection pfc = null;

            // A rectangle is flattened into a PathGeometry first, so it goes through the figure
            // loop, and any rounded corners become runs of short lines.
            if (geo is RectangleGeometry)
            {
                geo = geo.GetFlattenedPathGeometry();
            }

            if (geo is EllipseGeometry)
            {
                EllipseGeometry eg = geo as EllipseGeometry;
                gdipath.AddEllipse(RectFMaker(eg.Bounds));
            }
            else if (geo is LineGeometry)
            {
                LineGeometry lg = geo as LineGeometry;
                gdipath.AddLine(PointFMaker(lg.StartPoint), PointFMaker(lg.EndPoint));
            }
            else if (geo is PathGeometry || geo is StreamGeometry)
            {
                // A StreamGeometry exposes no figures, so it is written out as path markup with
                // the invariant culture and parsed back into a PathGeometry.
                var _geo = geo as StreamGeometry;
                if (_geo != null)
                {
                    var pgeo = PathGeometryFrom(_geo.ToString(CultureInfo.InvariantCulture));
                    pfc = pgeo.Figures;
                    // EvenOdd maps to Alternate and Nonzero maps to Winding.
                    if (pgeo.FillRule == System.Windows.Media.FillRule.EvenOdd)
                        gdipath.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
                    else
                        gdipath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                }
                else
                {
                    var pathGeometry = (PathGeometry)geo;
                    pfc = pathGeometry.Figures;
                    if (pathGeometry.FillRule == System.Windows.Media.FillRule.EvenOdd)
                        gdipath.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
                    else
                        gdipath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                }

                // StartPoint tracks the current position across segments, because each WPF segment
                // stores only the points after its start. Every supported segment type updates it.
                foreach (PathFigure pf in pfc)
                {
                    gdipath.StartFigure();
                    StartPoint = pf.StartPoint;
                    foreach (PathSegment ps in pf.Segments)
                    {
                        if (ps is LineSegment)
                        {
                            lineEnd = (ps as LineSegment).Point;
                            gdipath.AddLine(PointFMaker(StartPoint), PointFMaker(lineEnd));
                            StartPoint = lineEnd;
                        }
                        else if (ps is PolyLineSegment)
                        {
                            // The current point is put first so the polyline joins the previous
                            // segment.
                            ArrayList points = new ArrayList();
                            points.Add(StartPoint);
                            points.AddRange((ps as PolyLineSegment).Points);
                            System.Drawing.PointF[] temp = PointFMakerA(points.ToArray(typeof(System.Windows.Point)) as System.Windows.Point[]);
                            gdipath.AddLines(temp);
                            StartPoint = (ps as PolyLineSegment).Points[(ps as PolyLineSegment).Points.Count - 1];
                        }
                        else if (ps is ArcSegment)
                        {
                            System.Windows.Point centerPt = new System.Windows.Point(0, 0);
                            double startAngle = 0;
                            double sweepAngle = 0;
                            WpfToGdi.GetArcParams2(StartPoint, (ps as ArcSegment).Point,
                                (ps as ArcSegment).IsLargeArc,
                                (ps as ArcSegment).SweepDirection == System.Windows.Media.SweepDirection.Counterclockwise,
                                (ps as ArcSegment).Size.Width, (ps as ArcSegment).Size.Height,
                                (ps as ArcSegment).RotationAngle,
                                out centerPt, out startAngle, out sweepAngle);
                            // The arc's box is the full ellipse around the returned center, twice
                            // each radius in width and height. For center (3, 4) and radii 5 it is
                            // (−2, −1, 10, 10).
                            Rect tempRect = new Rect(centerPt.X - (ps as ArcSegment).Size.Width, centerPt.Y - (ps as ArcSegment).Size.Height,
                                (ps as ArcSegment).Size.Width * 2, (ps as ArcSegment).Size.Height * 2);
                            gdipath.AddArc(RectFMaker(tempRect), (float)startAngle, (float)sweepAngle);
                            StartPoint = (ps as ArcSegment).Point;
                        }
                        else if (ps is BezierSegment)
                        {
                            gdipath.AddBezier(PointFMaker(StartPoint), PointFMaker((ps as BezierSegment).Point1),
                                PointFMaker((ps as BezierSegment).Point2), PointFMaker((ps as BezierSegment).Point3));
                            StartPoint = (ps as BezierSegment).Point3;
                        }
                        else if (ps is PolyBezierSegment)
                        {
                            var p = (ps as PolyBezierSegment).Points;
                            // Points are taken three at a time as control, control and end. A
                            // trailing group of fewer than three points adds nothing.
                            for (int i = 0; i < p.Count - 2; i += 3)
                            {
                                gdipath.AddBezier(PointFMaker(StartPoint), PointFMaker(p[i]), PointFMaker(p[i + 1]), PointFMaker(p[i + 2]));
                                StartPoint = p[i + 2];
                            }
                        }
                        else
                        {
                            // Any other kind of segment, such as a quadratic Bezier, is rejected.
                            throw new Exception("Incorrect segment type");
                        }
                    }
                    // Closing draws back to the figure's first point, while open figures stay
                    // open.
                    if (pf.IsClosed)
                    {
                        gdipath.CloseFigure();
                    }
                }
            }
            else
            {
                throw new Exception(string.Format("Incorrect geomentry drawing type: {0}", geo.GetType()));
            }

            // The transform is applied after all figures are built, so it acts on ellipse, line
            // and path geometry alike.
            if (transform != null)
            {
                using (var matrix = MatrixMaker(transform))
                    gdipath.Transform(matrix);
            }

            return gdipath;
        }

        /// <summary>
        /// Reads the optional fill-rule prefix of path markup, strips those two characters and
        /// parses the rest as figures. A '0' after "F" selects EvenOdd, and any other character
        /// selects Nonzero. An empty string gives an empty PathGeometry with the default fill rule.
        /// </summary>
        private static PathGeometry PathGeometryFrom(string pathDataString)
        {
            if (string.IsNullOrEmpty(pathDataString))
                return new PathGeometry();

            var pg = new PathGeometry();
            var dataToParse = pathDataString;
            if (dataToParse.StartsWith("F"))
            {
                if (dataToParse[1] == '0')
                    pg.FillRule = System.Windows.Media.FillRule.EvenOdd;
                else
                    pg.FillRule = System.Windows.Media.FillRule.Nonzero;
                dataToParse = dataToParse.Substring(2);
            }
            PathFigureCollectionConverter pfConverter = new PathFigureCollectionConverter();
            PathFigureCollection pathFigureCollection
               = (PathFigureCollection)pfConverter.ConvertFromString(dataToParse);
            pg.Figures = pathFigureCollection;
            return pg;
        }

        /// <summary>
        /// Encodes to PNG in memory so any BitmapSource pixel format ends up in a GDI+ bitmap. The
        /// stream stays open because a GDI+ Bitmap read from a stream needs it for its whole
        /// lifetime, and the bitmap is kept in the shared list for DisposeImages.
        /// </summary>
        public static Bitmap ConvertImage(BitmapSource bmpSource)
        {
            var pngimg = new PngBitmapEncoder();
            pngimg.Frames.Add(BitmapFrame.Create(bmpSource));
            MemoryStream stream = new MemoryStream();
            pngimg.Save(stream);
            Bitmap img = new Bitmap(stream);
            images.Add(img);

            return img;
        }
        /// <summary>
        /// Must be called after the GDI+ image is saved
        /// </summary>
        public static void DisposeImages()
        {
            // Disposes every bitmap created by ConvertImage and empties the list, so texture
            // brushes built on those bitmaps must not be painted afterwards.
            foreach (var it in images)
            {
                it.Dispose();
            }
            images.Clear();
        }

        /// <summary>
        /// Shared by all conversions. Entries are added only by ConvertImage and removed only by
        /// DisposeImages.
        /// </summary>
        private static List<System.Drawing.Image> images = new List<System.Drawing.Image>();
    }
}
