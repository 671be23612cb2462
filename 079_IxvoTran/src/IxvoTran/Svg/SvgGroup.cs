using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A group of an SVG document split off by <see cref="SvgContent.SplitGroups"/>, with its own
	/// content moved to the origin.
	/// </summary>
	public class SvgGroup
	{
		private readonly SvgPage page;
		private readonly SvgContainer container;
		private readonly XmlElement element;
		private SvgContent content;

		/// <summary>
		/// Creates a group of the specified page.
		/// </summary>
		public SvgGroup(SvgPage page, SvgContainer container, XmlElement element)
		{
			this.page = page;
			this.container = container;
			this.element = element;
		}

		/// <summary>
		/// Gets the page the group belongs to.
		/// </summary>
		public SvgPage Page
		{
			get { return page; }
		}

		/// <summary>
		/// Gets the parsed group.
		/// </summary>
		public SvgContainer Container
		{
			get { return container; }
		}

		/// <summary>
		/// Gets the group's XML element.
		/// </summary>
		public XmlElement Element
		{
			get { return element; }
		}

		/// <summary>
		/// Gets or sets the content holding the group alone.
		/// </summary>
		public SvgContent Content
		{
			get { return content; }
			set { content = value; }
		}

		/// <summary>
		/// Tells whether the group stands for a diagram node. A group drawn as an open stroke (its
		/// first visible element a line, a polyline or a path with no fill) stands for a link, whose
		/// route is that element's path; any other group, an empty one too, stands for a node.
		/// </summary>
		public bool IsNode()
		{
			var elements = container.GetFlatVisibleElements();
			if (elements.Count == 0)
				return true;

			SvgElement first = elements[0];
			if (first is SvgLine || first is SvgPolyline)
				return false;

			return !(first is SvgPath && first.Brush == null);
		}

		/// <summary>
		/// Gets the text of the group's text elements, joined by one space.
		/// </summary>
		public string GetText()
		{
			var texts = new System.Collections.Generic.List<string>();
			foreach (SvgElement element in container.GetFlatVisibleElements())
			{
				if (element is SvgText)
					texts.Add(((SvgText)element).GetText());
			}

			return string.Join(" ", texts);
		}
	}
}
