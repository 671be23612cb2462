/*
 * Loads a byte table once from a manifest resource of this assembly and returns length-prefixed
 * UTF-16 strings stored at given offsets. The resource name is kept Base64-encoded and turned into
 * UTF-8 text before lookup.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Security;

namespace A
{
    [SecuritySafeCritical]
    class EncryptedStrings
    {
        internal static readonly byte[] data;

        static EncryptedStrings()
        {
            if (data == null)
            {
                string resourceName = "TWluZEZ1c2lvbi5HcmFwaHMk";
                var bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                Stream dll = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = XMQ.QQ(97, dll);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;

            // A clear top bit means a one-byte length of 0–127. Bits 10 mean two bytes with 14
            // length bits, and bits 11 mean four bytes with 30 bits. For example, 0x81 0x02 gives
            // (0x01 << 8) | 0x02 = 258.
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset++] & ~0x80) << 8;
                length |= data[offset++];
            }
            else
            {
                length = (data[offset++] & ~0xC0) << 24;
                length |= data[offset++] << 16;
                length |= data[offset++] << 8;
                length |= data[offset++];
            }

            if (length < 1)
                return string.Empty;

            // length counts bytes, so each character uses two of them.
            string result = Encoding.Unicode.GetString(data, offset, length);
            // Interning makes equal decoded strings share one instance.
            return string.Intern(result);
        }
    }
}
