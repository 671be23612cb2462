/*
 * Measures text and fits it to space for chart layout. It sizes multi-line, rotated, vertical and
 * column text, measures the combined title and subtitle block, and wraps long labels into lines
 * that fit a pixel width. Sizing uses the chart Graphics' MeasureString. Wrapping first asks GDI,
 * through a device context taken from the chart's Graphics, how many leading characters fit, and
 * then breaks the text at that character count. Two helpers cycle through shape and size lists by
 * index, with defaults when a list is empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security;
using System.Collections;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Summary description for ChartMeasurer.
    /// </summary>
    /// 
    #region "ChartMeasurer"
    abstract internal class ChartMeasurer
    {
        private Chart chart;
        protected internal ChartMeasurer(Chart theChart)
        {
            this.chart = theChart;
        }

        #region MeasureText
        /// <summary>
        /// CalculateTextSize obtains size of string with font
        /// </summary>
        /// <param name="theText">Text to be measured</param>
        /// <param name="font">Font</param>
        /// <returns>Size of text</returns>
        internal SizeF CalculateTextSize(string theText, Font font)
        {
            // Width is the widest '\n'-separated line; height is the last line's measured height
            // times the line count. For example, "ab\ncdef" gives the width of "cdef" and two line
            // heights. An empty string still counts as one line.
            SizeF maxSize = new Size(0, 0);
            SizeF tempSize = SizeF.Empty;
            string[] textLines = theText.Split(new char[] { '\n' });
            foreach (string line in textLines)
            {
                tempSize = chart.g.MeasureString(line, font);
                if (maxSize.Width < tempSize.Width)
                    maxSize.Width = tempSize.Width;
            }
            maxSize.Height = tempSize.Height * textLines.Length;

            return maxSize;
        }
        #endregion

        #region MeasureString
        /// <summary>
        /// Returns a bounding box at (0,0). Horizontal text with a positive angle gets the box of
        /// the rotated text, width h|sin|+w|cos| and height w|sin|+h|cos|. At 90 degrees a 60x12
        /// string becomes 12x60, and at 30 degrees about 58x40. Zero or negative angles keep the
        /// plain size. Vertical swaps width and height and wins over inColumn.
        /// </summary>
        internal RectangleF MeasureString(string text, Font font, float angle, bool vertical, bool inColumn)
        {
            StringFormat sf = new StringFormat();
            RectangleF retVal = new RectangleF(0, 0, 0, 0);
            // Empty text gives an empty rectangle in every mode.
            if (text.Length == 0)
                return retVal;
            if (!vertical && !inColumn)
            {
                SizeF original = chart.g.MeasureString(text, font);
                retVal = new RectangleF(0, 0, original.Width, original.Height);

                if (text.Length > 0 && angle > 0)
                {
                    double theta = angle * Math.PI / 180;
                    float newWidth = original.Height * (float)Math.Abs(Math.Sin(theta)) + original.Width * (float)Math.Abs(Math.Cos(theta));
                    float newHeight = original.Width * (float)Math.Abs(Math.Sin(theta)) + original.Height * (float)Math.Abs(Math.Cos(theta));
                    retVal.Width = newWidth;
                    retVal.Height = newHeight;
                }
            }
            else if (vertical)
            {
                SizeF sizef = chart.g.MeasureString(text, font);

                retVal = new RectangleF(0, 0, sizef.Height, sizef.Width);

                sizef = chart.g.MeasureString(text, font);
            }
            else if (inColumn)
            {
                // Column text stacks one character per row; the width is the widest single
                // character.
                SizeF size = SizeF.Empty;
                Char[] chars = text.ToCharArray();

                foreach (char c in chars)
                {
                    size = chart.g.MeasureString(c.ToString(), font);
                    if (size.Width > retVal.Width)
                  retVal.Width = size.Width;
                }
                // Every row uses the last character's measured height.
                retVal.Height = chars.Length * size.Height;
            }
            return retVal;
        }
        #endregion

        #region CalculateValueSize
        /// <summary>
        /// Measures the size of the title and subtitle
        /// </summary>
        internal void CalculateTitleAndSubtitleSize()
        {
            // Reset first so earlier values never carry over. Each offset is added only to a part
            // that has height, so an empty subtitle adds no gap. The block's height is the sum and
            // its width is the wider part; AddLabelsAndAxesSize uses it to push the axes below the
            // titles.
            chart.titleAndSubtitleSize = new SizeF();

            SizeF TitleValueSize = CalculateTextSize(chart.TitleText, chart.TitleFont);
            SizeF SubValueSize = CalculateTextSize(chart.SubTitleText, chart.SubTitleFont);

            if (TitleValueSize.Height > 0)
            {
                TitleValueSize.Height += chart.TitleOffset;
            }
            if (SubValueSize.Height > 0)
            {
                SubValueSize.Height += chart.SubTitleOffset;
            }

            chart.titleAndSubtitleSize.Height = TitleValueSize.Height + SubValueSize.Height;

            if (TitleValueSize.Width > SubValueSize.Width)
            {
                chart.titleAndSubtitleSize.Width = TitleValueSize.Width;
            }
            else
            {
                chart.titleAndSubtitleSize.Width = SubValueSize.Width;
            }
        }
        #endregion

        #region SplitWordsInLongTexts
        /// <summary>
        /// Returns text with '\n' inserted so no line is longer than the number of leading
        /// characters that fit in width pixels. Zero fitting characters give an empty string, and
        /// shorter text is returned as is. Text of exactly that length gets a break before its last
        /// character, so "abcde" with 5 fitting becomes "abcd\ne".
        /// </summary>
        internal String SplitWordsInLongTexts(String text, int width, Font font, bool wordWrap)
        {
            int charsFit_Calc = CalculateMaxTextCharsToFit(text, width, font);
            if (charsFit_Calc == 0)
            {
                return "";
            }

            if (text.Length < charsFit_Calc)
            {
                return text;
            }
            if (text.Length == charsFit_Calc)
            {
                return text.Insert(text.Length - 1, "\n");
            }

            string temp = "";
            string newLabelText = "";
            bool bEnteredLoop = false;
            string[] strSplitWords = text.Split(new char[] { ' ' });

            // With wordWrap every space becomes a line break whatever the width, so each word sits
            // on its own line.
            if (wordWrap)
            {
                for (int i = 0; i < strSplitWords.Length - 1; i++)
                {
                    temp += strSplitWords[i];
                    temp += "\n";
                }
                temp += strSplitWords[strSplitWords.Length - 1];

                return temp;
            }

            // Greedy fill: a word joins the current line with a space while the next word still
            // fits; otherwise the line ends with '\n' and is flushed into the result. An overlong
            // run is cut into chunks of the fit count, each chunk but the last ending in '\n'.
            // With 4 fitting, "aa bbbbbbb" gives "aa\nbbbb\nbbb".
            for (int i = 0; i < strSplitWords.Length; i++)
            {
                newLabelText += strSplitWords[i];

                if (newLabelText.Length <= charsFit_Calc)
                {
                    if (i < strSplitWords.Length - 1)
                    {
                        // The strict less-than keeps room for the space itself: length plus space
                        // plus next word stays within the limit.
                        if (newLabelText.Length + strSplitWords[i + 1].Length < charsFit_Calc)
                        {
                            newLabelText += " ";
                        }
                        else
                        {
                            newLabelText += "\n";
                            bEnteredLoop = true;
                        }
                    }
                    else
                    {
                        bEnteredLoop = true;
                    }
                }
                else
                {
                    // The chunk count is the ceiling of length over the fit count, so 7 characters
                    // with 4 fitting make 2 chunks.
                    int symbolsToFit = newLabelText.Length / charsFit_Calc;
                    if ((newLabelText.Length % charsFit_Calc) > 0)
                    {
                        symbolsToFit++;
                    }
                    for (int k = 0; k < symbolsToFit; k++)
                    {
                        string tmpLabelText = "";

                        if (k != symbolsToFit - 1)
                            tmpLabelText = newLabelText.Substring(k * charsFit_Calc, charsFit_Calc);
                        else
                        {
                            tmpLabelText = newLabelText.Substring(k * charsFit_Calc, newLabelText.Length - k * charsFit_Calc);
                        }

                        if (k < symbolsToFit - 1)
                        {
                            tmpLabelText += "\n";

                            temp += tmpLabelText;
                        }
                        else if (k == symbolsToFit - 1 && i < strSplitWords.Length - 1)
                        {
                            // The last chunk stays open for the next word when both fit together;
                            // otherwise it is closed with '\n'.
                            if (tmpLabelText.Length + strSplitWords[i + 1].Length <= charsFit_Calc)
                            {
                                newLabelText = tmpLabelText;
                                newLabelText += " ";
                                bEnteredLoop = false;
                            }
                            else
                            {
                                newLabelText = tmpLabelText;
                                newLabelText += "\n";
                                bEnteredLoop = true;
                            }
                        }
                        else
                        {
                            newLabelText = tmpLabelText;
                            bEnteredLoop = true;
                        }
                    }
                }

                // check at the end of every loop
                if (bEnteredLoop)
                {
                    // Flushing only when a line is closed lets an open line keep collecting words
                    // across iterations.
                    temp += newLabelText;
                    bEnteredLoop = false;
                    newLabelText = "";
                }
            }
            return temp;
        }
        #endregion

        #region HelpFunctions
        /// <summary>
        /// Asks GDI how many leading characters of theText fit in availableSpace pixels with the
        /// font. The HDC comes from the chart's Graphics and the font is turned into a GDI handle.
        /// Afterwards the old font is selected back before the new one is deleted, and the HDC is
        /// released so the Graphics can be used again. A NullReferenceException during the call is
        /// swallowed and leaves the result at 0, which SplitWordsInLongTexts turns into an empty
        /// string.
        /// </summary>
        [SecuritySafeCritical]
        protected int CalculateMaxTextCharsToFit(string theText, int availableSpace, Font font)
        {
            // Receives per-character extents, sized with room past the text length; only the fit
            // count is returned.
            int[] buffer_float = new int[theText.Length + 100];
            for (int i = 0; i < buffer_float.Length; ++i)
                buffer_float[i] = 0;


            int charFit = 0;

            IntPtr hdc = chart.ChartGraphics.GetHdc();

            IntPtr hFont = font.ToHfont();
            IntPtr hOldFont = WinApi.SelectObject(hdc, hFont);

            Size size = new Size(0, 0);
            try
            {
                WinApi.GetTextExtentExPointI(hdc, theText, theText.Length,
                    availableSpace, out charFit, buffer_float, out size);
            }
            catch (NullReferenceException) { }

            WinApi.SelectObject(hdc, hOldFont);
            WinApi.DeleteObject(hFont);

            chart.ChartGraphics.ReleaseHdc(hdc);

            return charFit;
        }

        /// <summary>
        /// Picks the shape for a series index, wrapping past the end of the list: index 7 with 3
        /// shapes gives entry 1. An empty list gives Circle.
        /// </summary>
        internal Shape getShape(int arrayIndex, IList shapes)
        {
            if (shapes.Count == 0)
                return Shape.Circle;
            while (arrayIndex >= shapes.Count)
                arrayIndex -= shapes.Count;
            return (Shape)shapes[arrayIndex];
        }
        /// <summary>
        /// Same wrapping for sizes, with 10 for an empty list. The entry is turned to text and
        /// parsed with Double.Parse in the current culture, so it has to print as a number.
        /// </summary>
        internal double getSize(int arrayIndex, IList sizes)
        {
            if (sizes.Count == 0)
                return 10;
            while (arrayIndex >= sizes.Count)
                arrayIndex -= sizes.Count;
            return (Double.Parse(sizes[arrayIndex].ToString()));
        }
        #endregion
    }
    #endregion
}
