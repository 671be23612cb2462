/*
 * Models one node of a report layout tree built over WPF DependencyObject items, and moves that
 * tree through measuring, arranging and pagination. Arrange walks the tree with a cursor, gives
 * leaf nodes absolute bounds from their design bounds and the cursor offset, and lets OnArrange
 * hooks advance the cursor. Layout then copies the source tree into a result tree through
 * CreateContinuation. It uses the LayoutPass to track the current result parent and the page
 * content bounds, and rejects nodes that cannot split and overflow the page. Header and footer
 * band nodes hang off separate slots instead of the child list, and their heights widen the
 * padding, fitting and head/tail reserve computations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Reporting.Wpf;
using System.Windows;

internal abstract class LayoutNode
{
	#region Constructor

	static LayoutNode()
	{
		emptyMargin = new Thickness(0);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LayoutNode"/> class.
	/// </summary>
	/// <param name="item">The item.</param>
	/// <param name="parent">The parent.</param>
	protected LayoutNode(DependencyObject item, LayoutNode parent)
		: this(item, parent, false, false)
	{
	}

	/// <summary>
	/// Header and footer nodes go into the parent's HeaderNode or FooterNode slot rather than its
	/// Nodes list, so the child loops in Layout, Arrange and the fit methods skip them; the slot
	/// gets null if this node is not a BandNode. A node with a null parent becomes a root and
	/// registers nowhere.
	/// </summary>
	protected LayoutNode(DependencyObject item, LayoutNode parent, bool isHeaderNode, bool isFooterNode)
	{
		this.item = item;
		this.parentNode = parent;
		this.headerNode = null;
		if (isHeaderNode && parent != null)
			this.parentNode.headerNode = this as BandNode;
		this.footerNode = null;
		if (isFooterNode && parent != null)
			this.parentNode.footerNode = this as BandNode;
		this.subordinates = new List<LayoutNode>();
		this.designBounds = new Rect();
		this.bounds = new Rect();
		processed = false;
		if (parentNode != null &&
			!isHeaderNode && !isFooterNode)
			this.parentNode.Nodes.Add(this);
	}

	#endregion

	#region Tree Traversing

	/// <summary>
	/// Pre-order traversal: when the visitor returns false for a node, that node's header, children
	/// and footer are all skipped. With visitHeaderFooter set, the header is visited before the
	/// children and the footer after them.
	/// </summary>
	public void Visit<T> (IxvoTran.Reporting.NodeVisitor<T> visit, T context, bool visitHeaderFooter)
	{
		if (!visit(this, context))
			return;

		if (visitHeaderFooter && headerNode != null)
			headerNode.Visit<T> (visit, context, visitHeaderFooter);
		foreach (var node in subordinates)
			node.Visit<T>(visit, context, visitHeaderFooter);
		if (visitHeaderFooter && footerNode != null)
			footerNode.Visit<T> (visit, context, visitHeaderFooter);
	}
	#endregion

	#region Rendering

	public virtual void Render(RenderTargetContext context)
	{
	}

	#endregion Rendering

	#region Pagination

	protected virtual void OnBeforeLayout(LayoutPass context)
	{
	}

	protected virtual void OnAfterLayout(LayoutPass context)
	{
	}

	/// <summary>
	/// Builds the resulting report structure by copying this instance and its
	/// child nodes to the result. Header and footer nodes are not copied in 
	/// the result as they are rendered at specific places. Instead insertion
	/// spaces are automatically left at the top and bottom of the report area.  
	/// </summary>
	/// <param name="context">The context.</param>
	/// <param name="stop">Set when the pass must stop.</param>
	public virtual bool Layout(LayoutPass context, ref bool stop)
	{
		// A subtree already placed completely in an earlier call counts as success and adds
		// nothing to the result tree, so a later pass continues with only the unprocessed nodes.
		if (processed)
			return true;

		OnBeforeLayout(context);

		// The tested area is the node's arranged bounds extended downward by the padding and
		// footer space that this node and all its ancestors still need below it.
		Rect activeArea = bounds;
		activeArea.Height += RequiredTail;
		Rect contentSizeBounds = context.AbsoluteContentBounds;
		// Overflowing the page bottom fails at once for a node that cannot split, before any
		// continuation is made; a splittable node proceeds and lets its children decide.
		if (contentSizeBounds.Bottom < activeArea.Bottom)
		{
			if (!CanSplit)
				return false;
		}
		else
		{
			// When the node fits at the bottom, the area is also extended upward by the head
			// reserve. If that pushes its top above the page, an unsplittable node moves the pass
			// offset up by the overshoot: a content top of 100 and an area top of 90 lower
			// Offset.Y by 10.
			activeArea.Y -= RequiredHead;
			activeArea.Height += RequiredHead;
			if (activeArea.Top < contentSizeBounds.Top && !CanSplit)
			{
				Point ofs = context.Offset;
				ofs.Y -= contentSizeBounds.Top - activeArea.Top;
				context.Offset = ofs;
			}
		}

		// The first node laid out while a Root exists and no current parent is set reuses that
		// Root as its result instance. Every other node adds a continuation under the current
		// result parent, and the first continuation made while Root is null becomes the Root.
		LayoutNode parentNodeFromResult = null;
		if (context.CurrentParent == null && context.Root != null)
			parentNodeFromResult = context.Root;
		else
			parentNodeFromResult = this.CreateContinuation(context, context.CurrentParent);
		context.CurrentParent = parentNodeFromResult;
		if (context.Root == null)
			context.Root = parentNodeFromResult;

		bool result = true;
		if (subordinates.Count > 0)
		{
			// Every child is attempted and their results are ANDed together; once a child sets
			// stop, the remaining children are skipped unless this node is a SectionNode.
			foreach (LayoutNode node in subordinates)
			{
				bool subResult = node.Layout(context, ref stop);
				result &= subResult;
				if (stop && !(this is SectionNode))
					break;
			}
		}

		// Wrapping nodes resize their result instance vertically around the children just placed;
		// child margins are counted only when that instance's IsFirstInstance is false.
		if (this.WrapChildren)
		{
			bool firstInstance = parentNodeFromResult.IsFirstInstance;
			parentNodeFromResult.FitHeightToChildren(!firstInstance);
		}

		// Restores the result parent for the caller; this must happen before DetachNode, which
		// removes the empty instance from the restored parent.
		context.CurrentParent = context.CurrentParent.ParentNode;

		// Only a fully successful subtree is marked processed, so a partly placed one is tried
		// again by the next pass.
		if (result)
			processed = true;
		// A container whose instance received no children is removed from the result so that no
		// empty shell remains; OnAfterLayout still runs on it.
		if (subordinates.Count > 0 && parentNodeFromResult.Nodes.Count == 0)
			this.DetachNode(context, parentNodeFromResult);
		parentNodeFromResult.OnAfterLayout(context);

		return result;
	}

	#endregion Pagination

	#region Layout
	protected virtual void OnBeforeArrange(LayoutCursor context)
	{
	}

	/// <summary>
	/// Moves the cursor down by the vertical padding plus any Growth recorded for the node.
	/// </summary>
	protected virtual void OnArrange(LayoutCursor context)
	{
		context.Offset = new Point(context.Offset.X,
				context.Offset.Y + (Padding.Top + Padding.Bottom + growth));
	}

	/// <summary>
	/// Carries the layout operation recursively in the subtree rooted 
	/// at this node.
	/// </summary>
	/// <param name="context">The cursor.</param>
	/// <param name="layoutContext">The layout context.</param>
	public void Arrange(LayoutCursor context, LayoutContext layoutContext)
	{
		// Containers only recurse and never set their own bounds here; leaves get absolute bounds
		// by offsetting their design bounds with the cursor position.
		OnBeforeArrange(context);

		if (subordinates.Count > 0)
		{
			for (int i = 0; i < subordinates.Count; i++)
			{
				subordinates[i].Arrange(context, layoutContext);
			}
		}
		else
		{
			Point currentOffset = context.Offset;
			bounds = new Rect(
				currentOffset.X + designBounds.X,
				currentOffset.Y + designBounds.Y,
				designBounds.Width,
				designBounds.Height);

			if (untransformedDesignBounds.HasValue)
			{
				untransformedAbsoluteContentBounds = new Rect(
					currentOffset.X + untransformedDesignBounds.Value.X,
					currentOffset.Y + untransformedDesignBounds.Value.Y,
					untransformedDesignBounds.Value.Width,
					untransformedDesignBounds.Value.Height);
			}

			// Width is clipped to the available space and then to the parent's. For example, a
			// left of 50 and an AvailableSpace right of 200 shrink a 200-wide box to 150, and a
			// left past the edge gives 0.
			if (bounds.Right > context.AvailableSpace.Right)
			{
				bounds.Width = Math.Max(0, context.AvailableSpace.Right - bounds.Left);
			}
			if (bounds.Right > context.ParentAvailableSpace.Right)
			{
				// constrain available space within parent ...
				bounds.Width = Math.Max(0, context.ParentAvailableSpace.Right - bounds.Left);
			}
		}

		OnArrange(context);
	}
	#endregion

	#region Bounds Querying
	protected virtual bool HasTransform
	{
		get { return false; }
	}

	protected virtual Rect TransformBounds2(Rect r, Point offset)
	{
		return r;
	}

	protected virtual Rect UntransformBounds(Rect r, Point offset)
	{
		return r;
	}

	protected virtual void TransformPoints(Point[] points, Point offset)
	{
	}

	protected virtual void UntransformPoints(Point[] points, Point offset)
	{
	}

	/// <summary>
	/// Recomputes only Y and Height. Children's current bounds are extended by their header and
	/// footer heights and, when first is set, by their margins; their union is then inflated by
	/// this node's padding. Zero-height children are ignored, and with none left the bounds stay as
	/// they were.
	/// </summary>
	public void FitHeightToChildren(bool first)
	{
		Rect pagedBounds = Rect.Empty;
		foreach (LayoutNode node in subordinates)
		{
			Rect bounds = node.Bounds;
			if (bounds.Height == 0)
				continue;
			if (first)
				bounds = LayoutHelpers.InflateRect(bounds, node.Margin);
			bounds.Y -= node.HeaderHeight;
			bounds.Height += node.HeaderHeight + node.FooterHeight;
			if (pagedBounds.IsEmpty)
			{
				pagedBounds = bounds;
				continue;
			}
			pagedBounds.Union(bounds);
		}
		Rect r = this.bounds;
		if (!pagedBounds.IsEmpty)
			r = LayoutHelpers.InflateRect(pagedBounds, Padding);
		this.bounds.Y = r.Y;
		this.bounds.Height = r.Height;
	}

	public void FitBounds(bool first)
	{
		FitBoundsToChildren(first, false);
	}

	/// <summary>
	/// Works like FitHeightToChildren but replaces the whole rectangle, and adds margins after the
	/// header and footer extension. With useMax, rectangles are merged through
	/// DataExtensions.UnionRect instead of Rect.Union. With no measured children the result is a
	/// zero-size rectangle at the current position.
	/// </summary>
	public void FitBoundsToChildren(bool first, bool useMax)
	{
		Rect pagedBounds = Rect.Empty;
		foreach (LayoutNode node in subordinates)
		{
			Rect bounds = node.Bounds;
			if (bounds.Height == 0)
				continue;
			bounds.Y -= node.HeaderHeight;
			bounds.Height += node.HeaderHeight + node.FooterHeight;
			if (first)
				bounds = LayoutHelpers.InflateRect(bounds, node.Margin);
			if (pagedBounds.IsEmpty)
			{
				pagedBounds = bounds;
				continue;
			}
			if (useMax)
				pagedBounds = DataExtensions.UnionRect(pagedBounds, bounds);
			else
				pagedBounds.Union(bounds);
		}
		Rect r;
		if (!pagedBounds.IsEmpty)
			r = LayoutHelpers.InflateRect(pagedBounds, Padding);
		else
			r = new Rect(this.bounds.X, this.bounds.Y, 0, 0);
		// The fitted rectangle may not start left of or above the design origin: an X of 5 against
		// a design X of 10 moves X to 10 and cuts the width by 5, never below 0.
		if (r.X < designBounds.X)
		{
			r.Width = Math.Max(0, r.Width - (designBounds.X - r.X));
			r.X = designBounds.X;
		}
		if (r.Y < designBounds.Y)
		{
			r.Height = Math.Max(0, r.Height - (designBounds.Y - r.Y));
			r.Y = designBounds.Y;
		}
		this.bounds = r;
	}
	#endregion

	#region ResizeToFit

	/// <summary>
	/// Children are measured before the header and footer bands.
	/// </summary>
	public virtual void Measure(Size contentDimensions, LayoutContext context)
	{
		foreach (LayoutNode node in subordinates)
			node.Measure(contentDimensions, context);
		if (headerNode != null)
			headerNode.Measure(contentDimensions, context);
		if (footerNode != null)
			footerNode.Measure(contentDimensions, context);
	}

	public virtual void OnMeasureStart(LayoutContext context)
	{
	}

	#endregion

	#region Helpers

	/// <summary>
	/// Nodes must reimplement this abstract method to make a copy of themselves
	/// in the report structure created through the Layout method.
	/// </summary>
	/// <param name="context">The context.</param>
	/// <param name="parent">The result parent.</param>
	public abstract LayoutNode CreateContinuation(LayoutPass context, LayoutNode parent);

	/// <summary>
	/// Make this neutral when the resulting parent contains zero subordinates
	/// </summary>
	/// <param name="context"></param>
	/// <param name="parent"></param>
	public virtual void DetachNode(LayoutPass context, LayoutNode parent)
	{
		// Removes the given result instance from the current result parent; with no current parent
		// nothing changes.
		if (context.CurrentParent != null)
			context.CurrentParent.Nodes.Remove(parent);
	}

	public virtual void OnFinish(LayoutPass context)
	{
	}

	/// <summary>
	/// Copies only geometry; tree links, header and footer slots, Processed and Growth keep the
	/// values set on the new instance.
	/// </summary>
	protected void CopyStateFrom(LayoutNode source)
	{
		this.designBounds = source.designBounds;
		this.bounds = source.bounds;
		this.untransformedDesignBounds = source.untransformedDesignBounds;
		this.untransformedAbsoluteContentBounds = source.untransformedAbsoluteContentBounds;
	}

	/// <summary>
	/// Shifts the absolute bounds and the untransformed absolute bounds together; design bounds
	/// stay relative.
	/// </summary>
	public void OffsetBy(double dx, double dy)
	{
		this.bounds.X += dx;
		this.bounds.Y += dy;
		if (this.untransformedAbsoluteContentBounds.HasValue)
		{
			Rect r = untransformedAbsoluteContentBounds.Value;
			r.X += dx;
			r.Y += dy;
			this.untransformedAbsoluteContentBounds = r;
		}
	}

	#endregion

	#region Properties
	public DependencyObject Item
	{
		get
		{
			return this.item;
		}
	}

	public LayoutNode ParentNode
	{
		get
		{
			return this.parentNode;
		}
	}

	public LayoutNode PreviousNode
	{
		get
		{
			// Returns null for a root, for the first child, or for a node absent from its parent's
			// list, such as a header or footer.
			if (this.parentNode == null)
				return null;
			int index = this.parentNode.Nodes.IndexOf(this);
			if (index <= 0)
				return null;
			return this.parentNode.Nodes[index - 1];
		}
	}

	public LayoutNode NextNode
	{
		get
		{
			if (this.parentNode == null)
				return null;
			// Also returns null for the last child and for nodes that are not in the list.
			int index = this.parentNode.subordinates.IndexOf(this);
			if (index < 0 || index >= this.parentNode.Nodes.Count - 1)
				return null;
			return this.parentNode.Nodes[index + 1];
		}
	}

	public IList<LayoutNode> Nodes
	{
		get
		{
			return this.subordinates;
		}
	}

	public BandNode HeaderNode
	{
		get
		{
			return this.headerNode;
		}
	}

	public BandNode FooterNode
	{
		get
		{
			return this.footerNode;
		}
	}

	public Rect DesignBounds
	{
		get
		{
			return this.designBounds;
		}
		set
		{
			this.designBounds = value;
		}
	}

	public Rect Bounds
	{
		get
		{
			return this.bounds;
		}
		set
		{
			bounds = value;
		}
	}

	public Rect UntransformedDesignBounds
	{
		get
		{
			// Falls back to the transformed design bounds when no untransformed value has been
			// assigned.
			return untransformedDesignBounds.HasValue ? untransformedDesignBounds.Value : designBounds;
		}
		set
		{
			untransformedDesignBounds = value;
		}
	}

	public Rect UntransformedBounds
	{
		get
		{
			// Falls back to the transformed bounds when no untransformed value has been set by
			// Arrange, CopyStateFrom or the setter.
			return untransformedAbsoluteContentBounds.HasValue ? untransformedAbsoluteContentBounds.Value : bounds;
		}
		set
		{
			untransformedAbsoluteContentBounds = value;
		}
	}

	public virtual double HeaderHeight { get { return headerNode != null ? headerNode.DesignBounds.Height : 0; } }
	public virtual double FooterHeight { get { return footerNode != null ? footerNode.DesignBounds.Height : 0; } }

	public virtual Thickness Margin { get { return (Item is FrameworkElement) ? ((FrameworkElement)Item).Margin : emptyMargin; } }
	public virtual bool UseMargin { get { return true; } }
	public virtual bool CanSplit { get { return false; } }
	public virtual bool WrapChildren { get { return false; } }
	/// <summary>
	/// Derived from design geometry. The parent's design rectangle is moved to the origin and
	/// compared with the union of child design bounds, each extended by its header and footer
	/// heights. For a 100 by 50 parent whose children span (10,5) to (90,40), the result is 10, 5,
	/// 10, 10. Negative gaps become 0, and a childless node has no padding.
	/// </summary>
	public virtual Thickness Padding
	{
		get
		{
			if (subordinates.Count == 0)
				return emptyMargin;
			Rect r = Rect.Empty;
			foreach (LayoutNode node in this.subordinates)
			{
				Rect nodeBounds = node.DesignBounds;
				nodeBounds.Y -= node.HeaderHeight;
				nodeBounds.Height += node.HeaderHeight + node.FooterHeight;
				if (r.IsEmpty)
				{
					r = nodeBounds;
					continue;
				}
				r.Union(nodeBounds);
			}
			Rect parentRect = this.DesignBounds;
			parentRect.X-=parentRect.Left;
			parentRect.Y -= parentRect.Top;
			double leftMargin = Math.Max(r.Left - parentRect.Left, 0);
			double topMargin = Math.Max(r.Top - parentRect.Top, 0);
			double rightMargin = Math.Max(parentRect.Right - r.Right, 0);
			double bottomMargin = Math.Max(parentRect.Bottom - r.Bottom, 0);
			return new Thickness(leftMargin, topMargin, rightMargin, bottomMargin);
		}
	}

	public virtual double RequiredHead
	{
		get
		{
			// Adds this node's top padding, header height and, when UseMargin is set, top margin
			// to the same reserve of every ancestor; for example 4+10+2 under a root needing 3
			// gives 19.
			double result = this.Padding.Top + HeaderHeight;
			if (UseMargin) result += this.Margin.Top;
			LayoutNode parent = this.ParentNode;
			if (parent == null)
				return result;
			return result + parent.RequiredHead;
		}
	}

	public virtual double RequiredTail
	{
		get
		{
			// The tail reserve adds bottom padding and footer height up the chain, but never
			// margins.
			double result = this.Padding.Bottom + FooterHeight;
			LayoutNode parent = this.ParentNode;
			if (parent == null)
				return result;
			return result + parent.RequiredTail;
		}
	}

	public virtual bool IsHorizontal
	{
		get { return false; }
	}

	public bool IsFirst
	{
		get 
		{
			// A root, or a node missing from its parent's Nodes such as a header or footer band,
			// counts as both first and last.
			if (this.parentNode == null)
				return true;
			int index = this.parentNode.Nodes.IndexOf(this);
			return index == -1 || index == 0;
		}
	}

	public bool IsLast
	{
		get
		{
			if (this.parentNode == null)
				return true;
			int index = this.parentNode.Nodes.IndexOf(this);
			return index == -1 || index == this.parentNode.Nodes.Count - 1;
		}
	}

	public bool Processed
	{
		get {return processed;}
		set { processed = value; }
	}
	#endregion

	#region Fields
	private DependencyObject item;
	private LayoutNode parentNode;
	private List<LayoutNode> subordinates;
	private BandNode headerNode;
	private BandNode footerNode;
	private Rect designBounds; // layout time bounds
	private Rect? untransformedDesignBounds; // layout time bounds - without transform applied
	private Rect bounds; // compute time or layout time bounds
	private Rect? untransformedAbsoluteContentBounds; // compute time or layout time bounds - without transform applied
	/// <summary>
	/// Shared zero thickness, set once by the static constructor and returned when an item has no
	/// margin or a node has no children.
	/// </summary>
	static Thickness emptyMargin;
	bool processed; // for multipage reports
	#endregion

	#region Internal Properties
	protected virtual bool IsPageBreak
	{
		get
		{
			return false;
		}
	}

	protected virtual bool IsFirstInstance
	{
		get 
		{
			return true;
		}
	}

	/// <summary>
	/// Extra height added to the cursor advance in OnArrange.
	/// </summary>
	internal double Growth
	{
		get { return growth; }
		set { growth = value; }
	}
	double growth;

	protected static Thickness EmptyMargin
	{
		get { return emptyMargin; }
	}

	#endregion

}
