/*
 * Looks up strings by integer key from a table that is built once, on first use, from an embedded
 * assembly resource. The resource name comes from DecodeString with key 0, and each string's key
 * comes from its byte offset in that resource.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

sealed class Resources
{
    public static string GetString(int key)
    {
        return ResourceStringTable.Instance.Lookup(key);
    }

    public static string DecodeString(int key)
    {
        char[] chars = "?\u0016\u0011;".ToCharArray();
        // Each character is XORed with both 0x79 and key, from the last index down to the first.
        int i = chars.Length, mask = 0x79;
        while (--i >= 0)
            chars[i] = (char)(chars[i] ^ mask ^ key);
        return new string(chars);
    }

    private sealed class ResourceStringTable
    {
        private static readonly StringDecoder decoder;
        public static readonly ResourceStringTable Instance;
        private Dictionary<int, string> strings;

        static ResourceStringTable()
        {
            // The decoder must be assigned before Instance is built, because the private
            // constructor calls it to name the resource.
            ResourceStringTable.decoder = new StringDecoder(Resources.DecodeString);
            ResourceStringTable.Instance = new ResourceStringTable();
        }

        private ResourceStringTable()
        {
            Stream stream = StreamHelpers.fe(Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceStringTable.decoder(0)));
            long length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);

            strings = new Dictionary<int, string>();
            while (stream.Position < length)
                strings.Add(((int)stream.Position + 98) ^ 28281, reader.ReadString());
        }

        public string Lookup(int key)
        {
            // A key with no entry makes the Dictionary indexer throw KeyNotFoundException.
            return strings[key];
        }
    }

    private delegate string StringDecoder(int key);
}
