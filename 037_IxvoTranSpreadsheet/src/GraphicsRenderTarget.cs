/*
 * Renders spreadsheet elements through an IGraphics, wrapping a plain Graphics in GdiGraphics when
 * one is given. Simple shapes create a short-lived pen or brush on each call. DrawFormattedText
 * lays out rich text in two passes. The first pass splits runs at line breaks and, when wrapping,
 * at word or character boundaries, recording each segment's width, ascent and owning run, plus one
 * height and ascent per visual line. The second pass aligns each line and draws its segments on a
 * shared baseline, using the StringFormat built by Init for all measuring.
 */
using IxvoTran.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	using SolidBrush = System.Drawing.SolidBrush;
	using Pen = System.Drawing.Pen;
    /// <summary>
    /// Provides 2D <see cref="System.Drawing.Graphics"/> surface for rendering spreadsheet elements.
    /// </summary>
    internal class GraphicsRenderTarget : IRenderTarget
    {
        /// <summary>
        /// Constructs graphics render target.
        /// </summary>
        public GraphicsRenderTarget(IGraphics graphics)
        {
            this.graphics = graphics;
            // Every constructor ends in Init so that format exists before any text is measured.
            // Constructors without adjustLines leave AdjustLines false.
            this.Init();
        }

        /// <summary>
        /// Constructs graphics render target.
        /// </summary>
        public GraphicsRenderTarget(Graphics graphics)
        {
            this.graphics = new IxvoTran.Drawing.GdiGraphics(graphics);
            this.Init();
        }

        /// <summary>
        /// Constructs graphics render target.
        /// </summary>
        public GraphicsRenderTarget(IGraphics graphics, bool adjustLines)
        {
            this.graphics = graphics;
            this.AdjustLines = adjustLines;
            this.Init();
        }

        /// <summary>
        /// Constructs graphics render target.
        /// </summary>
        public GraphicsRenderTarget(Graphics graphics, bool adjustLines)
        {
            this.graphics = new IxvoTran.Drawing.GdiGraphics(graphics);
            this.AdjustLines = adjustLines;
            this.Init();
        }

        private void Init()
        {
            // GenericTypographic drops the extra padding GDI+ normally adds. MeasureTrailingSpaces
            // gives whitespace-only words their real width, which the wrapping relies on when it
            // sums word widths.
            format = new StringFormat(StringFormat.GenericTypographic);
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Both fields are set to null after release, so calling Dispose twice does nothing.
            // The graphics is disposed here, including one that wraps a Graphics passed in by the
            // caller.
            if (format != null)
            {
                format.Dispose();
                format = null;
            }

            if (graphics != null)
            {
                ((IDisposable)graphics).Dispose();
                graphics = null;
            }
        }

        /// <inheritdoc/>
        public object Save()
        {
            return graphics.Save();
        }

        /// <inheritdoc/>
        public void Restore(object saveState)
        {
            // saveState must be the GraphicsState returned by Save; any other object makes the
            // cast throw.
            graphics.Restore((GraphicsState)saveState);
        }

        /// <inheritdoc/>
        public void SetClip(Rectangle rect, CombineMode mode)
        {
            graphics.SetClip(rect, mode);
        }

        /// <inheritdoc/>
        public void FillRectangle(Color color, Rectangle rect)
        {
            // The brush lives only for this call. The Brush overload below uses the caller's brush
            // and does not dispose it.
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, rect);
            }
        }

        /// <inheritdoc/>
        public void FillPolygon(Color color, Point[] points)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillPolygon(brush, points);
            }
        }

        /// <inheritdoc/>
        public void FillRectangle(System.Drawing.Brush brush, Rectangle rect)
        {
            graphics.FillRectangle(brush, rect);
        }

        /// <inheritdoc/>
        public void DrawLine(float x1, float y1, float x2, float y2, Color color, int size, DashStyle style)
        {
            // size is used as the pen width as given, and style sets the dash pattern.
            using (Pen pen = new Pen(color, size))
            {
                pen.DashStyle = style;
                graphics.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        /// <inheritdoc/>
        public void DrawRectangle(Rectangle rect, Color color, int size, DashStyle style)
        {
            using (Pen pen = new Pen(color, size))
            {
                pen.DashStyle = style;
                graphics.DrawRectangle(pen, rect);
            }
        }

        /// <inheritdoc/>
        public void DrawRectangle(int left, int top, int right, int bottom, Color color, int size, DashStyle style)
        {
            using (Pen pen = new Pen(color, size))
            {
                pen.DashStyle = style;
                // Converts edges to width and height. For example, left 10, top 20, right 30,
                // bottom 50 draws a 20 by 30 rectangle at (10, 20).
                graphics.DrawRectangle(pen, left, top, right - left, bottom - top);
            }
        }

        /// <inheritdoc/>
        public void DrawString(string s, string fontName, float fontSize, FontStyle fontStyle, Color color, Rectangle rect,
            HorizontalAlignment halign, VerticalAlignment valign, bool wrapText, Rectangle clipRect)
        {
            Font f = new System.Drawing.Font(fontName, fontSize, fontStyle);
            SolidBrush b = new System.Drawing.SolidBrush(color);
            // This local format shadows the field, so the alignment and wrap flags set here do not
            // reach the measuring format.
            var format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
            // Clearing LineLimit lets a last line that only partly fits in rect still be drawn;
            // the clip below trims it.
            format.FormatFlags &= ~System.Drawing.StringFormatFlags.LineLimit;
            if (!wrapText)
                format.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;

            // Alignment values outside the three cases keep the GenericTypographic defaults.
            switch (halign)
            {
                case HorizontalAlignment.Left:
                    format.Alignment = StringAlignment.Near;
                    break;
                case HorizontalAlignment.Center:
                    format.Alignment = StringAlignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    format.Alignment = StringAlignment.Far;
                    break;
            }

            switch (valign)
            {
                case VerticalAlignment.Top:
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case VerticalAlignment.Middle:
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case VerticalAlignment.Bottom:
                    format.LineAlignment = StringAlignment.Far;
                    break;
            }

            // The clip is intersected with the current one only for this draw; restoring the saved
            // state then undoes it.
            GraphicsState gs = graphics.Save();
            graphics.SetClip(clipRect, CombineMode.Intersect);
            graphics.DrawString(s, f, b, rect, format);
            graphics.Restore(gs);

            format.Dispose();
            b.Dispose();
            f.Dispose();
        }

        /// <inheritdoc/>
        public void DrawFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, Color color,
            Rectangle rect, HorizontalAlignment halign, VerticalAlignment valign, bool wrapText, Rectangle clipRect)
        {
            // The clip region in force on entry is kept here and put back in the finally block,
            // whatever happens during layout or drawing.
            Region clip = graphics.Clip;
            graphics.SetClip(clipRect, CombineMode.Intersect);
            try
            {

            var font = new Font(fontName, fontSize, fontStyle);
            var brush = color;

            // The family supplies design-unit metrics, which are converted to pixel line height
            // and ascent for the given size.
            var family = GetFontFamily(fontName);
            int lineSpacing = family.GetLineSpacing(fontStyle);
            int emHeight = family.GetEmHeight(fontStyle);
            int ascent = family.GetCellAscent(fontStyle);
            family.Dispose();

            // Converts design units to pixels. For example, line spacing 2400 over em height 2000,
            // at 12 points and 96 dpi, gives 1.2 × 12/72 × 96 = 19.2, rounded to 19.
            double defaultLineHeight = Math.Round((double)lineSpacing / emHeight
                * (fontSize / 72f) * graphics.DpiY);
            double defaultAscent = Math.Round((double)ascent / emHeight
                * (fontSize / 72f) * graphics.DpiY);

            // The width of "0" is used as the height of empty pieces in the first pass.
            Size oneChar = MeasureString("0", font);
            string currentFont = fontName;
            double currentFSize = fontSize;
            bool bold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
            bool italic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
            bool underlined = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
            bool strikeThrough = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;
            // These lists are filled in step. lines, lineSizes, ascents and linesToRuns hold one
            // entry per segment, and a null line with run -1 marks a line break. lineHeights and
            // totalAscents gain one entry per finished visual line, so they end with one more
            // entry than there are break markers.
            List<string> lines = new List<string>();
            List<Size> lineSizes = new List<Size>();
            List<int> ascents = new List<int>();
            List<int> linesToRuns = new List<int>();
            List<double> lineHeights = new List<double>();
            List<double> totalAscents = new List<double>();
            // fontLineHeight and fontAscent belong to the font now in use. currentLineHeight and
            // currentAscent are the maximum over all fonts used on the line being built, and
            // currentWidth is that line's width so far.
            double fontLineHeight = defaultLineHeight;
            double currentLineHeight = fontLineHeight;
            double fontAscent = defaultAscent;
            double currentAscent = fontAscent;
            double currentWidth = 0;

            for (int i = 0; i < s.Runs.Count; i++)
            {
                var run = s.Runs[i];
                // A run with empty text adds no segment and no break, so its font settings never
                // take effect.
                if (!string.IsNullOrEmpty(run.Text))
                {
                    // Each run property left null falls back to the cell's font name, size or
                    // style bit.
                    string newFont = fontName;
                    if (!string.IsNullOrEmpty(run.FontName))
                        newFont = run.FontName;

                    double newFSize = fontSize;
                    if (run.FontSize != null)
                        newFSize = run.FontSize.Value;

                    bool newBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
                    if (run.FontBold != null)
                        newBold = run.FontBold.Value;
                    bool newItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
                    if (run.FontItalic != null)
                        newItalic = run.FontItalic.Value;
                    bool newUnderlined = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
                    if (run.FontUnderlined != null)
                        newUnderlined = run.FontUnderlined.Value;
                    bool newStrikeThrough = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;
                    if (run.FontStrikeout != null)
                        newStrikeThrough = run.FontStrikeout.Value;

                    // These values let a break placed before any part of this run use the line's
                    // metrics without this run's font.
                    double prevLineHeight = currentLineHeight;
                    double prevAscent = currentAscent;

                    // A new Font and new metrics are built only when some attribute differs from
                    // the font in use. Within one line, the height and ascent can only grow.
                    if (newFont != currentFont || newFSize != currentFSize
                        || bold != newBold || italic != newItalic || underlined != newUnderlined
                        || strikeThrough != newStrikeThrough)
                    {
                        FontStyle newFStyle = GetFontStyle(
                            newBold, newItalic, newUnderlined, newStrikeThrough);

                        font.Dispose();
                        font = new Font(newFont, (float)newFSize, newFStyle);

                        var newFamily = GetFontFamily(newFont);
                        int newLineSpacing = newFamily.GetLineSpacing(newFStyle);
                        int newEmHeight = newFamily.GetEmHeight(newFStyle);
                        int newAscent = newFamily.GetCellAscent(newFStyle);
                        newFamily.Dispose();

                        fontLineHeight = Math.Round((double)newLineSpacing / newEmHeight * (newFSize / 72.0) * graphics.DpiY);
                        currentLineHeight = Math.Max(currentLineHeight, fontLineHeight);

                        fontAscent = Math.Round((double)newAscent / newEmHeight * (newFSize / 72.0) * graphics.DpiY);
                        currentAscent = Math.Max(currentAscent, fontAscent);

                        currentFont = newFont;
                        currentFSize = newFSize;
                        bold = newBold;
                        italic = newItalic;
                        underlined = newUnderlined;
                        strikeThrough = newStrikeThrough;
                    }

                    // Splitting yields one piece per line. For example, "a\nb" gives "a" and "b"
                    // with a break between them, and a trailing "\n" gives a final empty piece.
                    var lns = run.Text.Split(lineBreak, StringSplitOptions.None);
                    for (int j = 0; j < lns.Length; j++)
                    {
                        var ln = lns[j];
                        Size size = Size.Empty;
                        // An empty piece has width 0 but still gets a height, taken from the width
                        // of "0".
                        if (!string.IsNullOrEmpty(ln))
                        {
                            size = MeasureString(lns[j], font);
                        }
                        else
                        {
                            size.Width = 0;
                            size.Height = oneChar.Width;
                        }

                        // Wrapping is tried only when the whole piece would overflow rect.Width
                        // from the current x position; otherwise the piece is added as one
                        // segment.
                        if (wrapText && (currentWidth + size.Width) > rect.Width)
                        {
                            // wrap line

                            int lineHeight = size.Height;
                            // Whitespace runs count as words, so joining consecutive words
                            // rebuilds the text exactly.
                            string[] words = GetWords(ln);
                            int wordFrom = 0;

                            for (int w = 0; w < words.Length;)
                            {
                                Size wSize = Size.Empty;
                                double newWidth = currentWidth;
                                bool hasRoom = true;
                                // Adds words until the width passes rect.Width on a non-whitespace
                                // word. Whitespace may overflow, so trailing spaces stay on the
                                // line.
                                while (w < words.Length)
                                {
                                    var word = words[w];
                                    wSize = MeasureString(word, font);
                                    newWidth += wSize.Width;
                                    w++;

                                    if (newWidth > rect.Width && !StringUtilities.IsWhitespace(word))
                                    {
                                        hasRoom = false;
                                        break;
                                    }
                                }

                                // one was added then rolled back
                                if (w > wordFrom && !hasRoom)
                                {
                                    // Example with rect.Width 100 on an empty line: "hello" (40),
                                    // " " (10) and "world" (60) reach 110 at "world". w steps back
                                    // to "world", the segment "hello " is 50 wide, and "world"
                                    // starts the next line.
                                    w--;
                                    newWidth -= wSize.Width;
                                }

                                // one word is too long to fit in line
                                if (w == wordFrom)
                                {
                                    // No word fit from wordFrom. If the line already has content,
                                    // a break is added with the metrics from before this run. The
                                    // loop then retries the same word on an empty line, because
                                    // continue skips the update of wordFrom.
                                    if (currentWidth != 0)
                                    {
                                        // chop line
                                        lines.Add(null);
                                        lineSizes.Add(new Size());
                                        ascents.Add(0);
                                        linesToRuns.Add(-1);
                                        lineHeights.Add(prevLineHeight);
                                        totalAscents.Add(prevAscent);
                                        currentLineHeight = fontLineHeight;
                                        currentAscent = fontAscent;
                                        currentWidth = 0;

                                        continue;
                                    }
                                    else
                                    {
                                        // chop line

                                        string word = words[w];
                                        // On an empty line, a word too wide for rect is cut into
                                        // pieces that fit, measuring one character at a time.
                                        bool wsword = StringUtilities.IsWhitespace(word);
                                        while (word.Length > 0)
                                        {
                                            newWidth = currentWidth;
                                            int cut = 0;
                                            hasRoom = true;
                                            for (; cut < word.Length; cut++)
                                            {
                                                char c = word[cut];
                                                Size cSize = MeasureString(c.ToString(), font);
                                                int charWidth = cSize.Width;
                                                newWidth += charWidth;
                                                if (newWidth > rect.Width)
                                                {
                                                    // The first character on an empty line is always
                                                    // placed, even if wider than rect, and whitespace
                                                    // words are never cut. Each pass therefore places at
                                                    // least one character.
                                                    if (cut == 0 && currentWidth == 0)
                                                    {
                                                        // just add trimmed char
                                                    }
                                                    else if (wsword)
                                                    {
                                                        // just add whitespace
                                                    }
                                                    else
                                                    {
                                                        newWidth -= charWidth;
                                                        hasRoom = false;
                                                        break;
                                                    }
                                                }
                                            }

                                            // Each cut piece becomes a segment of the current run,
                                            // and currentWidth moves to its right edge.
                                            if (cut > 0)
                                            {
                                                string line = word.Substring(0, cut);
                                                lines.Add(line);
                                                lineSizes.Add(new Size((int)(newWidth - currentWidth), lineHeight));
                                                ascents.Add((int)fontAscent);
                                                linesToRuns.Add(i);
                                                currentWidth = (int)newWidth;
                                            }

                                            if (!hasRoom)
                                            {
                                                lines.Add(null);
                                                lineSizes.Add(new Size());
                                                ascents.Add(0);
                                                linesToRuns.Add(-1);
                                                // If nothing was cut, the line gets the metrics from
                                                // before this run; otherwise it includes this run's
                                                // font.
                                                if (cut == 0)
                                                {
                                                    lineHeights.Add(prevLineHeight);
                                                    totalAscents.Add(prevAscent);
                                                }
                                                else
                                                {
                                                    lineHeights.Add(currentLineHeight);
                                                    totalAscents.Add(currentAscent);
                                                }

                                                currentLineHeight = fontLineHeight;
                                                currentAscent = fontAscent;
                                                currentWidth = 0;
                                            }

                                            // The rest of the word is retried on the new line.
                                            // wsword is recomputed because the remainder may now
                                            // be only whitespace.
                                            word = word.Substring(cut);
                                            wsword = StringUtilities.IsWhitespace(word);
                                        }

                                        w++;
                                    }
                                }
                                else
                                {
                                    // The words from wordFrom up to, but not including, w form one
                                    // segment. Its width is newWidth minus the old currentWidth.
                                    string wrapped = string.Join("", words, wordFrom, w - wordFrom);
                                    lines.Add(wrapped);
                                    lineSizes.Add(new Size((int)(newWidth - currentWidth), lineHeight));
                                    ascents.Add((int)fontAscent);
                                    linesToRuns.Add(i);
                                    currentWidth = (int)newWidth;

                                    // Words remain, so the line is full and a break closes it with
                                    // the current maximum height and ascent.
                                    if (w != words.Length)
                                    {
                                        lines.Add(null);
                                        lineSizes.Add(new Size());
                                        ascents.Add(0);
                                        linesToRuns.Add(-1);
                                        lineHeights.Add(currentLineHeight);
                                        totalAscents.Add(currentAscent);
                                        currentLineHeight = fontLineHeight;
                                        currentAscent = fontAscent;
                                        currentWidth = 0;
                                    }
                                }

                                // The next round starts at the first word not yet placed.
                                wordFrom = w;
                            }
                        }
                        else
                        {
                            lines.Add(ln);
                            lineSizes.Add(size);
                            ascents.Add((int)fontAscent);
                            linesToRuns.Add(i);
                            currentWidth = (currentWidth + size.Width);
                        }

                        // Every piece except the last ends with a break, because the text had a
                        // separator there. The last piece continues on the current line into the
                        // next run.
                        if (j != lns.Length - 1)
                        {
                            lines.Add(null);
                            lineSizes.Add(new Size());
                            ascents.Add(0);
                            linesToRuns.Add(-1);
                            lineHeights.Add(currentLineHeight);
                            totalAscents.Add(currentAscent);
                            currentLineHeight = fontLineHeight;
                            currentAscent = fontAscent;
                            currentWidth = 0;
                        }
                    }
                }
            }

            // Closes the final visual line, which has no break marker of its own.
            totalAscents.Add(currentAscent);
            lineHeights.Add(currentLineHeight);

            int height = 0;
            for (int i = 0; i < lineHeights.Count; i++)
            {
                height += (int)lineHeights[i];
            }

            int y = 0;
            // Example with rect.Height 50 and text height 19: Middle gives 51/2 - 19/2 = 25 - 9 =
            // 16, Bottom gives 51 - 19 = 32, and Top keeps 0. y goes negative when the text is
            // taller than the cell.
            switch (valign)
            {
                case VerticalAlignment.Middle:
                    y = (rect.Height + 1) / 2 - height / 2;
                    break;
                case VerticalAlignment.Bottom:
                    y = rect.Height + 1 - height;
                    break;
                case VerticalAlignment.Top:
                    // leave as is
                    break;
            }

            // The second pass restarts from the cell's font, so the per-run comparisons below
            // match those of the first pass.
            font.Dispose();
            font = new Font(fontName, fontSize, fontStyle);
            int prevToRun = -1;
            currentFont = fontName;
            currentFSize = fontSize;
            bold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
            italic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
            underlined = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
            strikeThrough = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;
            Color currentColor = color;
            int lineIndex = 0;

            // Each outer step draws one visual line. i1 walks the segments up to and past the next
            // null marker, and lineIndex picks that line's height and ascent.
            for (int i1 = 0; i1 < lines.Count; lineIndex++)
            {
                int width = 0;
                // The line width is the sum of its segments and is used only for horizontal
                // alignment.
                for (var i2 = i1; i2 < lines.Count; i2++)
                {
                    if (lines[i2] == null)
                        break;

                    width += lineSizes[i2].Width;
                }

                int lineHeight = (int)lineHeights[lineIndex];
                int lineAscent = (int)totalAscents[lineIndex];
                // y moves down to the line's baseline. Each segment is then drawn relative to its
                // own ascent, so mixed fonts share this baseline.
                y += lineAscent;

                int x = 0;
                switch (halign)
                {
                    case HorizontalAlignment.Center:
                        // Same arithmetic as the vertical case. For example, width 40 in a rect
                        // 100 wide gives x = 101/2 - 20 = 30.
                        x = (rect.Width + 1) / 2 - width / 2;
                        break;
                    case HorizontalAlignment.Right:
                        x = rect.Width + 1 - width;
                        break;
                    case HorizontalAlignment.Left:
                        // leave as is
                        break;
                }

                while (i1 < lines.Count)
                {
                    if (lines[i1] == null)
                    {
                        i1++;
                        break;
                    }

                    int toRun = linesToRuns[i1];
                    // Font and colour are rebuilt only when this segment belongs to a different
                    // run than the previous one.
                    if (toRun != prevToRun)
                    {
                        var run = s.Runs[toRun];

                        string newFont = fontName;
                        if (!string.IsNullOrEmpty(run.FontName))
                            newFont = run.FontName;

                        double newFSize = fontSize;
                        if (run.FontSize != null)
                            newFSize = run.FontSize.Value;

                        bool newBold = (fontStyle & FontStyle.Bold) == FontStyle.Bold;
                        if (run.FontBold != null)
                            newBold = run.FontBold.Value;
                        bool newItalic = (fontStyle & FontStyle.Italic) == FontStyle.Italic;
                        if (run.FontItalic != null)
                            newItalic = run.FontItalic.Value;
                        bool newUnderlined = (fontStyle & FontStyle.Underline) == FontStyle.Underline;
                        if (run.FontUnderlined != null)
                            newUnderlined = run.FontUnderlined.Value;
                        bool newStrikeThrough = (fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout;
                        if (run.FontStrikeout != null)
                            newStrikeThrough = run.FontStrikeout.Value;

                        // Colour is resolved only here; the first pass ignores it because it does
                        // not affect layout.
                        Color newColor = color;
                        if (run.Color != null)
                            newColor = run.Color.Value;

                        if (newFont != currentFont || newFSize != currentFSize
                            || bold != newBold || italic != newItalic || underlined != newUnderlined
                            || strikeThrough != newStrikeThrough)
                        {
                            FontStyle newFStyle = GetFontStyle(
                                newBold, newItalic, newUnderlined, newStrikeThrough);

                            font.Dispose();
                            font = new Font(newFont, (float)newFSize, newFStyle);
                            currentFont = newFont;
                            currentFSize = newFSize;
                            bold = newBold;
                            italic = newItalic;
                            underlined = newUnderlined;
                            strikeThrough = newStrikeThrough;
                        }

                        if (newColor != currentColor)
                        {
                            brush = newColor;
                            currentColor = newColor;
                        }

                        prevToRun = toRun;
                    }

                    using (var b = new SolidBrush(brush))
                    {
                        // The top of the text is placed at the baseline minus this segment's own
                        // font ascent.
                        graphics.DrawString(
                          lines[i1], font, b,
                          rect.X + x, rect.Y + y - ascents[i1], format);
                    }

                    x += lineSizes[i1].Width;
                    i1++;
                }

                // Moves y from the baseline to the top of the next line.
                y += lineHeight - lineAscent;
            }

            font.Dispose();
            }
            finally
            {
                // Puts back the region captured at the start, then disposes it.
                graphics.Clip = clip;
                clip.Dispose();
            }
        }

        private Size MeasureString(string text, Font font)
        {
            // Passing int.MaxValue as the layout width keeps the measured text on one line. The
            // size is truncated, so 12.9 pixels counts as 12.
            var textSize = graphics.MeasureString(text, font, int.MaxValue, format);
            return new Size((int)textSize.Width, (int)textSize.Height);
        }

        private System.Drawing.FontStyle GetFontStyle(bool bold, bool italic, bool underlined, bool strikeThrough)
        {
            var fontStyle = System.Drawing.FontStyle.Regular;
            if (bold)
                fontStyle |= System.Drawing.FontStyle.Bold;
            if (italic)
                fontStyle |= System.Drawing.FontStyle.Italic;
            if (underlined)
                fontStyle |= System.Drawing.FontStyle.Underline;
            if (strikeThrough)
                fontStyle |= System.Drawing.FontStyle.Strikeout;

            return fontStyle;
        }

        /// <summary>
        /// Any name that FontFamily rejects with ArgumentException falls back to Arial, so an
        /// unknown font still yields metrics.
        /// </summary>
        private FontFamily GetFontFamily(string name)
        {
            try
            {
                return new FontFamily(name);
            }
            catch (ArgumentException)
            {
                return new FontFamily("Arial");
            }
        }

        /// <summary>
        /// Splits text into alternating runs of whitespace and non-whitespace characters. For
        /// example, "ab  cd" gives "ab", "  ", "cd", and empty text gives an empty array.
        /// </summary>
        private static string[] GetWords(string text)
        {
            var words = new List<string>();
            if (text.Length == 0)
                return Array.Empty<string>();

            int next = 0;
            string chunk = "" + text[next++];
            bool wss = char.IsWhiteSpace(chunk[0]);
            while (next < text.Length)
            {
                char ch = text[next++];
                if (char.IsWhiteSpace(ch))
                {
                    if (wss)
                        chunk += ch;
                    else
                    {
                        words.Add(chunk);
                        chunk = "" + ch;
                        wss = true;
                    }
                }
                else
                {
                    if (wss)
                    {
                        words.Add(chunk);
                        chunk = "" + ch;
                        wss = false;
                    }
                    else
                        chunk += ch;
                }
            }

            words.Add(chunk);
            return words.ToArray();
        }

        /// <inheritdoc/>
        public void DrawImage(Image image, int x, int y)
        {
            graphics.DrawImage(image, x, y);
        }

        /// <inheritdoc/>
        public void DrawImage(Image image, Rectangle rect)
        {
            graphics.DrawImage(image, rect);
        }

        /// <inheritdoc/>
        public IGraphics Graphics => graphics;

        /// <inheritdoc/>
        public bool AdjustLines { get; }

        private IGraphics graphics;
        private StringFormat format;

        /// <summary>
        /// Vertical tab, CRLF and LF each count as one line break; a lone carriage return does not.
        /// </summary>
        private static string[] lineBreak = { "\v", "\r\n", "\n" };
    }
}
