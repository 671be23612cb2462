/*
 * Returns interned strings from a byte table that the static constructor reads once from a
 * manifest resource of the executing assembly and unpacks through HLV.QQ. K reads a length prefix
 * at the given offset, then decodes that many bytes as UTF-16 text. Callers throughout the other
 * files pass fixed offsets into this table.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace A
{
    internal class KLV
    {
        static KLV()
        {
            if (V == null)
            {
                byte[] lf = Convert.FromBase64String("TWluZEZ1c2lvbi5VSS5XcGYk");
                string s = Encoding.UTF8.GetString(lf, 0, lf.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                byte[] rd = HLV.QQ(97, stream);
                V = rd;
            }
        }

        internal static string K(int offset)
        {
            int length = 0;
            // The prefix is 1, 2 or 4 bytes: a clear high bit gives a 7-bit length; top bits 10
            // give a 14-bit length over two bytes; top bits 11 give a 30-bit length over four.
            // E.g. bytes 0x81 0x02 give 258.
            if ((V[offset] & 0x80) == 0)
            {
                length = V[offset];
                offset++;
            }
            else if ((V[offset] & 0x40) == 0)
            {
                length = ((V[offset] & ~0x80) << 8);
                length |= V[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((V[offset] & ~0xC0) << 24);
                length |= V[offset + 1] << 16;
                length |= V[offset + 2] << 8;
                length |= V[offset + 3];
                offset += 4;
            }
            // A zero length returns an empty string without reading further.
            if (length < 1)
                return string.Empty;
            string s = Encoding.Unicode.GetString(V, offset, length);
            // Interning makes repeated calls with the same offset return one shared string
            // instance.
            return string.Intern(s);
        }

        internal static readonly byte[] V;
    }
}
