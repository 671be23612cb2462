/*
 * Turns a System.Drawing font into PDF font objects. XIA measures the font, either through GDI or
 * through managed FontFamily metrics, and stores its widths, bounding box and descriptor flags.
 * GIA builds on XIA to make a two-level composite font: a top-level instance creates and registers
 * a descendant GIA and a CMap, and the descendant carries the ordering, supplement and width
 * strings and an FIA descriptor. OIA and FIA read the owning font's metrics only when their CG
 * runs, so the font must be fully measured in its constructor first. UIA loads a per-code-page
 * CMap from an embedded resource, and each class writes its output by formatting a template in CG
 * and passing the text to WSA.AZ.
 */
using System;
using System.Drawing;
using System.Text;
using IxvoTran.Pdf;
using System.Reflection;
using System.Drawing.Text;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security;

namespace A
{
    #region Fonts
	/// <summary>
	/// Measures a font and writes its font object. FirstChar, LastChar and Widths describe one run
	/// of character codes. Widths[0] belongs to FirstChar, so the array has LastChar - FirstChar +
	/// 1 entries when it is filled.
	/// </summary>
	internal class XIA : ZIA
    {
        /// <summary>
        /// Descriptor for this font. The constructor creates it for plain XIA instances. A GIA
        /// leaves it null until the descendant branch of its own constructor assigns an FIA.
        /// </summary>
        public OIA ZA;
        private readonly Encoding encoding;
        private Font systemFont;
        /// <summary>
        /// Largest absolute width value that JO sees. It is updated in JO's loops and never reset,
        /// so a second JO call on the same instance can only raise it.
        /// </summary>
        private float maxAbsWidth;
        private int[] widths;
        private int firstChar;
        /// <summary>
        /// Last character code. It is the backing value of LastChar and is set next to firstChar in
        /// both metric loaders and in JO.
        /// </summary>
        protected int BA;
        private float size;
        private UIA cMap;
        private BIA embeddedFont;
        private WSA.RSA fontMetrics;
        private string briefFontName = "";
        private string fontName = "";
        private string overrideFontFamily;
        /// <summary>
        /// Multiplier applied to Size to give Height. It stays 1 when no metric path assigns it,
        /// for example when the GDI metrics call returns zero.
        /// </summary>
        private float heightFactor = 1;
        private RectangleF fontBBox = RectangleF.Empty;
        public XIA(Font font, PIA document, Encoding encoding)
          : base(IxvoTran.Pdf.PdfObjectTypeEnum.Font, document)
        {

            // The static override is copied once per font, so changing
            // PdfGraphics.OverrideFontFamily later does not rename fonts that already exist.
            OverrideFontFamily = PdfGraphics.OverrideFontFamily;
            this.encoding = encoding;
            this.systemFont = font;
            this.size = (float)WSA.YA(font.Size, font.Unit, GraphicsUnit.Point, QIA.LZ.Unit);
            // Metrics are loaded before the descriptor is created. OIA's properties read Metrics,
            // textMetrics and FontBBox from this instance.
            this.InitializeMetrics(font);
            // A GIA skips the descriptor here because ZA would need to be an FIA for its
            // descendant. The top-level GIA gets no descriptor at all, and its own CG never uses
            // ZA.
            if (!(this is GIA))
            {
                this.ZA = new OIA(this);
            }
            if (this.ZA != null)
            {
                this.QA.ActivePage.PO((ZIA)this.ZA);
            }
        }
        public System.Text.Encoding Enc
        {
            get
            {
                return this.encoding;
            }
        }
        public Font SystemFont
        {
            get
            {
                return this.systemFont;
            }
        }
        public int[] Widths
        {
            get
            {
                return this.widths;
            }
        }
        /// <summary>
        /// Example: a heightFactor of 1.843 with a Size of 10 gives a Height of 18.43.
        /// </summary>
        public float Height
        {
            get
            {
                return this.heightFactor * Size;
            }
        }
        public int FirstChar
        {
            get
            {
                return this.firstChar;
            }
        }
        public int LastChar
        {
            get
            {
                return this.BA;
            }
        }
        public float Size
        {
            get
            {
                return this.size;
            }
        }
        public string BriefFontName
        {
            get
            {
                return this.briefFontName;
            }
        }
        public string FontName
        {
            get
            {
                return this.fontName;
            }
            set
            {
                this.fontName = value;
            }
        }
        public UIA CMap
        {
            get
            {
                return this.cMap;
            }
            set
            {
                this.cMap = value;
            }
        }
        public bool HasCMap
        {
            get
            {
                return this.cMap != null;
            }
        }
        public BIA EmbeddedFont
        {
            get
            {
                return this.embeddedFont;
            }
        }
        public bool HasEmbeddedFont
        {
            get
            {
                return this.embeddedFont != null;
            }
        }
        public WSA.RSA textMetrics
        {
            get
            {
                return this.fontMetrics;
            }
        }
        public WSA.USA Metrics
        {
            get
            {
                return this.fontMetrics.U;
            }
        }
        public RectangleF FontBBox
        {
            get
            {
                return this.fontBBox;
            }
        }
        /// <summary>
        /// Reads bit value 4 of the metrics flag word that LoadManagedMetrics builds or that the
        /// GDI call fills. The managed path clears JA first and then sets only values 1, 32 and 64,
        /// so there this is always false.
        /// </summary>
        public bool IsTrueType
        {
            get
            {
                return (this.Metrics.JA & 4) != 0;
            }
        }
        /// <summary>
        /// Builds the descriptor flag word with the PDF bit values: 1 fixed pitch, 2 serif, 4
        /// symbolic, 32 nonsymbolic, 8 script and 64 italic. Symbolic and nonsymbolic are set as
        /// exclusive alternatives. Example: a proportional, sans-serif, single-byte, non-script
        /// italic font yields 32 | 64 = 96.
        /// </summary>
        public int Flags
        {
            get
            {
                int flags = 0;
                if (this.IsFixedPitch)
                {
                    flags |= 1;
                }
                if (!this.IsSansSerif)
                {
                    flags |= 2;
                }
                if (this.IsSymbolic)
                {
                    flags |= 4;
                }
                else
                {
                    flags |= 32;
                }
                if (this.IsScript)
                {
                    flags |= 8;
                }
                if (this.systemFont.Italic)
                {
                    flags |= 64;
                }
                return flags;
            }
        }
        public bool IsBold
        {
            get
            {
                return this.systemFont.Bold;
            }
        }
        private bool IsFixedPitch
        {
            get
            {
                return (this.Metrics.JA & 1) != 1;
            }
        }
        public bool IsItalic
        {
            get
            {
                return this.systemFont.Italic;
            }
        }
        private bool IsScript
        {
            get
            {
                return (this.Metrics.JA & 64) == 64;
            }
        }
        private bool IsSansSerif
        {
            get
            {
                return (this.Metrics.JA & 32) == 32;
            }
        }
        public bool IsStrikeout
        {
            get
            {
                return this.systemFont.Strikeout;
            }
        }
        /// <summary>
        /// True when the metrics character-set field equals 2. Otherwise true only when the
        /// encoding is not single-byte, so every multi-byte encoding is reported as symbolic.
        /// </summary>
        private bool IsSymbolic
        {
            get
            {
                if (this.Metrics.IA != 2)
                {
                    return !this.encoding.IsSingleByte;
                }
                return true;
            }
        }
        public bool IsUnderline
        {
            get
            {
                return this.systemFont.Underline;
            }
        }
        public String GO(Font font)
        {
            return this.GO(font, false);
        }
        /// <summary>
        /// Builds a font name from font.Name, or from the override family when one is set. One
        /// substring of the family is replaced, and a style suffix is added after a separator only
        /// when bold, italic, underline or the size contributes. The size is font.Size in the
        /// font's own unit, not converted to points. Underline is part of the name, but strikeout
        /// is not.
        /// </summary>
        public String GO(Font font, bool includeSize)
        {
            string style = "";
            if (font == null)
            {
                throw new ArgumentNullException(QHA.U(8271));
            }
            if (font.Bold)
            {
                style += QHA.U(8324);
            }
            if (font.Italic)
            {
                style += QHA.U(8333);
            }
            if (font.Underline)
            {
                style += QHA.U(8346);
            }
            if (includeSize)
            {
                style = style + QHA.U(8365) + font.Size;
            }
            string familyName = font.Name;
            if (!string.IsNullOrEmpty(OverrideFontFamily))
            {
                familyName = OverrideFontFamily;
            }
            if (style != "")
            {
                return familyName.Replace(QHA.U(8368), QHA.U(8371)) + QHA.U(8378) + style;
            }
            return familyName.Replace(QHA.U(8368), QHA.U(8371));
        }
        /// <summary>
        /// Returns how many character codes a font in this encoding is sized for. Code pages are
        /// grouped by language family, and any page not listed gets 255. Example: CodePage 950
        /// falls in the fourth group and returns 29063.
        /// </summary>
        public static int OO(Encoding encoding)
        {
            int charCount = 255;
            switch (encoding.CodePage)
            {
                case 932:
                case 10001:
                case 50220:
                case 50221:
                case 50222:
                case 51932:
                    {
                        charCount = 6067;
                        break;
                    }

                case 936:
                case 20936:
                case 10008:
                case 50227:
                    {
                        charCount = 18964;
                        break;
                    }

                case 949:
                case 1361:
                case 10003:
                case 20833:
                    {
                        charCount = 18351;
                        break;
                    }

                case 950:
                case 10002:
                case 20000:
                case 20002:
                    {
                        charCount = 29063;
                        break;
                    }

                case 1200:
                    {
                        charCount = 10000;
                        break;
                    }

                default:
                    {
                        charCount = 255;
                        break;
                    }
            }
            return charCount;
        }
        /// <summary>
        /// Reads the glyph count from the field path O.J of the WSA.ESA value that WSA.QG returns
        /// for this device context.
        /// </summary>
        public static int OO(System.IntPtr hdc)
        {
            int glyphCount = 0;
            WSA.ESA glyphSet = WSA.QG(hdc);
            glyphCount = glyphSet.O.J;
            return glyphCount;
        }
        /// <summary>
        /// Counts glyphs for a font that is not selected anywhere yet. It borrows the shared
        /// graphics' HDC, passes a new GDI font handle to WSA.OA, reads the count, then passes back
        /// the previous object before the handle goes to WSA.FA. The HDC is released in finally
        /// even if the GDI calls throw.
        /// </summary>
        public static int OO(Font font)
        {
            IntPtr hdc = QIA.QX.GetHdc();
            int glyphCount = 0;
            try
            {
                IntPtr fontHandle = font.ToHfont();
                IntPtr oldFont = WSA.OA(hdc, fontHandle);
                WSA.ESA glyphSet = WSA.QG(hdc);
                glyphCount = glyphSet.O.J;
                WSA.OA(hdc, oldFont);
                WSA.FA(fontHandle);
            }
            finally
            {
                QIA.QX.ReleaseHdc(hdc);
            }
            return glyphCount;
        }
        public ushort[] FO(string text)
        {
            return FO(text, this.SystemFont);
        }
        /// <summary>
        /// Returns one glyph index per UTF-16 code unit of text, so a surrogate pair takes two
        /// slots. An empty string gives an empty array. The HDC is borrowed and released in the
        /// same way as in OO(Font).
        /// </summary>
        public static ushort[] FO(string text, Font font)
        {
            IntPtr hdc = QIA.QX.GetHdc();
            ushort[] glyphIndices;
            try
            {
                IntPtr fontHandle = font.ToHfont();
                IntPtr oldFont = WSA.OA(hdc, fontHandle);
                glyphIndices = new ushort[text.Length];
                WSA.JA(hdc, text, text.Length, glyphIndices, 1);
                WSA.OA(hdc, oldFont);
                WSA.FA(fontHandle);
            }
            finally
            {
                QIA.QX.ReleaseHdc(hdc);
            }
            return glyphIndices;
        }
        /// <summary>
        /// Fills the ref outputs that describe how a font is encoded for the given code page.
        /// defaultWidth is reset to 1000, except for 1251, which uses 500. glyphWidths is cleared
        /// and set again only for the 936 and 950 groups. For the four CJK groups, the vertical or
        /// horizontal encoding name is chosen by font.GdiVerticalFont. Any multi-byte page that is
        /// not listed throws ArgumentException with the code page number.
        /// </summary>
        public static void UO(Encoding encoding, Font font, ref String fontEncoding, ref String glyphWidths, ref String ordering, ref String supplement, ref int defaultWidth)
        {
            bool found = false;
            defaultWidth = 1000;
            glyphWidths = "";
            switch (encoding.CodePage)
            {
                case 936:
                case 20936:
                case 10008:
                case 50227:
                    {
                        fontEncoding = font.GdiVerticalFont ? QHA.U(1291) : QHA.U(1264);
                        ordering = QHA.U(220);
                        supplement = QHA.U(145);
                        found = true;
                        glyphWidths = QHA.U(8381);
                        break;
                    }

                case 950:
                case 10002:
                case 20000:
                case 20002:
                    {
                        fontEncoding = font.GdiVerticalFont ? QHA.U(8485) : QHA.U(8456);
                        ordering = QHA.U(148);
                        supplement = QHA.U(8514);
                        found = true;
                        glyphWidths = QHA.U(8517);
                        break;
                    }

                case 949:
                case 1361:
                case 10003:
                case 20833:
                    {
                        fontEncoding = font.GdiVerticalFont ? QHA.U(8575) : QHA.U(8548);
                        ordering = QHA.U(8602);
                        supplement = QHA.U(8615);
                        found = true;
                        break;
                    }

                case 932:
                case 10001:
                case 50220:
                case 50221:
                case 50222:
                case 51932:
                    {
                        fontEncoding = font.GdiVerticalFont ? QHA.U(8647) : QHA.U(8618);
                        ordering = QHA.U(8676);
                        supplement = QHA.U(8689);
                        found = true;
                        break;
                    }
                case 1200:
                    {
                        fontEncoding = string.Empty;
                        ordering = QHA.U(8692);
                        supplement = QHA.U(8709);
                        found = true;
                        break;
                    }
                case 1251:
                    {
                        fontEncoding = "";
                        ordering = QHA.U(8692);
                        supplement = QHA.U(8709);
                        defaultWidth = 500;
                        found = true;
                        break;
                    }
                default:
                    {
                        // For an unlisted single-byte encoding, fontEncoding becomes the
                        // encoding's BodyName unless it matches one particular name. In that case
                        // the caller's previous value is left as it was.
                        if (encoding.IsSingleByte)
                        {
                            if (encoding.BodyName.ToLower() != QHA.U(8712))
                            {
                                fontEncoding = encoding.BodyName;
                            }
                            ordering = QHA.U(8692);
                            supplement = QHA.U(8709);
                            found = true;
                        }
                        break;
                    }
            }
            if (!found)
            {
                throw new ArgumentException(string.Format(QHA.U(8729), encoding.CodePage));
            }
        }
        public string RO(Font font, string encodingName)
        {
            return this.RO(font, encodingName, false);
        }
        public string RO(Font font, string encodingName, bool includeSize)
        {
            return XIA.BO(font, encodingName, includeSize, this.OverrideFontFamily);
        }
        /// <summary>
        /// Runs UO only to get the encoding name and discards the other outputs. Like UO, it throws
        /// ArgumentException for an unsupported multi-byte encoding.
        /// </summary>
        public static string BO(Font font, Encoding encoding, bool includeSize, string overrideFamily)
        {
            string encodingName = "";
            string glyphWidths = "";
            string ordering = "";
            string supplement = "";
            int defaultWidth = 1000;
            XIA.UO(encoding, font, ref encodingName, ref glyphWidths, ref ordering, ref supplement, ref defaultWidth);
            return XIA.BO(font, encodingName, includeSize, overrideFamily);
        }
        /// <summary>
        /// Unlike GO, this takes the family from FontFamily.GetName(0) and the size from
        /// SizeInPoints. Each optional part (encoding, style, size) is inserted with its own prefix
        /// only when it is non-empty, so an empty encodingName leaves that slot blank.
        /// </summary>
        public static string BO(Font font, string encodingName, bool includeSize, string overrideFamily)
        {
            string style = "";
            string result = "";
            if (font == null)
            {
                throw new ArgumentNullException(QHA.U(8271));
            }
            if (font.Bold)
            {
                style += QHA.U(8324);
            }
            if (font.Italic)
            {
                style += QHA.U(8333);
            }
            if (font.Underline)
            {
                style += QHA.U(8346);
            }
            string familyName = font.FontFamily.GetName(0);
            if (!string.IsNullOrEmpty(overrideFamily))
            {
                familyName = overrideFamily;
            }
            result = string.Format(QHA.U(8816), new object[]
            {
                QIA.BX(familyName),
                (string.IsNullOrEmpty(encodingName)?"":(QHA.U(8365) + encodingName)),
                (string.IsNullOrEmpty(style)?"":(QHA.U(8378) + style)),
                includeSize?string.Format(QHA.U(8841),font.SizeInPoints):""
            });
            return result;
        }
        /// <summary>
        /// Fills firstChar, BA and widths from a device context that already has the scaled font
        /// selected. For a GIA the range depends on NO. Codes in QIA.OX span 1 up to the glyph
        /// count from OO(hdc). Any other encoding spans 3 to 255, which is 253 entries.
        /// </summary>
        [SecuritySafeCritical]
        public void JO(IntPtr hdc)
        {
            if (this is GIA)
            {
                this.firstChar = (NO(this.Enc) ? 1 : 3);
                this.BA = (NO(this.Enc) ? XIA.OO(hdc) : 255);
                this.widths = new int[this.LastChar - this.FirstChar + 1];
                WSA.IA(hdc, (uint)this.FirstChar, (uint)this.LastChar, null, this.widths);
                Array.ForEach<int>(this.widths, delegate(int width)
                {
                    this.maxAbsWidth = Math.Max(this.maxAbsWidth, (float)Math.Abs(width));
                });
                return;
            }
            // For non-composite fonts each width is the sum of the three fields of the WSA.TSA
            // entry for that code. Only the first field feeds maxAbsWidth.
            WSA.TSA[] abcWidths = new WSA.TSA[this.LastChar - this.FirstChar + 1];
            WSA.UA(hdc, (uint)this.FirstChar, (uint)this.LastChar, abcWidths);
            this.widths = Array.ConvertAll<WSA.TSA, int>(abcWidths, (Converter<WSA.TSA, int>)(delegate(WSA.TSA abc)
            {
                this.maxAbsWidth = Math.Max(this.maxAbsWidth, Math.Abs(abc.O));
                return (int)(abc.O + abc.U + abc.J);
            }));
        }
        /// <summary>
        /// QIA.XX selects the managed measuring path over GDI. Both paths set the name strings, the
        /// metrics record, firstChar, BA, fontBBox and heightFactor. Only the GDI path calls JO.
        /// </summary>
        [SecuritySafeCritical]
        private void InitializeMetrics(Font font)
        {
            if (QIA.XX)
            {
                LoadManagedMetrics(font);
                return;
            }
            LoadGdiMetrics(font);
        }

        private void LoadManagedMetrics(Font font)
        {
            // WSA.P is indexed further down, so it must be non-null before the lookup runs.
            if (WSA.P == null)
            {
                WSA.EG();
            }
            this.briefFontName = this.GO(font);
            this.fontName = this.GO(font, true);
            // Scaling the font to 72000 / DpiX points makes its em 1000 device units. At 96 DPI
            // the size is 750 pt, and 750 × 96 / 72 = 1000 pixels. The measured values therefore
            // come out directly in thousandths of an em.
            using (Font scaledFont = new Font(font.Name, 72000f / QA.Graphics.DpiX, font.Style, GraphicsUnit.Point))
            {
                this.fontMetrics.O = 212u;
                int emHeight = scaledFont.FontFamily.GetEmHeight(scaledFont.Style);
                // Family metrics are rescaled to 1000 units per em with integer division. Example:
                // an ascent of 1854 in a 2048-unit em gives 1854 × 1000 / 2048 = 905.
                this.fontMetrics.U.U = (this.fontMetrics.RA = (this.fontMetrics.ZA = scaledFont.FontFamily.GetCellAscent(scaledFont.Style) * 1000 / emHeight));
                this.fontMetrics.U.J = (this.fontMetrics.BA = (this.fontMetrics.XA = scaledFont.FontFamily.GetCellDescent(scaledFont.Style) * 1000 / emHeight));
                this.fontMetrics.JA = (this.fontMetrics.GA = (uint)(scaledFont.FontFamily.GetLineSpacing(scaledFont.Style) * 1000 / emHeight));
                this.fontMetrics.OA = 1000u;
                // Half of the 1000 stored in OA, which is 500. OIA reports OA as CapHeight and FA
                // as XHeight.
                this.fontMetrics.FA = this.fontMetrics.OA / 2u;
                // Italic fonts get -120 here, which OIA.ItalicAngle divides by 10 to report -12.
                this.fontMetrics.QA = ((scaledFont.Style & FontStyle.Italic) != 0 ? -120 : 0);
                IxvoTran.Pdf.FontRecord fontRecord = WSA.P[scaledFont.FontFamily.Name];
                // When the family has no record, widths stays null and firstChar and BA stay 0, so
                // the character range is empty.
                if (fontRecord != null)
                {
                    this.fontMetrics.U.P = fontRecord.MaxCharWidth;
                    this.fontMetrics.U.W = fontRecord.AveCharWidth;
                    firstChar = this.fontMetrics.U.XA = (byte)fontRecord.FirstChar;
                    BA = this.fontMetrics.U.GA = (byte)fontRecord.LastChar;
                    this.widths = fontRecord.Widths;
                }
                // The box is centred on x = 0 with left edge -MaxCharWidth and width MaxCharWidth.
                // Its height is the ascent plus line spacing minus the descent.
                this.fontBBox = new RectangleF((float)(-1 * this.fontMetrics.U.P), (float)this.fontMetrics.BA, (float)this.fontMetrics.U.P, (float)((int)this.fontMetrics.RA + (int)this.fontMetrics.JA - (int)this.fontMetrics.BA));
                this.fontMetrics.U.JA = 0;

                // A font is treated as fixed-pitch when its average and maximum widths are equal.
                // Note that IsFixedPitch tests bit 0 as clear, so the bit is set when they differ.
                if (fontMetrics.U.W != fontMetrics.U.P)
                    fontMetrics.U.JA |= 1;

                // Marks a family as sans-serif or script only when the lowercased family name
                // contains the given marker text. IsSansSerif and IsScript read these bit values.
                if (scaledFont.FontFamily.Name.ToLower().Contains(QHA.U(8870)))
                    fontMetrics.U.JA |= 32;

                if (scaledFont.FontFamily.Name.ToLower().Contains(QHA.U(8881)))
                    fontMetrics.U.JA |= 64;
                // The cast to long keeps the sum signed when the uint line spacing is added to the
                // int difference. Example: 905 - 212 + 1150 = 1843, so the factor is 1.843.
                this.heightFactor = (this.fontMetrics.RA - this.fontMetrics.BA + (long)this.fontMetrics.JA) * 0.001f;
            }
        }
        private void LoadGdiMetrics(Font font)
        {
            IntPtr hdc = IntPtr.Zero;
            IntPtr fontHandle = IntPtr.Zero;
            IntPtr oldFont = IntPtr.Zero;
            this.briefFontName = this.GO(font);
            this.fontName = this.GO(font, true);
            this.fontMetrics.O = 212u;
            // Uses the same 1000-unit em scaling as the managed path, so GDI returns metrics in
            // thousandths of an em.
            Font scaledFont = new Font(font.Name, 72000f / QA.Graphics.DpiX, font.Style, GraphicsUnit.Point);
            try
            {
                hdc = QA.Graphics.GetHdc();
                fontHandle = scaledFont.ToHfont();
                oldFont = WSA.OA(hdc, fontHandle);
                // Everything that depends on the metrics, including JO and the widths, runs only
                // when this call returns non-zero. Otherwise firstChar, BA and widths keep their
                // defaults.
                if (WSA.GA(hdc, 212, ref this.fontMetrics) != 0)
                {
                    this.firstChar = this.Metrics.XA;
                    this.BA = this.Metrics.GA;
                    this.heightFactor = (this.fontMetrics.RA - this.fontMetrics.BA + (long)this.fontMetrics.JA) * 0.001f;
                    // This box comes from the stored rectangle's first and third fields, unlike
                    // the managed path's symmetric box. Its height uses the same ascent, line
                    // spacing and descent sum as heightFactor.
                    this.fontBBox = new RectangleF((float)this.fontMetrics.UA.O, (float)this.fontMetrics.BA, (float)(this.fontMetrics.UA.J - this.fontMetrics.UA.O), (float)((int)this.fontMetrics.RA + (int)this.fontMetrics.JA - (int)this.fontMetrics.BA));
                    this.JO(hdc);
                }
                WSA.OA(hdc, oldFont);
                WSA.FA(fontHandle);
                QA.Graphics.ReleaseHdc(hdc);
            }
            finally
            {
                if (scaledFont != null)
                {
                    scaledFont.Dispose();
                }
            }
        }
        public override byte[] CG()
        {
            // Code pages 1250 and 1252 get their own encoding name. Every other single-byte page shares the
            // default one.
            string encodingName = (this.Enc.CodePage == 1250 || this.Enc.CodePage == 1252) ? QHA.U(8927) : QHA.U(8894);
            // ZA must be non-null here. For plain XIA instances the constructor guarantees this,
            // and GIA overrides CG. The embedded-font reference is added only when EmbeddedFont is
            // set.
            string content = string.Format(this.QA.V, QIA.EA, new object[]
            {
                this.FirstChar,
                this.LastChar,
                this.BriefFontName,
                this.Widths,
                this.Name,
                this.ZA.ID,
                encodingName,
                this.HasEmbeddedFont?string.Format(QHA.U(12497), this.EmbeddedFont.ID):string.Empty
            });
            if (IxvoTran.Pdf.Logger.LoggingEnabled)
            {
                if (WSA.MA(content))
                {
                    IxvoTran.Pdf.Logger.Log(QHA.U(12538));
                }
                IxvoTran.Pdf.Logger.Log(content);
            }
            return WSA.AZ(new object[]
            {
                content
            });
        }
        /// <summary>
        /// True for every multi-byte encoding, and for single-byte encodings whose code page is in
        /// QIA.OX.
        /// </summary>
        public static bool YO(Encoding encoding)
        {
            return !encoding.IsSingleByte || QIA.OX.Contains(encoding.CodePage);
        }
        /// <summary>
        /// Checks membership in the same QIA.OX set that JO uses to choose the composite font's
        /// character range.
        /// </summary>
        public static bool NO(Encoding encoding)
        {
            return QIA.OX.Contains(encoding.CodePage);
        }

        private string OverrideFontFamily
        {
            get
            {
                return this.overrideFontFamily;
            }
            set
            {
                this.overrideFontFamily = value;
            }
        }
    }
    #endregion
    #region CompositeFont
    /// <summary>
    /// Composite font built as a pair. The top-level instance (EA false) creates, registers and
    /// points WA at a descendant, and gets a CMap for the encoding. The descendant (EA true) holds
    /// the FIA descriptor and the width data. The encoding and FontName members hide XIA's, so code
    /// inside XIA, such as JO, still reads the base values.
    /// </summary>
    internal class GIA : XIA
    {
        public readonly bool EA;
        public GIA WA;
        private Encoding encoding;
        private int defaultWidth;
        private ChineseEncoder chineseEncoder;
        private string glyphWidth = "";
        public string QZ = QHA.U(12680);
        public string AZ = QHA.U(12691);
        private string fontOrdering = "";
        private string defaultFontName = "";
        private string fontEncoding = "";
        private string fontSupplement = "";
        public GIA(Font font, PIA document, bool isDescendant, Encoding encoding)
          : base(font, document, encoding)
        {
            this.EA = isDescendant;
            // The Enc setter runs UO, which fills the ordering, supplement, encoding name, width
            // string and default width. For an unsupported multi-byte encoding it throws, after
            // the base constructor has already measured the font.
            this.Enc = encoding;
            if (!this.EA)
            {
                this.QZ = QHA.U(12680);
                // Passing isDescendant as true sends the new instance down the else branch, so the
                // recursion stops after one level.
                this.WA = new GIA(font, document, true, encoding);
                this.Page.UX.O(this.WA);
                this.Page.PO(this.WA);
                this.CMap = this.QA.FA(encoding);
            }
            else
            {
                // The descendant's subtype text depends on whether the Windows code page is 1252.
                this.QZ = ((this.Enc.WindowsCodePage == 1252) ? QHA.U(12727) : QHA.U(12702));
                this.ZA = new FIA(this);
                this.QA.ActivePage.PO(this.ZA);
            }
            this.chineseEncoder = new ChineseEncoder(font);
            // Rebuilds GlyphWidth from the widths array, the number 1 and the string UO left
            // behind, so the value UO set becomes one argument of the new string.
            this.GlyphWidth = string.Format(this.QA.V, QHA.U(12752), new object[]
            {
                this.Widths,
                1,
                this.GlyphWidth
            });
        }
        /// <summary>
        /// Setting this property always re-runs UO and overwrites all five UO outputs, including
        /// any DefaultWidth or GlyphWidth assigned earlier.
        /// </summary>
        public Encoding Enc
        {
            get
            {
                return this.encoding;
            }
            set
            {
                this.encoding = value;
                XIA.UO(this.encoding, this.SystemFont, ref this.fontEncoding, ref this.glyphWidth, ref this.fontOrdering, ref this.fontSupplement, ref this.defaultWidth);
            }
        }
        public String GlyphWidth
        {
            get
            {
                return this.glyphWidth;
            }
            set
            {
                this.glyphWidth = value;
            }
        }
        public int DefaultWidth
        {
            get
            {
                return this.defaultWidth;
            }
            set
            {
                this.defaultWidth = value;
            }
        }
        public ChineseEncoder ChiEnc
        {
            get
            {
                return this.chineseEncoder;
            }
            set
            {
                this.chineseEncoder = value;
            }
        }
        public String FontOrdering
        {
            get
            {
                return this.fontOrdering;
            }
        }
        public string DefaultFontName
        {
            get
            {
                return this.defaultFontName;
            }
        }
        public String FontEncoding
        {
            get
            {
                return this.fontEncoding;
            }
        }
        public string FontSupplement
        {
            get
            {
                return this.fontSupplement;
            }
        }
        /// <summary>
        /// A non-empty DefaultFontName wins. Otherwise the name is rebuilt from the system font and
        /// FontEncoding on each read, using the override family captured in XIA's constructor.
        /// </summary>
        public string FontName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.DefaultFontName))
                {
                    return this.DefaultFontName;
                }
                return this.RO(this.SystemFont, this.FontEncoding);
            }
        }
        /// <summary>
        /// The descendant writes its ordering, supplement, descriptor ID, default width and a width
        /// array. The array is wrapped in a prefix and suffix only when GlyphWidth is non-empty.
        /// The top-level instance writes the descendant's ID, a fallback encoding name when
        /// FontEncoding is empty, and a CMap reference only when one exists.
        /// </summary>
        public override byte[] CG()
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = System.String.Empty;
            if (this.EA)
            {
                stringBuilder.AppendFormat(this.QA.V, QIA.WA, new object[]
                {
                    this.QZ,
                    this.FontName,
                    this.AZ,
                    this.FontOrdering,
                    this.FontSupplement,
                    this.ZA.ID,
                    this.DefaultWidth,
                    (string.IsNullOrEmpty(this.GlyphWidth)?"":(QHA.U(12611)+this.GlyphWidth+QHA.U(7626))),
                    ""
                });
            }
            else
            {
                object[] array = new object[5];
                array[0] = this.QZ;
                array[1] = this.WA.ID;
                array[2] = this.FontName;
                array[3] = (String.IsNullOrEmpty(this.FontEncoding) ? QHA.U(12618) : this.FontEncoding);
                array[4] = this.HasCMap ? string.Format(QHA.U(12639), this.CMap.ID) : string.Empty;
                stringBuilder.AppendFormat(this.QA.V, QIA.PA, array);
            }
            text = stringBuilder.ToString();
            if (IxvoTran.Pdf.Logger.LoggingEnabled)
            {
                if (WSA.MA(text))
                {
                    IxvoTran.Pdf.Logger.Log(QHA.U(12538));
                }
                IxvoTran.Pdf.Logger.Log(text);
            }
            return WSA.AZ(new object[]
            {
                text
            });
        }
    }
    #endregion
    #region FontDescriptor
    /// <summary>
    /// Font descriptor that keeps no metric copies of its own. Every property reads the owning XIA
    /// when it is called, so values reflect that font's state at the time CG runs.
    /// </summary>
    internal class OIA : ZIA
    {
        public readonly XIA FZ;
        public OIA(XIA font)
          : base(IxvoTran.Pdf.PdfObjectTypeEnum.FontDescription, font.QA)
        {
            if (font == null)
            {
                throw new ArgumentNullException(QHA.U(12793));
            }
            this.FZ = font;
        }
        public int Ascent
        {
            get
            {
                return this.FZ.Metrics.U;
            }
        }
        public int AvgWidth
        {
            get
            {
                return this.FZ.Metrics.W;
            }
        }
        public int CapHeight
        {
            get
            {
                return (int)this.FZ.textMetrics.OA;
            }
        }
        public int Descent
        {
            get
            {
                return this.FZ.Metrics.J;
            }
        }
        public int Flags
        {
            get
            {
                return this.FZ.Flags;
            }
        }
        public RectangleF BBox
        {
            get
            {
                return this.FZ.FontBBox;
            }
        }
        public int ItalicAngle
        {
            get
            {
                return this.FZ.textMetrics.QA / 10;
            }
        }
        public int Leading
        {
            get
            {
                // Computes the same ascent, descent and line-spacing sum as XIA's heightFactor,
                // but as an int in metric units, not scaled by 0.001.
                return this.FZ.textMetrics.RA - this.FZ.textMetrics.BA + (int)this.FZ.textMetrics.JA;
            }
        }
        public int MaxWidth
        {
            get
            {
                return this.FZ.Metrics.P;
            }
        }
        public int MissingWidth
        {
            get
            {
                return this.FZ.Metrics.P;
            }
        }
        /// <summary>
        /// Stem widths are not measured. They switch between fixed values of 72 and 144 on the
        /// system font's Bold flag, and StemV below does the same.
        /// </summary>
        public int StemH
        {
            get
            {
                if (!this.FZ.IsBold)
                {
                    return 72;
                }
                return 144;
            }
        }
        public int StemV
        {
            get
            {
                if (!this.FZ.IsBold)
                {
                    return 72;
                }
                return 144;
            }
        }
        public int XHeight
        {
            get
            {
                return (int)this.FZ.textMetrics.FA;
            }
        }
        public override byte[] CG()
        {
            return WSA.AZ(new object[]
            {
                string.Format(QIA.LZ, QIA.KA, new object[]
                {
                    this.FZ.BriefFontName,
                    this.FZ.FontBBox,
                    this.AvgWidth,
                    this.Flags,
                    this.XHeight,
                    this.CapHeight,
                    this.Ascent,
                    this.ItalicAngle,
                    this.Leading,
                    this.MaxWidth,
                    this.StemV,
                    this.Descent,
                    this.StemH,
                    this.MissingWidth
                })
            });
        }
    }
    /// <summary>
    /// Descriptor for a GIA descendant. CG casts FZ to GIA, so it only works for the descriptor
    /// GIA's constructor creates. The cast makes the GIA FontName hide the one in XIA.
    /// </summary>
    internal class FIA : OIA
    {
        public string UZ = QHA.U(12896);
        public int RZ = 34;
        public FIA(XIA font)
          : base(font)
        {
            // The font's Name replaces the field's default text as soon as the object is built.
            this.UZ = font.SystemFont.Name;
        }
        public override byte[] CG()
        {
            return WSA.AZ(new object[]
            {
                string.Format(QIA.LZ, QIA.MA, new object[]
                {
                    ((GIA)this.FZ).FontName,
                    this.Flags,
                    this.FZ.FontBBox
                })
            });
        }
    }
    #endregion
    #region CMap
    /// <summary>
    /// Holds a CMap read in full from an assembly resource whose name is built from the encoding's
    /// code page.
    /// </summary>
    internal class UIA : ZIA
    {
        private byte[] data;
        public UIA(Encoding encoding, RIA document)
          : base(IxvoTran.Pdf.PdfObjectTypeEnum.CMap, document)
        {
            // Any failure, including a missing resource that yields a null stream, is rethrown as
            // FileNotFoundException naming the code page, and the original exception is dropped.
            try
            {
                using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(QHA.U(12969), encoding.CodePage)))
                {
                    this.data = new byte[manifestResourceStream.Length];
                    manifestResourceStream.Read(this.data, 0, (int)manifestResourceStream.Length);
                }
            }
            catch (Exception)
            {
                throw new FileNotFoundException(string.Format(QHA.U(13016), encoding.CodePage));
            }
        }
        /// <summary>
        /// Writes the raw resource bytes between two formatted strings. Both strings receive the
        /// byte array as their only format argument.
        /// </summary>
        public override byte[] CG()
        {
            return WSA.AZ(new object[]
            {
                string.Format(this.QA.V, QHA.U(12943), new object[]
                {
                    this.data
                }),
                this.data,
                string.Format(this.QA.V, QHA.U(12956), new object[]
                {
                    this.data
                })
            });
        }
    }
    #endregion
}
