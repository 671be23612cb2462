/*
 * Paints one on-screen keyboard key onto an IGraphics surface in four layers: a background brush
 * chosen by Mode, then labels laid out according to the key's concrete type, then a border, then
 * an optional image file. Colors, brushes and the border pen start with built-in defaults, and
 * Read can overwrite them from an XML style document. When CornerRadius is above zero,
 * AddRoundRect supplies the rounded outline for both the fill and the border. Images are loaded
 * once per resolved path into a per-instance cache, and Dispose releases every disposable cached
 * entry.
 */
using IxvoTran.Drawing;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using SD = System.Drawing;
using IxvoTran.Svg;
using System.Drawing.Drawing2D;

namespace IxvoTran.UI.WinForms
{
	public class KeyTemplate : IDisposable
	{
		/// <summary>
		/// Selects which of the three background brushes Draw starts from, before any locked-key
		/// override.
		/// </summary>
		public enum Mode
		{
			Normal,
			Hover,
			Pressed,
		}

		/// <summary>
		/// Inset in pixels between the key edge and the corner-placed labels of regular, Unicode
		/// and num-pad keys.
		/// </summary>
		float spacing = 5;
		/// <summary>
		/// Zero or less gives plain rectangles; above zero, AddRoundRect clamps the corner diameter
		/// to the key's shorter side.
		/// </summary>
		public int CornerRadius { get; set; } = 0;
		public ImageAlign ImageAlign { get; set; } = ImageAlign.Fit;

		/// <summary>
		/// Draw calls CreateBrush on the brush for the current mode, and PressedBackground is also
		/// used for locked keys.
		/// </summary>
		public GradientBrush Background { get; set; } = null;
		public GradientBrush HoverBackground { get; set; } = null;
		public GradientBrush PressedBackground { get; set; } = null;

		public SD.Pen Border { get; set; } = null;

		/// <summary>
		/// Lower case and single centered labels use LowerCaseForeground; top-left labels, Kana and
		/// Hangul use UpperCaseForeground; the top-right label of regular keys uses
		/// AlterCaseForeground.
		/// </summary>
		public SD.Color LowerCaseForeground { get; set; } = SD.Color.Transparent;
		public SD.Color UpperCaseForeground { get; set; } = SD.Color.Transparent;
		public SD.Color AlterCaseForeground { get; set; } = SD.Color.Transparent;

		/// <summary>
		/// Maps a resolved image path to the SvgContent or Image that Draw loaded for it; entries
		/// live until Dispose.
		/// </summary>
		Dictionary<string, object> graphicsCache = new Dictionary<string, object>();

		public KeyTemplate()
		{
			Background = new GradientBrush(
				new List<SD.Color> { SD.Color.Gray });

			HoverBackground = new GradientBrush(
				new List<SD.Color> { SD.Color.LightGray });

			PressedBackground = new GradientBrush(
				new List<SD.Color> { SD.Color.DarkGray });

			LowerCaseForeground = SD.Color.White;
			UpperCaseForeground = SD.Color.Red;
			AlterCaseForeground = SD.Color.Yellow;

			Border = new SD.Pen(SD.Color.Black, 1.5f);
		}

		/// <summary>
		/// Overwrites all seven style values from e, while CornerRadius, ImageAlign and spacing
		/// keep their current values.
		/// </summary>
		internal virtual void Read(XmlDocument e)
		{
			Background = XmlStyleParser.ReadGradientBrush("Background", e);
			HoverBackground = XmlStyleParser.ReadGradientBrush("HoverBackground", e);
			PressedBackground = XmlStyleParser.ReadGradientBrush("PressedBackground", e);

			Border = XmlStyleParser.ReadPen("Border", e);

			LowerCaseForeground = XmlStyleParser.ReadColor("LowerCaseForeground", e);
			UpperCaseForeground = XmlStyleParser.ReadColor("UpperCaseForeground", e);
			AlterCaseForeground = XmlStyleParser.ReadColor("AlterCaseForeground", e);
		}


		/// <summary>
		/// Layer order matters: the background goes first, labels over it, the border over the
		/// labels, and the image last on top; nothing is drawn when gr or objKey is null.
		/// </summary>
		public virtual void Draw(IGraphics gr, Key objKey, Mode mode, SD.Font font)
		{
			if (gr == null || objKey == null)
				return;

			SD.Brush bkgBrush = null;
			// box truncates the key's coordinates, so a Left of 10.7 gives X 10, while boxF keeps
			// the fractions for centered text.
			SD.Rectangle box = new SD.Rectangle((int)objKey.Left, (int)objKey.Top, (int)objKey.Width, (int)objKey.Height);
			SD.RectangleF boxF = new SD.RectangleF((float)objKey.Left, (float)objKey.Top, (float)objKey.Width, (float)objKey.Height);
			switch (mode)
			{
				case Mode.Normal:
					bkgBrush = Background.CreateBrush(box);
					break;
				case Mode.Hover:
					bkgBrush = HoverBackground.CreateBrush(box);
					break;
				case Mode.Pressed:
					bkgBrush = PressedBackground.CreateBrush(box);
					break;
			}

			// Locked regular and Unicode keys always show the pressed background whatever the
			// mode; the mode brush is disposed before being replaced.
			if (objKey is RegularKey || objKey is UnicodeKey)
				if (objKey.IsLocked)
				{
					bkgBrush?.Dispose();
					bkgBrush = PressedBackground.CreateBrush(box);
				}
			if (bkgBrush != null)
			{
				// The fill and the later border share the same outline shape, so the border sits
				// on the fill edge.
				if (CornerRadius > 0)
				{
					SD.Drawing2D.GraphicsPath path = new SD.Drawing2D.GraphicsPath();
					AddRoundRect(box, CornerRadius, path);
					gr.FillPath(bkgBrush, path);
					path.Dispose();
				}
				else
					gr.FillRectangle(bkgBrush, box);

				bkgBrush.Dispose();
			}

			RegularKey regular;
			UnicodeKey uk;
			KanaKey jp;
			HangulKey kr;
			SpecialKey ctrl;
			NumPadKey nk;
			ExtendedKey ext;
			LayoutRingKey lrk;
			ClearKey clr;

			// An imageless regular key shows Content if set, else OverrideLabel, else three case
			// labels placed in corners.
			regular = objKey as RegularKey;
			if (regular != null && string.IsNullOrEmpty(regular.Image))
			{
				if (regular.Content != null)
				{
					SD.SizeF textSize = gr.MeasureString(regular.Content.ToString(), font);

					using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
					{
						gr.DrawString(regular.Content.ToString(), font, brush, boxF, new SD.StringFormat()
						{
							Alignment = SD.StringAlignment.Center,
							LineAlignment = SD.StringAlignment.Center
						});
					}
				}
				else if (regular.OverrideLabel != null)
				{
					SD.SizeF textSize = gr.MeasureString(regular.OverrideLabel, font);

					using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
					{
						gr.DrawString(regular.OverrideLabel, font, brush, boxF, new SD.StringFormat()
						{
							Alignment = SD.StringAlignment.Center,
							LineAlignment = SD.StringAlignment.Center
						});
					}
				}
				else
				{
					SD.SizeF textSize = gr.MeasureString(regular.UpperCase, font);

					using (SD.SolidBrush brush = new SD.SolidBrush(UpperCaseForeground))
					{
						// The upper case label goes top-left, in a box sized to its measured text
						// and inset by spacing.
						gr.DrawString(regular.UpperCase, font, brush,
						new SD.RectangleF((float)objKey.Left + spacing, (float)objKey.Top + spacing,
							textSize.Width, textSize.Height), new SD.StringFormat() { Alignment = SD.StringAlignment.Center });
					}

					textSize = gr.MeasureString(regular.LowerCase, font);

					using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
					{
						// The lower case label goes bottom-right: with Left 0, Top 0, a 60x60 key,
						// 12x14 text and spacing 5, its box starts at x 60-12-5 = 43 and y 60-14-5
						// = 41.
						gr.DrawString(regular.LowerCase, font, brush,
						new SD.RectangleF((float)(objKey.Left + objKey.Width) - textSize.Width - spacing,
						(float)(objKey.Top + objKey.Height - textSize.Height - spacing), textSize.Width, textSize.Height),
						new SD.StringFormat() { Alignment = SD.StringAlignment.Center });
					}

					textSize = gr.MeasureString(regular.AlterCase, font);

					using (SD.SolidBrush brush = new SD.SolidBrush(AlterCaseForeground))
					{
						// The alternate case label goes top-right, using the same x arithmetic as
						// the lower case label and the top inset.
						gr.DrawString(regular.AlterCase, font, brush, new SD.RectangleF((float)(objKey.Left + objKey.Width) - textSize.Width - spacing,
						(float)(objKey.Top + spacing), textSize.Width, textSize.Height), new SD.StringFormat() { Alignment = SD.StringAlignment.Center });
					}

				}
			}

			uk = objKey as UnicodeKey;
			if (uk != null && string.IsNullOrEmpty(uk.Image))
			{
				if (uk.Content == null)
				{
					// A character whose upper and lower forms match, such as a digit, is drawn
					// once and centered in fixed 14-point red Arial rather than in the passed
					// font.
					if (Char.ToUpper(uk.Character) == Char.ToLower(uk.Character))
					{
						string chrnUnmut = Convert.ToString(uk.Character);
						SD.Font textFont = new SD.Font("Arial", 14);
						SD.Brush textBrush = new SD.SolidBrush(SD.Color.Red);
						SD.StringFormat format = new SD.StringFormat();
						format.Alignment = SD.StringAlignment.Center;
						format.LineAlignment = SD.StringAlignment.Center;

						gr.MeasureString(Convert.ToString(uk.Character), font);

						gr.DrawString(Convert.ToString(uk.Character), textFont, textBrush, boxF, format);

						textFont.Dispose();
						textBrush.Dispose();
						format.Dispose();
					}
					else
					{
						string chrnUnmut = Convert.ToString(uk.Character);
						// A cased character shows its upper form top-left and its lower form
						// bottom-right, like a regular key.
						SD.SizeF textSize = gr.MeasureString(Convert.ToString(Char.ToUpper(uk.Character)), font);

						using (SD.SolidBrush brush = new SD.SolidBrush(UpperCaseForeground))
						{
							gr.DrawString(Convert.ToString(Char.ToUpper(uk.Character)), font, brush,
						new SD.RectangleF((float)objKey.Left + spacing, (float)objKey.Top + spacing,
						textSize.Width, textSize.Height), new SD.StringFormat() { Alignment = SD.StringAlignment.Center });
						}
						// The lower label's box is sized from the character as stored, not from
						// its lower-case form.
						textSize = gr.MeasureString(Convert.ToString(uk.Character), font);
						using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
						{
							gr.DrawString(Convert.ToString(Char.ToLower(uk.Character)), font, brush,
						new SD.RectangleF((float)(objKey.Left + objKey.Width) - textSize.Width - spacing,
						(float)(objKey.Top + objKey.Height - textSize.Height - spacing), textSize.Width, textSize.Height),
						new SD.StringFormat() { Alignment = SD.StringAlignment.Center });
						}
					}
				}
				if (uk.Content != null)
				{
					SD.SizeF textSize = gr.MeasureString(uk.Content.ToString(), font);

					// This repaint of a locked key fills the full rectangle box, without regard to
					// CornerRadius.
					if (uk.IsLocked)
					{
						SD.Brush lockedBrush = PressedBackground.CreateBrush(box);

						if (lockedBrush != null)
						{
							gr.FillRectangle(lockedBrush, box);

							lockedBrush.Dispose();
						}
					}

					if (string.IsNullOrEmpty(uk.Image))
					{
						using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
						{
							gr.DrawString(uk.Content.ToString(), font, brush, boxF, new SD.StringFormat()
							{
								Alignment = SD.StringAlignment.Center,
								LineAlignment = SD.StringAlignment.Center
							});
						}
					}
				}
			}

			// Kana keys draw a single centered character in fixed 14-point Arial with
			// UpperCaseForeground, ignoring the font argument.
			jp = objKey as KanaKey;
			if (jp != null && string.IsNullOrEmpty(jp.Image))
			{
				using (SD.Font textFont = new SD.Font("Arial", 14))
				{
					using (SD.SolidBrush brush = new SD.SolidBrush(UpperCaseForeground))
					{
						SD.StringFormat format = new SD.StringFormat();
						format.Alignment = SD.StringAlignment.Center;
						format.LineAlignment = SD.StringAlignment.Center;

						gr.DrawString(System.Convert.ToString(jp.Character), textFont, brush, boxF, format);
					}
				}
			}

			kr = objKey as HangulKey;
			if (kr != null && string.IsNullOrEmpty(kr.Image))
			{
				using (SD.Font textFont = new SD.Font("Arial", 14))
				{
					using (SD.SolidBrush brush = new SD.SolidBrush(UpperCaseForeground))
					{
						SD.StringFormat format = new SD.StringFormat();
						format.Alignment = SD.StringAlignment.Center;
						format.LineAlignment = SD.StringAlignment.Center;

						// The upper-case form is chosen when either the caps-lock flag or the
						// shift flag on NativeMethods is set.
						if (NativeMethods.InitializedCAPSLOCK || NativeMethods.InitializedShiftKey)
							gr.DrawString(System.Convert.ToString(kr.UpperCase), textFont, brush, boxF, format);
						else
							gr.DrawString(System.Convert.ToString(kr.LowerCase), textFont, brush, boxF, format);
					}
				}
			}

			// Special keys take the locked repaint even when they have an image; only their text
			// label depends on Image being empty.
			ctrl = objKey as SpecialKey;
			if (ctrl != null)
			{
				SD.SizeF textSize = gr.MeasureString(ctrl.Content.ToString(), font);

				if (ctrl.IsLocked)
				{
					SD.Brush lockedBrush = PressedBackground.CreateBrush(box);

					if (lockedBrush != null)
					{
						gr.FillRectangle(lockedBrush, box);

						lockedBrush.Dispose();
					}
				}

				if (string.IsNullOrEmpty(ctrl.Image))
				{
					using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
					{
						gr.DrawString(ctrl.Content.ToString(), font, brush, boxF, new SD.StringFormat()
						{
							Alignment = SD.StringAlignment.Center,
							LineAlignment = SD.StringAlignment.Center
						});
					}
				}
			}

			// Num-pad keys show NumCase top-left and, when present, Content bottom-right, using
			// the same corner arithmetic as regular keys.
			nk = objKey as NumPadKey;

			if (nk != null && string.IsNullOrEmpty(nk.Image))
			{
				SD.SizeF textSize = gr.MeasureString(nk.NumCase, font);

				using (SD.SolidBrush numBrush = new SD.SolidBrush(UpperCaseForeground))
				{
					gr.DrawString(nk.NumCase, font, numBrush,
						new SD.RectangleF((float)objKey.Left + spacing, (float)objKey.Top + spacing,
						textSize.Width, textSize.Height),
						new SD.StringFormat() { Alignment = SD.StringAlignment.Center });
				}

				if (nk.Content != null)
				{
					textSize = gr.MeasureString(nk.Content.ToString(), font);

					using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
					{
						gr.DrawString(nk.Content.ToString(), font, brush,
							new SD.RectangleF((float)(objKey.Left + objKey.Width) - textSize.Width - spacing,
							(float)(objKey.Top + objKey.Height - textSize.Height - spacing), textSize.Width, textSize.Height),
							new SD.StringFormat() { Alignment = SD.StringAlignment.Center });
					}
				}
			}

			ext = objKey as ExtendedKey;

			if (ext != null && ext.Content != null && string.IsNullOrEmpty(ext.Image))
			{
				SD.SizeF textSize = gr.MeasureString(ext.Content.ToString(), font);

				using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
				{
					gr.DrawString(ext.Content.ToString(), font, brush, boxF, new SD.StringFormat()
					{
						Alignment = SD.StringAlignment.Center,
						LineAlignment = SD.StringAlignment.Center
					});
				}
			}

			lrk = objKey as LayoutRingKey;

			if (lrk != null && lrk.Content != null && string.IsNullOrEmpty(lrk.Image))
			{
				SD.SizeF textSize = gr.MeasureString(lrk.Content.ToString(), font);

				using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
				{
					gr.DrawString(lrk.Content.ToString(), font, brush, boxF, new SD.StringFormat()
					{
						Alignment = SD.StringAlignment.Center,
						LineAlignment = SD.StringAlignment.Center
					});
				}
			}

			clr = objKey as ClearKey;
			if (clr != null && clr.Content != null && string.IsNullOrEmpty(clr.Image))
			{
				using (SD.SolidBrush brush = new SD.SolidBrush(LowerCaseForeground))
				{
					gr.DrawString(clr.Content.ToString(), font, brush, boxF, new SD.StringFormat()
					{
						Alignment = SD.StringAlignment.Center,
						LineAlignment = SD.StringAlignment.Center
					});
				}
			}

			// The border is drawn after all labels, so it stays visible over any locked repaint.
			if (CornerRadius > 0)
			{
				SD.Drawing2D.GraphicsPath path = new SD.Drawing2D.GraphicsPath();
				AddRoundRect(box, CornerRadius, path);
				gr.DrawPath(Border, path);
				path.Dispose();
			}
			else
				gr.DrawRectangle(Border, box);

			if (!string.IsNullOrEmpty(objKey.Image))
			{
				// A path that exists as given is used directly; otherwise it is resolved against
				// the application base directory, and nothing is drawn if neither path exists.
				var imagePath = File.Exists(objKey.Image) ? objKey.Image :
					Path.Combine(AppDomain.CurrentDomain.BaseDirectory, objKey.Image);

				if (File.Exists(imagePath))
				{
					// The first draw of a path loads it and later draws reuse the cached object;
					// the ".svg" test ignores case because of ToLower.
					if (!graphicsCache.TryGetValue(imagePath, out object content))
					{
						if (imagePath.ToLower().EndsWith(".svg"))
							content = SvgContent.FromFile(imagePath);
						else
							content = SD.Image.FromFile(imagePath);

						graphicsCache[imagePath] = content;
					}

					if (content is SvgContent svg)
					{
						SD.RectangleF srcRect = svg.GetBounds();

						// The SVG's own bounds give its natural size, which AlignRect fits into
						// box according to ImageAlign.
						SD.RectangleF destRect = Utilities.AlignRect(srcRect.Size, box, ImageAlign);

						svg.Draw(gr, destRect);
					}
					else if (content is SD.Image img)
					{
						Utilities.DrawImage(gr, img, box, ImageAlign);
					}
				}
			}
		}

		/// <summary>
		/// Adds a closed rectangle with rounded corners to a specified GraphicsPath.
		/// </summary>
		/// <param name="rect">The rectangle to add.</param>
		/// <param name="r">The corner radius.</param>
		/// <param name="gp">The path to add the rectangle to.</param>
		/// <returns>The extended path.</returns>
		protected static SD.Drawing2D.GraphicsPath AddRoundRect(SD.Rectangle rect,
			float r, SD.Drawing2D.GraphicsPath gp)
		{
			// Traces a closed outline clockwise from the top edge, appending straight sides and
			// quarter arcs to gp and returning gp.
			float x = rect.X;
			float y = rect.Y;
			float width = rect.Width;
			float height = rect.Height;

			try
			{
				// The diameter is clamped to the shorter side: r 10 on a 60x30 box gives dh 20,
				// but r 20 gives dh 30 and r 15.
				float dh = Math.Min(2 * r, Math.Min(width, height));
				r = dh / 2;

				// A side is skipped when the clamped diameter equals its length, so a fully
				// clamped box has semicircular ends.
				if (dh < width)
					gp.AddLine(x + r, y, x + width - r, y);

				if (r > 0)
					gp.AddArc(x + width - dh, y, dh, dh, 270, 90);

				if (dh < height)
					gp.AddLine(x + width, y + r, x + width, y + height - r);

				if (r > 0)
					gp.AddArc(x + width - dh, y + height - dh, dh, dh, 0, 90);

				if (dh < width)
					gp.AddLine(x + width - r, y + height, x + r, y + height);

				if (r > 0)
					gp.AddArc(x, y + height - dh, dh, dh, 90, 90);

				if (dh < height)
					gp.AddLine(x, y + height - r, x, y + r);

				if (r > 0)
					gp.AddArc(x, y, dh, dh, 180, 90);

				gp.CloseFigure();
			}
			catch (Exception)
			{
				// If any path call throws, a plain rectangle is appended instead, after any
				// segments added before the failure.
				gp.AddRectangle(rect);
			}

			return gp;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only the cached images and SVGs are released, and the cache is emptied so a later
			// Draw would load them again.
			if (disposing)
			{
				foreach (var content in graphicsCache.Values)
				{
					if (content is IDisposable d)
						d.Dispose();
				}
				graphicsCache.Clear();
			}
		}
	}
}
