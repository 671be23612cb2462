using System.IO;

namespace A
{
    /// <summary>
    /// Unpacker of the packed resources read by ResourceAssemblyResolver. Decodes nothing: it hands back the
    /// bytes of the stream as they are, and null for a missing (null) stream.
    /// </summary>
    internal static class LFQ
    {
        internal static byte[] QQ(long key, Stream stream)
        {
            if (stream == null)
                return null;

            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}
