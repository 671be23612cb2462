/*
 * Loads one embedded manifest resource the first time the class is used, decodes it with
 * ResourceDecoder, and returns strings read at byte offsets in the decoded data.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace BarcodeSupport
{
	class ResourceStrings
	{
		#region Strings

		internal readonly static byte[] resourceData;

		static ResourceStrings()
		{
			if (resourceData == null)
			{
				string name = "TWluZEZ1c2lvbi5CYXJjb2Rlcy5XZWJGb3JtcyQ=";
				byte[] nameBytes = Convert.FromBase64String(name);
				name = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
				resourceData = ResourceDecoder.Decode(97, stream);
			}
		}

		/// <summary>
		/// The first byte at index gives the length prefix: high bit clear means a one-byte length
		/// (0 to 127), bits 10 mean a 14-bit length over two bytes, and bits 11 mean a 30-bit
		/// length over four bytes. For example, 0x81 0x04 gives (0x01 &lt;&lt; 8) | 0x04 = 260
		/// bytes, which is 130 UTF-16 characters.
		/// </summary>
		internal static string GetString(int index)
		{
			int length = 0;
			if ((resourceData[index] & 0x80) == 0)
			{
				length = resourceData[index];
				index++;
			}
			else if ((resourceData[index] & 0x40) == 0)
			{
				length = (resourceData[index] & 0x7F) << 8;
				length |= resourceData[index + 1];
				index += 2;
			}
			else
			{
				length = (resourceData[index] & 0x3F) << 24;
				length |= resourceData[index + 1] << 16;
				length |= resourceData[index + 2] << 8;
				length |= resourceData[index + 3];
				index += 4;
			}
			// A zero length gives an empty string without reading any text bytes; any other result
			// is interned.
			if (length < 1)
			{
				return string.Empty;
			}
			string value = Encoding.Unicode.GetString(resourceData, index, length);
			return string.Intern(value);
		}

		#endregion // Strings
	}
}
