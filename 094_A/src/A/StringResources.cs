/*
 * Loads a byte table from a manifest resource when the type is initialized and reads
 * length-prefixed strings from it. The resource name is a Base64 literal decoded as UTF-8, and the
 * bytes kept are those that A.ZCJ.JJ returns.
 */
using System.Reflection;
using System.Text;
using System.IO;
using A;
using System;

namespace A
{
    internal class StringResources
    {
        static StringResources()
        {
            if (data == null)
            {
                string t = "TWluZEZ1c2lvbi5TY2hlZHRenvitecW5nLldwZi5SZXBvcnRpbmck";
                byte[] s = System.Convert.FromBase64String(t);
                t = System.Text.Encoding.UTF8.GetString(s, 0, s.Length);
                System.IO.Stream r = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(t);
                data = A.ZCJ.JJ(97, r);
            }
        }
        internal static string GetString(int offset)
        {
            int length = 0;
            // If the top bit of the prefix is clear, one byte gives the length (0-127). A 10
            // prefix gives 14 bits over two bytes, so 0x81 0x04 is 260. An 11 prefix gives 30 bits
            // over four bytes. The length counts bytes of UTF-16LE text, and the results are
            // interned.
            if ((StringResources.data[offset] & 0x80) == 0)
            {
                length = StringResources.data[offset];
                offset++;
            }
            else if ((StringResources.data[offset] & 0x40) == 0)
            {
                length = (StringResources.data[offset] & ~0x80) << 8;
                length |= StringResources.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringResources.data[offset] & ~0xC0) << 24;
                length |= StringResources.data[offset + 1] << 16;
                length |= StringResources.data[offset + 2] << 8;
                length |= StringResources.data[offset + 3];
                offset += 4;
            }

            if (length < 1) return string.Empty;
            string text = System.Text.Encoding.Unicode.GetString(StringResources.data, offset, length);
            return string.Intern(text);
        }
        internal static readonly byte[] data;
    }
}
