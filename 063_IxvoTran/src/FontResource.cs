using System.Drawing;
using System.Text;
using IxvoTran.Drawing;
using IxvoTran.Pdf;
using SystemFont = System.Drawing.Font;

/// <summary>
/// Represents a base font in the pdf document.
/// </summary>
internal class FontResource : PdfFont
{
    /// <summary>
    /// Gets a value indicating whether the font is actually Type0 font with encoding IdentityH, composed of 2 and not 1 byte per character.
    /// </summary>
    public readonly bool IsDescendant;

    /// <summary>
    /// Gets the Type0 font, composed of this Type1 font. 
    /// </summary>
    public FontResource DescendantFont;

    /// <summary>
    /// Gets or sets the encoding of the font.
    /// </summary>
    public System.Text.Encoding Encoding
    {
        get { return encoding; }
        set
        {
            encoding = value;
            // Every assignment re-derives the font encoding, glyph widths, ordering, supplement
            // and default width from the new encoding and the system font, so setting this
            // property overwrites all of those fields.
            PdfFont.GetVerticalFontSettings(encoding, SystemFont, ref fontEncoding, ref glyphWidth, ref fontOrdering, ref fontSupplement, ref defaultWidth);
        }
    }
    private System.Text.Encoding encoding;

    /// <summary>
    /// Gets or sets a string representing list of Unicode Numbers of characters in the font,
    /// divided by new line character.
    /// </summary>
    public string GlyphWidth
    {
        get { return glyphWidth; }
        set { glyphWidth = value; }
    }
    private string glyphWidth = "";

    /// <summary>
    /// Gets or sets a integer representing default width of character in the font.
    /// </summary>
    public int DefaultWidth
    {
        get { return defaultWidth; }
        set { defaultWidth = value; }
    }
    private int defaultWidth;

    /// <summary>
    /// Gets the subtype of the font.
    /// </summary>
    public string Subtype = StringDecoder.aad(18079);

    /// <summary>
    /// Gets the registry of the font.
    /// </summary>
    public string Registry = StringDecoder.aad(18081);

    /// <summary>
    /// Gets the chinese font encoder
    /// </summary>
    public ChineseEncoder ChineseEncoder
    {
        get { return chineseEncoder; }
        set { chineseEncoder = value; }
    }
    private ChineseEncoder chineseEncoder;

    /// <summary>
    /// Gets the Ordering portion of CIDSystemInfo dictionary.
    /// </summary>
    public string FontOrdering
    {
        get { return fontOrdering; }
    }
    private string fontOrdering = "";

    /// <summary>
    /// Gets the base font.
    /// </summary>
    public string DefaultFontName
    {
        get { return defaultFontName; }
    }
    private string defaultFontName = "";

    /// <summary>
    /// Gets the encoding of this font.
    /// </summary>
    public string FontEncoding
    {
        get { return fontEncoding; }
    }
    private string fontEncoding = "";

    /// <summary>
    /// Gets the Supplement portion of CIDSystemInfo dictionary.
    /// </summary>
    public string FontSupplement
    {
        get { return fontSupplement; }
    }
    private string fontSupplement = "";

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    /// <param name="font">The base font.</param>
    /// <param name="page">The <see cref="PdfPage"/> this font belongs to.</param>
    /// <param name="isDescendant">A <see cref="System.Boolean"/> representing whether or not this is a Type0 font.</param>
    /// <param name="textEncoding">The font encoding.</param>
    public FontResource(SystemFont font, PdfPage page, bool isDescendant, System.Text.Encoding textEncoding) : base(font, page, textEncoding)
    {
        IsDescendant = isDescendant;
        // Goes through the property setter rather than the field, so the derived CIDSystemInfo
        // values are filled in before the descendant font or descriptor below read them.
        Encoding = textEncoding;

        // A non-descendant instance is the Type0 parent; it creates exactly one descendant
        // (constructed with isDescendant true, so the recursion stops after one level) and
        // registers it with the page's fonts and objects.
        if (!IsDescendant)
        {
            Subtype = StringDecoder.aad(18079);
            DescendantFont = new FontResource(font, page, true, textEncoding);
            Page.Fonts.il(DescendantFont);
            Page.AddObject(DescendantFont);

            // GetCMap returns null for non-CJK encodings, so CMap stays unset for Western text and
            // GetContent then leaves out the CMap reference.
            base.CMap = document.GetCMap(textEncoding);
        }
        else
        {
            // Only the descendant gets a descriptor; code page 1252 selects a different subtype
            // from every other encoding.
            Subtype = textEncoding.WindowsCodePage == 1252 ? StringDecoder.aad(18100) : StringDecoder.aad(18091);
            Descriptor = new FontDescriptor(this);
            // The descriptor is registered on the document's active page, not on the page passed
            // in, so both refer to the same page only when that page is active.
            document.ActivePage.AddObject(Descriptor);
        }

        chineseEncoder = new ChineseEncoder(font);

        // Runs after the encoding setter has filled GlyphWidth, so the widths are formatted
        // together with that derived list instead of replacing it.
        GlyphWidth = string.Format(document.context, StringDecoder.aad(18113), Widths, 1, GlyphWidth);
    }


    /// <summary>
    /// Gets the name of the base font.
    /// </summary>
    public string FontName
    {
        get
        {
            // An explicit default name wins; an empty one falls back to a name built from the
            // system font and its encoding.
            string baseFontName = DefaultFontName;
            if (!string.IsNullOrEmpty(baseFontName))
                return baseFontName;

            return BuildFontSpec(SystemFont, FontEncoding);
        }
    }

    /// <summary>
    /// Formats the object and returns a sequence of bytes representing the obect written in the pdf document.
    /// </summary>
    public override byte[] GetContent()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string result = string.Empty;

        // The descendant writes its CIDSystemInfo, descriptor reference and widths; the parent
        // writes only a reference to its descendant plus optional encoding and CMap.
        if (IsDescendant)
        {
            sb.AppendFormat(document.context, PdfGlobals.dm,
                    Subtype,
                    FontName,
                    Registry,
                    FontOrdering,
                    FontSupplement,
                    Descriptor.ID,
                    DefaultWidth,
                    string.IsNullOrEmpty(GlyphWidth) ? "" : StringDecoder.aad(18138) + GlyphWidth + StringDecoder.aad(18148),
                    "");
        }
        else
        {
            sb.AppendFormat(document.context, PdfGlobals.dn,
                Subtype,
                DescendantFont.ID,
                FontName,
                string.IsNullOrEmpty(FontEncoding) ? StringDecoder.aad(18170) : FontEncoding,
                HasCMap ? string.Format(StringDecoder.aad(16650), CMap.ID) : string.Empty
                );
        }

        result = sb.ToString();
        if (Logger.LoggingEnabled)
        {
            // The extra log line is written only when the content check succeeds; the content
            // itself is logged either way.
            if (PdfHelper.rs(result))
                Logger.Log(StringDecoder.aad(17182));
            Logger.Log(result);
        }

        return PdfHelper.rw(result);
    }
}
