using System.IO;

/// <summary>
/// The unpacking step StringResources reads its string table through. The table's resource isn't
/// in the project (hidden strings), so this decodes nothing: it hands back the stream it is given.
/// </summary>
internal static class ag
{
    public static Stream kq(Stream stream)
    {
        return stream;
    }
}
