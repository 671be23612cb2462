/*
 * Computes a 32-bit FNV-1a hash of a string. Each UTF-16 character is XORed in whole, and the
 * result is then multiplied by the FNV prime, wrapping on overflow.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal sealed class StringHash
    {
        internal static uint ComputeHash(string text)
        {
            uint hash = default(uint);
            // A null string gives 0, while an empty string gives the offset basis 2166136261.
            if (text != null)
            {
                hash = 2166136261u;
                int index = 0;
                while (index < text.Length)
                {
                    hash = (text[index] ^ hash) * 16777619u;
                    index++;
                }
            }
            return hash;
        }
    }
}
