/*
 * Converts WPF visuals, colours, points, brushes, pens and geometries into their System.Drawing
 * (GDI+) counterparts, and clips or resizes GDI+ images during export. Geometry conversion walks
 * each figure's segments, turning WPF arc parameters into GDI+ center, start and sweep angles via
 * GetRotatedArcAngles. Pen conversion builds on brush conversion, and CreateDrawingPen also scales
 * pen width by the transform. ClipImageToPath passes its work to ClipImageToRegion, which reads
 * the shared static scale, so scale must be set to a positive value before clipping. Its initial 0
 * collapses the scaled bounds to zero size.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using System.Globalization;
using IxvoTran.Pdf;

/// <summary>
/// Contains various internal helper methods 
/// used when exporting WPF elements.
/// </summary>
internal static class WpfDrawingConverter
{
		/// <summary>
		/// Backing field for scale. It is 0 until first set, and ClipImageToRegion multiplies it by
		/// 2 to get its pixel scale factor.
		/// </summary>
		private static double scaleValue;

		/// <summary>
		/// Uniform ScaleTransform kept in step with scaleValue by the scale setter. It holds
		/// Identity until scale is first assigned.
		/// </summary>
		private static Transform scaleTransformValue;

		/// <summary>
		/// A visual that is not a UIElement has no Visibility, so it counts as visible. Only
		/// Visibility.Visible returns true, so Hidden and Collapsed both return false. Only the
		/// element itself is checked, not its ancestors.
		/// </summary>
		public static bool IsElementVisible(Visual visual)
		{
				if (!(visual is UIElement)) {
						return true;
				}
				return (visual as UIElement).Visibility == Visibility.Visible;
		}

		/// <summary>
		/// Any exception while reading or serializing the visual's drawing is swallowed, and an
		/// empty string is returned in its place.
		/// </summary>
		public static string GetDrawingXaml(Visual visual)
		{
				string xaml = "";
				try {
						xaml = XamlWriter.Save(VisualTreeHelper.GetDrawing(visual));
				} catch (Exception) {
						xaml = "";
				}
				return xaml;
		}

		/// <summary>
		///  Clips the specified image with the specified graphics path
		/// </summary>
		/// <param name="image"> Image to clip </param>
		/// <param name="path"> Graphics path defining the clipping region </param>
		/// <param name="bounds"> Bounds of the graphics path.
		/// Used to calculate the dimensions of the
		/// transparent bitmap. </param>
		/// <param name="transparentColor"> Specifies the color of the image that should 
		/// be replaced with transparent pixels. </param>
		/// <returns> The clipped image </returns>
		public static System.Drawing.Image ClipImageToPath(System.Drawing.Image image, GraphicsPath path, RectangleF bounds, System.Drawing.Color transparentColor)
		{
				// The region is local to this call and is disposed after clipping. This matters
				// because ClipImageToRegion scales and translates the region in place.
				using (Region region = new Region(path))
					return ClipImageToRegion(image, region, bounds, transparentColor);
		}

		/// <summary>
		/// Draws the whole image stretched into a new 32-bit ARGB bitmap sized to the scaled
		/// bounds, clipped to the region. Unpainted and near-black translucent pixels are then made
		/// fully transparent. The passed region is transformed in place, so a caller should not
		/// reuse it afterwards. The caller owns the returned image.
		/// </summary>
		public static System.Drawing.Image ClipImageToRegion(System.Drawing.Image image, Region region, RectangleF bounds, System.Drawing.Color transparentColor)
		{
				Bitmap result = null;
				RectangleF scaledBounds = Rectangle.Empty;
				System.Drawing.Color pixel = System.Drawing.Color.Empty;
				// With no region, or with empty bounds below, there is nothing to clip against, so
				// an unclipped copy is returned.
				if (region == null) {
						return image.Clone() as System.Drawing.Image;
				}
				if (bounds.IsEmpty) {
						return image.Clone() as System.Drawing.Image;
				}
				// Example: scale 1.5 gives factor 3. Bounds (10,20,40,30) then scale to
				// (30,60,120,90), producing a 120 by 90 bitmap. The int casts truncate fractional
				// sizes.
				float scaleFactor = (float)scale * 2f;
				scaledBounds = ScaleRectangle(scaleFactor, bounds);
				result = new Bitmap((int)scaledBounds.Width, (int)scaledBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				// Copying the source resolution keeps the output's DPI metadata the same as the
				// input's.
				result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
				using (Graphics graphics = Graphics.FromImage(result)) {
						using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix()) {
								matrix.Scale(scaleFactor, scaleFactor);
								// Scaling first and then translating by the already scaled left
								// and top moves the region from bounds space into bitmap pixel
								// space. Translating before scaling would multiply the offsets as
								// well.
								region.Transform(matrix);
								region.Translate(-scaledBounds.Left, -scaledBounds.Top);
								graphics.SetClip(region, CombineMode.Intersect);
								// Only pixels inside the clip are painted. The rest keep the new
								// bitmap's zero ARGB value.
								graphics.DrawImage(image, 0, 0, scaledBounds.Width, scaledBounds.Height);
						}
				}
				// Pixels exactly matching transparentColor become fully transparent, including any
				// inside the clipped area.
				result.MakeTransparent(transparentColor);
				// Every pixel whose alpha is below 255 and whose RGB is all zero is forced to
				// Color.Transparent. GetPixel and SetPixel run once per pixel, so cost grows with
				// bitmap area.
				for (int x = 0; x < result.Width; x++) {
						for (int y = 0; y < result.Height; y++) {
								pixel = result.GetPixel(x, y);
								if (pixel.A < 255 && pixel.R == 0 && pixel.G == 0 && pixel.B == 0) {
										result.SetPixel(x, y, System.Drawing.Color.Transparent);
								}
						}
				}
				return result;
		}

		/// <summary>
		/// scale starts at 0 while scaleTransform starts as Identity, not a zero scale. The two
		/// agree only after scale is first assigned.
		/// </summary>
		static WpfDrawingConverter()
		{
				scaleValue = 0;
				scaleTransformValue = Transform.Identity;
		}

		/// <summary>
		/// Each assignment rebuilds scaleTransform as a uniform ScaleTransform of the new value.
		/// </summary>
		public static double scale
		{
				get { return scaleValue; }
				set
				{
						scaleValue = value;
						scaleTransformValue = new ScaleTransform(scaleValue, scaleValue);
				}
		}

		public static Transform scaleTransform
		{
				get { return scaleTransformValue; }
		}

    /// <summary>
    /// Scales both corners about the origin, so the location scales as well as the size. Example:
    /// factor 2 and rect (5,5,10,10) have corners (5,5) and (15,15), which become (10,10) and
    /// (30,30), giving (10,10,20,20).
    /// </summary>
    public static RectangleF ScaleRectangle(float scaleFactor, RectangleF rect)
    {
      PointF[] points = null;

      // Calculate the scaled dimensions of the PNG image
      using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
      {
        matrix.Scale(scaleFactor, scaleFactor);
        points = new PointF[] {
            new PointF(rect.Left, rect.Top), 
            new PointF(rect.Right, rect.Bottom)
        };
        matrix.TransformPoints(points);
      }

      return RectangleF.FromLTRB(points[0].X, points[0].Y,
          points[1].X, points[1].Y);
    }

    /// <summary>
    /// Works like ClipImageToRegion, with three differences. The clip comes from the given
    /// Graphics, the scale factor is passed in rather than read from scale, and black is the colour
    /// made transparent. The clip region is disposed when the method returns.
    /// </summary>
    public static System.Drawing.Image ClipImageToGraphicsClip(System.Drawing.Image image, RectangleF bounds, Graphics graphics, float scaleFactor)
    {
      Bitmap result = null;
      RectangleF scaledBounds = Rectangle.Empty;
      using Region clip = graphics.Clip;
      System.Drawing.Color pixel = System.Drawing.Color.Empty;

      if (clip == null)
      {
        return image.Clone() as System.Drawing.Image;
      }

      // An infinite clip means the Graphics clips nothing, so the image is copied unchanged.
      if (clip.IsInfinite(graphics))
      {
        return image.Clone() as System.Drawing.Image;
      }

      if (bounds.IsEmpty)
      {
        return image.Clone() as System.Drawing.Image;
      }

      // Calculate the scaled dimensions of the PNG image
      scaledBounds = ScaleRectangle(scaleFactor, bounds);

      // Example: factor 2 and bounds (4,4,50,25) give scaled bounds (8,8,100,50), so the bitmap is
      // 100 by 50 pixels.
      result = new Bitmap((int)scaledBounds.Width, (int)scaledBounds.Height,
          System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      result.SetResolution(image.HorizontalResolution, image.VerticalResolution);

      using (Graphics imageGraphics = Graphics.FromImage(result))
      {
        using System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
        matrix.Scale(scaleFactor, scaleFactor);
        // The clip is scaled and then shifted by the scaled top-left, which places it in the new
        // bitmap's pixel coordinates.
        clip.Transform(matrix);
        clip.Translate(-scaledBounds.Left, -scaledBounds.Top);

        imageGraphics.SetClip(clip, CombineMode.Intersect);
        imageGraphics.DrawImage(image, 0, 0, scaledBounds.Width, scaledBounds.Height);
      }

      // Any pixel of exactly Color.Black becomes transparent, including opaque black drawn from
      // the source image.
      result.MakeTransparent(System.Drawing.Color.Black);
      for (int x = 0; x < result.Width; x++)
      {
        for (int y = 0; y < result.Height; y++)
        {
          pixel = result.GetPixel(x, y);
          if (pixel.A < 255 && pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
          {
            result.SetPixel(x, y, System.Drawing.Color.Transparent);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Stretches the whole source to exactly width by height, ignoring aspect ratio. The result is
    /// 24-bit RGB with no alpha. Because the canvas is cleared to red first, transparent source
    /// pixels come out red.
    /// </summary>
    public static System.Drawing.Image ResizeImage(System.Drawing.Image image, int width, int height)
    {
      int sourceWidth = image.Width;
      int sourceHeight = image.Height;
      Bitmap result = new System.Drawing.Bitmap(width, height,
          System.Drawing.Imaging.PixelFormat.Format24bppRgb);
      result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
      Graphics graphics = System.Drawing.Graphics.FromImage(result);
      graphics.Clear(System.Drawing.Color.Red);
      graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
      graphics.DrawImage(image, new Rectangle(0, 0, width, height),
          new Rectangle(0, 0, sourceWidth, sourceHeight), GraphicsUnit.Pixel);
      graphics.Dispose();

      return result;
    }

    /// <summary>
    /// Maps the PageSize enum onto PageSizes values. Any value not listed falls back to A4.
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

      // Landscape swaps width and height. Every other orientation keeps the stored portrait size.
      if (orientation == PageOrientation.Landscape)
      {
        size = new SizeF(size.Height, size.Width);
      }

      return size;
    }

    /// <summary>
    /// Finds the center of a circle of radius radiusX through start and end. The center lies on the
    /// chord's perpendicular bisector, sqrt(r² − (chord/2)²) from the midpoint. If radiusX is less
    /// than half the chord, Math.Sqrt gets a negative argument and returns NaN, which carries into
    /// the center and both angles.
    /// </summary>
    public static void GetArcAngles(System.Windows.Point start, System.Windows.Point end, bool isLargeArc, bool isCounterclockwise, double radiusX, double radiusY, double rotationAngle, out System.Windows.Point center, out double startAngle, out double sweepAngle)
    {
      System.Windows.Point midPoint = new System.Windows.Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
      Vector chord = end - start;
      double halfLength = chord.Length / 2;
      // When the two flags are equal, the chord is rotated +90° as (−y, x); otherwise it is
      // rotated −90°. Example: chord (2,0) with equal flags gives (0,2), which normalizes to
      // (0,1).
      Vector normal = (isLargeArc == isCounterclockwise) ? new Vector(-chord.Y, chord.X) : new Vector(chord.Y, -chord.X);
      normal.Normalize();
      double distance = Math.Sqrt(radiusX * radiusX - halfLength * halfLength);
      center = midPoint + distance * normal;

      // Worked example: start (0,0), end (2,0), radiusX √2 and both flags false. Then halfLength
      // is 1, distance is 1 and center is (1,1). Start gives atan2(−1,−1), or −135°. End gives
      // −45°. The sweep is 45 − 135 = −90°.
      startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);
      sweepAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);
      if (isLargeArc)
      {
        // For a large arc, both radian angles are reflected to 2π minus their value before
        // conversion to degrees.
        startAngle = 2 * Math.PI - startAngle;
        sweepAngle = 2 * Math.PI - sweepAngle;
      }
      startAngle = startAngle * 180 / Math.PI;
      // The sweep is the difference of the end and start magnitudes after both are scaled by
      // 180/π, so it is zero when the two points sit at the same angle from the center.
      sweepAngle = Math.Abs(sweepAngle * 180 / Math.PI) - Math.Abs(startAngle);
    }

    /// <summary>
    /// Reduces the ellipse to a circle of radius radiusY by rotating the points by −rotationAngle
    /// and scaling x by radiusY/radiusX. It then solves the circle and maps the center back with
    /// the inverse matrix. The start and sweep angles stay in the reduced space. GetGeometryPaths
    /// uses this for every ArcSegment.
    /// </summary>
    public static void GetRotatedArcAngles(System.Windows.Point start, System.Windows.Point end, bool isLargeArc, bool isCounterclockwise, double radiusX, double radiusY, double rotationAngle, out System.Windows.Point center, out double startAngle, out double sweepAngle)
    {
      System.Windows.Media.Matrix matrix;

      // Apply rotation angle.
      matrix = new System.Windows.Media.Matrix();
      // Rotate and Scale each append to the matrix, so points are rotated first and then x is
      // scaled. Example: radiusX 4 and radiusY 2 halve x, turning the ellipse into a circle of
      // radius 2.
      matrix.Rotate(-rotationAngle);
      matrix.Scale(radiusY / radiusX, 1);
      start = matrix.Transform(start);
      end = matrix.Transform(end);

      System.Windows.Point midPoint = new System.Windows.Point(
        (start.X + end.X) / 2,
        (start.Y + end.Y) / 2);
      Vector chord = end - start;
      double halfLength = chord.Length / 2;
      // This test compares the flags directly, as GetArcAngles does.
      Vector normal;
      if (isLargeArc == isCounterclockwise)
      {
        normal = new Vector(
          -chord.Y, chord.X);
      }
      else
      {
        normal = new Vector(
          chord.Y, -chord.X);
      }
      normal.Normalize();
      // When the points are more than a diameter apart, the squared distance is zero or negative.
      // Distance is then clamped to 0, so the center sits at the chord midpoint instead of
      // becoming NaN.
      double squaredDistance = radiusY * radiusY - halfLength * halfLength;
      double distance = squaredDistance > 0 ? Math.Sqrt(squaredDistance) : 0;
      System.Windows.Point arcCenter = midPoint + distance * normal;

      double startRadians = Math.Atan2(
        start.Y - arcCenter.Y, start.X - arcCenter.X);
      double endRadians = Math.Atan2(
        end.Y - arcCenter.Y, end.X - arcCenter.X);

      // The smaller angle gets 2π added in two cases: a large arc whose raw gap is under π, or a
      // small arc whose gap is π or more. This makes the difference run the other way round.
      // Example: a small arc from 10° to 350° has a 340° gap, so start becomes 370° and the sweep
      // is −20°.
      if (isLargeArc == Math.Abs(endRadians - startRadians) < Math.PI)
      {
        if (startRadians < endRadians)
        {
          startRadians += 2 * Math.PI;
        }
        else
        {
          endRadians += 2 * Math.PI;
        }
      }

      // startAngle is taken before the counterclockwise normalization, so it keeps any 2π shift.
      // Because % keeps the dividend's sign, the result can be negative, and that is corrected
      // below.
      startAngle = (startRadians * 180 / Math.PI) % 360;
      if (isCounterclockwise)
      {
        // For counterclockwise arcs, negative radians are moved into [0, 2π) before the sweep is
        // taken. Example: −π/2 becomes 3π/2.
        startRadians = (startRadians < 0) ? 2 * Math.PI - Math.Abs(startRadians) : startRadians;
        endRadians = (endRadians < 0) ? 2 * Math.PI - Math.Abs(endRadians) : endRadians;
      }
      sweepAngle = ((endRadians - startRadians) * 180 / Math.PI) % 360;

      // This forces large arcs to sweep more than 180° and small arcs at most 180° by switching to
      // the complementary sweep of opposite sign. Example: a large arc with sweep 90 becomes −270.
      if (isLargeArc && Math.Abs(sweepAngle) < 180)
      {
        sweepAngle = -(360 - Math.Abs(sweepAngle)) * Math.Sign(sweepAngle);
      }
      else if (!isLargeArc && Math.Abs(sweepAngle) > 180)
      {
        sweepAngle = -(360 - Math.Abs(sweepAngle)) * Math.Sign(sweepAngle);
      }

      // A negative start is moved into 0 to 360. Example: −30 becomes 330.
      startAngle = (startAngle < 0) ? 360 - Math.Abs(startAngle) : startAngle;
      if (!isCounterclockwise)
      {
        // Clockwise arcs get a non-negative sweep. Example: −90 becomes 270. Counterclockwise
        // sweeps keep their sign.
        sweepAngle = (sweepAngle < 0) ? 360 - Math.Abs(sweepAngle) : sweepAngle;
      }

      // Revert scale and rotation angle.
      matrix.Invert();
      // The inverse of the combined rotate-and-scale matrix returns the center to the caller's
      // coordinates. WPF's Matrix.Invert throws when the matrix is singular, for example when
      // radiusY is 0.
      center = matrix.Transform(arcCenter);
    }

    /// <summary>
    /// Each edge is rounded to 15 fractional digits and then narrowed to float.
    /// </summary>
    public static RectangleF ToRectangleF(Rect rect)
    {
      return new RectangleF(
          (float)Math.Round(rect.Left, 15),
          (float)Math.Round(rect.Top, 15),
          (float)Math.Round(rect.Width, 15),
          (float)Math.Round(rect.Height, 15));
    }

    public static System.Drawing.Color ToDrawingColor(System.Windows.Media.Color color)
    {
      // Channels are copied one to one, so WPF alpha is preserved.
      return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
    }

    public static System.Drawing.Point ToDrawingPoint(System.Windows.Point point)
    {
      // The int casts truncate toward zero. Example: (2.7, −1.7) becomes (2, −1).
      return new System.Drawing.Point((int)point.X, (int)point.Y);
    }

    public static PointF ToDrawingPointF(System.Windows.Point point)
    {
      return new PointF((float)Math.Round(point.X, 15),
          (float)Math.Round(point.Y, 15));
    }

    /// <summary>
    /// Points are boxed into an ArrayList, and ToArray with the element type produces a typed
    /// array. An empty input gives an empty array.
    /// </summary>
    public static System.Drawing.Point[] ToDrawingPoints(System.Windows.Point[] points)
    {
      ArrayList list = new ArrayList();
      foreach (System.Windows.Point point in points)
      {
        list.Add(ToDrawingPoint(point));
      }
      return (list.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[]);
    }

    public static PointF[] ToDrawingPointFs(System.Windows.Point[] points)
    {
      ArrayList list = new ArrayList();
      foreach (System.Windows.Point point in points)
      {
        list.Add(ToDrawingPointF(point));
      }
      return (list.ToArray(typeof(PointF)) as PointF[]);
    }

    /// <summary>
    /// Passes empty bounds and the identity transform, so relative gradients fall back to the 100
    /// by 100 default box in CreateDrawingBrush.
    /// </summary>
    public static System.Drawing.Brush ToDrawingBrush(System.Windows.Media.Brush brush)
    {
      return CreateDrawingBrush(brush, System.Windows.Rect.Empty, System.Windows.Media.Transform.Identity);
    }

    /// <summary>
    /// A null brush gives null; otherwise the caller owns the returned GDI+ brush. Solid brushes
    /// keep their colour. Linear gradients keep only their first and last stop colours. Radial
    /// gradients become a solid of their first stop. DrawingBrush becomes a translucent solid of a
    /// pen colour. Every other brush type throws.
    /// </summary>
    public static System.Drawing.Brush CreateDrawingBrush(System.Windows.Media.Brush brush, System.Windows.Rect bounds, System.Windows.Media.Transform transform)
    {
      if (brush == null)
      {
        return null;
      }

      System.Drawing.Brush result = null;

      if (brush is SolidColorBrush)
      {
        result = new SolidBrush(ToDrawingColor((brush as SolidColorBrush).Color));
      }
      else if (brush is System.Windows.Media.LinearGradientBrush)
      {
        System.Windows.Media.LinearGradientBrush linearBrush = brush as System.Windows.Media.LinearGradientBrush;
        if (linearBrush != null)
        {
          // In absolute mode StartPoint and EndPoint are coordinates. In relative mode they are
          // fractions of the bounds.
          bool isAbsolute = (linearBrush.MappingMode == BrushMappingMode.Absolute);

          System.Windows.Media.Matrix matrix = transform.Value;
          // The bounds are mapped by the transform first, so relative gradient points land in
          // transformed space. Absolute points are used as given and are not transformed.
          // Empty bounds are replaced with a 100 by 100 box.
          if (bounds.IsEmpty)
          {
            bounds = new System.Windows.Rect(0, 0, 100, 100);
          }
          // Rect is a struct, so this changes only the local copy. It becomes the axis-aligned box
          // of the transformed bounds.
          bounds.Transform(matrix);

          // Example: bounds (10,20,200,100) with relative start (0.5,0) gives (10 + 0.5·200, 20 +
          // 0·100), which is (110,20).
          System.Windows.Point startPoint = isAbsolute ? linearBrush.StartPoint :
              new System.Windows.Point(
              bounds.X + linearBrush.StartPoint.X * bounds.Width,
              bounds.Y + linearBrush.StartPoint.Y * bounds.Height);
          System.Windows.Point endPoint = isAbsolute ? linearBrush.EndPoint :
              new System.Windows.Point(
              bounds.X + linearBrush.EndPoint.X * bounds.Width,
              bounds.Y + linearBrush.EndPoint.Y * bounds.Height);
          // Only GradientStops[0] and the last stop are read, so middle stops and stop offsets are
          // dropped. An empty stop collection makes these indexers throw.
          result = new System.Drawing.Drawing2D.LinearGradientBrush(
              ToDrawingPointF(startPoint),
              ToDrawingPointF(endPoint),
              ToDrawingColor(linearBrush.GradientStops[0].Color),
              ToDrawingColor(linearBrush.GradientStops[linearBrush.GradientStops.Count - 1].Color));
          ((System.Drawing.Drawing2D.LinearGradientBrush)result).Blend = new System.Drawing.Drawing2D.Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } };
        }
      }
      else if (brush is RadialGradientBrush)
      {
        // This returns at once with a solid brush of the first stop. An empty stop collection
        // throws here.
        return new SolidBrush(ToDrawingColor((brush as RadialGradientBrush).GradientStops[0].Color));
      }
      else if (brush is DrawingBrush)
      {
        // Black is kept whenever no pen is found in the drawing.
        System.Drawing.Color color = System.Drawing.Color.Black;
        DrawingBrush drawingBrush = brush as DrawingBrush;
        if (drawingBrush.Drawing is GeometryDrawing)
        {
          // A null pen leaves the colour black, as in the DrawingGroup branch.
          if ((drawingBrush.Drawing as GeometryDrawing).Pen != null)
          {
            using (global::System.Drawing.Pen drawingPen = ToDrawingPen((drawingBrush.Drawing as GeometryDrawing).Pen))
            {
              color = drawingPen.Color;
            }
          }
        }
        else if (drawingBrush.Drawing is DrawingGroup)
        {
          // Children are scanned in order, and the first GeometryDrawing with a non-null pen
          // supplies the colour.
          foreach (System.Windows.Media.Drawing drawing in (drawingBrush.Drawing as DrawingGroup).Children)
          {
            if (drawing is GeometryDrawing)
            {
              System.Windows.Media.Pen pen = (drawing as GeometryDrawing).Pen;
              if (pen != null)
              {
                using (global::System.Drawing.Pen drawingPen = ToDrawingPen(pen))
                {
                  color = drawingPen.Color;
                }
                break;
              }
            }
          }
        }
        else
        {
          // A DrawingBrush holding any other kind of Drawing throws, with the brush type placed
          // into the looked-up message.
          throw new Exception(String.Format(StringLookup.ip(32548), brush.GetType()));
        }

        // The pen colour's alpha is replaced with 50 out of 255, giving a translucent fill.
        color = System.Drawing.Color.FromArgb(50, color);
        result = new SolidBrush(color);
      }
      else
      {
        // Every other brush type throws, such as ImageBrush or VisualBrush.
        throw new Exception(String.Format(StringLookup.ip(32548), brush.GetType()));
      }

      return result;
    }

    /// <summary>
    /// Reads only Brush and Thickness from the WPF pen. A null pen gives null and a null brush
    /// gives a transparent pen. Width is copied without any transform scaling, and the caller owns
    /// the result.
    /// </summary>
    public static global::System.Drawing.Pen ToDrawingPen(System.Windows.Media.Pen pen)
    {
      if (pen == null)
      {
        return null;
      }

      global::System.Drawing.Pen result;
      if (pen.Brush == null)
      {
        result = new global::System.Drawing.Pen(System.Drawing.Color.Transparent);
      }
      else if (pen.Brush is SolidColorBrush)
      {
        result = new global::System.Drawing.Pen(ToDrawingColor(
            (pen.Brush as SolidColorBrush).Color));
      }
      else
      {
        // The temporary brush is disposed as soon as the pen has been constructed from it.
        using (global::System.Drawing.Brush drawingBrush = ToDrawingBrush(pen.Brush))
        {
          result = new global::System.Drawing.Pen(drawingBrush);
        }
      }

      result.Width = (float)pen.Thickness;
      return result;
    }

    /// <summary>
    /// Works like ToDrawingPen, but the brush is built with the given bounds and transform. The
    /// width is scaled by how the transform stretches the Y axis.
    /// </summary>
    public static global::System.Drawing.Pen CreateDrawingPen(System.Windows.Media.Pen pen, System.Windows.Rect bounds, System.Windows.Media.Transform transform)
    {
      if (pen == null)
      {
        return null;
      }

      global::System.Drawing.Pen result;
      if (pen.Brush == null)
      {
        result = new global::System.Drawing.Pen(System.Drawing.Color.Transparent);
      }
      else if (pen.Brush is SolidColorBrush)
      {
        result = new global::System.Drawing.Pen(ToDrawingColor(
            (pen.Brush as SolidColorBrush).Color));
      }
      else
      {
        using (global::System.Drawing.Brush drawingBrush = CreateDrawingBrush(pen.Brush, bounds, transform))
        {
          result = new global::System.Drawing.Pen(drawingBrush);
        }
      }

      // Example: thickness 2 under ScaleTransform(3,3) maps unit Y to (0,3), which has length 3,
      // so the width is 6.
      result.Width = (float)(pen.Thickness * GetTransformScale(transform));
      return result;
    }

    /// <summary>
    /// Returns the length of the transformed unit Y vector. Translation cancels because both points
    /// shift equally. Only the Y axis is measured, so ScaleTransform(4,1) gives 1.
    /// </summary>
    private static double GetTransformScale(System.Windows.Media.Transform transform)
    {
      // Transform the unit vector of the Y axis
      System.Windows.Point origin = transform.Transform(new System.Windows.Point(0, 0));
      System.Windows.Point unitY = transform.Transform(new System.Windows.Point(0, 1));

      // Calculate the transformed length
      double dx = origin.X - unitY.X;
      double dy = origin.Y - unitY.Y;
      return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// M11, M12, M21, M22, OffsetX and OffsetY fill the six GDI+ matrix elements in the same order,
    /// each narrowed to float.
    /// </summary>
    public static System.Drawing.Drawing2D.Matrix ToDrawingMatrix(System.Windows.Media.Matrix matrix)
    {
      return new System.Drawing.Drawing2D.Matrix(
          (float)matrix.M11, (float)matrix.M12,
          (float)matrix.M21, (float)matrix.M22,
          (float)matrix.OffsetX, (float)matrix.OffsetY);
    }

    public static System.Drawing.Drawing2D.Matrix TransformToDrawingMatrix(System.Windows.Media.Transform transform)
    {
      // A null transform maps to the identity matrix. The caller disposes the returned matrix.
      return ToDrawingMatrix((transform == null) ? System.Windows.Media.Matrix.Identity : transform.Value);
    }

    /// <summary>
    /// Only the drawing's Geometry is used. Its pen and brush play no part here.
    /// </summary>
    public static GraphicsPath[] GetDrawingPaths(GeometryDrawing drawing, System.Windows.Media.Transform transform)
    {
      return GetGeometryPaths(drawing.Geometry, transform);
    }

    /// <summary>
    /// Returns a single path for ellipse and line geometries, and one GraphicsPath per figure for
    /// path and stream geometries. Each path has the transform applied, and the caller owns all
    /// returned paths. Other geometry types, such as GeometryGroup, throw.
    /// </summary>
    public static GraphicsPath[] GetGeometryPaths(System.Windows.Media.Geometry geometry, System.Windows.Media.Transform transform)
    {
      GraphicsPath path = new GraphicsPath();
      System.Windows.Point current = new System.Windows.Point(0, 0);
      System.Windows.Point next = new System.Windows.Point(0, 0);
      ArrayList paths = new System.Collections.ArrayList();
      if (geometry is RectangleGeometry)
      {
        // Flattening turns a rectangle into a PathGeometry, so it is handled by the figure branch
        // below.
        geometry = geometry.GetFlattenedPathGeometry();
      }

      if (geometry is EllipseGeometry)
      {
        EllipseGeometry ellipse = geometry as EllipseGeometry;
        // The ellipse is rebuilt from its bounding box as an axis-aligned GDI+ ellipse.
        path.AddEllipse(ToRectangleF(ellipse.Bounds));
        if (transform != null)
        {
          using (System.Drawing.Drawing2D.Matrix gdiMatrix = TransformToDrawingMatrix(transform))
          {
            path.Transform(gdiMatrix);
          }
        }
        paths.Add(path);
      }
      else if (geometry is LineGeometry)
      {
        LineGeometry line = geometry as LineGeometry;
        path.AddLine(ToDrawingPointF(line.StartPoint), ToDrawingPointF(line.EndPoint));
        if (transform != null)
        {
          using (System.Drawing.Drawing2D.Matrix gdiMatrix = TransformToDrawingMatrix(transform))
          {
            path.Transform(gdiMatrix);
          }
        }
        paths.Add(path);
      }
      else if (geometry is PathGeometry || geometry is StreamGeometry)
			{
				// StreamGeometry exposes no figures, so its path markup is written out and parsed
				// back. The invariant culture keeps '.' as the decimal separator whatever the
				// thread's culture.
				PathFigureCollection figures = (geometry is PathGeometry)
					? (geometry as PathGeometry).Figures
					: PathFigureCollection.Parse(geometry.ToString(System.Globalization.CultureInfo.InvariantCulture));

        foreach (PathFigure figure in figures)
        {
          // current tracks the pen position, because GDI+ needs an explicit start point for each
          // line, arc and Bezier.
          current = figure.StartPoint;
          foreach (PathSegment segment in figure.Segments)
          {
            if (segment is LineSegment)
            {
              next = ((LineSegment)segment).Point;
              path.AddLine(ToDrawingPointF(current), ToDrawingPointF(next));
              current = next;
            }
            else if (segment is PolyLineSegment)
            {
              // current is placed first so that the polyline's first line starts from the pen
              // position.
              ArrayList polyPoints = new System.Collections.ArrayList() { current };
              polyPoints.AddRange(((PolyLineSegment)segment).Points);
              PointF[] drawingPoints = ToDrawingPointFs(
                  polyPoints.ToArray(typeof(System.Windows.Point)) as
                  System.Windows.Point[]);
              // AddLines leaves the figure open, so a polyline comes out as connected lines that
              // start from the current point.
              path.AddLines(drawingPoints);
              // The segment's last point becomes the new pen position. A polyline with no points
              // would throw here.
              current = ((PolyLineSegment)segment).Points[((PolyLineSegment)segment).
                  Points.Count - 1];
            }
            else if (segment is ArcSegment)
            {
              // Get the center of ellipsis.
              System.Windows.Point center = new System.Windows.Point(0, 0);
              double startAngle = 0;
              double sweepAngle = 0;
              // Converts the arc to a center and GDI+ degree angles. The bounding box below is
              // then built around that center using Size.Width and Size.Height as radii.
              GetRotatedArcAngles(
                  current,
                  ((ArcSegment)segment).Point,
                  ((ArcSegment)segment).IsLargeArc,
                  ((ArcSegment)segment).SweepDirection == SweepDirection.Counterclockwise,
                  ((ArcSegment)segment).Size.Width,
                  ((ArcSegment)segment).Size.Height,
                  ((ArcSegment)segment).RotationAngle,
                  out center,
                  out startAngle,
                  out sweepAngle);

              // Calculate arc rectangle bounds and add arc to figure.
              Rect arcBounds = new Rect(
                  center.X - ((ArcSegment)segment).Size.Width,
                  center.Y - ((ArcSegment)segment).Size.Height,
                  ((ArcSegment)segment).Size.Width * 2,
                  ((ArcSegment)segment).Size.Height * 2);
              // Example: center (50,40) and size (20,10) give arc bounds (30,30,40,20).
              path.AddArc(ToRectangleF(arcBounds), (float)startAngle, (float)sweepAngle);

              current = ((ArcSegment)segment).Point;
            }
            else if (segment is BezierSegment)
            {
              // The current point is the curve's start, and Point1 to Point3 are its two control
              // points and its end.
              path.AddBezier(
                  ToDrawingPointF(current), ToDrawingPointF(((BezierSegment)segment).Point1),
                  ToDrawingPointF(((BezierSegment)segment).Point2), ToDrawingPointF(((BezierSegment)segment).Point3));
              current = ((BezierSegment)segment).Point3;
            }
            else if (segment is PolyBezierSegment)
            {
              System.Windows.Media.PointCollection bezierPoints = ((PolyBezierSegment)segment).Points;
              // Points are used three at a time, and i < Count − 2 guarantees i + 2 is valid.
              // Example: with 7 points, i takes 0 and 3, giving two curves, and the seventh point
              // is ignored.
              for (int i = 0; i < bezierPoints.Count - 2; i += 3)
              {
                path.AddBezier(ToDrawingPointF(current),
                    ToDrawingPointF(bezierPoints[i + 0]), ToDrawingPointF(bezierPoints[i + 1]), ToDrawingPointF(bezierPoints[i + 2]));
                current = bezierPoints[i + 2];
              }
            }
            else
            {
              // Segment types not handled above throw, such as QuadraticBezierSegment and
              // PolyQuadraticBezierSegment.
              throw new Exception(StringLookup.ip(32749));
            }
          }
          if (figure.IsClosed)
          {
            // CloseFigure joins the end of the subpath back to its start, matching WPF IsClosed.
            path.CloseFigure();
          }
          if (transform != null)
          {
            using (System.Drawing.Drawing2D.Matrix gdiMatrix = TransformToDrawingMatrix(transform))
            {
              // The transform is applied per figure, after the figure is complete and closed.
              path.Transform(gdiMatrix);
            }
          }
          paths.Add(path);
          // A fresh path is started so that each figure comes out as its own GraphicsPath.
          path = new GraphicsPath();
        }
      }
      else
      {
        // Unsupported geometry types throw, with the type name placed into the looked-up message.
        throw new Exception(String.Format(
            StringLookup.ip(32644), geometry.GetType()));
      }

      // The ArrayList is converted to a typed GraphicsPath array.
      return (paths.ToArray(typeof(GraphicsPath)) as GraphicsPath[]);
    }
}
