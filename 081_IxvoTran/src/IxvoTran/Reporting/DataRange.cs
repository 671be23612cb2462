/*
 * Defines a report container that repeats its child items once per bound data entry, or a fixed
 * number of times when there is no data source. Run is the entry point: it normally creates a
 * DataBinder and calls CloneAndBind, which hands the tracker this range as item factory and the
 * result's Items as target list. It then loads the data and sorts the generated instances. When a
 * parent's binding reaches BindDataSources with a MasterDetailRelation set, the range registers
 * that relation on the parent's tracker and sets `cloned`, so Run skips its own binding until
 * ResetLayout clears the flag. SetOwners gives even and odd instances their borders and
 * backgrounds, CreateVisibleWrapper builds layout nodes for the range and its header and footer,
 * and SaveProperties and LoadProperties write and read it as XML.
 */
using System;
using System.Collections;
using IxvoTran.Drawing;
using IxvoTran.DataBinding;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Reporting
{
	/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange"]/*'/>
	[Designer("IxvoTran.Reporting.Design.DataRangeDesigner, IxvoTran.Reporting.Design")]
	[ToolboxBitmapAttribute(typeof(DataRange), "DataRange")]
	[Description("Represents a container for other report items. Provides master detail relation during data-binding.")]
	[ToolboxItem(false)]
    [ToolboxItemFilter("IxvoTran.Reporting.Design", System.ComponentModel.ToolboxItemFilterType.Require)]
    public class DataRange : ReportItem, IItemFactory, BindingTarget
	{
		/// <summary>
		/// Template children of this range; in a range produced by CloneAndBind, this list instead
		/// holds the generated ItemContainer instances.
		/// </summary>
		private IList<ReportItem> items;
		private object dataSource;
		private string dataMember;
		private string masterDetailRelation;
		/// <summary>
		/// Set by BindDataSources when a master-detail relation is bound through a parent tracker;
		/// Run then returns a bare prototype copy instead of binding again.
		/// </summary>
		private bool cloned;
		private Border border;
		private Border alternatingBorder;
		private Brush background;
		private Brush alternatingBackground;
		private DataRangeSection header;
		private DataRangeSection footer;
		private bool arrangeByX;
		/// <summary>
		/// Instance count used only when CloneAndBind gets no tracker; kept at 1 or more by the
		/// Repeat setter.
		/// </summary>
		private int repeat;
		private Margins margin;
		private bool allowSplit;
		/// <summary>
		/// Source items captured after binding completes; DataContext returns them in preference to
		/// the base context.
		/// </summary>
		private IList resultCollection;

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_ctor"]/*'/> 
		public DataRange()
		{
			items = new List<ReportItem>();
			dataSource = null;
			dataMember = "";

			cloned = false;
			masterDetailRelation = "";

			border = new Border();
			alternatingBorder = null;

			background = null;
			alternatingBackground = null;

			header = null;
			footer = null;

			arrangeByX = false;

			repeat = 1;
			margin = new Margins();

			allowSplit = true;
		}

		internal DataRange(DataRange prototype)
			: base(prototype)
		{
			// A prototype copy starts with no items and no data source; header and footer are
			// attached by Run. Border and brush references are shared with the prototype, not
			// duplicated.
			items = new List<ReportItem>();
			dataSource = null;
			dataMember = "";

			cloned = prototype.cloned;
			border = prototype.Border;
			alternatingBorder = prototype.AlternatingBorder;

			background = prototype.Background;
			alternatingBackground = prototype.AlternatingBackground;

			arrangeByX = prototype.ArrangeByX;

			repeat = prototype.repeat;
			margin = prototype.margin;

			allowSplit = prototype.allowSplit;
		}


		/// <summary>
		/// Each property is written only when ShouldSerializeProperty approves it, so defaults are
		/// left out; Items are always written, last.
		/// </summary>
		internal override void SaveProperties(
			XmlElement node, // valid child element 
			XmlSerializationContext ctx)
		{
			base.SaveProperties(node, ctx);

			if (Utilities2.ShouldSerializeProperty(this, "AllowSplit"))
			{
				ctx.WriteBool(this.AllowSplit, "AllowSplit", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "Background"))
			{
				ctx.WriteBrush(this.Background, "Background", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "AlternatingBackground"))
			{
				ctx.WriteBrush(this.AlternatingBackground, "AlternatingBackground", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "Border"))
			{
				ctx.WriteBorder(this.Border, "Border", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "AlternatingBorder"))
			{
				ctx.WriteBorder(this.AlternatingBorder, "AlternatingBorder", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "ArrangeByX"))
			{
				ctx.WriteBool(this.ArrangeByX, "ArrangeByX", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "DataMember"))
			{
				ctx.WriteString(this.DataMember, "DataMember", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "Margin"))
			{
				ctx.WriteMargins(this.Margin, "Margin", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "MasterDetailRelation"))
			{
				ctx.WriteString(this.MasterDetailRelation, "MasterDetailRelation", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "Repeat"))
			{
				ctx.WriteInt(this.Repeat, "Repeat", node);
			}
			if (Utilities2.ShouldSerializeProperty(this, "DataSource"))
			{
				ctx.WriteDataSource(this.DataSource, "DataSource", node);
			}

			// The header goes inside its own "Header" element because LoadProperties reads it back
			// as that element's first child.
			if (header != null)
			{
				XmlElement headerNode = ctx.AddChildElement("Header", node);
				ctx.WriteReportItem(header, headerNode);
			}

			if (footer != null)
			{
				XmlElement footerNode = ctx.AddChildElement("Footer", node);
				ctx.WriteReportItem(footer, footerNode);
			}

			ctx.WriteReportItems(this.Items, "Items", node);
		}

		/// <summary>
		/// A property is assigned only when its element is present, so absent elements keep the
		/// values set by the constructor.
		/// </summary>
		internal override void LoadProperties(
			XmlElement node,
			XmlSerializationContext ctx)
		{
			base.LoadProperties(node, ctx);

			if (Utilities2.SelectSingleElement(node, "AllowSplit") != null)
			{
				this.AllowSplit = ctx.ReadBool("AllowSplit", node);
			}
			if (Utilities2.SelectSingleElement(node, "Background") != null)
			{
				this.Background = ctx.ReadBrush("Background", node);
			}
			if (Utilities2.SelectSingleElement(node, "AlternatingBackground") != null)
			{
				this.AlternatingBackground = ctx.ReadBrush("AlternatingBackground", node);
			}
			if (Utilities2.SelectSingleElement(node, "Border") != null)
			{
				this.Border = ctx.ReadBorder("Border", node);
			}
			if (Utilities2.SelectSingleElement(node, "AlternatingBorder") != null)
			{
				this.AlternatingBorder = ctx.ReadBorder("AlternatingBorder", node);
			}
			if (Utilities2.SelectSingleElement(node, "ArrangeByX") != null)
			{
				this.ArrangeByX = ctx.ReadBool("ArrangeByX", node);
			}
			if (Utilities2.SelectSingleElement(node, "DataMember") != null)
			{
				this.DataMember = ctx.ReadString("DataMember", node);
			}
			if (Utilities2.SelectSingleElement(node, "Margin") != null)
			{
				this.Margin = ctx.ReadMargins("Margin", node);
			}
			if (Utilities2.SelectSingleElement(node, "MasterDetailRelation") != null)
			{
				this.MasterDetailRelation = ctx.ReadString("MasterDetailRelation", node);
			}
			if (Utilities2.SelectSingleElement(node, "Repeat") != null)
			{
				// Going through the Repeat setter clamps a stored value below 1 up to 1.
				this.Repeat = ctx.ReadInt("Repeat", node);
			}
			if (Utilities2.SelectSingleElement(node, "DataSource") != null)
			{
				this.DataSource = ctx.ReadDataSource("DataSource", node);
			}
			XmlElement headerNode = (XmlElement)Utilities2.SelectSingleElement(node, "Header");
			if (headerNode != null)
			{
				// The "as" cast leaves header null when the first child is not an element or does
				// not load as a DataRangeSection.
				header = ctx.ReadReportItem(headerNode.ChildNodes[0] as XmlElement) as DataRangeSection;
			}
			XmlElement footerNode = (XmlElement)Utilities2.SelectSingleElement(node, "Footer");
			if (footerNode != null)
			{
				footer = ctx.ReadReportItem(footerNode.ChildNodes[0] as XmlElement) as DataRangeSection;
			}

			// Replaces the whole item list with the one read from XML.
			this.Items = ctx.ReadReportItems("Items", node);
		}

		/// <summary>
		/// The range draws nothing itself.
		/// </summary>
		internal override void DrawCore(IGraphics graphics, RectangleF layout, DrawContext ctx)
		{
		}

		/// <summary>
		/// Applies the action to this range first, then depth-first to each item, the header and
		/// the footer.
		/// </summary>
		internal override void ApplyAction(Action<ReportItem> method)
		{
			base.ApplyAction(method);
			foreach (ReportItem item in items)
				item.ApplyAction(method);

			if (header != null)
				header.ApplyAction(method);

			if (footer != null)
				footer.ApplyAction(method);
		}

		internal override ReportItem Run(Report report)
		{
			DataRange result = null;
			if (cloned)
			{
				// A master-detail range was already bound by its parent's tracker in
				// BindDataSources, so only the prototype copy is made here; the header and footer
				// still run below.
				result = new DataRange(this);
			}
			else
			{
				DataBinder binder = new DataBinder(false);
				DataSourceTracker tracker =
					binder.AddDataSource(dataSource, dataMember);
				// The target factory and target list must be set on the tracker by CloneAndBind
				// before LoadSourceData fills it.
				result = CloneAndBind(report, tracker);

				// With no tracker, CloneAndBind has already created Repeat static instances, and
				// no completion handler is attached.
				if(tracker != null)
					tracker.BindComplete += new EventHandler(result.onResultCollectionBinded);

				binder.LoadSourceData(report);

				// Sorting happens only after loading, once the instances exist.
				result.SortItems();
			}

			if (header != null)
			{
				// Header and footer are run once per result and are not bound to this range's
				// tracker.
				result.Header = header.Run(report) as DataRangeSection;
			}
			if (footer != null)
			{
				result.Footer = footer.Run(report) as DataRangeSection;
			}

			return result;
		}

		private void onResultCollectionBinded(object sender, EventArgs e)
		{
			DataSourceTracker tracker = sender as DataSourceTracker;
			// A new delegate with the same target and method compares equal, so this unsubscribes
			// the handler added in Run. Each tracker feeds this range once.
			tracker.BindComplete -= new EventHandler(
				onResultCollectionBinded);
			resultCollection = tracker.SourceItems;
		}

		/// <summary>
		/// Records each item's index before sorting so that ReportItemComparer can consult the
		/// original order. Each item is then cast to ItemContainer and sorted recursively, which
		/// requires a generated range whose items all come from CreateInstance.
		/// </summary>
		internal void SortItems()
		{
			List<ReportItem> list = items as List<ReportItem>;

			Hashtable indices = new Hashtable();
			for (int i = 0; i < list.Count; i++)
				indices[list[i]] = i;

			list?.Sort(new ReportItemComparer(list, indices));

			foreach (ReportItem item in list)
				((ItemContainer)item).SortItems();
		}

		/// <summary>
		/// Called by the parent's CloneAndBind with the parent's tracker. With a relation, the
		/// child tracker is registered on the parent tracker as a property named by the relation
		/// and targeting "DataContext". Without a relation or a data source, a range that holds
		/// nested relations binds through a clone of the parent tracker. Every other range does
		/// nothing here and binds itself in Run.
		/// </summary>
		internal override void BindDataSources(Report report, DataSourceTracker tracker)
		{
			if (!string.IsNullOrEmpty(this.masterDetailRelation))
			{
				cloned = true;

				DataSourceTracker masterDetailTracker =
					tracker.DataBinder.AddDataSource(dataSource, dataMember, false);

				CloneAndBind(report, masterDetailTracker);
				tracker.AddProperty(this.masterDetailRelation,
					"DataContext", PropertyType.LongProperty, masterDetailTracker);
			}
			else if (DataSource == null && HasNestedMasterDetail())
			{
				DataSourceTracker itemTracker = tracker.Clone();
				CloneAndBind(report, itemTracker);
			}
		}

		/// <summary>
		/// Searches recursively through DataRange children, while a Chart only counts through its
		/// own relation. Example: a range containing a range without a relation, which contains a
		/// chart with a relation, returns true through the recursion.
		/// </summary>
		internal bool HasNestedMasterDetail()
		{
			foreach (ReportItem item in Items)
			{
				if (item is Chart)
				{
					Chart chart = item as Chart;
					if (!string.IsNullOrEmpty(chart.MasterDetailRelation))
						return true;
				}
				else if (item is DataRange)
				{
					DataRange range = item as DataRange;

					if (!string.IsNullOrEmpty(range.MasterDetailRelation))
						return true;

					if (range.HasNestedMasterDetail())
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Without a tracker, this creates Repeat instances through CreateInstance. With one, each
		/// template item binds under a context path extended by its index and restored afterwards,
		/// so sibling items get sibling paths. Example: an empty context and item 2 give "2-"; a
		/// context of "2-" and item 0 give "2--0-".
		/// </summary>
		internal virtual DataRange CloneAndBind(Report report, DataSourceTracker tracker)
		{
			DataRange result = new DataRange(this);

			if (tracker == null)
			{
				for (int i = 0; i < repeat; i++)
					result.Items.Add(CreateInstance(report));
			}
			else
			{
				tracker.SetTargetFactory(this);
				tracker.TargetItems = result.Items as IList;

				for (int i = 0; i < items.Count; i++)
				{
					ReportItem item = items[i];
					string oldContext = tracker.TargetContext;

					if (string.IsNullOrEmpty(tracker.TargetContext))
						tracker.TargetContext = i.ToString() + "-";
					else tracker.TargetContext += "-" + i.ToString() + "-";

					item.BindDataSources(report, tracker);

					tracker.TargetContext = oldContext;
				}
			}

			return result;
		}

		internal override LayoutNode CreateVisibleWrapper(LayoutNode parent)
		{
			// An invisible range returns null, so no layout nodes are built for it or its
			// children.
			if (!this.Visible)
				return null;

			LayoutNode result = new DataRangeNode(this, parent);

			PrepareLayout(result);

			if (header != null && header.Visible)
			{
				BandNode sectionReportable =
					new BandNode(header, result, true);
				header.PrepareLayout(sectionReportable);
			}
			if (footer != null && footer.Visible)
			{
				BandNode sectionReportable =
					new BandNode(footer, result, false);
				footer.PrepareLayout(sectionReportable);
			}

			return result;
		}

		internal override void PrepareLayout(LayoutNode itemNode)
		{
			base.PrepareLayout(itemNode);

			// Each item adds its own wrapper under this node; an invisible DataRange child adds
			// nothing.
			foreach (ReportItem item in items)
			{
				item.CreateVisibleWrapper(itemNode);
			}
		}

		internal override void ResetLayout()
		{
			// Clearing cloned makes the next Run a full data bind again.
			cloned = false;

			if (header != null)
				header.ResetLayout();

			foreach (ReportItem item in items)
				item.ResetLayout();

			if (footer != null)
				footer.ResetLayout();

			base.ResetLayout();
		}

		internal override void SetOwners(
			Report report, ReportItem containerItem)
		{
			// Even indices take Border and Background; odd indices take the alternating values
			// when set, otherwise the primary ones. Example: with only AlternatingBorder set,
			// instances 0, 1 and 2 get Border, AlternatingBorder and Border, while all three get
			// Background. Items that are not ItemContainer are skipped.
			for (int i = 0; i < items.Count; i++)
			{
				ItemContainer container = items[i] as ItemContainer;
				if (container != null)
				{
					container.Border = (i % 2 == 0) ?
						Border :
						(AlternatingBorder != null) ? AlternatingBorder : Border;

					container.Background = (i % 2 == 0) ?
						Background :
						(AlternatingBackground != null) ? AlternatingBackground : Background;
				}
			}

			// Owners are set on the header, the items and the footer after styling, and on the
			// base last.
			if (header != null)
				header.SetOwners(report, this);

			foreach (ReportItem item in items)
				item.SetOwners(report, this);

			if (footer != null)
				footer.SetOwners(report, this);

			base.SetOwners(report, containerItem);
		}

		object IItemFactory.AddItem(IList list, object owner)
		{
			// The owner must be a Report, or the cast throws InvalidCastException; the new
			// instance is appended to the caller's list.
			object newItem = CreateInstance((Report)owner);
			list.Add(newItem);
			return newItem;
		}

		/// <summary>
		/// Removal requests are ignored, and the list is left unchanged.
		/// </summary>
		void IItemFactory.RemoveItem(IList list, object itemToRemove)
		{
		}

		void BindingTarget.CollectionLoaded(IList items)
		{
		}

		void BindingTarget.CollectionLoaded(IList items, IList resultCollection)
		{
			// Stored here so that DataContext returns this collection.
			this.resultCollection = resultCollection;
		}

		/// <summary>
		/// Builds one instance at 0%,0% that is 100% wide, with a height in document units taken
		/// from Size, or from the report default when Size is null. Example: a Size of 2 by 1.5
		/// gives a container 1.5 high. Every template item is run once for each instance.
		/// </summary>
		private ItemContainer CreateInstance(Report report)
		{
			Dimension actualSize =
				Size == null ? report.DefaultItemSize : (Dimension)Size;

			ItemContainer container = new ItemContainer(allowSplit);

			container.Location = new Location(0, MeasureUnit.Percent, 0, MeasureUnit.Percent);
			container.Size = new Dimension(
				100, MeasureUnit.Percent, actualSize.Height, MeasureUnit.Document);

			foreach (ReportItem item in items)
				container.Items.Add(item.Run(report));

			return container;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_Items"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(
			DesignerSerializationVisibility.Content)]
		public IList<ReportItem> Items
		{
			get { return items; }
			set { items = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_DataSource"]/*'/> 
		[AttributeProvider(typeof(IListSource))]
		[Category("Data")]
		[DefaultValue(null)]
		public object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_DataMember"]/*'/>
		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember
		{
			get { return dataMember; }
			set { dataMember = value; }
		}

		private bool ShouldSerializeDataMember()
		{
			return !string.IsNullOrEmpty(dataMember);
		}

		private void ResetDataMember()
		{
			dataMember = "";
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_MasterDetailRelation"]/*'/>
		[Category("Data")]
		[DefaultValue("")]
		public string MasterDetailRelation
		{
			get { return masterDetailRelation; }
			set { masterDetailRelation = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_Border"]/*'/>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("The border of this data range.")]
		[DesignerSerializationVisibility(
			DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return border; }
			set { border = value; }
		}

		private bool ShouldSerializeBorder()
		{
			return !border.IsEmpty;
		}

		private void ResetBorder()
		{ border.MakeEmpty(); }

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_AlternatingBorder"]/*'/>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("The alternating border of this data range.")]
		[DesignerSerializationVisibility(
			DesignerSerializationVisibility.Content)]
		[DefaultValue(null)]
		public Border AlternatingBorder
		{
			get { return alternatingBorder; }
			set { alternatingBorder = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_Background"]/*'/>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("The brush that will be used to fill the data range background.")]
		[DefaultValue(null)]
		public Brush Background
		{
			get { return background; }
			set { background = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_AlternatingBackground"]/*'/> 
		[Browsable(true)]
		[Category("Appearance")]
		[Description("The brush that will be used to fill the background of the alternating instances of this data range.")]
		[DefaultValue(null)]
		public Brush AlternatingBackground
		{
			get { return alternatingBackground; }
			set { alternatingBackground = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_Header"]/*'/> 
		[Browsable(false)]
		[DefaultValue(null)]
		public DataRangeSection Header
		{
			get { return header; }
			set { header = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_Footer"]/*'/> 
		[Browsable(false)]
		[DefaultValue(null)]
		public DataRangeSection Footer
		{
			get { return footer; }
			set { footer = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_ArrangeByX"]/*'/> 
		[Browsable(true)]
		[Category("Layout")]
		[DefaultValue(false)]
		[Description("Specifies whether to attempt to arrange the instances of this data range by the x-axis first.")]
		public bool ArrangeByX
		{
			get { return arrangeByX; }
			set { arrangeByX = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_Repeat"]/*'/> 
		[Browsable(true)]
		[Category("Layout")]
		[DefaultValue(1)]
		[Description("The number of occurrences of this data range.")]
		public int Repeat
		{
			get { return repeat; }
			set
			{
				// Example: setting 0 or -3 stores 1.
				if (value < 1) value = 1;
				repeat = value;
			}
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_Margin"]/*'/> 
		[Browsable(true)]
		[Category("Layout")]
		[DefaultValue(typeof(Margins), "0")]
		[Description("The margin of this data range, that is, the distance between the edge of this data range and the report elements adjacent to it.")]
		public Margins Margin
		{
			get { return margin; }
			set { margin = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRange_AllowSplit"]/*'/> 
		[Browsable(true)]
		[Category("Layout")]
		[DefaultValue(true)]
		[Description("Specifies whether this data range contents are allowed to split across several pages.")]
		public bool AllowSplit
		{
			get { return allowSplit; }
			set { allowSplit = value; }
		}

		internal virtual bool IsSideBySideContainer
		{
			get { return false; }
		}

		internal override object DataContext
		{
			get
			{
				if (resultCollection != null)
					return resultCollection;

				return base.DataContext;
			}
		}
	}

	/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRangeSection"]/*'/> 
    [ToolboxItemFilter("IxvoTran.Reporting.Design", System.ComponentModel.ToolboxItemFilterType.Prevent)]
    [ToolboxItem(false)]
    [Designer("IxvoTran.Reporting.Design.DataRangeSectionDesigner, IxvoTran.Reporting.Design")]
	public class DataRangeSection : ItemContainer
	{
		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRangeSection_ctor1"]/*'/> 
		public DataRangeSection()
		{
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DataRangeSection_ctor2_ItemContainer"]/*'/> 
		public DataRangeSection(DataRangeSection prototype)
			: base(prototype)
		{
		}

		/// <summary>
		/// Copies the section, runs each child into the copy, then sorts the copy's items.
		/// </summary>
		internal override ReportItem Run(Report report)
		{
			DataRangeSection result = new DataRangeSection(this);

			foreach (ReportItem item in Items)
				result.Items.Add(item.Run(report));

			result.SortItems();
			return result;
		}
	}
}
