/*
 * Converts WPF drawing objects (brushes, pens, geometries, colours, points, rectangles and
 * transforms) into their System.Drawing counterparts, and clips or resizes GDI+ bitmaps.
 * GetGeometryPath replays path figures into a GraphicsPath and sends arc segments through
 * ConvertArcEndpointToCenter, while CreateDrawingBrush and CreateDrawingPen map fills and strokes
 * against a bounding box and transform. All state is static and shared: scale multiplies pen
 * widths and the clip resolution, DrawingBrushReplacement swaps drawing brushes for a hatch, and
 * _bitmaps holds every bitmap ToBitmap makes until DisposeCachedImages frees them. Set scale
 * before converting pens or clipping images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Point = System.Windows.Point;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;
using Matrix = System.Drawing.Drawing2D.Matrix;
#nullable disable

static class WpfToGdiConverter
{
	/// <summary>
	/// Starts at 0 while _scaleTransform starts as the identity, so the two disagree until the
	/// scale setter first runs, and pen widths computed before then come out 0.
	/// </summary>
	static double _scale = 0;
	static Transform _scaleTransform = Transform.Identity;
	#region Scale
	public static double scale
	{
		get { return _scale; }
		// Every assignment rebuilds the uniform transform, so scaleTransform always matches the
		// last value set; a value of 2 gives ScaleTransform(2, 2).
		set {
			_scale = value;
			_scaleTransform = new ScaleTransform(_scale, _scale);
		}
	}
	public static System.Windows.Media.Transform scaleTransform
	{
		get { return _scaleTransform; }
	}
	#endregion

	/// <summary>
	/// When set, CreateDrawingBrush turns every DrawingBrush into a white-on-black HatchBrush; the
	/// enum is cast by number, so its values have to line up with
	/// System.Drawing.Drawing2D.HatchStyle.
	/// </summary>
	internal static IxvoTran.Diagramming.Wpf.HatchStyle? DrawingBrushReplacement { get; set; }

	#region Visability

	/// <summary>
	/// Checks only the element's own Visibility, so Hidden and Collapsed both give false, an
	/// element inside a collapsed parent still gives true, and any Visual that is not a UIElement
	/// counts as visible.
	/// </summary>
	public static bool IsElementVisible(Visual visual)
	{
		if (visual is System.Windows.UIElement)
			return (visual as System.Windows.UIElement).Visibility == System.Windows.Visibility.Visible;
		return true;
	}

	#endregion

	#region Visual To XAML

	/// <summary>
	/// Any exception while getting or serializing the drawing yields an empty string, so callers
	/// cannot tell a failure from empty output.
	/// </summary>
	public static string SaveDrawingAsXaml(Visual visual)
	{
		try
		{
			return System.Windows.Markup.XamlWriter.Save(System.Windows.Media.VisualTreeHelper.GetDrawing(visual));
		}
		catch (Exception)
		{
			return string.Empty;
		}
	}

	#endregion

	#region Transforms,Brushes and other stuf
#region internal bitmap clipping with region
	/// <summary>
	/// The path is wrapped in a temporary Region that is disposed once the clipped copy exists, so
	/// the caller's path is not scaled or moved.
	/// </summary>
	public static System.Drawing.Image ClipImageToPath(Image image, GraphicsPath path, RectangleF bounds, Color transparencyColor)
	{
		using (Region region = new Region(path))
			return ClipImageToRegion(image, region, bounds, transparencyColor);
	}

	/// <summary>
	/// Renders the image stretched over bounds at twice the current scale, keeps only the pixels
	/// inside the region, and returns a new 32-bit ARGB bitmap that the caller owns. The region
	/// passed in is scaled and translated in place, so afterwards it is no longer in its original
	/// coordinates. A null region or empty bounds returns an unclipped clone instead.
	/// </summary>
	public static System.Drawing.Image ClipImageToRegion(Image image, System.Drawing.Region region, RectangleF bounds, Color transparencyColor)
	{
		Bitmap result = null;
		RectangleF roundedBounds = RectangleF.Empty;
		Color transparentPixelColor = Color.Empty;
#region Basic Validation
		if (region == null)
			return image.Clone() as Image;
		if (bounds.IsEmpty)
			return image.Clone() as Image;
		#endregion
		// Example: with scale 1 the factor is 2, so bounds (10, 5, 30, 20) become (20, 10, 60, 40)
		// and the result is a 60 by 40 bitmap. With scale still at its initial 0 the size is 0 by
		// 0, which the Bitmap constructor rejects.
		float scale = (float)WpfToGdiConverter.scale * 2;
		roundedBounds = ScaleRectangle(scale, bounds);

		result = new Bitmap((int)roundedBounds.Width, (int)roundedBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		using (Graphics tempGraphics = Graphics.FromImage(result))
		{
			using (Matrix scaleMatrix = new Matrix())
			{
				scaleMatrix.Scale(scale, scale);
				region.Transform(scaleMatrix);
			}
			// The region was scaled by the same factor as the bounds and is now shifted so the
			// scaled top-left lands at the bitmap origin; in the example the region point (10, 5)
			// goes to (20, 10) and then to (0, 0).
			region.Translate(-roundedBounds.Left, -roundedBounds.Top);
			tempGraphics.SetClip(region, CombineMode.Intersect);
			// The whole image is stretched over the bitmap, so it is expected to show exactly the
			// area of bounds already.
			tempGraphics.DrawImage(image, 0, 0, roundedBounds.Width, roundedBounds.Height);
		}

		// After the key colour is cleared, every pixel that is not fully opaque and has black RGB
		// is set to Color.Transparent. This includes the never-drawn pixels outside the clip,
		// which start as zero. GetPixel and SetPixel run once per pixel, so the cost grows with
		// width times height.
		result.MakeTransparent(transparencyColor);
		for (int x = 0; x < result.Width; x++)
		{
			for (int y = 0; y < result.Height; y++)
			{
				transparentPixelColor = result.GetPixel(x, y);
				if (transparentPixelColor.A < 255 && transparentPixelColor.R == 0 && transparentPixelColor.G == 0 && transparentPixelColor.B == 0)
					result.SetPixel(x, y, Color.Transparent);
			}
		}
		return result;
	}
	#endregion

	/// <summary>
	/// Scales about the origin by transforming the top-left and bottom-right corners, so position
	/// and size both grow; factor 2 turns (10, 5, 30, 20) into LTRB (20, 10, 80, 50), a 60 by 40
	/// rectangle.
	/// </summary>
	public static RectangleF ScaleRectangle(float zizeSacleFactor, RectangleF bounds)
	{
		PointF[] points = null;
		using (Matrix scale = new Matrix())
		{
			scale.Scale(zizeSacleFactor, zizeSacleFactor);
			// create points representing the bounds of the rectangle region for later transformation
			points = new PointF[]{
                new PointF(bounds.Left, bounds.Top),
                new PointF(bounds.Right, bounds.Bottom),
            };
			//transform the points representing the bounds by a scaling matrix defined by scale
			scale.TransformPoints(points);
		}
		return RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
	}
#region internal bitmap clipping with region
	/// <summary>
	/// Follows the same clip-and-stretch steps as ClipImageToRegion, but takes the clip from the
	/// graphics object, uses factor directly without scale, and always keys out black. An infinite
	/// clip, which clips nothing, returns a clone, as a missing clip or empty bounds do. Example:
	/// factor 1.5 and bounds (0, 0, 40, 20) give a 60 by 30 bitmap.
	/// </summary>
	public static System.Drawing.Image CropImageByClip(Image image, RectangleF bounds, Graphics graphics, float factor)
	{
		Bitmap result = null;
		RectangleF roundedBounds = RectangleF.Empty;
		using System.Drawing.Region region = graphics.Clip;
		Color transparentPixelColor = Color.Empty;
#region Basic Validation
		if (region == null)
			return image.Clone() as Image;
		if (region.IsInfinite(graphics))
			return image.Clone() as Image;
		if (bounds.IsEmpty)
			return image.Clone() as Image;
		#endregion
		roundedBounds = ScaleRectangle(factor, bounds);
		result = new Bitmap((int)roundedBounds.Width, (int)roundedBounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		using (Graphics tempGraphics = Graphics.FromImage(result))
		{
			using Matrix scaleMatrix = new Matrix();
			scaleMatrix.Scale(factor, factor);
			// The clip is scaled by factor and shifted to the bitmap origin exactly as the bounds
			// were, so the clip and the stretched image line up.
			region.Transform(scaleMatrix);
			region.Translate(-roundedBounds.Left, -roundedBounds.Top);
			tempGraphics.SetClip(region, CombineMode.Intersect);
			tempGraphics.DrawImage(image, 0, 0, roundedBounds.Width, roundedBounds.Height);
		}

		result.MakeTransparent(Color.Black);
		for (int x = 0; x < result.Width; x++)
		{
			for (int y = 0; y < result.Height; y++)
			{
				transparentPixelColor = result.GetPixel(x, y);
				if (transparentPixelColor.A < 255 && transparentPixelColor.R == 0 && transparentPixelColor.G == 0 && transparentPixelColor.B == 0)
					result.SetPixel(x, y, Color.Transparent);
			}
		}
		return result;
	}
	#endregion



	/// <summary>
	/// Stretches the whole image onto a new width by height bitmap with bicubic interpolation,
	/// ignoring aspect ratio; a 200 by 100 image resized to 50 by 50 is squeezed fourfold
	/// horizontally and twofold vertically.
	/// </summary>
	public static Image ResizeImage(Image image, int width, int height)
	{
		int originalWidth = image.Width;
		int originalHeight = image.Height;
		Bitmap result = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
		result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
		Graphics gfx = Graphics.FromImage(result);
		// The 24-bit target has no alpha channel, so transparent or translucent source pixels end
		// up blended over this red fill.
		gfx.Clear(Color.Red);
		gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
		gfx.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, originalWidth, originalHeight), GraphicsUnit.Pixel);
		gfx.Dispose();
		return result;
	}

	/// <summary>
	/// Finds the center of a circular arc of radius r1 through start and end. The center is offset
	/// from the chord midpoint along a perpendicular by sqrt(r1² - (chord/2)²), and the method
	/// returns a start angle and a sweep in degrees. Example: start (0, 0), end (2, 0), r1 √2 and
	/// both flags false give the perpendicular (0, -1) and an offset of 1. The center is (1, -1),
	/// the angles are 135° and 45°, and the returned sweep is 45 - 135 = -90.
	/// </summary>
	public static void GetArcCenterAndAngles(Point start, Point end, bool sweep, bool isLargeArc, double r1, double r2, double def,
	out Point center, out double startAngle, out double endAngle)
	{
		Point mean = new Point(
			(start.X + end.X) / 2,
			(start.Y + end.Y) / 2);


		Vector startend = end - start;
		double startEndLength = startend.Length / 2;

		//perpendicular direction
		Vector perpendicular = (sweep != isLargeArc) ?
			new Vector(-startend.Y, startend.X) : new Vector(startend.Y, -startend.X);
		perpendicular.Normalize();

		//bisector length

		double bisectorLength = Math.Sqrt(r1 * r1 - startEndLength * startEndLength);

		center = mean + bisectorLength * perpendicular;

		startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);

		endAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);

		if (sweep)
		{
			// Mirrors both angles for the opposite direction, so π/4 becomes 7π/4, before they are
			// turned into degrees.
			startAngle = 2 * Math.PI - startAngle;
			endAngle = 2 * Math.PI - endAngle;
		}

		startAngle = startAngle * 180 / Math.PI;
		// The end value becomes a sweep, the difference of the absolute end and start angles in
		// degrees, not an absolute end angle.
		endAngle = Math.Abs(endAngle * 180 / Math.PI) - Math.Abs(startAngle);


	}

	/// <summary>
	/// Converts an SVG-style endpoint arc into a center, a start angle and a signed sweep in
	/// degrees, as GraphicsPath.AddArc takes them. The points are rotated by -rotAngle and their x
	/// is scaled by r2/r1, which turns an ellipse with radii r1 and r2 into a circle of radius r2.
	/// The center is found on that circle and mapped back through the inverse matrix, while the
	/// angles stay in the circle's space.
	/// </summary>
	public static void ConvertArcEndpointToCenter(Point start, Point end, bool sweep, bool isLargeArc, double r1, double r2,
		double rotAngle, out Point center, out double startAngle, out double endAngle)
	{
		#region rot
		System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix();
		matrix.Rotate(-rotAngle);
		// Example: r1 4 and r2 2 halve every x, so an ellipse 8 wide and 4 high becomes a circle
		// of diameter 4.
		matrix.Scale(r2 / r1, 1.0);
		start = matrix.Transform(start);
		end = matrix.Transform(end);
		#endregion

		Point mean = new Point(
			(start.X + end.X) / 2,
			(start.Y + end.Y) / 2);


		Vector startend = end - start;
		double startEndLength = startend.Length / 2;

		//perpendicular direction
		Vector perpendicular;
		// The two flags choose which side of the chord the center lies on; changing either one
		// moves the center to its mirror position across the chord.
		if (sweep == isLargeArc)
			perpendicular = new Vector(-startend.Y, startend.X);
		else
			perpendicular = new Vector(startend.Y, -startend.X);

		// When start equals end the chord has zero length, and normalizing it gives a vector of
		// NaN components.
		perpendicular.Normalize();

		//bisector length

		double diff = (r2 * r2 - startEndLength * startEndLength);

		// Avoid computation error.
		double perpLength = diff > 0 ? Math.Sqrt(diff) : 0;

		// Example: start (0, 0), end (2, 0), r1 = r2 = 1 and no rotation give a half chord of 1
		// and diff 0, so the center is the midpoint (1, 0). With end (4, 0) instead, diff is -3
		// and is clamped to 0, so the center is again the midpoint, (2, 0).
		center = mean + perpLength * perpendicular;

		startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);

		endAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);

		// When sweep matches whether the raw angles are less than half a turn apart, the smaller
		// angle is raised by 2π so the difference runs the other way round. In the first example
		// above the angles are π and 0, exactly π apart, so with sweep false the end becomes 2π
		// and the sweep is 180°.
		if (sweep == (Math.Abs(endAngle - startAngle) < Math.PI))
		{
			if (startAngle < endAngle)
				startAngle += 2 * Math.PI;
			else
				endAngle += 2 * Math.PI;
		}

		// C# % keeps the sign of the dividend, so both values stay between -360 and 360 instead of
		// being wrapped into 0 to 360.
		endAngle = ((endAngle - startAngle) * 180 / Math.PI) % 360;
		startAngle = ((startAngle * 180 / Math.PI) % 360);
		// The sign is then set from isLargeArc alone: positive (clockwise for AddArc) when it is
		// false, negative when it is true; in the example a false flag keeps 180 and a true one
		// gives -180.
		if (!isLargeArc && endAngle < 0)
			endAngle = -endAngle;
		else if (isLargeArc && endAngle > 0)
			endAngle = -endAngle;

		matrix.Invert();
		center = matrix.Transform(center);
	}



#region Convertion Transforms
	/// <summary>
	/// Maps only the top-left and bottom-right corners, and a Rect built from two points spans
	/// between them. A 90° rotation of (0, 0, 2, 1) sends (2, 1) to (-1, 2) and yields (-1, 0, 1,
	/// 2).
	/// </summary>
	public static RectangleF TransformToRectangleF(Rect rect, Transform transform)
	{
		if (transform != null)
			rect = new Rect(transform.Transform(rect.TopLeft), transform.Transform(rect.BottomRight));
		return ToRectangleF(rect);
	}


	/// <summary>
	/// Rounds each value to 15 fractional digits, the most Math.Round accepts, before narrowing to
	/// float.
	/// </summary>
	public static RectangleF ToRectangleF(Rect rect)
	{
		return new RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15), (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
	}
#endregion
#region  Convertion Points,Fonts and Colors to Emf+ format

	/// <summary>
	/// Copies the four 8-bit channels unchanged, so a colour with alpha 128 stays at alpha 128.
	/// </summary>
	public static Color ToDrawingColor(System.Windows.Media.Color wpfColor)
	{
		return Color.FromArgb((int)wpfColor.A, (int)wpfColor.R, (int)wpfColor.G, (int)wpfColor.B);
	}

	/// <summary>
	/// The casts truncate toward zero, so (2.9, -1.7) becomes (2, -1).
	/// </summary>
	public static System.Drawing.Point ToDrawingPoint(System.Windows.Point point)
	{
		return new System.Drawing.Point((int)point.X, (int)point.Y);
	}

	public static PointF ToDrawingPointF(System.Windows.Point point)
	{
		return new PointF((float)Math.Round(point.X, 15), (float)Math.Round(point.Y, 15));
	}

	public static System.Drawing.Point[] ToDrawingPoints(System.Windows.Point[] points)
	{
		ArrayList output = new ArrayList();
		foreach (System.Windows.Point point in points)
			output.Add(ToDrawingPoint(point));
		return output.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
	}

	public static PointF[] ToDrawingPointFs(System.Windows.Point[] points)
	{
		ArrayList output = new ArrayList();
		foreach (System.Windows.Point point in points)
			output.Add(ToDrawingPointF(point));
		return output.ToArray(typeof(PointF)) as PointF[];
	}
#endregion
#region Convertion of Brushes & Pen
	/// <summary>
	/// With an empty box, relative gradients are laid out over a 100 by 100 square, and the
	/// identity transform leaves them there.
	/// </summary>
	public static System.Drawing.Brush ToDrawingBrush(System.Windows.Media.Brush wpfBrush)
	{
		return CreateDrawingBrush(wpfBrush, Rect.Empty, Transform.Identity);
	}


	/// <summary>
	/// Maps one WPF brush to a new GDI+ brush owned by the caller; null gives null. Solid colours
	/// ignore box and transform, and image brushes become textures of the whole image, ignoring
	/// viewport and stretch. Gradients keep only their first and last stops, except radial ones
	/// with more than two. A DrawingBrush becomes the replacement hatch or a translucent tint, and
	/// any other brush type throws.
	/// </summary>
	public static System.Drawing.Brush CreateDrawingBrush(System.Windows.Media.Brush wpfBrush, Rect boundingBox, Transform transform)
	{
		if (wpfBrush == null)
			return null;

		if (wpfBrush is SolidColorBrush)
		{
			SolidColorBrush scb = wpfBrush as SolidColorBrush;
			return new SolidBrush(ToDrawingColor(scb.Color));
		}
		else
		{
			ImageBrush image = wpfBrush as ImageBrush;
			if (image != null)
				return new TextureBrush(ToBitmap(image.ImageSource as BitmapSource));// texture it
			else
			{
				System.Windows.Media.LinearGradientBrush linearBrush = wpfBrush as System.Windows.Media.LinearGradientBrush;
				if (linearBrush != null)
				{
					// Relative points are fractions of the transformed box: with the 100 by 100
					// default, an identity transform, StartPoint (0, 0.5) and EndPoint (1, 0.5)
					// give (0, 50) to (100, 50). Absolute points are used as given, without the
					// transform.
					bool isAbsolute = linearBrush.MappingMode == BrushMappingMode.Absolute;
					System.Windows.Media.Matrix m = transform.Value;
					// An empty box, as passed by ToDrawingBrush, is replaced with a 100 by 100
					// square, as for radial brushes.
					if (boundingBox.IsEmpty)
						boundingBox = new Rect(0, 0, 100, 100);
					// Rect.Transform replaces the box with the axis-aligned bounds of its
					// transformed corners, so a rotation makes it larger.
					boundingBox.Transform(m);
					Point start = isAbsolute ? linearBrush.StartPoint : new Point(boundingBox.X + linearBrush.StartPoint.X * boundingBox.Width, boundingBox.Y + linearBrush.StartPoint.Y * boundingBox.Height);
					Point end = isAbsolute ? linearBrush.EndPoint : new Point(boundingBox.X + linearBrush.EndPoint.X * boundingBox.Width, boundingBox.Y + linearBrush.EndPoint.Y * boundingBox.Height);
					// Stops are taken by their position in the collection, not by Offset, and the
					// blend is a plain linear ramp from the first colour to the last, so middle
					// stops are dropped.
					return new System.Drawing.Drawing2D.LinearGradientBrush(
						ToDrawingPointF(start),
						ToDrawingPointF(end),
						ToDrawingColor(linearBrush.GradientStops[0].Color),
						ToDrawingColor(linearBrush.GradientStops[linearBrush.GradientStops.Count - 1].Color))
					{
						Blend = new Blend() { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } }
					};
				}
				else
				{
					RadialGradientBrush radialBrush = wpfBrush as RadialGradientBrush;
					if (radialBrush != null)
					{
						int count = radialBrush.GradientStops.Count;

						Rect boundingRectangle = boundingBox;
						if (boundingRectangle.IsEmpty)
							boundingRectangle = new Rect(0, 0, 100, 100);

						System.Windows.Media.Matrix m = transform.Value;
						boundingRectangle.Transform(m);
						GraphicsPath path = new GraphicsPath();
						// The gradient fills the ellipse inscribed in the transformed box; only
						// Center is used, not RadiusX, RadiusY or GradientOrigin.
						path.AddEllipse(ToRectangleF(boundingRectangle));

						PathGradientBrush brush = new PathGradientBrush(path);
						path.Dispose();
						brush.CenterColor = ToDrawingColor(radialBrush.GradientStops[0].Color);

						brush.SurroundColors = new Color[] { ToDrawingColor(radialBrush.GradientStops[count - 1].Color) };

						brush.CenterPoint = ToDrawingPointF(radialBrush.MappingMode == BrushMappingMode.Absolute ? radialBrush.Center : new Point(boundingRectangle.X + radialBrush.Center.X * boundingRectangle.Width, boundingRectangle.Y + radialBrush.Center.Y * boundingRectangle.Height));

						if (count > 2) // wpf supports more than 2 stops, but pathgradientbrush has only 2 colors to begin and end with
						{
							// InterpolationColors overrides CenterColor and SurroundColors with
							// every stop at its offset, in reverse order since blend position 0 is
							// the boundary; the end positions are pinned to 0 and 1.
							ColorBlend blend = new ColorBlend();
							blend.Colors = new Color[count];
							blend.Positions = new float[count];

							for (int i = 0; i < count; ++i)
							{
								blend.Colors[i] = ToDrawingColor(radialBrush.GradientStops[count - 1 - i].Color);
								// Example: stops red at 0, green at 0.4 and blue at 1 give colours
								// blue, green and red at positions 0, 0.6 and 1.
								blend.Positions[i] = (float)(1 - radialBrush.GradientStops[count - 1 - i].Offset);
							}
							blend.Positions[0] = 0f;
							blend.Positions[count - 1] = 1f;
							brush.InterpolationColors = blend;
						}

						return brush;
					}
					else if (wpfBrush is DrawingBrush)
					{
						if (WpfToGdiConverter.DrawingBrushReplacement.HasValue)
						{
							return new HatchBrush((System.Drawing.Drawing2D.HatchStyle)WpfToGdiConverter.DrawingBrushReplacement.Value, System.Drawing.Color.White, System.Drawing.Color.Black);
						}
						else
						{
							System.Drawing.Color color = System.Drawing.Color.Black;
							DrawingBrush db = wpfBrush as DrawingBrush;
							// Without a replacement hatch, the tint takes the colour of the
							// drawing's pen, or of the first pen found on a GeometryDrawing
							// directly inside a group, and falls back to black; nested groups are
							// not searched.
							if (db.Drawing is GeometryDrawing)
							{
								var pen = (db.Drawing as GeometryDrawing).Pen;
								if (pen != null)
								{
									color = ToDrawingPen(pen).Color;
								}
							}
							else if (db.Drawing is System.Windows.Media.DrawingGroup)
							{
								foreach (var subGeom in (db.Drawing as System.Windows.Media.DrawingGroup).Children)
								{
									if (subGeom is GeometryDrawing)
									{
										var pen = (subGeom as GeometryDrawing).Pen;
										if (pen != null)
										{
											color = ToDrawingPen(pen).Color;
											break; // ignore the rest
										}
									}
								}
							}
							else
							{
								throw new Exception("Don't know how to convert brush " + wpfBrush.GetType());
							}

							// An alpha of 50 out of 255 is about 20 percent opacity, so the fill
							// shows as a faint wash of the pen colour rather than the drawing's
							// pattern.
							color = System.Drawing.Color.FromArgb(50, color);
							return new SolidBrush(color);
						}
					}
					else
						throw new Exception("Don't know how to convert brush " + wpfBrush.GetType());
				}
			}
		}
	}

	/// <summary>
	/// A null WPF brush gives a transparent pen, and non-solid brushes go through ToDrawingBrush,
	/// so gradients use its 100 by 100 square. The width is Thickness times scale, so thickness 2
	/// at scale 1.5 gives 3.
	/// </summary>
	public static Pen ToDrawingPen(System.Windows.Media.Pen wpfPen)
	{
		if (wpfPen == null)
			return null;

		Pen brush = wpfPen.Brush == null ? new Pen(Color.Transparent) :
			wpfPen.Brush is SolidColorBrush ?
			new Pen(ToDrawingColor((wpfPen.Brush as SolidColorBrush).Color)) :
			new Pen(ToDrawingBrush(wpfPen.Brush));

		brush.Width = (float)(wpfPen.Thickness * WpfToGdiConverter.scale);
		ApplyPenParameters(wpfPen, brush, Transform.Identity);

		return brush;
	}

	public static Pen CreateDrawingPen(System.Windows.Media.Pen wpfPen, Rect boundingBox, Transform transform)
	{
		if (wpfPen == null)
			return null;

		Pen brush = wpfPen.Brush == null ? new Pen(Color.Transparent) :
			wpfPen.Brush is SolidColorBrush ?
			new Pen(ToDrawingColor((wpfPen.Brush as SolidColorBrush).Color)) :
			new Pen(CreateDrawingBrush(wpfPen.Brush, boundingBox, transform));

		// Example: ScaleTransform(2, 3) makes TransformToScale return 3, so thickness 1 at scale 1
		// gives width 3; only the vertical scaling counts.
		brush.Width = (float)(wpfPen.Thickness * WpfToGdiConverter.scale * TransformToScale(transform));
		ApplyPenParameters(wpfPen, brush, transform);

		return brush;
	}

	/// <summary>
	/// factor stays 1 because WPF Dashes and GDI+ DashPattern are both measured in multiples of the
	/// pen width, so dash lengths carry over unchanged.
	/// </summary>
	private static void ApplyPenParameters(System.Windows.Media.Pen wpfPen, Pen gdiPen, Transform transform)
	{
		var factor = 1d;
		gdiPen.DashStyle = ConvertDashStyleToDashStyle(wpfPen.DashStyle);

		if (gdiPen.DashStyle == System.Drawing.Drawing2D.DashStyle.Custom)
			gdiPen.DashPattern = wpfPen.DashStyle.Dashes.Select(d => ((float)(d * factor))).ToArray();

		if (wpfPen.DashStyle != null)
        {
			gdiPen.DashOffset = (float)(wpfPen.DashStyle.Offset * factor);
        }

		gdiPen.DashCap = ConvertPenLineCapToDashCap(wpfPen.DashCap);
		gdiPen.StartCap = ConvertPenLineCapToLineCap(wpfPen.StartLineCap);
		gdiPen.EndCap = ConvertPenLineCapToLineCap(wpfPen.EndLineCap);
	}

	/// <summary>
	/// GDI+ dash caps offer only Flat, Round and Triangle, so Square falls back to Triangle.
	/// </summary>
	private static System.Drawing.Drawing2D.DashCap ConvertPenLineCapToDashCap(PenLineCap wpfPenLineCap)
	{
		switch (wpfPenLineCap)
		{
			case PenLineCap.Flat: return System.Drawing.Drawing2D.DashCap.Flat;
			case PenLineCap.Round: return System.Drawing.Drawing2D.DashCap.Round;
			case PenLineCap.Square: return System.Drawing.Drawing2D.DashCap.Triangle;
			case PenLineCap.Triangle: return System.Drawing.Drawing2D.DashCap.Triangle;
			default: return System.Drawing.Drawing2D.DashCap.Flat;
		}
	}

	private static System.Drawing.Drawing2D.LineCap ConvertPenLineCapToLineCap(PenLineCap wpfPenLineCap)
	{
		switch (wpfPenLineCap)
		{
			case PenLineCap.Flat: return System.Drawing.Drawing2D.LineCap.Flat;
			case PenLineCap.Round: return System.Drawing.Drawing2D.LineCap.Round;
			case PenLineCap.Square: return System.Drawing.Drawing2D.LineCap.Square;
			case PenLineCap.Triangle: return System.Drawing.Drawing2D.LineCap.Triangle;
			default: return System.Drawing.Drawing2D.LineCap.Flat;
		}
	}

	/// <summary>
	/// Matches the predefined DashStyles values through Equals first. Null, or a style without
	/// dashes, is solid; any other style becomes Custom so that its Dashes are copied as the
	/// pattern.
	/// </summary>
	private static System.Drawing.Drawing2D.DashStyle ConvertDashStyleToDashStyle(System.Windows.Media.DashStyle dashStyle)
	{
		if (DashStyles.Solid.Equals(dashStyle)) return System.Drawing.Drawing2D.DashStyle.Solid;
		if (DashStyles.Dash.Equals(dashStyle)) return System.Drawing.Drawing2D.DashStyle.Dash;
		if (DashStyles.Dot.Equals(dashStyle)) return System.Drawing.Drawing2D.DashStyle.Dot;
		if (DashStyles.DashDot.Equals(dashStyle)) return System.Drawing.Drawing2D.DashStyle.DashDot;
		if (DashStyles.DashDotDot.Equals(dashStyle)) return System.Drawing.Drawing2D.DashStyle.DashDotDot;
		if (dashStyle == null || dashStyle.Dashes.Count == 0) return System.Drawing.Drawing2D.DashStyle.Solid;

		return System.Drawing.Drawing2D.DashStyle.Custom;
	}

	/// <summary>
	/// Returns how long the transform makes a unit vertical step, the distance between the images
	/// of (0, 0) and (0, 1); a pure rotation gives 1 and ScaleTransform(2, 3) gives 3.
	/// </summary>
	private static double TransformToScale(Transform transform)
	{

		// Used to scale the width of the pen
		// depending on the scaling of the given transform.
		Point p0 = transform.Transform(new Point(0, 0));
		Point p1 = transform.Transform(new Point(0, 1));
		double dx = p0.X - p1.X;
		double dy = p0.Y - p1.Y;
		return Math.Sqrt(dx * dx + dy * dy);
	}
#endregion
#region Conversion of ImageBrush
	/// <summary>
	/// Both libraries lay out the six affine values in the same row-vector order, so the fields
	/// copy across one to one; the new Matrix is the caller's to dispose.
	/// </summary>
	public static Matrix ToDrawingMatrix(System.Windows.Media.Matrix wpfMatrix)
	{
		return new Matrix(
			(float)wpfMatrix.M11,
			(float)wpfMatrix.M12,
			(float)wpfMatrix.M21,
			(float)wpfMatrix.M22,
			(float)wpfMatrix.OffsetX,
			(float)wpfMatrix.OffsetY);
	}

	public static Matrix ToDrawingMatrixFromTransform(System.Windows.Media.Transform wpfTransform)
	{
		return ToDrawingMatrix(wpfTransform == null ?
			System.Windows.Media.Matrix.Identity : wpfTransform.Value);
	}

	public static GraphicsPath GetDrawingPath(GeometryDrawing drawing, Transform transform)
	{
		return GetGeometryPath(drawing.Geometry, transform);
	}
#endregion

	/// <summary>
	/// Builds a new GraphicsPath, owned by the caller, from rectangle, ellipse, line, path or
	/// stream geometry; any other type, such as a group or combined geometry, throws. Figures are
	/// replayed segment by segment, with last tracking the current point so each segment starts
	/// where the previous one ended. The transform is applied to the finished path.
	/// </summary>
	public static GraphicsPath GetGeometryPath(System.Windows.Media.Geometry geometry, Transform transform)
	{
		GraphicsPath output = new GraphicsPath();

		Point current = new Point(0, 0);
		Point last = new Point(0, 0);
		Point start = new Point(0, 0);

		PathFigureCollection figures = null;

		// Rectangles are flattened into a PathGeometry so they take the path branch below, and
		// rounded corners arrive as line segments.
		if (geometry is RectangleGeometry)
			geometry = geometry.GetFlattenedPathGeometry();

		if (geometry is EllipseGeometry)
		{
			EllipseGeometry ellipse = geometry as EllipseGeometry;
			output.AddEllipse(ToRectangleF(ellipse.Bounds));
		}
		else if (geometry is LineGeometry)
		{
			LineGeometry l = geometry as LineGeometry;
			output.AddLine(ToDrawingPointF(l.StartPoint), ToDrawingPointF(l.EndPoint));
		}
		else
			if (geometry is PathGeometry || geometry is StreamGeometry)
			{
				StreamGeometry streamGeometry = geometry as StreamGeometry;
				if (streamGeometry != null)
				{
					// Stream geometries expose no figures, so the geometry is written out as
					// invariant-culture path markup and parsed back into figures.
					PathGeometry converted = ConvertStreamGeometryStringToPathGeometry(streamGeometry.ToString(System.Globalization.CultureInfo.InvariantCulture));
					figures = converted.Figures;
					// EvenOdd maps to GDI+ Alternate and Nonzero to Winding.
					if (converted.FillRule == System.Windows.Media.FillRule.EvenOdd)
						output.FillMode = FillMode.Alternate;
					else
						output.FillMode = FillMode.Winding;
				}
				else
				{
					var pg = (PathGeometry)geometry;
					figures = pg.Figures;
					if (pg.FillRule == System.Windows.Media.FillRule.EvenOdd)
						output.FillMode = FillMode.Alternate;
					else
						output.FillMode = FillMode.Winding;
				}

				foreach (PathFigure figure in figures)
				{
					// StartFigure keeps each WPF figure separate; the figure's start point only
					// seeds last, so the first segment draws from it.
					output.StartFigure();
					start = figure.StartPoint;
					last = start;
					foreach (PathSegment segment in figure.Segments)
					{
						if (segment is LineSegment)
						{
							current = (segment as LineSegment).Point;
							output.AddLine(ToDrawingPointF(last), ToDrawingPointF(current));
							last = current;
						}
						else if (segment is PolyLineSegment)
						{
							ArrayList controls = new ArrayList();
							controls.Add(last);
							// The current point is prepended so the polyline joins the previous
							// segment, and last then moves to the final polyline point.
							controls.AddRange((segment as PolyLineSegment).Points);
							PointF[] polylinePoints = ToDrawingPointFs(controls.ToArray(typeof(System.Windows.Point)) as System.Windows.Point[]);
							output.AddLines(polylinePoints);
							last = (segment as PolyLineSegment).Points[(segment as PolyLineSegment).Points.Count - 1];
						}
						else if (segment is ArcSegment)
						{
							Point mean = new Point(0, 0);
							double startAngle = 0, endAngle = 0;

							// The arc is rebuilt in center form, and the start angle and signed
							// sweep in degrees go straight to AddArc together with a box centered
							// on the computed center.
							ConvertArcEndpointToCenter(last, (segment as ArcSegment).Point,
								(segment as ArcSegment).IsLargeArc, (segment as ArcSegment).SweepDirection == SweepDirection.Counterclockwise,
								(segment as ArcSegment).Size.Width, (segment as ArcSegment).Size.Height,
								(segment as ArcSegment).RotationAngle,
								out mean, out startAngle, out endAngle);

							// Get a suitable bounding box around the center of the arc based on the size of the arc
							// (This is not the bouding box of the complete element!)
							Rect rectBounds = new Rect(mean.X - (segment as ArcSegment).Size.Width, mean.Y - (segment as ArcSegment).Size.Height, (segment as ArcSegment).Size.Width * 2.0, (segment as ArcSegment).Size.Height * 2.0);

							output.AddArc(ToRectangleF(rectBounds),
								(float)startAngle, (float)endAngle);
							last = (segment as ArcSegment).Point;
						}
						else if (segment is BezierSegment)
						{
							output.AddBezier(
								ToDrawingPointF(last),
								ToDrawingPointF((segment as BezierSegment).Point1),
								ToDrawingPointF((segment as BezierSegment).Point2),
								ToDrawingPointF((segment as BezierSegment).Point3));
							last = (segment as BezierSegment).Point3;
						}
						else if (segment is PolyBezierSegment)
						{
							PointCollection points = (segment as PolyBezierSegment).Points;
							// Points are used in groups of three, so with seven points the loop
							// runs for i 0 and 3, and the seventh point is ignored.
							for (int i = 0; i < points.Count - 2; i = i + 3)
							{
								output.AddBezier(
									ToDrawingPointF(last),
									ToDrawingPointF(points[i]),
									ToDrawingPointF(points[i + 1]),
									ToDrawingPointF(points[i + 2]));
								last = points[i + 2];
							}
						}
						else
							throw new Exception("Unknown Segment!");
					}
					if (figure.IsClosed)
						output.CloseFigure();
				}
			}
			else
				throw new Exception("Unknows Geometry!: " + geometry.GetType());

		// All points were added in geometry coordinates, so the transform is applied once here to
		// the whole path.
		if (transform != null)
			using (Matrix matrix = ToDrawingMatrixFromTransform(transform))
				output.Transform(matrix);

		return output;
	}

	/// <summary>
	/// Parses path markup into a PathGeometry, first reading a leading fill-rule token: F0 gives
	/// EvenOdd and any other character after F gives Nonzero. Two characters are removed, leaving
	/// the figure markup for the converter. Without the token, PathGeometry keeps its default fill
	/// rule, EvenOdd.
	/// </summary>
	private static PathGeometry ConvertStreamGeometryStringToPathGeometry(string stringData)
	{
		// Handle empty strings (empty geometry)
		if (string.IsNullOrEmpty(stringData))
			return new PathGeometry();

		PathGeometry output = new PathGeometry();

		var remainingString = stringData;
		if (remainingString.StartsWith("F"))
		{
			if (remainingString[1] == '0')
				output.FillRule = System.Windows.Media.FillRule.EvenOdd;
			else
				output.FillRule = System.Windows.Media.FillRule.Nonzero;
			remainingString = remainingString.Substring(2);
		}

		PathFigureCollectionConverter converter = new PathFigureCollectionConverter();
		var convertedGeometry = (PathFigureCollection)converter.ConvertFromString(remainingString);
		output.Figures = convertedGeometry;
		return output;
	}

	/// <summary>
	/// Round-trips the image through PNG in memory so alpha survives, then records the bitmap in
	/// _bitmaps, which keeps it until DisposeCachedImages. The stream stays open because a GDI+
	/// Bitmap created from a stream needs the stream for as long as the bitmap lives.
	/// </summary>
	public static System.Drawing.Bitmap ToBitmap(System.Windows.Media.Imaging.BitmapSource bitmapsource)
	{
		System.Windows.Media.Imaging.PngBitmapEncoder enc = new System.Windows.Media.Imaging.PngBitmapEncoder();
		enc.Frames.Add(BitmapFrame.Create(bitmapsource));
		MemoryStream stream = new MemoryStream();
		enc.Save(stream);
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream);
		_bitmaps.Add(bitmap);
		return bitmap;
	}
	/// <summary>
	/// need to be called in case of images to be disposed
	/// </summary>
	public static void DisposeCachedImages()
	{
		// Any TextureBrush or other object still using one of these bitmaps becomes unusable after
		// this; clearing the list lets later ToBitmap calls start a fresh one.
		foreach (Image image in _bitmaps)
			image.Dispose();
		_bitmaps.Clear();
	}
#endregion

	/// <summary>
	/// Shared by all callers and never pruned, so it grows with every converted image until
	/// DisposeCachedImages runs.
	/// </summary>
	static List<System.Drawing.Image> _bitmaps = new List<System.Drawing.Image>();//helper to delete images on DisposeCachedImages
}
