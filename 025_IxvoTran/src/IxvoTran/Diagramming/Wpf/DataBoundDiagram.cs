/*
 * Mirrors two bound data collections, one of nodes and one of links, into a diagram. It keeps a
 * lightweight record for every data item and creates real diagram nodes and links only for records
 * whose bounds meet a given rectangle. Records live in lists for rectangle scans and in
 * dictionaries keyed by the data object for lookups. RealizeItemsInRect materializes the records
 * inside a rectangle, and RemoveItemsInRect dematerializes items outside it, pushing their visuals
 * onto reuse stacks capped by VisualCacheSize. Collection and property notifications carry data
 * changes into records and visuals; in TwoWay mode the diagram's create, modify, delete and
 * container events are written back into the data by reflection, with two flags suppressing the
 * resulting echoes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Provides virtualized item representation while only the visible part of the document is rendered.
	/// </summary>
	public class DataBoundDiagram : Diagram
	{
		/// <summary>
		/// Constructs an instance of DataBoundDiagram.
		/// </summary>
		public DataBoundDiagram()
		{
			// virtualNodes keeps records in insertion order for linear rectangle scans, while
			// nodeTableForVirtual maps each data object to its record, so lookups and duplicate
			// checks follow the data object's equality.
			virtualNodes = new List<NodeItem>();
			nodeTableForVirtual = new Dictionary<object, NodeItem>();

			virtualLinks = new List<LinkItem>();
			linkTableForVirtual = new Dictionary<object, LinkItem>();

			DefaultNodeSize = new Size(20, 20);
			VisualCacheSize = 100;

			// Recycled node visuals are stacked per concrete visual type; recycled link visuals
			// share a single stack.
			nodeListsByType = new Dictionary<Type, Stack<DiagramNode>>();
			linkListsByType = new Stack<DiagramLink>();
			AutoResize = AutoResize.None;
			BindingMode = BindingMode.OneWay;
			isVirtual = true;
		}

		/// <summary>
		/// Identifies the NodesSource dependency property.
		/// </summary>
		public static DependencyProperty NodesSourceProperty =
			DependencyProperty.Register(ResourceStrings.GetString(36212), typeof(IList), typeof(DataBoundDiagram),
			new PropertyMetadata(null, new PropertyChangedCallback(OnNodesSourcePropertyChanged)));

		/// <summary>
		/// Identifies the LinksSource dependency property.
		/// </summary>
		public static DependencyProperty LinksSourceProperty =
			DependencyProperty.Register(ResourceStrings.GetString(36224), typeof(IList), typeof(DataBoundDiagram),
			new PropertyMetadata(null, new PropertyChangedCallback(OnLinksSourcePropertyChanged)));

		/// <summary>
		/// Identifies the NodeStyleSelector dependency property.
		/// </summary>
		public static DependencyProperty NodeStyleSelectorProperty =
			DependencyProperty.Register(
				ResourceStrings.GetString(36287),
				typeof(StyleSelector),
				typeof(DataBoundDiagram));

		/// <summary>
		/// Gets or sets a collection whose elements will be rendered as nodes in the diagram.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets a collection whose elements will be rendered as nodes in the diagram.")]
		public IList NodesSource
		{
			get { return (IList)GetValue(NodesSourceProperty); }
			set { SetValue(NodesSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets a collection whose elements will be rendered as links in the diagram.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets a collection whose elements will be rendered as links in the diagram.")]
		public IList LinksSource
		{
			get { return (IList)GetValue(LinksSourceProperty); }
			set { SetValue(LinksSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets custom style-selection logic that can be applied to each node.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets custom style-selection logic that can be applied to each node.")]
		public StyleSelector NodeStyleSelector
		{
			get { return (StyleSelector)GetValue(NodeStyleSelectorProperty); }
			set { SetValue(NodeStyleSelectorProperty, value); }
		}

		/// <summary>
		/// The old and new values are cast to INotifyCollectionChanged, so a NodesSource that does
		/// not implement it makes this cast throw; null is allowed on either side.
		/// </summary>
		private static void OnNodesSourcePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
			DataBoundDiagram diagram = (DataBoundDiagram)source;
			diagram.OnNodesCollChanged((INotifyCollectionChanged)args.OldValue,
				(INotifyCollectionChanged)args.NewValue);
		}

		/// <summary>
		/// Set around container Add and Remove calls made by this class, so OnContainerChildAdded
		/// and OnContainerChildRemoved do not write those changes back into the data.
		/// </summary>
		bool fromDataAction;

		/// <summary>
		/// Set while this class writes to data items or source collections, so the PropertyChanged
		/// and CollectionChanged notifications this produces are ignored instead of being applied a
		/// second time.
		/// </summary>
		bool fromDiagramRead;

		/// <summary>
		/// Order matters: handlers are detached from the old list and every node record and visual
		/// is cleared before the new list is subscribed and registered. OneTime only takes a
		/// snapshot and never subscribes.
		/// </summary>
		private void OnNodesCollChanged(INotifyCollectionChanged oldValue, INotifyCollectionChanged newValue)
		{
			if (oldValue != null)
			{
				if (BindingMode != BindingMode.OneTime)
				{
					Unsubscribe(oldValue as IList, OnDataNodePropertyChanged);
					oldValue.CollectionChanged -= OnDataNodesChanged;
				}

				ResetNodes();
			}

			if (newValue != null)
			{
				if (BindingMode != BindingMode.OneTime)
				{
					newValue.CollectionChanged += OnDataNodesChanged;
					Subscribe(newValue as IList, OnDataNodePropertyChanged);
				}

				// Reads the property rather than newValue; both refer to the same collection once
				// the callback runs.
				AddNodes(NodesSource);
			}
		}

		void OnDataNodesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Reset carries no item list, so handlers are removed from every tracked data object
			// instead. Removing a handler that was never attached leaves the event unchanged.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				Unsubscribe(nodeTableForVirtual.Keys.ToList(), OnDataNodePropertyChanged);
				ResetNodes();
			}
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				// During OnNodeCreated the record is created there with the user's visual, so it
				// is skipped here; the new item is still subscribed.
				if (!fromDiagramRead)
					AddNodes(e.NewItems);

				Subscribe(e.NewItems, OnDataNodePropertyChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				// RemoveNodes indexes the table directly, so every removed item must already have
				// a record.
				RemoveNodes(e.OldItems);

				Unsubscribe(e.OldItems, OnDataNodePropertyChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				// Replace is handled as a removal of the old items followed by an addition of the
				// new ones.
				Unsubscribe(e.OldItems, OnDataNodePropertyChanged);
				RemoveNodes(e.OldItems);
				AddNodes(e.NewItems);
				Subscribe(e.NewItems, OnDataNodePropertyChanged);
			}
		}

		/// <summary>
		/// DeleteCachedItems repoints every link at Dummy before the nodes are cleared, so the
		/// links keep their shape without referring to removed nodes. Clearing nodeListsByType
		/// discards the recycled visuals as well.
		/// </summary>
		private void ResetNodes()
		{
			foreach (DiagramNode node in Nodes)
				DeleteCachedItems(node);
			Nodes.Clear();
			virtualNodes.Clear();
			nodeTableForVirtual.Clear();
			nodeListsByType.Clear();
		}

		/// <summary>
		/// Link visuals own no node references that need clearing first, so the link collections
		/// are simply emptied.
		/// </summary>
		private void ResetLinks()
		{
			Links.Clear();
			virtualLinks.Clear();
			linkTableForVirtual.Clear();
			linkListsByType.Clear();
		}

		/// <summary>
		/// Items that do not implement INotifyPropertyChanged are skipped, so they never receive
		/// property updates.
		/// </summary>
		private void Subscribe(IList items, PropertyChangedEventHandler handler)
		{
			foreach (object item in items)
				if (item is INotifyPropertyChanged)
					((INotifyPropertyChanged)item).PropertyChanged += handler;
		}

		private void Unsubscribe(IList items, PropertyChangedEventHandler handler)
		{
			foreach (object item in items)
				if (item is INotifyPropertyChanged)
					((INotifyPropertyChanged)item).PropertyChanged -= handler;
		}

		/// <summary>
		/// Ignores objects without a record and changes caused by this class's own writes.
		/// Position-related property names recompute the bounds, and the parent property name moves
		/// the node to its new container.
		/// </summary>
		private void OnDataNodePropertyChanged(object dataNode, PropertyChangedEventArgs args)
		{
			if (!nodeTableForVirtual.ContainsKey(dataNode))
				return;
			if (fromDiagramRead)
				return;

			// Update bounds
			if (args.PropertyName == ResourceStrings.GetString(35443) || args.PropertyName == ResourceStrings.GetString(35441) ||
				args.PropertyName == ResourceStrings.GetString(35447) || args.PropertyName == ResourceStrings.GetString(35449))
			{
				// The new bounds are tested against LastViewport. A visible visual is moved; a
				// visual that has left the viewport is recycled; a record without a visual that
				// now enters the viewport is materialized.
				NodeItem virtualNode = nodeTableForVirtual[dataNode];
				Rect newBounds = ResolveBounds(dataNode);
				virtualNode.Bounds = newBounds;
				if (virtualNode.node != null)
				{
					// node is materialized but needs to be moved offscreen
					if (LastViewport.IntersectsWith(newBounds))
						virtualNode.node.Bounds = newBounds;
					else
						DematerializeNode(virtualNode);
				}
				else if (LastViewport.IntersectsWith(newBounds))
				{
					// node should be materialized but wasn't in viewport
					MaterializeNode(virtualNode);
				}
			}

			// Update parent container
			if (args.PropertyName == ResourceStrings.GetString(35426))
			{
				// The old container is detached first. For a ContainerNode parent, fromDataAction
				// stops OnContainerChildRemoved from writing a null parent back into the data that
				// just changed; other parents use attachment, so Detach is called instead.
				NodeItem virtualNode = nodeTableForVirtual[dataNode];

				// detach if needed
				if ((virtualNode.node != null) && (virtualNode.Container != null))
				{
					ContainerNode parent = virtualNode.Container.node as ContainerNode;
					if (parent != null)
					{
						fromDataAction = true;
						parent.Remove(virtualNode.node);
						fromDataAction = false;
					}
					else
						virtualNode.node.Detach();
				}

				// attach to new parent
				object parentDataNode = ResolveParent(dataNode);
				if (parentDataNode != null)
				{
					// AddNodes returns the parent's existing record, or registers the parent if it
					// is not tracked yet.
					NodeItem parentVirtualNode = AddNodes(parentDataNode);
					virtualNode.Container = parentVirtualNode;
				}
				else
					virtualNode.Container = null;

				// The visual already exists, so MaterializeNode skips creation and only performs
				// the container step that attaches the node to its new parent.
				if (virtualNode.node != null)
					MaterializeNode(virtualNode);
			}
		}

		/// <summary>
		/// Resolves the new endpoint data object and registers it as a node if needed. The link
		/// visual is updated only when both the visual and the new endpoint record exist.
		/// </summary>
		private void OnDataLinkPropertyChanged(object dataLink, PropertyChangedEventArgs args)
		{
			if (!linkTableForVirtual.ContainsKey(dataLink))
				return;
			if (fromDiagramRead)
				return;

			LinkItem virtualLink = linkTableForVirtual[dataLink];

			// origin
			if (args.PropertyName == ResourceStrings.GetString(35504))
			{
				// An untracked origin is registered as in AddLinks; a null origin leaves Origin null.
				NodeItem originVNode = AddNodes(GetProperty(dataLink, ResourceStrings.GetString(35504)));
				// When the new origin is null the record's Origin becomes null, but the visual
				// keeps its previous origin node.
				virtualLink.Origin = originVNode;
				if (virtualLink.link != null && originVNode != null)
					virtualLink.link.Origin = originVNode.node;
			}

			// destination
			if (args.PropertyName == ResourceStrings.GetString(34988))
			{
				NodeItem destVNode = AddNodes(GetProperty(dataLink, ResourceStrings.GetString(34988)));
				virtualLink.Destination = destVNode;
				if (virtualLink.link != null && destVNode != null)
					virtualLink.link.Destination = destVNode.node;
			}
		}

		private static void OnLinksSourcePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
			DataBoundDiagram diagram = (DataBoundDiagram)source;
			diagram.OnLinksCollChanged((INotifyCollectionChanged)args.OldValue,
				(INotifyCollectionChanged)args.NewValue);
		}

		/// <summary>
		/// Mirrors OnNodesCollChanged for links: the old list is unsubscribed and reset, then the
		/// new list is subscribed and registered, and OneTime skips every subscription.
		/// </summary>
		private void OnLinksCollChanged(INotifyCollectionChanged oldValue, INotifyCollectionChanged newValue)
		{
			if (oldValue != null)
			{
				if (BindingMode != BindingMode.OneTime)
				{
					Unsubscribe(oldValue as IList, OnDataLinkPropertyChanged);
					oldValue.CollectionChanged -= OnDataLinksChanged;
				}

				ResetLinks();
			}

			if (newValue != null)
			{
				if (BindingMode != BindingMode.OneTime)
				{
					newValue.CollectionChanged += OnDataLinksChanged;
					Subscribe(newValue as IList, OnDataLinkPropertyChanged);
				}

				AddLinks(LinksSource);
			}
		}

		void OnDataLinksChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				// As with nodes, Reset carries no items, so handlers are removed from every
				// tracked link data object.
				Unsubscribe(linkTableForVirtual.Keys.ToList(), OnDataLinkPropertyChanged);
				ResetLinks();
			}
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				// During OnLinkCreated the record is created there together with the existing
				// visual, so the add is skipped here.
				if (!fromDiagramRead)
					AddLinks(e.NewItems);

				Subscribe(e.NewItems, OnDataLinkPropertyChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				// RemoveLinks indexes the table directly, so every removed item must already be
				// tracked.
				RemoveLinks(e.OldItems);

				Unsubscribe(e.OldItems, OnDataLinkPropertyChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				Unsubscribe(e.OldItems, OnDataLinkPropertyChanged);
				RemoveLinks(e.OldItems);
				AddLinks(e.NewItems);
				Subscribe(e.NewItems, OnDataLinkPropertyChanged);
			}
		}

		private void AddNodes(IList items)
		{
			foreach (object item in items)
				AddNodes(item);
		}

		/// <summary>
		/// Returns records for the given data items, nodes first in NodesSource order and then
		/// links in LinksSource order. Items found in neither source are dropped, and matching
		/// items without a record are registered. Both sources are enumerated, so neither may be
		/// null.
		/// </summary>
		internal List<DiagramItem2> GetVirtualItems(IEnumerable<object> items)
		{
			HashSet<object> hashItems = new HashSet<object>(items);
			List<DiagramItem2> result = new List<DiagramItem2>();

			foreach (object n in NodesSource)
			{
				if (hashItems.Contains(n))
					result.Add(AddNodes(n));
			}

			foreach (object l in LinksSource)
			{
				if (hashItems.Contains(l))
					result.Add(AddLinks(l));
			}

			return result;
		}

		/// <summary>
		/// Idempotent: a tracked item returns its existing record, and null returns null. The
		/// record is stored before its parent is resolved, so a parent chain that loops back ends.
		/// For example, with A's parent B and B's parent A, AddNodes(A) registers A and then B, and
		/// B's lookup of A returns A's record.
		/// </summary>
		private NodeItem AddNodes(object dataNode)
		{
			if (dataNode == null)
				return null;

			if (nodeTableForVirtual.ContainsKey(dataNode))
				return nodeTableForVirtual[dataNode];

			NodeItem virtualNode = new NodeItem();
			// Bounds are resolved before the record is stored, so GetDefaultBounds uses the number
			// of earlier records as this item's slot index.
			virtualNode.Bounds = ResolveBounds(dataNode);
			virtualNode.DataItem = dataNode;
			virtualNodes.Add(virtualNode);
			nodeTableForVirtual[dataNode] = virtualNode;

			object dataParentNode = ResolveParent(dataNode);
			if (dataParentNode != null)
			{
				NodeItem virtualParent = AddNodes(dataParentNode);
				virtualNode.Container = virtualParent;
			}

			return virtualNode;
		}

		private void RemoveNodes(IList items)
		{
			foreach (object dataNode in items)
			{
				NodeItem virtualNode = nodeTableForVirtual[dataNode];
				virtualNodes.Remove(virtualNode);
				nodeTableForVirtual.Remove(dataNode);
				DematerializeNode(virtualNode);
			}
		}

		private void AddLinks(IList items)
		{
			foreach (object dataLink in items)
				AddLinks(dataLink);
		}

		/// <summary>
		/// Endpoint data objects are registered as nodes if they are untracked, and null endpoints
		/// leave Origin or Destination null. The link is stored only after both endpoints, so its
		/// endpoint records always exist first. A null dataLink makes ContainsKey throw.
		/// </summary>
		private LinkItem AddLinks(object dataLink)
		{
			if (linkTableForVirtual.ContainsKey(dataLink))
				return linkTableForVirtual[dataLink];

			LinkItem virtualLink = new LinkItem();
			virtualLink.DataItem = dataLink;

			object originDataNode = GetProperty(dataLink, ResourceStrings.GetString(35078));
			NodeItem originVNode = AddNodes(originDataNode);
			virtualLink.Origin = originVNode;

			object destDataNode = GetProperty(dataLink, ResourceStrings.GetString(35311));
			NodeItem destVNode = AddNodes(destDataNode);
			virtualLink.Destination = destVNode;

			virtualLinks.Add(virtualLink);
			linkTableForVirtual[dataLink] = virtualLink;

			return virtualLink;
		}

		/// <summary>
		/// A link must already be tracked to be removed, because the table is indexed directly.
		/// </summary>
		private void RemoveLinks(IList items)
		{
			foreach (object dataLink in items)
			{
				LinkItem virtualLink = linkTableForVirtual[dataLink];
				virtualLinks.Remove(virtualLink);
				linkTableForVirtual.Remove(dataLink);
				DematerializeLink(virtualLink);
			}
		}

		private double GetNumericProperty(object obj, string name)
		{
			object property = GetProperty(obj, name);
			if (property == null)
				return double.NaN;
			// The value is converted to double; only null counts as "missing".
			return Convert.ToDouble(property, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A null value becomes an empty string; a non-string value makes the cast throw.
		/// </summary>
		private string GetStringProperty(object obj, string name)
		{
			object property = GetProperty(obj, name);
			if (property == null)
				return "";
			return (string)property;
		}

		/// <summary>
		/// Looks up a public instance property by name on the object's runtime type. A null object,
		/// a missing property and a null value all return null, so callers cannot tell these cases
		/// apart.
		/// </summary>
		private object GetProperty(object obj, string name)
		{
			if (obj == null)
				return null;

			var info = obj.GetType().GetProperty(name);

			if (info == null)
				return null;

			return info.GetValue(obj, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance, null, null, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns false only when the object is null or has no such property. Otherwise SetValue
		/// runs and true is returned, so a property without a setter or an incompatible value
		/// throws from SetValue.
		/// </summary>
		private bool SetProperty(object obj, string name, object value)
		{
			if (obj == null)
				return false;

			var info = obj.GetType().GetProperty(name);

			if (info == null)
				return false;

			info.SetValue(obj, value, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance, null, null, CultureInfo.InvariantCulture);

			return true;
		}

		/// <summary>
		/// Gets or sets a value that indicates the direction of the data flow in the binding.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets a value that indicates the direction of the data flow in the binding.")]
		public BindingMode BindingMode { get; set; }

		/// <summary>
		/// In TwoWay mode the visual's bounds are copied into the record first and then written to
		/// the data, so later virtualization uses the moved position.
		/// </summary>
		protected override void OnNodeModified(NodeEventArgs e)
		{
			if (BindingMode == BindingMode.TwoWay)
			{
				object dataNode = GetDataItem(e.Node);
				NodeItem virtualNode = e.Node.Id as NodeItem;
				if ((dataNode != null) && (virtualNode != null))
					SetBounds(dataNode, virtualNode.Bounds = e.Node.Bounds);
			}

			base.OnNodeModified(e);
		}

		/// <summary>
		/// For a child removed through the diagram, the data parent and the record's Container are
		/// both cleared; removals flagged by fromDataAction come from this class and are skipped.
		/// </summary>
		protected override void OnContainerChildRemoved(ContainerChildEventArgs e)
		{
			if (BindingMode == BindingMode.TwoWay)
			{
				if (!fromDataAction)
				{
					object dataNode = GetDataItem(e.Node);
					if (dataNode != null)
						SetDataParent(dataNode, null);

					NodeItem virtualNode = e.Node.Id as NodeItem;
					if (virtualNode != null)
						virtualNode.Container = null;
				}
			}

			base.OnContainerChildRemoved(e);
		}

		/// <summary>
		/// For a child added through the diagram, the container's data item becomes the child's
		/// data parent, and the record points at the container's record.
		/// </summary>
		protected override void OnContainerChildAdded(ContainerChildEventArgs e)
		{
			if (BindingMode == BindingMode.TwoWay)
			{
				if (!fromDataAction)
				{
					object dataParent = GetDataItem(e.Container);
					object dataNode = GetDataItem(e.Node);

					if (dataNode != null)
						SetDataParent(dataNode, dataParent);

					NodeItem virtualNode = e.Node.Id as NodeItem;
					if (virtualNode != null)
						virtualNode.Container = e.Container.Id as NodeItem;
				}
			}

			base.OnContainerChildAdded(e);
		}

		/// <summary>
		/// Copies changed endpoints from the visual into the record and the data under
		/// fromDiagramRead, so the resulting PropertyChanged is ignored. An endpoint whose Id is
		/// null is not written.
		/// </summary>
		protected override void OnLinkModified(LinkEventArgs e)
		{
			if (BindingMode == BindingMode.TwoWay)
			{
				LinkItem virtualLink = e.Link.Id as LinkItem;

				if (virtualLink != null)
				{
					try
					{
						fromDiagramRead = true;
						// origin
						if ((virtualLink.Origin != e.Link.Origin.Id) && (e.Link.Origin.Id != null))
						{
							virtualLink.Origin = e.Link.Origin.Id as NodeItem;
							SetProperty(virtualLink.DataItem, ResourceStrings.GetString(36391), virtualLink.Origin.DataItem);
						}

						// destination
						if ((virtualLink.Destination != e.Link.Destination.Id) && (e.Link.Destination.Id != null))
						{
							virtualLink.Destination = e.Link.Destination.Id as NodeItem;
							SetProperty(virtualLink.DataItem, ResourceStrings.GetString(36441), virtualLink.Destination.DataItem);
						}
					}
					finally { fromDiagramRead = false; }
				}
			}

			base.OnLinkModified(e);
		}

		/// <summary>
		/// When the data exposes both width and height properties, the rectangle's top-left and
		/// size are written. Otherwise the center from Utilities.GetCenter is written as the
		/// location. If only the width property exists, the width is still written before the
		/// center.
		/// </summary>
		private void SetBounds(object dataNode, Rect rect)
		{
			try
			{
				fromDiagramRead = true;
				if (SetProperty(dataNode, ResourceStrings.GetString(36589), rect.Width))
				{
					if (SetProperty(dataNode, ResourceStrings.GetString(36637), rect.Height))
					{
						SetProperty(dataNode, ResourceStrings.GetString(36700), rect.X);
						SetProperty(dataNode, ResourceStrings.GetString(36674), rect.Y);
						return;
					}
				}

				Point location = Utilities.GetCenter(rect);
				SetProperty(dataNode, ResourceStrings.GetString(36700), location.X);
				SetProperty(dataNode, ResourceStrings.GetString(36674), location.Y);
			}
			finally { fromDiagramRead = false; }
		}

		/// <summary>
		/// A ResolveNodePosition delegate replaces the property lookup entirely. Without one, a
		/// missing x or y gives a grid slot, and a missing width or height gives a default-size box
		/// centered on (x, y). So x and y act as the top-left when a size is present and as the
		/// center when it is not.
		/// </summary>
		private Rect ResolveBounds(object dataNode)
		{
			if (ResolveNodePosition != null)
				return ResolveNodePosition(dataNode);

			double x = GetNumericProperty(dataNode, ResourceStrings.GetString(36681));
			if (double.IsNaN(x))
				return GetDefaultBounds();

			double y = GetNumericProperty(dataNode, ResourceStrings.GetString(36727));
			if (double.IsNaN(y))
				return GetDefaultBounds();

			double width = GetNumericProperty(dataNode, ResourceStrings.GetString(36725));
			if (double.IsNaN(width))
				return GetCenteredBounds(x, y);

			double height = GetNumericProperty(dataNode, ResourceStrings.GetString(36735));
			if (double.IsNaN(height))
				return GetCenteredBounds(x, y);

			return new Rect(x, y, width, height);
		}

		private Rect GetDefaultBounds()
		{
			// Uses floor(sqrt(count)) columns, with at least one. With 10 source items the grid
			// has 3 columns; the fifth registered record has index 4, so it lands in column 1, row
			// 1, and in Bounds of 300 by 300 at the origin its position is (100, 100).
			int columns = Math.Max(1, (int)Math.Sqrt(NodesSource.Count));
			// The index counts every registered record, including parents and link endpoints that
			// may lie outside NodesSource.
			int index = nodeTableForVirtual.Count;
			int column = index % columns;
			int row = index / columns;
			double x = Bounds.Width / columns * column + Bounds.Left;
			double y = Bounds.Height / columns * row + Bounds.Top;
			return new Rect(new Point(x, y), DefaultNodeSize);
		}

		/// <summary>
		/// fromDiagramRead stops the parent write from being handled again by
		/// OnDataNodePropertyChanged.
		/// </summary>
		private void SetDataParent(object dataNode, object dataParent)
		{
			try
			{
				fromDiagramRead = true;
				SetProperty(dataNode, ResourceStrings.GetString(36704), dataParent);
			}
			finally { fromDiagramRead = false; }
		}

		/// <summary>
		/// A ResolveContainer delegate takes precedence over the parent property read by
		/// reflection.
		/// </summary>
		private object ResolveParent(object dataNode)
		{
			if (ResolveContainer != null)
				return ResolveContainer(dataNode);
			return GetProperty(dataNode, ResourceStrings.GetString(36822));
		}

		/// <summary>
		/// For example, with a DefaultNodeSize of 20 by 20 and (x, y) = (100, 50), the result is
		/// Rect(90, 40, 20, 20).
		/// </summary>
		private Rect GetCenteredBounds(double x, double y)
		{
			return new Rect(x - DefaultNodeSize.Width / 2, y - DefaultNodeSize.Height / 2,
				DefaultNodeSize.Width, DefaultNodeSize.Height);
		}

		/// <summary>
		/// Gets or sets a callback delegate that will be called when a new DiagramNode instance is created.
		/// </summary>
		public InstantiateNode InstantiateNode { get; set; }

		/// <summary>
		/// Gets or sets a callback delegate that will be called when a new DiagramLink instance is created.
		/// </summary>
		public InstantiateLink InstantiateLink { get; set; }

		/// <summary>
		/// Gets or sets a callback delegate that defines how to calculate the bounds of a node from its data item.
		/// </summary>
		public ResolveNodePosition ResolveNodePosition { get; set; }

		/// <summary>
		/// Gets or sets a callback delegate that defines how to find the parent of the corresponding data item.
		/// </summary>
		public ResolveContainer ResolveContainer { get; set; }

		/// <summary>
		/// Gets or sets a callback delegate that will be called when a new data item must be added to the existing collection.
		/// </summary>
		public InstantiateNodeData InstantiateNodeData { get; set; }

		/// <summary>
		/// Gets or sets a callback delegate that will be called when a new data item must be added to the existing collection.
		/// </summary>
		public InstantiateLinkData InstantiateLinkData { get; set; }

		/// <summary>
		/// Raised when an actual DiagramLink instance is created to represent a data item from LinksSource.
		/// </summary>
		[Category("Links")]
		[Description("Raised when an actual DiagramLink instance is created to represent a data item from LinksSource.")]
		public event EventHandler<VirtualLinkEventArgs> LinkRealized;

		/// <summary>
		/// Raised when an actual DiagramNode instance is created to represent a data item from NodesSource.
		/// </summary>
		[Category("Nodes")]
		[Description("Raised when an actual DiagramNode instance is created to represent a data item from NodesSource.")]
		public event EventHandler<VirtualNodeEventArgs> NodeRealized;

		protected void OnNodeRealized(VirtualNodeEventArgs e)
		{
			if (NodeRealized != null)
				NodeRealized(this, e);
		}

		protected void OnLinkRealized(VirtualLinkEventArgs e)
		{
			if (LinkRealized != null)
				LinkRealized(this, e);
		}

		/// <summary>
		/// Calls the OnNodeRealized and OnLinkRealized methods.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="dataItem">The data item.</param>
		public void RaiseRealized(DiagramItem item, object dataItem)
		{
			if (item is DiagramNode)
			{
				OnNodeRealized(new VirtualNodeEventArgs(item as DiagramNode, dataItem));
			}
			else if (item is DiagramLink)
			{
				OnLinkRealized(new VirtualLinkEventArgs(item as DiagramLink, dataItem));
			}
		}

		/// <summary>
		/// Gets the data object corresponding to a diagram item.
		/// </summary>
		/// <param name="diagramItem">A diagram item.</param>
		/// <returns>The data item from either NodesSource or LinksSource corresponding to the diagram item.</returns>
		public object GetDataItem(DiagramItem diagramItem)
		{
			// Visuals receive their record as Id when materialized and lose it when recycled, so a
			// cached or unbound visual returns null.
			DiagramItem2 virtualItem = diagramItem.Id as DiagramItem2;
			if (virtualItem == null)
				return null;
			return virtualItem.DataItem;
		}

		/// <summary>
		/// Gets a diagram node displaying a specific data item.
		/// </summary>
		/// <param name="dataItem">A data item.</param>
		/// <returns>The node having the corresponding data item.</returns>
		/// <remarks>
		/// The method returns null if no diagram node is displaying the specified data item.
		/// This usually occurs when the data item is removed from the diagram.
		/// </remarks>
		public DiagramNode GetDiagramNode(object dataItem)
		{
			// A tracked item whose record is outside the viewport has no visual, so null is
			// returned for it as well.
			if (!nodeTableForVirtual.ContainsKey(dataItem))
				return null;
			NodeItem vitem = nodeTableForVirtual[dataItem];
			return vitem.node;
		}

		/// <summary>
		/// Gets a diagram link displaying a specific data item.
		/// </summary>
		/// <param name="dataItem">A data item.</param>
		/// <returns>The link having the corresponding data item.</returns>
		/// <remarks>
		/// The method returns null if no diagram link is displaying the specified data item.
		/// This usually occurs when the data item is removed from the diagram.
		/// </remarks>
		public DiagramLink GetDiagramLink(object dataItem)
		{
			if (!linkTableForVirtual.ContainsKey(dataItem))
				return null;
			LinkItem vitem = linkTableForVirtual[dataItem];
			return vitem.link;
		}

		protected override void OnNodeDeleting(NodeValidationEventArgs e)
		{
			// Links are moved to Dummy only after base handlers have had the chance to cancel the
			// deletion.
			base.OnNodeDeleting(e);
			if (!e.Cancel)
				DeleteCachedItems(e.Node);
		}

		protected override void OnNodeDeleted(NodeEventArgs e)
		{
			base.OnNodeDeleted(e);

			// Dropping the visual reference stops the record from reusing a deleted node. In
			// TwoWay mode the removal from NodesSource raises Remove, which drops the record;
			// DematerializeNode then does nothing because the visual is already null.
			NodeItem virtualNode = e.Node.Id as NodeItem;
			if (virtualNode != null)
			{
				virtualNode.node = null;

				if (BindingMode == BindingMode.TwoWay)
					NodesSource.Remove(virtualNode.DataItem);
			}
		}

		protected override void OnLinkDeleted(LinkEventArgs e)
		{
			base.OnLinkDeleted(e);

			// As with nodes, the record forgets its deleted visual, and in TwoWay mode the data
			// item is removed from LinksSource, which drops the record.
			LinkItem virtualLink = e.Link.Id as LinkItem;
			if (virtualLink != null)
			{
				virtualLink.link = null;

				if (BindingMode == BindingMode.TwoWay)
					LinksSource.Remove(virtualLink.DataItem);
			}
		}

		protected override void OnNodeCreated(NodeEventArgs e)
		{
			// In TwoWay mode with InstantiateNodeData set, a data item is created for a node drawn
			// by the user. It is added to the source under fromDiagramRead so the Add handler does
			// not create a second record, then registered and bound to the user's visual, and
			// finally given the visual's bounds.
			if (BindingMode == BindingMode.TwoWay)
			{
				if (InstantiateNodeData != null)
				{
					object dataNode = InstantiateNodeData(e.Node);
					try { fromDiagramRead = true; NodesSource.Add(dataNode); }
					finally { fromDiagramRead = false; }

					NodeItem virtualNode = AddNodes(dataNode);
					MaterializeNode(virtualNode, e.Node);

					// AddNodes resolved bounds from the new data item; they are replaced here with
					// the drawn node's bounds, which are also written back into the data.
					SetBounds(dataNode, virtualNode.Bounds = e.Node.Bounds);

					StyleSelector selector = NodeStyleSelector;
					if (selector != null)
						e.Node.Style = selector.SelectStyle(dataNode, e.Node);
				}
			}

			base.OnNodeCreated(e);
		}

		protected override void OnLinkCreated(LinkEventArgs e)
		{
			// Base handlers run before the data item is created, unlike OnNodeCreated, which calls
			// the base last.
			base.OnLinkCreated(e);

			if (BindingMode == BindingMode.TwoWay)
			{
				if (InstantiateLinkData != null)
				{
					object dataLink = InstantiateLinkData(e.Link);
					try { fromDiagramRead = true; LinksSource.Add(dataLink); }
					finally { fromDiagramRead = false; }

					// The new data item usually has no endpoints yet, so the endpoints are then
					// taken from the visual's Ids and written into the data.
					LinkItem virtualLink = AddLinks(dataLink);

					if (virtualLink != null)
					{
						try
						{
							fromDiagramRead = true;
							// origin
							if ((virtualLink.Origin != e.Link.Origin.Id) && (e.Link.Origin.Id != null))
							{
								virtualLink.Origin = e.Link.Origin.Id as NodeItem;
								SetProperty(virtualLink.DataItem, ResourceStrings.GetString(36117), virtualLink.Origin.DataItem);
							}

							// destination
							if ((virtualLink.Destination != e.Link.Destination.Id) && (e.Link.Destination.Id != null))
							{
								virtualLink.Destination = e.Link.Destination.Id as NodeItem;
								SetProperty(virtualLink.DataItem, ResourceStrings.GetString(36130), virtualLink.Destination.DataItem);
							}
						}
						finally { fromDiagramRead = false; }
					}

					// Binds the user's link visual to the record instead of creating or recycling
					// one.
					MaterializeLink(virtualLink, e.Link);
				}
			}
		}

		internal void Initialize()
		{
		}

		#region Virtualization

		/// <summary>
		/// Gets or sets the size of the cache storing actual nodes and links that will be reused for displaying new data elements while scrolling.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets or sets the size of the cache storing actual nodes and links that will be reused for displaying new data elements while scrolling.")]
		public int VisualCacheSize { get; set; }

		/// <summary>
		/// Scanned in full by GetVirtualNodes on every realization, so the cost grows with the
		/// number of records.
		/// </summary>
		private List<NodeItem> virtualNodes;
		internal List<NodeItem> VirtualNodes
		{
			get { return virtualNodes; }
		}

		private Dictionary<object, NodeItem> nodeTableForVirtual;

		private List<LinkItem> virtualLinks;

		internal List<LinkItem> VirtualLinks
		{
			get { return virtualLinks; }
		}

		private Dictionary<object, LinkItem> linkTableForVirtual;

		/// <summary>
		/// Populated by RecycleNode and read by InstantiateDiagramNode using the record's itemType.
		/// </summary>
		private Dictionary<Type, Stack<DiagramNode>> nodeListsByType;

		private Stack<DiagramLink> linkListsByType;

		/// <summary>
		/// Gets or sets the default node size used when data elements do not contain Width and Height properties.
		/// </summary>
		[Category("Appearance")]
		[Description("Gets or sets the default node size used when data elements do not contain Width and Height properties.")]
		public Size DefaultNodeSize { get; set; }

		/// <summary>
		/// Lazily yields the records whose stored bounds intersect the rectangle, whether or not
		/// they already have visuals.
		/// </summary>
		private IEnumerable<NodeItem> GetVirtualNodes(Rect fill)
		{
			foreach (NodeItem virtualNode in virtualNodes)
			{
				if (fill.IntersectsWith(virtualNode.Bounds))
					yield return virtualNode;
			}
		}

		private IEnumerable<LinkItem> GetVirtualLinks(Rect fill)
		{
			foreach (LinkItem virtualLink in virtualLinks)
			{
				// A link's extent comes from LinkItem.GetBounds rather than from a stored
				// rectangle.
				if (fill.IntersectsWith(virtualLink.GetBounds()))
					yield return virtualLink;
			}
		}

		private IEnumerable<DiagramItem2> GetVirtualItemsOutside(Rect fill)
		{
			// Walks a copy of Items because the caller recycles or removes visuals between yields.
			// A visual whose Id is not a record yields null, which DematerializeItem ignores.
			foreach (DiagramItem item in Items.Clone())
			{
				if (!fill.IntersectsWith(item.GetBounds()))
					yield return item.Id as DiagramItem2;
			}
		}

		/// <summary>
		/// Dematerializes nodes and links that lie outside of fill.
		/// </summary>
		/// <param name="fill">The visible area of the diagram.</param>
		internal override void RemoveItemsInRect(Rect fill)
		{
			foreach (DiagramItem2 item in GetVirtualItemsOutside(fill))
				DematerializeItem(item);
		}

		internal override void RealizeItemsInRect(Rect fill)
		{
			// Nodes are realized before links, so the links can pick up their endpoint visuals.
			foreach (NodeItem node in GetVirtualNodes(fill))
				MaterializeNode(node);

			SuspendOwnerDrawing();
			foreach (LinkItem link in GetVirtualLinks(fill))
				MaterializeLink(link);
		}

		#endregion Virtualization

		#region Materialization

		private void MaterializeNode(NodeItem virtualNode)
		{
			MaterializeNode(virtualNode, null);
		}

		/// <summary>
		/// When no visual exists, it takes existingVisual or one from InstantiateDiagramNode, and
		/// links the two sides through Id and DataContext. Text is bound in OneWay and TwoWay modes
		/// and copied once in OneTime mode; selection is restored and NodeRealized is raised. The
		/// container step runs even when the visual already existed.
		/// </summary>
		private void MaterializeNode(NodeItem virtualNode, DiagramNode existingVisual)
		{
			if (virtualNode.node == null)
			{
				virtualNode.node = existingVisual ?? InstantiateDiagramNode(virtualNode);
				// The concrete type is stored so a later materialization of this record looks for
				// a recycled visual of the same type.
				virtualNode.itemType = virtualNode.node.GetType();

				virtualNode.node.Id = virtualNode;
				virtualNode.node.DataContext = virtualNode.DataItem;
				DiagramNode visual = virtualNode.node;
				if (visual != null)
				{
					if (BindingMode != BindingMode.OneTime)
						visual.SetBinding(DiagramItem.TextProperty, new Binding(ResourceStrings.GetString(35939)) { Source = virtualNode.DataItem, Mode = BindingMode });
					else
						visual.Text = GetStringProperty(virtualNode.DataItem, ResourceStrings.GetString(35939));
				}

				if (virtualNode.node.Selected != virtualNode.Selected)
					virtualNode.node.Selected = virtualNode.Selected;

				RaiseRealized(virtualNode.node, virtualNode.DataItem);
			}

			// existing node must be attached to parent - even if not materialized previously
			if (virtualNode.Container != null && virtualNode.node != null)
			{
				// The parent is materialized first so it has a visual to hold the child; nested
				// containers materialize upward this way.
				MaterializeNode(virtualNode.Container);
				ContainerNode parentVisual = (virtualNode.Container.node as ContainerNode);
				if (parentVisual != null)
				{
					// The membership check avoids adding a child twice, and fromDataAction keeps
					// this Add from being written back as a parent change.
					if (ContainerNode.GetContainer(virtualNode.node) != parentVisual)
					{
						fromDataAction = true;
						parentVisual.Add(virtualNode.node);
						fromDataAction = false;
					}
				}
				else if (virtualNode.Container.node != null)
				{
					virtualNode.node.AttachTo(virtualNode.Container.node, AttachToNode.TopLeft);
				}
			}
		}

		private void MaterializeLink(LinkItem virtualLink)
		{
			MaterializeLink(virtualLink, null);
		}

		/// <summary>
		/// isMaterialized becomes true when a visual is created or an endpoint changes, and only
		/// then are points rebuilt and LinkRealized raised. An unchanged link passes through with
		/// no effect. An endpoint whose node has no visual leaves the current end unchanged, which
		/// is Dummy for a recycled link.
		/// </summary>
		private void MaterializeLink(LinkItem virtualLink, DiagramLink existingVisual)
		{
			bool isMaterialized = false;

			if (virtualLink.link == null)
			{
				virtualLink.link = existingVisual ?? InstantiateDiagramLink(virtualLink);
				virtualLink.link.Id = virtualLink;
				virtualLink.link.DataContext = virtualLink.DataItem;

				if (BindingMode != BindingMode.OneTime)
					virtualLink.link.SetBinding(DiagramItem.TextProperty, new Binding(ResourceStrings.GetString(36000)) { Source = virtualLink.DataItem, Mode = BindingMode });
				else
					virtualLink.link.Text = GetStringProperty(virtualLink.DataItem, ResourceStrings.GetString(36000));

				if (virtualLink.link.Selected != virtualLink.Selected)
					virtualLink.link.Selected = virtualLink.Selected;

				isMaterialized = true;
			}

			// handle changes in origin/destination due to new attachment in preexisting visual
			DiagramNode originNode = virtualLink.Origin.node;
			if ((originNode != null) && (originNode != virtualLink.link.Origin))
			{
				virtualLink.link.Origin = originNode;
				isMaterialized = true;
			}

			DiagramNode destNode = virtualLink.Destination.node;
			if ((destNode != null) && (destNode != virtualLink.link.Destination))
			{
				virtualLink.link.Destination = destNode;
				isMaterialized = true;
			}

			if (isMaterialized)
			{
				virtualLink.link.EnsurePoints();
				RaiseRealized(virtualLink.link, virtualLink.DataItem);
			}
		}

		private DiagramNode InstantiateDiagramNode(NodeItem virtualNode)
		{
			DiagramNode node;

			Stack<DiagramNode> stack = null;
			// Only a record materialized before has itemType set, so a first materialization
			// always creates a new visual.
			if (virtualNode.itemType != null)
				nodeListsByType.TryGetValue(virtualNode.itemType, out stack);

			if ((stack != null) && (stack.Count > 0))
			{
				node = stack.Pop();
				node.Bounds = virtualNode.Bounds;
				node.Visible = true;
			}
			else
			{
				node = InstantiateNode != null
				? InstantiateNode(virtualNode.DataItem)
				: Factory.CreateTemplatedNode(virtualNode.Bounds);
			}

			// The style selector applies to recycled and new visuals alike, because a recycled
			// node keeps the style of its previous data item.
			StyleSelector selector = NodeStyleSelector;
			if (selector != null)
				node.Style = selector.SelectStyle(virtualNode.DataItem, node);

			return node;
		}

		private DiagramLink InstantiateDiagramLink(LinkItem virtualLink)
		{
			DiagramLink link;
			// A recycled link is placed between the centers of its endpoint records' bounds before
			// it is shown again.
			if (linkListsByType.Count > 0)
			{
				link = linkListsByType.Pop();
				link.StartPoint = Utilities.GetCenter(virtualLink.Origin.Bounds);
				link.EndPoint = Utilities.GetCenter(virtualLink.Destination.Bounds);
				link.UpdateFromPoints();
				link.Visible = true;
			}
			else
			{
				link = InstantiateLink != null
					? InstantiateLink(virtualLink.DataItem)
					: Factory.CreateDiagramLink(Utilities.GetCenter(virtualLink.Origin.Bounds),
						Utilities.GetCenter(virtualLink.Destination.Bounds));
			}

			return link;
		}

		private void DematerializeItem(DiagramItem2 virtualItem)
		{
			NodeItem virtualNode = virtualItem as NodeItem;
			if (virtualNode != null)
				DematerializeNode(virtualNode);

			LinkItem virtualLink = virtualItem as LinkItem;
			if (virtualLink != null)
				DematerializeLink(virtualLink);
		}

		/// <summary>
		/// Saves the selection into the record so it can be restored later. It then moves adjacent
		/// links to Dummy, clears the Text binding so the visual stops following this data item,
		/// and clears Id so GetDataItem returns null. The record keeps its Bounds and Container for
		/// the next materialization.
		/// </summary>
		private void DematerializeNode(NodeItem virtualNode)
		{
			if (virtualNode.node != null)
			{
				virtualNode.Selected = virtualNode.node.Selected;

				DeleteCachedItems(virtualNode.node);
				((DependencyObject)virtualNode.node).ClearValue(DiagramItem.TextProperty);
				virtualNode.node.Id = null;

				RecycleNode(virtualNode.node);

				virtualNode.node = null;
			}
		}

		private void RecycleNode(DiagramNode diagramNode)
		{
			Type nodeType = diagramNode.GetType();
			Stack<DiagramNode> nodeStack;
			nodeListsByType.TryGetValue(nodeType, out nodeStack);
			if (nodeStack == null)
			{
				nodeStack = new Stack<DiagramNode>();
				nodeListsByType[nodeType] = nodeStack;
			}

			// For example, with VisualCacheSize at 100 and 100 nodes of the same type already
			// cached, the next one is removed from Nodes instead of being hidden.
			if (nodeStack.Count < VisualCacheSize)
			{
				nodeStack.Push(diagramNode);
				diagramNode.Visible = false;
			}
			else
				Nodes.Remove(diagramNode);

			// detach and destroy subtree cache if container
			if (diagramNode is ContainerNode container)
			{
				// Children are removed from the last index down, so no index shifts.
				// fromDataAction stops the removals from clearing the children's parents in the
				// data.
				fromDataAction = true; // dematerialization

				ReadOnlyDiagramNodeCollection children = container.Children;

				while (children.Count > 0)
				{
					int childLast = children.Count - 1;
					container.Remove(children[childLast]);
				}

				fromDataAction = false;
			}
			else if(diagramNode.SubordinateGroup != null)
			{
				diagramNode.SubordinateGroup.internalSetAnchor(false);
			}
		}

		private void DematerializeLink(LinkItem virtualLink)
		{
			if (virtualLink.link != null)
			{
				virtualLink.Selected = virtualLink.link.Selected;
				((DependencyObject)virtualLink.link).ClearValue(DiagramItem.TextProperty);
				virtualLink.link.Id = null;

				RecycleLink(virtualLink.link);
				virtualLink.link = null;
			}
		}

		private void RecycleLink(DiagramLink diagramLink)
		{
			// Cached links point both ends at Dummy, so they hold no reference to real nodes;
			// beyond the cap they are removed from Links.
			if (linkListsByType.Count < VisualCacheSize)
			{
				linkListsByType.Push(diagramLink);
				diagramLink.Visible = false;

				diagramLink.Origin = Dummy;
				diagramLink.Destination = Dummy;
			}
			else
				Links.Remove(diagramLink);
		}

		#endregion Materialization

		private void DeleteCachedItems(DiagramNode diagramNode)
		{
			// For every link touching the node, the ends equal to it are repointed at Dummy. The
			// points are cloned before the endpoint change and assigned back afterwards, so the
			// link keeps the shape it had.
			DiagramLinkCollection adjacentLinks = diagramNode.GetAllLinks();
			foreach (DiagramLink link in adjacentLinks)
			{
				PointCollection points = link.Points.Clone();

				if (link.Origin == diagramNode)
					link.Origin = Dummy;
				if (link.Destination == diagramNode)
					link.Destination = Dummy;

				link.Points = points;
				link.UpdateFromPoints(false);
			}
		}
	}
}
