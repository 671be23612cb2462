/*
 * Breaks a string into lines that fit a rectangle's width and gives each line its own rectangle
 * for a PDF page. The whole text is measured once to estimate line height and line count for
 * vertical alignment. Each line is then built by measuring ever longer prefixes, ending at a line
 * break, at the last whitespace before the overflow, or mid-word.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// Pairs one output line's string with the rectangle it occupies.
    /// </summary>
    public class TextSpec
    {
        /// <summary>
        /// Rectangle that the text will be associated with in the PDF document.
        /// </summary>
		public Rect textRect;
        /// <summary>
        /// String that will be associated with textRect.
        /// </summary>		
		public string textString;


        /// <summary>
        /// Splits the specified text into lines that fit within bounds,
        /// positioned according to the specified alignment
        /// </summary>
        public static List<TextSpec> ParseText(
			string text,
			string fontName, double fontSize, FontWeight fontWeight, FontStyle fontStyle,
			Rect bounds, 
            HorizontalAlignment halign,
            VerticalAlignment valign
			) {
			var specs = new List<TextSpec>();
			Size mea = Size.Empty;
            // Null, empty or whitespace-only input yields an empty list.
            if (string.IsNullOrWhiteSpace(text)) {
                return specs;
            }
            string txt = text;
			var tb = new Extensions.FontInfo()
			{
				Family = new System.Windows.Media.FontFamily(fontName),
				Size = fontSize,
				Style = fontStyle,
				Weight = fontWeight
			};

			mea = Extensions.Measure(txt, tb);

			int lineIndex = 0;

            text = txt;
            Rect textBounds = bounds;
            double lineGap = 2.834645669291339;
            double lineHeight = mea.Height;


			double xpos = lineGap / 2;
			HorizontalAlignment ha = halign;

			double yAdjust = 0;
			// Line count is total text width over box width, rounded up: height 100, width 50,
			// text width 120 and line height 10 give 3 lines, so Center shifts by 50 - 15 = 35 and
			// Bottom by 100 - 30 = 70.
			if (lineHeight < bounds.Height) {
                VerticalAlignment va = valign;
                switch (va) {
				    case (VerticalAlignment.Center):
					    yAdjust = bounds.Height / 2 - Math.Ceiling(mea.Width / bounds.Width) * lineHeight / 2;
					    break;
                    case (VerticalAlignment.Bottom):
					    yAdjust = bounds.Height - Math.Ceiling(mea.Width / bounds.Width) * lineHeight;
					    break;
                }
            }
			while (text.Length > 0)	{
				int wrap = -1;
				Size wrapSize = Size.Empty;

				int lastFit = 0;
				Size szFit = Size.Empty;
				int index = 0;
				// A prefix is rejected only once something already fits, so each line takes at
				// least one character, even one wider than the box.
				while (index < text.Length) {
					char ch = text[index];
					if (ch == '\n' || ch == '\r')
						break;

					var txx = text.Substring(0, index + 1);
					var tbx = new Extensions.FontInfo()
					{
						Family = new System.Windows.Media.FontFamily(fontName),
						Size = fontSize,
						Style = fontStyle,
						Weight = fontWeight
					};

					Size sz = Extensions.Measure(txx, tbx);

					// remember the last whitespace as a wrap position
					if (char.IsWhiteSpace(ch)) {
						wrapSize = sz;
						wrap = index;
					}

					// if it doesn't fit...
					if (sz.Width > bounds.Width && lastFit > 0) {
						// should we wrap?
						if (wrap > -1) {
							// Wrapping keeps the whitespace on this line.
							szFit = wrapSize;
							lastFit = wrap + 1;
						}
						break;
					}

					szFit = sz;
					lastFit = index + 1;
					index++;
				}

				xpos = lineGap / 2;
				// Other alignments keep the half-lineGap inset; Center and Right use the measured
				// line width.
				switch (ha) {
					case (HorizontalAlignment.Center):
						xpos = textBounds.Width / 2 - szFit.Width / 2;
						break;
					case (HorizontalAlignment.Right):
						xpos = textBounds.Width - szFit.Width;
						break;
				}
				if (lastFit > 0) {
					string el = text.Substring(0, lastFit);
					lineIndex++;
					// lineIndex is raised first, so the first line sits one font size below the
					// top plus yAdjust.
					var tspec = new Rect(bounds.X + xpos, bounds.Y + yAdjust + fontSize * lineIndex, szFit.Width, fontSize);
					specs.Add(new TextSpec(){textRect = tspec, textString = el});
				}

				// Stops once the next line would fall below the bottom of the box.
				if (bounds.Y + fontSize * (lineIndex + 1) > bounds.Bottom)
					break;

				// TrimStart drops the wrap whitespace and any line break, so the next pass starts
				// at text.
				text = text.Substring(lastFit);
				text = text.TrimStart();
            }
			return specs;
        }
    }
}
