/*
 * Loads one manifest resource into a static byte array and reads length-prefixed UTF-16 strings
 * from it by byte offset. The static constructor builds the resource name from Base64 and passes
 * the stream to ResourceDecoder. ReadPrefixedString then reads a 1-, 2- or 4-byte length and
 * decodes that many bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace Resources
{
	class StringTable
	{
        static internal readonly byte[] resourceBytes;

        static StringTable()
        {
            if (resourceBytes == null)
            {
                string resourceName = @"TWluZEZ1c2lvbi5EaWFncmFtbWluZy5XaW5Gb3Jtcy5TaGFwZUxpc3RCb3gk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                resourceBytes = ResourceDecoder.c0e0d6aac1356a26744198f584db12e69(0x61, stream);
            }
        }

        public StringTable()
        {
        }

        static internal string ReadPrefixedString(int offset)
        {
            int length = 0;

            // Top bit clear means a one-byte length: 0x0A gives 10 bytes.
            if ((resourceBytes[offset] & 0x80) == 0)
            {
                length = resourceBytes[offset];
                ++offset;
            }
            else if ((resourceBytes[offset] & 0x40) == 0)
            {
                // Top bits 10 give a two-byte big-endian length: 0x81 0x00 gives 256.
                length =
                    (resourceBytes[offset] & ~0x80) << 8 |
                     resourceBytes[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11 give a four-byte big-endian length, with those two bits masked off.
                length =
                    (resourceBytes[offset] & ~0xC0) << 0x18 |
                     resourceBytes[offset + 1] << 0x10 |
                     resourceBytes[offset + 2] << 8 |
                     resourceBytes[offset + 3];
                offset += 4;
            }

            if (length < 1) return string.Empty;

            // The length counts bytes, so 10 bytes decode to five UTF-16 characters.
            string s = Encoding.Unicode.GetString(resourceBytes, offset, length);
            return string.Intern(s);
        }
	}
}
