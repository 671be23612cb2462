using System.IO;

/// <summary>
/// Decoder of the embedded, packed resource stream that StringResources reads. The packing is
/// hidden and not rebuilt here: the stream is handed back as it is given (the resource itself is
/// absent, so GetManifestResourceStream gives null and StringResources fails where it reads it).
/// </summary>
internal static class StreamDecoder
{
    // ---------------------------------------------------------------------------
    public static Stream Decode(Stream stream)
    {
        return stream;
    }
}
