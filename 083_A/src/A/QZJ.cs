using System.IO;

namespace A
{
	/// <summary>
	/// The unpacker that StringTable hands its resource stream to. The packed form is hidden, so
	/// this decodes nothing: it hands back the bytes of the stream as they are.
	/// </summary>
	internal static class QZJ
	{
		internal static byte[] JJ(int key, Stream stream)
		{
			MemoryStream bytes = new MemoryStream();
			stream.CopyTo(bytes);
			return bytes.ToArray();
		}
	}
}
