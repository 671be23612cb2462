/*
 * Loads one manifest resource, whose name is stored Base64-encoded, into a byte table once, in the
 * static constructor, by passing its stream to QZJ.JJ. It then reads strings out of that table by
 * byte offset. Each entry is a length prefix followed by that many bytes of UTF-16 text.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Common.Wpf;
using IxvoTran.Scheduling.Wpf;
using System.Windows.Threading;

namespace A
{
	[System.Security.SecuritySafeCritical]
	class StringTable
	{
		static StringTable()
		{
			if (strings == null)
			{
				string name = "TWluZEZ1c2lvbi5TY2hlZHRenvitecW5nLldwZiQ=";
				byte[] bin = System.Convert.FromBase64String(name);
				name = System.Text.Encoding.UTF8.GetString(bin, 0, bin.Length);
				System.IO.Stream stream =
					System.Reflection.Assembly.GetExecutingAssembly().
					GetManifestResourceStream(name);
				strings = QZJ.JJ(97, stream);
			}
		}

		internal static readonly byte[] strings;

        internal static string Get(int offset)
        {
			int len = 0;
			if ((strings[offset] & 0x80) == 0)
			{
				len = strings[offset];
				offset++;
			}
			else if ((strings[offset] & 0x40) == 0)
			{
				// Two-byte prefix: with 10 in the top two bits, masking bit 7 leaves a big-endian
				// length, so the bytes 0x81 0x02 give 0x0102 = 258. A first byte under 0x80 is the
				// length itself, and 11 in the top bits starts a four-byte length.
				len = (strings[offset] & (~0x80)) << 8;
				len |= strings[offset + 1];
				offset += 2;
			}
			else
			{
				len = (strings[offset] & (~0xC0)) << 24;
				len |= strings[offset + 1] << 16;
				len |= strings[offset + 2] << 8;
				len |= strings[offset + 3];
				offset += 4;
			}

			if (len < 1)
				return string.Empty;

			// len counts bytes, so 10 bytes decode to 5 UTF-16 characters; interning makes
			// repeated lookups of equal text return one shared instance.
			string s = Encoding.Unicode.GetString(strings, offset, len);

			return string.Intern(s);
        }
	}
}
