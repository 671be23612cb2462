/*
 * Maps integer ids to strings that are read once from an embedded manifest resource. The
 * ResourceTable singleton reads length-prefixed strings with BinaryReader until the stream ends,
 * keying each one by a number derived from its start position. Lookup forwards to that table, and
 * Decode supplies the resource name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

internal sealed class StringResources
{
    private delegate string StringDecoder(int id);

    public static string Lookup(int id)
    {
        return ResourceTable.Instance.GetEntry(id);
    }

    public static string Decode(int id)
    {
        char[] MyChar;

        MyChar = "".ToCharArray();
        int i = MyChar.Length;
        while ((i -= 1) >= 0)
        {
            // Each character is XORed with 103 and with id, walking from the last character to the
            // first.
            MyChar[i] = (char)(MyChar[i] ^ 103 ^ id);
        }
        return new String(MyChar);
    }

    private sealed class ResourceTable
    {
        private static readonly StringDecoder decoder = new StringDecoder(Decode);

        public static readonly ResourceTable Instance = new ResourceTable();

        private Dictionary<int, string> strings;

        private ResourceTable()
        {
            // The resource name is Decode(0).
            Stream ms = ag.kq(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));
            long fileLength = ms.Length;
            BinaryReader br = new BinaryReader(ms);
            strings = new Dictionary<int, string>();
            while (ms.Position < fileLength)
            {
                // The key is computed from the position before ReadString advances it. Two equal
                // keys would make Add throw.
                strings.Add(((int)ms.Position + 61) ^ 18429, br.ReadString());
            }
        }

        public string GetEntry(int id)
        {
            // An id absent from the table makes the Dictionary indexer throw KeyNotFoundException.
            return strings[id];
        }
    }
}
