/*
 * Base of a tree of layout nodes built over report components; each node adds itself to its
 * parent's child list or fills the parent's header or footer slot. Measure recurses so subclasses
 * can set design bounds. Arrange walks the tree with a LayoutCursor, turning design positions into
 * placed bounds. Place copies nodes that fit into a tree rooted at LayoutContext.Root and marks
 * originals as processed so later passes skip them. SaveState and RestoreState snapshot and roll
 * back the geometry and child lists of a subtree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using IxvoTran.Reporting;
using IxvoTran.Drawing;

internal abstract class LayoutNode
{
    #region Constructors
    protected LayoutNode(IComponent item, LayoutNode parent)
        : this(item, parent, false, false)
    {
    }

    /// <summary>
    /// Header and footer nodes go into the parent's band slot and are not added to Nodes, so the
    /// child loops in Arrange and Place skip them and Visit sees them only on request.
    /// </summary>
    protected LayoutNode(IComponent item, LayoutNode parent, bool asHeader, bool asFooter)
    {
        this.item = item;
        this.parent = parent;

        header = null;
        if(asHeader && parent != null)
            this.parent.header = this as BandNode;

        footer = null;
        if(asFooter && parent != null)
            this.parent.footer = this as BandNode;

		this.nodes = new List<LayoutNode>();

        designBounds = new RectangleF();
        bounds = new RectangleF();

		repeated = false;
        if ((this.parent != null) && !asHeader && !asFooter)
            this.parent.Nodes.Add(this);
    }
    #endregion

    #region Public Variables

    public abstract LayoutNode CreateNode(LayoutContext context, LayoutNode parent);

    /// <summary>
    /// Pre-order walk in the order header, children, footer; a false return from the handler skips
    /// that node's whole subtree, but its siblings are still visited.
    /// </summary>
    public void Visit<T>(NodeHandler<T> traverser, T context, bool includeHeadFoot)
    {
        if (!traverser(this, context))
            return;

        if (includeHeadFoot && header != null)
            header.Visit(traverser, context, includeHeadFoot);

        foreach (LayoutNode node in nodes)
        {
            node.Visit(traverser, context, includeHeadFoot);
        }

        if (includeHeadFoot && footer != null)
            footer.Visit(traverser, context, includeHeadFoot);
    }

    public virtual void Draw(IGraphics g, DrawContext ctx)
    {
    }

    #region Layout

	protected virtual void BeginPlace(LayoutContext context)
	{
	}

	protected virtual void Complete(LayoutContext context)
	{
	}

	/// <summary>
	/// Returns true when the whole subtree has been placed; a node that overruns the page bottom
	/// and cannot split returns false without creating a clone, so it is left for a later pass.
	/// </summary>
	public virtual bool Place(LayoutContext context, ref bool repeated)
	{
        if (Processed)
            return true;

		BeginPlace(context);

		// RequiredTail reserves room for the footers of this node and all of its ancestors; e.g. a
		// bottom of 700 with a tail of 30 needs a content bottom of at least 730.
		RectangleF rect = bounds;
		rect.Height += RequiredTail;
		RectangleF availableBounds = 
			context.AbsoluteContentBounds;

		if (availableBounds.Bottom < rect.Bottom)
		{
			if (CanSplit == false)
			{
				return false;
			}
		}
		else
		{
			// Once it fits, the headers and top margins up the tree are added above it; if that
			// overhangs the content top and the node cannot split, the context offset drops by the
			// overhang, e.g. a top of 20 against a content top of 50 lowers Offset.Y by 30.
			rect.Y -= RequiredHead;
			rect.Height += RequiredHead;

			if (rect.Top < availableBounds.Top && CanSplit == false)
			{
				PointF p = context.Offset;
				p.Y -= availableBounds.Top - rect.Top;
				context.Offset = p;
			}
		}

		LayoutNode clone = null;
		// With no current parent, the existing root is reused; otherwise the clone is attached
		// under the current parent, and the first clone ever made becomes Root.
		if (context.CurrentParent == null && context.Root != null)
			clone = context.Root;
		else
			clone = CreateNode(context, context.CurrentParent);

		context.CurrentParent = clone;
        if (context.Root == null)
            context.Root = clone;

        bool status = true;

		if (nodes.Count > 0)
		{
			foreach (LayoutNode child in nodes)
			{
				bool v = child.Place(context, ref repeated);
				status &= v;

				// A repeat signal, such as one raised by a page break, stops the remaining
				// children here except under ContinuousNode.
				if (repeated && !(this is ContinuousNode))
					break;
			}
		}

		if (WrapChildren)
			clone.FitToChildrenWithMargins(!clone.IsFirstInstance);

		// Steps back up to the clone's parent so that siblings are cloned beside this one.
		context.CurrentParent = context.CurrentParent.ParentNode;

		// Marked only when every child succeeded, so a partly placed node is visited again next
		// time, and its finished children return true at once.
		if (status)
			Processed = true;

		// A clone whose children all failed is removed from its parent, since it would be an empty
		// container on this page.
		if (nodes.Count > 0 && clone.nodes.Count == 0)
		{
			RemoveFromParent(context, clone);
		}

		clone.Complete(context);

		return status;
    }

	#region Measure
	protected virtual void BeginArrange(LayoutCursor g)
	{
	}

	/// <summary>
	/// Moves the cursor down by the vertical padding plus the growth found in Measure.
	/// </summary>
	protected virtual void EndArrange(LayoutCursor g)
    {
		PointF offset = g.Offset;
		offset.Y += Padding.Top + Padding.Bottom + Growth;
		g.Offset = offset;
    }

	/// <summary>
	/// Containers hand the cursor to their children; only leaves get bounds here, from the cursor
	/// offset plus their design position, with the width clipped to the available right edges.
	/// </summary>
	public void Arrange(LayoutCursor g, MeasureContext context)
	{
		BeginArrange(g);

		if (nodes.Count > 0)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				nodes[i].Arrange(g, context);
			}
		}
		else
		{
			PointF offPnt = g.Offset;

			// X, Y are the offset of this item relative to the parent.
			float x = 0, y = 0;

			// Leaf DataRange and ItemContainer nodes sit at the cursor itself, with no design
			// offset.
			if (!(this is DataRangeNode) && !(this is ItemContainerNode))
			{
				x = designBounds.X;
				y = designBounds.Y;
			}

			bounds = new RectangleF(
				offPnt.X + x,
				offPnt.Y + y,
				designBounds.Width,
				designBounds.Height);

			if (untransformedDesignBounds != null)
			{
				untransformedBounds = new RectangleF(
					offPnt.X + untransformedDesignBounds.Value.X,
					offPnt.Y + untransformedDesignBounds.Value.Y,
					untransformedDesignBounds.Value.Width,
					untransformedDesignBounds.Value.Height);
			}

			// e.g. a left of 80, width of 50 and right edge of 100 trim the width to 20; a left
			// past the edge gives 0.
			if (bounds.Right > g.AvailableSpace.Right)
			{
				bounds.Width =
					Math.Max(0, g.AvailableSpace.Right - bounds.Left);
			}

			if (bounds.Right > g.ParentAvailableSpace.Right)
			{
				bounds.Width = Math.Max(0,
					g.ParentAvailableSpace.Right - bounds.Left);
			}
		}

		EndArrange(g);
	}
	#endregion

	#region Transform
	protected virtual bool HasTransform
	{
		get
		{
			return false;
		}
	}

	protected virtual RectangleF RotateBounds(RectangleF rect, PointF center)
	{
		return rect;
	}

	protected virtual RectangleF UnrotateBounds(RectangleF rect, PointF center)
	{
		return rect;
	}

	protected virtual void RotateBounds(PointF[] points, PointF center)
	{
	}

	protected virtual void UnrotateBounds(PointF[] points, PointF center)
	{
	}
	#endregion

	#endregion

    #endregion

	#region Rendering

	#region Properties
	/// <summary>
	/// An item's parent container.
	/// </summary>
	public LayoutNode ParentNode
	{
		get
		{
			return parent;
		}
	}

    /// <summary>
    /// Null for the first child, for the root and for nodes absent from the parent's list, such as
    /// bands.
    /// </summary>
    public LayoutNode PreviousNode
    {
        get
        {
            if (parent == null) return null;

            int index = parent.Nodes.IndexOf(this);
            if ((index == 0) || index < 0) return null;

            return parent.Nodes[index - 1];
        }
    }

    /// <summary>
    /// Null for the last child and for the root.
    /// </summary>
    public LayoutNode NextNode
    {
        get
        {
            if (parent == null) return null;

            int index = parent.nodes.IndexOf(this);
            // An absent node, such as a header or footer band, gives index -1 and null.
            if (index < 0 || index == (parent.Nodes.Count - 1)) return null;

            return parent.Nodes[index + 1];
        }
    }

    public IList<LayoutNode> Nodes
    {
        get
        {
            return nodes;
        }
    }

	public BandNode HeaderNode
	{
		get
		{
			return header;
		}
	}

	public BandNode FooterNode
	{
		get
		{
			return footer;
		}
	}

	public RectangleF DesignBounds
	{
		get { return designBounds; }
		set { designBounds = value;	}
	}

	public RectangleF Bounds
	{
		get { return bounds; }
		set { bounds = value; }
	}

	public RectangleF UntransformedDesignBounds
	{
		get
		{
			if(untransformedDesignBounds != null)
				return (RectangleF)untransformedDesignBounds;

			return designBounds;
		}
		set
		{
			untransformedDesignBounds = value;
		}
	}

	public RectangleF UntransformedBounds
	{
		get
		{
			if(untransformedBounds != null)
				return (RectangleF)untransformedBounds;

			return bounds;
		}
		set
		{
			untransformedBounds = value;
		}
	}

	public virtual float HeaderHeight
	{
		get
		{
			if(header == null)
				return 0;

			return header.DesignBounds.Height;
		}
	}

	public virtual float FooterHeight
	{
		get
		{
			if(footer == null)
				return 0;

			return footer.DesignBounds.Height;
		}
	}

	public virtual Margins Margin
	{
		get
		{
			return emptyMargin;
		}
	}

	public virtual bool UseMargin
	{
		get
		{
			return true;
		}
	}

	public virtual bool CanSplit
	{
		get
		{
			return false;
		}
	}

	public virtual bool WrapChildren
	{
		get { return false; }
	}

	/// <summary>
	/// The gap between this node's own box, moved to the origin, and the union of its children's
	/// design boxes with their bands; e.g. a 200x100 box whose children cover (10,5)-(150,80) gives
	/// 10, 5, 50, 20. Negative gaps become 0.
	/// </summary>
	public virtual Margins Padding
	{
		get
		{
			if(nodes.Count == 0) return emptyMargin;

			// Get bounding box of the children.
			RectangleF cover = RectangleF.Empty;
			
			foreach(LayoutNode child in nodes)
			{
				RectangleF r = child.DesignBounds;
				r.Y -= child.HeaderHeight;
				r.Height += child.HeaderHeight + child.FooterHeight;

				if(cover.IsEmpty)
					cover = r;
				else
					cover = RectangleF.Union(cover, r);
			}


			RectangleF rect = DesignBounds;
			rect.X -= rect.Left;
			rect.Y -= rect.Top;

			float left = Math.Max(cover.Left - rect.Left, 0);
			float top = Math.Max(cover.Top - rect.Top, 0);
			float right = Math.Max(rect.Right - cover.Right, 0);
			float bottom = Math.Max(rect.Bottom - cover.Bottom, 0);
			
			return new Margins(left, top, right, bottom);
		}
	}


	/// <summary>
	/// Returns the space, occupied by the Header band, if any and its parent's
	/// header bands up the node tree.
	/// </summary>
	public virtual float RequiredHead
	{
		get
		{
			// e.g. a header of 20, a top margin of 5 and a parent head of 30 give 55.
			float result = HeaderHeight;
			if(UseMargin)
				result += Margin.Top;

			LayoutNode parent = ParentNode;
			if(parent == null)
				return result;

			return result + parent.RequiredHead;
		}
	}

	public virtual float RequiredTail
	{
		get
		{
			float result = FooterHeight;

			LayoutNode parent = ParentNode;
			if(parent == null)
				return result;

			return result + parent.RequiredTail;
		}
	}

	public virtual bool IsHorizontal
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Root nodes and nodes missing from the parent's list count as both first and last.
	/// </summary>
	public bool IsFirst
	{
		get
		{
			if(parent == null)
				return true;

			int index = parent.Nodes.IndexOf(this);

			return index == -1 || index == 0;
		}
	}

	public bool IsLast
	{
		get
		{
			if(parent == null)
				return true;

			int index = parent.Nodes.IndexOf(this);

			return index == -1 || index == (parent.Nodes.Count - 1);
		}
	}

	/// <summary>
	/// Backed by the repeated field, which is separate from Place's ref parameter of the same name.
	/// </summary>
	public bool Processed
	{
		get
		{
			return repeated;
		}
		set
		{
			repeated = value;
		}
	}

	#endregion

	#endregion

	#region Member Variables
	/// <summary>
	/// Read through Offset; ReportItemNode.Measure adds it to the measured Y.
	/// </summary>
	float xpos;

	IComponent item;
	LayoutNode parent;
	List<LayoutNode> nodes;

	BandNode header;
	BandNode footer;


    #region Bounds
    RectangleF designBounds;
    RectangleF bounds;

	RectangleF? untransformedDesignBounds;
	RectangleF? untransformedBounds;

	#endregion

	/// <summary>
	/// Property bags keyed by component and filled by SaveState; the field stays null until the
	/// first save, which IsSaved and RestoreState check.
	/// </summary>
	Dictionary<IComponent, Dictionary<string, object>> capturedSnapShot;
	bool repeated;
	
	/// <summary>
	/// Set by ReportItemNode.Measure to how far the measured box passes the design bottom, then
	/// added to the cursor by EndArrange.
	/// </summary>
	float growth;
	static Margins emptyMargin = new Margins(0);
	#endregion

	#region Properties

	/// <summary>
	/// A component and its serializable nested children.
	/// </summary>
    public IComponent Item 
	{
		get
		{
			return item;
		}
	}

	protected virtual bool IsPageBreak
	{
		get
		{
			return false;
		}
	}

	protected static Margins EmptyMargin
	{
		get
		{
			return emptyMargin;
		}
	}

	protected virtual bool IsFirstInstance
	{
		get
		{
			return true;
		}
	}

	internal float Growth
	{
		get
		{
			return growth;
		}
		set
		{
			growth = value;
		}
	}

	internal float Offset
	{
		get
		{
			return xpos;
		}
		set
		{
			xpos = value;
		}
	}
	#endregion

	#region Capture/Restore

	protected void SaveState()
	{
		capturedSnapShot = new Dictionary<IComponent, Dictionary<string, object>>();
		SaveCore(capturedSnapShot);
	}

	protected void RestoreState()
	{
		if(capturedSnapShot == null)
			return;

		RestoreCore(capturedSnapShot);
	}

	protected bool IsSaved
	{
		get
		{
			return capturedSnapShot != null;
		}
	}
	/// <summary>
	/// Only ReportItem nodes are saved, and a non-ReportItem node saves nothing for its subtree;
	/// Dictionary.Add throws if the same item appears twice. The child list is copied so later
	/// edits leave the snapshot unchanged.
	/// </summary>
	void SaveCore(Dictionary<IComponent,
		Dictionary<string, object>> snapshot)
	{
		ReportItem ritem = item as ReportItem;
		if(ritem!= null)
		{
			Dictionary<string, object> props =
				new Dictionary<string, object>();
			
			props.Add("bounds", designBounds);
			props.Add("drawbounds", bounds);
			props.Add("udbounds",
				untransformedDesignBounds);
			props.Add("ubounds",untransformedBounds);
			props.Add("nodes", new List<LayoutNode>(nodes));

			snapshot.Add(ritem, props);

			foreach(LayoutNode node in nodes)
			{
				node.SaveCore(snapshot);
			}
		}
	}
	/// <summary>
	/// The indexer throws if the item was not saved; the saved child list replaces the current one,
	/// and then each saved child restores itself.
	/// </summary>
	void RestoreCore(Dictionary<IComponent, Dictionary<string, object>> snapshot)
	{
		ReportItem ritem = item as ReportItem;
		if(ritem != null)
		{
			Dictionary<string, object> props = 
				snapshot[ritem];
			designBounds = (RectangleF)props["bounds"];
			bounds = (RectangleF)props["drawbounds"];
			untransformedDesignBounds =
				(RectangleF?)props["udbounds"];
			untransformedBounds = (RectangleF?)props["ubounds"];
			nodes = (List<LayoutNode>)props["nodes"];

			foreach(LayoutNode node in nodes)
			{
				node.RestoreCore(snapshot);
			}
		}
	}

	/// <summary>
	/// Changes only Y and Height, so X and Width stay as they are. Child margins are applied before
	/// band heights are added, the reverse of FitToChildren.
	/// </summary>
	public void FitToChildrenWithMargins(bool header)
	{
		if(nodes.Count == 0)
			return;

		RectangleF availableBounds = RectangleF.Empty;
		foreach(LayoutNode child in nodes)
		{
			RectangleF r = child.Bounds;
			if(header)
				r = Utilities2.ExpandByMargins(r, child.Margin);

			r.Y -= child.HeaderHeight;
			r.Height += child.HeaderHeight + child.FooterHeight;

			if(availableBounds.IsEmpty)
				availableBounds = r;
			else
				availableBounds = RectangleF.Union(availableBounds, r);
		}

		RectangleF placeToBe = Utilities2.ExpandByMargins(availableBounds, Padding);

		bounds.Y = placeToBe.Y;
		bounds.Height = placeToBe.Height;
	}

	/// <summary>
	/// Takes the union of the child bounds with their bands, plus margins when visited, and grows
	/// it by Padding. The result is clipped so it never starts left of or above the design
	/// position; e.g. a union top of 5 with a design top of 10 gives Y 10 and a height smaller by
	/// 5.
	/// </summary>
	public void FitToChildren(bool visited)
	{
		if(nodes.Count == 0)
			return;

		RectangleF availableBounds = RectangleF.Empty; 
		foreach(LayoutNode child in nodes)
		{
			RectangleF r = child.Bounds;
			r.Y -= child.HeaderHeight;
			r.Height += child.HeaderHeight + child.FooterHeight;

			if(visited)
				r = Utilities2.ExpandByMargins(r, child.Margin);

			if(availableBounds.IsEmpty)
				availableBounds = r;
			else
				availableBounds = RectangleF.Union(availableBounds, r);
		}

		RectangleF placeToBe = Utilities2.ExpandByMargins(availableBounds, Padding);

		if(placeToBe.X < designBounds.X)
		{
			placeToBe.Width -= designBounds.X - placeToBe.X;
			placeToBe.X = designBounds.X;
		}
		if(placeToBe.Y < designBounds.Y)
		{
			placeToBe.Height -= designBounds.Y - placeToBe.Y;
			placeToBe.Y = designBounds.Y;
		}

		bounds = placeToBe;
	}

	#endregion

	#region Layout

	/// <summary>
	/// Children are measured first, then the header and footer, all with the same available size.
	/// </summary>
	public virtual void Measure(SizeF available, MeasureContext s)
	{
		foreach (LayoutNode child in nodes)
		{
			child.Measure(available, s);
		}

		if (header != null)
			header.Measure(available, s);

		if (footer != null)
			footer.Measure(available, s);
	}

	public virtual void PlaceHeaderFooter(MeasureContext context)
	{
	}

	/// <summary>
	/// Removes the node from the context's current parent, not from this node.
	/// </summary>
	public virtual void RemoveFromParent(LayoutContext context, LayoutNode node)
	{
		if (context.CurrentParent != null)
			context.CurrentParent.Nodes.Remove(node);
	}

	public virtual void Commit(LayoutContext context)
	{
	}
	#endregion

	/// <summary>
	/// Copies only geometry; the new node keeps its own empty child list, bands, growth and
	/// processed flag.
	/// </summary>
	protected void CopyStateFrom(LayoutNode from)
	{
		designBounds = from.designBounds;
		bounds = from.bounds;
		untransformedDesignBounds = from.untransformedDesignBounds;
		untransformedBounds = from.untransformedBounds;
	}

	/// <summary>
	/// Moves only the placed bounds; the design bounds are unchanged.
	/// </summary>
	public void Shift(float x, float y)
	{
		bounds.X += x;
		bounds.Y += y;

		if(untransformedBounds != null)
		{
			RectangleF r = (RectangleF)untransformedBounds;
			r.X += x;
			r.Y += y;

			untransformedBounds = r;
		}
	}
}
