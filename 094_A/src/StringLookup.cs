/*
 * Loads a table of strings once from an embedded resource and serves them by integer id. A nested
 * singleton, built in its static constructor, reads strings from the resource stream until its end
 * and keys each by a value derived from its byte offset, and GetString forwards to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

#pragma warning disable 1591

internal sealed class StringLookup
{
    public static string GetString(int id)
    {
        return ResourceStrings.Instance.Lookup(id);
    }

    public static string XorDecode(int key)
    {
        char[] chars = "".ToCharArray();
        int index = chars.Length;
        // Walks the characters from last to first, XORing each with a fixed constant and the key.
        while (--index >= 0)
        {
            chars[index] = (char)(chars[index] ^ 92 ^ key);
        }
        return new string(chars);
    }

    public StringLookup()
    {
    }

    private sealed class ResourceStrings
    {
        private static readonly StringDecoder decoder;
        public static readonly ResourceStrings Instance;
        private Dictionary<int, string> strings;

        static ResourceStrings()
        {
            // The instance constructor takes the resource name from this decoder, so the decoder
            // must be assigned before Instance is created.
            decoder = new StringDecoder(XorDecode);
            Instance = new ResourceStrings();
        }

        private ResourceStrings()
        {
            Stream stream = StreamWrapper.lz(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder.Invoke(0)));
            long length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);
            strings = new Dictionary<int, string>();
            while (stream.Position < length)
            {
                // The key expression is evaluated before ReadString advances the stream, so each
                // id comes from the string's starting offset; a repeated key would make Add throw.
                strings.Add(((int)stream.Position + 19) ^ 32596, reader.ReadString());
            }
        }

        public string Lookup(int id)
        {
            // An id missing from the table throws KeyNotFoundException.
            return strings[id];
        }
    }

    private delegate string StringDecoder(int key);
}
