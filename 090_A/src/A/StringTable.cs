/*
 * Loads a byte table once from an embedded resource and returns strings from it by byte offset,
 * each stored as a length prefix followed by UTF-16 bytes.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace A
{
    class StringTable
    {
        static internal readonly byte[] Data;

        static StringTable()
        {
            if (Data != null)
                return;
            string resourceName = "TWluZEZ1c2lvbi5LZXlib2FyZC5XcGYk";
            byte[] nameBytes = Convert.FromBase64String(resourceName);
            resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            Data = AXQ.QQ(97L, stream);
        }

        /// <summary>
        /// A first byte below 0x80 is the length itself; 10xxxxxx gives 14 bits over two bytes, and
        /// 11xxxxxx gives 30 bits over four. For example, 0x81 0x02 gives (1&lt;&lt;8)|2 = 258
        /// bytes. A length of zero returns an empty string, and every other result is interned.
        /// </summary>
        static internal string Get(int offset)
        {
            int length = 0;
            if ((Data[offset] & 0x80) == 0)
            {
                length = Data[offset];
                offset++;
            }
            else if ((Data[offset] & 0x40) == 0)
            {
                length = (Data[offset] & ~0x80) << 8;
                length |= Data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (Data[offset] & ~0xC0) << 24;
                length |= Data[offset + 1] << 16;
                length |= Data[offset + 2] << 8;
                length |= Data[offset + 3];
                offset += 4;
            }
            if (length < 1)
                return String.Empty;
            string text = Encoding.Unicode.GetString(Data, offset, length);
            return String.Intern(text);
        }
    }
}
