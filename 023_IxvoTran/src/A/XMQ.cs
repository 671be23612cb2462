using System.IO;

namespace A
{
    /// <summary>
    /// The unpacker of this assembly's packed resources. The packed resources are not part of
    /// the build, so nothing is unpacked: the bytes of the stream are handed back as they are.
    /// </summary>
    static class XMQ
    {
        internal static byte[] QQ(int key, Stream stream)
        {
            if (stream == null)
                return null;

            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}
