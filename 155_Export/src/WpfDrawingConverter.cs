using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows;
using WPF = System.Windows;
using System.Windows.Media;
using System.Globalization;
using System.Windows.Markup;
using IxvoTran.Pdf;
using Brush = System.Windows.Media.Brush;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;
using LinearGradientBrush = System.Windows.Media.LinearGradientBrush;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

/// <summary>
/// Utility functions for conversion from WPF to pdf.
/// </summary>
internal static class WpfDrawingConverter
{
    /// <summary>
    /// Retrieves whether the visual is visible by looking at 
    /// the Visibility property on UIElements..
    /// </summary>
    /// <param name="visual">The visual to test for visibility</param>
    /// <returns>True if visible, false otherwise</returns>
    public static bool IsVisible(Visual visual)
    {
        if (!(visual is UIElement))
        {
            return true;
        }

        return (visual as UIElement).Visibility == Visibility.Visible;
    }

    /// <summary>
    /// Serializes the visual.
    /// </summary>
    /// <remarks>
    /// Drawing to serialize is retrieved from the visual.
    /// </remarks>
    public static string VisualToString(Visual visual)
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

    #region Global scale
    /// <summary>
    /// Gets/sets the global scale factor that will be applied in conversion.
    /// </summary>
    public static double scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
            _scaleTransform = new System.Windows.Media.ScaleTransform(_scale, _scale);
        }
    }

    /// <summary>
    /// Retrieves a transform that applies the scale.
    /// </summary>
    public static Transform scaleTransform
    {
        get
        {
            return _scaleTransform;
        }
    }

    static WpfDrawingConverter()
    {
        _scale = 0;
        _scaleTransform = Transform.Identity;
    }

    private static double _scale;
    private static Transform _scaleTransform;
    #endregion

    #region Images

    /// <summary>
    /// Applies an image maskto the input image using image mask drawn with given path.
    /// </summary>
    /// <param name="image">Image on which the mask will be applied</param>
    /// <param name="path">Path that defines where the image is visible</param>
    /// <param name="sourceBounds">Bounds of the drawn image</param>
    /// <param name="mask">Color used for masking</param>
    public static System.Drawing.Image ClipImage(System.Drawing.Image image, GraphicsPath path, RectangleF sourceBounds, System.Drawing.Color mask)
    {
        using (Region region = new Region(path))
        {
            return WpfDrawingConverter.ClipImage(image, region, sourceBounds, mask);
        }
    }

    /// <summary>
    /// Applies an image maskto the input image using a given region.
    /// </summary>
    /// <param name="image">Image on which the mask will be applied</param>
    /// <param name="region">Path that defines where the image is visible</param>
    /// <param name="sourceBounds">Bounds of the drawn image</param>
    /// <param name="mask">Color used for masking</param>
    /// <returns>Clipped image</returns>
    /// <remarks>
    /// Transparency is set for the masked colors.
    /// </remarks>
    public static System.Drawing.Image ClipImage(System.Drawing.Image image, Region region, RectangleF sourceBounds, System.Drawing.Color mask)
    {
        Bitmap b = null;
        RectangleF bounds = RectangleF.Empty;
        System.Drawing.Color c = System.Drawing.Color.Empty;

        // With no region or empty bounds there is nothing to clip. A clone is returned, so the
        // caller always owns a separate image it may dispose.
        if (region == null)
        {
            return image.Clone() as System.Drawing.Image;
        }

        if (sourceBounds.IsEmpty)
        {
            return image.Clone() as System.Drawing.Image;
        }

        // Every clip works in a bitmap twice the global scale, so the region and the output size
        // are both scaled by this factor. With scale 1.5 the factor is 3, and a 100×40 source
        // becomes a 300×120 bitmap.
        float realScale = (float)scale * 2; // NOTE: we draw sceme always in double size
        // The bitmap origin is placed at the scaled top-left corner of the source bounds, so the
        // region is later translated by the negative of this offset.
        bounds = GetScaledRectangle(realScale, sourceBounds);

        //  This is our basic image size. We will clip this image to result into bounds

        b = new Bitmap((int)bounds.Width, (int)bounds.Height, PixelFormat.Format32bppArgb);
        b.SetResolution(image.HorizontalResolution, image.VerticalResolution);

        // draw the rendered visual

        using (Graphics g = Graphics.FromImage(b))
        {
            using (System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix())
            {
                m.Scale(realScale, realScale);
                // The order matters: the region is scaled into bitmap space first and then shifted
                // so that the scaled bounds start at (0,0). Translating first would shift it by an
                // unscaled offset. This call changes the caller's region in place.
                region.Transform(m);
                region.Translate(-bounds.Left, -bounds.Top);
                g.SetClip(region, CombineMode.Intersect);

                // The whole image is stretched over the bitmap, so only the part inside the clip
                // region keeps its pixels. Everything else stays fully transparent, as a new
                // Format32bppArgb bitmap starts out.
                g.DrawImage(image, 0, 0, bounds.Width, bounds.Height);
            }
        }

        // make background in the color transparent

        b.MakeTransparent(mask);

        // handle anti aliasing

        for (int x = 0; x < b.Width; ++x)
        {
            for (int y = 0; y < b.Height; ++y)
            {
                c = b.GetPixel(x, y);
                if (c.A < 255)
                {
                    if (c.R == 0 && c.G == 0 && c.B == 0)
                    {
                        b.SetPixel(x, y, System.Drawing.Color.Transparent);
                    }
                }
            }
        }

        return b;
    }

    /// <summary>
    /// Adjust given rectangle's offset and size so that it reflects a scale applied as transform.
    /// </summary>
    /// <param name="scale">Scale value</param>
    /// <param name="source">Source rectangle</param>
    /// <returns>Adjusted rectangle</returns>
    public static RectangleF GetScaledRectangle(float scale, RectangleF source)
    {
        PointF[] points = null;

        using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
        {
            matrix.Scale(scale, scale);
            points = new PointF[]{
				new PointF(source.Left, source.Top),
				new PointF(source.Right, source.Bottom),
			};
            matrix.TransformPoints(points);
        }

        return RectangleF.FromLTRB(
            points[0].X,
            points[0].Y,
            points[1].X,
            points[1].Y);
    }

    /// <summary>
    /// Removes not needed parts of image
    /// </summary>
    /// <param name="image">Image to be cliped</param>
    /// <param name="sourceBounds">Represents part of image that needs to be extracted</param>
    /// <param name="g">Target graphics object used for drawing</param>
    public static System.Drawing.Image ClipImageSimple(System.Drawing.Image image, RectangleF sourceBounds, Graphics g, float scale)
    {
        Bitmap b = null;
        RectangleF bounds = RectangleF.Empty;
        // The clip is taken from the target graphics object and then transformed below.
        // Graphics.Clip returns a copy, so g itself is not changed.
        using Region clip = g.Clip;
        System.Drawing.Color c = System.Drawing.Color.Empty;

        if (clip == null)
        {
            return image.Clone() as System.Drawing.Image;
        }

        // An infinite clip means nothing is clipped, so the image is returned unchanged as a
        // clone.
        if (clip.IsInfinite(g))
        {
            return image.Clone() as System.Drawing.Image;
        }

        if (sourceBounds.IsEmpty)
        {
            return image.Clone() as System.Drawing.Image;
        }


        // Unlike ClipImage, the scale given here is used as is, without doubling.
        bounds = GetScaledRectangle(scale, sourceBounds);

        //  This is our basic image size. We will clip this image to result into bounds

        b = new Bitmap((int)bounds.Width, (int)bounds.Height, PixelFormat.Format32bppArgb);
        b.SetResolution(image.HorizontalResolution, image.VerticalResolution);

        // draw the rendered visual

        using (Graphics imagegraphics = Graphics.FromImage(b))
        {
            using System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();

            m.Scale(scale, scale);
            clip.Transform(m);
            clip.Translate(-bounds.Left, -bounds.Top);

            imagegraphics.SetClip(clip, CombineMode.Intersect);
            imagegraphics.DrawImage(image, 0, 0, bounds.Width, bounds.Height);
        }

        // make background in the color transparent

        b.MakeTransparent(System.Drawing.Color.Black);

        // handle anti aliasing

        for (int x = 0; x < b.Width; ++x)
        {
            for (int y = 0; y < b.Height; ++y)
            {
                c = b.GetPixel(x, y);
                if (c.A < 255)
                {
                    if (c.R == 0 && c.G == 0 && c.B == 0)
                    {
                        b.SetPixel(x, y, System.Drawing.Color.Transparent);
                    }
                }
            }
        }

        return b;
    }

    /// <summary>
    /// Resamples input image to specified size.
    /// </summary>
    /// <param name="image">Image source</param>
    /// <param name="width">New image width</param>
    /// <param name="height">New image height</param>
    /// <returns>Resampled image</returns>
    public static System.Drawing.Image Resize(System.Drawing.Image image, int width, int height)
    {
        int i_width = image.Width;
        int i_height = image.Height;

        // The result has no alpha channel. Red fills any area that DrawImage leaves uncovered, and
        // transparent source pixels are blended onto it.
        Bitmap result = new Bitmap(width, height, PixelFormat.Format24bppRgb);
        result.SetResolution(image.HorizontalResolution, image.VerticalResolution);

        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result);
        g.Clear(System.Drawing.Color.Red);

        // The source rectangle covers the whole image in pixels, so the full image is stretched to
        // width×height, whatever its resolution.
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        g.DrawImage(
            image,
            new Rectangle(0, 0, width, height),
            new Rectangle(0, 0, i_width, i_height),
            GraphicsUnit.Pixel);
        g.Dispose();

        return result;
    }

    /// <summary>
    /// Desides a size for a given paper specification
    /// </summary>
    public static System.Drawing.SizeF ConvertPaperToSize(PageSize size, PageOrientation orientation)
    {
        System.Drawing.SizeF result = System.Drawing.SizeF.Empty;

        // Any size without a case here, including values added to PageSize later, falls back to
        // A4.
        switch (size)
        {
            case PageSize.Letter:
                result = PageSizes.Letter;
                break;
            case PageSize.Note:
                result = PageSizes.Note;
                break;
            case PageSize.Legal:
                result = PageSizes.Legal;
                break;
            case PageSize.A0:
                result = PageSizes.A0;
                break;
            case PageSize.A1:
                result = PageSizes.A1;
                break;
            case PageSize.A2:
                result = PageSizes.A2;
                break;
            case PageSize.A3:
                result = PageSizes.A3;
                break;
            case PageSize.A4:
                result = PageSizes.A4;
                break;
            case PageSize.A5:
                result = PageSizes.A5;
                break;
            case PageSize.A6:
                result = PageSizes.A6;
                break;
            case PageSize.B0:
                result = PageSizes.B0;
                break;
            case PageSize.B1:
                result = PageSizes.B1;
                break;
            case PageSize.B2:
                result = PageSizes.B2;
                break;
            case PageSize.B3:
                result = PageSizes.B3;
                break;
            case PageSize.B4:
                result = PageSizes.B4;
                break;
            case PageSize.B5:
                result = PageSizes.B5;
                break;
            default:
                result = PageSizes.A4;
                break;
        }

        // The sizes in PageSizes are taken as portrait, so landscape just swaps them. A4 at W×H
        // becomes H×W.
        if (orientation == PageOrientation.Landscape)
        {
            result = new System.Drawing.SizeF(result.Height, result.Width);
        }

        return result;
    }
    #endregion

    #region Geometry Helpers

    /// <summary>
    /// This overload treats the arc as a circle and ignores minRadius and rotationAngle. The angle
    /// is in radians until its last two lines.
    /// </summary>
    public static void ArcSegmentToBezier(
        WPF.Point startPoint,
        WPF.Point endPoint,
        bool isLargeArc,
        bool clockwiseDir,
        double radius,
        double minRadius,
        double rotationAngle,
        out WPF.Point center,
        out double angle,
        out double sweepDirection)
    {
        // This calculation assumes that:
        // 1) radius.Width and radius.Height are equal (i.e. this is a circular arc)
        // 2) rotation angle is always 0.
        // Calculations can be simplified significantly given these constraints.

        // Calculate two possible circle centers for this arc
        // NOTE that centers will be symmetric about the chord, which we're calculating the Pythagorean theorem for to find the length
        var middlePoint = new WPF.Point((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);

        var chordVector = endPoint - startPoint;
        var halfChordLength = chordVector.Length / 2;

        // We want to test two vectors: <chord.Y, -chord.X> and <-chord.Y, chord.X> (unit vectors pointing perpendicularly away from the chord)
        var centerOffset = isLargeArc == !clockwiseDir ? new WPF.Vector(-chordVector.Y, chordVector.X) : new WPF.Vector(chordVector.Y, -chordVector.X);
        centerOffset.Normalize();

        // Pythagorean theorem a^2 + b^2 = c^2
        // (hc = half-chord, r = radius, os = offset to center along perpendicular vector)
        // hc^2 + os^2 = r^2

        var offsetLength = Math.Sqrt(radius * radius - halfChordLength * halfChordLength);

        center = middlePoint + (offsetLength * centerOffset);

        angle = Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);
        sweepDirection = Math.Atan2(endPoint.Y - center.Y, endPoint.X - center.X);

        if (isLargeArc)
        {
            // For the large arc, both angles are reflected through a full turn before they are
            // converted.
            angle = 2 * Math.PI - angle;
            sweepDirection = 2 * Math.PI - sweepDirection;
        }

        angle = angle * 180 / Math.PI;
        // The sweep is the difference between the absolute converted end angle and the absolute
        // converted start angle.
        sweepDirection = Math.Abs(sweepDirection * 180 / Math.PI) - Math.Abs(angle);
    }

    /// <summary>
    /// Approximates an arc with a series of points.
    /// </summary>
    /// <param name="points"> Collection of points representing the convex to be modified </param>
    /// <param name="startPoint"> Arc start point </param>
    /// <param name="endPoint"> Arc end point </param>
    /// <param name="isLargeArc"> If true, the arc section that should be drawn is greater than 180 degrees</param>
    /// <param name="clockwiseDir"> If true, arc section will be traversed in clockwise direction </param>
    /// <param name="radiusX"> X radius of the ellipse </param>
    /// <param name="minRadiusX"> Y radius of the ellipse </param>
    /// <param name="rotationAngle"> Angle of rotation at which the ellipse will be placed </param>
    public static void ArcSegmentToBezier(
        IList<WPF.Point> points,
        WPF.Point startPoint,
        WPF.Point endPoint,
        bool isLargeArc,
        bool clockwiseDir,
        double radiusX,
        double minRadiusX,
        double rotationAngle,
        out WPF.Point center,
        out double angle,
        out double sweepDirection)
    {
        // rotation vector
        var matrix = new WPF.Media.Matrix();
        // The endpoints are rotated back by the ellipse rotation and squeezed along X by
        // minRadiusX/radiusX. An ellipse with those radii then becomes a circle of radius
        // minRadiusX, so the circular construction below applies. A radiusX of zero gives an
        // infinite or NaN factor.
        matrix.Rotate(-rotationAngle);

        matrix.Scale((minRadiusX/radiusX), 1);

        startPoint = matrix.Transform(startPoint);
        endPoint = matrix.Transform(endPoint);

        // This calculation assumes that the axes of the rotated ellipse are at right angles.
        // Calculations can be simplified significantly given these constraints.

        // Calculate two possible circle centers for this arc
        // NOTE that centers will be symmetric about the chord, which we're calculating the Pythagorean theorem for to find the length
        var middlePoint = new WPF.Point((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);

        var chordVector = endPoint - startPoint;
        var halfChordLength = chordVector.Length / 2;

        // We want to test two vectors: <chord.Y, -chord.X> and <-chord.Y, chord.X> (unit vectors pointing perpendicularly away from the chord)
        WPF.Vector centerOffset;
        // The test here is the opposite of the one in the overload above. A caller passes
        // clockwiseDir as true for a Counterclockwise segment, so the two tests pick the same
        // centre for the same arc.
        if (isLargeArc == clockwiseDir)
        {
            centerOffset = new WPF.Vector(-chordVector.Y, chordVector.X);
        }
        else
        {
            centerOffset = new WPF.Vector(chordVector.Y, -chordVector.X);
        }
        centerOffset.Normalize();

        // Pythagorean theorem a^2 + b^2 = c^2
        // (hc = half-chord, r = radius, os = offset to center along perpendicular vector)
        // hc^2 + os^2 = r^2
        var d = minRadiusX * minRadiusX - halfChordLength * halfChordLength;
        // If the radius is too small to span the chord, the offset is clamped to zero, so the
        // centre falls on the chord midpoint instead of yielding NaN. This matches the SVG rule
        // that scales such radii up.
        var offsetLength = d > 0 ? Math.Sqrt(d) : 0;

        var unrotatedCenter = middlePoint + offsetLength * centerOffset;

        var uang = Math.Atan2(startPoint.Y - unrotatedCenter.Y, startPoint.X - unrotatedCenter.X);
        var bang = Math.Atan2(endPoint.Y - unrotatedCenter.Y, endPoint.X - unrotatedCenter.X);

        // When the angular gap between the endpoints disagrees with the large-arc flag, one angle
        // is moved by a full turn so that the gap from start to end covers the intended side. For
        // example, start 0.1 and end 6.0 rad on a small arc become 6.38 and 6.0.
        if (isLargeArc == Math.Abs(bang - uang) < Math.PI)
        {
            if (uang < bang)
            {
                uang += 2 * Math.PI;
            }
            else
            {
                bang += 2 * Math.PI;
            }
        }

        // The raw radian angles are kept for point generation. The degree values below are
        // normalised only for the out parameters.
        double tempS = uang;
        double tempB = bang;

        angle = (uang * 180 / Math.PI) % 360;
        if (clockwiseDir)
        {
            uang = uang < 0 ? 2 * Math.PI - Math.Abs(uang) : uang;
            bang = bang < 0 ? 2 * Math.PI - Math.Abs(bang) : bang;
        }
        // The sweep is folded into (-360, 360). For a large arc it is pushed above 180 in
        // magnitude, and for a small one below 180, by taking the complement with the opposite
        // sign.
        sweepDirection = ((bang - uang) * 180 / Math.PI) % 360;
        if (isLargeArc && Math.Abs(sweepDirection) < 180)
        {
            sweepDirection = -(360 - Math.Abs(sweepDirection)) * Math.Sign(sweepDirection);
        }
        else if (!isLargeArc && Math.Abs(sweepDirection) > 180)
        {
            sweepDirection = -(360 - Math.Abs(sweepDirection)) * Math.Sign(sweepDirection);
        }
        angle = angle < 0 ? 360 - Math.Abs(angle) : angle;
        if (!clockwiseDir)
            sweepDirection = sweepDirection < 0 ? 360 - Math.Abs(sweepDirection) : sweepDirection;

        // rotation back
        matrix.Invert();
        center = matrix.Transform(unrotatedCenter);

        // The sample count grows with both the radius and the angle covered: 4·(rX+rY)·|Δθ|/2π.
        // For radii 10 and 10 over a half turn, this gives 40 segments and 41 points. At least
        // one segment is used, so the divisor below is never zero.
        int count = Math.Max(1, (int)(4 * (radiusX + minRadiusX) * Math.Abs(tempB - tempS) / (2 * Math.PI)));

        for (int i = 0; i <= count; ++i)
        {
            // This interpolates linearly from the start angle to the end angle, so the first point
            // is the start and the last is the end, both in circle space.
            double angleEllepse = ((count - i) * tempS + i * tempB) / count;

            double x = unrotatedCenter.X + minRadiusX * Math.Cos(angleEllepse);
            double y = unrotatedCenter.Y + minRadiusX * Math.Sin(angleEllepse);

            // rotation back
            var pointInMatrix = matrix.Transform(new WPF.Point(x, y));

            points.Add(pointInMatrix);
        }
    }

    /// <summary>
    /// Converts a Rect structure to RectangleF structure.
    /// </summary>
    /// <param name="rectangle"><see cref="Rect"/>Structure to convert.</param>
    /// <returns>Converted <see cref="RectangleF"/> structure.</returns>
    public static System.Drawing.RectangleF ConvertToDrawingRect(Rect rectangle)
    {
        // Rounding to 15 digits before the narrowing to float removes tiny double noise but is
        // otherwise close to a plain cast.
        return new System.Drawing.RectangleF(
            (float)Math.Round(rectangle.Left, 15),
            (float)Math.Round(rectangle.Top, 15),
            (float)Math.Round(rectangle.Width, 15),
            (float)Math.Round(rectangle.Height, 15));
    }
    /// <summary>
    /// Converts a Color structure to System.Drawing.Color structure.
    /// </summary>
    /// <param name="color"><see cref="System.Windows.Media.Color"/>Structure to convert.</param>
    /// <returns>Converted <see cref="System.Drawing.Color"/> structure.</returns>
    public static System.Drawing.Color ConvertToSDColor(System.Windows.Media.Color color)
    {
        return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
    }

    /// <summary>
    /// Converts a point structure to Point structure.
    /// </summary>
    /// <param name="point"><see cref="Point"/>Structure to convert.</param>
    /// <returns>Converted <see cref="System.Drawing.Point"/> structure.</returns>
    public static System.Drawing.Point ConvertToDrawingPoint(Point point)
    {
        // The cast truncates toward zero. It does not round, so 2.9 becomes 2 and -0.5 becomes 0.
        return new System.Drawing.Point((int)point.X, (int)point.Y);
    }
    /// <summary>
    /// Converts a point structure to PointF structure.
    /// </summary>
    /// <param name="point"><see cref="Point"/>Structure to convert.</param>
    /// <returns>Converted <see cref="PointF"/> structure.</returns>
    public static System.Drawing.PointF ConvertToDrawingPointF(Point point)
    {
        return new System.Drawing.PointF(
            (float)Math.Round(point.X, 15),
            (float)Math.Round(point.Y, 15));
    }

    /// <summary>
    /// Converts a point array structure to Point array.
    /// </summary>
    /// <param name="source"><see cref="Point"/>Structures to convert.</param>
    /// <returns>Converted <see cref="System.Drawing.Point"/> structures.</returns>
    public static System.Drawing.Point[] ConvertToDrawingPointArray(Point[] source)
    {
        ArrayList list = new ArrayList();

        foreach (Point point in source)
        {
            list.Add(ConvertToDrawingPoint(point));
        }

        return list.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
    }

    /// <summary>
    /// Converts a point array structure to PointF array.
    /// </summary>
    /// <param name="source"><see cref="Point"/>Structures to convert.</param>
    /// <returns>Converted <see cref="PointF"/> structures.</returns>
    public static System.Drawing.PointF[] ConvertToDrawingPointFArray(Point[] source)
    {
        ArrayList list = new ArrayList();

        foreach (Point point in source)
        {
            list.Add(ConvertToDrawingPointF(point));
        }

        return list.ToArray(typeof(System.Drawing.PointF)) as System.Drawing.PointF[];
    }

    public static System.Drawing.Brush GetBrush(Brush brush)
    {
        // With Rect.Empty, gradient brushes are laid out on a 100×100 stand-in box.
        return GetBrush(brush, Rect.Empty, System.Windows.Media.Transform.Identity);
    }

    /// <summary>
    /// Converts a WPF brush object to System.Drawing.Brush
    /// </summary>
    /// <param name="brush"> An instance of Brush to convert </param>
    /// <param name="paintBounds"> Bounds of the drawn element </param>
    /// <param name="paintTransform"> Transform of the drawn element </param>
    /// <returns> Instance of System.Drawing.Brush </returns>
    public static System.Drawing.Brush GetBrush(Brush brush, Rect paintBounds, Transform paintTransform)
    {
        if (brush == null)
        {
            return null;
        }
        if (brush is SolidColorBrush)
        {
            return new SolidBrush(ConvertToSDColor((brush as SolidColorBrush).Color));
        }
        if (brush is LinearGradientBrush)
        {
            bool absolute = (brush as LinearGradientBrush).MappingMode == BrushMappingMode.Absolute;

            var matrix = paintTransform.Value;

            // In RelativeToBoundingBox mode the points are fractions of paintBounds. For example,
            // (0.5, 0) on bounds (10, 20, 100, 50) gives (60, 20). Absolute points are used as
            // they are. Both are then put through the paint transform. Without bounds, a 100×100
            // box stands in, as for radial brushes.
            if (paintBounds.IsEmpty)
            {
                paintBounds = new Rect(0, 0, 100, 100);
            }
            var startPoint =
                absolute
                    ? (brush as LinearGradientBrush).StartPoint
                    : new WPF.Point(
                        paintBounds.X + (brush as LinearGradientBrush).StartPoint.X * paintBounds.Width,
                        paintBounds.Y + (brush as LinearGradientBrush).StartPoint.Y * paintBounds.Height);

            var endPoint =
                absolute
                    ? (brush as LinearGradientBrush).EndPoint
                    : new WPF.Point(
                        paintBounds.X + (brush as LinearGradientBrush).EndPoint.X * paintBounds.Width,
                        paintBounds.Y + (brush as LinearGradientBrush).EndPoint.Y * paintBounds.Height);

            startPoint = matrix.Transform(startPoint);
            endPoint = matrix.Transform(endPoint);

            // The brush constructor takes only the first and last stop colours. The full stop list
            // is applied only when there are more than two stops.
            var result = new System.Drawing.Drawing2D.LinearGradientBrush(
                ConvertToDrawingPointF(startPoint),
                ConvertToDrawingPointF(endPoint),
                ConvertToSDColor((brush as LinearGradientBrush).GradientStops[0].Color),
                ConvertToSDColor((brush as LinearGradientBrush).GradientStops[(brush as LinearGradientBrush).GradientStops.Count - 1].Color));

            if ((brush as LinearGradientBrush).GradientStops.Count > 2)
            {
                result.InterpolationColors = CompleteStops((brush as LinearGradientBrush).GradientStops);
            }

            return result;
        }

        var rgb = brush as RadialGradientBrush;

        if (rgb != null)
        {
            var count = rgb.GradientStops.Count;

            var tempBounds = paintBounds;

            // Without bounds, a 100×100 box stands in, so that the ellipse path is not empty.
            if (tempBounds.IsEmpty)
            {
                tempBounds = new Rect(0, 0, 100, 100);
            }

            var matrix = paintTransform.Value;

            tempBounds.Transform(matrix);

            var gp = new System.Drawing.Drawing2D.GraphicsPath();

            gp.AddEllipse(ConvertToDrawingRect(tempBounds));

            var result = new PathGradientBrush(gp);
            gp.Dispose();

            result.CenterColor = ConvertToSDColor((rgb.GradientStops[0]).Color);
            result.SurroundColors = new System.Drawing.Color[] { ConvertToSDColor((rgb.GradientStops[count - 1]).Color) };

            // A relative centre is placed inside the ellipse.
            result.CenterPoint = ConvertToDrawingPointF(rgb.MappingMode == BrushMappingMode.Absolute ? rgb.Center : new WPF.Point(tempBounds.X + rgb.Center.X * tempBounds.Width, tempBounds.Y + rgb.Center.Y * tempBounds.Height));

            if (rgb.GradientStops.Count > 2)
            {
                // Blend position 0 is the boundary of a path gradient, so the stops are reversed.
                var blend = CompleteStops((rgb as RadialGradientBrush).GradientStops);
                Array.Reverse(blend.Colors);
                Array.Reverse(blend.Positions);
                for (int i = 0; i < blend.Positions.Length; i++)
                    blend.Positions[i] = 1 - blend.Positions[i];
                result.InterpolationColors = blend;
            }

            return result;
        }

        var db = brush as DrawingBrush;

        if (db != null)
        {
            // A DrawingBrush is reduced to a flat colour: the first pen colour found, at alpha 50
            // out of 255, or black when there is none.
            var color = System.Drawing.Color.Black;

            if (db.Drawing is GeometryDrawing)
            {
                if ((db.Drawing as GeometryDrawing).Pen != null)
                {
                    using (var pen = GetPen((db.Drawing as GeometryDrawing).Pen))
                    {
                        color = pen.Color;
                    }
                }
            }
            else if (db.Drawing is DrawingGroup)
            {
                foreach (var drawing in (db.Drawing as DrawingGroup).Children)
                {
                    if (drawing is GeometryDrawing)
                    {
                        var geometry = drawing as GeometryDrawing;

                        if (geometry.Pen != null)
                        {
                            using (var pen = GetPen(geometry.Pen))
                            {
                                color = pen.Color;
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Only GeometryDrawing and DrawingGroup contents are handled. Any other brush type
                // also ends in an exception.
                throw new Exception(string.Format(StringTable.bn(27796), brush.GetType()));
            }

            color = System.Drawing.Color.FromArgb(50, color);

            return new SolidBrush(color);
        }

        throw new Exception(string.Format(StringTable.bn(27796), brush.GetType()));
    }

    /// <summary>
    /// Converts a gradient collection to System.Drawing.ColorBlend
    /// </summary>
    /// <param name="stops"> Collection of WPF.Media.GradientStop that need to be converted </param>
    /// <returns> Converted object ColorBlend </returns>
    private static ColorBlend CompleteStops(IList<WPF.Media.GradientStop> stops)
    {
        int paddingStops = 0;
        int count = stops.Count;
        var blend = new ColorBlend();
        // ColorBlend needs a first position of 0. If the first stop starts later, its colour is
        // repeated at 0. Likewise, if the last stop ends below 1, its colour is repeated at 1.
        var addMissingFirstStop = stops[0].Offset != 0;
        var addMissingLastStop = stops[count - 1].Offset < 1;

        if (addMissingFirstStop)
        {
            paddingStops = 1;
        }

        blend.Colors = new System.Drawing.Color[count + paddingStops + (addMissingLastStop ? 1 : 0)];
        blend.Positions = new float[count + paddingStops + (addMissingLastStop ? 1 : 0)];

        if (addMissingFirstStop)
        {
            blend.Colors[0] = ConvertToSDColor(stops[0].Color);
            blend.Positions[0] = 0;
        }

        for (int i = 0; i < count; ++i)
        {
            blend.Colors[paddingStops + i] = ConvertToSDColor(stops[i].Color);
            blend.Positions[paddingStops + i] = (float)stops[i].Offset;
        }

        if (addMissingLastStop)
        {
            blend.Colors[count + paddingStops] = ConvertToSDColor(stops[count - 1].Color);
            blend.Positions[count + paddingStops] = 1;
        }

        return blend;
    }

    /// <summary>
    /// Converts a WPF.Media.Pen object to System.Drawing.Pen
    /// </summary>
    /// <param name="source"> An instance of WPF.Media.Pen </param>
    /// <returns> Converted object </returns>
    public static System.Drawing.Pen GetPen(Pen source)
    {
        if (source == null)
        {
            return null;
        }
        System.Drawing.Pen brush;
        if (source.Brush == null)
        {
            brush = new System.Drawing.Pen(System.Drawing.Color.Transparent);
        }
        else if (source.Brush is SolidColorBrush)
        {
            brush = new System.Drawing.Pen(ConvertToSDColor((source.Brush as SolidColorBrush).Color));
        }
        else
        {
            using (var fill = GetBrush(source.Brush))
            {
                brush = new System.Drawing.Pen(fill);
            }
        }

        // The thickness is copied without any transform, unlike the overload below.
        brush.Width = (float)source.Thickness;
        return brush;
    }

    /// <summary>
    /// Converts a WPF.Media.Pen object to System.Drawing.Pen
    /// </summary>
    /// <param name="source"> An instance of WPF.Media.Pen </param>
    /// <param name="paintBounds"> Bounds of the drawn element </param>
    /// <param name="paintTransform"> Transform of the drawn element </param>
    /// <returns> Converted object </returns>
    public static System.Drawing.Pen GetPen(Pen source, Rect paintBounds, Transform paintTransform)
    {
        if (source == null)
        {
            return null;
        }
        System.Drawing.Pen brush;
        if (source.Brush == null)
        {
            brush = new System.Drawing.Pen(System.Drawing.Color.Transparent);
        }
        else if (source.Brush is SolidColorBrush)
        {
            brush = new System.Drawing.Pen(ConvertToSDColor((source.Brush as SolidColorBrush).Color));
        }
        else
        {
            using (var fill = GetBrush(source.Brush, paintBounds, paintTransform))
            {
                brush = new System.Drawing.Pen(fill);
            }
        }

        // The thickness is scaled by the length of the transformed vertical unit vector. Under a
        // uniform 2× scale a 1-unit pen becomes 2 wide. Non-uniform scales use only the Y
        // direction.
        brush.Width = (float)(source.Thickness * CalculateRotation(paintTransform));
        return brush;
    }

    /// <summary>
    /// Calculates the length to which the given transform maps a vertical unit vector.
    /// </summary>
    /// <param name="transform"> Transform to examine</param>
    /// <returns> Length of the transformed unit vector </returns>
    private static double CalculateRotation(Transform transform)
    {
        // The difference between the images of (0,0) and (0,1) removes translation and leaves only
        // the linear part of the transform.
        var cathete = ((GeneralTransform)transform).Transform(new WPF.Point(0, 0));
        var hipotenuse = ((GeneralTransform)transform).Transform(new WPF.Point(0, 1));

        var legth1 = cathete.X - hipotenuse.X;
        var legth2 = cathete.Y - hipotenuse.Y;

        return Math.Sqrt(legth1 * legth1 + legth2 * legth2);
    }

    /// <summary>
    /// Converts a Media.Matrix to System.Drawing.Drawing.Drawing2D.Matrix
    /// </summary>
    /// <param name="matrix"> The matrix to convert </param>
    /// <returns> Converted matrix </returns>
    public static System.Drawing.Drawing2D.Matrix ConvertMatrix(WPF.Media.Matrix matrix)
    {
        // System.Drawing and WPF share the same row-vector layout, so the elements map one to one.
        return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
    }

    /// <summary>
    /// Converts a WPF.Media.Transform to System.Drawing.Drawing.Drawing2D.Matrix
    /// </summary>
    /// <param name="transform"> The transform to convert </param>
    /// <returns> Converted matrix </returns>
    public static System.Drawing.Drawing2D.Matrix ConvertMatrix(Transform transform)
    {
        return ConvertMatrix(transform == null ? WPF.Media.Matrix.Identity : transform.Value);
    }

    /// <summary>
    /// Extracts contours from a GeometryDrawing
    /// </summary>
    /// <param name="drawing"> An instance of GeometryDrawing to convert </param>
    /// <param name="transform"> Visual transform </param>
    public static System.Drawing.Drawing2D.GraphicsPath[] ExtractContours(GeometryDrawing drawing, Transform transform)
    {
        return ExtractContours(drawing.Geometry, transform);
    }

    /// <summary>
    /// Extracts contours from a Geometry
    /// </summary>
    /// <param name="geometry"> Instance of geometry to convert </param>
    /// <param name="transform"> Visual transform </param>
    public static System.Drawing.Drawing2D.GraphicsPath[] ExtractContours(Geometry geometry, Transform transform)
    {
        var paths = new List<System.Drawing.Drawing2D.GraphicsPath>();
        ExtractContours(geometry, transform, paths);
        return paths.ToArray();
    }

    /// <summary>
    /// Extracts contours from a Geometry
    /// </summary>
    /// <param name="geometry"> Instance of geometry to convert </param>
    /// <param name="transform"> Visual transform </param>
    /// <param name="extracted"> Array where the information about each contour will be saved</param>
    private static void ExtractContours(Geometry geometry, Transform transform, List<System.Drawing.Drawing2D.GraphicsPath> extracted)
    {
        var currentPath = new System.Drawing.Drawing2D.GraphicsPath();

        var start = new WPF.Point();
        var current = new WPF.Point();

        // A rectangle is flattened into a PathGeometry so that the path branch below handles it.
        if (geometry is RectangleGeometry)
        {
            geometry = geometry.GetFlattenedPathGeometry();
        }

        if (geometry is EllipseGeometry)
        {
            var data = geometry as EllipseGeometry;
            // An ellipse is stored through its bounding box. This assumes the geometry carries no
            // own transform of its own beyond what Bounds reflects.
            currentPath.AddEllipse(ConvertToDrawingRect(data.Bounds));

            // Transform path appropriately

            if (transform != null)
            {
                using (System.Drawing.Drawing2D.Matrix gdiMatrix = ConvertMatrix(transform))
                {
                    currentPath.Transform(gdiMatrix);
                }
            }

            // store the path: it only has one line

            extracted.Add(currentPath);
        }
        else if (geometry is LineGeometry)
        {
            var data = geometry as LineGeometry;
            currentPath.AddLine(ConvertToDrawingPointF(data.StartPoint), ConvertToDrawingPointF(data.EndPoint));

            // Transform path appropriately

            if (transform != null)
            {
                using (System.Drawing.Drawing2D.Matrix gdiMatrix = ConvertMatrix(transform))
                {
                    currentPath.Transform(gdiMatrix);
                }
            }

            // store the path: it only has one line

            extracted.Add(currentPath);
        }
        else if (geometry is PathGeometry || geometry is StreamGeometry)
        {
            var figures =
                geometry is PathGeometry
                    ? (geometry as PathGeometry).Figures
                    : PathFigureCollection.Parse(geometry.ToString(CultureInfo.InvariantCulture));

            foreach (var figure in figures)
            {
                currentPath.StartFigure();

                start = figure.StartPoint;

                foreach (var segment in figure.Segments)
                {
                    if (segment is LineSegment)
                    {
                        current = (segment as LineSegment).Point;
                        currentPath.AddLine(ConvertToDrawingPointF(start), ConvertToDrawingPointF(current));
                        start = current;
                    }
                    else if (segment is PolyLineSegment)
                    {
                        var data = segment as PolyLineSegment;

                        var lineStart = new List<WPF.Point> { start };
                        lineStart.AddRange(data.Points);

                        var points = ConvertToDrawingPointFArray(lineStart.ToArray());

                        currentPath.AddLines(points);

                        // An empty PolyLineSegment throws here, because there is no last point.
                        start = data.Points[data.Points.Count - 1];
                    }
                    else if (segment is ArcSegment)
                    {
                        var data = segment as ArcSegment;

                        var center = new WPF.Point();
                        double curAngle = 0;
                        double curSweepDirection = 0;

                        var points = new List<WPF.Point>();
                        ArcSegmentToBezier(points, start, data.Point, data.IsLargeArc,
                                           data.SweepDirection == SweepDirection.Counterclockwise,
                                           data.Size.Width, data.Size.Height, data.RotationAngle, out center,
                                           out curAngle, out curSweepDirection);

                        // If the arc data gave NaN, the segment is skipped and start is not
                        // advanced. The next segment then joins on from the previous point.
                        if (!double.IsNaN(center.X) && !double.IsNaN(center.Y)
                            && !double.IsNaN(curAngle) && !double.IsNaN(curSweepDirection))
                        {
                            var final = new PointF[points.Count];

                            for (int i = 0; i < points.Count; i++)
                            {
                                final[i] = ConvertToDrawingPointF(points[i]);
                            }

                            currentPath.AddLines(final);

                            start = data.Point;
                        }
                    }
                    else if (segment is BezierSegment)
                    {
                        var data = segment as BezierSegment;

                        currentPath.AddBezier(
                            ConvertToDrawingPointF(start),
                            ConvertToDrawingPointF(data.Point1),
                            ConvertToDrawingPointF(data.Point2),
                            ConvertToDrawingPointF(data.Point3));

                        start = (segment as BezierSegment).Point3;
                    }
                    else if (segment is PolyBezierSegment)
                    {
                        var data = segment as PolyBezierSegment;

                        // The points are taken in groups of three. A trailing group of one or two
                        // points is ignored.
                        for (int i = 0; i < data.Points.Count - 2; i += 3)
                        {
                            currentPath.AddBezier(
                                ConvertToDrawingPointF(start),
                                ConvertToDrawingPointF(data.Points[i]),
                                ConvertToDrawingPointF(data.Points[i + 1]),
                                ConvertToDrawingPointF(data.Points[i + 2]));

                            start = data.Points[i + 2];
                        }
                    }
                    else
                    {
                        throw new Exception(StringTable.bn(27893));
                    }
                }

                // Transform path appropriately

                if (transform != null)
                {
                    // The transform is applied per figure, before CloseFigure, and each figure
                    // becomes its own GraphicsPath.
                    using (System.Drawing.Drawing2D.Matrix gdiMatrix = ConvertMatrix(transform))
                    {
                        currentPath.Transform(gdiMatrix);
                    }
                }

                if (figure.IsClosed)
                {
                    currentPath.CloseFigure();
                }

                extracted.Add(currentPath);

                currentPath = new System.Drawing.Drawing2D.GraphicsPath();
            }
        }
        else if (geometry is GeometryGroup)
        {
            foreach (var subgeometry in (geometry as GeometryGroup).Children)
            {
                // Children share the caller's transform. A child's own Transform is not applied
                // here.
                ExtractContours(subgeometry, transform, extracted);
            }
        }
        else
        {
            throw new Exception(string.Format(StringTable.bn(27918), geometry.GetType()));
        }
    }
    #endregion
}
