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
	}
}
