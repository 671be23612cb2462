using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Animations;
using IxvoTran.Diagramming;

/// <summary>
/// The layout graph node that stands for a diagram node (or, for split Bezier links, for one
/// control point of a link). The layout engines move its Bounds; Invalidate writes them back to
/// the diagram.
/// </summary>
/// <remarks>
/// Ported from 047's NodeLayoutItem2 / LayoutElement (the MAUI copy of the same adapter) onto
/// this platform's layout interfaces (ILayoutNode, INodeOwner) and GDI+ types. DefaultItemSet
/// creates and attaches the nodes; DiagramGraph and ReversedNode use them.
/// </remarks>
internal class GraphNode : ILayoutNode, INodeOwner
{
	private DiagramNode node;
	private RectangleF bounds;
	private DiagramLink link;
	private int pointIndex;
	private bool keepGroups;
	private bool undirected;
	private bool ignoreSelfLoops;
	private bool keepContainers;
	private bool mergeLinks;
	private LayoutLinkCollection inLinks;
	private LayoutLinkCollection outLinks;
	private LayoutLinkCollection allLinks;
	private ILayoutNode master;
	private LayoutNodeCollection subordinates;
	private bool isVirtual;

	public GraphNode()
	{
	}

	/// <summary>
	/// Walks up the master chain of the node to its topmost node master. Returns null when a
	/// master is not a node; the walk stops before a master that is not in scope. A cyclic chain
	/// returns the node itself, unless one of its nodes is kept out of the layout.
	/// </summary>
	private static DiagramNode FindGroupRoot(DiagramNode node, IDictionary scope)
	{
		DiagramNode current = node;
		ArrayList visited = new ArrayList();
		visited.Add(current);
		while (current.MasterItem != null)
		{
			DiagramNode master = current.MasterItem as DiagramNode;
			if (master == null)
				return null;

			if (scope != null && !scope.Contains(master))
				break;

			current = master;
			if (visited.Contains(current))
			{
				foreach (DiagramNode item in visited)
				{
					if (item.IgnoreLayout)
						throw new InvalidOperationException("Layouts that preserve grouping cannot operate on diagrams with cyclic groups which contain or have related to them nodes that are ignored.");
				}

				return node;
			}

			visited.Add(current);
		}

		return current;
	}

	/// <summary>
	/// Resolves the root like FindGroupRoot, but returns the first master already wrapped, so the
	/// members of a cyclic group share one graph node.
	/// </summary>
	public static DiagramNode ResolveGroupRoot(DiagramNode node, IDictionary scope,
		Dictionary<DiagramNode, ILayoutNode> resolved)
	{
		DiagramNode current = FindGroupRoot(node, scope);
		ArrayList visited = new ArrayList();
		visited.Add(current);
		if (current == node)
		{
			while (current.MasterItem != null)
			{
				DiagramNode master = current.MasterItem as DiagramNode;
				if (master == null)
					return null;

				if (scope != null && !scope.Contains(master))
					break;

				current = master;
				if (resolved.ContainsKey(current) || visited.Contains(current))
					return current;

				visited.Add(current);
			}
		}

		return current;
	}

	/// <summary>
	/// Returns the nodes a container holds.
	/// </summary>
	internal static IEnumerable<DiagramNode> GetContainedNodes(DiagramNode container)
	{
		List<DiagramNode> result = new List<DiagramNode>();
		if (container.Parent != null && container is IxvoTran.Diagramming.ContainerNode)
		{
			foreach (DiagramNode child in container.Parent.Nodes)
			{
				if (child.Container == container)
					result.Add(child);
			}
		}
		return result;
	}

	/// <summary>
	/// With keepGroups set, or keepContainers set and the root being a container, this node
	/// stands for the whole group or container, and its node is the root.
	/// </summary>
	public void Configure(DiagramNode node, bool keepGroups, bool undirected, bool ignoreSelfLoops,
		bool keepContainers, bool mergeLinks, IDiagramBridge itemSet)
	{
		this.node = node;
		this.keepGroups = keepGroups;
		this.undirected = undirected;
		this.ignoreSelfLoops = ignoreSelfLoops;
		this.keepContainers = keepContainers;
		this.mergeLinks = mergeLinks;
		DiagramNode root = FindGroupRoot(node, itemSet.Items);
		if (this.keepGroups || (root is IxvoTran.Diagramming.ContainerNode && keepContainers))
		{
			if (root != null)
				this.node = root;
		}
	}

	/// <summary>
	/// Binds this node to one control point of a link rather than to a diagram node.
	/// </summary>
	public void Attach(DiagramLink link, int pointIndex)
	{
		this.link = link;
		this.pointIndex = pointIndex;
		inLinks = new LayoutLinkCollection();
		outLinks = new LayoutLinkCollection();
		allLinks = new LayoutLinkCollection();
		Refresh();
	}

	/// <summary>
	/// Collects the node's links from the item set, and its master and subordinates (the group
	/// master or container and the attached or contained nodes) unless those are merged into it.
	/// </summary>
	public virtual void Attach(IDiagramBridge itemSet)
	{
		if (link != null)
			throw new InvalidOperationException();

		inLinks = CollectLinks(itemSet, false);
		outLinks = CollectLinks(itemSet, true);
		allLinks = new LayoutLinkCollection();
		allLinks.AddLinks(inLinks);
		allLinks.AddLinks(outLinks);

		if (!keepGroups)
		{
			if (node.MasterGroup != null && node.MasterGroup.MainItem is DiagramNode)
				master = itemSet.AddNode((DiagramNode)node.MasterGroup.MainItem,
					keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks);

			if (node.SubordinateGroup != null)
			{
				foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes)
					AddSubordinate(itemSet.AddNode(attached,
						keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks));
			}
		}

		// A container master is set after a group master, so it wins.
		if (!keepContainers)
		{
			if (node.Container != null)
				master = itemSet.AddNode(node.Container,
					keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks);

			foreach (DiagramNode child in GetContainedNodes(node))
				AddSubordinate(itemSet.AddNode(child,
					keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks));
		}

		Refresh();
	}

	private void AddSubordinate(ILayoutNode child)
	{
		if (child == null)
			return;

		if (subordinates == null)
			subordinates = new LayoutNodeCollection();
		subordinates.AddNode(child);
	}

	/// <summary>
	/// The node together with the nodes merged into it: its attached nodes (keepGroups) and the
	/// nodes it contains (keepContainers), transitively.
	/// </summary>
	private List<DiagramNode> GetUnit()
	{
		List<DiagramNode> unit = new List<DiagramNode>();
		unit.Add(node);
		for (int index = 0; index < unit.Count; index++)
		{
			DiagramNode current = unit[index];
			if (keepGroups && current.SubordinateGroup != null)
			{
				foreach (DiagramNode attached in current.SubordinateGroup.AttachedNodes)
				{
					if (!unit.Contains(attached))
						unit.Add(attached);
				}
			}

			if (keepContainers)
			{
				foreach (DiagramNode child in GetContainedNodes(current))
				{
					if (!unit.Contains(child))
						unit.Add(child);
				}
			}
		}
		return unit;
	}

	/// <summary>
	/// Collects the outgoing (or incoming) links of the whole unit. Links whose other end is kept
	/// out of the layout are skipped, and so are links within the unit, except self-loops when
	/// they are not ignored.
	/// </summary>
	private LayoutLinkCollection CollectLinks(IDiagramBridge itemSet, bool outgoing)
	{
		LayoutLinkCollection result = new LayoutLinkCollection();
		List<DiagramNode> unit = GetUnit();

		foreach (DiagramNode member in unit)
		{
			if (member.IgnoreLayout)
				continue;

			List<DiagramLink> links = outgoing ? member.GetAllOutgoingLinks() : member.GetAllIncomingLinks();
			foreach (DiagramLink diagramLink in links)
			{
				if (diagramLink.IgnoreLayout || diagramLink.Origin == null || diagramLink.Destination == null)
					continue;

				DiagramNode otherEnd = outgoing ? diagramLink.Destination : diagramLink.Origin;
				DiagramNode root = FindGroupRoot(otherEnd, itemSet.Items);
				if (keepGroups || (root is IxvoTran.Diagramming.ContainerNode && keepContainers))
				{
					if (root == null)
						root = otherEnd;
					if (root.IgnoreLayout)
						continue;
				}
				else if (otherEnd.IgnoreLayout)
				{
					continue;
				}

				if (!unit.Contains(otherEnd) ||
					(!ignoreSelfLoops && diagramLink.Origin == diagramLink.Destination))
				{
					ILayoutLink linkItem = itemSet.AddLink(diagramLink,
						keepGroups, undirected, ignoreSelfLoops, keepContainers, mergeLinks);
					if (linkItem != null)
						result.AddLink(linkItem);
				}
			}
		}

		return result;
	}

	public void AddIncomingLink(ILayoutLink linkItem)
	{
		if (inLinks != null && !inLinks.ContainsLink(linkItem))
		{
			inLinks.AddLink(linkItem);
			allLinks.AddLink(linkItem);
		}
	}

	public void RemoveIncomingLink(ILayoutLink linkItem)
	{
		if (inLinks != null && inLinks.ContainsLink(linkItem))
		{
			inLinks.RemoveLink(linkItem);
			allLinks.RemoveLink(linkItem);
		}
	}

	public void AddOutgoingLink(ILayoutLink linkItem)
	{
		if (outLinks != null && !outLinks.ContainsLink(linkItem))
		{
			outLinks.AddLink(linkItem);
			allLinks.AddLink(linkItem);
		}
	}

	public void RemoveOutgoingLink(ILayoutLink linkItem)
	{
		if (outLinks != null && outLinks.ContainsLink(linkItem))
		{
			outLinks.RemoveLink(linkItem);
			allLinks.RemoveLink(linkItem);
		}
	}

	/// <summary>
	/// Writes the bounds plus the offset back to the diagram: a link point is moved; otherwise the
	/// node is resized to the bounds (resize) or moved there.
	/// </summary>
	public void Invalidate(bool resize, float dx, float dy)
	{
		if (link != null)
		{
			link.ControlPoints[pointIndex] = new PointF(bounds.X + dx, bounds.Y + dy);
			link.UpdateFromPoints();
			return;
		}

		if (resize)
		{
			node.SetBounds(new RectangleF(bounds.X + dx, bounds.Y + dy, bounds.Width, bounds.Height), true, true);
		}
		else
		{
			// The node is moved from where it is now (not from where it was read), so writing the
			// same place twice, or after an animation or a master moved it, does not move it again.
			RectangleF current = GetCurrentBounds();
			MoveNode(bounds.Left + dx - current.Left, bounds.Top + dy - current.Top);
		}
	}

	/// <summary>
	/// Same as Invalidate, but the node changes are queued as animations (the caller starts them).
	/// </summary>
	public void Invalidate(bool resize, float dx, float dy, AnimationOptions options, List<Animation> animations)
	{
		if (link != null)
		{
			Invalidate(resize, dx, dy);
			return;
		}

		RectangleF from = node.Bounds;
		RectangleF to = from;
		RectangleF current = GetCurrentBounds();
		to.Offset(bounds.Left + dx - current.Left, bounds.Top + dy - current.Top);
		if (resize)
			to.Size = bounds.Size;

		if (from != to)
		{
			AnimationOptions moveOptions = new AnimationOptions();
			moveOptions.Duration = options.Duration;
			moveOptions.AnimationType = options.AnimationType;
			moveOptions.EasingType = options.EasingType;
			moveOptions.FromValue = from;
			moveOptions.ToValue = to;
			animations.Add(new Animation(node as IAnimationItem, moveOptions, AnimateMove));
		}
	}

	private void MoveNode(float dx, float dy)
	{
		if (dx == 0 && dy == 0)
			return;

		RectangleF r = node.Bounds;
		r.Offset(dx, dy);
		node.SetBounds(r, true, true);
	}

	private void AnimateMove(Animation animation, double progress)
	{
		RectangleF from = (RectangleF)animation.Options.FromValue;
		RectangleF to = (RectangleF)animation.Options.ToValue;
		float p = (float)progress;
		node.SetBounds(new RectangleF(
			from.X + (to.X - from.X) * p, from.Y + (to.Y - from.Y) * p,
			from.Width + (to.Width - from.Width) * p, from.Height + (to.Height - from.Height) * p), true, true);
	}

	/// <summary>
	/// Reads the bounds from the diagram again: a link point gets a 1x1 box centered on it; a
	/// node its rotated bounds, grown by the nodes merged into it.
	/// </summary>
	public void Refresh()
	{
		if (link != null)
		{
			PointF point = link.ControlPoints[pointIndex];
			bounds = new RectangleF(point.X - 0.5f, point.Y - 0.5f, 1, 1);
		}
		else
		{
			bounds = GetCurrentBounds();
		}
	}

	/// <summary>
	/// The node's rotated bounds, grown by the nodes merged into it.
	/// </summary>
	private RectangleF GetCurrentBounds()
	{
		RectangleF result = node.GetRotatedBounds();
		if (keepGroups || (node is IxvoTran.Diagramming.ContainerNode && keepContainers))
		{
			foreach (DiagramNode member in GetUnit())
				result = RectangleF.Union(result, member.GetRotatedBounds());
		}
		return result;
	}

	public void Invalidate()
	{
		Invalidate(false, 0, 0);
	}

	public RectangleF GetBounds()
	{
		return Bounds;
	}

	public RectangleF Bounds
	{
		get { return bounds; }
		set { bounds = value; }
	}

	/// <summary>
	/// An undirected graph sees every link as outgoing (and as incoming).
	/// </summary>
	public virtual LayoutLinkCollection OutLinks
	{
		get { return undirected ? allLinks : outLinks; }
	}

	public virtual LayoutLinkCollection InLinks
	{
		get { return undirected ? allLinks : inLinks; }
	}

	public PointF Center
	{
		get { return new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2); }
		set { bounds = new RectangleF(value.X - bounds.Width / 2, value.Y - bounds.Height / 2, bounds.Width, bounds.Height); }
	}

	public ILayoutNode Master
	{
		get { return master; }
	}

	public LayoutNodeCollection Subordinates
	{
		get { return subordinates; }
	}

	public IDictionary Traits
	{
		get { return link != null ? link.LayoutTraits : node.LayoutTraits; }
	}

	public float Weight
	{
		get { return link != null ? 0 : node.Weight; }
	}

	/// <summary>
	/// Per-item scratch data of the layouts, kept in the item's runtime data.
	/// </summary>
	public IDictionary RuntimeData
	{
		get { return link != null ? link.RuntimeData : node.RuntimeData; }
	}

	public bool IsVirtual
	{
		get { return isVirtual; }
		set { isVirtual = value; }
	}

	public string DebugId
	{
		get { return node != null ? node.UniqueId.ToString() : string.Empty; }
	}

	public object Owner
	{
		get { return node; }
	}

	public DiagramNode Node
	{
		get { return node; }
	}

	/// <summary>
	/// Orders nodes by their place in the diagram's item list; nodes of link points compare equal.
	/// </summary>
	public int CompareTo(ILayoutNode other)
	{
		GraphNode otherNode = other as GraphNode;
		if (node == null || otherNode == null || otherNode.node == null || node.Parent == null)
			return 0;

		return node.Parent.Items.IndexOf(node).CompareTo(node.Parent.Items.IndexOf(otherNode.node));
	}
}
