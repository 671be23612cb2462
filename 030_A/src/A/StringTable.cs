/*
 * Loads a byte table once from a manifest resource through FAY.YY and returns length-prefixed
 * strings from it by byte offset.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace A
{
    class StringTable
    {
        /// <exclude/>
        internal static readonly byte[] data;
        static StringTable()
        {
            if (data == null)
            {
                string resourceName = "TWluZEZ1c2lvbi5TY3JpcHRpbmck";
                // The resource name is stored as Base64 text of UTF-8 bytes and is turned back
                // into a string before the lookup.
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = FAY.YY(97L, stm);
            }
        }

        internal static string Get(int offset)
        {
            int length = 0;
            // The top bits of the first byte choose the prefix size: 0xxxxxxx is one byte,
            // 10xxxxxx adds one more byte, and 11xxxxxx adds three more. For example, 0x81 0x02
            // gives length 258.
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~0xC0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            // The length counts bytes of UTF-16 text, so 258 bytes yield 129 characters.
            string str = Encoding.Unicode.GetString(data, offset, length);
            return string.Intern(str);
        }

    }
}
