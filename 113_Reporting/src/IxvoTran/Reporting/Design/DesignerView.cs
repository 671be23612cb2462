/*
 * Hosts the interactive design surface for one report page inside a Windows Forms control. It
 * paints the current page through its PageDesigner, converts between client pixels and document
 * units, and turns mouse, keyboard, drag-and-drop and toolbox input into component changes made
 * through the designer host's services. Point and distance conversions go through one cached
 * Graphics whose transform comes from the zoom, the scroll offset and the report's MeasureUnit,
 * and that cache is discarded whenever any of those change. Edits run inside DesignerTransactions,
 * and Items-list changes are bracketed by component-change notifications. The view also implements
 * IRulerView, so rulers can read its scroll, zoom, unit, page bounds and selection extents.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics;
using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// The DesignerView type is responsible for maintaining
	/// a snapshot of the report and allowing the user to
	/// interact with it.
	/// </summary>
	internal class DesignerView : Control, ITransformService, IRulerView
	{
        /// <summary>
        /// Initializes a new instance of the DesignerView type.
        /// </summary>
		public DesignerView(ReportRootDesigner rootDesigner)
		{
			// Designer-generated setup runs first because the context-menu items it creates are
			// wired to handlers further down. The style flags make the control paint everything
			// itself in OnPaint, with no background erase, through an optimized double buffer, and
			// repaint on every resize; Draw therefore fills the background itself. Selectable lets
			// the view take focus, so arrow, Tab and Escape keys reach it.
			InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);

			// Every service property fetches through this root designer, so it must be set before
			// any of them is read below.
			this.rootDesigner = rootDesigner;
			
			// Scroll offsets are whole document units, and the zoom starts at 1, which is also its
			// lower clamp in ZoomFactor.
			scrollX = 0;
			scrollY = 0;
			selecting = false;
			zoomFactor = 1f;

			// Needed for both toolbox drops and drags of this view's own DragObject; see
			// OnDragEnter and OnDragDrop.
			this.AllowDrop = true;

			// The vertical bar sits in a right-docked panel together with a bottom-docked label.
			// The label fills the corner where the two bars meet, and OnLayout shows it only when
			// both bars are visible.
			vScrollBarPanel = new Panel();
			vScrollBarPanel.Dock = DockStyle.Right;

			hScrollBar = new HScrollBar();
			hScrollBar.Dock = DockStyle.Bottom;
			hScrollBar.Cursor = Cursors.Default;
			hScrollBar.Scroll += new ScrollEventHandler(OnHScroll);
			Controls.Add(hScrollBar);

			vScrollBar = new VScrollBar();			
			vScrollBar.Dock = DockStyle.Fill;
			vScrollBar.Cursor = Cursors.Default;
			vScrollBar.Scroll += new ScrollEventHandler(OnVScroll);
			// The panel takes the bar's natural width because the bar fills it.
			vScrollBarPanel.Width = vScrollBar.Width;
			vScrollBarPanel.Controls.Add(vScrollBar);

			label = new System.Windows.Forms.Label();
			label.Cursor = Cursors.Default;
			label.Dock = DockStyle.Bottom;
			// Sized to exactly the corner square formed by the two bars.
			label.Size = new Size(vScrollBar.Width, hScrollBar.Height);
			vScrollBarPanel.Controls.Add(label);

			Controls.Add(vScrollBarPanel);

			// Each context-menu command is forwarded to the host's standard command of the same
			// kind, so the menu does no editing of its own.
			menuItemViewCode.Click += new EventHandler(OnViewCode);
			menuItemPaste.Click += new EventHandler(OnPaste);
			menuItemProperties.Click += new EventHandler(OnProperties);
			menuItemBringToFront.Click += new EventHandler(OnBringToFront);
			menuItemSendToBack.Click += new EventHandler(OnSendToBack);

			// Mirrors the host's ViewCode command: the menu item copies its current Enabled and
			// Visible state now and follows later changes through OnViewCodeCommandChanged.
			IMenuCommandService menuService = MenuCommandService;
			if(menuService != null)
			{
				MenuCommand viewCodeCommand = menuService.FindCommand(
					StandardCommands.ViewCode);
				if(viewCodeCommand != null)
				{
					viewCodeCommand.CommandChanged += 
						new EventHandler(OnViewCodeCommandChanged);
					menuItemViewCode.Enabled = viewCodeCommand.Enabled;
					menuItemViewCode.Visible = viewCodeCommand.Visible;
				}
			}

			// The Tab-order list is built on first use; null means it must be rebuilt.
			flattenedHierarchy = null;

			// Any add, change or remove discards the Tab-order cache, and changes also drive the
			// page-bounds and measure-unit notifications. Each subscription made here has a
			// matching removal in Dispose.
			IComponentChangeService changeService = ComponentChangeService;
			if(changeService != null)
			{
				changeService.ComponentAdded +=
					new ComponentEventHandler(OnComponentAdded);
				changeService.ComponentChanged +=
					new ComponentChangedEventHandler(OnComponentChanged);
				changeService.ComponentRemoved +=
					new ComponentEventHandler(OnComponentRemoved);
			}

			// A selection change matters to the rulers, whose projections show the extents of the
			// selected items.
			ISelectionService selection = SelectionService;
			if(selection != null)
			{
				selection.SelectionChanged +=
					new EventHandler(OnSelectionChanged);
			}

			// Layout is held back while the host is loading; this one-shot handler forces a layout
			// once loading ends.
			IDesignerHost host = DesignerHost;
			if(host != null)
			{
				host.LoadComplete += new EventHandler(OnLoadComplete);
			}

			// A pen of width 0 draws one device pixel wide whatever the Graphics transform, so the
			// rubber-band outline stays thin at every zoom. The fill uses the highlight color at
			// alpha 100 of 255, so items underneath stay visible.
			selectionPen = new Pen(SystemColors.Highlight, 0);
			selectionBrush = new SolidBrush(
				Color.FromArgb(100, SystemColors.Highlight));
		}

		/// <summary>
		/// Releases the GDI objects and the cached transform Graphics, then detaches every service
		/// handler the constructor attached, so the host services keep no references to a disposed
		/// view. Removal with a new delegate works because delegates to the same method and target
		/// compare equal. The LoadComplete removal covers a view disposed before loading finished;
		/// if the handler already removed itself, removing it again has no effect.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(selectionPen != null)
				{
					selectionPen.Dispose();
					selectionPen = null;
				}

				if(selectionBrush != null)
				{
					selectionBrush.Dispose();
					selectionBrush = null;
				}

				if (transformGraphics != null)
				{
					transformGraphics.Dispose();
					transformGraphics = null;
				}

				if(components != null)
				{
					components.Dispose();
					components = null;
				}

				IDesignerHost host = DesignerHost;
				if(host != null)
				{
					host.LoadComplete -= new EventHandler(OnLoadComplete);
				}

				IMenuCommandService menuService = MenuCommandService;
				if(menuService != null)
				{
					MenuCommand viewCodeCommand = menuService.FindCommand(
						StandardCommands.ViewCode);
					if(viewCodeCommand != null)
					{
						viewCodeCommand.CommandChanged -= 
							new EventHandler(OnViewCodeCommandChanged);
					}
				}


				IComponentChangeService changeService = ComponentChangeService;
				if(changeService != null)
				{
					changeService.ComponentAdded -=
						new ComponentEventHandler(OnComponentAdded);
					changeService.ComponentChanged -=
						new ComponentChangedEventHandler(OnComponentChanged);
					changeService.ComponentRemoved -=
						new ComponentEventHandler(OnComponentRemoved);
				}

				ISelectionService selection = SelectionService;
				if(selection != null)
				{
					selection.SelectionChanged -=
						new EventHandler(OnSelectionChanged);
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Keeps the context-menu View Code item in step with the host command; a sender that is
		/// not a MenuCommand is ignored.
		/// </summary>
		private void OnViewCodeCommandChanged(object sender, EventArgs e)
		{
			MenuCommand command = sender as MenuCommand;
			if(command == null)
				return;
			menuItemViewCode.Visible = command.Visible;
			menuItemViewCode.Enabled = command.Enabled;
		}

		/// <summary>
		/// Adding a component changes the tree, so the cached Tab order is discarded and rebuilt on
		/// the next Tab press.
		/// </summary>
		private void OnComponentAdded(object sender, ComponentEventArgs e)
		{
			flattenedHierarchy = null;
		}

		/// <summary>
		/// Every change drops the Tab-order cache, because it may reorder an Items list.
		/// </summary>
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			flattenedHierarchy = null;
			
			// Only BoundingBox or ContentSize changes on the page now shown raise
			// PageBoundsChanged; the same changes on other components or pages do not.
			if(e.Component == CurrentPage && e.Member != null)
			{
				if(e.Member.Name == "BoundingBox" || e.Member.Name == "ContentSize")
				{
					OnPageBoundsChanged(EventArgs.Empty);
				}
			}

			// The root's MeasureUnit is the PageUnit of the transform, so the cached Graphics is
			// discarded, the view repaints and the rulers are told to switch units.
			if(e.Component == this.rootDesigner.Component && 
				e.Member != null && e.Member.Name == "MeasureUnit")
			{
				InvalidateTransformGraphics();
				Invalidate();
				OnMeasureUnitChanged(EventArgs.Empty);
			}
		}

		private void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			flattenedHierarchy = null;
		}

		/// <summary>
		/// Ruler projections depend on the selection, so every selection change is passed on as
		/// ProjectionsChanged.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			OnProjectionsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Runs once: it removes itself and then forces a layout, because OnLayout skips the
		/// corner-label update while the host is still loading.
		/// </summary>
		private void OnLoadComplete(object sender, EventArgs e)
		{
			IDesignerHost host = DesignerHost;
			if(host != null)
			{
				host.LoadComplete -= new EventHandler(OnLoadComplete);
			}

			PerformLayout();
		}

		/// <summary>
		/// Each of these handlers forwards one standard command to the host through GlobalInvoke,
		/// which runs whatever handler the host registered for it.
		/// </summary>
		private void OnViewCode(object sender, EventArgs e)
		{
			IMenuCommandService menuService = MenuCommandService;
			menuService.GlobalInvoke(StandardCommands.ViewCode);
		}

		private void OnPaste(object sender, EventArgs e)
		{
			IMenuCommandService menuService = MenuCommandService;
			menuService.GlobalInvoke(StandardCommands.Paste);
		}

		private void OnProperties(object sender, EventArgs e)
		{
			IMenuCommandService menuService = MenuCommandService;
			menuService.GlobalInvoke(StandardCommands.PropertiesWindow);
		}

		private void OnBringToFront(object sender, EventArgs e)
		{
			IMenuCommandService menuService = MenuCommandService;
			menuService.GlobalInvoke(StandardCommands.BringToFront);
		}

		private void OnSendToBack(object sender, EventArgs e)
		{
			IMenuCommandService menuService = MenuCommandService;
			menuService.GlobalInvoke(StandardCommands.SendToBack);
		}

		/// <summary>
		/// The new value is in document units, because UpdateScrollbars sets the bar's range and
		/// page size in those units.
		/// </summary>
		private void OnHScroll(object sender, ScrollEventArgs e)
		{
			SetHScrollValue(e.NewValue);
		}

		/// <summary>
		/// Stores the offset, drops the cached transform so later conversions use the new offset,
		/// repaints and notifies the rulers. Writing scrollX without this path would leave
		/// conversions using the old offset.
		/// </summary>
		private void SetHScrollValue(int value)
		{
			scrollX = value;
			InvalidateTransformGraphics();
			Invalidate();
			OnScrollChanged(EventArgs.Empty);
		}

		private void OnVScroll(object sender, ScrollEventArgs e)
		{
			SetVScrollValue(e.NewValue);
		}

		private void SetVScrollValue(int value)
		{
			scrollY = value;
			InvalidateTransformGraphics();
			Invalidate();
			OnScrollChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Only the corner label is updated here. It needs both bars, the host and the label to
        /// exist and is skipped while loading; OnLoadComplete triggers the update again afterwards.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            IDesignerHost host = DesignerHost;
            if (hScrollBar != null && vScrollBar != null &&
                host != null && !host.Loading &&
                label != null)
            {
                label.Visible = hScrollBarVisible && vScrollBarVisible;
            }
        }

		/// <summary>
		/// Sizes both bars in document units from the given document size. Maximum is the document
		/// extent plus 20 client pixels of slack converted to document units, LargeChange is the
		/// visible client extent, and a bar is shown only when the visible part is smaller than the
		/// range. For example, at zoom 1 in millimeters on a 96-dpi screen, a 210 mm page in a
		/// 600-pixel view gives Maximum 215 and LargeChange 158, so the bar shows; at 900 pixels
		/// LargeChange is 238 and the bar hides.
		/// </summary>
		public void UpdateScrollbars(SizeF document)
		{
			float right = ClientToDocument(ClientRectangle.Size.Width);
			float bottom = ClientToDocument(ClientRectangle.Size.Height);
			float extraSpace = ClientToDocument(20);
            
			hScrollBar.Minimum = 0;
			hScrollBar.Maximum = (int)(document.Width + extraSpace);
            // The stored offset is clamped before it is assigned, because a ScrollBar rejects a
            // Value outside Minimum..Maximum.
            hScrollBar.Value = ValueInScrollRange(scrollX, hScrollBar);
			hScrollBar.LargeChange = (int)right;

			hScrollBarVisible = (hScrollBar.LargeChange < (hScrollBar.Maximum - hScrollBar.Minimum));
			hScrollBar.Visible = hScrollBarVisible;
			// A hidden bar must not leave the view scrolled. The offset is therefore reset both on
			// the bar and through SetHScrollValue, which also refreshes the transform and the
			// rulers.
			if(!hScrollBarVisible && hScrollBar.Value != 0)
			{
				hScrollBar.Value = 0;
				SetHScrollValue(0);
			}

			vScrollBar.Minimum = 0;
			vScrollBar.Maximum = (int)(document.Height + extraSpace);
            vScrollBar.Value = ValueInScrollRange(scrollY, vScrollBar);
			vScrollBar.LargeChange = (int)bottom;

			vScrollBarVisible = (vScrollBar.LargeChange < (vScrollBar.Maximum - vScrollBar.Minimum));
			// The whole panel is hidden so that the corner label disappears along with the
			// vertical bar.
			vScrollBarPanel.Visible = vScrollBarVisible;
			if(!vScrollBarVisible && vScrollBar.Value != 0)
			{
				vScrollBar.Value = 0;
				SetVScrollValue(0);
			}
		}

        /// <summary>
        /// Clamps value into Minimum..Maximum; with a range of 0..215, 250 gives 215 and -3 gives
        /// 0.
        /// </summary>
        private static int ValueInScrollRange(int value, ScrollBar scrollBar)
        {
            return Math.Min(Math.Max(value, scrollBar.Minimum), scrollBar.Maximum);
        }
        
        /// <summary>
        /// Inserts a toolbox item with no drop position. The -1 sentinels make the current page the
        /// target and place the items at location (0, 0) on it.
        /// </summary>
        public void InvokeToolboxItem(ToolboxItem item)
		{
			InvokeToolboxItem(item, -1, -1);
		}

		/// <summary>
		/// Creates the item's components inside one transaction and adds them to the container
		/// under the given point, or to the current page. It then places and sizes them, marks the
		/// toolbox item used and selects the new components. x and y are screen coordinates, as
		/// drag-and-drop delivers them, or -1 for no position.
		/// </summary>
		public void InvokeToolboxItem(ToolboxItem item, int x, int y)
		{
			// Converted once up front: the hit test uses the client point, and the bounds below
			// use the document location.
			Point clientMousePosition = this.ScreenToClient(new Point(x, y));
			IxvoTran.Reporting.Location clientMouseLocation = ClientToDocument(clientMousePosition);

			// obtain designer host
			IDesignerHost host = this.DesignerHost;
			if(host == null)
				return;

			// hit test
			IComponent hitItem = this.FromPoint(clientMousePosition);
			// With no position, or with nothing under the point, the current page becomes the
			// target.
			if(hitItem == null || x == -1 || y == -1)
				hitItem = this.CurrentPage;
			// With no page at all nothing is created, but the toolbox item is still reported as
			// used.
			if(hitItem == null)
			{
				// unselect
				IToolboxService toolboxService = this.ToolboxService;
				if(toolboxService != null)
				{
					toolboxService.SelectedToolboxItemUsed();
				}
				return;
			}

			
			// add the derived component(s) at the hit location
			using(DesignerTransaction transaction =
				host.CreateTransaction("Creating " + item.DisplayName))
			{

				// create a designer component
				IComponent[] components = item.CreateComponents(host);
				
				// compute item bounds
				float size = ClientToDocument(40);
				// Bounds are in document units. A rubber band in progress supplies them directly;
				// otherwise the item is a square 40 client pixels wide, centered on the point or
				// placed at the origin. At zoom 1 in millimeters on a 96-dpi screen the size is
				// about 10.58, so a point at document (50, 30) gives bounds starting at (44.71,
				// 24.71).
				RectangleF bounds = new RectangleF();
				if(this.selecting)
				{
					Location selectionStart = this.ClientToDocument(this.initialSelectionPoint);
					bounds.X = Math.Min(selectionStart.X, clientMouseLocation.X);
					bounds.Y = Math.Min(selectionStart.Y, clientMouseLocation.Y);
					bounds.Width = Math.Abs(selectionStart.X - clientMouseLocation.X);
					bounds.Height = Math.Abs(selectionStart.Y - clientMouseLocation.Y);
				}
				else if(x != -1 && y != -1)
				{
					bounds.X = clientMouseLocation.X - size/2;
					bounds.Y = clientMouseLocation.Y - size/2;
					bounds.Width = size;
					bounds.Height = size;
				}
				else
				{
					bounds.X = 0;
					bounds.Y = 0;
					bounds.Width = size;
					bounds.Height = size;
				}

				// When the root is not a Report, no component is added to a container, but the
				// location and size below are still applied.
				Report report = host.RootComponent as Report;

				IComponentChangeService changeService = this.ComponentChangeService;

				// append each derived type instance to the list
				ReportItemDesigner hitDesigner = host.GetDesigner(hitItem) as ReportItemDesigner;
                // A hit on a non-container item moves the target up to its parent. With no parent,
                // hitDesigner becomes null and the loop below places nothing.
                if(hitDesigner != null && !hitDesigner.IsContainer)
                {
                    hitItem = hitDesigner.Parent;
                    if (hitItem != null)
                        hitDesigner = host.GetDesigner(hitItem) as ReportItemDesigner;
                    else
                        hitDesigner = null;
                }
			
				if(hitDesigner != null)
				{
					foreach(IComponent derivedComponent in components)
					{
						IComponent comp = derivedComponent;
						if(report != null)
						{
							// Windows Forms controls are wrapped in a ControlWrapper created
							// through the host, and the wrapper is what gets inserted and
							// positioned. The components array still holds the control, so the
							// final selection names the control rather than its wrapper.
							if(comp is ReportItem || comp is System.Windows.Forms.Control)
							{
								if(comp is System.Windows.Forms.Control)
								{
									ControlWrapper wrapper = host.CreateComponent(
										typeof(ControlWrapper)) as ControlWrapper;
									wrapper.Control = comp as System.Windows.Forms.Control;
									comp = wrapper;
								}

								if(hitDesigner.IsContainer)
								{
									// A container without an Items property or list skips the
									// component entirely, including its placement below.
									PropertyDescriptor itemsProp = GetProperty(hitItem, "Items");
									if(itemsProp == null)
										continue;

									List<ReportItem> items = itemsProp.GetValue(hitItem) as List<ReportItem>;
									if(items == null)
										continue;

									// The Items list is changed in place, so the change is
									// bracketed by OnComponentChanging and OnComponentChanged on
									// the container; that way the host's change tracking sees it
									// within the transaction.
									changeService.OnComponentChanging(hitItem, null);
									items.Add(comp as ReportItem);
									changeService.OnComponentChanged(hitItem, null, null, null);
								}
							}
						}					

						// Placement applies only when the component exposes Location of type
						// Location and Size of type Nullable<Dimension>; anything else keeps the
						// position it was created with.
						PropertyDescriptor locationProperty = GetProperty(comp, "Location");
						PropertyDescriptor sizeProperty = GetProperty(comp, "Size");
						if(locationProperty != null &&
							locationProperty.PropertyType == typeof(Location) &&
							sizeProperty != null &&
							sizeProperty.PropertyType == typeof(Nullable<Dimension>))
						{
							// A PageBreak collapses to a zero-height line through the middle of
							// the square. For a container target, the point is shifted into the
							// container's local coordinates: bounds at (44.71, 24.71) in a
							// container at document (20, 10) are stored as (24.71, 14.71). Both
							// adjustments apply only when a position was given.
							RectangleF location = bounds;
							if(x != -1 && y != -1)
							{
								if(derivedComponent is PageBreak)
								{
									location.Y += location.Height/2;
									location.Height = 0;
								}

								if(hitDesigner.IsContainer)
								{
									Location loc = this.GetDocumentPosition(hitItem);
									location.Offset(-loc.X, -loc.Y);
								}
							}

							locationProperty.SetValue(comp, new Location(location.X, location.Y));
							sizeProperty.SetValue(comp, new Dimension(
								location.Width, location.Height));

							// Each further component from the same toolbox item is stepped 10
							// document units right and down so they don't stack exactly.
							// Components skipped above don't advance the step.
							bounds.X += 10;
							bounds.Y += 10;
						}
					}
				}

				// commit
				transaction.Commit();

				// unselect
				IToolboxService toolboxService = this.ToolboxService;
				if(toolboxService != null)
				{
					toolboxService.SelectedToolboxItemUsed();
				}

				// select
				ISelectionService selectionService = this.SelectionService;
				// Selection happens after the commit and replaces whatever was selected with the
				// created components.
				if(selectionService != null)
				{
					selectionService.SetSelectedComponents(components, SelectionTypes.Replace);
				}
			}
		}

		/// <summary>
		/// Property lookups go through the host's property-cache service. Without that service
		/// every lookup yields null, and callers treat that as the property being absent.
		/// </summary>
		private PropertyDescriptor GetProperty(object component, string propertyName)
		{
			IPropertyCacheService cache = PropertyCacheService;
			if(cache != null)
			{
				return cache.GetProperty(component, propertyName);
			}

			return null;
		}

        /// <summary>
		/// Gets the document location of an IComponent.
		/// </summary>
		/// <param name="item">The IComponent to be translated.</param>
		/// <returns>
		/// The IxvoTran.Reporting.Location object representing the location
		/// of the IComponent.
		/// </returns>
		public Location GetDocumentPosition(IComponent item)
		{
			// Without a host, or when the item has no ReportItemDesigner, callers get
			// Location.Empty rather than an exception.
			IDesignerHost host = DesignerHost;
			if(host == null)
				return IxvoTran.Reporting.Location.Empty;

			ReportItemDesigner designer = host.GetDesigner(item) as ReportItemDesigner;
			if(designer == null)
				return IxvoTran.Reporting.Location.Empty;

			return designer.DocumentLocation;
		}

        /// <summary>
        /// Cancels the drag on Escape or when bit 2 of KeyState is set, and clears the hit
        /// remembered from the mouse press; otherwise the base class decides.
        /// </summary>
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
			if(qcdevent.EscapePressed || (qcdevent.KeyState & 2) > 0)
			{
				// cancel drag
				qcdevent.Action = DragAction.Cancel;
				this.hitElement = null;
				this.hitGlyph = null;
			}
			else
			{
				// default implementation signals
				// the default action the the system should 
				// take in continuing the drag-and-drop operation.
				base.OnQueryContinueDrag(qcdevent);
			}
        }

        /// <summary>
        /// Handles two kinds of drop. A DragObject started in this view applies its offset to the
        /// dragged items and, for a move, reparents them into the container under the drop point,
        /// all in one Modification transaction. Any other data is treated as a toolbox item dropped
        /// at the screen point.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            if (dragObject != null)
            {
				// The DragObject and the back buffer are released before any work, so repaints
				// during the drop show neither the cached snapshot nor drag feedback.
				DragObject drag = dragObject;
				dragObject = null;
                DisposeBackBuffer();
                Point viewPoint = this.PointToClient(new Point(e.X, e.Y));
                IxvoTran.Reporting.Location loc = ClientToDocument(viewPoint);
                IComponent target = FromPoint(viewPoint);
                // As with toolbox inserts, a drop on empty space targets the current page; with no
                // page the drop only clears the hit state.
                if (target == null)
                    target = CurrentPage;
                if (target == null)
                {
                    hitElement = null;
                    hitGlyph = null;
                    return;
                }

				IDesignerHost host = DesignerHost;
				IComponentChangeService iccs = ComponentChangeService;
				using(DesignerTransaction transaction = 
					host.CreateTransaction("Modification"))
				{
					// Drop applies the positional change first. The reparenting below reads each
					// item's document position afterwards, so the moved position is what gets
					// carried into the new container.
					drag.Drop(loc.X, loc.Y);

                    // Reparenting happens only when ReportItemDesigner.IsMove accepts the hit
                    // glyph.
                    if (drag.IsMoving)
                    {
						IComponent report = this.rootDesigner.Report;
                        // As in InvokeToolboxItem, a leaf target is replaced by its parent so that
                        // the drop lands in a container.
                        ReportItemDesigner designer = 
                            host.GetDesigner(target) as ReportItemDesigner;
                        if(!designer.IsContainer)
                        {
                            target = designer.Parent;
                            designer = host.GetDesigner(target) as ReportItemDesigner;
                        }

                        if (designer.IsContainer)
                        {
							// determine if the drop target is contained by the source container
							bool isParentOfTarget = false;
							// A container can't be moved into itself or into one of its
							// descendants. If any dragged item is the target or IsParentOf it, no
							// item is reparented at all.
							foreach (ReportItemDesigner sourceDesigner in drag.DraggedItems)
							{
								if(sourceDesigner.Component == target)
								{
									isParentOfTarget = true;
									break;
								}
								if(sourceDesigner.IsParentOf(target))
								{
									isParentOfTarget = true;
									break;
								}
							}
							
							// only allow reparenting is target is not a child of any dragged source
							if(!isParentOfTarget)
							{
								// Each item moves in its own nested transaction: it is taken out
								// of its old parent's Items, appended to the target's Items, and
								// its position is converted to the target's local coordinates.
								// Items already in the target are left where Drop put them.
								foreach (ReportItemDesigner sourceDesigner in drag.DraggedItems)
								{
									IComponent source = sourceDesigner.Component;

									DesignerTransaction reparenting = host.CreateTransaction();

									try
									{
										IComponent source_parent = sourceDesigner.Parent;
										if(source_parent != target && 
											target != source &&
											!sourceDesigner.IsParentOf(target))
										{
											// Captured in document coordinates before either Items
											// list changes.
											Location sourceLoc = GetDocumentPosition(
												source as ReportItem);

											PropertyDescriptor items_Prop;
											if (source_parent != null)
											{
												items_Prop =
													GetProperty(source_parent, "Items");

												if(items_Prop != null)
												{
													List<ReportItem> items = items_Prop.GetValue(
														source_parent) as List<ReportItem>;
													if(items != null)
													{
														iccs.OnComponentChanging(source_parent, null);
														items.Remove(source as ReportItem);
														iccs.OnComponentChanged(
															source_parent, null, null, null);
													}
												}
											}

											items_Prop = GetProperty(target, "Items");
											if(items_Prop != null)
											{
												List<ReportItem> items = items_Prop.GetValue(target) 
													as List<ReportItem>;
												if(items != null)
												{
													iccs.OnComponentChanging(target, null);
													items.Add(source as ReportItem);
													iccs.OnComponentChanged(target, null, null, null);
												}
											}
						
											// Converts to target-local coordinates; for example,
											// document (45, 30) in a target at document (20, 10)
											// is stored as (25, 20).
											sourceLoc = DocumentToLocal(target, sourceLoc);

											PropertyDescriptor locationProperty = 
												GetProperty(source, "Location");

											if(locationProperty != null)
											{
												locationProperty.SetValue(source, sourceLoc);
											}
										}

										reparenting.Commit();
									}
									finally
									{
										// The nested transaction is disposed even when an
										// exception escapes, and disposing an uncommitted
										// DesignerTransaction cancels it.
										if(reparenting != null)
										{
											((IDisposable)reparenting).Dispose();
										}
									}
								}
							}
                        }
                    }

					transaction.Commit();

					hitElement = null;
					hitGlyph = null;
                    return;
				}
            }

            // Reached only when the drop is not this view's DragObject. A toolbox item is
            // deserialized and inserted at the drop's screen coordinates, which is what
            // InvokeToolboxItem expects.
            IToolboxService toolboxService = this.ToolboxService;
            if (toolboxService != null)
            {
                if (toolboxService.IsToolboxItem(e.Data, this.DesignerHost))
                {
                    ToolboxItem item = toolboxService.DeserializeToolboxItem(
                        e.Data, this.DesignerHost);

                    InvokeToolboxItem(item, e.X, e.Y);
                }
            }
        }
        
        /// <summary>
        /// The Move effect is offered only for this view's DragObject or for a toolbox item; any
        /// other data is refused.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            
            IToolboxService toolboxService = this.ToolboxService;
            if (dragObject != null || (toolboxService != null &&
                toolboxService.IsToolboxItem(e.Data, this.DesignerHost)))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// A DragObject is accepted only if it was created for this view; one from another view is
        /// discarded and refused. An accepted drag snapshots the current drawing into the back
        /// buffer, so the feedback can be painted over it cheaply on each move.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);

            dragObject = e.Data.GetData(typeof(DragObject)) as DragObject;
            if (dragObject != null)
            {
                if (dragObject.View != this)
                {
                    dragObject = null;
                    e.Effect = DragDropEffects.None;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }

                if (dragObject != null)
                    CreateBackBuffer();

                return;
            }

            IToolboxService toolboxService = this.ToolboxService;
            if (toolboxService != null)
            {
                if (toolboxService.IsToolboxItem(e.Data, this.DesignerHost))
                {
                    e.Effect = DragDropEffects.Move;
               }
            }
        }

        /// <summary>
        /// A drag that leaves the view loses its DragObject and snapshot, and the view repaints
        /// without feedback. Re-entering builds both again.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            if (dragObject != null)
            {
                dragObject = null;
                DisposeBackBuffer();
                Invalidate();
            }
        }

        /// <summary>
        /// Each feedback callback repaints, and OnPaint draws the drag outline at the current
        /// cursor position through DrawInteractions.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);

            if (dragObject != null)
            {
                Invalidate();
            }
        }

		/// <summary>
		/// Arrow keys are claimed as input keys, alone or with bit 0x10000 or 0x20000 set, so they
		/// reach OnKeyDown for nudging instead of moving focus. Any other key goes to the base
		/// class.
		/// </summary>
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
            Keys key = keyData;
            if(keyData == Keys.Left || keyData == Keys.Up ||
                keyData == Keys.Right || keyData == Keys.Down)
            {
                return true;
            }

            if(((int)keyData & (0x10000)) > 0 || ((int)keyData & (0x20000)) > 0)
            {
                key &= Keys.KeyCode;
                if (key == Keys.Left || key == Keys.Up ||
                key == Keys.Right || key == Keys.Down)
                {
                    return true;
                }
            }

            return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Arrow keys move or resize every selected item by one document unit or by one grid step;
		/// Escape walks the selection up to the parent or to the root. Without a host or selection
		/// service the key goes straight to the base class.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			IDesignerHost host = DesignerHost;
			ISelectionService selectionService = SelectionService;

			if(selectionService == null || host == null)
			{
				base.OnKeyDown(e);
				return;
			}

			if(e.KeyCode == System.Windows.Forms.Keys.Left ||
				e.KeyCode == System.Windows.Forms.Keys.Up ||
				e.KeyCode == System.Windows.Forms.Keys.Right ||
				e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				// The grid size is held in millimeters and converted to the report's unit, so a 5
				// mm grid steps about 0.197 when the report measures in inches.
				SizeF gridSize = rootDesigner.GridSize;
				
				float gridX = ConvertHelper.Convert(gridSize.Width, GraphicsUnit.Millimeter, 
					rootDesigner.Report.MeasureUnit);
				float gridY = ConvertHelper.Convert(rootDesigner.GridSize.Height, GraphicsUnit.Millimeter, 
					rootDesigner.Report.MeasureUnit);

				// Nothing moves when the selection is empty or when the primary selection is the
				// report itself.
				if(selectionService.SelectionCount > 0 &&
					selectionService.PrimarySelection != rootDesigner.Report)
				{
					// Bit 0x10000 of the key data switches from moving to resizing, and bit
					// 0x20000 switches the step from one unit to one grid cell; with both set, the
					// item is resized by a grid cell.
					bool usingResizing = ((int)e.KeyData & (0x10000)) > 0;
					bool usingGridSize = ((int)e.KeyData & (0x20000)) > 0;

					ICollection selection = selectionService.GetSelectedComponents();
					// One outer transaction, named after the selection size, groups the
					// per-component transactions below so the whole nudge commits together.
					DesignerTransaction 
						selectionTransaction =
						host.CreateTransaction("Nudge " + selectionService.SelectionCount + " components");
					try
					{
						switch(e.KeyCode)
						{
							// Left shrinks the width when resizing, clamped at zero, so a 0.5-wide
							// item resized by one unit ends at 0 rather than -0.5; otherwise the
							// box shifts left. Page sections are skipped in every direction.
							case System.Windows.Forms.Keys.Left:
							{
								foreach(IComponent component in selection)
								{
									if(component is PageSection)
										continue;

									ReportItemDesigner designer = 
										host.GetDesigner(component) as ReportItemDesigner;

									DesignerTransaction 
										transaction = 
										host.CreateTransaction("Nudge left " + component.Site.Name);
									try
									{
										RectangleF bounds = designer.BoundingBox;

										if(usingResizing && usingGridSize)
										{
											bounds.Width -= gridX;
											if(bounds.Width < 0)
												bounds.Width = 0;
										}
										else if(usingResizing)
										{
											bounds.Width -= 1;
											if(bounds.Width < 0)
												bounds.Width = 0;
										}
										else if(usingGridSize)
										{
											bounds.Offset(-gridX, 0);
										}
										else
										{
											bounds.Offset(-1, 0);
										}

										// The new bounds are written through the BoundingBox
										// property descriptor, so the usual component-change
										// notifications accompany the edit inside the transaction.
										PropertyDescriptor boundsProperty = GetProperty(component,
											"BoundingBox");
										if(boundsProperty != null)
										{
											boundsProperty.SetValue(component, bounds);
										}

										transaction.Commit();
									}
									finally
									{
										if(transaction != null)
										{
											((IDisposable)transaction).Dispose();
										}
									}
								}
							}
							break;
							// Up mirrors Left on the vertical axis: resizing shrinks Height with a
							// clamp at zero, and moving shifts the box up.
							case System.Windows.Forms.Keys.Up:
							{
								foreach(IComponent component in selection)
								{
									if(component is PageSection)
										continue;

									ReportItemDesigner designer = 
										host.GetDesigner(component) as ReportItemDesigner;

									DesignerTransaction 
										transaction = 
										host.CreateTransaction("Nudge up " + component.Site.Name);
									try
									{
										RectangleF bounds = designer.BoundingBox;

										if(usingResizing && usingGridSize)
										{
											bounds.Height -= gridY;
											if(bounds.Height < 0)
												bounds.Height = 0;
										}
										else if(usingResizing)
										{
											bounds.Height -= 1;
											if(bounds.Height < 0)
												bounds.Height = 0;
										}
										else if(usingGridSize)
										{
											bounds.Offset(0, -gridY);
										}
										else
										{
											bounds.Offset(0, -1);
										}

										PropertyDescriptor boundsProperty = GetProperty(component,
											"BoundingBox");
										if(boundsProperty != null)
										{
											boundsProperty.SetValue(component, bounds);
										}

										transaction.Commit();
									}
									finally
									{
										if(transaction != null)
										{
											((IDisposable)transaction).Dispose();
										}
									}
								}
							}
							break;
							// Right grows the width with no upper clamp when resizing; otherwise
							// it shifts the box right.
							case System.Windows.Forms.Keys.Right:
							{
								foreach(IComponent component in selection)
								{
									if(component is PageSection)
										continue;

									ReportItemDesigner designer = 
										host.GetDesigner(component) as ReportItemDesigner;

									DesignerTransaction 
										transaction = 
										host.CreateTransaction("Nudge right " + component.Site.Name);
									try
									{	
										RectangleF bounds = designer.BoundingBox;

										if(usingResizing && usingGridSize)
										{
											bounds.Width += gridX;
										}
										else if(usingResizing)
										{
											bounds.Width += 1;
										}
										else if(usingGridSize)
										{
											bounds.Offset(gridX, 0);
										}
										else
										{
											bounds.Offset(1, 0);
										}

										PropertyDescriptor boundsProperty = GetProperty(component,
											"BoundingBox");
										if(boundsProperty != null)
										{
											boundsProperty.SetValue(component, bounds);
										}

										transaction.Commit();
									}
									finally
									{
										if(transaction != null)
										{
											((IDisposable)transaction).Dispose();
										}
									}
								}
							}
							break;
							// Down grows the height with no upper clamp when resizing; otherwise
							// it shifts the box down.
							case System.Windows.Forms.Keys.Down:
							{
								foreach(IComponent component in selection)
								{
									if(component is PageSection)
										continue;

									ReportItemDesigner designer = 
										host.GetDesigner(component) as ReportItemDesigner;

									DesignerTransaction 
										transaction = 
										host.CreateTransaction("Nudge down " + component.Site.Name);
									
									try
									{
										RectangleF bounds = designer.BoundingBox;

										if(usingResizing && usingGridSize)
										{
											bounds.Height += gridY;
										}
										else if(usingResizing)
										{
											bounds.Height += 1;
										}
										else if(usingGridSize)
										{
											bounds.Offset(0, gridY);
										}
										else
										{
											bounds.Offset(0, 1);
										}

										PropertyDescriptor boundsProperty = GetProperty(component,
											"BoundingBox");
										if(boundsProperty != null)
										{
											boundsProperty.SetValue(component, bounds);
										}

										transaction.Commit();
									}
									finally
									{
										if(transaction != null)
										{
											((IDisposable)transaction).Dispose();
										}
									}
								}
							}
							break;
						}

						selectionTransaction.Commit();
					}
					finally
					{
						if(selectionTransaction != null)
						{
							((IDisposable)selectionTransaction).Dispose();
						}
					}
				}
			}
			else if(e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				// Escape selects the parent of the primary item, or the root when the item has no
				// parent or the selection isn't a ReportItem. A ReportItem without a
				// ReportItemDesigner leaves the selection unchanged.
				IxvoTran.Reporting.ReportItem item = selectionService.PrimarySelection as ReportItem;
				if(item == null)
				{
					// select root
					SelectRoot();
				}
				else
				{
					ReportItemDesigner designer = host.GetDesigner(item) as ReportItemDesigner;
					if(designer != null)
					{
						IComponent parent = designer.Parent;
						if(parent != null)
						{
							// select parent
							SelectComponent(parent);
						}
						else
						{
							// select root
							SelectRoot();
						}
					}
				}
			}

			// The base class still sees every key, including the ones handled above.
			base.OnKeyDown(e);
		}

        /// <summary>
        /// Tab and Shift+Tab move the selection one step through the flattened component order
        /// instead of moving focus. Returning true keeps the dialog from handling them.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
			if(keyData == Keys.Tab ||
				keyData == (Keys.Tab | Keys.Shift))
			{
                if(keyData == (Keys.Tab | Keys.Shift))
                    SelectPrevious(selection.PrimarySelection as IComponent);
                else
					SelectNext(selection.PrimarySelection as IComponent);
				return true;
			}

            return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Selects the entry before component in the Tab order. At the first entry, or when
		/// component is not in the list, nothing changes and false is returned; there is no
		/// wrap-around.
		/// </summary>
		private bool SelectPrevious(IComponent component)
		{
			List<IComponent> fullList = FlattenedHierarchy;
			int index = fullList.IndexOf(component);
			if(index != -1)
			{
				if(index > 0)
				{
					SelectComponent(fullList[index-1]);
					return true;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Selects the entry after component. At the last entry, or when component is not listed,
		/// nothing changes and false is returned.
		/// </summary>
		private bool SelectNext(IComponent component)
		{
			List<IComponent> fullList = FlattenedHierarchy;
			int index = fullList.IndexOf(component);
			if(index != -1)
			{
				if(index < fullList.Count-1)
				{
					SelectComponent(fullList[index+1]);
					return true;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Builds the Tab order as a depth-first, pre-order walk: the root report, then for each
		/// page the page itself, its Header subtree, its Items in list order and its Footer
		/// subtree. A page holding A and B, where A contains C, yields report, page, A, C, B plus
		/// any header and footer entries. A missing host gives an empty list, and a missing Pages
		/// property gives just the root.
		/// </summary>
		private List<IComponent> FlattenHierarchy()
		{
			List<IComponent> list = new List<IComponent>();

			IDesignerHost host = DesignerHost;
			if(host == null)
				return list;

            IComponent report = host.RootComponent;
			list.Add(report);

			PropertyDescriptor pagesProperty =
                GetProperty(report, "Pages");
			if(pagesProperty == null)
				return list;

			IList<Page> pages = pagesProperty.GetValue(report) as IList<Page>;
			if(pages == null)
				return list;

			foreach(Page page in pages)
				FlattenHierarchy(page, list);

			return list;
		}
		
		/// <summary>
		/// Adds component, then recurses into whichever Header, Items and Footer it exposes. Each
		/// property is optional, so leaf items end the recursion.
		/// </summary>
		private void FlattenHierarchy(IComponent component, List<IComponent> list)
		{
			list.Add(component);

			PropertyDescriptor headerProperty =
				GetProperty(component, 
				"Header");
			if(headerProperty != null)
			{
				IComponent header = headerProperty.GetValue(
					component) as IComponent;
				if(header != null)
					FlattenHierarchy(header, list);
			}

			PropertyDescriptor itemsProperty =
				GetProperty(component, 
				"Items");
			if(itemsProperty != null)
			{
				List<ReportItem> items = itemsProperty.GetValue(component) as List<ReportItem>;
				if(items != null)
				{
					foreach(IxvoTran.Reporting.ReportItem item in items)
						FlattenHierarchy(item, list);
				}
			}

			PropertyDescriptor footerProperty =
				GetProperty(component, 
				"Footer");
			if(footerProperty != null)
			{
				IComponent header = footerProperty.GetValue(
					component) as IComponent;
				if(header != null)
					FlattenHierarchy(header, list);
			}
		}

        /// <summary>
        /// Intercepts message 0x100 ahead of normal key handling: wParam 187 raises the zoom by
        /// 0.1, 189 lowers it, and returning true stops the key there. ZoomFactor clamps the result
        /// to 1..16.
        /// </summary>
        public override bool PreProcessMessage(ref System.Windows.Forms.Message m)
        {
            if(m.Msg == 0x100)
            {
                IntPtr wParam = m.WParam;
                if(wParam.ToInt32() == 187)
                {
                    ZoomFactor += 0.1f;
                    return true;
                }
                else if(m.WParam.ToInt32() == 189)
                {
                    ZoomFactor -= 0.1f;
                    return true;
                }
            }
            return base.PreProcessMessage (ref m);
        }

        /// <summary>
        /// Nullifies the TransformGraphics.
        /// </summary>
        private void InvalidateTransformGraphics()
        {
            // Disposing the cached Graphics makes the next conversion rebuild it with the current
            // zoom, scroll and unit; this has to follow every change to any of those.
            if (transformGraphics != null)
            {
                transformGraphics.Dispose();
            }

            transformGraphics = null;
        }

        /// <summary>
        /// Gets or creates a Graphics object for transformation operations.
        /// </summary>
        private Graphics GetTransformGraphics()
        {
            // Created lazily on the first conversion and reused until invalidated, instead of
            // creating a Graphics for every point converted.
            if (transformGraphics == null)
            {
                transformGraphics = CreateTransformGraphics();
            }
            return transformGraphics;
        }

        /// <summary>
		/// Creates a Graphics object for transformation operations.
		/// </summary>
		/// <returns>the new Graphics object</returns>
        private Graphics CreateTransformGraphics()
		{
			// CreateGraphics binds the Graphics to this control's device, so page units map to
			// this screen's pixel resolution.
			Graphics graphics = this.CreateGraphics();
			SetTransform(graphics);
			return graphics;
		}

		/// <summary>
		/// Builds the world-to-device mapping shared by painting and conversions. Because
		/// TranslateTransform prepends after ScaleTransform, a world point is first shifted by the
		/// scroll offset and then zoomed, so the offset is in document units. PageUnit then
		/// interprets world units as the report's MeasureUnit, or as millimeters when that property
		/// can't be found. The same call sets up the paint, back-buffer and conversion graphics, so
		/// all three agree.
		/// </summary>
		private void SetTransform(Graphics graphics)
		{
			graphics.ScaleTransform(zoomFactor, zoomFactor);
			graphics.TranslateTransform(-scrollX, -scrollY);

            PropertyDescriptor measureUnitPropertyDesc =
	            	GetProperty(this.rootDesigner.Component, "MeasureUnit");
			if(measureUnitPropertyDesc != null)
			{
                graphics.PageUnit = (GraphicsUnit)measureUnitPropertyDesc.GetValue(
                    this.rootDesigner.Component);
			}
			else
			{
				graphics.PageUnit = GraphicsUnit.Millimeter;
			}
        }

		/// <summary>
		/// Translates a measured System.Drawing.Point to a non-measured IxvoTran.Reporting.Location.
		/// </summary>
		/// <param name="point">The measured System.Drawing.Point to translate</param>
		/// <returns>Non-measured location</returns>
		public IxvoTran.Reporting.Location ClientToDocument(Point point)
		{
            // Maps device pixels back to world units through the cached transform. At zoom 2 in
            // millimeters on a 96-dpi screen one millimeter spans about 7.56 pixels, so client
            // point (76, 0) with scrollX 5 becomes about (15.05, 0).
            PointF[] pt = { new PointF(point.X, point.Y) };
            Graphics graphics = GetTransformGraphics();
			graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pt); 
			return new IxvoTran.Reporting.Location(pt[0].X, pt[0].Y);
		}

		/// <summary>
		/// Translates a non-masured IxvoTran.Reporting.Location to a measured System.Drawing.Point.
		/// </summary>
		/// <param name="location">The non-measured location to translate</param>
		/// <returns>measured location</returns>
		public System.Drawing.Point DocumentToClient(IxvoTran.Reporting.Location location)
		{
            // The reverse mapping. The result is truncated toward zero rather than rounded:
            // document (10, 0) at zoom 2 with no scroll maps to 75.59 and comes back as (75, 0).
            PointF[] pt = { location  };
            Graphics graphics = GetTransformGraphics();
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pt); 
			return new Point((int)pt[0].X, (int)pt[0].Y);
		}

		/// <summary>
		/// Transforms a point given in screen measure unit to 
		/// point given in client measure unit.
		/// </summary>
		/// <param name="point">
		/// The point to be transformed in screen measure unit.
		/// </param>
		/// <returns>
		/// The point in client measure unit.
		/// </returns>
		public Point ClientToScreen(Point point)
		{
			return this.PointToScreen(point);
		}

		/// <summary>
		/// Transforms a point given in client measure unit to 
		/// point given in screen measure unit.
		/// </summary>
		/// <param name="point">
		/// The point to be transformed in client measure unit.
		/// </param>
		/// <returns>
		/// The point in screen measure unit.
		/// </returns>
		public Point ScreenToClient(Point point)
		{
			return this.PointToClient(point);
		}

		/// <summary>
		/// Translates a measured distance to a non-measured distance.
		/// </summary>
		/// <param name="distance">A measured distance</param>
		/// <returns>A non-measured distance</returns>
		public float ClientToDocument(float distance)
		{
			// Converting the vector from (0, 0) to (distance, distance) cancels the scroll
			// translation and leaves only zoom and unit scaling. Only the X difference is
			// returned, since the zoom is the same on both axes. At zoom 1 in millimeters on a
			// 96-dpi screen, 20 pixels is about 5.29 at any scroll offset.
			PointF[] pts = 
                {	 
                    new PointF(0, 0),
                    new PointF(distance, distance)
                };

            Graphics graphics = GetTransformGraphics();
			graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pts);

			return pts[1].X - pts[0].X;
		}

		/// <summary>
		/// Translates a non-measured distance to a measured distance.
		/// </summary>
		/// <param name="distance">A non-measured distance</param>
		/// <returns>A measured distance</returns>
		public float DocumentToClient(float distance)
		{
			// The reverse of the distance conversion, left unrounded; 5.29 millimeters at zoom 1
			// comes back as about 20 pixels.
			PointF[] pts = 
                {	 
                    new PointF(0, 0),
					new PointF(distance, distance)
                };

            Graphics graphics = GetTransformGraphics();
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);

            return pts[1].X - pts[0].X;
		}

		/// <summary>
		/// Translates a non-measured location represented in
		/// coordinates that are local for 
		/// the supplied IComponent to a location
		/// represented in absolute document coordiantes.
		/// </summary>
		/// <param name="item">The supplied IComponent.</param>
		/// <param name="location">The local non-measured location to translate.</param>
		/// <returns>
		/// The non-measured absolute location in document coordinates.
		/// </returns>
		public IxvoTran.Reporting.Location LocalToDocument(IComponent item, IxvoTran.Reporting.Location location)
		{
			// Adds the offset between the item's document position and its own BoundingBox origin.
			// With a BoundingBox at (5, 5) and a document position of (25, 15), local (1, 2)
			// becomes (21, 12). A missing BoundingBox property returns Location.Empty.
			PropertyDescriptor boundsProperty = GetProperty(
				item, "BoundingBox");
			
			if(boundsProperty == null)
			{
				return IxvoTran.Reporting.Location.Empty;
			}

			RectangleF bounds = (RectangleF)boundsProperty.GetValue(item);
			
			IxvoTran.Reporting.Location originLocation = this.GetDocumentPosition(item);

			location.X += (originLocation.X - bounds.X);
			location.Y += (originLocation.Y - bounds.Y);
		
			return location;
		}

		/// <summary>
		/// Translates a non-measured rectangle represented in
		/// coordinates that are local for 
		/// the supplied IComponent to a rectangle
		/// represented in absolute client coordiantes.
		/// </summary>
		/// <param name="item">The supplied IComponent.</param>
		/// <param name="rect">The local non-measured rectangle to translate.</param>
		/// <returns>
		/// The non-measured absolute rectangle in document coordinates.
		/// </returns>
		public RectangleF LocalToDocument(IComponent item, RectangleF rect)
		{
			// The rectangle form shifts only the origin by the same offset and keeps the size; a
			// missing BoundingBox gives RectangleF.Empty.
			PropertyDescriptor boundsProperty = GetProperty(
				item, "BoundingBox");
			
			if(boundsProperty == null)
			{
				return RectangleF.Empty;
			}

			RectangleF bounds = (RectangleF)boundsProperty.GetValue(item);

			IxvoTran.Reporting.Location originLocation = this.GetDocumentPosition(item);

			rect.X += (originLocation.X - bounds.X);
			rect.Y += (originLocation.Y - bounds.Y);
		
			return rect;
		}

		/// <summary>
		/// Translates a non-measured location represented in
		/// coordinates that absolute in document space to a
		/// non-measured location represented in coordinates local to
		/// the supplied IComponent.
		/// </summary>
		/// <param name="item">The supplied IComponent.</param>
		/// <param name="location">The non-measured location to translate.</param>
		/// <returns>
		/// The non-measured location represented in local coordinates.
		/// </returns>
		public IxvoTran.Reporting.Location DocumentToLocal(IComponent item, IxvoTran.Reporting.Location location)
		{
			// Subtracts the item designer's document origin, so document (30, 40) in an item at
			// (20, 10) becomes (10, 30). Without a ReportItemDesigner the location is returned
			// unchanged.
			IDesignerHost host = this.DesignerHost;
			ReportItemDesigner designer = 
				host.GetDesigner(item) as ReportItemDesigner;
			if(designer == null)
			{
				return location;
			}

			IxvoTran.Reporting.Location origin = designer.DocumentLocation;

			location.X -= origin.X;
			location.Y -= origin.Y;

			return location;
		}

		/// <summary>
		/// Translates a non-measured rectangle represented in
		/// coordinates that absolute in document space to a
		/// non-measured rectangle represented in coordinates local to
		/// the supplied IComponent.
		/// </summary>
		/// <param name="item">The supplied IComponent.</param>
		/// <param name="rect">The non-measured rectangle to translate.</param>
		/// <returns>
		/// The non-measured rectangle represented in local coordinates.
		/// </returns>
		public RectangleF DocumentToLocal(IComponent item, RectangleF rect)
		{
			// The rectangle form shifts only the origin and keeps the size, and is returned
			// unchanged without a ReportItemDesigner.
			IDesignerHost host = this.DesignerHost;
			ReportItemDesigner designer = 
				host.GetDesigner(item) as ReportItemDesigner;
			if(designer == null)
			{
				return rect;
			}

			IxvoTran.Reporting.Location origin = designer.DocumentLocation;

			rect.X -= origin.X;
			rect.Y -= origin.Y;

			return rect;
		}

        /// <summary>
        /// For callers that need only the element, not the glyph.
        /// </summary>
        private IComponent FromPoint(Point point)
        {
            object hitGlyph = null;
            return FromPoint(point, ref hitGlyph);
        }

		/// <summary>
		/// Hit-tests only the page being shown: the client point is converted to document units and
		/// handed to its PageDesigner in a HitTestInfo. The element is returned even when HitTest
		/// reports false, while the glyph is written only on a reported hit, so otherwise the
		/// caller's glyph keeps its prior value. Null comes back without a host, a page or a
		/// PageDesigner.
		/// </summary>
		private IComponent FromPoint(Point point, ref object hitGlyph)
		{
			IDesignerHost host = DesignerHost;
			if(host == null)
				return null;

			IxvoTran.Reporting.Location loc = ClientToDocument(point);
			IComponent item = CurrentPage;
			if(item == null)
				return null;

			PageDesigner designer = host.GetDesigner(item) as PageDesigner;
			if(designer == null)
				return null;
			
			HitTestInfo hit = new HitTestInfo(loc.X, loc.Y, this);

			if(designer.HitTest(hit))
				hitGlyph = hit.HitGlyph;

			return hit.HitElement;
		}

		/// <summary>
		/// Lets the designer under a left click consume it through its own Interact. Any other
		/// button, no component or no ReportItemDesigner yields false, and normal selection
		/// proceeds.
		/// </summary>
		private bool Interact(IComponent component, object glyph, MouseButtons button)
		{
			if (button != MouseButtons.Left)
				return false;

			if (component == null)
				return false;

			IDesignerHost host = DesignerHost;
			if (host == null)
				return false;

			ReportItemDesigner designer = host.GetDesigner(component) as ReportItemDesigner;
			if (designer == null)
				return false;

			return designer.Interact(glyph);
		}

		/// <summary>
		/// Left and right presses both hit-test and select, and a double left click also runs the
		/// root designer's default action. A right press during a rubber band cancels it. The hit
		/// element and glyph are kept for OnMouseMove, which starts drags from them, and for
		/// OnMouseUp, which clears them.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs me)
		{
			base.OnMouseDown(me);

			// Focus is taken so that keyboard nudging and Tab navigation act on this view after a
			// click.
			Focus();

			if(me.Button == MouseButtons.Left && me.Clicks == 2)
			{
				this.rootDesigner.DoDefaultAction();
			}

			if(me.Button == MouseButtons.Right && selecting)
			{
				selecting = false;
				DisposeBackBuffer();
				Invalidate();
			}

            if(me.Button == MouseButtons.Left || me.Button == MouseButtons.Right)
            {
				hitGlyph = null;
				hitElement = FromPoint(new Point(me.X, me.Y), ref hitGlyph);
				lastDownPoint = new Point(me.X, me.Y);

				// forward the event if the item has custom hit test.
				if (Interact(hitElement, hitGlyph, me.Button))
                {
                    hitElement = null;
                    hitGlyph = null;
                    return;
                }

				IDesignerHost host = DesignerHost;
				ISelectionService selection = SelectionService;
                
				if(selection != null)
				{
					ReportItemDesigner designer = null;
					if(hitElement != null)
					{
						designer = host.GetDesigner(hitElement) as ReportItemDesigner;
					}

					IComponent componentToSelect = null;

					// A press on a container's empty area, with no glyph, starts a rubber band
					// from this point and snapshots the drawing. componentToSelect is set to the
					// root here, but hitElement is non-null whenever a designer was found and
					// replaces it below, so the container itself ends up selected.
					if(designer != null && designer.IsContainer && hitGlyph == null && host != null)
					{
						componentToSelect = host.RootComponent;

						selecting = true;
						initialSelectionPoint = new Point(me.X, me.Y);
						currentSelectionPoint = initialSelectionPoint;

						// The snapshot is made before the first invalidation, so the band is
						// painted over the cached drawing.
						CreateBackBuffer();
						InvalidateSelection();
					}
					if(hitElement != null)
					{
						componentToSelect = hitElement;
					}

					if(componentToSelect != null)
					{
						selection.SetSelectedComponents(new object[] { componentToSelect },
							SelectionTypes.Click);
					}
					else
					{
						// A press on nothing clears the selection and then selects the root.
						selection.SetSelectedComponents(selection.GetSelectedComponents(),
							SelectionTypes.Remove);
						selection.SetSelectedComponents(new IComponent[] { host.RootComponent },
							SelectionTypes.Add);
					}
				}
            }
		}

		/// <summary>
		/// With no band or drag active, the cursor follows the glyph under the pointer, and over
		/// plain areas the toolbox gets the first chance to set it. A left-button drag from a glyph
		/// hit on press starts a DragObject once the Manhattan distance from the press exceeds 4
		/// pixels: (100, 100) to (103, 102) is 5, which is enough. During a rubber band only the
		/// band is updated.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs me)
		{
			base.OnMouseMove(me);

            if (!selecting && dragObject == null)
            {
                object glyph = null;

				IComponent component = FromPoint(new Point(me.X, me.Y), ref glyph);

                if (glyph == null)
                {
                    IToolboxService toolboxService = this.ToolboxService;
                    if (toolboxService == null || !toolboxService.SetCursor())
                    {
                        this.Cursor = Cursors.Default;
                    }
                }
                else
                {
					IDesignerHost host = DesignerHost;
					if (host != null)
					{
						ReportItemDesigner designer = host.GetDesigner(component) as ReportItemDesigner;
						// Over a glyph, the item's designer decides the cursor for that glyph.
						this.Cursor = designer.GetCursor(glyph);
					}
                }

                if (me.Button == MouseButtons.Left)
                {
					if (hitGlyph != null)
					{
						if (!selecting)
						{
							int dist = Math.Abs(lastDownPoint.X - me.X) + Math.Abs(lastDownPoint.Y - me.Y);
							if (dist > 4)
							{
								IxvoTran.Reporting.Location loc = ClientToDocument(lastDownPoint);
								// DoDragDrop blocks until the drag ends. The press point is stored
								// in document units, so Drop computes its offset in the same
								// units.
								this.DoDragDrop(new DragObject(rootDesigner, this,
                                    hitGlyph, loc.X, loc.Y), DragDropEffects.All);
							}
						}
					}
                }
            }

            if(selecting)
            {
                UpdateSelection(new System.Drawing.Point(me.X, me.Y));
            }
		}
        
		/// <summary>
		/// Renders the whole page once into a bitmap the size of the client area, using the same
		/// transform as the screen. While a band or drag is active, OnPaint then only blits it and
		/// draws the interaction on top. Any previous buffer is released first, and
		/// enableBackBuffer switches the mechanism off.
		/// </summary>
		private void CreateBackBuffer()
		{
            if (!enableBackBuffer)
                return;

            DisposeBackBuffer();

            Graphics graphics = this.CreateGraphics();

            Rectangle rect = this.ClientRectangle;
            // The bitmap takes its resolution from the screen Graphics, so page units map to the
            // same pixel sizes as in direct painting.
            this.offscreenBitmap = new Bitmap(rect.Width, rect.Height, graphics);
            this.offscreenGraphics = Graphics.FromImage(this.offscreenBitmap);
            offscreenGraphics.TextRenderingHint = 
                System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            this.SetTransform(this.offscreenGraphics);
            this.Draw(offscreenGraphics);

            graphics.Dispose();
		}

		/// <summary>
		/// Does nothing when back buffering is off; otherwise frees both objects. Once
		/// offscreenBitmap is null, OnPaint draws the page directly again.
		/// </summary>
		private void DisposeBackBuffer()
		{
            if (!enableBackBuffer)
                return;

			if(this.offscreenBitmap != null)
			{
				this.offscreenBitmap.Dispose();
				this.offscreenBitmap = null;
			}
			if(this.offscreenGraphics != null)
			{
				this.offscreenGraphics.Dispose();
				this.offscreenGraphics = null;
			}
		}

		/// <summary>
		/// Normalizes the band to a rectangle of non-negative size, whichever way it was dragged;
		/// (30, 20) to (10, 25) gives (10, 20, 20, 5).
		/// </summary>
		private Rectangle GetSelectionBounds()
		{
			return new Rectangle(
				Math.Min(initialSelectionPoint.X, currentSelectionPoint.X), 
				Math.Min(initialSelectionPoint.Y, currentSelectionPoint.Y), 
				Math.Abs(initialSelectionPoint.X - currentSelectionPoint.X), 
				Math.Abs(initialSelectionPoint.Y - currentSelectionPoint.Y));
		}

		/// <summary>
		/// The same rectangle grown by one pixel on each axis, so the outline's right and bottom
		/// edge pixels are repainted too; (10, 10) to (20, 15) invalidates (10, 10, 11, 6).
		/// </summary>
		private void InvalidateSelection()
		{
			Rectangle rect = new Rectangle(
				Math.Min(initialSelectionPoint.X, currentSelectionPoint.X), 
				Math.Min(initialSelectionPoint.Y, currentSelectionPoint.Y), 
				Math.Abs(initialSelectionPoint.X - currentSelectionPoint.X) + 1, 
				Math.Abs(initialSelectionPoint.Y - currentSelectionPoint.Y) + 1);

			Invalidate(rect);
		}

		/// <summary>
		/// The old rectangle is invalidated before the corner moves and the new one after, so both
		/// the area the band left and the area it now covers are repainted.
		/// </summary>
		private void UpdateSelection(Point current)
		{
			InvalidateSelection();
			currentSelectionPoint = current;
			InvalidateSelection();
		}

		public void ClearSelectedObjects()
		{
			ISelectionService selection = SelectionService;
			if(selection == null)
				return;

			selection.SetSelectedComponents(new object[0], SelectionTypes.Replace);
		}

		/// <summary>
		/// Adds to the selection every direct child of the container whose hit-test region
		/// intersects selectionRect, then removes the container itself. selectionRect is in client
		/// pixels; it is converted to document units and then to parent-local coordinates to match
		/// the children's regions. A zero-sized rectangle, missing services or a missing Items list
		/// leave the selection as it was, and grandchildren are never picked.
		/// </summary>
		public void DoSelect(IComponent parent, Rectangle selectionRect)
		{
			if(parent == null)
			{
				parent = CurrentPage;
			}

			if(parent == null)
				return;

			if (selectionRect.Width == 0 && selectionRect.Height == 0)
				return;

			IDesignerHost host = DesignerHost;
			if(host == null)
				return;

			ISelectionService selection = SelectionService;
			if(selection == null)
				return;

			ReportItemDesigner designer = host.GetDesigner(parent) as ReportItemDesigner;
			if(designer == null)
				return;

			// A non-container parent is replaced by its own parent, as in the insert and drop
			// paths.
			if(!designer.IsContainer)
				parent = designer.Parent;

			if(parent == null)
				return;

			Rectangle selectionRectangle = selectionRect;
			IxvoTran.Reporting.Location leftTop = ClientToDocument(new Point(selectionRectangle.Left, selectionRectangle.Top));
			IxvoTran.Reporting.Location rightBottom = ClientToDocument(new Point(selectionRectangle.Right, selectionRectangle.Bottom));
    		
			RectangleF selectionBounds = RectangleF.FromLTRB(leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y);
			selectionBounds = DocumentToLocal(parent, selectionBounds);

			PropertyDescriptor itemsProperty = GetProperty(parent, "Items");
			if(itemsProperty == null)
				return;
			
			List<ReportItem> items = itemsProperty.GetValue(parent) as List<ReportItem>;
			if(items == null)
				return;
			
			List<IComponent> componentsToSelect = new List<IComponent>();
			foreach(IxvoTran.Reporting.ReportItem item in items)
			{
				ReportItemDesigner itemDesigner = host.GetDesigner(item) as ReportItemDesigner;
				if(itemDesigner != null)
				{
					Region itemRegion = itemDesigner.CreateHitTestRegion();
					itemRegion.Intersect(selectionBounds);
					// IsEmpty measures against a Graphics; the cached transform Graphics exists at
					// this point because ClientToDocument just above created it.
					if(!itemRegion.IsEmpty(transformGraphics))
					{
						componentsToSelect.Add(item);
					}
					// Each region holds a GDI+ handle, so it is disposed as soon as it has been
					// tested.
					itemRegion.Dispose();
				}
			}
			
			// The container is deselected only when something was found, so a band that catches
			// nothing leaves the current selection in place.
			if(componentsToSelect.Count > 0)
			{
                selection.SetSelectedComponents(componentsToSelect,
				    System.ComponentModel.Design.SelectionTypes.Add);

				selection.SetSelectedComponents(new object[] { parent },
					System.ComponentModel.Design.SelectionTypes.Remove);
			}
		}

		/// <summary>
		/// Finishes a rubber band using the corners tracked during the mouse drag.
		/// </summary>
		private void DoSelect(IComponent parent)
		{
			this.DoSelect(parent, GetSelectionBounds());
		}
		
		private void SelectRoot()
		{
			IDesignerHost host = DesignerHost;
			if (host == null)
				return;

			SelectComponent(host.RootComponent);
		}

		/// <summary>
		/// Replaces the whole selection with the single component.
		/// </summary>
		private void SelectComponent(IComponent component)
		{
			ISelectionService selection = SelectionService;
			if(selection == null)
				return;

			selection.SetSelectedComponents(new IComponent[] { 
				component }, SelectionTypes.Replace);
		}

		/// <summary>
		/// Losing focus ends any rubber band without selecting anything, just as a right press
		/// does.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			if(selecting)
			{
				selecting = false;
				DisposeBackBuffer();
				Invalidate();
			}
		}

        /// <summary>
        /// The cached Graphics is discarded on resize; the next conversion builds a fresh one from
        /// the control.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            InvalidateTransformGraphics();
        }

		/// <summary>
		/// A left release with a toolbox item selected inserts it at the pointer, converted to
		/// screen coordinates because InvokeToolboxItem expects them. A right release rebuilds and
		/// shows the context menu, and any release that didn't insert finishes a rubber band
		/// through DoSelect. Afterwards any band is torn down and the hit from the press is
		/// cleared.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// insert toolbox item
            IToolboxService toolboxService = this.ToolboxService;
            ToolboxItem item = null;
            if (toolboxService != null)
            {
                item = toolboxService.GetSelectedToolboxItem();
            }

            if (e.Button == MouseButtons.Left && item != null)
			{
				Point screenMouse = this.ClientToScreen(new Point(e.X, e.Y));
				this.InvokeToolboxItem(item, screenMouse.X, screenMouse.Y);
                this.Cursor = Cursors.Default;
            }
            else
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Paste is enabled only when the clipboard holds data in the ReportData
                    // format.
                    IDataObject clipboard = Clipboard.GetDataObject();
                    menuItemPaste.Enabled = clipboard != null && clipboard.GetDataPresent("ReportData");
                    menuItemBringToFront.Enabled = false;
                    menuItemSendToBack.Enabled = false;
                
                    IDesignerHost host = DesignerHost;
                    ISelectionService selection = SelectionService;
                    if(selection != null && host != null)
                    {
						// Bring to Front and Send to Back are enabled only when every selected
						// component is a ReportItem and none is an ItemContainer; an empty
						// selection also enables them.
						bool showBringToFrontMenus = true;
						foreach(IComponent component in selection.GetSelectedComponents())
						{
							if(!(component is ReportItem) ||
								component is ItemContainer)
							{
								showBringToFrontMenus = false;
								break;
							}
						}

						if(showBringToFrontMenus)
						{
							menuItemBringToFront.Enabled = true;
							menuItemSendToBack.Enabled = true;
						}

						// Verb items from the previous menu are found by their shared name
						// menuItemVerb and removed before new ones are added, so verbs don't pile
						// up across right clicks.
						ToolStripItem[] menuItemVerbs = contextMenu.Items.Find("menuItemVerb", false);
						foreach(ToolStripItem menuItemVerb in menuItemVerbs)
						{
							Debug.Assert(menuItemVerb.GetCurrentParent() != null,
								"Parent should exist because we find the existing items in the menu.");
							menuItemVerb.GetCurrentParent().Items.Remove(
								menuItemVerb);
						}

						int numVerbs = 0;

						// Verbs are shown only for a single selection. They are inserted in order
						// just before the hidden placeholder item, whose index marks the verb
						// slot.
						if(selection.SelectionCount == 1)
						{
							int startIdx = contextMenu.Items.IndexOf(menuItemVerbsPlaceholder);
							System.ComponentModel.Design.IDesigner designer = host.GetDesigner(
								selection.PrimarySelection as IComponent);

							foreach(DesignerVerb verb in designer.Verbs)
							{
								contextMenu.Items.Insert(startIdx+numVerbs, CreateVerbMenuItem(verb));
								++numVerbs;
							}
						}

						// The separator after the verbs is shown only when at least one verb was
						// added.
						if(numVerbs > 0)
						{
							menuSeparator3.Visible = true;
						}
						else
						{
							menuSeparator3.Visible = false;
						}
					}
                    
					// The menu opens at the click point in client coordinates.
					contextMenu.Show(this, e.X, e.Y);
                }

				// A right release that ends a rubber band still selects its contents, using the
				// container hit on press.
				if(selecting)
				{
					DoSelect(hitElement);
				}
            }

			if(selecting)
			{
				selecting = false;
				DisposeBackBuffer();
				Invalidate();
			}

            this.hitElement = null;
			this.hitGlyph = null;
		}

		/// <summary>
		/// Builds a menu item named menuItemVerb, the name used to find and remove it next time,
		/// and keeps the verb in Tag for OnVerbClick. A ContainerDesignerVerb becomes a submenu
		/// whose sub-verbs are built the same way, recursively.
		/// </summary>
		private ToolStripMenuItem CreateVerbMenuItem(System.ComponentModel.Design.DesignerVerb verb)
		{
			ToolStripMenuItem menuItem = new ToolStripMenuItem();
			menuItem.Name = "menuItemVerb";
			menuItem.Text = verb.Text;
			menuItem.ToolTipText = verb.Description;
			menuItem.Checked = verb.Checked;
			menuItem.Image = verb.Properties["Image"] as Image;

			menuItem.Click += new EventHandler(OnVerbClick);
			menuItem.Tag = verb;

			if(verb is ContainerDesignerVerb)
			{
				ContainerDesignerVerb cdVerb = verb as ContainerDesignerVerb;
				foreach(System.ComponentModel.Design.DesignerVerb subVerb in cdVerb.SubVerbs)
				{
					menuItem.DropDownItems.Add(CreateVerbMenuItem(subVerb));
				}
			}

			return menuItem;
		}

		/// <summary>
		/// Runs the verb stored in the clicked item's Tag; any other sender or tag is ignored.
		/// </summary>
		private void OnVerbClick(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if(item == null)
				return;
			System.ComponentModel.Design.DesignerVerb verb =
				item.Tag as System.ComponentModel.Design.DesignerVerb;
			if(verb == null)
				return;
			verb.Invoke();
		}

		/// <summary>
		/// Paints the page in document units onto a Graphics that already carries SetTransform. The
		/// visible client area is converted to document units and filled with the back color first,
		/// because with the Opaque style nothing else clears it. The page designer then draws the
		/// design and then its adornments, so adornments end up on top.
		/// </summary>
		internal void Draw(System.Drawing.Graphics graphics)
		{
            Location topLeft = ClientToDocument(
				new Point(ClientRectangle.Left, ClientRectangle.Top));
            Location bottomRight = ClientToDocument(
				new Point(ClientRectangle.Right, ClientRectangle.Bottom));

            RectangleF clip = new RectangleF(
                topLeft.X, topLeft.Y, bottomRight.X-topLeft.X, bottomRight.Y-topLeft.Y);

            Brush brush = new SolidBrush(this.BackColor);
            graphics.FillRectangle(brush, clip);
            brush.Dispose();

			IDesignerHost host = DesignerHost;
			IComponent page = CurrentPage;
			if(host != null && page != null)
			{
				PageDesigner designer = host.GetDesigner(page) as PageDesigner;
				DrawContext context = new DrawContext(rootDesigner.Report as Report);

				context.DesignMode = true;
				designer.DrawDesign(graphics, context);

				designer.DrawAdornments(graphics);
			}
		}

		/// <summary>
		/// Draws what changes with the mouse: the rubber band, converted to document units and
		/// normalized like GetSelectionBounds, and then the drag feedback. It runs on every paint,
		/// after the page or its cached snapshot.
		/// </summary>
		internal void DrawInteractions(System.Drawing.Graphics graphics)
		{
			if(selecting)
			{
				Location topLeft = ClientToDocument(initialSelectionPoint);
				Location bottomRight = ClientToDocument(currentSelectionPoint);

				RectangleF rect = new RectangleF(
					Math.Min(topLeft.X, bottomRight.X), 
                    Math.Min(topLeft.Y, bottomRight.Y), 
                    Math.Abs(topLeft.X - bottomRight.X), 
                    Math.Abs(topLeft.Y - bottomRight.Y));
                

				graphics.FillRectangle(selectionBrush, rect.X, rect.Y, rect.Width, rect.Height);
				graphics.DrawRectangle(selectionPen, rect.X, rect.Y, rect.Width, rect.Height);
			}

			if(dragObject != null)
			{
				dragObject.DrawFeedback(graphics);
			}
		}

        /// <summary>
        /// The snapshot is blitted before SetTransform, at the identity transform, because it
        /// already holds device pixels; the page is redrawn only when there is no snapshot.
        /// Interactions are drawn through the transform on top, and the saved state is restored so
        /// the base class sees the original transform.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
		{
            System.Drawing.Drawing2D.GraphicsState state =
	            pe.Graphics.Save();

            if(offscreenBitmap != null)
                pe.Graphics.DrawImage(this.offscreenBitmap, 0, 0);

            pe.Graphics.TextRenderingHint = 
                System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            this.SetTransform(pe.Graphics);
            if (offscreenBitmap == null)
                Draw(pe.Graphics);

            DrawInteractions(pe.Graphics);

			pe.Graphics.Restore(state);

			base.OnPaint(pe);
		}

		/// <summary>
		/// The event raisers all follow the standard null-checked pattern; rulers subscribe through
		/// the IRulerView event accessors below.
		/// </summary>
		protected virtual void OnZoomFactorChanged(EventArgs e)
		{
			if(ZoomFactorChanged != null)
			{
				ZoomFactorChanged(this, e);
			}
		}

		protected virtual void OnScrollChanged(EventArgs e)
		{
			if(ScrollChanged != null)
			{
				ScrollChanged(this, e);
			}
		}

		protected virtual void OnPageBoundsChanged(EventArgs e)
		{
			if(PageBoundsChanged != null)
			{
				PageBoundsChanged(this, e);
			}
		}

		protected virtual void OnMeasureUnitChanged(EventArgs e)
		{
			if(MeasureUnitChanged != null)
			{
				MeasureUnitChanged(this, e);
			}
		}

		/// <summary>
		/// ProjectionsChanged is private and reaches subscribers only through the IRulerView event.
		/// </summary>
		protected virtual void OnProjectionsChanged(EventArgs e)
		{
			if(ProjectionsChanged != null)
			{
				ProjectionsChanged(this, e);
			}
		}

		#region IRulerView Interface

		/// <summary>
		/// Band selection driven from a ruler. The current selection is always cleared, and a
		/// rectangle with a zero width or height selects nothing more; otherwise the current page's
		/// items inside the client rectangle are selected.
		/// </summary>
		void IRulerView.Select(Rectangle clientRect)
		{
			ClearSelectedObjects();

			if(clientRect.Width != 0 && 
			   clientRect.Height != 0)
			{
				DoSelect(null, clientRect);
			}
		}

		/// <summary>
		/// Passes through to the view's own conversion, so the same truncation applies.
		/// </summary>
		Point IRulerView.DocumentToClient(PointF point)
		{
			return DocumentToClient(new IxvoTran.Reporting.Location(point.X, point.Y));
		}

		PointF IRulerView.ClientToDocument(Point point)
		{
			return ClientToDocument(point);
		}

		/// <summary>
		/// The client rectangle minus whichever scroll bars are visible, so a ruler doesn't extend
		/// under them.
		/// </summary>
		Rectangle IRulerView.ClientArea
		{
	        get 
	        {
				Rectangle rect = ClientRectangle;
				if(hScrollBarVisible)
					rect.Height -= hScrollBar.Height;
				if(vScrollBarVisible)
					rect.Width -= vScrollBar.Width;
                return rect;
	        }
		}

		float IRulerView.ZoomFactor
		{
	        get 
	        {
                return zoomFactor;
	        }
		}

		/// <summary>
		/// Maps the report's MeasureUnit to the ruler's unit. Any GraphicsUnit other than
		/// Millimeter, Inch, Pixel or Point, and a missing MeasureUnit property, give Millimeter.
		/// </summary>
		RulerUnit IRulerView.MeasureUnit
		{
	        get 
	        {
                PropertyDescriptor measureUnitPropertyDesc =
	            	GetProperty(this.rootDesigner.Component, "MeasureUnit");
                GraphicsUnit currentUnit = GraphicsUnit.Millimeter;
			    if(measureUnitPropertyDesc != null)
                {
                    currentUnit = (GraphicsUnit)measureUnitPropertyDesc.GetValue(
                        this.rootDesigner.Component);
                }

				switch(currentUnit)
				{
					case GraphicsUnit.Millimeter:
						return RulerUnit.Millimeter;
					case GraphicsUnit.Inch:
						return RulerUnit.Inch;
					case GraphicsUnit.Pixel:
						return RulerUnit.Pixel;
					case GraphicsUnit.Point:
						return RulerUnit.Point;
				}
				return RulerUnit.Millimeter;
	        }
		}

		/// <summary>
		/// Bounds of the current page from its PageDesigner, or RectangleF.Empty without a page or
		/// PageDesigner.
		/// </summary>
		RectangleF IRulerView.DocumentBounds
		{
	        get 
	        {
				IxvoTran.Reporting.Page page = CurrentPage;
				if(page == null)
					return RectangleF.Empty;

				RectangleF documentBounds = RectangleF.Empty;
				PageDesigner designer = host.GetDesigner(page) as PageDesigner;
				if(designer != null)
				{
					documentBounds = designer.DocumentBounds;
				}
                return documentBounds;
	        }
		}

		/// <summary>
		/// Each IRulerView event forwards subscriptions to the view's own event of the same name.
		/// </summary>
		event EventHandler IRulerView.ScrollChanged
		{
			add
			{
				this.ScrollChanged += value;
			}
			remove
			{
				this.ScrollChanged -= value;
			}
		}
		
		event EventHandler IRulerView.ZoomFactorChanged
		{
			add
			{
				this.ZoomFactorChanged += value;
			}
			remove
			{
				this.ZoomFactorChanged -= value;
			}
		}

		event EventHandler IRulerView.MeasureUnitChanged
		{
			add
			{
				this.MeasureUnitChanged += value;
			}
			remove
			{
				this.MeasureUnitChanged -= value;
			}
		}

		event EventHandler IRulerView.ProjectionsChanged
		{
			add
			{
				this.ProjectionsChanged += value;
			}
			remove
			{
				this.ProjectionsChanged -= value;
			}
		}

		/// <summary>
		/// One (left, right) pair per selected component other than the page, measured from the
		/// page's document X so the ruler's zero is the page edge: with the page at X 20, an item
		/// spanning 30 to 50 gives (10, 30). A component without a ReportItemDesigner contributes
		/// (-20, -20) in that example. Missing services or a missing page give an empty array.
		/// </summary>
		Pair<float, float>[] IRulerView.XProjections
		{
	        get 
	        {
				List<Pair<float, float>> projections = new List<Pair<float, float>>();

				ISelectionService selection = SelectionService;
				if(selection == null)
					return projections.ToArray();

				IDesignerHost host = DesignerHost;
				if(host == null)
					return projections.ToArray();

				IxvoTran.Reporting.Page page = CurrentPage;
				if(page == null)
					return projections.ToArray();

				PageDesigner designer = host.GetDesigner(page) as PageDesigner;
				IxvoTran.Reporting.Location documentLocation = IxvoTran.Reporting.Location.Empty;
				if(designer != null)
				{
					documentLocation = designer.DocumentLocation;
                }

				foreach(System.ComponentModel.IComponent component in
					selection.GetSelectedComponents())
				{
					if(component != page)
					{
						RectangleF documentBounds = RectangleF.Empty;
						ReportItemDesigner itemDesigner = host.GetDesigner(component)
							as ReportItemDesigner;
						if(itemDesigner != null)
						{
							documentBounds = itemDesigner.DocumentBounds;
						}
						documentBounds.Offset(-documentLocation.X, 0);

						projections.Add(new Pair<float, float>(
							documentBounds.Left, documentBounds.Right));
					}
				}

				return projections.ToArray();
	        }
		}

		/// <summary>
		/// The vertical counterpart of XProjections: (top, bottom) pairs measured from the page's
		/// document Y.
		/// </summary>
		Pair<float, float>[] IRulerView.YProjections
		{
	        get 
	        {
				List<Pair<float, float>> projections = new List<Pair<float, float>>();

				ISelectionService selection = SelectionService;
				if(selection == null)
					return projections.ToArray();

				IDesignerHost host = DesignerHost;
				if(host == null)
					return projections.ToArray();

				IxvoTran.Reporting.Page page = CurrentPage;
				if(page == null)
					return projections.ToArray();

				PageDesigner designer = host.GetDesigner(page) as PageDesigner;
				IxvoTran.Reporting.Location documentLocation = IxvoTran.Reporting.Location.Empty;
				if(designer != null)
				{
					documentLocation = designer.DocumentLocation;
				}

				foreach(System.ComponentModel.IComponent component in
					selection.GetSelectedComponents())
				{
					if(component != page)
					{
						RectangleF documentBounds = RectangleF.Empty;
						ReportItemDesigner itemDesigner = host.GetDesigner(component)
							as ReportItemDesigner;
						if(itemDesigner != null)
						{
							documentBounds = itemDesigner.DocumentBounds;
						}
						documentBounds.Offset(0, -documentLocation.Y);

						projections.Add(new Pair<float, float>(
							documentBounds.Top, documentBounds.Bottom));
					}
				}

				return projections.ToArray();
	        }
		}

		#endregion

        #region Properties

		/// <summary>
		/// Each service property fetches from the root designer on first read and caches the
		/// result. A null result is not cached, so the lookup is retried next time. Dispose
		/// unsubscribes from the instances these return.
		/// </summary>
		private IDesignerHost DesignerHost
		{
			get 
			{
				if(host == null && rootDesigner != null)
				{
					host = rootDesigner.ExternalGetService(
						typeof(IDesignerHost)) as IDesignerHost;
				}
				return host;
			}
		}

		private ISelectionService SelectionService
		{
			get 
			{
				if(selection == null && rootDesigner != null)
					selection = rootDesigner.ExternalGetService(
						typeof(ISelectionService)) as ISelectionService;
				return selection;
			}
		}

		private IToolboxService ToolboxService
		{
			get 
			{
				if(toolbox == null && rootDesigner != null)
					toolbox = rootDesigner.ExternalGetService(
						typeof(IToolboxService)) as IToolboxService;
				return toolbox;
			}
		}

		private IComponentChangeService ComponentChangeService
		{
			get 
			{
				if(componentChange == null && rootDesigner != null)
					componentChange = rootDesigner.ExternalGetService(
						typeof(IComponentChangeService)) as IComponentChangeService;
				return componentChange;
			}
		}

		private IMenuCommandService MenuCommandService
		{
			get 
			{
				if(menuCommand == null && rootDesigner != null)
					menuCommand = rootDesigner.ExternalGetService(
						typeof(IMenuCommandService)) as IMenuCommandService;
				return menuCommand;
			}
		}

		private IPropertyCacheService PropertyCacheService
		{
			get 
			{
				if(propertyCache == null && rootDesigner != null)
				{
					propertyCache = rootDesigner.ExternalGetService(
						typeof(IPropertyCacheService)) as IPropertyCacheService;
				}
				return propertyCache;
			}
		}

		/// <summary>
		/// Gets or sets the zoom factor.
		/// </summary>
		public float ZoomFactor
		{
			get 
			{
				return zoomFactor;
			}
			set 
			{
				// The equality check uses the requested value before clamping. Asking for a value
				// outside 1..16 therefore still invalidates and raises ZoomFactorChanged even when
				// the clamped zoom is unchanged; for example, 0.9 at zoom 1 leaves the zoom at 1.
				if(zoomFactor == value)
					return;
				zoomFactor = value;
				if(zoomFactor < 1)
					zoomFactor = 1;
				else if(zoomFactor > 16)
					zoomFactor = 16;
				// Zoom is part of the transform, so the cached Graphics is discarded before the
				// repaint and before listeners are told.
				InvalidateTransformGraphics();
				this.Invalidate();

				OnZoomFactorChanged(EventArgs.Empty);
			}
		}

		public event EventHandler ZoomFactorChanged;
		public event EventHandler ScrollChanged;
		public event EventHandler PageBoundsChanged;
		public event EventHandler MeasureUnitChanged;
		private event EventHandler ProjectionsChanged;

		/// <summary>
		/// UpdateScrollbars sets the bars' ranges and visibility; these getters only expose them.
		/// </summary>
		public HScrollBar HScrollBar
		{
			get 
			{
				return hScrollBar;
			}
		}
		
		public VScrollBar VScrollBar
		{
			get 
			{
				return vScrollBar;
			}
		}

		/// <summary>
		/// The page shown is the root designer's ReportPage index into the report's Pages. An index
		/// at or past the end yields null, which callers treat as no page.
		/// </summary>
		private IxvoTran.Reporting.Page CurrentPage
		{
			get 
			{
				int idx = rootDesigner.ReportPage;
                if(idx >= rootDesigner.Report.Pages.Count)
                {
                    return null;
                }
				return rootDesigner.Report.Pages[idx];
			}
		}

		/// <summary>
		/// The Tab-order list, rebuilt lazily; the add, change and remove handlers set the field to
		/// null.
		/// </summary>
		private List<IComponent> FlattenedHierarchy
		{
			get 
			{
				if (flattenedHierarchy == null)
				{
					flattenedHierarchy = FlattenHierarchy();
				}
				return flattenedHierarchy;
			}
		}
		#endregion Properties

		#region Component Designer generated code

		/// <summary>
		/// Designer-generated menu construction. The order of the contextMenu items matters: verb
		/// items are inserted just before menuItemVerbsPlaceholder, menuSeparator3 follows them,
		/// and both start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemBringToFront = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSendToBack = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemVerbsPlaceholder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemViewCode = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemBringToFront,
				this.menuItemSendToBack,
				this.menuSeparator1,
				this.menuItemPaste,
				this.menuSeparator2,
				this.menuItemVerbsPlaceholder,
				this.menuSeparator3,
				this.menuItemViewCode,
				this.menuItemProperties});
			this.contextMenu.Name = "contextMenuStrip1";
			this.contextMenu.Size = new System.Drawing.Size(152, 154);
			// 
			// menuItemBringToFront
			// 
			this.menuItemBringToFront.Image = Resources.BringToFront;
			this.menuItemBringToFront.Name = "menuItemBringToFront";
			this.menuItemBringToFront.Size = new System.Drawing.Size(151, 22);
			this.menuItemBringToFront.Text = "Bring to Front";
			// 
			// menuItemSendToBack
			// 
			this.menuItemSendToBack.Image = Resources.SendToBack;
			this.menuItemSendToBack.Name = "menuItemSendToBack";
			this.menuItemSendToBack.Size = new System.Drawing.Size(151, 22);
			this.menuItemSendToBack.Text = "Send to Back";
			// 
			// menuSeparator1
			// 
			this.menuSeparator1.Name = "menuSeparator1";
			this.menuSeparator1.Size = new System.Drawing.Size(148, 6);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Name = "menuItemPaste";
			this.menuItemPaste.Size = new System.Drawing.Size(151, 22);
			this.menuItemPaste.Text = "Paste";
			// 
			// menuSeparator2
			// 
			this.menuSeparator2.Name = "menuSeparator2";
			this.menuSeparator2.Size = new System.Drawing.Size(148, 6);
			// 
			// menuItemVerbsPlaceholder
			// 
			this.menuItemVerbsPlaceholder.Name = "menuItemVerbsPlaceholder";
			this.menuItemVerbsPlaceholder.Size = new System.Drawing.Size(151, 22);
			this.menuItemVerbsPlaceholder.Visible = false;
			// 
			// menuSeparator3
			// 
			this.menuSeparator3.Name = "menuSeparator3";
			this.menuSeparator3.Size = new System.Drawing.Size(148, 6);
			this.menuSeparator3.Visible = false;
			// 
			// menuItemViewCode
			// 
			this.menuItemViewCode.Image = Resources.ViewCode;
			this.menuItemViewCode.Name = "menuItemViewCode";
			this.menuItemViewCode.Size = new System.Drawing.Size(151, 22);
			this.menuItemViewCode.Text = "View Code";
			// 
			// menuItemProperties
			// 
			this.menuItemProperties.Image = Resources.Properties;
			this.menuItemProperties.Name = "menuItemProperties";
			this.menuItemProperties.Size = new System.Drawing.Size(151, 22);
			this.menuItemProperties.Text = "Properties";
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

        /// <summary>
        /// Carries one drag started in this view: the hit glyph, the press point in document units
        /// and the designers of the items to move. It is passed as the drag data so OnDragEnter can
        /// recognize it; it draws feedback on each paint and applies the change on drop.
        /// </summary>
        private class DragObject
        {
            public List<ReportItemDesigner> DraggedItems
            {
                get { return draggedItems; }
            }

            /// <summary>
            /// Takes the selected items that have a ReportItemDesigner and whose parent is not also
            /// selected. It then drops any item for which another entry's IsParentOf is true, so
            /// each subtree is handled once through its topmost selected member. The view comes
            /// from the root designer's editor, and OnDragEnter compares it with itself.
            /// </summary>
            public DragObject(ReportRootDesigner designer, Control parentControl,
				object hitTestObject, float initialX, float initialY)
            {
                this.view = designer.Editor.View;
                this.rootDesigner = designer;
                this.hitObject = hitTestObject;
                this.initialX = initialX;
                this.initialY = initialY;
                this.mouseOffset = new PointF(0, 0);
                this.mouse = new PointF(initialX, initialY);

                ISelectionService ss = designer.ExternalGetService(typeof(ISelectionService))
                    as ISelectionService;
                IDesignerHost host = designer.ExternalGetService(typeof(IDesignerHost))
                    as IDesignerHost;

                draggedItems = new List<ReportItemDesigner>();

                if (ss != null && host != null)
                {
                    ICollection selection = ss.GetSelectedComponents();
                    foreach (object o in selection)
                    {
                        IComponent component = o as IComponent;
                        if (component != null)
                        {
                            ReportItemDesigner selectedDesigner = 
                                host.GetDesigner(component) as ReportItemDesigner;
                            if (selectedDesigner != null)
                            {
                                IComponent parent = selectedDesigner.Parent;
                                if (parent != null)
                                {
                                    if (!ss.GetComponentSelected(parent))
                                    {
                                        draggedItems.Add(selectedDesigner);
                                    }
                                }
                                else
                                {
                                    draggedItems.Add(selectedDesigner);
                                }
                            }
                        }
                    }

                    // discard any items contained by other dragged items
                    for (int i = 0; i < draggedItems.Count; )
                    {
                        // i advances only when nothing was removed, since RemoveAt shifts the next
                        // entry into slot i. Breaking right after a removal stops the foreach from
                        // continuing over the modified list.
                        ReportItemDesigner item = draggedItems[i];

                        bool isChildOfOtherDraggedComponent = false;
                        foreach (ReportItemDesigner other in
                            this.DraggedItems)
                        {
                            if (other != item && other.IsParentOf(item.Component))
                            {
                                draggedItems.RemoveAt(i);
                                isChildOfOtherDraggedComponent = true;
                                break;
                            }
                        }

                        if (!isChildOfOtherDraggedComponent)
                        ++i;
                    }
                }
            }

            public Control View
            {
                get { return view; }
            }

            /// <summary>
            /// Whether the drag moves items depends only on the hit glyph, as judged by
            /// ReportItemDesigner.IsMove.
            /// </summary>
            public bool IsMoving
            {
                get { return ReportItemDesigner.IsMove(hitObject); }
            }

            /// <summary>
            /// Applies the drag to each item with the offset from the press point, both in document
            /// units; pressing at (40, 20) and dropping at (55, 18) gives deltas (15, -2). Several
            /// items are grouped under a "Drag N components" transaction, while a single item
            /// relies on the caller's transaction. With several items and no host, nothing is
            /// moved.
            /// </summary>
            public void Drop(float x, float y)
            {
                PointF mouse = new PointF(x, y);
                float deltaX = mouse.X - initialX;
                float deltaY = mouse.Y - initialY;

                if (draggedItems.Count > 1)
                {
                    IDesignerHost host = rootDesigner.ExternalGetService(
                        typeof(IDesignerHost)) as IDesignerHost;
                    if (host != null)
                    {

                        using (DesignerTransaction transaction = host.CreateTransaction("Drag " +
                            draggedItems.Count + " components"))
                        {
                            foreach (ReportItemDesigner designer in draggedItems)
                            {
                                designer.Drag(hitObject, deltaX, deltaY, x, y);
                            }

                            transaction.Commit();
                        }
                    }

                    return;
                }

                foreach (ReportItemDesigner designer in draggedItems)
                {
                    designer.Drag(hitObject, deltaX, deltaY, x, y);
                }
            }

            /// <summary>
            /// Reads the live cursor position rather than an event argument, converts it to
            /// document units through the view, and lets each designer draw its own feedback for
            /// the current offset. mouse and mouseOffset are updated as it goes.
            /// </summary>
            public void DrawFeedback(Graphics graphics)
            {
				Point mouseLocation = Control.MousePosition;
				Point clientMouseLocation = view.PointToClient(mouseLocation);
                mouse = view.ClientToDocument(clientMouseLocation);
                this.mouseOffset.X = mouse.X - initialX;
                this.mouseOffset.Y = mouse.Y - initialY;

                foreach (ReportItemDesigner designer in draggedItems)
                {
                    designer.DrawDragFeedback(graphics, hitObject, mouseOffset, mouse);
                }
            }

            private DesignerView view;
            private ReportRootDesigner rootDesigner;
            private List<ReportItemDesigner> draggedItems;
            /// <summary>
            /// The glyph hit on press; it decides IsMoving and is passed to every Drag and
            /// DrawDragFeedback call.
            /// </summary>
            private object hitObject;
            /// <summary>
            /// Press point in document units; every delta and offset is measured from it.
            /// </summary>
            private float initialX;
            private float initialY;
            
            private PointF mouseOffset;
            private PointF mouse;
        }

        private HScrollBar hScrollBar;
        /// <summary>
        /// hScrollBarVisible and vScrollBarVisible record the last UpdateScrollbars decision, which
        /// OnLayout and IRulerView.ClientArea read.
        /// </summary>
        private bool hScrollBarVisible;
        private VScrollBar vScrollBar;
        private bool vScrollBarVisible;
        private Panel vScrollBarPanel;
        /// <summary>
        /// Corner filler between the two scroll bars.
        /// </summary>
        private System.Windows.Forms.Label label;

        /// <summary>
        /// True while a rubber band is in progress: from a press on a container's empty area until
        /// the next mouse-up, right press or focus loss.
        /// </summary>
        private bool selecting;
        /// <summary>
        /// Band corners in client pixels; they are converted to document units only when drawn or
        /// applied.
        /// </summary>
        private Point initialSelectionPoint;
        private Point currentSelectionPoint;
        private Pen selectionPen;
        private Brush selectionBrush;

        /// <summary>
        /// Snapshot of the drawn page, held only during a rubber band or a drag; null means OnPaint
        /// draws the page directly.
        /// </summary>
        private Bitmap offscreenBitmap;
        private Graphics offscreenGraphics;

        /// <summary>
        /// Client point of the last press, used to measure the 4-pixel drag threshold.
        /// </summary>
        private Point lastDownPoint;

        /// <summary>
        /// Non-null only while a drag from this view is over it.
        /// </summary>
        private DragObject dragObject;

        private List<IComponent> flattenedHierarchy;

		#region Member Fields

		// DesignerView state data:
		private ReportRootDesigner rootDesigner;
		/// <summary>
		/// Service instances cached by the service properties.
		/// </summary>
		private ISelectionService selection;
		private IDesignerHost host;
		private IToolboxService toolbox;
		private IComponentChangeService componentChange;
		private IMenuCommandService menuCommand;
		private IPropertyCacheService propertyCache;

		/// <summary>
		/// Glyph and element hit on the last press; cleared on mouse-up, on a drop and on a
		/// cancelled drag.
		/// </summary>
		private object hitGlyph;
		private IComponent hitElement;
        
        /// <summary>
        /// Cached Graphics holding the current transform; null means the next conversion rebuilds
        /// it.
        /// </summary>
        private Graphics transformGraphics;

		// view state data
		private int scrollX;
		/// <summary>
		/// Scroll offsets in whole document units, changed after construction only through
		/// SetHScrollValue and SetVScrollValue.
		/// </summary>
		private int scrollY;
		/// <summary>
		/// Zoom multiplier, held within 1..16 by the ZoomFactor setter.
		/// </summary>
		private float zoomFactor;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem menuItemViewCode;
		private System.Windows.Forms.ToolStripSeparator menuSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuItemPaste;
		private System.Windows.Forms.ToolStripSeparator menuSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuItemProperties;
		private System.Windows.Forms.ToolStripMenuItem menuItemBringToFront;
		private System.Windows.Forms.ToolStripMenuItem menuItemSendToBack;
		private System.Windows.Forms.ToolStripMenuItem menuItemVerbsPlaceholder;
		private System.Windows.Forms.ToolStripSeparator menuSeparator3;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
        
        /// <summary>
        /// Gates CreateBackBuffer and DisposeBackBuffer; when false, every paint draws the page
        /// directly.
        /// </summary>
        private bool enableBackBuffer = true;
		#endregion
	}
}
