/*
 * Wrapper that XmlSerializer fills from a Sources element, one Source per child.
 */
using System.Xml.Serialization;

namespace SampleBrowser.Wpf.Models
{
    [XmlRoot("Sources")]
    public class SourceCollection
    {
        [XmlElement("Source")]
        public Source[] Sources { get; set; }
    }
}
