/*
 * Builds the content-stream bytes for one piece of text on a PDF page. The main constructor
 * registers the font with the page and has the document graphics split the text into lines and
 * rectangles. For each line it appends an opening operator block, the encoded line bytes and a
 * closing block to a shared byte list. GetContent later wraps that list, with or without the page
 * clip region, between header and footer strings formatted from those bytes. The two point-based
 * constructors force NoWrap on a copy of the format and measure the layout rectangle before
 * delegating.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace IxvoTran.Pdf
{
    /// <summary>
    /// Represents a PDF text object.
    /// </summary>
    internal class PdfText : PdfObject
    {
        private readonly PdfFont Font;
        private readonly Brush textBrush;
        private readonly StringFormat Format = StringFormat.GenericDefault;
        private readonly string Text = "";
        private readonly RectangleF[] TextRects;
        private readonly string[] TextLines;
        private readonly PdfHref Hypelink;

        /// <summary>
        /// Displays one-line of text on the page.
        /// </summary>
    
        public PdfText(PdfPage _page, Font font, Brush _brush, string s, StringFormat format, PointF pt) :
                this(_page, font, _brush, s, CloneNoWrap(format), Globals.Graphics.GetTextRect(pt.X, pt.Y, s, font, format)) { }
        /// <summary>
        /// Displays one-line of text on the page.
        /// </summary>

        public PdfText(PdfPage _page, Font font, Brush _brush, string s, StringFormat format, float x, float y) :
                this(_page, font, _brush, s, CloneNoWrap(format), Globals.Graphics.GetTextRect(x, y, s, font, format)) { }
        internal readonly RectangleF layoutRect = RectangleF.Empty;
        /// <summary>
        /// Collects the bytes for every line in order; GetContent reads it only after the
        /// constructor has filled it.
        /// </summary>
        private ArrayList _array = new ArrayList();
        public PdfText(PdfPage _page, Font font, Brush _brush, string s, StringFormat format, RectangleF _layoutRect) :
                base(PdfObjectTypeEnum.Text, _page)
        {

            // Set font, brush, size and create object string   
            Font = Page.AddFont(font, s);
            Text = s;
            Format = format;
            layoutRect = _layoutRect;
            textBrush = _brush;
            ((PdfGraphics)Document.Graphics).ParseText(font, _brush, s, format, layoutRect, ref TextRects, ref TextLines);
            for (int i = 0; i < TextLines.Length; i++)
            {
                // Moves the origin to the line's top-left corner, then scales by 1/UnitScale with
                // a negative Y factor, which flips the vertical axis; a UnitScale of 2 gives
                // factors 0.5 and -0.5.
                var textM = new Matrix(); textM.Translate(TextRects[i].Left, TextRects[i].Top); textM.Scale(1 / Globals.UnitScale, -1 / Globals.UnitScale);

                // Clones the page transform so that multiplying in the graphics transform leaves
                // the page's own matrix unchanged; both matrices are disposed once formatted.
                var tM = Page.PageTransform.Clone(); tM.Multiply(Globals.Graphics.Transform);
                bool noWrap = (format.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap;

                string cM = Globals.Graphics.GetClipPathString(true);
                // If there is no active clip path and wrapping is off, the layout rectangle
                // becomes the clip through the PDF "re W n" operators.
                if (string.IsNullOrEmpty(cM) && noWrap)
                    cM = string.Format(Globals.Helper.NumberFi, "{0} {1} {2} {3} re W n\r\n",
                        layoutRect.X, layoutRect.Y, layoutRect.Width, layoutRect.Height);

                // Composite fonts get a hex string opened with "<", and other fonts get a literal
                // string opened with "("; the matching closer is added after the bytes.
                var textOperators = string.Format(Globals.Helper, Globals.TextPatternFirst, Font.Name, Font.Size, PointF.Empty.X, PointF.Empty.Y, textBrush, Tools.EscapeString(TextLines[i]), textM, "q\r\n", "Q\r\n", tM, cM, PdfFont.TreatAsComposite(Font.Enc) ? "<" : "(");
                textM.Dispose(); tM.Dispose();

                _array.AddRange(Encoding.ASCII.GetBytes(textOperators));
                if (PdfFont.IsFontOriental(Font.Enc))
                {
                    if (PdfFont.TreatAsComposite(Font.Enc))
                    {
                        // Create glyph array for this text string.
                        var bld = new StringBuilder();
                        // Writes each glyph as four uppercase hex digits, so glyph 65 becomes
                        // "0041".
                        Array.ForEach(PdfFont.GetGlyphs(TextLines[i], font), elem => bld.AppendFormat(string.Format("{0:X4}", elem)));
                        _array.AddRange(ASCIIEncoding.ASCII.GetBytes(bld.ToString()));
                    }
                    else
                    {
                        // ONLY WORKS WITH Unicode UTF-16 Big-Endian encoding
                        // Perform standard .NET translation
                        byte[] bytes = Encoding.Convert(Font.Enc, System.Text.Encoding.BigEndianUnicode, Font.Enc.GetBytes(TextLines[i]));
                        _array.AddRange(Globals.HandleEscapeSequences(bytes));
                    }
                }
                else
                {
                    // Only code page 1250 swaps in Win1250Encoding; every other code page encodes
                    // with the font's own encoding.
                    Encoding win_encoding = (Font.Enc.CodePage == 1250 ? new Win1250Encoding() : Font.Enc);
                    _array.AddRange(Globals.HandleEscapeSequences(win_encoding.GetBytes(TextLines[i])));
                }

                textOperators = string.Format(Globals.Helper, Globals.TextPatternLast, "Q\r\n", PdfFont.TreatAsComposite(Font.Enc) ? ">" : ")");
                _array.AddRange(Encoding.ASCII.GetBytes(textOperators));

            }
            // The hyperlink is added to the page as a separate object after the text is built.
            if (Globals.Graphics.HasHyperlink)
            {
                Hypelink = new PdfHref(this, Globals.Graphics.Url);
                _page.AddObject(Hypelink);
            }
        }

        public override byte[] GetContent()
        {
            byte[] almost = null;
            // In compatibility mode the bytes are wrapped by the SHD format only, with no clip
            // region and no SH/SF pair.
            if (Globals.Graphics.KeepPostScriptCompatibility)
            {
                almost = Tools.ComposeBytes(_array.ToArray(typeof(byte)) as byte[]);
                var psc = string.Format(Globals.Helper, "{0:SHD}", almost);
                return Tools.ComposeBytes(psc);
            }
            // NoClip is false unless set, so by default the page clip region is prepended.
            if (NoClip)
                almost = Tools.ComposeBytes(_array.ToArray(typeof(byte)) as byte[]);
            else
                almost = Tools.ComposeBytes(Page.PageClipRegion, _array.ToArray(typeof(byte)) as byte[]);
            return Tools.ComposeBytes(string.Format(Globals.Helper, "{0:SH}", almost),
                almost,
                string.Format(Globals.Helper, "{0:SF}", almost));
        }

        // Force NoWrap
        private static StringFormat CloneNoWrap(StringFormat format)
        {
            // Copies the format so that adding NoWrap does not change the caller's instance.
            StringFormat tmpFormat = new StringFormat(format);
            tmpFormat.FormatFlags |= StringFormatFlags.NoWrap;
            return tmpFormat;
        }

        public bool NoClip { get; set; }
    }
}
