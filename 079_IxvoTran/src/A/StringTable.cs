/*
 * Loads one embedded resource in the static constructor and serves strings from it by byte offset.
 * The resource name is stored as Base64 and turned back into UTF-8 text before lookup. IRL.YY
 * turns the resource stream into the byte array that every Get call reads.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace A
{
	/// <summary>
	/// Reads strings from the embedded string table.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	class StringTable
	{
		internal static readonly byte[] data = null;
		static StringTable()
		{
			if (StringTable.data == null)
			{
				string encResName = "TWluZEZ1c2lvbi5Tdmck";
				byte[] bytes = Convert.FromBase64String(encResName);
				encResName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream v = Assembly.GetExecutingAssembly().GetManifestResourceStream(encResName);
                StringTable.data = IRL.YY(97, v);
			}
		}

		/// <summary>
		/// Offset must point at a length prefix. A clear top bit means a one-byte length (0–127).
		/// Top bits 10 mean a 14-bit length over two bytes: 0x81 0x02 gives 258. Top bits 11 mean a
		/// 30-bit length over four bytes. The length counts bytes of UTF-16 text, so 258 bytes is
		/// 129 characters. A zero length returns string.Empty; other results are interned.
		/// </summary>
		internal static string Get(int offset)
		{
			int length = 0;
			if ((StringTable.data[offset] & 0x80) == 0)
			{
				length = StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 0x40) == 0)
			{
				length = (StringTable.data[offset] & ~0x80) << 8;
				length |= StringTable.data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (StringTable.data[offset] & ~0xC0) << 24;
				length |= StringTable.data[offset + 1] << 16;
				length |= StringTable.data[offset + 2] << 8;
				length |= StringTable.data[offset + 3];
				offset += 4;
			}
			if (length < 1)
				return string.Empty;
			string s = Encoding.Unicode.GetString(StringTable.data, offset, length);
			return string.Intern(s);
		}
	}
}
