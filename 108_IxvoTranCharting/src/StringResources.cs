/*
 * Loads a table of strings from an embedded resource on first use and serves them by integer id.
 * The resource name comes from DecodeString(0), and the stream passes through
 * StreamDecoder.Decode. Each string is stored under a key derived from its starting offset in that
 * stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Provides access to the strings stored in the embedded string table.
/// </summary>
internal sealed class StringResources
{
    // ---------------------------------------------------------------------------
    public static string GetString(int id)
    {
        return StringTable.Instance.Lookup(id);
    }

    // ---------------------------------------------------------------------------
    public static string DecodeString(int key)
    {
        // Each character is XORed with 138 and with key, going from the last index to the first.
        char[] chars = "àâéËë".ToCharArray();
        int i = chars.Length;
        while (--i >= 0)
            chars[i] = (char)(chars[i] ^ 138 ^ key);

        return new string(chars);
    }

    // ---------------------------------------------------------------------------
    public StringResources()
    {
    }

    // ---------------------------------------------------------------------------
    private sealed class StringTable
    {
        private static readonly StringDecoder decoder;
        public static readonly StringTable Instance;
        private Dictionary<int, string> strings;

        // ---------------------------------------------------------------------------
        static StringTable()
        {
            // decoder must be assigned before Instance is built, because the StringTable
            // constructor calls decoder(0) to get the resource name.
            decoder = new StringDecoder(DecodeString);
            Instance = new StringTable();
        }

        // ---------------------------------------------------------------------------
        private StringTable()
        {
            Stream stream = StreamDecoder.Decode(
                Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));
            long length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);
            strings = new Dictionary<int, string>();

            // Strings are read one after another to the end of the stream. A string starting at
            // offset 0 gets key (0 + 63) ^ 18938 = 18885, and a repeated key would make
            // Dictionary.Add throw.
            while (stream.Position < length)
                strings.Add(((int)stream.Position + 63) ^ 18938, reader.ReadString());
        }

        // ---------------------------------------------------------------------------
        public string Lookup(int id)
        {
            // An id with no entry throws KeyNotFoundException.
            return strings[id];
        }
    }

    private delegate string StringDecoder(int key);
}
