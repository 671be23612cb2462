/*
 * Loads a byte table once, in the static constructor, by passing an embedded resource stream to
 * NZX.OO. It then serves length-prefixed UTF-16 strings from that table by byte offset; PathParser
 * fetches its text constants this way.
 */
using System;

namespace A
{
    using System.IO;
    using System.Reflection;

    [System.Security.SecuritySafeCritical] internal class PZX
    {
        internal static readonly byte[] O;

        static PZX()
        {
            if (O == null)
            {
                string resourceName = "TWluZEZ1c2lvbi5TdmcuV3BmJA==";
                byte[] encodedResourceName = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(encodedResourceName, 0, encodedResourceName.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                O = NZX.OO((long)97, stream);
            }
        }

        public PZX()
        {
        }
        
        internal static string I(int offset)
        {
            int length = 0;
            // The top bits pick a length prefix of 1, 2 or 4 bytes. 0xxxxxxx holds up to 127;
            // 10xxxxxx plus one byte holds up to 16383; 11xxxxxx plus three bytes holds 30 bits.
            // Example: 0x81 0x00 gives 256.
            if ((PZX.O[offset] & 0x80) == 0)
            {
                length = PZX.O[offset];
                offset++;
            }
            else if ((PZX.O[offset] & 0x40) == 0)
            {
                length = (PZX.O[offset] & ~0x80) << 8;
                length |= PZX.O[offset + 1];
                offset += 2;
            }
            else
            {
                length = (PZX.O[offset] & ~0xC0) << 24;
                length |= PZX.O[offset + 1] << 16;
                length |= PZX.O[offset + 2] << 8;
                length |= PZX.O[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters, so 6 bytes decode to 3 UTF-16 chars, and a
            // zero length returns the empty string. Results are interned, so repeated calls share
            // one instance.
            string text = System.Text.Encoding.Unicode.GetString(PZX.O, offset, length);
            return string.Intern(text);
        }
    }
}
