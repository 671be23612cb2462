/*
 * Loads a byte table once and returns length-prefixed strings from it by offset. The table comes
 * from a manifest resource whose name is stored as Base64 and decoded first, and whose content
 * passes through VOP.PP. Returned strings are interned, so repeated lookups share one instance.
 */
namespace A
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Strings to be read from IL code similar to obfuscated.
    /// </summary>
    internal class LOP
    {
        static LOP()
        {
            if (LOP.data == null)
            {
                string resource = "TWluZEZ1c2lvbi5SZXBvcnRpbmcuV3BmJA==";
                byte[] array = Convert.FromBase64String(resource);
                resource = Encoding.UTF8.GetString(array, 0, array.Length);

                Stream stream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream(resource);
                LOP.data = VOP.PP(97L, stream);
            }
        }

        public LOP()
        {
        }
        internal static readonly byte[] data;

        internal static string GetString(int index)
        {
            int len = 0;
            // The first byte selects the prefix size. With the high bit clear, one byte holds a
            // length up to 127. Bits 10 give a 14-bit length over two bytes, so 0x81 0x02 means
            // 258. Bits 11 give a 30-bit length over four bytes. The length counts bytes, which
            // are decoded as UTF-16.
            if ((data[index] & 0x80) == 0)
            {
                len = data[index];
                ++index;
            }
            else if ((data[index] & 0x40) == 0)
            {
                len = ((data[index] & ~0x80) << 8);
                len |= data[index + 1];
                index += 2;
            }
            else
            {
                len = ((data[index] & ~0xc0) << 24);
                len |= (data[index + 1] << 16);
                len |= (data[index + 2] << 8);
                len |= data[index + 3];
                index += 4;
            }

            if (len < 1)
            {
                return string.Empty;
            }

            string s = Encoding.Unicode.GetString(LOP.data, index, len);
            return string.Intern(s);
        }
    }
}
