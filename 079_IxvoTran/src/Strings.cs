/*
 * Maps integer ids to strings read once from an embedded manifest resource. The nested table's
 * static constructor gets the resource name from DecodeString with key 0, then reads the stream
 * returned by aj.vo as consecutive length-prefixed strings. Each string is keyed by its start
 * offset plus 18, XORed with 38271.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal static class Strings
{
	public static string GetString(int id)
	{
		return ResourceTable.Instance.Get(id);
	}

	public static string DecodeString(int key)
	{
		var s = "\u0019\u0013$\t";
		var text = s.ToCharArray();
		var num = text.Length;
		while (--num >= 0)
		{
			text[num] = (char)(text[num] ^ 97 ^ key);
		}
		return new string(text);
	}

	private delegate string StringLookup(int id);

	private sealed class ResourceTable
	{
		private static readonly StringLookup lookup;
		public static readonly ResourceTable Instance;
		private Dictionary<int, string> entries;

		static ResourceTable()
		{
			lookup = new StringLookup(Strings.DecodeString);
			Instance = new ResourceTable();
		}

		private ResourceTable()
		{
			entries = new Dictionary<int, string>();
			using (Stream stream = aj.vo(Assembly.GetExecutingAssembly().GetManifestResourceStream(lookup(0))))
			{
				long length = stream.Length;
				BinaryReader reader = new BinaryReader(stream);
				// Keys come from byte offsets, so each is distinct; for example, offset 0 gives 18
				// ^ 38271 = 38253. GetString with an id that matches no offset throws
				// KeyNotFoundException from the dictionary indexer.
				while (stream.Position < length)
					entries.Add(((int)stream.Position + 18) ^ 38271, reader.ReadString());
			}
		}

		public string Get(int id)
		{
			return entries[id];
		}
	}
}
