using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using IxvoTran.Drawing;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Reads the parts of a keyboard theme from its XML document. Each part is the first element
    /// of its name anywhere in the document: a gradient brush lists its colours top to bottom as
    /// Color child elements, a pen has Color and Width attributes, a colour is the element's text.
    /// A colour is written "#AARRGGBB", "#RRGGBB" or as a colour name.
    /// </summary>
    internal static class XmlStyleParser
    {
        /// <summary>Reads a gradient brush, or returns null when the document has no such element.</summary>
        public static GradientBrush ReadGradientBrush(string name, XmlDocument document)
        {
            XmlElement element = FindElement(name, document);
            if (element == null)
                return null;

            List<Color> colors = new List<Color>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement && node.Name == "Color")
                    colors.Add(ParseColor(node.InnerText));
            }
            if (colors.Count == 0)
                return null;
            return new GradientBrush(colors);
        }

        /// <summary>Reads a pen, or returns null when the document has no such element.</summary>
        public static System.Drawing.Pen ReadPen(string name, XmlDocument document)
        {
            XmlElement element = FindElement(name, document);
            if (element == null)
                return null;

            float width = 1;
            string widthText = element.GetAttribute("Width");
            if (widthText.Length > 0)
                width = float.Parse(widthText, CultureInfo.InvariantCulture);
            return new System.Drawing.Pen(ParseColor(element.GetAttribute("Color")), width);
        }

        /// <summary>Reads a colour, or returns Color.Empty when the document has no such element.</summary>
        public static Color ReadColor(string name, XmlDocument document)
        {
            XmlElement element = FindElement(name, document);
            if (element == null)
                return Color.Empty;
            return ParseColor(element.InnerText);
        }

        private static XmlElement FindElement(string name, XmlDocument document)
        {
            if (document == null)
                return null;
            XmlNodeList elements = document.GetElementsByTagName(name);
            return elements.Count > 0 ? (XmlElement)elements[0] : null;
        }

        private static Color ParseColor(string text)
        {
            text = text.Trim();
            if (text.StartsWith("#"))
            {
                uint value = uint.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (text.Length == 7)
                    value |= 0xFF000000;
                return Color.FromArgb(unchecked((int)value));
            }
            return Color.FromName(text);
        }
    }
}
