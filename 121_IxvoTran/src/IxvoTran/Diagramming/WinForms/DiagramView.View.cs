namespace IxvoTran.Diagramming.WinForms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Windows.Forms;
	using IxvoTran.Diagramming.WinForms.Behaviors;
	using IxvoTran.Drawing;

	// The rest of the view, written from its callers: DiagramView.cs (the fragment with the
	// licence check, in-place editing and IZoomTarget, whose fields these are), the behaviors and
	// controllers (coordinates, cursors, scrolling, mouse actions), Interaction.cs (the drawing
	// helpers of the interactive modes), PagedDiagramView (the properties it copies to its page
	// views), ItemListView/NodeListView (DropTarget, DragIndicator), the designer and the
	// samples of 190 (ClientToDoc, OnDragDrop).
	/// <summary>
	/// A Windows Forms control that shows a <see cref="Diagram"/> and lets the user draw and
	/// edit its items with the mouse.
	/// </summary>
	[Description("A control that displays a diagram and lets users draw and modify its items.")]
	[DefaultProperty("Diagram")]
	[Designer(typeof(IxvoTran.Diagramming.WinForms.Design.DiagramViewDesigner))]
	public partial class DiagramView : IScrollBarProvider
	{
		/// <summary>
		/// Initializes a view with a diagram of its own.
		/// </summary>
		public DiagramView()
			: this(new Diagram())
		{
			isDefaultDiagram = true;
		}

		/// <summary>
		/// Initializes a view that shows the specified diagram.
		/// </summary>
		public DiagramView(Diagram diagram)
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.Selectable, true);
			AllowDrop = true;

			hScrollBar = (HScrollBar)((IScrollBarProvider)this).CreateHorizontalScrollBar();
			vScrollBar = (VScrollBar)((IScrollBarProvider)this).CreateVerticalScrollBar();
			hScrollBar.Dock = DockStyle.Bottom;
			vScrollBar.Dock = DockStyle.Right;
			((IScrollBarProvider)this).AddScrollEventHandler(hScrollBar, OnHScroll);
			((IScrollBarProvider)this).AddScrollEventHandler(vScrollBar, OnVScroll);
			Controls.Add(hScrollBar);
			Controls.Add(vScrollBar);

			fu = Font;
			fv = true;
			fw = true;
			fe = "";
			Diagram = diagram;
			Behavior = Behavior.LinkShapes;
		}

		#region Diagram

		/// <summary>
		/// Gets or sets the diagram shown in the view.
		/// </summary>
		[Category("Data")]
		[Description("The diagram shown in the view.")]
		public Diagram Diagram
		{
			get { return fg; }
			set
			{
				if (fg == value)
					return;
				if (fg != null)
					fg.Repaint -= OnDiagramRepaint;
				fg = value;
				isDefaultDiagram = false;
				if (fg != null)
					fg.Repaint += OnDiagramRepaint;
				ResetScrollbars();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets whether the view shows the diagram it created itself.
		/// </summary>
		[Browsable(false)]
		public bool IsDefaultDiagram
		{
			get { return isDefaultDiagram; }
		}

		private void OnDiagramRepaint(object sender, RepaintEventArgs e)
		{
			ResetScrollbars();
			Invalidate();
		}

		#endregion

		#region Behavior

		/// <summary>
		/// Specifies how the control responds to users actions with the mouse.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(Behavior), "LinkShapes")]
		[Description("Specifies how the control responds to users actions with the mouse.")]
		public Behavior Behavior
		{
			get { return behavior; }
			set
			{
				behavior = value;
				CustomBehavior = CreateBehavior(value);
			}
		}

		/// <summary>
		/// Gets or sets the object that handles the mouse input of the view; setting
		/// <see cref="Behavior"/> creates one of the standard behaviors.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BehaviorBase CustomBehavior
		{
			get { return currentBehavior; }
			set
			{
				if (currentBehavior != null)
					currentBehavior.CancelDrag();
				currentBehavior = value;
			}
		}

		private BehaviorBase CreateBehavior(Behavior value)
		{
			switch (value)
			{
				case Behavior.Modify:
					return new ModifyBehavior(this);
				case Behavior.DrawShapes:
					return new DrawShapesBehavior(this);
				case Behavior.DrawLinks:
					return new DrawLinksBehavior(this);
				case Behavior.LinkTables:
					return new LinkNodesBehavior<TableNode>(this, d => new TableNode(d));
				case Behavior.DrawTables:
					return new DrawTablesBehavior(this);
				case Behavior.DrawControls:
					return new DrawControlsBehavior(this);
				case Behavior.LinkControls:
					return new LinkNodesBehavior<ControlNode>(this, d => new ControlNode(this));
				case Behavior.DoNothing:
					return new DoNothingBehavior(this);
				case Behavior.Custom:
					return new CustomTypesBehavior(this);
				case Behavior.DrawContainers:
					return new DrawContainersBehavior(this);
				case Behavior.LinkContainers:
					return new LinkNodesBehavior<ContainerNode>(this, d => new ContainerNode(d));
				case Behavior.Pan:
					return new PanBehavior(this, false);
				case Behavior.DrawTreeViews:
					return new DrawTreeViewsBehavior(this);
				case Behavior.LinkTreeViews:
					return new LinkNodesBehavior<TreeViewNode>(this, d => new TreeViewNode(d));
				case Behavior.SelectOnly:
					return new SelectOnlyBehavior(this);
				case Behavior.Magnify:
					return new LassoBehavior(this, true);
				default:
					return new LinkShapesBehavior(this);
			}
		}

		/// <summary>
		/// Gets or sets the type of the nodes Behavior.Custom draws.
		/// </summary>
		[Browsable(false)]
		public Type CustomNodeType
		{
			get { return customNodeType; }
			set { customNodeType = value; }
		}

		/// <summary>
		/// Gets or sets the type of the links Behavior.Custom draws.
		/// </summary>
		[Browsable(false)]
		public Type CustomLinkType
		{
			get { return customLinkType; }
			set { customLinkType = value; }
		}

		/// <summary>
		/// Gets what the modifier keys do while the user works with the mouse.
		/// </summary>
		[Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ModifierKeyActions ModifierKeyActions
		{
			get { return modifierKeyActions; }
		}

		/// <summary>
		/// Gets or sets what the left mouse button does.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(MouseButtonActions), "Select")]
		public MouseButtonActions LeftButtonActions
		{
			get { return leftButtonActions; }
			set { leftButtonActions = value; }
		}

		/// <summary>
		/// Gets or sets what the middle mouse button does.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(MouseButtonActions), "Scroll")]
		public MouseButtonActions MiddleButtonActions
		{
			get { return middleButtonActions; }
			set { middleButtonActions = value; }
		}

		/// <summary>
		/// Gets or sets what the right mouse button does.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(MouseButtonActions), "Cancel")]
		public MouseButtonActions RightButtonActions
		{
			get { return rightButtonActions; }
			set { rightButtonActions = value; }
		}

		/// <summary>
		/// Returns whether the specified button is given the specified action.
		/// </summary>
		internal bool CheckButton(MouseButtons button, MouseButtonActions action)
		{
			return (GetButtonActions(button) & action) != 0;
		}

		/// <summary>
		/// Returns whether the specified button performs the specified action.
		/// </summary>
		internal bool IsMouseAction(MouseButtons button, MouseButtonActions action)
		{
			return CheckButton(button, action);
		}

		private MouseButtonActions GetButtonActions(MouseButtons button)
		{
			switch (button)
			{
				case MouseButtons.Left:
					return leftButtonActions;
				case MouseButtons.Middle:
					return middleButtonActions;
				case MouseButtons.Right:
					return rightButtonActions;
				default:
					return MouseButtonActions.None;
			}
		}

		/// <summary>
		/// Specifies whether inplace text editing can be activated by double clicking.
		/// </summary>
		[Category("Inplace text editing")]
		[DefaultValue(false)]
		[Description("Allows activating inplace editing mode by double clicking.")]
		public bool AllowInplaceEdit
		{
			get { return allowInplaceEdit; }
			set { allowInplaceEdit = value; }
		}

		/// <summary>
		/// Gets or sets whether Enter ends in-place editing and keeps the text.
		/// </summary>
		[Category("Inplace text editing")]
		[DefaultValue(true)]
		public bool InplaceEditAcceptOnEnter
		{
			get { return fv; }
			set { fv = value; }
		}

		/// <summary>
		/// Gets or sets whether Escape ends in-place editing and drops the text.
		/// </summary>
		[Category("Inplace text editing")]
		[DefaultValue(true)]
		public bool InplaceEditCancelOnEsc
		{
			get { return fw; }
			set { fw = value; }
		}

		/// <summary>
		/// Gets or sets the font of the in-place text editor.
		/// </summary>
		[Category("Inplace text editing")]
		public Font InplaceEditFont
		{
			get { return fu; }
			set { fu = value; }
		}

		/// <summary>
		/// Gets the item whose handles the view shows under the mouse, or null.
		/// </summary>
		[Browsable(false)]
		public DiagramItem AutoHandlesItem
		{
			get { return autoHandlesItem; }
		}

		#endregion

		#region In-place edit events

		/// <summary>
		/// Raised before in-place editing starts; a handler may supply the editor control.
		/// </summary>
		public event InPlaceEditEventHandler CreateEditControl
		{
			add { ev += value; }
			remove { ev -= value; }
		}

		/// <summary>
		/// Raised after a custom editor control has been removed.
		/// </summary>
		public event InPlaceEditEventHandler DestroyEditControl;

		/// <summary>
		/// Raised when in-place editing starts.
		/// </summary>
		public event InPlaceEditEventHandler EnterInplaceEditMode;

		/// <summary>
		/// Raised when in-place editing ends.
		/// </summary>
		public event InPlaceEditEventHandler LeaveInplaceEditMode;

		/// <summary>
		/// Raised when a <see cref="ControlNode"/> draws its control, so that a handler can paint it.
		/// </summary>
		public event PaintControlEventHandler PaintControl;

		protected virtual void OnCreateEditControl(InPlaceEditEventArgs e)
		{
			if (ev != null)
				ev(this, e);
		}

		protected virtual void OnDestroyEditControl(InPlaceEditEventArgs e)
		{
			if (DestroyEditControl != null)
				DestroyEditControl(this, e);
		}

		protected virtual void OnEnterInplaceEditMode(InPlaceEditEventArgs e)
		{
			if (EnterInplaceEditMode != null)
				EnterInplaceEditMode(this, e);
		}

		protected virtual void OnLeaveInplaceEditMode(InPlaceEditEventArgs e)
		{
			if (LeaveInplaceEditMode != null)
				LeaveInplaceEditMode(this, e);
		}

		internal void RaisePaintControl(PaintControlEventArgs e)
		{
			if (PaintControl != null)
				PaintControl(this, e);
		}

		#endregion

		#region Zoom and scroll

		/// <summary>
		/// Gets or sets the zoom factor of the view, in percent.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(100f)]
		[Description("The zoom factor of the view, in percent.")]
		public float ZoomFactor
		{
			get { return zoomFactor; }
			set
			{
				value = Math.Max(1, value);
				if (zoomFactor == value)
					return;
				zoomFactor = value;
				ResetScrollbars();
				Invalidate();
				RaiseZoomLevelChanged(EventArgs.Empty);
				RaiseViewChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the horizontal scroll position: the document coordinate shown at the left
		/// side of the view.
		/// </summary>
		[Browsable(false)]
		public float ScrollX
		{
			get { return scrollX; }
			set
			{
				scrollX = value;
				ResetScrollbars();
				Invalidate();
				RaiseViewChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the vertical scroll position: the document coordinate shown at the top of
		/// the view.
		/// </summary>
		[Browsable(false)]
		public float ScrollY
		{
			get { return scrollY; }
			set
			{
				scrollY = value;
				ResetScrollbars();
				Invalidate();
				RaiseViewChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Scrolls the view to the specified document point.
		/// </summary>
		public void ScrollTo(float x, float y)
		{
			scrollX = x;
			scrollY = y;
			ResetScrollbars();
			Invalidate();
			RaiseViewChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets whether the view scrolls when an item is dragged near its edge.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool AutoScroll
		{
			get { return autoScroll; }
			set { autoScroll = value; }
		}

		/// <summary>
		/// Gets or sets whether the view shows its scroll bars.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		public bool ShowScrollbars
		{
			get { return showScrollbars; }
			set
			{
				showScrollbars = value;
				ResetScrollbars();
			}
		}

		/// <summary>
		/// Gets the horizontal scroll bar.
		/// </summary>
		[Browsable(false)]
		public HScrollBar HScrollBar
		{
			get { return hScrollBar; }
		}

		/// <summary>
		/// Gets the vertical scroll bar.
		/// </summary>
		[Browsable(false)]
		public VScrollBar VScrollBar
		{
			get { return vScrollBar; }
		}

		/// <summary>
		/// Gets the part of the diagram the view shows, in document coordinates.
		/// </summary>
		[Browsable(false)]
		public RectangleF Viewport
		{
			get { return ClientToDoc(DrawingArea); }
		}

		/// <summary>
		/// Zooms and scrolls the view so that the whole diagram fits in it.
		/// </summary>
		public void ZoomToFit()
		{
			if (fg == null)
				return;
			RectangleF content = fg.GetContentBounds(false, false);
			if (content.Width <= 0 || content.Height <= 0)
				content = fg.Bounds;
			ZoomToRect(content);
		}

		/// <summary>
		/// Zooms and scrolls the view so that the specified document rectangle fills it.
		/// </summary>
		public void ZoomToRect(RectangleF rect)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			Rectangle area = DrawingArea;
			if (area.Width <= 0 || area.Height <= 0)
				return;
			float pixelsX, pixelsY;
			using (GdiGraphics g = CreateUnitGraphics(100))
			{
				Rectangle device = Utilities.DocToDevice(g, new RectangleF(0, 0, rect.Width, rect.Height));
				pixelsX = Math.Max(1, device.Width);
				pixelsY = Math.Max(1, device.Height);
			}
			float zoom = 100 * Math.Min(area.Width / pixelsX, area.Height / pixelsY);
			zoomFactor = Math.Max(1, zoom);
			scrollX = rect.X;
			scrollY = rect.Y;
			ResetScrollbars();
			Invalidate();
			RaiseZoomLevelChanged(EventArgs.Empty);
			RaiseViewChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Scrolls to the position a pan interaction reached, kept within the diagram's bounds.
		/// </summary>
		internal void ScrollPositionChanged(float x, float y, RectangleF viewport)
		{
			ChangeDiagramScroll(x, y, viewport);
		}

		/// <summary>
		/// Scrolls to the specified position, kept within the diagram's bounds for a viewport of
		/// the specified size.
		/// </summary>
		internal void ChangeDiagramScroll(float x, float y, RectangleF viewport)
		{
			RectangleF bounds = fg.Bounds;
			x = Math.Max(bounds.Left, Math.Min(bounds.Right - viewport.Width, x));
			y = Math.Max(bounds.Top, Math.Min(bounds.Bottom - viewport.Height, y));
			if (bounds.Width < viewport.Width)
				x = bounds.Left;
			if (bounds.Height < viewport.Height)
				y = bounds.Top;
			ScrollTo(x, y);
		}

		/// <summary>
		/// Sets the ranges and positions of the scroll bars from the diagram's bounds, the zoom
		/// factor and the scroll position.
		/// </summary>
		internal void ResetScrollbars()
		{
			if (hScrollBar == null || fg == null)
				return;
			bool show = showScrollbars;
			hScrollBar.Visible = show;
			vScrollBar.Visible = show;
			if (!show)
				return;

			RectangleF bounds = fg.Bounds;
			RectangleF viewport = Viewport;
			updatingScrollbars = true;
			try
			{
				SetScrollBar(hScrollBar, bounds.Left, bounds.Right, viewport.Width, scrollX);
				SetScrollBar(vScrollBar, bounds.Top, bounds.Bottom, viewport.Height, scrollY);
			}
			finally
			{
				updatingScrollbars = false;
			}
		}

		private void SetScrollBar(ScrollBar bar, float min, float max, float page, float value)
		{
			// The bars count in tenths of the document unit.
			IScrollBarProvider provider = this;
			int iMin = (int)Math.Floor(Math.Min(min, value) * 10);
			int iPage = Math.Max(1, (int)(page * 10));
			int iMax = Math.Max(iMin + iPage, (int)Math.Ceiling(Math.Max(max, value + page) * 10));
			provider.SetMinimum(bar, iMin);
			provider.SetMaximum(bar, iMax);
			provider.SetLargeChange(bar, iPage);
			provider.SetValue(bar, Math.Max(iMin, Math.Min(iMax, (int)(value * 10))));
		}

		private void OnHScroll(object sender, ScrollEventArgs e)
		{
			if (updatingScrollbars)
				return;
			scrollX = e.NewValue / 10f;
			Invalidate();
			RaiseViewChanged(EventArgs.Empty);
		}

		private void OnVScroll(object sender, ScrollEventArgs e)
		{
			if (updatingScrollbars)
				return;
			scrollY = e.NewValue / 10f;
			Invalidate();
			RaiseViewChanged(EventArgs.Empty);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (fg == null)
				return;
			RectangleF viewport = Viewport;
			if ((Control.ModifierKeys & Keys.Control) != 0)
				ZoomFactor = zoomFactor * (e.Delta > 0 ? 1.1f : 1 / 1.1f);
			else
				ChangeDiagramScroll(scrollX, scrollY - e.Delta / 120f * viewport.Height / 10, viewport);
		}

		#endregion

		#region IScrollBarProvider

		Control IScrollBarProvider.CreateHorizontalScrollBar() { return scrollBarProvider.CreateHorizontalScrollBar(); }
		Control IScrollBarProvider.CreateVerticalScrollBar() { return scrollBarProvider.CreateVerticalScrollBar(); }
		void IScrollBarProvider.SetMinimum(Control scrollBar, float minimum) { scrollBarProvider.SetMinimum(scrollBar, minimum); }
		float IScrollBarProvider.GetMinimum(Control scrollBar) { return scrollBarProvider.GetMinimum(scrollBar); }
		void IScrollBarProvider.SetMaximum(Control scrollBar, float maximum) { scrollBarProvider.SetMaximum(scrollBar, maximum); }
		float IScrollBarProvider.GetMaximum(Control scrollBar) { return scrollBarProvider.GetMaximum(scrollBar); }
		void IScrollBarProvider.SetValue(Control scrollBar, float value) { scrollBarProvider.SetValue(scrollBar, value); }
		float IScrollBarProvider.GetValue(Control scrollBar) { return scrollBarProvider.GetValue(scrollBar); }
		void IScrollBarProvider.SetLargeChange(Control scrollBar, float largeChange) { scrollBarProvider.SetLargeChange(scrollBar, largeChange); }
		float IScrollBarProvider.GetLargeChange(Control scrollBar) { return scrollBarProvider.GetLargeChange(scrollBar); }
		void IScrollBarProvider.AddScrollEventHandler(Control scrollBar, ScrollEventHandler handler) { scrollBarProvider.AddScrollEventHandler(scrollBar, handler); }

		#endregion

		#region Coordinates

		/// <summary>
		/// Gets the client area the diagram is drawn in (without the scroll bars).
		/// </summary>
		internal Rectangle DrawingArea
		{
			get
			{
				Rectangle r = ClientRectangle;
				if (hScrollBar != null && hScrollBar.Visible)
					r.Height -= hScrollBar.Height;
				if (vScrollBar != null && vScrollBar.Visible)
					r.Width -= vScrollBar.Width;
				r.Width = Math.Max(0, r.Width);
				r.Height = Math.Max(0, r.Height);
				return r;
			}
		}

		/// <summary>
		/// Returns a graphics surface with the diagram's unit and the specified zoom applied.
		/// </summary>
		private GdiGraphics CreateUnitGraphics(float zoom)
		{
			Bitmap bitmap = new Bitmap(1, 1);
			Graphics g = Graphics.FromImage(bitmap);
			ApplyTransform(g, zoom, 0, 0);
			return new GdiGraphics(g);
		}

		/// <summary>
		/// Sets a graphics to draw the document: the diagram's unit, the zoom factor and the scroll
		/// position.
		/// </summary>
		private void ApplyTransform(Graphics g, float zoom, float sx, float sy)
		{
			g.ResetTransform();
			if (fg != null)
				fg.MeasureUnit.ApplyTo(g);
			else
				g.PageUnit = GraphicsUnit.Pixel;
			g.ScaleTransform(zoom / 100f, zoom / 100f);
			g.TranslateTransform(-sx, -sy);
		}

		/// <summary>
		/// Converts a point from client to document coordinates.
		/// </summary>
		public PointF ClientToDoc(PointF point)
		{
			using (GdiGraphics g = CreateGdiGraphics())
				return Utilities.DeviceToDoc(g, point);
		}

		/// <summary>
		/// Converts a point from client to document coordinates.
		/// </summary>
		public PointF ClientToDoc(Point point)
		{
			using (GdiGraphics g = CreateGdiGraphics())
				return Utilities.DeviceToDoc(g, point.X, point.Y);
		}

		/// <summary>
		/// Converts a rectangle from client to document coordinates.
		/// </summary>
		public RectangleF ClientToDoc(Rectangle rect)
		{
			using (GdiGraphics g = CreateGdiGraphics())
				return Utilities.DeviceToDoc(g, rect);
		}

		/// <summary>
		/// Converts a point from document to client coordinates.
		/// </summary>
		public Point DocToClient(PointF point)
		{
			using (GdiGraphics g = CreateGdiGraphics())
				return Utilities.DocToDevice(g, point);
		}

		/// <summary>
		/// Converts a rectangle from document to client coordinates.
		/// </summary>
		public Rectangle DocToClient(RectangleF rect)
		{
			using (GdiGraphics g = CreateGdiGraphics())
				return Utilities.DocToDevice(g, rect);
		}

		/// <summary>
		/// Returns a graphics surface of the view, set to draw the document as the view does.
		/// </summary>
		internal IGraphics CreateIGraphics()
		{
			return CreateGdiGraphics();
		}

		/// <summary>
		/// Returns a GDI+ graphics surface of the view, set to draw the document as the view does.
		/// </summary>
		internal GdiGraphics CreateGdiGraphics()
		{
			Graphics g = IsHandleCreated ? CreateGraphics() : Graphics.FromImage(new Bitmap(1, 1));
			ApplyTransform(g, zoomFactor, scrollX, scrollY);
			return new GdiGraphics(g);
		}

		/// <summary>
		/// Returns the graphics surface of the view's window, set to draw the document.
		/// </summary>
		internal GdiGraphics GetDeviceGraphics()
		{
			return CreateGdiGraphics();
		}

		/// <summary>
		/// Releases a graphics surface the view handed out.
		/// </summary>
		internal void ReleaseIfExternal(IGraphics graphics)
		{
			IDisposable disposable = graphics as IDisposable;
			if (disposable != null && graphics != paintGraphics)
				disposable.Dispose();
		}

		/// <summary>
		/// Returns what is under a document point: the item, its handle and its manipulator.
		/// </summary>
		internal InputState GetInputState(PointF point)
		{
			InputState state = new InputState();
			state.PointerPosition = point;
			if (fg == null)
				return state;

			// Handles of the active item first, then those of the other selected items, then the
			// frame of a multiple selection.
			DiagramItem active = fg.ActiveItem;
			if (active != null && fg.IsItemInteractive(active))
			{
				AdjustmentHandle handle = active.HitTestHandle(point);
				if (handle != null)
				{
					state.PointedItem = active;
					state.PointedHandle = handle;
				}
			}
			if (state.PointedHandle == null)
			{
				for (int i = fg.Selection.Items.Count - 1; i >= 0; i--)
				{
					DiagramItem item = fg.Selection.Items[i];
					if (item == active || !fg.IsItemInteractive(item))
						continue;
					AdjustmentHandle handle = item.HitTestHandle(point);
					if (handle != null)
					{
						state.PointedItem = item;
						state.PointedHandle = handle;
						break;
					}
				}
			}

			DiagramItem pointed = fg.GetItemAt(point, i => fg.IsItemInteractive(i));
			if (state.PointedItem == null)
				state.PointedItem = pointed;
			if (pointed != null)
				state.PointedManipulator = pointed.HitTestManipulators(point);
			return state;
		}

		#endregion

		#region Cursors

		/// <summary>
		/// Gets or sets the cursor shown when the mouse is over no item.
		/// </summary>
		[Category("Cursors")]
		public Cursor PointerCursor
		{
			get { return pointerCursor; }
			set { pointerCursor = value; }
		}

		/// <summary>
		/// Gets or sets the cursor shown while the view is panned.
		/// </summary>
		[Category("Cursors")]
		public Cursor PanCursor
		{
			get { return panCursor; }
			set { panCursor = value; }
		}

		/// <summary>
		/// Returns the cursor for a cursor hint of a behavior or an interaction.
		/// </summary>
		internal Cursor GetCursor(CursorHint hint)
		{
			switch (hint)
			{
				case CursorHint.Move:
					return Cursors.SizeAll;
				case CursorHint.HorizontalResize:
					return Cursors.SizeWE;
				case CursorHint.VerticalResize:
					return Cursors.SizeNS;
				case CursorHint.DiagonalResize:
					return Cursors.SizeNWSE;
				case CursorHint.CounterDiagonalResize:
					return Cursors.SizeNESW;
				case CursorHint.Rotate:
				case CursorHint.DrawLink:
				case CursorHint.AllowLink:
				case CursorHint.LinkPointer:
				case CursorHint.Magnet:
					return Cursors.Hand;
				case CursorHint.DisallowLink:
				case CursorHint.Disallow:
				case CursorHint.NotAllowed:
					return Cursors.No;
				case CursorHint.Crosshair:
					return Cursors.Cross;
				case CursorHint.Pan:
				case CursorHint.RectPan:
					return panCursor;
				case CursorHint.DontChange:
					return Cursor;
				default:
					return pointerCursor;
			}
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Gets or sets the color of the border drawn around the view.
		/// </summary>
		[Category("Appearance")]
		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the width in pixels of the border drawn around the view; 0 draws none.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		public int BorderWidth
		{
			get { return borderWidth; }
			set { borderWidth = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how the view smooths lines.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(SmoothingMode.AntiAlias)]
		public SmoothingMode SmoothingMode
		{
			get { return smoothingMode; }
			set { smoothingMode = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets how the view renders text.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(TextRenderingHint.AntiAlias)]
		public TextRenderingHint TextRenderingHint
		{
			get { return textRenderingHint; }
			set { textRenderingHint = value; Invalidate(); }
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawView(e.Graphics, e.ClipRectangle);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ResetScrollbars();
		}

		/// <summary>
		/// Draws what the view shows: the diagram at the zoom and scroll position, the selection
		/// handles, the running interaction, the border, and in trial mode the trial message.
		/// </summary>
		internal void DrawView(Graphics graphics, Rectangle clip)
		{
			Rectangle area = DrawingArea;
			graphics.SetClip(area);
			graphics.Clear(BackColor);
			if (fg != null)
			{
				GraphicsState saved = graphics.Save();
				ApplyTransform(graphics, zoomFactor, scrollX, scrollY);
				graphics.SmoothingMode = smoothingMode;
				graphics.TextRenderingHint = textRenderingHint;
				GdiGraphics g = new GdiGraphics(graphics);
				paintGraphics = g;
				try
				{
					RectangleF visible = Utilities.DeviceToDoc(g, area);
					RenderOptions options = fg.RenderOptions;
					options.VisibleRect = visible;
					fg.Draw(g, options, visible, false);
					fg.DrawSelectionHandles(g, options);
					InteractionState interaction = fg.Interaction;
					if (interaction != null && interaction.CurrentItem is Selection)
						interaction.CurrentItem.Draw(g, options);
					if (currentBehavior != null)
						currentBehavior.DrawInteraction(g);
				}
				finally
				{
					paintGraphics = null;
					graphics.Restore(saved);
				}
			}
			graphics.ResetClip();

			if (TrialMode)
			{
				CheckTrialPeriod();
				string message = RenderOptions.InternalMsg;
				if (!string.IsNullOrEmpty(message))
					using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(Color.Red))
						graphics.DrawString(message, Font, brush, area.Left + 4, area.Top + 4);
			}

			if (borderWidth > 0)
				using (System.Drawing.Pen pen = new System.Drawing.Pen(borderColor, borderWidth))
					graphics.DrawRectangle(pen, borderWidth / 2, borderWidth / 2,
						Width - borderWidth, Height - borderWidth);
		}

		/// <summary>
		/// Saves an image of what the view shows for an interactive mode that draws its preview
		/// over it (see <see cref="InitialPicture"/>).
		/// </summary>
		internal void PrepareInteractiveMode()
		{
			if (initialPicture != null)
				initialPicture.Dispose();
			initialPicture = CreateImage();
		}

		/// <summary>
		/// Gets the image PrepareInteractiveMode saved.
		/// </summary>
		internal Bitmap InitialPicture
		{
			get { return initialPicture; }
		}

		/// <summary>
		/// Draws the frame of the view (its border) on a graphics surface.
		/// </summary>
		internal void DrawFrame(IGraphics graphics)
		{
			if (borderWidth <= 0)
				return;
			GdiGraphics gdi = graphics as GdiGraphics;
			if (gdi == null)
				return;
			GraphicsState state = gdi.Graphics.Save();
			gdi.Graphics.ResetTransform();
			gdi.Graphics.PageUnit = GraphicsUnit.Pixel;
			using (System.Drawing.Pen pen = new System.Drawing.Pen(borderColor, borderWidth))
				gdi.Graphics.DrawRectangle(pen, borderWidth / 2, borderWidth / 2,
					Width - borderWidth, Height - borderWidth);
			gdi.Graphics.Restore(state);
		}

		/// <summary>
		/// Returns an image of what the view shows, as large as its client area.
		/// </summary>
		public Bitmap CreateImage()
		{
			Bitmap bitmap = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
			using (Graphics g = Graphics.FromImage(bitmap))
				DrawView(g, new Rectangle(Point.Empty, bitmap.Size));
			return bitmap;
		}

		#endregion

		#region Mouse and keyboard

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!Focused)
				Focus();
			if (iv)
				EndEdit(true);
			if (fg == null || currentBehavior == null)
				return;
			Capture = true;
			currentBehavior.OnMouseDown(e.Location, e.Button);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (fg == null || currentBehavior == null)
				return;
			autoHandlesItem = fg.GetItemAt(ClientToDoc(e.Location), i => !i.Selected && fg.IsItemInteractive(i));
			currentBehavior.OnMouseMove(e.Location);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Capture = false;
			if (fg == null || currentBehavior == null)
				return;
			currentBehavior.OnMouseUp(e.Location, e.Button);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (fg == null || !allowInplaceEdit || e.Button != MouseButtons.Left)
				return;
			PointF point = ClientToDoc(e.Location);
			DiagramItem item = fg.GetItemAt(point, i => fg.IsItemInteractive(i));
			InplaceEditable editable = item as InplaceEditable;
			if (editable != null)
				BeginEdit(item, editable, point);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Escape || keyData == Keys.Delete)
				return true;
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (fg == null || iv)
				return;
			if (e.KeyCode == Keys.Escape && currentBehavior != null)
			{
				currentBehavior.CancelDrag();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Delete)
			{
				fg.StartCompositeOperation();
				foreach (DiagramItem item in fg.Selection.Items.ToArray())
					if (fg.IsItemInteractive(item))
						fg.Items.Remove(item);
				fg.CommitCompositeOperation();
				e.Handled = true;
			}
			else if (e.Control && e.KeyCode == Keys.Z)
			{
				fg.UndoManager.Undo();
				e.Handled = true;
			}
			else if (e.Control && e.KeyCode == Keys.Y)
			{
				fg.UndoManager.Redo();
				e.Handled = true;
			}
			Invalidate();
		}

		#endregion

		#region Drag and drop

		/// <summary>
		/// Gets the view an item is being dragged over, or null.
		/// </summary>
		public static DiagramView DropTarget
		{
			get { return dropTarget; }
		}

		/// <summary>
		/// Gets or sets how the view shows an item dragged over it from a list control.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(DragIndicator), "None")]
		public DragIndicator DragIndicator
		{
			get { return dragIndicator; }
			set { dragIndicator = value; }
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
			dropTarget = this;
			if (e.Data.GetDataPresent(typeof(DraggedShape)) || e.Data.GetDataPresent(typeof(DraggedItem)))
				e.Effect = (e.AllowedEffect & DragDropEffects.Copy) != 0 ? DragDropEffects.Copy : e.AllowedEffect;
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			dropTarget = this;
			if (e.Data.GetDataPresent(typeof(DraggedShape)) || e.Data.GetDataPresent(typeof(DraggedItem)))
				e.Effect = (e.AllowedEffect & DragDropEffects.Copy) != 0 ? DragDropEffects.Copy : e.AllowedEffect;
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			if (dropTarget == this)
				dropTarget = null;
		}

		/// <summary>
		/// Creates the node a shape or an item dragged from a list control stands for, at the
		/// drop point.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			if (dropTarget == this)
				dropTarget = null;
			if (fg == null)
				return;

			PointF position = ClientToDoc(PointToClient(new Point(e.X, e.Y)));
			if (fg.AlignToGrid)
				position = fg.AlignPointToGrid(position);

			DiagramNode node = null;
			DraggedShape shape = e.Data.GetData(typeof(DraggedShape)) as DraggedShape;
			if (shape != null)
			{
				ShapeNode shapeNode = new ShapeNode(fg);
				shapeNode.Shape = Shape.FromId(shape.Id);
				shapeNode.Bounds = new RectangleF(position, shape.Size);
				node = shapeNode;
			}
			DraggedItem dragged = e.Data.GetData(typeof(DraggedItem)) as DraggedItem;
			if (dragged != null)
			{
				node = dragged.Item.Clone(false) as DiagramNode;
				if (node != null)
				{
					RectangleF b = node.Bounds;
					node.Bounds = new RectangleF(position, b.Size);
				}
			}
			if (node == null)
				return;

			fg.Nodes.Add(node);
			fg.RaiseCreated(node);
			fg.Selection.Change(node);
		}

		#endregion

		#region IResolution

		/// <summary>
		/// Gets the horizontal resolution of the view, in dots per inch.
		/// </summary>
		[Browsable(false)]
		public float DpiX
		{
			get
			{
				using (Graphics g = IsHandleCreated ? CreateGraphics() : Graphics.FromImage(new Bitmap(1, 1)))
					return g.DpiX;
			}
		}

		/// <summary>
		/// Gets the vertical resolution of the view, in dots per inch.
		/// </summary>
		[Browsable(false)]
		public float DpiY
		{
			get
			{
				using (Graphics g = IsHandleCreated ? CreateGraphics() : Graphics.FromImage(new Bitmap(1, 1)))
					return g.DpiY;
			}
		}

		#endregion

		#region Fields

		// Fields named as DiagramView.cs reads them.
		private EventHandler<CopyHostedControlEventArgs> fa;
		private EventHandler<DrawEventArgs> fb;
		private string fe;
		private Diagram fg;
		private Font fu;
		private bool fv;
		private bool fw;
		private int hi;
		private int hj;
		private InplaceEditable iu;
		private Control it;
		private Control ir;
		private bool iv;
		private EventHandler iw;
		private EventHandler ix;
		private bool iy;
		private InPlaceEditEventHandler ev;
		private static DateTime trialStartTime = DateTime.Now;
		private static bool trialExpired;

		private bool isDefaultDiagram;
		private Behavior behavior;
		private BehaviorBase currentBehavior;
		private Type customNodeType = typeof(ShapeNode);
		private Type customLinkType = typeof(DiagramLink);
		private ModifierKeyActions modifierKeyActions = new ModifierKeyActions();
		private MouseButtonActions leftButtonActions = MouseButtonActions.Select;
		private MouseButtonActions middleButtonActions = MouseButtonActions.Scroll;
		private MouseButtonActions rightButtonActions = MouseButtonActions.Cancel;
		private bool allowInplaceEdit;
		private DiagramItem autoHandlesItem;
		private float zoomFactor = 100;
		private float scrollX;
		private float scrollY;
		private bool autoScroll = true;
		private bool showScrollbars = true;
		private bool updatingScrollbars;
		private HScrollBar hScrollBar;
		private VScrollBar vScrollBar;
		private IScrollBarProvider scrollBarProvider = new WinFormsScrollBarProvider();
		private Cursor pointerCursor = Cursors.Default;
		private Cursor panCursor = Cursors.Hand;
		private Color borderColor = Color.Black;
		private int borderWidth;
		private SmoothingMode smoothingMode = SmoothingMode.AntiAlias;
		private TextRenderingHint textRenderingHint = TextRenderingHint.AntiAlias;
		private IGraphics paintGraphics;
		private Bitmap initialPicture;
		private DragIndicator dragIndicator = DragIndicator.None;
		private static DiagramView dropTarget;

		#endregion
	}
}
