/*
 * A Windows Forms control that works as the interactive canvas of a report designer. It paints the
 * current page through that page's designer, converts between client pixels and document units,
 * and turns mouse, keyboard and drag-and-drop input into designer transactions and selection
 * changes. All coordinate conversion goes through a cached Graphics whose transform combines zoom,
 * scroll offset and the report's measure unit. Scrolling, zooming, resizing and unit changes
 * discard that cache so the next conversion rebuilds it. Designer services are fetched lazily from
 * the root designer and kept in fields, and the event subscriptions made in the constructor are
 * removed again in Dispose. Moves of existing items travel as a nested DragSession in the drag
 * data, and a flattened component list rebuilt on demand drives Tab navigation.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Reporting;
using IxvoTran.Reporting.Design;

/// <summary>
/// ToolboxItem(false) keeps this control out of the toolbox. Through IReportView and IDesignCanvas
/// other designer parts read its zoom, scroll, measure unit and selection projections.
/// </summary>
[ToolboxItem(false)]
class ReportDesignSurface : System.Windows.Forms.Control, IReportView, IDesignCanvas
{
	/// <summary>
	/// Win32 key-down message id that PreProcessMessage looks for, so zoom keys are caught before
	/// normal key routing.
	/// </summary>
	private const int WM_KEYDOWN = 0x0100;
	/// <summary>
	/// Virtual-key code of the main keyboard's plus key, which zooms in.
	/// </summary>
	private const int VK_OEM_PLUS = 0xBB;
	/// <summary>
	/// Virtual-key code of the main keyboard's minus key, which zooms out.
	/// </summary>
	private const int VK_OEM_MINUS = 0xBD;

	/// <summary>
	/// Every service this control uses is obtained through the given root designer. Handlers
	/// attached here to the services and to the ViewCode command are detached in Dispose.
	/// </summary>
	public ReportDesignSurface(ReportRootDesigner designer)
	{
		InitializeComponent();

		// With Opaque and AllPaintingInWmPaint no separate background erase happens, so
		// PaintDesignSurface must fill the visible area itself. OptimizedDoubleBuffer and
		// ResizeRedraw give flicker-free full repaints on resize.
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.Opaque, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.UserPaint, true);
		// Selectable lets the Focus call in OnMouseDown take keyboard focus, which arrow keys, Tab
		// and the zoom keys need.
		SetStyle(ControlStyles.Selectable, true);

		m_designer     = designer;
		m_scrollX      = 0;
		m_scrollY      = 0;
		m_rubberBanding= false;
		// A zoom of 1 means no scaling. Later values set through ZoomFactor are clamped to the
		// range 1 to 16.
		m_zoomFactor   = 1;
		
		// Without AllowDrop neither toolbox items nor moved report items would raise the drag
		// events handled below.
		AllowDrop      = true;

		// The right-docked panel holds the vertical bar (Fill) and a corner label (Bottom). Hiding
		// the panel hides both, which UpdateScrollBars relies on.
		m_scroller         = new Panel();
		m_scroller.Dock    = DockStyle.Right;

		m_hScrollBar        = new HScrollBar();
		m_hScrollBar.Dock   = DockStyle.Bottom;
		m_hScrollBar.Cursor = Cursors.Default;
		m_hScrollBar.Scroll += new ScrollEventHandler(OnHScrollBarScroll);
		Controls.Add(m_hScrollBar);

		m_vScrollBar        = new VScrollBar();
		m_vScrollBar.Dock   = DockStyle.Fill;
		m_vScrollBar.Cursor = Cursors.Default;
		m_vScrollBar.Scroll += new ScrollEventHandler(OnVScrollBarScroll);
		// The panel is exactly as wide as the vertical bar, so only the bar shows.
		m_scroller.Width    = m_vScrollBar.Width;
		m_scroller.Controls.Add(m_vScrollBar);

		m_cornerPanel        = new Label();
		m_cornerPanel.Cursor = Cursors.Default;
		m_cornerPanel.Dock   = DockStyle.Bottom;
		// The label covers the square where the two bars meet. OnLayout shows it only while both
		// bars are enabled.
		m_cornerPanel.Size   = new Size(m_vScrollBar.Width, m_hScrollBar.Height);
		m_scroller.Controls.Add(m_cornerPanel);

		Controls.Add(m_scroller);

		// Each context-menu item forwards to a standard designer command via GlobalInvoke, so the
		// host's own command handlers do the work.
		m_viewCodeMenuItem.Click += new EventHandler(OnViewCodeCommand);
		m_pasteFromClipboardMenuItem.Click += new EventHandler(OnPasteFromClipboard);
		m_bringToFrontMenuItem.Click += new EventHandler(OnBringToFront);
		m_sendToBackMenuItem.Click += new EventHandler(OnSendToBack);
		m_propertiesWindowMenuItem.Click += new EventHandler(OnPropertiesWindow);

		// The View Code item mirrors the host's ViewCode command. Its current state is copied
		// here, and later changes arrive through OnViewCodeCommandChanged.
		IMenuCommandService mcs = this.MenuCommandService;
		if (mcs != null)
		{
			MenuCommand cmd = mcs.FindCommand(StandardCommands.ViewCode);
			if (cmd != null)
			{
				cmd.CommandChanged += new EventHandler(OnViewCodeCommandChanged);
				m_viewCodeMenuItem.Enabled = cmd.Enabled;
				m_viewCodeMenuItem.Visible = cmd.Visible;
			}
		}

		// Null marks the Tab-order list as stale. FlattenedHierarchy rebuilds it on next use.
		m_flattenedHierarchy = null;
		
		// Add, change and remove all drop the cached hierarchy. Changes also feed the page-bounds
		// and measure-unit notifications.
		IComponentChangeService ccs = ComponentChangeService;
		if (ccs != null)
		{
			ccs.ComponentAdded += new ComponentEventHandler(OnComponentAdded);
			ccs.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			ccs.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
		}

		ISelectionService ss = this.SelectionService;
		if (ss != null)
		{
			// Projections are computed from the selection, so every selection change is passed on
			// as ProjectionsChanged.
			ss.SelectionChanged += new EventHandler(OnSelectionChanged);
		}

		IDesignerHost dh = this.DesignerHost;
		// Once loading finishes a single layout pass is forced, because OnLayout skips its work
		// while the host is still loading.
		if (dh != null)
			dh.LoadComplete += new EventHandler(OnLoadCompleted);

		// A pen width of 0 draws a one-pixel line whatever the transform. Alpha 100 of 255 makes
		// the rubber-band fill translucent so items under it stay visible.
		m_pen = new Pen(SystemColors.Highlight, 0);
		m_brush = new SolidBrush(Color.FromArgb(100, SystemColors.Highlight));
	}
	
	/// <summary>
	/// Releases the pen, brush, menu container and cached Graphics, then detaches every handler
	/// attached in the constructor. A delegate built with new is removed because delegates compare
	/// equal by target and method.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (m_pen != null)
			{
				m_pen.Dispose();
				m_pen = null;
			}

			if (m_brush != null)
			{
				m_brush.Dispose();
				m_brush = null;
			}

			if (m_components != null)
			{
				m_components.Dispose();
				m_components = null;
			}

			if (m_graphics != null)
			{
				m_graphics.Dispose();
				m_graphics = null;
			}

			// The LoadComplete handler may still be attached if loading never finished. Removing a
			// handler that is not attached does nothing.
			IDesignerHost dh = this.DesignerHost;
			if (dh != null)
				dh.LoadComplete -= new EventHandler(OnLoadCompleted);

			IMenuCommandService mcs = this.MenuCommandService;
			if (mcs != null)
			{
				MenuCommand cmd = mcs.FindCommand(StandardCommands.ViewCode);
				if (cmd != null)
					cmd.CommandChanged -= new EventHandler(OnViewCodeCommandChanged);
			}
			
			IComponentChangeService ccs = ComponentChangeService;
			if (ccs != null)
			{
				ccs.ComponentAdded -= new ComponentEventHandler(OnComponentAdded);
				ccs.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				ccs.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
			}

			ISelectionService ss = this.SelectionService;
			if (ss != null)
			{
				ss.SelectionChanged -= new EventHandler(OnSelectionChanged);
			}
		}

		base.Dispose(disposing);
	}

	#region Menu Item State
	/// <summary>
	/// Only a MenuCommand sender is honoured. Its Visible and Enabled values are copied so the menu
	/// item tracks the host command.
	/// </summary>
	private void OnViewCodeCommandChanged(object sender, EventArgs e)
	{
		MenuCommand cmd = sender as MenuCommand;
		if (cmd == null)
			return;

		m_viewCodeMenuItem.Visible = cmd.Visible;
		m_viewCodeMenuItem.Enabled = cmd.Enabled;
	}
	#endregion

	#region IComponentChange Events
	private void OnComponentAdded(object     sender, 
								  ComponentEventArgs e)
	{
		m_flattenedHierarchy = null;
	}

	/// <summary>
	/// Any change can alter the Items, Parent or Table properties that the hierarchy walk reads, so
	/// the cached list is dropped unconditionally.
	/// </summary>
	private void OnComponentChanged(object	sender,
									ComponentChangedEventArgs e)
	{
		m_flattenedHierarchy = null;

		// Changes to the current page must be reflected in the design view.
		if (e.Component == this.CurrentPage)
		{
			if (e.Member != null)
			{
				// Only a size or location change of the shown page moves the page bounds. A change
				// reported with a null member raises nothing here.
				if (e.Member.Name == "ActualReportSize" || e.Member.Name == "Location")
				{
					RaisePageBoundsChanged(EventArgs.Empty);
				}
			}
		}

		// The page unit of the cached Graphics comes from the root's MeasureUnit. After a unit
		// change the cache must be rebuilt before repainting, or conversions would use the old
		// unit.
		if (e.Component == m_designer.Component)
		{
			if (e.Member != null && e.Member.Name == "MeasureUnit")
			{
				UpdateGraphicsState();
				Invalidate();
				RaiseMeasureUnitChanged(EventArgs.Empty);
			}
		}
	}

	private void OnComponentRemoved(object     sender, 
									ComponentEventArgs e)
	{
		m_flattenedHierarchy = null;
	}
	#endregion

	#region ISelectionService Events
	private void OnSelectionChanged(object sender, EventArgs e)
	{
		RaiseProjectionsChanged(EventArgs.Empty);
	}
	#endregion

	#region LoadComplete Event
	/// <summary>
	/// One-shot handler. It detaches itself and then forces layout, so OnLayout runs with Loading
	/// already false.
	/// </summary>
	private void OnLoadCompleted(object sender, EventArgs e)
	{
		IDesignerHost dh = this.DesignerHost;
		if (dh != null)
			dh.LoadComplete -= new EventHandler(OnLoadCompleted);
		PerformLayout();
	}
	#endregion

	#region Context Menu Commands
	/// <summary>
	/// Like the handlers below, this one does no work itself. The host's command service executes
	/// the standard command, including its enablement rules.
	/// </summary>
	private void OnViewCodeCommand(object     sender, 
								   EventArgs e)
	{
		this.MenuCommandService.GlobalInvoke(StandardCommands.ViewCode);
	}

	private void OnPasteFromClipboard(object     sender, 
										  EventArgs e)
	{
		this.MenuCommandService.GlobalInvoke(StandardCommands.Paste);
	}

	private void OnPropertiesWindow(object     sender, 
									EventArgs e)
	{
		this.MenuCommandService.GlobalInvoke(StandardCommands.PropertiesWindow);
	}

	private void OnBringToFront(object     sender, 
								EventArgs e)
	{
		this.MenuCommandService.GlobalInvoke(StandardCommands.BringToFront);
	}

	private void OnSendToBack(object     sender, 
							  EventArgs e)
	{
		this.MenuCommandService.GlobalInvoke(StandardCommands.SendToBack);
	}
	#endregion

	#region Rendering Methods
	private void OnHScrollBarScroll(object sender, ScrollEventArgs e)
	{
		HorizontalScroll(e.NewValue);
	}

	private void OnVScrollBarScroll(object sender, ScrollEventArgs e)
	{
		VerticalScroll(e.NewValue);
	}
	
	/// <summary>
	/// The bar value is in document units, because UpdateScrollBars builds the bar range from
	/// document lengths. It enters the Graphics transform as a translation, so the cache is dropped
	/// before repainting and listeners such as rulers are told.
	/// </summary>
	private void HorizontalScroll(int value)
	{
		m_scrollX = value;
		UpdateGraphicsState();
		Invalidate();
		RaiseScrollChanged(EventArgs.Empty);
	}

	private void VerticalScroll(int value)
	{
		m_scrollY = value;
		UpdateGraphicsState();
		Invalidate();
		RaiseScrollChanged(EventArgs.Empty);
	}

	/// <summary>
	/// Shows the corner square only when both bars are enabled. This is skipped until the designer
	/// host has finished loading.
	/// </summary>
	protected override void OnLayout(LayoutEventArgs e)
	{
		base.OnLayout (e);

		IDesignerHost dh = this.DesignerHost;
		if (m_hScrollBar != null)
		{
			if (m_vScrollBar != null && dh != null && !dh.Loading)
			{
				if (m_cornerPanel != null)
				{
					m_cornerPanel.Visible = m_horizScrollEnabled && m_vertScrollEnabled;
				}
			}
		}
	}

	/// <summary>
	/// Sets each bar's range from 0 to the content size plus a 20-pixel margin, in document units,
	/// with LargeChange as the visible extent. Example at zoom 1 in millimetres at 96 dpi: 800
	/// client pixels is about 211.7 mm, so LargeChange is 211. A 297 mm content plus about 5.3 mm
	/// margin gives Maximum 302, so the bar is enabled.
	/// </summary>
	public void UpdateScrollBars(SizeF contentSize)
	{
		float w = this.ToDocumentLength(ClientRectangle.Size.Width);
		float h = this.ToDocumentLength(ClientRectangle.Size.Height);
		float margin = this.ToDocumentLength(20);

		m_hScrollBar.Minimum     = 0;
		m_hScrollBar.Maximum	 = (int)(contentSize.Width + margin);
		// A ScrollBar throws when Value falls outside Minimum..Maximum, so the old offset is
		// clamped first.
		m_hScrollBar.Value		 = Saturate(m_scrollX, m_hScrollBar);
		m_hScrollBar.LargeChange = (int)w;
		
		// A bar is needed only when the visible extent is smaller than the range. Disabling it
		// with a nonzero offset resets the offset to 0 and re-scrolls, so content cannot stay
		// shifted with no way back.
		m_horizScrollEnabled     = m_hScrollBar.LargeChange < (m_hScrollBar.Maximum - m_hScrollBar.Minimum);
		m_hScrollBar.Visible     = m_horizScrollEnabled;
		
		if (!m_horizScrollEnabled && m_hScrollBar.Value != 0)
		{
			m_hScrollBar.Value = 0;
			HorizontalScroll(0);
		}
		
		m_vScrollBar.Minimum     = 0;
		m_vScrollBar.Maximum     = (int)(contentSize.Height + margin);
		m_vScrollBar.Value       = Saturate(m_scrollY, m_vScrollBar);
		m_vScrollBar.LargeChange = (int)h;

		m_vertScrollEnabled      = m_vScrollBar.LargeChange < (m_vScrollBar.Maximum - m_vScrollBar.Minimum);
		// Hiding the panel hides the vertical bar and the corner label together.
		m_scroller.Visible       = m_vertScrollEnabled;
		
		if (!m_vertScrollEnabled && m_vScrollBar.Value != 0)
		{
			m_vScrollBar.Value = 0;
			VerticalScroll(0);
		}
	}

	/// <summary>
	/// Clamps into the bar's range. For example, an old offset of 300 against Maximum 215 gives
	/// 215, and -4 gives 0.
	/// </summary>
	private static int Saturate(int oldValue, ScrollBar bar)
	{
		return Math.Min(Math.Max(oldValue, bar.Minimum), bar.Maximum);
	}
	#endregion

	#region Drag & Drop
	/// <summary>
	/// The pair (-1, -1) means "no drop point". The item goes to the current page at the document
	/// origin.
	/// </summary>
	public void AddToolboxItem(ToolboxItem item)
	{
		AddToolboxItemAt(item, -1, -1);
	}

	/// <summary>
	/// xPixel and yPixel are screen coordinates. One designer transaction wraps creation, parenting
	/// and placement, so undo treats the insertion as one step.
	/// </summary>
	public void AddToolboxItemAt(ToolboxItem item, int xPixel, int yPixel)
	{
		Point p = ConvertToClient(new Point(xPixel, yPixel));
		Location clientLocation = ToDocumentLocation(p);
		
		IDesignerHost designer = this.DesignerHost;
		if (designer == null)
			return;

		// The element under the point becomes the intended parent. When nothing is hit, or no
		// point was given, the current page is used.
		IComponent parent = FindElementAt(p);
		if (parent == null || xPixel == -1 || yPixel == -1)
			parent = this.CurrentPage;
		// Even when there is no page, the toolbox is told its selected item was used, so it can
		// reset its selection.
		if (parent == null)
		{
			IToolboxService ts = this.ToolboxService;
			if (ts != null) ts.SelectedToolboxItemUsed();
			return;
		}
		
		using (DesignerTransaction t = designer.CreateTransaction("Insert component " + item.DisplayName))
		{
			// The toolbox item creates components and adds them to the designer's package.
			IComponent[] created = item.CreateComponents(designer);

			// The default size is 40 client pixels expressed in document units, so new items look
			// the same on screen at any zoom. At zoom 2 the document size is half of that at zoom
			// 1.
			float defW = ToDocumentLength(40);
			RectangleF slot = new RectangleF();

			// An active rubber band gives the slot from press to release, normalised with Min and
			// Abs so any drag direction yields a positive size. For example, press (30,40) and
			// release (10,50) give (10,40,20,10).
			if (m_rubberBanding)
			{
				Location rubberStart = ToDocumentLocation(m_rubberStart);
				slot.X      = Math.Min(rubberStart.X, clientLocation.X);
				slot.Y      = Math.Min(rubberStart.Y, clientLocation.Y);
				slot.Width  = Math.Abs(rubberStart.X - clientLocation.X);
				slot.Height = Math.Abs(rubberStart.Y - clientLocation.Y);
			}
			else if (xPixel != -1 && yPixel != -1)
			{
				// A point drop centres the default square on it. With defW 10, a drop at (50,30)
				// gives slot (45,25,10,10).
				slot.X      = clientLocation.X - (defW / 2);
				slot.Y      = clientLocation.Y - (defW / 2);
				slot.Width  = defW;
				slot.Height = defW;
			}
			else
			{
				slot.X      = 0;
				slot.Y      = 0;
				slot.Width  = defW;
				slot.Height = defW;
			}

			Report report        = designer.RootComponent as Report;
			IComponentChangeService ccs = this.ComponentChangeService;

			// When the hit item cannot hold children, its parent is used instead, so the new
			// component lands beside the hit item.
			ReportItemDesigner itemDesigner = designer.GetDesigner(parent) as ReportItemDesigner;
			if (itemDesigner != null && !itemDesigner.IsContainer)
			{
				parent = itemDesigner.Parent;
				if (parent != null)
					itemDesigner = designer.GetDesigner(parent) as ReportItemDesigner;
				else
					itemDesigner = null;
			}

			if (itemDesigner != null)
			{
				foreach (IComponent component in created)
				{
					IComponent component2 = component;

					// A plain Control is wrapped in a ControlWrapper created through the host, and
					// the wrapper is what gets parented and placed.
					if (report != null && 
						(component2 is ReportItem ||
						component2 is Control))
					{
						if (component2 is Control)
						{
							ControlWrapper w = designer.CreateComponent(
								typeof(ControlWrapper)) as ControlWrapper;
							w.Control = component2 as Control;
							component2 = w;
						}

						// Only containers receive the new item in their Items list.
						// OnComponentChanging and OnComponentChanged bracket the list edit so undo
						// and change listeners record it.
						if (itemDesigner.IsContainer)
						{
							PropertyDescriptor itemsProp = 
								GetProperty(parent, "Items");
							// Continuing here also skips placement for this component.
							if (itemsProp == null)
								continue;

							List<ReportItem> items = itemsProp.GetValue(
								parent) as List<ReportItem>;
							if (items == null)
								continue;
							
							ccs.OnComponentChanging(parent, null);
							items.Add(component2 as ReportItem);
							ccs.OnComponentChanged(parent, null, null, null);
						}
					}

					// Placement applies only to components whose Location is of type Location and
					// whose Size is a Nullable<Dimension>. Others keep the position set at
					// creation.
					PropertyDescriptor locProp = GetProperty(component2, "Location");
					PropertyDescriptor sizeProp = GetProperty(component2, "Size");
					if (locProp != null && 
						locProp.PropertyType == typeof(Location) && 
						sizeProp != null && 
						sizeProp.PropertyType == typeof(Nullable<Dimension>))
					{
						RectangleF newSlot = slot;

						// For a point drop, a PageBreak collapses to zero height at the slot's
						// vertical middle: a slot at Y 25 with height 10 gives Y 30 and height 0.
						// Inside a container, the slot is then shifted from document coordinates
						// to coordinates relative to the parent.
						if (xPixel != -1 && yPixel != -1)
						{
							if (component is PageBreak)
							{
								newSlot.Y += (newSlot.Height / 2f);
								newSlot.Height = 0;
							}

							if (itemDesigner.IsContainer)
							{
								Location loc = GetDocumentLocation(parent);
								newSlot.Offset(-loc.X, -loc.Y);
							}
						}

						locProp.SetValue(component2, new Location(
							newSlot.X, newSlot.Y));
						sizeProp.SetValue(component2, new Dimension(
							newSlot.Width, newSlot.Height));

						// Each further component of a multi-component toolbox item is offset by 10
						// document units so they do not sit exactly on top of each other.
						slot.X += 10;
						slot.Y += 10;
					}
				}
			}

			t.Commit();

			IToolboxService ts = this.ToolboxService;
			if (ts != null) ts.SelectedToolboxItemUsed();

			// The created components are selected, not any ControlWrapper made for them.
			ISelectionService ss = this.SelectionService;
			if (ss != null)
				ss.SetSelectedComponents(created, SelectionTypes.Replace);
		}
	}

	/// <summary>
	/// Returns null when the property cache service is absent. Callers treat that the same as a
	/// missing property.
	/// </summary>
	private PropertyDescriptor GetProperty(object component, string propName)
	{
		PropertyCache pcs = this.PropertyCacheService;
		if (pcs == null)
			return null;
		return pcs.GetProperty(component, propName);
	}

	/// <summary>
	/// Returns Location.Empty when there is no host or no ReportItemDesigner, so callers then
	/// compute from the origin.
	/// </summary>
	public Location GetDocumentLocation(IComponent component)
	{
		IDesignerHost designer = this.DesignerHost;
		if (designer == null)
			return IxvoTran.Reporting.Location.Empty;

		ReportItemDesigner itemDesigner = designer.GetDesigner(component) as ReportItemDesigner;
		if (itemDesigner == null)
			return IxvoTran.Reporting.Location.Empty;

		return itemDesigner.DocumentLocation;
	}

	/// <summary>
	/// In the drag key state, bit 2 is the right mouse button. Escape or a right-button press
	/// cancels the drag and forgets the press state.
	/// </summary>
	protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
	{
		// Cancel drag with Esc
		if (e.EscapePressed || (e.KeyState & 2) > 0)
		{
			e.Action           = DragAction.Cancel;

			// Must cancel any drags of existing items as well
			m_dragSourceView   = null;
			m_dragSourceValue  = null;
			return;
		}

		base.OnQueryContinueDrag (e);
	}

	/// <summary>
	/// Handles two kinds of drop. Either a DragSession accepted in OnDragEnter (moving or resizing
	/// existing items), or a toolbox item that is created at the drop point.
	/// </summary>
	protected override void OnDragDrop(DragEventArgs drgevent)
	{
		base.OnDragDrop(drgevent);

		// Dragging an existing item
		// ---------------------------
		if (m_dragStartInfo != null)
		{
			// The session is cleared before the work starts, so drag events that follow see no
			// active session.
			DragSession info = m_dragStartInfo;
			m_dragStartInfo = null;

			HideDragCue();

			// Drop coordinates are screen pixels. They become client pixels, then document units.
			Point p         = PointToClient(new Point(
				drgevent.X, drgevent.Y));
			Location loc    = ToDocumentLocation(p);
			IComponent hit  = FindElementAt(p);
			if (hit == null) hit = this.CurrentPage;
			if (hit == null)
			{
				m_dragSourceView  = null;
				m_dragSourceValue = null;
				return;
			}

			IDesignerHost designer          = this.DesignerHost;
			IComponentChangeService ccs     = this.ComponentChangeService;
			using (DesignerTransaction transaction = designer.CreateTransaction("Move controls"))
			{
				// Applies the offset between drag start and drop to every dragged item.
				// Reparenting below happens only when the session is a move.
				info.MoveDraggedItems(loc.X, loc.Y);

				if (info.IsMoving)
				{
					ReportItemDesigner hitDesigner =
						designer.GetDesigner(hit) as ReportItemDesigner;
					// A non-container target is replaced by its parent, so items dropped onto an
					// item join that item's container.
					if (!hitDesigner.IsContainer)
					{
						hit = hitDesigner.Parent;
						hitDesigner = 
							designer.GetDesigner(hit) as ReportItemDesigner;
					}

					if (hitDesigner.IsContainer)
					{
						// Reparenting is abandoned when the target is a dragged item or lies
						// inside one, because that would make an item its own ancestor.
						bool undo = false;
						foreach (ReportItemDesigner d in info.DraggedItems)
						{
							if (d.Component == hit ||
								d.IsDescendantOf(hit))
							{
								undo = true; break;
							}
						}

						if (!undo)
						{
							foreach (ReportItemDesigner d in info.DraggedItems)
							{
								IComponent draggedComponent =
									d.Component;

								// new parent
								using (DesignerTransaction _t = 
									   designer.CreateTransaction())
								{
									// Each reparent has a nested transaction inside the outer
									// "Move controls" transaction. It is skipped when the item
									// already belongs to the target.
									IComponent oldParent    = d.Parent;

									if (oldParent != hit &&
										hit != draggedComponent &&
										!d.IsDescendantOf(hit))
									{
										// The absolute document position is read before the item
										// leaves its old parent, then made relative to the new
										// one. An item at (30,40) moved into a container at
										// (10,15) gets Location (20,25), so it does not jump on
										// screen.
										Location oldLoc =
											GetDocumentLocation(
											draggedComponent as
											ReportItem);

										PropertyDescriptor itemsProp;

										if (oldParent != null)
										{
											itemsProp = GetProperty(oldParent, "Items");
											if (itemsProp != null)
											{
												List<ReportItem> items =
													itemsProp.GetValue(oldParent) as
													List<ReportItem>;
												if (items != null)
												{
													ccs.OnComponentChanging(oldParent, null);
													items.Remove(
														draggedComponent as
														ReportItem);
													ccs.OnComponentChanged(oldParent, null, null, null);
												}
											}
										}

										itemsProp = GetProperty(hit, "Items");
										if (itemsProp != null)
										{
											List<ReportItem> items =
												itemsProp.GetValue(hit) as
												List<ReportItem>;
											if (items != null)
											{
												ccs.OnComponentChanging(hit, null);
												items.Add(
													draggedComponent as 
													ReportItem);
												ccs.OnComponentChanged(hit, null, null, null);
											}
										}

										// do NOT let the DocumentLocation property do this
										oldLoc = MakeLocationRelative(hit, oldLoc);

										PropertyDescriptor loc_prop =
											GetProperty(draggedComponent, "Location");
										if (loc_prop != null)
											loc_prop.SetValue(
												draggedComponent, oldLoc);
									}
									_t.Commit();
								}
							}
						}
					}
				}
				transaction.Commit();
			}

			// Clean up
			m_dragSourceView   = null;
			m_dragSourceValue  = null;
			return;
		}
		// ---------------------------

		IToolboxService ts = this.ToolboxService;
		// The toolbox path passes the screen coordinates unchanged, because AddToolboxItemAt
		// converts them itself.
		if (ts != null && ts.IsToolboxItem(drgevent.Data, this.DesignerHost))
		{
			ToolboxItem item = ts.DeserializeToolboxItem(
				drgevent.Data, this.DesignerHost);
			AddToolboxItemAt(item, drgevent.X, drgevent.Y);
		}
	}

	/// <summary>
	/// Reports Move for every drag over the surface. What actually happens is decided in
	/// OnDragDrop.
	/// </summary>
	protected override void OnDragOver(DragEventArgs drgevent)
	{
		base.OnDragOver (drgevent);
		drgevent.Effect = DragDropEffects.Move;
	}

	/// <summary>
	/// A DragSession is accepted only when its View is this control. Sessions from another view are
	/// refused with None. When one is accepted, a snapshot of the surface is taken, so repaints
	/// during the drag only blit it and draw feedback.
	/// </summary>
	protected override void OnDragEnter(DragEventArgs drgevent)
	{
		base.OnDragEnter (drgevent);

		m_dragStartInfo = drgevent.Data.GetData(
			typeof(DragSession)) as DragSession;
		if (m_dragStartInfo != null)
		{
			if (m_dragStartInfo.View != this)
			{
				// Dragging items from one scene into another
				m_dragStartInfo = null;
				drgevent.Effect = DragDropEffects.None;
			}
			else
				drgevent.Effect = DragDropEffects.Move;
			
			if (m_dragStartInfo != null)
				ShowDragCue();
		}
		else
		{
			IToolboxService ts = this.ToolboxService;
			if (ts != null && ts.IsToolboxItem(drgevent.Data, this.DesignerHost))
				drgevent.Effect = DragDropEffects.Move;
		}
	}

	/// <summary>
	/// Leaving the control ends the internal drag and frees the snapshot. The repaint erases the
	/// drag feedback.
	/// </summary>
	protected override void OnDragLeave(EventArgs drgevent)
	{
		base.OnDragLeave (drgevent);

		// Object dragged onto designer and moved outside
		if (m_dragStartInfo != null)
		{
			m_dragStartInfo = null;
			
			HideDragCue();
			Invalidate();
		}
	}

	/// <summary>
	/// During an internal drag each feedback tick repaints, so PaintDragFeedback follows the mouse.
	/// </summary>
	protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
	{
		base.OnGiveFeedback (gfbevent);
		if (m_dragStartInfo != null)
			Invalidate();
	}
	#endregion
	
	#region Keys & Keyboard Input

	/// <summary>
	/// Arrow keys, alone or with Shift or Control, count as input keys. Without this they would
	/// move focus instead of reaching OnKeyDown.
	/// </summary>
	protected override bool IsInputKey(Keys keyData)
	{
		// Let want arrow keys
		if (keyData == Keys.Down || keyData == Keys.Up ||
			keyData == Keys.Left || keyData == Keys.Right)
			return true;

		if ((keyData & Keys.Shift) > 0 || (keyData & Keys.Control) > 0)
		{
			Keys key = keyData & Keys.KeyCode;
			if (key == Keys.Down || key == Keys.Up ||
				key == Keys.Left || key == Keys.Right)
				return true;
		}
		
		return base.IsInputKey (keyData);
	}
	
	/// <summary>
	/// Arrow keys act on every selected item except page sections, unless nothing is selected or
	/// the report itself is the primary selection. No modifier moves by 1 document unit, Control
	/// moves by one grid step, Shift changes width or height by 1, and Shift+Control changes it by
	/// one grid step.
	/// </summary>
	protected override void OnKeyDown(KeyEventArgs e)
	{
		ISelectionService ss  = this.SelectionService;
		IDesignerHost designer = this.DesignerHost;
		if (ss == null || designer == null)
		{
			base.OnKeyDown(e);
			return;
		}

		// The grid size is stored in millimetres and is converted to the report's measure unit. A
		// 5 mm grid in an inch-based report gives a step of about 0.197.
		if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up ||
			e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
		{
			// Step size
			float stepHorz  = UnitConverter.ConvertSingle(
				m_designer.GridSize.Width, GraphicsUnit.Millimeter, 
				m_designer.Report.MeasureUnit);
			float stepVert  = UnitConverter.ConvertSingle(
				m_designer.GridSize.Height, GraphicsUnit.Millimeter, 
				m_designer.Report.MeasureUnit);

			// The outer transaction is disposed in finally. Disposing an uncommitted
			// DesignerTransaction cancels it, so an exception rolls back the whole batch.
			if (ss.SelectionCount != 0 && ss.PrimarySelection != m_designer.Report)
			{
				bool shift = (e.KeyData & Keys.Shift) > 0;
				bool control = (e.KeyData & Keys.Control) > 0;

				ICollection selection = ss.GetSelectedComponents();

				DesignerTransaction transaction = designer.CreateTransaction(
					"Moving " + ss.SelectionCount.ToString() + " controls");
				
				try
				{
					switch (e.KeyCode)
					{
						case Keys.Left:
							foreach (IComponent _component in selection)
							{
								if (_component is PageSection)
									continue;

								ReportItemDesigner d = designer.GetDesigner(_component) as ReportItemDesigner;

								using (DesignerTransaction t2 = designer.CreateTransaction("Slide left " + _component.Site.Name))
								{
									// The new rectangle is derived from the designer's bounding
									// box and written through the Bounds property. Left and Up
									// shrink width or height down to a floor of 0, while Right and
									// Down grow them with no upper limit.
									RectangleF rect = d.BoundingBox;
									if (shift && control)
									{
										rect.Width -= stepHorz;
										if (rect.Width < 0)
											rect.Width = 0;
									}
									else if (shift)
									{
										rect.Width -= 1;
										if (rect.Width < 0)
											rect.Width = 0;
									}
									else if (control)
										rect.Offset(-stepHorz, 0);
									else
										rect.Offset(-1, 0);

									PropertyDescriptor p = GetProperty(_component, "Bounds");
									if (p != null)
										p.SetValue(_component, rect);
									t2.Commit();
								}
							}
							break;
						case Keys.Up:
							foreach (IComponent _component in selection)
							{
								if (_component is PageSection)
									continue;

								ReportItemDesigner d = designer.GetDesigner(_component) as ReportItemDesigner;

								using (DesignerTransaction t2 = designer.CreateTransaction("Slide up " + _component.Site.Name))
								{
									RectangleF rect = d.BoundingBox;
									if (shift && control)
									{
										rect.Height -= stepVert;
										if (rect.Height < 0)
											rect.Height = 0;
									}
									else if (shift)
									{
										rect.Height -= 1;
										if (rect.Height < 0)
											rect.Height = 0;
									}
									else if (control)
										rect.Offset(0, -stepVert);
									else
										rect.Offset(0, -1);

									PropertyDescriptor p = GetProperty(_component, "Bounds");
									if (p != null)
										p.SetValue(_component, rect);
									t2.Commit();
								}
							}
							break;
						case Keys.Right:
							foreach (IComponent _component in selection)
							{
								if (_component is PageSection)
									continue;

								ReportItemDesigner d = designer.GetDesigner(_component) as ReportItemDesigner;

								using (DesignerTransaction t2 = designer.CreateTransaction("Slide right " + _component.Site.Name))
								{
									RectangleF rect = d.BoundingBox;
									if (shift && control)
										rect.Width += stepHorz;
									else if (shift)
										rect.Width += 1;
									else if (control)
										rect.Offset(stepHorz, 0);
									else
										rect.Offset(1, 0);

									PropertyDescriptor p = GetProperty(_component, "Bounds");
									if (p != null)
										p.SetValue(_component, rect);
									t2.Commit();
								}
							}
							break;
						case Keys.Down:
							foreach (IComponent _component in selection)
							{
								if (_component is PageSection)
									continue;

								ReportItemDesigner d = designer.GetDesigner(_component) as ReportItemDesigner;

								using (DesignerTransaction t2 = designer.CreateTransaction("Slide down " + _component.Site.Name))
								{
									RectangleF rect = d.BoundingBox;
									if (shift && control)
										rect.Height += stepVert;
									else if (shift)
										rect.Height += 1;
									else if (control)
										rect.Offset(0, stepVert);
									else
										rect.Offset(0, 1);

									PropertyDescriptor p = GetProperty(_component, "Bounds");
									if (p != null)
										p.SetValue(_component, rect);
									t2.Commit();
								}
							}
							break;
					}
					transaction.Commit();
				}
				finally
				{
					if (transaction != null)
						((IDisposable)transaction).Dispose();
				}
			}
		}
		else if (e.KeyCode == Keys.Escape)
		{
			// Escape walks one level up the tree: the parent of the selected report item becomes
			// selected. With no parent, or a selection that is not a report item, the root is
			// selected.
			ReportItem item = ss.PrimarySelection as ReportItem;
			if (item == null)
				SelectDefaultComponent();
			else
			{
				ReportItemDesigner d = designer.GetDesigner(item as IComponent) as ReportItemDesigner;
				if (d != null)
				{
					IComponent parent = d.Parent;
					if (parent != null)
						SelectSingleComponent(parent);
					else
						SelectDefaultComponent();
				}
			}
		}

		base.OnKeyDown(e);
	}

	/// <summary>
	/// Tab and Shift+Tab step through the flattened hierarchy and are always consumed, even at
	/// either end. The m_selectionService field is read directly, and is filled by the
	/// constructor's earlier SelectionService call.
	/// </summary>
	protected override bool ProcessDialogKey(Keys keyData)
	{
		if (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab))
		{
			if (keyData == (Keys.Shift | Keys.Tab))
				TryRestorePreviousComponent(m_selectionService.PrimarySelection as IComponent);
			else
				TryRestoreFollowingComponent(m_selectionService.PrimarySelection as IComponent);
			return true;
		}

		return base.ProcessDialogKey(keyData);
	}

	/// <summary>
	/// Moves to the previous entry. If the component is not in the list or is first, the selection
	/// is left as is and false is returned. In [root, page, item] with item selected, page becomes
	/// selected.
	/// </summary>
	private bool TryRestorePreviousComponent(IComponent selectedComponent)
	{
		List<IComponent> items = this.FlattenedHierarchy;
		int index = items.IndexOf(selectedComponent);
		if (index != -1)
		{
			if (index > 0)
			{
				SelectSingleComponent(items[index - 1]);
				return true;
			}
		}
		return false;
	}

	private bool TryRestoreFollowingComponent(IComponent selectedComponent)
	{
		List<IComponent> items = this.FlattenedHierarchy;
		int index = items.IndexOf(selectedComponent);
		if (index != -1)
		{
			if (index < items.Count - 1)
			{
				SelectSingleComponent(items[index + 1]);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The plus and minus keys change zoom in steps of 0.1 before normal key processing, and the
	/// message is consumed. The setter clamps, so minus at zoom 1 changes nothing.
	/// </summary>
	public override bool PreProcessMessage(ref Message msg)
	{
		if (msg.Msg == WM_KEYDOWN)
		{
			if (msg.WParam.ToInt32() == VK_OEM_PLUS)
			{
				ZoomFactor += 0.1f;
				return true;
			}
			if (msg.WParam.ToInt32() == VK_OEM_MINUS)
			{
				ZoomFactor -= 0.1f;
				return true;
			}
		}
		return base.PreProcessMessage(ref msg);
	}
	#endregion

	#region Flattened Hierarchy
	/// <summary>
	/// The list starts with the root and then walks each page from the root's Pages property. If
	/// there is no host, no Pages property, or Pages is not an IList&lt;Page&gt;, the list ends
	/// early.
	/// </summary>
	private List<IComponent> BuildFlattenedHierarchy()
	{
		List<IComponent> components = new List<IComponent>();
		IDesignerHost dh = this.DesignerHost;
		if (dh == null)
			return components;
		
		IComponent root = dh.RootComponent;
		components.Add(root);

		PropertyDescriptor pages = GetProperty(root, "Pages");
		if (pages == null)
			return components;

		IList<Page> list = pages.GetValue(root) as IList<Page>;
		if (list == null)
			return components;

		foreach (IComponent item in list)
		{
			Traverse(item, components);
		}
		return components;
	}
	
	/// <summary>
	/// Adds the component, then recurses into whatever its Parent, Items and Table properties hold,
	/// in that order. This fixes the Tab sequence.
	/// </summary>
	private void Traverse(IComponent component, List<IComponent> nodes)
	{
		nodes.Add(component);

		PropertyDescriptor parent = GetProperty(component, "Parent");
		if (parent != null)
		{
			IComponent c = parent.GetValue(component) as IComponent;
			if (c != null)
				Traverse(c, nodes);
		}

		PropertyDescriptor items = GetProperty(component, "Items");
		if (items != null)
		{
			List<ReportItem> _items = items.GetValue(component) as List<ReportItem>;
			if (_items != null)
			{
				foreach (ReportItem item in _items)
				{
					Traverse(item, nodes);
				}
			}
		}

		PropertyDescriptor table = GetProperty(component, "Table");
		if (table != null)
		{
			IComponent c = table.GetValue(component) as IComponent;
			if (c != null)
				Traverse(c, nodes);
		}
	}

	#endregion

	#region Graphics State
	/// <summary>
	/// Throws away the cached transformed Graphics. Call this whenever zoom, scroll or measure unit
	/// changes, so the next conversion uses the new transform.
	/// </summary>
	private void UpdateGraphicsState()
	{
		if (m_graphics != null)
			m_graphics.Dispose();
		m_graphics = null;
	}

	/// <summary>
	/// Creates the cached Graphics on first use after each invalidation.
	/// </summary>
	private Graphics obtainGraphics()
	{
		if (m_graphics == null)
			m_graphics = CreateTransformedGraphics();
		return m_graphics;
	}

	/// <summary>
	/// The transform is applied once when the Graphics is created, before it is cached.
	/// </summary>
	private Graphics CreateTransformedGraphics()
	{
		Graphics graphics = CreateGraphics();
		UpdateGraphicsState(graphics);
		return graphics;
	}

	/// <summary>
	/// TranslateTransform prepends, so a world point is first shifted by the scroll offset and then
	/// scaled by zoom, and PageUnit maps the result to pixels. At zoom 2, scroll X 10, millimetres
	/// and 96 dpi: x 15 becomes 5, then 10 mm, then about 37.8 px.
	/// </summary>
	private void UpdateGraphicsState(Graphics graphics)
	{
		graphics.ScaleTransform(m_zoomFactor, m_zoomFactor);
		graphics.TranslateTransform(-m_scrollX, -m_scrollY);

		// The MeasureUnit value is cast straight to GraphicsUnit. When the root has no such
		// property, millimetres are used.
		PropertyDescriptor unit = GetProperty(m_designer.Component, "MeasureUnit");
		if (unit != null)
		{
			graphics.PageUnit = (GraphicsUnit) unit.GetValue(m_designer.Component);
			return;
		}
		graphics.PageUnit = GraphicsUnit.Millimeter;
	}
	#endregion

	#region Mouse Input

	/// <summary>
	/// Runs the inverse of the cached transform from device to world. With the settings of the
	/// example above, pixel 37.8 maps back to x 15.
	/// </summary>
	public Location ToDocumentLocation(Point client)
	{
		PointF[] pts = new PointF[] {
			new PointF(client.X, client.Y) };
		Graphics graphics = this.obtainGraphics();
		graphics.TransformPoints(
			CoordinateSpace.World, 
			CoordinateSpace.Device, 
			pts);
		return new Location(pts[0].X, pts[0].Y);
	}

	/// <summary>
	/// Runs the forward transform. The int cast truncates fractions toward zero, so 37.8 becomes
	/// 37.
	/// </summary>
	public Point ToClientPoint(Location doc)
	{
		PointF[] pts = new PointF[] {
			(PointF)doc };
		Graphics graphics = this.obtainGraphics();
		graphics.TransformPoints(
			CoordinateSpace.Device, 
			CoordinateSpace.World, 
			pts);
		return new Point((int)pts[0].X, (int)pts[0].Y);
	}

	public Point ConvertToScreen(Point local)
	{
		return base.PointToScreen(local);
	}

	public Point ConvertToClient(Point global)
	{
		return base.PointToClient(global);
	}

	/// <summary>
	/// Converts the distance between two transformed points, so the scroll translation cancels out.
	/// Only X is used. At zoom 2 in millimetres at 96 dpi, 40 px gives about 5.29 mm.
	/// </summary>
	public float ToDocumentLength(float client)
	{
		PointF[] pts = new PointF[] {
						new PointF(0, 0),
						new PointF(client, client) };
		Graphics graphics = this.obtainGraphics();
		graphics.TransformPoints(
			CoordinateSpace.World, 
			CoordinateSpace.Device, 
			pts);

		return (pts[1].X - pts[0].X);
	}

	public float ToClientLength(float doc)
	{
		PointF[] pts = new PointF[] {
										new PointF(0, 0),
										new PointF(doc, doc) };
		Graphics graphics = this.obtainGraphics();
		graphics.TransformPoints(
			CoordinateSpace.Device, 
			CoordinateSpace.World, 
			pts);

		return (pts[1].X - pts[0].X);
	}

	/// <summary>
	/// Shifts a point given in the container's BoundingBox space into document space by adding
	/// (document location minus bounding-box origin). With document location (50,60) and box origin
	/// (5,5), (2,3) becomes (47,58). Returns Empty when there is no BoundingBox property.
	/// </summary>
	public Location AdjustLocationForComponent(IComponent container, Location location)
	{
		PropertyDescriptor boundingBoxProp = GetProperty(container, "BoundingBox");
		if (boundingBoxProp == null)
			return IxvoTran.Reporting.Location.Empty;
		
		RectangleF contBounds = (RectangleF) boundingBoxProp.GetValue(container);
		Location docLocation = this.GetDocumentLocation(container);

		location.X += docLocation.X - contBounds.X;
		location.Y += docLocation.Y - contBounds.Y;
		
		return location;
	}

	/// <summary>
	/// Same shift as AdjustLocationForComponent, but based on the Bounds property and applied to a
	/// rectangle's origin. Width and height are unchanged.
	/// </summary>
	public RectangleF AdjustRectangleForComponent(IComponent component, RectangleF bounds)
	{
		PropertyDescriptor boundsProp = GetProperty(component, "Bounds");
		if (boundsProp == null)
			return RectangleF.Empty;
		
		RectangleF contBounds = (RectangleF) boundsProp.GetValue(component);
		Location docLocation = this.GetDocumentLocation(component);

		bounds.X += docLocation.X - contBounds.X;
		bounds.Y += docLocation.Y - contBounds.Y;
		
		return bounds;
	}

	/// <summary>
	/// Subtracts the component's document location, turning an absolute document point into one
	/// relative to that component. Without a ReportItemDesigner the point is returned unchanged.
	/// </summary>
	public Location MakeLocationRelative(IComponent component, Location location)
	{
		ReportItemDesigner designer = this.DesignerHost.GetDesigner(component) as ReportItemDesigner;
		if (designer == null)
			return location;

		Location l = designer.DocumentLocation;
		location.X -= l.X;
		location.Y -= l.Y;
		
		return location;
	}

	public RectangleF MakeRectangleRelative(IComponent component, RectangleF rect)
	{
		ReportItemDesigner designer = this.DesignerHost.GetDesigner(component) as ReportItemDesigner;
		if (designer == null)
			return rect;
		
		Location l = designer.DocumentLocation;
		rect.X -= l.X;
		rect.Y -= l.Y;
		
		return rect;
	}
	
	/// <summary>
	/// Hit test that discards the glyph.
	/// </summary>
	private IComponent FindElementAt(Point p)
	{
		// Find the hit page
		object dummy = null;
		return FindElementAt(p, ref dummy);
	}

	/// <summary>
	/// Hit-tests the current page's designer at the point in document units. The glyph is written
	/// only when HitTest returns true, but the hit element is returned either way.
	/// </summary>
	private IComponent FindElementAt(Point p, ref object hitGlyph)
	{
		IDesignerHost designer = this.DesignerHost;
		if (designer == null)
			return null;

		Location l         = ToDocumentLocation(p);
		IComponent current = this.CurrentPage;
		if (current == null)
			return null;

		PageDesigner pd    = designer.GetDesigner(current) as PageDesigner;
		if (pd == null)
			return null;

		HitTestContext hitTestInfo = new HitTestContext(l.X, l.Y, this);
		if (pd.HitTest(hitTestInfo))
		{
			hitGlyph = hitTestInfo.HitGlyph;
		}
		return hitTestInfo.HitElement;
	}

	/// <summary>
	/// True only for a left press on a hit whose designer accepts a child for that glyph. In that
	/// case OnMouseDown drops the press without changing the selection.
	/// </summary>
	private bool NoParentSelected(IComponent hit, object hitGlyph, MouseButtons button)
	{
		if (button != MouseButtons.Left)
			return false;

		if (hit == null)
			return false;

		IDesignerHost designer = this.DesignerHost;
		if (designer == null)
			return false;

		ReportItemDesigner d = designer.GetDesigner(hit) as ReportItemDesigner;
		if (d == null)
			return false;

		return d.CanAcceptChild(hitGlyph);
	}

	/// <summary>
	/// Taking focus here lets keyboard input reach the surface after a click. A double-click runs
	/// the designer's default action and then still goes through the selection logic below.
	/// </summary>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		Focus();

		if (e.Button == MouseButtons.Left)
		{
			if (e.Clicks == 2)
			{
				// Double-click on the designer
				m_designer.DoDefaultAction();
			}
		}

		// Right mouse down while rubber banding was on
		// must stop the process completely
		if (e.Button == MouseButtons.Right)
		{
			if (m_rubberBanding)
			{
				m_rubberBanding = false;
				HideDragCue();
				Invalidate();
			}
		}

		// Records the hit element, glyph and press point. OnMouseMove uses them to decide when a
		// drag starts, and OnMouseUp uses them for rubber-band selection.
		if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
		{
			m_dragSourceValue = null;
			m_dragSourceView  = this.FindElementAt(
				new Point(e.X, e.Y), ref m_dragSourceValue);
			m_dragStartPoint = new Point(e.X, e.Y);

			if (NoParentSelected(m_dragSourceView, m_dragSourceValue, e.Button))
			{
				m_dragSourceView = null;
				m_dragSourceValue = null;
				return;
			}

			ISelectionService selectionService = this.SelectionService;
			IDesignerHost designer             = this.DesignerHost;
			if (selectionService != null)
			{
				ReportItemDesigner hitDesigner = null;
				if (m_dragSourceView != null)
					hitDesigner = designer.GetDesigner(m_dragSourceView) as ReportItemDesigner;

				IComponent toSelect = null;

				// A press on a container body with no glyph starts rubber banding from the press
				// point. The root chosen here is then replaced by the hit container, since
				// hitDesigner only exists when something was hit.
				if (hitDesigner != null && 
					hitDesigner.IsContainer && 
					m_dragSourceValue == null && 
					designer != null)
				{
					toSelect = designer.RootComponent;
					m_rubberBanding = true;
					m_rubberStart = new Point(e.X, e.Y);
					m_rubberEnd = m_rubberStart;
					ShowDragCue();
					ShowRubberBand();
				}

				if (m_dragSourceView != null)
					toSelect = m_dragSourceView;

				if (toSelect != null)
					selectionService.SetSelectedComponents(
						new object[] { toSelect }, 
						SelectionTypes.Click);
				else
				{
					// A press on empty space clears the selection and then selects the root.
					selectionService.SetSelectedComponents(
						selectionService.GetSelectedComponents(),
						SelectionTypes.Remove);

					selectionService.SetSelectedComponents(
						new IComponent[] { designer.RootComponent },
						SelectionTypes.Add);
				}
			}
		}
	}

	/// <summary>
	/// When no drag or band is in progress, the cursor comes from the hit item's designer for that
	/// glyph. Otherwise the toolbox may set it, with the default cursor as fallback.
	/// </summary>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);

		if (!m_rubberBanding)
		{
			if (m_dragStartInfo == null)
			{
				// Looks for drag start initiation & sets cursors
				// ----------------------------------------------
				object hitGlyph   = null;
				IComponent hit    = this.FindElementAt(
					new Point(e.X, e.Y), ref hitGlyph);
				
				if (hitGlyph != null)
				{
					IDesignerHost designer          = this.DesignerHost;
					if (designer != null)
					{
						ReportItemDesigner d = designer.GetDesigner(hit) as ReportItemDesigner;
						Cursor = d.GetCursor(hitGlyph);
					}
				}
				else
				{
					IToolboxService ts = this.ToolboxService;
					if (ts == null || !ts.SetCursor())
						Cursor = Cursors.Default;
				}

				// Start drag
				// ----------------------------------------------
				if (e.Button == MouseButtons.Left && m_dragSourceValue != null && !m_rubberBanding &&
					(Math.Abs(m_dragStartPoint.X - e.X) + Math.Abs(m_dragStartPoint.Y - e.Y)) > 4)
				{
					// A drag starts once the left button has moved more than 4 pixels in Manhattan
					// distance from a press that hit a glyph; moving by (3,2) is 5, so it starts.
					// DoDragDrop does not return until the drag ends. The session stores the press
					// point in document units.
					Location l = ToDocumentLocation(m_dragStartPoint);
					DoDragDrop(new DragSession(m_designer, this,
						m_dragSourceValue, l.X, l.Y), 
						DragDropEffects.All);
				}
			}
		}
		
		// While banding, each move repaints the old and new rectangles.
		if (m_rubberBanding)
		{
			UpdateRubberBand(new Point(e.X, e.Y));
		}
	}
	#endregion

	#region Drag Cue
	/// <summary>
	/// Renders the whole surface once into a client-sized bitmap using the same transform. While
	/// the bitmap exists, OnPaint blits it instead of redrawing the page on every drag tick.
	/// </summary>
	private void ShowDragCue()
	{
		if (!m_showDragCue)
			return;

		HideDragCue();
		Graphics graphics = CreateGraphics();
		Rectangle rect    = ClientRectangle;
		// The bitmap takes its resolution from the control's Graphics, so the snapshot matches the
		// screen.
		m_dragBackBuffer  = new Bitmap(rect.Width, rect.Height, graphics);
		m_dragBackGraphics= Graphics.FromImage(m_dragBackBuffer);
		m_dragBackGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
		
		UpdateGraphicsState(m_dragBackGraphics);
		PaintDesignSurface(m_dragBackGraphics);
		graphics.Dispose();
	}

	/// <summary>
	/// Frees the snapshot. OnPaint goes back to full rendering once m_dragBackBuffer is null.
	/// </summary>
	private void HideDragCue()
	{
		if (!m_showDragCue)
			return;

		if (m_dragBackBuffer != null)
		{
			m_dragBackBuffer.Dispose();
			m_dragBackBuffer = null;
		}
		if (m_dragBackGraphics != null)
		{
			m_dragBackGraphics.Dispose();
			m_dragBackGraphics = null;
		}
	}
	#endregion

	#region Rubber banding edit
	/// <summary>
	/// Normalised band in client pixels. Start (50,40) and end (20,60) give (20,40,30,20).
	/// </summary>
	private Rectangle GetRubberBandRectangle()
	{
		return new Rectangle(
			Math.Min(m_rubberStart.X, m_rubberEnd.X),
			Math.Min(m_rubberStart.Y, m_rubberEnd.Y),
			Math.Abs(m_rubberStart.X - m_rubberEnd.X),
			Math.Abs(m_rubberStart.Y - m_rubberEnd.Y));
	}

	/// <summary>
	/// One pixel is added to each side so the outline's right and bottom edges are also repainted.
	/// </summary>
	private void ShowRubberBand()
	{
		Rectangle r = new Rectangle(
			Math.Min(m_rubberStart.X, m_rubberEnd.X),
			Math.Min(m_rubberStart.Y, m_rubberEnd.Y),
			Math.Abs(m_rubberStart.X - m_rubberEnd.X) + 1,
			Math.Abs(m_rubberStart.Y - m_rubberEnd.Y) + 1);
		
		Invalidate(r);
	}

	/// <summary>
	/// Invalidates the old rectangle and then the new one, so the previous band is erased and the
	/// new one drawn.
	/// </summary>
	private void UpdateRubberBand(Point pt2)
	{
		ShowRubberBand();
		m_rubberEnd = pt2;
		ShowRubberBand();
	}

	public void ClearSelection()
	{
		ISelectionService svc = this.SelectionService;
		if (svc == null) return;

		svc.SetSelectedComponents(new object[0], SelectionTypes.Replace);
	}

	public void SelectComponentsInRectangle(IComponent relativeTo, Rectangle screenRectangle)
	{
		if (relativeTo == null)
			relativeTo = this.CurrentPage;
		if (relativeTo == null)
			return;
		// Only a rectangle with both width and height zero is rejected here.
		if (screenRectangle.Width == 0 && screenRectangle.Height == 0)
			return;

		IDesignerHost dh = this.DesignerHost;
		if (dh == null)
			return;

		ISelectionService ss = this.SelectionService;
		if (ss == null)
			return;

		ReportItemDesigner pd = dh.GetDesigner(relativeTo) as ReportItemDesigner;
		if (pd == null) return;

		// A non-container falls back to its parent, so the search always runs over a container's
		// Items.
		if (!pd.IsContainer)
			relativeTo = pd.Parent;
		if (relativeTo == null)
			return;

		// The rectangle is converted into document units and then made relative to the container,
		// matching the coordinates the children's regions use.
		Rectangle bounds = screenRectangle;
		Location loc1 = this.ToDocumentLocation(new Point(bounds.Left, bounds.Top));
		Location loc2 = this.ToDocumentLocation(new Point(bounds.Right, bounds.Bottom));

		RectangleF mapped = RectangleF.FromLTRB(loc1.X, loc1.Y, loc2.X, loc2.Y);
		mapped = this.MakeRectangleRelative(relativeTo, mapped);

		PropertyDescriptor itemsProperty = this.GetProperty(relativeTo, "Items");
		if (itemsProperty == null) return;
		List<ReportItem> items = itemsProperty.GetValue(relativeTo) as List<ReportItem>;
		if (items == null) return;

		List<IComponent> newlySelected = new List<IComponent>();
		
		foreach (ReportItem item in items)
		{
			ReportItemDesigner pd2 = dh.GetDesigner(item) as ReportItemDesigner;
			if (pd2 == null)
				continue;

			// Each region is intersected with the band, tested for emptiness against the cached
			// Graphics, and then disposed.
			Region region = pd2.GetRegion();
			region.Intersect(mapped);

			if (!region.IsEmpty(this.m_graphics))
				newlySelected.Add(item);

			region.Dispose();
		}

		// The hits are added first and the container removed after, so the container whose body
		// started the band does not stay selected next to its children.
		if (newlySelected.Count > 0)
		{
			ss.SetSelectedComponents(newlySelected, SelectionTypes.Add);
			ss.SetSelectedComponents(new object[] { relativeTo }, SelectionTypes.Remove);
		}
	}

	/// <summary>
	/// Uses the element hit at the press (m_dragSourceView) as the container to search.
	/// </summary>
	private void SelectComponentsWithinRectangle(IComponent relativeTo)
	{
		SelectComponentsInRectangle(relativeTo, GetRubberBandRectangle());
	}
	#endregion

	/// <summary>
	/// Falls back to selecting the root component.
	/// </summary>
	private void SelectDefaultComponent()
	{
		IDesignerHost dh = this.DesignerHost;
		if (dh == null) return;
		this.SelectSingleComponent(dh.RootComponent);
	}

	private void SelectSingleComponent(IComponent component)
	{
		ISelectionService svc = this.SelectionService;
		if (svc == null) return;

		svc.SetSelectedComponents(new object[] { component }, SelectionTypes.Replace);
	}

	#region Other Events
	/// <summary>
	/// Losing focus ends any rubber band without selecting anything, because the matching mouse-up
	/// may never arrive.
	/// </summary>
	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);

		if (m_rubberBanding)
		{
			m_rubberBanding = false;
			HideDragCue();
			Invalidate();
		}
	}

	/// <summary>
	/// The cached Graphics is dropped on resize. ResizeRedraw triggers the repaint.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		UpdateGraphicsState();
	}

	/// <summary>
	/// A left release while a toolbox item is selected places that item at the release point. Any
	/// other release may open the context menu and finish a rubber band. Every release clears the
	/// press state.
	/// </summary>
	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp (e);

		IToolboxService ts = this.ToolboxService;
		ToolboxItem selectedItem = null;
		if (ts != null)
			selectedItem = ts.GetSelectedToolboxItem();
			
		// The release point is converted to screen coordinates, because AddToolboxItemAt expects
		// screen input.
		if (e.Button == MouseButtons.Left && selectedItem != null)
		{
			Point screen = this.ConvertToScreen(new Point(e.X, e.Y));
			this.AddToolboxItemAt(selectedItem, screen.X, screen.Y);

			Cursor = Cursors.Default;
		}
		else
		{
			if (e.Button == MouseButtons.Right)
			{
				// Paste is enabled only when the clipboard holds the report-controls format.
				IDataObject obj  = Clipboard.GetDataObject();
				m_pasteFromClipboardMenuItem.Enabled = 
					obj != null && obj.GetDataPresent(ReportRootDesigner.CFSTR_REPORTVIEWCONTROLS);

				m_bringToFrontMenuItem.Enabled = false;
				m_sendToBackMenuItem.Enabled   = false;

				IDesignerHost dh = this.DesignerHost;
				ISelectionService ss = this.SelectionService;
				if (ss != null && dh != null)
				{
					// Bring to Front and Send to Back are enabled only when every selected
					// component is a ReportItem and not an ItemContainer. An empty selection also
					// leaves them enabled.
					bool oneOrMoreReportItem = true;
					foreach (IComponent component in ss.GetSelectedComponents())
					{
						if ((!(component is ReportItem)) || (component is ItemContainer))
						{
							oneOrMoreReportItem = false;
							break;
						}
					}

					if (oneOrMoreReportItem)
					{
						m_bringToFrontMenuItem.Enabled = true;
						m_sendToBackMenuItem.Enabled = true;
					}
					
					// Removes the top-level verb items added the last time the menu opened. Their
					// submenus go with them.
					foreach (ToolStripItem item in m_contextMenu.Items.Find("Verb", false))
						item.GetCurrentParent().Items.Remove(item);
					
					// With exactly one component selected, its designer's verbs are inserted in
					// order at the hidden placeholder's position. The verb separator is shown only
					// when at least one verb was added.
					int verbsShown = 0;
					if (ss.SelectionCount == 1)
					{
						int idx = m_contextMenu.Items.IndexOf(m_verbsPlaceholderMenuItem);
						foreach (DesignerVerb v in dh.GetDesigner(ss.PrimarySelection as IComponent).Verbs)
						{
							m_contextMenu.Items.Insert(idx + verbsShown, CreateVerbMenuItem(v));
							verbsShown++;
						}
					}

					if (verbsShown > 0)
						m_verbSeparator.Visible = true;
					else
						m_verbSeparator.Visible = false;
				}
				m_contextMenu.Show(this, e.X, e.Y);
			}

			// A right release while banding selects inside the band before banding ends. Banding
			// also ends below in every other case.
			if (m_rubberBanding)
				SelectComponentsWithinRectangle(m_dragSourceView);
		}

		// Ends rubber banding, frees the snapshot and repaints to erase the band.
		if (m_rubberBanding)
		{
			m_rubberBanding = false;
			HideDragCue();
			Invalidate();
		}

		m_dragSourceView = null;
		m_dragSourceValue = null;
	}

	/// <summary>
	/// Builds a menu item for a verb, with sub-verbs added recursively as drop-down items.
	/// </summary>
	private ToolStripMenuItem CreateVerbMenuItem(DesignerVerb v)
	{
		ToolStripMenuItem m = new ToolStripMenuItem();
		// The name "Verb" lets OnMouseUp find and remove this item the next time the menu opens.
		m.Name = "Verb";
		m.Text = v.Text;
		m.ToolTipText = v.Description;
		m.Checked = v.Checked;
		m.Image = v.Properties["Glyph"] as Image;
		m.Click += new EventHandler(OnVerbMenuItem);
		m.Tag = v;

		// The verb itself is kept in Tag, so the click handler can invoke it.
		if (v is VerbWithSubVerbs)
		{
			foreach (DesignerVerb subverb in (v as VerbWithSubVerbs).SubVerbs)
				m.DropDownItems.Add(CreateVerbMenuItem(subverb));
		}
		return m;
	}

	/// <summary>
	/// Invokes the DesignerVerb stored in Tag by CreateVerbMenuItem. Senders or tags of another
	/// type are ignored.
	/// </summary>
	private void OnVerbMenuItem(object sender, EventArgs e)
	{
		ToolStripMenuItem m = sender as ToolStripMenuItem;
		if (m == null)
			return;

		DesignerVerb v = m.Tag as DesignerVerb;
		if (v == null)
			return;

		v.Invoke();
	}

	/// <summary>
	/// The given Graphics must already carry the surface transform, because the background
	/// rectangle is in document units. The visible area is computed from the cached Graphics, so
	/// both must share zoom, scroll and unit.
	/// </summary>
	internal void PaintDesignSurface(Graphics graphics)
	{
		// Work out client area dimensions in page units
		Location topLeft = ToDocumentLocation(new Point(
			ClientRectangle.Left, 
			ClientRectangle.Top));
		Location bottomRight = ToDocumentLocation(new Point(
			ClientRectangle.Right, 
			ClientRectangle.Bottom));
		
		// The client rectangle converted to document units. This is the area the background fill
		// must cover, since the Opaque style means nothing else erases it.
		RectangleF visibleBounds = new RectangleF(
			topLeft.X, 
			topLeft.Y, 
			bottomRight.X - topLeft.X, 
			bottomRight.Y - topLeft.Y);

		// background
		Brush brush = new SolidBrush(BackColor);
		graphics.FillRectangle(brush, visibleBounds); 
		brush.Dispose();

		IDesignerHost designer     = this.DesignerHost;
		IComponent currentPage        = this.CurrentPage;
		
		if (designer != null && currentPage != null)
		{
			PageDesigner designerPage =
				designer.GetDesigner(currentPage) as PageDesigner;
			
			// The page designer draws the page with the report's draw context in design mode, then
			// draws its selection marks on top.
			DrawContext context = new DrawContext(m_designer.Report);
			context.DesignMode = true;
			
			designerPage.DrawItem(graphics, context);
			designerPage.PaintSelection(graphics);
		}
	}

	/// <summary>
	/// Overlays that change often during editing: the rubber band in document units and the
	/// feedback of an internal drag.
	/// </summary>
	internal void PaintSelectionOverlay(Graphics graphics)
	{
		// Draw rubber band - editor feedback
		if (m_rubberBanding)
		{
			Location s = ToDocumentLocation(m_rubberStart);
			Location e = ToDocumentLocation(m_rubberEnd);
			
			RectangleF bounds = new RectangleF(
				Math.Min(s.X, e.X), Math.Min(s.Y, e.Y),
				Math.Abs(s.X - e.X), Math.Abs(s.Y - e.Y));
			// The translucent fill comes first so the hairline outline stays crisp on top of it.
			graphics.FillRectangle(m_brush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			graphics.DrawRectangle(m_pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		// Editor feedback for items during drag
		if (m_dragStartInfo != null)
		{
			m_dragStartInfo.PaintDragFeedback(graphics);
		}
	}
	#endregion

	#region Paint
	/// <summary>
	/// The graphics state is saved and then restored around the transform, so base.OnPaint and
	/// Paint handlers get an untransformed Graphics.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		GraphicsState state = 
			e.Graphics.Save();

		// The snapshot is blitted before the transform is applied, so it lands at pixel (0,0)
		// unscaled.
		if (m_dragBackBuffer != null)
			e.Graphics.DrawImage(m_dragBackBuffer, 0, 0);
		e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

		// The transform is applied before drawing. The full page is drawn only when no drag
		// snapshot exists.
		UpdateGraphicsState(e.Graphics);
		if (m_dragBackBuffer == null)
			PaintDesignSurface(e.Graphics);
		
		PaintSelectionOverlay(e.Graphics);
		
		e.Graphics.Restore(state);
		
		base.OnPaint(e);
	}
	#endregion

	#region Events

	/// <summary>
	/// Each Raise method calls its event's handlers when any are attached.
	/// </summary>
	protected virtual void RaiseZoomFactorChanged(EventArgs e)
	{
		if (ZoomFactorChanged != null)
			ZoomFactorChanged(this, e);
	}

	protected virtual void RaiseScrollChanged(EventArgs e)
	{
		if (ScrollChanged != null)
			ScrollChanged(this, e);
	}

	protected virtual void RaisePageBoundsChanged(EventArgs e)
	{
		if (PageBoundsChanged != null)
			PageBoundsChanged(this, e);
	}

	protected virtual void RaiseMeasureUnitChanged(EventArgs e)
	{
		if (MeasureUnitChanged != null)
			MeasureUnitChanged(this, e);
	}

	protected virtual void RaiseProjectionsChanged(EventArgs e)
	{
		if (ProjectionsChanged != null)
			ProjectionsChanged(this, e);
	}

	public event EventHandler ZoomFactorChanged;
	public event EventHandler ScrollChanged;
	public event EventHandler PageBoundsChanged;
	public event EventHandler MeasureUnitChanged;
	/// <summary>
	/// Private event. Outside code subscribes to it only through the explicit IDesignCanvas event.
	/// </summary>
	private event EventHandler ProjectionsChanged;

	#endregion

	#region IDesignCanvas Members

	/// <summary>
	/// Clears the selection first. Nothing is selected unless the rectangle has both a nonzero
	/// width and a nonzero height.
	/// </summary>
	void IDesignCanvas.SelectInRectangle(Rectangle clientRect)
	{
		ClearSelection();
		if (clientRect.Width != 0 && clientRect.Height != 0)
			SelectComponentsInRectangle(null, clientRect);
	}

	Point IDesignCanvas.ToClientPoint(PointF doc)
	{
		return ToClientPoint(new Location(doc.X, doc.Y));
	}

	PointF IDesignCanvas.ToDocumentLocation(Point client)
	{
		return (PointF)ToDocumentLocation(client);
	}

	/// <summary>
	/// Client area without the space of whichever scroll bars are currently enabled.
	/// </summary>
	Rectangle IDesignCanvas.ClientArea 
	{
		get 
		{
			Rectangle clientrect = this.ClientRectangle;
			if (m_horizScrollEnabled)
				clientrect.Height -= m_hScrollBar.Height;
			if (m_vertScrollEnabled)
				clientrect.Width -= m_vScrollBar.Width;
			return clientrect;
		}
	}

	float IDesignCanvas.ZoomFactor
	{
		get { return m_zoomFactor; }
	}

	/// <summary>
	/// Maps the root's MeasureUnit to ReportMeasureUnit. Units other than millimetre, inch, pixel
	/// and point fall back to millimetres, as does a missing property.
	/// </summary>
	ReportMeasureUnit IDesignCanvas.MeasureUnit
	{
		get 
		{
			PropertyDescriptor unit = GetProperty(this.m_designer.Component, "MeasureUnit");

			GraphicsUnit gu = GraphicsUnit.Millimeter;
			if (unit != null)
				gu = (GraphicsUnit) unit.GetValue(this.m_designer.Component);

			switch (gu)
			{
				case GraphicsUnit.Millimeter:
					return ReportMeasureUnit.Millimeter;
				case GraphicsUnit.Inch:
					return ReportMeasureUnit.Inch;
				case GraphicsUnit.Pixel:
					return ReportMeasureUnit.Pixel;
				case GraphicsUnit.Point:
					return ReportMeasureUnit.Point;
				default:
					return ReportMeasureUnit.Millimeter;
			}
		}
	}

	/// <summary>
	/// Bounds of the current page from its PageDesigner, read through the m_designerHost field.
	/// Returns Empty when there is no page or no page designer.
	/// </summary>
	RectangleF IDesignCanvas.DocumentBounds
	{
		get 
		{
			Page page = this.CurrentPage;

			if (page == null)
				return RectangleF.Empty;

			RectangleF ret   = RectangleF.Empty;
			PageDesigner pd  = m_designerHost.GetDesigner(page) as PageDesigner;
			if (pd != null)
				ret = pd.DocumentBounds;

			return ret;
		}
	}

	/// <summary>
	/// Horizontal extents of each selected component except the page. A component without a
	/// ReportItemDesigner contributes an empty rectangle.
	/// </summary>
	Pair<float, float>[] IDesignCanvas.XProjections
	{
		get 
		{
			List<Pair<float, float>> ret = new List<Pair<float, float>>();

			ISelectionService svc = this.SelectionService;
			if (svc == null) return ret.ToArray();

			IDesignerHost dh = this.DesignerHost;
			if (dh == null) return ret.ToArray();

			Page page = this.CurrentPage;
			if (page == null) return ret.ToArray();

			PageDesigner pd = dh.GetDesigner(page) as PageDesigner;
			Location pageOffset = IxvoTran.Reporting.Location.Empty;
			if (pd != null)
				pageOffset = pd.DocumentLocation;

			foreach (IComponent component in svc.GetSelectedComponents())
			{
				if (component == page)
					continue;

				RectangleF db = RectangleF.Empty;
				
				ReportItemDesigner d = dh.GetDesigner(component) as ReportItemDesigner;
				if (d != null)
					db = d.DocumentBounds;

				// Shifts the X offset by the page X, so the X extents are returned without the
				// page offset.
				db.Offset(-pageOffset.X, 0);
				// For example, an item spanning 110 to 150 on a page at x 100 yields the pair (10,
				// 50).
				ret.Add(new Pair<float, float>(db.Left, db.Right));
			}

			return ret.ToArray();
		}
	}

	/// <summary>
	/// Vertical counterpart of XProjections: top and bottom of each selected component except the
	/// page, relative to the page's Y.
	/// </summary>
	Pair<float, float>[] IDesignCanvas.YProjections
	{
		get 
		{
			List<Pair<float, float>> ret = new List<Pair<float, float>>();
			
			ISelectionService svc = this.SelectionService;
			if (svc == null) return ret.ToArray();

			IDesignerHost dh = this.DesignerHost;
			if (dh == null) return ret.ToArray();

			Page page = this.CurrentPage;
			if (page == null) return ret.ToArray();

			PageDesigner pd = dh.GetDesigner(page) as PageDesigner;
			Location pageOffset = IxvoTran.Reporting.Location.Empty;
			if (pd != null)
				pageOffset = pd.DocumentLocation;
			
			foreach (IComponent component in svc.GetSelectedComponents())
			{
				if (component == page)
					continue;

				RectangleF db = RectangleF.Empty;
				
				ReportItemDesigner d = dh.GetDesigner(component) as ReportItemDesigner;
				if (d != null)
					db = d.DocumentBounds;

				// An item spanning 30 to 70 on a page at y 20 yields the pair (10, 50).
				db.Offset(0, -pageOffset.Y);
				ret.Add(new Pair<float, float>(db.Top, db.Bottom));
			}

			return ret.ToArray();
		}
	}

	/// <summary>
	/// The interface events forward to the class events, so subscribers reached through either path
	/// receive the same notifications.
	/// </summary>
	event EventHandler IDesignCanvas.ScrollChanged { add { this.ScrollChanged += value; } remove { this.ScrollChanged -= value; } }
	event EventHandler IDesignCanvas.ZoomFactorChanged { add { this.ZoomFactorChanged += value; } remove { this.ZoomFactorChanged -= value; } }
	event EventHandler IDesignCanvas.MeasureUnitChanged { add { this.MeasureUnitChanged += value; } remove { this.MeasureUnitChanged -= value; } }
	event EventHandler IDesignCanvas.ProjectionsChanged { add { this.ProjectionsChanged += value; } remove { this.ProjectionsChanged -= value; } }

	#endregion

	#region Private Properties

	/// <summary>
	/// Lazy service lookups through the root designer, cached in fields. A null result is not
	/// cached, so the lookup is tried again on the next access.
	/// </summary>
	private IDesignerHost DesignerHost
	{
		get 
		{
			if (m_designerHost == null)
			{
				if (m_designer != null)
				{
					m_designerHost = m_designer.GetServiceInstance(
						typeof(IDesignerHost)) as IDesignerHost;
				}
			}
			return m_designerHost;
		}
	}

	private ISelectionService SelectionService
	{
		get 
		{
			if (m_selectionService == null)
			{
				if (m_designer != null)
				{
					m_selectionService = m_designer.GetServiceInstance(
						typeof(ISelectionService)) as ISelectionService;
				}
			}

			return m_selectionService;
		}
	}

	private IToolboxService ToolboxService
	{
		get 
		{
			if (m_toolboxService == null)
			{
				if (m_designer != null)
				{
					m_toolboxService = m_designer.GetServiceInstance(
						typeof(IToolboxService)) as IToolboxService;
				}
			}
			return m_toolboxService;
		}
	}

	private IComponentChangeService ComponentChangeService
	{
		get 
		{
			if (m_csInstance == null)
			{
				if (m_designer != null)
				{
					m_csInstance = m_designer.GetServiceInstance(
						typeof(IComponentChangeService)) as IComponentChangeService;
				}
			}
			return m_csInstance;
		}
	}

	private IMenuCommandService MenuCommandService
	{
		get 
		{
			if (m_mcsInstance == null)
			{
				if (m_designer != null)
				{
					m_mcsInstance = m_designer.GetServiceInstance(
						typeof(IMenuCommandService)) as IMenuCommandService;
				}
			}
			return this.m_mcsInstance;
		}
	}

	private PropertyCache PropertyCacheService
	{
		get 
		{
			if (m_pcsInstance == null)
			{
				if (m_designer != null)
				{
					m_pcsInstance = m_designer.GetServiceInstance(
						typeof(PropertyCache)) as PropertyCache;
				}
			}
			return this.m_pcsInstance;
		}
	}

	#endregion


	#region Public Properties
	/// <summary>
	/// Setting the zoom rebuilds the cached transform, repaints and raises ZoomFactorChanged.
	/// </summary>
	public float ZoomFactor
	{
		get
		{ 
			return m_zoomFactor;
		}
		set
		{
			// The equality check compares the incoming value before clamping.
			if (m_zoomFactor == value)
				return;
			m_zoomFactor = value;
			// Clamps to the range 1 to 16, so 0.5 becomes 1 and 20 becomes 16.
			if (m_zoomFactor < 1f)
			{
				m_zoomFactor = 1f;
			}
			if (m_zoomFactor > 16f)
			{
				m_zoomFactor = 16f;
			}
			this.UpdateGraphicsState();
			this.Invalidate();
			this.RaiseZoomFactorChanged(EventArgs.Empty);
		}
	}

	public HScrollBar HScrollBar
	{
		get { return m_hScrollBar; }
	}

	public VScrollBar VScrollBar
	{
		get { return m_vScrollBar; }
	}

	/// <summary>
	/// Returns the page at the designer's current index, or null when that index is at or past the
	/// end of the Pages list.
	/// </summary>
	private Page CurrentPage
	{
		get 
		{
			int curIndex = m_designer.ReportPage;
			if (curIndex >= m_designer.Report.Pages.Count)
				return null;
			return m_designer.Report.Pages[curIndex];
		}
	}

	/// <summary>
	/// Builds the flattened list on first use after a component add, change or remove has cleared
	/// it.
	/// </summary>
	private List<IComponent> FlattenedHierarchy
	{
		get 
		{
			if (m_flattenedHierarchy == null)
				m_flattenedHierarchy = BuildFlattenedHierarchy();
			return m_flattenedHierarchy;
		}
	}
	#endregion

	#region Component Initialization
	/// <summary>
	/// Builds the context menu inside m_components, which Dispose releases. The hidden placeholder
	/// marks where verbs are inserted, and the verb separator stays hidden until verbs exist.
	/// </summary>
	private void InitializeComponent()
	{
		m_components = new System.ComponentModel.Container();
		m_contextMenu = new ContextMenuStrip(m_components);
		m_bringToFrontMenuItem = new ToolStripMenuItem();
		m_sendToBackMenuItem = new ToolStripMenuItem();
		m_separator1 = new ToolStripSeparator();
		m_pasteFromClipboardMenuItem = new ToolStripMenuItem();
		m_separator2 = new ToolStripSeparator();
		m_verbsPlaceholderMenuItem = new ToolStripMenuItem();
		m_verbSeparator = new ToolStripSeparator();
		m_viewCodeMenuItem = new ToolStripMenuItem();
		m_propertiesWindowMenuItem = new ToolStripMenuItem();
		m_contextMenu.SuspendLayout();
		SuspendLayout();

		m_contextMenu.Items.AddRange(new ToolStripItem[] {
			m_bringToFrontMenuItem,
			m_sendToBackMenuItem,
			m_separator1,
			m_pasteFromClipboardMenuItem,
			m_separator2,
			m_verbsPlaceholderMenuItem,
			m_verbSeparator,
			m_viewCodeMenuItem,
			m_propertiesWindowMenuItem });
		m_contextMenu.Name = "contextMenu";
		m_contextMenu.Size = new Size(152, 154);

		m_bringToFrontMenuItem.Image = Resources.BringToFront;
		m_bringToFrontMenuItem.Name = "bringToFrontMenuItem";
		m_bringToFrontMenuItem.Size = new Size(151, 22);
		m_bringToFrontMenuItem.Text = "Bring to Front";

		m_sendToBackMenuItem.Image = Resources.SendToBack;
		m_sendToBackMenuItem.Name = "sendToBackMenuItem";
		m_sendToBackMenuItem.Size = new Size(151, 22);
		m_sendToBackMenuItem.Text = "Send to Back";

		m_separator1.Name = "separator1";
		m_separator1.Size = new Size(148, 6);

		m_pasteFromClipboardMenuItem.Name = "pasteMenuItem";
		m_pasteFromClipboardMenuItem.Size = new Size(151, 22);
		m_pasteFromClipboardMenuItem.Text = "Paste";

		m_separator2.Name = "separator2";
		m_separator2.Size = new Size(148, 6);

		m_verbsPlaceholderMenuItem.Name = "verbsMenuItem";
		m_verbsPlaceholderMenuItem.Size = new Size(151, 22);
		m_verbsPlaceholderMenuItem.Visible = false;

		m_verbSeparator.Name = "verbSeparator";
		m_verbSeparator.Size = new Size(148, 6);
		m_verbSeparator.Visible = false;

		m_viewCodeMenuItem.Image = Resources.ViewCode;
		m_viewCodeMenuItem.Name = "viewCodeMenuItem";
		m_viewCodeMenuItem.Size = new Size(151, 22);
		m_viewCodeMenuItem.Text = "View Code";

		m_propertiesWindowMenuItem.Image = Resources.Properties;
		m_propertiesWindowMenuItem.Name = "propertiesMenuItem";
		m_propertiesWindowMenuItem.Size = new Size(151, 22);
		m_propertiesWindowMenuItem.Text = "Properties";

		m_contextMenu.ResumeLayout(false);
		ResumeLayout(false);
	}
	#endregion

	#region Drag Session
	/// <summary>
	/// Holds an in-progress move or resize of the selected items. It travels as the drag data,
	/// OnDragDrop applies it, and it paints feedback while the drag lasts.
	/// </summary>
	private class DragSession
	{
		public DragSession(ReportRootDesigner designer, Control view, object hitGlyph, float x, float y)
		{
			// The view is taken from the designer's editor rather than from the view argument.
			// OnDragEnter compares it with the surface receiving the drag.
			m_view = designer.Editor.View;
			m_designer = designer;
			m_hitGlyph = hitGlyph;
			m_startX = x;
			m_startY = y;
			m_offset = new PointF(0, 0);
			m_current = new PointF(x, y);

			ISelectionService ss = designer.GetServiceInstance(
				typeof(ISelectionService)) as ISelectionService;
			IDesignerHost dh = designer.GetServiceInstance(
				typeof(IDesignerHost)) as IDesignerHost;

			// Keeps each selected item whose parent is not itself selected, so children move
			// implicitly with a selected parent.
			m_draggedItems = new List<ReportItemDesigner>();
			if (ss != null && dh != null)
			{
				// Items whose parent is selected move together with the parent
				foreach (object selected in ss.GetSelectedComponents())
				{
					IComponent component = selected as IComponent;
					if (component == null)
						continue;

					ReportItemDesigner d = dh.GetDesigner(component) as ReportItemDesigner;
					if (d == null)
						continue;

					IComponent parent = d.Parent;
					if (parent == null || !ss.GetComponentSelected(parent))
						m_draggedItems.Add(d);
				}

				// Removes any entry that has another remaining entry among its descendants. The
				// index advances only when nothing was removed, because RemoveAt shifts the next
				// entry into slot i.
				int i = 0;
				while (i < m_draggedItems.Count)
				{
					ReportItemDesigner item = m_draggedItems[i];
					bool removed = false;
					foreach (ReportItemDesigner other in DraggedItems)
					{
						if (other != item && other.IsDescendantOf(item.Component))
						{
							m_draggedItems.RemoveAt(i);
							removed = true;
							break;
						}
					}

					if (!removed)
						i++;
				}
			}
		}

		/// <summary>
		/// The offset is measured from the drag start in document units. A start of (20,30) and a
		/// drop at (25,28) give dx 5 and dy -2. Each item applies the offset according to the
		/// grabbed glyph.
		/// </summary>
		public void MoveDraggedItems(float x, float y)
		{
			float dx = x - m_startX;
			float dy = y - m_startY;

			// With more than one item, the updates share a transaction, so they undo together.
			if (m_draggedItems.Count > 1)
			{
				IDesignerHost dh = m_designer.GetServiceInstance(
					typeof(IDesignerHost)) as IDesignerHost;
				if (dh != null)
				{
					using (DesignerTransaction t = dh.CreateTransaction(
						"Moving " + m_draggedItems.Count.ToString() + " controls"))
					{
						foreach (ReportItemDesigner item in m_draggedItems)
							item.SetBounds(m_hitGlyph, dx, dy, x, y);
						t.Commit();
					}
				}
			}
			else
			{
				foreach (ReportItemDesigner item in m_draggedItems)
					item.SetBounds(m_hitGlyph, dx, dy, x, y);
			}
		}

		/// <summary>
		/// Recomputes the current point from the live mouse position on every paint. Each item then
		/// draws its feedback for the grabbed glyph, offset and current point.
		/// </summary>
		public void PaintDragFeedback(Graphics graphics)
		{
			Point client = m_view.PointToClient(Control.MousePosition);
			m_current = (PointF)m_view.ToDocumentLocation(client);
			m_offset.X = m_current.X - m_startX;
			m_offset.Y = m_current.Y - m_startY;

			foreach (ReportItemDesigner item in m_draggedItems)
				item.DrawConnector(graphics, m_hitGlyph, m_offset, m_current);
		}

		public Control View
		{
			get { return m_view; }
		}

		public List<ReportItemDesigner> DraggedItems
		{
			get { return m_draggedItems; }
		}

		/// <summary>
		/// Decided by ReportItemDesigner.IsSentinel on the grabbed glyph. Only a moving session
		/// makes OnDragDrop reparent the items.
		/// </summary>
		public bool IsMoving
		{
			get { return ReportItemDesigner.IsSentinel(m_hitGlyph); }
		}

		private ReportDesignSurface m_view;
		private ReportRootDesigner m_designer;
		private List<ReportItemDesigner> m_draggedItems;
		private object m_hitGlyph;
		private float m_startX;
		private float m_startY;
		private PointF m_offset;
		private PointF m_current;
	}
	#endregion

	#region Internal State
	private IContainer m_components;
	private ContextMenuStrip m_contextMenu;
	private ToolStripMenuItem m_viewCodeMenuItem;
	private ToolStripSeparator m_separator1;
	private ToolStripMenuItem m_pasteFromClipboardMenuItem;
	private ToolStripSeparator m_separator2;
	private ToolStripMenuItem m_propertiesWindowMenuItem;
	private ToolStripMenuItem m_bringToFrontMenuItem;
	private ToolStripMenuItem m_sendToBackMenuItem;
	private ToolStripMenuItem m_verbsPlaceholderMenuItem;
	private ToolStripSeparator m_verbSeparator;

	private ReportRootDesigner m_designer;
	private ISelectionService m_selectionService;
	private IDesignerHost m_designerHost;
	private IToolboxService m_toolboxService;
	private IComponentChangeService m_csInstance;
	private IMenuCommandService m_mcsInstance;
	private PropertyCache m_pcsInstance;

	/// <summary>
	/// Glyph hit by the last press (for example a handle). A non-null value lets OnMouseMove start
	/// a drag.
	/// </summary>
	private object m_dragSourceValue;
	/// <summary>
	/// Element hit by the last press. OnMouseUp searches its children when a band ends.
	/// </summary>
	private IComponent m_dragSourceView;
	/// <summary>
	/// Active internal drag session, set in OnDragEnter and cleared on drop, on leave and in
	/// OnDragDrop.
	/// </summary>
	private DragSession m_dragStartInfo;

	/// <summary>
	/// Scroll offsets in document units, applied as a translation in the surface transform.
	/// </summary>
	private int m_scrollX;
	private int m_scrollY;
	private Panel m_scroller;
	private System.Windows.Forms.HScrollBar	m_hScrollBar;
	private System.Windows.Forms.VScrollBar	m_vScrollBar;
	private Label m_cornerPanel;
	/// <summary>
	/// Computed by UpdateScrollBars. They decide bar visibility, the corner square and ClientArea.
	/// </summary>
	private bool m_vertScrollEnabled, m_horizScrollEnabled;
	private bool m_rubberBanding;

	/// <summary>
	/// Rubber-band corners in client pixels.
	/// </summary>
	private Point m_rubberStart, m_rubberEnd;
	private Pen m_pen;
	private Brush m_brush;
	/// <summary>
	/// Press point in client pixels. It is the reference for the 4-pixel drag threshold.
	/// </summary>
	private Point m_dragStartPoint;

	private List<IComponent> m_flattenedHierarchy;
	/// <summary>
	/// Cached Graphics carrying the current transform, used for every conversion. It is null after
	/// each invalidation.
	/// </summary>
	private Graphics m_graphics;
	/// <summary>
	/// Snapshot of the surface, and the Graphics drawing into it, kept only while a drag or rubber
	/// band is in progress.
	/// </summary>
	private Graphics m_dragBackGraphics;
	private Bitmap   m_dragBackBuffer;
	private bool m_showDragCue = true;

	/// <summary>
	/// Zoom multiplier, always within 1 to 16 after the constructor sets it to 1.
	/// </summary>
	private float m_zoomFactor;
	#endregion
}
