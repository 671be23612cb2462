using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A container whose children are kept on pages: only the nodes and links of the current
	/// page are shown, and the Pager manipulator in the caption turns the pages. Written from its
	/// callers (the diagram's copy code, the Pager, ContainerPage, the page commands).
	/// </summary>
	public class PagedContainerNode : ContainerNode
	{
		/// <summary>
		/// Initializes a new instance of the PagedContainerNode class.
		/// </summary>
		public PagedContainerNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PagedContainerNode class with one page.
		/// </summary>
		public PagedContainerNode(Diagram parent)
			: base(parent)
		{
			ContainerPage page = new ContainerPage();
			page.container = this;
			pages.Add(page);
			currentPage = page;
			AddManipulator(new Pager(this));
		}

		/// <summary>
		/// Initializes a new instance of the PagedContainerNode class with the pages (titles
		/// only) of another container.
		/// </summary>
		public PagedContainerNode(PagedContainerNode prototype)
			: base(prototype)
		{
			foreach (ContainerPage page in prototype.pages)
			{
				ContainerPage copy = new ContainerPage(page);
				copy.container = this;
				pages.Add(copy);
				if (page == prototype.currentPage)
					currentPage = copy;
			}
			if (currentPage == null && pages.Count > 0)
				currentPage = pages[0];
			AddManipulator(new Pager(this));
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new PagedContainerNode(this);
		}

		/// <summary>
		/// Gets or sets the pages of the container.
		/// </summary>
		public List<ContainerPage> Pages
		{
			get { return pages; }
			set
			{
				pages = value ?? new List<ContainerPage>();
				foreach (ContainerPage page in pages)
					page.container = this;
				if (!pages.Contains(currentPage))
					Show(pages.Count > 0 ? pages[0] : null, false);
				Repaint(false);
			}
		}

		/// <summary>
		/// Gets or sets the page shown; setting it raises ContainerPageChanged.
		/// </summary>
		public ContainerPage CurrentPage
		{
			get { return currentPage; }
			set { Show(value, true); }
		}

		/// <summary>
		/// Makes a page the current one; raise says whether ContainerPageChanged is raised.
		/// </summary>
		internal void SetCurrentPage(ContainerPage page, bool raise)
		{
			Show(page, raise);
		}

		/// <summary>
		/// Makes a loaded or pasted page the current one.
		/// </summary>
		internal void LoadPage(ContainerPage page, bool raise)
		{
			Show(page, raise);
		}

		/// <summary>
		/// Shows the nodes and links of a page and hides those of the others.
		/// </summary>
		internal void Show(ContainerPage page, bool raise)
		{
			if (page == currentPage && page != null && GetChildren().Count == page.Nodes.Count)
				return;
			switching = true;
			try
			{
				foreach (DiagramNode child in GetChildren().ToArray())
					RemoveChild(child);
				foreach (ContainerPage other in pages)
				{
					if (other == page)
						continue;
					foreach (DiagramNode node in other.Nodes)
						node.Visibility = Visibility.Hidden;
					foreach (DiagramLink link in other.Links)
						link.Visibility = Visibility.Hidden;
				}
				currentPage = page;
				if (page != null)
				{
					foreach (DiagramNode node in page.Nodes)
						Insert(node);
					foreach (DiagramLink link in page.Links)
						link.Visibility = Folded ? Visibility.Hidden : Visibility.Visible;
				}
			}
			finally
			{
				switching = false;
			}
			Repaint(false);
			if (raise && Parent != null)
				Parent.RaiseContainerPageChanged(this);
		}

		/// <summary>
		/// Puts a node dropped into the container on the current page.
		/// </summary>
		internal override void OnChildInserted(DiagramNode node)
		{
			if (!switching && currentPage != null && !currentPage.Nodes.Contains(node))
				currentPage.Nodes.Add(node);
		}

		/// <summary>
		/// Takes a node dragged out of the container off its page.
		/// </summary>
		internal override void OnChildRemoved(DiagramNode node)
		{
			if (!switching && currentPage != null)
				currentPage.Nodes.Remove(node);
		}

		/// <summary>
		/// Redraws the caption after a page title changed.
		/// </summary>
		internal void invalidatePagesIndicator(ContainerPage page)
		{
			Repaint(false);
		}

		/// <summary>Returns the size of the page arrows in the caption.</summary>
		internal double GetArrowSize()
		{
			return Math.Max(0, EffectiveCaptionHeight * 0.6);
		}

		/// <summary>Returns the width of the widest page title.</summary>
		internal double MaxTitleWidth()
		{
			double width = 0;
			foreach (ContainerPage page in pages)
			{
				if (string.IsNullOrEmpty(page.Title))
					continue;
				width = Math.Max(width, Diagram.MeasureTextStatic(page.Title, this, double.MaxValue, MeasureUnit).Width);
			}
			return width;
		}

		/// <summary>Returns a padding value, with NaN and negative values as zero.</summary>
		internal double NormalizePaddingValue(double value)
		{
			return double.IsNaN(value) || value < 0 ? 0 : value;
		}

		/// <summary>
		/// Draws the frame and the current page's title in the caption.
		/// </summary>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			string saved = Caption;
			if (currentPage != null && !string.IsNullOrEmpty(currentPage.Title))
				Caption = currentPage.Title;
			base.DrawLocal(graphics, options);
			if (saved != Caption)
				Caption = saved;
		}

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			XmlElement pagesElement = context.AddChildElement("Pages", xmlElement);
			foreach (ContainerPage page in pages)
				page.WriteXml(context.AddChildElement("Page", pagesElement), context);
			context.WriteInt(pages.IndexOf(currentPage), "CurrentPage", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			XmlElement pagesElement = context.SelectNode(xmlElement, "Pages");
			if (pagesElement == null)
				return;
			pages = new List<ContainerPage>();
			foreach (XmlNode node in pagesElement.ChildNodes)
			{
				XmlElement pageElement = node as XmlElement;
				if (pageElement == null)
					continue;
				ContainerPage page = new ContainerPage();
				page.container = this;
				page.ReadXml(pageElement, context);
				pages.Add(page);
			}
			int index = context.ReadInt("CurrentPage", xmlElement, 0);
			currentPage = index >= 0 && index < pages.Count ? pages[index] : null;
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (ContainerPage page in pages)
			{
				JsonObject jo = new JsonObject();
				page.WriteJson(jo, context);
				list.Add(jo);
			}
			obj["pages"] = new JsonValue(list);
			obj["currentPage"] = new JsonValue(pages.IndexOf(currentPage));
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			JsonValue list = obj.GetValue("pages");
			if (list == null)
				return;
			pages = new List<ContainerPage>();
			foreach (object item in (System.Collections.IEnumerable)list.Value)
			{
				JsonObject jo = item as JsonObject;
				if (jo == null)
					continue;
				ContainerPage page = new ContainerPage();
				page.container = this;
				page.ReadJson(jo, context);
				pages.Add(page);
			}
			int index = obj.GetValue("currentPage") != null ? (int)obj.GetValue("currentPage") : 0;
			currentPage = index >= 0 && index < pages.Count ? pages[index] : null;
		}

		private List<ContainerPage> pages = new List<ContainerPage>();
		private ContainerPage currentPage;
		private bool switching;
	}
}
