/*
 * Base designer for report items on a design surface. It fetches design-time services on first use
 * and keeps them. It finds the container that holds its component by searching the report's pages,
 * their items, headers and footers, and caches that result until a component-change event touches
 * the item or its cached parent. It works out the item's position on the page by adding the box
 * origins of the containers around it. It draws the item and an ordering badge, and exposes Name
 * and Locked to the property grid. Subclasses supply the bounding box, hit testing, cursors,
 * dragging and adornment drawing.
 */
using IxvoTran.Drawing;
using SolidBrush = System.Drawing.SolidBrush;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Design;
using bit = System.Windows.Forms;

namespace IxvoTran.Reporting.Design
{
	abstract class ReportItemDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		/// <summary>
		/// HitMove is a plain object used only as an identity token that IsMove compares by
		/// reference. DragBrush uses alpha 100 of 255 so the highlight colour is translucent, and
		/// the zero-width pen draws the thinnest line at any transform.
		/// </summary>
		static ReportItemDesigner()
		{
			HitMove = new object();
			DragBrush = new SolidBrush(Color.FromArgb(100, SystemColors.Highlight));
			DragPen = new Pen(SystemColors.Highlight, 0.0f);
		}

		/// <summary>
		/// parentInvalid starts true so the first read of Parent runs a full search. The null
		/// service fields make each service getter query GetService on first use.
		/// </summary>
		protected ReportItemDesigner()
		{
            locked = false;

			designerHost = null;
			selectionService = null;
			componentChangeService = null;
			uiService = null;
			transformService = null;
            notifyService = null;
            propertyCacheService = null;

			parent = null;
			parentInvalid = true;
		}

		public override void Initialize(IComponent component)
		{
			// The base call must come first, because GetService resolves through the component's
			// site, which the base sets up.
			base.Initialize(component);
			
			IComponentChangeService service = this.ComponentChangeService;
			if (service != null)
			{
				// Both events are handled so the cached parent is dropped before and after an
				// edit, and a Parent read made mid-edit cannot keep a stale value.
				service.ComponentChanging +=
					new ComponentChangingEventHandler(this.OnComponentChanging);
				service.ComponentChanged +=
					new ComponentChangedEventHandler(this.OnComponentChanged);
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IComponentChangeService service = this.ComponentChangeService;
				if (service != null)
				{
					// Removal with a new delegate instance works because delegates compare equal
					// when they have the same target and method.
					service.ComponentChanged -=
						new ComponentChangedEventHandler(this.OnComponentChanged);
					service.ComponentChanging -=
						new ComponentChangingEventHandler(this.OnComponentChanging);
				}
			}

			base.Dispose(disposing);
		}


		internal virtual void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			// A change to this component may move it to another container, so the cached parent is
			// discarded and the next Parent read searches again.
			if (e.Component == this.Component)
			{
				this.parent = null;
				this.parentInvalid = true;
				return;
			}

			// A change to the cached parent, such as an edit to its Items, also invalidates the
			// cache. Changes to other ancestors do not.
			if (!this.parentInvalid && e.Component == this.parent)
			{
				this.parent = null;
				this.parentInvalid = true;
			}
		}

		internal virtual void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Component == this.Component)
			{
				this.parent = null;
				this.parentInvalid = true;
				return;
			}

			if (!this.parentInvalid && e.Component == this.parent)
			{
				this.parent = null;
				this.parentInvalid = true;
			}
		}


		protected System.ComponentModel.PropertyDescriptor
			GetProperty(object component, string propertyName)
		{
            // Without the property cache service every lookup yields null, and callers treat null
            // as a missing property and stop early.
            IPropertyCacheService propCache = PropertyCacheService;
            if (propCache == null)
                return null;

            return propCache.GetProperty(component, propertyName);
		}

		protected System.ComponentModel.PropertyDescriptor
			GetProperty(string propertyName)
		{
			return GetProperty(this.Component, propertyName);
		}


	    public virtual bool Interact(object glyph)
		{
			// By default the base class handles no glyph interaction, so callers get false unless
			// a subclass overrides this.
			return false;
		}

		public virtual void DrawDesign(
			System.Drawing.Graphics graphics, DrawContext context)
		{
			// Pages and item containers are excluded here. Any other ReportItem draws itself into
			// this designer's BoundingBox through a GdiGraphics wrapper.
			if (Component is Page || Component is ItemContainer)
				return;

			ReportItem item = Component as ReportItem;
			if (item != null)
				item.Draw_(new GdiGraphics(graphics), BoundingBox, context);
		}

        /// <summary>
        /// Draws the item's zero-based index within its parent's Items list as a small boxed number
        /// in the bottom-right corner of the box. Any missing service, property or list entry ends
        /// the method with nothing drawn. An item held as a Header or Footer is not in Items, so
        /// IndexOf gives -1 and no badge appears.
        /// </summary>
        protected void DrawOrderingNumber(System.Drawing.Graphics graphics)
        {
            if (!ShowOrdering)
                return;

			IComponent parent = this.Parent;
			if (parent == null)
				return;

			System.ComponentModel.PropertyDescriptor pdItems =
				GetProperty(parent, "Items");
			if (pdItems == null)
				return;

			List<ReportItem> items =
				pdItems.GetValue(parent) as List<ReportItem>;
			if (items == null)
				return;

			int number = items.IndexOf(Component as ReportItem);
			if (number == -1)
				return;

			ITransformService ts = this.TransformService;
			if (ts == null)
				return;

			Font font = new Font(
				SystemFonts.IconTitleFont.FontFamily, 7.5f,
				FontStyle.Regular, GraphicsUnit.Point);

			// The inset from the right and bottom edges comes from the transform service for a
			// client distance of 2.
			float offset = ts.ClientToDocument(2.0f);
			string sNumber = Convert.FromInt32(number);
			SizeF sz = graphics.MeasureString(sNumber, font);
			RectangleF rect = this.BoundingBox;

			// For a box whose right edge is 100 and bottom is 50, with text measuring 10 by 6 and
			// an offset of 1, the badge sits at (89, 43) with size 10 by 6.
			RectangleF numberBounds = new RectangleF(
				rect.Right - sz.Width - offset, rect.Bottom - sz.Height - offset,
				sz.Width, sz.Height);

            numberBounds = Utilities.AlignToDevice(numberBounds, graphics);

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			// The fill is drawn before the border and the text so the number stays readable over
			// the item's own drawing.
			graphics.FillRectangle(SystemBrushes.Window, numberBounds);
			graphics.DrawRectangle(GdiObjects.BlackPen0,
				numberBounds.X, numberBounds.Y,
				numberBounds.Width, numberBounds.Height);
			graphics.DrawString(
				sNumber,
				font, SystemBrushes.WindowFrame,
				numberBounds, format);

			// The font and format are created on every call, so they are disposed here.
			format.Dispose();
			font.Dispose();
        }
        		

		protected override void
			PreFilterProperties(System.Collections.IDictionary properties)
		{
			// Properties created with this designer's type are read from and written to the
			// designer, not the component.
			base.PreFilterProperties(properties);

			// BoundingBox stays available through the descriptor but is hidden from the property
			// grid.
			properties["BoundingBox"] = TypeDescriptor.CreateProperty(
				this.GetType(), "BoundingBox", typeof(RectangleF), new System.Attribute[] { new BrowsableAttribute(false) }
				);

            PropertyDescriptor pdName = properties["Name"] as PropertyDescriptor;
            if (pdName != null)
            {
                // The existing Name descriptor is rebuilt on the designer type, keeping its
                // attributes and adding the "(Name)" display name.
                properties["Name"] = TypeDescriptor.CreateProperty(
				    typeof(ReportItemDesigner), pdName, new DisplayNameAttribute("(Name)"));
            }

            // Locked is added as a designer-only property, backed by the locked field.
            properties["Locked"] = TypeDescriptor.CreateProperty(
                this.GetType(), "Locked", typeof(bool));
        }


        public static bool IsMove(object hitGlyph)
        {
            // A glyph counts as a move only when it is the very same HitMove instance.
            return (hitGlyph == HitMove);
        }

        protected static readonly object HitMove;

        /// <summary>
        /// The brush and pen are static, created once in the static constructor and shared by every
        /// designer instance.
        /// </summary>
        protected static Brush DragBrush;
        protected static Pen DragPen;


		// cache variables
		private bool locked;

        /// <summary>
        /// The service fields below are caches filled by the matching protected getters.
        /// </summary>
        private IDesignerHost designerHost;
        private ISelectionService selectionService;
        private IComponentChangeService componentChangeService;
        private IUIService uiService;
        private ITransformService transformService;
        private INotifyService notifyService;
        private IPropertyCacheService propertyCacheService;

		/// <summary>
		/// When parentInvalid is false, parent always holds a non-null container, because the
		/// Parent getter clears the flag only after finding one.
		/// </summary>
		private IComponent parent;
		private bool parentInvalid;

		// private methods

		private IComponent GetParent(IComponent item, IComponent current)
		{
			// Depth-first search of current's subtree for the component that directly holds item.
			// It descends only into components whose designer says IsContainer, checking Items in
			// order, then Header, then Footer. Example: a page with Items [A, B], where B holds
			// [C]. Searching for C, A is not C and has no match, B is not C, and recursing into B
			// finds C in B's Items, so B is returned.
			IDesignerHost host = DesignerHost;
			if (host == null)
				return null;

			ReportItemDesigner designer =
				host.GetDesigner(current) as ReportItemDesigner;
			if (designer == null)
				return null;

            if (!designer.IsContainer)
                return null;

			System.ComponentModel.PropertyDescriptor pdItems =
				GetProperty(current, "Items");
			if (pdItems == null)
				return null;

			List<ReportItem> items =
				pdItems.GetValue(current) as List<ReportItem>;
			if (items == null)
				return null;

			foreach (ReportItem reportItem in items)
			{
				if (reportItem == item)
					return current;

				IComponent parent = GetParent(item, reportItem);
				if (parent != null)
					return parent;
			}

			System.ComponentModel.PropertyDescriptor pdHeader =
				GetProperty(current, "Header");
			if (pdHeader != null)
			{
				IComponent component = pdHeader.GetValue(current) as IComponent;
				if (component != null)
				{
					IComponent parent = GetParent(item, component);
					if (parent != null)
						return parent;

					// When the header or footer is the item itself, its holder is current, which
					// is the component of the designer fetched above.
					if (component == item)
						return designer.Component;
				}
			}

			System.ComponentModel.PropertyDescriptor pdFooter =
				GetProperty(current, "Footer");
			if (pdFooter != null)
			{
				IComponent component = pdFooter.GetValue(current) as IComponent;
				if (component != null)
				{
					IComponent parent = GetParent(item, component);
					if (parent != null)
						return parent;

					if (component == item)
						return designer.Component;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns true when this component is an ancestor, at any depth, of subject. It follows
		/// the Parent chain of each designer upward from subject. It returns false for subject
		/// itself, for a subject without a ReportItemDesigner, or when the chain breaks.
		/// </summary>
		public virtual bool IsParentOf(IComponent subject)
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return false;

			IComponent parent = host.RootComponent;
			if (this.Component == subject)
				return false;

			ReportItemDesigner designer = host.GetDesigner(subject) as ReportItemDesigner;
			if (designer == null)
				return false;

			IComponent current = designer.Parent;
			while ( current != null )
			{
				if (current == this.Component)
					return true;

				designer = host.GetDesigner(current) as ReportItemDesigner;
				if (designer == null)
					return false;

				current = designer.Parent;
			}

			return false;
		}

		/// <summary>
		/// Searches current's subtree for item and writes the item's position into position. Each
		/// container reached through Items adds its own BoundingBox origin, including current.
		/// Example: a page at (10,20) holds B at (5,5), and B holds C at (1,2). The search finds C
		/// in B, giving (1,2)+(5,5)=(6,7), then the page adds its origin for (16,27).
		/// Non-containers return false at once.
		/// </summary>
		private bool GetItemDocumentPosition(
			IComponent current, IComponent item, ref Location position)
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return false;

			ReportItemDesigner designer =
				host.GetDesigner(current) as ReportItemDesigner;
			if (designer == null)
				return false;

			if (designer.IsContainer)
			{
				System.ComponentModel.PropertyDescriptor pdItems =
					GetProperty(current, "Items");
				if (pdItems == null)
					return false;

				List<ReportItem> items =
					pdItems.GetValue(current) as List<ReportItem>;
				if (items == null)
					return false;

				System.ComponentModel.PropertyDescriptor pdBBox =
					GetProperty(item, "BoundingBox");
				if (pdBBox == null)
					return false;

				// The item's own origin is read before the search, so an item without a
				// BoundingBox property is never found.
				RectangleF bbox = (RectangleF)pdBBox.GetValue(item);
				Location location = new Location(bbox.X, bbox.Y);

				System.ComponentModel.PropertyDescriptor pdCurBBox =
					GetProperty(current, "BoundingBox");
				if (pdCurBBox == null)
					return false;

				RectangleF curBBox = (RectangleF)pdCurBBox.GetValue(current);

				foreach (IComponent reportItem in items)
				{
					if (reportItem == item)
					{
						position = location;
						position.X += curBBox.X;
						position.Y += curBBox.Y;
						return true;
					}

					if (GetItemDocumentPosition(reportItem, item, ref position))
					{
						position.X += curBBox.X;
						position.Y += curBBox.Y;
						return true;
					}
				}

				System.ComponentModel.PropertyDescriptor pdHeader =
					GetProperty(current, "Header");
				if (pdHeader != null)
				{
					IComponent component = pdHeader.GetValue(current) as IComponent;
					if (component != null)
					{
						// Matches in the Header or Footer branch return without adding current's
						// origin, unlike matches through Items.
						if (GetItemDocumentPosition(component, item, ref position))
							return true;

						if (component == item)
						{
							position = location;
							return true;
						}
					}
				}

				System.ComponentModel.PropertyDescriptor pdFooter =
					GetProperty(current, "Footer");
				if (pdFooter != null)
				{
					IComponent component = pdFooter.GetValue(current) as IComponent;
					if (component != null)
					{
						if (GetItemDocumentPosition(component, item, ref position))
							return true;

						if (component == item)
						{
							position = location;
							return true;
						}
					}
				}
			}

			return false;	// item not found
		}

		// public properties
	
		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComponent Parent
		{
			get
			{
				// The cached value is returned until a change event sets parentInvalid.
				if (parentInvalid == false)
					return parent;

				IDesignerHost host = DesignerHost;
				if (host == null)
					return null;

				IComponent rootComponent = host.RootComponent;
                System.ComponentModel.PropertyDescriptor pdPages = GetProperty(rootComponent, "Pages");
                if (pdPages == null)
					return null;

				IList<Page> pages =
					pdPages.GetValue(rootComponent) as IList<Page>;
				if (pages == null)
					return null;

				// Pages are searched in order: the page's own item tree, then the page's Header,
				// the Header's subtree, the Footer, and the Footer's subtree. The first match is
				// cached.
				foreach (Page page in pages)
				{
					this.parent = GetParent(this.Component, page);
					if (this.parent != null)
					{
						this.parentInvalid = false;
						return this.parent;
					}
					
					if (page.Header == this.Component)
					{
						this.parent = page;
						this.parentInvalid = false;
						return this.parent;
					}

					if (page.Header != null)
					{
						this.parent = GetParent(this.Component, page.Header);
						if (this.parent != null)
						{
							this.parentInvalid = false;
							return this.parent;
						}
					}

					if (page.Footer == this.Component)
					{
						this.parent = page;
						this.parentInvalid = false;
						return this.parent;
					}

					if (page.Footer != null)
					{
						this.parent = GetParent(this.Component, page.Footer);
						if (this.parent != null)
						{
							this.parentInvalid = false;
							return this.parent;
						}
					}
				}

				// When nothing is found, parentInvalid stays true, so every later read repeats the
				// whole search.
				return null;
			}
		}


		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Location DocumentLocation
		{
			get
			{
				// The box origin is the fallback whenever the host, the Pages list or the item
				// cannot be found.
				RectangleF bbox = this.BoundingBox;
				Location documentLocation = new Location(bbox.X, bbox.Y);

				IDesignerHost host = DesignerHost;
				if (host == null)
					return documentLocation;

				IComponent rootComponent = host.RootComponent;
				System.ComponentModel.PropertyDescriptor pdPages =
					GetProperty(rootComponent, "Pages");
				if (pdPages == null)
					return documentLocation;

				IList<Page> pages =
					pdPages.GetValue(rootComponent) as IList<Page>;
				if (pages == null)
					return documentLocation;

				foreach (Page page in pages)
				{
					System.ComponentModel.PropertyDescriptor pdItems =
						GetProperty(page, "Items");
					if (pdItems != null)
					{
						List<ReportItem> items =
							pdItems.GetValue(page) as List<ReportItem>;
						if (items != null)
						{
							Location location = Location.Empty;
							// Each page is searched from the page itself, so the page's origin is
							// added for items reached through its Items.
							if (GetItemDocumentPosition(page, this.Component, ref location))
								return location;

							if (page.Header != null)
							{
								if (GetItemDocumentPosition(page.Header, this.Component, ref location))
									return location;
							}

							if (page.Footer != null)
							{
								if (GetItemDocumentPosition(page.Footer, this.Component, ref location))
									return location;
							}
						}
					}
				}

				return documentLocation;
			}
		}

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RectangleF DocumentBounds
		{
			get
			{
				// Combines the document position with the item's own size, which is unchanged by
				// the search.
				return new RectangleF(this.DocumentLocation, this.BoundingBox.Size);
			}
		}

		

		// public virtual methods

		public virtual Region CreateHitTestRegion()
		{
			RectangleF bbox = this.BoundingBox;
			// Inflate grows each side by 0.01, so a box with zero width becomes 0.02 wide and
			// still has an area to hit.
			bbox.Inflate(0.01f, 0.01f);
			return new Region(bbox);
		}

        [Description("Indicates the name used in code to identify the report item.")]
        [Browsable(true), Category("Design")]
        public string Name
        {
            // The name lives on the component's site, not on the component or the designer.
            get { return Component.Site.Name; }
            set
            {
                IDesignerHost designerHost = DesignerHost;

                // The condition is true when there is no host or the host is not loading, so
                // assignments made while the host is loading are ignored.
                if (designerHost == null || designerHost != null && !designerHost.Loading)
                {
                    Component.Site.Name = value;
                }
            }
        }

        
        [DefaultValue(false)]
        [Description("Specifies whether the report item can be moved and resized in design-time mode.")]
        [Category("Design"), Browsable(true), DesignOnly(true)]
        public bool Locked
        {
            // The flag is stored only in this designer and is shown in the grid through the
            // descriptor added in PreFilterProperties.
            get { return locked; }
            set 
            {
                locked = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true), Browsable(false)]
        public bool IsSelected
        {
            get
            {
                // Without a selection service the item is never reported as selected or primary.
                ISelectionService selService = SelectionService;
                if (selService == null)
                    return false;

                return selService.GetComponentSelected(Component);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false), DesignOnly(true)]
        public bool IsPrimary
        {
            get
            {
                ISelectionService selService = SelectionService;
                if (selService == null)
                    return false;

                return selService.PrimarySelection == Component;
            }
        }

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected SizeF GridSize
        {
            get
            {
                // The grid is 2 by 2 when there is no host or the root component has no GridSize
                // property.
                IDesignerHost host = DesignerHost;
                if (host == null)
				    return new SizeF(2.0f, 2.0f);

                System.ComponentModel.PropertyDescriptor pd =
					GetProperty(host.RootComponent, "GridSize");
                if (pd == null)
                    return new SizeF(2.0f, 2.0f);

                return (SizeF)pd.GetValue(host.RootComponent);
            }
        }

		protected SizeF GridSizeInReportUnits
		{
			get
			{
				// GridSize values are treated as millimetres and converted to the report's
				// MeasureUnit.
				SizeF size = GridSize;
				return new SizeF(
					IxvoTran.Reporting.ConvertHelper.Convert(
						size.Width, GraphicsUnit.Millimeter, Report.MeasureUnit),
					IxvoTran.Reporting.ConvertHelper.Convert(
						size.Height, GraphicsUnit.Millimeter, Report.MeasureUnit)
					);
			}
		}

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool SnapToGrid
        {
            get
            {
                // Any non-zero rotation turns snapping off, whatever the root's setting is.
                if (this.RotationAngle != 0)
                    return false;

                IDesignerHost host = DesignerHost;
                // With no host or no SnapToGrid property, snapping defaults to on.
                if (host == null)
					return true;

                System.ComponentModel.PropertyDescriptor pd =
					GetProperty(host.RootComponent, "SnapToGrid");
                if (pd == null)
					return true;

                return (bool)pd.GetValue(host.RootComponent);
            }
        }

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected float RotationAngle
		{
			get
			{
				// A component without a RotationAngle property counts as unrotated.
				float angle = 0;

				System.ComponentModel.PropertyDescriptor pd =
					GetProperty("RotationAngle");
				if (pd != null)
					angle = (float)pd.GetValue(Component);

				return angle;
			}
		}

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool ShowOrdering
        {
            get
            {
                // Ordering badges are shown by default when the host or the root's ShowOrdering
                // property is missing.
                IDesignerHost host = DesignerHost;
                if (host == null)
					return true;

                System.ComponentModel.PropertyDescriptor pd =
					GetProperty(host.RootComponent, "ShowOrdering");
                if (pd == null)
					return true;

                return (bool)pd.GetValue(host.RootComponent);
            }
        }

		protected Report Report
		{
			get
			{
				IDesignerHost host = DesignerHost;
				if (host == null)
					return null;

                // The result is null when there is no host or the root component is not a Report.
                return host.RootComponent as Report;
			}
		}
		
		public virtual bool IsContainer
		{
			get
			{
				// GetParent and GetItemDocumentPosition descend only into components whose
				// designer overrides this to return true.
				return false;
			}
		}

		// adornments dimensions
		public static SizeF AdornmentDimensions
        {
            // A new SizeF is built on every read.
            get { return new SizeF(6.0f, 6.0f); }
        }

		public static SizeF RotateHandleDimensions
		{
			get { return new SizeF(8.0f, 8.0f); }
		}

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IDesignerHost DesignerHost
        {
            get
            {
                // Only a non-null result is kept, so a service that is unavailable now is
                // requested again on the next read. The other service getters below follow the
                // same pattern.
                if (designerHost != null)
                    return designerHost;

                designerHost =
                    GetService(typeof(IDesignerHost)) as IDesignerHost;

                return designerHost;
            }
        }

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected ISelectionService SelectionService
        {
            get
            {
                if (selectionService != null)
                    return selectionService;

                selectionService =
                    GetService(typeof(ISelectionService)) as ISelectionService;

                return selectionService;
            }
        }

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected IComponentChangeService ComponentChangeService
        {
            get
            {
                if (componentChangeService != null)
                    return componentChangeService;

                componentChangeService =
                    GetService(typeof(IComponentChangeService)) as IComponentChangeService;

                return componentChangeService;
            }
        }

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IUIService UIService
		{
			get
			{
				if (uiService != null)
					return uiService;

				uiService =
					GetService(typeof(IUIService)) as IUIService;

				return uiService;
			}
		}

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected ITransformService TransformService
        {
            get
            {
                if (transformService != null)
                    return transformService;

                transformService =
                    GetService(typeof(ITransformService)) as ITransformService;

                return transformService;
            }
        }

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected INotifyService NotifyService
        {
            get
            {
                if (notifyService != null)
                    return notifyService;

                notifyService =
                    GetService(typeof(INotifyService)) as INotifyService;

                return notifyService;
            }
        }

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected IPropertyCacheService PropertyCacheService
        {
            get
            {
                if (propertyCacheService != null)
                    return propertyCacheService;

                propertyCacheService =
                    GetService(typeof(IPropertyCacheService)) as IPropertyCacheService;

                return propertyCacheService;
            }
        }

		
		// properties that cannot be browsed

		[DesignOnly(true)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract RectangleF BoundingBox
		{
			// GetItemDocumentPosition treats this box's X and Y as relative to the containing
			// item's box. DocumentLocation falls back to them unchanged when no containing page is
			// found.
			get;
			set;
		}


		// abstract methods
		
		public abstract bool HitTest(HitTestInfo info);
		/// <summary>
		/// Glyph objects are opaque to this base class. The only one it knows is HitMove, which
		/// IsMove recognises.
		/// </summary>
		public abstract bit.Cursor GetCursor(object hitGlyph);
		public abstract void Drag(object hitGlyph, float xoffset, float yoffset, float x, float y);
		public abstract void DrawAdornments(Graphics graphics);
		public abstract void DrawDragFeedback(
            Graphics graphics, object hitGlyph, PointF mouseOffset, PointF mouse);

	}
}
