/*
 * Exposes the child elements of an XML container as named properties, reading values as element
 * text.
 */
using System.Xml.Linq;

namespace IxvoTran.Reporting.Wpf
{
    internal class XmlPropertySource : IxvoTran.Reporting.Wpf.PropertySource
    {
        private System.Xml.Linq.XContainer xmlData;

        public XmlPropertySource(System.Xml.Linq.XContainer xmlData)
        {
            this.xmlData = xmlData;
        }

        public bool HasProperty(string name)
        {
            if (xmlData == null)
            {
                return false;
            }

            // Only the first direct child with that name counts, and a null container has no
            // properties.
            System.Xml.Linq.XElement element = xmlData.Element(name);
            return element != null;
        } // HasProperty

        public object GetPropertyValue(string name)
        {
            if (xmlData == null)
            {
                return null;
            }
            System.Xml.Linq.XElement element = xmlData.Element(name);
            if (element == null)
            {
                return null;
            }
            // The element's text content, including the text of nested elements.
            return element.Value;
        } // GetPropertyValue
    }
}
