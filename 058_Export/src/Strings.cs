/*
 * Resolves integer ids to strings read once from an embedded assembly resource; the first Lookup
 * triggers building the table from length-prefixed strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Linq;

internal sealed class Strings {
    private delegate String StringDecoder(Int32 value);

    public static String Lookup(Int32 id) {
        return ResourceTable.Instance.Get(id);
    }

    public static String DecodeString(Int32 key) {
        Char[] chars = ("2\u0015 ?").ToCharArray();
        Int32 index = chars.Length;
        while ((index -= 1) >= 0) {
            // Walks backward, XOR-ing each char with 88 and the key; the same key restores the
            // input.
            chars[index] = (Char)(chars[index] ^ 88 ^ key);
        }
        return new String(chars);
    }

    private sealed class ResourceTable {
        private static readonly StringDecoder decoder;
        public static readonly ResourceTable Instance;
        private Dictionary<int, string> table;

        /// <summary>
        /// Order matters: the instance constructor calls decoder, so it must be set first.
        /// </summary>
        static ResourceTable() {
            decoder = new StringDecoder(Strings.DecodeString);
            Instance = new ResourceTable();
        }

        private ResourceTable() {
            Stream stream = StreamHelper.tr(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));
            long length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);
            table = new Dictionary<int, string>();
            while (stream.Position < length) {
                // Each key comes from the offset before the read, e.g. offset 0 gives (0 + 28) ^
                // 7927 = 7915.
                table.Add(((int)stream.Position + 28) ^ 7927, reader.ReadString());
            }
        }

        public string Get(int id) {
            // An id with no entry throws KeyNotFoundException.
            return table[id];
        }
    }
}
