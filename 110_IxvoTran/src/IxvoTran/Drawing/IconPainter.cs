/*
 * Draws small black icons into a given rectangle through an IGraphics context: recurrence and
 * recurrence-exception marks, an alarm clock, triangular arrows, resize grips and boxed arrows.
 * Every method is static and shares a few static pens and brushes. Filled shapes are built as
 * paths from GraphicsFactory and then filled. The boxed variants paint a white frame, shrink the
 * rectangle and call the plain arrow methods.
 */
using System.ComponentModel;
using Xamarin.Forms;


namespace IxvoTran.Drawing
{
	/// <summary>
	/// Contains additional rendering methods.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class IconPainter
	{
		/// <summary>
		/// Leg length of the resize grip, in the rectangle's units.
		/// </summary>
		const double resizeThumbWidth = 6;

		/// <summary>
		/// These three pens differ only in width (0, 1 and 2), and all use Dip units.
		/// </summary>
		static readonly Pen BlackPenIconDip = new Pen(Colors.Black, 0, PenUnit.Dip);
		static readonly Pen blackPen = new Pen(Colors.Black, 1, PenUnit.Dip);
		static readonly Pen blackPenDip = new Pen(Colors.Black, 2, PenUnit.Dip);
		static readonly Brush blackBrush = Brushes.Black;
		static readonly Brush whiteBrush = Brushes.White;

		/// <summary>
		/// Draws a recurrence icon.
		/// </summary>
		public static void DrawRecurrence(IGraphics graphics, Rectangle rect)
		{
			// Each arc sweeps 135 degrees, one from -135 and one from 45, so the ring stays open
			// between the end of one and the start of the other.
			graphics.DrawArc(blackPen, rect, -135, 135);
			graphics.DrawArc(blackPen, rect, 45, 135);

			// An arrowhead of two strokes, each a third of the height (10 for a height of 30): one
			// runs down from the left midpoint, the other goes to the point PolarToCartesian gives
			// for -55 and that length.
			double length = rect.Height / 3;
			graphics.DrawLine(blackPen, rect.Left, rect.Center.Y, rect.Left, rect.Center.Y + length);
			Point pt = Geometry.PolarToCartesian(new Point(rect.Left, rect.Center.Y), new Point(-55, length));
			graphics.DrawLine(blackPen, rect.Left, rect.Center.Y, pt.X, pt.Y);

			length = rect.Height / 3;
			// The mirrored arrowhead at the right midpoint runs up, and its second stroke uses
			// 125, which is -55 turned by 180.
			graphics.DrawLine(blackPen, rect.Right, rect.Center.Y, rect.Right, rect.Center.Y - length);
			pt = Geometry.PolarToCartesian(new Point(rect.Right, rect.Center.Y), new Point(125, length));
			graphics.DrawLine(blackPen, rect.Right, rect.Center.Y, pt.X, pt.Y);
		}

		/// <summary>
		/// Draws a recurrence exception icon.
		/// </summary>
		public static void DrawRecurrenceException(IGraphics graphics, Rectangle rect)
		{
			DrawRecurrence(graphics, rect);
			// The diagonal from bottom-left to top-right is drawn over the recurrence icon.
			graphics.DrawLine(blackPen, rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		/// <summary>
		/// Draws a reminder icon.
		/// </summary>
		public static void DrawReminder(IGraphics graphics, Rectangle rect)
		{
			// main body
			graphics.DrawEllipse(blackPen, rect);

			// arrows
			double w = rect.Height / 4.5;
			// Sizes scale with the height: for 18, w is 4, h is about 5.14 and r is 2.7, so the
			// up-right hand is longer than the up-left one.
			double h = rect.Height / 3.5;
			double r = rect.Height * 0.15;
			graphics.FillEllipse(blackBrush, rect.Center.X - 1, rect.Center.Y - 1, 2, 2);
			graphics.DrawLine(blackPen, rect.Center.X, rect.Center.Y, rect.Center.X - w, rect.Center.Y - w);
			graphics.DrawLine(blackPen, rect.Center.X, rect.Center.Y, rect.Center.X + h, rect.Center.Y - h);


			// base
			Point pt = Geometry.PolarToCartesian(rect.Center, new Point(-135, rect.Height / 2));
			// The base lines run from points half the height out from the center, at -135 and -45,
			// to the bottom corners, using the width-2 pen.
			graphics.DrawLine(blackPenDip, pt.X, pt.Y, rect.Left, rect.Bottom);

			pt = Geometry.PolarToCartesian(rect.Center, new Point(-45, rect.Height / 2));
			graphics.DrawLine(blackPenDip, pt.X, pt.Y, rect.Right, rect.Bottom);

			// feet
			pt = Geometry.PolarToCartesian(rect.Center, new Point(45, rect.Height * 0.6));
			// Each foot is a 180-degree arc of radius r around a point 0.6 of the height out,
			// filled from its own fresh path.
			var path = GraphicsFactory.CreatePath();
			path.AddArc(pt.X - r, pt.Y - r, 2 * r, 2 * r, -135, 180);
			graphics.FillPath(blackBrush, path);

			pt = Geometry.PolarToCartesian(rect.Center, new Point(135, rect.Height * 0.6));
			path = GraphicsFactory.CreatePath();
			path.AddArc(pt.X - r, pt.Y - r, 2 * r, 2 * r, -225, 180);
			graphics.FillPath(blackBrush, path);
		}

		/// <summary>
		/// Draws a left arrow.
		/// </summary>
		public static void DrawLeftArrow(IGraphics graphics, Rectangle rect)
		{
			IGraphicsPath path = GraphicsFactory.CreatePath();
			// The fourth point repeats the first to close the triangle; the apex is at the left
			// middle and the base is on the right edge.
			path.AddLines(new[] {
				new Point(rect.Right, rect.Top),
				new Point(rect.Left, rect.Center.Y),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Right, rect.Top)
			});
			graphics.FillPath(blackBrush, path);
		}

		/// <summary>
		/// Draws a right arrow.
		/// </summary>
		public static void DrawRightArrow(IGraphics graphics, Rectangle rect)
		{
			IGraphicsPath path = GraphicsFactory.CreatePath();
			// Mirror of the left arrow: the apex is at the right middle and the base is on the
			// left edge.
			path.AddLines(new[] {
				new Point(rect.Left, rect.Top),
				new Point(rect.Right, rect.Center.Y),
				new Point(rect.Left, rect.Bottom),
				new Point(rect.Left, rect.Top)
			});
			graphics.FillPath(blackBrush, path);
		}

		/// <summary>
		/// Draws an up arrow.
		/// </summary>
		public static void DrawUpArrow(IGraphics graphics, Rectangle rect)
		{
			IGraphicsPath path = GraphicsFactory.CreatePath();
			path.AddLines(new[] {
				new Point(rect.Left, rect.Bottom),
				new Point(rect.Center.X, rect.Top),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Left, rect.Bottom)
			});
			graphics.FillPath(blackBrush, path);
		}

		/// <summary>
		/// Draws a down arrow.
		/// </summary>
		public static void DrawDownArrow(IGraphics graphics, Rectangle rect)
		{
			IGraphicsPath path = GraphicsFactory.CreatePath();
			path.AddLines(new[] {
				new Point(rect.Left, rect.Top),
				new Point(rect.Center.X, rect.Bottom),
				new Point(rect.Right, rect.Top),
				new Point(rect.Left, rect.Top)
			});
			graphics.FillPath(blackBrush, path);
		}

		/// <summary>
		/// Draws a resize indicator.
		/// </summary>
		public static void DrawResizeIndicator(IGraphics graphics, Rectangle rect, bool isRightToLeft, bool fill)
		{
			// Insets 2 on every side, then places the grip in the bottom corner: left for
			// right-to-left, right otherwise.
			rect = rect.Inflate(-2, -2);
			if (fill)
			{
				IGraphicsPath path = GraphicsFactory.CreatePath();
				double edge = isRightToLeft ? rect.Left : rect.Right;
				// For 0,0 to 20,20 inset to 2,2 to 18,18, left-to-right gives edge 18 and inner
				// 12, so the triangle is (12,18), (18,12), (18,18).
				double inner = isRightToLeft ? rect.Left + resizeThumbWidth : rect.Right - resizeThumbWidth;
				path.AddLines(new[] {
					new Point(inner, rect.Bottom),
					new Point(edge, rect.Bottom - resizeThumbWidth),
					new Point(edge, rect.Bottom),
					new Point(inner, rect.Bottom)
				});
				graphics.FillPath(blackBrush, path);
			}
			else
			{
				// Without fill, the grip is an L of two 6-long strokes meeting at that corner.
				if (isRightToLeft)
				{
					graphics.DrawLine(BlackPenIconDip, rect.Left, rect.Bottom - resizeThumbWidth, rect.Left, rect.Bottom);
					graphics.DrawLine(BlackPenIconDip, rect.Left, rect.Bottom, rect.Left + resizeThumbWidth, rect.Bottom);
				}
				else
				{
					graphics.DrawLine(BlackPenIconDip, rect.Right - resizeThumbWidth, rect.Bottom, rect.Right, rect.Bottom);
					graphics.DrawLine(BlackPenIconDip, rect.Right, rect.Bottom, rect.Right, rect.Bottom - resizeThumbWidth);
				}
			}
		}

		/// <summary>
		/// Draws an up arrow.
		/// </summary>
		public static void DrawMoreItemsUp(IGraphics graphics, Rectangle rect)
		{
			// White box with black border, arrow inset 2 per side: a 12 by 12 box holds an 8 by 8
			// arrow.
			graphics.FillRectangle(whiteBrush, rect);
			graphics.DrawRectangle(blackPen, rect);

			rect = rect.Inflate(-2, -2);

			DrawUpArrow(graphics, rect);
		}

		/// <summary>
		/// Draws a down arrow.
		/// </summary>
		public static void DrawMoreItemsDown(IGraphics graphics, Rectangle rect)
		{
			// Same frame as DrawMoreItemsUp, with the down arrow inside.
			graphics.FillRectangle(whiteBrush, rect);
			graphics.DrawRectangle(blackPen, rect);

			rect = rect.Inflate(-2, -2);

			DrawDownArrow(graphics, rect);
		}

		/// <summary>
		/// Draws a left arrow.
		/// </summary>
		public static void DrawMoreItemsLeft(IGraphics graphics, Rectangle rect)
		{
			graphics.FillRectangle(whiteBrush, rect);
			graphics.DrawRectangle(blackPen, rect);

			rect = rect.Inflate(-2, -2);

			DrawLeftArrow(graphics, rect);
		}

		/// <summary>
		/// Draws a right arrow.
		/// </summary>
		public static void DrawMoreItemsRight(IGraphics graphics, Rectangle rect)
		{
			graphics.FillRectangle(whiteBrush, rect);
			graphics.DrawRectangle(blackPen, rect);

			rect = rect.Inflate(-2, -2);

			DrawRightArrow(graphics, rect);
		}
	}
}
