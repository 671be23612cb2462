/*
 * Serves strings from a length-prefixed byte table. The table is loaded once from a manifest
 * resource in the static constructor and passed through ZHY.YY.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;

/// <exclude/>
namespace A {
internal class StringTable {
	internal static readonly byte[] data;

	static StringTable () {
		if (data == null) {
			const string encodedName = "TWluZEZ1c2lvbi5FeGNlbC5XcGYk";
			byte[] nameBytes = Convert.FromBase64String (encodedName);
			string resource = Encoding.UTF8.GetString (nameBytes, 0, nameBytes.Length);

			Stream resStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (resource);
			data = ZHY.YY (97, resStream);
		}
	}

	/// <summary>
	/// offset is a byte index into data. If the top bit is clear, one byte holds the length, so
	/// 0x06 gives 6. If the top bits are 10, two bytes hold a 14-bit length, so 0x81 0x02 gives
	/// 258. If the top bits are 11, four bytes hold a 30-bit length.
	/// </summary>
	internal static string Get (int offset) {
		int length = 0;
		if ((data [offset] & 0x80) == 0) {
			length = data [offset];
			++offset;
		} else if ((data[offset] & 0x40) == 0) {
			length = (data[offset] & ~0x80) << 8;
			length |= data[offset + 1];
			offset += 2;
		} else {
			length = (data[offset] & ~0xC0) << 24;
			length |= data[offset + 1] << 16;
			length |= data[offset + 2] << 8;
			length |= data[offset + 3];
			offset += 4;
		}

		if (length < 1)
			return string.Empty;

		// length counts bytes of UTF-16 text, so 6 bytes give 3 characters. Interning makes
		// repeated lookups share one instance.
		string result = Encoding.Unicode.GetString (data, offset, length);
		return string.Intern (result);
	}
}
}
