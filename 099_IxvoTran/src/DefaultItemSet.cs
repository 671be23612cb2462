using System.Collections;
using System.Collections.Generic;
using IxvoTran.Diagramming;

/// <summary>
/// Builds the layout graph of a diagram (or of a subset of its items): one GraphNode per diagram
/// node and one GraphLink per link, made once and cached. DiagramGraph creates it.
/// </summary>
/// <remarks>
/// Ported from 047's LayoutGraphBuilder (the MAUI copy of the same builder) onto this platform's
/// IDiagramBridge. The five flags of AddNode and AddLink are, in order: keep groups as one node,
/// undirected graph, ignore self-loops, keep containers as one node, merge repeated links.
/// </remarks>
internal class DefaultItemSet : IDiagramBridge
{
	private Dictionary<object, object> items;
	private Dictionary<DiagramNode, ILayoutNode> nodeMap;
	private LayoutNodeCollection nodes;
	private Dictionary<DiagramLink, ILayoutLink> linkMap;
	private LayoutLinkCollection links;
	private List<ILayoutLink> ignoredLinks;
	private Dictionary<ILayoutLink, List<ILayoutLink>> ignoredLinksMap;
	private List<object> queue;

	/// <summary>
	/// A null subset means all items of the diagram take part.
	/// </summary>
	public DefaultItemSet(DiagramItemCollection subset)
	{
		if (subset != null)
		{
			items = new Dictionary<object, object>();
			foreach (DiagramItem item in subset)
				items[item] = item;
		}

		nodeMap = new Dictionary<DiagramNode, ILayoutNode>();
		nodes = new LayoutNodeCollection();
		linkMap = new Dictionary<DiagramLink, ILayoutLink>();
		links = new LayoutLinkCollection();
		ignoredLinks = new List<ILayoutLink>();
		ignoredLinksMap = new Dictionary<ILayoutLink, List<ILayoutLink>>();
		queue = new List<object>();
	}

	/// <summary>
	/// Returns the graph node of a diagram node, made on first request. Nodes kept out of the
	/// layout, and nodes outside the subset, get none.
	/// </summary>
	public ILayoutNode AddNode(DiagramNode node, bool keepGroups, bool undirected, bool ignoreSelfLoops,
		bool keepContainers, bool mergeLinks)
	{
		if (node == null)
			return null;

		DiagramNode target = node;
		DiagramNode root = GraphNode.ResolveGroupRoot(target, items, nodeMap);
		if (keepGroups || (root is IxvoTran.Diagramming.ContainerNode && keepContainers))
		{
			if (root != null)
				target = root;
		}

		if (target.IgnoreLayout)
			return null;

		if (items != null && !items.ContainsKey(target))
			return null;

		ILayoutNode existing;
		if (nodeMap.TryGetValue(target, out existing))
			return existing;

		// The node is registered before it is configured, so a lookup of the same node while its
		// links are collected finds it instead of making a second one.
		GraphNode wrapper = CreateNode();
		nodes.AddNode(wrapper);
		nodeMap[target] = wrapper;
		wrapper.Configure(target, keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks, this);

		// Attaching is deferred to SetLayoutEnabled, which empties the queue.
		queue.Add(wrapper);
		return wrapper;
	}

	/// <summary>
	/// Returns the graph link of a diagram link, made on first request. Links kept out of the
	/// layout, and links outside the subset (or whose nodes are), get none.
	/// </summary>
	public ILayoutLink AddLink(DiagramLink link, bool keepGroups, bool undirected, bool ignoreSelfLoops,
		bool keepContainers, bool mergeLinks)
	{
		if (link == null || link.IgnoreLayout)
			return null;

		if (items != null)
		{
			if (!items.ContainsKey(link) || !items.ContainsKey(link.Origin) || !items.ContainsKey(link.Destination))
				return null;
		}

		ILayoutLink existing;
		if (linkMap.TryGetValue(link, out existing))
			return existing;

		GraphLink wrapper = CreateLink();
		links.AddLink(wrapper);
		linkMap[link] = wrapper;
		wrapper.Initialize(link, keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks);

		queue.Add(wrapper);
		return wrapper;
	}

	protected virtual GraphNode CreateNode()
	{
		return new GraphNode();
	}

	protected virtual GraphLink CreateLink()
	{
		return new GraphLink();
	}

	/// <summary>
	/// Attaches the queued nodes and links until none is left (attaching may queue more). With
	/// splitLinks set, each Bezier link is then replaced in the graph by three segments joined by
	/// two nodes that stand for its inner control points.
	/// </summary>
	public void SetLayoutEnabled(bool splitLinks)
	{
		while (queue.Count > 0)
		{
			object[] batch = queue.ToArray();
			queue.Clear();
			foreach (object item in batch)
			{
				if (item is GraphNode)
					((GraphNode)item).Attach(this);
				else
					((GraphLink)item).Attach(this);
			}
		}

		if (!splitLinks)
			return;

		foreach (DiagramLink link in new List<DiagramLink>(linkMap.Keys))
		{
			if (link.Shape != LinkShape.Bezier || link.ControlPoints.Count != 4)
				continue;

			GraphLink linkItem = (GraphLink)linkMap[link];
			if (!links.ContainsLink(linkItem))
				continue;

			GraphNode firstNode = CreateNode();
			firstNode.Attach(link, 1);
			GraphNode secondNode = CreateNode();
			secondNode.Attach(link, 2);

			// The weight is split evenly over the three segments.
			float segmentWeight = linkItem.Weight / 3;

			GraphLink firstSegment = CreateLink();
			firstSegment.Attach(link, 0, segmentWeight, (GraphNode)linkItem.Origin, firstNode);
			GraphLink secondSegment = CreateLink();
			secondSegment.Attach(link, 1, segmentWeight, firstNode, secondNode);
			GraphLink thirdSegment = CreateLink();
			thirdSegment.Attach(link, 3, segmentWeight, secondNode, (GraphNode)linkItem.Destination);

			nodes.AddNode(firstNode);
			nodes.AddNode(secondNode);
			links.AddLink(firstSegment);
			links.AddLink(secondSegment);
			links.AddLink(thirdSegment);

			// The original link leaves the graph but stays in the map.
			links.RemoveLink(linkItem);
			((GraphNode)linkItem.Origin).RemoveOutgoingLink(linkItem);
			((GraphNode)linkItem.Destination).RemoveIncomingLink(linkItem);
		}
	}

	public LayoutNodeCollection Nodes
	{
		get { return nodes; }
	}

	public LayoutLinkCollection Links
	{
		get { return links; }
	}

	/// <summary>
	/// The items taking part in the layout, or null for all items of the diagram.
	/// </summary>
	public IDictionary Items
	{
		get { return items; }
	}

	public List<ILayoutLink> IgnoredLinks
	{
		get { return ignoredLinks; }
	}

	public Dictionary<ILayoutLink, List<ILayoutLink>> IgnoredLinksMap
	{
		get { return ignoredLinksMap; }
	}
}
