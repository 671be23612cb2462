/*
 * Paints a rounded-corner appointment in three layers: a header with continuation arrows, icons
 * and header text, then the body with its description, then the outline. Corners are squared on
 * the sides where the item continues past the current cell. Header and body are clipped to a
 * rounded path from CreateRoundRect, nested with any clip the caller set. The four Add* helpers
 * each add one side plus the corner that follows it clockwise, so CreateRoundRect can chain them
 * into one outline while Draw strokes each side in its own color.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxvoTran.Text;

namespace IxvoTran.Scheduling.WinForms.Samples.CS.AdvancedItemDrawing
{
	/// <summary>
	/// A custom appointment viewer which shows appointments 
	/// with rounded corners.
	/// </summary>
	public class RoundAppointmentViewer : IItemViewer
	{
		/// <summary>
		/// Initializes a new RoundAppointmentViewer object.
		/// </summary>
		public RoundAppointmentViewer()
		{
		}
				
		public void Draw(ItemDrawContext context)
		{
			IxvoTran.Drawing.IGraphics graphics = context.Graphics;
			RoundAppointment item = context.Item as RoundAppointment;
			int r = item.Radius;

			bool roundLeftTop = true;
			bool roundRightTop = true;
			bool roundLeftBottom = true;
			bool roundRightBottom = true;

			// In a horizontal layout an item that continues off this cell loses both left or both
			// right corners; in a vertical layout it loses both top or both bottom corners
			// instead.
			if (context.IsHorizontal)
			{
				if (!context.StartsHere)
				{
					roundLeftTop = false;
					roundLeftBottom = false;
				}
				if (!context.EndsHere)
				{
					roundRightTop = false;
					roundRightBottom = false;					
				}
			}
			else
			{
				if (!context.StartsHere)
				{
					roundLeftTop = false;
					roundRightTop = false;					
				}
				if (!context.EndsHere)
				{
					roundLeftBottom = false;
					roundRightBottom = false;					
				}
			}
			
			Rectangle rcItem = context.Bounds;
			// Shrinking by one pixel keeps the outline drawn at Right and Bottom inside the bounds
			// instead of one pixel past them.
			rcItem.Width--;
			rcItem.Height--;

			// The saved state is restored at the very end, which also undoes the antialiasing
			// settings changed here.
			GraphicsState oldState = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			GraphicsPath gpBorder = CreateRoundRect(
					rcItem.X, rcItem.Y, rcItem.Width, rcItem.Height, r,
					roundLeftTop, roundRightTop, roundLeftBottom, roundRightBottom);
							
			// update clip region using the rounded rectangle
			Region oldRegion = graphics.Clip;
			// Intersecting with the caller's clip keeps drawing inside both the rounded outline
			// and whatever area was already allowed.
			Region newRegion = new Region(gpBorder);
			if (oldRegion != null)
				newRegion.Intersect(oldRegion);
			graphics.Clip = newRegion;
				
			// A header height of zero or less skips the whole header block; the body below is
			// still offset by this value.
			int headerHeight = context.Calendar.ItemSettings.HeaderSize;
			if (headerHeight > 0)
			{
				Rectangle rect;
				rect = rcItem;
				rect.Height = headerHeight;
												
				// update clip region using the header rectangle
				Region oldClip = graphics.Clip;
				// This clip nests inside the rounded clip, so the header fill takes the rounded
				// top corners but cannot spill into the body.
				Region newClip = new Region(rect);
				if (oldClip != null)
					newClip.Intersect(oldClip);
				graphics.Clip = newClip;
												
				// Draw the header rectangle
				Brush brush = context.Style.HeaderBrush.CreateGdiBrush(rect);
				graphics.FillRectangle(brush, rect);
				brush.Dispose();
						
				Rectangle rectItem = rect;

				// draw triangles at the edges if item starts/ends 
				// somewhere in the middle of its visible period.

				if (!context.StartsHere)
				{
					// Left-pointing arrow: the tip sits 4 px in and the base 8 px in, 8 px tall
					// and vertically centered. For a header at y=0 with height 20, the points are
					// (x+4,10), (x+8,6) and (x+8,14).
					Point[] pts = new Point[3];
					pts[0] = new Point(rectItem.Left + 4, rectItem.Y + rectItem.Height / 2);
					pts[1] = new Point(rectItem.Left + 8, rectItem.Y + rectItem.Height / 2 - 4);
					pts[2] = new Point(rectItem.Left + 8, rectItem.Y + rectItem.Height / 2 + 4);
					graphics.FillPolygon(Brushes.Black, pts);

					rect.X += 6;
					rect.Width -= 6;
				}

				// Shifting X by 6 and shrinking Width by 6 leaves Right unchanged, so the right
				// arrow is placed against the same edge either way.
				rectItem = rect;

				if (!context.EndsHere)
				{
					Point[] pts = new Point[3];
					pts[0] = new Point(rectItem.Right - 4, rectItem.Y + rectItem.Height / 2);
					pts[1] = new Point(rectItem.Right - 8, rectItem.Y + rectItem.Height / 2 - 4);
					pts[2] = new Point(rectItem.Right - 8, rectItem.Y + rectItem.Height / 2 + 4);
					graphics.FillPolygon(Brushes.Black, pts);

					// Only the width shrinks because this arrow sits at the right end.
					rect.Width -= 8;
				}				

				int iconSize = 16;								
				// Each icon is a 16 px square, inset 2 px and centered vertically, and takes 18 px
				// from the left of the remaining header. For a 20 px header, inflating gives Y+2
				// and height 16, and centering gives Y+2+8-8 = Y+2.
				if (context.Item.RecurrenceState == RecurrenceState.Occurrence ||
					context.Item.RecurrenceState == RecurrenceState.Master)
				{
					rectItem = rect;
					rectItem.Inflate(-2, -2);
					rectItem.Width = iconSize;
					rectItem.Y = rectItem.Y + rectItem.Height / 2 - iconSize / 2;
					rectItem.Height = iconSize;
					context.DrawRecurrenceIcon(ref rectItem, false);
					rect.X += iconSize + 2;
					rect.Width -= iconSize + 2;
				}

				if (context.Item.Reminder != null)
				{
					rectItem = rect;
					rectItem.Inflate(-2, -2);
					rectItem.Width = iconSize;
					rectItem.Y = rectItem.Y + rectItem.Height / 2 - iconSize / 2;
					rectItem.Height = iconSize;
					context.DrawReminderIcon(ref rectItem, false);
					rect.X += iconSize + 2;
					rect.Width -= iconSize + 2;
				}

				rectItem = rect;
				// The header text gets whatever width is left after the arrows and icons.
				context.DrawHeaderText(ref rectItem, false, false);
								
				// restore clip region
				graphics.Clip = oldClip;
				newClip.Dispose();
			}
												
			// draw the item's body
			Rectangle rcInside = rcItem;
			// The body fills the rest of the rounded rectangle below the header.
			rcInside.Y += headerHeight; //< skip the header
			rcInside.Height -= headerHeight;					
			if (rcInside.Width > 0 && rcInside.Height > 0)
			{
				Brush brush = context.Style.Brush.CreateGdiBrush(
					new RectangleF(rcInside.X, rcInside.Y, rcInside.Width, rcInside.Height));
				graphics.FillRectangle(brush, rcInside);
				brush.Dispose();

				Rectangle rectItem = rcInside;
				// The style's text margins inset the description area from the body edges.
				rectItem.X += context.Style.TextLeftMargin;
				rectItem.Width -= context.Style.TextLeftMargin + context.Style.TextRightMargin;
				rectItem.Y += context.Style.TextTopMargin;
				rectItem.Height -= context.Style.TextTopMargin + context.Style.TextBottomMargin;
												
				Region oldClip = graphics.Clip;
				Region newClip = new Region(rectItem);
				if (oldClip != null)
					newClip.Intersect(oldClip);
				graphics.Clip = newClip;
						
				// The description is drawn only when there is text to show; the inset clip keeps
				// it out of the margins.
				if (!string.IsNullOrEmpty(item.DescriptionText))
					context.DrawFormattedContentsText(ref rectItem, true);

				graphics.Clip = oldClip;
				newClip.Dispose();

				// draw the line that separates the header
				Pen pen = new Pen(context.Style.LineColor, 0.0f);
				// The separator is drawn after the body fill so the fill cannot cover it; it lies
				// on the body's top edge.
				graphics.DrawLine(pen, rcInside.Left, rcInside.Top, rcInside.Right, rcInside.Top);
				pen.Dispose();
			}

			// restore clip region
			graphics.Clip = oldRegion;
			newRegion.Dispose();

			// draw the item's border
			Pen pen1 = new Pen(context.Style.BorderLeftColor, 0.0f);
			GraphicsPath path = new GraphicsPath();
			// Each side is a separate path so it can use its own border color. Left carries the
			// top-left corner, top the top-right, right the bottom-right and bottom the
			// bottom-left.
			AddLeft(rcItem.X, rcItem.Y, rcItem.Width, rcItem.Height, r, roundLeftTop, roundRightTop, roundLeftBottom, roundRightBottom, path);
			graphics.DrawPath(pen1, path);
			path.Dispose();
			pen1.Dispose();

			Pen pen2 = new Pen(context.Style.BorderTopColor, 0.0f);
			path = new GraphicsPath();
			AddTop(rcItem.X, rcItem.Y, rcItem.Width, rcItem.Height, r, roundLeftTop, roundRightTop, roundLeftBottom, roundRightBottom, path);
			graphics.DrawPath(pen2, path);
			path.Dispose();
			pen2.Dispose();

			Pen pen3 = new Pen(context.Style.BorderRightColor, 0.0f);
			path = new GraphicsPath();
			AddRight(rcItem.X, rcItem.Y, rcItem.Width, rcItem.Height, r, roundLeftTop, roundRightTop, roundLeftBottom, roundRightBottom, path);
			graphics.DrawPath(pen3, path);
			path.Dispose();
			pen3.Dispose();

			Pen pen4 = new Pen(context.Style.BorderBottomColor, 0.0f);
			path = new GraphicsPath();
			AddBottom(rcItem.X, rcItem.Y, rcItem.Width, rcItem.Height, r, roundLeftTop, roundRightTop, roundLeftBottom, roundRightBottom, path);
			graphics.DrawPath(pen4, path);
			path.Dispose();
			pen4.Dispose();
															
			gpBorder.Dispose();
			graphics.Restore(oldState);
		}

		private void DrawText(string text, RectangleF rect, DrawTextHint hint)
		{				
			hint.Graphics.DrawString(text, hint.Font, hint.Brush, rect.Location);
		}
		
		private static void AddTop(float x, float y, float width, float height, float r,
			bool leftTop, bool rightTop, bool leftBottom, bool rightBottom, 
			GraphicsPath gp)
		{
			// The corner diameter is capped at twice the radius and at the shorter side, so
			// opposite corners never overlap. For example, r=10 with width 100 and height 12 gives
			// d=12, so r becomes 6.
			float d = (float)Math.Min(2 * r, Math.Min(width, height));

			r = d / 2;

			// The straight part runs between the two corner zones; it is skipped when the corners
			// already use the full width.
			if (d < width)
				gp.AddLine(x + r, y, x + width - r, y);
								
			if (r > 0)
			{
				if (rightTop)
				{
					gp.AddArc(x + width - d, y, d, d, 270, 90);
				}
				else
				{
					// A square corner is made of two segments of length r meeting at the corner
					// point, covering the same span an arc would.
					gp.AddLine(x + width - r, y, x + width, y);
					gp.AddLine(x + width, y, x + width, y + r);
				}
			}		
		}
		private static void AddRight(float x, float y, float width, float height, float r,
			bool leftTop, bool rightTop, bool leftBottom, bool rightBottom, 
			GraphicsPath gp)
		{
			float d = (float)Math.Min(2 * r, Math.Min(width, height));

			r = d / 2;

			if (d < height)
				gp.AddLine(x + width, y + r, x + width, y + height - r);
			
			if (r > 0)
			{
				if (rightBottom)
				{
					gp.AddArc(x + width - d, y + height - d, d, d, 0, 90);
				}
				else
				{
					gp.AddLine(x + width, y + height - r, x + width, y + height);
					gp.AddLine(x + width, y + height, x + width - r, y + height);
				}
			}			
		}
		private static void AddBottom(float x, float y, float width, float height, float r,
			bool leftTop, bool rightTop, bool leftBottom, bool rightBottom, 
			GraphicsPath gp)
		{
			float d = (float)Math.Min(2 * r, Math.Min(width, height));

			r = d / 2;

			if (d < width)
				gp.AddLine(x + width - r, y + height, x + r, y + height);

			if (r > 0)
			{
				if (leftBottom)
				{
					gp.AddArc(x, y + height - d, d, d, 90, 90);
				}
				else
				{
					gp.AddLine(x + r, y + height, x, y + height);
					gp.AddLine(x, y + height, x, y + height - r);
				}				
			}			
		}
		private static void AddLeft(float x, float y, float width, float height, float r,
			bool leftTop, bool rightTop, bool leftBottom, bool rightBottom, 
			GraphicsPath gp)
		{
			float d = (float)Math.Min(2 * r, Math.Min(width, height));

			r = d / 2;

			if (d < height)
				gp.AddLine(x, y + height - r, x, y + r);

			if (r > 0)
			{
				if (leftTop)
				{
					gp.AddArc(x, y, d, d, 180, 90);
				}
				else
				{
					gp.AddLine(x, y + r, x, y);
					gp.AddLine(x, y, x + r, y);
				}
			}			
		}

		/// <summary>
		/// Sides are added in clockwise order so each segment starts where the previous one ended,
		/// and CloseFigure then seals the loop. If any step throws, a plain rectangle with the same
		/// bounds is added to the path and returned instead.
		/// </summary>
		private static GraphicsPath CreateRoundRect(float x, float y, float width, float height, float r,
			bool leftTop, bool rightTop, bool leftBottom, bool rightBottom)
		{			
			GraphicsPath gp = new GraphicsPath();			
			try
			{
				AddTop(x, y, width, height, r, leftTop, rightTop, leftBottom, rightBottom, gp);
				AddRight(x, y, width, height, r, leftTop, rightTop, leftBottom, rightBottom, gp);
				AddBottom(x, y, width, height, r, leftTop, rightTop, leftBottom, rightBottom, gp);
				AddLeft(x, y, width, height, r, leftTop, rightTop, leftBottom, rightBottom, gp);		

				gp.CloseFigure();
				return gp;
			}
			catch (Exception)
			{
				gp.AddRectangle(new RectangleF(x, y, width, height));
				return gp;
			}
		}
	}
}
