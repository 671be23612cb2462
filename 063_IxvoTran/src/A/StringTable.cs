/*
 * Reads a byte block once from an embedded manifest resource and decodes length-prefixed UTF-16
 * strings from it by byte offset. Callers such as PdfContext pass fixed offsets to Get.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using System.Security;

namespace A
{
	[SecuritySafeCritical()]
	internal class StringTable
	{
		internal static readonly byte[] Data;

		static StringTable()
		{
			if (Data == null)
			{
				// The manifest resource name is stored Base64-encoded and decoded as UTF-8 before
				// the lookup.
				string resourceName = "TWluZEZ1c2lvbi5QZGYk";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				
				Data = OFY.YY(0x61, stream);
			}
		}

		public StringTable()
		{
		}

		/// <summary>
		/// The length prefix takes one, two or four bytes: high bit clear gives 0 to 127; 10 in the
		/// top bits gives 14 bits; 11 gives 30 bits. Example: 0x81 0x04 is (1&lt;&lt;8)|4 = 260
		/// bytes, which is 130 UTF-16 characters.
		/// </summary>
		internal static string Get(int offset)
		{
			int length = 0;
			
			if ((StringTable.Data[offset] & 0x80) == 0)
			{
				length = StringTable.Data[offset];
				offset++;
			}		
			else if ((StringTable.Data[offset] & 0x40) == 0)
			{
				length = (StringTable.Data[offset] & ~0x80) << 8;		
				length |= StringTable.Data[offset+1];
				offset += 2;
			}
			else
			{
				length = (StringTable.Data[offset] & ~0xC0) << 24;		
				length |= StringTable.Data[offset+1] << 16;
				length |= StringTable.Data[offset+2] << 8;
				length |= StringTable.Data[offset+3];
				offset += 4;
			}

			if (length < 1)
				return string.Empty;
			
			// The length counts bytes, not characters, and the result is interned so that repeated
			// lookups share one instance.
			string result = Encoding.Unicode.GetString(StringTable.Data, offset, length);
			return String.Intern(result);
		}

	}
}
