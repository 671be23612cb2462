/// <summary>
/// Looks up message strings by integer id. The table is built once, on first use, from an embedded
/// assembly resource whose name comes from DecodeResource(0); each entry's id derives from its byte
/// offset.
/// </summary>
internal sealed class StringTable
{
    public static string GetString(int id)
    {
        return ResourceTable.Instance.GetEntry(id);
    }

    public static string DecodeResource(int key)
    {
        char[] buffer = "ëØüéÓ".ToCharArray();
        int size = buffer.Length;
        while ((size = size - 1) >= 0)
        {
            // Works from the last character to the first, XORing each with 158 and the key.
            buffer[size] = (char)(buffer[size] ^ 158 ^ key);
        }

        return new string(buffer);
    }

    public StringTable() { }

    private sealed class ResourceTable
    {
        private static readonly StringDecoder decoder;
        public static readonly ResourceTable Instance;
        private System.Collections.Generic.Dictionary<int, string> entries;

        static ResourceTable()
        {
            // decoder is assigned before Instance because the instance constructor calls it.
            decoder = new StringDecoder(StringTable.DecodeResource);
            Instance = new ResourceTable();
        }

        private ResourceTable()
        {
            long dataOffsetInResource;
            System.IO.BinaryReader reader;
            System.IO.Stream resStrm = q.et(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));

            dataOffsetInResource = resStrm.Length;

            entries = new System.Collections.Generic.Dictionary<int, string>();
            reader = new System.IO.BinaryReader(resStrm);
            while (resStrm.Position < dataOffsetInResource)
            {
                // Strings are read back to back, length-prefixed; each id is the entry's start
                // offset plus 38, XORed with 11214.
                entries.Add(unchecked(((int)resStrm.Position + 38) ^ 11214), reader.ReadString());
            }
        }

        public string GetEntry(int id)
        {
            // An unknown id throws KeyNotFoundException.
            return entries[id];
        }
    }

    private delegate string StringDecoder(int key);
}
