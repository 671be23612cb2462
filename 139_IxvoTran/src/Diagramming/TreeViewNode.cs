namespace IxvoTran.Diagramming
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Text;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Xml.Linq;
	using IxvoTran.Diagramming.Expressions;

	/// <summary>
	/// Represents a diagram node which contains a tree of nodes.
	/// </summary>
	[TemplatePart(Name = ScrollViewerName, Type = typeof(ScrollViewer))]
	public class TreeViewNode : DiagramNode, InplaceEditable
	{
		/// <summary>
		/// Represents the method that visits the different items (root + children) in the treeView
		/// </summary>
		/// <param name="i">TreeItem</param>
		private delegate void TreeItemVisitor(TreeViewItem i);

		#region Constructors and Init

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeViewNode"/> class.
		/// </summary>
		public TreeViewNode()
		{
			// The parameterless constructor leaves Caption at its empty default, unlike the
			// diagram constructor, which sets a visible caption.
			DefaultStyleKey = typeof(TreeViewNode);

			Bounds = new Rect(0, 0, 50, 50);
			// The collection is created with true and its change events are routed back through
			// this node's handlers, which re-add each item with false so the handler is not raised
			// again.
			RootItems = new TreeItemCollection(true);
			ConnectionStyle = TreeViewConnectionStyle.Items;

			Init();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeViewNode"/> class.
		/// </summary>
		/// <param name="diagram">Diagram instance.</param>
		public TreeViewNode(Diagram diagram)
			: base(diagram)
		{
			DefaultStyleKey = typeof(TreeViewNode);

			Bounds = new Rect(0, 0, 50, 50);
			RootItems = new TreeItemCollection(true);
			ConnectionStyle = TreeViewConnectionStyle.Items;
			Caption = "Tree view";

			Init();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeViewNode"/> class.
		/// </summary>
		/// <param name="prototype">The prototype with the properties to be copied.</param>
		public TreeViewNode(TreeViewNode prototype)
			: base(prototype)
		{
			DefaultStyleKey = typeof(TreeViewNode);

			// Each prototype item is copied, never shared, so the two nodes own separate trees;
			// the copies are added with false so RootItems_Adding is not triggered before Init
			// attaches the handlers.
			RootItems = new TreeItemCollection(true);
			foreach (TreeViewItem item in prototype.RootItems)
			{
				TreeViewItem copy = new TreeViewItem(item);
				AddItemEvents(copy);
				RootItems.Add(copy, false);
			}
			Caption = prototype.Caption;
			CaptionHeight = prototype.CaptionHeight;
			CaptionImage = prototype.CaptionImage;
			Scrollable = prototype.Scrollable;
			ConnectionStyle = prototype.ConnectionStyle;

			// Init runs last so the border geometry is built from the bounds copied by the base
			// constructor and the handlers are attached only after the copied items are in place.
			Init();
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Init()
		{
			AttachRootItemsEvents();
			BorderGeometry = CreateBorderGeometry();
		}

		/// <summary>
		/// Attaches the root items events.
		/// </summary>
		private void AttachRootItemsEvents()
		{
			RootItems.Adding += RootItems_Adding;
			RootItems.Clearing += RootItems_Clearing;
			RootItems.Inserting += RootItems_Inserting;
			RootItems.Removing += RootItems_Removing;
		}

		/// <summary>
		/// Detaches the root items events.
		/// </summary>
		private void DetachRootItemsEvents()
		{
			RootItems.Adding -= RootItems_Adding;
			RootItems.Clearing -= RootItems_Clearing;
			RootItems.Inserting -= RootItems_Inserting;
			RootItems.Removing -= RootItems_Removing;
		}
		
		/// <summary>
		/// Handles the Removing event of the RootItems control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="IxvoTran.Diagramming.ItemEventArgs&lt;TreeView&gt;"/> instance containing the event data.</param>
		private void RootItems_Removing(object sender, ItemEventArgs<TreeViewItem> e)
		{
			// The handler does the actual removal itself, with false, so the item stops driving
			// link updates and the event is not raised a second time.
			RemoveItemEvents(e.Item);
			RootItems.Remove(e.Item, false);
			// Re-assigning the collection is what makes bindings on RootItems see the change,
			// since the collection instance itself stays the same.
			UpdateRootItems();
		}

		/// <summary>
		/// Handles the Inserting event of the RootItems control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="IxvoTran.Diagramming.ItemEventArgs&lt;TreeView&gt;"/> instance containing the event data.</param>
		private void RootItems_Inserting(object sender, ItemEventArgs<TreeViewItem> e)
		{
			AddItemEvents(e.Item);
			// The item is inserted at the index given by the event, keeping the order the caller
			// asked for.
			RootItems.Insert(e.Index, e.Item, false);
			UpdateRootItems();
		}

		/// <summary>
		/// Handles the Clearing event of the RootItems control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void RootItems_Clearing(object sender, EventArgs e)
		{
			// Handlers are removed before clearing, while the items can still be enumerated; after
			// Clear they are gone and would keep their subscriptions.
			foreach (TreeViewItem item in RootItems)
				RemoveItemEvents(item);

			RootItems.Clear(false);
			UpdateRootItems();
		}

		/// <summary>
		/// Handles the Adding event of the RootItems control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="IxvoTran.Diagramming.ItemEventArgs&lt;TreeView&gt;"/> instance containing the event data.</param>
		private void RootItems_Adding(object sender, ItemEventArgs<TreeViewItem> e)
		{
			AddItemEvents(e.Item);
			RootItems.Add(e.Item, false);
			// Only the add path sets the node reference; inserted or copied items do not pass
			// through here.
			SetReferenceToNode(e.Item);
			UpdateRootItems();
		}

		/// <summary>
		/// Sets the node reference to the item and it's children.
		/// </summary>
		/// <param name="item">The item.</param>
		private void SetReferenceToNode(TreeViewItem item)
		{
			item.Node = this;
			if (item.Children != null)
				foreach (TreeViewItem item1 in item.Children)
					item1.SetReferenceToNode(item);
		}

		/// <summary>
		/// Adds the item events.
		/// </summary>
		/// <param name="item">The item.</param>
		private void AddItemEvents(TreeViewItem item)
		{
			item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ItemPropertyChanged);
		}

		/// <summary>
		/// Removes the item events.
		/// </summary>
		/// <param name="item">The item.</param>
		private void RemoveItemEvents(TreeViewItem item)
		{
			// Removal works with a new delegate because delegates for the same method and target
			// compare equal.
			item.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(ItemPropertyChanged);
		}

		/// <summary>
		/// Handles the PropertyChanged event of the TreeViewItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any item property change, such as expanding or collapsing, can move item rows, so
			// links attached to items are rerouted.
			UpdateLinksPos();
		}

		/// <summary>
		/// Re-assigns the root items collection so that bound elements refresh.
		/// </summary>
		private void UpdateRootItems()
		{
			TreeItemCollection items = RootItems;
			// Setting null first forces a real value change; assigning the same instance again
			// would not raise a property change.
			RootItems = null;
			RootItems = items;
		}

		#endregion Constructors and Init

		#region ScrollViewer

		/// <summary>
		/// Name of the scroll viewer in the tree view.
		/// </summary>
		private const string ScrollViewerName = "ScrollViewer";

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application
		/// code or internal processes (such as a rebuilding layout pass) call
		/// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In
		/// simplest terms, this means the method is called just before a UI
		/// element displays in an application. For more information, see
		/// Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The scroll viewer is optional in the template; when it is missing, scroll-related
			// members fall back to zero offset and do nothing.
			scrollViewer = GetTemplateChild(ScrollViewerName) as ScrollViewer;
			if (scrollViewer != null)
				scrollViewer.Loaded += new RoutedEventHandler(ScrollViewerLoaded);
		}

		/// <summary>
		/// Scroll viewer control
		/// </summary>
		ScrollViewer scrollViewer = null;

		/// <summary>
		/// Internal scroll bar of the tree view.
		/// </summary>
		ScrollBar vScrollBar = null;

		/// <summary>
		/// Handles the Loaded event of the scrollViewer control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		void ScrollViewerLoaded(object sender, RoutedEventArgs e)
		{
			// The scroll bar is looked up only after the viewer has loaded, because its template
			// children do not exist before that.
			vScrollBar = GetVerticalScrollBar();
			if (vScrollBar != null)
			{
				vScrollBar.ValueChanged += VScrollBarValueChanged;
				vScrollBar.MouseEnter += new MouseEventHandler(vScrollBar_MouseEnter);
				vScrollBar.MouseLeave += new MouseEventHandler(vScrollBar_MouseLeave);
			}

			// Applies the position read by LoadFromXml, which could not be applied earlier because
			// the viewer was not loaded yet.
			scrollViewer.ScrollToVerticalOffset(scrollPositionBuffer);
		}

		/// <summary>
		/// Holds the scroll position value before MouseLeave event.
		/// </summary>
		double buffScrollValue = -1;

		/// <summary>
		/// Handles the MouseLeave event of the vScrollBar control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
		void vScrollBar_MouseLeave(object sender, MouseEventArgs e)
		{
			// A composite operation opened on MouseEnter is committed only if the scroll value
			// really changed, so merely hovering over the scroll bar leaves no undo entry.
			if (Diagram != null && buffScrollValue != vScrollBar.Value)
				this.Diagram.CommitCompositeOperation();
			else if (Diagram != null)
				Diagram.CancelCompositeOperation();
		}
		
		/// <summary>
		/// Handles the MouseEnter event of the vScrollBar control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
		void vScrollBar_MouseEnter(object sender, MouseEventArgs e)
		{
			if (Diagram != null)
			{
				// The composite operation groups the node and all its links, so one undo restores
				// both the scroll position and the link routes.
				Diagram.StartCompositeOperation();

				// update items position
				ChangeItemCommand command = new ChangeItemCommand(Diagram, this);
				Diagram.ExecuteCommand(command);

				// update link positions
				DiagramLink link;
				foreach (DiagramLink dl in this.OutgoingLinks)
				{
					link = dl;
					Diagram.ExecuteCommand(new ChangeItemCommand(Diagram, link));
				}

				foreach (DiagramLink dl in this.IncomingLinks)
				{
					link = dl;
					Diagram.ExecuteCommand(new ChangeItemCommand(Diagram, link));
				}
			}


			// save the scroll value
			buffScrollValue = vScrollBar.Value;
		}

		/// <summary>
		/// Handles the ValueChanged event of the vScrollBar control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedPropertyChangedEventArgs&lt;System.Double&gt;"/> instance containing the event data.</param>
		private void VScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Links attached to items follow them as the tree scrolls.
			UpdateLinksPos();
		}

		/// <summary>
		/// Gets the vertical scroll bar.
		/// </summary>
		/// <returns></returns>
		private System.Windows.Controls.Primitives.ScrollBar GetVerticalScrollBar()
		{
			if (scrollViewer != null && VisualTreeHelper.GetChildrenCount(scrollViewer) > 0)
			{
				// The vertical scroll bar is found by name inside the viewer's first visual child,
				// so a template without a part of that name leaves scrolling links static.
				FrameworkElement r = VisualTreeHelper.GetChild(scrollViewer, 0) as FrameworkElement;
				if (r != null)
					return r.FindName("VerticalScrollBar") as System.Windows.Controls.Primitives.ScrollBar;
			}
			return null;
		}

		
		#endregion ScrollViewer
		
		#region Dependency Properties

		/// <summary>
		/// Identifies the RootItems dependency property.
		/// </summary>
		public static readonly DependencyProperty RootItemsProperty =
			DependencyProperty.Register(
			"RootItems",
			typeof(TreeItemCollection),
			typeof(TreeViewNode),
			null);

		/// <summary>
		/// Gets or sets the root items.
		/// </summary>
		/// <value>The root items.</value>
		public TreeItemCollection RootItems
		{
			get { return (TreeItemCollection)GetValue(TreeViewNode.RootItemsProperty); }
			private set { SetValue(TreeViewNode.RootItemsProperty, value); }
		}

		/// <summary>
		/// Identifies the Scrollable dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollableProperty =
			DependencyProperty.Register(
			"Scrollable",
			typeof(bool),
			typeof(TreeViewNode),
			new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets a Boolean value determining whether 
		/// tree nodes are scrollable.
		/// </summary>
		internal bool Scrollable
		{
			get { return (bool)GetValue(TreeViewNode.ScrollableProperty); }
			set { SetValue(TreeViewNode.ScrollableProperty, value); }
		}

		/// <summary>
		/// Holds the scroll position of the scroll bar.
		/// </summary>
		double scrollPositionBuffer = 0.0;

		/// <summary>
		/// Gets or sets the scroll position. Applicable only when the <see cref="Scrollable"/> property is true.
		/// </summary>
		/// <value>The scroll position.</value>
		internal double ScrollPosition
		{
			get
			{
				// Reads the viewer offset while the setter writes the scroll bar value; before the
				// template is applied the getter returns 0 and the setter does nothing.
				return scrollViewer == null ? 0 : scrollViewer.VerticalOffset;
			}
			set
			{
				if (vScrollBar != null)
				{
					// Skipping an equal value avoids a ValueChanged event and a needless link
					// reroute.
					if (vScrollBar.Value == value)
						return;
					vScrollBar.Value = value;

				}
			}
		}

		/// <summary>
		/// Identifies the CaptionHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionHeightProperty =
			DependencyProperty.Register(
			"CaptionHeight",
			typeof(double),
			typeof(TreeViewNode),
			new PropertyMetadata(25.0));

		/// <summary>
		/// Gets or sets the height of caption.
		/// </summary>
		/// <value>The height of the caption.</value>
		public double CaptionHeight
		{
			get { return (double)GetValue(TreeViewNode.CaptionHeightProperty); }
			set { SetValue(TreeViewNode.CaptionHeightProperty, value); }
		}

		/// <summary>
		/// Identifies the CaptionImage dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionImageProperty =
			DependencyProperty.Register(
			"CaptionImage",
			typeof(ImageSource),
			typeof(TreeViewNode),
			null);

		/// <summary>
		/// Gets or sets the caption image.
		/// </summary>
		/// <value>The caption image.</value>
		public ImageSource CaptionImage
		{
			get { return (ImageSource)GetValue(TreeViewNode.CaptionImageProperty); }
			set { SetValue(TreeViewNode.CaptionImageProperty, value); }
		}

		/// <summary>
		/// Identifies the Caption dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty =
			DependencyProperty.Register(
			"Caption",
			typeof(string),
			typeof(TreeViewNode),
			new PropertyMetadata(""));

		/// <summary>
		/// Gets or sets the caption text.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption
		{
			get { return (string)GetValue(TreeViewNode.CaptionProperty); }
			set { SetValue(TreeViewNode.CaptionProperty, value); }
		}

		#endregion Dependency Properties

		#region Adorner

		/// <summary>
		/// Gets the adorner template part.
		/// </summary>
		internal override Panel Adorner
		{
			get
			{
				// Looked up on each access, so this is null until the template is applied or if
				// the template has no Adorner part.
				return GetTemplateChild("Adorner") as Panel;
			}
		}

		#endregion Adorner

		#region Properties

		/// <summary>
		/// Gets or sets the border geometry.
		/// </summary>
		/// <value>The border geometry.</value>
		public RectangleGeometry BorderGeometry
		{
			get { return (RectangleGeometry)GetValue(TreeViewNode.BorderGeometryProperty); }
			set { SetValue(TreeViewNode.BorderGeometryProperty, value); }
		}

		/// <summary>
		/// Identifies the BorderGeometry dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderGeometryProperty =
			DependencyProperty.Register(
			"BorderGeometry",
			typeof(RectangleGeometry),
			typeof(TreeViewNode),
			null);

		/// <summary>
		/// Holds the connection style of the tree view.
		/// </summary>
		private TreeViewConnectionStyle connectionStyle = TreeViewConnectionStyle.Items;
		
		/// <summary>
		/// Gets or sets the connection style of the tree view.
		/// </summary>
		/// <value>The connection style of the tree view.</value>
		public TreeViewConnectionStyle ConnectionStyle
		{
			get { return connectionStyle; }
			set { connectionStyle = value;}
		}

		/// <summary>
		/// Gets a value indicating whether this node contains items.
		/// </summary>
		internal override bool HasItems
		{
			get { return true; }
		}

		#endregion Properties

		#region Property Overrides

		/// <summary>
		/// Called when the <see cref="DiagramNode.Bounds"/> property changes.
		/// </summary>
		/// <param name="oldRect">The old bounds.</param>
		/// <param name="newRect">The new bounds.</param>
		/// <param name="updateChildren">If true update children.</param>
		/// <param name="updateStorage">If true update storage.</param>
		public override void OnBoundsChanged(
			Rect oldRect, Rect newRect, bool updateChildren, bool updateStorage)
		{
			base.OnBoundsChanged(oldRect, newRect, updateChildren, updateStorage);
			BorderGeometry = CreateBorderGeometry();
		}

		/// <summary>
		/// Creates the border geometry.
		/// </summary>
		/// <returns></returns>
		private RectangleGeometry CreateBorderGeometry()
		{
			RectangleGeometry border = new RectangleGeometry();
			// The rectangle has the node's size at origin 0,0, in the node's local coordinates;
			// for example bounds 10,20,50,50 give a rectangle 0,0,50,50.
			border.Rect = Utilities.ToRect(Utilities.Size(Bounds));

			return border;
		}

		/// <summary>
		/// Gets the outline of the node.
		/// </summary>
		/// <returns></returns>
		protected internal override Geometry GetOutline()
		{
			// A new geometry is returned each time, so callers never share the one bound to
			// BorderGeometry.
			return CreateBorderGeometry();
		}

		/// <summary>
		/// Checks whether the specified point is inside an adjustment handle.
		/// </summary>
		/// <param name="pt">The point.</param>
		/// <param name="handle">Receives the handle index.</param>
		/// <returns></returns>
		public override bool HitTestHandle(Point pt, ref int handle)
		{
			if (Diagram == null)
				return false;

			// Rotation is masked out of the enabled handles, so this node never offers a rotate
			// handle.
			return Utilities.PointInHandle(pt, ref handle, Bounds, 0,
				EnabledHandles & ~AdjustmentHandles.Rotate, CaptionHeight, handlesStyle,
				Diagram.AdjustmentHandlesSize, Diagram.MeasureUnit);
		}

		#endregion Property Overrides

		#region Utilities

		/// <summary>
		/// Gets the item rect.
		/// </summary>
		/// <param name="treeItem">The item.</param>
		/// <returns></returns>
		public Rect GetItemRect(TreeViewItem treeItem)
		{
			double scrollPosition = 0;
			double currentY = Bounds.Y;

			// adds the vertical margin/padding of the list container
			currentY += 2;
			if (scrollViewer != null)
				scrollPosition = scrollViewer.VerticalOffset;

			Rect rect = Rect.Empty;
			foreach (TreeViewItem item in RootItems)
			{
				// stop the search when found
				currentY += item.GetItemRect(treeItem, currentY - scrollPosition + CaptionHeight, Bounds, Bounds, false, out rect);
				if (rect != Rect.Empty)
					return rect;
			}

			return Rect.Empty;
		}


		/// <summary>
		/// Gets the item from the specified point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="isDiagramCoordinate">if set to <c>true</c> [is diagram coordinate].</param>
		/// <returns></returns>
		public TreeViewItem ItemFromPoint(Point point, bool isDiagramCoordinate)
		{
			if (!isDiagramCoordinate)
				point = TransformItemToDiagram(point);

			Rect bounds = Bounds;
			// if not in item bounds return null
			if (point.X < bounds.Left || point.X > bounds.Right)
				return null;

			double currentY = Bounds.Y;
			// Points over the caption area never hit an item.
			if (point.Y < currentY + CaptionHeight)
				return null;

			// adds the vertical margin/padding of the list container
			currentY += 2;

			double scrollPostion = 0;
			if (scrollViewer != null)
				scrollPostion = scrollViewer.VerticalOffset;

			TreeViewItem outResult = null;
			foreach (TreeViewItem item in RootItems)
			{
				// stop the search when found
				currentY += item.ItemFromPoint(point, currentY - scrollPostion + CaptionHeight, out outResult);
				if (outResult != null)
					return outResult;
			}

			return null;
		}

		/// <summary>
		/// Returns the item from index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		internal TreeViewItem ItemFromIndex(int index)
		{
			TreeViewItem outResult = null;
			foreach (TreeViewItem item in RootItems)
			{
				outResult = item.ItemFromIndex(index);
				if (outResult != null)
					return outResult;
			}

			return null;
		}

		/// <summary>
		/// Holds the tree flat list.
		/// </summary>
		private List<TreeViewItem> flatItemList;
		
		/// <summary>
		/// Converts the specified index to item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		internal TreeViewItem IndexToItem(int index)
		{
			// Indices come from the flat list built during loading; any value outside it other
			// than a negative one throws.
			if (index < 0)
				return null;

			return flatItemList[index];
		}

		#endregion Utilities

		#region Connections & Links

		/// <summary>
		/// Determines whether the node accepts links.
		/// </summary>
		/// <param name="outgoing">true for outgoing links.</param>
		/// <returns></returns>
		public override bool AcceptLinks(bool outgoing)
		{
			// With item-level connections an empty tree has nothing to attach to, so links are
			// refused.
			if (ConnectionStyle == TreeViewConnectionStyle.Items && RootItems.Count == 0)
				return false;

			return base.AcceptLinks(outgoing);
		}

		/// <summary>
		/// Creates a connection point for specific link.
		/// </summary>
		/// <param name="link">The link.</param>
		/// <param name="pt"></param>
		/// <param name="incoming"></param>
		/// <returns></returns>
		protected internal override ConnectionPoint CreateConnectionPoint(
			DiagramLink link, Point pt, bool incoming)
		{
			if (ConnectionStyle == TreeViewConnectionStyle.Node)
				return new TreeViewConnectionPoint(this, link, incoming, null);

			TreeViewItem item = ItemFromPoint(pt, true);
			// A point outside every item falls back to the first root item, so item-style links
			// always bind to an item while one exists.
			if (item == null && RootItems.Count > 0)
				item = RootItems[0];
			return new TreeViewConnectionPoint(this, link, incoming, item);
		}

		/// <summary>
		/// Computes the parameters of a perimeter anchor point.
		/// </summary>
		/// <param name="pt"></param>
		/// <param name="isDiagramCoordinate"></param>
		/// <param name="link"></param>
		/// <param name="incoming"></param>
		/// <returns></returns>
		internal override AnchorPointDetails GetAnchor(
			Point pt, bool isDiagramCoordinate, DiagramLink link, bool incoming)
		{
			if (isDiagramCoordinate)
				pt = TransformDiagramToItem(pt);

			// Begin with perimeter anchor point
			AnchorPointDetails details = base.GetAnchor(pt, false, link, incoming);

			// Compute distance from <pt> to perimeter anchor point
			// and prepare to compare it with distance to fixed anchor
			Rect bounds = Utilities.ToRect(Size);
			// This distance is computed but not used by the code below.
			double distFromPerimAnchor = details.AnchorPoint == null ?
				double.PositiveInfinity :
				Utilities.DistanceSq(pt, TransformDiagramToItem(details.DiagramLocation));

			// Find close tree view item
			TreeViewItem item = this.ItemFromPoint(pt, false);
			if (item != null && this.ConnectionStyle == TreeViewConnectionStyle.Items)
			{
				details.SetDiagramLocation(this, TransformItemToDiagram(pt));
			}

			return details;
		}

		/// <summary>
		/// Routes a link that connects the node to itself.
		/// </summary>
		/// <param name="action">The current action.</param>
		/// <param name="link">The link.</param>
		protected internal override void SetReflexive(Action action, DiagramLink link)
		{
			TreeViewConnectionPoint origin = link.OriginConnection as TreeViewConnectionPoint;
			TreeViewConnectionPoint destination = link.DestinationConnection as TreeViewConnectionPoint;
			if (origin == null || destination == null)
				return;

			if (origin.Item != null && destination.Item != null)
			{
				// A link from an item to an item of the same node is routed around this node,
				// which is ignored as an obstacle so the route may leave and enter it.
				link.PutEndPointsAtNodeBorders(action, true);
				DiagramItemCollection ignoredItems = new DiagramItemCollection(false);
				ignoredItems.Add(this);
				link.DoRoute(true, false, ignoredItems);
			}
			else
			{
				base.SetReflexive(action, link);
			}
		}

		/// <summary>
		/// Visits the links of the node and of its items.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		internal override void VisitLinks(ItemVisitor visitor)
		{
			base.VisitLinks(visitor);
			if (RootItems != null)
				foreach (TreeViewItem item in RootItems)
					item.VisitLinks(visitor);
		}

		/// <summary>
		/// Visits the outgoing and incoming links of the node and of its items.
		/// </summary>
		/// <param name="outgVstr">The visitor of outgoing links.</param>
		/// <param name="incmVstr">The visitor of incoming links.</param>
		internal override void VisitLinks(ItemVisitor outgVstr, ItemVisitor incmVstr)
		{
			base.VisitLinks(outgVstr, incmVstr);
			if (RootItems != null)
				foreach (TreeViewItem item in RootItems)
					item.VisitLinks(outgVstr, incmVstr);
		}

		/// <summary>
		/// Collects the outgoing links of the node and of its items.
		/// </summary>
		/// <param name="links">Collection to be filled.</param>
		internal override void GetAllOutgoingLinks(DiagramLinkCollection links)
		{
			base.GetAllOutgoingLinks(links);
			foreach (TreeViewItem item in RootItems)
				item.GetOutgoingLinks(links);
		}

		/// <summary>
		/// Collects the incoming links of the node and of its items.
		/// </summary>
		/// <param name="links">Collection to be filled.</param>
		internal override void GetAllIncomingLinks(DiagramLinkCollection links)
		{
			base.GetAllIncomingLinks(links);
			foreach (TreeViewItem item in RootItems)
				item.GetIncomingLinks(links);
		}
		
		/// <summary>
		/// Updates the link pos.
		/// </summary>
		private void UpdateLinksPos()
		{
			if (Diagram != null)
				this.Diagram.LinkRouter.Suspend();

			DiagramLinkCollection links = GetAllLinks();
			foreach (DiagramLink link in links)
			{
				// The end points are recomputed from the moved items before routing.
				link.UpdatePosFromOrgAndDest();
				// use default behavior to update links of the tree view node
				link.DoRoute();
			}
			this.InvalidateArrange();
			this.InvalidateMeasure();

			if (Diagram != null)
				this.Diagram.LinkRouter.Resume(true);
		}
		#endregion Connections & Links

		#region Serialization

		/// <summary>
		/// Saves the TreeView node into <see cref="DiagramXmlElement"/> instance
		/// </summary>
		/// <param name="xmlElement"></param>
		/// <param name="context"></param>
		protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			context.WriteString(Caption, "Caption", xmlElement);
			context.WriteFloat(CaptionHeight, "CaptionHeight",xmlElement);
			context.WriteBool(Scrollable, "Scrollable", xmlElement);
			// The live scroll offset is written, so a node saved before its template is applied
			// stores 0.
			context.WriteFloat(ScrollPosition, "ScrollPosition", xmlElement);
			context.WriteImage(CaptionImage, "ImageCaption", xmlElement);

			// Row indices must be assigned right before writing, because items refer to their
			// parents by these indices.
			SetRowIndices();

			// The root parent id is -1, which ReadTreeViewItems uses to recognise root items.
			WriteTreeViewItems(RootItems, -1, context.AddChildElement("Items", xmlElement), context);

			context.WriteEnum(ConnectionStyle, "ConnectionStyle", xmlElement);
		}

		/// <summary>
		/// Writes the tree items.
		/// </summary>
		/// <param name="treeViewItems">The tree view items.</param>
		/// <param name="parentId">The parent id.</param>
		/// <param name="parentElement">The parent element.</param>
		/// <param name="context">The context.</param>
		internal void WriteTreeViewItems(IList<TreeViewItem> treeViewItems, int parentId, XElement parentElement, XmlPersistContext context)
		{

			for (int i = 0; i < treeViewItems.Count; i++)
			{
				// the current id is the row index assigned by SetRowIndices
				int curId = treeViewItems[i].Index;
				TreeViewItem item = treeViewItems[i];
				XElement itemElement = context.AddChildElement("Item", parentElement);
				itemElement.SetAttributeValue("Parent", parentId.ToString());

				item.SaveToXml(itemElement, context);

				// Children are written into the same parent element, right after their parent,
				// producing a flat pre-order list. A parent is therefore always read before its
				// children, which the reader relies on.
				WriteTreeViewItems(item.Children, curId, parentElement, context);
			}
		}

		/// <summary>
		/// Sets the row indices.
		/// </summary>
		internal void SetRowIndices()
		{
			int row = -1;
			// Pre-order numbering from 0 that matches the order WriteTreeViewItems writes in: for
			// a root with two children and a second root, the indices are 0, 1, 2, 3.
			VisitItems(item => item.Index = ++row);
		}

		/// <summary>
		/// Visits the items.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		private void VisitItems(TreeItemVisitor visitor)
		{
			for (int i = 0, LEN = RootItems.Count; i < LEN; ++i)
				VisitItems(visitor, RootItems[i]);
		}

		/// <summary>
		/// Visits the items.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		/// <param name="item">The item.</param>
		private static void VisitItems(TreeItemVisitor visitor, TreeViewItem item)
		{
			visitor(item);
			for (int i = 0, LEN = item.Children.Count; i < LEN; ++i)
				VisitItems(visitor, item.Children[i]);
		}

		/// <summary>
		/// Restores the TreeView diagram nodes from a <see cref="DiagramXmlElement"/> stored in XML document
		/// </summary>
		/// <param name="xmlElement"></param>
		/// <param name="context"></param>
		protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			int version = context.ClassVersion;

			Caption = context.ReadString("Caption", xmlElement);
			CaptionHeight = context.ReadFloat("CaptionHeight", xmlElement);
			Scrollable = context.ReadBool("Scrollable", xmlElement);
			// Buffered instead of applied, since the scroll bar may not exist yet;
			// ScrollViewerLoaded applies it.
			scrollPositionBuffer = context.ReadFloat("ScrollPosition", xmlElement);
			ReadTreeViewItems(xmlElement.Element("Items"), context);
			CaptionImage = context.ReadImage("ImageCaption", xmlElement);

			// deserialize properties from previous versions
			if (version > 1)
			{
				// Versions 2 and 3 stored the caption color separately; it is mapped to TextBrush.
				if (version < 4)
				{
					TextBrush = new SolidColorBrush( context.ReadColor("CaptionColor", xmlElement));
				}
			}
			else
			{
				this.VisitItems(item => { });
			}

			// ConnectionStyle is read last, after the items, the same as the order it is written
			// in.
			ConnectionStyle = (TreeViewConnectionStyle)context.ReadEnum("ConnectionStyle", xmlElement);
		}

		/// <summary>
		/// Reads the tree items.
		/// </summary>
		/// <param name="itemsElement">The items element.</param>
		/// <param name="context">The context.</param>
		internal void ReadTreeViewItems(XElement itemsElement, XmlPersistContext context)
		{
			// flat item list filling and saving of parent/child relations
			flatItemList = new List<TreeViewItem>();
			// Each Parent value must point to an element already read; an id that is not yet in
			// the list throws.
			foreach (XElement itemElement in itemsElement.Nodes())
			{
				TreeViewItem item = new TreeViewItem();
				int parentId = System.Convert.ToInt32(itemElement.Attribute("Parent").Value);

				if (parentId == -1)
					RootItems.Add(item);
				else
					flatItemList[parentId].Children.Add(item);

				// An item's position in the flat list equals its saved row index, because both
				// follow the same pre-order.
				flatItemList.Add(item);
				item.LoadFromXml(itemElement, context);
			}
		}

		#endregion Serialization

		#region Resize to fit text

		/// <summary>
		/// Resizes to fit text.
		/// </summary>
		public void ResizeToFitText()
		{
			// resizes the tree view based on the longest item
			double height = 0;
			double width = GetCaptionWidth();

			height += CaptionHeight;
			// Three stroke widths in height allow for the top and bottom borders and the line
			// under the caption.
			height += 3 * StrokeThickness;

			foreach (TreeViewItem item in RootItems)
			{
				// The width comes from the widest root subtree, while the height adds up each root
				// item's current drawn height.
				Size itemsSize = Utilities.Size(item.GetItemsRect(0.0));
				width = Math.Max(width, itemsSize.Width);
				height += item.ActualHeight;
			}

			if (vScrollBar != null)
				width += vScrollBar.ActualWidth;

			width += 2 * StrokeThickness;

			Rect bounds = Bounds;
			// Only the size changes; the node keeps its position.
			SetBounds(new Rect(bounds.X, bounds.Y, width, height), false);
		}

		/// <summary>
		/// Gets the width of the caption.
		/// </summary>
		/// <returns></returns>
		private double GetCaptionWidth()
		{
			Size textSize = new Size(0, 0);
			Size imageSize = new Size(0, 0);

			// take into account the caption text if any
			if (!string.IsNullOrEmpty(Caption))
			{
				TextBlock tmp = new TextBlock()
				{
					Text = this.Caption,
					TextWrapping = TextWrapping.Wrap,
					Width = double.NaN,
					Height = double.NaN,
					FontFamily = this.FontFamily,
					FontSize = base.FontSize
				};

				// Measure string without wrapping
				tmp.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				tmp.UpdateLayout();
				// The block is not in the visual tree, so its size is the one Measure desired.
				textSize = new Size(tmp.DesiredSize.Width, tmp.DesiredSize.Height);
			}

			// take into account the caption image if any
			if (CaptionImage != null)
			{
				BitmapSource source = CaptionImage as BitmapSource;
				double imageWidth = 0.0;
				double imageHeight = 0.0;
				if (source != null)
				{
					imageWidth = GraphicsUnit.WpfPoint.Convert(source.PixelWidth, GraphicsUnit.Pixel);
					imageHeight = GraphicsUnit.WpfPoint.Convert(source.PixelHeight, GraphicsUnit.Pixel);
				}
				else
				{
					// An image that is not a bitmap has no pixel size, so it counts as one inch
					// square.
					imageWidth = imageHeight = GraphicsUnit.WpfPoint.Convert(1, GraphicsUnit.Inch);
				}
				imageSize = new Size(imageWidth, imageHeight);
			}
			// The image and the text sit side by side, so their widths add up; heights are not
			// used.
			return imageSize.Width + textSize.Width;
		}
		#endregion Resize to fit text

		#region Undo
		/// <summary>
		/// Creates an empty state.
		/// </summary>
		/// <returns></returns>
		protected internal override DiagramItemState CreateState()
		{
			return new TreeViewNodeState();
		}

		/// <summary>
		/// Records current state of the item.
		/// </summary>
		/// <returns></returns>
		protected internal override DiagramItemState SaveState()
		{
			TreeViewNodeState treeState = base.SaveState() as TreeViewNodeState;
			treeState.TreeViewConnectionStyle = connectionStyle;
			// The scroll offset is kept so undo also restores the tree's scroll position.
			treeState.ScrollPosision = ScrollPosition;

			foreach (TreeViewItem item in RootItems)
				treeState.itemsList.Add(item, item.SaveState());

			return treeState;

		}

		/// <summary>
		/// Restores previously saved state of the item.
		/// </summary>
		/// <param name="itemState">TreeViewNodeState instance of the node which will be restored.</param>
		protected internal override void RestoreState(DiagramItemState itemState)
		{
			TreeViewItem item;

			foreach (TreeViewItem it in RootItems)
			{
				item = it;
				RemoveItemEvents(item);
			}

			// Root collection events are detached during the rebuild so that Clear and Add do not
			// trigger the handlers and their rebinding.
			DetachRootItemsEvents();
			RootItems.Clear(false);

			base.RestoreState(itemState);
			TreeViewNodeState TreeViewNodeState = itemState as TreeViewNodeState;
			connectionStyle = TreeViewNodeState.TreeViewConnectionStyle;

			foreach (KeyValuePair<TreeViewItem, TreeViewItemState> kvp in TreeViewNodeState.itemsList)
			{
				item = kvp.Key;
				item.RestoreState(kvp.Value);
				AddItemEvents(item);
				// The same item instances as before are added back in their saved order, so links
				// that refer to them stay valid.
				RootItems.Add(item, false);
			}

			AttachRootItemsEvents();

			buffScrollValue = TreeViewNodeState.ScrollPosision;
			// The offset is applied only when the template has supplied a scroll viewer.
			if (scrollViewer != null)
				scrollViewer.ScrollToVerticalOffset(buffScrollValue);
		}

		#endregion Undo

		/// <summary>
		/// Container properties.
		/// </summary>
		static DependencyProperty[] treeViewProps = new DependencyProperty[]
		{
			TreeViewNode.BorderGeometryProperty,
			TreeViewNode.CaptionHeightProperty,
			TreeViewNode.CaptionImageProperty,
			TreeViewNode.CaptionProperty,
			TreeViewNode.RootItemsProperty,
			TreeViewNode.ScrollableProperty
		};


		/// <summary>
		/// Collects dependency properties.
		/// </summary>
		/// <param name="properties">Collection to be filled.</param>
		internal override void CollectProperties(List<DependencyProperty> properties)
		{
			base.CollectProperties(properties);
			// These properties join those collected from the base class.
			properties.AddRange(treeViewProps);
		}
		#region InplaceEditable

		string InplaceEditable.GetTextToEdit()
		{
			return Caption;
		}
		void InplaceEditable.SetEditedText(string newText)
		{
			if (Caption != newText)
				Caption = newText;
		}
		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			Rect bounds = Bounds;
			// The edit box covers only the caption strip, or the whole node when it is shorter
			// than the caption height.
			return new Rect(bounds.X, bounds.Y, bounds.Width, Math.Min(bounds.Height, CaptionHeight));
		}
		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return this;
		}

		#endregion
	}
}
