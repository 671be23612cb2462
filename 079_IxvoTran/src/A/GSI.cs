/*
 * Reads one embedded resource through JSI.KK with the argument 97 and keeps the bytes in V, which
 * is filled once in the static constructor before any K call. K treats its argument as a byte
 * offset into V. It reads a length prefix of 1, 2 or 4 bytes, then decodes that many following
 * bytes as UTF-16.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;

namespace A
{
    /// <summary>
    /// String decryption.
    /// </summary>
    [SecuritySafeCritical]
    internal class GSI
    {
        // Byte array for strings - embedded as encrypted resource.
        internal static readonly byte[] V;

        /// <summary>
        /// The resource name is itself stored as Base64 of UTF-8 text and is decoded first; the
        /// resulting stream goes to JSI.KK.
        /// </summary>
        static GSI()
        {
            if (V == null)
            {
                string wd = "TWluZEZ1c2lvbi5Tdmck";
                byte[] we = Convert.FromBase64String(wd);
                wd = Encoding.UTF8.GetString(we, 0, we.Length);
                Stream ws = Assembly.GetExecutingAssembly().GetManifestResourceStream(wd);
                V = JSI.KK(97, ws);
            }
        }

        /// <summary>
        /// Returns unencrypted string stored in the encrypted buffer.
        /// </summary>
        internal static string K(int id)
        {
            var length = 0;
            // The top two bits of the first byte choose the prefix size: 0x → one byte (0–127), 10
            // → two bytes (14 bits), 11 → four bytes (30 bits); for example 0x81 0x04 gives
            // (0x01<<8)|0x04 = 260 and advances id by 2.
            if ((V[id] & 0x80 /* 10000000 */) == 0)
            {
                length = V[id];
                id += 1;
            }
            else if ((V[id] & 0x40 /* 01000000 */) == 0)
            {
                length = (int)(V[id] & ~0x80 /* 0x7F, 01111111 */) << 8;
                length |= V[id + 1];
                id += 2;
            }
            else
            {
                length = (int)(V[id] & ~0xc0 /* 0x3F, 00111111 */) << 24;
                length |= (int)(V[id + 1]) << 16;
                length |= (int)(V[id + 2]) << 8;
                length |= (int)(V[id + 3]);
                id += 4;
            }

            // The length counts bytes, not characters, so 260 bytes decode to 130 UTF-16 chars.
            if (length < 1)
            {
                return String.Empty;
            }
            else
            {
                string result = Encoding.Unicode.GetString(V, id, length);
                return String.Intern(result);
            }
        }
    }
}
