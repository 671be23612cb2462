/*
 * Serves numbered strings from a table built once, on first use, from an embedded resource stream;
 * GetString throws if an id is absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed partial class ResourceStrings
{
	public static string GetString(int id) => StringTable.Instance.GetString(id);
	public static string Decrypt(int dataId1)
	{
		// Each character is XORed with a fixed value and with dataId1, so the resulting resource
		// name depends on the argument.
		char[] ret = "åðÝúÝ".ToCharArray();
		int i = ret.Length;
		for (; --i >= 0;)
			ret[i] = (char)(ret[i] ^ 138 ^ dataId1);
		return new string(ret);
	}
	private sealed class StringTable
	{
		private static readonly StringDecoder decoder = new(ResourceStrings.Decrypt);
		public static readonly StringTable Instance = new();

		private Dictionary<int, string> strings;
		private StringTable()
		{
			Stream stream = ResourceStreamDecoder.Decode(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder.Invoke(0)));
			long stream_endPos = stream.Length;
			BinaryReader r = new(stream);
			strings = new Dictionary<int, string>();
			while (stream.Position < stream_endPos)
			{
				// Keys come from each string's byte offset before reading, so changing the
				// resource's layout shifts every later id.
				strings.Add(((int)stream.Position + 76) ^ 8123, r.ReadString());
			}
		}
		public string GetString(int id)
		{
			return strings[id];
		}
	}
	private delegate string StringDecoder(int i);
}
