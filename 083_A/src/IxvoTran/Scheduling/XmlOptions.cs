using System.Linq;
using System.Xml.Serialization;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Controls how schedule-related information is persisted in xml strings
    /// and documents.
    /// </summary>
    public class XmlOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlOptions"/> class.
        /// </summary>
        public XmlOptions()
        {
            // The standard XmlSerializer path is used unless a caller turns it off.
            UseXmlSerializer = true;
        }

        /// <summary>
        /// Uses the standard XML Serialization mechanism
        /// to store info in and load info from a string or file.
        /// </summary>
        public bool UseXmlSerializer { get; set; }
    }
}
