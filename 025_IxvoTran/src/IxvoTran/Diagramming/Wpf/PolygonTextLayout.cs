/*
 * Lays text out inside a polygon (or a rectangle turned into one) and draws it word by word.
 * BuildLines cuts the polygon's bounds into horizontal bands one text height tall, spaced by
 * LineDistance. GetLineSegments and GetIntersections turn each band into the horizontal spans that
 * lie inside the shape. FitToShape keeps adding lines, picking a window of bands by vertical
 * alignment through GetLines and GetFirstLineIndex, and flows words into the spans with FitWords
 * until all words are placed or the bands run out. The chosen window, text, options and fit flag
 * stay in fields, so DrawText must follow a fit call; it reruns the same flow to measure, align,
 * trim and pass each word to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Geometry2D;
using IxvoTran.Text;

namespace IxvoTran.Diagramming.Wpf
{
	class PolygonTextLayout
	{
		IxvoTran.Text.Text text;
		Polygon polygon;
		/// <summary>
		/// Bounding box of the polygon; segment points are stored relative to its top-left corner,
		/// and GetLineSegments and DrawText add it back.
		/// </summary>
		Rect bounds = new Rect();
		LayoutOptions options;
		/// <summary>
		/// Each list holds one entry per band, top to bottom; an entry is a List&lt;Point&gt; of
		/// start/end pairs, start at the span's top-left and end at its bottom-right. Center
		/// alignment keeps two grids: one for odd line counts and one for even counts.
		/// </summary>
		ArrayList evenMiddleLines;
		ArrayList oddMiddleLines;
		ArrayList topLines;
		ArrayList bottomLines;
		/// <summary>
		/// Window chosen by the last fit: bands firstLine to firstLine + lineCount - 1 in
		/// GetLines(lineCount).
		/// </summary>
		int firstLine;
		int lineCount;
		/// <summary>
		/// Set only when the fit loop places every word and the final segment reported no overflow;
		/// DrawText trims the last visible word when it is false.
		/// </summary>
		bool textFits;

		public PolygonTextLayout()
		{
		}

		/// <summary>
		/// Turns the rectangle into a polygon and runs the same fit as FitToPolygon, without its
		/// point and empty-text checks.
		/// </summary>
		public bool FitToRect(IxvoTran.Text.Text text, Rect rect, LayoutOptions options, ITextAttributes attributes)
		{
			return FitToShape(text, new Polygon(rect), options, attributes);
		}

		public bool FitToPolygon(IxvoTran.Text.Text text, Point[] points, LayoutOptions options, ITextAttributes attributes)
		{
			if (points == null)
				return false; // no polygon
			if (points.Length < 3)
				return false; // invalid polygon

			// Empty text counts as fitting, and the layout fields keep whatever an earlier fit
			// stored.
			if (text == null ||
				text.RawText.Length == 0)
				return true; // nothing to draw

			return FitToShape(text, new Polygon(points), options, attributes);
		}

		/// <summary>
		/// Returns true only when every word was placed and no segment in that pass flowed out. The
		/// do loop tries 1, 2, 3... lines and restarts at word 0 each time, because under center or
		/// bottom alignment the bands in the window change with the count.
		/// </summary>
		bool FitToShape(IxvoTran.Text.Text newText, Polygon shape, LayoutOptions layoutOptions, ITextAttributes attributes)
		{
			bool rightToLeft = newText.RightToLeft;
			text = newText;
			polygon = shape;
			options = layoutOptions;
			bounds = polygon.Bounds;
			textFits = false;

			// Must run after bounds and options are set, because band positions depend on both.
			BuildLines();

			lineCount = 1; // number of lines
			firstLine = GetFirstLineIndex(lineCount);

			// No band is tall enough for even one line of text.
			if (GetLines(lineCount).Count == 0)
				return false; // text too big

			// try to fit next word

			int wordIndex = 0; // index of word to draw
			int charIndex = 0; // index of char in word
			List<Point> segments = null; // line currently used
			bool overflow = false; // true if some text flows out

			do
			{
				wordIndex = 0;
				charIndex = 0;

				segments = null;
				overflow = false;

				for (int line = firstLine; line < firstLine + lineCount; line++)
				{
					segments = (List<Point>)(GetLines(lineCount)[line]);
					if (segments.Count == 0)
						continue;

					// Segments come as start/end point pairs; right-to-left walks the pairs from
					// the last one back, e.g. with 6 points seg takes 4, 2, 0 and stops at -2.
					int start = rightToLeft ? segments.Count - 2 : 0;
					int end = rightToLeft ? -2 : segments.Count;
					int step = rightToLeft ? -2 : 2;

					for (int seg = start; seg != end; seg += step)
					{
						Point segStart = segments[seg];
						Point segEnd = segments[seg + 1];

						Rect segRect = new Rect(segStart.X, segStart.Y, segEnd.X - segStart.X, segEnd.Y - segStart.Y);
						bool lineBreak = false;
						bool flowsOut = false;

						// FitWords advances wordIndex and may leave charIndex inside a split word,
						// which then carries over to the next segment.
						wordIndex = FitWords(wordIndex, segRect, attributes, out lineBreak, ref charIndex, out flowsOut);
						overflow |= flowsOut;

						if (lineBreak)
							break;

						// All words are placed and none is left split. textFits reflects only this
						// last segment, while the return value covers every segment of the pass.
						if (wordIndex >= text.Words.Count &&
							charIndex == 0)
						{
							textFits = !flowsOut;
							return !overflow;
						}
					}
				}

				// check if more lines are available

				lineCount++;
				// More lines are needed than bands exist: the previous count is kept so DrawText
				// shows the largest window, and failure is reported.
				if (lineCount > GetLines(lineCount).Count)
				{
					lineCount--;
					return false;
				}

				firstLine = GetFirstLineIndex(lineCount);
				ArrayList lines = GetLines(lineCount);

				// If the window would run past the end of the list, the list for the next count
				// decides whether to give up; under center alignment the odd and even grids can
				// differ in size.
				if (firstLine + lineCount > lines.Count)
				{
					ArrayList nextLines = GetLines(lineCount + 1);
					if (lineCount > nextLines.Count)
					{
						lineCount = Math.Max(lines.Count, nextLines.Count);
						firstLine = 0;

						return false;
					}
				}

				// The loop ends when GetFirstLineIndex yields -1, which it returns for an
				// unhandled LineAlignment.
				int next = GetFirstLineIndex(lineCount);
				firstLine = next;

			} while (firstLine != -1);

			return false;
		}

		/// <summary>
		/// Draws the layout from the last fit. It calls drawWord once per visible word that is not
		/// whitespace or a break, with the word's text and a target rectangle in caller coordinates
		/// (bounds plus offset). FitWords is run again over the stored window to find which words
		/// go in each segment.
		/// </summary>
		public void DrawText(double offsetX, double offsetY, RectChangedHandler drawWord, DrawTextHint context)
		{
			if (this.text == null)
				return;
			bool rightToLeft = this.text.RightToLeft;

			if (this.options == null)
				return;

			// GetLines returns null until BuildLines has created the lists.
			if (this.GetLines(this.lineCount) == null)
				throw new Exception(ResourceStrings.GetString(33415));

			if (this.GetLines(this.lineCount).Count == 0)
				return;

			bool hasStyles =
				this.text is StyledText;

			Brush brush = context.Brush;
			ITextAttributes attr = context.TextAttributes;

			int wordIndex = 0; // index in text.Words
			int charIndex = 0; // index of a char in text.Words[wordIndex]

			// draw text

			for (int line = firstLine; line < firstLine + lineCount; line++)
			{
				List<Point> segments = (List<Point>)GetLines(lineCount)[line];

				if (segments.Count == 0)
					continue;

				int start = rightToLeft ? segments.Count - 2 : 0;
				int end = rightToLeft ? -2 : segments.Count;
				int step = rightToLeft ? -2 : 2;

				for (int seg = start; seg != end; seg += step)
				{
					Point segStart = segments[seg];
					Point segEnd = segments[seg + 1];

					Rect rect = new Rect(
						bounds.X + offsetX + segStart.X,
						bounds.Y + offsetY + segStart.Y,
						segEnd.X - segStart.X,
						segEnd.Y - segStart.Y);

					bool lineBreak = false;
					int nextChar = charIndex;
					bool flowsOut = false;

					int nextWord = FitWords(wordIndex, rect,
						context.TextAttributes, out lineBreak, ref nextChar, out flowsOut);

					// do not visualize an empty subline
					if (nextWord <= wordIndex && nextChar == charIndex)
						continue;

					// FitWords leaves the index of a split word pointing at that word; counting it
					// here makes the range wordIndex to nextWord include the partial word.
					if (nextChar != 0)
						nextWord++;

					// Last word in the range that is not whitespace, the one that trimming applies
					// to.
					int lastVisible = nextWord - 1;
					while (lastVisible >= wordIndex && text.Words[lastVisible].IsWhitespace)
						lastVisible--;

					// widths[k - wordIndex] holds the drawn width of word k; partial first and
					// last words are measured on their substrings, whole words use Word.Width.
					double[] widths = new double[nextWord - wordIndex + 1];
					double totalWidth = 0;
					int firstFull = wordIndex;
					// The first word is partial when it resumes mid-word, or when it is the only
					// word and is cut at nextChar; e.g. charIndex 3 and nextChar 7 on one word
					// measures characters 3 to 6.
					if (charIndex != 0 || nextChar != 0 && wordIndex == nextWord - 1)
					{
						Word firstWord = text.Words[wordIndex];

						if ((options.SplitWords || wordIndex == firstFull) && !options.NoWrap)
						{
							int last = firstWord.Value.Length;
							if (wordIndex == nextWord - 1 && nextChar > charIndex)
								last = nextChar;

							Rect rct = Word.SRect;
							var size = DrawingHelpers.MeasureTextInSize(
								firstWord.Value.Substring(charIndex, last - charIndex),
								context.TextAttributes, rct.Size);
							totalWidth += size.Width;
							widths[0] = size.Width;
						}
						else
						{
							totalWidth += text.Words[wordIndex].Width;
							widths[0] = text.Words[wordIndex].Width;
						}

						firstFull++;
					}

					int endFull = nextWord;
					// When the segment ends inside a word, that word is left out of the whole-word
					// loop below; if it is not also the first word, only its prefix up to nextChar
					// is measured.
					if (nextChar != 0)
					{
						if (wordIndex != nextWord - 1)
						{
							Word lastWord = text.Words[nextWord - 1];

							if ((options.SplitWords || wordIndex == firstFull) && !options.NoWrap)
							{
								Rect rct = Word.SRect;
								var size = DrawingHelpers.MeasureTextInSize(
									lastWord.Value.Substring(0, nextChar),
									context.TextAttributes, rct.Size);
								totalWidth += size.Width;
								widths[nextWord - wordIndex - 1] = size.Width;
							}
							else
							{
								totalWidth += text.Words[nextWord - 1].Width;
								widths[nextWord - wordIndex - 1] = text.Words[nextWord - 1].Width;
							}
						}

						endFull--;
					}

					for (int k = firstFull; k < endFull; k++)
					{
						totalWidth += text.Words[k].Width;
						widths[k - wordIndex] = text.Words[k].Width;
					}

					// Left-to-right words advance rect.X, while right-to-left words are placed
					// from rect.Right leftward, so alignment either moves X or shrinks Width.
					// Example: width 100, total 60, Center gives X += 20 for left-to-right, or
					// Width = 80 for right-to-left, so the text spans X+20 to X+80 either way.
					switch (options.Alignment)
					{
						case TextAlignment.Left:
							if (rightToLeft)
								rect.Width = totalWidth;
							break;

						case TextAlignment.Center:
							if (rightToLeft)
								rect.Width = (rect.Width - totalWidth) / 2 + totalWidth;
							else
								rect.X += (rect.Width - totalWidth) / 2;
							break;

						case TextAlignment.Right:
							if (!rightToLeft)
								rect.X = rect.Right - totalWidth;
							break;
					}

					for (int wi = wordIndex; wi < nextWord; wi++)
					{
						Word word = text.Words[wi];
						int trimOffset = 0;

						// trim the last visible word
						if (!textFits && context.TextAttributes.TextTrimming != TextTrimming.None &&
							hasStyles && line == firstLine + lineCount - 1 &&
							seg == segments.Count - 2 && wi == lastVisible)
						{
							var styledWord =
								word as StyledText.StyledWord;
							StyledText.StyledWord styledSubword = null;

							int trimLength = styledWord.Value.Length - charIndex;
							double available = widths[wi - wordIndex];

							// A break word gets no room.
							if (styledWord.IsLineBreak)
							{
								trimLength = 0;
								available = 0;
							}

							// Drops one character at a time from the end, appends a resource
							// suffix and remeasures, until the result fits the width reserved for
							// the word or one character is left.
							if (trimLength > 0)
							{
								do
								{
									styledSubword = new StyledText.StyledWord(
										styledWord.Value.Substring(charIndex, trimLength) + ResourceStrings.GetString(34694),
										styledWord.Format, styledWord.Color);

									styledSubword.UpdateMeasures(context.TextAttributes);
									trimLength--;
								} while (trimLength > 0 && styledSubword.Width > available);

								word = styledSubword;
								// The new word's text already starts at charIndex, so offsets into
								// it below subtract trimOffset.
								trimOffset = charIndex;
							}
						}

						if (!word.IsLineBreak &&
							!word.IsWhitespace)
						{
							string value = word.Value;
							if (wi == wordIndex)
							{
								if ((charIndex != 0 || nextChar != 0) &&
									(options.SplitWords || wordIndex == wi) &&
									!options.NoWrap)
								{
									// Substring indices are shifted back by trimOffset and clamped
									// to the value's length, since a trimmed word can be shorter
									// than the original.
									int last = word.Value.Length;
									if (wordIndex == nextWord - 1 && nextChar > charIndex)
									{
										last = nextChar - trimOffset;
										if (last > word.Value.Length)
											last = word.Value.Length;
									}

									int first = charIndex - trimOffset;
									value = word.Value.Substring(first, last - first);
								}
							}
							else if (wi == nextWord - 1)
							{
								// The last word is cut after nextChar characters, clamped to its
								// length.
								if (nextChar != 0 && wordIndex != nextWord - 1)
								{
									if ((options.SplitWords || wordIndex == firstFull) && !options.NoWrap)
									{
										value = word.Value.Substring(
											0, Math.Min(value.Length, nextChar));
									}
								}
							}

							// A styled word overrides font, brush and vertical offset for one
							// drawWord call; the saved attr and brush are restored right after, so
							// each word starts from the caller's context.
							if (hasStyles)
							{
								StyledText.StyledWord styledWord =
									word as StyledText.StyledWord;

								context.TextAttributes =
									styledWord.CreateFont(context.TextAttributes);
								context.Brush = styledWord.CreateBrush(context.Brush);
								rect.Y += styledWord.YOffset;
							}

							// Right-to-left places the word flush against the current right edge.
							if (rightToLeft)
								drawWord(value, new Rect(rect.Right - widths[wi - wordIndex],
											rect.Y, widths[wi - wordIndex], rect.Height), context);
							else
								drawWord(value, new Rect(rect.X, rect.Y, widths[wi - wordIndex], rect.Height), context);

							if (hasStyles)
							{
								StyledText.StyledWord styledWord =
									word as StyledText.StyledWord;
								styledWord.DisposeBrush(context.Brush);

								context.TextAttributes = attr;
								context.Brush = brush;
								rect.Y -= styledWord.YOffset;
							}
						}

						// Every word's width is consumed, whitespace included, so spaces still
						// take up room.
						if (rightToLeft)
							rect.Width -= widths[wi - wordIndex];
						else
							rect.X += widths[wi - wordIndex];
					}

					// A split word resumes at nextChar in the next segment, so wordIndex steps
					// back to it.
					wordIndex = nextChar == 0 ? nextWord : nextWord - 1;
					charIndex = nextChar;

					// After a hard break, the rest of this band's segments stay empty, as in the
					// fit pass.
					if (lineBreak)
						break;
				}
			}
		}

		/// <summary>
		/// Picks the band list for the current alignment. Center chooses by parity, so an odd count
		/// uses the grid with a band on the middle and an even count uses the grid whose bands
		/// straddle it. Unhandled alignments fall back to the top list.
		/// </summary>
		ArrayList GetLines(int count)
		{
			switch (options.LineAlignment)
			{
				case AlignmentY.Top:
					return topLines;
				case AlignmentY.Center:
					if (count % 2 > 0)
						return oddMiddleLines;
					else
						return evenMiddleLines;
				case AlignmentY.Bottom:
					return bottomLines;
			}
			return topLines;
		}

		/// <summary>
		/// Index of the first band for a window of count lines, using integer division. Center,
		/// odd: 5 bands and count 3 give 2 - 1 = 1, so bands 1 to 3. Center, even: 6 bands and
		/// count 2 give 2 - 0 = 2, so bands 2 and 3. Bottom takes the last count bands.
		/// </summary>
		int GetFirstLineIndex(int count)
		{
			switch (options.LineAlignment)
			{
				case AlignmentY.Top:
					return 0;
				case AlignmentY.Center:
					if (count % 2 > 0)
						return oddMiddleLines.Count / 2 - count / 2;
					else
						return (evenMiddleLines.Count - 1) / 2 - (count - 1) / 2;
				case AlignmentY.Bottom:
					return bottomLines.Count - count;
			}

			return -1;
		}

		/// <summary>
		/// Fits words starting at wordIndex (resuming at charIndex inside it) into rect's width and
		/// returns the first word not fully placed. On return charIndex is 0 or the split point
		/// inside the returned word. lineBreak is set when a break word ended the run, and flowsOut
		/// when NoWrap let the width be exceeded.
		/// </summary>
		int FitWords(int wordIndex, Rect rect, ITextAttributes attributes, out bool lineBreak, ref int charIndex, out bool flowsOut)
		{
			lineBreak = false;
			flowsOut = false;

			// Nothing is left to place.
			if (wordIndex >= text.Words.Count)
			{
				if (charIndex == 0)
					return wordIndex; // return last word index
			}

			Word word = null;
			double lineWidth = 0;
			int startIndex = wordIndex;
			for (; wordIndex < text.Words.Count; wordIndex++)
			{
				word = text.Words[wordIndex];

				if (word.IsLineBreak)
				{
					lineBreak = true;
					return wordIndex + 1;
				}
				else if (!word.IsWhitespace &&
					(options.SplitWords || startIndex == wordIndex) &&
					!options.NoWrap)
				{
					// A word may be split only when SplitWords is on or it is the segment's first
					// word, and never under NoWrap.
					Rect rct = Word.SRect;
					double wordWidth;
					// A resumed word is measured from charIndex only.
					if (charIndex != 0)
					{
						ITextAttributes font = word.CreateFont(attributes);
						Size size = DrawingHelpers.MeasureTextInSize(
							word.Value.Substring(charIndex), font, rct.Size);
						wordWidth = size.Width;
					}
					else
					{
						wordWidth = word.Width;
					}

					// Binary search for the longest prefix from charIndex that still fits: low
					// tracks the longest fitting length and high the shortest failing one, and the
					// search stops when they are adjacent. E.g. a 10-char word at charIndex 0
					// whose first 6 chars fit tries 10, 5, 7, 6 and settles on 6.
					if (lineWidth + wordWidth >= rect.Width)
					{
						int length = word.Value.Length;
						double width = 0;
						double bestWidth = 0;
						ITextAttributes font = word.CreateFont(attributes);
						int low = charIndex;
						int high = length;
						while (length > charIndex)
						{
							Size size = DrawingHelpers.MeasureTextInSize(
								word.Value.Substring(charIndex, length - charIndex), font, rct.Size);
							width = size.Width;
							if (lineWidth + width < rect.Width)
							{
								low = length;
								bestWidth = width;
							}
							else
							{
								high = length;
							}

							if (low >= high - 1)
							{
								length = low;
								width = bestWidth;
								break;
							}

							length = (low + high) / 2;
						}

						// Not even one more character fits, so the word moves to the next segment.
						if (length == charIndex)
							return wordIndex;

						// Partial fit: the same word continues at charIndex in the next segment.
						if (length != word.Value.Length)
						{
							charIndex = length;
							return wordIndex;
						}

						charIndex = 0;
						lineWidth += width;
					}
					else
					{
						charIndex = 0;
						lineWidth += wordWidth;
					}
				}
				else
				{
					// Whitespace and words that may not be split are added whole; the overflow
					// check below decides whether they stay.
					lineWidth += word.Width;
				}

				// With wrapping, the word that crossed the edge moves to the next segment, except
				// whitespace, which is consumed so the next segment does not start with it.
				if (lineWidth >= rect.Width)
				{
					if (!options.NoWrap)
						return Math.Max(0,
							word.IsWhitespace ? wordIndex + 1 : wordIndex);
					else
						flowsOut = true;
				}
			}

			// All words have been placed.
			charIndex = 0;
			return wordIndex; // return last word index
		}

		/// <summary>
		/// Returns the horizontal spans of the band from y to y + text height that lie inside the
		/// polygon, as bounds-relative point pairs, or null when the band would extend below
		/// bounds. Both band edges are intersected with the polygon as lines reaching one unit past
		/// the bounds on each side.
		/// </summary>
		List<Point> GetLineSegments(double y)
		{
			Point topLeft = new Point(bounds.Left - 1, 0), topRight = new Point(bounds.Right + 1, 0);
			Point bottomLeft = new Point(bounds.Left - 1, 0), bottomRight = new Point(bounds.Right + 1, 0);
			topLeft.Y = topRight.Y = y;
			y += text.Height;
			if (y > bounds.Bottom)
				return null;
			bottomLeft.Y = bottomRight.Y = y;

			ArrayList crossings = new ArrayList();
			List<Point> results = new List<Point>();

			List<Point> topPoints = GetIntersections(topLeft, topRight);
			List<Point> bottomPoints = GetIntersections(bottomLeft, bottomRight);
			// Crossings alternate along x, so even indices enter the polygon and odd ones leave
			// it.
			for (int i = 0; i < topPoints.Count; i++)
				crossings.Add(new PointDirection(topPoints[i], (i % 2 == 1) ? 2 : 0));
			for (int i = 0; i < bottomPoints.Count; i++)
				crossings.Add(new PointDirection(bottomPoints[i], (i % 2 == 1) ? 3 : 1));
			// Sorting by x, with leaves ahead of enters at the same point, lets one left-to-right
			// sweep track whether each band edge is inside.
			crossings.Sort();

			Point pt = new Point();
			// directions: 0 top enter, 1 bottom enter, 2 top leave, 3 bottom leave
			// states: -1 outside, 0 inside at top, 2 inside at bottom, 4 inside at both
			int state = -1;

			for (int i = 0; i < crossings.Count; i++)
			{
				PointDirection crossing = crossings[i] as PointDirection;
				if (crossing.Direction == 2 || crossing.Direction == 3)
				{
					// Both edges have been inside since pt, the later of the two enter points, so
					// the span from pt to this crossing lies inside the band; it is stored as
					// top-left and bottom-right corners.
					if (state == 4)
					{
						pt.Y = y - text.Height;
						crossing.Point = new Point(crossing.Point.X, y);

						pt.X -= bounds.Left;
						pt.Y -= bounds.Top;
						crossing.Point = new Point(crossing.Point.X - bounds.Left, crossing.Point.Y - bounds.Top);

						results.Add(pt); results.Add(crossing.Point);
						if (crossing.Direction == 2)
							state = 2;
						else
							state = 0;
					}
					else if (state == 0 && crossing.Direction == 2)
					{
						state = -1;
					}
					else if (state == 2 && crossing.Direction == 3)
					{
						state = -1;
					}
				}
				else
				{
					// The latest enter point; once the state reaches 4 it is the span's left edge.
					pt = crossing.Point;
					if (crossing.Direction == 0)
					{
						if (state == -1)
							state = 0;
						else if (state == 2)
							state = 4;
					}
					else
					{
						if (state == -1)
							state = 2;
						else if (state == 0)
							state = 4;
					}
				}
			}

			// eliminate segments whose middle lies outside the polygon
			for (int i = 0; i < results.Count; )
			{
				Point first = results[i];
				Point second = results[i + 1];
				Point middle = new Point();

				// Points are bounds-relative, so the offset is added back before the containment
				// test.
				middle.X = (first.X + second.X) / 2 + bounds.Left;
				middle.Y = (first.Y + second.Y) / 2 + bounds.Top;
				if (!polygon.Contains(middle))
				{
					results.RemoveAt(i);
					results.RemoveAt(i);
				}
				else
					i += 2;
			}

			return results;
		}

		void BuildLines()
		{
			// All four lists are rebuilt on every fit; only those for the current alignment
			// receive bands.
			evenMiddleLines = new ArrayList();
			oddMiddleLines = new ArrayList();
			topLines = new ArrayList();
			bottomLines = new ArrayList();
			double[] starts = new double[2];
			ArrayList[] lists = new ArrayList[2];

			switch (options.LineAlignment)
			{
				case AlignmentY.Top:
					// Top anchors one gap below the top edge, Bottom one gap above the bottom
					// edge, each shifted by 1E-4. For Center, the odd grid has a band centred on
					// the middle, and the even grid starts half a gap below it, so a pair of bands
					// straddles the middle.
					starts[0] = bounds.Top + options.LineDistance + 1E-4;
					lists[0] = topLines;
					break;
				case AlignmentY.Center:
					starts[0] = (bounds.Top + bounds.Bottom) / 2 - text.Height / 2;
					lists[0] = oddMiddleLines;
					starts[1] = (bounds.Top + bounds.Bottom) / 2 + options.LineDistance / 2f;
					lists[1] = evenMiddleLines;
					break;
				case AlignmentY.Bottom:
					starts[0] = bounds.Bottom - options.LineDistance - 1E-4;
					lists[0] = bottomLines;
					break;
			}

			// move the start positions to the first line below the top
			for (int i = 0; i < 2; i++)
			{
				// Steps up by whole pitches (LineDistance + text height) and then one pitch back
				// down, so each grid keeps its anchor's spacing.
				while (starts[i] > bounds.Top)
				{
					starts[i] -= options.LineDistance + text.Height;
				}
				starts[i] += options.LineDistance + text.Height;
			}

			for (int i = 0; i < 2; i++)
			{
				if (lists[i] == null)
					continue;

				// Bands are appended top to bottom, which GetFirstLineIndex relies on when it
				// indexes them by position.
				while (starts[i] + text.Height <= bounds.Bottom)
				{
					List<Point> segments = GetLineSegments(starts[i]);

					if (segments == null)
						break;

					starts[i] += text.Height;
					starts[i] += options.LineDistance;

					lists[i].Add(segments);
				}
			}
		}

		/// <summary>
		/// Crossings of a scanline with the polygon, sorted by x. A near-duplicate point (Manhattan
		/// distance under 0.0001) at either end is dropped and a lone crossing is cleared. An odd
		/// count loses its second-to-last point, so the rest pair up as enter/leave.
		/// </summary>
		List<Point> GetIntersections(Point start, Point end)
		{
			List<Point> results = polygon.IntersectSegment(start, end);

			results.Sort(new PointXComparer());

			if (results.Count > 1)
			{
				if (Math.Abs(results[0].X - results[1].X) + Math.Abs(results[0].Y - results[1].Y) < 0.0001)
				{
					results.RemoveAt(0);
				}
			}

			if (results.Count > 1)
			{
				if (Math.Abs(results[results.Count - 1].X
							 - results[results.Count - 2].X)
							+
							Math.Abs(results[results.Count - 1].Y
									- results[results.Count - 2].Y)
							< 0.0001)
				{
					results.RemoveAt(results.Count - 1);
				}
			}

			if (results.Count == 1)
				results.Clear();

			if (results.Count % 2 != 0)
				results.RemoveAt(results.Count - 2);

			return results;
		}

		/// <summary>
		/// A crossing tagged with its band edge and whether it enters or leaves (codes 0 to 3, as
		/// listed in GetLineSegments).
		/// </summary>
		private class PointDirection : IComparable
		{
			private int direction;
			private Point point = new Point(0, 0);

			public PointDirection(Point point, int direction)
			{
				this.point = point;
				this.direction = direction;
			}

			public Point Point
			{
				get
				{
					return point;
				}
				set
				{
					point = value;
				}
			}

			public int Direction
			{
				get
				{
					return direction;
				}
				set
				{
					direction = value;
				}
			}

			/// <summary>
			/// Orders by x; at the identical point the higher direction sorts first, so leaves (2,
			/// 3) come before enters (0, 1). Equal x with different y compares as equal.
			/// </summary>
			public int CompareTo(object obj)
			{
				PointDirection other = (PointDirection)obj;
				if (this < other)
					return -1;
				else if (this > other)
					return 1;

				return 0;
			}

			public static bool operator <(PointDirection pt1, PointDirection pt2)
			{
				if (pt1.Point.X < pt2.Point.X)
					return true;

				return (pt1.Point == pt2.Point) &&
						(pt1.Direction > pt2.Direction);
			}

			public static bool operator >(PointDirection pt1, PointDirection pt2)
			{
				if (pt1.Point.X > pt2.Point.X)
					return true;

				return (pt1.Point == pt2.Point) &&
						(pt1.Direction < pt2.Direction);
			}
		}

		/// <summary>
		/// Orders points by x only.
		/// </summary>
		private class PointXComparer : IComparer<Point>
		{
			public PointXComparer()
			{
			}

			public int Compare(Point first, Point second)
			{
				if (first.X < second.X)
					return -1;
				else if (first.X > second.X)
					return 1;

				return 0;
			}
		}
	}


}
