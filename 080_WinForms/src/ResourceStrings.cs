/// <summary>
/// Builds a string table once from an embedded resource and returns its strings by integer key.
/// DecryptString XORs a fixed character array with a key to produce the resource name, and the
/// stream passes through bf.ayp before its strings are read.
/// </summary>
internal sealed class ResourceStrings
{
    private delegate string StringLookup(int p0);

    public static string GetString(int e)
    {
        return StringTable.Instance.GetEntry(e);
    }

    public static string DecryptString(int e)
    {
        char[] chars = "ÖÖ×ÿ".ToCharArray();
        int index = chars.Length;
        while (--index >= 0)
        {
            // XORs each character with 145 and with e, so applying the same e again restores the
            // input.
            chars[index] = (char)(chars[index] ^ 145 ^ e);
        }
        return new string(chars);
    }

    private sealed class StringTable
    {
        // Fields
        private static readonly ResourceStrings.StringLookup Decryptor = new ResourceStrings.StringLookup(ResourceStrings.DecryptString);
        public static readonly ResourceStrings.StringTable Instance = new ResourceStrings.StringTable();
        private System.Collections.Generic.Dictionary<int, string> entries;

        // Methods
        private StringTable()
        {
            System.IO.Stream stream = bf.ayp(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Decryptor.Invoke(unchecked((-98629388 ^ -173069473) - 263201707))));
            long length = stream.Length;
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            this.entries = new System.Collections.Generic.Dictionary<int, string>();
            while (stream.Position < length)
            {
                // The key is taken from the stream position before ReadString advances it. A
                // repeated key makes Add throw.
                this.entries.Add(unchecked((int)stream.Position + (~-1641894993 >> 3 ^ 205236908) ^ -((-352656203 ^ 392332056) - -563131192 ^ -522834471) >> 2), reader.ReadString());
            }
        }

        public string GetEntry(int e)
        {
            // An unknown key throws KeyNotFoundException.
            return this.entries[e];
        }
    }
}
