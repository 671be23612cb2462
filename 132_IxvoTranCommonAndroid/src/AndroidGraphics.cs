using Android.Graphics;
using Android.Text;

using IxvoTran.Drawing;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AColor = Android.Graphics.Color;
using AMatrix = Android.Graphics.Matrix;
using ARectF = Android.Graphics.RectF;
using AFillType = Android.Graphics.Path.FillType;
using ANativeBitmap = Android.Graphics.Bitmap;
using ANativeCanvas = Android.Graphics.Canvas;
using Color = Xamarin.Forms.Color;
using Point = Xamarin.Forms.Point;

namespace IxvoTran.Common.Android
{
	/// <summary>
	/// A graphics surface on the Android platform.
	/// </summary>
	public sealed class AndroidGraphics : IGraphics
	{
		#region Construction
		/// <summary>
		/// Creates a new instance of the <see cref="AndroidGraphics"/> class.
		/// </summary>
		/// <param name="canvas">An Android canvas instance.</param>
		public AndroidGraphics(global::Android.Graphics.Canvas canvas)
		{
			this.native = canvas;

			EnableAntialiasing = true;

			// 96 DPI is the default when no resolution is given.
			DpiX = 96;
			DpiY = 96;
		}

		private float ImageWidth { get; set; }
		private float ImageHeight { get; set; }

		internal AndroidGraphics(global::Android.Graphics.Canvas canvas, float width, float height, float dpi)
			: this(canvas)
		{
			DpiX = dpi;
			DpiY = dpi;

			ImageWidth = width;
			ImageHeight = height;

			// Only this constructor creates a backing bitmap. Surfaces built on an external canvas
			// return null from CreateImage.
			bitmap = ANativeBitmap.CreateBitmap((int)width, (int)height, ANativeBitmap.Config.Argb8888);

			canvas.SetBitmap(bitmap);
		}
		#endregion

		#region Save Image in platform format
		/// <summary>
		/// Creates an image from the drawings.
		/// </summary>
		/// <param name="clip">A containing clip.</param>
		/// <returns>An image.</returns>
		public async Task<ImageSource> CreateImage(IGraphicsPath clip = null)
		{
			if (bitmap == null)
				return null;

			using (var stream = new MemoryStream())
			{
				// PNG output is lossless, so the quality argument has no effect. The bytes are
				// copied out of the stream before it is disposed, and each call of the factory
				// opens a fresh stream over that copy.
				bitmap.Compress(ANativeBitmap.CompressFormat.Png, 100, stream);
				byte[] byteArray = stream.ToArray();

				return ImageSource.FromStream(() => new MemoryStream(byteArray));
			}
		}
		#endregion

		#region Clip Image in platform format
		/// <summary>
		/// Clips an image using a polygon outline.
		/// </summary>
		/// <param name="source">Image to be clipped.</param>
		/// <param name="clipPoly">A clip outline.</param>
		/// <returns>A clipped image.</returns>
		public async Task<ImageSource> ClipImage(ImageSource source, Point[] clipPoly)
		{
			var clip = GraphicsFactory.CreatePath();
			clip.AddPolygon(clipPoly);

			return await ClipImage(source, clip);
		}

		/// <summary>
		/// Clips an image using a path.
		/// </summary>
		/// <param name="source">Image to be clipped.</param>
		/// <param name="clip">A clip path.</param>
		/// <returns>A clipped image.</returns>
		public async Task<ImageSource> ClipImage(ImageSource source, IGraphicsPath clip)
		{
			if (source == null)
				throw new NullReferenceException("source");

			if (clip != null)
			{
				// The clip is intersected with the current one and remains in effect after this
				// call unless the caller wraps it in Save and Restore.
				SetClip(clip, CombineMode.Intersect);

				DrawImage(source, 0, 0);

				return await CreateImage();
			}
			else
				return source;
		}
		#endregion

		#region Save / Restore State
		/// <summary>
		/// Saves the graphics state.
		/// </summary>
		/// <returns>A graphics state.</returns>
		public object Save()
		{
			return native.Save();
		}

		/// <summary>
		/// Restores the graphics state.
		/// </summary>
		/// <param name="state">A graphics state to restore.</param>
		public void Restore(object state)
		{
			// This pops the most recent Save, whatever state object is passed, so Save and Restore
			// calls must be strictly nested.
			native.Restore();
		}
		#endregion

		#region Clip / Reset
		/// <summary>
		/// Replaces the current clip with a path.
		/// </summary>
		/// <param name="path">A path to set as clip.</param>
		public void SetClip(IGraphicsPath path)
		{
			var native = (AndroidGraphicsPath)path;
			this.native.ClipPath(native.Native);
		}

		/// <summary>
		/// Replaces the current clip with a rectangle.
		/// </summary>
		/// <param name="rect">A rectangle to set as clip.</param>
		public void SetClip(Rectangle rect)
		{
			native.ClipRect((float)rect.X, (float)rect.Y, (float)rect.Right, (float)rect.Bottom);
		}

		/// <summary>
		/// Combine the current clip with a path using a specified operation.
		/// </summary>
		/// <param name="path">A path to combine with.</param>
		/// <param name="mode">A combine operation.</param>
		public void SetClip(IGraphicsPath path, CombineMode mode)
		{
			var native = (AndroidGraphicsPath)path;
			this.native.ClipPath(native.Native, ToRegionOp(mode));
		}

		/// <summary>
		/// Combine the current clip with a rectangle using a specified operation.
		/// </summary>
		/// <param name="rect">A rectangle to combine with.</param>
		/// <param name="mode">A combine operation.</param>
		public void SetClip(Rectangle rect, CombineMode mode)
		{
			native.ClipRect((float)rect.X, (float)rect.Y, (float)rect.Right, (float)rect.Bottom, ToRegionOp(mode));
		}
		#endregion

		#region Transformation
		/// <summary>
		///  Resets any graphics state changes made to the Graphics
		/// </summary>
		public void ResetTransform()
		{
			native.Matrix = null;
			// Every change to the canvas matrix clears the cached Transform wrapper so that the
			// getter rebuilds it from the canvas.
			transform = null;
		}

		/// <summary>
		/// Applies the specified translation to this Graphics.
		/// </summary>
		/// <param name="dx">The number of device units to translate in the x direction.</param>
		/// <param name="dy">The number of device units to translate in the y direction.</param>
		public void TranslateTransform(double dx, double dy)
		{
			native.Translate((float)dx, (float)dy);
			transform = null;
		}

		/// <summary>
		/// Applies the specified rotation to the transformation matrix of this Graphics.
		/// </summary>
		/// <param name="angle">The angle of rotation in degrees.</param>
		public void RotateTransform(double angle)
		{
			native.Rotate((float)angle);
			transform = null;
		}

		/// <summary>
		/// Applies the specified scale vector to the transformation matrix of this Graphics.
		/// </summary>
		/// <param name="sx">The value by which to scale this Graphics in the x axis direction..</param>
		/// <param name="sy">The value by which to scale this Graphics in the y axis direction.</param>
		public void ScaleTransform(double sx, double sy)
		{
			native.Scale((float)sx, (float)sy);
			transform = null;
		}
		#endregion

		#region Measure
		/// <summary>
		/// Measures a string single lined text when drawn with a specified font.
		/// </summary>
		/// <param name="text">The text string.</param>
		/// <param name="font">The text font.</param>
		public Size MeasureString(string text, Font font)
		{
			return MeasureString(text, font, double.MaxValue, StringFormat.Default);
		}

		/// <summary>
		/// Measures the layout size for some text when drawn with a specified font and layout constraints.
		/// </summary>
		/// <param name="text">The text string.</param>
		/// <param name="font">A text font.</param>
		/// <param name="maxWidth">The maximum allowed width for the text layout.</param>
		/// <param name="format">A text string format that further restricts the layout space.</param>
		public Size MeasureString(string text, Font font, double maxWidth, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return new Size(0, 0);

			var paint = CreateMeasurePaint(font);

			float width = 0;
			// double.MaxValue and other widths beyond int range are clamped to int.MaxValue, which
			// in effect means no wrapping. Negative widths are clamped to 0 further down.
			int maxWidthInt = (maxWidth < int.MaxValue) ? (int)maxWidth : int.MaxValue; ;

			var layout = new StaticLayout(
				text,
				new TextPaint(paint),
				Math.Max(0, maxWidthInt),
				global::Android.Text.Layout.Alignment.AlignNormal,
				1, 0, false
				);

			// The reported width is that of the longest laid-out line, truncated to an int. The
			// height includes all wrapped lines.
			for (int i = 0; i < layout.LineCount; i++)
				width = Math.Max(width, layout.GetLineWidth(i));

		    return new Size((int)width, layout.Height);
		}
		#endregion Measure

		#region Hyperlinks
		/// <summary>
		/// Begins a hyperlink.
		/// </summary>
		/// <param name="hyperlink">The URL of the hyperlink.</param>
		public void BeginHyperLink(string hyperlink, string target)
		{
		}

		/// <summary>
		/// Ends a hyperlink.
		/// </summary>
		public void EndHyperLink()
		{
		}
		#endregion

		#region Fill
		/// <summary>
		/// Fills the entire drawing surface with a Brush object.
		/// </summary>
		/// <param name="color">The color to fill with.</param>
		public void Clear(AColor color)
		{
			native.DrawColor(color);
		}

		/// <summary>
		/// Fills the interior of a rectangle specified by a pair of coordinates, a width, and a height, with a Brush.
		/// </summary>
		/// <param name="brush">A brush to fill with.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="width">Width of the rectangle to fill.</param>
		/// <param name="height">Height of the rectangle to fill.</param>
		public void FillRectangle(Brush brush, double x, double y, double width, double height)
		{
			var paint = CreateFillPaint(brush, new Rectangle(x, y, width, height));
			native.DrawRect((float)x, (float)y, (float)(x + width), (float)(y + height), paint);
		}

		/// <summary>
		/// Fills the interior of a specified rectangle with a Brush.
		/// </summary>
		/// <param name="brush">A brush to fill with.</param>
		/// <param name="rect">A rectangle that specifies the location and size of the rectangle to fill.</param>
		public void FillRectangle(Brush brush, Rectangle rect)
		{
			var paint = CreateFillPaint(brush, rect);
			native.DrawRect((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom, paint);
		}

		/// <summary>
		/// Fills the interior of a polygon defined by an array of points specified by Point structures.
		/// </summary>
		/// <param name="brush">A brush to fill with.</param>
		/// <param name="points">An array of points defining the polygon to fill.</param>
		public void FillPolygon(Brush brush, IList<Point> points)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddPolygon(points);

			FillPath(brush, path);
		}

		/// <summary>
		/// Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.
		/// </summary>
		/// <param name="brush">A brush to fill with.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
		/// <param name="width">Width of the bounding rectangle that defines the ellipse.</param>
		/// <param name="height">Height of the bounding rectangle that defines the ellipse.</param>
		public void FillEllipse(Brush brush, double x, double y, double width, double height)
		{
			var paint = CreateFillPaint(brush, new Rectangle(x, y, width, height));
			native.DrawOval(AndroidUtilities.ToRectF(x, y, width, height), paint);
		}

		/// <summary>
		/// Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height, with a Brush.
		/// </summary>
		/// <param name="brush">A brush to fill with.</param>
		/// <param name="rect">A rectangle that represents the bounding rectangle that defines the ellipse.</param>
		public void FillEllipse(Brush brush, Rectangle rect)
		{
			var paint = CreateFillPaint(brush, rect);
			native.DrawOval(AndroidUtilities.ToRectF(rect), paint);
		}

		/// <summary>
		/// Fills the interior of a Path object with a Brush.
		/// </summary>
		/// <param name="brush">A brush to fill with.</param>
		/// <param name="path">A path to fill with.</param>
		public void FillPath(Brush brush, IGraphicsPath path)
		{
			var nativePath = (AndroidGraphicsPath)path;
			var paint = CreateFillPaint(brush, path.GetBounds());

			native.DrawPath(nativePath.Native, paint);
		}
		#endregion

		#region Stroke
		/// <summary>
		/// Draws a rectangle specified by a coordinate pair, a width, and a height.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="width">Width of the rectangle to draw.</param>
		/// <param name="height">Height of the rectangle to draw.</param>
		public void DrawRectangle(Pen pen, double x, double y, double width, double height)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawRect((float)x, (float)y, (float)(x + width), (float)(y + height), paint);
		}

		/// <summary>
		/// Draws a rectangle specified by a rectangle structure.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="rect">A rectangle to draw.</param>
		public void DrawRectangle(Pen pen, Rectangle rect)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawRect((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom, paint);
		}

		/// <summary>
		/// Draws a polygon defined by an array of points specified by Point structures.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="points">An array of points defining the polygon to draw.</param>
		public void DrawPolygon(Pen pen, IList<Point> points)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddPolygon(points);

			DrawPath(pen, path);
		}

		/// <summary>
		/// Draws a line connecting two points specified by coordinate pairs.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="x1">The x-coordinate of the first point.</param>
		/// <param name="y1">The y-coordinate of the first point.</param>
		/// <param name="x2">The x-coordinate of the second point.</param>
		/// <param name="y2">The y-coordinate of the second point.</param>
		public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawLine((float)x1, (float)y1, (float)x2, (float)y2, paint);
		}

		/// <summary>
		/// Draws a line connecting two Point structures.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="p1">A point that represents the first point to connect.</param>
		/// <param name="p2">A point that represents the second point to connect.</param>
		public void DrawLine(Pen pen, Point p1, Point p2)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawLine((float)p1.X, (float)p1.Y, (float)p2.X, (float)p2.Y, paint);
		}

		/// <summary>
		/// Draws a sequence of connected lines defined by an array of points specified by Point structures.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="points">Array of n points defining the polyline.</param>
		public void DrawLines(Pen pen, IList<Point> points)
		{
			var flattenedPoints = Flatten(points);
			var paint = CreateStrokePaint(pen);
			native.DrawLines(flattenedPoints, paint);
		}

		/// <summary>
		/// Draws an ellipse specified by a bounding rectangle described by a coordinate pair, a width, and a height.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle.</param>
		/// <param name="width">Width of the bounding rectangle.</param>
		/// <param name="height">Height of the bounding rectangle.</param>
		public void DrawEllipse(Pen pen, double x, double y, double width, double height)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawOval(AndroidUtilities.ToRectF(x, y, width, height), paint);
		}

		/// <summary>
		/// Draws an ellipse specified by a bounding Rectangle structure.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="rect">A rectangle that defines the boundaries of the ellipse.</param>
		public void DrawEllipse(Pen pen, Rectangle rect)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawOval(AndroidUtilities.ToRectF(rect), paint);
		}

		/// <summary>
		/// Draws a Bézier spline defined by four Point structures.
		/// </summary>
		/// <param name="p1">A Point structure that represents the starting point of the curve.</param>
		/// <param name="p2"> A Point structure that represents the first control point for the curve.</param>
		/// <param name="p3">A Point structure that represents the second control point for the curve.</param>
		/// <param name="p4">A Point structure that represents the endpoint of the curve.</param>
		public void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4)
		{
			var path = new global::Android.Graphics.Path();
			path.MoveTo((float)p1.X, (float)p1.Y);
			path.CubicTo((float)p2.X, (float)p2.Y, (float)p3.X, (float)p3.Y, (float)p4.X, (float)p4.Y);

			var paint = CreateStrokePaint(pen);
			native.DrawPath(path, paint);
		}

		/// <summary>
		/// Draws a series of Bézier splines from an array of points.
		/// The first spline is drawn from the first point to the fourth point in the array using the second and third points as the control points for the spline.
		/// Each subsequent spline in the series needs exactly three more points: the ending point of the previous spline is used as the starting point, the next two points in the sequence are control points, and the third is the ending point.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="points">An array of points that define the Bézier splines.</param>
		public void DrawBeziers(Pen pen, IList<Point> points)
		{
			if (points.Count < 4)
				return;

			var path = new global::Android.Graphics.Path();
			path.MoveTo((float)points[0].X, (float)points[0].Y);

			// After the start point, each curve consumes three points: two controls and an end
			// point. Seven points give two curves, at i = 1 and i = 4. A count that is not 1 + 3k
			// makes the last iteration index past the list.
			for (int i = 1; i < points.Count; i += 3)
			{
				path.CubicTo(
					(float)points[i].X, (float)points[i].Y,
					(float)points[i + 1].X, (float)points[i + 1].Y,
					(float)points[i + 2].X, (float)points[i + 2].Y
					);
			}

			var paint = CreateStrokePaint(pen);
			native.DrawPath(path, paint);
		}

		/// <summary>
		/// Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a width, a height, and two angles.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
		/// <param name="width">Width of the bounding rectangle that defines the arc.</param>
		/// <param name="height">Height of the bounding rectangle that defines the arc.</param>
		/// <param name="startAngle">Starting angle of the arc.</param>
		/// <param name="sweepAngle">Angle between the start angle and the end angle of the arc.</param>
		public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawArc(AndroidUtilities.ToRectF(x, y, width, height), (float)startAngle, (float)sweepAngle, false, paint);
		}

		/// <summary>
		/// Draws an arc representing a portion of an ellipse specified by a Rectangle structure, a width, a height, and two angles.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="rect">A rectangle that represents the bounding rectangle that defines the ellipse.</param>
		/// <param name="startAngle">Starting angle of the arc.</param>
		/// <param name="sweepAngle">Angle between the start angle and the end angle of the arc.</param>
		public void DrawArc(Pen pen, Rectangle rect, double startAngle, double sweepAngle)
		{
			var paint = CreateStrokePaint(pen);
			native.DrawArc(AndroidUtilities.ToRectF(rect), (float)startAngle, (float)sweepAngle, false, paint);
		}

		/// <summary>
		/// Draws a point as a circle with given brush and size.
		/// </summary>
		/// <param name="brush">A brush to draw with.</param>
		/// <param name="x">X coordinate of circle center.</param>
		/// <param name="y">Y coordinate of circle center.</param>
		/// <param name="size">Circle radius.</param>
		public void DrawPoint(SolidBrush brush, double x, double y, double size)
		{
			// A zero rectangle is enough because a solid brush needs no bounds. size is used as
			// the radius, not the diameter.
			var paint = CreateFillPaint(brush, Rectangle.Zero);
			native.DrawCircle((float)x, (float)y, (float)size, paint);
		}

		/// <summary>
		/// Draws a point as a 1 x 1 ellipse centred on (x, y), stroked with the pen.
		/// </summary>
		public void DrawPoint(Pen pen, double x, double y)
		{
			DrawEllipse(pen, new Rectangle(x - 0.5, y - 0.5, 1, 1));
		}

		/// <summary>
		/// Draws a Path object.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="path">A path to draw.</param>
		public void DrawPath(Pen pen, IGraphicsPath path)
		{
			var nativePath = (AndroidGraphicsPath)path;
			var paint = CreateStrokePaint(pen);

			native.DrawPath(nativePath.Native, paint);
		}
		#endregion Stroke

		#region Text
		/// <summary>
		/// Writes text string with specified font and brush, at a location.
		/// </summary>
		/// <param name="text">The text string.</param>
		/// <param name="font">The text font.</param>
		/// <param name="brush">The text foreground brush.</param>
		/// <param name="x">The start x coordinate.</param>
		/// <param name="y">The start y coordinate.</param>
		public void DrawString(string text, Font font, Brush brush, double x, double y)
		{
			DrawString(text, font, brush, new Point(x, y), StringFormat.Default);
		}

		/// <summary>
		/// Writes text string with specified font, brush, start location and text layout data.
		/// </summary>
		/// <param name="text">The text string.</param>
		/// <param name="font">The text font.</param>
		/// <param name="brush">The text foreground brush.</param>
		/// <param name="location">The start text location.</param>
		/// <param name="format">The text layout data.</param>
		public void DrawString(string text, Font font, Brush brush, Point location, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return;

			if (format == null)
			{
				format = StringFormat.Default;

				format.VerticalAlignment = VerticalAlignment.Top;
				format.HorizontalAlignment = HorizontalAlignment.Left;

				format.WrapText = true;
				format.ClipText = true;
			}

			// General Forms renderers use Point as drawing start
			var size = MeasureString(text, font, double.MaxValue, format);

			switch (format.HorizontalAlignment)
			{
				case HorizontalAlignment.Center:
					location.X = location.X - size.Width / 2;
					break;
				case HorizontalAlignment.Right:
					location.X = location.X - size.Width;
					break;
			}

			switch (format.VerticalAlignment)
			{
				case VerticalAlignment.Center:
					location.Y = location.Y - size.Height / 2;
					break;
				case VerticalAlignment.Bottom:
					location.Y = location.Y - size.Height;
					break;
			}

			DrawString(text, font, brush, new Rectangle(location, size), format);
		}

		/// <summary>
		/// Writes text string with specified font and brush, at specified bounds.
		/// </summary>
		/// <param name="text">The text string.</param>
		/// <param name="font">The text font.</param>
		/// <param name="brush">The text foreground brush.</param>
		/// <param name="rect">The contrents bounds.</param>
		public void DrawString(string text, Font font, Brush brush, Rectangle rect)
		{
			DrawString(text, font, brush, rect, StringFormat.Default);
		}

		/// <summary>
		/// Writes text string with specified font, brush, contents bounds and text layout data.
		/// </summary>
		/// <param name="text">The text string.</param>
		/// <param name="font">The text font.</param>
		/// <param name="brush">The text foreground brush.</param>
		/// <param name="rect">The contents bounds.</param>
		/// <param name="format">The text layout data.</param>
		public void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return;

			var paint = CreateTextPaint(font, brush);

			float textSize = paint.TextSize;
			// Fonts smaller than 8 are laid out at size 32 and the canvas is scaled down to match.
			// For example, size 4 gives adjustScale 8, so the paint uses 32 and the canvas scales
			// by 1/8. A rect at (10,20) becomes (80,160) in the scaled space, which lands back at
			// (10,20) on screen.
			bool scaleText = textSize < 8;

			float adjustScale = 1;
			if (scaleText)
			{
				adjustScale = 32 / textSize;
				paint.TextSize = adjustScale * textSize;
			}

			// The clip, the downscale and the translate below all sit inside this saved state and
			// are undone together by Restore.
			var state = Save();

			// The clip is set before the scale so it is applied in unscaled coordinates, using the
			// original rect.
			if (format.ClipText)
				SetClip(rect);

			if (scaleText)
				native.Scale(1f / adjustScale, 1f / adjustScale);

			Rectangle scaledRect = new Rectangle(
				rect.X * adjustScale,
				rect.Y * adjustScale,
				rect.Width * adjustScale,
				rect.Height * adjustScale
				);

			Size actualSize = MeasureString(text, font, int.MaxValue, format);

			float width = (float)Math.Max(0, scaledRect.Width);
			var alignment = AndroidUtilities.ToLayoutAlignment(format.HorizontalAlignment);
			// When unwrapped text is wider than the rect, centre or right alignment would push it
			// left past the rect. Forcing normal alignment, together with an unbounded layout
			// width, keeps it as one line that starts at the rect's left edge.
			if (actualSize.Width > width && format.WrapText == false)
			{
				alignment = global::Android.Text.Layout.Alignment.AlignNormal;
			}

			// With wrapping, the layout width is the scaled rect width. Without it, the width is
			// unbounded for normal alignment and the rect width otherwise, so that centring and
			// right alignment have a box to align within.
			var layout = new StaticLayout(
				text,
				new TextPaint(paint),
				format.WrapText ? (int)width : alignment == global::Android.Text.Layout.Alignment.AlignNormal ? int.MaxValue : (int)width,
				alignment, 1, 0, false
				);

			float height = layout.Height;
			var x = (float)scaledRect.X;
			var y = (float)scaledRect.Y;
			switch (format.VerticalAlignment)
			{
				case VerticalAlignment.Top:
					y = (float)scaledRect.Top;
					break;
				case VerticalAlignment.Center:
					// Max keeps text taller than the rect pinned to its top instead of letting it
					// start above the rect.
					y = (float)Math.Max(y, (scaledRect.Top + scaledRect.Height / 2) - height / 2);
					break;
				case VerticalAlignment.Bottom:
					y = (float)scaledRect.Bottom - height;
					break;
			}

			// StaticLayout draws at the origin, so the canvas is moved to the text's top-left
			// corner first.
			native.Translate(x, y);
			layout.Draw(native);

			Restore(state);
		}
		#endregion Text

		#region Image
		/// <summary>
		/// Draws an image at a specified position.
		/// </summary>
		/// <param name="image">An image source.</param>
		/// <param name="x">X coordinate of the upper-left corner of the image.</param>
		/// <param name="y">Y coordinate of the upper-left corner of the image.</param>
		public void DrawImage(ImageSource image, double x, double y)
		{
		    DrawImage(image, new Rectangle(new Point(x, y), GetImageSize(image)), ImageAlignment.Stretch, 0, new Point());
		}

        /// <summary>
        /// Draws an image at a specified position.
        /// </summary>
        /// <param name="image">An image source.</param>
        /// <param name="rect">A bounding rectangle for the image.</param>
        public void DrawImage(ImageSource image, Rectangle rect)
        {
            DrawImage(image, rect, ImageAlignment.Stretch, 0, new Point());
        }

        /// <summary>
        /// Draws an image at a specified position.
        /// </summary>
        /// <param name="image">An image source.</param>
        /// <param name="rect">A bounding rectangle for the image.</param>
        /// <param name="imageAlign">An image alignment within the bounding rectangle.</param>
        /// <param name="rotationAngle">Rotation applied to the image.</param>
        /// <param name="pivot">A pivot point for the rotation.</param>
        public void DrawImage(ImageSource image, Rectangle rect, ImageAlignment imageAlign, double rotationAngle, Point pivot)
		{
			var bitmap = ToBitmap(image);
			if (bitmap == null)
				return;

            // Sizes to use for the drawing
		    double x = 0, y = 0;
            int countX = 0, countY = 0;

            int iwidth = bitmap.Width;
            int iheight = bitmap.Height;
            // A size of -1 marks a bitmap whose dimensions are unavailable, so drawing is skipped.
            if (iwidth == -1 || iheight == -1)
                return;

            // Dimensions in document space of the image
            Point org = Utilities.DeviceToDoc(this, new Point(0, 0));
            Point dst = Utilities.DeviceToDoc(this, new Point(iwidth, iheight));
            var width = dst.X - org.X;
            var height = dst.Y - org.Y;

            // Bounding rectangle for the image
            var bounds = rect;
		    var centerX = rect.X + rect.Width/2;
		    var centerY = rect.Y + rect.Height/2;

            // Calculate starting coordinates and number of grid items in case of larger images
            switch (imageAlign)
            {
                case ImageAlignment.TopLeft:
                    x = bounds.Left;
                    y = bounds.Top;
                    break;
                case ImageAlignment.BottomLeft:
                    x = bounds.Left;
                    y = bounds.Bottom - height;
                    break;
                case ImageAlignment.TopRight:
                    x = bounds.Right - width;
                    y = bounds.Top;
                    break;
                case ImageAlignment.BottomRight:
                    x = bounds.Right - width;
                    y = bounds.Bottom - height;
                    break;
                case ImageAlignment.Center:
                    x = centerX - width/2;
                    y = centerY - height/2;
                    break;
                case ImageAlignment.TopCenter:
                    x = centerX - width/2;
                    y = bounds.Top;
                    break;
                case ImageAlignment.BottomCenter:
                    x = centerX - width/2;
                    y = bounds.Bottom - height;
                    break;
                case ImageAlignment.MiddleLeft:
                    x = bounds.Left;
                    y = centerY - height/2;
                    break;
                case ImageAlignment.MiddleRight:
                    x = bounds.Right - width;
                    y = centerY - height/2;
                    break;
                case ImageAlignment.Fit:
                case ImageAlignment.FitTop:
                case ImageAlignment.FitLeft:
                case ImageAlignment.FitBottom:
                case ImageAlignment.FitRight:
                    var brectHeight = rect.Height;
                    var brectWidth = rect.Width;
                    // Fit modes keep the image's aspect ratio and fit it to the limiting side.
                    // For a 200x100 rect and a 50x50 image, the rect ratio 2 is greater than 1, so
                    // the image becomes 100x100 and is centred horizontally. A zero-height rect
                    // leaves x, y and the size unchanged.
                    if (!DoubleUtils.IsZero(brectHeight))
                    {
                        var brectRatio = brectWidth / brectHeight;
                        var imgRatio = width / height;
                        if (brectRatio > imgRatio)
                        {
                            height = brectHeight;
                            width = imgRatio * height;
                            y = bounds.Top;
                            x = centerX - width/2;
                            if (imageAlign == ImageAlignment.FitLeft)
                                x = bounds.Left;
                            else if (imageAlign == ImageAlignment.FitRight)
                                x = bounds.Right - width;
                        }
                        else
                        {
                            width = brectWidth;
                            if (!DoubleUtils.IsZero(imgRatio))
                            {
                                height = width/imgRatio;
                                x = bounds.Left;
                                y = centerY - height/2;
                                if (imageAlign == ImageAlignment.FitTop)
                                    y = bounds.Top;
                                else if (imageAlign == ImageAlignment.FitBottom)
                                    y = bounds.Bottom - height;
                            }
                        }
                    }
                    break;
                case ImageAlignment.Stretch:
                    width = rect.Width;
                    height = rect.Height;
                    x = rect.Left;
                    y = rect.Top;
                    break;
                case ImageAlignment.Tile:
                    {
                        x = rect.Left;
                        y = rect.Top;
                        // One extra tile covers the remainder. A 250-wide rect with a 100-wide
                        // image gives 3 columns, and the part of the last tile past the rect is
                        // not clipped here.
                        countX = (int)(rect.Width / width) + 1;
                        countY = (int)(rect.Height / height) + 1;
                        break;
                    }
            }

            // Rotation
            var oldTransform = SetRotation(rotationAngle, pivot.X, pivot.Y);

            // Perform draw operation
		    var matrix = new AMatrix();

		    if (imageAlign == ImageAlignment.Tile)
		    {
		        for (int i = 0; i < countX; i++)
		        {
		            for (int j = 0; j < countY; j++)
		            {
		                // The matrix is reset to identity on each tile. Otherwise the translations
		                // would accumulate across iterations.
		                matrix.Set(null);
                        // PreScale after PreTranslate means pixels are scaled first and then
                        // moved, so the bitmap maps exactly onto the computed rectangle.
                        matrix.PreTranslate((float)(x + i * width), (float)(y + j * height));
		                matrix.PreScale((float) (width/iwidth), (float) (height/iheight));

		                native.DrawBitmap(bitmap, matrix, new Paint());
		            }
		        }
		    }
		    else
		    {
                matrix.PreTranslate((float)x, (float)y);
                matrix.PreScale((float)width/iwidth, (float)height/iheight);

                native.DrawBitmap(bitmap, matrix, null);
            }

		    matrix.Dispose();
            ResetRotation(oldTransform);
		}

		/// <summary>
		/// Gets the size of an image.
		/// </summary>
		public Size GetImageSize(ImageSource image)
		{
			var bitmap = ToBitmap(image);
			if (bitmap == null)
				return Size.Zero;

			return new Size(bitmap.Width, bitmap.Height);
		}

		private AMatrix SetRotation(double degrees, double pivotx, double pivoty)
		{
			if (!DoubleUtils.IsZero(degrees))
			{
				// The matrix returned by native.Matrix is kept and reapplied by ResetRotation,
				// which also clears the cached Transform.
				var oldTransform = native.Matrix;
				native.Rotate((float)degrees, (float)pivotx, (float)pivoty);
				transform = null;

				return oldTransform;
			}

			return null;
		}

		private void ResetRotation(AMatrix oldTransform)
		{
			if (oldTransform != null)
			{
				native.Matrix = oldTransform;
				transform = null;
			}
		}

		/// <summary>
		/// Picks the Forms handler that matches the concrete source type. Any other ImageSource
		/// type yields null and is never cached.
		/// </summary>
		private static async Task<ANativeBitmap> ToBitmapAsync(ImageSource image)
		{
			IImageSourceHandler handler = null;

			if (image is FileImageSource)
				handler = new FileImageSourceHandler();
			else if (image is StreamImageSource)
				handler = new StreamImagesourceHandler();
			else if (image is UriImageSource)
				handler = new ImageLoaderSourceHandler();
			else
				return null;

			var result = await handler.LoadImageAsync(image, global::Android.App.Application.Context);

			// Two loads of the same image can be in flight before either finishes, so the key is
			// checked again before adding. The first bitmap to arrive wins. Null results are never
			// cached.
			if (!cachedImages.ContainsKey(image) && result != null)
				cachedImages.Add(image, result);

			return result;
		}

		private ANativeBitmap ToBitmap(ImageSource image)
		{
			if (image == null)
				return null;

			if (!cachedImages.ContainsKey(image))
			{
				// The first request for an image only starts a background load and returns null,
				// so nothing is drawn on that pass. ImageReady is raised when the load finishes,
				// whether or not it succeeded, so the owner can redraw. A failed load leaves no
				// cache entry, so the next call starts another load.
				ToBitmapAsync(image).ContinueWith(task => OnImageReady());
				return null;
			}

			return cachedImages[image];
		}

		/// <summary>
		/// Occurs when an image is ready to be drawn.
		/// </summary>
		public event EventHandler<EventArgs> ImageReady;

		private void OnImageReady()
		{
			if (ImageReady != null)
				ImageReady(this, EventArgs.Empty);
		}
		#endregion Image

		#region Helper Methods
		private static global::Android.Graphics.Region.Op ToRegionOp(CombineMode mode)
		{
			switch (mode)
			{
				case CombineMode.Exclude:
					return Region.Op.Difference;
				case CombineMode.Intersect:
					return Region.Op.Intersect;
				case CombineMode.Replace:
					return Region.Op.Replace;
				case CombineMode.Complement:
					return Region.Op.ReverseDifference;
				case CombineMode.Union:
					return Region.Op.Union;
				case CombineMode.Xor:
					return Region.Op.Xor;
				// Unknown modes fall back to intersection.
				default:
					return Region.Op.Intersect;
			}
		}

		private static TypefaceStyle ToTypefaceStyle(FontAttributes attributes)
		{
			// Bold and Italic together map to BoldItalic. Any other flags are ignored.
			if (attributes.HasFlag(FontAttributes.Italic))
				if (attributes.HasFlag(FontAttributes.Bold))
					return TypefaceStyle.BoldItalic;
				else
					return TypefaceStyle.Italic;

			if (attributes.HasFlag(FontAttributes.Bold))
				return TypefaceStyle.Bold;

			return TypefaceStyle.Normal;
		}

		private static int[] ToColorValues(Color[] colors)
		{
			var converted = new int[colors.Length];

			for (int i = 0; i < colors.Length; i++)
				converted[i] = colors[i].ToAndroid().ToArgb();

			return converted;
		}

		private static float[] ToFloatArray(double[] values)
		{
			var converted = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
				converted[i] = (float)values[i];

			return converted;
		}

		/// <summary>
		/// Canvas.DrawLines takes independent segments, four floats each, so each inner point is
		/// written twice. Three points give two segments and eight floats. Fewer than two points
		/// give an empty array.
		/// </summary>
		private static float[] Flatten(IList<Point> points)
		{
			var flattened = new List<float>(points.Count * 2);

			for (int i = 0; i < points.Count - 1; i++)
			{
				flattened.Add((float)points[i].X);
				flattened.Add((float)points[i].Y);
				flattened.Add((float)points[i + 1].X);
				flattened.Add((float)points[i + 1].Y);
			}

			return flattened.ToArray();
		}

		private Paint CreateFillPaint(Brush brush, Rectangle target)
		{
			// One Paint is reused for every fill. Reset clears the shader, dither and colour left
			// by the previous brush. The returned object is overwritten by the next
			// CreateFillPaint call, so it must not be kept.
			if (fillPaint == null)
				fillPaint = new Paint();
			else
				fillPaint.Reset();

			fillPaint.Flags = PaintFlags.AntiAlias;

			var sb = brush as SolidBrush;
			if (sb != null)
			{
				fillPaint.Color = sb.Color.ToAndroid();
				fillPaint.SetStyle(Paint.Style.Fill);
			}

			var linearGradient = brush as IxvoTran.Drawing.LinearGradientBrush;
			if (linearGradient != null)
			{
				var offset = target.Location;

				// rs is half the target's diagonal, and angleDiff is the angle of that diagonal.
				// It splits 0..180 degrees into four ranges, each with its gradient endpoints on a
				// different pair of edges. For a 200x100 target, rs = sqrt(100^2 + 50^2) ≈ 111.8
				// and angleDiff ≈ 26.57°.
				double rs = Math.Sqrt(target.Width / 2 * (target.Width / 2) + target.Height / 2 * (target.Height / 2));
				double sin = target.Height / 2 / rs;
				double angleDiff = Geometry.Degrees(Math.Asin(sin));
				Point start = Point.Zero, end = Point.Zero;

				// For shallow angles the line runs from the right edge to the left edge, and
				// offsetY is how far it rises from the middle. At angle 0 on a 200x100 target,
				// offsetX is 100 and offsetY is 0, so the gradient runs from (200,50) to (0,50)
				// relative to the target.
				if (linearGradient.Angle >= 0 && linearGradient.Angle <= angleDiff)
				{// top border right corner
					double angleRad = Geometry.Radians(linearGradient.Angle);
					double offsetX = target.Width / 2 / Math.Cos(angleRad);
					double offsetY = Math.Sqrt(offsetX * offsetX - target.Width / 2 * (target.Width / 2));
					start = new Point(offset.X + target.Width, offset.Y + target.Height / 2 - offsetY);
					end = new Point(offset.X, offset.Y + target.Height / 2 + offsetY);
				}
				else if (linearGradient.Angle > angleDiff && linearGradient.Angle <= 90)
				{// left border to top corner
					double angleRad = Geometry.Radians(90 - linearGradient.Angle);
					double offsetY = target.Height / 2 / Math.Cos(angleRad);
					double offsetX = Math.Sqrt(offsetY * offsetY - target.Height / 2 * (target.Height / 2));
					start = new Point(offset.X + target.Width / 2 + offsetX, offset.Y);
					end = new Point(offset.X + target.Width / 2 - offsetX, offset.Y + target.Height);
				}
				else if (linearGradient.Angle > 90 && linearGradient.Angle <= 180 - angleDiff)
				{// left border to bottom corner
					double angleRad = Geometry.Radians(linearGradient.Angle - 90);
					double offsetY = target.Height / 2 / Math.Cos(angleRad);
					double offsetX = Math.Sqrt(offsetY * offsetY - target.Height / 2 * (target.Height / 2));
					start = new Point(offset.X + target.Width / 2 - offsetX, offset.Y);
					end = new Point(offset.X + target.Width / 2 + offsetX, offset.Y + target.Height);
				}
				else if (linearGradient.Angle > 180 - angleDiff && linearGradient.Angle <= 180)
				{// bottom border to left corner
					double angleRad = Geometry.Radians(180 - linearGradient.Angle);
					double offsetX = target.Width / 2 / Math.Cos(angleRad);
					double offsetY = Math.Sqrt(offsetX * offsetX - target.Width / 2 * (target.Width / 2));
					start = new Point(offset.X, offset.Y + target.Height / 2 - offsetY);
					end = new Point(offset.X + target.Width, offset.Y + target.Height / 2 + offsetY);
				}

				Shader shader;
				// Exactly two colours use the two-colour constructor, which needs no positions.
				// Otherwise Positions must have the same length as Colors.
				if (linearGradient.Colors.Length == 2)
					shader = new LinearGradient
					(
						(float)start.X, (float)start.Y,
						(float)end.X, (float)end.Y,
						linearGradient.Colors[0].ToAndroid(),
						linearGradient.Colors[1].ToAndroid(),
						Shader.TileMode.Clamp
					);
				else
					shader = new LinearGradient
					(
						(float)start.X, (float)start.Y,
						(float)end.X, (float)end.Y,
						ToColorValues(linearGradient.Colors),
						ToFloatArray(linearGradient.Positions),
						Shader.TileMode.Clamp
					);

				fillPaint.Dither = true;
				fillPaint.SetShader(shader);
				fillPaint.SetStyle(Paint.Style.Fill);
			}

			var pathGradient = brush as PathGradientBrush;
			if (pathGradient != null)
			{
				// The radial gradient is centred on the target and reaches the nearer edge. For a
				// 200x100 target the radius is 50, and the corners are painted with the clamped
				// last colour.
				var radius = Math.Min(target.Width, target.Height) / 2;

				Shader shader;
				if (pathGradient.Colors.Length == 2)
					shader = new RadialGradient
					(
						(float)target.Center.X,
						(float)target.Center.Y,
						(float)radius,
						pathGradient.Colors[0].ToAndroid(),
                        pathGradient.Colors[1].ToAndroid(),
						Shader.TileMode.Clamp
					);
				else
					shader = new RadialGradient
					(
						(float)target.Center.X,
						(float)target.Center.Y,
						(float)radius,
						ToColorValues(pathGradient.Colors),
						ToFloatArray(pathGradient.Positions),
						Shader.TileMode.Clamp
					);

				fillPaint.Dither = true;
				fillPaint.SetShader(shader);
				fillPaint.SetStyle(Paint.Style.Fill);
			}

			var hatch = brush as HatchBrush;
			if (hatch != null)
			{
				// The canvas matrix also scales the shader, so the local matrix applies the
				// inverse zoom. At a zoom where one document unit is 2 pixels, the local scale is
				// 0.5, and hatch cells keep their pixel size at any zoom.
				var scale = GetScale();
				var scaleMatrix = new AMatrix();
				scaleMatrix.SetScale((float) scale, (float) scale);

				var shader = GetShader(hatch);
				// The shader is cached per brush and shared, so this local matrix is overwritten
				// by every fill that uses the same HatchBrush.
				shader.SetLocalMatrix(scaleMatrix);

				fillPaint.SetStyle(Paint.Style.Fill);
				fillPaint.SetShader(shader);
			}

			return fillPaint;
		}

		private static BitmapShader GetShader(HatchBrush brush)
		{
			BitmapShader shader;
			var exists = shaders.TryGetValue(brush, out shader);

			if (!exists)
			{
				shader = new BitmapShader(
					HatchStyles.GetBitmap(brush.Style, brush.ForegroundColor, brush.BackgroundColor),
					Shader.TileMode.Repeat, Shader.TileMode.Repeat
					);

				shaders.Add(brush, shader);
			}

			return shader;
		}

		private double GetScale()
		{
			var org = Utilities.DocToDevice(this, new Point(0, 0));
			var dst = Utilities.DocToDevice(this, new Point(1, 0));

			// Device length of one document unit along x. Its inverse is the factor that undoes
			// the current zoom and rotation scale for shaders.
			return 1 / Utilities.Distance(dst, org);
		}

		private Paint CreateStrokePaint(Pen pen)
		{
			// The stroke paint is never reset, so every property a pen can change has to be set
			// again on each call, including clearing the path effect for solid lines.
			if (strokePaint == null)
			{
				strokePaint = new Paint();
				strokePaint.SetStyle(Paint.Style.Stroke);
				strokePaint.Flags = PaintFlags.AntiAlias;
			}

			// A pen brush takes priority over the pen colour, and it is reduced to a single
			// colour.
			strokePaint.Color = pen.Brush != null ? pen.Brush.ToColor().ToAndroid() : pen.Color.ToAndroid();
			strokePaint.StrokeWidth = (float)pen.Width;
			switch (pen.DashStyle)
			{
				case DashStyle.Solid:
					strokePaint.SetPathEffect(null);
					break;
				case DashStyle.Dash:
					// Dash lengths are fixed in user units, so they grow and shrink with the
					// canvas transform.
					strokePaint.SetPathEffect(new DashPathEffect(new float[] { 5, 5 }, 0));
					break;
				case DashStyle.Dot:
					strokePaint.SetPathEffect(new DashPathEffect(new float[] { 1, 4 }, 0));
					break;
				case DashStyle.DashDot:
					strokePaint.SetPathEffect(new DashPathEffect(new float[] { 5, 4, 1, 4 }, 0));
					break;
				case DashStyle.DashDotDot:
					strokePaint.SetPathEffect(new DashPathEffect(new float[] { 5, 4, 1, 4, 1, 4 }, 0));
					break;
				case DashStyle.Custom:
					if (pen.DashPattern != null)
						strokePaint.SetPathEffect(new DashPathEffect(ToFloatArray(pen.DashPattern), 0));
					else
						strokePaint.SetPathEffect(null);
					break;
			}

			strokePaint.StrokeJoin = AndroidUtilities.ToStrokeJoin(pen.LineJoin);
			strokePaint.StrokeMiter = (float)pen.MiterLimit;

			return strokePaint;
		}

		private Paint CreateTextPaint(Font font, Brush brush)
		{
			if (textPaint == null)
			{
				textPaint = new Paint
				{
					AntiAlias = true,
				};
				textPaint.TextAlign = global::Android.Graphics.Paint.Align.Left;
			}

			textPaint.Color = brush.ToColor().ToAndroid();
			textPaint.TextSize = (float)font.FontSize;
			textPaint.SetTypeface(Typeface.Create(font.FontFamily, ToTypefaceStyle(font.FontAttributes)));

			return textPaint;
		}

		private Paint CreateMeasurePaint(Font font)
		{
			if (measurePaint == null)
			{
				measurePaint = new Paint
				{
					AntiAlias = true,
				};
				measurePaint.TextAlign = global::Android.Graphics.Paint.Align.Left;
			}

			measurePaint.Color = AColor.Black;
			measurePaint.TextSize = (float)font.FontSize;
			measurePaint.SetTypeface(Typeface.Create(font.FontFamily, ToTypefaceStyle(font.FontAttributes)));

			return measurePaint;
		}

		/// <summary>
		/// Gets a font height.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <returns>The height, in device units.</returns>
		public double GetFontHeight(Font font)
		{
			// The font size is returned as the height, with no line spacing added.
			return (double)font.FontSize;
		}

		/// <summary>
		/// Does nothing on this platform.
		/// </summary>
		/// <param name="pen">A pen to draw with.</param>
		/// <param name="points">An array of points through which the curve is to be drawn.</param>
		public void DrawCurve1(Pen pen, Point[] points)
		{
		}

		/// <summary>
		/// Draws a cardinal spline through a specified array of Point structures.
		/// </summary>
		public void DrawCurve(Pen pen, Point[] points)
		{
			var pathPoints = new List<Point>();
			var np = points.Length;

			// Each segment needs four consecutive points and is drawn between the middle two, so n
			// points give n - 3 segments and the first and last points act only as end tangents.
			// Fewer than four points draw nothing.
			for (int i = 0; i < np - 3; i++)
			{
				pathPoints.AddRange(
					CatmullRomSpline(points[i], points[i + 1], points[i + 2], points[i + 3], 100)
				);
			}

			DrawLines(pen, pathPoints);
		}

		private double tj(double ti, Point pi, Point pj)
		{
			double xi = pi.X, yi = pi.Y;
			double xj = pj.X, yj = pj.Y;
			// Centripetal knot spacing, using the square root of the distance between points. A
			// distance of 16 advances t by 4.
			return Math.Pow(Math.Sqrt(Math.Pow(xj - xi, 2) + Math.Pow(yj - yi, 2)), 0.5) + ti;
		}

		private List<Point> CatmullRomSpline(Point p0, Point p1, Point p2, Point p3, int nPoints)
		{
			double t0 = 0.0;
			double t1 = tj(t0, p0, p1);
			double t2 = tj(t1, p1, p2);
			double t3 = tj(t2, p2, p3);

			// 100 samples per segment, taken between t1 and t2. A zero-length middle span gives a
			// non-positive step, and the segment is skipped rather than looping forever.
			double step = (t2 - t1) / (nPoints - 1);

			var points = new List<Point>();
			if (!(step > 0))
				return points;

			// Floating-point accumulation can stop the loop just before t2, so the final sample
			// may fall slightly short of p2.
			for (double t = t1; t <= t2; t += step)
			{
				var a1x = (t1 - t) / (t1 - t0) * p0.X + (t - t0) / (t1 - t0) * p1.X;
				var a1y = (t1 - t) / (t1 - t0) * p0.Y + (t - t0) / (t1 - t0) * p1.Y;

				var a2x = (t2 - t) / (t2 - t1) * p1.X + (t - t1) / (t2 - t1) * p2.X;
				var a2y = (t2 - t) / (t2 - t1) * p1.Y + (t - t1) / (t2 - t1) * p2.Y;

				var a3x = (t3 - t) / (t3 - t2) * p2.X + (t - t2) / (t3 - t2) * p3.X;
				var a3y = (t3 - t) / (t3 - t2) * p2.Y + (t - t2) / (t3 - t2) * p3.Y;

				var b1x = (t2 - t) / (t2 - t0) * a1x + (t - t0) / (t2 - t0) * a2x;
				var b1y = (t2 - t) / (t2 - t0) * a1y + (t - t0) / (t2 - t0) * a2y;

				var b2x = (t3 - t) / (t3 - t1) * a2x + (t - t1) / (t3 - t1) * a3x;
				var b2y = (t3 - t) / (t3 - t1) * a2y + (t - t1) / (t3 - t1) * a3y;

				var cx = (t2 - t) / (t2 - t1) * b1x + (t - t1) / (t2 - t1) * b2x;
				var cy = (t2 - t) / (t2 - t1) * b1y + (t - t1) / (t2 - t1) * b2y;

				points.Add(new Point(cx, cy));
			}

			return points;
		}
		#endregion

		#region State
		private ANativeCanvas native;
		private ANativeBitmap bitmap;

		private AndroidMatrix transform;
		private Paint strokePaint, fillPaint, textPaint, measurePaint;
		/// <summary>
		/// Both caches are static, so all surfaces share them. They are keyed by the ImageSource or
		/// HatchBrush instance, not by content, and entries are never removed here.
		/// </summary>
		private static Dictionary<ImageSource, ANativeBitmap> cachedImages = new Dictionary<ImageSource, ANativeBitmap>();
		private static Dictionary<HatchBrush, BitmapShader> shaders = new Dictionary<HatchBrush, BitmapShader>();
		#endregion State

		#region IGraphics implementation
        public double DpiX { get; set; }
        public double DpiY { get; set; }

        /// <summary>
        /// Gets a value indicating whether the current implementation
        /// supports drawing lines and curves with thickness 0.
        /// </summary>
        public bool SupportsPenWidth0
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the current transformation matrix.
        /// </summary>
        public IMatrix Transform
        {
            get
            {
                if (transform == null)
                {
                    // Built lazily from the canvas matrix and reused until the next transform
                    // change.
                    transform = new AndroidMatrix(native.Matrix);
                }
                return transform;
            }
        }

        /// <summary>
        /// Gets/ sets whether to use antialiased drawing mode.
        /// </summary>
        public bool EnableAntialiasing { get; set; }
		#endregion IGraphics implementation
    }
}
