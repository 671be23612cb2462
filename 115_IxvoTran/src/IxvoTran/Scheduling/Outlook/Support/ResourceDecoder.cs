namespace IxvoTran.Scheduling.Outlook.Support {
	/// <summary>
	/// Decoder of the assembly's hidden resources (the embedded assembly and the string table).
	/// Those resources aren't in the project, so this decodes nothing: it hands back the bytes of
	/// the stream it is given, as they are.
	/// </summary>
	internal static class ResourceDecoder {
		public static byte[] Decode(long key, System.IO.Stream stream) {
			System.IO.MemoryStream bytes = new System.IO.MemoryStream();
			stream.CopyTo(bytes);
			return bytes.ToArray();
		}
	}
}
