using System;

/// <summary>
/// Represents a CMap in the pdf document.
/// </summary>
class EmbeddedCMap : PdfObject
{
    private byte[] data;

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public EmbeddedCMap(System.Text.Encoding encoding, PdfDocumentWriter document)
        : base(IxvoTran.Pdf.PdfObjectTypeEnum.CMap, document)
    {
        try
        {
            // The CMap is read from a resource named after the code page, so each supported CJK
            // encoding needs its own embedded resource.
            using (var stream = System.Reflection.Assembly.GetExecutingAssembly().
                GetManifestResourceStream(string.Format(StringDecoder.aad(17736), encoding.CodePage)))
            {
                data = new byte[stream.Length];
                // A single Read is assumed to fill the buffer; this holds for manifest resource
                // streams, which are in memory.
                stream.Read(data, 0, (int)stream.Length);
            }
        }
        catch (Exception)
        {
            // Any failure, including a missing resource where the stream is null, is reported as a
            // file-not-found naming the code page.
            throw new System.IO.FileNotFoundException(string.Format(StringDecoder.aad(16538), encoding.CodePage));

        }
    }

    /// <summary>
    /// Formats the object and returns a sequence of bytes representing the obect written in the pdf document.
    /// </summary>
    public override byte[] GetContent()
    {
        return PdfHelper.rw(string.Format(document.context, StringDecoder.aad(17175), data),
            data,
            string.Format(document.context, StringDecoder.aad(19929), data));
    }
}
