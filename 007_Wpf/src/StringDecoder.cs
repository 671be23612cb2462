/*
 * Loads a table of strings once, on the first call to GetString or Lookup, from a compressed
 * manifest resource whose name DecodeString yields for index 0. Each key comes from a string's
 * position in the decompressed stream, and lookups return the stored string.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

// Decompress strings embedded as binary resource
internal sealed class StringDecoder
{
	private delegate string DecodeDelegate(int index);

	private sealed class StringTable
	{
		static readonly DecodeDelegate decoder;

		public static readonly StringTable Instance;

		Dictionary<int, string> strings;

		static StringTable()
		{
			// Assigned before Instance because the instance constructor calls decoder.
			decoder = new DecodeDelegate(StringDecoder.DecodeString);
			Instance = new StringTable();
		}

		private StringTable()
		{
			Stream stream = ResourceDecompressor.Decompress(Assembly.GetExecutingAssembly()
				.GetManifestResourceStream(decoder(0)));
			long length = stream.Length;
			BinaryReader reader = new BinaryReader(stream);
			strings = new Dictionary<int, string>();
			while (stream.Position < length)
			{
				// The key uses the position before ReadString advances the stream, and a repeated
				// key makes Add throw.
				strings.Add((int)stream.Position +
					((125658014 - 208828996 + 83171030 >> 4) << 5) ^
					- ( ~ -1040352682 + -508598251) - -531775749,
					reader.ReadString());
			}
		}

		public string Find(int index)
		{
			// An unknown index throws KeyNotFoundException.
			return strings[index];
		}
	}

	public static string GetString(int a)
	{
		return StringTable.Instance.Find(a);
	}

	public static string Lookup(int a)
	{
		return GetString(a);
	}

	public static string DecodeString(int a)
	{
		char[] chars = "2\x0015.\0%".ToCharArray();
		int i = chars.Length;
		while (-1 < --i)
		{
			chars[i] = (char)(chars[i] ^
				((924877520 >> 3) ^ 115609613) ^ a);
		}
		return new string(chars);
	}
}
