/*
 * Draws small black vector icons (recurrence, reminder, arrows, a resize grip and framed scroll
 * boxes) scaled to a caller-given rectangle on an IGraphics. Filled shapes are built as new paths
 * from GraphicsFactory, while strokes use static pens shared by every call. The MoreItems methods
 * frame a box and then call the arrow methods on an inset rectangle.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace IxvoTran.Drawing
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class IconPainter
	{
		/// <summary>
		/// Shared by all calls: the 1-unit pen strokes outlines, and the 2-unit pen draws the
		/// reminder's legs, both in device-independent units.
		/// </summary>
		static readonly Pen pen = new Pen(Colors.Black, 1.0, PenUnit.Dip);
		static readonly Pen thickPen = new Pen(Colors.Black, 2, PenUnit.Dip);

		/// <summary>
		/// Draws two 135-degree arcs, one from -135 to 0 degrees and one from 45 to 180. This
		/// leaves gaps next to the left and right ends, where the arrowheads go.
		/// </summary>
		public static void DrawRecurrence(IGraphics graphics, Rectangle rect)
		{
			graphics.DrawArc(pen, rect, -135, 135);
			graphics.DrawArc(pen, rect, 45, 135);
			// Arrowhead strokes are a third of the height, so a rect 12 units high gives 4-unit
			// strokes.
			double line = rect.Height / 3;
			// Each arrowhead is one vertical stroke plus one stroke to the point that
			// PolarToCartesian returns from that arc end; the right arrowhead points the opposite
			// way.
			var d = Geometry.PolarToCartesian(new Point(rect.Left, rect.Center.Y), new Point(-55, line));
			graphics.DrawLine(pen, rect.Left, rect.Center.Y, rect.Left, rect.Center.Y + line);
			graphics.DrawLine(pen, rect.Left, rect.Center.Y, d.X, d.Y);
			d = Geometry.PolarToCartesian(new Point(rect.Right, rect.Center.Y), new Point(125, line));
			graphics.DrawLine(pen, rect.Right, rect.Center.Y, rect.Right, rect.Center.Y - line);
			graphics.DrawLine(pen, rect.Right, rect.Center.Y, d.X, d.Y);
		}

		public static void DrawRecurrenceException(IGraphics graphics, Rectangle rect)
		{
			DrawRecurrence(graphics, rect);
			graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		public static void DrawReminder(IGraphics graphics, Rectangle rect)
		{
			graphics.DrawEllipse(pen, rect);
			// The hand lengths scale with the height. At 18 units, a is 4 and b is about 5.1, and
			// each hand moves that far on both axes, so it runs diagonally.
			double a = rect.Height / 4.5;
			double b = rect.Height / 3.5;
			double rad = rect.Height * 0.15;
			graphics.FillEllipse(Brushes.Black, rect.Center.X - 1, rect.Center.Y - 1, 2, 2);
			graphics.DrawLine(pen, rect.Center.X, rect.Center.Y, rect.Center.X - a, rect.Center.Y - a);
			graphics.DrawLine(pen, rect.Center.X, rect.Center.Y, rect.Center.X + b, rect.Center.Y - b);
			// The thick legs run from the points PolarToCartesian gives to the rect's bottom
			// corners.
			var p = Geometry.PolarToCartesian(rect.Center, new Point(-135, rect.Height / 2));
			graphics.DrawLine(thickPen, p.X, p.Y, rect.Left, rect.Bottom);
			p = Geometry.PolarToCartesian(rect.Center, new Point(-45, rect.Height / 2));
			graphics.DrawLine(thickPen, p.X, p.Y, rect.Right, rect.Bottom);
			p = Geometry.PolarToCartesian(rect.Center, new Point(45, rect.Height * 0.6));
			// Each bell is its own new path: a 180-degree arc whose radius is 0.15 of the height
			// (3 units at 20), filled as a half-disc.
			var path = GraphicsFactory.CreatePath();
			path.AddArc(p.X - rad, p.Y - rad, 2 * rad, 2 * rad, -135, 180);
			graphics.FillPath(Brushes.Black, path);
			p = Geometry.PolarToCartesian(rect.Center, new Point(135, rect.Height * 0.6));
			path = GraphicsFactory.CreatePath();
			path.AddArc(p.X - rad, p.Y - rad, 2 * rad, 2 * rad, -225, 180);
			graphics.FillPath(Brushes.Black, path);
		}

		public static void DrawLeftArrow(IGraphics graphics, Rectangle rect)
		{
			var path = GraphicsFactory.CreatePath();
			// The first point is repeated at the end so the triangle's outline closes before it is
			// filled; the other arrows follow the same pattern.
			path.AddLines(new Point[] {
				new Point(rect.Right, rect.Top),
				new Point(rect.Left, rect.Center.Y),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Right, rect.Top),
			});
			graphics.FillPath(Brushes.Black, path);
		}

		public static void DrawRightArrow(IGraphics graphics, Rectangle rect)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddLines(new Point[] {
				new Point(rect.Left, rect.Top),
				new Point(rect.Right, rect.Center.Y),
				new Point(rect.Left, rect.Bottom),
				new Point(rect.Left, rect.Top),
			});
			graphics.FillPath(Brushes.Black, path);
		}

		public static void DrawUpArrow(IGraphics graphics, Rectangle rect)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddLines(new Point[] {
				new Point(rect.Left, rect.Bottom),
				new Point(rect.Center.X, rect.Top),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Left, rect.Bottom),
			});
			graphics.FillPath(Brushes.Black, path);
		}

		public static void DrawDownArrow(IGraphics graphics, Rectangle rect)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddLines(new Point[] {
				new Point(rect.Left, rect.Top),
				new Point(rect.Center.X, rect.Bottom),
				new Point(rect.Right, rect.Top),
				new Point(rect.Left, rect.Top),
			});
			graphics.FillPath(Brushes.Black, path);
		}

		static readonly Pen indicatorPen = new Pen(Colors.Black, 0, PenUnit.Dip);
		/// <summary>
		/// Draws a 6-unit grip in the bottom corner, on the right, or on the left when
		/// isRightToLeft is set. When fill is true it draws a filled triangle instead of two
		/// strokes.
		/// </summary>
		public static void DrawResizeIndicator(IGraphics graphics, Rectangle rect, bool isRightToLeft, bool fill)
		{
			// Insets the rect by 2 units on each side. A 20-unit rect at 0,0 gets right and bottom
			// at 18, so the filled triangle is (12,18), (18,12), (18,18).
			rect = rect.Inflate(-2, -2);
			if (fill)
			{
				var path = GraphicsFactory.CreatePath();
				double edge = isRightToLeft ? rect.Left : rect.Right;
				double inner = isRightToLeft ? rect.Left + 6 : rect.Right - 6;
				path.AddLines(new Point[] {
					new Point(inner, rect.Bottom),
					new Point(edge, rect.Bottom - 6),
					new Point(edge, rect.Bottom),
					new Point(inner, rect.Bottom),
				});
				graphics.FillPath(Brushes.Black, path);
			}
			else
			{
				if (isRightToLeft)
				{
					graphics.DrawLine(indicatorPen, rect.Left, rect.Bottom - 6, rect.Left, rect.Bottom);
					graphics.DrawLine(indicatorPen, rect.Left, rect.Bottom, rect.Left + 6, rect.Bottom);
				}
				else
				{
					graphics.DrawLine(indicatorPen, rect.Right - 6, rect.Bottom, rect.Right, rect.Bottom);
					graphics.DrawLine(indicatorPen, rect.Right, rect.Bottom, rect.Right, rect.Bottom - 6);
				}
			}
		}

		static readonly Brush moreItemsBrush = Brushes.White;
		/// <summary>
		/// Fills the box white first so whatever lies beneath is covered, then draws the frame,
		/// then draws the arrow 2 units inside it.
		/// </summary>
		public static void DrawMoreItemsUp(IGraphics graphics, Rectangle rect)
		{
			graphics.FillRectangle(moreItemsBrush, rect);
			graphics.DrawRectangle(pen, rect);
			rect = rect.Inflate(-2, -2);
			DrawUpArrow(graphics, rect);
		}

		public static void DrawMoreItemsDown(IGraphics graphics, Rectangle rect)
		{
			graphics.FillRectangle(moreItemsBrush, rect);
			graphics.DrawRectangle(pen, rect);
			rect = rect.Inflate(-2, -2);
			DrawDownArrow(graphics, rect);
		}

		public static void DrawMoreItemsLeft(IGraphics graphics, Rectangle rect)
		{
			graphics.FillRectangle(moreItemsBrush, rect);
			graphics.DrawRectangle(pen, rect);
			rect = rect.Inflate(-2, -2);
			DrawLeftArrow(graphics, rect);
		}

		public static void DrawMoreItemsRight(IGraphics graphics, Rectangle rect)
		{
			graphics.FillRectangle(moreItemsBrush, rect);
			graphics.DrawRectangle(pen, rect);
			rect = rect.Inflate(-2, -2);
			DrawRightArrow(graphics, rect);
		}
	}
}
