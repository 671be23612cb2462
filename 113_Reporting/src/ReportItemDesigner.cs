/*
 * Base class for design-time designers of report items that works out where an item sits in the
 * report tree and supplies shared drawing, property and service plumbing. Parent is found by
 * searching the root's Pages, each page's items, header and footer, and recursing through
 * containers' Items, Child and NestedReport. The result is cached until a component-change event
 * for the item or its cached parent clears it through suspendParentCheck. DocumentLocation
 * searches the same tree with FindLocation, adding up container offsets to give a page-relative
 * position. Designer services are fetched lazily and kept per instance, property lookups go
 * through a PropertyCache service, and two comparers order components by left or top edge with
 * page item order breaking ties.
 */
using IxvoTran.Reporting;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal abstract class ReportItemDesigner : ComponentDesigner
{

	#region Class Initializer

	/// <summary>
	/// The brush is the highlight color at alpha 100 of 255, so filled selections are translucent;
	/// a pen width of 0 draws one-pixel lines whatever the transform.
	/// </summary>
	static ReportItemDesigner()
	{
		SelectionBrush = new SolidBrush(Color.FromArgb(100, SystemColors.Highlight));
		SelectionPen = new Pen(SystemColors.Highlight, 0f);
	}

	#endregion

	#region Constructor

	/// <summary>
	/// Starting with the check suspended makes the first Parent read search the tree instead of
	/// returning the empty parent field.
	/// </summary>
	protected ReportItemDesigner() : base()
	{
		this.suspendParentCheck = true;
	}

	#endregion

	#region IDesigner Members

	/// <summary>
	/// Change events are hooked here so the cached parent can be dropped; Dispose unhooks the same
	/// two handlers.
	/// </summary>
	public override void Initialize(IComponent component)
	{
		base.Initialize(component);

		IComponentChangeService service = this.ComponentChangeService;
		if (service != null)
		{
			service.ComponentChanging += this.OnComponentChanging;
			service.ComponentChanged += this.OnComponentChanged;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			IComponentChangeService service = this.ComponentChangeService;
			if (service != null)
			{
				service.ComponentChanged -= this.OnComponentChanged;
				service.ComponentChanging -= this.OnComponentChanging;
			}
		}

		base.Dispose(disposing);
	}

	#endregion

	#region Overridable Members

	/// <summary>
	/// Hit testing, cursors, resizing and selection painting depend on the item's shape, so each
	/// concrete designer supplies them.
	/// </summary>
	public abstract bool HitTest(HitTestContext context);

	public abstract Cursor GetCursor(object tag);

	public abstract void SetBounds(object tag, float x, float y, float dx, float dy);

	public abstract void PaintSelection(Graphics g);

	public abstract void DrawConnector(Graphics g, object tag, PointF pt1, PointF pt2);

	/// <summary>
	/// BoundingBox is relative to the containing item: FindLocation adds each container's X and Y
	/// to it to reach page coordinates.
	/// </summary>
	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public abstract RectangleF BoundingBox
	{
		get;
		set;
	}

	/// <summary>
	/// Clears the cache when this item changes, or when its cached parent changes while the cache
	/// is valid; changes to any other component leave it alone, and the next Parent read searches
	/// again.
	/// </summary>
	internal virtual void OnComponentChanging(object sender, ComponentChangingEventArgs e)
	{
		if (e.Component == this.Component)
		{
			this.parent = null;
			this.suspendParentCheck = true;
		}
		else
		{
			if (!this.suspendParentCheck)
			{
				if (e.Component == this.parent)
				{
					this.parent = null;
					this.suspendParentCheck = true;
				}
			}
		}
	}

	/// <summary>
	/// Clearing again after the change finishes means a Parent read made between the Changing and
	/// Changed events is not kept.
	/// </summary>
	internal virtual void OnComponentChanged(object sender, ComponentChangedEventArgs e)
	{
		if (e.Component == this.Component)
		{
			this.parent = null;
			this.suspendParentCheck = true;
		}
		else
		{
			if (!this.suspendParentCheck)
			{
				if (e.Component == this.parent)
				{
					this.parent = null;
					this.suspendParentCheck = true;
				}
			}
		}
	}

	/// <summary>
	/// Returns null when no PropertyCache service exists; every caller treats a null descriptor as
	/// not found and gives up.
	/// </summary>
	protected PropertyDescriptor GetPropertyDescriptor(object component, string path)
	{
		PropertyCache propertyService = this.PropertyCacheService;
		if (propertyService == null)
			return null;

		return propertyService.GetCachedProperty(component, path);
	}

	protected PropertyDescriptor GetComponentProperty(string propertyName)
	{
		return GetPropertyDescriptor(this.Component, propertyName);
	}

	/// <summary>
	/// The base designer refuses every child; only overrides can accept one.
	/// </summary>
	public virtual bool CanAcceptChild(object x)
	{
		return false;
	}

	/// <summary>
	/// Pages and item containers draw nothing here, so only other report items render themselves,
	/// through a GDI wrapper and this designer's bounding box.
	/// </summary>
	public virtual void DrawItem(Graphics graphics, IxvoTran.Reporting.DrawContext context)
	{
		if ((this.Component is IxvoTran.Reporting.Page) || (this.Component is IxvoTran.Reporting.ItemContainer))
			return;

		IxvoTran.Reporting.ReportItem item = this.Component as IxvoTran.Reporting.ReportItem;
		if (item != null)
			item.Draw_(new IxvoTran.Drawing.GdiGraphics(graphics), this.BoundingBox, context);
	}

	/// <summary>
	/// Draws the item's index in its parent's Items list as a small boxed label at the bottom-right
	/// of the bounding box. It returns without drawing if ordering display is off, the parent or
	/// its Items list can't be found, the item is not in that list, or no view transform is
	/// available.
	/// </summary>
	protected void DrawOrderNumber(Graphics graphics)
	{
		if (!this.ShowOrdering)
			return;

		IComponent parent = this.Parent;
		if (parent == null)
			return;

		PropertyDescriptor indexes = this.GetPropertyDescriptor(parent, "Items");
		if (indexes == null)
			return;

		List<IxvoTran.Reporting.ReportItem> items = indexes.GetValue(parent) as List<IxvoTran.Reporting.ReportItem>;
		if (items == null)
			return;

		int index = items.IndexOf(this.Component as IxvoTran.Reporting.ReportItem);
		if (index == -1)
			return;

		IReportView transformService = this.TransformService;
		if (transformService == null)
			return;

		Font controlFont = new Font(
			SystemFonts.IconTitleFont.FontFamily,
			7.5f,
			FontStyle.Regular,
			GraphicsUnit.Point
		);

		// The 2-unit inset is given in document units and converted, so the label margin scales
		// with the view.
		float offsetX = transformService.DocUnitToScreenUnit(2f);
		string indexText = IxvoTran.Convert.FromInt32(index);
		SizeF indexSize = graphics.MeasureString(indexText, controlFont);

		// Right-aligns and bottom-aligns the label inside the bounds; right 100, bottom 50, a 12
		// by 10 label and an inset of 3 give a rectangle at (85, 37) sized 12 by 10.
		RectangleF indexRect = this.BoundingBox;
		indexRect = new RectangleF(
			indexRect.Right - indexSize.Width - offsetX,
			indexRect.Bottom - indexSize.Height - offsetX,
			indexSize.Width,
			indexSize.Height
		);
		// Snapping to whole pixels keeps the hairline border sharp.
		indexRect = DrawingHelpers.SnapRectangleToPixels(indexRect, graphics);

		StringFormat format = new StringFormat();
		format.Alignment = StringAlignment.Center;
		format.LineAlignment = StringAlignment.Center;

		graphics.FillRectangle(
			SystemBrushes.Window,
			indexRect
		);

		graphics.DrawRectangle(
			DrawingPalette.HairlineBlackPen,
			indexRect.X,
			indexRect.Y,
			indexRect.Width,
			indexRect.Height
		);

		graphics.DrawString(
			indexText,
			controlFont,
			SystemBrushes.WindowFrame,
			indexRect,
			format
		);

		// The font and format are created on each call and disposed here; the system brushes and
		// palette pen are shared and are not disposed.
		format.Dispose();
		controlFont.Dispose();
	}

	/// <summary>
	/// Adds a hidden BoundingBox and a Locked property declared on the designer type, so the grid
	/// reads and writes them on this designer rather than on the component.
	/// </summary>
	protected override void PreFilterProperties(IDictionary properties)
	{
		base.PreFilterProperties(properties);

		properties["BoundingBox"] = TypeDescriptor.CreateProperty(
			this.GetType(),
			"BoundingBox",
			typeof(RectangleF),
			new System.Attribute[] {
					new BrowsableAttribute(false),
			}
		);

		PropertyDescriptor property = properties["Name"] as PropertyDescriptor;
		if (property != null)
		{
			// Wraps the existing Name descriptor so only its display name changes, to Identifier.
			properties["Name"] = TypeDescriptor.CreateProperty(
				typeof(ReportItemDesigner),
				property,
				new System.Attribute[] {
							new DisplayNameAttribute("Identifier")
				}
			);
		}

		properties["Locked"] = TypeDescriptor.CreateProperty(
			this.GetType(),
			"Locked",
			typeof(bool),
			new System.Attribute[] { }
		);
	}

	/// <summary>
	/// Matches by reference against the single static SentinelObject, so no other object counts as
	/// the sentinel.
	/// </summary>
	public static bool IsSentinel(object handle)
	{
		return (handle == SentinelObject);
	}

	#endregion

	#region Relationship Management

	/// <summary>
	/// Depth-first search below parent for the component that directly holds component. It returns
	/// null when the host is missing or parent's designer is not a container ReportItemDesigner, so
	/// only container branches are searched. Items are tried in list order, then the single Child
	/// and NestedReport slots.
	/// </summary>
	private IComponent FindParent(IComponent component, IComponent parent)
	{
		IDesignerHost host = this.DesignerHost;
		if (host == null)
			return null;

		ReportItemDesigner parentDesigner = host.GetDesigner(parent) as ReportItemDesigner;
		if (parentDesigner == null)
			return null;

		if (!parentDesigner.IsContainer)
			return null;

		PropertyDescriptor itemsProperty = this.GetPropertyDescriptor(parent, "Items");
		if (itemsProperty == null)
			return null;

		List<IxvoTran.Reporting.ReportItem> items = itemsProperty.GetValue(parent) as List<IxvoTran.Reporting.ReportItem>;
		if (items == null)
			return null;

		foreach (IxvoTran.Reporting.ReportItem child in items)
		{
			// A direct match returns this container; otherwise the child's own subtree is searched
			// before the next sibling.
			if (child == component)
				return parent;

			IComponent p = this.FindParent(component, child);
			if (p != null)
				return p;
		}

		PropertyDescriptor childProperty = this.GetPropertyDescriptor(parent, "Child");
		if (childProperty != null)
		{
			IComponent child = childProperty.GetValue(parent) as IComponent;
			if (child != null)
			{
				IComponent p = FindParent(component, child);
				if (p != null)
					return p;

				// For the Child and NestedReport slots the subtree is searched before the direct
				// match, and a match returns this container's component.
				if (child == component)
					return parentDesigner.Component;
			}
		}

		PropertyDescriptor nestedReportProperty = this.GetPropertyDescriptor(parent, "NestedReport");
		if (nestedReportProperty != null)
		{
			IComponent child = nestedReportProperty.GetValue(parent) as IComponent;
			if (child != null)
			{
				IComponent p = FindParent(component, child);
				if (p != null)
					return p;

				if (child == component)
					return parentDesigner.Component;
			}
		}

		return null;
	}

	/// <summary>
	/// Walks up the Parent chain from testComponent and returns true on reaching this component. An
	/// item is not its own descendant, and the walk stops with false at a component without a
	/// ReportItemDesigner or at the top of the chain.
	/// </summary>
	public virtual bool IsDescendantOf(IComponent testComponent)
	{
		IDesignerHost host = this.DesignerHost;
		if (host == null)
			return false;

		IComponent rootComponent = host.RootComponent;
		if (this.Component == testComponent)
			return false;

		ReportItemDesigner testDesigner = host.GetDesigner(testComponent) as ReportItemDesigner;
		if (testDesigner == null)
			return false;

		IComponent testParent = testDesigner.Parent;
		while (testParent != null)
		{
			if (testParent == this.Component)
				return true;

			ReportItemDesigner designer = host.GetDesigner(testParent) as ReportItemDesigner;
			if (designer == null)
				return false;

			testParent = designer.Parent;
		}

		return false;
	}

	/// <summary>
	/// Finds component below parent and sets offset to its position as the sum of its BoundingBox
	/// origin and the origin of every container on the Items path. For example, an item at (5, 5)
	/// in a panel at (10, 20) on a page at (0, 0) ends at (15, 25). It returns false, leaving
	/// offset untouched, when parent is not a container or a needed property is missing.
	/// </summary>
	private bool FindLocation(IComponent parent, IComponent component, ref IxvoTran.Reporting.Location offset)
	{
		IDesignerHost host = this.DesignerHost;
		if (host == null)
			return false;

		ReportItemDesigner parentDesigner = host.GetDesigner(parent) as ReportItemDesigner;
		if (parentDesigner == null)
			return false;

		if (parentDesigner.IsContainer)
		{
			PropertyDescriptor itemsProperty = this.GetPropertyDescriptor(parent, "Items");
			if (itemsProperty == null)
				return false;

			List<IxvoTran.Reporting.ReportItem> items = itemsProperty.GetValue(parent) as List<IxvoTran.Reporting.ReportItem>;
			if (items == null)
				return false;

			PropertyDescriptor p = this.GetPropertyDescriptor(component, "BoundingBox");
			if (p == null)
				return false;

			RectangleF componentBounds = (RectangleF)p.GetValue(component);
			IxvoTran.Reporting.Location componentLocation = new IxvoTran.Reporting.Location(
				componentBounds.X,
				componentBounds.Y
			);

			PropertyDescriptor pp = this.GetPropertyDescriptor(parent, "BoundingBox");
			if (pp == null)
				return false;

			RectangleF parentBounds = (RectangleF)pp.GetValue(parent);

			foreach (IxvoTran.Reporting.ReportItem child in items)
			{
				if ((IComponent)child == component)
				{
					offset = componentLocation;
					offset.X += parentBounds.X;
					offset.Y += parentBounds.Y;
					return true;
				}

				// After a match deeper down, this container's origin is added on the way back up.
				if (this.FindLocation(child, component, ref offset))
				{
					offset.X += parentBounds.X;
					offset.Y += parentBounds.Y;
					return true;
				}
			}

			PropertyDescriptor childBounds = this.GetPropertyDescriptor(parent, "Child");
			if (childBounds != null)
			{
				IComponent child = childBounds.GetValue(parent) as IComponent;
				if (child != null)
				{
					// A match found through Child or NestedReport gets no offset added for this
					// container; a direct match there takes only the child's own origin.
					if (this.FindLocation(child, component, ref offset))
						return true;
					if (child == component)
					{
						offset = componentLocation;
						return true;
					}
				}
			}

			PropertyDescriptor nestedReport = this.GetPropertyDescriptor(parent, "NestedReport");
			if (nestedReport != null)
			{
				IComponent child = nestedReport.GetValue(parent) as IComponent;
				if (child != null)
				{
					if (this.FindLocation(child, component, ref offset))
						return true;
					if (child == component)
					{
						offset = componentLocation;
						return true;
					}
				}
			}
		}
		return false;
	}

	#endregion

	#region Properties

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public IComponent Parent
	{
		// While the cache is valid, the stored parent is returned without searching. Otherwise
		// each page is tried in order: its item tree, then its header, which is owned by the page
		// itself if it is this item, else searched, then its footer the same way. A hit is stored
		// and re-enables the cache; a miss returns null and leaves the search on for the next
		// read.
		get
		{
			if (!this.suspendParentCheck)
				return this.parent;

			IDesignerHost host = this.DesignerHost;
			if (host == null)
				return null;

			IComponent rootComponent = host.RootComponent;
			PropertyDescriptor pagesProperty = this.GetPropertyDescriptor(rootComponent, "Pages");
			if (pagesProperty == null)
				return null;

			IList<IxvoTran.Reporting.Page> pages = pagesProperty.GetValue(rootComponent) as IList<IxvoTran.Reporting.Page>;
			if (pages == null)
				return null;

			foreach (IxvoTran.Reporting.Page page in pages)
			{
				this.parent = this.FindParent(this.Component, page);
				if (this.parent != null)
				{
					this.suspendParentCheck = false;
					return this.parent;
				}

				if (page.Header == this.Component)
				{
					this.parent = page;
					this.suspendParentCheck = false;
					return page;
				}

				if (page.Header != null)
				{
					this.parent = this.FindParent(this.Component, page.Header);
					if (this.parent != null)
					{
						this.suspendParentCheck = false;
						return this.parent;
					}
				}

				if (page.Footer == this.Component)
				{
					this.parent = page;
					this.suspendParentCheck = false;
					return page;
				}

				if (page.Footer != null)
				{
					this.parent = this.FindParent(this.Component, page.Footer);
					if (this.parent != null)
					{
						this.suspendParentCheck = false;
						return this.parent;
					}
				}
			}

			return null;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public IxvoTran.Reporting.Location DocumentLocation
	{
		// Falls back to the item's own BoundingBox origin when the host, Pages or a match is
		// missing. Each page whose Items is a List is searched, then its header and footer, and
		// the first match wins. FindLocation writes the location only on success, so a failed page
		// leaves it Empty for the next.
		get
		{
			RectangleF bounds = this.BoundingBox;
			IxvoTran.Reporting.Location offset = new IxvoTran.Reporting.Location(bounds.X, bounds.Y);

			IDesignerHost host = this.DesignerHost;
			if (host == null)
				return offset;

			IComponent rootComponent = host.RootComponent;

			PropertyDescriptor pagesProperty = this.GetPropertyDescriptor(rootComponent, "Pages");
			if (pagesProperty == null)
				return offset;

			IList<IxvoTran.Reporting.Page> pages = pagesProperty.GetValue(rootComponent) as IList<IxvoTran.Reporting.Page>;
			if (pages == null)
				return offset;

			foreach (IxvoTran.Reporting.Page page in pages)
			{
				PropertyDescriptor itemsProperty = this.GetPropertyDescriptor(page, "Items");
				if (itemsProperty != null && itemsProperty.GetValue(page) is List<IxvoTran.Reporting.ReportItem>)
				{
					IxvoTran.Reporting.Location location = IxvoTran.Reporting.Location.Empty;
					if (this.FindLocation(page, this.Component, ref location))
					{
						return location;
					}

					if (page.Header != null)
					{
						if (this.FindLocation(page.Header, this.Component, ref location))
						{
							return location;
						}
					}

					if (page.Footer != null)
					{
						if (this.FindLocation(page.Footer, this.Component, ref location))
						{
							return location;
						}
					}
				}
			}

			return offset;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public RectangleF DocumentBounds
	{
		// Pairs the page-relative location with the item's own size.
		get
		{
			return new RectangleF(
				(PointF)this.DocumentLocation,
				this.BoundingBox.Size
			);
		}
	}

	/// <summary>
	/// Growing the box by 0.01 on each side gives even a zero-width or zero-height box some area in
	/// the region.
	/// </summary>
	public virtual Region GetRegion()
	{
		RectangleF bounds = this.BoundingBox;
		bounds.Inflate(.01f, .01f);
		return new Region(bounds);
	}

	[
		Browsable(true),
		Category("Design"),
		Description("Indicates the name used in code to identify the report item.")
	]
	public string Name
	{
		get
		{
			return this.Component.Site.Name;
		}
		// The name is only set when there is no host or the host is not loading; during a load the
		// site's name is left as it is.
		set
		{
			IDesignerHost host = this.DesignerHost;
			if (host == null || host != null && !host.Loading)
			{
				this.Component.Site.Name = value;
			}
		}
	}

	[
		DesignOnly(true),
		Browsable(true),
		Category("Design"),
		Description("Specifies whether the report item can be moved and resized in design-time mode."),
		DefaultValue(false),
	]
	public bool Locked
	{
		// Held only in this designer field; PreFilterProperties exposes it through the designer
		// type.
		get
		{
			return this.locked;
		}
		set
		{
			this.locked = value;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public bool IsSelected
	{
		get
		{
			ISelectionService selectionService = this.SelectionService;
			if (selectionService == null)
				return false;

			return selectionService.GetComponentSelected(this.Component);
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public bool IsPrimary
	{
		get
		{
			ISelectionService selectionService = this.SelectionService;
			if (selectionService == null)
				return false;

			return selectionService.PrimarySelection == this.Component;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected SizeF GridSize
	{
		// Falls back to 2 by 2 when the host or the root's GridSize property is missing;
		// GridSizeInReportUnits treats the value as millimeters.
		get
		{
			IDesignerHost host = this.DesignerHost;
			if (host == null)
				return new SizeF(2f, 2f);

			PropertyDescriptor gridSizeProperty = this.GetPropertyDescriptor(host.RootComponent, "GridSize");
			if (gridSizeProperty == null)
				return new SizeF(2f, 2f);

			return (SizeF)gridSizeProperty.GetValue(host.RootComponent);
		}
	}

	protected SizeF GridSizeInReportUnits
	{
		get
		{
			// Converts the millimeter grid into the report's MeasureUnit; this needs Report, the
			// root component, to be a Report.
			SizeF gridSize = this.GridSize;
			return new SizeF(
				UnitConverter.ConvertSingle(gridSize.Width, GraphicsUnit.Millimeter, this.Report.MeasureUnit),
				UnitConverter.ConvertSingle(gridSize.Height, GraphicsUnit.Millimeter, this.Report.MeasureUnit)
			);
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected bool SnapToGrid
	{
		// Any nonzero rotation turns snapping off; otherwise the root's SnapToGrid flag decides,
		// with snapping on when the host or property is missing.
		get
		{
			if (this.RotationAngle != 0)
				return false;

			IDesignerHost host = this.DesignerHost;
			if (host == null)
				return true;

			PropertyDescriptor snappingProperty = this.GetPropertyDescriptor(host.RootComponent, "SnapToGrid");
			if (snappingProperty == null)
				return true;

			return (bool)snappingProperty.GetValue(host.RootComponent);
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected float RotationAngle
	{
		// Zero when the component has no RotationAngle property.
		get
		{
			float angle = 0;

			PropertyDescriptor descriptor = this.GetComponentProperty("RotationAngle");
			if (descriptor != null)
				angle = (float)descriptor.GetValue(this.Component);

			return angle;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected bool ShowOrdering
	{
		// The order labels follow the root's ShowGlyphs flag and are shown when the host or
		// property is missing.
		get
		{
			IDesignerHost host = this.DesignerHost;
			if (host == null)
				return true;

			PropertyDescriptor showGlyphsProperty = this.GetPropertyDescriptor(host.RootComponent, "ShowGlyphs");
			if (showGlyphsProperty == null)
				return true;

			return (bool)showGlyphsProperty.GetValue(host.RootComponent);
		}
	}

	protected IxvoTran.Reporting.Report Report
	{
		get
		{
			IDesignerHost host = this.DesignerHost;
			if (host == null)
				return null;

			return host.RootComponent as IxvoTran.Reporting.Report;
		}
	}

	public virtual bool IsContainer
	{
		get
		{
			return false;
		}
	}

	#endregion

	#region Services

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected IDesignerHost DesignerHost
	{
		// Each service getter here keeps the first non-null result; a null lookup is tried again
		// on the next read.
		get
		{
			if (this.designerHost != null)
				return this.designerHost;

			this.designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			return this.designerHost;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected ISelectionService SelectionService
	{
		get
		{
			if (this.selectionService != null)
				return this.selectionService;

			this.selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;
			return this.selectionService;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected IComponentChangeService ComponentChangeService
	{
		get
		{
			if (this.changeService != null)
				return this.changeService;

			this.changeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			return this.changeService;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected IUIService UIService
	{
		get
		{
			if (this.uiService != null)
				return this.uiService;

			this.uiService = this.GetService(typeof(IUIService)) as IUIService;
			return this.uiService;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected IReportView TransformService
	{
		get
		{
			if (this.transformService != null)
				return this.transformService;

			this.transformService = this.GetService(typeof(IReportView)) as IReportView;
			return this.transformService;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected ViewNotifier NotifyService
	{
		get
		{
			if (this.notifyService != null)
				return this.notifyService;

			this.notifyService = this.GetService(typeof(ViewNotifier)) as ViewNotifier;
			return this.notifyService;
		}
	}

	[
		DesignOnly(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	protected PropertyCache PropertyCacheService
	{
		get
		{
			if (this.propertyCacheService != null)
				return this.propertyCacheService;

			this.propertyCacheService = this.GetService(typeof(PropertyCache)) as PropertyCache;
			return this.propertyCacheService;
		}
	}

	#endregion

	#region Class Properties

	public static SizeF AdornmentDimensions
	{
		get { return new SizeF(6, 6); }
	}

	public static SizeF RotateHandleDimensions
	{
		get { return new SizeF(8, 8); }
	}

	#endregion

	#region Fields

	/// <summary>
	/// A single shared marker object that IsSentinel recognizes by reference.
	/// </summary>
	protected static readonly object SentinelObject = new object();

	protected static Brush SelectionBrush;
	protected static Pen SelectionPen;

	private bool locked;

	private IDesignerHost designerHost;
	private ISelectionService selectionService;
	private IComponentChangeService changeService;
	private IUIService uiService;
	private IReportView transformService;
	private ViewNotifier notifyService;
	private PropertyCache propertyCacheService;

	/// <summary>
	/// parent is meaningful only while suspendParentCheck is false; the Parent getter and both
	/// change handlers always update the two together.
	/// </summary>
	private IComponent parent;
	private bool suspendParentCheck;

	#endregion
}

/// <summary>
/// Orders components by the left edge of their designers' bounding boxes, with equal X broken by
/// index in page pageIndex's Items list. Both components need a ReportItemDesigner from host, and
/// an item not on that page has index -1 and sorts first among ties.
/// </summary>
internal sealed class ReportItemLeftComparer : IComparer<IComponent>
{
	private IxvoTran.Reporting.Report report;
	private int pageIndex;
	private IDesignerHost host;

	public ReportItemLeftComparer(IxvoTran.Reporting.Report report, int pageIndex, IDesignerHost host)
	{
		this.report = report;
		this.pageIndex = pageIndex;
		this.host = host;
	}

	public int Compare(IComponent component1, IComponent component2)
	{
		RectangleF b1 = (this.host.GetDesigner(component1) as ReportItemDesigner).BoundingBox;
		RectangleF b2 = (this.host.GetDesigner(component2) as ReportItemDesigner).BoundingBox;

		if (b1.X == b2.X)
		{
			int index1 = this.report.Pages[this.pageIndex].Items.IndexOf(component1 as IxvoTran.Reporting.ReportItem);
			int index2 = this.report.Pages[this.pageIndex].Items.IndexOf(component2 as IxvoTran.Reporting.ReportItem);
			return index1.CompareTo(index2);
		}
		else
			return b1.X.CompareTo(b2.X);
	}
}

/// <summary>
/// Same ordering as the left comparer, but by the top edge; ties keep the order of page pageIndex's
/// Items list.
/// </summary>
internal sealed class ReportItemTopComparer : IComparer<IComponent>
{
	private IxvoTran.Reporting.Report report;
	private int pageIndex;
	private IDesignerHost host;


	public ReportItemTopComparer(IxvoTran.Reporting.Report report, int pageIndex, IDesignerHost host)
	{
		this.report = report;
		this.pageIndex = pageIndex;
		this.host = host;
	}

	public int Compare(IComponent component1, IComponent component2)
	{
		RectangleF b1 = (this.host.GetDesigner(component1) as ReportItemDesigner).BoundingBox;
		RectangleF b2 = (this.host.GetDesigner(component2) as ReportItemDesigner).BoundingBox;

		if (b1.Y == b2.Y)
		{
			int index1 = this.report.Pages[this.pageIndex].Items.IndexOf(component1 as IxvoTran.Reporting.ReportItem);
			int index2 = this.report.Pages[this.pageIndex].Items.IndexOf(component2 as IxvoTran.Reporting.ReportItem);
			return index1.CompareTo(index2);
		}
		else
			return b1.Y.CompareTo(b2.Y);
	}
}
