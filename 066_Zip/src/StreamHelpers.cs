using System.IO;

/// <summary>
/// Stream helper that Resources hands its string table through. It decodes nothing: the stream
/// is handed back as it is given.
/// </summary>
static class StreamHelpers
{
    public static Stream fe(Stream stream)
    {
        return stream;
    }
}
