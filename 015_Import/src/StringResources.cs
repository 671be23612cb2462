/*
 * Looks up strings by integer id in a table that is built once, when first used. The static
 * constructor builds that table from an embedded resource stream. The stream holds length-prefixed
 * strings one after another, and each string's key comes from its byte offset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

internal sealed class StringResources
{ 
	public static string GetString( int key )
	{ 
		return StringTable.Instance.Lookup( key );
	}
	
	public static string DecodeString(int key)
	{
		var enc = "6/\t\r.";
		var chars = enc.ToArray();
		for (int c = chars.Length; --c >= 0; )
			chars[c] = (char)(chars[c] ^ 125 ^ key);
		return new string(chars);
	}

	delegate string StringDecoder(int p0);

	sealed class StringTable
	{
		static readonly StringDecoder _decoder;

		public static readonly StringTable Instance;

		Dictionary<int, string> _dict;

		/// <summary>
		/// The decoder must be set before Instance is built, because the constructor calls it.
		/// </summary>
		static StringTable()
		{
			_decoder = new StringDecoder(DecodeString);
			Instance = new StringTable();
		}

		private StringTable()
		{
			var stream = t.dp(Assembly.GetExecutingAssembly().GetManifestResourceStream(_decoder(0)));
			long end = stream.Length;
			var reader = new BinaryReader(stream);
			_dict = new Dictionary<int, string>();

			while(stream.Position < end)
				_dict.Add(((int)stream.Position + 93) ^ 36460, reader.ReadString());
		}

		public string Lookup(int id)
		{
			// Ids absent from the table throw KeyNotFoundException.
			return _dict[id];
		}
	}
}
