/*
 * Converts WPF drawing objects (colors, points, rectangles, pens, brushes, matrices and
 * geometries) into their System.Drawing counterparts, and provides helpers that clip or resize
 * bitmaps. Geometry conversion walks each path figure segment by segment, carrying the end point
 * of one segment into the start of the next, and hands elliptical arcs to GetArcParams2 to turn
 * WPF's endpoint form into GDI+'s center, start angle and sweep form. PenMaker and BrushMaker
 * place gradient points inside bounds that have first been passed through the supplied transform.
 * The static scale and DrawingBrushReplacement values are process-wide state: the first clipping
 * overload reads scale, and BrushMaker reads DrawingBrushReplacement.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GpPointF = System.Drawing.PointF;
using System.Drawing.Drawing2D;
using System.Drawing;
using GdiRectangleF = System.Drawing.RectangleF;
using GdiPointF = System.Drawing.PointF;
using WpfRect = System.Windows.Rect;
using WpfPoint = System.Windows.Point;
using System.Windows.Markup;
using System.Collections;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace IxvoTran.Diagramming.Wpf.Export
{
  /// <summary>
  /// Every member is static, so scale and DrawingBrushReplacement are shared by all callers in the
  /// process. A setting made for one export stays in effect for the next.
  /// </summary>
  internal static class WpfToGdi
  {
    #region StaticMembers
    /// <summary>
    /// Starts at 0 until the scale property is set. The region-based ClipImage overload multiplies
    /// by it, so with the initial value its target size is 0 by 0.
    /// </summary>
    private static double m_scale = 0;
    /// <summary>
    /// Kept in step with m_scale by the scale setter. It stays Identity, not a zero scale, until
    /// scale is first assigned.
    /// </summary>
    private static Transform m_scaleTransform = Transform.Identity;
    #endregion StaticMembers

    #region Properties
    /// <summary>
    /// Controls scaling from WPF to GDI units (96 per inch or 72 per inch).
    /// </summary>
    public static double scale
    {
      set
      {
        // The transform is rebuilt on each assignment, so readers of scaleTransform see the new
        // value at once, applied equally on both axes.
        m_scale = value;
        m_scaleTransform = new ScaleTransform(m_scale, m_scale);
      }

      get { return m_scale; }
    }

    public static Transform scaleTransform { get { return m_scaleTransform; } }

    /// <summary>
    /// When this has a value, BrushMaker turns every DrawingBrush into a HatchBrush of that style,
    /// with a white foreground and black background, instead of inspecting the drawing.
    /// </summary>
    internal static HatchStyle? DrawingBrushReplacement { get; set; }
    #endregion Properties

    #region Methods

    public static bool IsVisible(System.Windows.Media.Visual visual)
    {
      // Visuals that are not UIElements carry no Visibility property, so they count as visible.
      // For UIElements, both Hidden and Collapsed return false.
      if (!(visual is System.Windows.UIElement))
        return true;
      return (visual as System.Windows.UIElement).Visibility == System.Windows.Visibility.Visible;
    }

    public static string GetXaml(Visual visual)
    {
      string xaml = "";
      try
      {
        // Any exception raised while fetching or serializing the drawing is swallowed below.
        // Callers therefore get an empty string rather than an error.
        xaml = XamlWriter.Save(VisualTreeHelper.GetDrawing(visual));
      }
      catch (Exception)
      {
        xaml = "";
      }
      return xaml;
    }

    public static Image ClipImage(Image srcImage, GraphicsPath clipPath, RectangleF ImageRect, Color TransparencyColor)
    {
      // The region is created from the path only for this call and is disposed afterwards. That
      // matters because the overload it calls transforms and translates the region in place.
      using (Region region = new Region(clipPath))
        return ClipImage(srcImage, region, ImageRect, TransparencyColor);
    }

    public static Image ClipImage(Image srcImage, Region clipRegion, RectangleF ImageRect, Color TransparencyColor)
    {
      Bitmap result = null;
      RectangleF rect = RectangleF.Empty;
      // With no clip region, or an empty target rectangle, there is nothing to clip against. The
      // caller then gets an unclipped clone that it owns.
      if (clipRegion == null)
        return srcImage.Clone() as Image;
      if (ImageRect.IsEmpty)
        return srcImage.Clone() as Image;

      // Both the rectangle and the region are scaled by twice the shared scale. For example, scale
      // 0.75 gives 1.5, so an ImageRect of (10, 20, 100, 50) becomes (15, 30, 150, 75) and the
      // bitmap is 150 by 75.
      float tmpScale = (float)scale * 2;
      rect = ConvertRect(tmpScale, ImageRect);
      // The int casts truncate, so a scaled width of 150.9 gives a 150-pixel bitmap. It is 32-bit
      // ARGB so that the areas outside the clip can stay transparent.
      result = new Bitmap((int)rect.Width, (int)rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      result.SetResolution(srcImage.HorizontalResolution, srcImage.VerticalResolution);
      using (Graphics g = Graphics.FromImage(result))
      using (Matrix m = new Matrix())
      {
        m.Scale(tmpScale, tmpScale);
        // Region.Transform and Translate change this region object itself. They first scale it
        // into the same units as rect, then shift it so rect's top-left corner lands on the bitmap
        // origin.
        clipRegion.Transform(m);
        clipRegion.Translate(-rect.Left, -rect.Top);
        g.SetClip(clipRegion, CombineMode.Intersect);
        // The whole source image is stretched over the bitmap, but only the part inside the clip
        // is painted. Everything else keeps the bitmap's initial transparent black.
        g.DrawImage(srcImage, 0, 0, rect.Width, rect.Height);
      }
      //Make the transparent color pixels transparent
      result.MakeTransparent(TransparencyColor);
      // After MakeTransparent, any pixel that is not fully opaque and has zero red, green and blue
      // is forced to Color.Transparent. This covers the unpainted area outside the clip and any
      // partly transparent black edge pixels. The loop runs GetPixel once for each pixel.
      for (int i = 0; i < result.Width; i++)
      {
        for (int j = 0; j < result.Height; j++)
        {
          Color tempColor = result.GetPixel(i, j);
          if (tempColor.A < 255)
            if (tempColor.R == 0 && tempColor.G == 0 && tempColor.B == 0)
              result.SetPixel(i, j, Color.Transparent);
        }
      }

      return result;
    }

    public static RectangleF ConvertRect(float UnitScale, RectangleF rect)
    {
      // Each corner is scaled from the origin, not from the rectangle's own corner, so position
      // and size both scale. For example, UnitScale 2 turns (5, 5, 10, 10) into the corners (10,
      // 10) and (30, 30), which gives (10, 10, 20, 20).
      PointF[] point = null;
      using (Matrix matrix = new Matrix())
      {
        matrix.Scale(UnitScale, UnitScale);
        point = new PointF[]{
           new PointF(rect.Left, rect.Top),
           new PointF(rect.Right, rect.Bottom)
        };
        matrix.TransformPoints(point);
      }
      return RectangleF.FromLTRB(point[0].X, point[0].Y, point[1].X, point[1].Y);
    }

    /// <summary>
    /// Clip Image with TransparencyColor
    /// <param name="srcImage">Image</param>
    /// <param name="ImageRect">REctangle where is drawn image</param>
    /// <param name="g">Graphics to set clip</param>
    /// <param name="scale">Scale to correct result</param>
    /// </summary>
    public static Image ClipImage(Image srcImage, RectangleF ImageRect, Graphics g, float scale)
    {
      Bitmap result = null;
      RectangleF rect = RectangleF.Empty;
      using Region clip = g.Clip;
      if (clip == null)
        return srcImage.Clone() as Image;
      // An infinite clip means g has no clipping, so the image is returned unchanged as a clone.
      if (clip.IsInfinite(g))
        return srcImage.Clone() as Image;
      if (ImageRect.IsEmpty)
        return srcImage.Clone() as Image;

      // Unlike the other overload, this one uses the scale it is given instead of twice the static
      // scale.
      rect = ConvertRect(scale, ImageRect);

      result = new Bitmap((int)rect.Width, (int)rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      result.SetResolution(srcImage.HorizontalResolution, srcImage.VerticalResolution);
      using (Graphics temp = Graphics.FromImage(result))
      {
        using Matrix m = new Matrix();
        m.Scale(scale, scale);
        clip.Transform(m);
        clip.Translate(-rect.Left, -rect.Top);
        temp.SetClip(clip, CombineMode.Intersect);
        temp.DrawImage(srcImage, 0, 0, rect.Width, rect.Height);
      }

      //Make the transparent color pixels transparent
      result.MakeTransparent(Color.Black);
      for (int i = 0; i < result.Width; i++)
      {
        for (int j = 0; j < result.Height; j++)
        {
          Color tempColor = result.GetPixel(i, j);
          if (tempColor.A < 255)
            if (tempColor.R == 0 && tempColor.G == 0 && tempColor.B == 0)
              result.SetPixel(i, j, Color.Transparent);
        }
      }

      return result;
    }

    /// <summary>
    /// Scales the given Image to match the provided bitmap width and height.
    /// </summary>
    public static Image ResizeImage(Image imgPhoto, int destWidth, int destHeight)
    {
      int sourceWidth = imgPhoto.Width;
      int sourceHeight = imgPhoto.Height;

      // The result is 24-bit RGB, so the source's alpha channel is dropped. Transparent source
      // areas show the red fill that is laid down before drawing.
      Bitmap bmPhoto = new Bitmap(destWidth, destHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

      bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);
      Graphics grPhoto = Graphics.FromImage(bmPhoto);
      grPhoto.Clear(Color.Red);
      // High-quality bicubic interpolation is set before drawing. The whole source rectangle is
      // stretched to the destination size, with no attempt to keep the aspect ratio.
      grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

      grPhoto.DrawImage(imgPhoto,
          new Rectangle(0, 0, destWidth, destHeight),
          new Rectangle(0, 0, sourceWidth, sourceHeight),
          GraphicsUnit.Pixel);

      grPhoto.Dispose();
      return bmPhoto;
    }

    public static void GetArcParams(WpfPoint startPt, WpfPoint endPt, bool IsLargeArc, bool IsClockwise, double radiusX, double radiusY, double RotationAngle, out WpfPoint centerPt, out double startAngle, out double sweepAngle)
    {
      // Get Args
      WpfPoint midPoint = new WpfPoint((startPt.X + endPt.X) / 2.0, (startPt.Y + endPt.Y) / 2.0);
      // Uses the chord between the two endpoints. The center lies on the perpendicular through the
      // chord's midpoint, and radiusX alone sets its distance.
      Vector vector = endPt - startPt;
      double halfChord = vector.Length / 2;
      // The flags pick which side of the chord the center falls on. When IsLargeArc equals
      // !IsClockwise, the normal is the chord rotated one way; otherwise it is rotated the other
      // way.
      Vector normal = (IsLargeArc == !IsClockwise ? new Vector(-vector.Y, vector.X) : new Vector(vector.Y, -vector.X));
      normal.Normalize();
      // When the half chord is longer than radiusX, the square root argument is negative and
      // Math.Sqrt gives NaN. That NaN then carries into the center and both angles.
      double midToCenter = Math.Sqrt(radiusX * radiusX - halfChord * halfChord);
      centerPt = midPoint + midToCenter * normal;
      // Calc start
      startAngle = Math.Atan2(startPt.Y - centerPt.Y, startPt.X - centerPt.X);
      sweepAngle = Math.Atan2(endPt.Y - centerPt.Y, endPt.X - centerPt.X);
      if (IsLargeArc)
      {
        startAngle = 2 * Math.PI - startAngle;
        sweepAngle = 2 * Math.PI - sweepAngle;
      }

      startAngle = startAngle * 180 / Math.PI;
      // The sweep is found as the difference between the absolute end and start angles, in
      // degrees.
      sweepAngle = Math.Abs(sweepAngle * 180 / Math.PI) - Math.Abs(startAngle);
    }

    public static void GetArcParams2(WpfPoint pt1, WpfPoint pt2, bool isLargeArc, bool isCounterclockwise, double radiusX, double radiusY, double angleRotation, out WpfPoint centerPt, out double startAngle, out double sweepAngle)
    {
      // The two points are moved into a frame where the ellipse becomes a circle of radius
      // radiusY. Rotating by the negative rotation angle lines the ellipse's axes up with the
      // coordinate axes, and scaling X by radiusY/radiusX makes the axes equal. Center and angles
      // are then solved as for a circle.
      System.Windows.Media.Matrix rotatedTransform = new System.Windows.Media.Matrix();
      rotatedTransform.Rotate(-angleRotation);
      rotatedTransform.Scale(radiusY / radiusX, 1);
      pt1 = rotatedTransform.Transform(pt1);
      pt2 = rotatedTransform.Transform(pt2);

      WpfPoint midPoint = new WpfPoint((pt1.X + pt2.X) / 2.0, (pt1.Y + pt2.Y) / 2.0);

      Vector vector = pt2 - pt1;

      double halfChord = vector.Length / 2;

      Vector normal;
      // This chooses the side of the chord for the center. With isLargeArc equal to
      // isCounterclockwise, the normal is the chord rotated by +90 degrees in (x, y) terms;
      // otherwise by -90.
      if (isLargeArc == isCounterclockwise)
        normal = new Vector(-vector.Y, vector.X);
      else
        normal = new Vector(vector.Y, -vector.X);
      normal.Normalize();

      double sqrarg = radiusY * radiusY - halfChord * halfChord;
      // If the chord is longer than the diameter, the argument is clamped to 0. This puts the
      // center at the chord midpoint instead of producing NaN, which matches how WPF enlarges
      // radii that are too small.
      double midToCenter = sqrarg > 0 ? Math.Sqrt(sqrarg) : 0;
      WpfPoint tempCenterPt = midPoint + midToCenter * normal;

      double startAngle_r = Math.Atan2(pt1.Y - tempCenterPt.Y, pt1.X - tempCenterPt.X);
      double endAngle_r = Math.Atan2(pt2.Y - tempCenterPt.Y, pt2.X - tempCenterPt.X);

      // The raw angular gap is made to agree with the large-arc flag. If a large arc has a gap
      // under pi, or a small arc has one of pi or more, 2 pi is added to the smaller angle.
      // Example: pt1 (0, 0), pt2 (2, 0), radius 1, small arc, clockwise. The center is (1, 0), the
      // start angle is pi and the end angle is 0, so the gap is exactly pi. The end therefore
      // becomes 2 pi.
      if (isLargeArc == Math.Abs(endAngle_r - startAngle_r) < Math.PI)
      {
        if (startAngle_r < endAngle_r)
          startAngle_r += 2 * Math.PI;
        else
          endAngle_r += 2 * Math.PI;
      }

      // C# % keeps the sign of the dividend, so this can still be negative. Negative values are
      // folded into [0, 360) further down.
      startAngle = (startAngle_r * 180 / Math.PI) % 360;

      if (isCounterclockwise)
      {
        // For counterclockwise arcs, both angles are moved into [0, 2 pi) before the difference is
        // taken. The sweep can then come out negative, which GDI+ reads as counterclockwise.
        startAngle_r = startAngle_r < 0 ? 2 * Math.PI - Math.Abs(startAngle_r) : startAngle_r;
        endAngle_r = endAngle_r < 0 ? 2 * Math.PI - Math.Abs(endAngle_r) : endAngle_r;
      }

      // Continuing the example, (2 pi - pi) gives a sweep of 180 degrees from a start of 180
      // degrees. The angles are measured in the circle frame, not in the original ellipse space.
      sweepAngle = ((endAngle_r - startAngle_r) * 180 / Math.PI) % 360;
      startAngle = startAngle < 0 ? 360 - Math.Abs(startAngle) : startAngle;
      if (!isCounterclockwise)
        sweepAngle = sweepAngle < 0 ? 360 - Math.Abs(sweepAngle) : sweepAngle;

      // Only the center is mapped back into the original space. The returned angles stay in the
      // circle frame.
      rotatedTransform.Invert();
      centerPt = rotatedTransform.Transform(tempCenterPt);
    }

    #region Make .NET objects from WFP ones

    /// <summary>
    /// Converst WPF rect to GDI+ rect 
    /// </summary>
    /// <returns>RectangleF</returns>
    public static RectangleF RectFMaker(WpfRect rect)
    {
      // Each value is rounded to 15 fractional digits, the most Math.Round accepts, before it is
      // narrowed to float.
      return new RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15),
                              (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
    }

    /// <summary>
    /// Converst WPF color to GDI+ color 
    /// </summary>
    /// <returns>System.Drawing.Color</returns>
    public static System.Drawing.Color ColorMaker(System.Windows.Media.Color wpcolor)
    {
      // The channels are copied as they are, including alpha. Both types use 8 bits per channel.
      return Color.FromArgb(wpcolor.A, wpcolor.R, wpcolor.G, wpcolor.B);
    }

    /// <summary>
    /// Converst WPF Point to GDI Point
    /// </summary>
    /// <returns>System.Drawing.Point</returns>
    public static System.Drawing.Point PointMaker(System.Windows.Point wpoint)
    {
      // The int casts truncate toward zero, so (2.7, -1.5) becomes (2, -1) rather than being
      // rounded.
      return new Point((int)wpoint.X, (int)wpoint.Y);
    }

    /// <summary>
    /// Converst WPF Point to GDI+ Point
    /// </summary>
    /// <returns>PointF</returns>
    public static PointF PointFMaker(System.Windows.Point wpoint)
    {
      return new GdiPointF((float)Math.Round(wpoint.X, 15), (float)Math.Round(wpoint.Y, 15));
    }

    /// <summary>
    /// Converst array of WPF Points to array of GDI st Points
    /// </summary>
    /// <returns>System.Drawing.Point[]</returns>
    public static Point[] PointMakerA(System.Windows.Point[] wpoints)
    {
      // The input order is kept. An empty input array gives an empty result array.
      ArrayList ar = new ArrayList();
      foreach (System.Windows.Point p in wpoints)
        ar.Add(PointMaker(p));

      return ar.ToArray(typeof(Point)) as Point[];
    }

    /// <summary>
    /// Converst array of WPF Points to array of GDI+ PointFs
    /// </summary>
    /// <returns>System.Drawing.PointF[]</returns>
    public static PointF[] PointFMakerA(System.Windows.Point[] wpoints)
    {
      ArrayList ar = new ArrayList();
      foreach (System.Windows.Point p in wpoints)
        ar.Add(PointFMaker(p));

      return ar.ToArray(typeof(PointF)) as PointF[];
    }

    /// <summary>
    /// Pen maker. Converst WPF Pen to GDI+ Pen 
    /// </summary>
    public static Pen PenMaker(System.Windows.Media.Pen wppen)
    {
      if (wppen == null)
        return null;

      Pen p;
      // A pen with no brush becomes a transparent GDI+ pen, so it still has a width and dash style
      // but draws nothing visible. A solid brush maps straight to a coloured pen. Any other brush
      // goes through BrushMaker, which throws for brush types it cannot convert.
      if (wppen.Brush == null)
        p = new Pen(Color.Transparent);
      else if (wppen.Brush is SolidColorBrush)
        p = new Pen(ColorMaker((wppen.Brush as SolidColorBrush).Color));
      else
        p = new Pen(BrushMaker(wppen.Brush));

      p.Width = (float)wppen.Thickness;
      // Only the predefined WPF dash styles are recognised. Any other dash style falls back to
      // solid.
      p.DashStyle = ConvertDashStyle(wppen.DashStyle);
      return p;
    }

    public static Pen PenMaker(System.Windows.Media.Pen wppen, Rect bounds, Transform transform)
    {
      if (wppen == null)
        return null;

      Pen p;
      if (wppen.Brush == null)
        p = new Pen(Color.Transparent);
      else if (wppen.Brush is SolidColorBrush)
        p = new Pen(ColorMaker((wppen.Brush as SolidColorBrush).Color));
      else
        p = new Pen(BrushMaker(wppen.Brush, bounds, transform));

      // The thickness is multiplied by the vertical scale of the transform. For example, a
      // thickness of 2 under a ScaleTransform of (1, 3) gives a 6-unit GDI+ pen.
      p.Width = (float)(wppen.Thickness * ScaleFromTransform(transform));
      p.DashStyle = ConvertDashStyle(wppen.DashStyle);
      return p;
    }

    public static Brush BrushMaker(System.Windows.Media.Brush wpbrush)
    {
      // Passing empty bounds and the identity transform means any gradient brush is laid out over
      // the 100 by 100 fallback square.
      return BrushMaker(wpbrush, Rect.Empty, Transform.Identity);
    }

    public static Brush BrushMaker(System.Windows.Media.Brush wpbrush, Rect bounds, Transform transform)
    {
      if (wpbrush == null)
        return null;

      Brush Result = null;
      if (wpbrush is SolidColorBrush)
        Result = new SolidBrush(ColorMaker((wpbrush as SolidColorBrush).Color));
      else if (wpbrush is System.Windows.Media.LinearGradientBrush)
      {
        System.Windows.Media.LinearGradientBrush br = wpbrush as System.Windows.Media.LinearGradientBrush;
        if (br != null)
        {
          // With Absolute mapping, StartPoint and EndPoint are used as they are and the
          // transformed bounds are ignored. Otherwise they are treated as fractions of the bounds.
          bool ignoreTransform = br.MappingMode == BrushMappingMode.Absolute;
          System.Windows.Media.Matrix matrix = transform.Value;
          // Empty bounds fall back to a 100 by 100 square, as for radial brushes.
          if (bounds.IsEmpty) { bounds = new Rect(0, 0, 100, 100); }
          // Rect.Transform replaces the rectangle with the axis-aligned box around the transformed
          // corners, so a rotation enlarges it rather than turning it.
          bounds.Transform(matrix);
            
          // A relative point is placed inside the transformed bounds. For example, with bounds (0,
          // 0, 100, 50), a StartPoint of (0, 0.5) becomes (0, 25).
          WpfPoint start = ignoreTransform ? br.StartPoint : new WpfPoint(bounds.X + br.StartPoint.X * bounds.Width, bounds.Y + br.StartPoint.Y * bounds.Height);
          WpfPoint end = ignoreTransform ? br.EndPoint : new WpfPoint(bounds.X + br.EndPoint.X * bounds.Width, bounds.Y + br.EndPoint.Y * bounds.Height);
            
          // Only the first and last gradient stops are used, so the middle stops and their offsets
          // are dropped. Indexing stop 0 means the brush needs at least one stop.
          Result = new System.Drawing.Drawing2D.LinearGradientBrush(
                                   PointFMaker(start),
                                   PointFMaker(end),
                                   ColorMaker(br.GradientStops[0].Color),
                                   ColorMaker(br.GradientStops[br.GradientStops.Count - 1].Color));
          (Result as System.Drawing.Drawing2D.LinearGradientBrush).Blend = new Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } };
        }
      }
      else if (wpbrush is RadialGradientBrush)
      {
        RadialGradientBrush br = (RadialGradientBrush)wpbrush;
        int Count = br.GradientStops.Count;
        Rect gdiRect = bounds;
        if (gdiRect.IsEmpty) { gdiRect = new Rect(0, 0, 100, 100);}
        System.Windows.Media.Matrix matrix = transform.Value;
        gdiRect.Transform(matrix);
        System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
        // The gradient fills an ellipse fitted to the transformed bounds, with the first stop at
        // the center and the last stop at the rim.
        gp.AddEllipse(RectFMaker(gdiRect));

        System.Drawing.Drawing2D.PathGradientBrush pg = new System.Drawing.Drawing2D.PathGradientBrush(gp);
        gp.Dispose();
        pg.CenterColor = ColorMaker(br.GradientStops[0].Color);
        pg.SurroundColors = new Color[] { ColorMaker(br.GradientStops[Count - 1].Color) };
        // The center follows the same rule as the linear case: absolute coordinates are used as
        // they are, and relative ones are scaled into the transformed bounds.
        pg.CenterPoint = PointFMaker(br.MappingMode == BrushMappingMode.Absolute ? br.Center : new WpfPoint(gdiRect.X + br.Center.X * gdiRect.Width, gdiRect.Y + br.Center.Y * gdiRect.Height));
        // With more than two stops, every stop color and offset is copied into an interpolation
        // blend. The stops are taken in reverse order, since blend position 0 is the boundary,
        // and the end positions are pinned to 0 and 1.
        if (Count > 2)
        {
          System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend();
          cb.Colors = new Color[Count];
          cb.Positions = new float[Count];
          for (int i = 0; i < Count; i++)
          {
            cb.Colors[i] = ColorMaker(br.GradientStops[Count - 1 - i].Color);
            // Example: stops A at 0, B at 0.3 and C at 1 become C at 0, B at 0.7 and A at 1,
            // because position 0 in a PathGradientBrush blend is the rim.
            cb.Positions[i] = (float)(1 - br.GradientStops[Count - 1 - i].Offset);
          }
          cb.Positions[0] = 0;
          cb.Positions[Count - 1] = 1;
          pg.InterpolationColors = cb;
        }
        Result = pg;
      }
      else if (wpbrush is DrawingBrush)
      {
        // When a replacement style is set, it takes priority over the drawing's content, and the
        // method returns before the code that builds the translucent brush.
        if (DrawingBrushReplacement != null)
          return new HatchBrush(DrawingBrushReplacement.Value, System.Drawing.Color.White, System.Drawing.Color.Black);

        System.Drawing.Color clr = System.Drawing.Color.Black;
        System.Windows.Media.DrawingBrush brush = wpbrush as System.Windows.Media.DrawingBrush;
        // A DrawingBrush is reduced to one solid colour, taken from the pen of the drawing or from
        // the first child GeometryDrawing that has a pen. If no pen is found, it stays black.
        if (brush.Drawing is System.Windows.Media.GeometryDrawing)
        {
          if ((brush.Drawing as System.Windows.Media.GeometryDrawing).Pen != null)
            clr = PenMaker((brush.Drawing as System.Windows.Media.GeometryDrawing).Pen).Color;
        }
        else if (brush.Drawing is System.Windows.Media.DrawingGroup)
        {
          foreach (System.Windows.Media.Drawing child in (brush.Drawing as System.Windows.Media.DrawingGroup).Children)
          {
            if (child is System.Windows.Media.GeometryDrawing)
            {
              System.Windows.Media.Pen candidate = (child as System.Windows.Media.GeometryDrawing).Pen;
              if (candidate != null)
              {
                clr = PenMaker(candidate).Color;
                break;
              }
            }
          }
        }
        else
          throw new Exception(string.Format("Can't convert the brush of the '{0}' type", wpbrush.GetType()));

        clr = Color.FromArgb(50, clr);
        Result = new SolidBrush(clr);
      }
      else
        throw new Exception(string.Format("Can't convert the brush of the '{0}' type", wpbrush.GetType()));
      return Result;
    }

    private static System.Drawing.Drawing2D.DashStyle ConvertDashStyle(System.Windows.Media.DashStyle dashStyle)
    {
      // Each predefined WPF dash style is tested with Equals and mapped to the GDI+ value of the
      // same name. The first match wins.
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
      return System.Drawing.Drawing2D.DashStyle.Solid;

    }

    private static double ScaleFromTransform(Transform transform)
    {
      // The length of the transformed unit Y vector is measured, with the origin subtracted so
      // that translation cancels out. For example, ScaleTransform(2, 3) gives 3, and a pure
      // 90-degree rotation gives 1. The X scale is not considered.
      WpfPoint origin = transform.Transform(new WpfPoint(0, 0));
      WpfPoint unitY = transform.Transform(new WpfPoint(0, 1));

      double dX = origin.X - unitY.X;
      double dY = origin.Y - unitY.Y;

      return Math.Sqrt(dX * dX + dY * dY);


    }

    /// <summary>
    /// Matrix maker. Converst WPF Maxtrix to GDI Matrix 
    /// </summary>
    /// <param name="wpfMatrix">WPF Matrix</param>
    /// <returns>GDI Matrix</returns>
    public static Matrix MatrixMaker(System.Windows.Media.Matrix wpfMatrix)
    {
      // WPF and GDI+ both keep an affine matrix as six values in the same order (M11, M12, M21,
      // M22, OffsetX, OffsetY), so the values are copied across directly, narrowed to float.
      return new Matrix((float)wpfMatrix.M11, (float)wpfMatrix.M12, (float)wpfMatrix.M21,
        (float)wpfMatrix.M22, (float)wpfMatrix.OffsetX, (float)wpfMatrix.OffsetY);
    }

    public static Matrix MatrixMaker(Transform transform_orig)
    {
      // A null transform is treated as identity, so callers may pass null.
      System.Windows.Media.Matrix wpfMatrix = transform_orig == null ? System.Windows.Media.Matrix.Identity : transform_orig.Value;
      return MatrixMaker(wpfMatrix);
    }

    public static GraphicsPath[] PathMaker(System.Windows.Media.GeometryDrawing geodrawing, Transform transform)
    {
      return PathMaker(geodrawing.Geometry, transform);
    }

    public static GraphicsPath[] PathMaker(System.Windows.Media.Geometry geo, Transform transform)
    {
      GraphicsPath gp = new GraphicsPath();
      WpfPoint startPoint = new WpfPoint(0, 0);
      WpfPoint currentPoint = new WpfPoint(0, 0);
      PointF[] pointsF = null;
      ArrayList pathList = new ArrayList();
      // A RectangleGeometry is flattened into a PathGeometry, so it goes through the figure loop
      // below. Any curved parts become line segments.
      if (geo as System.Windows.Media.RectangleGeometry != null)
        geo = geo.GetFlattenedPathGeometry();
      if (geo is System.Windows.Media.EllipseGeometry)
      {
        var elps = geo as System.Windows.Media.EllipseGeometry;
        // An ellipse is rebuilt from its bounding box, which yields a single path.
        gp.AddEllipse(RectFMaker(elps.Bounds));
        if (transform != null)
          using (Matrix gdiMatrix = WpfToGdi.MatrixMaker(transform))
            gp.Transform(gdiMatrix);
        pathList.Add(gp);
      }
      else if (geo as System.Windows.Media.LineGeometry != null)
      {
        var line = geo as System.Windows.Media.LineGeometry;
        gp.AddLine(PointFMaker(line.StartPoint), PointFMaker(line.EndPoint));
        if (transform != null)
          using (Matrix gdiMatrix = WpfToGdi.MatrixMaker(transform))
            gp.Transform(gdiMatrix);
        pathList.Add(gp);
      } else if (geo as System.Windows.Media.PathGeometry != null || geo as System.Windows.Media.StreamGeometry != null)
      {
        // A PathGeometry's figures are read directly. A StreamGeometry exposes no figures, so it
        // is written out as path markup in the invariant culture and parsed back into a figure
        // collection.
        IEnumerable<System.Windows.Media.PathFigure> figures =
          geo as System.Windows.Media.PathGeometry != null
            ? (geo as System.Windows.Media.PathGeometry).Figures
            : System.Windows.Media.PathFigureCollection.Parse(geo.ToString(System.Globalization.CultureInfo.InvariantCulture));

        foreach (System.Windows.Media.PathFigure pf in figures)
        {
          // Each figure restarts at its own StartPoint, and startPoint then tracks the end of the
          // last segment so the next segment can connect to it.
          startPoint = pf.StartPoint;
          foreach (System.Windows.Media.PathSegment ps in pf.Segments)
          {
            if (ps is System.Windows.Media.LineSegment)
            {
              currentPoint = (ps as System.Windows.Media.LineSegment).Point;
              gp.AddLine(PointFMaker(startPoint), PointFMaker(currentPoint));
              startPoint = currentPoint;
            }
            else if (ps is System.Windows.Media.PolyLineSegment)
            {
              ArrayList ar = new ArrayList();
              ar.Add(startPoint);
              ar.AddRange((ps as System.Windows.Media.PolyLineSegment).Points);
              pointsF = PointFMakerA(ar.ToArray(typeof(WpfPoint)) as WpfPoint[]);
              // The start point plus the polyline points are added as open lines. The next
              // segment then starts at the last polyline point.
              gp.AddLines(pointsF);
              // Reading the last point assumes the polyline has at least one point.
              startPoint = (ps as System.Windows.Media.PolyLineSegment).Points[(ps as System.Windows.Media.PolyLineSegment).Points.Count - 1];
            }


            else if (ps is System.Windows.Media.ArcSegment)
            {
              // Get params for the correct drawing
              WpfPoint centerPt = new WpfPoint(0, 0);
              double startAngle = 0;
              double sweepAngle = 0;
              GetArcParams2(startPoint, (ps as System.Windows.Media.ArcSegment).Point,
                  (ps as System.Windows.Media.ArcSegment).IsLargeArc, // Flag whether the arc is large. True if the arc should be greater than 180 degrees.
                  (ps as System.Windows.Media.ArcSegment).SweepDirection == System.Windows.Media.SweepDirection.Counterclockwise, // Flag which determines in which direction the arc should be sweep
                  (ps as System.Windows.Media.ArcSegment).Size.Width, // X radius
                  (ps as System.Windows.Media.ArcSegment).Size.Height, // Y radius
                  (ps as System.Windows.Media.ArcSegment).RotationAngle, // Angle rotation
                  out centerPt,
                  out startAngle,
                  out sweepAngle);
              // Make Rect
              WpfRect rect = new WpfRect(centerPt.X - (ps as System.Windows.Media.ArcSegment).Size.Width, centerPt.Y - (ps as System.Windows.Media.ArcSegment).Size.Height,
                  (ps as System.Windows.Media.ArcSegment).Size.Width * 2, (ps as System.Windows.Media.ArcSegment).Size.Height * 2);

              // The rectangle spans the full radii around the center, and the angles come from
              // GetArcParams2's circle frame, which GDI+ stretches onto this rectangle.
              gp.AddArc(RectFMaker(rect), (float)startAngle, (float)sweepAngle);
              startPoint = (ps as System.Windows.Media.ArcSegment).Point;
            }
            else if (ps is System.Windows.Media.BezierSegment)
            {
              gp.AddBezier(WpfToGdi.PointFMaker(startPoint), WpfToGdi.PointFMaker((ps as System.Windows.Media.BezierSegment).Point1), WpfToGdi.PointFMaker((ps as System.Windows.Media.BezierSegment).Point2), WpfToGdi.PointFMaker((ps as System.Windows.Media.BezierSegment).Point3));
              startPoint = (ps as System.Windows.Media.BezierSegment).Point3;
            }
            else if (ps is System.Windows.Media.PolyBezierSegment)
            {
              System.Windows.Media.PointCollection pc = (ps as System.Windows.Media.PolyBezierSegment).Points;
              // The points are read in groups of three (two control points and an end point), each
              // group continuing from the previous end point. With seven points, for example, i
              // takes the values 0 and 3, and the seventh point is not used.
              for (int i = 0; i < pc.Count - 2; i += 3)
              {
                gp.AddBezier(WpfToGdi.PointFMaker(startPoint), WpfToGdi.PointFMaker(pc[i]), WpfToGdi.PointFMaker(pc[i + 1]), WpfToGdi.PointFMaker(pc[i + 2]));
                startPoint = pc[i + 2];
              }
            }
            else
              throw new Exception("Incorrect segment type");
          }

          if (pf.IsClosed)
            gp.CloseFigure();

          // The transform is applied to each figure's path on its own, after that figure is
          // complete.
          if (transform != null)
            using (Matrix gdiMatrix = WpfToGdi.MatrixMaker(transform))
              gp.Transform(gdiMatrix);

          pathList.Add(gp);
          // Each figure gets its own GraphicsPath, so a geometry with n figures returns n paths,
          // and one with no figures returns an empty array. The caller owns the returned paths.
          gp = new GraphicsPath();
        }
      }
      else
        throw new Exception(string.Format("Incorrect geomentry drawing type: {0}", geo.GetType()));


      return pathList.ToArray(typeof(GraphicsPath)) as GraphicsPath[];
    }
    #endregion Methods
    #endregion Make .NET objects from WFP ones
  }
}
