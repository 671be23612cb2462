/*
 * Loads one byte blob from a manifest resource the first time the class is used, and reads
 * length-prefixed UTF-16 strings out of it by byte offset. Callers pass the offset of a string's
 * length prefix, which is one, two or four bytes long depending on the top bits of its first byte.
 */
using System.IO;
using System.Reflection;


namespace EmbeddedResources{
    internal class ResourceStrings
    {
        static ResourceStrings()
        {
            if (ResourceBytes == null)
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                Stream resourceStream = asm.GetManifestResourceStream(asm.GetName().Name + asm.GetName().Name);
                ResourceBytes = ResourceUnpacker.Unpack(resourceStream);
            }
        }

        internal static readonly byte[] ResourceBytes;

        public ResourceStrings() { }


        internal static string ReadString(int index)
        {
            int length = 0;

            // A first byte below 128 is the length itself: 0x0A means 10 bytes, or five
            // characters.
            if ((ResourceBytes[index] & 128) == 0)
            {
                length = (int)ResourceBytes[index];
                ++index;
            }
            else if ((ResourceBytes[index] & 64) == 0)
            {
                // Top bit set and bit 6 clear gives a two-byte big-endian length: 0x81 0x00 gives
                // 256.
                length = ((int)ResourceBytes[index] & -129) << 8;
                length |= (int)ResourceBytes[index + 1];
                index += 2;
            }
            else
            {
                // Masking with -193 clears both flag bits, leaving a 30-bit big-endian length over
                // four bytes.
                length = ((int)ResourceBytes[index] & -193) << 24;
                length |= (int)ResourceBytes[index + 1] << 16;
                length |= (int)ResourceBytes[index + 2] << 8;
                length |= (int)ResourceBytes[index + 3];
                index += 4;
            }

            if (length < 1)
                return string.Empty;

            // The length counts bytes, not characters.
            string str = System.Text.Encoding.Unicode.GetString(ResourceBytes, index, length);
            return string.Intern(str);
        }
    }
}
