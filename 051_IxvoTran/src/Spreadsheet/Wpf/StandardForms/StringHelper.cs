/*
 * Reads a byte table from an embedded resource once, in the static constructor, and returns
 * strings from it by byte offset.
 */
using System;
using System.Text;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class StringHelper
	{
		internal static readonly byte[] values;

		static StringHelper()
		{
			if (values == null)
			{
				String r = @"TWluZEZ1c2lvbi5TcHJlYWRzaGVldC5XcGYuU3RhbmRhcmRGb3JtcyQ=";
				byte[] binary_data = System.Convert.FromBase64String(r);
				r = Encoding.UTF8.GetString(binary_data, 0, binary_data.Length);
				System.IO.Stream input = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(r);
				values = IxvoTran.Common.Wpf.Utils.ExtractBytes(97L, input);
			}
		}

		public StringHelper() { }

		internal static String Get(int idx)
		{
			int length = 0;
			// Length prefix: top bit clear means one byte (0–127); a 10 prefix means two bytes of
			// 14 bits, e.g. 0x81 0x02 is 258; an 11 prefix means four bytes of 30 bits.
			if ((values[idx] & 0x80) == 0)
			{
				length = values[idx];
				idx++;
			}
			else if ((values[idx] & 0x40) == 0)
			{
				length = (values[idx] & ~0x80) << 8;
				length |= values[idx + 1];
				idx += 2;
			}
			else
			{
				length = (values[idx] & ~0xc0) << 24;
				length |= values[idx + 1] << 16;
				length |= values[idx + 2] << 8;
				length |= values[idx + 3];
				idx += 4;
			}
			if (length < 1)
				return String.Empty;
			// The length counts bytes of UTF-16LE, so 6 bytes make 3 characters; each result is
			// interned.
			String r = Encoding.Unicode.GetString(values, idx, length);
			return String.Intern(r);
		}
	}
}
