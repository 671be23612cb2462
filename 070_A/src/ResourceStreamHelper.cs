using System.IO;

/// <summary>
/// Called by ResourceStrings (utility.cs) on its packed string resource before reading it. The
/// unpacking stands nowhere in the project and is not written: the stream is handed back as given.
/// </summary>
internal static class ResourceStreamHelper
{
    public static Stream ro(Stream stream)
    {
        return stream;
    }
}
