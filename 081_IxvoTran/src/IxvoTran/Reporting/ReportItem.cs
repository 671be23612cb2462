using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.DataBinding;

namespace IxvoTran.Reporting {
	/// <summary>
	/// Implements an item that can be placed in a report.
	/// </summary>
    [ToolboxItem( false )]
    [ToolboxItemFilter( "IxvoTran.Reporting.Design", ToolboxItemFilterType.Require )]
    public abstract class ReportItem : Component
	{
		private PageSectionVisibility visibility;
		private bool affectsLayout;
		private Report report;
		private ReportItem parent;
		private Dimension? size;
		private Location location;
		private bool visible;
		private int pageCurrent;
		private int pageCount;
		private int rangeItemCurrent;
		private int rangeItemCount;
		private bool useDesignOrder;
		private string name;

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void Draw_(IxvoTran.Drawing.IGraphics graphics, RectangleF bounds, DrawContext context) {
			DrawCore(graphics, bounds, context);
		}

		/// <exclude/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public ReportItem Run_(Report report) {
			return Run(report);
		}

		internal abstract void DrawCore(
			IxvoTran.Drawing.IGraphics graphics,
			RectangleF bounds,
			DrawContext context);

		internal abstract ReportItem Run(Report report);

		/// <summary>
		/// Creates an instance of hte ReportItem class.
		/// </summary>
		protected ReportItem() {
			location = new Location(0, 0);
			visible = true;
			PageSectionVisibility = PageSectionVisibility.AllPages;
			AffectsParentLayout = false;

			// Page and range counters start at -1 until SetPageInfo fills them during layout.
			pageCurrent = -1;
			pageCount = -1;
			rangeItemCurrent = -1;
			rangeItemCount = -1;

            useDesignOrder = false;

			name = null;
		}

		/// <summary>
		/// Copy constructor for run output; report and parent are not copied and are assigned later
		/// through SetOwners.
		/// </summary>
		internal ReportItem(ReportItem item)
		{
			name = item.name;
			location = item.location;
			size = item.size;
			visible = item.visible;
			PageSectionVisibility = item.PageSectionVisibility;
			AffectsParentLayout = item.AffectsParentLayout;

			pageCurrent = item.pageCurrent;
			pageCount = item.pageCount;
			rangeItemCurrent = item.rangeItemCurrent;
			rangeItemCount = item.rangeItemCount;

            useDesignOrder = item.useDesignOrder;
		}

		internal virtual void SaveProperties(XmlElement element, XmlSerializationContext context) {
			bool saveSelectable;
			if (Utilities2.ShouldSerializeProperty(this, "Selectable") &&
				Utilities2.TryGetPropertyValue(this, "Selectable", out saveSelectable)) {
				context.WriteBool(saveSelectable, "Selectable", element);
			}

			if (Utilities2.ShouldSerializeProperty(this, "Location")) {
				context.WriteLocation(Location, "Location", element);
			}

			if (Utilities2.ShouldSerializeProperty(this, "Size")) {
				if (this.Size.HasValue)
					context.WriteDimension(Size.Value, "Size", element);
			}

			if (Utilities2.ShouldSerializeProperty(this, "UseDesignOrder")) {
				context.WriteBool(this.UseDesignOrder, "UseDesignOrder", element);
			}

			if (Utilities2.ShouldSerializeProperty(this, "Visible")) {
				context.WriteBool(Visible, "Visible", element);
			}

			if (Utilities2.ShouldSerializeProperty(this, "PageSectionVisibility")) {
				context.WriteEnum(this.PageSectionVisibility, "PageSectionVisibility", element);
			}

			if (Utilities2.ShouldSerializeProperty(this, "AffectsParentLayout")) {
				context.WriteBool(this.AffectsParentLayout, "AffectsParentLayout", element);
			}
		}

		internal virtual void LoadProperties(XmlElement element, XmlSerializationContext context) {
			if (Utilities2.SelectSingleElement(element, "Selectable") != null) {
				bool selectable = context.ReadBool("Selectable", element);
				Utilities2.TrySetPropertyValue(this, "Selectable", selectable);
			}

			if (Utilities2.SelectSingleElement(element, "Location") != null) {
				Location = context.ReadLocation("Location", element);
			}

			if (Utilities2.SelectSingleElement(element, "Size") != null) {
				Size = context.ReadDimension("Size", element);
			}

			if (Utilities2.SelectSingleElement(element, "UseDesignOrder") != null) {
				UseDesignOrder = context.ReadBool("UseDesignOrder", element);
			}

			if (Utilities2.SelectSingleElement(element, "Visible") != null) {
				Visible = context.ReadBool("Visible", element);
			}

			if (Utilities2.SelectSingleElement(element, "PageSectionVisibility") != null) {
				this.PageSectionVisibility = (PageSectionVisibility)context.ReadEnum("PageSectionVisibility", element);
			}

			if (Utilities2.SelectSingleElement(element, "AffectsParentLayout") != null) {
				this.AffectsParentLayout = context.ReadBool("AffectsParentLayout", element);
			}
		}

		internal virtual void ApplyAction(Action<ReportItem> convert) {
			if (convert != null) {
				convert(this);
			}
		}

		internal virtual void BindDataSources(Report report, DataSourceTracker tracker) {}

		/// <summary>
		/// Hidden items produce no layout node, so they take no space in the layout.
		/// </summary>
		internal virtual LayoutNode CreateVisibleWrapper(LayoutNode layout) {
			if (!Visible) {
				return null;
			}

			return new ReportItemNode(this, layout);
		}

		internal virtual void PrepareLayout(LayoutNode layout) {}

		internal void SetPageInfo(LayoutContext reportState) {
			// The context yields zero-based positions; one is added so the stored page and item
			// numbers start at 1.
			pageCurrent = reportState.GetRootChildIndex(this) + 1;
			pageCount = reportState.PageCount;
			rangeItemCurrent = reportState.GetSourceIndex(this) + 1;
			rangeItemCount = reportState.GetSourceSiblingCount(this);
		}

		internal virtual void ResetLayout() {}

		internal virtual void SetOwners(Report report, ReportItem parent) {
			this.report = report;
			this.parent = parent;
		}

		internal virtual SizeF? MeasureText(
			Graphics graphics,
			string fontFamily,
			float fontSize, FontStyle fontStyle,
			RectangleF bounds)
		{
			return null;
		}

		/// <summary>
		/// Percent locations and widths scale by the parent size: on a 200 wide parent, X = 10%
		/// gives 20, and a 50% PercentRemainder width gives (200 - 20) * 0.5 = 90. Height and Y are
		/// used unchanged.
		/// </summary>
		internal RectangleF GetBounds(SizeF parentSize, Report report) {
			PointF itemLocation = (PointF)this.Location;
			if (this.Location.XUnit == MeasureUnit.Percent ||
				this.Location.XUnit == MeasureUnit.PercentRemainder) {
				itemLocation.X = parentSize.Width * itemLocation.X / 100f;
			}

			// An item without its own Size takes the report's default size in the current unit.
			Dimension dimension = Size ?? report.DefaultItemSize;
			SizeF itemSize = (SizeF)dimension;
			if (dimension.WidthUnit == MeasureUnit.Percent) {
				itemSize.Width = parentSize.Width * itemSize.Width / 100f;
			} else if (dimension.WidthUnit == MeasureUnit.PercentRemainder) {
				itemSize.Width = (parentSize.Width - itemLocation.X) * itemSize.Width / 100f;
			}

			return new RectangleF(itemLocation, itemSize);
		}

		/// <summary>
		/// Gets the currently executing report.
		/// </summary>
		internal Report Report {
			get { return report; }
		}

		/// <summary>
		/// Gets the parent of this item.
		/// </summary>
		internal ReportItem Parent {
			get { return parent; }
		}
		#region Global properties

		/// <summary>
		/// Gets or sets the size of the item.
		/// </summary>
		[Category("Layout")]
		[Description("The size of the item.")]
		[DefaultValue(null)]
		public virtual Dimension? Size {
			get { return size; }
			set { size = value; }
		}

		/// <summary>
		/// Gets or sets the position of the item.
		/// </summary>
		[Category("Layout")]
		[Description("The position of the item.")]
		public virtual Location Location {
			get { return location; }
			set { location = value; }
		}

		/// <summary>
		/// Gets or sets whether the item will be visible when the report is printed.
		/// </summary>
		[DefaultValue(true)]
		[Category("Appearance")]
		[Description("Specifies whether the item will be printed in the report.")]
		public bool Visible {
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Specifies whether this item will be visible. This only applies to items placed in page sections.
		/// </summary>
		[DefaultValue(typeof(PageSectionVisibility), "AllPages")]
		[Category("Appearance")]
		[Description("Specifies whether this item will be visible. This only applies to items placed in page sections.")]
		public PageSectionVisibility PageSectionVisibility {
			get { return visibility; }
			set { visibility = value; }
		}

		/// <summary>
		/// Specifies whether the parent of this item will shrink when this item is hidden as a result of PageSectionVisibility.
		/// </summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		[Description("Specifies whether the parent of this item will shrink when this item is hidden as a result of PageSectionVisibility.")]
		public bool AffectsParentLayout {
			get { return affectsLayout; }
			set { affectsLayout = value; }
		}

		/// <summary>
		/// Gets the ordinal key of the page currently being printed.
		/// </summary>
		internal int PageCurrent {
			get { return pageCurrent; }
		}

		/// <summary>
		/// Gets the number of pages currently used for the report.
		/// </summary>
		internal int PageCount {
			get { return pageCount; }
		}

		/// <summary>
		/// Gets the position of this item in its parent's Items collection.
		/// </summary>
		internal int RangeItemCurrent {
			get { return rangeItemCurrent; }
		}

		/// <summary>
		/// Gets the count of the children in the parent of this item.
		/// </summary>
		internal int RangeItemCount {
			get { return rangeItemCount; }
		}

        /// <summary>
        /// Specifies whether this item's design-time order will take precedence over the item's vertical position within the page design when determining the layout order.
        /// </summary>
		[Category("Layout")]
		[DefaultValue(false)]
        [Description("Specifies whether this item's design-time order will take precedence over the item's vertical position within the page design when determining the layout order.")]
        public bool UseDesignOrder
        {
            get { return useDesignOrder; }
            set { useDesignOrder = value; }
        }

		/// <exclude/>
		[Category("Design")]
		public string Name {
			get {
				string result = this.name;
				// Without an explicit name the site name is used, and an empty string is returned
				// rather than null.
				if (string.IsNullOrEmpty(result)){
					if (this.Site != null){
						result = this.Site.Name;
					}
					if (result == null){
						result = "";
					}
				}
				return result;
			}
			set {
				// Empty names are stored as null so the getter falls back to the site name.
				if (string.IsNullOrEmpty(value)) {
					this.name = null;
				} else {
					this.name = value;
				}
			}
		}
		#endregion

		internal virtual object DataContext {
			get {
				// An item with no parent has no data context; otherwise the context is inherited
				// from the parent chain.
				if (this.Parent == null) {
					return null;
				}
				return this.Parent.DataContext;
			}
		}
	}
}
