using System.Linq;
using System.Xml.Linq;

namespace A
{
    /// <summary>
    /// Adapter for xml node objects from LINQ to XML.
    /// </summary>
    internal class XmlNodeAdapter : INodeAdapter
    {
        /// <summary>
        /// A LINQ To Xml XML container.
        /// </summary>
        private XContainer container;

        /// <summary>
        /// Creates a new instance of NodeAdapter.
        /// </summary>
        /// <param name="container"></param>
        public XmlNodeAdapter(XContainer container)
        {
            // A null container is allowed; both methods then report that there is no node.
            this.container = container;
        }

        public bool HasNode(string name)
        {
            if (container == null)
                return false;
            // Looks only at direct child elements, not at attributes or deeper descendants.
            return container.Element((XName)name) != null;
        }

        public object GetNode(string name)
        {
            if (container == null) return null;
            XElement element = container.Element((XName)name);
            if (element == null) return null;
            // Returns the element's concatenated text content as a string, not the XElement.
            return element.Value;
        }
    }
}
