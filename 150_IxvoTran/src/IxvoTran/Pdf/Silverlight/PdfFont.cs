using System;
using System.Xml.Serialization;
using System.Windows;
using App.Pdf;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// Represents a point.
    /// </summary>
    [XmlRoot("POINT")]
    public struct POINT
    {
        /// <summary>
        /// Specifies the x-coordinate of the point.
        /// </summary>
        public int x;
        /// <summary>
        /// Specifies the y-coordinate of the point.
        /// </summary>
        public int y;

        /// <summary>
        /// Constructs new POINT instance.
        /// </summary>
        /// <param name="X">X-coordinate.</param>
        /// <param name="Y">Y-coordinate.</param>
        public POINT(int X, int Y)
        {
            x = X;
            y = Y;
        }
        /// <summary>
        /// Constructs new POINT instance.
        /// </summary>
        public POINT(int lParam)
        {
            // The low 16 bits become x, always 0 to 65535. The high bits become y through an
            // arithmetic shift, so y keeps the sign. For example, 0x00030002 gives x = 2, y = 3.
            x = lParam & 65535;
            y = lParam >> 16;
        }
    }
    /// <summary>
    /// Summary for class PdfFont.
    /// </summary>
    [XmlRoot("PdfFont")]
    public class PdfFont:PdfObject
    {
        /// <summary>
        /// Text metric values.
        /// </summary>
        [XmlElement("OulineMetric", typeof(OUTLINETEXTMETRIC))] public OUTLINETEXTMETRIC TextMetrics;
        [XmlIgnore] Rect? _bbox;
        [XmlIgnore] PdfFontDescriptor _fontDescriptor;
        float _XSize;

        #region Constructor
        /// <summary>
        /// Constructs new PdfFont instance.
        /// </summary>
        public PdfFont() : this(string.Empty) { }
        /// <summary>
        /// Constructs new PdfFont instance.
        /// </summary>
        /// <param name="FontName">Font name.</param>
        public PdfFont(string FontName) : this(FontName, null) { }
        /// <summary>
        /// Constructs new PdfFont instance.
        /// </summary>
        /// <param name="FontName">font name.</param>
        /// <param name="_page">Page to use.</param>
        public PdfFont(string FontName, PdfPage _page) : base(PdfObjectTypeEnum.Font, _page)
        {
            this.FontName = FontName;
            this.Page = _page;
            // The pitch-and-family bits are rebuilt here from the name and the metrics held at
            // construction. Replacing TextMetrics afterwards replaces these bits too.
            this.TextMetrics.otmTextMetrics.tmPitchAndFamily = 0;
            // Bit 1 is set when the average and maximum widths are equal.
            if (this.TextMetrics.otmTextMetrics.tmAveCharWidth == this.TextMetrics.otmTextMetrics.tmMaxCharWidth)
                this.TextMetrics.otmTextMetrics.tmPitchAndFamily |= 1;
            // Bits 32 and 64 come only from substrings of the lowercased name. IsSansSerif and
            // IsScript later test them.
            if (FontName.ToLower().Contains(StringPool.ReadString(3852)))
                this.TextMetrics.otmTextMetrics.tmPitchAndFamily |= 32;
            if (FontName.ToLower().Contains(StringPool.ReadString(3863)))
                this.TextMetrics.otmTextMetrics.tmPitchAndFamily |= 64;
        }
        /// <summary>
        /// Returns the cloned copy of this object.
        /// </summary>
        /// <returns>The cloned PdfFont instance.</returns> 
        public PdfFont Clone()
        {
            // The clone is built without a page, so it has no descriptor until Page is set on it.
            PdfFont oPdfFont = new PdfFont(FontName);
            // The Widths array is shared, not copied, so changing an entry affects both fonts.
            oPdfFont.Widths = this.Widths;
            oPdfFont.Bold = this.Bold;
            oPdfFont.Italic = this.Italic;
            oPdfFont.Strikeout = this.Strikeout;
            oPdfFont.Underline = this.Underline;
            oPdfFont.Size = this.Size;
            // This overwrites the pitch-and-family bits the constructor just derived with the
            // source font's bits.
            oPdfFont.TextMetrics = this.TextMetrics;
            return oPdfFont;
        }
        #endregion

        #region Properties

        #region public properties
        /// <summary>
        /// Character widths of the font.
        /// </summary>
        [XmlArray("Widths")]
        [XmlArrayItem("WidthsRecord", typeof(int))]
        public int[] Widths { get; set; }

        /// <summary>
        /// Height of the font.
        /// </summary>
        [XmlIgnore]
        public float Height { get { return FontFactorOfAscentMinusDescent * Size; } }


        [XmlIgnore]
        private float FontFactorOfAscentMinusDescent
        {
            // Metrics are in 1/1000 em units, so the sum is scaled to a per-point factor. For
            // example, ascent 900, descent -200 and gap 100 give 1.2. At Size 10 that makes Height
            // 12.
            get { return ((int)this.TextMetrics.otmMacAscent - (int)this.TextMetrics.otmMacDescent + this.TextMetrics.otmMacLineGap) * 0.001f; }
        }

        /// <summary>
        /// The first character in a font metrics.
        /// </summary>
        [XmlIgnore]
        public int FirstChar
        {
            get
            {
                return this.TextMetrics.otmTextMetrics.tmFirstChar;
            }
        }
        /// <summary>
        /// The last character in a font metrics.
        /// </summary>
        [XmlIgnore]
        public int LastChar
        {
            get
            {
                return this.TextMetrics.otmTextMetrics.tmLastChar;
            }
        }
        /// <summary>
        /// The average character width of a font.
        /// </summary>
        [XmlIgnore]
        public int AveCharWidth
        {
            get
            {
                return this.TextMetrics.otmTextMetrics.tmAveCharWidth;
            }
        }
        /// <summary>
        /// The maximum character width for a font.
        /// </summary>
        [XmlIgnore]
        public int MaxCharWidth
        {
            get
            {
                return this.TextMetrics.otmTextMetrics.tmMaxCharWidth;
            }
        }
               

        /// <summary>
        /// Font size.
        /// </summary>
        [XmlIgnore]
        public float Size
        {
            get
            {
                return _XSize;
            }
            set
            {
                // Size only scales Height. The cached FontBBox does not depend on it.
                _XSize = value;                
            }
        }
        /// <summary>
        /// The same as FontName property. 
        /// </summary>
        [XmlIgnore]
        public string BriefFontName { get { return FontName; } }
        /// <summary>
        /// Font name.
        /// </summary>
        [XmlAttribute("FontName")] public string FontName { get; set; }
        /// <summary>
        /// PDF font name.
        /// </summary>
        [XmlIgnore]
        public string PdfFontName
        {
            get
            {
                System.Text.StringBuilder pdfFontName = new System.Text.StringBuilder();
                pdfFontName.Append(FontName.Replace(StringPool.ReadString(2452), StringPool.ReadString(3768)));
                // Strikeout never changes the name. The style parts are always appended in the
                // order bold, italic, underline.
                if (this.Bold || this.Italic || this.Underline)
                {
                    pdfFontName.Append(StringPool.ReadString(3775));
                    if (this.Bold)
                        pdfFontName.Append(StringPool.ReadString(3778));
                    if (this.Italic)
                        pdfFontName.Append(StringPool.ReadString(3787));
                    if (this.Underline)
                        pdfFontName.Append(StringPool.ReadString(3800));
                }
                return pdfFontName.ToString();
            }
        }
        /// <summary>
        /// Indicates whether the font is bold or not.
        /// </summary>
        [XmlAttribute("Bold")]
        public bool Bold { get; set; }
        /// <summary>
        /// Indicates whether the font is italic or not.
        /// </summary>
        [XmlAttribute("Italic")]
        public bool Italic { get; set; }
        /// <summary>
        /// Indicates whether the font is strikeout or not.
        /// </summary>
        [XmlAttribute("Strikeout")]
        public bool Strikeout { get; set; }
        /// <summary>
        /// Indicates whether the font is underline or not.
        /// </summary>
        [XmlAttribute("Underline")]
        public bool Underline { get; set; }
        /// <summary>
        /// Text metric for a font.
        /// </summary>
        [XmlIgnore]
        public TEXTMETRIC Metrics
        {
            get
            {
                return this.TextMetrics.otmTextMetrics;
            }
        }

        /// <summary>
        /// Bounding rectangle of fonts.
        /// </summary>
        [XmlIgnore]
        public Rect FontBBox
        {
            get
            {
                // The box is computed on first read and cached. Later changes to TextMetrics or
                // its widths do not update it.
                if (!this._bbox.HasValue)
                    this._bbox = new Rect((-1 * (int)this.TextMetrics.otmTextMetrics.tmMaxCharWidth), this.TextMetrics.otmMacDescent, this.TextMetrics.otmTextMetrics.tmMaxCharWidth, (this.TextMetrics.otmMacAscent + (int)this.TextMetrics.otmMacLineGap - this.TextMetrics.otmMacDescent));
                return this._bbox.Value;
            }            
        }

        [XmlIgnore]
        public int Flags
        {
            get
            {
                // The bits follow the PDF font descriptor flags. Exactly one of 4 and 32 is always
                // set, since a font is either symbolic or not. For example, a non-symbolic serif
                // italic font gives 2 | 32 | 64 = 98.
                int flags = 0;
                if (this.IsFixedPitch)
                    flags |= 1;
                if (!this.IsSansSerif)
                    flags |= 2;
                if (this.IsSymbolic)
                    flags |= 4;
                else
                    flags |= 32;
                if (this.IsScript)
                    flags |= 8;
                if (this.Italic)
                    flags |= 64;

                return flags;
            }
        }

        /// <summary>
        /// Checks whether the font is Bold, if yes, return value "true"
        /// </summary>
        [XmlIgnore]
        public bool IsBold
        {
            get
            {
                return this.Bold;
            }
        }
        /// <summary>
        /// Checks whether the font is FixedPitch
        /// </summary>
        [XmlIgnore]
        bool IsFixedPitch
        {
            get
            {
                TEXTMETRIC textmetrics = this.Metrics;
                // The fixed-pitch flag is reported when bit 1 is clear, so the test reads the bit
                // inverted.
                return (textmetrics.tmPitchAndFamily & 1) != 1;
            }
        }
        /// <summary>
        /// Checks whether the font is Italic, if yes, return value "true"
        /// </summary>
        [XmlIgnore]
        public bool IsItalic
        {
            get
            {
                return this.Italic;
            }
        }
        /// <summary>
        /// Checks whether the font is a script font and returns "true" if it is
        /// </summary>
        [XmlIgnore]
        bool IsScript
        {
            get
            {
                TEXTMETRIC textmetrics = this.Metrics;
                return (textmetrics.tmPitchAndFamily & 64) == 64;
            }
        }
        /// <summary>
        /// Checks whether the font is sans serif and returns "true" if it is
        /// </summary>
        [XmlIgnore]
        bool IsSansSerif
        {
            get
            {
                TEXTMETRIC textmetrics = this.Metrics;
                return (textmetrics.tmPitchAndFamily & 32) == 32;
            }
        }
        /// <summary>
        /// Checks whether the font is Strikeout, if yes, return value "true"
        /// </summary>
        [XmlIgnore]
        public bool IsStrikeout
        {
            get
            {
                return this.Strikeout;
            }
        }
        /// <summary>
        /// Determines whether the font's character set is symbolic
        /// </summary>
        [XmlIgnore]
        bool IsSymbolic
        {
            get
            {
                return this.Metrics.tmCharSet == 2;
            }
        }
        /// <summary>
        /// Checks whether the font is Underline, if yes, return value "true"
        /// </summary>
        [XmlIgnore]
        public bool IsUnderline
        {
            get
            {
                return this.Underline;
            }
        }
        #endregion

        #region overridden properties
        /// <summary>
        /// Represents the page, the current font belongs to.
        /// </summary>
        [XmlIgnore]
        public new PdfPage Page
        {
            get
            {
                return base.Page;
            }
            set
            {
                base.Page = value;
                if (value != null)
                {
                    // Every non-null assignment builds a new descriptor and adds it to the
                    // document's current page, which need not be the page just assigned. Setting
                    // Page twice registers two descriptors. Only the latest one is referenced by
                    // GetContent.
                    this._fontDescriptor = new PdfFontDescriptor(this);
                    this.Document.CurrentPage.AddObject(this._fontDescriptor);
                }
            }
        }

        #endregion

        #endregion

        #region overriden methods

        /// <summary>
        /// Returns the font dictionary in byte array format
        /// </summary>
        /// <returns></returns>        
        public override byte[] GetContent()
        {
            // GetContent reads _fontDescriptor.ID, so Page must have been set to a non-null value
            // first.
            string encoding = StringPool.ReadString(3819);
            return Extensions.ComposeBytes(new object[] {
                string.Format(PdfDocument.formatter, Const.FontPattern, FirstChar, LastChar, this.PdfFontName, Widths, this.PdfFontName, this._fontDescriptor.ID, encoding) });
        }
        #endregion
    }
}
