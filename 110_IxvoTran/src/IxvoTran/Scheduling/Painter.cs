// Painter stands in no part; written from its callers (the view elements, item layouts and item
// viewers of this part): it draws the parts of the calendar elements - backgrounds, borders,
// header and contents texts, images, lines, shadows and clocks - with the values of a Style, on an
// IGraphics.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;
using StringFormat = System.Drawing.StringFormat;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Draws the parts of calendar elements in the appearance given by a style.
	/// </summary>
	public class Painter
	{
		/// <summary>
		/// Initializes a new painter that draws on the specified graphics. The image list provides
		/// the images styles refer to by index.
		/// </summary>
		public Painter(IGraphics target, ImageList imageList)
		{
			this.target = target;
			this.imageList = imageList;
		}

		/// <summary>
		/// Gets the graphics the painter draws on.
		/// </summary>
		public IGraphics Target
		{
			get { return target; }
		}

		/// <summary>
		/// Gets the image list the images of the styles are taken from.
		/// </summary>
		public ImageList ImageList
		{
			get { return imageList; }
		}

		#region Backgrounds

		/// <summary>
		/// Creates the GDI+ brush the background of an element is filled with: the fill brush of
		/// the drawing pass if there is one, else the brush of the style, else its fill color. The
		/// caller disposes of it.
		/// </summary>
		public System.Drawing.Brush DrawBackground(Rectangle bounds, Style style, Brush fillBrush)
		{
			return CreateFill(bounds, fillBrush != null ? fillBrush : style.Brush, style.FillColor);
		}

		/// <summary>
		/// Creates the GDI+ brush the header of an element is filled with. The caller disposes of
		/// it.
		/// </summary>
		public System.Drawing.Brush GetHeaderFillBrush(Rectangle bounds, Style style, Brush fillBrush)
		{
			return CreateFill(bounds, fillBrush != null ? fillBrush : style.HeaderBrush, style.FillColor);
		}

		/// <summary>
		/// Fills the background of an element with the brush of its style.
		/// </summary>
		public void FillBackground(Rectangle bounds, Style style)
		{
			FillBackground(bounds, style, null);
		}

		/// <summary>
		/// Fills the background of an element with the brush of its style, or with the fill brush
		/// of the drawing pass if there is one.
		/// </summary>
		public void FillBackground(Rectangle bounds, Style style, Brush fillBrush)
		{
			using (System.Drawing.Brush brush = DrawBackground(bounds, style, fillBrush))
				FillBackground(bounds, brush);
		}

		/// <summary>
		/// Fills the background of an element with the specified brush, or with the fill brush of
		/// the drawing pass if there is one.
		/// </summary>
		public void FillBackground(Rectangle bounds, Brush brush, Brush fillBrush)
		{
			using (System.Drawing.Brush gdiBrush = CreateFill(bounds, fillBrush != null ? fillBrush : brush, Color.Empty))
				FillBackground(bounds, gdiBrush);
		}

		/// <summary>
		/// Fills the rectangle with the specified GDI+ brush.
		/// </summary>
		public void FillBackground(Rectangle bounds, System.Drawing.Brush brush)
		{
			if (brush == null || bounds.Width <= 0 || bounds.Height <= 0)
				return;
			target.FillRectangle(brush, bounds);
		}

		/// <summary>
		/// Fills the header of an element with the specified GDI+ brush.
		/// </summary>
		public void FillHeader(Rectangle bounds, System.Drawing.Brush brush)
		{
			FillBackground(bounds, brush);
		}

		/// <summary>
		/// Fills the header of an element with the header brush of its style, or with the fill
		/// brush of the drawing pass if there is one.
		/// </summary>
		public void FillHeaderBackground(Rectangle bounds, Style style, Brush fillBrush)
		{
			using (System.Drawing.Brush brush = GetHeaderFillBrush(bounds, style, fillBrush))
				FillBackground(bounds, brush);
		}

		/// <summary>
		/// Fills the rectangle with the fill color of the style.
		/// </summary>
		public void FillRectangle(Rectangle bounds, Style style)
		{
			if (style.FillColor.IsEmpty || style.FillColor.A == 0)
				return;
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(style.FillColor))
				FillBackground(bounds, brush);
		}

		private static System.Drawing.Brush CreateFill(Rectangle bounds, Brush brush, Color color)
		{
			if (brush != null)
				return brush.CreateGdiBrush(bounds);
			if (!color.IsEmpty)
				return new System.Drawing.SolidBrush(color);
			return null;
		}

		#endregion

		#region Borders and lines

		/// <summary>
		/// Draws the four borders of an element inside its rectangle.
		/// </summary>
		public void DrawBorder(Rectangle bounds, Style style)
		{
			DrawBorderTopLine(bounds, style, true, true);
			DrawBorderBottomLine(bounds, style, true, true);
			DrawBorderLeftLine(bounds, style, true, true);
			DrawBorderRightLine(bounds, style, true, true);
		}

		/// <summary>
		/// Draws the four header borders of an element inside its rectangle.
		/// </summary>
		public void DrawHeaderBorder(Rectangle bounds, Style style)
		{
			DrawEdge(bounds, Edge.Top, style.HeaderBorderTopColor, style.HeaderBorderTopWidth, true, true);
			DrawEdge(bounds, Edge.Bottom, style.HeaderBorderBottomColor, style.HeaderBorderBottomWidth, true, true);
			DrawEdge(bounds, Edge.Left, style.HeaderBorderLeftColor, style.HeaderBorderLeftWidth, true, true);
			DrawEdge(bounds, Edge.Right, style.HeaderBorderRightColor, style.HeaderBorderRightWidth, true, true);
		}

		/// <summary>
		/// Draws the top border. With joinStart or joinEnd cleared the line stops short of the
		/// corresponding side border, so that a segment continued in a neighbouring cell stays open.
		/// </summary>
		public void DrawBorderTopLine(Rectangle bounds, Style style, bool joinStart, bool joinEnd)
		{
			DrawEdge(bounds, Edge.Top, style.BorderTopColor, style.BorderTopWidth, joinStart, joinEnd);
		}

		public void DrawBorderBottomLine(Rectangle bounds, Style style, bool joinStart, bool joinEnd)
		{
			DrawEdge(bounds, Edge.Bottom, style.BorderBottomColor, style.BorderBottomWidth, joinStart, joinEnd);
		}

		public void DrawBorderLeftLine(Rectangle bounds, Style style, bool joinStart, bool joinEnd)
		{
			DrawEdge(bounds, Edge.Left, style.BorderLeftColor, style.BorderLeftWidth, joinStart, joinEnd);
		}

		public void DrawBorderRightLine(Rectangle bounds, Style style, bool joinStart, bool joinEnd)
		{
			DrawEdge(bounds, Edge.Right, style.BorderRightColor, style.BorderRightWidth, joinStart, joinEnd);
		}

		private enum Edge { Top, Bottom, Left, Right }

		private void DrawEdge(Rectangle bounds, Edge edge, Color color, int width, bool joinStart, bool joinEnd)
		{
			if (width <= 0 || color.IsEmpty || color.A == 0 || bounds.Width <= 0 || bounds.Height <= 0)
				return;

			Rectangle band;
			switch (edge)
			{
				case Edge.Top:
					band = new Rectangle(bounds.X, bounds.Y, bounds.Width, Math.Min(width, bounds.Height));
					break;
				case Edge.Bottom:
					band = new Rectangle(bounds.X, bounds.Bottom - Math.Min(width, bounds.Height), bounds.Width, Math.Min(width, bounds.Height));
					break;
				case Edge.Left:
					band = new Rectangle(bounds.X, bounds.Y, Math.Min(width, bounds.Width), bounds.Height);
					break;
				default:
					band = new Rectangle(bounds.Right - Math.Min(width, bounds.Width), bounds.Y, Math.Min(width, bounds.Width), bounds.Height);
					break;
			}

			// An open end leaves out the corner the side border would take.
			if (edge == Edge.Top || edge == Edge.Bottom)
			{
				if (!joinStart) { band.X += width; band.Width -= width; }
				if (!joinEnd) band.Width -= width;
			}
			else
			{
				if (!joinStart) { band.Y += width; band.Height -= width; }
				if (!joinEnd) band.Height -= width;
			}

			if (band.Width <= 0 || band.Height <= 0)
				return;
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
				target.FillRectangle(brush, band);
		}

		/// <summary>
		/// Draws a one-pixel line in the line color of the style.
		/// </summary>
		public void DrawLine(int x1, int y1, int x2, int y2, Style style)
		{
			Color color = style.LineColor;
			if (color.IsEmpty || color.A == 0)
				return;
			using (System.Drawing.Pen pen = new System.Drawing.Pen(color))
				target.DrawLine(pen, x1, y1, x2, y2);
		}

		#endregion

		#region Texts

		/// <summary>
		/// Draws a header text with the header font, color, alignment, margins and shadow of the
		/// style.
		/// </summary>
		public void DrawHeaderText(string text, Rectangle bounds, Style style)
		{
			DrawText(text, bounds, HeaderFont(style), style.HeaderTextColor, style.HeaderTextAlignment,
				new Padding(style.HeaderTextLeftMargin, style.HeaderTextTopMargin, style.HeaderTextRightMargin, style.HeaderTextBottomMargin),
				style.HeaderTextShadowStyle, style.HeaderTextShadowColor, style.HeaderTextShadowOffset, false);
		}

		/// <summary>
		/// Draws a header text turned by 90 degrees (read from bottom to top). The rectangle gives
		/// the position of the area and its size in the turned frame: its width is the height of
		/// the area and its height the width.
		/// </summary>
		public void DrawHeaderTextRotated(string text, Rectangle bounds, Style style)
		{
			Rotated(bounds, delegate(Rectangle local) { DrawHeaderText(text, local, style); });
		}

		/// <summary>
		/// Draws a contents text with the font, color, alignment, margins and shadow of the style,
		/// wrapped at word boundaries.
		/// </summary>
		public void DrawContentsText(string text, Rectangle bounds, Style style)
		{
			DrawText(text, bounds, ContentsFont(style), style.TextColor, style.TextAlignment,
				new Padding(style.TextLeftMargin, style.TextTopMargin, style.TextRightMargin, style.TextBottomMargin),
				style.TextShadowStyle, style.TextShadowColor, style.TextShadowOffset, false);
		}

		/// <summary>
		/// Draws a contents text turned by 90 degrees; see DrawHeaderTextRotated.
		/// </summary>
		public void DrawContentsTextRotated(string text, Rectangle bounds, Style style)
		{
			Rotated(bounds, delegate(Rectangle local) { DrawContentsText(text, local, style); });
		}

		/// <summary>
		/// Draws a contents text that may mark runs of itself as bold (&lt;b&gt;), italic
		/// (&lt;i&gt;) or underlined (&lt;u&gt;); lines are broken at line feeds only.
		/// </summary>
		public void DrawFormattedContentsText(string text, Rectangle bounds, Style style)
		{
			if (string.IsNullOrEmpty(text))
				return;

			Font baseFont = ContentsFont(style);
			Rectangle area = Inset(bounds, new Padding(style.TextLeftMargin, style.TextTopMargin, style.TextRightMargin, style.TextBottomMargin));
			if (area.Width <= 0 || area.Height <= 0)
				return;

			Region clip = target.Clip;
			target.SetClip(area, CombineMode.Intersect);
			try
			{
				using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(style.TextColor))
				using (StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone())
				{
					format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
					float y = area.Y;
					foreach (string line in text.Replace("\r", "").Split('\n'))
					{
						float x = area.X;
						float lineHeight = baseFont.GetHeight();
						FontStyle fontStyle = baseFont.Style;
						int pos = 0;
						while (pos < line.Length)
						{
							int tag = line.IndexOf('<', pos);
							int end = tag < 0 ? -1 : line.IndexOf('>', tag);
							string run = tag < 0 || end < 0 ? line.Substring(pos) : line.Substring(pos, tag - pos);
							if (run.Length > 0)
							{
								using (Font font = new Font(baseFont, fontStyle))
								{
									target.DrawString(run, font, brush, x, y, format);
									x += target.MeasureString(run, font, new PointF(x, y), format).Width;
									lineHeight = Math.Max(lineHeight, font.GetHeight());
								}
							}
							if (tag < 0 || end < 0)
								break;
							fontStyle = ApplyTag(fontStyle, line.Substring(tag + 1, end - tag - 1).Trim().ToLowerInvariant(), baseFont.Style);
							pos = end + 1;
						}
						y += lineHeight;
						if (y > area.Bottom)
							break;
					}
				}
			}
			finally
			{
				target.Clip = clip;
			}
		}

		private static FontStyle ApplyTag(FontStyle current, string tag, FontStyle baseStyle)
		{
			switch (tag)
			{
				case "b": return current | FontStyle.Bold;
				case "/b": return (current & ~FontStyle.Bold) | (baseStyle & FontStyle.Bold);
				case "i": return current | FontStyle.Italic;
				case "/i": return (current & ~FontStyle.Italic) | (baseStyle & FontStyle.Italic);
				case "u": return current | FontStyle.Underline;
				case "/u": return (current & ~FontStyle.Underline) | (baseStyle & FontStyle.Underline);
				default: return current;
			}
		}

		private void DrawText(string text, Rectangle bounds, Font font, Color color, TextAlignment alignment,
			Padding margins, ShadowStyle shadowStyle, Color shadowColor, int shadowOffset, bool noWrap)
		{
			if (string.IsNullOrEmpty(text) || font == null)
				return;

			Rectangle area = Inset(bounds, margins);
			if (area.Width <= 0 || area.Height <= 0)
				return;

			using (StringFormat format = CreateFormat(alignment))
			{
				if (noWrap)
					format.FormatFlags |= StringFormatFlags.NoWrap;

				if (shadowStyle == ShadowStyle.Solid || shadowStyle == ShadowStyle.Fading)
				{
					if (!shadowColor.IsEmpty && shadowColor.A > 0 && shadowOffset != 0)
					{
						RectangleF shadowArea = new RectangleF(area.X + shadowOffset, area.Y + shadowOffset, area.Width, area.Height);
						using (System.Drawing.SolidBrush shadow = new System.Drawing.SolidBrush(shadowColor))
							target.DrawString(text, font, shadow, shadowArea, format);
					}
				}

				using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color.IsEmpty ? Color.Black : color))
					target.DrawString(text, font, brush, area, format);
			}
		}

		private static StringFormat CreateFormat(TextAlignment alignment)
		{
			StringFormat format = new StringFormat();
			format.Trimming = StringTrimming.EllipsisCharacter;
			if ((alignment & TextAlignment.NoWrap) != 0)
				format.FormatFlags |= StringFormatFlags.NoWrap;

			TextAlignment align = alignment & TextAlignment.AlignmentFlag;
			switch (align)
			{
				case TextAlignment.TopCenter:
				case TextAlignment.MiddleCenter:
				case TextAlignment.BottomCenter:
					format.Alignment = StringAlignment.Center;
					break;
				case TextAlignment.TopRight:
				case TextAlignment.MiddleRight:
				case TextAlignment.BottomRight:
					format.Alignment = StringAlignment.Far;
					break;
				default:
					format.Alignment = StringAlignment.Near;
					break;
			}
			switch (align)
			{
				case TextAlignment.MiddleLeft:
				case TextAlignment.MiddleCenter:
				case TextAlignment.MiddleRight:
					format.LineAlignment = StringAlignment.Center;
					break;
				case TextAlignment.BottomLeft:
				case TextAlignment.BottomCenter:
				case TextAlignment.BottomRight:
					format.LineAlignment = StringAlignment.Far;
					break;
				default:
					format.LineAlignment = StringAlignment.Near;
					break;
			}
			return format;
		}

		private static Font HeaderFont(Style style)
		{
			return style.HeaderFont ?? style.Font ?? Control.DefaultFont;
		}

		private static Font ContentsFont(Style style)
		{
			return style.Font ?? Control.DefaultFont;
		}

		private static Rectangle Inset(Rectangle bounds, Padding margins)
		{
			return new Rectangle(bounds.X + margins.Left, bounds.Y + margins.Top,
				bounds.Width - margins.Horizontal, bounds.Height - margins.Vertical);
		}

		private void Rotated(Rectangle bounds, Action<Rectangle> draw)
		{
			System.Drawing.Drawing2D.Matrix saved = target.Transform;
			try
			{
				// The turned frame has its origin at the bottom-left corner of the area (whose
				// height is bounds.Width) and its x axis pointing up.
				target.TranslateTransform(bounds.X, bounds.Y + bounds.Width);
				target.RotateTransform(-90);
				draw(new Rectangle(0, 0, bounds.Width, bounds.Height));
			}
			finally
			{
				target.Transform = saved;
			}
		}

		#endregion

		#region Images, shadows and clocks

		/// <summary>
		/// Draws the image of the style (its Image, or the image with its ImageIndex in the image
		/// list) with its alignment and transparency.
		/// </summary>
		public void DrawImage(Rectangle bounds, Style style)
		{
			Image image = style.Image;
			if (image == null && imageList != null && style.ImageIndex >= 0 && style.ImageIndex < imageList.Images.Count)
				image = imageList.Images[style.ImageIndex];
			if (image == null)
				return;

			ImageRenderer.DrawImageWithOpacity(target, image, bounds, style.ImageAlignment, 255 - style.ImageTransparency);
		}

		/// <summary>
		/// Draws the shadow of a rectangle: a blurred shadow for Fading, a plain offset one for
		/// Solid, none otherwise.
		/// </summary>
		public void DrawShadow(Rectangle bounds, ShadowStyle shadowStyle, Color color, int offset)
		{
			if (offset <= 0 || color.IsEmpty || color.A == 0 || bounds.Width <= 0 || bounds.Height <= 0)
				return;

			if (shadowStyle == ShadowStyle.Solid)
			{
				Rectangle shadow = bounds;
				shadow.Offset(offset, offset);
				using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
					target.FillRectangle(brush, shadow);
			}
			else if (shadowStyle == ShadowStyle.Fading)
			{
				ShadowPainter.DrawShadow(target, bounds, color, offset, new Size(offset, offset));
			}
		}

		/// <summary>
		/// Draws a clock face image with its hands showing the time of day.
		/// </summary>
		public void DrawClock(Rectangle bounds, Image face, DateTime time, Style style)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			if (face != null)
				target.DrawImage(face, bounds);

			float cx = bounds.X + bounds.Width / 2f;
			float cy = bounds.Y + bounds.Height / 2f;
			float radius = Math.Min(bounds.Width, bounds.Height) / 2f;

			double minutes = time.TimeOfDay.TotalMinutes;
			double hourAngle = (minutes % 720) / 720 * 2 * Math.PI;
			double minuteAngle = (minutes % 60) / 60 * 2 * Math.PI;

			Color color = style.LineColor.IsEmpty ? Color.Black : style.LineColor;
			using (System.Drawing.Pen pen = new System.Drawing.Pen(color))
			{
				target.DrawLine(pen, cx, cy, cx + (float)(Math.Sin(hourAngle) * radius * 0.5), cy - (float)(Math.Cos(hourAngle) * radius * 0.5));
				target.DrawLine(pen, cx, cy, cx + (float)(Math.Sin(minuteAngle) * radius * 0.8), cy - (float)(Math.Cos(minuteAngle) * radius * 0.8));
			}
		}

		#endregion

		private IGraphics target;
		private ImageList imageList;
	}
}
