using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A grouping element (g, symbol, marker, a, view) and the elements registered in it.
	/// </summary>
	public class SvgContainer : SvgElement
	{
		private XmlElement element;
		private List<SvgElement> svgElements;

		public SvgContainer()
		{
		}

		public SvgContainer(Svg parent)
			: base(parent)
		{
			this.Elements = new List<SvgElement>();
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			element = xmlElement;
			base.LoadFromXml(xmlElement);
			return true;
		}

		/// <summary>
		/// The clone shares the element list of this container.
		/// </summary>
		public override SvgElement Clone(Hashtable attributes)
		{
			SvgContainer clone = new SvgContainer(Parent);
			clone.CloneAttributes = attributes;
			clone.Elements = Elements;
			clone.LoadFromXml(element);
			return clone;
		}

		public override SvgElement Copy()
		{
			return this;
		}

		public List<SvgElement> Elements
		{
			get { return svgElements; }
			set { svgElements = value; }
		}

		/// <summary>
		/// Copies the elements, each moved by the offset.
		/// </summary>
		internal void TranslateCopies(double offsetX, double offsetY)
		{
			List<SvgElement> copies = new List<SvgElement>();
			foreach (SvgElement item in Elements)
				copies.Add(item.Copy());

			foreach (SvgElement item in copies)
			{
				if (item.Path != null)
					item.Translate(offsetX, offsetY);
			}
			Elements = copies;
		}

		/// <summary>
		/// The union of the bounds of the visible elements.
		/// </summary>
		public override Rect GetBounds()
		{
			Rect bounds = Rect.Empty;
			foreach (SvgElement item in Elements)
			{
				if (item.Visible)
					bounds = Rect.Union(bounds, item.GetBounds());
			}
			return bounds;
		}

		/// <summary>
		/// The visible leaf elements of the container and of the containers inside it, in
		/// document order.
		/// </summary>
		internal List<SvgElement> GetFlatVisibleElements()
		{
			List<SvgElement> result = new List<SvgElement>();
			foreach (SvgElement item in Elements)
			{
				if (!item.Visible)
					continue;

				if (item is SvgContainer)
					result.AddRange(((SvgContainer)item).GetFlatVisibleElements());
				else
					result.Add(item);
			}
			return result;
		}
	}
}
