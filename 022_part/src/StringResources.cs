/*
 * GetString returns text by integer key from a table built once, on first use, from an embedded
 * manifest resource stream; StringTable reads consecutive strings from that stream and keys each
 * one by a value derived from its starting position.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class StringResources
{
    public static string GetString(int key)
    {
        return StringTable.Instance.Get(key);
    }

    public static string ApplyMask(int i)
    {
        char[] c = "".ToCharArray();
        for (int j = c.Length - 1; j >= 0; --j)
            c[j] = (char)(c[j] ^ (~-111) ^ i);
        return new string(c);
    }

    private sealed class StringTable
    {
        private static readonly StringLookup decrypter = new StringLookup(ApplyMask);
        /// <summary>
        /// Static initializers run in declaration order, so decrypter is already set when this
        /// constructor calls it.
        /// </summary>
        public static readonly StringTable Instance = new StringTable();
        private Dictionary<int, string> dictionary;
        private StringTable()
        {
            Stream stream = ai.hz(Assembly.GetExecutingAssembly().GetManifestResourceStream(decrypter(0)));
            long length = stream.Length;
            BinaryReader r = new BinaryReader(stream);
            dictionary = new Dictionary<int, string>();
            // The key comes from the position before each read, so keys shift if stored string
            // lengths change; a repeated key makes Add throw.
            while (stream.Position < length)
                dictionary.Add(((int)stream.Position + 35) ^ 22147, r.ReadString());
        }

        public string Get(int key)
        {
            // A missing key throws KeyNotFoundException rather than returning null.
            return dictionary[key];
        }
    }

    private delegate string StringLookup(int i);
}
