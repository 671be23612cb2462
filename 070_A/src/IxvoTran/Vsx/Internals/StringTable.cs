/*
 * Holds a decoded manifest resource of length-prefixed strings and returns the string stored at a
 * byte offset. The static constructor loads the data once. Get reads the prefix, then decodes the
 * following bytes as UTF-16 and interns the result.
 */
namespace IxvoTran.Vsx.Internals
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Text;

	internal class StringTable
	{
		internal static readonly byte[] data;

		static StringTable()
		{
			if (data == null)
			{
				// The resource name is stored in Base64 and decoded as UTF-8 before the lookup.
				string name = "TWluZEZ1c2lvbi5Wc3gk";
				byte[] bytes = Convert.FromBase64String(name);
				name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
				data = ResourceDecoder.Decode(97L, stream);
			}
		}

		internal static string Get(int offset)
		{
			int length = 0;

			// The top bits of the first byte set the prefix size: 0 means one byte (0 to 127), 10
			// means two bytes (14 bits) and 11 means four bytes (30 bits). The length counts
			// bytes, so a prefix of 6 gives three UTF-16 characters.
			if ((data[offset] & 0x80) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 0x40) == 0)
			{
				length = (data[offset] & 0x7F) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (data[offset] & 0x3F) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			string text = Encoding.Unicode.GetString(data, offset, length);
			return string.Intern(text);
		}
	}
}
