/*
 * Converts WPF drawing types into their System.Drawing (GDI+) equivalents and rasterizes clipped
 * images. Brushes, pens, colors, points, rectangles, matrices and geometries each have a
 * converter. Brush and pen conversion goes through ToDrawingBrushWithBounds, which maps relative
 * gradient coordinates onto transformed bounds; pens wrap converted brushes.
 * GeometryToGraphicsPaths walks path figures segment by segment and calls CalculateEllipticalArc
 * for arcs. Shared static state is the scale (with its matching transform), which
 * ClipImageToRegion reads, and DrawingBrushReplacement, which changes how every DrawingBrush
 * converts. Unsupported inputs throw with messages from StringTable.GetString.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using Color = System.Drawing.Color;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Pen = System.Drawing.Pen;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Point = System.Windows.Point;

internal static class GraphicsConverter
{
	/// <summary>
	/// Starts at 0; ClipImageToRegion sizes its bitmap from this value, so it must be set to a
	/// positive scale before that method is called.
	/// </summary>
	static double shapeScale = 0;

	/// <summary>
	/// Kept in step with shapeScale only by the scale setter; until the setter runs it stays
	/// identity while shapeScale is 0.
	/// </summary>
	static Transform shapeTransform = Transform.Identity;
	public static double scale
	{
		get { return shapeScale; }
		set
		{
			shapeScale = value;
			// Rebuilt on every set, e.g. scale = 1.5 gives ScaleTransform(1.5, 1.5).
			shapeTransform = new ScaleTransform(shapeScale, shapeScale);
		}
	}
	public static Transform scaleTransform
	{
		get { return shapeTransform; }
	}

	static public bool IsVisibleElement(Visual visual)
	{
		// Only UIElements are tested; any other Visual counts as visible, while Hidden and
		// Collapsed UIElements give false.
		return visual is UIElement ? ((visual as UIElement).Visibility == Visibility.Visible) : true;
	}
	public static string SaveDrawingAsXaml(Visual v)
	{
		string vs = "";
		// Any exception from getting or serializing the drawing, such as a null drawing, yields an
		// empty string, so an empty result is the only failure signal.
		try
		{
			vs = XamlWriter.Save(VisualTreeHelper.GetDrawing(v));
		}
		catch (Exception)
		{
			//ignor error
			vs = "";
		}
		return vs;
	}
	/// <summary>
	/// When set, every DrawingBrush converts to a HatchBrush of this style, cast by numeric value,
	/// in place of the pen-colour shadow brush.
	/// </summary>
	static internal Nullable<IxvoTran.Diagramming.Wpf.HatchStyle> DrawingBrushReplacement { get; set; }

	public static Image ClipImageToPath(Image sourceImg, GraphicsPath nativeShape, RectangleF imgBound, Color color)
	{
		// ClipImageToRegion scales and moves the region it is given, so working on this temporary
		// Region leaves the caller's path unchanged.
		using (Region nativeRegion = new Region(nativeShape))
			return ClipImageToRegion(sourceImg, nativeRegion, imgBound, color);
	}
	/// <summary>
	/// Changes nativeRegion in place: it is scaled and translated into bitmap coordinates before
	/// clipping.
	/// </summary>
	public static Image ClipImageToRegion(Image sourceImg, Region nativeRegion, RectangleF imgBound, Color color)
	{
		Bitmap image = null;
		RectangleF scaledSize = RectangleF.Empty;
		Color pixel = Color.Empty;

		// With no region or empty bounds, an unscaled copy of the source is returned.
		if (nativeRegion == null) return sourceImg.Clone() as Image;
		if (imgBound.IsEmpty) return sourceImg.Clone() as Image;

		// Twice the shared scale, e.g. scale 1.5 gives 3, so bounds (10,20,40,30) become
		// (30,60,120,90) and the bitmap is 120 x 90.
		float detailScale = (float)GraphicsConverter.scale * 2;
		scaledSize = ScaleRectangle(detailScale, imgBound);
		// Fractional sizes are truncated by the int casts; a new 32bpp ARGB bitmap starts fully
		// transparent.
		image = new Bitmap((int)scaledSize.Width, (int)scaledSize.Height, PixelFormat.Format32bppArgb);
		image.SetResolution(sourceImg.HorizontalResolution, sourceImg.VerticalResolution);

		using (Graphics g = Graphics.FromImage(image))
		{
			using (Matrix matrix = new Matrix())
			{
				matrix.Scale(detailScale, detailScale);
				// The region is scaled like the bounds, then shifted by the scaled top-left so
				// that point maps to the bitmap origin, e.g. (10,20) goes to (30,60) and then to
				// (0,0).
				nativeRegion.Transform(matrix);
				nativeRegion.Translate(-scaledSize.Left, -scaledSize.Top);
				g.SetClip(nativeRegion, CombineMode.Intersect);
				// The whole source is stretched over the bitmap and only pixels inside the clip
				// are painted.
				g.DrawImage(sourceImg, 0, 0, scaledSize.Width, scaledSize.Height);
			}
		}

		// MakeTransparent runs first; the loop then replaces every pixel that has alpha below 255
		// and pure black RGB with Color.Transparent, e.g. an edge pixel (128,0,0,0) becomes fully
		// transparent.
		image.MakeTransparent(color);
		for (int i = 0; i < image.Width; i++)
		{
			for (int j = 0; j < image.Height; j++)
			{
				pixel = image.GetPixel(i, j);
				if ((pixel.A < 255) && (pixel.R == 0) && (pixel.G == 0) && (pixel.B == 0))
				{
					image.SetPixel(i, j, Color.Transparent);
				}
			}
		}
		return image;
	}

	/// <summary>
	/// Stretches the whole source to exactly newWidth x newHeight without keeping the aspect ratio.
	/// </summary>
	public static Image ResizeImage(Image sourceImg, int newWidth, int newHeight)
	{
		int width = sourceImg.Width;
		int height = sourceImg.Height;

		// The 24bpp target has no alpha, so areas left unpainted by a source with transparency
		// keep the red clear colour.
		Bitmap image = new Bitmap(newWidth, newHeight, PixelFormat.Format24bppRgb);
		image.SetResolution(sourceImg.HorizontalResolution, sourceImg.VerticalResolution);
		Graphics g = Graphics.FromImage(image);
		g.Clear(Color.Red);

		g.InterpolationMode = InterpolationMode.HighQualityBicubic;
		g.DrawImage(sourceImg, new Rectangle(0, 0, newWidth, newHeight), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);

		g.Dispose();
		return image;
	}

	/// <summary>
	/// Finds a circular arc's centre from its chord, using Pythagoras along the chord's
	/// perpendicular; sweepAngle and rotationAngle are not read, and a radius below half the chord
	/// makes the square root NaN.
	/// </summary>
	public static void CalculateArcCenter(Point startPoint, Point endPoint, bool isLargeArc, bool isFlip, double arcRadius, double sweepAngle, double rotationAngle, out Point center, out double startAngle, out double endAngle)
	{
		Point pMidstart = new Point(((startPoint.X + endPoint.X) / 2), ((startPoint.Y + endPoint.Y) / 2));
		Vector chord = endPoint - startPoint;
		double halfChordLen = chord.Length / 2;
		Vector centerDir;
		// The flags choose the side of the chord: +90° rotation (-y, x) when isFlip equals
		// !isLargeArc, otherwise -90°.
		if (isFlip == !isLargeArc)
			centerDir = new Vector(-chord.Y, chord.X);
		else
			centerDir = new Vector(chord.Y, -chord.X);

		centerDir.Normalize();

		double halfChordHeight = Math.Sqrt(arcRadius * arcRadius - halfChordLen * halfChordLen);
		center = pMidstart + halfChordHeight * centerDir;
		startAngle = Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);
		endAngle = Math.Atan2(endPoint.Y - center.Y, endPoint.X - center.X);
		// Large arcs mirror both angles as 2π minus the angle before conversion to degrees.
		if (isLargeArc)
		{
			startAngle = 2 * Math.PI - startAngle;
			endAngle = 2 * Math.PI - endAngle;
		}

		startAngle = startAngle * 180 / Math.PI;
		// endAngle comes back as a sweep, not an absolute angle; e.g. start (1,0), end (-1,0),
		// radius 1, small arc, isFlip true gives centre (0,0), start 0° and endAngle 180.
		endAngle = Math.Abs(endAngle * 180 / Math.PI) - Math.Abs(startAngle);
	}
	/// <summary>
	/// Reduces the ellipse to a circle by rotating by -rotationAngle and scaling x by ry/rx. It
	/// solves the centre on that circle of radius arcRadiusY, then maps only the centre back; the
	/// angles stay in circle space.
	/// </summary>
	public static void CalculateEllipticalArc(Point startPoint, Point endPoint, bool isLargeArc, bool isCounterClock, double arcRadius, double arcRadiusY, double rotationAngle, out Point center, out double startAngle, out double sweepAngle)
	{
		System.Windows.Media.Matrix mtx = new System.Windows.Media.Matrix();
		mtx.Rotate(-rotationAngle);
		mtx.Scale(arcRadiusY / arcRadius, 1);
		startPoint = mtx.Transform(startPoint);
		endPoint = mtx.Transform(endPoint);
		Point pMidstart = new Point(((startPoint.X + endPoint.X) / 2), ((startPoint.Y + endPoint.Y) / 2));
		Vector chord = endPoint - startPoint;
		double halfChordLen = chord.Length / 2;
		Vector centerDir;
		// The side of the chord is picked as +90° when the sweep flag equals the large-arc flag,
		// otherwise -90°.
		if (isCounterClock == isLargeArc)
		{
			centerDir = new Vector(-chord.Y, chord.X);
		}
		else
		{
			centerDir = new Vector(chord.Y, -chord.X);
		}
		centerDir.Normalize();

		double halfChordHeight = arcRadiusY * arcRadiusY - halfChordLen * halfChordLen;
		// A radius too small for the chord clamps the height to 0, putting the centre at the chord
		// midpoint instead of giving NaN.
		halfChordHeight = halfChordHeight > 0 ? Math.Sqrt(halfChordHeight) : 0;
		Point point = pMidstart + halfChordHeight * centerDir;
		double startRadians = Math.Atan2(startPoint.Y - point.Y, startPoint.X - point.X);
		double endRadians = Math.Atan2(endPoint.Y - point.Y, endPoint.X - point.X);
		// If the raw angle gap disagrees with the arc size, the smaller angle gains 2π; e.g. a
		// small arc from -170° to 170° (gap 340°) moves the start to 190°, leaving a 20° gap.
		if (isLargeArc == (Math.Abs(endRadians - startRadians) < Math.PI))
		{
			if (startRadians < endRadians) startRadians += Math.PI * 2;
			else endRadians += Math.PI * 2;
		}
		// C# % keeps the sign, so -90 stays -90 here and becomes 270 below.
		startAngle = (((startRadians * 180 / Math.PI) % 360));
		if (isCounterClock)
		{
			// Counterclockwise arcs shift negative angles into [0, 2π) before the sweep is taken,
			// and their sweep is not wrapped afterwards.
			startRadians = (startRadians < 0 ? Math.PI * 2 - Math.Abs(startRadians) : startRadians);
			endRadians = (endRadians < 0 ? Math.PI * 2 - Math.Abs(endRadians) : endRadians);
		}
		sweepAngle = (((endRadians - startRadians) * 180 / Math.PI) % 360);

		startAngle = startAngle < 0 ? 360 - Math.Abs(startAngle) : startAngle;

		if (!isCounterClock)
		{
			// Clockwise sweeps are forced positive, e.g. -30 becomes 330.
			sweepAngle = sweepAngle < 0 ? 360 - Math.Abs(sweepAngle) : sweepAngle;
		}

		// Inverting the rotate-and-scale matrix maps the circle-space centre back to the original
		// coordinates.
		mtx.Invert();
		center = mtx.Transform(point);
	}

	// Transfer members
	public static RectangleF ToRectangleF(Rect rect)
	{
		// The float casts keep only about seven significant digits whatever the rounding.
		return new RectangleF((float)Math.Round(rect.Left, 15), (float)Math.Round(rect.Top, 15), (float)Math.Round(rect.Width, 15), (float)Math.Round(rect.Height, 15));
	}

	public static Color ToDrawingColor(System.Windows.Media.Color color)
	{
		return Color.FromArgb(color.A, color.R, color.G, color.B);
	}

	public static System.Drawing.Point ToDrawingPoint(System.Windows.Point sPoint)
	{
		// The int casts truncate toward zero, e.g. (2.7, -1.5) becomes (2, -1).
		return new System.Drawing.Point((int)sPoint.X, (int)sPoint.Y);
	}

	public static PointF ToDrawingPointF(System.Windows.Point sPoint)
	{
		return new PointF((float)Math.Round(sPoint.X, 15), (float)Math.Round(sPoint.Y, 15));
	}

	public static System.Drawing.Point[] ToDrawingPoints(System.Windows.Point[] sPoints)
	{
		ArrayList arry = new ArrayList();
		foreach (Point p in sPoints)
		{
			arry.Add(ToDrawingPoint(p));
		}
		// ToArray with the element type turns the boxed ArrayList items into a typed array.
		return arry.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
	}

	public static PointF[] ToDrawingPointFArray(System.Windows.Point[] sPoints)
	{
		ArrayList arry = new ArrayList();
		foreach (Point p in sPoints)
		{
			arry.Add(ToDrawingPointF(p));
		}
		return arry.ToArray(typeof(System.Drawing.PointF)) as System.Drawing.PointF[];
	}

	/// <summary>
	/// Scales both corners about the origin, so position scales too: (10,20,40,30) by 2 gives
	/// (20,40,80,60).
	/// </summary>
	public static RectangleF ScaleRectangle(float scale, RectangleF rectS)
	{
		PointF[] rectSPoints = null;
		using (Matrix temp = new Matrix())
		{
			temp.Scale(scale, scale);
			rectSPoints = new PointF[] { new PointF(rectS.Left, rectS.Top), new PointF(rectS.Right, rectS.Bottom) };
			temp.TransformPoints(rectSPoints);
		}
		return RectangleF.FromLTRB(rectSPoints[0].X, rectSPoints[0].Y, rectSPoints[1].X, rectSPoints[1].Y);
	}

	/// <summary>
	/// Apply the clip to the Image
	/// </summary>
	/// <param name="sourceImg"></param>
	/// <param name="boundRect"></param>
	/// <param name="gfx"></param>
	/// <param name="scale"></param>
	/// <returns></returns>
	public static Image ClipImageToGraphicsClip(Image sourceImg, RectangleF boundRect, Graphics gfx, float scale)
	{
		// Same pipeline as ClipImageToRegion, but the clip comes from gfx and the scale factor is
		// the argument rather than twice the static scale.
		Bitmap image = null;
		RectangleF scaledSize = RectangleF.Empty;
		using Region rgn = gfx.Clip;
		Color pixel = Color.Empty;

		if (rgn == null) return sourceImg.Clone() as Image;
		// An infinite clip means nothing is clipped, so an unscaled copy is returned as for a null
		// clip.
		if (rgn.IsInfinite(gfx)) return sourceImg.Clone() as Image;
		if (boundRect.IsEmpty) return sourceImg.Clone() as Image;

		float detailScale = scale;
		scaledSize = ScaleRectangle(detailScale, boundRect);
		image = new Bitmap((int)scaledSize.Width, (int)scaledSize.Height, PixelFormat.Format32bppArgb);
		image.SetResolution(sourceImg.HorizontalResolution, sourceImg.VerticalResolution);

		using (Graphics g = Graphics.FromImage(image))
		{
			// scale (and translate) the source clip
			using Matrix matrix = new Matrix();
			matrix.Scale(detailScale, detailScale);
			rgn.Transform(matrix);
			// After scaling, the shift puts the scaled bounds' top-left at the bitmap origin.
			rgn.Translate(-scaledSize.Left, -scaledSize.Top);
			g.SetClip(rgn, CombineMode.Intersect);

			// draw the unclipped source image using that scaled clip
			g.DrawImage(sourceImg, 0, 0, scaledSize.Width, scaledSize.Height);
		}

		// quite obviously this won't work when clipped image contains black, but same works for GDI+
		image.MakeTransparent(Color.Black);
		// As in ClipImageToRegion, black pixels that are not fully opaque become
		// Color.Transparent.
		for (int i = 0; i < image.Width; i++)
		{
			for (int j = 0; j < image.Height; j++)
			{
				pixel = image.GetPixel(i, j);
				if ((pixel.A < 255) && (pixel.R == 0) && (pixel.G == 0) && (pixel.B == 0))
				{
					image.SetPixel(i, j, Color.Transparent);
				}
			}
		}
		return image;
	}

	public static System.Drawing.Brush ToDrawingBrush(System.Windows.Media.Brush sMediaBrush)
	{
		// With empty bounds and identity, relative gradients fall back to a 100 x 100 box.
		return ToDrawingBrushWithBounds(sMediaBrush, Rect.Empty, Transform.Identity);
	}
	/// <summary>
	/// Returns null for a null brush and throws for brush types other than solid, linear, radial
	/// and drawing brushes; the caller owns the returned brush.
	/// </summary>
	public static System.Drawing.Brush ToDrawingBrushWithBounds(System.Windows.Media.Brush sMediaBrush, Rect rect, System.Windows.Media.Transform tf)
	{
		if (sMediaBrush == null)
			return null;

		System.Drawing.Brush nbrush = null;
		if (sMediaBrush is System.Windows.Media.SolidColorBrush)
			nbrush = new SolidBrush(GraphicsConverter.ToDrawingColor((sMediaBrush as System.Windows.Media.SolidColorBrush).Color));
		else if (sMediaBrush is System.Windows.Media.LinearGradientBrush)
		{

			System.Windows.Media.LinearGradientBrush lgbrush = sMediaBrush as System.Windows.Media.LinearGradientBrush;
			if (lgbrush != null)
			{
				// Absolute points are used as given, with neither bounds nor transform applied.
				bool isObjectBased = lgbrush.MappingMode == BrushMappingMode.Absolute;

				System.Windows.Media.Matrix tempTf = tf.Value;
				// The bounds are moved into output space before the relative points are mapped
				// onto them. With no bounds, a 100 x 100 box stands in, as for radial brushes.
				if (rect.IsEmpty)
					rect = new Rect(0, 0, 100, 100);
				rect.Transform(tempTf);

				// Relative points are placed on the transformed bounds, e.g. bounds (0,0,100,100)
				// with StartPoint (0,0.5) gives (0,50).
				Point startPoint = isObjectBased ? lgbrush.StartPoint : new Point(rect.X + lgbrush.StartPoint.X * rect.Width, rect.Y + lgbrush.StartPoint.Y * rect.Height);
				Point endPoint = isObjectBased ? lgbrush.EndPoint : new Point(rect.X + lgbrush.EndPoint.X * rect.Width, rect.Y + lgbrush.EndPoint.Y * rect.Height);

				// Only the first and last stop colours are used, so at least one stop is required;
				// middle stops and offsets are dropped.
				nbrush = new System.Drawing.Drawing2D.LinearGradientBrush(
					GraphicsConverter.ToDrawingPointF(startPoint), GraphicsConverter.ToDrawingPointF(endPoint),
					GraphicsConverter.ToDrawingColor(lgbrush.GradientStops[0].Color),
					GraphicsConverter.ToDrawingColor(lgbrush.GradientStops[lgbrush.GradientStops.Count - 1].Color));

				(nbrush as System.Drawing.Drawing2D.LinearGradientBrush).Blend = new Blend(2) { Factors = new float[] { 0f, 1f }, Positions = new float[] { 0f, 1f } };
			}

		}
		else if (sMediaBrush is System.Windows.Media.RadialGradientBrush)
		{
			System.Windows.Media.RadialGradientBrush rgbrush = (System.Windows.Media.RadialGradientBrush)sMediaBrush;

			int stopCount = rgbrush.GradientStops.Count;

			// The gradient ellipse is the whole transformed bounds, with the same 100 x 100
			// fallback as linear brushes.
			Rect gradientRect = rect;
			if (gradientRect.IsEmpty)
				gradientRect = new Rect(0, 0, 100, 100);

			System.Windows.Media.Matrix tempTf = tf.Value;
			gradientRect.Transform(tempTf);

			GraphicsPath ellipsePath = new GraphicsPath();
			ellipsePath.AddEllipse(ToRectangleF(gradientRect));

			PathGradientBrush pathGradBrush = new PathGradientBrush(ellipsePath);
			ellipsePath.Dispose();
			// The first stop colours the centre and the last colours the edge.
			pathGradBrush.CenterColor = ToDrawingColor(rgbrush.GradientStops[0].Color);
			pathGradBrush.SurroundColors = new Color[] { ToDrawingColor(rgbrush.GradientStops[stopCount - 1].Color) };
			// The centre is mapped the same way as linear gradient points.
			pathGradBrush.CenterPoint = ToDrawingPointF(rgbrush.MappingMode == BrushMappingMode.Absolute ? rgbrush.Center : new Point(gradientRect.X + rgbrush.Center.X * gradientRect.Width, gradientRect.Y + rgbrush.Center.Y * gradientRect.Height));

			// Intermediate stops are passed only when there are more than two, in reverse order
			// since blend position 0 is the boundary; the end positions are pinned to 0 and 1.
			if (stopCount > 2)
			{
				ColorBlend blend = new ColorBlend();
				blend.Colors = new Color[stopCount];
				blend.Positions = new float[stopCount];

				for (int i = 0; i < stopCount; i++)
				{
					blend.Colors[i] = ToDrawingColor(rgbrush.GradientStops[stopCount - 1 - i].Color);
					blend.Positions[i] = (float)(1 - rgbrush.GradientStops[stopCount - 1 - i].Offset);
				}
				blend.Positions[0] = 0f;
				blend.Positions[stopCount - 1] = 1f;
				pathGradBrush.InterpolationColors = blend;
			}
			nbrush = pathGradBrush;
		}
		else if (sMediaBrush is System.Windows.Media.DrawingBrush)
		{
			if (DrawingBrushReplacement != null)
			{
				// The early return bypasses the pen-colour path below.
				return new HatchBrush((HatchStyle)DrawingBrushReplacement.Value, Color.White, Color.Black);
			}

			// Black is kept unless a pen is found: the drawing's own pen, or the first direct
			// GeometryDrawing child of a group that has one.
			Color shadowColor = Color.Black;
			System.Windows.Media.DrawingBrush drawingBrush = sMediaBrush as System.Windows.Media.DrawingBrush;
			if (drawingBrush.Drawing is System.Windows.Media.GeometryDrawing)
			{
				if ((drawingBrush.Drawing as System.Windows.Media.GeometryDrawing).Pen != null)
					shadowColor = ToDrawingPen((drawingBrush.Drawing as System.Windows.Media.GeometryDrawing).Pen).Color;
			}
			else if (drawingBrush.Drawing is System.Windows.Media.DrawingGroup)
			{
				foreach (System.Windows.Media.Drawing d in (drawingBrush.Drawing as System.Windows.Media.DrawingGroup).Children)
				{
					if (d is GeometryDrawing)
					{
						System.Windows.Media.Pen pen = (d as System.Windows.Media.GeometryDrawing).Pen;
						if (pen != null)
						{
							shadowColor = ToDrawingPen(pen).Color;
							break;
						}
					}
				}
			}
			else
			{
				// Drawing types other than GeometryDrawing and DrawingGroup throw.
				throw new Exception(string.Format(StringTable.GetString(11261), sMediaBrush.GetType()));
			}
			// set to transparent
			shadowColor = Color.FromArgb(50, shadowColor);
			// Alpha 50 of 255 replaces the pen colour's own alpha.
			nbrush = new SolidBrush(shadowColor);


		}
		else
		{
			throw new Exception(string.Format(StringTable.GetString(11261), sMediaBrush.GetType()));
		}

		return nbrush;
	}

	public static System.Drawing.Pen ToDrawingPen(System.Windows.Media.Pen n)
	{
		if (n == null)
			return null;
		// No brush gives a transparent pen and a solid brush a plain coloured pen; other brushes
		// convert with default bounds. The width is not scaled.
		System.Drawing.Pen pen = n.Brush == null ? new Pen(Color.Transparent) : n.Brush is SolidColorBrush ? new Pen(GraphicsConverter.ToDrawingColor((n.Brush as SolidColorBrush).Color)) : PenFromBrush(GraphicsConverter.ToDrawingBrush(n.Brush));
		pen.Width = (float)n.Thickness;
		pen.DashStyle = ToDashStyle(n.DashStyle);
		return pen;
	}

	// The pen keeps its own copy of the brush, so the converted brush is released here.
	private static Pen PenFromBrush(System.Drawing.Brush brush)
	{
		using (brush)
			return new Pen(brush);
	}

	public static System.Drawing.Pen ToDrawingPenWithBounds(System.Windows.Media.Pen n, Rect rect, System.Windows.Media.Transform tf)
	{
		if (n == null)
			return null;
		System.Drawing.Pen pen = n.Brush == null ? new Pen(Color.Transparent) : n.Brush is SolidColorBrush ? new Pen(GraphicsConverter.ToDrawingColor((n.Brush as SolidColorBrush).Color)) : PenFromBrush(GraphicsConverter.ToDrawingBrushWithBounds(n.Brush, rect, tf));
		// The width follows the transform's vertical scale, e.g. thickness 2 under
		// ScaleTransform(3,3) gives 6.
		pen.Width = (float)(n.Thickness * GetScale(tf));
		pen.DashStyle = ToDashStyle(n.DashStyle);
		return pen;
	}

	private static System.Drawing.Drawing2D.DashStyle ToDashStyle(System.Windows.Media.DashStyle style)
	{
		// Only the five predefined styles are matched; custom or null dash styles fall back to
		// Solid.
		if (System.Windows.Media.DashStyles.Solid.Equals(style))
		{
			return System.Drawing.Drawing2D.DashStyle.Solid;
		}
		else if (System.Windows.Media.DashStyles.Dash.Equals(style))
		{
			return System.Drawing.Drawing2D.DashStyle.Dash;
		}
		else if (System.Windows.Media.DashStyles.Dot.Equals(style))
		{
			return System.Drawing.Drawing2D.DashStyle.Dot;
		}
		else if (System.Windows.Media.DashStyles.DashDot.Equals(style))
		{
			return System.Drawing.Drawing2D.DashStyle.DashDot;
		}
		else if (System.Windows.Media.DashStyles.DashDotDot.Equals(style))
		{
			return System.Drawing.Drawing2D.DashStyle.DashDotDot;
		}
		return System.Drawing.Drawing2D.DashStyle.Solid;
	}

	private static double GetScale(System.Windows.Media.Transform tf)
	{
		// Measures how long the unit Y vector is after transforming; subtracting the origin
		// cancels translation, so ScaleTransform(3,2) gives 2 and rotation has no effect.
		Point origin = tf.Transform(new Point(0, 0));
		Point unitY = tf.Transform(new Point(0, 1));
		double xComp = (origin.X - unitY.X);
		double yComp = (origin.Y - unitY.Y);
		return Math.Sqrt(xComp * xComp + yComp * yComp);
	}

	public static Matrix ToDrawingMatrix(System.Windows.Media.Matrix m)
	{
		// WPF and GDI+ matrices share the same affine layout, so the six elements map one to one.
		return new Matrix((float)m.M11, (float)m.M12, (float)m.M21, (float)m.M22, (float)m.OffsetX, (float)m.OffsetY);
	}

	public static Matrix TransformToDrawingMatrix(Transform transform)
	{
		// A null transform converts as identity.
		return ToDrawingMatrix(transform == null ? System.Windows.Media.Matrix.Identity : transform.Value);
	}

	public static GraphicsPath[] DrawingToGraphicsPaths(GeometryDrawing geoDrawing, Transform tf)
	{
		return GeometryToGraphicsPaths(geoDrawing.Geometry, tf);
	}

	/// <summary>
	/// Ellipses and lines give one path each, and path or stream geometries give one path per
	/// figure. Each path gets the transform applied before it is stored. Other geometry types
	/// throw.
	/// </summary>
	public static GraphicsPath[] GeometryToGraphicsPaths(Geometry geo, Transform tf)
	{
		GraphicsPath path = new GraphicsPath();
		Point ptStart = new Point(0, 0);
		Point ptEnd = new Point(0, 0);
		ArrayList nPaths = new ArrayList();
		if (geo is RectangleGeometry)
		{
			// The flattened result is a PathGeometry, so rectangles continue in the path-geometry
			// branch.
			geo = geo.GetFlattenedPathGeometry();
		}
		if (geo is System.Windows.Media.EllipseGeometry)
		{
			EllipseGeometry ellipseGeo = geo as EllipseGeometry;
			path.AddEllipse(ToRectangleF(ellipseGeo.Bounds));

			if (tf != null)
				using (Matrix gdiMatrix = TransformToDrawingMatrix(tf))
					path.Transform(gdiMatrix);

			nPaths.Add(path);
		}
		else if (geo is System.Windows.Media.LineGeometry)
		{
			LineGeometry lineGeo = geo as LineGeometry;
			path.AddLine(ToDrawingPointF(lineGeo.StartPoint), ToDrawingPointF(lineGeo.EndPoint));

			if (tf != null)
				using (Matrix gdiMatrix = TransformToDrawingMatrix(tf))
					path.Transform(gdiMatrix);

			nPaths.Add(path);
		}
		else if (geo is System.Windows.Media.PathGeometry || geo is System.Windows.Media.StreamGeometry)
		{
			// A StreamGeometry has no Figures collection, so it is written as invariant-culture
			// path markup and parsed back into figures.
			PathFigureCollection figureCollect = (geo is PathGeometry) ? (geo as PathGeometry).Figures : PathFigureCollection.Parse(geo.ToString(System.Globalization.CultureInfo.InvariantCulture));
			foreach (PathFigure figure in figureCollect)
			{
				// ptStart tracks the current point through the figure's segments.
				ptStart = figure.StartPoint;

				foreach (PathSegment segement in figure.Segments)
				{
					if (segement is LineSegment)
					{
						ptEnd = (segement as LineSegment).Point;
						path.AddLine(ToDrawingPointF(ptStart), ToDrawingPointF(ptEnd));
						ptStart = ptEnd;
					}
					else if (segement is PolyLineSegment)
					{
						ArrayList aryPoints = new ArrayList();
						aryPoints.Add(ptStart);
						aryPoints.AddRange((segement as PolyLineSegment).Points);
						PointF[] pts = ToDrawingPointFArray(aryPoints.ToArray(typeof(Point)) as Point[]);
						// AddLines keeps the shape open, so a polyline segment continues the current
						// figure from the current point.
						path.AddLines(pts);
						// The polyline's last point becomes the current point.
						ptStart = (segement as PolyLineSegment).Points[(segement as PolyLineSegment).Points.Count - 1];
					}
					else if (segement is ArcSegment)
					{
						Point center = new Point(0, 0);
						double startAngle = 0;
						double sweepAngle = 0;
						// Size.Width is passed as the x radius and Size.Height as the y radius.
						CalculateEllipticalArc(ptStart, (segement as ArcSegment).Point,
												 (segement as ArcSegment).IsLargeArc,
												 (segement as ArcSegment).SweepDirection == SweepDirection.Counterclockwise,
												 (segement as ArcSegment).Size.Width,
												 (segement as ArcSegment).Size.Height,
												 (segement as ArcSegment).RotationAngle,
												 out center, out startAngle, out sweepAngle);

						// The rectangle is the unrotated ellipse around the computed centre, so
						// RotationAngle affects only where the centre lands.
						Rect arcRect = new Rect(center.X - (segement as ArcSegment).Size.Width,
												center.Y - (segement as ArcSegment).Size.Height,
												(segement as ArcSegment).Size.Width * 2,
												(segement as ArcSegment).Size.Height * 2);

						path.AddArc(ToRectangleF(arcRect), (float)startAngle, (float)sweepAngle);

						ptStart = (segement as ArcSegment).Point;
					}
					else if (segement is BezierSegment)
					{
						path.AddBezier(ToDrawingPointF(ptStart),
										ToDrawingPointF((segement as BezierSegment).Point1),
										ToDrawingPointF((segement as BezierSegment).Point2),
										ToDrawingPointF((segement as BezierSegment).Point3)
										);
						ptStart = (segement as BezierSegment).Point3;
					}
					else if (segement is PolyBezierSegment)
					{
						PointCollection ptc = (segement as PolyBezierSegment).Points;
						// Points are taken in triples; e.g. 7 points give two curves and the
						// seventh is ignored.
						for (int i = 0; i < ptc.Count - 2; i += 3)
						{
							path.AddBezier(ToDrawingPointF(ptStart), ToDrawingPointF(ptc[i]), ToDrawingPointF(ptc[i + 1]), ToDrawingPointF(ptc[i + 2]));
							ptStart = ptc[i + 2];
						}
					}
					else
					{
						// Other segment types, such as quadratic Béziers, throw.
						throw new Exception(StringTable.GetString(11097));
					}
				}

				if (figure.IsClosed)
					path.CloseFigure();

				// Each figure's path is transformed and stored, then replaced by a new one, so an
				// empty figure collection returns an empty array.
				if (tf != null)
					using (Matrix gdiMatrix = TransformToDrawingMatrix(tf))
						path.Transform(gdiMatrix);

				nPaths.Add(path);
				path = new GraphicsPath();
			}

		}
		else
		{
			throw new Exception(string.Format(StringTable.GetString(11104), geo.GetType()));
		}
		return nPaths.ToArray(typeof(GraphicsPath)) as GraphicsPath[];
	}
}
