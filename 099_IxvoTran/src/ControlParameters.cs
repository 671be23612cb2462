/*
 * Adapts a Diagram to the IGraph interface through an IDiagramBridge made by the virtual
 * CreateItemSet. The item-based constructors store link-filter flags, feed each node from
 * GetSourceNodes into the bridge and cache the bridge's node and link collections. AddNode,
 * AddLink, CreateNode and CreateLink later reuse those same flags. Offset is set first, and then
 * ApplyOffset or AnimateOffset passes it to the node and link owners. ExtendedDiagramGraph differs
 * only in the bridge it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Animations;
using IxvoTran.Diagramming;

internal class DiagramGraph : IGraph
{
	private PointF offset;
	private IDiagramBridge graph;
	/// <summary>
	/// These flags are stored by InitializeGraph and passed unchanged to every later bridge AddNode
	/// and AddLink call; the diagram-only and directed-only constructors leave them false.
	/// </summary>
	private bool containerLinks;
	private bool ignoreInvisibleLinks;
	private bool ignoreTransparentLinks;
	private bool ignoreAllLinks;
	private bool isVirtual;
	private bool ignoreExpanded;
	private Diagram diagram;
	/// <summary>
	/// These are re-read from the bridge after InitializeGraph, AddNode and AddLink, while
	/// CreateNode and CreateLink add to the cached collections directly.
	/// </summary>
	private LayoutNodeCollection nodes;
	private LayoutLinkCollection links;
	private bool directed;

	/// <summary>
	/// Creates the bridge over the diagram's items, or over null when there is no diagram, but adds
	/// no nodes; every filter flag stays false.
	/// </summary>
	public DiagramGraph(Diagram diagram)
	{
		this.diagram = diagram;
		directed = true;
		nodes = new LayoutNodeCollection();
		links = new LayoutLinkCollection();
		graph = CreateItemSet(diagram == null ? null : diagram.Items);
	}

	/// <summary>
	/// No diagram is kept, so DocRect returns RectangleF.Empty and the bridge starts over null.
	/// </summary>
	public DiagramGraph(bool directed)
	{
		this.directed = directed;
		nodes = new LayoutNodeCollection();
		links = new LayoutLinkCollection();
		graph = CreateItemSet(null);
	}

	/// <summary>
	/// The shorter overloads fill in defaults: ignoreDisabled is false here, ignoreTransparent and
	/// ignoreAllLinks are true, and setIsVirtual and ignoreExpanded are false. Where ignoreDisabled
	/// is given, Directed is its negation.
	/// </summary>
	public DiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks)
	{
		this.diagram = diagram;
		this.directed = true;
		InitializeGraph(items, outLinks, false, true,
			true, false, false);
	}

	public DiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled)
	{
		this.diagram = diagram;
		this.directed = !ignoreDisabled;
		InitializeGraph(items, outLinks, ignoreDisabled, true,
			true, false, false);
	}

	public DiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent)
	{
		this.diagram = diagram;
		this.directed = !ignoreDisabled;
		InitializeGraph(items, outLinks, ignoreDisabled, ignoreTransparent,
			true, false, false);
	}

	public DiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent, bool ignoreAllLinks)
	{
		this.diagram = diagram;
		this.directed = !ignoreDisabled;
		InitializeGraph(items, outLinks, ignoreDisabled, ignoreTransparent,
			ignoreAllLinks, false, false);
	}

	public DiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent, bool ignoreAllLinks, bool setIsVirtual)
	{
		this.diagram = diagram;
		this.directed = !ignoreDisabled;
		InitializeGraph(items, outLinks, ignoreDisabled, ignoreTransparent,
			ignoreAllLinks, setIsVirtual, false);
	}

	public DiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent, bool ignoreAllLinks,
		bool setIsVirtual, bool ignoreExpanded)
	{
		this.diagram = diagram;
		this.directed = !ignoreDisabled;
		InitializeGraph(items, outLinks, ignoreDisabled, ignoreTransparent,
			ignoreAllLinks, setIsVirtual, ignoreExpanded);
	}

	/// <summary>
	/// Needs a non-null diagram, since GetSourceNodes reads diagram.Nodes by default. CreateItemSet
	/// and GetSourceNodes are virtual calls made during construction, so an override runs before a
	/// derived constructor body has set its fields.
	/// </summary>
	private void InitializeGraph(DiagramItemCollection items, bool outlinks,
		bool ignoreDisabled, bool ignoreTransparent, bool ignoreAllLinks,
		bool setIsVirtual, bool ignoreExpanded)
	{
		graph = CreateItemSet(items);
		containerLinks = outlinks;
		ignoreInvisibleLinks = ignoreDisabled;
		ignoreTransparentLinks = ignoreTransparent;
		this.ignoreAllLinks = ignoreAllLinks;
		isVirtual = setIsVirtual;
		this.ignoreExpanded = ignoreExpanded;
		foreach (DiagramNode node in GetSourceNodes())
		{
			graph.AddNode(node, outlinks, ignoreDisabled,
				ignoreTransparent, ignoreAllLinks, setIsVirtual);
		}

		graph.SetLayoutEnabled(ignoreExpanded);

		nodes = graph.Nodes;
		links = graph.Links;
	}

	/// <summary>
	/// Returns a collections of diagram nodes. By default all diagram nodes are returned.
	/// Override this method in your custom class if you want to limit the number of nodes 
	/// taking part in the calculation.
	/// </summary>
	protected virtual System.Collections.IEnumerable GetSourceNodes()
	{
		return diagram.Nodes;
	}

	/// <summary>
	/// Returns null if the bridge's result is not a GraphNode, because of the as cast.
	/// </summary>
	public GraphNode AddNode(DiagramNode node)
	{
		var result = graph.AddNode(node, containerLinks, ignoreInvisibleLinks,
			ignoreTransparentLinks, ignoreAllLinks, isVirtual) as GraphNode;
		graph.SetLayoutEnabled(ignoreExpanded);

		nodes = graph.Nodes;
		links = graph.Links;
		return result;
	}

	public void AddLink(DiagramLink link)
	{
		graph.AddLink(link, containerLinks, ignoreInvisibleLinks,
			ignoreTransparentLinks, ignoreAllLinks, isVirtual);
		graph.SetLayoutEnabled(ignoreExpanded);

		nodes = graph.Nodes;
		links = graph.Links;
	}

	/// <summary>
	/// Unlike AddNode, this passes false to SetLayoutEnabled, marks the node virtual and appends it
	/// to the cached collection itself.
	/// </summary>
	public ILayoutNode CreateNode(RectangleF rct)
	{
		DiagramNode diagramNode = CreateDiagramNode(rct);
		ILayoutNode node = graph.AddNode(diagramNode, containerLinks, ignoreInvisibleLinks,
			ignoreTransparentLinks, ignoreAllLinks, isVirtual);
		graph.SetLayoutEnabled(false);
		node.IsVirtual = true;
		nodes.AddNode(node);
		return node;
	}

	/// <summary>
	/// When the bridge has an Items collection, the new node is added to it as both arguments;
	/// otherwise it is only returned.
	/// </summary>
	protected virtual DiagramNode CreateDiagramNode(RectangleF rct)
	{
		var node = diagram.Factory.CreateShapeNode(rct);
		if (this.graph.Items != null)
		{
			this.graph.Items.Add(node, node);
		}
		return node;
	}

	public void RemoveNode(ILayoutNode node)
	{
		RemoveNodeCore(node);
	}

	/// <summary>
	/// Removes the owning DiagramNode from the diagram only if the diagram still holds it, then
	/// drops the layout node. A node that is not an INodeOwner throws NullReferenceException on the
	/// first line.
	/// </summary>
	protected virtual void RemoveNodeCore(ILayoutNode node)
	{
		DiagramNode diaNode = (node as INodeOwner).Owner as DiagramNode;
		if (diaNode != null)
		{
			if (this.diagram.Nodes.Contains(diaNode))
			{
				this.diagram.Nodes.Remove(diaNode);
			}
		}

		this.nodes.RemoveNode(node);
	}

	/// <summary>
	/// This is the link counterpart of CreateNode: the new link is virtual and is appended to the
	/// cached Links.
	/// </summary>
	public virtual ILayoutLink CreateLink(ILayoutNode tail, ILayoutNode head)
	{
		DiagramLink diagramLink = CreateDiagramLink(tail, head);
		ILayoutLink link = graph.AddLink(diagramLink, containerLinks, ignoreInvisibleLinks,
			ignoreTransparentLinks, ignoreAllLinks, isVirtual);
		graph.SetLayoutEnabled(false);
		link.IsVirtual = true;
		links.AddLink(link);
		return link;
	}

	/// <summary>
	/// Both endpoints must be GraphNode instances, because their Node values are what go to the
	/// factory.
	/// </summary>
	protected virtual DiagramLink CreateDiagramLink(ILayoutNode tail, ILayoutNode head)
	{
		DiagramLink diagramLink = diagram.Factory.CreateDiagramLink((tail as GraphNode).Node,
			(head as GraphNode).Node);

		if (this.graph.Items != null)
		{
			this.graph.Items.Add(diagramLink, diagramLink);
		}

		return diagramLink;
	}


	public virtual void RemoveLink(ILayoutLink link)
	{
		RemoveLinkCore(link);
	}

	/// <summary>
	/// Deletes an existing virtual link from the diagram
	/// </summary>
	/// <param name="link">The virtual link to delete</param>
	protected virtual void RemoveLinkCore(ILayoutLink link)
	{
		// Follows RemoveNodeCore, with link required to implement ILinkOwner.
		DiagramLink diaLink = (link as ILinkOwner).Owner as DiagramLink;
		if (diaLink != null)
		{
			if (this.diagram.Links.Contains(diaLink))
			{
				this.diagram.Links.Remove(diaLink);
			}
		}

		this.links.RemoveLink(link);
	}

	public void ApplyOffset()
	{
		ApplyOffset(false);
	}

	/// <summary>
	/// moveLinks reaches only the node owners; link owners always receive the offset.
	/// </summary>
	public void ApplyOffset(bool moveLinks)
	{
		foreach (INodeOwner node in nodes)
		{
			node.Invalidate(moveLinks, Offset.X, Offset.Y);
		}

		foreach (ILinkOwner link in links)
		{
			link.Invalidate(Offset.X, Offset.Y);
		}
	}

	/// <summary>
	/// Passes options and the caller's animations list to each node owner's Invalidate; unlike
	/// ApplyOffset, link owners are not invalidated here.
	/// </summary>
	public void AnimateOffset(bool moveLinks, AnimationOptions options, List<Animation> animations)
	{
		foreach (INodeOwner node in nodes)
		{
			node.Invalidate(moveLinks, Offset.X, Offset.Y, options, animations);
		}
	}

	public virtual LayoutNodeCollection Nodes
	{
		get { return nodes; }
	}

	public virtual LayoutLinkCollection Links
	{
		get { return links; }
	}

	/// <summary>
	/// Gets a collection of links which we had to ignore.
	/// </summary>
	public virtual List<ILayoutLink> IgnoredLinks
	{
		get { return graph.IgnoredLinks; }
	}

	public virtual Dictionary<ILayoutLink, List<ILayoutLink>> IgnoredLinksMap
	{
		get { return graph.IgnoredLinksMap; }
	}

	public virtual RectangleF DocRect
	{
		get { return diagram == null ? RectangleF.Empty : diagram.Bounds; }
	}

	public virtual bool Directed
	{
		get { return directed; }
	}

	/// <summary>
	/// Returns the first node in collection order with no incoming links. It returns null for an
	/// empty graph or when every node has an in-link, as when all nodes lie on cycles. For A→B→C it
	/// returns A.
	/// </summary>
	public ILayoutNode Root
	{
		get
		{
			foreach (ILayoutNode x in nodes)
			{
				if (x.InLinks.Count == 0) return x;
			}
			return null;
		}
	}

	/// <summary>
	/// Starts from 0,0,0,0 and unions every node's bounds. With includeLinks it also adds, as
	/// zero-size rectangles, each point of links that have a diagram link and are modified. Items
	/// that are not GraphNode or GraphLink make the foreach cast throw.
	/// </summary>
	public virtual RectangleF GetDocRect(bool includeLinks)
	{
		RectangleF rct = new RectangleF(0, 0, 0, 0);
		foreach (GraphNode xn in nodes)
		{
			rct = InternalUtils.UnionNonEmptyRects(rct, xn.Bounds);
		}

		if (includeLinks)
		{
			foreach (GraphLink xl in links)
			{
				if (xl.Link == null)
					continue;
				if (!xl.IsModified)
					continue;

				foreach (PointF xp in xl.Points)
				{
					rct = InternalUtils.UnionRects(rct, new RectangleF(xp, new SizeF(0, 0)));
				}
			}
		}

		return rct;
	}

	/// <summary>
	/// Read by ApplyOffset and AnimateOffset; it is (0,0) until set.
	/// </summary>
	internal PointF Offset
	{
		get { return offset; }
		set { offset = value; }
	}

	protected virtual IDiagramBridge CreateItemSet(DiagramItemCollection items)
	{
		return new DefaultItemSet(items);
	}
}

internal class ExtendedDiagramGraph : DiagramGraph
{
	public ExtendedDiagramGraph(Diagram diagram)
		: base(diagram)
	{
	}

	public ExtendedDiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks)
		: base(diagram, items, outLinks)
	{
	}

	public ExtendedDiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks, bool ignoreDisabled)
		: base(diagram, items, outLinks, ignoreDisabled)
	{
	}

	public ExtendedDiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent)
		: base(diagram, items, outLinks, ignoreDisabled, ignoreTransparent)
	{
	}

	public ExtendedDiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent, bool ignoreAllLinks)
		: base(diagram, items, outLinks, ignoreDisabled, ignoreTransparent, ignoreAllLinks)
	{
	}

	public ExtendedDiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent, bool ignoreAllLinks, bool setIsVirtual)
		: base(diagram, items, outLinks, ignoreDisabled, ignoreTransparent, ignoreAllLinks, setIsVirtual)
	{
	}

	public ExtendedDiagramGraph(Diagram diagram, DiagramItemCollection items, bool outLinks,
		bool ignoreDisabled, bool ignoreTransparent, bool ignoreAllLinks,
		bool setIsVirtual, bool ignoreExpanded)
		: base(diagram, items, outLinks, ignoreDisabled, ignoreTransparent, ignoreAllLinks, setIsVirtual, ignoreExpanded)
	{
	}

	protected override IDiagramBridge CreateItemSet(DiagramItemCollection items)
	{
		return new ExtendedItemSet(items);
	}
}
