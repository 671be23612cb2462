/*
 * Wraps a GDI device context to measure and draw plain and run-formatted text, lines, rectangles,
 * polygons and bitmaps, and to save and restore clipping. It either creates and owns a memory DC,
 * or borrows a caller's DC and switches that DC's background mode to transparent. Pens, brushes,
 * fonts and text colour are selected lazily and replaced only when the requested attributes
 * change. The first object each one replaces is remembered, so Dispose can put the DC back as it
 * found it and delete what this class created. Text methods scale the font size by DpiY/96 and
 * take line height and ascent from GDI+ FontFamily metrics. They split on newlines, optionally
 * word-wrap, and then either sum the extents or write each line with ExtTextOut at its baseline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;

using static IxvoTran.Spreadsheet.Interop;

namespace IxvoTran.Spreadsheet
{
	using Rectangle = System.Drawing.Rectangle;
	internal sealed class DeviceContext
		: IDeviceContext, IDisposable
	{
		/// <summary>
		/// Zero when no DC could be obtained. Drawing and most measuring methods throw on it, while
		/// MeasureString falls back to GDI+ when gdi32 is missing.
		/// </summary>
		private IntPtr _hDC = IntPtr.Zero;
		/// <summary>
		/// Set only by the memory-DC constructor. Dispose deletes the DC only in that case, so a
		/// borrowed DC stays alive for its owner.
		/// </summary>
		private bool _ownHandle = false;

		/// <summary>
		/// Null until DpiX or DpiY is first read, unless supplied to the constructor; the getters
		/// then query the DC once and keep the value.
		/// </summary>
		private int? _dpix;
		private int? _dpiy;
		/// <summary>
		/// Background mode the borrowed DC had before it was switched to transparent; Dispose
		/// writes it back.
		/// </summary>
		private BackgroundMode _bkMode;
		/// <summary>
		/// Background colour the DC had before the first FillRectangle. It stays null if no fill
		/// happened, and then Dispose leaves the colour alone.
		/// </summary>
		private uint? _bkColor = null;

		/// <summary>
		/// Describes the font currently selected by SelectFont. _oldFont is the font the DC held
		/// before the first selection and is restored in Dispose.
		/// </summary>
		private CachedFont _font;
		private IntPtr? _oldFont = null;

		/// <summary>
		/// RGB value last set, null before any text colour was set. _oldTextColor is the DC's
		/// colour before that first change.
		/// </summary>
		private int? _textColor = null;
		private int? _oldTextColor = null;

		/// <summary>
		/// Attributes of the selected pen, and the DC's pen from before the first SelectPen; the
		/// brush fields below follow the same scheme.
		/// </summary>
		private CachedPen _pen;
		private IntPtr? _oldPen = null;

		private CachedBrush _brush;
		private IntPtr? _oldBrush = null;

		/// <summary>
		/// Upper bound on GDI font handles kept in CachedFonts. Fonts created after the cache is
		/// full are deleted as soon as another font replaces them.
		/// </summary>
		private const int CACHEDFONTSCOUNT = 50;
		/// <summary>
		/// Font handles keyed by name, size and style. They are deleted in Dispose, never earlier,
		/// because any of them may be selected again.
		/// </summary>
		private Dictionary<CachedFont, IntPtr> CachedFonts;
		/// <summary>
		/// FontFamily objects keyed by the requested name; a name may map to the Arial fallback
		/// from GetFontFamily.
		/// </summary>
		private Dictionary<string, FontFamily> CachedFontFamilies;

		/// <summary>
		/// Creates an owned memory DC whose DPI is read from the device on first use.
		/// </summary>
		public DeviceContext()
			: this(null, null)
		{
		}

		/// <summary>
		/// When non-null, dpix and dpiy replace the values DpiX and DpiY would otherwise read from
		/// the DC, so all text scaling uses them.
		/// </summary>
		public DeviceContext(int? dpix, int? dpiy)
		{
			// Without gdi32 (Mono on Linux/macOS) there is no DC; MeasureString measures with GDI+.
			_hDC = Interop.IsAvailable ? Interop.CreateCompatibleDC(IntPtr.Zero) : IntPtr.Zero;
			_ownHandle = true;
			CachedFonts = new Dictionary<CachedFont, IntPtr>();
			CachedFontFamilies = new Dictionary<string, FontFamily>();

			_dpix = dpix;
			_dpiy = dpiy;
		}

		/// <summary>
		/// Borrows a caller-owned DC. It is not deleted on Dispose, but the state this class
		/// changes on it is restored there.
		/// </summary>
		public DeviceContext(IntPtr dc)
		{
			if (dc == IntPtr.Zero)
				throw new InvalidOperationException("Unable to create device context.");

			_hDC = dc;
			// SetBkMode returns the previous mode, which is kept for Dispose. Transparent mode
			// keeps ExtTextOut from painting a box behind each string.
			_bkMode = Interop.SetBkMode(dc, BackgroundMode.Transparent);
			CachedFonts = new Dictionary<CachedFont, IntPtr>();
			CachedFontFamilies = new Dictionary<string, FontFamily>();
		}

		/// <summary>
		/// Puts back the original font, text colour, pen, brush, background mode and colour. It
		/// then deletes the DC if owned, and finally releases all cached fonts and font families.
		/// </summary>
		public void Dispose()
		{
			// With no DC and no gdi32 there is nothing to restore, and the GDI calls below cannot
			// be made.
			if (_hDC == IntPtr.Zero && !Interop.IsAvailable)
				return;
			if (_oldFont != null)
			{
				// Selecting the original font back returns the last font this object selected.
				// That font is deleted here only when it is not in CachedFonts, because cached
				// handles are deleted in the loop below.
				IntPtr lastFont = Interop.SelectObject(_hDC, _oldFont.Value);
				if (!CachedFonts.ContainsKey(_font))
					Interop.DeleteObject(lastFont);
				_oldFont = null;
			}

			if (_oldTextColor != null)
			{
				Interop.SetTextColor(_hDC, _oldTextColor.Value);
				_oldTextColor = null;
			}

			if (_oldPen != null)
			{
				// Putting the original pen back returns the last pen this object created, which is
				// then deleted. The brush is handled the same way.
				Interop.DeleteObject(Interop.SelectObject(_hDC, _oldPen.Value));
				_oldPen = null;
			}

			if (_oldBrush != null)
			{
				Interop.DeleteObject(Interop.SelectObject(_hDC, _oldBrush.Value));
				_oldBrush = null;
			}

			Interop.SetBkMode(_hDC, _bkMode);
			if (_bkColor != null)
				Interop.SetBkColor(_hDC, (int)_bkColor.Value);

			if (_ownHandle)
			{
				Interop.DeleteDC(_hDC);
			}

			// Cached fonts are deleted only after the original font was reselected, so none of
			// them is still selected in the DC.
			foreach (IntPtr f in CachedFonts.Values)
			{
				Interop.DeleteObject(f);
			}
			CachedFonts.Clear();

			foreach (FontFamily ff in CachedFontFamilies.Values)
			{
				ff.Dispose();
			}
			CachedFontFamilies.Clear();
		}

		#region IDeviceContext

		/// <summary>
		/// Hands out the internal handle without transferring ownership, so ReleaseHdc has nothing
		/// to undo.
		/// </summary>
		IntPtr IDeviceContext.GetHdc()
		{
			return _hDC;
		}

		void IDeviceContext.ReleaseHdc()
		{
		}
		
		#endregion

		#region IDeviceContext Functions

		/// <summary>
		/// Single-line measurement with unlimited width and no wrapping, so only explicit line
		/// breaks add lines.
		/// </summary>
		public Size MeasureString(string s, string fontName, float fontSize, FontStyle fontStyle)
		{
			return MeasureString(s, fontName, fontSize, fontStyle, int.MaxValue, false);
		}

		/// <summary>
		/// Returns the width of the widest line, and a height of (line count − 1) line spacings
		/// plus the height of the last line. With wrapText, lines wider than maxWidth are split at
		/// word boundaries, and words wider than maxWidth are split character by character.
		/// </summary>
		public Size MeasureString(string s, string fontName, float fontSize, FontStyle fontStyle, int maxWidth, bool wrapText)
		{
			// Without gdi32 the text is measured by WinForms TextRenderer with a GDI+ Font in
			// points, using WordBreak or SingleLine to mirror wrapText. A null s measures as empty
			// here, while the GDI path below calls s.Split and so requires a non-null s.
			if (_hDC == IntPtr.Zero && !Interop.IsAvailable)
			{
				using (var managedFont = new Font(fontName, fontSize, fontStyle, GraphicsUnit.Point))
					return System.Windows.Forms.TextRenderer.MeasureText(s ?? "", managedFont, new Size(maxWidth, int.MaxValue),
						wrapText ? System.Windows.Forms.TextFormatFlags.WordBreak : System.Windows.Forms.TextFormatFlags.SingleLine);
			}
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to measure text.");

			// Point size is scaled by DpiY/96: 12 at 144 DPI becomes 18, and at 96 DPI it stays
			// 12.
			fontSize = fontSize * DpiY / 96f;

			SelectFont(fontName, fontSize, fontStyle);

			// FontFamily metrics are in design units and are used here only to derive the line
			// spacing.
			var font = GetFontFamily(fontName);

			int ls = font.GetLineSpacing(fontStyle);
			int em = font.GetEmHeight(fontStyle);
			// Line spacing in pixels is the design-unit ratio times the size in inches times DpiY.
			// With ls 2300, em 2000, size 12 and DpiY 96: 1.15 × 12/72 × 96 = 18.4, rounded to 18.
			double lineSpacing = Math.Round((double)ls / em * (fontSize / 72f) * DpiY);

			SIZE spaceSize;
			// Empty lines are not measured; they get zero width and the height of a single space
			// in the current font.
			Interop.GetTextExtentPoint32(_hDC, " ", 1, out spaceSize);

			// Splits on CRLF, CR or LF. With StringSplitOptions.None an empty line or a trailing
			// break yields an empty entry, so "a\n" gives two lines.
			var lines = new List<string>(s.Split(newLineSep, StringSplitOptions.None));
			var extents = new List<SIZE>(lines.Count);

			for (int i = 0; i < lines.Count; i++)
			{
				SIZE extent = new SIZE();
				if (string.IsNullOrEmpty(lines[i]))
				{
					extent.cx = 0;
					extent.cy = spaceSize.cy;
				}
				else
				{
					Interop.GetTextExtentPoint32(_hDC, lines[i], lines[i].Length, out extent);
				}
				extents.Add(extent);
			}

			// Wrap pass: k walks the lines. An over-wide line is removed and replaced by its
			// wrapped pieces, each with the height of the line it came from.
			if (wrapText)
			{
				var floatSpace = new ABCFloat[1] { new ABCFloat(0f, 0f, 0f) };

				int k = 0;
				while (k < extents.Count)
				{
					if (extents[k].cx > maxWidth)
					{
						int lineCy = extents[k].cy;
						// SplitToWords alternates word and whitespace tokens, so a wrap point
						// always falls between tokens.
						string[] wordarray = SplitToWords(lines[k]);

						lines.RemoveAt(k);
						extents.RemoveAt(k);
						int nextline = 0;

						// off is the first token of the piece being built, and l the token after
						// its end.
						int off = 0, l = 0;
						while (l < wordarray.Length)
						{
							SIZE wsize = new SIZE();
							int width = 0;

							// Tokens are added while the running width is still within maxWidth,
							// so the loop ends one token past the fit. With maxWidth 100 and
							// tokens of 40, 5, 40, 5, 40, the sum reaches 130 after the fifth
							// token; that token is then taken back, leaving four tokens at 90.
							while ((l < wordarray.Length) && (width <= maxWidth))
							{
								Interop.GetTextExtentPoint32(_hDC, wordarray[l], wordarray[l].Length, out wsize);
								width += wsize.cx;
								l++;
							}

							// Undo the token that pushed the width over the limit. When all
							// remaining tokens fit, the width never exceeds maxWidth and nothing
							// is undone.
							if (width > maxWidth)
							{
								l--;
								width -= wsize.cx;
							}

							// No whole token fits because the first token alone is wider than
							// maxWidth, so it is cut into pieces using per-character ABC widths.
							if (l == off)
							{
								string word = wordarray[l];
								while (word.Length > 0)
								{
									width = 0;
									int cch = 0;
									while (cch < word.Length)
									{
										// Each character's width is A + B + C of its ABC widths,
										// truncated to an integer.
										Interop.GetCharABCWidthsFloat(_hDC, word[cch], word[cch], floatSpace);
										int w = (int)(floatSpace[0].abcfA + floatSpace[0].abcfB + floatSpace[0].abcfC);

										width += w;
										// A character that overflows ends the piece, except the
										// first one. So each piece holds at least one character,
										// and the loop advances even if a single glyph is wider
										// than maxWidth.
										if (width > maxWidth && cch != 0)
										{
											width -= w;
											break;
										}
										cch++;
									}

									lines.Insert(nextline, word.Substring(0, cch));
									extents.Insert(nextline, new SIZE(width, lineCy));
									nextline++;

									word = word.Substring(cch);
								}

								l++;
							}
							else
							{
								// Join the fitting tokens off..l-1 back into text; a trailing
								// whitespace token, if included, stays part of the line.
								lines.Insert(nextline, string.Join("", wordarray, off, l - off));
								extents.Insert(nextline, new SIZE(width, lineCy));
								nextline++;
							}

							// A whitespace token at the wrap point is skipped, so the next line
							// does not start with blanks.
							if (l < wordarray.Length)
							{
								if (char.IsWhiteSpace(wordarray[l], 0))
									l++;
							}

							off = l;
						}

						k += nextline;
					}
					else
					{
						k++;
					}
				}
			}
			
			// Width is the widest line after wrapping.
			int cx = 0;

			for (int i = 0; i < extents.Count; i++)
				cx = Math.Max(cx, extents[i].cx);

			int cy = 0;

			// Three lines at spacing 18 with a last height of 16 give 36 + 16 = 52. Empty text
			// still splits into one empty line, so cy is then the height of a space.
			if (extents.Count > 0)
				cy = (int)(lineSpacing * (extents.Count - 1)) + extents[extents.Count - 1].cy;

			return new Size(cx, cy);
		}

		/// <summary>
		/// Draws s inside rect with the same line splitting and wrapping as MeasureString, wrapping
		/// to rect.Width. It then aligns the block vertically and each line horizontally, and
		/// writes each line with ExtTextOut at its baseline.
		/// </summary>
		public void DrawString(string s, string fontName, float fontSize, FontStyle fontStyle, Color color,
			Rectangle rect, HorizontalAlignment halign, VerticalAlignment valign, bool wrapText, Rectangle? clipRect)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to draw string.");

			fontSize = fontSize * DpiY / 96f;

			SelectFont(fontName, fontSize, fontStyle);
			// Text colour is set once for the whole string.
			SetTextColor(color);

			var font = GetFontFamily(fontName);

			int ls = font.GetLineSpacing(fontStyle);
			int em = font.GetEmHeight(fontStyle);
			int a = font.GetCellAscent(fontStyle);
			double lineSpacing = Math.Round((double)ls / em * (fontSize / 72f) * DpiY);
			// cellAscent is the distance from the top of a line to its baseline, computed the same
			// way as lineSpacing.
			double cellAscent = Math.Round((double)a / em * (fontSize / 72f) * DpiY);

			SIZE spaceSize;
			Interop.GetTextExtentPoint32(_hDC, " ", 1, out spaceSize);

			var lines = new List<string>(s.Split(newLineSep, StringSplitOptions.None));
			var extents = new List<SIZE>(lines.Count);

			for (int i = 0; i < lines.Count; i++)
			{
				SIZE extent = new SIZE();
				if (string.IsNullOrEmpty(lines[i]))
				{
					extent.cx = 0;
					extent.cy = spaceSize.cy;
				}
				else
				{
					Interop.GetTextExtentPoint32(_hDC, lines[i], lines[i].Length, out extent);
				}
				extents.Add(extent);
			}

			if (wrapText)
			{
				var floatSpace = new ABCFloat[1] { new ABCFloat(0f, 0f, 0f) };

				int k = 0;
				while (k < extents.Count)
				{
					if (extents[k].cx > rect.Width)
					{
						int cy = extents[k].cy;

						string[] wordarray = SplitToWords(lines[k]);

						lines.RemoveAt(k);
						extents.RemoveAt(k);
						// nextline starts at k so the wrapped pieces take the place of the removed
						// line. newlines counts them so k can step past them.
						int nextline = k, newlines = 0, off = 0, l = 0;
						while (l < wordarray.Length)
						{

							SIZE wsize = new SIZE();
							int width = 0;

							while ((l < wordarray.Length) && width <= rect.Width)
							{
								Interop.GetTextExtentPoint32(_hDC, wordarray[l], wordarray[l].Length, out wsize);
								width += wsize.cx;
								l++;
							}

							if (width > rect.Width)
							{
								l--;
								width -= wsize.cx;
							}

							if (l == off)
							{
								string word = wordarray[l];

								while (word.Length > 0)
								{
									width = 0;
									int cch = 0;
									while (cch < word.Length)
									{
										Interop.GetCharABCWidthsFloat(_hDC, word[cch], word[cch], floatSpace);
										int w = (int)(floatSpace[0].abcfA + floatSpace[0].abcfB + floatSpace[0].abcfC);

										width += w;
										if (width > rect.Width && cch != 0)
										{
											width -= w;
											break;
										}
										cch++;
									}

									if (cch != 0)
									{
										lines.Insert(nextline, word.Substring(0, cch));
										extents.Insert(nextline, new SIZE(width, cy));
										nextline++;
										newlines++;
									}

									word = word.Substring(cch);
								}

								l++;
							}
							else
							{
								lines.Insert(nextline, string.Join("", wordarray, off, l - off));
								extents.Insert(nextline, new SIZE(width, cy));
								nextline++;
								newlines++;
							}

							if (l < wordarray.Length)
							{
								if (char.IsWhiteSpace(wordarray[l], 0))
									l++;
							}

							off = l;
						}

						// Step past the inserted pieces so they are not wrapped again.
						k += newlines;
					}
					else
					{
						k++;
					}
				}
			}
			
			// Block height for alignment is a full line spacing per line; three lines at 18 give
			// 54.
			int heightOfText = (int)(lineSpacing * extents.Count);

			int off_y = 0;

			// Top alignment keeps off_y at 0. Middle centres on (Height + 1)/2: with Height 20 and
			// 54 px of text, 10 − 27 = −17, so text taller than rect starts above it.
			switch (valign)
			{
				case VerticalAlignment.Middle:
					off_y = (rect.Height + 1) / 2 - heightOfText / 2;
					break;
				case VerticalAlignment.Bottom:
					off_y = rect.Height + 1 - heightOfText;
					break;
			}
			
			// The Clipped flag makes ExtTextOut clip to clipBounds; without a clipRect the RECT
			// stays empty and the flag is not set.
			var options = TextOutOptions.None;

			if (clipRect != null)
				options |= TextOutOptions.Clipped;

			var clipBounds = !clipRect.HasValue ? new RECT() : new RECT(clipRect.Value);

			// Baseline alignment makes the y passed to ExtTextOut the baseline. Each line is
			// therefore placed by adding its ascent first and the rest of its line spacing after,
			// and the DC's alignment is put back at the end.
			var oldAlign = TextAlign;
			TextAlign = TextAligns.Baseline;
			for (int i = 0; i < extents.Count; i++)
			{
				var size = extents[i];

				int lineHeight = (int)lineSpacing;
				int ascent = (int)cellAscent;
				off_y += ascent;

				int off_x = 0;

				// Left alignment leaves off_x at 0. With rect width 100 and a 60 px line, Center
				// gives 50 − 30 = 20 and Right gives 101 − 60 = 41.
				switch (halign)
				{
					case HorizontalAlignment.Center:
						off_x = (rect.Width + 1) / 2 - size.cx / 2;
						break;
					case HorizontalAlignment.Right:
						off_x = rect.Width + 1 - size.cx;
						break;
				}

				Interop.ExtTextOut(_hDC, rect.X + off_x, rect.Y + off_y, options, ref clipBounds, lines[i], lines[i].Length, null);
				off_y += lineHeight - ascent;
			}
			TextAlign = oldAlign;
		}

		/// <summary>
		/// Unbounded single-line variant, like the plain MeasureString overload.
		/// </summary>
		public Size MeasureFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle)
		{
			return MeasureFormattedText(s, fontName, fontSize, fontStyle, int.MaxValue, false);
		}

		/// <summary>
		/// Lays out the runs of s the same way DrawFormattedText does and returns the widest visual
		/// line and the sum of each line's tallest line height. Each run may override font name,
		/// size, bold and italic, and a visual line is as tall as the tallest font it contains.
		/// </summary>
		public Size MeasureFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, 
			int maxWidth, bool wrapText)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to measure text.");

			fontSize = fontSize * DpiY / 96f;

			SelectFont(fontName, fontSize, fontStyle);

			var font = GetFontFamily(fontName);

			int ls = font.GetLineSpacing(fontStyle);
			int em = font.GetEmHeight(fontStyle);
			int a = font.GetCellAscent(fontStyle);
			double lineSpacing = Math.Round((double)ls / em * (fontSize / 72f) * DpiY);
			double cellAscent = Math.Round((double)a / em * (fontSize / 72f) * DpiY);

			SIZE spaceSize;
			Interop.GetTextExtentPoint32(_hDC, " ", 1, out spaceSize);

			// These track the font selected in the DC, so SelectFont and the metric recomputation
			// run only when a run differs. Only font name, size, bold and italic are compared
			// here.
			string lastFont = fontName;
			double lastSize = fontSize;
			bool lastBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
			bool lastItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;

			// lines and extents hold one entry per text piece, with a null line marking each line
			// break. texts holds the run index of each piece, or -1 for a break. heights and
			// baselines get one entry per finished visual line.
			var lines = new List<string>();
			var extents = new List<SIZE>();
			var texts = new List<int>();
			var heights = new List<double>();
			var baselines = new List<double>();

			// maximum height of a line of text
			double heightOfLine = lineSpacing;
			// maxHeight and maxAscent grow to the tallest font used on the current visual line and
			// reset to the current run's metrics at every break.
			double maxHeight = heightOfLine;

			// maximum ascent of a line of text
			double ascentOfLine = cellAscent;
			double maxAscent = ascentOfLine;

			// current width of text (single line)
			double currentWidth = 0;

			for (int run = 0; run < s.Runs.Count; run++)
			{
				var tr = s.Runs[run];

				// Runs without text add nothing, not even their font metrics to the line.
				if (string.IsNullOrEmpty(tr.Text))
					continue;

				string textFont = fontName;
				if (!string.IsNullOrEmpty(tr.FontName))
					textFont = tr.FontName;

				double textSize = fontSize;
				// A run's own size is scaled by DpiY/96, like the base size.
				if (tr.FontSize != null)
					textSize = tr.FontSize.Value * DpiY / 96.0;

				bool textBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
				if (tr.FontBold != null)
					textBold = tr.FontBold.Value;

				bool textItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
				if (tr.FontItalic != null)
					textItalic = tr.FontItalic.Value;

				// Metrics of the line before this run is merged in. A break that happens before
				// any of this run's text is placed uses them, so the run's font does not enlarge a
				// line it never appears on.
				double oldHol = maxHeight;
				double oldCA = maxAscent;
				// Only a change of font selects a new GDI font and recomputes metrics; consecutive
				// runs with an equal font keep the previous values.
				if (textFont != lastFont || textSize != lastSize || textBold != lastBold || textItalic != lastItalic)
				{
					FontStyle style = FontStyleFromBools(
						textBold, textItalic, 
						tr.FontUnderlined != null ? tr.FontUnderlined.Value : false, 
						tr.FontStrikeout != null ? tr.FontStrikeout.Value : false);

					SelectFont(textFont, textSize, style);

					font = GetFontFamily(textFont);

					ls = font.GetLineSpacing(style);
					em = font.GetEmHeight(style);
					a = font.GetCellAscent(style);

					heightOfLine = Math.Round((double)ls / em * (textSize / 72.0) * DpiY);
					maxHeight = Math.Max(maxHeight, heightOfLine);

					ascentOfLine = Math.Round((double)a / em * (textSize / 72.0) * DpiY);
					maxAscent = Math.Max(maxAscent, ascentOfLine);

					lastFont = textFont;
					lastSize = textSize;
					lastBold = textBold;
					lastItalic = textItalic;
				}
				
				// Each CR, LF or CRLF inside the run ends the visual line. currentWidth carries
				// across runs, so runs sharing a line are measured end to end.
				var subLines = tr.Text.Split(newLineSep, StringSplitOptions.None);
				for (int i = 0; i < subLines.Length; i++)
				{
					SIZE extent = new SIZE();
					if (string.IsNullOrEmpty(subLines[i]))
					{
						extent.cx = 0;
						extent.cy = spaceSize.cy;
					}
					else
					{
						Interop.GetTextExtentPoint32(_hDC, subLines[i], subLines[i].Length, out extent);
					}

					// Wrapping starts when this piece would push the current line past maxWidth,
					// counting the width already used by earlier runs.
					if (wrapText && (currentWidth + extent.cx) > maxWidth)
					{
						int lineCy = extent.cy;

						string[] wordarray = SplitToWords(subLines[i]);

						var floatSpace = new ABCFloat[1] { new ABCFloat(0f, 0f, 0f) };

						int off = 0, w = 0;
						while (w < wordarray.Length)
						{
							SIZE wsize = new SIZE();
							// wordWidth begins at the width already on the line, so the fit test
							// includes earlier runs too.
							double wordWidth = currentWidth;

							bool fits = true;

							while (w < wordarray.Length)
							{
								string token = wordarray[w];

								Interop.GetTextExtentPoint32(_hDC, token, token.Length, out wsize);
								wordWidth += wsize.cx;
								w++;

								// Whitespace tokens may overflow and never force a break; only a
								// visible token past maxWidth stops the line.
								if (wordWidth > maxWidth && !StringUtilities.IsWhitespace(token))
								{
									fits = false;
									break;
								}
							}

							// Take the overflowing token back, leaving w at the first token for
							// the next line.
							if (w > off && !fits)
							{
								w--;
								wordWidth -= wsize.cx;
							}

							// No token fits at the current position.
							if (w == off)
							{
								// if we encounter a single wordarray longer than 1 line, break character-by-character

								if (currentWidth != 0)
								{
									// wordarray will not fit on the current line, but it can fit on a new one
									// break now and the wordarray will be added on the new line during the next iteration

									lines.Add(null);
									extents.Add(new SIZE());
									texts.Add(-1);
									heights.Add(oldHol);
									baselines.Add(oldCA);

									maxHeight = heightOfLine;
									maxAscent = ascentOfLine;

									currentWidth = 0;

									continue;
								}
								else
								{
									// wordarray will not fit on a whole line, break it character-by-character

									string word = wordarray[w];

									// Whitespace pieces are never broken, because the overflow
									// test below ignores them, so they stay whole on the current
									// line.
									bool isWhiteSpace = StringUtilities.IsWhitespace(word);

									while (word.Length > 0)
									{
										wordWidth = currentWidth;

										int cch = 0;
										fits = true;

										while (cch < word.Length)
										{
											Interop.GetCharABCWidthsFloat(_hDC, word[cch], word[cch], floatSpace);
											int w1 = (int)(floatSpace[0].abcfA + floatSpace[0].abcfB + floatSpace[0].abcfC);

											wordWidth += w1;
											// A character overflows only if something is already
											// on the line, either earlier characters of this piece
											// or earlier text. So an empty line always takes at
											// least one character.
											if (wordWidth > maxWidth && ((cch != 0 || currentWidth != 0) && !isWhiteSpace))
											{
												wordWidth -= w1;

												fits = false;
												break;
											}
											cch++;
										}

										// cch is 0 when the first character does not fit after
										// earlier text. Then only a break is added, and the rest
										// of the word is retried on the new line.
										if (cch != 0)
										{
											lines.Add(word.Substring(0, cch));
											extents.Add(new SIZE((int)(wordWidth - currentWidth), lineCy));
											texts.Add(run);

											currentWidth = (int)wordWidth;
										}

										if (!fits)
										{
											lines.Add(null);
											extents.Add(new SIZE());
											texts.Add(-1);

											// A break with no new text from this run keeps the
											// earlier line metrics. Otherwise the line holds part
											// of this run and uses the merged maxima.
											if (cch == 0)
											{
												heights.Add(oldHol);
												baselines.Add(oldCA);
											}
											else
											{
												heights.Add(maxHeight);
												baselines.Add(maxAscent);
											}

											maxHeight = heightOfLine;
											maxAscent = ascentOfLine;

											currentWidth = 0;
										}

										word = word.Substring(cch);
										// Recheck the remainder, since its whitespace status
										// decides whether it may overflow.
										isWhiteSpace = StringUtilities.IsWhitespace(word);
									}

									w++;
								}
							}
							else
							{
								// Tokens off..w-1 form one piece. Its extent is only the width it
								// adds: wordWidth minus what was already on the line.
								lines.Add(string.Join("", wordarray, off, w - off));
								extents.Add(new SIZE((int)(wordWidth - currentWidth), lineCy));
								texts.Add(run);

								currentWidth = (int)wordWidth;

								// one line is reserved for \n. so, if this wasn't the last token
								// break the line
								if (w != wordarray.Length)
								{
									lines.Add(null);
									extents.Add(new SIZE());
									texts.Add(-1);
									heights.Add(maxHeight);
									baselines.Add(maxAscent);

									maxHeight = heightOfLine;
									maxAscent = ascentOfLine;

									currentWidth = 0;
								}
							}

							off = w;
						}
					}
					else
					{
						// The whole sub-line fits and is added as one piece.
						lines.Add(subLines[i]);
						extents.Add(extent);
						texts.Add(run);
						currentWidth += extent.cx;
					}

					// add extents for '\n'
					if (i != subLines.Length - 1)
					{
						lines.Add(null);
						extents.Add(new SIZE());
						texts.Add(-1);
						heights.Add(maxHeight);
						baselines.Add(maxAscent);

						maxHeight = heightOfLine;
						maxAscent = ascentOfLine;

						currentWidth = 0;
					}
				}
			}

			// Close the last visual line, which never ends in a break marker.
			heights.Add(maxHeight);
			baselines.Add(maxAscent);

			// Height is the sum of each visual line's tallest line spacing; two lines of 18 and 24
			// px give 42.
			int cy = 0;
			for (int i = 0; i < heights.Count; i++)
				cy += (int)heights[i];

			int cx = 0;
			int lineWidth = 0;
			// Width sums the piece widths between break markers and keeps the largest sum.
			for (int i = 0; i < lines.Count; i++)
			{
				if (lines[i] == null)
				{
					cx = Math.Max(cx, lineWidth);
					lineWidth = 0;
					continue;
				}
				lineWidth += extents[i].cx;
			}
			cx = Math.Max(cx, lineWidth);

			return new Size(cx, cy);
		}

		/// <summary>
		/// Works in two passes. The first builds the same pieces and per-line metrics as
		/// MeasureFormattedText, wrapping to rect.Width and also comparing underline and strikeout.
		/// The second walks the pieces line by line, aligns each visual line, and writes every
		/// piece with its run's font and colour on a shared baseline.
		/// </summary>
		public void DrawFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, Color color,
			Rectangle rect, HorizontalAlignment halign, VerticalAlignment valign,
			bool wrapText, Rectangle? clipRect)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to draw string.");

			fontSize = fontSize * DpiY / 96f;

			SelectFont(fontName, fontSize, fontStyle);
			SetTextColor(color);

			var font = GetFontFamily(fontName);

			int ls = font.GetLineSpacing(fontStyle);
			int em = font.GetEmHeight(fontStyle);
			int a = font.GetCellAscent(fontStyle);
			double lineSpacing = Math.Round((double)ls / em * (fontSize / 72f) * DpiY);
			double cellAscent = Math.Round((double)a / em * (fontSize / 72f) * DpiY);

			SIZE spaceSize;
			Interop.GetTextExtentPoint32(_hDC, " ", 1, out spaceSize);

			string lastFont = fontName;
			double lastSize = fontSize;
			bool lastBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
			bool lastItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
			bool lastUnderline = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
			bool lastStrikeout = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;

			var lines = new List<string>();
			var extents = new List<SIZE>();
			var heights = new List<double>();
			// textsOfLines, heightOfLines and ascentOfLines play the roles of texts, heights and
			// baselines in MeasureFormattedText.
			var textsOfLines = new List<int>();
			var heightOfLines = new List<double>();
			var ascentOfLines = new List<double>();

			// maximum height of a line of text
			double heightOfLine = lineSpacing;
			double maxHeight = heightOfLine;

			// maximum ascent of a line of text
			double ascentOfLine = cellAscent;
			double maxAscent = ascentOfLine;

			// current width of text (single line)
			double currentWidth = 0;

			for (int run = 0; run < s.Runs.Count; run++)
			{
				var tr = s.Runs[run];

				if (string.IsNullOrEmpty(tr.Text))
					continue;

				string textFont = fontName;
				if (!string.IsNullOrEmpty(tr.FontName))
					textFont = tr.FontName;

				double textSize = fontSize;
				if (tr.FontSize != null)
					textSize = tr.FontSize.Value * DpiY / 96.0;

				bool textBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
				if (tr.FontBold != null)
					textBold = tr.FontBold.Value;

				bool textItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
				if (tr.FontItalic != null)
					textItalic = tr.FontItalic.Value;

				bool textUnderline = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
				if (tr.FontUnderlined != null)
					textUnderline = tr.FontUnderlined.Value;

				bool textStrikeout = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;
				if (tr.FontStrikeout != null)
					textStrikeout = tr.FontStrikeout.Value;

				double oldHol = maxHeight;
				double oldCA = maxAscent;
				if (textFont != lastFont || textSize != lastSize || textBold != lastBold || 
					textItalic != lastItalic || textUnderline != lastUnderline || textStrikeout != lastStrikeout)
				{
					FontStyle style = FontStyleFromBools(textBold, textItalic, textUnderline, textStrikeout);

					SelectFont(textFont, textSize, style);

					font = GetFontFamily(textFont);

					ls = font.GetLineSpacing(style);
					em = font.GetEmHeight(style);
					a = font.GetCellAscent(style);

					heightOfLine = Math.Round((double)ls / em * (textSize / 72.0) * DpiY);
					maxHeight = Math.Max(maxHeight, heightOfLine);

					ascentOfLine = Math.Round((double)a / em * (textSize / 72.0) * DpiY);
					maxAscent = Math.Max(maxAscent, ascentOfLine);

					lastFont = textFont;
					lastSize = textSize;
					lastBold = textBold;
					lastItalic = textItalic;
					lastUnderline = textUnderline;
					lastStrikeout = textStrikeout;
				}
				
				var subLines = tr.Text.Split(newLineSep, StringSplitOptions.None);
				for (int i = 0; i < subLines.Length; i++)
				{
					SIZE extent = new SIZE();
					if (string.IsNullOrEmpty(subLines[i]))
					{
						extent.cx = 0;
						extent.cy = spaceSize.cy;
					}
					else
					{
						Interop.GetTextExtentPoint32(_hDC, subLines[i], subLines[i].Length, out extent);
					}

					if (wrapText && (currentWidth + extent.cx) > rect.Width)
					{
						int cy = extent.cy;

						string[] wordarray = SplitToWords(subLines[i]);

						var floatSpace = new ABCFloat[1] { new ABCFloat(0f, 0f, 0f) };

						int off = 0, w = 0;
						while (w < wordarray.Length)
						{
							SIZE wsize = new SIZE();
							double wordWidth = currentWidth;

							bool fits = true;
							while (w < wordarray.Length)
							{
								string token = wordarray[w];

								Interop.GetTextExtentPoint32(_hDC, token, token.Length, out wsize);
								wordWidth += wsize.cx;
								w++;

								if (wordWidth > rect.Width && !StringUtilities.IsWhitespace(token))
								{
									fits = false;
									break;
								}
							}

							if (w > off && !fits)
							{
								w--;
								wordWidth -= wsize.cx;
							}

							if (w == off)
							{
								// if we encounter a single wordarray longer than 1 line, break character-by-character

								if (currentWidth != 0)
								{
									// wordarray will not fit on the current line, but it can fit on a new one
									// break now and the wordarray will be added on the new line during the next iteration

									lines.Add(null);
									extents.Add(new SIZE());
									heights.Add(ascentOfLine);
									textsOfLines.Add(-1);
									heightOfLines.Add(oldHol);
									ascentOfLines.Add(oldCA);

									maxHeight = heightOfLine;
									maxAscent = ascentOfLine;

									currentWidth = 0;

									continue;
								}
								else
								{
									// wordarray will not fit on a whole line, break it character-by-character

									string word = wordarray[w];
									bool isWhiteSpace = StringUtilities.IsWhitespace(word);

									while (word.Length > 0)
									{
										wordWidth = currentWidth;

										int cch = 0;
										fits = true;
										while (cch < word.Length)
										{
											Interop.GetCharABCWidthsFloat(_hDC, word[cch], word[cch], floatSpace);
											int w1 = (int)(floatSpace[0].abcfA + floatSpace[0].abcfB + floatSpace[0].abcfC);

											wordWidth += w1;
											if (wordWidth > rect.Width && ((cch != 0 || currentWidth != 0) && !isWhiteSpace))
											{
												wordWidth -= w1;

												fits = false;
												break;
											}
											cch++;
										}

										if (cch != 0)
										{
											lines.Add(word.Substring(0, cch));
											extents.Add(new SIZE((int)(wordWidth - currentWidth), cy));
											heights.Add(ascentOfLine);
											textsOfLines.Add(run);

											currentWidth = (int)wordWidth;
										}

										if (!fits)
										{
											lines.Add(null);
											extents.Add(new SIZE());
											heights.Add(ascentOfLine);
											textsOfLines.Add(-1);

											if (cch == 0)
											{
												heightOfLines.Add(oldHol);
												ascentOfLines.Add(oldCA);
											}
											else
											{
												heightOfLines.Add(maxHeight);
												ascentOfLines.Add(maxAscent);
											}

											maxHeight = heightOfLine;
											maxAscent = ascentOfLine;

											currentWidth = 0;
										}

										word = word.Substring(cch);
										isWhiteSpace = StringUtilities.IsWhitespace(word);
									}

									w++;
								}
							}
							else
							{
								lines.Add(string.Join("", wordarray, off, w - off));
								extents.Add(new SIZE((int)(wordWidth - currentWidth), cy));
								heights.Add(ascentOfLine);
								textsOfLines.Add(run);

								currentWidth = (int)wordWidth;

								// one line is reserved for \n. so, if this wasn't the last token
								// break the line
								if (w != wordarray.Length)
								{
									lines.Add(null);
									extents.Add(new SIZE());
									heights.Add(ascentOfLine);
									textsOfLines.Add(-1);
									heightOfLines.Add(maxHeight);
									ascentOfLines.Add(maxAscent);

									maxHeight = heightOfLine;
									maxAscent = ascentOfLine;

									currentWidth = 0;
								}
							}

							off = w;
						}
					}
					else
					{
						lines.Add(subLines[i]);
						extents.Add(extent);
						heights.Add(ascentOfLine);
						textsOfLines.Add(run);
						currentWidth += extent.cx;
					}

					// add extents for '\n'
					if (i != subLines.Length - 1)
					{
						lines.Add(null);
						extents.Add(new SIZE());
						heights.Add(ascentOfLine);
						textsOfLines.Add(-1);
						heightOfLines.Add(maxHeight);
						ascentOfLines.Add(maxAscent);

						maxHeight = heightOfLine;
						maxAscent = ascentOfLine;

						currentWidth = 0;
					}
				}
			}

			// The last visual line has no break marker, so its metrics are added here.
			// heightOfLines then has one entry per visual line drawn below.
			heightOfLines.Add(maxHeight);
			ascentOfLines.Add(maxAscent);

			int heightOfText = 0;
			for (int i = 0; i < heightOfLines.Count; i++)
				heightOfText += (int)heightOfLines[i];

			int off_x = 0;
			int off_y = 0;

			switch (valign)
			{
				case VerticalAlignment.Middle:
					off_y = (rect.Height + 1) / 2 - heightOfText / 2;
					break;
				case VerticalAlignment.Bottom:
					off_y = rect.Height + 1 - heightOfText;
					break;
			}

			// Reselect the base font, because the drawing pass resets its last* trackers to the
			// base values and they must match what the DC holds.
			SelectFont(fontName, fontSize, fontStyle);

			var options = TextOutOptions.None;

			if (clipRect != null)
				options |= TextOutOptions.Clipped;

			var clipBounds = !clipRect.HasValue ? new RECT() : new RECT(clipRect.Value);

			var oldAlign = TextAlign;
			TextAlign = TextAligns.Baseline;

			// -1 forces the first piece to apply its run's font and colour.
			int lastLineText = -1;

			lastFont = fontName;
			lastSize = fontSize;

			lastBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
			lastItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;

			lastUnderline = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
			lastStrikeout = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;

			// The base colour was set before layout and layout does not change it, so lastColor
			// starts equal to it.
			var lastColor = color;

			// Indexes the per-line height and ascent, advancing once per visual line.
			int ascInd = 0;

			// Each outer iteration draws one visual line: the pieces from i up to the next null
			// marker.
			for (int i = 0; i < lines.Count; )
			{
				int lineWidth = 0;

				int k;
				// First sum the line's piece widths for horizontal alignment, without advancing i.
				for (k = i; k < lines.Count; k++)
				{
					if (lines[k] == null)
						break;

					lineWidth += extents[k].cx;
				}

				int hol = (int)heightOfLines[ascInd];
				int ca = (int)ascentOfLines[ascInd];
						
				// Move down to this line's baseline, set by its tallest ascent, so pieces of
				// different sizes share one baseline.
				off_y += ca;

				off_x = 0;
				switch (halign)
				{
					case HorizontalAlignment.Center:
						off_x = (rect.Width + 1) / 2 - lineWidth / 2;
						break;
					case HorizontalAlignment.Right:
						off_x = rect.Width + 1 - lineWidth;
						break;
				}

				for (;i < lines.Count; i++)
				{
					// A null marker ends the line, and i steps past it so the next outer iteration
					// starts on the following line.
					if (lines[i] == null)
					{
						i++;
						break;
					}

					int off_cy = 0;

					int lineText = textsOfLines[i];
					// Font and colour are looked up only when a piece belongs to a different run
					// than the previous one, and GDI objects change only when the values differ.
					if (lineText != lastLineText)
					{
						var tr = s.Runs[lineText];

						string textFont = fontName;
						if (!string.IsNullOrEmpty(tr.FontName))
							textFont = tr.FontName;

						double textSize = fontSize;
						if (tr.FontSize != null)
							textSize = tr.FontSize.Value * DpiY / 96.0;

						bool textBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
						if (tr.FontBold != null)
							textBold = tr.FontBold.Value;

						bool textItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
						if (tr.FontItalic != null)
							textItalic = tr.FontItalic.Value;

						bool textUnderline = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
						if (tr.FontUnderlined != null)
							textUnderline = tr.FontUnderlined.Value;

						bool textStrikeout = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;
						if (tr.FontStrikeout != null)
							textStrikeout = tr.FontStrikeout.Value;

						Color textColor = color;
						if (tr.Color != null)
							textColor = tr.Color.Value;

						if (textFont != lastFont || textSize != lastSize || textBold != lastBold || textItalic != lastItalic || 
							textUnderline != lastUnderline || textStrikeout != lastStrikeout)
						{
							FontStyle style = FontStyleFromBools(textBold, textItalic, textUnderline, textStrikeout);
							SelectFont(textFont, textSize, style);

							lastFont = textFont;
							lastSize = textSize;
							lastBold = textBold;
							lastItalic = textItalic;
							lastUnderline = textUnderline;
							lastStrikeout = textStrikeout;
						}

						if (textColor != lastColor)
						{
							SetTextColor(textColor);
							lastColor = textColor;
						}

						lastLineText = lineText;
					}

					Interop.ExtTextOut(_hDC, rect.X + off_x, rect.Y + off_y + off_cy, options, ref clipBounds, lines[i], lines[i].Length, null);

					// Pieces are drawn left to right, each starting where the previous one's width
					// ends.
					off_x += extents[i].cx;
				}

				ascInd++;

				// Step from the baseline to the top of the next line.
				off_y += hol - ca;
			}

			TextAlign = oldAlign;
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Combines four flags into a FontStyle; all false gives Regular (0).
		/// </summary>
		private FontStyle FontStyleFromBools(bool b, bool i, bool u, bool s)
		{
			FontStyle fontStyle = 0;

			if (b)
				fontStyle = fontStyle | FontStyle.Bold;
			if (i)
				fontStyle = fontStyle | FontStyle.Italic;
			if (u)
				fontStyle = fontStyle | FontStyle.Underline;
			if (s)
				fontStyle = fontStyle | FontStyle.Strikeout;

			return fontStyle;
		}

		/// <summary>
		/// Returns a cached FontFamily for the name. If GDI+ does not know the name, the FontFamily
		/// constructor throws ArgumentException and Arial is used instead. Arial is then cached
		/// under the requested name, so the failing lookup is not repeated.
		/// </summary>
		private FontFamily GetFontFamily(string fontName)
		{
			FontFamily font = null;
			if (CachedFontFamilies.TryGetValue(fontName, out font))
				return font;

			try
			{
				font = new FontFamily(fontName);
			}
			catch (ArgumentException)
			{
				font = new FontFamily("Arial");
			}

			CachedFontFamilies.Add(fontName, font);

			return font;
		}

		/// <summary>
		/// Splits s into alternating runs of whitespace and non-whitespace, and joining the result
		/// gives s back. "ab  cd" gives "ab", "  ", "cd"; " x" gives " ", "x"; an empty string
		/// gives an empty array.
		/// </summary>
		private static string[] SplitToWords(string s)
		{
			var list = new List<string>();

			if (s.Length == 0)
				return new string[] { };

			int k = 0;
			char fc = s[k];
			string cur = fc.ToString();
			// isSP tells whether cur is a whitespace run. A character of the other kind closes cur
			// and starts a new token.
			bool isSP = char.IsWhiteSpace(cur[0]);
			while ((k = k + 1) < s.Length)
			{
				char nc = s[k];

				if (char.IsWhiteSpace(nc))
				{
					if (isSP)
					{
						cur += nc;
					}
					else
					{
						list.Add(cur);
						cur = nc.ToString();
						isSP = true;
					}
				}
				else
				{
					if (isSP)
					{
						list.Add(cur);
						cur = nc.ToString();
						isSP = false;
					}
					else
					{
						cur += nc;
					}
				}
			}
			// The last token is still pending in cur when the loop ends.
			list.Add(cur);

			return list.ToArray();
		}

		#endregion

		#region IDeviceContext Helper Functions

		/// <summary>
		/// Selects a pen with the given colour, width and dash style, then draws from (x1, y1) to
		/// (x2, y2) via the current position. GDI's LineTo does not paint the end point.
		/// </summary>
		public void DrawLine(int x1, int y1, int x2,int y2, Color color, int size, DashStyle style)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to draw line.");

			SelectPen(color, size, style);

			Interop.MoveToEx(_hDC, x1, y1, IntPtr.Zero);
			Interop.LineTo(_hDC, x2, y2);
		}

		/// <summary>
		/// Draws only the outline: the transparent brush selects the null brush, so the interior is
		/// left as it is.
		/// </summary>
		public void DrawRectangle(Rectangle rect, Color color, int size, DashStyle style)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to draw rectangle.");

			SelectPen(color, size, style);
			SelectBrush(Color.Transparent);

			Interop.Rectangle(_hDC, rect.Left, rect.Top, rect.Right, rect.Bottom);
		}

		public void DrawRectangle(int left, int top, int right, int bottom, Color color, int size, DashStyle style)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to draw rectangle.");

			SelectPen(color, size, style);
			SelectBrush(Color.Transparent);

			Interop.Rectangle(_hDC, left, top, right, bottom);
		}

		/// <summary>
		/// An opaque ExtTextOut with no text paints the rectangle in the background colour, without
		/// touching the pen or brush. The first fill remembers the previous background colour for
		/// Dispose; later fills leave their own colour in the DC.
		/// </summary>
		public void FillRectangle(Rectangle rect, Color color)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to fill rectangle.");

			RECT r = new RECT(rect);

			uint oldColor = Interop.SetBkColor(_hDC, Interop.ToRgb(color));
			Interop.ExtTextOut(_hDC, 0, 0, TextOutOptions.Opaque, ref r, null, 0, null);

			if (_bkColor == null)
				_bkColor = oldColor;
		}

		/// <summary>
		/// The transparent pen selects the null pen, so the brush fills the polygon with no
		/// outline.
		/// </summary>
		public void FillPolygon(Point[] points, Color color)
		{
			if (_hDC == IntPtr.Zero)
				throw new InvalidOperationException("Unable to fill polygon.");

			SelectPen(Color.Transparent, 0, DashStyle.Solid);
			SelectBrush(color);

			POINT[] pts = new POINT[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				pts[i] = points[i];
			}

			Interop.Polygon(_hDC, pts, pts.Length);
		}

		/// <summary>
		/// Only Bitmap images are drawn; any other Image is ignored. The offscreen context is
		/// created for this DC and disposed right after the copy.
		/// </summary>
		public void DrawImage(Image image, int x, int y)
		{
			var bmpImage = image as Bitmap;
			if (bmpImage != null)
			{
				using (var ctx = OffscreenContext.Create(_hDC, bmpImage))
				{
					ctx.Draw(_hDC, x, y);
				}
			}
		}

		public void DrawImage(Image image, Rectangle rect)
		{
			var bmpImage = image as Bitmap;
			if (bmpImage != null)
			{
				using (var ctx = OffscreenContext.Create(_hDC, bmpImage))
				{
					ctx.Draw(_hDC, rect);
				}
			}
		}

		/// <summary>
		/// Intersect and Exclude change the existing clip region. Replace selects a new rectangular
		/// region, which GDI copies, so the handle can be deleted at once. Other modes throw.
		/// </summary>
		public void SetClip(Rectangle rect, CombineMode mode)
		{
			switch (mode)
			{
				case CombineMode.Intersect:
					Interop.IntersectClipRect(_hDC, rect.Left, rect.Top, rect.Right, rect.Bottom);
					break;
				case CombineMode.Exclude:
					Interop.ExcludeClipRect(_hDC, rect.Left, rect.Top, rect.Right, rect.Bottom);
					break;
				case CombineMode.Replace:
					var hClip = Interop.CreateRectRgn(rect.Left, rect.Top, rect.Right, rect.Bottom);
					Interop.SelectClipRgn(_hDC, hClip);
					Interop.DeleteObject(hClip);
					break;
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Returns a token holding a copy of the current clip region. Pass it to Restore once,
		/// because Restore deletes that copy.
		/// </summary>
		public object Save()
		{
			var state = new SaveState();
			state.Save(this);
			return state;
		}

		public void Restore(object saveState)
		{
			((SaveState)saveState).Restore(this);
		}

		private class SaveState
		{
			private IntPtr _hClip;

			public void Save(DeviceContext graphics)
			{
				// GetClipRgn needs an existing region to copy into, so a 1×1 region is created
				// first. A result of 0 means the DC has no clip region; the handle is then
				// dropped, and Restore selects a null region, which removes clipping.
				_hClip = Interop.CreateRectRgn(0, 0, 1, 1);
				if (Interop.GetClipRgn(graphics._hDC, _hClip) == 0)
				{
					Interop.DeleteObject(_hClip);
					_hClip = IntPtr.Zero;
				}
			}

			public void Restore(DeviceContext graphics)
			{
				Interop.SelectClipRgn(graphics._hDC, _hClip);
				Interop.DeleteObject(_hClip);
			}
		}

		/// <summary>
		/// Creates and selects a new pen only when the attributes differ. The first time, the DC's
		/// original pen is kept for Dispose; after that, the pen being replaced was created here
		/// and is deleted.
		/// </summary>
		private void SelectPen(Color color, int size, DashStyle style)
		{
			if (_pen == null || !_pen.Equals(color, size, style))
			{
				CachedPen pen = new CachedPen(color, size, style);
				IntPtr newPen = pen.Create();

				IntPtr oldPen = Interop.SelectObject(_hDC, newPen);
				if (_pen == null)
				{
					_oldPen = oldPen;
				}
				else
				{
					Interop.DeleteObject(oldPen);
				}
				_pen = pen;
			}
		}

		/// <summary>
		/// Same scheme as SelectPen, for a solid or null brush.
		/// </summary>
		private void SelectBrush(Color color)
		{
			if (_brush == null || !_brush.Equals(color))
			{
				CachedBrush brush = new CachedBrush(color);
				IntPtr newBrush = brush.Create();

				IntPtr oldBrush = Interop.SelectObject(_hDC, newBrush);

				if (_brush == null)
				{
					_oldBrush = oldBrush;
				}
				else
				{
					Interop.DeleteObject(oldBrush);
				}
				_brush = brush;
			}
		}

		/// <summary>
		/// _textColor starts null, so the first call always sets the colour and records the DC's
		/// previous one. Later calls skip the GDI call when the RGB value is unchanged.
		/// </summary>
		private void SetTextColor(Color color)
		{
			int rgb = Interop.ToRgb(color);
			if (_textColor != rgb)
			{
				int oldColor = (int)Interop.SetTextColor(_hDC, rgb);
				if (_textColor == null)
					_oldTextColor = oldColor;

				_textColor = rgb;
			}
		}

		/// <summary>
		/// Selects a GDI font for the name, size and style, reusing a cached handle when one
		/// exists. A handle that is not cached belongs to _font and is deleted when another font
		/// replaces it, or in Dispose.
		/// </summary>
		private void SelectFont(string name, double size, FontStyle style)
		{
			if (_font == null || !_font.Equals(name, size, style))
			{
				CachedFont font = new CachedFont(name, size, style);
				IntPtr hFont = IntPtr.Zero;

				if (!CachedFonts.TryGetValue(font, out hFont))
				{
					hFont = font.Create();

					// New handles are cached only while the cache holds fewer than
					// CACHEDFONTSCOUNT entries.
					if (CachedFonts.Count != CACHEDFONTSCOUNT)
					{
						CachedFonts.Add(font, hFont); // NOTE: GDI font cache
					}
				}

				// The first selection keeps the DC's own font for Dispose. Later, the replaced
				// font is deleted only when it is not cached.
				IntPtr oldFont = Interop.SelectObject(_hDC, hFont);
				if (_font == null)
				{
					_oldFont = oldFont;
				}
				else if (CachedFonts.ContainsKey(_font) == false)
				{
					Interop.DeleteObject(oldFont);
				}
				_font = font;
			}
		}

		/// <summary>
		/// Key for the font cache. Equality and hash use name, size and style, and the size is
		/// compared exactly as a double.
		/// </summary>
		private class CachedFont
		{
			private string fontName;
			private double fontSize;
			private FontStyle fontStyle;

			public CachedFont(string name, double size, FontStyle style)
			{
				fontName = name;
				fontSize = size;
				fontStyle = style;
			}

			public override bool Equals(object obj)
			{
				if (!(obj is CachedFont))
					return false;

				CachedFont f = (CachedFont)obj;
				return (fontName == f.fontName) && (fontSize == f.fontSize) && (fontStyle == f.fontStyle);
			}

			public bool Equals(string name, double size, FontStyle style)
			{
				return (fontName == name) && (fontSize == size) && (fontStyle == style);
			}

			public override int GetHashCode()
			{
				return fontName.GetHashCode() ^ fontSize.GetHashCode() ^ fontStyle.GetHashCode();
			}

			/// <summary>
			/// Builds a GDI+ Font with the size in points and converts it to a GDI font handle. The
			/// managed Font is disposed; the handle is returned for the caller to select and later
			/// delete.
			/// </summary>
			public IntPtr Create()
			{
				using (var f = new Font(fontName, (float)fontSize, fontStyle, GraphicsUnit.Point))
				{
					return f.ToHfont();
				}
			}
		}

		/// <summary>
		/// Describes the current pen, so SelectPen can skip recreating an identical one.
		/// </summary>
		private class CachedPen
		{
			private Color penColor;
			private int penSize;
			private DashStyle penStyle;

			public CachedPen(Color color, int size, DashStyle style)
			{
				penColor = color;
				penSize = size;
				penStyle = style;
			}

			public override bool Equals(object obj)
			{
				if (!(obj is CachedPen))
					return false;

				CachedPen p = (CachedPen)obj;
				// Color equality compares the ARGB value and also whether the colour is a named
				// known colour, so Color.Red and FromArgb(255, 0, 0) count as different.
				return Equals(penColor, p.penColor) && penSize == p.penSize && penStyle == p.penStyle;
			}

			public bool Equals(Color color, int size, DashStyle style)
			{
				return Equals(penColor, color) && penSize == size && penStyle == style;
			}

			public override int GetHashCode()
			{
				return penColor.GetHashCode() ^ penSize.GetHashCode() ^ penStyle.GetHashCode();
			}

			/// <summary>
			/// A transparent pen maps to the stock null pen. Width 1 uses a cosmetic pen, with the
			/// dotted style drawn as an alternate-pixel pen. Wider pens are geometric, with flat
			/// end caps and the mapped dash style.
			/// </summary>
			public IntPtr Create()
			{
				Color transparentColor = Color.Transparent;
				if (transparentColor.Equals(penColor))
				{
					return Interop.GetStockObject(StockObjects.NullPen);
				}

				if (penSize == 1)
				{
					var style = PenStyle;
					uint color = (uint)Interop.ToRgb(penColor);
					if (style == PenStyle.Dot)
					{
						var lb = new LOGBRUSH() { lbColor = color, lbStyle = BrushStyle.Solid };
						return Interop.ExtCreatePen(PenStyle.Alternate, penSize, ref lb, 0, null);
					}
					else
						return Interop.CreatePen(style | PenStyle.Solid, penSize, color);
				}
				else
				{
					LOGBRUSH lb = new LOGBRUSH();
					lb.lbStyle = BrushStyle.Solid;
					lb.lbColor = (uint)Interop.ToRgb(penColor);
					return Interop.ExtCreatePen(PenStyle.Geometric | PenStyle.EndCapFlat | PenStyle, penSize, ref lb, 0, null);
				}
			}

			/// <summary>
			/// Maps DashStyle to the GDI pen style; Solid, Custom and any other value become Solid.
			/// </summary>
			private PenStyle PenStyle
			{
				get
				{
					if (penStyle == DashStyle.Dash)
						return PenStyle.Dash;
					else if (penStyle == DashStyle.DashDot)
						return PenStyle.DashDot;
					else if (penStyle == DashStyle.DashDotDot)
						return PenStyle.DashDotDot;
					else if (penStyle == DashStyle.Dot)
						return PenStyle.Dot;

					return PenStyle.Solid;
				}
			}

		}

		/// <summary>
		/// Describes the current brush: transparent maps to the stock null brush, and any other
		/// colour to a solid brush.
		/// </summary>
		private class CachedBrush
		{
			private Color brushColor;

			public CachedBrush(Color color)
			{
				brushColor = color;
			}

			public override bool Equals(object obj)
			{
				if (!(obj is CachedBrush))
					return false;

				CachedBrush b = (CachedBrush)obj;
				return Equals(brushColor, b.brushColor);
			}

			public bool Equals(Color color)
			{
				return brushColor.Equals(color);
			}

			public override int GetHashCode()
			{
				return brushColor.GetHashCode();
			}

			public IntPtr Create()
			{
				Color transparentColor = Color.Transparent;
				if (transparentColor.Equals(brushColor))
				{
					return Interop.GetStockObject(StockObjects.NullBrush);
				}
				else
				{
					return Interop.CreateSolidBrush((uint)Interop.ToRgb(brushColor));
				}
			}
		}

		/// <summary>
		/// Bounding box of the DC's current clip area, converted from left, top, right and bottom
		/// to a Rectangle.
		/// </summary>
		public Rectangle ClipBounds
		{
			get
			{
				RECT r = new RECT();
				Interop.GetClipBox(_hDC, out r);

				return Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Logical pixels per inch, read from the DC on first use unless given to the constructor.
		/// Text methods scale font sizes against a reference of 96.
		/// </summary>
		public int DpiX 
		{
			get 
			{
				if (_dpix == null)
					_dpix = Interop.GetDeviceCaps(_hDC, DeviceCap.LogicalPixelsX);

				return _dpix.Value;
			}
		}

		public int DpiY
		{
			get
			{
				if (_dpiy == null)
					_dpiy = Interop.GetDeviceCaps(_hDC, DeviceCap.LogicalPixelsY);

				return _dpiy.Value;
			}
		}

		/// <summary>
		/// Reads and writes the DC's text alignment directly. The text methods set Baseline while
		/// drawing and restore the old value afterwards.
		/// </summary>
		public TextAligns TextAlign
		{
			get
			{
				return Interop.GetTextAlign(_hDC);
			}
			set
			{
				Interop.SetTextAlign(_hDC, value);
			}
		}
		#endregion

		#region Constants

		/// <summary>
		/// "\r\n" comes first so a CRLF pair splits once instead of leaving an empty line between
		/// CR and LF; "a\r\nb" gives "a" and "b".
		/// </summary>
		private static string[] newLineSep = new string[] { "\r\n", "\r", "\n" };

		#endregion
	}
}
