using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Sydadex.Sql;

namespace QuanoRex
{
    /// <summary>
    /// The add-in's configuration as XML: attributes written on elements, read back from the
    /// workbook's custom XML nodes.
    /// </summary>
    internal static class ExtensionesDeCustomXml
    {
        /// <summary>
        /// The attribute's text, or null when the node has no such attribute.
        /// </summary>
        public static object GetAttribute(this CustomXMLNode node, string name)
        {
            return node.Attributes.Cast<CustomXMLNode>().FirstOrDefault(a => a.BaseName == name)?.NodeValue;
        }

        /// <summary>
        /// The attribute's Sydadex serialized value, or the default when the node has no such attribute.
        /// </summary>
        public static T DeserializeAttribute<T>(this CustomXMLNode node, string name, T defaultValue)
        {
            var text = node.GetAttribute(name)?.ToString();
            return text == null ? defaultValue : text.SydadexDeserialize<T>();
        }

        /// <summary>
        /// A null value writes no attribute.
        /// </summary>
        public static void AddAttribute(this XElement element, string name, object value)
        {
            element.SetAttributeValue(name, value);
        }

        public static void AddElement(this XElement element, XElement child)
        {
            element.Add(child);
        }

        /// <summary>
        /// The document's text with its declaration.
        /// </summary>
        public static string ToXml(this XDocument document)
        {
            return document.Declaration + document.ToString(SaveOptions.DisableFormatting);
        }
    }
}
