/*
 * Loads one embedded resource when the type is initialised, decodes it through
 * CompressedDataReader into a byte block, and then serves strings from that block by offset. Each
 * string is stored as a length prefix followed by UTF-16 bytes, and ReadPackedString decodes the
 * prefix, reads that many bytes and interns the result.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using System.IO.Compression;

namespace App.Controls
{
    internal class StringPool
    {
        internal static readonly byte[] encodedData;

        static StringPool()
        {
            if (encodedData == null)
            {
                // The resource name is stored Base64-encoded and is decoded to UTF-8 text before
                // the lookup.
                string resourceName = Encoding.UTF8.GetString(Convert.FromBase64String("TWluZEZ1c2lvbi5EaWFncmFtbWluZy5XaW5Gb3Jtcy5MYXllckxpc3RWaWV3JA=="));
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                encodedData = CompressedDataReader.ReadWithFallback(units: 97L, stream: resourceStream);
            }
        }

        public StringPool()
        {
        }

        internal static string ReadPackedString(int offset)
        {
            int length;
            byte lead = encodedData[offset];

            // The top bits of the lead byte set the prefix width: 0xxxxxxx is a one-byte length up
            // to 127, 10xxxxxx is two bytes, and 11xxxxxx is four. For example, 0x81 followed by
            // 0x02 gives (0x01 << 8) | 0x02 = 258 bytes, and the length counts bytes, not
            // characters.
            if ((lead & 0x80) == 0)
            {
                length = lead;
                offset += 1;
            }
            else if ((lead & 0x40) == 0)
            {
                length = (lead & 0x7F) << 8;
                length |= encodedData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (lead & 0x3F) << 24;
                length |= encodedData[offset + 1] << 16;
                length |= encodedData[offset + 2] << 8;
                length |= encodedData[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            string text = Encoding.Unicode.GetString(encodedData, offset, length);
            return string.Intern(text);
        }
    }
}
