using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf.Commands;
using IxvoTran.Licensing;

namespace IxvoTran.Diagramming.Wpf
{
	// The core of the diagram document: its construction, item collections, adding and removing
	// items, the selection and active item, the settings the items and views read, the z-order,
	// the spatial queries, and the methods that raise its events. Diagram.cs, Diagram.Rendering.cs,
	// Diagram.HitTesting.cs, Diagram.Persistence.cs and DiagramView.cs hold the rest of the class and
	// call these members; they stand in no part and are written from those callers.
	public partial class Diagram
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the Diagram class.
		/// </summary>
		public Diagram()
		{
			syncRoot = new object();
			itemCache = new DiagramItemCollection(true);
			nodeCache = new DiagramNodeCollection(true);
			linkCache = new DiagramLinkCollection(true);
			groupList = new GroupCollection(true);
			SubscribeItemCollection(itemCache);
			SubscribeItemCollection(nodeCache);
			SubscribeItemCollection(linkCache);
			SubscribeGroupCollection(groupList);

			layers = new ObservableCollection<Layer>();
			bookmarks = new ObservableCollection<DiagramBookmark>();
			nodeEffects = new ObservableCollection<NodeEffect>();
			contentItems = new ContentCollection(this);
			undoManager = new UndoManager(this);
			selectedItems = new Selection(this);
			Dummy = new DummyNode(this);
			renderOptions = new RenderOptions();
			printOptions = new RenderOptions();
			exportOptions = new RenderOptions();
			normalHandleStyle = new HandlesVisualStyle();
			hoverHandleStyle = new HandlesVisualStyle();
			activeHandleStyle = new HandlesVisualStyle();
			linkRoutingOptions = new RoutingOptions();
			laneGrid = new IxvoTran.Diagramming.Wpf.Lanes.Grid(this);
			activeTheme = new Theme();

			contentBounds = new Rect(0, 0, 800, 600);
			gridSpacing = 20;
			snapTolerance = 20;
			gridOffsetX = double.NaN;
			gridOffsetY = double.NaN;
			gridPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 140, 140, 150)), 0);
			gridVisualStyle = GridStyle.Points;
			gridStyle = GridStyle.Points;
			zoomStep = 10;
			minZoom = 5;
			maxZoom = 2000;
			crossingMode = LinkCrossings.Straight;
			crossingRadius = 5;
			roundedLinksRadius = 5;
			linkShape = LinkShape.Polyline;
			linkSegments = 1;
			anchorDisplay = ShowAnchors.Auto;
			expandButtonPlacement = ExpandButtonPosition.OuterRight;
			expandAction = ExpandButtonAction.ExpandTreeBranch;
			autoResizeMode = AutoResize.RightAndDown;
			adjustmentHandlesSize = 7;
			minimumNodeSize = new Size(1, 1);
			mergeThreshold = 0;
			allowUnconnectedLinks = false;
			allowSelfLoops = true;
			allowSplitLinks = false;
			showHandlesOnDrag = true;
			enforceConnectivity = false;
			defaultLayerIndex = -1;
			pendingZoomLevel = -1;
			containerMargin = 4;
			containerCaptionHeight = 19;
			containerMinimumSize = new Size(20, 20);
			tableCellSize = 0;
			selectionOnTop = true;
			autoAlignDistance = 8;
			autoSnapDistance = 8;
			sortGroupsByZ = false;
			expandOnIncoming = false;
			allowMultipleResize = true;
			zoomFactor = 100;
			transientItems = new List<DiagramItem>();
			spatialIndex = new DiagramSpatialIndex(this);
			itemFactory = new Factory(this);
			// The one router of the WPF build (139's QuickRouter.cs); an application may set another.
			linkRouter = new QuickRouter(this);

			gridLayer = new GridLayer(this);
			elementCanvas = new DocumentPlaneHost();
			// The plane the exporters and the z-order comparer read as DocumentPlane.
			documentPlane = elementCanvas;
			diagramLayout = new DiagramLaneLayer(this, false);
			AddVisualChild(gridLayer);
			AddVisualChild(elementCanvas);
			AddVisualChild(diagramLayout);
		}

		/// <summary>
		/// A diagram placed in a window by itself shows its items, and takes the mouse and keys,
		/// through a DiagramView of its own in its element plane (a diagram that a DiagramView
		/// shows is not laid out itself, so it makes none). The view is as large as the diagram,
		/// so its scroll viewer has nothing to scroll: the mouse wheel goes on to the diagram's
		/// parents.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (ownView == null)
			{
				ownView = new DiagramView(this);
				ownView.PreviewMouseWheel += (sender, e) =>
				{
					e.Handled = true;
					RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent });
				};
				AddElement(ownView);
			}
			elementCanvas.Measure(availableSize);
			return elementCanvas.DesiredSize;
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size finalSize)
		{
			elementCanvas.Arrange(new Rect(finalSize));
			return finalSize;
		}

		/// <summary>
		/// Gets or sets the default font of the items' text: the diagram's font family and size.
		/// </summary>
		public Font Font
		{
			get
			{
				Font font = new Font(FontFamily != null ? FontFamily.Source : "Segoe UI", FontSize);
				font.Style = FontStyle;
				font.Weight = FontWeight;
				return font;
			}
			set
			{
				if (value == null)
					return;
				FontFamily = new FontFamily(value.Name);
				FontSize = value.Size;
				FontStyle = value.Style;
				FontWeight = value.Weight;
			}
		}

		/// <summary>Gets or sets how the text of new links is placed.</summary>
		public LinkTextStyle LinkTextStyle
		{
			get { return linkTextStyle; }
			set { linkTextStyle = value; }
		}

		#endregion

		#region Items

		/// <summary>Gets the object that creates items with the diagram's defaults.</summary>
		public Factory Factory
		{
			get { return itemFactory; }
		}

		/// <summary>Gets all items of the diagram, in z-order.</summary>
		public DiagramItemCollection Items
		{
			get { return itemCache; }
		}

		/// <summary>Gets the nodes of the diagram.</summary>
		public DiagramNodeCollection Nodes
		{
			get { return nodeCache; }
		}

		/// <summary>Gets the links of the diagram.</summary>
		public DiagramLinkCollection Links
		{
			get { return linkCache; }
		}

		/// <summary>Gets the groups of the diagram.</summary>
		public GroupCollection Groups
		{
			get { return groupList; }
		}

		/// <summary>Gets the item collection the queries read (the items in z-order).</summary>
		private DiagramItemCollection items
		{
			get { return itemCache; }
		}

		/// <summary>Gets or sets the content of the diagram: the items declared in XAML.</summary>
		public object Content
		{
			get { return contentItems; }
			set
			{
				DiagramItem item = value as DiagramItem;
				if (item != null)
					Items.Add(item);
			}
		}

		/// <summary>The items drawn while they are created (and not yet in the diagram).</summary>
		internal List<DiagramItem> transientItems;

		/// <summary>
		/// Returns the item an element belongs to: the element itself for items, else the control
		/// node hosting it.
		/// </summary>
		internal DiagramItem GetDiagramItem(UIElement element)
		{
			DiagramItem item = element as DiagramItem;
			if (item != null)
				return item;
			item = GetDiagramItem((DependencyObject)element);
			if (item != null)
				return item;
			foreach (DiagramNode node in nodeCache)
			{
				ControlNode controlNode = node as ControlNode;
				if (controlNode != null && controlNode.Control == element)
					return controlNode;
			}
			return null;
		}

		/// <summary>
		/// Adds an item the user has drawn and raises the matching created event.
		/// </summary>
		internal void AddCreatedItem(DiagramItem item)
		{
			Add(item);
			DiagramNode node = item as DiagramNode;
			if (node != null)
				OnNodeCreated(new NodeEventArgs(node));
			DiagramLink link = item as DiagramLink;
			if (link != null)
				OnLinkCreated(new LinkEventArgs(link));
			SetDirty();
		}

		/// <summary>
		/// Removes an item from the diagram as an undoable command.
		/// </summary>
		private bool DeleteItem(DiagramItem item)
		{
			if (item == null || !itemCache.Contains(item))
				return false;
			RemoveItemCmd cmd = new RemoveItemCmd(item);
			undoManager.ExecuteCommand(cmd);
			RequestAutosave();
			return true;
		}

		/// <summary>
		/// Removes an item taken out of one of the item collections.
		/// </summary>
		private bool RemoveCore(DiagramItem item)
		{
			return DeleteItem(item);
		}

		/// <summary>
		/// Takes the item out of the list of all items and the spatial index.
		/// </summary>
		private void RemoveFromItemCache(DiagramItem item)
		{
			itemCache.Remove(item, false);
			if (itemIndex != null)
				itemIndex.RemoveItem(item);
			spatialIndex.Invalidate();
		}

		/// <summary>
		/// Raises ItemAdded and the item's added event after it was put in the diagram.
		/// </summary>
		private void NotifyItemAdded(DiagramItem item)
		{
			spatialIndex.Invalidate();
			ItemEventArgs e = new ItemEventArgs(item);
			OnItemAdded(e);
		}

		/// <summary>
		/// Gets whether hidden items are kept out of the visual tree.
		/// </summary>
		public bool RemoveHiddenItemsFromVisualTree { get; set; }

		/// <summary>
		/// Returns the top item at a point that the filter accepts, or null.
		/// </summary>
		public DiagramItem GetItemAt(Point point, Func<DiagramItem, bool> filter)
		{
			foreach (DiagramItem item in GetItemsAtDescZOrder(point))
			{
				if (!item.Visible || item is DummyNode)
					continue;
				if (!item.ContainsPoint(point))
					continue;
				if (filter == null || filter(item))
					return item;
			}
			return null;
		}

		/// <summary>
		/// Returns the top item at a point, or null.
		/// </summary>
		public DiagramItem GetItemAt(Point point, bool excludeLocked)
		{
			return GetItemAt(point, item => !excludeLocked || !item.Locked);
		}

		/// <summary>
		/// Shows the tool tip of the item under the pointer, or of the table cell under it when
		/// the cell has one, and closes it once the pointer leaves that item or cell (the
		/// presenter calls it as the mouse moves, with no point when the mouse leaves or is
		/// captured).
		/// </summary>
		internal void UpdateToolTip(UIElement owner, Point? point)
		{
			ToolTipInfo info = point.HasValue ? GetToolTipInfo(point.Value) : null;
			if (info != null && toolTipInfo != null && info.Target == toolTipInfo.Target && info.Location == toolTipInfo.Location)
				return;
			toolTipInfo = info;
			if (toolTip == null)
				toolTip = new ToolTip { Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse };
			toolTip.IsOpen = false;
			if (info == null)
				return;
			toolTip.PlacementTarget = owner;
			toolTip.Content = info.Content;
			toolTip.IsOpen = true;
		}

		/// <summary>
		/// Returns the tool tip of the item at a point, with the area it holds for: the item's
		/// bounds, or a table cell's when the cell under the point has a tool tip; null when
		/// there is none.
		/// </summary>
		private ToolTipInfo GetToolTipInfo(Point point)
		{
			DiagramItem item = GetItemAt(point, false);
			if (item == null)
				return null;
			ToolTipInfo info = new ToolTipInfo { Target = item, Content = item.ToolTip, Location = item.GetBounds() };
			TableNode table = item as TableNode;
			Rect cellRect = Rect.Empty;
			TableNode.Cell cell = table != null ? table.CellFromPoint(point, out _, out _, out cellRect) : null;
			if (cell != null && cell.ToolTip != null)
			{
				info.Content = cell.ToolTip;
				info.Location = cellRect;
			}
			return info.Content != null ? info : null;
		}

		/// <summary>
		/// Gets or sets whether the routing code traces its steps (Diagram.Log).
		/// </summary>
		public static bool LoggingEnabled { get; set; }

		/// <summary>
		/// Writes a trace line of the routing code, formatted with the arguments if any.
		/// </summary>
		internal static void Log(string format, params object[] args)
		{
			System.Diagnostics.Trace.WriteLine(args != null && args.Length > 0 ?
				String.Format(System.Globalization.CultureInfo.InvariantCulture, format, args) : format);
		}

		/// <summary>
		/// Returns the items whose bounds intersect the rectangle.
		/// </summary>
		public IEnumerable<DiagramItem> GetItemsInRect(Rect rect)
		{
			foreach (DiagramItem item in itemCache)
			{
				Rect r = item.GetRepaintRect(false);
				if (r.IntersectsWith(rect))
					yield return item;
			}
		}

		/// <summary>
		/// Gets whether items can be interacted with: visible and not locked.
		/// </summary>
		internal bool IsItemInteractive(DiagramItem item)
		{
			return item != null && item.Visible && !item.Locked;
		}

		/// <summary>
		/// Realizes (creates the visuals of) the items in a rectangle; nothing to do while all
		/// items keep their visuals.
		/// </summary>
		internal virtual void RealizeItemsInRect(Rect fill)
		{
		}

		/// <summary>
		/// Releases the visuals of the items in a rectangle; nothing to do while all items keep
		/// their visuals.
		/// </summary>
		internal virtual void RemoveItemsInRect(Rect fill)
		{
		}

		#endregion

		#region Spatial index

		/// <summary>
		/// Gets or sets whether the queries for items at a point or in a rectangle use an index of
		/// the items' bounds instead of going over all items.
		/// </summary>
		public bool EnableSpatialIndex
		{
			get { return enableSpatialIndex; }
			set
			{
				enableSpatialIndex = value;
				spatialIndex.Invalidate();
			}
		}

		/// <summary>
		/// Rebuilds the spatial index when items were added, removed or moved since it was built.
		/// </summary>
		private void EnsureInSyncWithItems()
		{
			spatialIndex.EnsureBuilt();
		}

		/// <summary>
		/// The index the queries of Diagram.HitTesting.cs use: a SpatialIndex of the items' repaint
		/// rectangles, rebuilt on demand after changes.
		/// </summary>
		private class DiagramSpatialIndex
		{
			public DiagramSpatialIndex(Diagram diagram)
			{
				this.diagram = diagram;
			}

			public void Invalidate()
			{
				index = null;
			}

			public void EnsureBuilt()
			{
				if (index != null)
					return;
				Dictionary<DiagramItem, Rect> rects = new Dictionary<DiagramItem, Rect>();
				Rect all = Rect.Empty;
				foreach (DiagramItem item in diagram.itemCache)
				{
					Rect r = item.GetRepaintRect(false);
					if (r.IsEmpty)
						continue;
					rects[item] = r;
					all.Union(r);
				}
				if (all.IsEmpty)
					all = diagram.Bounds;
				index = new SpatialIndex<DiagramItem>(rects, all, 16);
			}

			public IEnumerable<DiagramItem> GetItemsIntersectingRect(Rect rect)
			{
				EnsureBuilt();
				return index.HitTest(rect);
			}

			public IEnumerable<DiagramItem> GetItemsIntersectingPoint(Point point)
			{
				EnsureBuilt();
				return index.HitTest(point);
			}

			private readonly Diagram diagram;
			private SpatialIndex<DiagramItem> index;
		}

		#endregion

		#region Z-order

		/// <summary>
		/// Puts the items back in the order of their layers and z indices, after a change that
		/// can break it.
		/// </summary>
		public void InvalidateZOrder()
		{
			List<DiagramItem> ordered = new List<DiagramItem>(itemCache);
			ordered.Sort((a, b) =>
			{
				int la = a.LayerIndex < 0 ? 0 : a.LayerIndex;
				int lb = b.LayerIndex < 0 ? 0 : b.LayerIndex;
				if (la != lb)
					return la.CompareTo(lb);
				return a.ZIndex.CompareTo(b.ZIndex);
			});
			itemCache.ClearItems(false);
			for (int i = 0; i < ordered.Count; i++)
			{
				itemCache.Add(ordered[i], false);
				ordered[i].ItemIndex = i;
				ordered[i].VisualZIndex = i;
			}
			UpdateRuntimeIndices();
			EventHandler handler = VisualOrderInvalidated;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>Raised when the drawing order of the items changed.</summary>
		internal event EventHandler VisualOrderInvalidated;

		/// <summary>
		/// Numbers the items in their current order.
		/// </summary>
		internal void UpdateRuntimeIndices()
		{
			for (int i = 0; i < itemCache.Count; i++)
				itemCache[i].RuntimeIndex = i;
		}

		/// <summary>Gets the layers of the diagram.</summary>
		public ObservableCollection<Layer> Layers
		{
			get { return layers; }
		}

		/// <summary>Gets or sets whether the selected items are drawn on top of the others.</summary>
		public bool SelectionOnTop
		{
			get { return selectionOnTop; }
			set { selectionOnTop = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets whether groups are drawn in the z-order of their main items.</summary>
		public bool SortGroupsByZ
		{
			get { return sortGroupsByZ; }
			set { sortGroupsByZ = value; InvalidateDisplay(); }
		}

		#endregion

		#region Selection and interaction

		/// <summary>Gets the selection of the diagram.</summary>
		public Selection Selection
		{
			get { return selectedItems; }
		}

		/// <summary>Gets or sets the active item: the selected item whose handles are shown.</summary>
		public DiagramItem ActiveItem
		{
			get { return activeItem; }
			set
			{
				if (activeItem == value)
					return;
				DiagramItem old = activeItem;
				activeItem = value;
				if (old != null)
				{
					old.Repaint(false);
					if (old is DiagramNode)
						OnNodeDeactivated(new NodeEventArgs((DiagramNode)old));
					else if (old is DiagramLink)
						OnLinkDeactivated(new LinkEventArgs((DiagramLink)old));
				}
				if (value != null)
				{
					value.Repaint(false);
					if (value is DiagramNode)
						OnNodeActivated(new NodeEventArgs((DiagramNode)value));
					else if (value is DiagramLink)
						OnLinkActivated(new LinkEventArgs((DiagramLink)value));
				}
			}
		}

		/// <summary>Gets or sets the interaction in progress, or null.</summary>
		internal InteractionState Interaction
		{
			get { return interaction; }
			set { interaction = value; }
		}

		/// <summary>Gets whether an item is being modified.</summary>
		internal bool IsModifying
		{
			get { return interaction != null && interaction.Action == Action.Modify; }
		}

		/// <summary>Gets the manipulator that has the keyboard focus, or null.</summary>
		internal Manipulator FocusedManipulator { get; set; }

		/// <summary>
		/// Returns the manipulator of any item at a point, or null.
		/// </summary>
		internal Manipulator HitTestManipulators(Point point)
		{
			for (int i = itemCache.Count - 1; i >= 0; i--)
			{
				DiagramItem item = itemCache[i];
				if (!item.Visible || item.Manipulators.Count == 0)
					continue;
				Manipulator manipulator = item.HitTestManipulators(point);
				if (manipulator != null)
					return manipulator;
			}
			return null;
		}

		/// <summary>
		/// Returns whether an item may be created: raises NodeCreating or LinkCreating.
		/// </summary>
		internal bool ValidateCreate(DiagramItem item, InteractionState ist)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null)
			{
				NodeValidationEventArgs e = new NodeValidationEventArgs(node);
				OnNodeCreating(e);
				return !e.Cancel;
			}
			DiagramLink link = item as DiagramLink;
			if (link != null)
			{
				LinkValidationEventArgs e = new LinkValidationEventArgs(link);
				OnLinkCreating(e);
				return !e.Cancel;
			}
			return true;
		}

		/// <summary>
		/// Returns whether an item may be modified: raises NodeModifying, LinkModifying or
		/// SelectionModifying, or their StartModifying twins when the modification starts.
		/// </summary>
		internal bool ValidateModify(DiagramItem item, InteractionState ist, bool starting = false)
		{
			Selection selection = item as Selection;
			if (selection != null)
			{
				SelectionValidationEventArgs e = new SelectionValidationEventArgs(selection, ist != null ? ist.CurrentPoint : new Point(), AdjustmentHandles.Move);
				if (starting)
					OnSelectionStartModifying(e);
				else
					OnSelectionModifying(e);
				return !e.Cancel;
			}
			return starting ?
				ValidateItem(item, OnNodeStartModifying, OnLinkStartModifying) :
				ValidateItem(item, OnNodeModifying, OnLinkModifying);
		}

		/// <summary>
		/// Records the modification of the items an interaction changed and raises the modified
		/// events.
		/// </summary>
		internal void OnItemModified(DiagramItem item, InteractionState ist)
		{
			CompositeCmd cmd = undoManager.StartComposite("Modify");
			foreach (DiagramItem modified in ist.ModifiedItems)
			{
				ModifyItemCmd sub = new ModifyItemCmd(modified, ist.GetSavedState(modified));
				undoManager.PostCommand(sub);
			}
			if (cmd != null)
				undoManager.CommitComposite();

			DiagramNode node = item as DiagramNode;
			if (node != null)
				OnNodeModified(new NodeEventArgs(node));
			DiagramLink link = item as DiagramLink;
			if (link != null)
				OnLinkModified(new LinkEventArgs(link));
			Selection selection = item as Selection;
			if (selection != null)
				OnSelectionModified(new SelectionEventArgs(selection));
			ResizeToFitItem(item);
			SetDirty();
		}

		/// <summary>Raises NodeCreateCancelled or LinkCreateCancelled.</summary>
		internal void RaiseCreateCancelled(DiagramItem item)
		{
			if (item is DiagramNode)
				OnNodeCreateCancelled(new NodeEventArgs((DiagramNode)item));
			else if (item is DiagramLink)
				OnLinkCreateCancelled(new LinkEventArgs((DiagramLink)item));
		}

		/// <summary>Raises NodeModifyCancelled, LinkModifyCancelled or SelectionModifyCancelled.</summary>
		internal void RaiseModifyCancelled(DiagramItem item)
		{
			if (item is DiagramNode)
				OnNodeModifyCancelled(new NodeEventArgs((DiagramNode)item));
			else if (item is DiagramLink)
				OnLinkModifyCancelled(new LinkEventArgs((DiagramLink)item));
			else if (item is Selection)
				OnSelectionModifyCancelled(new SelectionEventArgs((Selection)item));
		}

		/// <summary>Raises NodeModified or LinkModified after a touch or pointer controller changed an item.</summary>
		internal void RaiseModified(DiagramItem item, Point position, AdjustmentHandles handle)
		{
			if (item is DiagramNode)
				RaiseNodeModified((DiagramNode)item, position, handle);
			else if (item is DiagramLink)
				OnLinkModified(new LinkEventArgs((DiagramLink)item));
			SetDirty();
		}

		/// <summary>Raises NodeModified.</summary>
		internal void RaiseNodeModified(DiagramNode node, Point position, AdjustmentHandles handle)
		{
			OnNodeModified(new NodeEventArgs(node, position, handle));
		}

		/// <summary>Raises NodeModifying.</summary>
		internal void RaiseNodeModifying(NodeValidationEventArgs e)
		{
			OnNodeModifying(e);
		}

		/// <summary>Raises NodeModifying while a node is resized, to let the handler change its bounds.</summary>
		internal void RaiseNodeAdjusting(NodeValidationEventArgs e)
		{
			OnNodeModifying(e);
		}

		/// <summary>
		/// Raises CellClicked over a cell of a table when it has a handler (else NodeClicked, as
		/// 139's TableNode does), NodeClicked, LinkClicked, or Clicked over empty space; their
		/// DoubleClicked twins for a double click.
		/// </summary>
		internal void RaiseClicked(DiagramItem item, Point position, MouseButton button, bool doubleClick)
		{
			int column = -1, row = -1;
			TableNode table = item as TableNode;
			TableNode.Cell cell = table != null ? table.CellFromPoint(position, out column, out row, out _) : null;
			if (cell != null && HasCellClickedHandlers(doubleClick))
				(doubleClick ? (Action<CellEventArgs>)OnCellDoubleClicked : OnCellClicked)(new CellEventArgs(cell, position, column, row));
			else if (item is DiagramNode)
				(doubleClick ? (Action<NodeEventArgs>)OnNodeDoubleClicked : OnNodeClicked)(new NodeEventArgs((DiagramNode)item, button, position));
			else if (item is DiagramLink)
				(doubleClick ? (Action<LinkEventArgs>)OnLinkDoubleClicked : OnLinkClicked)(new LinkEventArgs((DiagramLink)item, position, button));
			else if (item == null)
				(doubleClick ? (Action<DiagramEventArgs>)OnDoubleClicked : OnClicked)(new DiagramEventArgs(button, position));
		}

		/// <summary>
		/// Raises the leave event of the item the pointer left and the enter event of the item
		/// it moved onto, then NodeHovered or LinkHovered for the item under it.
		/// </summary>
		internal void RaisePointerMoved(DiagramItem item)
		{
			if (item != pointedItem)
			{
				RaiseItemEvent(pointedItem, OnNodePointerLeave, OnLinkPointerLeave);
				pointedItem = item;
				RaiseItemEvent(item, OnNodePointerEnter, OnLinkPointerEnter);
			}
			RaiseItemEvent(item, OnNodeHovered, OnLinkHovered);
		}

		/// <summary>Raises InitializeNode, InitializeLink or InitializeLasso as the user starts drawing.</summary>
		internal void RaiseInitialize(DiagramItem item)
		{
			if (item is Selection)
				OnInitializeLasso(new SelectionEventArgs((Selection)item));
			else
				RaiseItemEvent(item, OnInitializeNode, OnInitializeLink);
		}

		/// <summary>Raises LassoDrawn.</summary>
		internal void RaiseLassoDrawn(Selection selection)
		{
			OnLassoDrawn(new SelectionEventArgs(selection));
		}

		/// <summary>Returns whether an item may be selected: raises NodeSelecting or LinkSelecting.</summary>
		internal bool ValidateSelect(DiagramItem item)
		{
			return ValidateItem(item, OnNodeSelecting, OnLinkSelecting);
		}

		/// <summary>Raises NodeSelected or LinkSelected, or their Deselected twins.</summary>
		internal void RaiseSelected(DiagramItem item, bool selected)
		{
			if (selected)
				RaiseItemEvent(item, OnNodeSelected, OnLinkSelected);
			else
				RaiseItemEvent(item, OnNodeDeselected, OnLinkDeselected);
		}

		/// <summary>Raises SelectionChanged.</summary>
		internal void RaiseSelectionChanged()
		{
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>Returns whether the user may delete an item: raises NodeDeleting or LinkDeleting.</summary>
		internal bool ValidateDelete(DiagramItem item)
		{
			return ValidateItem(item, OnNodeDeleting, OnLinkDeleting);
		}

		/// <summary>Raises LinkSplit.</summary>
		internal void RaiseLinkSplit(DiagramLink link)
		{
			OnLinkSplit(new LinkEventArgs(link));
		}

		/// <summary>Raises DestinationAnchorChanged or OriginAnchorChanged.</summary>
		internal void RaiseAnchorChanged(DiagramLink link, DiagramNode node, int anchor, bool destination)
		{
			AnchorPointEventArgs e = new AnchorPointEventArgs(link, node, anchor);
			if (destination)
				OnDestinationAnchorChanged(e);
			else
				OnOriginAnchorChanged(e);
		}

		/// <summary>Raises ActionRecording; returns whether no handler cancelled.</summary>
		internal bool RaiseActionRecording(Command cmd)
		{
			UndoValidationEventArgs e = new UndoValidationEventArgs(cmd);
			OnActionRecording(e);
			return !e.Cancel;
		}

		/// <summary>Raises ActionRecorded.</summary>
		internal void RaiseActionRecorded(Command cmd)
		{
			OnActionRecorded(new UndoEventArgs(cmd));
		}

		/// <summary>Raises CopyHostedControl or DeserializeControl.</summary>
		internal void RaiseControlEvent(ControlNodeEventArgs e)
		{
			if (e is CopyHostedControlEventArgs)
				OnCopyHostedControl((CopyHostedControlEventArgs)e);
			else
				OnDeserializeControl(e);
		}

		/// <summary>Raises the node event for a node, the link event for a link.</summary>
		private void RaiseItemEvent(DiagramItem item, Action<NodeEventArgs> nodeEvent, Action<LinkEventArgs> linkEvent)
		{
			if (item is DiagramNode)
				nodeEvent(new NodeEventArgs((DiagramNode)item));
			else if (item is DiagramLink)
				linkEvent(new LinkEventArgs((DiagramLink)item));
		}

		/// <summary>
		/// Raises the node validation event for a node, the link one for a link; returns whether
		/// no handler cancelled.
		/// </summary>
		private bool ValidateItem(DiagramItem item, Action<NodeValidationEventArgs> nodeEvent, Action<LinkValidationEventArgs> linkEvent)
		{
			if (item is DiagramNode)
			{
				NodeValidationEventArgs e = new NodeValidationEventArgs((DiagramNode)item);
				nodeEvent(e);
				return !e.Cancel;
			}
			if (item is DiagramLink)
			{
				LinkValidationEventArgs e = new LinkValidationEventArgs((DiagramLink)item);
				linkEvent(e);
				return !e.Cancel;
			}
			return true;
		}

		/// <summary>
		/// Returns whether a node may take the bounds: inside the diagram's bounds when the
		/// bounds restriction asks for it.
		/// </summary>
		internal bool AllowNodeBounds(DiagramNode node, Rect bounds)
		{
			switch (boundsRestriction)
			{
				case RestrictToBounds.InsideOnly:
					return contentBounds.Contains(bounds);
				case RestrictToBounds.Intersection:
					return contentBounds.IntersectsWith(bounds);
				default:
					return true;
			}
		}

		/// <summary>Gets or sets how far node bounds may go past the diagram's bounds.</summary>
		public RestrictToBounds RestrictItemsToBounds
		{
			get { return boundsRestriction; }
			set { boundsRestriction = value; }
		}

		/// <summary>Gets the hit distance of touch input, in the diagram's unit.</summary>
		internal double EffectiveTouchHitDistance()
		{
			return Constants.TouchHitDistance(MeasureUnit);
		}

		#endregion

		#region Settings

		/// <summary>Gets or sets the bounds of the diagram's scrollable area.</summary>
		public Rect Bounds
		{
			get { return contentBounds; }
			set
			{
				if (contentBounds == value)
					return;
				contentBounds = value;
				OnBoundsChanged(EventArgs.Empty);
				InvalidateMeasure();
				InvalidateDisplay();
			}
		}

		/// <summary>
		/// Returns the rectangle the items take: with includeHidden also the hidden ones, with
		/// onlySelected only the selected ones; empty without items.
		/// </summary>
		public Rect GetContentBounds(bool onlySelected, bool includeHidden)
		{
			Rect result = Rect.Empty;
			foreach (DiagramItem item in itemCache)
			{
				if (item is DummyNode)
					continue;
				if (onlySelected && !item.Selected)
					continue;
				if (!includeHidden && !item.Visible)
					continue;
				result.Union(item.GetRepaintRect(false));
			}
			return result;
		}

		/// <summary>
		/// Sets the bounds of the diagram to the rectangle its items take, with the margin on
		/// every side; a diagram without items keeps its bounds.
		/// </summary>
		public void ResizeToFitItems(double margin)
		{
			Rect content = GetContentBounds(false, false);
			if (content.IsEmpty)
				return;
			content.Inflate(margin, margin);
			Bounds = content;
		}

		/// <summary>Gets or sets how the diagram grows when items are put past its bounds.</summary>
		public AutoResize AutoResize
		{
			get { return autoResizeMode; }
			set { autoResizeMode = value; }
		}

		/// <summary>
		/// Returns the nodes that contain the point (177's Photoalbum finds the drop target with it).
		/// </summary>
		public DiagramNodeCollection GetNodesAt(Point point)
		{
			DiagramNodeCollection nodes = new DiagramNodeCollection();
			foreach (DiagramNode node in GetNodesAt(point, 0))
			{
				if (node.ContainsPoint(point))
					nodes.Add(node);
			}
			return nodes;
		}

		/// <summary>
		/// Grows the diagram's bounds to take in the item, as AutoResize allows.
		/// </summary>
		public void ResizeToFitItem(DiagramItem item)
		{
			if (item == null || autoResizeMode == AutoResize.None)
				return;
			Rect r = item.GetRepaintRect(false);
			if (r.IsEmpty)
				return;
			Rect b = contentBounds;
			double left = b.Left, top = b.Top, right = b.Right, bottom = b.Bottom;
			if (autoResizeMode == AutoResize.AllDirections)
			{
				left = Math.Min(left, r.Left);
				top = Math.Min(top, r.Top);
			}
			right = Math.Max(right, r.Right);
			bottom = Math.Max(bottom, r.Bottom);
			Bounds = new Rect(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Grows the bounds to take in all items, as AutoResize allows.
		/// </summary>
		private void AdjustBounds()
		{
			foreach (DiagramItem item in itemCache)
				ResizeToFitItem(item);
		}

		/// <summary>Grows the bounds after items were added.</summary>
		private void RequestAutoGrow()
		{
			if (autoResizeMode != AutoResize.None)
				AdjustBounds();
		}

		/// <summary>Marks the diagram changed, for the application's autosave.</summary>
		private void RequestAutosave()
		{
			SetDirty();
		}

		/// <summary>Gets or sets whether the diagram was changed since it was saved or loaded.</summary>
		public bool IsDirty
		{
			get { return hasChanges; }
			set
			{
				if (hasChanges == value)
					return;
				hasChanges = value;
				OnDirtyChanged(EventArgs.Empty);
			}
		}

		/// <summary>Marks the diagram changed.</summary>
		internal void SetDirty()
		{
			if (!isLoading)
				IsDirty = true;
		}

		/// <summary>Gets the undo manager of the diagram.</summary>
		public UndoManager UndoManager
		{
			get { return undoManager; }
		}

		/// <summary>Called when a page command of a paged container is undone.</summary>
		internal void OnUndo(Command cmd)
		{
			OnActionUndone(new UndoEventArgs(cmd));
			InvalidateDisplay();
		}

		/// <summary>Called when a page command of a paged container is redone.</summary>
		internal void OnRedo(Command cmd)
		{
			OnActionRedone(new UndoEventArgs(cmd));
			InvalidateDisplay();
		}

		/// <summary>Gets or sets the theme the items take their default styles from.</summary>
		public Theme Theme
		{
			get { return activeTheme; }
			set
			{
				activeTheme = value ?? new Theme();
				InvalidateDisplay();
			}
		}

		/// <summary>Gets the bookmarks of the diagram.</summary>
		public ObservableCollection<DiagramBookmark> Bookmarks
		{
			get { return bookmarks; }
		}

		/// <summary>The list the loaded bookmarks are put in.</summary>
		private ObservableCollection<DiagramBookmark> BookmarkStorage
		{
			get { return bookmarks; }
		}

		/// <summary>Gets the effects applied to all nodes.</summary>
		public ObservableCollection<NodeEffect> NodeEffects
		{
			get { return nodeEffects; }
		}

		/// <summary>Gets the lane grid of the diagram.</summary>
		public IxvoTran.Diagramming.Wpf.Lanes.Grid LaneGrid
		{
			get { return laneGrid; }
		}

		/// <summary>The lane grid, as the JSON writer calls it.</summary>
		private IxvoTran.Diagramming.Wpf.Lanes.Grid LaneGridSerializer
		{
			get { return laneGrid; }
		}

		/// <summary>Gets or sets whether the lane grid is shown.</summary>
		public bool EnableLanes
		{
			get { return hasLanes; }
			set { hasLanes = value; InvalidateBackground(); }
		}

		/// <summary>Gets whether the lane grid is shown and has rows or columns.</summary>
		internal bool EnableLanesEffective
		{
			get { return hasLanes && laneGrid != null; }
		}

		/// <summary>Gets the options the items are drawn with on screen.</summary>
		public RenderOptions RenderOptions
		{
			get { return renderOptions; }
		}

		/// <summary>Gets or sets the options of link routing.</summary>
		public RoutingOptions RoutingOptions
		{
			get { return linkRoutingOptions; }
			set { linkRoutingOptions = value ?? new RoutingOptions(); }
		}

		/// <summary>Gets or sets the router the links are routed with.</summary>
		public ILinkRouter LinkRouter
		{
			get { return linkRouter; }
			set
			{
				linkRouter = value;
				if (linkRouter != null)
					linkRouter.Diagram = this;
			}
		}

		/// <summary>Stops routing links while many items change.</summary>
		internal void SuspendLinkRouter()
		{
			routerSuspendCount++;
		}

		/// <summary>
		/// Routes the links again after SuspendLinkRouter, the auto-routed ones when reroute.
		/// </summary>
		internal void ResumeLinkRouter(bool reroute)
		{
			if (routerSuspendCount > 0)
				routerSuspendCount--;
			if (routerSuspendCount == 0 && reroute)
				RouteAllLinks();
		}

		/// <summary>Routes all links whose AutoRoute is set.</summary>
		public void RouteAllLinks()
		{
			if (linkRouter == null)
				return;
			DiagramLinkCollection links = new DiagramLinkCollection(false);
			foreach (DiagramLink link in linkCache)
				if (link.AutoRoute)
					links.Add(link, false);
			linkRouter.RouteLinks(links);
		}

		/// <summary>Gets or sets whether new links are routed around nodes.</summary>
		public bool RouteLinks
		{
			get { return routeLinks; }
			set { routeLinks = value; }
		}

		/// <summary>Gets or sets whether the ends of new links slide along the node outlines.</summary>
		public bool DynamicLinks
		{
			get { return dynamicLinks; }
			set { dynamicLinks = value; }
		}

		/// <summary>Gets or sets the path shape of new links.</summary>
		public LinkShape LinkShape
		{
			get { return linkShape; }
			set { linkShape = value; }
		}

		/// <summary>Gets or sets the number of segments of new links.</summary>
		public int LinkSegments
		{
			get { return linkSegments; }
			set { linkSegments = Math.Max(1, value); }
		}

		/// <summary>Gets or sets how links are drawn where they cross.</summary>
		public LinkCrossings LinkCrossings
		{
			get { return crossingMode; }
			set
			{
				crossingMode = value;
				foreach (DiagramLink link in linkCache)
					link.ResetCrossings();
				InvalidateDisplay();
			}
		}

		/// <summary>Gets or sets the radius of the hops drawn where links cross.</summary>
		public double CrossingRadius
		{
			get { return crossingRadius; }
			set { crossingRadius = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets whether the corners of links are rounded.</summary>
		public bool RoundedLinks
		{
			get { return roundedLinks; }
			set { roundedLinks = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets the radius of the rounded corners of links.</summary>
		public double RoundedLinksRadius
		{
			get { return roundedLinksRadius; }
			set { roundedLinksRadius = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets whether dragging a link segment splits it in two.</summary>
		public bool AllowSplitLinks
		{
			get { return allowSplitLinks; }
			set { allowSplitLinks = value; }
		}

		/// <summary>Gets or sets whether links can have ends connected to no node.</summary>
		public bool AllowUnconnectedLinks
		{
			get { return allowUnconnectedLinks; }
			set { allowUnconnectedLinks = value; }
		}

		/// <summary>Gets or sets whether links can connect a node to itself.</summary>
		public bool AllowSelfLoops
		{
			get { return allowSelfLoops; }
			set { allowSelfLoops = value; }
		}

		/// <summary>Gets or sets whether several selected nodes are resized together.</summary>
		public bool AllowMultipleResize
		{
			get { return allowMultipleResize; }
			set { allowMultipleResize = value; }
		}

		/// <summary>
		/// Returns whether two link points are near enough to be merged into one.
		/// </summary>
		internal bool MergePoints(Point a, Point b)
		{
			double threshold = mergeThreshold > 0 ? mergeThreshold : Constants.GetMarkSize(MeasureUnit) / 2;
			return Math.Abs(a.X - b.X) <= threshold && Math.Abs(a.Y - b.Y) <= threshold;
		}

		/// <summary>Gets or sets how near link points must be to be merged.</summary>
		public double MergeThreshold
		{
			get { return mergeThreshold; }
			set { mergeThreshold = value; }
		}

		/// <summary>Gets or sets whether items are aligned to the grid.</summary>
		public bool AlignToGrid
		{
			get { return isSnapping; }
			set { isSnapping = value; }
		}

		/// <summary>Gets or sets whether the grid is shown.</summary>
		public bool ShowGrid
		{
			get { return isFocused; }
			set { isFocused = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets the horizontal distance between grid points.</summary>
		public double GridSizeX
		{
			get { return gridSpacing; }
			set { gridSpacing = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets the vertical distance between grid points.</summary>
		public double GridSizeY
		{
			get { return snapTolerance; }
			set { snapTolerance = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets the horizontal offset of the grid; NaN for half a step.</summary>
		public double GridOffsetX
		{
			get { return gridOffsetX; }
			set { gridOffsetX = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets the vertical offset of the grid; NaN for half a step.</summary>
		public double GridOffsetY
		{
			get { return gridOffsetY; }
			set { gridOffsetY = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets the pen the grid is drawn with.</summary>
		public Pen GridPen
		{
			get { return gridPen; }
			set { gridPen = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets whether the grid is drawn as points or lines.</summary>
		public GridStyle GridStyle
		{
			get { return gridVisualStyle; }
			set { gridVisualStyle = value; gridStyle = value; InvalidateBackground(); }
		}

		/// <summary>
		/// The number of pixels a grid step needs for the grid to be drawn point by point; below
		/// it a pattern brush fills the area.
		/// </summary>
		private const double GridPatternThreshold = 4;

		/// <summary>
		/// Returns the grid point nearest to a point.
		/// </summary>
		public Point AlignPointToGrid(Point point)
		{
			double offsetX = double.IsNaN(gridOffsetX) ? gridSpacing / 2 : gridOffsetX;
			double offsetY = double.IsNaN(gridOffsetY) ? snapTolerance / 2 : gridOffsetY;
			double x = gridSpacing > 0 ? Math.Round((point.X - offsetX) / gridSpacing) * gridSpacing + offsetX : point.X;
			double y = snapTolerance > 0 ? Math.Round((point.Y - offsetY) / snapTolerance) * snapTolerance + offsetY : point.Y;
			return new Point(x, y);
		}

		/// <summary>Gets or sets the distance within which alignment guides attract items.</summary>
		public double AutoAlignDistance
		{
			get { return autoAlignDistance; }
			set { autoAlignDistance = value; }
		}

		/// <summary>Gets or sets the distance within which links snap to nodes.</summary>
		public double AutoSnapDistance
		{
			get { return autoSnapDistance; }
			set { autoSnapDistance = value; }
		}

		/// <summary>
		/// Updates the alignment guides that follow the dragged items; the guides are drawn by
		/// the views, which read the positions of the items.
		/// </summary>
		internal void UpdateStickyGuides()
		{
			InvalidateForeground();
		}

		/// <summary>Gets or sets the size of the adjustment handles.</summary>
		public double AdjustmentHandlesSize
		{
			get { return adjustmentHandlesSize; }
			set { adjustmentHandlesSize = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets whether disabled handles are drawn.</summary>
		public bool ShowDisabledHandles
		{
			get { return showDisabledHandles; }
			set { showDisabledHandles = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets whether handles are drawn while items are dragged.</summary>
		public bool ShowHandlesOnDrag
		{
			get { return showHandlesOnDrag; }
			set { showHandlesOnDrag = value; }
		}

		/// <summary>Gets or sets when the nodes' anchor points are shown.</summary>
		public ShowAnchors ShowAnchors
		{
			get { return anchorDisplay; }
			set { anchorDisplay = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets the handles style of node adapters.</summary>
		public HandlesStyle AdapterHandlesStyle
		{
			get { return adapterHandlesStyle; }
			set { adapterHandlesStyle = value; }
		}

		/// <summary>Gets or sets how the handles of the active item look.</summary>
		public HandlesVisualStyle ActiveItemHandlesStyle
		{
			get { return activeHandleStyle; }
			set { activeHandleStyle = value ?? new HandlesVisualStyle(); InvalidateDisplay(); }
		}

		/// <summary>Gets or sets how the handles of the selected items look.</summary>
		public HandlesVisualStyle SelectedItemHandlesStyle
		{
			get { return normalHandleStyle; }
			set { normalHandleStyle = value ?? new HandlesVisualStyle(); InvalidateDisplay(); }
		}

		/// <summary>Gets or sets the smallest size nodes can be drawn or resized to.</summary>
		public Size MinimumNodeSize
		{
			get { return minimumNodeSize; }
			set { minimumNodeSize = value; }
		}

		/// <summary>Gets or sets where the expand buttons of nodes are drawn.</summary>
		public ExpandButtonPosition ExpandButtonPosition
		{
			get { return expandButtonPlacement; }
			set { expandButtonPlacement = value; InvalidateDisplay(); }
		}

		/// <summary>Gets or sets what clicking an expand button does.</summary>
		public ExpandButtonAction ExpandButtonAction
		{
			get { return expandAction; }
			set { expandAction = value; }
		}

		/// <summary>Gets or sets whether expanding follows incoming links instead of outgoing ones.</summary>
		public bool ExpandOnIncoming
		{
			get { return expandOnIncoming; }
			set { expandOnIncoming = value; }
		}

		/// <summary>Gets or sets the background image of the diagram.</summary>
		public ImageSource BackgroundImage
		{
			get { return backgroundImage; }
			set { backgroundImage = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets how the background image is placed.</summary>
		public ImageAlign BackgroundImageAlign
		{
			get { return imageAlignment; }
			set { imageAlignment = value; InvalidateBackground(); }
		}

		/// <summary>Gets or sets the background brush, as the older API names it.</summary>
		public Brush BackBrush
		{
			get { return Background; }
			set { Background = value; }
		}

		/// <summary>Gets or sets the margin of container nodes.</summary>
		public double ContainerMargin
		{
			get { return containerMargin; }
			set { containerMargin = value; }
		}

		/// <summary>Gets or sets the caption height of new container nodes.</summary>
		public double ContainerCaptionHeight
		{
			get { return containerCaptionHeight; }
			set { containerCaptionHeight = value; }
		}

		/// <summary>Gets or sets the smallest size of container nodes.</summary>
		public Size ContainerMinimumSize
		{
			get { return containerMinimumSize; }
			set { containerMinimumSize = value; }
		}

		/// <summary>Gets or sets the horizontal scroll position the diagram was saved with.</summary>
		public double ScrollX
		{
			get { return scrollOffsetX; }
			set { scrollOffsetX = value; }
		}

		/// <summary>Gets or sets the vertical scroll position the diagram was saved with.</summary>
		public double ScrollY
		{
			get { return scrollOffsetY; }
			set { scrollOffsetY = value; }
		}

		/// <summary>Gets or sets the zoom factor the diagram was saved with, in percent.</summary>
		public double ZoomFactor
		{
			get { return zoomFactor; }
			set { zoomFactor = value; }
		}

		/// <summary>Gets or sets the viewport the active view last showed.</summary>
		internal Rect LastViewport { get; set; }

		/// <summary>Called before the views change their viewports.</summary>
		internal void OnViewportChanging(Rect viewport)
		{
			RealizeItemsInRect(viewport);
		}

		/// <summary>Called after the views changed their viewports.</summary>
		internal void OnViewportChanged(Rect viewport)
		{
			visibleRect = viewport;
			if (ownerDrawingSuspended)
			{
				ownerDrawingSuspended = false;
				InvalidateDisplay();
			}
		}

		/// <summary>
		/// Suspends the redrawing of the diagram while the items of a viewport are realized
		/// (DataBoundDiagram adds many links at once); the diagram is redrawn once when the
		/// viewport change ends.
		/// </summary>
		internal void SuspendOwnerDrawing()
		{
			ownerDrawingSuspended = true;
		}

		private bool ownerDrawingSuspended;

		/// <summary>
		/// Whether the diagram creates its items on demand for the viewport (a DataBoundDiagram
		/// keeps virtual items for its data and realizes the visible ones).
		/// </summary>
		internal bool isVirtual;

		/// <summary>
		/// Gets or sets whether styled text starting with a right-to-left letter is laid out
		/// right to left.
		/// </summary>
		public static bool RightToLeftStyledText { get; set; }

		#endregion

		#region Views

		/// <summary>Gets or sets the view that shows the diagram and takes its commands.</summary>
		internal DiagramPresenter ActiveView
		{
			get { return activeView; }
			set
			{
				if (activeView == value)
					return;
				activeView = value;
				EventHandler handler = ActiveViewChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		/// <summary>Raised when another view becomes active.</summary>
		internal event EventHandler ActiveViewChanged;

		/// <summary>Gets or sets the view the mouse last went down in.</summary>
		internal DiagramPresenter TargetView { get; set; }

		/// <summary>Gets the element the diagram's items are drawn in.</summary>
		internal Visual DocumentPlane
		{
			get { return documentPlane; }
			set { documentPlane = value; }
		}

		/// <summary>Set when the diagram is hosted by a view of its own rather than a document.</summary>
		internal bool standaloneControl;

		/// <summary>Gets whether the diagram is shown by a designer.</summary>
		internal bool IsDesignMode
		{
			get { return System.ComponentModel.DesignerProperties.GetIsInDesignMode(this); }
		}

		/// <summary>Called before the views arrange the items.</summary>
		internal void PreArrange()
		{
			UpdateRuntimeIndices();
		}

		/// <summary>Arranges the items of the diagram in the views.</summary>
		internal void ArrangeAll()
		{
			isArranging = true;
			try
			{
				OnArranged(EventArgs.Empty);
			}
			finally
			{
				isArranging = false;
			}
		}

		/// <summary>Raises DrawForeground after the diagram was drawn.</summary>
		internal void OnDiagramRendered(DiagramEventArgs e)
		{
			OnDrawForeground(e);
		}

		/// <summary>Redraws the items and the background.</summary>
		internal void InvalidateDisplay()
		{
			InvalidateVisual();
			InvalidateBackground();
		}

		/// <summary>Redraws the items and the background.</summary>
		public void InvalidateDiagram()
		{
			if (!ownerDrawingSuspended)
				InvalidateDisplay();
		}

		/// <summary>Redraws the diagram.</summary>
		public void Invalidate()
		{
			InvalidateDisplay();
		}

		/// <summary>Raises ItemPositionChanged after an item moved or changed size.</summary>
		internal void RaiseItemPositionChanged(DiagramItem item)
		{
			if (isLoading)
				return;
			spatialIndex.Invalidate();
			EventHandler<ItemEventArgs> handler = ItemPositionChanged;
			if (handler != null)
				handler(this, new ItemEventArgs(item));
		}

		/// <summary>Raised when an item moves or changes size.</summary>
		internal event EventHandler<ItemEventArgs> ItemPositionChanged;

		/// <summary>Raised when a property of an item changes.</summary>
		internal event EventHandler<ItemPropertyChangedEventArgs> ItemPropertyChanged;

		/// <summary>Raises ItemPropertyChanged.</summary>
		internal void RaiseItemPropertyChanged(ItemPropertyChangedEventArgs e)
		{
			EventHandler<ItemPropertyChangedEventArgs> handler = ItemPropertyChanged;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>Raises MeasureUnitChanged.</summary>
		private void RaiseMeasureUnitChanged()
		{
			RaiseMeasureUnitChangedEvent();
		}

		/// <summary>Updates the label an item owns after the item changed.</summary>
		internal void UpdateOwnedLabel(DiagramItem owner)
		{
			if (owner != null)
				owner.Repaint(false);
		}

		/// <summary>Returns the cursor that stands for a hint.</summary>
		internal Cursor GetCursor(CursorHint hint)
		{
			switch (hint)
			{
				case CursorHint.Disallow:
				case CursorHint.DisallowLink:
					return Cursors.No;
				case CursorHint.Move:
					return Cursors.SizeAll;
				case CursorHint.CounterDiagonalResize:
					return Cursors.SizeNESW;
				case CursorHint.DiagonalResize:
					return Cursors.SizeNWSE;
				case CursorHint.HorizontalResize:
					return Cursors.SizeWE;
				case CursorHint.VerticalResize:
					return Cursors.SizeNS;
				case CursorHint.Rotate:
					return Cursors.Hand;
				case CursorHint.AllowLink:
					return Cursors.Hand;
				case CursorHint.DrawLink:
					return Cursors.Cross;
				default:
					return Cursors.Arrow;
			}
		}

		#endregion

		#region Pens and fonts

		/// <summary>Returns a pen of the brush with the thickness of one pixel.</summary>
		internal Pen NewPixelPen(Brush brush)
		{
			return new Pen(brush, Constants.GetPixel(MeasureUnit));
		}

		/// <summary>Returns a pen of the brush, one unit thick (the lane grid's default border
		/// pen; the grid is created before it knows a diagram).</summary>
		internal static Pen GetPen(Brush brush)
		{
			return new Pen(brush, 1);
		}

		/// <summary>Returns a frozen one pixel pen of the brush, kept for reuse.</summary>
		internal Pen GetCachedPen(Brush brush)
		{
			Pen pen;
			if (!penCache.TryGetValue(brush, out pen))
			{
				pen = NewPixelPen(brush);
				if (pen.CanFreeze)
					pen.Freeze();
				penCache[brush] = pen;
			}
			return pen;
		}

		/// <summary>Returns a pen of the brush with the thickness of one pixel.</summary>
		private Pen CreatePen(Brush brush)
		{
			return NewPixelPen(brush);
		}

		/// <summary>
		/// Converts a font from the unit of the diagram to points (toPoints), or back.
		/// </summary>
		internal Font ConvertFont(Font font, bool toPoints)
		{
			if (font == null)
				return null;
			double size = toPoints ?
				MeasureUnit.Convert(font.Size, GraphicsUnit.Point) :
				GraphicsUnit.Point.Convert(font.Size, MeasureUnit);
			Font copy = new Font(font.Name, size);
			copy.Style = font.Style;
			copy.Weight = font.Weight;
			foreach (TextDecoration decoration in font.Decorations)
				copy.Decorations.Add(decoration);
			return copy;
		}

		/// <summary>
		/// Returns a font whose size, given in points in files, is in the unit of the diagram
		/// (fromPoints false keeps it as it is).
		/// </summary>
		internal Font NormalizeFont(Font font, bool fromPoints)
		{
			return fromPoints ? ConvertFont(font, false) : font;
		}

		internal static GraphicsUnit wpfUnit = GraphicsUnit.WpfPoint;
		internal static GraphicsUnit defaultUnit = GraphicsUnit.WpfPoint;

		#endregion

		#region Containers and trees

		/// <summary>Folds the children of a node into it.</summary>
		internal void FoldChildren(DiagramNode node)
		{
			ContainerNode container = node as ContainerNode;
			if (container != null)
				container.Folded = true;
		}

		/// <summary>Unfolds the children of a folded node.</summary>
		internal void UnfoldChildren(DiagramNode node)
		{
			ContainerNode container = node as ContainerNode;
			if (container != null)
				container.Folded = false;
		}

		/// <summary>Raises ContainerChildAdding.</summary>
		internal void RaiseContainerChildAdding(ContainerChildEventArgs e)
		{
			OnContainerChildAdding(e);
		}

		/// <summary>Raises ContainerChildAdded.</summary>
		internal void RaiseContainerChildAdded(ContainerChildEventArgs e)
		{
			OnContainerChildAdded(e);
		}

		/// <summary>Raises ContainerChildRemoving.</summary>
		internal void RaiseContainerChildRemoving(ContainerChildEventArgs e)
		{
			OnContainerChildRemoving(e);
		}

		/// <summary>Raises ContainerChildRemoved.</summary>
		internal void RaiseContainerChildRemoved(ContainerChildEventArgs e)
		{
			OnContainerChildRemoved(e);
		}

		/// <summary>Raises ContainerFolded.</summary>
		internal void RaiseContainerFolded(ContainerNode container)
		{
			OnContainerFolded(new NodeEventArgs(container));
		}

		/// <summary>Raises ContainerUnfolded.</summary>
		internal void RaiseContainerUnfolded(ContainerNode container)
		{
			OnContainerUnfolded(new NodeEventArgs(container));
		}

		/// <summary>Raises ContainerPageChanged.</summary>
		internal void RaiseContainerPageChanged(PagedContainerNode node)
		{
			OnContainerPageChanged(new NodeEventArgs(node));
		}

		/// <summary>Raises ExpandButtonClicked.</summary>
		internal void RaiseExpandButtonClicked(DiagramNode node)
		{
			OnExpandButtonClicked(new NodeEventArgs(node));
		}

		/// <summary>Raises TreeCollapsed.</summary>
		internal void RaiseTreeCollapsed(DiagramNode node)
		{
			ForwardTreeCollapsed(new NodeEventArgs(node));
		}

		/// <summary>Raises TreeExpanded.</summary>
		internal void RaiseTreeExpanded(DiagramNode node)
		{
			ForwardTreeExpanded(new NodeEventArgs(node));
		}

		#endregion

		#region Tables

		/// <summary>Raises the event of an expanded or collapsed table section.</summary>
		internal void RaiseTableSectionEvent(TableNode table, int row, bool expanded)
		{
			CellEventArgs e = new CellEventArgs(table.GetCell(0, row), new Point(), -1, row);
			if (expanded)
				OnTableSectionExpanded(e);
			else
				OnTableSectionCollapsed(e);
		}

		/// <summary>Called when a row of a table is expanded or collapsed.</summary>
		internal void OnRowExpanded(TableNode table, int row, bool expanded)
		{
			RaiseTableSectionEvent(table, row, expanded);
		}

		/// <summary>Raises TableColumnResizing; returns false when a handler cancels it.</summary>
		internal bool RaiseTableColumnResizingEvent(TableNode table, int column, Point position, MouseButton button, out bool cancel)
		{
			CellValidationEventArgs e = new CellValidationEventArgs(table.GetCell(column, 0), position, column, -1);
			ForwardTableColumnResizing(e);
			cancel = e.Cancel;
			return !cancel;
		}

		/// <summary>Raises TableColumnResized.</summary>
		internal void RaiseTableColumnResizedEvent(TableNode table, int column, Point position, MouseButton button)
		{
			ForwardTableColumnResized(new CellEventArgs(table.GetCell(column, 0), new Point(), column, -1));
		}

		/// <summary>Raises TableRowResizing; returns false when a handler cancels it.</summary>
		internal bool RaiseTableRowResizingEvent(TableNode table, int row, Point position, MouseButton button, out bool cancel)
		{
			CellValidationEventArgs e = new CellValidationEventArgs(table.GetCell(0, row), position, -1, row);
			OnTableRowResizing(e);
			cancel = e.Cancel;
			return !cancel;
		}

		/// <summary>Raises TableRowResized.</summary>
		internal void RaiseTableRowResizedEvent(TableNode table, int row, Point position, MouseButton button)
		{
			ForwardTableRowResized(new CellEventArgs(table.GetCell(0, row), new Point(), -1, row));
		}

		/// <summary>Raises TableColumnResizing for a column width changed through the cell API.</summary>
		internal bool RaiseColumnWidthChanging(TableNode table, int column, Point position, MouseButton button, out bool cancel)
		{
			return RaiseTableColumnResizingEvent(table, column, position, button, out cancel);
		}

		/// <summary>Raises TableColumnResized for a column width changed through the cell API.</summary>
		internal void RaiseColumnWidthChanged(TableNode table, int column, Point position, MouseButton button)
		{
			RaiseTableColumnResizedEvent(table, column, position, button);
		}

		private bool tableCellGrid;
		private double tableCellSize;

		#endregion

		#region Events

		/// <summary>Raises DrawLink.</summary>
		internal void RaiseDrawLink(DrawLinkEventArgs e)
		{
			OnDrawLink(e);
		}

		/// <summary>Raises DrawNode.</summary>
		internal void RaiseDrawNode(DrawNodeEventArgs e)
		{
			OnDrawNode(e);
		}

		/// <summary>Raises DrawCell.</summary>
		internal void RaiseDrawCell(DrawCellEventArgs e)
		{
			OnDrawCell(e);
		}

		/// <summary>Raises DrawBackground.</summary>
		internal void RaiseDrawBackground(DiagramEventArgs e)
		{
			OnDrawBackground(e);
		}

		/// <summary>Raises NodeMenuOpening for a node's context menu.</summary>
		internal void RaiseQueryContextMenu(NodeValidationEventArgs e)
		{
			OnNodeMenuOpening(e);
		}

		/// <summary>Raises LinkMenuOpening for a link's context menu.</summary>
		internal void RaiseQueryLinkContextMenu(LinkValidationEventArgs e)
		{
			OnLinkMenuOpening(e);
		}

		/// <summary>Raises LinkRouted after a router gave the link a new route.</summary>
		internal void RaiseLinkRouted(DiagramLink link)
		{
			OnLinkRouted(new LinkEventArgs(link));
		}

		/// <summary>
		/// Raises SerializeTag; returns whether a handler wrote the tag.
		/// </summary>
		internal bool RaiseSerializeTag(object item, object tag, string elementName, System.Xml.XmlElement element, XmlPersistContext context)
		{
			SerializeTagEventArgs e = new SerializeTagEventArgs(element, item, tag, elementName, context);
			OnSerializeTag(e);
			return e.Handled;
		}

		/// <summary>
		/// Raises DeserializeTag; returns whether a handler read the tag.
		/// </summary>
		internal bool RaiseDeserializeTag(object item, string elementName, System.Xml.XmlElement element, XmlPersistContext context, out object tag)
		{
			SerializeTagEventArgs e = new SerializeTagEventArgs(element, item, null, elementName, context);
			OnDeserializeTag(e);
			tag = e.Tag;
			return e.Handled;
		}

		/// <summary>
		/// Raises the JSON SerializeTag event; returns whether a handler wrote the tag.
		/// </summary>
		internal bool OnSerializeTag(object item, object tag, string propertyName, ref IxvoTran.Json.Wpf.JsonObject obj, JsonPersistContext context)
		{
			JsonSerializeTagEventArgs e = new JsonSerializeTagEventArgs(obj, item, tag, propertyName, context);
			OnJsonSerializeTag(e);
			obj = e.Representation;
			return e.Handled;
		}

		/// <summary>
		/// Raises the JSON DeserializeTag event; returns whether a handler read the tag, which
		/// it then hands back in obj.
		/// </summary>
		internal bool OnDeserializeTag(object item, ref object obj, string propertyName, IxvoTran.Json.Wpf.JsonObject representation, JsonPersistContext context)
		{
			JsonSerializeTagEventArgs e = new JsonSerializeTagEventArgs(representation, item, null, propertyName, context);
			OnJsonDeserializeTag(e);
			obj = e.Tag;
			return e.Handled;
		}

		/// <summary>
		/// Lets the application save an item of a node adapter itself; returns whether it did.
		/// </summary>
		internal bool OnItemSaving(DiagramItem item, System.Xml.XmlElement element, XmlPersistContext context)
		{
			return false;
		}

		/// <summary>
		/// Lets the application load an item of a node adapter itself; returns true to go on
		/// with the default loading.
		/// </summary>
		internal bool OnItemLoading(DiagramItem item, System.Xml.XmlElement element, XmlPersistContext context)
		{
			return true;
		}

		/// <summary>Forgets the id under which an item's saved references are resolved.</summary>
		internal void UnregisterIdRef(DiagramItem item)
		{
			if (idRefs != null)
			{
				foreach (var pair in idRefs.Where(p => p.Value == item).ToList())
					idRefs.Remove(pair.Key);
			}
		}

		#endregion

		#region Licensing

		/// <summary>
		/// Gets whether the diagram is licensed: the assembly's release date checked against the
		/// installed key. Without a key the diagram runs in its trial mode.
		/// </summary>
		internal bool IsLicensed
		{
			get
			{
				if (releaseDate == null)
				{
					object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
						typeof(ReleaseDateAttribute), false);
					releaseDate = (ReleaseDateAttribute)attributes[0];
				}
				return LicenseManager.CheckLicense(
					releaseDate.ToDateTime(),
					ResourceStrings.GetString(38652),
					ResourceStrings.GetString(38657),
					ResourceStrings.GetString(38878)) == KeyValidity.Valid;
			}
		}

		#endregion

		#region Fields

		private bool isLoading;
		private bool enableSpatialIndex;
		private DiagramSpatialIndex spatialIndex;
		private double crossingRadius;
		private bool roundedLinks;
		private double roundedLinksRadius;
		private bool allowSplitLinks;
		private bool allowUnconnectedLinks;
		private bool allowSelfLoops;
		private bool allowMultipleResize;
		private bool routeLinks;
		private bool dynamicLinks;
		private int linkSegments;
		private double mergeThreshold;
		private double adjustmentHandlesSize;
		private bool showDisabledHandles;
		private bool showHandlesOnDrag;
		private Size minimumNodeSize;
		private bool expandOnIncoming;
		private double containerMargin;
		private double containerCaptionHeight;
		private Size containerMinimumSize;
		private double scrollOffsetY;
		private double zoomFactor;
		private double autoAlignDistance;
		private double autoSnapDistance;
		private bool selectionOnTop;
		private bool sortGroupsByZ;
		private HandlesStyle adapterHandlesStyle = HandlesStyle.SquareHandles;
		private DiagramPresenter activeView;
		private DiagramView ownView;
		private ToolTipInfo toolTipInfo;
		private Visual documentPlane;
		private int routerSuspendCount;
		private double gridOffsetX;
		private double gridOffsetY;
		private GridStyle gridStyle;
		private int defaultLayerIndex;
		private bool deferNodeCleanup;
		private bool hasLoadedFromJson;
		private int pendingZoomLevel;
		private object css;
		private Dictionary<string, DiagramItem> idRefs;
		private readonly Dictionary<Brush, Pen> penCache = new Dictionary<Brush, Pen>();
		private DiagramItem pointedItem;

		#endregion
	}
}
