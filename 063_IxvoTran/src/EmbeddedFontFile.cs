/// <summary>
/// Represents a embedded font file in pdf document.
/// </summary>
class EmbeddedFontFile : PdfObject
{
    private byte[] data;

    /// <summary>
    /// Initializes a new instance of the <see cref="EmbeddedFontFile"/> class.
    /// </summary>
    public EmbeddedFontFile(byte[] data, PdfDocumentWriter document)
        : base(IxvoTran.Pdf.PdfObjectTypeEnum.EmbeddedFile, document)
    {
        this.data = data;
    }

    /// <summary>
    /// Formats the object and returns a sequence of bytes representing the obect written in the pdf document.
    /// </summary>
    public override byte[] GetContent()
    {
        // The transformed data is written as hex with the separators removed, so each byte becomes
        // two characters, for example 100 bytes give 200 characters.
        var hex = System.BitConverter.ToString(PdfHelper.vs(data)).Replace(StringDecoder.aad(17893), "");

        string header =
            string.Format(StringDecoder.aad(17567), hex.Length, data.Length);

        return PdfHelper.rw(header,
                    StringDecoder.aad(18193),
                    hex,
                    StringDecoder.aad(18204)
                );
    }
}
