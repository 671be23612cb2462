/*
 * Loads a byte table once from a manifest resource of the executing assembly and reads
 * length-prefixed UTF-16 strings from it by offset.
 */
using System;
using System.Diagnostics.Contracts;
using System.Security;
using System.IO;
using System.Text;
using System.Reflection;

namespace A
{
    [SecuritySafeCritical]
	internal class YQM
	{
		internal static readonly byte[] Data;
		static YQM()
		{
			if ((object) Data != null)
				return;
			string key = "TWluZEZ1c2lvbi5Tdmck";
			byte[] bytes = System.Convert.FromBase64String(key);
			key = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			// The resource name is read from a Base64 constant at run time.
			System.IO.Stream resStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(key);
			Data = BVM.EE(97L, resStream);
		}

		internal static string U(int offset)
		{
			int length = 0;
			// One length byte below 128 covers lengths 0 to 127; a 10 prefix gives a 14-bit length
			// in two bytes (0x81 0x00 is 256); an 11 prefix gives a 30-bit length in four bytes.
			if ((YQM.Data[offset] & 128) == 0)
			{
				length = YQM.Data[offset];
				offset++;
			}
			else if ((YQM.Data[offset] & 64) == 0)
			{
				length = (YQM.Data[offset] & ~128) << 8;
				length |= YQM.Data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (YQM.Data[offset] & ~192) << 24;
				length |= YQM.Data[offset + 1] << 16;
				length |= YQM.Data[offset + 2] << 8;
				length |= YQM.Data[offset + 3];
				offset += 4;
			}

			// Length counts bytes, so 10 bytes give five characters; zero returns empty.
			if (length < 1)
				return string.Empty;

			var retVal = System.Text.Encoding.Unicode.GetString(YQM.Data, offset, length);
			// Interning makes repeated reads of one offset share a single string instance.
			return string.Intern(retVal);
		}
	}
}
