/*
 * Holds a string table that is loaded once from an embedded resource and read by K, which other
 * classes call with fixed offsets to get their names and texts.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace A
{
	internal class ELV
	{
		internal static readonly byte[] V;

		static ELV()
		{
			if (ELV.V == null)
			{
				string str = "TWluZEZ1c2lvbi5Wc3gk";
				byte[] numArray = Convert.FromBase64String(str);
				str = Encoding.UTF8.GetString(numArray, 0, (int)numArray.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
				ELV.V = GLV.QQ(97, manifestResourceStream);
			}
		}

		public ELV()
		{
		}

		internal static string K(int offset)
		{
			int num = 0;
			// Length prefix: a clear high bit means one byte (0–127); 10 in the top two bits means
			// 14 bits over two bytes, so 0x81 0x02 gives 258; otherwise 30 bits over four bytes.
			// The length counts bytes of UTF-16 text, and results are interned.
			if ((ELV.V[offset] & 128) == 0)
			{
				num = ELV.V[offset];
				offset++;
			}
			else if ((ELV.V[offset] & 64) == 0)
			{
				num = (ELV.V[offset] & -129) << 8;
				num |= ELV.V[offset + 1];
				offset += 2;
			}
			else
			{
				num = (ELV.V[offset] & -193) << 24;
				num |= ELV.V[offset + 1] << 16;
				num |= ELV.V[offset + 2] << 8;
				num |= ELV.V[offset + 3];
				offset += 4;
			}
			if (num < 1)
			{
				return string.Empty;
			}
			string str = Encoding.Unicode.GetString(ELV.V, offset, num);
			return string.Intern(str);
		}
	}
}
