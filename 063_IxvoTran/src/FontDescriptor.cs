using System;
using IxvoTran.Pdf;
using IxvoTran.Drawing;
using SystemFont = System.Drawing.Font;

/// <summary>
/// This class is designated to write the font descriptor object.
/// </summary>
class FontDescriptor : FontDescriptor2
{
    /// <summary>
    /// Gets the base font name.
    /// </summary>
    public string BaseFontName = StringDecoder.aad(17712);

    /// <summary>
    /// Gets the flags of the description.
    /// </summary>
    public int DefaultFlags = 34;//32 nonsymbolic+2 serif

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="font">The <see cref="PdfFont"/> this descriptor belongs to.</param>
    public FontDescriptor(PdfFont font) : base(font)
    {
        // Replaces the initial default with the actual system font name; GetContent writes the
        // owning FontResource's FontName, not this field.
        BaseFontName = font.SystemFont.Name;
    }

    /// <summary>
    /// Writes the object as an array of bytes.
    /// </summary>
    public override byte[] GetContent()
    {
        string embedFontFile = "";
        // Looked up at write time, so all descriptors of fonts that resolve to the same file share
        // one embedded file object.
        EmbeddedFontFile file = document.GetFont(Font.SystemFont);
        if (file != null)
            embedFontFile = string.Format(StringDecoder.aad(17872), file.ID);

        // The cast assumes the owning font is a FontResource; any other PdfFont gives null here
        // and FontName throws.
        return PdfHelper.rw(string.Format(PdfGlobals.es, PdfGlobals.dq, (Font as FontResource).FontName, Flags, Font.FontBBox,
            embedFontFile));
    }
}
