/*
 * Maps integer ids to strings that are read once from an embedded manifest resource. The resource
 * name comes from DecryptString(0) through the decoder delegate, and the stream passes through
 * StreamUnwrapper. Strings are read in order, and each one is keyed by its start offset plus 40,
 * XORed with 11817. An unknown id makes the dictionary lookup throw KeyNotFoundException.
 */
using System.Collections.Generic;
using IO = System.IO;
using Strings = System.Collections.Generic.Dictionary<int, string>;

/// <summary>
/// Provides access to resources.
/// </summary>
internal sealed class StringResources
{
	public static string GetString(int id)
	{
		return ResourceTable.Instance.Lookup(id);
	}

	public static string DecryptString(int key)
	{
		// Each character of the fixed string is XORed with 122 and with key.
		char[] d = "\u0016<<(".ToCharArray();
		int i = d.Length;
		while (--i >= 0)
			d[i] = (char)(d[i] ^ 122 ^ key);
		return new string(d);
	}

	public StringResources()
	{
	}

	private sealed class ResourceTable
	{
		/// <summary>
		/// Declared before Instance because static fields are initialized in textual order, and the
		/// ResourceTable constructor uses decoder.
		/// </summary>
		private static readonly StringDecoder decoder = new StringDecoder(DecryptString);

		public static readonly ResourceTable Instance = new ResourceTable();

		private Strings strings;

		private ResourceTable()
		{
			IO.Stream s = StreamUnwrapper.Unwrap(System
				.Reflection.Assembly.GetExecutingAssembly()
				.GetManifestResourceStream(decoder(0)));
			IO.BinaryReader reader = new IO.BinaryReader(s);

			long end = s.Length;
			strings = new Strings();

			while (s.Position < end)
				strings.Add(((int)s.Position + 40) ^ 11817, reader.ReadString());
		}

		public string Lookup(int id)
		{
			return strings[id];
		}
	}

	private delegate string StringDecoder(int key);
}
