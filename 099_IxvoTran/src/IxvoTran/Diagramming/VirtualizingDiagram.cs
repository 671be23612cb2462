/*
 * Virtualizes a diagram over two data collections. Each item of NodesSource and LinksSource gets a
 * lightweight VirtualNode or VirtualLink wrapper that holds its data, cached bounds and saved
 * selection. Real DiagramNode and DiagramLink objects exist only for wrappers whose bounds meet
 * the viewport. Item properties named X, Y, Width, Height, Text, FromVirtualNode and ToVirtualNode
 * are read and written by reflection. The first realization pass runs from a one-second timer
 * through idle dispatch, and later passes run when the four scroll properties bound to a
 * ScrollViewer change. Visuals that leave the viewport are hidden and pooled for reuse, and in
 * TwoWay mode user edits are written back to the data items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a diagram with optimized performance for rendering of large data sets.
    /// </summary>
    /// <remarks>
    /// VirtualizingDiagram values drawing speed by keeping a reasonable small number of visual elements 
    /// that are recycled and rebound to data items while the user scrolls the content.
    /// 
    /// VirtualDiagram enables binding with public API by representing data items as 
    /// instances of VirtualNode and VirtualLink, and instances of Diagram links and nodes
    /// are created internally only when needed. Bindings should be also performed by using 
    /// the data item, NOT the visual element.
    /// 
    /// This type fires Realized events that are used to create binding with visual elements.
    /// </remarks>
    public class VirtualizingDiagram : Diagram
    {
        /// <summary>
        /// Identifies the NodesSource dependency property.
        /// </summary>
        public static DependencyProperty NodesSourceProperty;

        /// <summary>
        /// Identifies the LinksSource dependency property.
        /// </summary>
        public static DependencyProperty LinksSourceProperty;

		/// <summary>
		/// Created by AddItems and started there; the pass it triggers calls
		/// UpdateViewportProperty, which stops it and resets the field to null.
		/// </summary>
		DispatcherTimer scrollViewTimer;
		/// <summary>
		/// True while this class writes to a source collection or data item itself. The change
		/// handlers check it so that NodesSource.Add calls and property writes made here are not
		/// processed a second time as outside changes.
		/// </summary>
		bool adding;

        /// <summary>
        /// Every known node wrapper, realized or not, in registration order; GetNodesInViewport
        /// scans it in full on each viewport pass.
        /// </summary>
        List<VirtualNode> vnodes = new List<VirtualNode>();
        /// <summary>
        /// Maps each node data item to its single wrapper, so the same object seen in NodesSource
        /// and as a link endpoint shares one VirtualNode. Keys compare with the items' own Equals
        /// and GetHashCode.
        /// </summary>
        Dictionary<object, VirtualNode> vnodeCache = new Dictionary<object, VirtualNode>();
        /// <summary>
        /// Link counterparts of vnodes and vnodeCache, kept in step by AddLink and RemoveLinks.
        /// </summary>
        List<VirtualLink> vlinks = new List<VirtualLink>();
        Dictionary<object, VirtualLink> vlinkCache = new Dictionary<object, VirtualLink>();
        /// <summary>
        /// Hidden visuals kept for reuse. Pooled visuals stay in the diagram's Nodes and Links with
        /// Visible false and Id null, and CreateNode and CreateLink pop the most recently pooled
        /// one first.
        /// </summary>
        Stack<DiagramNode> freeNodePool = new Stack<DiagramNode>();
        Stack<DiagramLink> freeLinkPool = new Stack<DiagramLink>();

        /// <summary>
        /// Registers the six dependency properties. The four scroll properties share the
        /// UpdateViewportProperty callback, so any change of offset or viewport size recomputes
        /// which items are realized.
        /// </summary>
        static VirtualizingDiagram()
        {
            NodesSourceProperty = DependencyProperty.Register(nameof(NodesSource), typeof(IList), typeof(VirtualizingDiagram),
                new PropertyMetadata(null, NodesSourcePropertyChanged));
            LinksSourceProperty = DependencyProperty.Register(nameof(LinksSource), typeof(IList), typeof(VirtualizingDiagram),
                new PropertyMetadata(null, LinksSourcePropertyChanged));
            HorizontalOffsetProperty = DependencyProperty.Register(nameof(HorizontalOffset), typeof(double), typeof(VirtualizingDiagram),
                new PropertyMetadata(0d, UpdateViewportProperty));
            VerticalOffsetProperty = DependencyProperty.Register(nameof(VerticalOffset), typeof(double), typeof(VirtualizingDiagram),
                new PropertyMetadata(0d, UpdateViewportProperty));
            ViewportWidthProperty = DependencyProperty.Register(nameof(ViewportWidth), typeof(double), typeof(VirtualizingDiagram),
                new PropertyMetadata(0d, UpdateViewportProperty));
            ViewportHeightProperty = DependencyProperty.Register(nameof(ViewportHeight), typeof(double), typeof(VirtualizingDiagram),
                new PropertyMetadata(0d, UpdateViewportProperty));
        }

        /// <summary>
        /// Gets or sets a collection whose elements will be rendered as nodes in the diagram.
        /// </summary>
        [Category("Data"), Description("Gets or sets a collection whose elements will be rendered as nodes in the diagram.")]
        public IList NodesSource
        {
            get { return (IList)GetValue(NodesSourceProperty); }
            set { SetValue(NodesSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a collection whose elements will be rendered as links in the diagram.
        /// </summary>
        [Category("Data"), Description("Gets or sets a collection whose elements will be rendered as links in the diagram.")]
        public IList LinksSource
        {
            get { return (IList)GetValue(LinksSourceProperty); }
            set { SetValue(LinksSourceProperty, value); }
        }

        /// <summary>
        /// The value must implement INotifyCollectionChanged as well as IList, or the cast throws
        /// InvalidCastException; a null old or new value passes through the cast.
        /// </summary>
        static void NodesSourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((VirtualizingDiagram)obj).NodesSourceChanged((INotifyCollectionChanged)e.OldValue, (INotifyCollectionChanged)e.NewValue);
        }

        /// <summary>
        /// Tears down the old collection before wiring the new one. With BindingMode OneTime no
        /// handlers are attached, so later edits to the collection or its items are not reflected.
        /// AddItems reads NodesSource, which already holds the new value when this callback runs.
        /// </summary>
        void NodesSourceChanged(INotifyCollectionChanged oldValue, INotifyCollectionChanged newValue)
        {
            if (oldValue != null)
            {
				if (BindingMode != BindingMode.OneTime)
				{
					UnsubscribeSource(oldValue as IList, Node_PropertyChanged);
					oldValue.CollectionChanged -= Node_CollectionChanged;
				}

				// ClearNodes also empties the pool, so every node visual is dropped and rebuilt
				// for the new source.
				ClearNodes();
            }

            if (newValue != null)
            {
				if (BindingMode != BindingMode.OneTime)
				{
					newValue.CollectionChanged += Node_CollectionChanged;
					EnumerateSource(newValue as IList, Node_PropertyChanged);
				}

				AddItems(NodesSource);
            }
		}

        /// <summary>
        /// Keeps the wrappers in step with the NodesSource collection. Actions other than Reset,
        /// Add, Remove and Replace, such as Move, leave the wrappers unchanged.
        /// </summary>
        void Node_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    // A Reset event carries no OldItems, so the handlers are detached from the
                    // cached keys instead.
                    UnsubscribeSource(vnodeCache.Keys.ToList(), Node_PropertyChanged);
                    ClearNodes();
                    break;

                case NotifyCollectionChangedAction.Add:
                    // When OnNodeCreated adds the data item itself, adding is set and the wrapper
                    // is created there. The item's PropertyChanged is still subscribed below.
                    if (!adding)
                        AddItems(e.NewItems);
					EnumerateSource(e.NewItems, Node_PropertyChanged);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // RemoveItems indexes vnodeCache directly, so every removed item must have
                    // been registered, or KeyNotFoundException is thrown.
                    RemoveItems(e.OldItems);
					UnsubscribeSource(e.OldItems, Node_PropertyChanged);
					break;

                case NotifyCollectionChangedAction.Replace:
                    UnsubscribeSource(e.OldItems, Node_PropertyChanged);
                    RemoveItems(e.OldItems);
                    AddItems(e.NewItems);
                    EnumerateSource(e.NewItems, Node_PropertyChanged);
                    break;
            }
        }

        /// <summary>
        /// Moves every link end off the nodes before they are dropped, then empties the node
        /// visuals, wrappers, cache and pool together. Pooled hidden nodes are in Nodes too, so
        /// Nodes.Clear removes them as well.
        /// </summary>
        private void ClearNodes()
        {
            foreach (var node in Nodes)
                RemoveNodeFromDiagram(node);

            Nodes.Clear();
            vnodes.Clear();
            vnodeCache.Clear();
            freeNodePool.Clear();
        }

        /// <summary>
        /// Unlike ClearNodes, this does not detach links first; the wrappers, cache and pool are
        /// emptied along with Links.
        /// </summary>
        void ClearLinks()
        {
			Links.Clear();
			vlinks.Clear();
			vlinkCache.Clear();
			freeLinkPool.Clear();
        }

		/// <summary>
		/// Attaches the handler to each item that implements INotifyPropertyChanged and skips the
		/// rest. Items without change notification keep the bounds read when they were added.
		/// </summary>
		void EnumerateSource (IList enumerable, PropertyChangedEventHandler pceh)
        {
            foreach (var item in enumerable)
            {
                var inpd = item as INotifyPropertyChanged;
				if (inpd != null)
					inpd.PropertyChanged += pceh;
			}
		}

		/// <summary>
		/// Mirror of EnumerateSource that detaches the handler from each notifying item.
		/// </summary>
		void UnsubscribeSource(IList enumerable, PropertyChangedEventHandler pceh)
		{
			foreach (var item in enumerable)
			{
				var inpd = item as INotifyPropertyChanged;
				if (inpd != null)
					inpd.PropertyChanged -= pceh;
			}
		}

		/// <summary>
		/// Only the four geometry properties matter here, because Text reaches the visual through a
		/// binding. Senders that are no longer cached are ignored. Changes raised while adding is
		/// set are also ignored; these come from SetNodeBounds writing the diagram's own bounds
		/// back.
		/// </summary>
		void Node_PropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if (!vnodeCache.ContainsKey(sender)) return;
			if (adding) return;

			if (e.PropertyName == "X" ||
				e.PropertyName == "Y" ||
				e.PropertyName == "Width" ||
				e.PropertyName == "Height")
			{				
				var vnode = vnodeCache[sender];
				// The new bounds decide the outcome. A realized node that still meets the viewport
				// just moves, and one that left it is recycled through RemoveItem while its
				// wrapper stays registered. An unrealized node that moved into view is realized at
				// once.
				var newBounds = GetNodeBounds (sender);
				vnode.bounds = newBounds;
				if (vnode.instantiated != null)
				{
					if (Utilities.Intersects(Viewport, newBounds))
						vnode.instantiated.Bounds = newBounds;
					else
						RemoveItem(vnode);
				}
				else if (Utilities.Intersects(Viewport, newBounds))
				{
					AddNode(vnode);
				}
			}
		}

        /// <summary>
        /// Reacts to a data link changing its endpoints from outside; writes made by OnLinkModified
        /// and OnLinkCreated are skipped through the adding flag. A realized link is only
        /// reattached when the new endpoint node is itself realized. Otherwise it keeps its
        /// previous end until a later AddLink pass finds that node realized.
        /// </summary>
        void Link_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!vlinkCache.ContainsKey(sender)) return;
            if (adding) return;

            var vlink = vlinkCache[sender];
            if (e.PropertyName == "FromVirtualNode")
            {
                // An unregistered endpoint is registered as in AddLink; a null one leaves it null.
                var fromNode = AddItem(GetPropertyValue(sender, "FromVirtualNode"));
                vlink.FromVirtualNode = fromNode;
                if (vlink.instantiated != null && fromNode != null && fromNode.instantiated != null)
                    vlink.instantiated.Origin = fromNode.instantiated;
            }

            if (e.PropertyName == "ToVirtualNode")
            {
                var toNode = AddItem(GetPropertyValue(sender, "ToVirtualNode"));
                vlink.ToVirtualNode = toNode;
                if (vlink.instantiated != null && toNode != null && toNode.instantiated != null)
                    vlink.instantiated.Destination = toNode.instantiated;
            }
        }

        static void LinksSourcePropertyChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((VirtualizingDiagram)d).LinksSourceChanged((INotifyCollectionChanged)e.OldValue, (INotifyCollectionChanged)e.NewValue);
        }

        /// <summary>
        /// Same sequence as NodesSourceChanged, applied to links. AddLinks creates only wrappers
        /// and does not start the timer, so links are realized by the next UpdateViewportProperty
        /// run.
        /// </summary>
        void LinksSourceChanged(INotifyCollectionChanged oldValue, INotifyCollectionChanged newValue)
        {
            if (oldValue != null)
            {
                if (BindingMode != BindingMode.OneTime)
                {
                    UnsubscribeSource(oldValue as IList, Link_PropertyChanged);
                    oldValue.CollectionChanged -= Link_CollectionChanged;
                }

                ClearLinks();
            }

            if (newValue != null)
            {
                if (BindingMode != BindingMode.OneTime)
                {
                    newValue.CollectionChanged += Link_CollectionChanged;
                    EnumerateSource(newValue as IList, Link_PropertyChanged);
                }

                AddLinks(LinksSource);
            }
        }

        /// <summary>
        /// Link counterpart of Node_CollectionChanged, with the same adding check on Add for links
        /// that OnLinkCreated registers itself.
        /// </summary>
        void Link_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    UnsubscribeSource(vlinkCache.Keys.ToList(), Link_PropertyChanged);
                    ClearLinks();
                    break;

                case NotifyCollectionChangedAction.Add:
					if (!adding)
						AddLinks(e.NewItems);
                    EnumerateSource(e.NewItems, Link_PropertyChanged);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    RemoveLinks(e.OldItems);
                    UnsubscribeSource(e.OldItems, Link_PropertyChanged);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    UnsubscribeSource(e.OldItems, Link_PropertyChanged);
                    RemoveLinks(e.OldItems);
                    AddLinks(e.NewItems);
                    EnumerateSource(e.NewItems, Link_PropertyChanged);
                    break;
            }
        }

        /// <summary>
        /// Registers wrappers for every item and creates no visual here; AddItem absorbs null and
        /// duplicate items.
        /// </summary>
        void AddItems(IList collection)
		{
            foreach (var item in collection)
                AddItem(item);

			// The timer is only created and started here;
			// UpdateViewportProperty stops it and sets the field to null.
			if (scrollViewTimer == null)
			{
				scrollViewTimer = new DispatcherTimer();
				scrollViewTimer.Interval = TimeSpan.FromSeconds(1);
				scrollViewTimer.Tick += scrollViewTimer_Complete;
				scrollViewTimer.Start();
			}
		}

        /// <summary>
        /// Defers the viewport pass until the dispatcher is idle, so the first realization waits
        /// for pending layout and input work.
        /// </summary>
        void scrollViewTimer_Complete(object sender, object e)
        {
            Dispatcher.RunIdleAsync(scrollViewTimer_Complete_Idle);
        }

        /// <summary>
        /// Returns the wrapper for a node data item, creating it the first time the item is seen.
        /// Bounds are computed once here and later refreshed only by Node_PropertyChanged,
        /// OnNodeModified or OnNodeCreated. vnodeCache.Count is read by ComputeNewNodeArea before
        /// the new entry is stored, so grid placement uses the item's registration index. Link
        /// endpoints also pass through here, so an endpoint object absent from NodesSource still
        /// gets a wrapper.
        /// </summary>
        VirtualNode AddItem (object item)
		{
            if (item == null)
                return null;

			if (vnodeCache.ContainsKey(item))
            {
                var vnode = vnodeCache[item];
                return vnode;
            }

            var wrapper = new VirtualNode();
            wrapper.data = item;
            wrapper.bounds = GetNodeBounds(item);

            vnodes.Add(wrapper);
            vnodeCache[item] = wrapper;
            return wrapper;
        }

        /// <summary>
        /// Unregisters each wrapper first and then recycles any realized visual, so GetDiagramNode
        /// no longer finds the data item.
        /// </summary>
        void RemoveItems(IList collection)
		{
            foreach (var item in collection)
            {
                var vnode = vnodeCache[item];
                vnodes.Remove(vnode);
                vnodeCache.Remove(item);
                RemoveItem(vnode);
            }
        }

        void AddLinks(IList collection)
        {
            foreach (var item in collection)
                AddLink(item);
        }

        /// <summary>
        /// Creates a VirtualLink representing a data element.
        /// </summary>
        VirtualLink AddLink(object item)
        {
            // A duplicate item returns its existing wrapper. Endpoints are read by reflection and
            // resolved through AddItem, so link wrappers share VirtualNode instances with the node
            // wrappers. A missing or null endpoint property leaves that end null.
            if (vlinkCache.ContainsKey(item))
                return vlinkCache[item];

            var vlink = new VirtualLink();
            vlink.data = item;
            vlink.FromVirtualNode = AddItem(GetPropertyValue(item, "FromVirtualNode"));
            vlink.ToVirtualNode = AddItem(GetPropertyValue(item, "ToVirtualNode"));

            vlinks.Add(vlink);
            vlinkCache[item] = vlink;
            return vlink;
        }

        /// <summary>
        /// Same order as RemoveItems; each item must be in vlinkCache, or the indexer throws.
        /// </summary>
        void RemoveLinks(IList collection)
        {
            foreach (var item in collection)
            {
                var vlink = vlinkCache[item];
                vlinks.Remove(vlink);
                vlinkCache.Remove(item);
                RemoveItem(vlink);
            }
        }

        /// <summary>
        /// A missing property and a null value both map to NaN, which GetNodeBounds treats as
        /// absent. Any convertible value is accepted, and strings are parsed in the invariant
        /// culture, so "12.5" gives 12.5 whatever the user's locale.
        /// </summary>
        double GetDoubleValue(object item, string name)
        {
            var value = GetPropertyValue(item, name);
            if (value == null)
                return double.NaN;
            return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Missing or null Text becomes an empty string; a non-string value makes the cast throw
        /// InvalidCastException.
        /// </summary>
        string GetStringValue(object item, string name)
        {
            var value = GetPropertyValue(item, name);
            if (value == null)
                return "";
            return (string)value;
        }

        /// <summary>
        /// Looks up a public property on the item's runtime type by exact, case-sensitive name. A
        /// missing property and a property whose value is null both yield null, so callers cannot
        /// tell the two apart.
        /// </summary>
        object GetPropertyValue(object item, string name)
        {
            if (item == null)
                return null;

            var type = item.GetType();
            var pinfo = type.GetProperty(name);
            if (pinfo == null)
                return null;


            return pinfo.GetValue(item);
        }

        /// <summary>
        /// Returns false only when the item is null or lacks the property. The value is passed
        /// unconverted, so the property's type must accept it (a double for X, Y, Width and
        /// Height), or SetValue throws.
        /// </summary>
        bool SetPropertyValue(object item, string name, object value)
        {
            if (item == null)
                return false;

            var type = item.GetType();
            var pinfo = type.GetProperty(name);
            if (pinfo == null)
                return false;

            pinfo.SetValue(item, value);
            return true;
        }

        /// <summary>
        /// Raises the NodeModified event.
        /// </summary>
        protected override void OnNodeModified(NodeEventArgs e)
        {
            // In TwoWay mode the node's new bounds are stored in the wrapper and written to the
            // data item. Nodes whose Id is not a VirtualNode are ignored, and other modes leave
            // the data untouched.
            if (BindingMode == BindingMode.TwoWay)
            {
                var dataItem = GetDataItem(e.Node);
                if (e.Node.Id is VirtualNode vnode && dataItem != null)
                    SetNodeBounds(dataItem, vnode.bounds = e.Node.Bounds);
            }

            base.OnNodeModified(e);
        }

        /// <summary>
        /// Raises the LinkModified event.
        /// </summary>
        protected override void OnLinkModified(LinkEventArgs e)
        {
            // In TwoWay mode, when the user reconnects a link, each end that now points to a
            // different wrapped node is stored in the wrapper. That node's data item is then
            // written to the link data's endpoint property. The adding flag stops
            // Link_PropertyChanged from resolving that write again, and the finally block resets
            // the flag even if a setter throws.
            if (BindingMode == BindingMode.TwoWay)
            {
                if (e.Link.Id is VirtualLink vlink)
                {
                    try
                    {
                        adding = true;

                        if (vlink.FromVirtualNode != e.Link.Origin.Id && e.Link.Origin.Id != null)
                        {
                            vlink.FromVirtualNode = e.Link.Origin.Id as VirtualNode;
                            SetPropertyValue(vlink.data, "FromVirtualNode", vlink.FromVirtualNode.data);
                        }

                        if (vlink.ToVirtualNode != e.Link.Destination.Id && e.Link.Destination.Id != null)
                        {
                            vlink.ToVirtualNode = e.Link.Destination.Id as VirtualNode;
                            SetPropertyValue(vlink.data, "ToVirtualNode", vlink.ToVirtualNode.data);
                        }
                    }
                    finally
                    {
                        adding = false;
                    }
                }
            }

            base.OnLinkModified(e);
        }
        
        /// <summary>
        /// Writes bounds in the same convention GetNodeBounds reads them. If Width and Height can
        /// both be set, X and Y get the top-left corner; otherwise they get the center, matching
        /// CreateNodeRect. For bounds (10, 20, 40, 30) that is X=10, Y=20 with size properties and
        /// X=30, Y=35 without. Because &amp;&amp; short-circuits, a missing Width skips the Height
        /// write. A present Width with a missing Height is written before the center fallback.
        /// </summary>
        void SetNodeBounds (object dataItem, Rect bounds)
        {
            try
            {
                adding = true;

                if (!(SetPropertyValue(dataItem, "Width", bounds.Width) &&
                    SetPropertyValue(dataItem, "Height", bounds.Height)))
                {
                    var center = Utilities.Center(bounds);
                    SetPropertyValue(dataItem, "X", center.X);
                    SetPropertyValue(dataItem, "Y", center.Y);
                    return;
                }

                SetPropertyValue(dataItem, "X", bounds.X);
                SetPropertyValue(dataItem, "Y", bounds.Y);
            }
            finally
            {
                adding = false;
            }
        }

		/// <summary>
		/// Determines the bounds of the node that represents a data item.
		/// </summary>
		Rect GetNodeBounds(object item)
        {
            if (ResolveNodePosition != null)
                return ResolveNodePosition(item);

            // Missing X or Y falls back to grid placement. Missing Width or Height centers a
            // DefaultNodeSize rectangle on (X, Y). GetDoubleValue converts any numeric type.
            var x = GetDoubleValue(item, "X");
            if (double.IsNaN(x))
                return ComputeNewNodeArea();

            var y = GetDoubleValue(item, "Y");
            if (double.IsNaN(y))
                return ComputeNewNodeArea();

            var width = GetDoubleValue(item, "Width");
            if (double.IsNaN(width))
                return CreateNodeRect(x, y);

            var height = GetDoubleValue(item, "Height");
            if (double.IsNaN(height))
                return CreateNodeRect(x, y);

            // With all four values present, X and Y are the top-left corner: X=5, Y=8, Width=40,
            // Height=20 gives the rectangle from (5, 8) to (45, 28).
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Places nodes on a square grid of floor(sqrt(NodesSource.Count)) columns spread over the
        /// diagram Bounds, using the count of registered wrappers as the cell index. With 10 items
        /// the grid has 3 columns, and the fifth item (index 4) lands in column 1, row 1, at
        /// Bounds.Left + Bounds.Width/3, Bounds.Top + Bounds.Height/3. Indexes of size squared and
        /// above continue in rows below Bounds. With 0 items size is 0 and the integer % throws
        /// DivideByZeroException.
        /// </summary>
        Rect ComputeNewNodeArea()
        {
            var size = (int)Math.Sqrt(NodesSource.Count);
            var x = vnodeCache.Count % size;
            var y = vnodeCache.Count / size;
            var cellWidth = Bounds.Width / size;
            var cellHeight = Bounds.Height / size;
            var nodeX = x * cellWidth + Bounds.Left;
            var nodeY = y * cellHeight + Bounds.Top;
            return new Rect(new Point(nodeX, nodeY), DefaultNodeSize);
        }

        /// <summary>
        /// Centers a DefaultNodeSize rectangle on (x, y); with a 40 by 20 default, (100, 50) gives
        /// a rectangle at (80, 40) sized 40 by 20.
        /// </summary>
        Rect CreateNodeRect(double x, double y)
		{
            return new Rect(x - DefaultNodeSize.Width / 2, y - DefaultNodeSize.Height / 2,
                DefaultNodeSize.Width, DefaultNodeSize.Height);
        }

        /// <summary>
        /// Lazy filter over all wrappers by their cached bounds. It yields wrappers whether or not
        /// they are realized, and AddNode skips those already realized.
        /// </summary>
        IEnumerable<VirtualNode> GetNodesInViewport()
        {
            var view = this.Viewport;
            foreach (var vnode in vnodes)
                if (Utilities.Intersects(view, vnode.bounds))
                    yield return vnode;
        }

        /// <summary>
        /// Same filter for links, using each wrapper's Bounds.
        /// </summary>
        IEnumerable<VirtualLink> GetLinksInViewport()
        {
            var view = this.Viewport;
            foreach (var vlink in vlinks)
                if (Utilities.Intersects(view, vlink.Bounds))
                    yield return vlink;
        }
        
        /// <summary>
        /// Yields the wrappers of diagram items whose current bounds do not meet the viewport,
        /// which UpdateViewportProperty then recycles. Items is copied first because the caller
        /// removes items while this lazy loop runs. Pooled or foreign items carry no VirtualItem Id
        /// and yield null, which RemoveItem ignores.
        /// </summary>
        IEnumerable<VirtualItem> GetItemsInViewport()
        {
            var view = this.Viewport;
            foreach (DiagramItem item in new List<DiagramItem>(Items))
            {
                var bounds = item.GetBounds();
                if (!Utilities.Intersects(view, bounds))
                    yield return item.Id as VirtualItem;
            }
        }

        /// <summary>
        /// The scroll content presenter whose ScrollViewer the four scroll properties are currently
        /// bound to.
        /// </summary>
        ScrollContentPresenter isScp;

        /// <summary>
        /// Rebinds the scroll properties only when ScrollOwner differs from the last value seen;
        /// otherwise the call returns without effect.
        /// </summary>
        void isScp_Changed (object sender, object e)
        {
            var newValue = ScrollOwner;
            if (isScp == newValue)
                return;

            if (isScp != null)
                ClearScrollOwner(isScp);

            if (newValue != null)
                LinkScrollOwner(newValue);

            isScp = newValue;
        }

        private void LinkScrollOwner(ScrollContentPresenter newValue)
        {
            // Binds each scroll property to the same-named property of the presenter's
            // ScrollViewer, so every scroll or resize runs UpdateViewportProperty through the
            // registered callback.
            SetBinding(HorizontalOffsetProperty, new Binding { Path = new PropertyPath("HorizontalOffset"), Source = newValue.ScrollOwner });
            SetBinding(VerticalOffsetProperty, new Binding { Path = new PropertyPath("VerticalOffset"), Source = newValue.ScrollOwner });
            SetBinding(ViewportWidthProperty, new Binding { Path = new PropertyPath("ViewportWidth"), Source = newValue.ScrollOwner });
            SetBinding(ViewportHeightProperty, new Binding { Path = new PropertyPath("ViewportHeight"), Source = newValue.ScrollOwner });
        }

        private void ClearScrollOwner(ScrollContentPresenter isScp)
        {
            // Clearing the bindings returns the four properties to their 0 default, which raises
            // the viewport callback for each value that was nonzero.
            ClearValue(HorizontalOffsetProperty);
            ClearValue(VerticalOffsetProperty);
            ClearValue(ViewportWidthProperty);
            ClearValue(ViewportHeightProperty);
        }

        /// <summary>
        /// Normally supplied by the binding in LinkScrollOwner; setting it locally replaces that
        /// binding.
        /// </summary>
        [Category("Layout"), Description("Gets or sets the horizontal offset of the scrolled diagram.")]
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Identifies the HorizontalOffset dependency property.
        /// </summary>
        public static DependencyProperty HorizontalOffsetProperty;

        [Category("Layout"), Description("Gets or sets the vertical offset of the scrolled diagram.")]
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Identifies the VerticalOffset dependency property.
        /// </summary>
        public static DependencyProperty VerticalOffsetProperty;

        [Category("Layout"), Description("Gets or sets the width of the diagram viewport.")]
        public double ViewportWidth
		{
            get { return (double)GetValue(ViewportWidthProperty); }
            set { SetValue(ViewportWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the ViewportWidth dependency property.
        /// </summary>
        public static DependencyProperty ViewportWidthProperty;

        [Category("Layout"), Description("Gets or sets the height of the diagram viewport.")]
        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            set { SetValue(ViewportHeightProperty, value); }
        }

        /// <summary>
        /// Identifies the ViewportHeight dependency property.
        /// </summary>
        public static DependencyProperty ViewportHeightProperty;

        static void UpdateViewportProperty (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((VirtualizingDiagram)d).UpdateViewportProperty();
        }

        /// <summary>
        /// Realization pass. The startup timer is stopped first. Items outside the viewport are
        /// recycled before new ones are created, which lets CreateNode and CreateLink reuse the
        /// visuals just pooled. Nodes are realized before links so that AddLink finds the endpoint
        /// nodes instantiated and can attach to them.
        /// </summary>
        void UpdateViewportProperty ()
        {
			if (scrollViewTimer != null)
			{
				scrollViewTimer.Stop();
				scrollViewTimer = null;
			}

			foreach (var vitem in GetItemsInViewport())
				RemoveItem(vitem);

			foreach (var vnode in GetNodesInViewport())
				AddNode(vnode);

			foreach (var vlink in GetLinksInViewport())
				AddLink(vlink);
		}
        
        /// <summary>
        /// Recycles every realized node and link, then realizes the visible ones again. Each
        /// visible item passes through creation, binding and a new Realized event.
        /// </summary>
        internal void UpdateTemplates ()
        {
            foreach (var vnode in vnodes)
            {
                RemoveItem(vnode);
            }

            foreach (var vlink in vlinks)
            {
                RemoveItem(vlink);
            }

            foreach (var vnode in GetNodesInViewport())
                AddNode(vnode);

            foreach (var vlink in GetLinksInViewport())
                AddLink(vlink);
        }

        void AddNode (VirtualNode vnode)
            => AddNode(vnode, null);

        /// <summary>
        /// Gives a wrapper a visual, or returns if it already has one. newNode is supplied when
        /// OnNodeCreated adopts a node drawn by the user; otherwise CreateNode takes one from the
        /// pool or makes a new one. Id points back to the wrapper so that GetDataItem and the event
        /// overrides can reach the data.
        /// </summary>
        void AddNode(VirtualNode vnode, DiagramNode newNode)
        {
            if (vnode.instantiated != null)
                return;

            vnode.instantiated = newNode ?? CreateNode(vnode);
            vnode.instantiated.Id = vnode;
            vnode.instantiated.DataContext = vnode.data;

            if (vnode.instantiated is ShapeNode shape)
            {
                // OneWay or TwoWay binds Text to the data item's Text with that mode; OneTime
                // copies the value once by reflection.
                if (BindingMode != BindingMode.OneTime)
                {
                    shape.SetBinding(ShapeNode.TextProperty, new Binding {
                        Path = new PropertyPath("Text"),
                        Source = vnode.data,
                        Mode = BindingMode
                    });
                }
                else
                    shape.Text = GetStringValue(vnode.data, "Text");
            }

            // Restores the selection saved by RemoveItem, so selection survives scrolling an item
            // out of view and back.
            if (vnode.instantiated.Selected != vnode.selected)
                vnode.instantiated.Selected = vnode.selected;

            // Raised on every realization, including reuse of pooled visuals, so NodeRealized
            // handlers can run many times for the same data item.
            RaiseRealized(vnode.instantiated, vnode.data);
        }

        void AddLink(VirtualLink vlink)
        {
            AddLink(vlink, null);
        }

        /// <summary>
        /// Realizes a link wrapper if needed and attaches it to whichever endpoint nodes are
        /// realized. connect records whether anything changed, so repeated passes over an unchanged
        /// link skip UpdateLink and the Realized event. FromVirtualNode and ToVirtualNode are both
        /// dereferenced, so both ends must be set when this runs.
        /// </summary>
        void AddLink(VirtualLink vlink, DiagramLink newLink)
        {
            bool connect = false;
            if (vlink.instantiated == null)
            {
                vlink.instantiated = newLink ?? CreateLink(vlink);
                vlink.instantiated.Id = vlink;
                vlink.instantiated.DataContext = vlink.data;

                if (BindingMode != BindingMode.OneTime)
                {
                    vlink.instantiated.SetBinding(DiagramLink.TextProperty, new Binding
                    {
                        Path = new PropertyPath("Text"),
                        Source = vlink.data,
                        Mode = BindingMode
                    });
                }
                else
                    vlink.instantiated.Text = GetStringValue(vlink.data, "Text");

                if (vlink.instantiated.Selected != vlink.selected)
                    vlink.instantiated.Selected = vlink.selected;

                connect = true;
            }

            // An endpoint node that is not realized leaves Origin or Destination as it was; a
            // later pass attaches it once that node is realized.
            var fromNode = vlink.FromVirtualNode.instantiated;
            if (fromNode != null && fromNode != vlink.instantiated.Origin)
            {
                vlink.instantiated.Origin = fromNode;
                connect = true;
            }

            var toNode = vlink.ToVirtualNode.instantiated;
            if (toNode != null && toNode != vlink.instantiated.Destination)
            {
                vlink.instantiated.Destination = toNode;
                connect = true;
            }

            if (connect)
            {
                vlink.instantiated.UpdateLink();
                RaiseRealized(vlink.instantiated, vlink.data);
            }
        }

        /// <summary>
        /// Prefers the most recently pooled node, moved to the wrapper's bounds and made visible
        /// again. Otherwise InstantiateNode, if set, builds the node from the data item. Neither
        /// this method nor AddNode assigns vnode.bounds to that node, so the delegate must place
        /// it. The fallback shape node gets the wrapper's bounds from the factory call.
        /// </summary>
        DiagramNode CreateNode(VirtualNode vnode)
        {
            var count = freeNodePool.Count;
            var minCount = 0;
            while (count > minCount)
            {
                var result = freeNodePool.Pop();
				result.Bounds = vnode.bounds;
                result.Visible = true;
                return result;
            }

            if (InstantiateNode != null)
                return InstantiateNode(vnode.data);

            return Factory.CreateShapeNode(vnode.bounds);
        }

        /// <summary>
        /// Pooled links are repositioned between the centers of the endpoint wrappers' cached
        /// bounds, whether or not those nodes are realized. The same centers seed the
        /// factory-created fallback.
        /// </summary>
        DiagramLink CreateLink(VirtualLink vlink)
        {
            var count = freeLinkPool.Count;
            var minCount = 0;
            while (count > minCount)
            {
                var link = freeLinkPool.Pop();
                link.StartPoint = Utilities.Center(vlink.FromVirtualNode.bounds);
                link.EndPoint = Utilities.Center(vlink.ToVirtualNode.bounds);
                link.UpdateFromPoints();
                link.Visible = true;
                return link;
            }

            if (InstantiateLink != null)
                return InstantiateLink(vlink.data);

            var result = Factory.CreateDiagramLink(Utilities.Center(vlink.FromVirtualNode.bounds), Utilities.Center(vlink.ToVirtualNode.bounds));
            return result;
        }

        /// <summary>
        /// Returns a visual to the pool or the diagram and unbinds it from its wrapper. Selection
        /// is saved first, and a node's links are moved to Dummy so that no link keeps a recycled
        /// node as an end. The Text binding is cleared so a reused visual drops the old item's
        /// text. Id and instantiated are cleared last, leaving the wrapper registered for a later
        /// AddNode or AddLink; null and unrealized wrappers are ignored.
        /// </summary>
        void RemoveItem(VirtualItem item)
        {
            if (item is VirtualNode item1 && item1.instantiated != null)
            {
                item1.selected = item1.instantiated.Selected;
                RemoveNodeFromDiagram(item1.instantiated);
                ((DependencyObject)item1.instantiated).ClearValue(ShapeNode.TextProperty);
                item1.instantiated.Id = null;
                RemoveNode(item1.instantiated);
                item1.instantiated = null;
            }

            if (item is VirtualLink && (item as VirtualLink).instantiated != null)
            {
                var vlink = item as VirtualLink;
                vlink.selected = vlink.instantiated.Selected;
                ((DependencyObject)vlink.instantiated).ClearValue(DiagramLink.TextProperty);
                vlink.instantiated.Id = null;
                RemoveLink(vlink.instantiated);
                vlink.instantiated = null;
            }
        }

        /// <summary>
        /// Keeps up to VisualCacheSize hidden nodes for reuse (60 by default) and removes any
        /// beyond that from Nodes. A pooled node stays in Nodes with Visible false.
        /// </summary>
        void RemoveNode (DiagramNode node)
        {
            var count = freeNodePool.Count;
            var maxCount = VisualCacheSize;
            if (count < maxCount)
            {
                freeNodePool.Push(node);
                node.Visible = false;
            }
            else
            {
                Nodes.Remove(node);
            }
        }

        /// <summary>
        /// Same limit, counted separately for links. Pooled links get Dummy at both ends so they no
        /// longer follow any real node.
        /// </summary>
        void RemoveLink (DiagramLink link)
        {
            var count = freeLinkPool.Count;
            var maxCount = VisualCacheSize;
            if (count < maxCount)
            {
                freeLinkPool.Push(link);
                link.Visible = false;
                link.Origin = Dummy;
                link.Destination = Dummy;
            }
            else
            {
                Links.Remove(link);
            }
        }
        
        /// <summary>
        /// Moves each end of a link that touches the node onto Dummy while keeping the link's drawn
        /// path. The control points are copied before the ends change and put back afterwards.
        /// </summary>
        void RemoveNodeFromDiagram(DiagramNode node)
        {
            foreach (var link in node.GetAllLinks())
            {
                var points = Utilities.Copy(link.ControlPoints);
                if (link.Origin == node)
                    link.Origin = Dummy;

                if (link.Destination == node)
                    link.Destination = Dummy;

                link.ControlPoints = points;
                link.UpdateFromPoints();
            }
        }

        /// <summary>
        /// Occurs when an actual DiagramLink instance is created to represent a data item from the LinksSource collection.
        /// </summary>
        [Category("Links"), Description("Raised when an actual DiagramLink instance is created to represent a data item from LinksSource.")]
        public event EventHandler<VirtualLinkEventArgs> LinkRealized;

        /// <summary>
        /// Occurs when an actual DiagramNode instance is created to represent a data item from the NodesSource collection.
        /// </summary>
        [Category("Nodes"), Description("Raised when an actual DiagramNode instance is created to represent a data item from NodesSource.")]
        public event EventHandler<VirtualNodeEventArgs> NodeRealized;
        
        /// <summary>
        /// Raises the NodeRealized event.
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
        /// Raises the NodeRealized event of the diagram when an element has been bound to a data item.
        /// </summary>
        public void RaiseRealized(DiagramItem item, object dataItem)
        {
            // Dispatches on the visual's type; other DiagramItem kinds raise neither event.
            if (item is DiagramNode)
                OnNodeRealized(new VirtualNodeEventArgs(item as DiagramNode, dataItem));

            if (item is DiagramLink)
                OnLinkRealized(new VirtualLinkEventArgs(item as DiagramLink, dataItem));
        }

        /// <summary>
        /// Gets the data element that a diagram node represents.
        /// </summary>
        public object GetDataItem(DiagramItem diagramItem)
        {
            // Visuals that are pooled or were never bound have no VirtualItem Id and give null.
            var item = diagramItem.Id as VirtualItem;
            if (item == null)
                return null;
            return item.data;
        }

        /// <summary>
        /// Gets the node that represents a data element.
        /// </summary>
        public DiagramNode GetDiagramNode(object dataItem)
        {
            // Returns null both for an unknown data item and for a known one that currently has no
            // realized node.
            if (!vnodeCache.ContainsKey(dataItem))
                return null;

            return vnodeCache[dataItem].instantiated;
        }

        /// <summary>
        /// Gets the link that represents a data element.
        /// </summary>
        public DiagramLink GetDiagramLink(object dataItem)
        {
            // Same rule as GetDiagramNode for links.
            if (!vlinkCache.ContainsKey(dataItem))
                return null;

            return vlinkCache[dataItem].instantiated;
        }

        /// <summary>
        /// Raises the NodeDeleting event.
        /// </summary>
        protected override void OnNodeDeleting(NodeValidationEventArgs e)
        {
            // The base handlers may cancel the deletion; only a deletion that goes ahead moves the
            // node's links onto Dummy.
            base.OnNodeDeleting(e);

            if (e.Cancel)
                return;

            RemoveNodeFromDiagram(e.Node);
        }

        /// <summary>
        /// Raises the NodeDeleted event.
        /// </summary>
        protected override void OnNodeDeleted(NodeEventArgs e)
        {
            // The wrapper loses its visual before the data item is removed. The Remove
            // notification that TwoWay mode triggers therefore finds nothing to recycle and only
            // unregisters the wrapper. In other modes the wrapper stays registered, and a later
            // viewport pass can realize the item again with a new visual.
            base.OnNodeDeleted(e);
            var vnode = e.Node.Id as VirtualNode;
            if (vnode == null)
                return;

            vnode.instantiated = null;

            if (BindingMode == BindingMode.TwoWay)
                NodesSource.Remove(vnode.data);
        }

        /// <summary>
        /// Raises the LinkDeleted event.
        /// </summary>
        protected override void OnLinkDeleted(LinkEventArgs e)
        {
            // Same sequence for links, removing the data item from LinksSource in TwoWay mode.
            base.OnLinkDeleted(e);
            var vlink = e.Link.Id as VirtualLink;
            if (vlink == null)
                return;

            vlink.instantiated = null;

            if (BindingMode == BindingMode.TwoWay)
                LinksSource.Remove(vlink.data);
        }
        
        /// <summary>
        /// Raises the NodeCreated event.
        /// </summary>
        protected override void OnNodeCreated(NodeEventArgs e)
        {
            // In TwoWay mode a node drawn by the user gets a data item from InstantiateNodeData.
            // The item is added to NodesSource under the adding flag, so the collection handler
            // only subscribes to it, and the wrapper is made here instead. AddNode adopts the
            // drawn node rather than creating one. SetNodeBounds then replaces the bounds AddItem
            // derived from the fresh data with the node's actual bounds. Without
            // InstantiateNodeData the node stays unbound.
            if (BindingMode == BindingMode.TwoWay)
            {
                if (InstantiateNodeData != null)
                {
                    var newdata = InstantiateNodeData(e.Node);
                    try
                    {
                        adding = true;
                        NodesSource.Add(newdata);
                    }
                    finally
                    {
                        adding = false;
                    }
                    var vnode = AddItem(newdata);
                    AddNode(vnode, e.Node);
                    SetNodeBounds(newdata, vnode.bounds = e.Node.Bounds);
                }
            }

            base.OnNodeCreated(e);
        }

        /// <summary>
        /// Raises the LinkCreated event.
        /// </summary>
        protected override void OnLinkCreated(LinkEventArgs e)
        {
            // Unlike OnNodeCreated, the base event is raised before the data item exists. AddLink
            // resolves endpoints from the new data, and any that differ from the drawn link's
            // nodes are replaced and written back under the adding flag. The final AddLink adopts
            // e.Link as the visual.
            base.OnLinkCreated(e);

            if (BindingMode == BindingMode.TwoWay)
            {
                if (InstantiateLinkData != null)
                {
                    var newdata = InstantiateLinkData(e.Link);
                    try
                    {
                        adding = true;
                        LinksSource.Add(newdata);
                    }
                    finally
                    {
                        adding = false;
                    }
                    var vlink = AddLink(newdata);
                    if (vlink != null)
                    {
                        try
                        {
                            adding = true;
                            if (vlink.FromVirtualNode != e.Link.Origin.Id && e.Link.Origin.Id != null)
                            {
                                vlink.FromVirtualNode = e.Link.Origin.Id as VirtualNode;
                                SetPropertyValue(vlink.data, "FromVirtualNode", vlink.FromVirtualNode.data);
                            }

                            if (vlink.ToVirtualNode != e.Link.Destination.Id && e.Link.Destination.Id != null)
                            {
                                vlink.ToVirtualNode = e.Link.Destination.Id as VirtualNode;
                                SetPropertyValue(vlink.data, "ToVirtualNode", vlink.ToVirtualNode.data);
                            }
                        }
                        finally
                        {
                            adding = false;
                        }

                        AddLink(vlink, e.Link);
                    }
                }
            }
        }

        /// <summary>
        /// Plain property, read when a source is assigned to decide whether handlers are attached,
        /// so changing it later does not rewire an existing source. It also sets the mode of the
        /// Text bindings, and the Modified, Deleted and Created overrides write back only when it
        /// is TwoWay.
        /// </summary>
        [Category("Data"), Description("Gets or sets a value that indicates the direction of the data flow in the binding.")]
        public BindingMode BindingMode { get; set; } = Windows.UI.Xaml.Data.BindingMode.OneWay;

        /// <summary>
        /// Stores a method that creates the node that will visualize a data element from the NodesSource property.
        /// </summary>
        public InstantiateNode InstantiateNode { get; set; }

        /// <summary>
        /// Represents a method that creates the link that will visualize a data element from the LinksSource property.
        /// </summary>
        public InstantiateLink InstantiateLink { get; set; }

		/// <summary>
		/// Stores a method that determines the position of a node representing a data element, when 
		/// the data element does not contain position information.
		/// </summary>
		public ResolveNodePosition ResolveNodePosition { get; set; }

		/// <summary>
		/// Stores a method that creates a default data item for a node that was added by the user.
		/// </summary>
		public InstantiateNodeData InstantiateNodeData { get; set; }

		/// <summary>
		/// Stores a method that creates a default data item for a link that was added by the user.
		/// </summary>
		public InstantiateLinkData InstantiateLinkData { get; set; }

		/// <summary>
		/// Gets or sets the size of the cache storing actual nodes and links that will be reused for displaying new data elements while scrolling.
		/// </summary>
		[Category ("Behavior"), Description ("Gets or sets the size of the cache storing actual nodes and links that will be reused for displaying new data elements while scrolling.")]
		public int VisualCacheSize { get; set; } = 60;

		/// <summary>
		/// Live lists, not copies; callers see wrappers added and removed as the sources change.
		/// </summary>
		internal List<VirtualNode> VirtualNodes { get { return vnodes; } }
        internal List<VirtualLink> VirtualLinks { get { return vlinks; } }

        /// <summary>
        /// Gets or sets the default node size used when data elements do not contain Width and Height properties.
        /// </summary>
        [Category("Appearance"), Description("Gets or sets the default node size used when data elements do not contain Width and Height properties.")]
        public Size DefaultNodeSize { get { return defaultNodeSize; } set { defaultNodeSize = value; } }
        /// <summary>
        /// A 0 by 0 Size until set, so fallback nodes start as empty rectangles.
        /// </summary>
        Size defaultNodeSize;

        /// <summary>
        /// Runs the delayed first realization pass; UpdateViewportProperty stops and discards the
        /// timer.
        /// </summary>
        void scrollViewTimer_Complete_Idle (IdleDispatchedHandlerArgs e)
        {
			UpdateViewportProperty();
        }
    }


}
