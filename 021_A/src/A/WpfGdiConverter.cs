/*
 * Converts WPF drawing objects (brushes, pens, geometries, transforms, colors, points, rectangles
 * and bitmap sources) into their System.Drawing counterparts, and clips or resizes GDI+ images.
 * All conversions share static state: the scale multiplies pen widths and clip bitmap sizes,
 * DrawingBrushReplacement changes how a DrawingBrush converts, and ConvertImage records each
 * bitmap it makes so DisposeImages can release them later. PathMaker walks geometry figures
 * segment by segment, using GetArcParams2 for arcs and ParsePathGeometry for StreamGeometry
 * content. PenMaker and BrushMaker call each other: PenMaker converts non-solid pen brushes, and
 * BrushMaker reads pen colors for a DrawingBrush. Set scale before building pens or clipping, and
 * call DisposeImages only once no texture brush from ConvertImage is still drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using DashStyle = System.Drawing.Drawing2D.DashStyle;
using Image = System.Drawing.Image;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Pen = System.Drawing.Pen;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Point = System.Drawing.Point;

namespace A
{
	/// <summary>
	/// Static conversion state shared by all callers. The scale, the hatch replacement for
	/// DrawingBrush, and the list of bitmaps made by ConvertImage persist until they are changed or DisposeImages is
	/// called.
	/// </summary>
	internal static class WpfGdiConverter
	{
		/// <summary>
		/// Backing value for scale; it is written only through the scale setter, so
		/// scaleTransformValue stays in step with it.
		/// </summary>
		private static double scaleValue;

		/// <summary>
		/// Uniform ScaleTransform matching scaleValue. It is Identity until scale is first set,
		/// even though scaleValue starts at 0.
		/// </summary>
		private static Transform scaleTransformValue;

		/// <summary>
		/// When it has a value, every DrawingBrush converts to a HatchBrush of this style with a
		/// white foreground on a black background, instead of a translucent pen color.
		/// </summary>
		private static IxvoTran.Diagramming.Wpf.HatchStyle? drawingBrushReplacement;

		/// <summary>
		/// Owns the bitmaps returned by ConvertImage; they stay alive until DisposeImages, because
		/// texture brushes built on them need the pixels.
		/// </summary>
		private static List<Image> createdImages;

		public static double scale
		{
			get
			{
				return scaleValue;
			}
			set
			{
				scaleValue = value;
				// Each assignment builds a new transform, so a transform read earlier from
				// scaleTransform keeps the old factor.
				scaleTransformValue = new ScaleTransform(scaleValue, scaleValue);
			}
		}

		public static Transform scaleTransform => scaleTransformValue;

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

		static WpfGdiConverter()
		{
			createdImages = new List<Image>();
			// Scale starts at 0, so pen widths from PenMaker are 0 until the scale setter is called.
			scaleValue = 0.0;
			scaleTransformValue = Transform.Identity;
		}

		/// <summary>
		/// Any visual that is not a UIElement counts as visible. For a UIElement only its own
		/// Visibility is read, and both Hidden and Collapsed return false.
		/// </summary>
		public static bool IsVisible(Visual visual)
		{
			if (!(visual is UIElement))
			{
				return true;
			}
			return (visual as UIElement).Visibility == Visibility.Visible;
		}

		public static string GetXaml(Visual visual)
		{
			string text = "";
			// Any exception thrown while getting the drawing or serializing it yields an empty
			// string, so an empty result means that nothing could be saved.
			try
			{
				DrawingGroup content = VisualTreeHelper.GetDrawing(visual);
				text = XamlWriter.Save(content);
			}
			catch (Exception)
			{
				text = "";
			}
			return text;
		}

		public static Image ClipImage(Image image, GraphicsPath clipPath, RectangleF bounds, Color transparentColor)
		{
			// The path is wrapped in a temporary Region that is disposed after the call, so the
			// scaling and translation done by the Region overload act on that copy.
			using (Region region = new Region(clipPath))
			{
				return ClipImage(image, region, bounds, transparentColor);
			}
		}

		public static Image ClipImage(Image image, Region clipRegion, RectangleF bounds, Color transparentColor)
		{
			Bitmap bitmap = null;
			RectangleF rectangleF = Rectangle.Empty;
			Color color = Color.Empty;
			// A null region or empty bounds returns an unclipped copy, and transparentColor is not
			// applied.
			if (clipRegion == null)
			{
				return image.Clone() as Image;
			}
			if (bounds.IsEmpty)
			{
				return image.Clone() as Image;
			}
			// The factor is twice the shared scale. Example: scale 1.5 gives 3, so bounds (10, 20,
			// 40, 30) map to (30, 60, 120, 90) and the bitmap is 120 x 90.
			float unitScale = (float)scale * 2f;
			rectangleF = ConvertRect(unitScale, bounds);
			// Width and height are truncated to whole pixels.
			bitmap = new Bitmap((int)rectangleF.Width, (int)rectangleF.Height, PixelFormat.Format32bppArgb);
			bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				using (Matrix matrix = new Matrix())
				{
					matrix.Scale(unitScale, unitScale);
					// clipRegion is the caller's region and is scaled and then translated in
					// place, so after the call it is in this bitmap's pixel coordinates.
					clipRegion.Transform(matrix);
					clipRegion.Translate(0f - rectangleF.Left, 0f - rectangleF.Top);
					graphics.SetClip(clipRegion, CombineMode.Intersect);
					// The whole source image is stretched to the bitmap size rather than cropped
					// to bounds; the clip, moved so that the bounds' top-left corner is at 0,0,
					// masks it.
					graphics.DrawImage(image, 0f, 0f, rectangleF.Width, rectangleF.Height);
				}
			}
			// MakeTransparent turns every pixel of transparentColor transparent; pixels outside
			// the clip were never drawn and stay at zero.
			bitmap.MakeTransparent(transparentColor);
			for (int i = 0; i < bitmap.Width; i++)
			{
				for (int j = 0; j < bitmap.Height; j++)
				{
					color = bitmap.GetPixel(i, j);
					// Any pixel with alpha below 255 and zero red, green and blue is made fully
					// transparent. Example: ARGB (128, 0, 0, 0) becomes Color.Transparent.
					// GetPixel and SetPixel run once per pixel, so cost grows with width times
					// height.
					if (color.A < byte.MaxValue && color.R == 0 && color.G == 0 && color.B == 0)
					{
						bitmap.SetPixel(i, j, Color.Transparent);
					}
				}
			}
			return bitmap;
		}

		/// <summary>
		/// Only the top-left and bottom-right corners are scaled about the origin. Example: factor
		/// 2 on (5, 5, 10, 10) gives left 10, top 10, right 30, bottom 30, so the result is (10,
		/// 10, 20, 20).
		/// </summary>
		public static RectangleF ConvertRect(float scaleFactor, RectangleF rect)
		{
			PointF[] corners = null;
			using (Matrix matrix = new Matrix())
			{
				matrix.Scale(scaleFactor, scaleFactor);
				corners = new PointF[2]
				{
					new PointF(rect.Left, rect.Top),
					new PointF(rect.Right, rect.Bottom)
				};
				matrix.TransformPoints(corners);
			}
			return RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y);
		}

		public static Image ClipImage(Image image, RectangleF bounds, Graphics graphicsContext, float scaleFactor)
		{
			Bitmap bitmap = null;
			RectangleF rectangle = Rectangle.Empty;
			using Region clip = graphicsContext.Clip;
			Color color = Color.Empty;
			// The clip comes from the given Graphics, and scaleFactor is used as passed rather
			// than taken from the shared scale. A null or infinite clip, meaning nothing is
			// clipped, or empty bounds returns an unclipped copy.
			if (clip == null)
			{
				return image.Clone() as Image;
			}
			if (clip.IsInfinite(graphicsContext))
			{
				return image.Clone() as Image;
			}
			if (bounds.IsEmpty)
			{
				return image.Clone() as Image;
			}
			rectangle = ConvertRect(scaleFactor, bounds);
			bitmap = new Bitmap((int)rectangle.Width, (int)rectangle.Height, PixelFormat.Format32bppArgb);
			bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				Matrix matrix = new Matrix();
				matrix.Scale(scaleFactor, scaleFactor);
				clip.Transform(matrix);
				matrix.Dispose();
				// The clip is scaled to pixel space first and then shifted, so the translation
				// uses already scaled coordinates, which matches the scaled rectangle.
				clip.Translate(0f - rectangle.Left, 0f - rectangle.Top);
				graphics.SetClip(clip, CombineMode.Intersect);
				graphics.DrawImage(image, 0f, 0f, rectangle.Width, rectangle.Height);
			}
			// Black is fixed as the transparent color here. Opaque black in the source image
			// therefore becomes transparent too, and the loop then clears any semi-transparent
			// pure-black pixels.
			bitmap.MakeTransparent(Color.Black);
			for (int i = 0; i < bitmap.Width; i++)
			{
				for (int j = 0; j < bitmap.Height; j++)
				{
					color = bitmap.GetPixel(i, j);
					if (color.A < byte.MaxValue && color.R == 0 && color.G == 0 && color.B == 0)
					{
						bitmap.SetPixel(i, j, Color.Transparent);
					}
				}
			}
			return bitmap;
		}

		/// <summary>
		/// The whole source is stretched to destWidth x destHeight. The 24bpp target has no alpha, so any
		/// transparent source pixels show the red fill cleared beforehand.
		/// </summary>
		public static Image ResizeImage(Image image, int destWidth, int destHeight)
		{
			int width = image.Width;
			int height = image.Height;
			Bitmap bitmap = new Bitmap(destWidth, destHeight, PixelFormat.Format24bppRgb);
			bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Color.Red);
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			// The full source rectangle maps onto the full destination, so aspect ratio is not
			// kept. Example: a 200 x 100 source resized to 100 x 100 is halved horizontally only.
			graphics.DrawImage(image, new Rectangle(0, 0, destWidth, destHeight), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
			graphics.Dispose();
			return bitmap;
		}

		public static void GetArcParams(System.Windows.Point start, System.Windows.Point end, bool isLargeArc, bool counterclockwise, double radiusX, double radiusY, double rotationAngle, out System.Windows.Point center, out double startAngle, out double sweepAngle)
		{
			// The center lies on the perpendicular bisector of the chord, at distance
			// sqrt(radiusX² - halfChord²) from its midpoint. A negative term makes Math.Sqrt
			// return NaN, and NaN then flows into every output.
			System.Windows.Point midPoint = new System.Windows.Point((start.X + end.X) / 2.0, (start.Y + end.Y) / 2.0);
			Vector chord = end - start;
			double halfChord = chord.Length / 2.0;
			// The side of the chord is chosen by comparing isLargeArc with counterclockwise.
			// Example: chord (2, 0) gives normal (0, 1) when they differ and (0, -1) when they
			// match.
			Vector normal = ((isLargeArc != counterclockwise) ? new Vector(0.0 - chord.Y, chord.X) : new Vector(chord.Y, 0.0 - chord.X));
			normal.Normalize();
			double term = radiusX * radiusX - halfChord * halfChord;
			double distance = Math.Sqrt(term);
			center = midPoint + distance * normal;
			startAngle = Math.Atan2(start.Y - center.Y, start.X - center.X);
			sweepAngle = Math.Atan2(end.Y - center.Y, end.X - center.X);
			// Large arcs mirror both angles as 2π minus the angle before converting them to
			// degrees.
			if (isLargeArc)
			{
				startAngle = Math.PI * 2.0 - startAngle;
				sweepAngle = Math.PI * 2.0 - sweepAngle;
			}
			startAngle = startAngle * 180.0 / Math.PI;
			// Sweep is the difference of absolute degree values. Example: start (0,0), end (2,0),
			// radiusX 1 and not large gives center (1,0), start 180°, end 0° and sweep 0 - 180 =
			// -180.
			sweepAngle = Math.Abs(sweepAngle * 180.0 / Math.PI) - Math.Abs(startAngle);
		}

		public static void GetArcParams2(System.Windows.Point start, System.Windows.Point end, bool isLargeArc, bool counterclockwise, double radiusX, double radiusY, double rotationAngle, out System.Windows.Point center, out double startAngle, out double sweepAngle)
		{
			System.Windows.Media.Matrix matrix = default(System.Windows.Media.Matrix);
			// Rotating by minus rotationAngle and then scaling X by radiusY/radiusX turns the
			// ellipse into a circle of radius radiusY. Example: radii 4 and 2 halve every X, so a
			// 4 x 2 ellipse becomes a circle of radius 2.
			matrix.Rotate(0.0 - rotationAngle);
			matrix.Scale(radiusY / radiusX, 1.0);
			start = matrix.Transform(start);
			end = matrix.Transform(end);
			System.Windows.Point midPoint = new System.Windows.Point((start.X + end.X) / 2.0, (start.Y + end.Y) / 2.0);
			Vector chord = end - start;
			double halfChord = chord.Length / 2.0;
			Vector normal;
			// Picks which side of the chord holds the circle center, so that the chosen arc of the
			// two possible circles runs in the requested direction and size.
			if (isLargeArc == counterclockwise)
			{
				normal = new Vector(0.0 - chord.Y, chord.X);
			}
			else
			{
				normal = new Vector(chord.Y, 0.0 - chord.X);
			}
			normal.Normalize();
			double term = radiusY * radiusY - halfChord * halfChord;
			// When the chord is as long as the diameter or longer, the term is zero or negative,
			// and the center is placed on the chord midpoint instead of taking the root of a
			// negative number.
			double distance = ((term > 0.0) ? Math.Sqrt(term) : 0.0);
			System.Windows.Point circleCenter = midPoint + distance * normal;
			double startAngleRadians = Math.Atan2(start.Y - circleCenter.Y, start.X - circleCenter.X);
			double endAngleRadians = Math.Atan2(end.Y - circleCenter.Y, end.X - circleCenter.X);
			// Because < binds tighter than ==, this tests isLargeArc against whether the raw angle
			// gap is under π; on a mismatch the smaller angle gains 2π so the gap goes the other
			// way round. Example: a small arc from -170° to 170° has a gap of 340°, so start
			// becomes 190° and the sweep is 170 - 190 = -20°.
			if (isLargeArc == Math.Abs(endAngleRadians - startAngleRadians) < Math.PI)
			{
				if (startAngleRadians < endAngleRadians)
				{
					startAngleRadians += Math.PI * 2.0;
				}
				else
				{
					endAngleRadians += Math.PI * 2.0;
				}
			}
			// C# % keeps the sign of the dividend, so both results lie strictly between -360 and
			// 360.
			startAngle = startAngleRadians * 180.0 / Math.PI % 360.0;
			sweepAngle = (endAngleRadians - startAngleRadians) * 180.0 / Math.PI % 360.0;
			// The sign of the sweep is forced to follow the direction: positive for clockwise and
			// negative for counterclockwise, which matches GDI+ AddArc, where positive sweeps run
			// clockwise.
			if (!counterclockwise && sweepAngle < 0.0)
			{
				sweepAngle = 0.0 - sweepAngle;
			}
			else if (counterclockwise && sweepAngle > 0.0)
			{
				sweepAngle = 0.0 - sweepAngle;
			}
			// Only the center is mapped back to the original coordinates; the returned angles stay
			// measured in the circle space.
			matrix.Invert();
			center = matrix.Transform(circleCenter);
		}

		public static RectangleF TransformedRect(Rect rect, Transform transform)
		{
			if (transform != null)
			{
				// Only two corners are transformed, and the two-point Rect constructor spans them.
				// Under rotation the other two corners are not included in the result.
				rect = new Rect(transform.Transform(rect.TopLeft), transform.Transform(rect.BottomRight));
			}
			return RectFMaker(rect);
		}

		public static RectangleF RectFMaker(Rect rect)
		{
			// Math.Round accepts at most 15 decimal places; rounding there first is followed by
			// the narrowing cast to float.
			return new RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15), (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
		}

		public static Color ColorMaker(System.Windows.Media.Color color)
		{
			return Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		public static Point PointMaker(System.Windows.Point point)
		{
			// The casts truncate toward zero, so (2.7, -2.7) becomes (2, -2).
			return new Point((int)point.X, (int)point.Y);
		}

		public static PointF PointFMaker(System.Windows.Point point)
		{
			return new PointF((float)Math.Round(point.X, 15), (float)Math.Round(point.Y, 15));
		}

		public static Point[] PointMakerA(System.Windows.Point[] points)
		{
			ArrayList arrayList = new ArrayList();
			foreach (System.Windows.Point point in points)
			{
				arrayList.Add(PointMaker(point));
			}
			return arrayList.ToArray(typeof(Point)) as Point[];
		}

		public static PointF[] PointFMakerA(System.Windows.Point[] points)
		{
			ArrayList arrayList = new ArrayList();
			foreach (System.Windows.Point point in points)
			{
				arrayList.Add(PointFMaker(point));
			}
			return arrayList.ToArray(typeof(PointF)) as PointF[];
		}

		public static Brush BrushMaker(System.Windows.Media.Brush brush)
		{
			// Empty bounds make gradient brushes fall back to a 100 x 100 box at the origin.
			return BrushMaker(brush, Rect.Empty, Transform.Identity);
		}

		public static Brush BrushMaker(System.Windows.Media.Brush brush, Rect bounds, Transform transform)
		{
			// Brush types are tried in a fixed order, and any type not handled below throws with a
			// message that contains the brush type.
			if (brush == null)
			{
				return null;
			}
			SolidColorBrush solidColorBrush = brush as SolidColorBrush;
			if (solidColorBrush != null)
			{
				return new SolidBrush(ColorMaker(solidColorBrush.Color));
			}
			ImageBrush imageBrush = brush as ImageBrush;
			if (imageBrush != null)
			{
				// The bitmap is registered in createdImages. It stays alive for the TextureBrush
				// until DisposeImages disposes it.
				Bitmap bitmap = ConvertImage((BitmapSource)imageBrush.ImageSource);
				// TextureBrush tiles the bitmap at its pixel size; bounds and transform are not
				// applied to image brushes.
				return new TextureBrush(bitmap);
			}
			System.Windows.Media.LinearGradientBrush linearGradientBrush = brush as System.Windows.Media.LinearGradientBrush;
			if (linearGradientBrush != null)
			{
				// Absolute mapping uses the brush's points as they are. Relative mapping scales
				// the 0..1 points into the transformed bounds. Example: empty bounds, identity
				// transform and points (0,0) to (1,1) give (0,0) to (100,100).
				bool absolute = linearGradientBrush.MappingMode == BrushMappingMode.Absolute;
				if (bounds.IsEmpty)
				{
					bounds = new Rect(0.0, 0.0, 100.0, 100.0);
				}
				// Rect.Transform gives the axis-aligned box around the transformed rectangle, so
				// rotation widens the box instead of turning the gradient line.
				bounds.Transform(transform.Value);
				System.Windows.Point startPoint = (absolute ? linearGradientBrush.StartPoint : new System.Windows.Point(bounds.X + linearGradientBrush.StartPoint.X * bounds.Width, bounds.Y + linearGradientBrush.StartPoint.Y * bounds.Height));
				System.Windows.Point endPoint = (absolute ? linearGradientBrush.EndPoint : new System.Windows.Point(bounds.X + linearGradientBrush.EndPoint.X * bounds.Width, bounds.Y + linearGradientBrush.EndPoint.Y * bounds.Height));
				GradientStopCollection gradientStops = linearGradientBrush.GradientStops;
				// Only the first and last stops in collection order are used, and stops in between
				// are dropped; a brush with no stops fails on the index.
				Color startColor = ColorMaker(gradientStops[0].Color);
				Color endColor = ColorMaker(gradientStops[gradientStops.Count - 1].Color);
				System.Drawing.Drawing2D.LinearGradientBrush result = new System.Drawing.Drawing2D.LinearGradientBrush(PointFMaker(startPoint), PointFMaker(endPoint), startColor, endColor);
				// Factors 0 and 1 at positions 0 and 1 give a straight linear ramp from startColor
				// to endColor.
				result.Blend = new Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } };
				return result;
			}
			RadialGradientBrush radialGradientBrush = brush as RadialGradientBrush;
			if (radialGradientBrush != null)
			{
				GradientStopCollection gradientStops = radialGradientBrush.GradientStops;
				int count = gradientStops.Count;
				Rect rect = bounds;
				if (rect.IsEmpty)
				{
					rect = new Rect(0.0, 0.0, 100.0, 100.0);
				}
				rect.Transform(transform.Value);
				GraphicsPath graphicsPath = new GraphicsPath();
				// The ellipse fills the transformed bounds. Only Center, MappingMode and the stops
				// are read from the brush; its radius properties do not size the ellipse.
				graphicsPath.AddEllipse(RectFMaker(rect));
				PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
				graphicsPath.Dispose();
				pathGradientBrush.CenterColor = ColorMaker(gradientStops[0].Color);
				// With two stops or fewer, only the first stop's color at the center and the last
				// stop's color on the boundary are used.
				pathGradientBrush.SurroundColors = new Color[1] { ColorMaker(gradientStops[count - 1].Color) };
				pathGradientBrush.CenterPoint = PointFMaker((radialGradientBrush.MappingMode == BrushMappingMode.Absolute) ? radialGradientBrush.Center : new System.Windows.Point(rect.X + radialGradientBrush.Center.X * rect.Width, rect.Y + radialGradientBrush.Center.Y * rect.Height));
				// InterpolationColors takes the stops in reverse order, since blend position 0 is the
				// boundary. GDI+ rejects blends whose first position is not 0 or whose last is not 1,
				// so the end positions are pinned.
				if (count > 2)
				{
					ColorBlend colorBlend = new ColorBlend();
					colorBlend.Colors = new Color[count];
					colorBlend.Positions = new float[count];
					for (int i = 0; i < count; i++)
					{
						colorBlend.Colors[i] = ColorMaker(gradientStops[count - 1 - i].Color);
						// Example: offsets 0.1, 0.6 and 0.9 become positions 0.1, 0.4 and 0.9 in
						// reversed order, and pinning then makes them 0, 0.4 and 1.
						colorBlend.Positions[i] = (float)(1 - gradientStops[count - 1 - i].Offset);
					}
					colorBlend.Positions[0] = 0f;
					colorBlend.Positions[count - 1] = 1f;
					pathGradientBrush.InterpolationColors = colorBlend;
				}
				return pathGradientBrush;
			}
			if (brush is DrawingBrush)
			{
				// A set replacement takes priority over any inspection of the drawing.
				if (DrawingBrushReplacement.HasValue)
				{
					return new HatchBrush((HatchStyle)DrawingBrushReplacement.Value, Color.White, Color.Black);
				}
				Color color = Color.Black;
				DrawingBrush drawingBrush = brush as DrawingBrush;
				if (drawingBrush.Drawing is GeometryDrawing)
				{
					System.Windows.Media.Pen pen = (drawingBrush.Drawing as GeometryDrawing).Pen;
					if (pen != null)
					{
						color = PenMaker(pen).Color;
					}
				}
				else if (drawingBrush.Drawing is DrawingGroup)
				{
					// Only direct children are searched, and the first GeometryDrawing that has a
					// pen supplies the color; if none has one, the color stays black.
					foreach (System.Windows.Media.Drawing drawing in (drawingBrush.Drawing as DrawingGroup).Children)
					{
						GeometryDrawing geometryDrawing = drawing as GeometryDrawing;
						if (geometryDrawing != null && geometryDrawing.Pen != null)
						{
							color = PenMaker(geometryDrawing.Pen).Color;
							break;
						}
					}
				}
				else
				{
					// Drawing types other than GeometryDrawing and DrawingGroup are rejected with
					// the brush type in the message.
					throw new Exception(string.Format(PJQ.K(187), brush.GetType()));
				}
				// Alpha 50 of 255 keeps the pen's RGB at roughly one fifth opacity; any alpha the
				// pen color had is replaced.
				color = Color.FromArgb(50, color);
				return new SolidBrush(color);
			}
			throw new Exception(string.Format(PJQ.K(187), brush.GetType()));
		}

		public static Pen PenMaker(System.Windows.Media.Pen wpfPen)
		{
			if (wpfPen == null)
			{
				return null;
			}
			// A pen with no brush becomes a transparent pen; a solid brush uses its color
			// directly; other brushes go through BrushMaker with no bounds, so gradients use the
			// 100 x 100 fallback box.
			Pen pen = ((wpfPen.Brush == null) ? new Pen(Color.Transparent) : ((!(wpfPen.Brush is SolidColorBrush)) ? new Pen(BrushMaker(wpfPen.Brush)) : new Pen(ColorMaker((wpfPen.Brush as SolidColorBrush).Color))));
			// Width is the WPF thickness times the shared scale, with no transform factor.
			pen.Width = (float)(wpfPen.Thickness * scale);
			ApplyDashStyle(wpfPen, pen, Transform.Identity);
			return pen;
		}

		public static Pen PenMaker(System.Windows.Media.Pen wpfPen, Rect bounds, Transform transform)
		{
			if (wpfPen == null)
			{
				return null;
			}
			Pen pen = ((wpfPen.Brush == null) ? new Pen(Color.Transparent) : ((!(wpfPen.Brush is SolidColorBrush)) ? new Pen(BrushMaker(wpfPen.Brush, bounds, transform)) : new Pen(ColorMaker((wpfPen.Brush as SolidColorBrush).Color))));
			// Width also includes the length of the transformed unit Y vector. Example: thickness
			// 1.5, scale 2 and ScaleTransform(3, 3) give 1.5 × 2 × 3 = 9.
			pen.Width = (float)(wpfPen.Thickness * scale * GetScaleFactor(transform));
			ApplyDashStyle(wpfPen, pen, transform);
			return pen;
		}

		private static void ApplyDashStyle(System.Windows.Media.Pen wpfPen, Pen pen, Transform transform)
		{
			double dashScale = 1.0;
			// WPF Dashes and GDI+ DashPattern are both measured in multiples of pen width, so
			// custom dash values are copied over unchanged.
			pen.DashStyle = ConvertDashStyle(wpfPen.DashStyle);
			if (pen.DashStyle == DashStyle.Custom)
			{
				pen.DashPattern = wpfPen.DashStyle.Dashes.Select((double dash) => (float)(dash * dashScale)).ToArray();
			}
			// A null DashStyle leaves the offset at its default, while ConvertDashStyle has
			// already treated null as solid.
			if (wpfPen.DashStyle != null)
			{
				pen.DashOffset = (float)(wpfPen.DashStyle.Offset * dashScale);
			}
			pen.DashCap = ConvertDashCap(wpfPen.DashCap);
			pen.StartCap = ConvertLineCap(wpfPen.StartLineCap);
			pen.EndCap = ConvertLineCap(wpfPen.EndLineCap);
		}

		private static DashCap ConvertDashCap(PenLineCap lineCap)
		{
			switch (lineCap)
			{
			case PenLineCap.Flat:
				return DashCap.Flat;
			case PenLineCap.Round:
				return DashCap.Round;
			case PenLineCap.Square:
				// GDI+ DashCap has only Flat, Round and Triangle, so Square is mapped to Triangle.
				return DashCap.Triangle;
			case PenLineCap.Triangle:
				return DashCap.Triangle;
			default:
				return DashCap.Flat;
			}
		}

		private static LineCap ConvertLineCap(PenLineCap lineCap)
		{
			switch (lineCap)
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

		private static DashStyle ConvertDashStyle(System.Windows.Media.DashStyle dashStyle)
		{
			// Each predefined style is tested with Equals in turn; a style that matches none of
			// them, including null, falls through to the Dashes count check.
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
			if (dashStyle == null || dashStyle.Dashes.Count == 0)
			{
				return DashStyle.Solid;
			}
			return DashStyle.Custom;
		}

		private static double GetScaleFactor(Transform transform)
		{
			// Measures the transformed length of the unit Y vector; translation cancels out in the
			// difference. Example: ScaleTransform(2, 3) gives 3, and a pure rotation gives 1.
			System.Windows.Point origin = transform.Transform(new System.Windows.Point(0.0, 0.0));
			System.Windows.Point unitPoint = transform.Transform(new System.Windows.Point(0.0, 1.0));
			double dx = origin.X - unitPoint.X;
			double dy = origin.Y - unitPoint.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		public static Matrix MatrixMaker(System.Windows.Media.Matrix matrix)
		{
			// The six WPF matrix elements map in the same order to the GDI+ constructor, narrowed
			// to float; the caller owns and must dispose the returned Matrix.
			return new Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
		}

		public static Matrix MatrixMaker(Transform transform)
		{
			// A null transform converts to the identity matrix.
			System.Windows.Media.Matrix matrix = ((transform == null) ? System.Windows.Media.Matrix.Identity : transform.Value);
			return MatrixMaker(matrix);
		}

		public static GraphicsPath PathMaker(GeometryDrawing drawing, Transform transform)
		{
			return PathMaker(drawing.Geometry, transform);
		}

		public static GraphicsPath PathMaker(Geometry geometry, Transform transform)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			System.Windows.Point currentPoint = new System.Windows.Point(0.0, 0.0);
			System.Windows.Point lineEnd = new System.Windows.Point(0.0, 0.0);
			PathFigureCollection pathFigureCollection = null;
			if (geometry is RectangleGeometry)
			{
				// Flattening turns a rectangle, and any rounded corners, into a PathGeometry, so
				// it is handled by the figure walk below.
				geometry = geometry.GetFlattenedPathGeometry();
			}
			if (geometry is EllipseGeometry)
			{
				EllipseGeometry ellipseGeometry = (EllipseGeometry)geometry;
				graphicsPath.AddEllipse(RectFMaker(ellipseGeometry.Bounds));
			}
			else if (geometry is LineGeometry)
			{
				LineGeometry lineGeometry = (LineGeometry)geometry;
				graphicsPath.AddLine(PointFMaker(lineGeometry.StartPoint), PointFMaker(lineGeometry.EndPoint));
			}
			else if (geometry is PathGeometry || geometry is StreamGeometry)
			{
				StreamGeometry streamGeometry = geometry as StreamGeometry;
				if (streamGeometry != null)
				{
					// StreamGeometry content cannot be enumerated directly, so it is written out
					// as invariant-culture path markup and parsed back into figures.
					PathGeometry pathGeometry = ParsePathGeometry(streamGeometry.ToString(CultureInfo.InvariantCulture));
					pathFigureCollection = pathGeometry.Figures;
					if (pathGeometry.FillRule == FillRule.EvenOdd)
					{
						graphicsPath.FillMode = FillMode.Alternate;
					}
					else
					{
						graphicsPath.FillMode = FillMode.Winding;
					}
				}
				else
				{
					PathGeometry pathGeometry = (PathGeometry)geometry;
					pathFigureCollection = pathGeometry.Figures;
					if (pathGeometry.FillRule == FillRule.EvenOdd)
					{
						graphicsPath.FillMode = FillMode.Alternate;
					}
					else
					{
						graphicsPath.FillMode = FillMode.Winding;
					}
				}
				// GDI+ segment calls need an explicit start point, so currentPoint follows the pen
				// position through each figure and is reset to the figure's StartPoint.
				foreach (PathFigure figure in pathFigureCollection)
				{
					graphicsPath.StartFigure();
					currentPoint = figure.StartPoint;
					foreach (PathSegment segment in figure.Segments)
					{
						if (segment is LineSegment)
						{
							lineEnd = ((LineSegment)segment).Point;
							graphicsPath.AddLine(PointFMaker(currentPoint), PointFMaker(lineEnd));
							currentPoint = lineEnd;
						}
						else if (segment is PolyLineSegment)
						{
							PolyLineSegment polyLineSegment = (PolyLineSegment)segment;
							ArrayList arrayList = new ArrayList();
							arrayList.Add(currentPoint);
							arrayList.AddRange(polyLineSegment.Points);
							// The current point is put in front of the polyline points so that the
							// chain joins the previous segment.
							PointF[] points = PointFMakerA(arrayList.ToArray(typeof(System.Windows.Point)) as System.Windows.Point[]);
							graphicsPath.AddLines(points);
							currentPoint = polyLineSegment.Points[polyLineSegment.Points.Count - 1];
						}
						else if (segment is ArcSegment)
						{
							ArcSegment arcSegment = (ArcSegment)segment;
							System.Windows.Point center = new System.Windows.Point(0.0, 0.0);
							double startAngle = 0.0;
							double sweepAngle = 0.0;
							// Arc size Width is passed as radiusX and Height as radiusY.
							GetArcParams2(currentPoint, arcSegment.Point, arcSegment.IsLargeArc, arcSegment.SweepDirection == SweepDirection.Counterclockwise, arcSegment.Size.Width, arcSegment.Size.Height, arcSegment.RotationAngle, out center, out startAngle, out sweepAngle);
							// The arc's bounding box is the full ellipse centered on the computed
							// center.
							Rect arcBounds = new Rect(center.X - arcSegment.Size.Width, center.Y - arcSegment.Size.Height, arcSegment.Size.Width * 2.0, arcSegment.Size.Height * 2.0);
							graphicsPath.AddArc(RectFMaker(arcBounds), (float)startAngle, (float)sweepAngle);
							currentPoint = arcSegment.Point;
						}
						else if (segment is BezierSegment)
						{
							BezierSegment bezierSegment = (BezierSegment)segment;
							graphicsPath.AddBezier(PointFMaker(currentPoint), PointFMaker(bezierSegment.Point1), PointFMaker(bezierSegment.Point2), PointFMaker(bezierSegment.Point3));
							currentPoint = bezierSegment.Point3;
						}
						else if (segment is PolyBezierSegment)
						{
							System.Windows.Media.PointCollection bezierPoints = ((PolyBezierSegment)segment).Points;
							// Points are used in complete triples. Example: 7 points give two
							// curves, at indexes 0-2 and 3-5, and the seventh point is ignored.
							for (int i = 0; i < bezierPoints.Count - 2; i += 3)
							{
								graphicsPath.AddBezier(PointFMaker(currentPoint), PointFMaker(bezierPoints[i]), PointFMaker(bezierPoints[i + 1]), PointFMaker(bezierPoints[i + 2]));
								currentPoint = bezierPoints[i + 2];
							}
						}
						else
						{
							// Segment types not handled above, such as quadratic Bézier segments,
							// throw.
							throw new Exception(PJQ.K(270));
						}
					}
					if (figure.IsClosed)
					{
						graphicsPath.CloseFigure();
					}
				}
			}
			else
			{
				string text = PJQ.K(315);
				string message = string.Format(text, geometry.GetType());
				throw new Exception(message);
			}
			// The transform is applied once to the finished path, after all figures are built in
			// geometry coordinates.
			if (transform != null)
			{
				using (Matrix matrix = MatrixMaker(transform))
				{
					graphicsPath.Transform(matrix);
				}
			}
			return graphicsPath;
		}

		private static PathGeometry ParsePathGeometry(string data)
		{
			if (string.IsNullOrEmpty(data))
			{
				return new PathGeometry();
			}
			PathGeometry pathGeometry = new PathGeometry();
			string text = data;
			// When the text starts with the prefix, the character at index 1 selects the fill rule
			// ('0' gives EvenOdd, anything else Nonzero), and the first two characters are removed
			// before parsing.
			if (text.StartsWith(PJQ.K(390)))
			{
				if (text[1] == '0')
				{
					pathGeometry.FillRule = FillRule.EvenOdd;
				}
				else
				{
					pathGeometry.FillRule = FillRule.Nonzero;
				}
				text = text.Substring(2);
			}
			PathFigureCollectionConverter pathFigureCollectionConverter = new PathFigureCollectionConverter();
			// PathFigureCollectionConverter parses the remaining markup into figures, and an
			// invalid string throws from here.
			PathFigureCollection figures = (PathFigureCollection)pathFigureCollectionConverter.ConvertFromString(text);
			pathGeometry.Figures = figures;
			return pathGeometry;
		}

		public static Bitmap ConvertImage(BitmapSource source)
		{
			// The source is encoded to PNG in memory, and GDI+ decodes that stream into a Bitmap.
			PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
			pngBitmapEncoder.Frames.Add(BitmapFrame.Create(source));
			// The stream is left open because a Bitmap built from a stream needs it for the
			// bitmap's whole lifetime.
			MemoryStream stream = new MemoryStream();
			pngBitmapEncoder.Save(stream);
			Bitmap bitmap = new Bitmap(stream);
			createdImages.Add(bitmap);
			return bitmap;
		}

		/// <summary>
		/// Disposes every bitmap made by ConvertImage. Any TextureBrush built on one of them must not be used
		/// afterwards.
		/// </summary>
		public static void DisposeImages()
		{
			foreach (Image item in createdImages)
			{
				item.Dispose();
			}
			// Clearing the list stops later calls from disposing the same bitmaps twice and lets
			// new conversions start a fresh list.
			createdImages.Clear();
		}
	}
}
