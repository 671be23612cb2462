using System.IO;
using System.Xml.Linq;

namespace A
{
    /// <summary>
    /// Contains helper methods for content types.
    /// </summary>
    static class ContentTypes
    {
        /// <summary>
        /// Writes XML into stream.
        /// </summary>
        /// <param name="document">Document to write.</param>
        /// <param name="stream">Target stream.</param>
        public static void SerializeTo(
            XDocument document, Stream stream)
        {
            // The writer is not disposed or flushed here, so the caller closing the stream is what
            // pushes out buffered output.
            StreamWriter sw = new StreamWriter(stream);
            document.Save(sw);
        }
    }
}
