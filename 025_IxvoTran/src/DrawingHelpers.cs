/*
 * Wraps WPF drawing, geometry construction, text layout, color, font and bitmap-decoding calls as
 * static helpers, many of them extension methods. Shape helpers either draw straight onto a
 * DrawingContext or build a PathGeometry through chainable Add methods that return their target,
 * so calls can be strung together. Arcs are computed by AddArcSegments through
 * ComputeArcParameters and PointOnEllipse. Text drawing, text positioning and text measuring all
 * start from CreateFormattedText, so each reads the same ITextAttributes the same way. The only
 * shared state is the static readonly default values and TextAlignmentMap, and each Push method on
 * a context needs a matching Pop.
 */
using IxvoTran.Diagramming.Wpf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DrawColor = System.Windows.Media.Color;

	/// <summary>
	/// Holds no instance state, so every helper acts only on the context, geometry, figure or
	/// control it is given.
	/// </summary>
	static class DrawingHelpers
	{
		/// <summary>
		/// Draws the outline of the specified Geometry object using the
		/// current Pen object.
		/// </summary>
		public static void DrawGeometryOutline(DrawingContext context, Pen pen,
			Geometry geometry) => context.DrawGeometry(null, pen, geometry);

		/// <summary>
		/// Draws an Bezier cubic curve with the specified pen.
		/// </summary>
		public static void DrawBezierCurve(DrawingContext context, Pen pen, double x0, double y0,
			double x1, double y1, double x2, double y2, double x3, double y3)
		{
			// A StreamGeometry is filled through the context from Open, and that context has to be
			// closed before the geometry is drawn.
			var geometry = new StreamGeometry();

			var geometryContext = geometry.Open();
			// The figure is neither filled nor closed, so only the curve from (x0, y0) through the
			// two control points to (x3, y3) is stroked.
			geometryContext.BeginFigure(new Point(x0, y0), false, false);
			geometryContext.BezierTo(new Point(x1, y1), new Point(x2, y2), new Point(x3, y3), true, true);
			geometryContext.Close();

			context.DrawGeometry(null, pen, geometry);
		}

		/// <summary>
		/// Applies a translate transform to the drawing context.
		/// </summary>
		public static void PushTranslation(DrawingContext context, double x, double y) =>
			context.PushTransform(new TranslateTransform(x, y));

		/// <summary>
		/// Applies a rotate transform to the drawing context.
		/// </summary>
		public static void PushRotation(DrawingContext context, double angle) => context.PushTransform(new RotateTransform(angle));

		/// <summary>
		/// DrawingContext.Pop undoes whatever was pushed last, so calls must mirror the
		/// PushTranslation and PushRotation calls in reverse order.
		/// </summary>
		public static void PopTransform(DrawingContext context) => context.Pop();

		/// <summary>
		/// default(Color) has all four channels at zero, which is transparent black.
		/// </summary>
		public static readonly DrawColor EmptyColor = default(DrawColor);

		/// <summary>
		/// Returns points that form a Geometry as a PathGeometry object
		/// Approximates the Geometry using line segments,
		///	the accuracy is specified by flatteningTolerance.
		/// </summary>
		public static PathGeometry FlattenGeometryWithTolerance(Geometry self, double flatteningTolerance) =>
			self.GetFlattenedPathGeometry(flatteningTolerance, ToleranceType.Relative);

		/// <summary>
		/// Returns points that form a Geometry as a PathGeometry object
		/// Approximates the Geometry using line segments.
		/// </summary>
		public static PathGeometry FlattenGeometry(Geometry self) => self.GetFlattenedPathGeometry();

		/// <summary>
		/// The origin (0, 0), which GetOrCreateLastFigure treats as the start point of a figure
		/// that has not been started yet.
		/// </summary>
		public static readonly Point EmptyPoint = new Point();

		/// <summary>
		/// A 0 by 0 size, which differs from Size.Empty, whose dimensions are negative infinity.
		/// </summary>
		public static readonly Size EmptySize = default(Size);

		/// <summary>
		/// A rectangle at (0, 0) with zero size, which differs from Rect.Empty.
		/// </summary>
		public static readonly Rect EmptyRect = default(Rect);

		/// <summary>
		/// Sets the figure's start point, appends the figure and returns the same geometry so
		/// further Add calls can be chained.
		/// </summary>
		public static PathGeometry Add(this PathGeometry pathGeometry, Point startPoint, PathFigure pathFigure)
		{
			pathFigure.StartPoint = startPoint;
			pathGeometry.Figures.Add(pathFigure);
			return pathGeometry;
		}

		public static PathFigure Add(this PathFigure pathFigure, PathSegment pathSegment, Point startPoint)
		{
			pathFigure.StartPoint = startPoint;
			return pathFigure.Add(pathSegment);
		}

		public static PathFigure Add(this PathFigure pathFigure, PathSegment pathSegment)
		{
			pathFigure.Segments.Add(pathSegment);
			return pathFigure;
		}

		/// <summary>
		/// Appends to the last figure, so the geometry must already hold at least one figure or the
		/// indexer throws.
		/// </summary>
		public static PathGeometry Add(this PathGeometry pathGeometry, PathSegment pathSegment)
		{
			pathGeometry.Figures[pathGeometry.Figures.Count - 1].Segments.Add(pathSegment);
			return pathGeometry;
		}

		public static PathGeometry Add(this PathGeometry pathGeometry, PathFigure pathFigure)
		{
			pathGeometry.Figures.Add(pathFigure);
			return pathGeometry;
		}

		/// <summary>
		/// Builds a new figure whose start point and line end both come from the coordinates, then
		/// returns the figure.
		/// </summary>
		public static PathFigure AddLineFromCoordinates(this PathFigure pathFigure, double startX, double startY, double endX, double endY)
		{
			return pathFigure.AddLineSegmentFromStart(new Point(startX, startY), new Point(endX, endY));
		}

		/// <summary>
		/// Overwrites the figure's start point, so it suits the first segment of a figure.
		/// </summary>
		public static PathFigure AddLineSegmentFromStart(this PathFigure pathFigure, Point startPoint, Point endPoint)
		{
			return pathFigure.Add(new LineSegment(endPoint, true), startPoint);
		}

		/// <summary>
		/// Appends a stroked line to endPoint that continues from wherever the figure currently
		/// ends.
		/// </summary>
		public static PathFigure AddLineSegmentToPoint(this PathFigure pathFigure, Point startPoint, Point endPoint)
		{
			return pathFigure.Add(new LineSegment(endPoint, true));
		}

		public static PathGeometry AddLineFigure(this PathGeometry pathGeometry, Point startPoint, Point endPoint)
		{
			return pathGeometry.Add(new PathFigure().AddLineSegmentFromStart(startPoint, endPoint));
		}

		/// <summary>
		/// Casting the geometry throws unless it is a PathGeometry. An empty geometry gets a new
		/// figure, otherwise the last figure is reused. A figure whose start is still (0, 0), as
		/// left by new PathFigure() or AddFigure, is taken as unstarted and gets point as its
		/// start, so a figure that really begins at the origin is also moved to point.
		/// </summary>
		public static PathFigure GetOrCreateLastFigure(Geometry geometry, Point point)
		{
			var pathGeometry = (PathGeometry)geometry;
			PathFigure pathFigure;
			
			if (pathGeometry.Figures.Count == 0)
			{
				pathFigure = new PathFigure();
				pathGeometry.Figures.Add(pathFigure);
			}
			else
			{
				pathFigure = pathGeometry.Figures[pathGeometry.Figures.Count - 1];
			}

			if (pathFigure.StartPoint.Equals(EmptyPoint))
			{
				pathFigure.StartPoint = point;
			}
			
			return pathFigure;
		}

		/// <summary>
		/// Wraps the left, top, width and height in a Rect for AddArcSegments and drops its return
		/// value.
		/// </summary>
		public static void AddArcInRectangle(PathFigure pathFigure, double left, double top, double width, double height, double startAngle, double sweepAngle, bool isClockWise)
		{
			pathFigure.AddArcSegments(new Rect(left, top, width, height), startAngle, sweepAngle, isClockWise);
		}

		/// <summary>
		/// The arc radii are half the bounds' width and height. When isClockWise is false the
		/// figure's current start point is kept, so the arc runs from wherever the figure already
		/// begins.
		/// </summary>
		public static PathFigure AddArcSegments(this PathFigure pathFigure, Rect bounds, double startAngle, double sweepAngle, 
			bool isClockWise)
		{
			ArcParameters arc;
			var arcSize = new Size(bounds.Width / 2, bounds.Height / 2);

			// A single ArcSegment whose end point equals its start draws nothing in WPF. A full
			// sweep is therefore halved: 360 becomes 180, one arc goes to the opposite point and a
			// second comes back to the start, and each half has IsLargeArc false because 180 is
			// not greater than 180.
			if (sweepAngle == 360 || sweepAngle == -360)
			{
				sweepAngle /= 2;

				arc = ComputeArcParameters(bounds, startAngle, sweepAngle);
				pathFigure.Segments.Add(new ArcSegment(arc.EndPoint,
					arcSize, 0, arc.IsLargeArc, arc.SweepDirection, true));
				pathFigure.Segments.Add(new ArcSegment(arc.StartPoint,
					arcSize, 0, arc.IsLargeArc, arc.SweepDirection, true));
			}
			else
			{
				arc = ComputeArcParameters(bounds, startAngle, sweepAngle);
				pathFigure.Segments.Add(new ArcSegment(arc.EndPoint,
					arcSize, 0, arc.IsLargeArc, arc.SweepDirection, true));
			}

			if (isClockWise)
			{
				pathFigure.StartPoint = arc.StartPoint;
			}

			return pathFigure;
		}

		/// <summary>
		/// Turns an angle pair into ArcSegment settings. For example, a sweep of -270 gives
		/// IsLargeArc true, because 270 &gt; 180, and SweepDirection Counterclockwise, because the
		/// sweep is not positive. A sweep of exactly 0 also counts as Counterclockwise.
		/// </summary>
		internal static ArcParameters ComputeArcParameters(Rect bounds, double startAngle, double sweepAngle)
		{
			return new ArcParameters
			{
				StartPoint = PointOnEllipse(bounds, startAngle),
				EndPoint = PointOnEllipse(bounds, startAngle + sweepAngle),
				IsLargeArc = Math.Abs(sweepAngle) > 180,
				SweepDirection = (sweepAngle > 0) ? SweepDirection.Clockwise : SweepDirection.Counterclockwise
			};
		}

		/// <summary>
		/// Plain carrier for one arc's end points and flags, filled only by ComputeArcParameters.
		/// </summary>
		internal class ArcParameters
		{
			internal Point StartPoint;
			internal Point EndPoint;
			internal bool IsLargeArc;
			internal SweepDirection SweepDirection;
		}

		/// <summary>
		/// Passes isClockWise as true, so the new figure starts at the arc's start point rather
		/// than at (0, 0).
		/// </summary>
		public static void DrawArc(DrawingContext context, Pen pen, Rect bounds, double startAngle, double sweepAngle)
		{
			var geometry = new PathGeometry();
			var path = new PathFigure();
			path.AddArcSegments(bounds, startAngle, sweepAngle, true);
			geometry.Figures.Add(path);
			context.DrawGeometry(null, pen, geometry);
		}

		public static void DrawArcFromCoordinates(DrawingContext context, Pen pen, double left, double top, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(context, pen, new Rect(left, top, width, height), startAngle, sweepAngle);
		}

		/// <summary>
		/// Returns the coordinates of a point on the ellipse, defined 
		/// by the left, top, width, height of its bounding rectangle
		/// and angle of the rotation line.
		/// </summary>
		public static Point PointOnEllipse(Rect bounds, double angle)
		{
			// The helper's result is used as a radian argument to Math.Cos and Math.Sin.
			double radAngle = IxvoTran.Utilities.Radians(angle);

			// With bounds (0, 0, 100, 50) the centre is (50, 25) and the half-axes are 50 and 25,
			// so the result is (50 + 50·cos a, 25 + 25·sin a) for the converted angle a. Since y
			// grows downwards in WPF, growing angles move clockwise on screen.
			double halfWidth = bounds.Width / 2;
			double halfHeight = bounds.Height / 2;
			double centerX = bounds.Left + halfWidth;
			double centerY = bounds.Top + halfHeight;

			return new Point(
				centerX + halfWidth * Math.Cos(radAngle),
				centerY + halfHeight * Math.Sin(radAngle));
		}

		public static DrawColor ColorFromArgbBytes(byte alpha, byte red, byte green, byte blue) => DrawColor.FromArgb(alpha, red, green, blue);

		/// <summary>
		/// The int-to-byte casts keep only the low eight bits in an unchecked context, so 300
		/// becomes 44 and -1 becomes 255, with no range check.
		/// </summary>
		public static DrawColor ColorFromArgbInts(int alpha, int red, int green, int blue) =>
			DrawColor.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);

		/// <summary>
		/// Keeps the RGB channels of inputColor and replaces only its alpha, which is truncated to
		/// a byte the same way.
		/// </summary>
		public static DrawColor ColorWithAlpha(int alpha, DrawColor inputColor) =>
			DrawColor.FromArgb((byte)alpha, inputColor.R, inputColor.G, inputColor.B);

		public static DrawColor OpaqueColorFromBytes(byte red, byte green, byte blue) => DrawColor.FromArgb(255, red, green, blue);

		/// <summary>
		/// Returns a solid color brush that corresponds to the rgb parameters.
		/// </summary>
		public static Brush SolidBrushFromRgb(int red, int green, int blue) =>
			new SolidColorBrush(DrawColor.FromRgb((byte)red, (byte)green, (byte)blue));

		/// <summary>
		/// The fill brush is null, so only the outline is stroked.
		/// </summary>
		public static void DrawOutlinedRectangle(DrawingContext context, Pen pen, double x, double y, double width, double height) =>
			context.DrawRectangle(null, pen, new Rect(x, y, width, height));

		/// <summary>
		/// The pen is null, so only the interior is filled.
		/// </summary>
		public static void DrawFilledRectangle(DrawingContext context, Brush brush, double x, double y, double width, double height) =>
			context.DrawRectangle(brush, null, new Rect(x, y, width, height));

		public static void DrawRectangleWithBrushAndPen(DrawingContext context, Brush brush, Pen pen, double x, double y, double width, double height) =>
			context.DrawRectangle(brush, pen, new Rect(x, y, width, height));

		public static void DrawOutlinedRect(DrawingContext context, Pen pen, Rect rectangle) => context.DrawRectangle(null, pen, rectangle);

		public static void DrawRectangleRect(DrawingContext context, Brush brush, Pen pen, Rect rectangle) => context.DrawRectangle(brush, pen, rectangle);

		public static void DrawFilledRect(DrawingContext context, Brush brush, Rect rectangle) => context.DrawRectangle(brush, null, rectangle);

		/// <summary>
		/// Passes a null brush, so the ellipse is only outlined.
		/// </summary>
		public static void DrawOutlinedEllipseInRect(DrawingContext context, Pen pen, Rect rectangle) => DrawEllipseInRect(context, null, pen, rectangle);

		public static void DrawEllipseFromCoordinates(DrawingContext context, Brush brush, Pen pen, double x, double y, double width, double height) =>
			DrawEllipseInRect(context, brush, pen, new Rect(x, y, width, height));

		/// <summary>
		/// DrawingContext.DrawEllipse takes a centre and two radii, so the bounding rectangle is
		/// turned into its centre and half its width and height.
		/// </summary>
		public static void DrawEllipseInRect(DrawingContext context, Brush brush, Pen pen, Rect rectangle)
		{
			var center = RectCenter(rectangle);

			context.DrawEllipse(brush, pen, center, 
				rectangle.Width / 2, rectangle.Height / 2);
		}

		/// <summary>
		/// Passes a null pen, so the ellipse is only filled.
		/// </summary>
		public static void DrawFilledEllipse(DrawingContext context, Brush brush, double x, double y, double width, double height) =>
			DrawEllipseFromCoordinates(context, brush, null, x, y, width, height);

		public static void DrawOutlinedEllipse(DrawingContext context, Pen pen, double x, double y, double width, double height) =>
			DrawEllipseFromCoordinates(context, null, pen, x, y, width, height);

		public static void DrawLineFromCoordinates(DrawingContext context, Pen pen, double x1, double y1, double x2, double y2) =>
			DrawLineBetween(context, pen, new Point(x1, y1), new Point(x2, y2));

		/// <summary>
		/// Draws horisontal line segment, snapped to the nearest pixel
		/// </summary>
		public static void DrawHorizontalSnappedLine(this DrawingContext context, Pen pen, double x1, double x2, double y)
		{
			// hack to turn on aliasing, on x axis
			var set = new GuidelineSet();
			// Guidelines at both x ends let WPF snap the line's ends to device pixels.
			set.GuidelinesX.Add(x1);
			set.GuidelinesX.Add(x2);
			context.PushGuidelineSet(set);

			DrawLineBetween(context, pen, new Point(x1, y), new Point(x2, y));

			// Pops the guideline set so later drawing on the context is not snapped.
			context.Pop();
		}

		/// <summary>
		/// Draws vertical line segment, snapped to the nearest pixel
		/// </summary>
		public static void DrawVerticalSnappedLine(this DrawingContext context, Pen pen, double x, double y1, double y2)
		{
			// hack to turn on aliasing, on y axis
			var set = new GuidelineSet();
			// Guidelines at both y ends snap the vertical line's ends to device pixels.
			set.GuidelinesY.Add(y1);
			set.GuidelinesY.Add(y2);
			context.PushGuidelineSet(set);

			DrawLineBetween(context, pen, new Point(x, y1), new Point(x, y2));

			// Pops the guideline set so later drawing on the context is not snapped.
			context.Pop();
		}

		/// <summary>
		/// Draws a Line using the current Pen object.
		/// </summary>
		public static void DrawLineBetween(DrawingContext context, Pen pen, Point startPoint, Point endPoint) =>
			context.DrawLine(pen, startPoint, endPoint);

		/// <summary>
		/// For example, the rectangle (10, 20, 100, 40) has its centre at (60, 40).
		/// </summary>
		public static Point RectCenter(Rect rectangle)
		{
			double width = rectangle.Right - rectangle.Left;
			double height = rectangle.Bottom - rectangle.Top;
			double midX = rectangle.Left + width / 2;
			double midY = rectangle.Top + height / 2;

			return new Point(midX, midY);
		}

		public static void DrawPolygon(DrawingContext context, Brush brush, Pen pen, Point[] points)
		{
			var geometry = new StreamGeometry();
			var geometryContext = geometry.Open();
			// The figure is filled and closed, so an edge from the last point back to points[0] is
			// added. The array must hold at least one point.
			geometryContext.BeginFigure(points[0], true, true);

			for (int i = 1; i < points.Length; i++)
			{
				geometryContext.LineTo(points[i], true, true);
			}

			geometryContext.Close();
			context.DrawGeometry(brush, pen, geometry);
		}

		/// <summary>
		/// Draws text at the specified location.
		/// </summary>
		public static void DrawTextAtPoint(this DrawingContext context, string text, ITextAttributes attributes, Brush brush, Point origin)
		{
			// A zero-size rectangle together with ignoreSize true means no width or height limit
			// is set and the text is drawn left-aligned at origin.
			DrawTextInRect(context, text, attributes, brush, new Rect(origin.X, origin.Y, 0, 0), true, false);
		}

		/// <summary>
		/// Draws text in the specified rectangle.
		/// </summary>
		public static FormattedText DrawTextInRect(this DrawingContext context, string text, ITextAttributes attributes, Brush brush, Rect rectangle, bool ignoreSize, bool singleLine = false)
		{
			// Text is laid out within the rectangle's size before any position is chosen, because
			// the vertical cases need the laid-out height.
			var txt = CreateFormattedText(text, attributes, brush, rectangle.Size, singleLine);

			if (ignoreSize)
				txt.TextAlignment = TextAlignment.Left;

			var pos = rectangle.TopLeft;

			// Positioning only happens when the size matters and the rectangle has a height,
			// otherwise the text sits at the top-left corner.
			if (!ignoreSize && rectangle.Height != 0)
			{
				if (rectangle.Height != 0)
				{
					switch (attributes.TextVerticalAlignment)
					{
						case AlignmentY.Top:
							pos.Y = rectangle.Top;
							break;
						case AlignmentY.Center:
							// For example, a rectangle with Top 10 and Height 40 and text 16 high
							// gives Y = 10 + 20 - 8 = 22.
							pos.Y =
								rectangle.Top +
								rectangle.Height / 2 -
								txt.Height / 2;
							break;
						case AlignmentY.Bottom:
							pos.Y = rectangle.Bottom - txt.Height;
							break;
					}
				}

				// Horizontal placement is adjusted only for unwrapped multi-line text. For wrapped
				// or single-line text CreateFormattedText sets MaxTextWidth, and TextAlignment
				// then places each line within that width.
				if (attributes.TextWrapping == TextWrapping.NoWrap && !singleLine)
				{
					switch (attributes.TextAlignment)
					{
						case TextAlignment.Left:
							pos.X = rectangle.Left;
							break;
						case TextAlignment.Center:
							// The origin goes to the rectangle's horizontal midpoint, and the
							// text's own Center alignment from CreateFormattedText decides how
							// lines sit around it.
							pos.X =
								rectangle.Left +
								rectangle.Width / 2;
							break;
						case TextAlignment.Right:
							pos.X = rectangle.Right - txt.Width;
							break;
					}
				}
			}

			// A null context still gets the laid-out text back, so the method can also be used
			// only for layout.
			if (context != null)
			{
				context.DrawFormattedText(txt, pos);
			}

			// The returned FormattedText lets callers read the laid-out size after drawing.
			return txt;
		}

		/// <summary>
		/// Computes the same Y and X placement as DrawTextInRect, except that here there is no
		/// ignoreSize or singleLine case, so unwrapped text is always placed horizontally when the
		/// rectangle has a height.
		/// </summary>
		public static Point ComputeTextPosition(this FormattedText txt, ITextAttributes attributes, Rect rectangle)
		{
			var pos = rectangle.TopLeft;

			if (rectangle.Height != 0)
			{
				if (rectangle.Height != 0)
				{
					switch (attributes.TextVerticalAlignment)
					{
						case AlignmentY.Top:
							pos.Y = rectangle.Top;
							break;
						case AlignmentY.Center:
							pos.Y =
								rectangle.Top +
								rectangle.Height / 2 -
								txt.Height / 2;
							break;
						case AlignmentY.Bottom:
							pos.Y = rectangle.Bottom - txt.Height;
							break;
					}
				}

				if (attributes.TextWrapping == TextWrapping.NoWrap)
				{
					switch (attributes.TextAlignment)
					{
						case TextAlignment.Left:
							pos.X = rectangle.Left;
							break;
						case TextAlignment.Center:
							pos.X =
								rectangle.Left +
								rectangle.Width / 2;
							break;
						case TextAlignment.Right:
							pos.X = rectangle.Right - txt.Width;
							break;
					}
				}
			}

			return pos;
		}

		public static void DrawFormattedText(this DrawingContext context,
			FormattedText text, Point location) => context.DrawText(text, location);

		public static FormattedText CreateFormattedText(string text, ITextAttributes attributes,
			Brush brush, Size size, bool singleLine = false)
		{
			var typeface = CreateTypeface(attributes);
			double sizeInPoints = attributes.FontSize;

			// The font size from the attributes is handed straight to FormattedText, which takes
			// it in device-independent units.
			var txt = new FormattedText(text, CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight, typeface, sizeInPoints, brush);

			if (attributes.TextDecorations != null)
				txt.SetTextDecorations(attributes.TextDecorations);

			// Width is limited only when it is positive and the text wraps or is single-line.
			// MeasureText passes width 0 and DrawAlignedText passes Size.Empty, whose width is
			// negative infinity, so both leave the width unlimited.
			if (size.Width > 0 && (attributes.TextWrapping !=
				TextWrapping.NoWrap || singleLine))
				txt.MaxTextWidth = size.Width;

			if (size.Height > 0 && attributes.ConstrainedHeight)
			{
				// Height minus Extent is the space below the ink. It is added to the allowed
				// height so the last line's descent is not clipped. For example, height 40 with
				// Height 18 and Extent 14 gives MaxTextHeight 44.
				double font_descent = txt.Height - txt.Extent;
				if (font_descent > 0 && size.Height + font_descent > 0)
				{
					txt.MaxTextHeight = size.Height + font_descent;
				}
			}

			txt.TextAlignment = attributes.TextAlignment;
			txt.Trimming = attributes.TextTrimming;

			// With MaxLineCount 1 and MaxTextWidth set above, single-line text is cut down by the
			// trimming setting instead of running onto a second line.
			if (attributes.TextWrapping == TextWrapping.NoWrap && singleLine)
			{
				txt.MaxLineCount = 1;
			}

			return txt;
		}

		/// <summary>
		/// Draws unconstrained text at origin and shifts it only vertically, by none, half or all
		/// of its height, while horizontal placement comes from the text's own alignment. The text
		/// brush is taken from the attributes.
		/// </summary>
		internal static void DrawAlignedText(DrawingContext context, string text,
			ITextAttributes attributes, Point origin)
		{
			var txt = CreateFormattedText(text, attributes, attributes.TextBrush, Size.Empty, false);

			Point o = origin;
			switch (attributes.TextVerticalAlignment)
			{
				case AlignmentY.Top:
					o.Y = origin.Y;
					break;
				case AlignmentY.Center:
					o.Y = origin.Y - txt.Height / 2;
					break;
				case AlignmentY.Bottom:
					o.Y = origin.Y - txt.Height;
					break;
			}

			context.DrawText(txt, o);
		}

		/// <summary>
		/// Picks an entry by the numeric value of the alignment, so a value outside the three array
		/// indexes throws IndexOutOfRangeException.
		/// </summary>
		public static System.Windows.TextAlignment ToTextAlignment(
			IxvoTran.Diagramming.Wpf.StringAlignment alignment) => TextAlignmentMap[(int)alignment];

		public static System.Windows.TextAlignment[] TextAlignmentMap =
		{
			System.Windows.TextAlignment.Left,
			System.Windows.TextAlignment.Center,
			System.Windows.TextAlignment.Right
		};

		/// <summary>
		/// Character, EllipsisCharacter and EllipsisPath all map to CharacterEllipsis, and Word and
		/// EllipsisWord map to WordEllipsis. None and any unlisted value give None.
		/// </summary>
		public static System.Windows.TextTrimming ToTextTrimming(
			IxvoTran.Diagramming.Wpf.StringTrimming trimming)
		{
			TextTrimming t = TextTrimming.None;

			switch (trimming)
			{
				case IxvoTran.Diagramming.Wpf.StringTrimming.Character:
					t = TextTrimming.CharacterEllipsis;
					break;
				case IxvoTran.Diagramming.Wpf.StringTrimming.EllipsisCharacter:
					t = TextTrimming.CharacterEllipsis;
					break;
				case IxvoTran.Diagramming.Wpf.StringTrimming.EllipsisPath:
					t = TextTrimming.CharacterEllipsis;
					break;
				case IxvoTran.Diagramming.Wpf.StringTrimming.EllipsisWord:
					t = TextTrimming.WordEllipsis;
					break;
				case IxvoTran.Diagramming.Wpf.StringTrimming.None:
					t = TextTrimming.None;
					break;
				case IxvoTran.Diagramming.Wpf.StringTrimming.Word:
					t = TextTrimming.WordEllipsis;
					break;
			}

			return t;
		}

		/// <summary>
		/// Draws the interior of the specified Geometry object utilizing the specified 
		/// Brush object.
		/// </summary>
		public static void FillGeometry(DrawingContext context,
			Brush brush, Geometry geometry) => context.DrawGeometry(brush, null, geometry);

		/// <summary>
		/// Draws a series of connected Line segments utilizing the specified Pen object.
		/// </summary>
		public static void DrawPolyline(this DrawingContext context, Pen pen, Point[] points)
		{
			// Fewer than two points make no line, so nothing is drawn.
			if (points.Length < 2)
				return;

			var geometry = new PathGeometry();
			var figure = new PathFigure();
			// The figure is left unfilled and open, so no closing edge back to the first point is
			// drawn.
			figure.StartPoint = points[0];

			for (int i = 1; i < points.Length; i++)
			{
				figure.Segments.Add(new LineSegment(points[i], true));
			}

			geometry.Figures.Add(figure);
			context.DrawGeometry(null, pen, geometry);
		}

		/// <summary>
		/// Returns the required size when using the specified text with the 
		/// given = string attributes, font and unconstrained layout area.
		/// </summary>
		public static Size MeasureText(string text, ITextAttributes attributes) => MeasureTextWithWidth(text, attributes, 0);

		/// <summary>
		/// Returns the required size when using the specified text with the 
		/// given = string attributes, font and constrained layout width.
		/// </summary>
		public static Size MeasureTextWithWidth(string text, ITextAttributes attributes, double width) =>
			MeasureTextInSize(text, attributes, new Size(width, 0));

		/// <summary>
		/// Returns the required size when using the specified text with the 
		/// given = string attributes, font and constrained layout width.
		/// </summary>
		public static Size MeasureTextInSize(string text, ITextAttributes attributes, Size size)
		{
			// The brush only satisfies FormattedText and is never drawn. Left alignment keeps
			// Width from depending on alignment offsets.
			var txt = CreateFormattedText(text, attributes, Brushes.Black, size);
			txt.TextAlignment = TextAlignment.Left;
			// MinWidth is the narrowest width that still fits the longest unbreakable word, so
			// taking the maximum keeps the result from being narrower than that word.
			return new Size(Math.Max(txt.Width, txt.MinWidth), txt.Height);
		}

		/// <summary>
		/// Determines how many chars can be fit in a rectangle of size
		/// (width, maximum value) when using the specified font and text attributes.
		/// </summary>
		public static int CountFittingCharacters(string text, double width, ITextAttributes attributes)
		{
			// Measures growing prefixes one at a time and stops at the first that is wider than
			// width. For example, with prefix widths 4, 8 and 12 and width 10 it returns 2. Empty
			// text gives 0, and the cost grows with the square of the text length.
			var typeface = CreateTypeface(attributes);

			for (int i = 1, endI = text.Length; i <= endI; i++)
			{
				var txt = new FormattedText(text.Substring(0, i),
					CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
					typeface, attributes.FontSize, Brushes.Black);

				txt.Trimming = TextTrimming.None;
				txt.TextAlignment = TextAlignment.Left;
				// Trimming is turned off and the text is held to one line, so Width reflects the
				// whole prefix and not a trimmed or wrapped version of it.
				txt.MaxLineCount = 1;

				if (width < txt.Width)
					return i - 1;
			}

			return text.Length;
		}

		/// <summary>
		/// Returns a typeface object that corresponds to the specified font.
		/// </summary>
		private static Typeface CreateTypeface(ITextAttributes attributes)
		{
			// Combines family, style, weight and stretch from the attributes, so drawing,
			// measuring and fitting all use the same font.
			return new Typeface(attributes.FontFamily,
				attributes.FontStyle, attributes.FontWeight, attributes.FontStretch);
		}

		/// <summary>
		/// Draws Bezier spline geometry
		/// </summary>
		public static void DrawBezierPath(this DrawingContext context, Pen pen, Point[] points)
		{
			// The path expects 1 + 3n points. For example, 7 points give two curves: points[0] to
			// points[3] with points 1 and 2 as controls, then on to points[6] with points 4 and 5
			// as controls.
			if (points.Length < 4)
				return;

			var geometry = new StreamGeometry();
			var geometryContext = geometry.Open();
			geometryContext.BeginFigure(points[0], false, false);

			for (int i = 1, total = points.Length; i < total; i += 3)
			{
				geometryContext.BezierTo(points[i], points[i + 1],
					points[i + 2], true, true);
			}

			geometryContext.Close();
			context.DrawGeometry(null, pen, geometry);
		}

		/// <summary>
		/// A PathGeometry's default FillRule is EvenOdd, so setting it here is what lets
		/// CreateDefaultPathGeometry use Nonzero.
		/// </summary>
		public static PathGeometry CreatePathGeometryWithFillRule(FillRule fillRule)
		{
			return new PathGeometry { FillRule = fillRule };
		}

		public static PathGeometry CreateDefaultPathGeometry()
		{
			return CreatePathGeometryWithFillRule(FillRule.Nonzero);
		}

		/// <summary>
		/// The cast throws unless the geometry is a PathGeometry. The new figure keeps the default
		/// start (0, 0), which GetOrCreateLastFigure later treats as unset.
		/// </summary>
		public static PathFigure AddFigure(Geometry geometry)
		{
			var pathGeometry = (PathGeometry)geometry;
			var pathFigure = new PathFigure();
			pathGeometry.Figures.Add(pathFigure);
			return pathFigure;
		}

		/// <summary>
		/// Collects the lazy sequence from EnumerateFigurePoints into a list, so curve flattening
		/// and duplicate skipping happen once and finish here.
		/// </summary>
		public static List<Point> GetFigurePoints(PathFigure figure)
		{
			var points = new List<Point>();
			foreach (Point point in EnumerateFigurePoints(figure))
			{
				points.Add(point);
			}
			return points;
		}

		/// <summary>
		/// Uses the same 1 + 3n layout as DrawBezierPath but has no length check, so the array must
		/// already have that shape, and the figure's start point is overwritten.
		/// </summary>
		public static void AddBezierSegmentsFromPoints(PathFigure figure, Point[] points)
		{
			figure.StartPoint = points[0];

			for (int i = 1, total = points.Length; i < total; i += 3)
			{
				figure.Segments.Add(new BezierSegment(points[i], points[i + 1], points[i + 2], true));
			}
		}

		/// <summary>
		/// The array needs at least eight elements, of which elements 2 to 7 give the two control
		/// points and the end point. The segment continues from wherever the figure currently ends.
		/// </summary>
		public static void AddBezierFromValues(PathFigure figure, double[] values)
		{
			figure.Segments.Add(new BezierSegment(
				new Point(values[2], values[3]),
				new Point(values[4], values[5]),
				new Point(values[6], values[7]), true));
		}

		/// <summary>
		/// Adds three edges, top, right and bottom. The left edge appears only if the figure's
		/// IsClosed is set elsewhere.
		/// </summary>
		public static PathFigure AddRectangleOutline(PathFigure figure, Rect rectangle)
		{
			figure.StartPoint = rectangle.TopLeft;
			figure.Segments.Add(new LineSegment(rectangle.TopRight, true));
			figure.Segments.Add(new LineSegment(rectangle.BottomRight, true));
			figure.Segments.Add(new LineSegment(rectangle.BottomLeft, true));
			return figure;
		}

		/// <summary>
		/// Curved figures are first flattened into line pieces, so every point yielded lies on
		/// straight segments. A point equal to the one just before it is skipped, while the start
		/// point is always yielded.
		/// </summary>
		public static IEnumerable<Point> EnumerateFigurePoints(PathFigure figure)
		{
			if (figure.MayHaveCurves())
			{
				figure = figure.GetFlattenedPathFigure();
			}

			Point previous = figure.StartPoint;
			yield return previous;

			foreach (PathSegment segment in figure.Segments)
			{
				foreach (Point point in segment.EnumerateSegmentPoints())
				{
					if (point != previous)
					{
						yield return point;
					}
					previous = point;
				}
			}
		}

		/// <summary>
		/// LineSegment yields its single point. Any other type is cast to PolyLineSegment, which is
		/// what flattening produces, and a segment of some other type makes the cast throw.
		/// </summary>
		public static IEnumerable<Point> EnumerateSegmentPoints(this PathSegment segment)
		{
			Type segmentType = segment.GetType();
			if (typeof(LineSegment) == segmentType)
			{
				yield return (segment as LineSegment).Point;
				yield break;
			}
			PolyLineSegment poly = (PolyLineSegment)segment;
			foreach (Point point in poly.Points)
			{
				yield return point;
			}
		}

		/// <summary>
		/// GeneralTransform subclasses that are not Transform cannot go into
		/// TransformGroup.Children, so they are rejected with NotSupportedException. The message is
		/// a resource string followed by the type's full name.
		/// </summary>
		public static void AddChildTransform(this TransformGroup transformGroup, GeneralTransform generalTransform)
		{
			if (generalTransform is Transform)
			{
				transformGroup.Children.Add(generalTransform as Transform);
				return;
			}
			throw new NotSupportedException(ResourceStrings.GetString(33498) + generalTransform.GetType().FullName);
		}

		/// <summary>
		/// Replaces any transform already on the geometry instead of combining with it.
		/// </summary>
		public static void SetMatrixTransform(this Geometry geometry, Matrix matrix) =>
			geometry.Transform = new MatrixTransform(matrix);

		/// <summary>
		/// Overwrites the start point with points[0], which requires at least one point, and
		/// appends a stroked line to each later point.
		/// </summary>
		public static PathFigure AddPolylineSegments(this PathFigure figure, Point[] points)
		{
			figure.StartPoint = points[0];

			for (int i = 1, total = points.Length; i < total; i++)
			{
				figure.Segments.Add(new LineSegment(points[i], true));
			}

			return figure;
		}

		/// <summary>
		/// Loads attributes from a font
		/// </summary>
		internal static void ApplyFont(this Control control, IxvoTran.Diagramming.Wpf.Font f)
		{
			// The font's stretch is not applied, and style and weight are reduced to italic or
			// normal and bold or normal by the two helpers below.
			control.FontFamily = new FontFamily(f.Name);
			control.FontSize = f.Size;
			control.FontStyle = GetFontStyle(f);
			control.FontWeight = GetFontWeight(f);
		}

		private static FontWeight GetFontWeight(IxvoTran.Diagramming.Wpf.Font font) =>
			font.Bold ? FontWeights.Bold : FontWeights.Normal;

		/// <summary>
		/// Retrieves the FontStyle value from a diagram font
		/// </summary>
		private static FontStyle GetFontStyle(IxvoTran.Diagramming.Wpf.Font font) =>
			font.Italic ? FontStyles.Italic : FontStyles.Normal;

		/// <summary>
		/// Copies font property values from one control to another.
		/// </summary>
		internal static void CopyFontFrom(this Control target, Control source)
		{
			// Family, size, stretch, style and weight are copied, and other text properties of the
			// target keep their values.
			target.FontFamily = source.FontFamily;
			target.FontSize = source.FontSize;
			target.FontStretch = source.FontStretch;
			target.FontStyle = source.FontStyle;
			target.FontWeight = source.FontWeight;
		}

		internal static BitmapFrame DecodeFirstFrame(Stream stream, bool closeStream)
		{
			try
			{
				// OnLoad caching reads the whole image while the decoder is created, so the
				// returned frame stays usable after the stream is closed in the finally block.
				BitmapDecoder decoder = BitmapDecoder.Create(
					stream, 
					BitmapCreateOptions.None,
					BitmapCacheOption.OnLoad);
				// A decoder with no frames yields null instead of throwing.
				return (decoder.Frames.Count == 0) ?
					 null :
					 decoder.Frames[0];
			}
			finally
			{
				// When closeStream is true, the stream is closed in every case, including when decoding throws.
				if (closeStream)
					stream.Close();
			}
		}
	}
