/*
 * Serves strings by integer id from a table that is loaded once from an embedded resource. The
 * nested StringTable's static constructor builds its only instance. It reads the resource named by
 * DecodeString(0), passes the stream through StreamDecoder, and keys each string by its stream
 * position.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

internal sealed class StringResources
{
    public static string GetString(int id)
    {
        return StringTable.instance.Lookup(id);
    }

    public static string DecodeString(int key)
    {
        char[] c = "ÒÖæÕ".ToCharArray();
        for (int i = c.Length - 1; i >= 0; --i)
        {
            // Each character is XORed with 131 and with key, so the output changes with key; loop
            // direction has no effect on the result.
            c[i] = (char)(c[i] ^ 131 ^ key);
        }
        return new string(c);
    }

    private sealed class StringTable
    {
        private StringTable()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream data = StreamDecoder.Decode(assembly.GetManifestResourceStream(
                decode(0)));

            long maxPos = data.Length;
            BinaryReader reader = new BinaryReader(data, Encoding.UTF8);
            resources = new Dictionary<int, string>();
            while (data.Position < maxPos)
            {
                // The key comes from the position before the read; for example, a string at
                // position 0 gets (0 + 18) ^ 5591 = 5573. Every read consumes at least one byte,
                // so positions only increase and Add never meets a duplicate key.
                int key = ((int)data.Position + 18) ^ 5591;
                string value = reader.ReadString();

                resources.Add(key, value);
            }
        }

        static StringTable()
        {
            // decode must be assigned before the instance is built, because the instance
            // constructor calls it.
            decode = new StringDecoder(DecodeString);
            instance = new StringTable();
        }

        public string Lookup(int id)
        {
            // An id that is not in the table throws KeyNotFoundException.
            return resources[id];
        }

        private Dictionary<int, string> resources;

        private static readonly StringDecoder decode;

        public static readonly StringTable instance;
    }

    private delegate string StringDecoder(int key);
}
