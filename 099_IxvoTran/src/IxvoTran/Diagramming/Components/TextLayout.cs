using System;
using IxvoTran.Drawing;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
#if MAUI
using GdiPen = IxvoTran.Drawing.Pen;
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiPen = System.Drawing.Pen;
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Diagramming.Components
{

	/// <summary>
	/// Provides text formatting capabilities.
	/// </summary>
	internal class TextLayout : IDisposable
    {
        /// <summary>
        /// One laid-out line; its text keeps any trailing newline, so summing line lengths gives
        /// character offsets into the whole text.
        /// </summary>
        private class Line
        {
            private string text;
            private float height;

            public Line(string text, float height)
            {
                this.text = text;
                this.height = height;
            }

            public string Text
            {
                get { return text; }
            }

            public float Height
            {
                get { return height; }
            }
        }

        private string text;
        private TextMetrics metrics;
        private IGraphics measurementGraphics;
        private List<Line> lines;
		private RectangleF layoutSpace;
		private bool isValid;
        private string processedText;
        private TextWrapping textWrapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextLayout"/> class.
        /// </summary>
        /// <param name="font">The font whose metrics will be used to layout the text.</param>
		public TextLayout(IGraphics measurementGraphics, Font font)
		{
			text = string.Empty;
			isValid = false;

			this.measurementGraphics = measurementGraphics;
			isValid = false;

			if (measurementGraphics == null || font == null)
				return;

            // Metrics stay null without graphics or font, and PerformLayout then leaves the line
            // list unbuilt.
            this.metrics = new TextMetrics(measurementGraphics, font);
        }

        /// <summary>
        /// Disposes the measurement graphics passed to the constructor, so this instance owns it.
        /// </summary>
        public void Dispose()
        {
            if (measurementGraphics != null)
            {
                measurementGraphics.Dispose();
                measurementGraphics = null;
            }
        }

        public void Invalidate()
        {
            isValid = false;
        }

		/// <summary>
		/// Retrieves the index of the line that contains the specified character index.
		/// </summary>
		/// <param name="layoutSpace">The layout rectangle whose width and height should be used to layout the text.</param>
		/// <param name="characterIndex">The character index whose line's zero-based index is returned.</param>
		public int GetLineFromCharacterIndex(RectangleF layoutSpace, int characterIndex)
        {
			layoutSpace = EnsureValid(layoutSpace);

            // A caret after the last character belongs to the last line.
            if (characterIndex == text.Length)
                return lines.Count - 1;

            int startOfLine = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                // Empty lines occupy no characters, so they only match an index equal to their
                // start.
                if (string.IsNullOrEmpty(line.Text))
                {
                    if (characterIndex == startOfLine)
                        return i;
                }
                else
                {
                    if (startOfLine <= characterIndex && characterIndex < (startOfLine + line.Text.Length))
                        return i;

                    startOfLine += line.Text.Length;
                }
            }
            // -1 means the index lies past every laid-out line.
            return -1;
        }

        /// <summary>
        /// Moves the caret one line up or down, keeping roughly the same horizontal offset; on the
        /// first or last line it returns the index unchanged.
        /// </summary>
        public int GetRelativeCharacterIndex(RectangleF layoutSpace, int characterIndex, bool up)
        {
            int line = GetLineFromCharacterIndex(layoutSpace, characterIndex);
            if ((line == 0 && up) || (line == lines.Count - 1 && !up))
                return characterIndex;

            Line lineItem = lines[line];

            float offset = 0;
            int startOfLine = GetStartOfLine(layoutSpace, line);
            // Offset is the width of the characters from the line start up to the caret.
            for (int i = startOfLine; i < characterIndex; i++)
            {
                offset += metrics.GetCharacterSize(lineItem.Text[i - startOfLine]).Width;
            }

            if (up)
            {
                Line previousLine = lines[line - 1];
                int startOfPreviousLine = GetStartOfLine(layoutSpace, line - 1);
                if (string.IsNullOrEmpty(previousLine.Text))
                    return startOfPreviousLine;

                float widthLeft = offset;
                for (int i = 0; i < previousLine.Text.Length; i++)
                {
                    SizeF charSize = metrics.GetCharacterSize(previousLine.Text[i]);
                    // The target falls inside this character; it snaps to whichever edge is
                    // nearer. Example: offset 3 on a 10-wide character gives 3 < 7, so it lands
                    // before the character.
                    if (widthLeft < charSize.Width)
                    {
                        if (widthLeft < charSize.Width - widthLeft)
                            return startOfPreviousLine + i;
                        else
                            return startOfPreviousLine + i + 1;
                    }

                    widthLeft -= charSize.Width;
                }
                // Past the end of the previous line, the caret goes before its final character,
                // which is the newline on a hard-broken line.
                return startOfPreviousLine + previousLine.Text.Length - 1;
            }
            else
            {
                Line nextLine = lines[line + 1];
                int startOfNextLine = GetStartOfLine(layoutSpace, line + 1);
                if (string.IsNullOrEmpty(nextLine.Text))
                    return startOfNextLine;

                float widthLeft = offset;
                for (int i = 0; i < nextLine.Text.Length; i++)
                {
                    SizeF charSize = metrics.GetCharacterSize(nextLine.Text[i]);
                    if (widthLeft < charSize.Width)
                    {
                        if (widthLeft < charSize.Width - widthLeft)
                            return startOfNextLine + i;
                        else
                            return startOfNextLine + i + 1;
                    }

                    widthLeft -= charSize.Width;
                }

                // strip the newline character if it's not the last character of the text.
                if (nextLine.Text.EndsWith("\n"))
                    return startOfNextLine + nextLine.Text.Length - 1;

                return startOfNextLine + nextLine.Text.Length;
            }
        }

        /// <summary>
        /// The returned end sits before a trailing newline. Example: lines "ab\n" and "cd" give end
        /// 2 for line 0 and 5 for line 1.
        /// </summary>
        public int GetEndOfLine(RectangleF layoutSpace, int line)
        {
            layoutSpace = EnsureValid(layoutSpace);

            int endOfLine = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                Line lineItem = lines[i];
                int length = 0;
                bool endsWithNewLine = false;
                if (!string.IsNullOrEmpty(lineItem.Text))
                {
                    length = lineItem.Text.Length;
                    endsWithNewLine = lineItem.Text.EndsWith("\n");
                }

                // the end of the line is before its newline character
                if (endsWithNewLine)
                    endOfLine += length - 1;
                else
                    endOfLine += length;

                if (i == line)
                    return endOfLine;

                // Counts the newline skipped above so the next line's offsets stay aligned.
                if (endsWithNewLine)
                    endOfLine++;
            }
            return text.Length;
        }

        /// <summary>
        /// Sum of the lengths of the preceding lines; an out-of-range line yields 0.
        /// </summary>
        public int GetStartOfLine(RectangleF layoutSpace, int line)
        {
            layoutSpace = EnsureValid(layoutSpace);

            int startOfLine = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                Line lineItem = lines[i];
                if (i == line)
                    return startOfLine;

                if (!string.IsNullOrEmpty(lineItem.Text))
                    startOfLine += lineItem.Text.Length;
            }
            return 0;
        }

		/// <summary>
		/// Retrieves the character index closest to the specified point.						   		
		/// </summary>
		/// <param name="layoutSpace">The layout rectangle whose width and height should be used to layout the text.</param>
		/// <param name="point">The point for which a character index is returned.</param>
		public int GetCharacterIndexFromPoint(RectangleF layoutSpace, PointF point, int firstLine)
		{
			layoutSpace = EnsureValid(layoutSpace);

            PointF carret = layoutSpace.Location;
            // Points above the layout area map to the start of the text.
            if (point.Y < carret.Y)
                return 0;

            int startOfLine = GetStartOfLine(layoutSpace, firstLine);
            for (int line = firstLine; line < lines.Count; line++)
            {
                Line lineItem = lines[line];
                bool lastLine = line == (lines.Count - 1);
                // Lines that do not fit fully in the rectangle are not hit-tested, matching Draw,
                // which stops there too.
                if (carret.Y + lineItem.Height > layoutSpace.Bottom)
                    break;
                // Any point below the last line is treated as lying on the last line.
                if ((point.Y < (carret.Y + lineItem.Height)) || lastLine)
                {
                    if (point.X < carret.X)
                        return startOfLine;

                    if (string.IsNullOrEmpty(lineItem.Text))
                        return startOfLine;

                    for (int i = 0; i < lineItem.Text.Length; i++)
                    {
                        SizeF charSize = metrics.GetCharacterSize(lineItem.Text[i]);
                        if (carret.X <= point.X && point.X <= (carret.X + charSize.Width))
                        {
                            // Snaps to the nearer edge of the hit character.
                            if (point.X - carret.X < (carret.X + charSize.Width - point.X))
                                return startOfLine + i;
                            else
                                return startOfLine + i + 1;
                        }
                        carret.X += charSize.Width;
                    }

                    // strip the newline character if it's not the last character of the text.
                    if (lineItem.Text.EndsWith("\n"))
                        return startOfLine + lineItem.Text.Length - 1;

                    return startOfLine + lineItem.Text.Length;
                }
                else
				{
                    carret.X = layoutSpace.X;
                    carret.Y += lineItem.Height;
                    startOfLine += lineItem.Text.Length;
                }
            }
            return text.Length;
        }

        /// <summary>
		/// Retrieves the number of lines contained in the specified layout rectangle.
		/// </summary>
		/// <param name="layoutSpace">The layout rectangle whose width and height should be used to layout the text.</param>
		public int GetLineCount(RectangleF layoutSpace)
		{
			layoutSpace = EnsureValid(layoutSpace);

			return lines.Count;
		}

        /// <summary>
		/// Draws the text using the specified device context within the specified layout rectangle.
		/// </summary>
		/// <param name="graphics">The graphics surface.</param>
		/// <param name="font">The font.</param>
		/// <param name="color">The text color.</param>
        /// <param name="layoutSpace">The layout rectangle whose width and height should be used to layout the text.</param>
		public void Draw(IGraphics graphics, Font font, Color color, RectangleF layoutSpace,
            bool drawSelection, int selectStart, int selectLength, Color selectBkColor, 
            bool drawCarret, int firstLine)
		{
            // Layout is refreshed first so the lines match the current text and rectangle.
            layoutSpace = EnsureValid(layoutSpace);

            // normilize the selection
            int selectionStart = selectStart;
            // A negative selection length means the caret is at the start, so the range is
            // reordered for highlighting; the caret still uses start plus length.
            int selectionEnd = selectStart + selectLength;
            if (selectionEnd < selectionStart)
            {
                int swap = selectionStart;
                selectionStart = selectionEnd;
                selectionEnd = swap;
            }

            GdiSolidBrush textBrush = new GdiSolidBrush(color);
            GdiSolidBrush selectBrush = new GdiSolidBrush(selectBkColor);

            GdiPen carretPen = Utilities.NewPen(Color.Black, 0, graphics);
            float fontHeight = metrics.GetFontHeight();

            PointF carret = layoutSpace.Location;
            int startOfLine = GetStartOfLine(layoutSpace, firstLine);
            for (int i = firstLine; i < lines.Count; i++)
            {
                Line line = lines[i];
                if (carret.Y + line.Height > layoutSpace.Bottom)
                    break;

                if (!string.IsNullOrEmpty(line.Text))
                {
                    float x = carret.X;
                    RectangleF select = RectangleF.Empty;
                    if (drawSelection)
                    {
                        if (selectionEnd > startOfLine || startOfLine + line.Text.Length > selectionStart)
                        {
                            for (int l = 0; l < line.Text.Length; l++)
                            {
                                char ch = line.Text[l];
                                float width = metrics.GetCharacterSize(ch).Width;
                                // Only characters inside [selectionStart, selectionEnd) join the
                                // highlight rectangle, built as a union per line.
                                if (selectionStart <= startOfLine + l && startOfLine + l < selectionEnd)
                                {
                                    select = InternalUtils.UnionNonEmptyRects(select,
                                        new RectangleF(x, carret.Y, width, metrics.GetFontHeight()));
                                }
                                x += width;
                            }
                        }
                    }

                    // The highlight is filled before the glyphs so the text stays on top of it.
                    if (!select.IsEmpty)
                        graphics.FillRectangle(selectBrush, select);

                    x = carret.X;
                    for (int l = 0; l < line.Text.Length; l++)
                    {
                        char ch = line.Text[l];
                        float width = metrics.GetCharacterSize(ch).Width;
                        // Glyphs are drawn one by one at advances taken from the cached metrics,
                        // so drawing matches hit testing and caret placement.
#if MAUI
                        graphics.DrawString(ch.ToString(), font, textBrush, new PointF(x, carret.Y), StringFormat.GenericTypographic);
#else
                        graphics.DrawString(ch.ToString(), font, textBrush, x, carret.Y, StringFormat.GenericTypographic);
#endif
                        x += width;
                    }
                }

                if (drawCarret)
                {
                    bool emptyLastLine = false;
                    if (!string.IsNullOrEmpty(line.Text))
                        emptyLastLine = line.Text.EndsWith("\n");
                    int carretIndex = selectStart + selectLength;
                    // The caret is drawn on the line holding its index, or after the last line's
                    // end when the text ends there without a newline.
                    if ((startOfLine <= carretIndex && carretIndex < (startOfLine + line.Text.Length))
                        || (carretIndex == text.Length && carretIndex == (startOfLine + line.Text.Length) && !emptyLastLine))
                    {
                        float offset = 0;
                        for (int c = startOfLine; c < carretIndex; c++)
                        {
                            offset += metrics.GetCharacterSize(text[c]).Width;
                        }
                        graphics.DrawLine(carretPen, carret.X + offset, carret.Y, carret.X + offset, carret.Y + fontHeight);
                    }
                }
                carret.Y += line.Height;
                startOfLine += line.Text.Length;
            }

            // With no laid-out lines the caret is drawn at the top-left corner.
            if (lines.Count == 0 & drawCarret)
            {
                graphics.DrawLine(carretPen, layoutSpace.Left, layoutSpace.Top, layoutSpace.Left, layoutSpace.Top + fontHeight);
            }

            carretPen.Dispose();
			selectBrush.Dispose();
			textBrush.Dispose();
		}

        /// <summary>
        /// Throws when no measurement graphics exists; a changed rectangle forces a new layout.
        /// </summary>
        private RectangleF EnsureValid(RectangleF layoutSpace)
        {
            if (measurementGraphics == null)
                throw new InvalidOperationException("Cannot perform text layout without measurement graphics.");

            if (this.layoutSpace != layoutSpace)
            {
                this.layoutSpace = layoutSpace;
                isValid = false;
            }

            PerformLayout(measurementGraphics, layoutSpace);

            return layoutSpace;
        }

		public float GetFontHeight()
		{
			return metrics.GetFontHeight();
		}

		public RectangleF GetCharBounds(int index, RectangleF layoutSpace)
		{
			return RectangleF.Empty;
		}

        /// <summary>
        /// Measures the size the laid out text needs within the specified bounds.
        /// </summary>
        /// <param name="bounds">The width and height available for the text.</param>
        public SizeF GetDesiredSize(IGraphics graphics, SizeF bounds)
        {
            // Lays out against the given bounds only when the cached layout is stale.
            if (!isValid)
            {
                this.layoutSpace = new RectangleF(0, 0, bounds.Width, bounds.Height);
                PerformLayout(graphics, this.layoutSpace);
            }

            float maxLineWidth = 0;
            float height = 0;
            foreach (Line line in lines)
            {
                float lineWidth = 0;
                // line.Text is guaranteed to not be null in PerformLayout.
                for (int i = 0; i < line.Text.Length; i++)
                {
                    lineWidth += metrics.GetCharacterSize(line.Text[i]).Width;
                }

                maxLineWidth = Math.Max(maxLineWidth, lineWidth);
                // Every line counts as one font height, the same value PerformLayout stores per
                // line.
                height += metrics.GetFontHeight();
            }

            return new SizeF(maxLineWidth, height);
        }

        /// <summary>
        /// Splits the text into lines at newlines and, unless wrapping is None, where the next
        /// character would exceed the width.
        /// </summary>
        private void PerformLayout(IGraphics graphics, RectangleF layoutSpace)
        {
            if (isValid)
                return;

            if (metrics == null)
                return;

            // Marked valid before building, so a zero-sized rectangle leaves an empty but valid
            // line list.
            isValid = true;

            lines = new List<Line>();
            if (layoutSpace.Width == 0 || layoutSpace.Height == 0)
                return;

            StringBuilder lineText = new StringBuilder();

            float lineWidth = 0f;
            float fontHeight = metrics.GetFontHeight();

            int currentWordStartOffset = 0;
            int lineStartOffset = 0;
            bool newWord = true;
            // Starts true so empty text still produces one empty line for the caret.
            bool lineAdded = true;
            int charIndex = 0;

            while (charIndex < text.Length)
            {
                if (lineText.Length == 0)
                    lineStartOffset = charIndex;

                if (newWord || lineText.Length == 0)
                    currentWordStartOffset = charIndex;

                char ch = text[charIndex];
                SizeF charSize = metrics.GetCharacterSize(ch);

                lineAdded = false;
                // The newline stays in the line text so line lengths add up to text offsets.
                if (ch == '\n')
                {
                    lineText.Append(ch);
                    lines.Add(new Line(lineText.ToString(), fontHeight));
                    lineWidth = 0f;
                    lineText = new StringBuilder();
                    charIndex++;
                    lineAdded = true;
                }
                else if ((lineWidth + charSize.Width > layoutSpace.Width) && textWrapping != TextWrapping.None)
                {
                    // wrap here
                    if (lineText.Length == 0)
                        break; // character is wider than layout space, don't add anything

                    // A word that began at the line start cannot move down, so it is broken at the
                    // current character instead.
                    if (((currentWordStartOffset == lineStartOffset) && (textWrapping == TextWrapping.Word)) ||
                       (textWrapping == TextWrapping.Character))
                    {
                        // word is longer than available space (or we're wrapping on character)
                        // put at least one character (the current)
                        lines.Add(new Line(lineText.ToString(), fontHeight));
                        lineWidth = 0f;
                        lineText = new StringBuilder();
                    }
                    else
                    {
                        // continue new line with current word
                        lineText = lineText.Remove(currentWordStartOffset - lineStartOffset, charIndex - currentWordStartOffset);
                        charIndex = currentWordStartOffset;

                        lines.Add(new Line(lineText.ToString(), fontHeight));
                        lineWidth = 0f;
                        lineText = new StringBuilder();
                    }
                }
                else
                {
                    // Only spaces and tabs begin a new word for wrapping; other punctuation stays
                    // inside the word.
                    if (ch == ' ' || ch == '\t')
                        newWord = true;
                    else newWord = false;

                    lineText.Append(ch);
                    lineWidth += charSize.Width;
                    charIndex++;
                }
            }

            // add the last line to the output
            if (lineText.Length > 0 | lineAdded)
            {
                lines.Add(new Line(lineText.ToString(), fontHeight));
            }
            StringBuilder processedText = new StringBuilder();
            foreach (Line line in lines)
            {
                processedText.AppendLine(line.Text);
            }
            this.processedText = processedText.ToString();
        }

        public TextWrapping TextWrapping
        {
            get { return textWrapping; }
            set
            {
                if (textWrapping != value)
                {
                    textWrapping = value;
                    isValid = false;
                }
            }
        }

		public string Text
		{
			get { return text; }
			set
			{
                if (text != value)
                {
                    text = value;
                    isValid = false;
                }
			}
		}
	}

	/// <summary>
	/// Caches per-character sizes; widths come from measuring each character alone, without
	/// kerning.
	/// </summary>
	internal sealed class TextMetrics
	{
        private IGraphics graphics;
		private Font font;
        private StringFormat format;
        private RectangleF layoutRect;
        private Dictionary<char, SizeF> sizes;

        public TextMetrics(IGraphics graphics, Font font)
        {
            this.graphics = graphics;
            this.font = font;
            format = new StringFormat(StringFormat.GenericTypographic);
            // The range covers the single measured character, at index 0.
            format.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, 1) });
            layoutRect = new RectangleF(0, 0, float.MaxValue, float.MaxValue);
            sizes = new Dictionary<char, SizeF>();
        }

        public SizeF GetCharacterSize(char c)
        {
            SizeF result;
            if (sizes.TryGetValue(c, out result))
                return result;
            
            RectangleF[] rects = graphics.MeasureCharacterRanges(
                string.Format("{0}", c), font, layoutRect, format);
            // An empty result is returned without caching, so that character is measured again on
            // each call.
            if (rects.Length == 0)
                return SizeF.Empty;
            sizes.Add(c, rects[0].Size);
            return rects[0].Size;
        }

        public float GetFontHeight()
        {
            // Queried each time rather than cached, unlike character sizes.
#if MAUI
            return (float)graphics.GetFontHeight(font);
#else
            return graphics.GetFontHeight(font);
#endif
        }
	}
}
