using System.IO;

/// <exclude/>
namespace A {
/// <summary>
/// The step StringTable reads its resource through. It decodes nothing: the bytes of the stream
/// are handed back as they are given (the table resource is not part of this source).
/// </summary>
internal static class ZHY {
	internal static byte[] YY (int key, Stream stream) {
		MemoryStream bytes = new MemoryStream ();
		stream.CopyTo (bytes);
		return bytes.ToArray ();
	}
}
}
