/*
 * Builds and paginates a tree of layout nodes over report elements, where each node wraps an item,
 * keeps its children in Nodes and holds optional header and footer nodes apart from them. XM walks
 * the design tree against a shared PaginationState, clones nodes through GP into an instance tree,
 * and marks a design node processed once all its content is placed. WM lays out a tree: UP runs
 * before the children, a leaf gets Bounds from the running offset, and TP runs after. DM and HM
 * resize a node's Bounds to enclose its children, and Padding, RequiredHead and RequiredTail
 * derive spacing from design geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal abstract class EIP
	{
		private static Thickness emptyThickness;

		private DependencyObject item;

		private EIP parent;

		private List<EIP> nodes;

		private SOP header;

		private SOP footer;

		private Rect designBounds;

		private Rect bounds;

		/// <summary>
		/// When null, the UntransformedDesignBounds getter falls back to designBounds; the same
		/// holds for untransformedBounds and bounds.
		/// </summary>
		private Nullable<Rect> untransformedDesignBounds;

		private Nullable<Rect> untransformedBounds;

		/// <summary>
		/// Set by XM once this design node and all its children are placed, so that later passes
		/// return at once.
		/// </summary>
		private bool processed;

		/// <summary>
		/// Extra vertical space that TP adds to the layout offset after this node.
		/// </summary>
		private double growth;

		public abstract EIP GP(PaginationState context,EIP parent);

		static EIP()
		{
			emptyThickness=new Thickness(0.0);
		}

		protected EIP(DependencyObject item,EIP parent) : this(item,parent,false,false)
		{
		}

		/// <summary>
		/// A header or footer node goes into the parent's header or footer slot instead of Nodes,
		/// so it is left out of child loops, sibling lookups and the DM and HM unions.
		/// </summary>
		protected EIP(DependencyObject item,EIP parent,bool isHeader,bool isFooter)
		{
			this.item=item;
			this.parent=parent;
			header=null;
			if (isHeader)
			{
				if (parent!=null)
				{
					this.parent.header=this as SOP;
				}
			}
			footer=null;
			if (isFooter)
			{
				if (parent!=null)
				{
					this.parent.footer=this as SOP;
				}
			}
			nodes=new List<EIP>();
			designBounds=default(Rect);
			bounds=default(Rect);
			processed=false;
			if (this.parent!=null)
			{
				if (!isHeader)
				{
					if (!isFooter)
					{
						this.parent.Nodes.Add(this);
					}
				}
			}
		}

		/// <summary>
		/// Pre-order walk: the visitor sees this node first, and returning false skips its whole
		/// subtree; with includeHeaderFooter set, the header is visited before the children and the
		/// footer after them.
		/// </summary>
		public void QM<T>(FIP<T> visitor,T state,bool includeHeaderFooter)
		{
			if (visitor(this,state))
			{
				if (includeHeaderFooter)
				{
					if (header!=null)
					{
						header.QM(visitor,state,includeHeaderFooter);
					}
				}
				foreach (EIP child in nodes)
				{
					child.QM(visitor,state,includeHeaderFooter);
				}
				if (includeHeaderFooter)
				{
					if (footer!=null)
					{
						footer.QM(visitor,state,includeHeaderFooter);
					}
				}
			}
		}

		public virtual void BP(RenderTargetOptions target)
		{
		}
		protected virtual void PM(PaginationState context)
		{
		}
		protected virtual void MM(PaginationState context)
		{
		}

		/// <summary>
		/// Paginates this design node into the current page and returns true only when it and every
		/// child are fully placed; on false, processed stays unset so the next page's pass resumes
		/// here.
		/// </summary>
		public virtual bool XM(PaginationState context,ref bool newPage)
		{
			// Already placed on an earlier page, so nothing is emitted here.
			if (processed)
			{
				return true;
			}
			PM(context);
			// Space needed below: the bounds extended by the padding and footer heights of this
			// node and its ancestors.
			Rect needed = bounds;
			needed.Height+=RequiredTail;
			Rect content = context.AbsoluteContentBounds;
			// Does not fit on the page, so a node that cannot split is deferred whole to the next
			// page.
			if (content.Bottom<needed.Bottom)
			{
				if (!CanSplit)
				{
					return false;
				}
			}
			else
			{
				// It fits, so extend upward by the head space; for example, content top 100 and
				// needed top 80 on a node that cannot split moves the offset up by 20, so the
				// content top becomes 80.
				needed.Y-=RequiredHead;
				needed.Height+=RequiredHead;
				if (needed.Top<content.Top)
				{
					if (!CanSplit)
					{
						Point offset = context.Offset;
						offset.Y-=content.Top-needed.Top;
						context.Offset=offset;
					}
				}
			}
			EIP instance=null;
			// The root design node reuses the single root instance on every pass, and any other
			// node is cloned under the current instance parent.
			if (context.CurrentParent==null&&context.Root!=null)
			{
				instance=context.Root;
			}
			else
			{
				instance=GP(context,context.CurrentParent);
			}
			// Children cloned in the loop below attach to this instance.
			context.CurrentParent=instance;
			if (context.Root==null)
			{
				context.Root=instance;
			}
			bool complete=true;
			if (nodes.Count>0)
			{
				foreach (EIP child in nodes)
				{
					bool childComplete=child.XM(context,ref newPage);
					complete&=childComplete;
					// A child asked for a new page, so stop here, except in a side-by-side
					// container, where each remaining child still gets its turn on this page.
					if (newPage)
					{
						if (!(this is QOP))
						{
							break;
						}
					}
				}
			}
			// Recompute the instance's vertical extent from its placed children, counting child
			// margins on non-first instances.
			if (WrapChildren)
			{
				instance.DM(!instance.IsFirstInstance);
			}
			// Restore the instance parent so that the following siblings attach to the same
			// parent.
			context.CurrentParent=context.CurrentParent.ParentNode;
			if (complete)
			{
				processed=true;
			}
			// A container that received no children on this page is removed again; SM runs on the
			// design node so overrides can undo bookkeeping done in GP.
			if (nodes.Count>0)
			{
				if (instance.nodes.Count==0)
				{
					SM(context,instance);
				}
			}
			// The finishing hook runs on the instance, not on the design node.
			instance.MM(context);
			return complete;
		}

		protected virtual void UP(MIP layout)
		{
		}
		/// <summary>
		/// Advance the offset past this node's top and bottom padding plus its growth.
		/// </summary>
		protected virtual void TP(MIP layout)
		{
			Point offset = layout.Offset;
			offset.Y+=Padding.Top+Padding.Bottom+growth;
			layout.Offset=offset;
		}

		/// <summary>
		/// Lays out this node: UP first, then the children in order or, for a leaf, placement at
		/// the running offset, then TP.
		/// </summary>
		public void WM(MIP layout,VIP renderContext)
		{
			UP(layout);
			if (nodes.Count>0)
			{
				int i=0;
				while (i<nodes.Count)
				{
					nodes[i].WM(layout,renderContext);
					i++;
				}
			}
			else
			{
				Point offset = layout.Offset;
				// Leaf bounds are the design bounds shifted by the offset; for example, offset X
				// 10 with design X 5 and width 100 gives left 15 and right 115, and an available
				// right edge of 100 trims the width to 85, never below 0.
				bounds=new Rect(offset.X+designBounds.X,offset.Y+designBounds.Y,designBounds.Width,designBounds.Height);
				if (untransformedDesignBounds.HasValue)
				{
					untransformedBounds=new Rect(offset.X+untransformedDesignBounds.Value.X,offset.Y+untransformedDesignBounds.Value.Y,untransformedDesignBounds.Value.Width,untransformedDesignBounds.Value.Height);
				}
				if (bounds.Right>layout.AvailableSpace.Right)
				{
					bounds.Width=Math.Max(0.0,layout.AvailableSpace.Right-bounds.Left);
				}
				// The width is also clamped to the parent's available space.
				if (bounds.Right>layout.ParentAvailableSpace.Right)
				{
					bounds.Width=Math.Max(0.0,layout.ParentAvailableSpace.Right-bounds.Left);
				}
			}
			TP(layout);
		}

		protected virtual bool HasTransform=> false;

		/// <summary>
		/// Transform hooks for subclasses; the base versions return their input unchanged.
		/// </summary>
		protected virtual Rect EP(Rect rect,Point center)
		{
			return rect;
		}

		protected virtual Rect YM(Rect rect,Point center)
		{
			return rect;
		}

		protected virtual void EP(Point[] points,Point center)
		{
		}

		protected virtual void YM(Point[] points,Point center)
		{
		}

		/// <summary>
		/// Resizes Bounds vertically to enclose the children with non-zero height, each extended by
		/// its header and footer heights and optionally its margin, then applies padding; X and
		/// Width are kept, and with no such child Bounds is unchanged.
		/// </summary>
		public void DM(bool includeMargin)
		{
			Rect union=Rect.Empty;
			foreach (EIP child in nodes)
			{
				Rect childBounds = child.Bounds;
				if (childBounds.Height!=0.0)
				{
					if (includeMargin)
					{
						childBounds=OIP.P(childBounds,child.Margin);
					}
					childBounds.Y-=child.HeaderHeight;
					childBounds.Height+=child.HeaderHeight+child.FooterHeight;
					if (union.IsEmpty)
					{
						union=childBounds;
					}
					else
					{
						union.Union(childBounds);
					}
				}
			}
			Rect result = bounds;
			if (!union.IsEmpty)
			{
				result=OIP.P(union,Padding);
			}
			bounds.Y=result.Y;
			bounds.Height=result.Height;
		}

		public void HM(bool includeMargin)
		{
			HM(includeMargin,false);
		}

		/// <summary>
		/// Like DM but replaces Bounds entirely: margins are applied after the header and footer
		/// extension, customUnion merges through ZAP.W instead of Rect.Union, and with no visible
		/// child the result is a zero-size rect at the current location.
		/// </summary>
		public void HM(bool includeMargin,bool customUnion)
		{
			Rect union=Rect.Empty;
			foreach (EIP child in nodes)
			{
				Rect childBounds = child.Bounds;
				if (childBounds.Height==0.0)
				{
					continue;
				}
				childBounds.Y-=child.HeaderHeight;
				childBounds.Height+=child.HeaderHeight+child.FooterHeight;
				if (includeMargin)
				{
					childBounds=OIP.P(childBounds,child.Margin);
				}
				if (union.IsEmpty)
				{
					union=childBounds;
				}
				else
				{
					if (customUnion)
					{
						union=ZAP.W(union,childBounds);
					}
					else
					{
						union.Union(childBounds);
					}
				}
			}
			Rect result;
			if (!union.IsEmpty)
			{
				result=OIP.P(union,Padding);
			}
			else
			{
				result=new Rect(bounds.X,bounds.Y,0.0,0.0);
			}
			// Keeps the result from starting left of or above the design origin; for example,
			// result X 2 with design X 5 and width 50 becomes X 5 with width 47.
			if (result.X<designBounds.X)
			{
				result.Width=Math.Max(0.0,result.Width-(designBounds.X-result.X));
				result.X=designBounds.X;
			}
			if (result.Y<designBounds.Y)
			{
				result.Height=Math.Max(0.0,result.Height-(designBounds.Y-result.Y));
				result.Y=designBounds.Y;
			}
			bounds=result;
		}

		/// <summary>
		/// Passes the size to the children, then the header, then the footer; overrides set
		/// DesignBounds before calling down.
		/// </summary>
		public virtual void ZP(Size size,VIP renderContext)
		{
			foreach (EIP child in nodes)
			{
				child.ZP(size,renderContext);
			}
			if (header!=null)
			{
				header.ZP(size,renderContext);
			}
			if (footer!=null)
			{
				footer.ZP(size,renderContext);
			}
		}

		public virtual void NP(VIP renderContext)
		{
		}

		/// <summary>
		/// Detaches node from the current instance parent; XM calls this after restoring
		/// CurrentParent, so that parent is the instance's own parent.
		/// </summary>
		public virtual void SM(PaginationState context,EIP node)
		{
			if (context.CurrentParent!=null)
			{
				bool removed=context.CurrentParent.Nodes.Remove(node);
			}
		}

		public virtual void RP(PaginationState context)
		{
		}

		/// <summary>
		/// Copies geometry only; the GP overrides use it so clones start from the design node's
		/// rectangles.
		/// </summary>
		protected void VM(EIP source)
		{
			designBounds=source.designBounds;
			bounds=source.bounds;
			untransformedDesignBounds=source.untransformedDesignBounds;
			untransformedBounds=source.untransformedBounds;
		}

		/// <summary>
		/// Translates Bounds and, when set, the untransformed bounds.
		/// </summary>
		public void LM(double dx,double dy)
		{
			bounds.X+=dx;
			bounds.Y+=dy;
			if (untransformedBounds.HasValue)
			{
				Rect moved=untransformedBounds.Value;
				moved.X+=dx;
				moved.Y+=dy;
				untransformedBounds=moved;
			}
		}

		public DependencyObject Item
		{
			get
			{
				return item;
			}
		}

		public EIP ParentNode
		{
			get
			{
				return parent;
			}
		}

		/// <summary>
		/// Sibling lookups by index in the parent's Nodes; the result is null at either end or when
		/// this node is not in the list, as happens for header and footer nodes.
		/// </summary>
		public EIP PreviousNode
		{
			get
			{
				if (parent==null)
				{
					return null;
				}
				int index=parent.Nodes.IndexOf(this);
				if (index<=0)
				{
					return null;
				}
				return parent.Nodes[index-1];
			}
		}

		public EIP NextNode
		{
			get
			{
				if (parent==null)
				{
					return null;
				}
				int index=parent.nodes.IndexOf(this);
				if (index<0||index>=parent.Nodes.Count-1)
				{
					return null;
				}
				return parent.Nodes[index+1];
			}
		}

		public IList<EIP> Nodes
		{
			get
			{
				return nodes;
			}
		}

		public SOP HeaderNode
		{
			get
			{
				return header;
			}
		}

		public SOP FooterNode
		{
			get
			{
				return footer;
			}
		}

		public Rect DesignBounds
		{
			get
			{
				return designBounds;
			}
			set
			{
				designBounds=value;
			}
		}

		public Rect Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				bounds=value;
			}
		}

		public Rect UntransformedDesignBounds
		{
			get
			{
				if (untransformedDesignBounds.HasValue)
				{
					return untransformedDesignBounds.Value;
				}
				return designBounds;
			}
			set
			{
				untransformedDesignBounds=value;
			}
		}

		public Rect UntransformedBounds
		{
			get
			{
				if (untransformedBounds.HasValue)
				{
					return untransformedBounds.Value;
				}
				return bounds;
			}
			set
			{
				untransformedBounds=value;
			}
		}

		public virtual double HeaderHeight
		{
			get
			{
				if (header==null)
				{
					return 0.0;
				}
				return header.DesignBounds.Height;
			}
		}

		public virtual double FooterHeight
		{
			get
			{
				if (footer==null)
				{
					return 0.0;
				}
				return footer.DesignBounds.Height;
			}
		}

		public virtual Thickness Margin
		{
			get
			{
				if (item is FrameworkElement)
				{
					return (item as FrameworkElement).Margin;
				}
				return emptyThickness;
			}
		}

		public virtual bool UseMargin=> true;

		public virtual bool CanSplit=> false;

		public virtual bool WrapChildren=> false;

		/// <summary>
		/// Distance from this node's design edges, with the node moved to its own origin, to the
		/// union of its children's design bounds including their headers and footers, clamped at
		/// zero; for example, size 200×100 with children spanning (10,20) to (190,70) gives 10, 20,
		/// 10, 30.
		/// </summary>
		public virtual Thickness Padding
		{
			get
			{
				if (nodes.Count==0)
				{
					return emptyThickness;
				}
				Rect union = Rect.Empty;
				foreach (EIP child in nodes)
				{
					Rect childBounds = child.DesignBounds;
					childBounds.Y-=child.HeaderHeight;
					childBounds.Height+=child.HeaderHeight+child.FooterHeight;
					if (union.IsEmpty)
					{
						union=childBounds;
					}
					else
					{
						union.Union(childBounds);
					}
				}
				Rect design=DesignBounds;
				design.X-=design.Left;
				design.Y-=design.Top;
				double left=Math.Max(union.Left-design.Left,0.0);
				double top=Math.Max(union.Top-design.Top,0.0);
				double right=Math.Max(design.Right-union.Right,0.0);
				double bottom=Math.Max(design.Bottom-union.Bottom,0.0);
				return new Thickness(left,top,right,bottom);
			}
		}

		/// <summary>
		/// Head space summed up the parent chain: padding top, header height and, if UseMargin is
		/// set, margin top, for this node and each ancestor until one overrides the property.
		/// </summary>
		public virtual double RequiredHead
		{
			get
			{
				double head=Padding.Top+HeaderHeight;
				if (UseMargin)
				{
					head+=Margin.Top;
				}
				EIP parentNode=ParentNode;
				while (parentNode==null)
				{
					return head;
				}
				return head+parentNode.RequiredHead;
			}
		}

		/// <summary>
		/// The same chain sum for the bottom: padding bottom plus footer height, without any
		/// margin.
		/// </summary>
		public virtual double RequiredTail
		{
			get
			{
				double tail=Padding.Bottom+FooterHeight;
				EIP parentNode=ParentNode;
				while (parentNode==null)
				{
					return tail;
				}
				return tail+parentNode.RequiredTail;
			}
		}

		public virtual bool IsHorizontal=> false;

		/// <summary>
		/// A node with no parent, or one missing from its parent's Nodes, counts as both first and
		/// last.
		/// </summary>
		public bool IsFirst
		{
			get
			{
				if (parent==null)
				{
					return true;
				}
				int index=parent.Nodes.IndexOf(this);
				return index==-1||index==0;
			}
		}

		public bool IsLast
		{
			get
			{
				if (parent==null)
				{
					return true;
				}
				int index=parent.Nodes.IndexOf(this);
				if (index!=-1)
				{
					return index==parent.Nodes.Count-1;
				}
				return true;
			}
		}

		public bool Processed
		{
			get
			{
				return processed;
			}
			set
			{
				processed=value;
			}
		}

		protected virtual bool IsPageBreak=> false;

		/// <summary>
		/// XM and the page node's Padding use this to tell the first page instance apart from later
		/// ones.
		/// </summary>
		protected virtual bool IsFirstInstance=> true;

		internal double Growth
		{
			get
			{
				return growth;
			}
			set
			{
				growth=value;
			}
		}

		protected static Thickness EmptyMargin
		{
			get
			{
				return emptyThickness;
			}
		}
	}
}
