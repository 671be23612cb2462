/*
 * Looks up strings by integer id from a table loaded once, on first use, from an embedded resource
 * stream. The stream's name comes from Decode, and the stream is passed through ae.kg before being
 * read as a run of length-prefixed strings with BinaryReader.ReadString.
 */
using System.Reflection;
using System.IO;
using System.Collections.Generic;

internal sealed class StringResources
{
	public static string GetString(int id)
	{
		return ResourceStrings.Instance.Get(id);
	}

	public static string Decode(int key)
	{
		char[] chars = "\u001C%\u000E25".ToCharArray();
		int length = chars.Length;
		while (--length >= 0)
			chars[length] = (char)(chars[length] ^ 100 ^ key);
		return new string(chars);
	}

	private sealed class ResourceStrings
	{
		private static readonly DecodeStringDelegate decoder;
		public static readonly ResourceStrings Instance;
		private Dictionary<int, string> strings;

		static ResourceStrings()
		{
			decoder = new DecodeStringDelegate(Decode);
			Instance = new ResourceStrings();
		}

		private ResourceStrings()
		{
			Stream stream = ae.kg(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));
			long length = stream.Length;
			var reader = new BinaryReader(stream);
			strings = new Dictionary<int, string>();
			while (stream.Position < length)
			{
				// The key argument is evaluated before ReadString advances the stream, so each id
				// comes from the string's starting offset plus 16, XORed with 37135. Distinct
				// offsets give distinct ids, so Add meets no duplicate.
				strings.Add(((int)stream.Position + 16) ^ 37135, reader.ReadString());
			}
		}

		public string Get(int id)
		{
			// An id with no entry throws KeyNotFoundException.
			return strings[id];
		}
	}

	private delegate string DecodeStringDelegate(int key);
}
