/*
 * Base of the layout tree, used in three passes. Measure sets design bounds top-down. Paginate
 * walks the template tree against the page content area and builds instance trees through
 * CreateInstance, tracking the current parent in the context. Arrange then positions each instance
 * using an ArrangeContext offset. Headers and footers are linked to the parent in separate fields
 * and are not added to Nodes. Bounds are recomputed from children with UpdateBounds or
 * UpdateVerticalBounds.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace A
{
	internal abstract class LayoutNode
	{
		private static Thickness emptyMargin;

		private DependencyObject item;

		private LayoutNode parent;

		private List<LayoutNode> nodes;

		private UEY header;

		private UEY footer;

		private Rect designBounds;

		private Rect bounds;

		/// <summary>
		/// Set only for transformed nodes. While null, the untransformed properties fall back to
		/// the plain bounds.
		/// </summary>
		private Rect? untransformedDesignBounds;

		private Rect? untransformedBounds;

		/// <summary>
		/// Set once every child of this template node has been paginated, so later passes skip it.
		/// </summary>
		private bool processed;

		/// <summary>
		/// Extra height from Measure that OnEndArrange adds to the vertical offset.
		/// </summary>
		private double growth;

		internal double Growth
		{
			get
			{
				return this.growth;
			}
			set
			{
				this.growth = value;
			}
		}

		protected static Thickness EmptyMargin
		{
			get
			{
				return LayoutNode.emptyMargin;
			}
		}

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
				return this.parent;
			}
		}

		public LayoutNode PreviousNode
		{
			get
			{
				LayoutNode result;
				if (this.parent == null)
				{
					result = null;
				}
				else
				{
					// IndexOf is a linear search; a node not in the parent's list, such as a
					// header or footer, gets null.
					int index = this.parent.Nodes.IndexOf(this);
					if (index <= 0)
					{
						result = null;
					}
					else
					{
						result = this.parent.Nodes[index - 1];
					}
				}
				return result;
			}
		}

		public LayoutNode NextNode
		{
			get
			{
				LayoutNode result;
				if (this.parent == null)
				{
					result = null;
				}
				else
				{
					int index = this.parent.nodes.IndexOf(this);
					if (index < 0 || index >= this.parent.Nodes.Count - 1)
					{
						result = null;
					}
					else
					{
						result = this.parent.Nodes[index + 1];
					}
				}
				return result;
			}
		}

		public IList<LayoutNode> Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		public UEY HeaderNode
		{
			get
			{
				return this.header;
			}
		}

		public UEY FooterNode
		{
			get
			{
				return this.footer;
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
				this.bounds = value;
			}
		}

		public Rect UntransformedDesignBounds
		{
			get
			{
				Rect result;
				if (this.untransformedDesignBounds.HasValue)
				{
					result = this.untransformedDesignBounds.Value;
				}
				else
				{
					result = this.designBounds;
				}
				return result;
			}
			set
			{
				this.untransformedDesignBounds = new Rect?(value);
			}
		}

		public Rect UntransformedBounds
		{
			get
			{
				Rect result;
				if (this.untransformedBounds.HasValue)
				{
					result = this.untransformedBounds.Value;
				}
				else
				{
					result = this.bounds;
				}
				return result;
			}
			set
			{
				this.untransformedBounds = new Rect?(value);
			}
		}

		public virtual double HeaderHeight
		{
			get
			{
				double result;
				if (this.header == null)
				{
					result = 0.0;
				}
				else
				{
					result = this.header.DesignBounds.Height;
				}
				return result;
			}
		}

		public virtual double FooterHeight
		{
			get
			{
				double result;
				if (this.footer == null)
				{
					result = 0.0;
				}
				else
				{
					result = this.footer.DesignBounds.Height;
				}
				return result;
			}
		}

		public virtual Thickness Margin
		{
			get
			{
				Thickness result;
				if (this.item is FrameworkElement)
				{
					result = (this.item as FrameworkElement).Margin;
				}
				else
				{
					result = LayoutNode.emptyMargin;
				}
				return result;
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
			get
			{
				return false;
			}
		}

		public virtual Thickness Padding
		{
			get
			{
				Thickness result;
				if (this.nodes.Count == 0)
				{
					result = LayoutNode.emptyMargin;
				}
				else
				{
					// Union of the children's design boxes, each stretched up by its header and
					// down by its footer.
					Rect childBounds = Rect.Empty;
					foreach (LayoutNode current in this.nodes)
					{
						Rect designBounds = current.DesignBounds;
						designBounds.Y -= current.HeaderHeight;
						designBounds.Height += current.HeaderHeight + current.FooterHeight;
						if (childBounds.IsEmpty)
						{
							childBounds = designBounds;
						}
						else
						{
							childBounds.Union(designBounds);
						}
					}
					Rect ownBounds = this.DesignBounds;
					// Moves the own box to the origin, so padding compares child positions in
					// local coordinates.
					ownBounds.X -= ownBounds.Left;
					ownBounds.Y -= ownBounds.Top;
					// Example: own box 200 by 100, children spanning (10,5) to (190,80) gives
					// Thickness(10,5,10,20). Overlaps are clamped to 0.
					double left = Math.Max(childBounds.Left - ownBounds.Left, 0.0);
					double top = Math.Max(childBounds.Top - ownBounds.Top, 0.0);
					double right = Math.Max(ownBounds.Right - childBounds.Right, 0.0);
					double bottom = Math.Max(ownBounds.Bottom - childBounds.Bottom, 0.0);
					result = new Thickness(left, top, right, bottom);
				}
				return result;
			}
		}

		/// <summary>
		/// Space needed above the node: its top padding, header and optionally top margin, plus the
		/// same from every ancestor. PageNode returns 0, which stops the accumulation there.
		/// </summary>
		public virtual double RequiredHead
		{
			get
			{
				Thickness padding = this.Padding;
				double head = padding.Top + this.HeaderHeight;
				if (this.UseMargin)
				{
					head += this.Margin.Top;
				}
				LayoutNode parentNode = this.ParentNode;
				if (parentNode != null)
				{
					head += parentNode.RequiredHead;
				}
				return head;
			}
		}

		public virtual double RequiredTail
		{
			get
			{
				double tail = this.Padding.Bottom + this.FooterHeight;
				LayoutNode parentNode = this.ParentNode;
				if (parentNode != null)
				{
					tail += parentNode.RequiredTail;
				}
				return tail;
			}
		}

		public virtual bool IsHorizontal
		{
			get
			{
				return false;
			}
		}

		public bool IsFirst
		{
			get
			{
				bool result;
				if (this.parent == null)
				{
					result = true;
				}
				else
				{
					int index = this.parent.Nodes.IndexOf(this);
					// Nodes not found in the parent's list, such as headers and footers, count as
					// first and, below, as last.
					result = (index == -1 || index == 0);
				}
				return result;
			}
		}

		public bool IsLast
		{
			get
			{
				bool result;
				if (this.parent == null)
				{
					result = true;
				}
				else
				{
					int index = this.parent.Nodes.IndexOf(this);
					if (index == -1)
					{
						result = true;
					}
					else
					{
						result = (index == this.parent.Nodes.Count - 1);
					}
				}
				return result;
			}
		}

		public bool Processed
		{
			get
			{
				return this.processed;
			}
			set
			{
				this.processed = value;
			}
		}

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

		static LayoutNode()
		{
			LayoutNode.emptyMargin = new Thickness(0.0);
		}

		public abstract LayoutNode CreateInstance(GEY context, LayoutNode parent);

		protected LayoutNode(DependencyObject item, LayoutNode parent) : this(item, parent, false, false)
		{
		}

		/// <summary>
		/// A header or footer is stored in the parent's header or footer field instead of being
		/// added to Nodes, so only ordinary children take part in child loops and sibling lookups.
		/// </summary>
		protected LayoutNode(DependencyObject item, LayoutNode parent, bool isHeader, bool isFooter)
		{
			this.item = item;
			this.parent = parent;
			this.header = null;
			if (isHeader)
			{
				if (parent != null)
				{
					this.parent.header = (this as UEY);
				}
			}
			this.footer = null;
			if (isFooter)
			{
				if (parent != null)
				{
					this.parent.footer = (this as UEY);
				}
			}
			this.nodes = new List<LayoutNode>();
			this.designBounds = default(Rect);
			this.bounds = default(Rect);
			this.processed = false;
			if (this.parent != null && !isHeader && !isFooter)
			{
				this.parent.Nodes.Add(this);
			}
		}

		/// <summary>
		/// Pre-order walk: returning false from the visitor skips this node's header, children and
		/// footer. When included, the header is visited before the children and the footer after
		/// them.
		/// </summary>
		public void Visit<T>(DEY<T> visitor, T state, bool includeHeaderFooter)
		{
			if (visitor(this, state))
			{
				if (includeHeaderFooter)
				{
					if (this.header != null)
					{
						this.header.Visit<T>(visitor, state, includeHeaderFooter);
					}
				}
				foreach (LayoutNode current in this.nodes)
				{
					current.Visit<T>(visitor, state, includeHeaderFooter);
				}
				if (includeHeaderFooter)
				{
					if (this.footer != null)
					{
						this.footer.Visit<T>(visitor, state, includeHeaderFooter);
					}
				}
			}
		}

		public virtual void Draw(FWY target)
		{
		}

		protected virtual void OnBeginPaginate(GEY context)
		{
		}

		protected virtual void OnEndPaginate(GEY context)
		{
		}

		/// <summary>
		/// Returns true once this template node and all its children have been placed. A node whose
		/// bounds plus RequiredTail run past the content bottom is refused, returning false, unless
		/// it can split. The pageFull flag is shared across the whole walk.
		/// </summary>
		public virtual bool Paginate(GEY context, ref bool pageFull)
		{
			bool result;
			if (this.processed)
			{
				result = true;
			}
			else
			{
				this.OnBeginPaginate(context);
				Rect bounds = this.bounds;
				bounds.Height += this.RequiredTail;
				Rect abstractContentBounds = context.AbsoluteContentBounds;
				bool fits = !(abstractContentBounds.Bottom < bounds.Bottom);
				// Example: content bottom 700 and bounds reaching 720 including the tail means the
				// node doesn't fit; a non-splittable node waits for the next page.
				if (!fits && !this.CanSplit)
				{
					result = false;
				}
				else
				{
					if (fits)
					{
						bounds.Y -= this.RequiredHead;
						bounds.Height += this.RequiredHead;
						// Example: content top 100 and head-extended top 80 subtracts 20 from
						// context.Offset.Y.
						if (bounds.Top < abstractContentBounds.Top && !this.CanSplit)
						{
							Point offset = context.Offset;
							offset.Y -= abstractContentBounds.Top - bounds.Top;
							context.Offset = offset;
						}
					}
					LayoutNode instance;
					// At the very top, the existing root instance is reused, so each pass adds to
					// one output tree.
					if (context.CurrentParent == null && context.Root != null)
					{
						instance = context.Root;
					}
					else
					{
						instance = this.CreateInstance(context, context.CurrentParent);
					}
					context.CurrentParent = instance;
					if (context.Root == null)
					{
						context.Root = instance;
					}
					bool allChildrenDone = true;
					if (this.nodes.Count > 0)
					{
						foreach (LayoutNode current in this.nodes)
						{
							bool childDone = current.Paginate(context, ref pageFull);
							allChildrenDone = (allChildrenDone && childDone);
							// Once the page is full, remaining children are left for the next pass
							// unless this node is an FEY.
							if (pageFull && !(this is FEY))
							{
								break;
							}
						}
					}
					if (this.WrapChildren)
					{
						// Continuation instances include child margins when recomputing their
						// vertical extent.
						instance.UpdateVerticalBounds(!instance.IsFirstInstance);
					}
					// Restores the current parent for the caller's remaining siblings.
					context.CurrentParent = context.CurrentParent.ParentNode;
					if (allChildrenDone)
					{
						this.processed = true;
					}
					// An instance that received none of this node's children is removed, so no
					// empty shell is left.
					if (this.nodes.Count > 0 && instance.nodes.Count == 0)
					{
						this.RemoveInstance(context, instance);
					}
					instance.OnEndPaginate(context);
					result = allChildrenDone;
				}
			}
			return result;
		}

		protected virtual void OnBeginArrange(ArrangeContext context)
		{
		}

		protected virtual void OnEndArrange(ArrangeContext context)
		{
			Point offset = context.Offset;
			offset.Y += this.Padding.Top + this.Padding.Bottom + this.growth;
			context.Offset = offset;
		}

		public void Arrange(ArrangeContext context, TEY data)
		{
			// Nodes with children only advance the context through their children and the begin
			// and end hooks. Leaves get Bounds from the offset plus design position, clipped to
			// the available widths.
			this.OnBeginArrange(context);
			if (this.nodes.Count > 0)
			{
				for (int i = 0; i < this.nodes.Count; i++)
				{
					this.nodes[i].Arrange(context, data);
				}
			}
			else
			{
				Point offset = context.Offset;
				this.bounds = new Rect(offset.X + this.designBounds.X, offset.Y + this.designBounds.Y, this.designBounds.Width, this.designBounds.Height);
				if (this.untransformedDesignBounds.HasValue)
				{
					this.untransformedBounds = new Rect?(new Rect(offset.X + this.untransformedDesignBounds.Value.X, offset.Y + this.untransformedDesignBounds.Value.Y, this.untransformedDesignBounds.Value.Width, this.untransformedDesignBounds.Value.Height));
				}
				if (this.bounds.Right > context.AvailableSpace.Right)
				{
					// Width is cut back to the available right edge, and never goes below 0.
					this.bounds.Width = Math.Max(0.0, context.AvailableSpace.Right - this.bounds.Left);
				}
				if (this.bounds.Right > context.ParentAvailableSpace.Right)
				{
					this.bounds.Width = Math.Max(0.0, context.ParentAvailableSpace.Right - this.bounds.Left);
				}
			}
			this.OnEndArrange(context);
		}

		protected virtual bool HasTransform
		{
			get
			{
				return false;
			}
		}

		protected virtual Rect Transform(Rect rect, Point center)
		{
			return rect;
		}

		protected virtual Rect InverseTransform(Rect rect, Point center)
		{
			return rect;
		}

		protected virtual void Transform(Point[] points, Point center)
		{
		}

		protected virtual void InverseTransform(Point[] points, Point center)
		{
		}

		/// <summary>
		/// Like UpdateBounds, but only Y and Height change, and margins are applied before the
		/// header/footer extension. Children with zero height are ignored.
		/// </summary>
		public void UpdateVerticalBounds(bool includeMargins)
		{
			Rect childBounds = Rect.Empty;
			foreach (LayoutNode child in this.nodes)
			{
				Rect bounds = child.Bounds;
				if (bounds.Height != 0.0)
				{
					if (includeMargins)
					{
						bounds = YZY.P(bounds, child.Margin);
					}
					bounds.Y -= child.HeaderHeight;
					bounds.Height += child.HeaderHeight + child.FooterHeight;
					if (childBounds.IsEmpty)
					{
						childBounds = bounds;
					}
					else
					{
						childBounds.Union(bounds);
					}
				}
			}
			Rect newBounds = this.bounds;
			if (!childBounds.IsEmpty)
			{
				newBounds = YZY.P(childBounds, this.Padding);
			}
			this.bounds.Y = newBounds.Y;
			this.bounds.Height = newBounds.Height;
		}

		public void UpdateBounds(bool includeMargins)
		{
			this.UpdateBounds(includeMargins, false);
		}

		/// <summary>
		/// Rebuilds Bounds from the children that have height, extended for headers and footers,
		/// then applies Padding. Without such children the result is a zero-size box at the current
		/// position. The result is then clamped so it never starts left of or above the design
		/// position. Example: X 5, width 100 and design X 10 give X 10, width 95.
		/// </summary>
		public void UpdateBounds(bool includeMargins, bool alternateUnion)
		{
			Rect a = Rect.Empty;
			foreach (LayoutNode child in this.nodes)
			{
				Rect bounds = child.Bounds;
				if (bounds.Height != 0.0)
				{
					bounds.Y -= child.HeaderHeight;
					bounds.Height += child.HeaderHeight + child.FooterHeight;
					if (includeMargins)
					{
						bounds = YZY.P(bounds, child.Margin);
					}
					if (a.IsEmpty)
					{
						a = bounds;
					}
					else if (alternateUnion)
					{
						a = AWY.I(a, bounds);
					}
					else
					{
						a.Union(bounds);
					}
				}
			}
			Rect rect;
			if (!a.IsEmpty)
			{
				rect = YZY.P(a, this.Padding);
			}
			else
			{
				rect = new Rect(this.bounds.X, this.bounds.Y, 0.0, 0.0);
			}
			if (rect.X < this.designBounds.X)
			{
				rect.Width = Math.Max(0.0, rect.Width - (this.designBounds.X - rect.X));
				rect.X = this.designBounds.X;
			}
			if (rect.Y < this.designBounds.Y)
			{
				rect.Height = Math.Max(0.0, rect.Height - (this.designBounds.Y - rect.Y));
				rect.Y = this.designBounds.Y;
			}
			this.bounds = rect;
		}

		/// <summary>
		/// Children are measured first, then the header and footer, all with the same available
		/// size.
		/// </summary>
		public virtual void Measure(Size available, TEY data)
		{
			foreach (LayoutNode current in this.nodes)
			{
				current.Measure(available, data);
			}
			if (this.header != null)
			{
				this.header.Measure(available, data);
			}
			if (this.footer != null)
			{
				this.footer.Measure(available, data);
			}
		}

		public virtual void ArrangeHeaderFooter(TEY data)
		{
		}

		/// <summary>
		/// Detaches the instance from the context's current parent, which is the parent it was
		/// created under because Paginate restores it before removal.
		/// </summary>
		public virtual void RemoveInstance(GEY context, LayoutNode instance)
		{
			if (context.CurrentParent != null)
			{
				context.CurrentParent.Nodes.Remove(instance);
			}
		}

		public virtual void Prepare(GEY context)
		{
		}

		/// <summary>
		/// Copies the nullable untransformed values as well, so a transformed template keeps its
		/// box in instances.
		/// </summary>
		protected void CopyBounds(LayoutNode source)
		{
			this.designBounds = source.designBounds;
			this.bounds = source.bounds;
			this.untransformedDesignBounds = source.untransformedDesignBounds;
			this.untransformedBounds = source.untransformedBounds;
		}

		/// <summary>
		/// Only this node's bounds move; design bounds and children stay where they are.
		/// </summary>
		public void Move(double dx, double dy)
		{
			this.bounds.X += dx;
			this.bounds.Y += dy;
			if (this.untransformedBounds.HasValue)
			{
				Rect value = this.untransformedBounds.Value;
				value.X += dx;
				value.Y += dy;
				this.untransformedBounds = new Rect?(value);
			}
		}
	}
}
