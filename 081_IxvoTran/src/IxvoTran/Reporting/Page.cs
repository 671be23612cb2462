using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a page within a <see cref="Report"/> container.
	/// </summary>
	[Designer("IxvoTran.Reporting.Design.PageDesigner, IxvoTran.Reporting.Design")]
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Prevent)]
	[ToolboxItem(false)]
	public class Page : Component
	{
		IList<ReportItem> items;
		PageSection header;
		PageSection footer;
		PageOrientation pageOrientation;
		Margins margins;
		Border border;
		IxvoTran.Drawing.Brush background;
		string id;

		/// <summary>
		/// Initializes a new instance of the <see cref="Page"/> class.
		/// </summary>
		public Page()
		{
			items = new List<ReportItem>();
			header = null;
			footer = null;
			pageOrientation = PageOrientation.Unspecified;
			margins = new Margins(0f, 0f, 0f, 0f); // page margins by default are 0
			border = new Border();
			background = null;
			id = null;
		}

		/// <summary>
		/// Used by CloneForReport. Margins are cloned, but header, footer, border and background
		/// are shared with the source page. Items start empty and the caller fills them.
		/// </summary>
		internal Page(Page page)
		{
			id = page.id;

			items = new List<ReportItem>();
			pageOrientation = page.pageOrientation;
			margins = page.margins == null ? null : page.margins.Clone();
			header = page.Header;
			footer = page.Footer;
			border = page.Border;
			background = page.background;
		}

		internal void SaveToXml(XmlElement parentNode, XmlSerializationContext context)
		{
			// Page-level settings go under a "page" child. Header, footer and items are written as
			// siblings in parentNode, and LoadFromXml reads them back from that same level.
			XmlElement pageElem = context.AddChildElement("page", parentNode);

			SizeF tmpSize;
			// Size and LandscapeOrientation are reached by name through reflection, so they are
			// written only when the runtime type exposes them; Page itself declares neither.
			if (Utilities2.ShouldSerializeProperty(this, "Size") && Utilities2.TryGetPropertyValue<SizeF>(this, "Size", out tmpSize))
				context.WriteSizeF(tmpSize, "size", pageElem);

			bool tmpBool;
			if (Utilities2.ShouldSerializeProperty(this, "LandscapeOrientation") && Utilities2.TryGetPropertyValue<bool>(this, "LandscapeOrientation", out tmpBool))
				context.WriteBool(tmpBool, "landscapeOrientation", pageElem);

			if (Utilities2.ShouldSerializeProperty(this, "PageOrientation"))
				context.WriteEnum(PageOrientation, "pageOrientation", pageElem);

			if (Utilities2.ShouldSerializeProperty(this, "Background"))
				context.WriteBrush(Background, "background", pageElem);

			if (Utilities2.ShouldSerializeProperty(this, "Border"))
				context.WriteBorder(Border, "border", pageElem);

			// the header
			if (header != null)
			{
				XmlElement headerElem = context.AddChildElement("header", parentNode);

				context.WriteReportItem(header, headerElem);
			}

			// the footer
			if (footer != null)
			{
				XmlElement footerElem = context.AddChildElement("footer", parentNode);

				context.WriteReportItem(footer, footerElem);
			}

			context.WriteReportItems(Items, "items", parentNode);
		}

		internal void LoadFromXml(XmlElement element, XmlSerializationContext context)
		{
			// Each setting is assigned only when its element exists, so a missing element leaves
			// the current value, which is the constructor default on a new page.
			XmlElement pageElem = Utilities2.SelectSingleElement(element, "page");

			if (Utilities2.SelectSingleElement(pageElem, "size") != null)
			{
				SizeF size = context.ReadSizeF("size", pageElem);
				Utilities2.TrySetPropertyValue<SizeF>(this, "Size", size);
			}
			if (Utilities2.SelectSingleElement(pageElem, "landscapeOrientation") != null)
			{
				bool landscapeOrientation = context.ReadBool("landscapeOrientation", pageElem);
				Utilities2.TrySetPropertyValue<bool>(this, "LandscapeOrientation", landscapeOrientation);
			}
			if (Utilities2.SelectSingleElement(pageElem, "pageOrientation") != null)
			{
				PageOrientation = (PageOrientation)context.ReadEnum("pageOrientation", pageElem);
			}
			if (Utilities2.SelectSingleElement(pageElem, "background") != null)
				Background = context.ReadBrush("background", pageElem);

			if (Utilities2.SelectSingleElement(pageElem, "border") != null)
				Border = context.ReadBorder("border", pageElem);

			// extract the header
			XmlElement headerElem = Utilities2.SelectSingleElement(element, "header");
			if(headerElem != null)
				Header = context.ReadReportItem(headerElem.ChildNodes[0] as XmlElement) as PageSection;

			// extract the footer
			XmlElement footerElem = Utilities2.SelectSingleElement(element, "footer");
			if (footerElem != null)
				Footer = context.ReadReportItem(footerElem.ChildNodes[0] as XmlElement) as PageSection;

			// The loaded list replaces the current items rather than being merged into them.
			Items = context.ReadReportItems("items", element);
		}

		internal void Traverse(Action<Page> onContainer, Action<ReportItem> onItem)
		{
			// The container callback runs before any item, followed by items, then the header and
			// the footer.
			if (onContainer != null)
				onContainer(this);

			foreach (ReportItem item in items)
				item.ApplyAction(onItem);

			if (header != null)
				header.ApplyAction(onItem);
			if (footer != null)
				footer.ApplyAction(onItem);
		}

		internal Page CloneForReport(Report parent)
		{
			Page clone = new Page(this);
			foreach (ReportItem item in items)
				clone.Items.Add(item.Run(parent));

			clone.reorderDefaultFields();

			return clone;
		}

		private void reorderDefaultFields()
		{
			// Sorting applies only when the list is a List<ReportItem>. Any other IList assigned
			// through Items keeps its order.
			List<ReportItem> lst = items as List<ReportItem>;
			if (lst == null)
				return;
			// Each item's position before sorting is recorded for the comparer, because List.Sort
			// does not preserve the order of equal items.
			Hashtable hashTable = new Hashtable();
			for (int i = 0; i < lst.Count; i++)
				hashTable[lst[i]] = i;
			lst.Sort(new ReportItemComparer(lst, hashTable));
		}

		internal LayoutNode BuildLayout(LayoutNode context, Margins margins, PageOrientation pageOrientation)
		{
			// The margins and orientation arguments are passed on, not the page fields with the
			// same names. Items are wrapped before the header and footer bands are built.
			ReportPage instance = new ReportPage(this, context, margins, pageOrientation);

			foreach (ReportItem item in items)
				item.CreateVisibleWrapper(instance);

			if (header != null && header.Visible)
			{
				// The boolean marks a header band (true) as opposed to a footer band (false). A
				// hidden section gets no band at all.
				BandNode headerInstance = new BandNode(header, instance, true);
				header.PrepareLayout(headerInstance);
			}

			if (footer != null && footer.Visible)
			{
				BandNode footerInstance = new BandNode(footer, instance, false);
				footer.PrepareLayout(footerInstance);
			}

			return instance;
		}

		internal void ClearLayoutState()
		{
			foreach (ReportItem item in items)
				item.ResetLayout();
		}

		internal void InitializeItems(Report parent)
		{
			foreach(ReportItem item in items)
				item.SetOwners(parent, null);
		}
		
		/// <summary>
		/// Gets or sets the list of items that belong to this report page. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public IList<ReportItem> Items
		{
			get { return items; }
			set { items = value; }
		}

		/// <summary>
		/// Gets or sets orientation for the <see cref="Page"/>.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(typeof(PageOrientation), "Unspecified")]
		public PageOrientation PageOrientation
		{
			get { return pageOrientation; }
			set { pageOrientation = value; }
		}

		/// <summary>
		/// Gets or sets the page header. 
		/// </summary>
		/// <value>The <see cref="PageSection"/> which represents the page header.</value>
		[DefaultValue(null)]
		[Browsable(false)]
		public PageSection Header
		{
			get { return header; }
			set { header = value; }
		}

		/// <summary>
		/// Gets or sets the page footer. 
		/// </summary>
		/// <value>The <see cref="PageSection"/> which represents the page footer.</value>
		[Browsable(false)]
		[DefaultValue(null)]
		public PageSection Footer
		{
			get { return footer; }
			set { footer = value; }
		}

		/// <summary>
		/// Specifies the border of the page.
		/// </summary>
		/// <value>The <see cref="IxvoTran.Reporting.Border"/> object which represents 
		/// the page border.</value>
		[Browsable(true)]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return border; }
			set { border = value; }
		}
		private bool ShouldSerializeBorder()
		{ return !border.IsEmpty; }
		private void ResetBorder()
		{ border.MakeEmpty(); }

		/// <summary>
		/// Specifies the background brush of the page
		/// contained by the report.
		/// </summary>
		/// <value>The <see cref="IxvoTran.Drawing.Brush"/> to be used in filling 
		/// the empty space on the corresponding report page. 
		/// The default value is null, meaning that no filling will be performed.</value>
		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("The brush that will be used to fill the container background.")]
		public IxvoTran.Drawing.Brush Background
		{
			get { return background; }
			set { background = value; }
		}

		/// <summary>
		/// Gets or sets the name of the page.
		/// </summary>
		[Category("Design")]
		public string Name
		{
			get
			{
				// With no explicit name, the designer site name is used, then "". The setter
				// stores an empty value as null, so setting "" makes the site name show again.
				string str = this.id;
				if (string.IsNullOrEmpty(str))
				{
					if (this.Site != null)
					{
						str = this.Site.Name;
					}
					if (str == null)
					{
						str = "";
					}
				}
				return str;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.id = null;
				}
				else
				{
					this.id = value;
				}
			}
		}
	}
}
