/*
 * Lazily loads an embedded resource of length-prefixed strings into a dictionary, keyed by each
 * string's stream offset transformed with XOR. Lookup is the only entry point. It triggers a
 * single StringTable instance on first use and returns the string for a transformed offset.
 */
using System.IO;
using System.Reflection;
using System.Collections.Generic;

sealed class StringResources
{
    delegate string StringDecoder(int key);

    private sealed class StringTable
    {
        /// <summary>
        /// Static field initializers run in textual order before the static constructor, so decoder
        /// is set before Instance is built.
        /// </summary>
        private static readonly StringDecoder decoder = DecodeString;
        public static readonly StringTable Instance;

        static StringTable() 
        {
            Instance = new StringTable();
        }

        private Dictionary<int, string> strings;

        private StringTable()
        {
            Stream stream = au.sr(
                Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));

            long length = stream.Length;

            BinaryReader reader = new BinaryReader(stream);
            strings = new Dictionary<int, string>();

            while (stream.Position < length)
                strings.Add(((int)stream.Position + 47) ^ 19966, reader.ReadString());
        }

        public string Get(int offset)
        {
            // The Dictionary indexer throws KeyNotFoundException for an offset that was not
            // loaded.
            return strings[offset];
        }
    }

    public static string Lookup(int offset)
    {
        return StringTable.Instance.Get(offset);
    }

    public static string DecodeString(int key)
    {
        char[] chars = "={ti\'cibu\'785~`x`{zu\'<i;e]|Z\'dib|yh{1wLg8|\'\0"
            .ToCharArray();

        // Each character is XORed with 85 and the key, so the same key applied again restores the
        // input.
        for (int i = chars.Length; --i >= 0;)
            chars[i] = (char)(chars[i] ^ 85 ^ key);
        
        return new string(chars);
    }
}
