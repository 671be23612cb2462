/*
 * Loads an embedded resource once, in the static constructor, and decodes it into a byte array.
 * Strings are then read from it by byte offset. Each entry is a variable-length size prefix
 * followed by UTF-16 bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Reflection;

namespace IxvoTran.Scheduling.Outlook
{
    /// <summary>
    /// Reads strings from the embedded string table resource.
    /// </summary>
    internal class StringTable
    {
        internal static readonly byte[] Data;

        static StringTable()
        {
            if (Data == null)
            {
                var uid = "TWluZEZ1c2lvbi5TY2hlZHRenvitecW5nLldwZi5PdXRsb29rJA==";
                var bytes = System.Convert.FromBase64String(uid);
                uid = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(uid);
                Data = Support.ResourceDecoder.Decode(97L, stream);
            }
        }
        
        internal static string GetString(int index)
        {
            int length = 0;

            // The top bits pick the prefix width. If the top bit is clear, one byte holds a 7-bit
            // length. If the bits are 10, two bytes hold 14 bits. If they are 11, four bytes hold
            // 30 bits. For example, 0x81 0x02 gives (1 << 8) | 2 = 258.
            if ((Data[index] & 128) == 0)
            {
                length = Data[index];
                index += 1;
            }
            else if ((Data[index] & 64) == 0)
            {
                length = (Data[index] & 127) << 8;
                length |= Data[index + 1];
                index += 2;
            }
            else
            {
                length = (Data[index] & 63) << 24;
                length |= Data[index + 1] << 16;
                length |= Data[index + 2] << 8;
                length |= Data[index + 3];
                index += 4;
            }

            // A zero length returns the empty string.
            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, so 258 bytes decode to 129 characters. Interning lets
            // repeated lookups share one instance.
            var text = Encoding.Unicode.GetString(Data, index, length);
            return string.Intern(text);
        }        
    }
}
