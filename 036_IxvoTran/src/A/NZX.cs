using System.IO;

namespace A
{
    /// <summary>
    /// The step PZX reads its table resource through. It decodes nothing: the bytes of the stream
    /// are handed back as they are given (the resource is not part of this source).
    /// </summary>
    internal static class NZX
    {
        internal static byte[] OO(long key, Stream stream)
        {
            MemoryStream bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return bytes.ToArray();
        }
    }
}
