using System.IO;

/// <summary>
/// The decoder that StringResources passes its packed string table through. The table is not part
/// of this source, so it decodes nothing: it hands back the stream it is given.
/// </summary>
internal static class StreamDecoder
{
    public static Stream Decode(Stream stream)
    {
        return stream;
    }
}
