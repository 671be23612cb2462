/*
 * Root type that XmlSerializer maps a Categories document onto, one Category per element.
 */
using System.Xml.Serialization;

namespace SampleBrowser.Wpf.Models
{
    [XmlRoot("Categories")]
    public class CategoryCollection
    {
        [XmlElement("Category")]
        public Category[] Categories { get; set; }
    }
}
