using System.IO;

/// <summary>
/// Written from its caller (StringDecoder.StringTable): the transform applied to the packed
/// string table resource before it is read. The table is hidden (see DEVELOPING.md, hidden
/// strings): this decodes nothing and hands back the stream it is given.
/// </summary>
internal static class ResourceDecompressor
{
	public static Stream Decompress(Stream stream)
	{
		return stream;
	}
}
