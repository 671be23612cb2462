using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Hosts dock items: tool windows docked at its sides, floating in their own frames,
	/// collapsed to tabs at its edges (auto-hide) or shown as dialogs, around a tabbed document
	/// area. Add a <see cref="DockItem"/> to <see cref="Items"/>; its WindowMode and DockStyle say
	/// where it goes. Windows are dragged by their title bar or tab and dropped on the docking
	/// guides shown meanwhile, or moved with their title bar buttons and context menu.
	/// </summary>
	public class DockControl : DockPanel, IMessageFilter
	{
		/// <summary>
		/// The version written with a saved layout.
		/// </summary>
		public const int CurrentVersion = 1;

		#region Fields

		private readonly DockPanel rootPanel;
		private DockWindow tabbedDocument;
		private readonly Dictionary<DockStyle, DockContainer> containers = new Dictionary<DockStyle, DockContainer>();
		private readonly ObservableCollection<DockItem> items = new ObservableCollection<DockItem>();
		private readonly List<DockItem> placedItems = new List<DockItem>();
		private bool loadingLayout;

		/// <summary>
		/// While set, split panels and dock windows skip their layout; the dock control sets it
		/// while it changes the panel tree and lays the whole tree out once afterwards.
		/// </summary>
		internal bool parentLayoutSuspended;
		private bool resumePending;
		private bool updatingLayout;

		private AutoHideForm autoHideForm;
		private DockItem autoHideItem;
		private readonly Timer autoHideTimer;
		private bool suspendAutoHide;
		private bool autoHideSplitterDown;

		private DockForm dragFrame;
		private Point dragOffset;
		private readonly Timer dragTimer;
		private readonly List<DockGuideForm> edgeGuides = new List<DockGuideForm>();
		private DockGuideForm centerGuide;
		private DockWindow guideTarget;
		private DockPreviewForm previewForm;

		private Color borderColor = Color.FromArgb(142, 155, 188);
		private Color buttonForeColor = Color.Black;
		private Color inactiveForeColor = Color.FromArgb(64, 64, 64);
		private Color headerStartColor = Color.FromArgb(255, 242, 157);
		private Color headerEndColor = Color.FromArgb(255, 226, 128);
		private Color inactiveHeaderStartColor = Color.FromArgb(220, 228, 244);
		private Color inactiveHeaderEndColor = Color.FromArgb(196, 208, 234);
		private Color inactiveSelectedHeaderStartColor = Color.FromArgb(250, 251, 253);
		private Color inactiveSelectedHeaderEndColor = Color.FromArgb(226, 232, 243);
		private Color hoverStartColor = Color.FromArgb(255, 252, 244);
		private Color hoverEndColor = Color.FromArgb(255, 236, 181);
		private Color hoverBorderColor = Color.FromArgb(229, 195, 101);
		private Color contentStartColor = Color.FromArgb(255, 255, 255);
		private Color contentEndColor = Color.FromArgb(245, 246, 250);
		private Color tabStartColor = Color.FromArgb(242, 244, 249);
		private Color tabEndColor = Color.FromArgb(218, 224, 236);
		private Color complexTabStartColor = Color.FromArgb(214, 222, 238);
		private Color complexTabEndColor = Color.FromArgb(192, 204, 228);
		private Color tabDocumentStartColor = Color.FromArgb(255, 255, 255);
		private Color tabDocumentEndColor = Color.FromArgb(213, 224, 243);
		private Color tabDocumentBorderColor = Color.FromArgb(142, 155, 188);
		private Color dockPreviewColor = SystemColors.Highlight;
		private Color[] dockHandlerColors = new Color[] {
			Color.FromArgb(252, 253, 255), Color.FromArgb(232, 238, 248),
			Color.FromArgb(214, 224, 242), Color.FromArgb(240, 244, 251) };

		private int splitterSize = 4;
		private int minWindowSize = 40;
		private int tabOffset = 2;
		private int autoHideOffset = 4;
		private int maxDocumentTabSize = 0;
		private Padding tabbedDocumentPadding = new Padding(2);
		private DocumentTabStyle documentTabStyle = DocumentTabStyle.Classic;
		private StringFormat stringFormat;

		private readonly List<TitleBarButton> dockedTitleBarButtons;
		private readonly List<TitleBarButton> tabbedTitleBarButtons;
		private readonly List<TitleBarButton> undockedTitleBarButtons;

		#endregion

		/// <summary>
		/// Creates a dock control with an empty tabbed document area.
		/// </summary>
		public DockControl()
		{
			dockControl = this;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			BackColor = SystemColors.Control;

			stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;

			dockedTitleBarButtons = new List<TitleBarButton> {
				TitleBarButtons.ShowContextMenuButton, TitleBarButtons.AutoHideButton, TitleBarButtons.CloseButton };
			tabbedTitleBarButtons = new List<TitleBarButton> {
				TitleBarButtons.ShowContextMenuButton, TitleBarButtons.CloseButton };
			undockedTitleBarButtons = new List<TitleBarButton> {
				TitleBarButtons.ShowContextMenuButton, TitleBarButtons.CloseButton };

			rootPanel = new DockPanel(this);
			rootPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			tabbedDocument = new DockWindow(this);
			tabbedDocument.TabAlignment = TabAlignment.Top;
			tabbedDocument.Dock = System.Windows.Forms.DockStyle.Fill;
			rootPanel.Controls.Add(tabbedDocument);
			rootPanel.SizeChanged += delegate { UpdateLayout(); };
			Controls.Add(rootPanel);

			foreach (DockStyle side in new DockStyle[] { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom })
			{
				DockContainer container = new DockContainer(this);
				container.DockStyle = side;
				((Control)container).Dock = side;
				containers[side] = container;
				Controls.Add(container);
			}

			items.CollectionChanged += OnItemsChanged;

			autoHideTimer = new Timer();
			autoHideTimer.Interval = 200;
			autoHideTimer.Tick += OnAutoHideTimer;
			Application.AddMessageFilter(this);

			dragTimer = new Timer();
			dragTimer.Interval = 15;
			dragTimer.Tick += OnDragTimer;
		}

		protected override Size DefaultSize
		{
			get { return new Size(400, 300); }
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (!DesignMode)
				autoHideTimer.Start();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				autoHideTimer.Dispose();
				Application.RemoveMessageFilter(this);
				dragTimer.Dispose();
				HideGuides();
				if (autoHideForm != null)
					autoHideForm.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Public surface

		/// <summary>
		/// Gets the dock items. Adding an item shows it where its WindowMode and DockStyle say;
		/// removing it takes its window away.
		/// </summary>
		public ObservableCollection<DockItem> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Gets the window of the tabbed document area.
		/// </summary>
		public DockWindow TabbedDocument
		{
			get { return tabbedDocument; }
		}

		/// <summary>
		/// Gets the panel that holds the docked windows and the tabbed document; the auto-hide
		/// tabs lie around it.
		/// </summary>
		public DockPanel RootPanel
		{
			get { return rootPanel; }
		}

		/// <summary>
		/// Occurs when a dock item's window takes the input focus.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemActivated;

		/// <summary>
		/// Occurs when a dock item's window loses the input focus.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemDeactivated;

		/// <summary>
		/// Occurs before a dock item is closed; set Cancel to keep it.
		/// </summary>
		public event EventHandler<ItemClosingEventArgs> ItemClosing;

		/// <summary>
		/// Occurs after a dock item was closed and removed from Items.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemClosed;

		/// <summary>
		/// Occurs when windows were docked, floated, hidden or closed.
		/// </summary>
		public event EventHandler LayoutChanged;

		/// <summary>
		/// Moves a window with all its items: DIALOG docks it at its items' side, DOCKED floats
		/// it, TABBED moves its items to the tabbed document, AUTOHIDE collapses it to tabs at its
		/// side, FULLDOCUMENT shows it as a dialog.
		/// </summary>
		public void Dock(DockWindow window, DockWindowMode mode)
		{
			if (window == null || window.Items.Count == 0)
				return;
			BeginEdit();
			try
			{
				MoveWindow(window, mode);
			}
			finally
			{
				EndEdit();
			}
		}

		/// <summary>
		/// Closes an item of a window (its selected item when item is null), unless an
		/// ItemClosing handler cancels.
		/// </summary>
		public void Close(DockWindow window, DockItem item)
		{
			if (window == null)
				return;
			if (item == null)
			{
				if (window.SelectedIndex < 0 || window.SelectedIndex >= window.Items.Count)
					return;
				item = window.Items[window.SelectedIndex];
			}
			if (!OnItemClosing(item))
				return;
			window.DeactivateItem(item);
			items.Remove(item);
			OnItemClosed(new ItemEventArgs(item));
		}

		/// <summary>
		/// Docks a window at a side of another docked window (or of the tabbed document), where
		/// a drop on a docking guide puts it; Fill adds its items to that window as tabs. With no
		/// target the window docks at a side of the dock control, around all other windows.
		/// </summary>
		public void DockAt(DockWindow window, DockWindow target, DockStyle side)
		{
			DropWindow(window, target, side);
		}

		/// <summary>
		/// Writes the docked and auto-hidden windows to an XML file.
		/// </summary>
		public void SaveLayout(string fileName)
		{
			XDocument xml = new XDocument();
			DockLayoutSerializer serializer = new DockLayoutSerializer(this, xml);
			serializer.WritePanelList(LayoutPanels(), DockSR.Items, xml);
			xml.Save(fileName);
		}

		/// <summary>
		/// Reads a layout that SaveLayout wrote. Items are matched with the Items of this control
		/// by Id and take their content from them.
		/// </summary>
		public void LoadLayout(string fileName)
		{
			XDocument xml = XDocument.Load(fileName);
			DockLayoutSerializer serializer = new DockLayoutSerializer(this, xml);
			BeginEdit();
			try
			{
				List<DockPanel> panels = serializer.ReadPanelList(DockSR.Items, xml);
				List<DockPanel> current = LayoutPanels();
				if (panels == null || panels.Count != current.Count)
					return;

				HideAutoHideItem();
				for (int i = 0; i < current.Count; i++)
				{
					DockPanel target = i == 0 ? rootPanel : current[i];
					target.Controls.Clear();
					Control[] children = new Control[panels[i].Controls.Count];
					panels[i].Controls.CopyTo(children, 0);
					foreach (Control child in children)
						target.Controls.Add(child);
				}
				loadingLayout = true;
				items.Clear();
				placedItems.Clear();
				foreach (DockItem item in serializer.dockItems)
				{
					item.DockControl = this;
					items.Add(item);
					placedItems.Add(item);
				}
				loadingLayout = false;
			}
			finally
			{
				EndEdit();
			}
		}

		#endregion

		#region Appearance

		[Category("Appearance")]
		public Color BorderColor { get { return borderColor; } set { borderColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color ButtonForeColor { get { return buttonForeColor; } set { buttonForeColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color InactiveForeColor { get { return inactiveForeColor; } set { inactiveForeColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color HeaderStartColor { get { return headerStartColor; } set { headerStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color HeaderEndColor { get { return headerEndColor; } set { headerEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color InactiveHeaderStartColor { get { return inactiveHeaderStartColor; } set { inactiveHeaderStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color InactiveHeaderEndColor { get { return inactiveHeaderEndColor; } set { inactiveHeaderEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color InactiveSelectedHeaderStartColor { get { return inactiveSelectedHeaderStartColor; } set { inactiveSelectedHeaderStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color InactiveSelectedHeaderEndColor { get { return inactiveSelectedHeaderEndColor; } set { inactiveSelectedHeaderEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color HoverStartColor { get { return hoverStartColor; } set { hoverStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color HoverEndColor { get { return hoverEndColor; } set { hoverEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color HoverBorderColor { get { return hoverBorderColor; } set { hoverBorderColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color ContentStartColor { get { return contentStartColor; } set { contentStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color ContentEndColor { get { return contentEndColor; } set { contentEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color TabStartColor { get { return tabStartColor; } set { tabStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color TabEndColor { get { return tabEndColor; } set { tabEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color ComplexTabStartColor { get { return complexTabStartColor; } set { complexTabStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color ComplexTabEndColor { get { return complexTabEndColor; } set { complexTabEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color TabDocumentStartColor { get { return tabDocumentStartColor; } set { tabDocumentStartColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color TabDocumentEndColor { get { return tabDocumentEndColor; } set { tabDocumentEndColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color TabDocumentBorderColor { get { return tabDocumentBorderColor; } set { tabDocumentBorderColor = value; Invalidate(true); } }
		[Category("Appearance")]
		public Color DockPreviewColor { get { return dockPreviewColor; } set { dockPreviewColor = value; } }

		/// <summary>
		/// Gets or sets the four colours of a docking guide's gradient, top to bottom.
		/// </summary>
		[Browsable(false)]
		public Color[] DockHandlerColors { get { return dockHandlerColors; } set { dockHandlerColors = value; } }

		/// <summary>
		/// Gets or sets the look of the tabbed document's tabs.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(DocumentTabStyle.Classic)]
		public DocumentTabStyle DocumentTabStyle
		{
			get { return documentTabStyle; }
			set { documentTabStyle = value; UpdateLayout(); }
		}

		/// <summary>
		/// Gets or sets the thickness of the splitters between docked windows.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(4)]
		public int SplitterSize { get { return splitterSize; } set { splitterSize = value; UpdateLayout(); } }

		/// <summary>
		/// Gets or sets the least width and height of a docked or floating window.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(40)]
		public int MinWindowSize { get { return minWindowSize; } set { minWindowSize = value; } }

		/// <summary>
		/// Gets or sets the space between a tab strip and the edge it lies on.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(2)]
		public int TabOffset { get { return tabOffset; } set { tabOffset = value; UpdateLayout(); } }

		/// <summary>
		/// Gets or sets the space between two auto-hide tab groups at one edge.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(4)]
		public int AutoHideOffset { get { return autoHideOffset; } set { autoHideOffset = value; } }

		/// <summary>
		/// Gets or sets the longest a document tab is drawn; 0 leaves tabs their text's length.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(0)]
		public int MaxDocumentTabSize { get { return maxDocumentTabSize; } set { maxDocumentTabSize = value; UpdateLayout(); } }

		/// <summary>
		/// Gets or sets the padding around the content of the tabbed document.
		/// </summary>
		[Category("Layout")]
		public Padding TabbedDocumentPadding { get { return tabbedDocumentPadding; } set { tabbedDocumentPadding = value; UpdateLayout(); } }

		/// <summary>
		/// Gets the format of the tab and title texts.
		/// </summary>
		[Browsable(false)]
		public StringFormat StringFormat { get { return stringFormat; } }

		/// <summary>
		/// Gets the buttons of a docked window's title bar, right to left from the last.
		/// </summary>
		[Browsable(false)]
		public List<TitleBarButton> DockedTitleBarButtons { get { return dockedTitleBarButtons; } }

		/// <summary>
		/// Gets the buttons at the right end of the tabbed document's tab strip.
		/// </summary>
		[Browsable(false)]
		public List<TitleBarButton> TabbedTitleBarButtons { get { return tabbedTitleBarButtons; } }

		/// <summary>
		/// Gets the buttons of a floating window's title bar.
		/// </summary>
		[Browsable(false)]
		public List<TitleBarButton> UndockedTitleBarButtons { get { return undockedTitleBarButtons; } }

		#endregion

		#region Members the panels and windows use

		/// <summary>
		/// Gets whether the panels skip their layout because the dock control changes the tree.
		/// </summary>
		internal new bool SuspendLayout
		{
			get { return parentLayoutSuspended; }
		}

		/// <summary>
		/// Holds the panels' layout until the messages waiting now are handled, then lays out the
		/// whole tree once (a splitter drag ends with this).
		/// </summary>
		internal void SuspendParentLayout()
		{
			parentLayoutSuspended = true;
			if (IsHandleCreated && !resumePending)
			{
				resumePending = true;
				BeginInvoke(new MethodInvoker(ResumeParentLayout));
			}
			else if (!IsHandleCreated)
			{
				ResumeParentLayout();
			}
		}

		private void ResumeParentLayout()
		{
			resumePending = false;
			parentLayoutSuspended = false;
			UpdateLayout();
		}

		/// <summary>
		/// Sets the tabbed document (a layout being read names it).
		/// </summary>
		internal DockWindow ActiveDocumentInternal
		{
			set { tabbedDocument = value; }
		}

		/// <summary>
		/// Gets or sets whether the auto-hide popup stays open although the mouse has left it.
		/// </summary>
		internal bool SuspendAutoHide
		{
			get { return suspendAutoHide; }
			set { suspendAutoHide = value; }
		}

		/// <summary>
		/// Gets or sets whether the splitter of the auto-hide popup is being dragged.
		/// </summary>
		internal bool AutoHideSplitterDown
		{
			get { return autoHideSplitterDown; }
			set { autoHideSplitterDown = value; }
		}

		internal void RaiseLayoutChanged()
		{
			LayoutChanged?.Invoke(this, EventArgs.Empty);
		}

		internal void OnItemActivated(DockItem item)
		{
			if (item != null)
				ItemActivated?.Invoke(this, new ItemEventArgs(item));
		}

		internal void OnItemDeactivated(DockItem item)
		{
			if (item != null)
				ItemDeactivated?.Invoke(this, new ItemEventArgs(item));
		}

		/// <summary>
		/// Asks the ItemClosing handlers; returns whether the item may close.
		/// </summary>
		internal bool OnItemClosing(DockItem item)
		{
			ItemClosingEventArgs e = new ItemClosingEventArgs(item);
			ItemClosing?.Invoke(this, e);
			return !e.Cancel;
		}

		internal void OnItemClosed(ItemEventArgs e)
		{
			ItemClosed?.Invoke(this, e);
			RaiseLayoutChanged();
		}

		/// <summary>
		/// The context menu's choice for a window: a tabbed document moves its selected item
		/// alone, any other window moves with all its items.
		/// </summary>
		internal void OnItemWindowModeChanged(DockWindow window, DockWindowMode mode)
		{
			if (window.Items.Count == 0)
				return;
			BeginEdit();
			try
			{
				if (window == tabbedDocument || window.Items.Count > 1 && window.WindowMode == DockWindowMode.TABBED)
					MoveWindow(TakeItem(window, window.Items[window.SelectedIndex]), mode);
				else
					MoveWindow(window, mode);
			}
			finally
			{
				EndEdit();
			}
		}

		/// <summary>
		/// Floats a window, or the given item of it alone, under the mouse and starts dragging
		/// the new frame; grab is the mouse's offset in the dragged tab or title bar.
		/// </summary>
		internal void DetachItem(DockWindow window, DockItem item, Point grab)
		{
			if (window.Items.Count == 0)
				return;
			if (window == tabbedDocument && item == null)
				item = window.Items[window.SelectedIndex];

			DockForm frame;
			BeginEdit();
			try
			{
				if (item != null && (window.Items.Count > 1 || window == tabbedDocument))
					window = TakeItem(window, item);
				Point mouse = Control.MousePosition;
				frame = Float(window, new Point(mouse.X - grab.X - 8, mouse.Y - grab.Y - 8));
			}
			finally
			{
				EndEdit();
			}
			BeginDrag(frame, new Point(grab.X + 8, grab.Y + 8));
		}

		/// <summary>
		/// A floating frame's title bar was pressed: the frame follows the mouse until the
		/// button is let go, and docks where it is dropped on a guide.
		/// </summary>
		internal void DockWindowSelected(UndockedFrame frame)
		{
			Point mouse = Control.MousePosition;
			BeginDrag(frame as DockForm, new Point(mouse.X - frame.Left, mouse.Y - frame.Top));
		}

		/// <summary>
		/// A floating frame was activated: its selected item becomes the active item.
		/// </summary>
		internal void DockWindowActivated(UndockedFrame frame)
		{
			List<DockWindow> windows = new List<DockWindow>();
			GetFloatingDockWindows(frame, windows);
			foreach (DockWindow window in windows)
				if (window.SelectedIndex >= 0 && window.SelectedIndex < window.Items.Count)
					OnItemActivated(window.Items[window.SelectedIndex]);
		}

		/// <summary>
		/// A floating frame was resized by its edges.
		/// </summary>
		internal void DockWindowDocked(UndockedFrame frame)
		{
			RaiseLayoutChanged();
		}

		internal void GetFloatingDockWindows(UndockedFrame frame, List<DockWindow> windows)
		{
			CollectWindows(frame, windows);
		}

		internal void GetDockWindows(DockForm form, List<DockWindow> windows)
		{
			CollectWindows(form, windows);
		}

		internal void GetDockItems(DockForm form, List<DockItem> result)
		{
			List<DockWindow> windows = new List<DockWindow>();
			CollectWindows(form, windows);
			foreach (DockWindow window in windows)
				result.AddRange(window.Items);
		}

		/// <summary>
		/// Gets the least size of a panel along the split orientation: a window's MinWindowSize,
		/// the sum of a split's halves along its own orientation, the larger half across it.
		/// </summary>
		internal int PanelSize(DockPanel panel, Orientation orientation)
		{
			SplitDockPanel split = panel as SplitDockPanel;
			if (split == null || split.Panel1 == null || split.Panel2 == null)
				return minWindowSize;
			int size1 = PanelSize(split.Panel1, orientation);
			int size2 = PanelSize(split.Panel2, orientation);
			if (split.Orientation == orientation)
				return size1 + size2 + splitterSize;
			return Math.Max(size1, size2);
		}

		/// <summary>
		/// Lists the panels that share the space of a panel along the split orientation, in
		/// order: the halves of splits of that orientation, followed down; any other panel whole.
		/// </summary>
		internal void PassMeasure(List<DockPanel> panels, DockPanel panel, Orientation orientation)
		{
			SplitDockPanel split = panel as SplitDockPanel;
			if (split != null && split.Orientation == orientation && split.Panel1 != null && split.Panel2 != null)
			{
				PassMeasure(panels, split.Panel1, orientation);
				PassMeasure(panels, split.Panel2, orientation);
			}
			else
			{
				panels.Add(panel);
			}
		}

		#endregion

		#region Placing items

		private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (loadingLayout)
				return;
			BeginEdit();
			try
			{
				if (e.OldItems != null)
					foreach (DockItem item in e.OldItems)
						RemoveItem(item);
				if (e.Action == NotifyCollectionChangedAction.Reset)
					foreach (DockItem item in placedItems.ToArray())
						RemoveItem(item);
				if (e.NewItems != null)
					foreach (DockItem item in e.NewItems)
						PlaceItem(item);
			}
			finally
			{
				EndEdit();
			}
		}

		private void PlaceItem(DockItem item)
		{
			placedItems.Add(item);
			item.DockControl = this;
			if (item.WindowMode == DockWindowMode.TABBED)
			{
				tabbedDocument.Items.Add(item);
				return;
			}

			DockStyle side = item.DockStyle;
			DockWindow window = new DockWindow(this);
			window.Items.Add(item);
			item.DockStyle = side;
			item.OldDockStyle = side;
			switch (item.WindowMode)
			{
				case DockWindowMode.DOCKED:
					Point center = IsHandleCreated ? PointToScreen(new Point(Width / 3, Height / 3)) : Point.Empty;
					Float(window, center);
					break;
				case DockWindowMode.AUTOHIDE:
					AutoHide(window, side);
					break;
				case DockWindowMode.FULLDOCUMENT:
					ShowAsDialog(window);
					break;
				default:
					DockAtEdge(window, side);
					break;
			}
		}

		private void RemoveItem(DockItem item)
		{
			placedItems.Remove(item);
			if (item == autoHideItem)
				HideAutoHideItem();
			DockWindow window = item.DockWindow;
			if (window == null)
				return;
			window.Items.Remove(item);
			if (item.Content != null && item.Content.Parent == window)
				window.Controls.Remove(item.Content);
			if (window.Items.Count == 0 && window != tabbedDocument)
				RemoveFromHost(window);
		}

		/// <summary>
		/// Takes an item out of its window into a new window of its own.
		/// </summary>
		private DockWindow TakeItem(DockWindow window, DockItem item)
		{
			window.Items.Remove(item);
			DockWindow result = new DockWindow(this);
			result.Items.Add(item);
			if (window.Items.Count == 0 && window != tabbedDocument)
				RemoveFromHost(window);
			return result;
		}

		private void MoveWindow(DockWindow window, DockWindowMode mode)
		{
			if (window.Parent is AutoHideForm)
				window = autoHideItem.DockWindow;
			DockStyle side = WindowSide(window);
			if (autoHideItem != null && autoHideItem.DockWindow == window)
				HideAutoHideItem();

			if (mode == DockWindowMode.TABBED)
			{
				foreach (DockItem item in new List<DockItem>(window.Items))
				{
					window.Items.Remove(item);
					item.WindowMode = DockWindowMode.TABBED;
					tabbedDocument.Items.Add(item);
				}
				RemoveFromHost(window);
				return;
			}

			Point location = window.IsHandleCreated ? window.PointToScreen(Point.Empty) : Point.Empty;
			// An auto-hide tab strip's size is not the item's: its items keep the size they had.
			Size size = window.WindowMode == DockWindowMode.AUTOHIDE ? Size.Empty : window.Size;
			RemoveFromHost(window);
			foreach (DockItem item in window.Items)
			{
				if (!size.IsEmpty)
					item.Size = size;
				item.OldDockStyle = side;
			}
			switch (mode)
			{
				case DockWindowMode.DOCKED:
					Float(window, location);
					break;
				case DockWindowMode.AUTOHIDE:
					AutoHide(window, side);
					break;
				case DockWindowMode.FULLDOCUMENT:
					ShowAsDialog(window);
					break;
				default:
					DockAtEdge(window, side);
					break;
			}
		}

		/// <summary>
		/// The side a window belongs to: its items' remembered side, or Left.
		/// </summary>
		private DockStyle WindowSide(DockWindow window)
		{
			foreach (DockItem item in window.Items)
			{
				if (item.DockStyle != DockStyle.None && item.DockStyle != DockStyle.Fill && window.Parent is DockContainer)
					return item.DockStyle;
				if (item.OldDockStyle != DockStyle.None && item.OldDockStyle != DockStyle.Fill)
					return item.OldDockStyle;
			}
			return DockStyle.Left;
		}

		private void SetMode(DockWindow window, DockWindowMode mode)
		{
			foreach (DockItem item in window.Items)
				item.WindowMode = mode;
		}

		/// <summary>
		/// Docks a window at an outer side: a new split takes the place of the whole layout, with
		/// the window as its fixed part.
		/// </summary>
		private void DockAtEdge(DockWindow window, DockStyle side)
		{
			if (side != DockStyle.Left && side != DockStyle.Top && side != DockStyle.Bottom)
				side = DockStyle.Right;
			SetMode(window, DockWindowMode.DIALOG);
			SnapshotSizes(rootPanel);

			DockPanel root = RootNode;
			bool first = side == DockStyle.Left || side == DockStyle.Top;
			bool vertical = side == DockStyle.Left || side == DockStyle.Right;
			Size size = window.Items.Count > 0 ? window.Items[0].Size : Size.Empty;
			if (size.Width <= 0 || size.Height <= 0)
				size = new Size(200, 150);
			window.DockSize = size;

			rootPanel.Controls.Remove(root);
			SplitDockPanel split = new SplitDockPanel(this);
			split.Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal;
			split.FixedPanel = first ? FixedPanel.Panel1 : FixedPanel.Panel2;
			window.ControlPosition = first ? DockControlPosition.Left : DockControlPosition.Right;
			root.ControlPosition = first ? DockControlPosition.Right : DockControlPosition.Left;
			split.Controls.Add(window);
			split.Controls.Add(root);
			((Control)split).Dock = System.Windows.Forms.DockStyle.Fill;
			rootPanel.Controls.Add(split);
			foreach (DockItem item in window.Items)
				item.DockStyle = side;
		}

		/// <summary>
		/// Docks a window beside a docked window, sharing its space half and half.
		/// </summary>
		private void DockBeside(DockWindow window, DockPanel target, DockStyle side)
		{
			SetMode(window, DockWindowMode.DIALOG);
			SnapshotSizes(rootPanel);

			bool first = side == DockStyle.Left || side == DockStyle.Top;
			bool vertical = side == DockStyle.Left || side == DockStyle.Right;
			SizeF size = target.DockSize.IsEmpty ? (SizeF)target.Size : target.DockSize;
			SizeF half = vertical ? new SizeF(size.Width / 2, size.Height) : new SizeF(size.Width, size.Height / 2);

			Control parent = target.Parent;
			DockControlPosition position = target.ControlPosition;
			parent.Controls.Remove(target);

			SplitDockPanel split = new SplitDockPanel(this);
			split.Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal;
			split.FixedPanel = FixedPanel.None;
			split.DockSize = size;
			split.ControlPosition = position;
			window.DockSize = half;
			target.DockSize = half;
			window.ControlPosition = first ? DockControlPosition.Left : DockControlPosition.Right;
			target.ControlPosition = first ? DockControlPosition.Right : DockControlPosition.Left;
			split.Controls.Add(window);
			split.Controls.Add(target);
			if (parent == rootPanel)
				((Control)split).Dock = System.Windows.Forms.DockStyle.Fill;
			parent.Controls.Add(split);
			foreach (DockItem item in window.Items)
				item.DockStyle = side;
		}

		private DockForm Float(DockWindow window, Point location)
		{
			RemoveFromHost(window);
			foreach (DockItem item in window.Items)
				if (item.DockStyle != DockStyle.None && item.DockStyle != DockStyle.Fill)
					item.OldDockStyle = item.DockStyle;
			SetMode(window, DockWindowMode.DOCKED);
			Size size = window.Items.Count > 0 ? window.Items[0].Size : Size.Empty;
			if (size.Width < minWindowSize || size.Height < minWindowSize)
				size = new Size(250, 200);

			DockForm frame = new DockForm(this);
			frame.Controls.Add(window);
			frame.DockSize = size;
			frame.UpdateLayout();
			frame.Location = location;
			frame.Show(FindForm());
			window.OnLayoutRefresh();
			return frame;
		}

		/// <summary>
		/// Collapses a window to tabs at the given edge of the dock control.
		/// </summary>
		private void AutoHide(DockWindow window, DockStyle side)
		{
			if (!containers.ContainsKey(side))
				side = DockStyle.Left;
			foreach (DockItem item in window.Items)
			{
				if (item.Size.IsEmpty && !window.Size.IsEmpty)
					item.Size = window.Size;
				item.WindowMode = DockWindowMode.AUTOHIDE;
			}
			window.DockStyle = side;
			DockContainer container = containers[side];
			container.Controls.Add(window);
		}

		private void ShowAsDialog(DockWindow window)
		{
			SetMode(window, DockWindowMode.FULLDOCUMENT);
			DockItem item = window.Items[0];
			Form dialog = new Form();
			dialog.Text = item.Header;
			dialog.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			dialog.ShowInTaskbar = false;
			dialog.StartPosition = FormStartPosition.CenterParent;
			dialog.ClientSize = item.Size.Width >= minWindowSize && item.Size.Height >= minWindowSize ? item.Size : new Size(300, 200);
			((Control)window).Dock = System.Windows.Forms.DockStyle.Fill;
			dialog.Controls.Add(window);
			dialog.SizeChanged += delegate { window.OnLayoutRefresh(); };
			// Closing the dialog docks the window back.
			dialog.FormClosing += delegate
			{
				if (window.Parent == dialog && window.Items.Count > 0)
					Dock(window, DockWindowMode.DIALOG);
			};
			dialog.Show(FindForm());
			// The edit that shows the dialog holds the layout: the window takes its item's content
			// once the edit is over.
			dialog.BeginInvoke(new MethodInvoker(window.OnLayoutRefresh));
		}

		/// <summary>
		/// Takes a window out of the split, edge, frame or dialog that holds it; a split left
		/// with one half gives its place to that half, an emptied frame or dialog closes.
		/// </summary>
		private void RemoveFromHost(DockWindow window)
		{
			Control parent = window.Parent;
			if (parent == null)
				return;

			SplitDockPanel split = parent as SplitDockPanel;
			if (split != null)
			{
				SnapshotSizes(rootPanel);
				DockPanel sibling = split.GetSiblingPanel(window);
				Control outer = split.Parent;
				split.Controls.Remove(window);
				split.Controls.Remove(sibling);
				sibling.ControlPosition = split.ControlPosition;
				SplitDockPanel outerSplit = outer as SplitDockPanel;
				if (outerSplit != null)
					sibling.DockSize = outerSplit.Orientation == Orientation.Vertical ?
						new SizeF(split.DockSize.Width, sibling.DockSize.Height) :
						new SizeF(sibling.DockSize.Width, split.DockSize.Height);
				outer.Controls.Remove(split);
				if (outer == rootPanel)
					((Control)sibling).Dock = System.Windows.Forms.DockStyle.Fill;
				outer.Controls.Add(sibling);
				split.Dispose();
			}
			else
			{
				parent.Controls.Remove(window);
				if (parent is DockForm)
				{
					if (((DockForm)parent).Controls.Count == 0)
						((DockForm)parent).Close();
				}
				else if (parent is Form && !(parent is AutoHideForm))
				{
					((Form)parent).Close();
				}
			}
			((Control)window).Dock = System.Windows.Forms.DockStyle.None;
		}

		/// <summary>
		/// Makes every panel's current size its dock size, so the proportions survive a change of
		/// the tree.
		/// </summary>
		private void SnapshotSizes(Control panel)
		{
			foreach (Control child in panel.Controls)
			{
				DockPanel dockPanel = child as DockPanel;
				if (dockPanel == null)
					continue;
				if (dockPanel.Width > 0 && dockPanel.Height > 0)
					dockPanel.DockSize = dockPanel.Size;
				SnapshotSizes(dockPanel);
			}
		}

		private DockPanel RootNode
		{
			get
			{
				foreach (Control child in rootPanel.Controls)
					if (child is DockPanel)
						return (DockPanel)child;
				return null;
			}
		}

		private void CollectWindows(Control parent, List<DockWindow> windows)
		{
			foreach (Control child in parent.Controls)
			{
				if (child is DockWindow)
					windows.Add((DockWindow)child);
				else if (child is DockPanel)
					CollectWindows(child, windows);
			}
		}

		private List<DockPanel> LayoutPanels()
		{
			return new List<DockPanel> { rootPanel, containers[DockStyle.Left], containers[DockStyle.Top],
				containers[DockStyle.Right], containers[DockStyle.Bottom] };
		}

		private void BeginEdit()
		{
			parentLayoutSuspended = true;
		}

		private void EndEdit()
		{
			parentLayoutSuspended = false;
			UpdateLayout();
			RaiseLayoutChanged();
		}

		/// <summary>
		/// Lays out the docked windows and sizes the auto-hide tab strips.
		/// </summary>
		private void UpdateLayout()
		{
			if (parentLayoutSuspended || rootPanel == null || updatingLayout)
				return;
			updatingLayout = true;

			foreach (DockContainer container in containers.Values)
			{
				int thickness = 0;
				foreach (Control child in container.Controls)
				{
					DockWindow window = child as DockWindow;
					if (window == null)
						continue;
					window.OnLayoutRefresh();
					bool vertical = container.DockStyle == DockStyle.Left || container.DockStyle == DockStyle.Right;
					thickness = Math.Max(thickness, vertical ? window.Width : window.Height);
				}
				if (container.DockStyle == DockStyle.Left || container.DockStyle == DockStyle.Right)
					container.Width = thickness;
				else
					container.Height = thickness;
				foreach (Control child in container.Controls)
				{
					if (container.DockStyle == DockStyle.Right)
						child.Left = container.Width - child.Width;
					if (container.DockStyle == DockStyle.Bottom)
						child.Top = container.Height - child.Height;
				}
			}

			DockPanel root = RootNode;
			if (root != null)
			{
				root.TempSize = rootPanel.ClientSize;
				root.TempMeasureSize = rootPanel.ClientSize;
				root.RecalculateLayout();
			}
			updatingLayout = false;
			Invalidate(true);
		}

		#endregion

		#region Auto-hide popup

		/// <summary>
		/// Slides an auto-hidden item's window out of its edge.
		/// </summary>
		internal void ShowAutoHideItem(DockItem item)
		{
			if (item == autoHideItem && autoHideForm != null && autoHideForm.Visible)
				return;
			HideAutoHideItem();
			if (autoHideForm == null || autoHideForm.IsDisposed)
				autoHideForm = new AutoHideForm(this);

			autoHideItem = item;
			autoHideForm.DockWindow.DockStyle = item.DockWindow.DockStyle;
			autoHideForm.DockWindow.Items.Add(item);
			autoHideForm.ApplyDockLayout();
			autoHideForm.ShowAutoHide(FindForm());
		}

		/// <summary>
		/// Hides the auto-hide popup and gives its item back to the edge's tab strip.
		/// </summary>
		internal void HideAutoHideItem()
		{
			if (autoHideItem == null)
				return;
			DockItem item = autoHideItem;
			autoHideItem = null;
			suspendAutoHide = false;
			autoHideForm.Hide();
			autoHideForm.DockWindow.Items.Clear();
			autoHideForm.DockWindow.Controls.Clear();
			if (item.DockWindow != null)
				item.DockWindow.OnLayoutRefresh();
		}

		private void OnAutoHideTimer(object sender, EventArgs e)
		{
			Point mouse = Control.MousePosition;
			// The popup hides itself at the end of its slide back.
			if (autoHideItem != null && !autoHideForm.Visible)
				HideAutoHideItem();
			if (autoHideItem != null)
			{
				if (autoHideSplitterDown)
				{
					if ((Control.MouseButtons & MouseButtons.Left) == 0)
					{
						autoHideSplitterDown = false;
						suspendAutoHide = false;
						autoHideItem.Size = autoHideForm.Size;
					}
					return;
				}

				bool overPopup = autoHideForm.Bounds.Contains(mouse);
				DockWindow strip = autoHideItem.DockWindow;
				bool overTab = strip != null && strip.RectangleToScreen(strip.ClientRectangle).Contains(mouse);
				if (autoHideForm.IsShowing && !overPopup && !overTab && !suspendAutoHide)
					autoHideForm.BeginHide();
				return;
			}

			foreach (DockContainer container in containers.Values)
			{
				foreach (Control child in container.Controls)
				{
					DockWindow window = child as DockWindow;
					if (window == null || window.HoverIndex < 0 || window.HoverIndex >= window.Items.Count)
						continue;
					if (window.RectangleToScreen(window.ClientRectangle).Contains(mouse))
					{
						ShowAutoHideItem(window.Items[window.HoverIndex]);
						return;
					}
				}
			}
		}

		/// <summary>
		/// A click inside the popup, which gives it the focus, holds it out; a click on another
		/// part of the form slides it back.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// WM_LBUTTONDOWN, WM_RBUTTONDOWN, WM_MBUTTONDOWN
			if ((m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0x207) && autoHideItem != null && autoHideForm.IsShowing)
			{
				Control target = Control.FromHandle(m.HWnd);
				Form form = target == null || target == autoHideItem.DockWindow ? null : target.FindForm();
				if (form == autoHideForm)
					suspendAutoHide = true;
				else if (form != null && form == FindForm())
					autoHideForm.BeginHide();
			}
			return false;
		}

		#endregion

		#region Dragging and guides

		private void BeginDrag(DockForm frame, Point offset)
		{
			if (frame == null)
				return;
			dragFrame = frame;
			dragOffset = offset;
			ShowGuides();
			dragTimer.Start();
		}

		private void OnDragTimer(object sender, EventArgs e)
		{
			if ((Control.MouseButtons & MouseButtons.Left) != 0)
			{
				DragMove(Control.MousePosition);
			}
			else
			{
				dragTimer.Stop();
				DragDrop(Control.MousePosition);
			}
		}

		/// <summary>
		/// Moves the dragged frame with the mouse and shows the guides and the preview of the
		/// place under it.
		/// </summary>
		internal void DragMove(Point mouse)
		{
			if (dragFrame == null)
				return;
			dragFrame.Location = new Point(mouse.X - dragOffset.X, mouse.Y - dragOffset.Y);

			DockWindow target = WindowAt(mouse);
			if (target != guideTarget)
			{
				guideTarget = target;
				if (target != null)
				{
					Rectangle bounds = target.RectangleToScreen(target.ClientRectangle);
					centerGuide.Location = new Point(bounds.X + bounds.Width / 2 - 50, bounds.Y + bounds.Height / 2 - 50);
					centerGuide.Show();
				}
				else
				{
					centerGuide.Hide();
				}
			}

			DockWindow dropTarget;
			DockStyle side;
			Rectangle preview = Rectangle.Empty;
			if (HandlerAt(mouse, out dropTarget, out side))
				preview = PreviewBounds(dropTarget, side);
			if (preview.IsEmpty)
			{
				previewForm.Hide();
			}
			else
			{
				previewForm.Bounds = preview;
				previewForm.Show();
				dragFrame.BringToFront();
			}
		}

		/// <summary>
		/// Ends a drag: the frame's window docks where the mouse is on a guide, or stays floating.
		/// </summary>
		internal void DragDrop(Point mouse)
		{
			DockForm frame = dragFrame;
			if (frame == null)
				return;
			DockWindow target;
			DockStyle side;
			bool onGuide = HandlerAt(mouse, out target, out side);
			HideGuides();
			dragFrame = null;

			List<DockWindow> windows = new List<DockWindow>();
			CollectWindows(frame, windows);
			if (onGuide && windows.Count > 0)
				DropWindow(windows[0], target, side);
		}

		private void DropWindow(DockWindow window, DockWindow target, DockStyle side)
		{
			if (window == null || window == target)
				return;
			BeginEdit();
			try
			{
				if (window.Parent is AutoHideForm)
					window = autoHideItem.DockWindow;
				if (autoHideItem != null && autoHideItem.DockWindow == window)
					HideAutoHideItem();
				if (target == null)
				{
					RemoveFromHost(window);
					DockAtEdge(window, side);
				}
				else if (side == DockStyle.Fill)
				{
					DockWindowMode mode = target == tabbedDocument ? DockWindowMode.TABBED : DockWindowMode.DIALOG;
					foreach (DockItem item in new List<DockItem>(window.Items))
					{
						window.Items.Remove(item);
						item.WindowMode = mode;
						target.Items.Add(item);
					}
					RemoveFromHost(window);
				}
				else
				{
					RemoveFromHost(window);
					DockBeside(window, target, side);
				}
			}
			finally
			{
				EndEdit();
			}
		}

		private void ShowGuides()
		{
			HideGuides();
			Rectangle r = rootPanel.RectangleToScreen(rootPanel.ClientRectangle);
			AddEdgeGuide(DockHandlerType.LeftWithoutMarker, new Point(r.Left + 8, r.Top + r.Height / 2 - 15));
			AddEdgeGuide(DockHandlerType.DefaultWithoutMarker, new Point(r.Left + r.Width / 2 - 15, r.Top + 8));
			AddEdgeGuide(DockHandlerType.RightWithoutMarker, new Point(r.Right - 38, r.Top + r.Height / 2 - 15));
			AddEdgeGuide(DockHandlerType.BottomWithoutMarker, new Point(r.Left + r.Width / 2 - 15, r.Bottom - 38));

			centerGuide = NewGuide(DockHandlerType.DefaultWithMarker, new Size(100, 100));
			guideTarget = null;
			previewForm = new DockPreviewForm(this);
			previewForm.ShowInTaskbar = false;
			previewForm.TopMost = true;
		}

		private void AddEdgeGuide(DockHandlerType type, Point location)
		{
			DockGuideForm guide = NewGuide(type, new Size(30, 30));
			guide.Location = location;
			guide.Show();
			edgeGuides.Add(guide);
		}

		private DockGuideForm NewGuide(DockHandlerType type, Size size)
		{
			DockGuideForm guide = new DockGuideForm(this);
			guide.HandlerType = type;
			guide.ClientSize = size;
			guide.TopMost = true;
			return guide;
		}

		private void HideGuides()
		{
			foreach (DockGuideForm guide in edgeGuides)
				guide.Dispose();
			edgeGuides.Clear();
			if (centerGuide != null)
				centerGuide.Dispose();
			centerGuide = null;
			if (previewForm != null)
				previewForm.Dispose();
			previewForm = null;
			guideTarget = null;
		}

		/// <summary>
		/// Finds the guide handler under a screen point: an edge guide gives its side of the
		/// whole layout (target null); the centre guide gives a side of the window under it, or
		/// Fill for its middle.
		/// </summary>
		private bool HandlerAt(Point mouse, out DockWindow target, out DockStyle side)
		{
			target = null;
			side = DockStyle.None;
			bool found = false;
			foreach (DockGuideForm guide in edgeGuides)
			{
				foreach (DockHandler handler in guide.Handlers)
				{
					bool over = new Rectangle(guide.Location + (Size)handler.Location, handler.Size).Contains(mouse);
					handler.IsMouseOver = over;
					if (over)
					{
						found = true;
						side = EdgeSide(guide.HandlerType);
					}
				}
			}
			if (centerGuide != null && guideTarget != null && centerGuide.Visible)
			{
				foreach (DockHandler handler in centerGuide.Handlers)
				{
					bool over = new Rectangle(centerGuide.Location + (Size)handler.Location, handler.Size).Contains(mouse);
					handler.IsMouseOver = over;
					if (over && !found)
					{
						found = true;
						target = guideTarget;
						side = CrossSide(handler);
					}
				}
			}
			return found;
		}

		private static DockStyle EdgeSide(DockHandlerType type)
		{
			switch (type)
			{
				case DockHandlerType.LeftWithoutMarker: return DockStyle.Left;
				case DockHandlerType.RightWithoutMarker: return DockStyle.Right;
				case DockHandlerType.BottomWithoutMarker: return DockStyle.Bottom;
				default: return DockStyle.Top;
			}
		}

		/// <summary>
		/// The side a handler of the centre cross stands for: the side of the cross it sits on
		/// (the handlers' own DockStyle names the look of their arrow).
		/// </summary>
		private static DockStyle CrossSide(DockHandler handler)
		{
			int dx = handler.Left + handler.Width / 2 - 50;
			int dy = handler.Top + handler.Height / 2 - 50;
			if (dx < -10) return DockStyle.Left;
			if (dx > 10) return DockStyle.Right;
			if (dy < -10) return DockStyle.Top;
			if (dy > 10) return DockStyle.Bottom;
			return DockStyle.Fill;
		}

		private Rectangle PreviewBounds(DockWindow target, DockStyle side)
		{
			Rectangle r = target != null ? target.RectangleToScreen(target.ClientRectangle) :
				rootPanel.RectangleToScreen(rootPanel.ClientRectangle);
			int w = target != null ? r.Width / 2 : Math.Min(200, r.Width / 3);
			int h = target != null ? r.Height / 2 : Math.Min(150, r.Height / 3);
			switch (side)
			{
				case DockStyle.Left: return new Rectangle(r.X, r.Y, w, r.Height);
				case DockStyle.Right: return new Rectangle(r.Right - w, r.Y, w, r.Height);
				case DockStyle.Top: return new Rectangle(r.X, r.Y, r.Width, h);
				case DockStyle.Bottom: return new Rectangle(r.X, r.Bottom - h, r.Width, h);
				default: return r;
			}
		}

		/// <summary>
		/// The docked window (or the tabbed document) under a screen point.
		/// </summary>
		private DockWindow WindowAt(Point mouse)
		{
			List<DockWindow> windows = new List<DockWindow>();
			CollectWindows(rootPanel, windows);
			foreach (DockWindow window in windows)
				if (window.IsHandleCreated && window.RectangleToScreen(window.ClientRectangle).Contains(mouse))
					return window;
			return null;
		}

		#endregion
	}
}
