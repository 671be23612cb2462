using System.Collections.Generic;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A top-level group of an SVG document, taken as a page when the document is split into
	/// groups (see <see cref="SvgContent.SplitGroups"/>).
	/// </summary>
	public class SvgPage
	{
		private readonly XmlElement element;
		private readonly List<SvgGroup> groups = new List<SvgGroup>();

		/// <summary>
		/// Creates a page for the specified top-level group element.
		/// </summary>
		public SvgPage(XmlElement element)
		{
			this.element = element;
		}

		/// <summary>
		/// Returns the page whose group element is the specified element, or null.
		/// </summary>
		public static SvgPage GetPage(List<SvgPage> pages, XmlElement element)
		{
			foreach (SvgPage page in pages)
			{
				if (page.element == element)
					return page;
			}

			return null;
		}

		/// <summary>
		/// Gets the top-level group element of the page.
		/// </summary>
		public XmlElement Element
		{
			get { return element; }
		}

		/// <summary>
		/// Gets the groups of the page.
		/// </summary>
		public List<SvgGroup> Groups
		{
			get { return groups; }
		}
	}
}
