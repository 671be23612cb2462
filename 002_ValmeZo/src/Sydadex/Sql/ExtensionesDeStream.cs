using System.IO;
using System.Text;

namespace Sydadex.Sql
{
    public static class ExtensionesDeStream
    {
        /// <summary>
        /// The rest of the stream as UTF-8 text.
        /// </summary>
        public static string ReadString(this Stream stream)
        {
            using (var r = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
                return r.ReadToEnd();
        }

        /// <summary>
        /// The whole stream's bytes (from its start when it can seek).
        /// </summary>
        public static byte[] ToByteArray(this Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
