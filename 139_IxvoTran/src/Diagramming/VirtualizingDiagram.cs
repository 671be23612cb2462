#pragma warning disable 1591

using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Describes simple diagram with support for data binding and virtualization.
    /// </summary>
    public class VirtualizingDiagram : Diagram
    {	
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the VirtualizingDiagram class.
		/// </summary>
		public VirtualizingDiagram() 
		{
			virtualNodes = new List<VirtualNode>();
			dataToNodesMap = new Dictionary<object, VirtualNode>();
			virtualLinks = new List<VirtualLink>();
			dataToLinksMap = new Dictionary<object, VirtualLink>();
			// Used by nodes whose data has no Width/Height and by auto-placed nodes.
			DefaultNodeSize = new Size(20, 20);
			VisualCacheSize = 100;

			LayoutUpdated += OnLayoutUpdated;
			nodeCache = new Stack<DiagramNode>();
			linkCache = new Stack<DiagramLink>();

            // Automatic resizing is off because virtual nodes have no visual to measure, so the
            // diagram bounds must be set by the user.
            this.AutoResize = Diagramming.AutoResize.None;
			// Changing BindingMode after sources are set does not attach or detach handlers
			// already in place.
			BindingMode = BindingMode.OneWay;
		}

		#endregion

		#region Data binding

		/// <summary>
		/// Gets or sets a collection whose elements will be rendered as nodes in 
		/// the diagram.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets a collection whose elements will be rendered as nodes in the diagram.")]
		public IList NodesSource
		{
			get { return (IList)GetValue(NodesSourceProperty); }
			set { SetValue(NodesSourceProperty, value); }
		}
		public static DependencyProperty NodesSourceProperty =
			DependencyProperty.Register(
				"NodesSource",
				typeof(IList),
				typeof(VirtualizingDiagram),
				new PropertyMetadata(null, OnNodesSourceChanged));
		
		/// <summary>
		/// Gets or sets a collection whose elements will be rendered as links in
		/// the diagram.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets a collection whose elements will be rendered as links in the diagram.")]
		public IList LinksSource
		{
			get { return (IList)GetValue(LinksSourceProperty); }
			set { SetValue(LinksSourceProperty, value); }
		}
		public static DependencyProperty LinksSourceProperty =
			DependencyProperty.Register(
				"LinksSource",
				typeof(IList),
				typeof(VirtualizingDiagram),
				new PropertyMetadata(null, OnLinksSourceChanged));

		private static void OnNodesSourceChanged(
			DependencyObject d, 
			DependencyPropertyChangedEventArgs e)
		{
			VirtualizingDiagram thiz = (VirtualizingDiagram)d;
			// The source must implement INotifyCollectionChanged as well as IList; the cast throws
			// otherwise, even for OneTime binding.
			thiz.OnNodesSourceChanged(
				(INotifyCollectionChanged)e.OldValue,
				(INotifyCollectionChanged)e.NewValue);
		}

		private void OnNodesSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
		{
			if (oldItems != null)
			{
				// In OneTime mode no handlers were attached, so none are removed; the visuals are
				// still reset.
				if (BindingMode != BindingMode.OneTime)
				{
					DetachChangeHandlers(
						oldItems as IList,
						OnNodeDataChanged);
					oldItems.CollectionChanged -= NodesSourceCollectionChanged;
				}
				ResetNodes();
			}

			if (newItems != null)
			{
				if (BindingMode != BindingMode.OneTime)
				{
					newItems.CollectionChanged += NodesSourceCollectionChanged;
					AttachChangeHandlers(
						newItems as IList,
						OnNodeDataChanged);
				}
				// Reads NodesSource rather than newItems, which holds the same new value once the
				// property has changed.
				AddNodes(NodesSource);
			}
		}

		private void NodesSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				DetachChangeHandlers(dataToNodesMap.Keys.ToList(), OnNodeDataChanged);
				ResetNodes();
			}
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				// Items added by the control itself (suspendUpdateFromSource) are registered by
				// the caller, but they still need change handlers.
				if (!suspendUpdateFromSource)
					AddNodes(e.NewItems);
				AttachChangeHandlers(e.NewItems, OnNodeDataChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				RemoveNodes(e.OldItems);
				DetachChangeHandlers(e.OldItems, OnNodeDataChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				DetachChangeHandlers(e.OldItems, OnNodeDataChanged);
				RemoveNodes(e.OldItems);
				AddNodes(e.NewItems);
				AttachChangeHandlers(e.NewItems, OnNodeDataChanged);
			}
		}

		private void ResetNodes()
		{
			// Links are detached first so links kept in LinksSource do not point at nodes being
			// cleared.
			foreach (DiagramNode node in Nodes)
				DetachLinks(node);
			Nodes.Clear();
			virtualNodes.Clear();
			dataToNodesMap.Clear();
			nodeCache.Clear();
		}

		private void ResetLinks()
		{
			Links.Clear();
			virtualLinks.Clear();
			dataToLinksMap.Clear();
			linkCache.Clear();
		}

		private void AttachChangeHandlers(IList items, PropertyChangedEventHandler handler)
		{
			foreach (var item in items)
			{	var inpc = item as INotifyPropertyChanged;
				if (inpc != null)
					inpc.PropertyChanged += handler;
			}
		}

		private void DetachChangeHandlers(IList items, PropertyChangedEventHandler handler)
		{
			foreach (var item in items)
			{	var inpc = item as INotifyPropertyChanged;
				if (inpc != null)
					inpc.PropertyChanged -= handler;
			}
		}

		private void OnNodeDataChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!dataToNodesMap.ContainsKey(sender))
				return;
			if (suspendUpdateFromSource)
				return;

			// Only geometry properties are handled here; Text updates go through the binding set
			// up in RealizeNode.
			if (e.PropertyName == "X" || e.PropertyName == "Y" ||
				e.PropertyName == "Width" || e.PropertyName == "Height")
			{
				VirtualNode node = dataToNodesMap[sender];
				Debug.Assert(node.DataItem == sender);
				var bounds = GetBounds(sender);
				node.Bounds = bounds;
				if (node.ActualNode != null)
				{
					// A moved node that leaves the viewport is pooled, and one that moves into
					// view is realized right away.
					if (Utilities.IntersectsWith(Viewport, bounds)) 
						node.ActualNode.Bounds = bounds;
					else
						DisposeItem(node);
				}
				else
				{
					if (Utilities.IntersectsWith(Viewport, bounds))
						RealizeNode(node);
				}
			}
		}

		private void OnLinkDataChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!dataToLinksMap.ContainsKey(sender))
				return;
			if (suspendUpdateFromSource)
				return;

			VirtualLink link = dataToLinksMap[sender];
			Debug.Assert(link.DataItem == sender);
			if (e.PropertyName == "Origin")
			{
				// An unknown Origin is registered as in AddLinks; a null one leaves Origin null.
				VirtualNode origV = GetOrAddNode(GetPropertyValue(sender, "Origin"));
				link.Origin = origV;
				if (link.ActualLink != null && origV != null && origV.ActualNode != null)
					link.ActualLink.Origin = origV.ActualNode;
			}
			if (e.PropertyName == "Destination")
			{
				VirtualNode destV = GetOrAddNode(GetPropertyValue(sender, "Destination"));
				link.Destination = destV;
				if (link.ActualLink != null && destV != null && destV.ActualNode != null)
					link.ActualLink.Destination = destV.ActualNode;
			}
		}

		private static void OnLinksSourceChanged(
			DependencyObject d, 
			DependencyPropertyChangedEventArgs e)
		{
			VirtualizingDiagram thiz = (VirtualizingDiagram)d;
			thiz.OnLinksSourceChanged(
				(INotifyCollectionChanged)e.OldValue,
				(INotifyCollectionChanged)e.NewValue);
		}

		private void OnLinksSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
		{
			if (oldItems != null)
			{
				if (BindingMode != BindingMode.OneTime)
				{
					DetachChangeHandlers(
						oldItems as IList,
						OnLinkDataChanged);
					oldItems.CollectionChanged -= LinksSourceCollectionChanged;
				}
				ResetLinks();
			}

			if (newItems != null)
			{
				if (BindingMode != BindingMode.OneTime)
				{
					newItems.CollectionChanged += LinksSourceCollectionChanged;
					AttachChangeHandlers(
						newItems as IList,
						OnLinkDataChanged);
				}
				AddLinks(LinksSource);
			}
		}

		private void LinksSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				DetachChangeHandlers(dataToLinksMap.Keys.ToList(), OnLinkDataChanged);
				ResetLinks();
			}
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				if (!suspendUpdateFromSource)
					AddLinks(e.NewItems);
				AttachChangeHandlers(e.NewItems, OnLinkDataChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				RemoveLinks(e.OldItems);
				DetachChangeHandlers(e.OldItems, OnLinkDataChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				DetachChangeHandlers(e.OldItems, OnLinkDataChanged);
				RemoveLinks(e.OldItems);
				AddLinks(e.NewItems);
				AttachChangeHandlers(e.NewItems, OnLinkDataChanged);
			}
		}

		private void AddNodes(IList items)
		{
			foreach (var item in items)
				GetOrAddNode(item);

			// changed properties are not applied until the next layout update
			// to ensure that all property change events have been processed, 
			// we schedule refresh a bit later
			if(refreshViewport == null)
			{
				// The one-shot timer fires once after one second on a worker thread, and
				// RefreshViewport marshals the work back to the UI thread. Any viewport change
				// before then cancels it.
				refreshViewport = new Timer(RefreshViewport, this, 1000, 0);
			}
		}

		private static void RefreshViewport(object state)
		{
			VirtualizingDiagram thiz = (VirtualizingDiagram)state;
			thiz.Dispatcher.BeginInvoke(new Action(thiz.OnViewportChanged));
		}

		private VirtualNode GetOrAddNode(object dataItem)
		{
			if (dataItem == null)
				return null;

			if (dataToNodesMap.ContainsKey(dataItem))
				return dataToNodesMap[dataItem];

			VirtualNode node = new VirtualNode();

			node.Bounds = GetBounds(dataItem);
			node.DataItem = dataItem;
			virtualNodes.Add(node);
			dataToNodesMap[dataItem] = node;

			return node;
		}

		private void RemoveNodes(IList items)
		{
			foreach (var item in items)
			{
				VirtualNode node = dataToNodesMap[item];
				virtualNodes.Remove(node);
				dataToNodesMap.Remove(item);
				DisposeItem(node);
			}
		}

		private void AddLinks(IList items)
		{
			foreach (var item in items)
			{
				GetOrAddLink(item);
			}
		}

		private VirtualLink GetOrAddLink(object dataItem)
		{
			if (dataToLinksMap.ContainsKey(dataItem))
				return dataToLinksMap[dataItem];
			VirtualLink link = new VirtualLink();
			link.DataItem = dataItem;
			link.Origin = GetOrAddNode(GetPropertyValue(dataItem, "Origin"));
			link.Destination = GetOrAddNode(GetPropertyValue(dataItem, "Destination"));
			virtualLinks.Add(link);
			dataToLinksMap[dataItem] = link;
			return link;
		}

		private void RemoveLinks(IList items)
		{
			foreach (var item in items)
			{
				VirtualLink link = dataToLinksMap[item];
				virtualLinks.Remove(link);
				dataToLinksMap.Remove(item);
				DisposeItem(link);
			}
		}

		private double GetDoubleValue(object dataItem, string propertyName)
		{
			object value = GetPropertyValue(dataItem, propertyName);
			if (value == null)
				return double.NaN;
			// Any numeric type, including int, is converted to double.
			return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		private string GetStringValue(object dataItem, string propertyName)
		{
			object value = GetPropertyValue(dataItem, propertyName);
			if (value == null)
				return "";
			return (string)value;
		}

		private object GetPropertyValue(object dataItem, string propertyName)
		{
			if (dataItem == null)
				return null;
			PropertyInfo prop = dataItem.GetType().GetProperty(propertyName);
			if (prop == null)
				return null;
			// Properties are found by name through reflection on the runtime type, so the names
			// used by callers (X, Y, Width, Height, Text, Origin, Destination) form the contract
			// with business objects.
			return InteropExtensions.GetValue(prop, dataItem);
		}

		private bool SetPropertyValue(object dataItem, string propertyName, object value)
		{
			if (dataItem == null)
				return false;
			PropertyInfo prop = dataItem.GetType().GetProperty(propertyName);
			if (prop == null)
				return false;
			InteropExtensions.SetValue(prop, dataItem, value);
			return true;
		}

		protected override void OnNodeModified(NodeEventArgs e)
		{
			if (BindingMode == BindingMode.TwoWay)
			{
				object dataItem = GetDataItem(e.Node);
				VirtualNode node = e.Node.Id as VirtualNode;
				if (dataItem != null && node != null)
					SetBounds(dataItem, node.Bounds = e.Node.Bounds);
			}
			base.OnNodeModified(e);
		}

        protected override void OnLinkModified(LinkEventArgs e)
		{
			if (BindingMode == BindingMode.TwoWay)
			{
				VirtualLink link = e.Link.Id as VirtualLink;
				if (link != null)
				{
					try
					{
						// Writing Origin/Destination raises PropertyChanged, which
						// OnLinkDataChanged would otherwise handle again while the link is being
						// changed.
						suspendUpdateFromSource = true;
						if (link.Origin != e.Link.Origin.Id)
						{
							link.Origin = e.Link.Origin.Id as VirtualNode;
							SetPropertyValue(link.DataItem, "Origin", link.Origin.DataItem);
						}
						if (link.Destination != e.Link.Destination.Id)
						{
							link.Destination = e.Link.Destination.Id as VirtualNode;
							SetPropertyValue(link.DataItem, "Destination", link.Destination.DataItem);
						}
					}
					finally
					{
						suspendUpdateFromSource = false;
					}
				}
			}
			base.OnLinkModified(e);
		}

		private void SetBounds(object dataItem, Rect bounds)
		{
			try
			{
				// Writing X, Y, Width and Height raises PropertyChanged on the data item; the flag
				// stops OnNodeDataChanged from feeding these values back into the node mid-update.
				suspendUpdateFromSource = true;
				// Setting X/Y to the top-left only makes sense when Width and Height also exist;
				// without them GetBounds reads X/Y as the centre, so the centre is written
				// instead.
				if (SetPropertyValue(dataItem, "Width", bounds.Width) &&
					SetPropertyValue(dataItem, "Height", bounds.Height))
				{
					SetPropertyValue(dataItem, "X", bounds.X);
					SetPropertyValue(dataItem, "Y", bounds.Y);
				}
				else
				{
					var center = Utilities.Center(bounds);
					SetPropertyValue(dataItem, "X", center.X);
					SetPropertyValue(dataItem, "Y", center.Y);
				}
			}
			finally
			{
				suspendUpdateFromSource = false;
			}
		}

		private Rect GetBounds(object dataItem)
		{
			// A ResolveNodePosition callback replaces all property lookups, including the auto
			// layout.
			if (ResolveNodePosition != null)
                return ResolveNodePosition(dataItem);

            // X and Y are both required; if either is missing the node is auto-placed. If only
            // Width or Height is missing, X and Y are read as the centre of a DefaultNodeSize box.
            double x = GetDoubleValue(dataItem, "X");
			if (double.IsNaN(x))
				return GetAutoBounds();

			double y = GetDoubleValue(dataItem, "Y");
			if (double.IsNaN(y))
				return GetAutoBounds();

			double width = GetDoubleValue(dataItem, "Width");
			if (double.IsNaN(width))
				return RectWithCenter(x, y);

			double height = GetDoubleValue(dataItem, "Height");
			if (double.IsNaN(height))
				return RectWithCenter(x, y);

			return new Rect(x, y, width, height);
		}

		private Rect GetAutoBounds()
		{
            // Auto-placed nodes fill a grid of about sqrt(count) columns across Bounds; e.g. 100
            // items with 1000 wide Bounds gives n = 10, and the 23rd item (count 23) goes to
            // column 3, row 2, at x = Left + 300.
            int n = Math.Max(1, (int)Math.Sqrt(NodesSource.Count));
            // The index comes from how many nodes are already mapped, so the result depends on
            // insertion order and is computed only before the node is added to the map.
            int count = dataToNodesMap.Count;
            int x = count % n;
            int y = count / n;
            double xx = Bounds.Width / n * x + Bounds.Left;
            double yy = Bounds.Height / n * y + Bounds.Top;
            return new Rect(new Point(xx, yy), DefaultNodeSize);
		}

		private Rect RectWithCenter(double x, double y)
		{
			return new Rect(
				x - DefaultNodeSize.Width / 2,
				y - DefaultNodeSize.Height / 2,
				DefaultNodeSize.Width,
				DefaultNodeSize.Height);
		}

		#endregion

		#region Virtualization

		private IEnumerable<VirtualNode> GetNodesInViewport()
		{
			Rect nodesInView = Viewport;

			foreach (var node in virtualNodes)
			{
				if (!Utilities.IntersectsWith(nodesInView, node.Bounds))
					continue;
				yield return node;
			}
		}

		private IEnumerable<VirtualLink> GetLinksInViewport()
		{
			Rect linksInView = Viewport;

			foreach (var link in virtualLinks)
			{
				if (!Utilities.IntersectsWith(linksInView, link.GetBounds()))
					continue;
				yield return link;
			}
		}

		private IEnumerable<VirtualItem> GetOffscreenItems()
		{
			Rect backstage = Viewport;

			// Items is copied because DisposeItem may remove items from the diagram while this
			// runs.
			List<DiagramItem> items = new List<DiagramItem>(Items);
			foreach (DiagramItem item in items)
			{
				if (Utilities.IntersectsWith(backstage, item.GetBounds()))
					continue;
				var vitem = item.Id as VirtualItem;
				yield return vitem;
			}
		}

		private void OnLayoutUpdated(object sender, EventArgs e)
		{
			ScrollContentPresenter currentScrollParent = Scroller;
			// The scroll host can change after layout; the viewport bindings are moved to the new
			// ScrollViewer.
			if (lastScrollParent != currentScrollParent)
			{
				if (lastScrollParent != null)
					UnbindViewportProperties(lastScrollParent);

				if (currentScrollParent != null)
					BindViewportProperties(currentScrollParent);

				lastScrollParent = currentScrollParent;
			}
		}

		private void BindViewportProperties(ScrollContentPresenter scrollPresenter)
		{
			SetBinding(HorizontalOffsetProperty, new Binding { Path = new PropertyPath("HorizontalOffset"), Source = scrollPresenter.ScrollOwner });
			SetBinding(VerticalOffsetProperty, new Binding { Path = new PropertyPath("VerticalOffset"), Source = scrollPresenter.ScrollOwner });
			SetBinding(ViewportWidthProperty, new Binding { Path = new PropertyPath("ViewportWidth"), Source = scrollPresenter.ScrollOwner });
			SetBinding(ViewportHeightProperty, new Binding { Path = new PropertyPath("ViewportHeight"), Source = scrollPresenter.ScrollOwner });
		}

		private void UnbindViewportProperties(ScrollContentPresenter scrollPresenter)
		{
			this.ClearValue(HorizontalOffsetProperty);
			this.ClearValue(VerticalOffsetProperty);
			this.ClearValue(ViewportWidthProperty);
			this.ClearValue(ViewportHeightProperty);
		}

		/// <summary>
		/// Gets or sets the horizontal offset of the scrolled diagram.
		/// </summary>
		[Category("Layout")]
		[Description("Gets or sets the horizontal offset of the scrolled diagram.")]
		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the vertical offset of the scrolled diagram.
		/// </summary>
		[Category("Layout")]
		[Description("Gets or sets the vertical offset of the scrolled diagram.")]
		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the diagram viewport.
		/// </summary>
		[Category("Layout")]
		[Description("Gets or sets the width of the diagram viewport.")]
		public double ViewportWidth
		{
			get { return (double)GetValue(ViewportWidthProperty); }
			set { SetValue(ViewportWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of the diagram viewport.
		/// </summary>
		[Category("Layout")]
		[Description("Gets or sets the height of the diagram viewport.")]
		public double ViewportHeight
		{
			get { return (double)GetValue(ViewportHeightProperty); }
			set { SetValue(ViewportHeightProperty, value); }
		}

		public static DependencyProperty HorizontalOffsetProperty =
			DependencyProperty.Register(
				"HorizontalOffset",
				typeof(double),
				typeof(VirtualizingDiagram),
				new PropertyMetadata(0.0, OnViewportChanged));

		public static DependencyProperty VerticalOffsetProperty =
			DependencyProperty.Register(
				"VerticalOffset",
				typeof(double),
				typeof(VirtualizingDiagram),
				new PropertyMetadata(0.0, OnViewportChanged));
		
		public static DependencyProperty ViewportWidthProperty =
			DependencyProperty.Register(
				"ViewportWidth",
				typeof(double),
				typeof(VirtualizingDiagram),
				new PropertyMetadata(0.0, OnViewportChanged));
		
		public static DependencyProperty ViewportHeightProperty =
			DependencyProperty.Register(
				"ViewportHeight",
				typeof(double),
				typeof(VirtualizingDiagram),
				new PropertyMetadata(0.0, OnViewportChanged));

		private static void OnViewportChanged(
			DependencyObject d, 
			DependencyPropertyChangedEventArgs e)
		{
			VirtualizingDiagram thiz = (VirtualizingDiagram)d;
			thiz.OnViewportChanged();
		}

		private void OnViewportChanged()
		{
			// discard some pending refreshes, because they will be corrected with coherent values
			if (refreshViewport != null)
			{
				refreshViewport.Dispose();
				refreshViewport = null;
			}

			// Off-screen visuals are pooled first, so the cache can supply the nodes and links
			// that are realized next.
			foreach (VirtualItem item in GetOffscreenItems())
				DisposeItem(item);

			foreach (var item in GetNodesInViewport())
				RealizeNode(item);

			// Links are realized after nodes so their endpoints can attach to nodes that are now
			// realized.
			foreach (var item in GetLinksInViewport())
				RealizeLink(item);
		}

		internal void UpdateViewport()
		{
			// This pools every visual and then realizes the visible set again, so visible items
			// may be reassigned to different cached instances.
			foreach (var item in virtualNodes)
			{	
				VirtualNode node = item;
				DisposeItem(node);
			}
			foreach (var item in virtualLinks)
			{	
				VirtualLink link = item;
				DisposeItem(link);
			}

			foreach (var item in GetNodesInViewport())
			{	
				VirtualNode node = item;
				RealizeNode(node);
			}
			foreach (var item in GetLinksInViewport())
			{	
				VirtualLink link = item;
				RealizeLink(link);
			}
		}

		private void RealizeNode(VirtualNode node)
		{
			RealizeNode(node, null);
		}

		private void RealizeNode(VirtualNode node, DiagramNode existingNode)
		{
			if (node.ActualNode == null)
			{
				// A visual from the cache keeps its old state, so Id, DataContext, text and
				// selection are all set again below.
				node.ActualNode = existingNode ?? CreateOrReuseNode(node);
				node.ActualNode.Id = node;
				node.ActualNode.DataContext = node.DataItem;

				ShapeNode shapeNode = node.ActualNode as ShapeNode;
				if (shapeNode != null)
				{
					// For OneWay and TwoWay, Text is bound to the data item; OneTime copies it
					// once, and a missing Text property gives an empty string.
					if (BindingMode != BindingMode.OneTime)
					{
						shapeNode.SetBinding(ShapeNode.TextProperty, new Binding
						{
							Path = new PropertyPath("Text"),
							Source = node.DataItem,
							Mode = BindingMode
						});
					}
					else
					{
						shapeNode.Text = GetStringValue(node.DataItem, "Text");
					}
				}

				// Panel doesn't seem to break data binding when cached node instance
				// is reused, so we only set the value if it really changed
				if (node.ActualNode.Selected != node.Selected)
					node.ActualNode.Selected = node.Selected;

				RaiseRealized(node.ActualNode, node.DataItem);
			}
		}

		private void RealizeLink(VirtualLink link)
		{
			RealizeLink(link, null);
		}

		private void RealizeLink(VirtualLink link, DiagramLink existingLink)
		{
            // Realize link
			if(link.ActualLink == null)
			{
                link.ActualLink = existingLink ?? CreateOrReuseLink(link);
				link.ActualLink.Id = link;
				link.ActualLink.DataContext = link.DataItem;

                if (BindingMode != BindingMode.OneTime)
				{
					link.ActualLink.SetBinding(DiagramLink.TextProperty, new Binding
					{
						Path = new PropertyPath("Text"),
						Source = link.DataItem,
						Mode = BindingMode
					});
				}
                else
				{
					link.ActualLink.Text = GetStringValue(link.DataItem, "Text");
				}

				// Panel doesn't seem to break data binding when cached node instance
				// is reused, so we only set the value if it really changed
				if (link.ActualLink.Selected != link.Selected)
					link.ActualLink.Selected = link.Selected;

				RaiseRealized(link.ActualLink, link.DataItem);
			}

			// Runs even for links that are already realized, so a link reconnects to endpoint
			// nodes realized after it. Off-screen endpoints keep their current attachment.
			DiagramNode origin = link.Origin.ActualNode;
			if (origin != null && origin != link.ActualLink.Origin)
				link.ActualLink.Origin = origin;
			DiagramNode destination = link.Destination.ActualNode;
			if (destination != null && destination != link.ActualLink.Destination)
				link.ActualLink.Destination = destination;

			link.ActualLink.UpdateIntersections();
		}

		private DiagramNode CreateOrReuseNode(VirtualNode vnode)
		{
			DiagramNode actualNode;
			if (nodeCache.Count > 0)
			{
				actualNode = nodeCache.Pop();
				// Cached nodes are hidden, not removed, so reuse only needs new bounds and showing
				// again.
				actualNode.Bounds = vnode.Bounds;
				actualNode.Visible = true;
			}
			else
			{
				actualNode = InstantiateNode != null
					? InstantiateNode(vnode.DataItem)
					: Factory.CreateShapeNode(vnode.Bounds);
			}

			return actualNode;
		}

		private DiagramLink CreateOrReuseLink(VirtualLink vlink)
		{
			DiagramLink actualNode;
			if (linkCache.Count > 0)
			{
				actualNode = linkCache.Pop();
				actualNode.StartPoint = Utilities.Center(vlink.Origin.Bounds) ;
				actualNode.EndPoint = Utilities.Center(vlink.Destination.Bounds);
				actualNode.UpdateFromPoints();
				actualNode.Visible = true;
			}
			else
			{
				actualNode = InstantiateLink != null
					? InstantiateLink(vlink.DataItem)
					: Factory.CreateDiagramLink(Utilities.Center(vlink.Origin.Bounds), Utilities.Center(vlink.Destination.Bounds));
			}

			return actualNode;
		}

		private void DisposeItem(VirtualItem item)
		{
			VirtualNode node = item as VirtualNode;
			if (node != null && node.ActualNode != null)
			{
				// Selection is kept on the virtual item so it comes back when the item is realized
				// again.
				item.Selected = node.ActualNode.Selected;
				// disconnect links from the node being pooled/deleted
				DetachLinks(node.ActualNode);
                // The Text binding is cleared so a reused node does not keep tracking the previous
                // data item.
                node.ActualNode.ClearValue(ShapeNode.TextProperty);
				node.ActualNode.Id = null;
				PoolOrDisposeNode(node.ActualNode);
				node.ActualNode = null;
			}

			VirtualLink link = item as VirtualLink;
			if (link != null && link.ActualLink != null)
			{
				item.Selected = link.ActualLink.Selected;
                link.ActualLink.ClearValue(DiagramLink.TextProperty);
				link.ActualLink.Id = null;
				PoolOrDisposeLink(link.ActualLink);
				link.ActualLink = null;
			}
		}

		private void PoolOrDisposeNode(DiagramNode node)
		{
			// The cache holds at most VisualCacheSize instances of each kind (100 by default);
			// extra visuals are removed from the diagram.
			if (nodeCache.Count < VisualCacheSize)
			{
				nodeCache.Push(node);
				node.Visible = false;
			}
			else
			{
				Nodes.Remove(node);
			}
		}

		private void PoolOrDisposeLink(DiagramLink link)
		{
			if (linkCache.Count < VisualCacheSize)
			{
				linkCache.Push(link);
				link.Visible = false;
				link.Origin = Dummy; // make sure virtualizable link does not depend on a non-virtualizable one
				link.Destination = Dummy;
			}
			else
			{
				Links.Remove(link);
			}
		}

		private void DetachLinks(DiagramNode node)
		{
			// Each link keeps its current end point but is moved onto the Dummy node, so it stays
			// where it was drawn without depending on the removed node.
			foreach (var link in node.GetAllLinks())
			{
				if (link.Origin == node)
				{
					Point pt = link.StartPoint;
					link.Origin = Dummy;
					link.StartPoint = pt;
				}
				if (link.Destination == node)
				{
					Point pt = link.EndPoint;
					link.Destination = Dummy;
					link.EndPoint = pt;
				}
				link.UpdateFromPoints();
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when actual DiagramLink object is instantiated to display a data item from LinksSource.
		/// </summary>
		[Category("Links")]
		[Description("Raised when an actual DiagramLink instance is created to represent a data item from LinksSource.")]
		public event EventHandler<VirtualLinkEventArgs> LinkRealized;

		/// <summary>
		/// Occurs when actual DiagramNode object is instantiated to display a data item from NodesSource.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when an actual DiagramNode instance is created to represent a data item from NodesSource.")]
		public event EventHandler<VirtualNodeEventArgs> NodeRealized;

		/// <summary>
		/// Raises the <see cref="NodeRealized"/> event.
		/// </summary>		
		protected void OnNodeRealized(VirtualNodeEventArgs e)
		{
			if (NodeRealized != null)
				NodeRealized(this, e);
		}

		/// <summary>
		/// Raises the LinkRealized event.
		/// </summary>
		protected void OnLinkRealized(VirtualLinkEventArgs e)
		{
			if (LinkRealized != null)
				LinkRealized(this, e);
		}

		/// <summary>
		/// Raises the event associated with the specified diagram item.
		/// </summary>
		/// <param name="item">A node or a link.</param>
		/// <param name="dataItem">An item from NodesSource or LinksSource.</param>
		public void RaiseRealized(DiagramItem item, object dataItem)
		{
			if (item is DiagramNode)
				OnNodeRealized(new VirtualNodeEventArgs(item as DiagramNode, dataItem));
			else if (item is DiagramLink)
				OnLinkRealized(new VirtualLinkEventArgs(item as DiagramLink, dataItem));
		}

		#endregion

		#region Utility

		/// <summary>
		/// Gets the data item associated with the specified node or link..
		/// </summary>
		public object GetDataItem(DiagramItem diagramItem)
		{
			VirtualItem vitem = diagramItem.Id as VirtualItem;
			if (vitem == null)
				return null;
			return vitem.DataItem;
		}

		/// <summary>
		/// Gets the actual node associated with the specified data item.
		/// </summary>
		/// <param name="dataItem">An item from NodesSource collection.</param>
		/// <returns>A DiagramNode object that displays the data item if it is
		/// within the visible viewport, or <b>null</b> otherwise.</returns>
		public DiagramNode GetDiagramNode(object dataItem)
		{
			if (!dataToNodesMap.ContainsKey(dataItem))
				return null;
			VirtualNode vnode = dataToNodesMap[dataItem];
			return vnode.ActualNode;
		}

		/// <summary>
		/// Gets the actual link associated with the specified data item.
		/// </summary>
		/// <param name="dataItem">An item from LinksSource collection.</param>
		/// <returns>A DiagramLink object that displays the data item if it is
		/// within the visible viewport, or <b>null</b> otherwise.</returns>
		public DiagramLink GetDiagramLink(object dataItem)
		{
			// Uses dataToLinksMap only; returns null both for an unknown data item and for a known
			// one whose link is currently off-screen.
			if (!dataToLinksMap.ContainsKey(dataItem))
				return null;
			VirtualLink vlink = dataToLinksMap[dataItem];
			return vlink.ActualLink;
		}

		protected override void OnNodeDeleting(NodeValidationEventArgs e)
		{
			// Links are detached only when deletion is not cancelled, so a cancelled delete leaves
			// the connections intact.
			base.OnNodeDeleting(e);
			if (!e.Cancel)
				DetachLinks(e.Node);
		}

		protected override void OnNodeDeleted(NodeEventArgs e)
		{
			base.OnNodeDeleted(e);

			// may not be our virtual node if event is raised by a custom control
			VirtualNode vnode = e.Node.Id as VirtualNode;
			if (vnode != null)
			{
				// The visual is already gone, so it must not be pooled; in TwoWay mode removing
				// the data item then raises a Remove notification that drops the virtual node.
				vnode.ActualNode = null;
				if (BindingMode == BindingMode.TwoWay)
					NodesSource.Remove(vnode.DataItem);
			}
		}

		protected override void OnLinkDeleted(LinkEventArgs e)
		{
			base.OnLinkDeleted(e);

			// may not be our virtual link if event is raised by a custom control
			VirtualLink vlink = e.Link.Id as VirtualLink;
			if (vlink != null)
			{
				vlink.ActualLink = null;
				if (BindingMode == BindingMode.TwoWay)
					LinksSource.Remove(vlink.DataItem);
			}
		}

		protected override void OnNodeCreated(NodeEventArgs e)
		{
			// Runs before the base handler so the node already has its virtual Id when NodeCreated
			// subscribers see it.
			if (BindingMode == BindingMode.TwoWay && InstantiateNodeData != null)
			{
				object newDataItem = InstantiateNodeData(e.Node);
				try
				{
					// The collection's Add notification would otherwise add the item through
					// AddNodes; here it is registered once below with the user-drawn node.
					suspendUpdateFromSource = true;
					NodesSource.Add(newDataItem);
				}
				finally
				{
					suspendUpdateFromSource = false;
				}
				// The user-drawn node becomes the realized visual, and its bounds are written back
				// so the data item matches what was drawn.
				VirtualNode newVNode = GetOrAddNode(newDataItem);
				RealizeNode(newVNode, e.Node);
				SetBounds(newDataItem, newVNode.Bounds = e.Node.Bounds);
			}
			base.OnNodeCreated(e);
		}

		protected override void OnLinkCreated(LinkEventArgs e)
		{
			// Unlike OnNodeCreated, the base handler runs first here, before the new data item is
			// created and added to LinksSource.
			base.OnLinkCreated(e);
			if (BindingMode == BindingMode.TwoWay && InstantiateLinkData != null)
			{
				object newDataItem = InstantiateLinkData(e.Link);
				try
				{
					// Suppressing source updates stops the collection's Add notification from
					// creating a second virtual link; GetOrAddLink below registers it once.
					suspendUpdateFromSource = true;
					LinksSource.Add(newDataItem);
				}
				finally
				{
					suspendUpdateFromSource = false;
				}
				VirtualLink newVLink = GetOrAddLink(newDataItem);
				if (newVLink != null)
				{
					try
					{
						suspendUpdateFromSource = true;
						// The new data item's Origin/Destination are resolved through
						// dataToNodesMap and may not match the nodes the user actually connected,
						// so the diagram's endpoints win and are written back.
						if (newVLink.Origin != e.Link.Origin.Id && e.Link.Origin.Id != null)
						{
							newVLink.Origin = e.Link.Origin.Id as VirtualNode;
							SetPropertyValue(newVLink.DataItem, "Origin", newVLink.Origin.DataItem);
						}
						if (newVLink.Destination != e.Link.Destination.Id && e.Link.Destination.Id != null)
						{
							newVLink.Destination = e.Link.Destination.Id as VirtualNode;
							SetPropertyValue(newVLink.DataItem, "Destination", newVLink.Destination.DataItem);
						}
					}
					finally
					{
						suspendUpdateFromSource = false;
					}
				}
				// Passing the user-drawn link makes it the visual for the new virtual link instead
				// of taking one from the cache or creating one.
				RealizeLink(newVLink, e.Link);
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value that indicates the direction of the data flow in the binding.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets a value that indicates the direction of the data flow in the binding.")]
		public BindingMode BindingMode { get; set; }

		/// <summary>
		/// Gets or sets a callback to invoke to create a DiagramNode instance for displaying
		/// the given data item. If not set, a simple node shape will be used.
		/// </summary>
		public InstantiateNode InstantiateNode { get; set; }

		/// <summary>
		/// Gets or sets a callback to be invoked to create a DiagramLink instance for displaying
		/// the given data item. If not set, a simple link shape will be used.
		/// </summary>
		public InstantiateLink InstantiateLink { get; set; }

		/// <summary>
		/// Gets or sets a handler will be used to acquire the location, size and shape of nodes
		/// being created to visualize data items. If not set, Diagram will try to acquire them
		/// from X, Y, Width and Height properties of the data items.
		/// </summary>
		public ResolveNodePosition ResolveNodePosition { get; set; }

		/// <summary>
		/// Gets or sets a callback to invoke to create a business object instance to reflect
		/// a diagram node added during the control's use.
		/// </summary>
		public InstantiateNodeData InstantiateNodeData { get; set; }

		/// <summary>
		/// Gets or sets a callback to invoke to create a business object instance to reflect
		/// a diagram link added during the control's use.
		/// </summary>
		public InstantiateLinkData InstantiateLinkData { get; set; }

		/// <summary>
		/// Gets or sets the size of the cache storing actual nodes and links that will
		/// be reused for displaying new data elements while scrolling.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets or sets the size of the cache storing actual nodes and links that will be reused for displaying new data elements while scrolling.")]
		public int VisualCacheSize { get; set; }

		internal List<VirtualNode> VirtualNodes
		{
			get { return virtualNodes; }
		}

		internal List<VirtualLink> VirtualLinks
		{
			get { return virtualLinks; }
		}

		/// <summary>
		/// Gets or sets the default node size used when data elements do not contain
		/// Width and Height properties.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets the default node size used when data elements do not contain Width and Height properties.")]
		public Size DefaultNodeSize { get; set; }
		#endregion

		#region Fields

		private List<VirtualNode> virtualNodes;
		private Dictionary<object, VirtualNode> dataToNodesMap;
		private List<VirtualLink> virtualLinks;
		private Dictionary<object, VirtualLink> dataToLinksMap;
		private Timer refreshViewport;
		private ScrollContentPresenter lastScrollParent;
		private Stack<DiagramNode> nodeCache;
		private Stack<DiagramLink> linkCache;
		private bool suspendUpdateFromSource;
		#endregion
	}
}
