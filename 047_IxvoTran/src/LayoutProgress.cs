using System.Collections;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;

#region LayoutGraphBuilder

/// <summary>
/// Internal layout context used by some layouts during the arrangement process.
/// </summary>
internal class LayoutGraphBuilder : ILayoutContext
{
	#region Private

	/// <summary>
	/// Map of the diagram items managed by the context.
	/// </summary>
	private Dictionary<object, object> map;

	/// <summary>
	/// Initializes a new instance of the <b>LayoutGraphBuilder</b> class.
	/// </summary>
	/// <param name="subset">
	/// The diagram items to be managed by the context.
	/// </param>
	public LayoutGraphBuilder(DiagramItemCollection subset)
	{
		// A null subset leaves map null. Every later membership check is then skipped, so all
		// items are accepted.
		if (subset != null)
		{
			map = new Dictionary<object, object>();
			foreach (object node in subset)
			{
				// Dictionary.Add throws if the subset yields the same item twice.
				map.Add(node, node);
			}
		}

		nodes = new Dictionary<DiagramNode, ITreeMapNode>();
		slots = new NodeCollection();

		links = new Dictionary<DiagramLink, IConnectorLink>();
		chunks = new EdgeCollection2();

		layout = new List<IConnectorLink>();
		relateds = new Dictionary<IConnectorLink, List<IConnectorLink>>();

		queue = new List<ILayoutHost>();
	}
	#endregion

	#region Items
	/// <summary>
	/// Gets the wrapper of a diagram node.
	/// </summary>
	/// <param name="node">The diagram node.</param>
	/// <param name="simplify">The node is being simplified.</param>
	/// <param name="unsimplify">The node is being unsimplified.</param>
	/// <param name="folders">Whether folder nodes should be wrapped.</param>
	/// <param name="groups">Whether group nodes should be wrapped.</param>
	/// <param name="tables">Whether table nodes should be wrapped.</param>
	/// <returns>The node wrapper.</returns>
	public virtual ITreeMapNode GetNodeItem(
		DiagramNode node,
		bool simplify,
		bool unsimplify,
		bool folders,
		bool groups,
		bool tables)
	{
		DiagramNode anotherNode = node;
		if (anotherNode == null)
			return null;

		// The node may be replaced by its resolved group root. The substitution happens only when
		// simplifying, or when the root is a container and groups are wrapped, and only if a root
		// was found.
		DiagramNode simplified = NodeLayoutItem2.ResolveGroupRoot(
			anotherNode,
			map,
			this.nodes);

		if (simplify || (simplified is ContainerNode && groups))
		{
			if (simplified != null)
			{
				anotherNode = simplified;
			}
		}

		// Frozen nodes are never wrapped, and callers get null for them.
		if (anotherNode.IgnoreLayout)
			return null;

		if (map != null &&
			!map.ContainsKey(anotherNode))
			return null;

		// Caching keeps exactly one wrapper per diagram node.
		if (nodes.ContainsKey(anotherNode))
		{
			return nodes[anotherNode];
		}

		// this will setup the complete wrapper
		NodeLayoutItem2 wrapper = CreateNodeItem();
		// The wrapper is registered before Configure runs, which receives this context. A lookup
		// of the same node during configuration therefore returns this wrapper instead of creating
		// a second one.
		slots.Append(wrapper);

		nodes[anotherNode] = wrapper;

		wrapper.Configure(
			anotherNode,
			simplify,
			unsimplify,
			folders,
			groups,
			tables,
			this);

		// Attaching is deferred to SetDirty, which drains the queue.
		queue.Add(wrapper);
		return wrapper;
	}

	/// <summary>
	/// Gets the wrapper of a diagram link.
	/// </summary>
	/// <param name="link">The diagram link.</param>
	/// <param name="ignoreLoops">Whether self-loop links should not be wrapped.</param>
	/// <param name="ignoreFolders">Whether links connected to a folder node should not be wrapped.</param>
	/// <param name="folders">Whether folder nodes should be wrapped.</param>
	/// <param name="groups">Whether group nodes should be wrapped.</param>
	/// <param name="tables">Whether table nodes should be wrapped.</param>
	/// <returns>The link wrapper.</returns>
	public virtual IConnectorLink GetLinkItem(DiagramLink link, bool ignoreLoops, bool ignoreFolders, bool folders, bool groups, bool tables)
	{
		DiagramLink anotherLink = link;
		if (anotherLink == null)
			return null;

		if (anotherLink.IgnoreLayout)
			return null;


		// With a subset, a link is wrapped only if the link and both of its end nodes belong to
		// it.
		if (map != null)
		{
			if (!map.ContainsKey(anotherLink))
				return null;

			if (!map.ContainsKey(anotherLink.Origin))
				return null;

			if (!map.ContainsKey(anotherLink.Destination))
				return null;
		}

		if (this.links.ContainsKey(anotherLink))
			return this.links[anotherLink];

		// this will setup the complete wrapper
		LinkLayoutItem2 wrapper = CreateLinkItem();
		chunks.Append(wrapper);
		links[anotherLink] = wrapper;

		wrapper.Initialize(
			anotherLink,
			ignoreLoops,
			ignoreFolders,
			folders,
			groups,
			tables,
			this);

		queue.Add(wrapper);
		return wrapper;
	}

	/// <summary>
	/// Creates a new node wrapper.
	/// </summary>
	/// <returns>The created wrapper.</returns>
	protected virtual NodeLayoutItem2 CreateNodeItem()
	{
		return new NodeLayoutItem2();
	}

	/// <summary>
	/// Creates a new link wrapper.
	/// </summary>
	/// <returns>The created wrapper.</returns>
	protected virtual LinkLayoutItem2 CreateLinkItem()
	{
		return new LinkLayoutItem2();
	}

	/// <summary>
	/// Attaches the queued wrappers to the context until the queue is empty.
	/// Attaching a wrapper may queue further wrappers, and that is why we need the cycle.
	/// </summary>
	/// <remarks>
	/// When requested, each Bezier link is then replaced by three segments
	/// joined by two intermediate nodes.
	/// </remarks>
	public void SetDirty(bool homologateLinks)
	{
		while (queue.Count > 0)
		{
			// Attach may queue new wrappers, so the current batch is snapshotted and the queue
			// cleared. The loop ends only when an iteration queues nothing.
			ILayoutHost[] queueArray = queue.ToArray();
			queue.Clear();

			for (int i = 0; i < queueArray.Length; i++)
				queueArray[i].Attach(this);
		}

		if (homologateLinks)
		{
			// The loop iterates over a copy of the keys.
			foreach (DiagramLink link in new List<DiagramLink>(links.Keys))
			{
				if (link.Shape == LinkShape.Bezier)
				{
					GetLinkCentroid(link);
					IConnectorLink linkItem = links[link];

					NodeLayoutItem2 firstNode = CreateNodeItem();
					firstNode.Attach(link, 1);
					NodeLayoutItem2 secondNode = CreateNodeItem();
					secondNode.Attach(link, 2);

					// The original weight is split evenly across three segments, so the total is
					// preserved. For example, a weight of 6 gives each segment 2.
					double segmentWeight = ((IAnnotatedElement)linkItem).weight / 3;

					LinkLayoutItem2 firstSegment = CreateLinkItem();
					// The chain runs from origin through firstNode and secondNode to destination,
					// with segment indices 0, 1 and 2.
					firstSegment.Attach(link, 0, segmentWeight, linkItem.Origin as NodeLayoutItem2, firstNode);
					LinkLayoutItem2 secondSegment = CreateLinkItem();
					secondSegment.Attach(link, 1, segmentWeight, firstNode, secondNode);
					LinkLayoutItem2 thirdSegment = CreateLinkItem();
					thirdSegment.Attach(link, 2, segmentWeight, secondNode, linkItem.Destination as NodeLayoutItem2);

					slots.Append(firstNode);
					slots.Append(secondNode);
					chunks.Append(firstSegment);
					chunks.Append(secondSegment);
					chunks.Append(thirdSegment);
					// The original link leaves the edge collection and its endpoints' link lists,
					// but stays in the links map, so GetLinkItem still returns it.
					chunks.RemoveItem(linkItem);

					(linkItem.Origin as NodeLayoutItem2).RemoveOutgoingLink(linkItem);
					(linkItem.Destination as NodeLayoutItem2).RemoveIncomingLink(linkItem);
				}
			}
		}
	}

	private static Point GetLinkCentroid(DiagramLink link)
	{
		PointCollection points = link.ControlPoints;

		// This is the midpoint of the first and last control points. For example, (0,0) and (10,4)
		// give (5,2). At least one control point is required.
		return new Point(
			(points[0].X + points[points.Count - 1].X) / 2,
			(points[0].Y + points[points.Count - 1].Y) / 2);
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets the wrapped nodes.
	/// </summary>
	public virtual NodeCollection Nodes
	{
		get { return slots; }
	}

	NodeCollection ILayoutContext.nodes
	{
		get { return Nodes; }
	}

	/// <summary>
	/// Gets the wrapped links.
	/// </summary>
	public virtual EdgeCollection2 layers
	{
		get { return chunks; }
	}

	/// <summary>
	/// Gets the dictionary of diagram items wrapped by the context.
	/// </summary>
	public IDictionary properties
	{
		get { return map; }
	}

	List<IConnectorLink> layout;
	Dictionary<IConnectorLink, List<IConnectorLink>> relateds;

	/// <summary>
	/// Gets the list of layout links.
	/// </summary>
	public List<IConnectorLink> LinkItems
	{
		get
		{
			return layout;
		}
	}

	/// <summary>
	/// Gets the list of related links.
	/// </summary>
	public Dictionary<IConnectorLink, List<IConnectorLink>> LinkGroups
	{
		get
		{
			return relateds;
		}
	}
	#endregion 

	List<ILayoutHost> queue;

	private Dictionary<DiagramNode, ITreeMapNode> nodes;
	private NodeCollection slots;
	private Dictionary<DiagramLink, IConnectorLink> links;
	private EdgeCollection2 chunks;
}
#endregion

#region ExtendedLayoutGraphBuilder

/// <summary>
/// Layout context that wraps diagram items in reversed wrappers.
/// </summary>
internal class ExtendedLayoutGraphBuilder : LayoutGraphBuilder
{
	public ExtendedLayoutGraphBuilder(DiagramItemCollection subset) : base(subset)
	{
	}

	protected override NodeLayoutItem2 CreateNodeItem()
	{
		return new ReversedNodeItem();
	}

	protected override LinkLayoutItem2 CreateLinkItem()
	{
		return new ReversedLinkItem();
	}
}
#endregion
