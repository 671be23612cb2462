/*
 * Looks up strings in a byte table read from an embedded resource when the class is first used.
 * Get takes a byte offset into the table, reads a length prefix there and decodes that many
 * following bytes.
 */
using System;
using System.Text;
using System.Reflection;

namespace A
{
using System.IO;

class StringTable
{
    internal readonly static byte[] Data;

    static StringTable()
    {
        if (Data == null)
        {
            // Base64 text that is decoded as UTF-8 to get the manifest resource name.
            string name = "TWluZEZ1c2lvbi5SZXBvcnRpbmcuV3BmJA==";
            byte[] idData = Convert.FromBase64String(name);
            name = System.Text.Encoding.UTF8.GetString(idData,
                0, idData.Length);

            Stream stream = Assembly.GetExecutingAssembly().
                GetManifestResourceStream(name);

            Data = VZY.YY(97, stream);
        }
    }

    /// <summary>
    /// The index is a byte offset, not an ordinal, so only offsets at the start of an entry are
    /// valid.
    /// </summary>
    internal static string Get(int index)
    {
        int length = 0;

        if ((Data[index] & 128) == 0)
        {
            // read first byte as the length
            length = Data[index];
            index++;
        }
        else if ((Data[index] & 64) == 0)
        {
            // read first two bytes as the length
            length = (Data[index] & ~0x80) << 8;
            length |= Data[index + 1];
            index += 2;
        }
        else
        {
            // read first four bytes as a DWORD
            length = (Data[index] & ~0xC0) << 24;
            length |= Data[index + 1] << 16;
            length |= Data[index + 2] << 8;
            length |= Data[index + 3];
            index += 4;
        }

        if (length < 1)
        {
            return String.Empty;
        }

        // The length counts bytes of UTF-16 little-endian text, so 770 bytes give 385 characters.
        // Interning makes repeated lookups share one string instance.
        string value = Encoding.Unicode.GetString(Data, index, length);
        return String.Intern(value);
    }
}
}
