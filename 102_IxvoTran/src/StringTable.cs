/*
 * Looks up strings by numeric key from a table read once from an embedded resource.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class StringTable
{
    public static string Get(int index)
    {
        return ResourceTable.Instance.Lookup(index);
    }

    public static string Decode(int key)
    {
        // XORs each character with 106 and the key; ResourceTable calls it with key 0 to get the
        // resource name.
        char[] chars = "\u000B$\u0018+/".ToCharArray();
        int i = chars.Length;
        while (--i >= 0)
        {
            chars[i] = (char)(chars[i] ^ 106 ^ key);
        }
        return new string(chars);
    }

    private sealed class ResourceTable
    {
        private static readonly StringDecoder decoder;
        public static readonly ResourceTable Instance;
        private Dictionary<int, string> strings;

        static ResourceTable()
        {
            // The static constructor runs once, on first use, so the table is built a single time.
            decoder = new StringDecoder(Decode);
            Instance = new ResourceTable();
        }

        private ResourceTable()
        {
            Stream stream = ap.ti(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));
            long length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);
            strings = new Dictionary<int, string>();
            while (stream.Position < length)
            {
                // Each string's key comes from the stream position where it starts, plus 58, XORed
                // with 7472.
                strings.Add(((int)stream.Position + 58) ^ 7472, reader.ReadString());
            }
        }

        public string Lookup(int index)
        {
            // An unknown key throws KeyNotFoundException.
            return strings[index];
        }
    }

    private delegate string StringDecoder(int key);
}
