using System.IO;

namespace Converters
{
	/// <summary>
	/// Written from its caller (StringTable): the transform applied to the packed string table
	/// resource before it is read. The table is hidden (see DEVELOPING.md, hidden strings): this
	/// decodes nothing and hands back the bytes it is given, null for a missing resource.
	/// </summary>
	internal static class Decompressor
	{
		internal static byte[] Decompress(long key, Stream stream)
		{
			if (stream == null)
				return null;
			MemoryStream bytes = new MemoryStream();
			stream.CopyTo(bytes);
			return bytes.ToArray();
		}
	}
}
