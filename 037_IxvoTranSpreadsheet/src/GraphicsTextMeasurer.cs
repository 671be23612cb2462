/*
 * Measures plain text with GDI+ through an IGraphics, wrapping a plain Graphics in GdiGraphics
 * when given one. Each call builds and disposes its own Font and StringFormat, so the graphics is
 * the only stored state, and Dispose releases nothing. Formatted text is not supported.
 */
using IxvoTran.Drawing;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides 2D <see cref="System.Drawing.Graphics"/> surface for text measuring operations.
    /// </summary>
    internal class GraphicsTextMeasurer : ITextMeasurer
    {
        /// <summary>
        /// Constructs text measurer.
        /// </summary>
        public GraphicsTextMeasurer(IGraphics graphics)
        {
            this.graphics = graphics;
        }

        /// <summary>
        /// Constructs text measurer.
        /// </summary>
        public GraphicsTextMeasurer(Graphics graphics)
        {
            this.graphics = new IxvoTran.Drawing.GdiGraphics(graphics);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
        }

        /// <inheritdoc/>
        public Size MeasureString(string s, string fontName, float fontSize, FontStyle fontStyle, int maxWidth, bool wrapText)
        {
            Font f = new System.Drawing.Font(fontName, fontSize, fontStyle);
            var format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
            // NoWrap is set or cleared explicitly, so maxWidth acts as a wrapping width only when
            // wrapText is true.
            if (!wrapText)
                format.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
            else
                format.FormatFlags &= ~System.Drawing.StringFormatFlags.NoWrap;

            var textSize = graphics.MeasureString(s, f, maxWidth, format);
            format.Dispose();
            f.Dispose();

            // Float sizes are truncated; for example, 30.7 by 14.2 becomes 30 by 14.
            return new Size((int)textSize.Width, (int)textSize.Height);
        }

        /// <inheritdoc/>
        public Size MeasureFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, int maxWidth, bool wrapText)
        {
            // Always throws, so formatted text cannot be measured through this class.
            throw new NotSupportedException();
        }

        private IGraphics graphics;
    }
}
