using System;
using System.Text;

using System.Reflection;
using System.IO;

namespace A
{
	internal class ZAP
	{
		/// <summary>
		/// W is read once from a manifest resource and passed through UAP.NN with 97 before any
		/// lookup.
		/// </summary>
		static ZAP()
		{
			if (W == null)
			{
				string resourceName = "TWluZEZ1c2lvbi5Wc3gk";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				W = UAP.NN(97, stream);
			}
		}

		internal static readonly byte[] W;

		/// <summary>
		/// Reads a length-prefixed UTF-16 string. With the top bit clear, one byte holds the
		/// length. With bits 10, there are 14 bits over two bytes (0x81 0x02 gives 258). With bits
		/// 11, there are 30 bits over four bytes. The length counts bytes, not characters.
		/// </summary>
		internal static string P(int offset)
		{
			int length = 0;
			if ((ZAP.W[offset] & 0x80) == 0)
			{
				length = ZAP.W[offset];
				offset += 1;
			}
			else if ((ZAP.W[offset] & 0x40) == 0)
			{
				length = (ZAP.W[offset] & ~0x80) << 8;
				length |= ZAP.W[offset + 1];
				offset += 2;
			}
			else
			{
				length = (ZAP.W[offset] & ~0xC0) << 24;
				length |= ZAP.W[offset + 1] << 16;
				length |= ZAP.W[offset + 2] << 8;
				length |= ZAP.W[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}

			string text = Encoding.Unicode.GetString(ZAP.W, offset, length);
			// Interned, so repeated lookups of the same text share one instance.
			return string.Intern(text);
		}
	}
}
