/*
 * Builds a table of strings from an embedded resource on first use and returns them by id. The
 * resource name comes from DecodeString(0), and its content goes through
 * AesStreamCrypto.DecryptStream. The result is read as length-prefixed strings, each keyed by a
 * value derived from its offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class ResourceStrings
{
    // Converts back string id numbers to their
    // corresponding resource strings
    public static string GetString(int id)
    {
        // The first call runs StringTable's static constructor, which loads the whole table.
        return StringTable.Instance.Lookup(id);
    }

    public static string DecodeString(int p)
    {
        char[] s = "Áæõéá".ToCharArray();
        // Each char is XORed with 143 and with p, so the result differs for each p.
        for (int o = s.Length - 1; o >= 0; o--)
            s[o] = (char)(s[o] ^ 143 ^ p);
        return new String(s);
    }

    private delegate string StringDecoder(int id);

    private sealed class StringTable
    {
        private static readonly StringDecoder dec;
        public static readonly StringTable Instance;
        private Dictionary<int, string> s;

        static StringTable()
        {
            // dec must be set before Instance, because the instance constructor calls it.
            dec = new StringDecoder(DecodeString);
            Instance = new StringTable();
        }

        private StringTable()
        {
            Stream r = AesStreamCrypto.DecryptStream(Assembly.GetExecutingAssembly().
                    GetManifestResourceStream(dec(0)));
            long l = r.Length;
            BinaryReader d = new BinaryReader(r);
            s = new Dictionary<int, string>();
            while (r.Position < l)
            {
                // The offset of each length prefix gives its key, so offset 0 maps to (0 + 33) ^
                // 13605 = 13572.
                int lz = ((int)r.Position + 33) ^ 13605;
                // Keys cannot repeat, since XOR with a constant is one-to-one over distinct
                // offsets.
                s.Add(lz, d.ReadString());
            }
        }

        public string Lookup(int id)
        {
            // Throws KeyNotFoundException for an id not in the table.
            return s[id];
        }
    }
}
