namespace A {
	using System.IO;

	/// <summary>
	/// Reader of the assembly's hidden resources (the string table and the embedded assembly).
	/// Their decoding is not part of this build: the stream's bytes are handed back as they are.
	/// </summary>
	internal class WUQ {
		internal static byte[] QQ(long key, Stream stream) {
			if (stream == null) {
				return null;
			}

			MemoryStream copy = new MemoryStream();
			stream.CopyTo(copy);
			return copy.ToArray();
		}
	}
}
