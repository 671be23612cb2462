// Stand-in for the Office host program's shared types (Microsoft.Office.Core, not served): a
// workbook's custom XML parts held in memory as XML documents, and the ribbon control size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Microsoft.Office.Core
{
	public class CustomXMLParts : IEnumerable
	{
		readonly List<CustomXMLPart> parts = new List<CustomXMLPart>();

		public int Count
		{
			get { return parts.Count; }
		}

		/// <summary>Adds a part holding the XML document; it comes after the parts already there.</summary>
		public CustomXMLPart Add(string XML = "", object SchemaCollection = null)
		{
			var document = new XmlDocument();
			document.LoadXml(XML);
			var part = new CustomXMLPart(this, document);
			parts.Add(part);
			return part;
		}

		internal void Remove(CustomXMLPart part)
		{
			parts.Remove(part);
		}

		public IEnumerator GetEnumerator()
		{
			return parts.ToList().GetEnumerator();
		}
	}

	public class CustomXMLPart
	{
		readonly CustomXMLParts parts;
		readonly XmlDocument document;

		internal CustomXMLPart(CustomXMLParts parts, XmlDocument document)
		{
			this.parts = parts;
			this.document = document;
		}

		public CustomXMLNode DocumentElement
		{
			get { return new CustomXMLNode(document.DocumentElement); }
		}

		public string XML
		{
			get { return document.OuterXml; }
		}

		public void Delete()
		{
			parts.Remove(this);
		}
	}

	/// <summary>An element or attribute of a custom XML part.</summary>
	public class CustomXMLNode
	{
		readonly XmlNode node;

		internal CustomXMLNode(XmlNode node)
		{
			this.node = node;
		}

		public string BaseName
		{
			get { return node.LocalName; }
		}

		public string NodeValue
		{
			get { return node.Value; }
		}

		public string Text
		{
			get { return node.InnerText; }
		}

		public CustomXMLNodes ChildNodes
		{
			get { return new CustomXMLNodes(node.ChildNodes.Cast<XmlNode>()); }
		}

		public CustomXMLNodes Attributes
		{
			get { return new CustomXMLNodes(node.Attributes?.Cast<XmlNode>() ?? Enumerable.Empty<XmlNode>()); }
		}

		public override bool Equals(object obj)
		{
			return obj is CustomXMLNode other && other.node == node;
		}

		public override int GetHashCode()
		{
			return node.GetHashCode();
		}
	}

	public class CustomXMLNodes : IEnumerable
	{
		readonly List<CustomXMLNode> nodes;

		internal CustomXMLNodes(IEnumerable<XmlNode> nodes)
		{
			this.nodes = nodes.Select(n => new CustomXMLNode(n)).ToList();
		}

		public int Count
		{
			get { return nodes.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return nodes.GetEnumerator();
		}
	}

	public enum RibbonControlSize
	{
		RibbonControlSizeRegular = 0,
		RibbonControlSizeLarge = 1,
	}
}
