using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Reporting.Wpf;

namespace A
{
	/// <summary>
	/// Base class for all nodes that form the pages 
	/// to which the page builder splits a report.
	/// </summary>
	abstract class PBF
	{
		/// <summary>
		/// Represents an empty margin; used by <see cref="Margin"/>.
		/// </summary>
		private static readonly Thickness emptyMargin = new Thickness(0);
		/// <summary>
		/// Encapsulates a report item.
		/// </summary>
		private readonly DependencyObject item;
		/// <summary>
		/// Parent node.
		/// </summary>
		private PBF parent;
		/// <summary>
		/// Child nodes.
		/// </summary>
		private List<PBF> nodes;
		/// <summary>
		/// Header node; if present.
		/// </summary>
		private HBF header;
		/// <summary>
		/// Footer node; if present.
		/// </summary>
		private HBF footer;

		/// <summary>
		/// Represents the size of <see cref="item"/> as designed.
		/// </summary>
		private Rect designBounds;
		/// <summary>
		/// Represents the actual size of <see cref="item"/> after 
		/// layout is performed.
		/// </summary>
		private Rect bounds;
		/// <summary>
		/// Represents size of <see cref="item"/> as designed,
		/// but untransformed.
		/// </summary>
		private Rect? untransformedDesignBounds;
		/// <summary>
		/// Represents the actual untransformed size 
		/// after layout is performed.
		/// </summary>
		private Rect? untransformedBounds;
		/// <summary>
		/// Indicates whether the node has completed layout.
		/// </summary>
		private bool processed;
		/// <summary>
		/// How much the represented object grew during layout.
		/// </summary>
		private double growth;

		/// <summary>
		/// Creates a clone of the implementing instance.
		/// </summary>
		/// <param name="page">Page that represents the parent of the new clone.</param>
		/// <param name="parent">Parent to which the clone will be attached.</param>
		/// <returns>A new clone instance.</returns>
		public abstract PBF NF(LBF page, PBF parent);

		/// <summary>
		/// Initializes static members of the <see cref="PBF"/> class.
		/// </summary>
		static PBF()
		{
			// Re-assigns the value already set by the field initializer; both give a zero
			// Thickness.
			emptyMargin = new Thickness(0);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PBF"/> class.
		/// </summary>
		/// <param name="item">Encapsulated item.</param>
		/// <param name="parent">Parent node.</param>
		protected PBF(DependencyObject item, PBF parent) : 
			this(item, parent, false, false)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PBF"/> class.
		/// </summary>
		/// <param name="item">Encapsulated item.</param>
		/// <param name="parent">Parent node.</param>
		/// <param name="setHeader">Whether to assign the node to the 
		/// correct header property of <paramref name="parent"/>.</param>
		/// <param name="setFooter">Whether to assign the node to the 
		/// correct footer property of <paramref name="parent"/>.</param>
		protected PBF(DependencyObject item, PBF parent, bool setHeader, bool setFooter)
		{
			this.item = item;
			this.parent = parent;
			this.header = null;
			if (setHeader)
			{
				// Headers and footers are stored in the parent's header or footer slot instead of
				// its Nodes list, so they never count as pages or children.
				if (parent != null)
					this.parent.header = this as HBF;
			}
			this.footer = null;
			if (setFooter && parent != null)
				this.parent.footer = this as HBF;

			this.nodes = new List<PBF>();
			this.designBounds = new Rect();
			this.bounds = new Rect();
			this.processed = false;
			// Ordinary nodes add themselves to the parent's Nodes in construction order, which is
			// the order CV and HV walk them.
			if (this.parent != null && !setHeader && !setFooter)
				this.parent.Nodes.Add(this);
		}

		/// <summary>
		/// Recursively scans the subtree rooted at the implementing node 
		/// in pre-order and invokes a specified filter method for each found node.
		/// </summary>
		/// <typeparam name="T">Type of the data passed to the specified method.</typeparam>
		/// <param name="method">The method to invoke.</param>
		/// <param name="data">Data to pass to the specified method.</param>
		/// <param name="round">Whether to include header and footer nodes.</param>
		public void EV<T>(FBF<T> method, T data, bool round)
		{
			// Returning false from the filter prunes the whole subtree, including its header and
			// footer.
			if (!method(this, data))
				return;

			if (round && this.header != null)
				this.header.EV<T>(method, data, round);

			foreach (PBF node in this.nodes)
				node.EV<T>(method, data, round);

			if (round && this.footer != null)
				this.footer.EV<T>(method, data, round);
		}

		/// <summary>
		/// Transforms any values that belong to report items into absolute.
		/// </summary>
		/// <param name="scale">The scale to use.</param>
		public virtual void YF(MZF scale)
		{
		}

		/// <summary>
		/// Defines a callback that must be executed before the layout process 
		/// is started at the children of the implementing node.
		/// </summary>
		/// <param name="page">Encapsulates data about the pages.</param>
		protected virtual void FV(LBF page)
		{

		}

		/// <summary>
		/// Defines a callback that must be executed after the children 
		/// of the implementing node are laid out. Allows the parent to 
		/// adjust its output dimensions based on the output of its child nodes.
		/// </summary>
		/// <param name="page">Encapsulates data about the pages.</param>
		protected virtual void VV(LBF page)
		{

		}

		/// <summary>
		/// Performs the main layout step.
		/// </summary>
		/// <param name="page">Encapsulates data about the pages.</param>
		/// <param name="isDone">Indicates whether the scrape process is finished and no other pages need to be generated.</param>
		/// <returns>
		/// <b>true</b> if the scrape has encountered no obstacles that 
		/// prevent it from performing the current task to completion, <b>false</b> otherwise.
		/// </returns>
		public virtual bool CV(LBF page, ref bool isDone)
		{
			if (this.processed)
				return true;

			this.FV(page);

			// Nodes beyond the page bottom, counting the footer, padding and margins of all
			// ancestors, may only continue if they can split; otherwise the page is closed.
			Rect nodeBounds = this.bounds;
			nodeBounds.Height += this.RequiredTail;
			Rect pageBounds = page.AbsoluteContentBounds;
			if (pageBounds.Bottom < nodeBounds.Bottom)
			{
				if (!this.CanSplit)
					return false;
			}
			else
			{
				// The head requirement is added only in this branch, so it is checked only for
				// nodes that fit the page bottom.
				nodeBounds.Y -= this.RequiredHead;
				nodeBounds.Height += this.RequiredHead;
				if (nodeBounds.Top < pageBounds.Top)
				{
					if (!this.CanSplit)
					{
						Point offset = page.Offset;
						// An unsplittable node whose head starts above the page top moves the page
						// offset up by that gap, so the head is placed on this page.
						offset.Y -= pageBounds.Top - nodeBounds.Top;
						page.Offset = offset;
					}
				}
			}

			// The first call reuses an existing result root; later calls clone this node under the
			// current parent in the result tree.
			PBF clone = (page.CurrentParent == null && page.Root != null) ? page.Root : this.NF(page, page.CurrentParent);
			page.CurrentParent = clone;
			if (page.Root == null)
				page.Root = clone;

			bool done = true;
			if (this.nodes.Count > 0)
			{
				foreach (PBF node in this.nodes)
				{
					bool isNodeDone = node.CV(page, ref isDone);
					done &= isNodeDone;
					// Only an XBF keeps laying out the rest of its children after the pass is
					// marked done; other nodes stop at the first one that ends the pass.
					if (isDone && !(this is XBF))
						break;
				}
			}
            
			if (this.WrapChildren)
				clone.XV(!clone.IsFirstInstance);

			// Restores the parent in the result tree so siblings attach at the correct level.
			page.CurrentParent = page.CurrentParent.ParentNode;

			// A node left unprocessed is visited again on the next page pass; processed nodes
			// return true immediately at the start of CV.
			if (done)
				this.processed = true;

			if (this.nodes.Count > 0)
			{
				// This does not wrap empty nodes.
				if (clone.nodes.Count == 0)
					this.LV(page, clone);
			}

			clone.VV(page);

			return done;
		}

		/// <summary>
		/// Defines a callback that must be executed before the record 
		/// process is started at the children of the implementing node.
		/// </summary>
		/// <param name="page">Encapsulates layout context data.</param>
		protected virtual void BF(LYF page)
		{
			
		}
		
		/// <summary>
		/// Defines a callback that must be executed after the children 
		/// of the implementing node are recorded. Allows the parent to 
		/// adjust its offset based on the output of its child nodes.
		/// </summary>
		/// <param name="page">Encapsulates layout context data.</param>
		protected virtual void SF(LYF page)
		{
			Point offset = page.Offset;
			// Advances the vertical offset by the vertical padding plus layout growth, so the next
			// sibling starts below this node.
			offset.Y += this.Padding.Top + this.Padding.Bottom + this.growth;
			page.Offset = offset;
		}

		/// <summary>
		/// Performs the main record step.
		/// </summary>
		/// <param name="page">Encapsulates layout context data.</param>
		/// <param name="context">Encapsulates allocation data.</param>
		public void HV(LYF page, IYF context)
		{
			this.BF(page);

			if (this.nodes.Count > 0)
			{
				int idx = 0;
				while(idx < this.nodes.Count)
				{
					this.nodes[idx].HV(page, context);
					idx++;
				}
			}
			else
			{
				Point offset = page.Offset;
				// Leaf nodes are positioned at the running offset plus their design position;
				// containers get their bounds from their children instead.
				this.bounds = new Rect(offset.X + this.designBounds.X, offset.Y + this.designBounds.Y, this.designBounds.Width, this.designBounds.Height);
				if (this.untransformedDesignBounds != null)
					this.untransformedBounds = new Rect(offset.X + this.untransformedDesignBounds.Value.X, offset.Y + this.untransformedDesignBounds.Value.Y, this.untransformedDesignBounds.Value.Width, this.untransformedDesignBounds.Value.Height);

				// Width is clipped to the available space and then to the parent's, and never
				// drops below zero.
				if (this.bounds.Right > page.AvailableSpace.Right)
					this.bounds.Width = Math.Max(0, page.AvailableSpace.Right - this.bounds.Left);

				if (this.bounds.Right > page.ParentAvailableSpace.Right)
					this.bounds.Width = Math.Max(0, page.ParentAvailableSpace.Right - this.bounds.Left);
			}

			this.SF(page);
		}

		/// <summary>
		/// Gets a value indicating whether the node has a transformation applied.
		/// </summary>
		protected virtual bool HasTransform
		{
			get { return false; }
		}

		/// <summary>
		/// Applies the represented transformation on <paramref name="r"/> and returns the result.
		/// </summary>
		/// <param name="r">The rectangle to transform.</param>
		/// <param name="center">The center to use.</param>
		/// <returns>The transformed rectangle.</returns>
		protected virtual Rect QF(Rect r, Point center)
		{
			return r;
		}

		/// <summary>
		/// Applies the inverse of the represented transformation on <paramref name="r"/> and returns the result.
		/// </summary>
		/// <param name="r">The rectangle to transform.</param>
		/// <param name="center">The center to use.</param>
		/// <returns>The transformed rectangle.</returns>
		protected virtual Rect PV(Rect r, Point center)
		{
			return r;
		}

		/// <summary>
		/// Applies the represented transformation on the points in <paramref name="p"/> in place.
		/// </summary>
		/// <param name="p">The points to transform.</param>
		/// <param name="center">The center to use.</param>
		protected virtual void QF(Point[] p, Point center)
		{
		}

		/// <summary>
		/// Applies the inverse of the represented transformation on the points in <paramref name="p"/> in place.
		/// </summary>
		/// <param name="p">The points to transform.</param>
		/// <param name="center">The center to use.</param>
		protected virtual void PV(Point[] p, Point center)
		{
		}

		/// <summary>
		/// Calculates the required height of the implementing node 
		/// by taking into account the positions of its child nodes.
		/// </summary>
		/// <param name="useMargins">Whether to use the margins of the child nodes.</param>
		public void XV(bool useMargins)
		{
			Rect actualChildClosure = Rect.Empty;

            foreach (PBF node in nodes)
            {
                Rect nodeRect = node.Bounds;

				// Zero-height children are skipped so empty blocks do not stretch the union.
				if (nodeRect.Height != 0)
                {
                    // Will use blocks only if they are non-empty.
                    if (useMargins)
                        nodeRect = ZYF.P(nodeRect, node.Margin);

                    // The child's header and footer heights extend its rectangle, so they are
                    // counted in the parent's height.
                    nodeRect.Y -= node.HeaderHeight;
                    nodeRect.Height += (node.HeaderHeight + node.FooterHeight);

                    if (actualChildClosure.IsEmpty)
                    {
                        actualChildClosure = nodeRect;
                    }
                    else
                    {
                        actualChildClosure.Union(nodeRect);
                    }
                }
			}

			Rect rect = this.bounds;
			if (!actualChildClosure.IsEmpty)
				rect = ZYF.P(actualChildClosure, this.Padding);

			// Only Y and Height change; X and Width keep their earlier values.
			this.bounds.Y = rect.Y;
			this.bounds.Height = rect.Height;
		}

		/// <summary>
		/// Calculates the required dimensions of the implementing node 
		/// by taking into account the positions of its child nodes.
		/// </summary>
		/// <param name="useMargins">Whether to use the margins of the child nodes.</param>
		public void GV(bool useMargins)
		{
			this.GV(useMargins, false);
		}

		/// <summary>
		/// Calculates the required dimensions of the implementing node 
		/// by taking into account the positions of its child nodes.
		/// </summary>
		/// <param name="useMargins">Whether to use the margins of the child nodes.</param>
		/// <param name="useUnionHack">Whether to treat empty rectangles specially.</param>
		public void GV(bool useMargins, bool useUnionHack)
		{
			Rect actualChildClosure = Rect.Empty;

			// The stuff that follows is required in order
			// to properly calculate the total height of a parent node by 
			// taking into account the current height of its children.
			foreach (PBF node in this.nodes)
			{
				Rect nodeRect = node.Bounds;
				// Zero-height children are excluded from the union.
				if (nodeRect.Height != 0)
				{
                    nodeRect.Y -= node.HeaderHeight;
                    nodeRect.Height += (node.HeaderHeight + node.FooterHeight);

					// Will use blocks only if they are non-empty.
					if (useMargins)
						nodeRect = ZYF.P(nodeRect, node.Margin);


					if (actualChildClosure.IsEmpty)
					{
						actualChildClosure = nodeRect;
					}
					else
					{
						if (useUnionHack)
							actualChildClosure = DataExtensions.V(actualChildClosure, nodeRect);
						else
							actualChildClosure.Union(nodeRect);
					}
				}
			}

			Rect newRect;
			if (!actualChildClosure.IsEmpty)
				newRect = ZYF.P(actualChildClosure, this.Padding);
			else
				newRect = new Rect(this.bounds.X, this.bounds.Y, 0, 0);

			// The node never starts left of or above its design position; any overhang is cut from
			// the width or height, clamped at zero.
			if (newRect.X < this.designBounds.X)
			{
				newRect.Width = Math.Max(0, newRect.Width - (this.designBounds.X - newRect.X));
				newRect.X = this.designBounds.X;
			}

			if (newRect.Y < this.designBounds.Y)
			{
				newRect.Height = Math.Max(0, newRect.Height - (this.designBounds.Y - newRect.Y));
				newRect.Y = this.designBounds.Y;
			}

			this.bounds = newRect;
		}

		/// <summary>
		/// Performs layout preparation by allowing the child nodes 
		/// to resize their contents to fit the available page space, and 
		/// by doing any other required initial arrangement of the report items.
		/// </summary>
		/// <param name="available">Available unclipped size.</param>
		/// <param name="context">Encapsulates page splitting context data.</param>
		public virtual void AF(Size available, IYF context)
		{
            foreach (PBF node in this.nodes)
            {
                node.AF(available, context);
            }

			if (this.header != null)
				this.header.AF(available, context);

			if (this.footer != null)
				this.footer.AF(available, context);
		}

		/// <summary>
		/// Executes any actions to take after the scrape process is completed.
		/// </summary>
		/// <param name="context">Encapsulates page splitting context data.</param>
		public virtual void TF(IYF context)
		{
		}

		/// <summary>
		/// Removes a node from the subtree rooted at the implementing instance.
		/// </summary>
		/// <param name="page">Encapsulates layout context data.</param>
		/// <param name="node">Node to remove.</param>
		public virtual void LV(LBF page, PBF node)
		{
			// Removes from the current parent in the result tree, not from this node; with no
			// current parent nothing happens.
			if (page.CurrentParent != null)
				page.CurrentParent.Nodes.Remove(node);
		}

		/// <summary>
		/// Resets the node; required for virtualization.
		/// </summary>
		/// <param name="page">Encapsulates layout context data.</param>
		public virtual void DF(LBF page)
		{

		}

		/// <summary>
		/// Clones the bounds of the specified node into the node that 
		/// started the call.
		/// </summary>
		/// <param name="node">The node to clone.</param>
		protected void OV(PBF node)
		{
			this.designBounds = node.designBounds;
			this.bounds = node.bounds;
			this.untransformedDesignBounds = node.untransformedDesignBounds;
			this.untransformedBounds = node.untransformedBounds;
		}

		/// <summary>
		/// Moves the bounds of the node by a certain delta.
		/// </summary>
		/// <param name="dx">The delta on the X axis.</param>
		/// <param name="dy">The delta on the Y axis.</param>
		public void KV(double dx, double dy)
		{
			// Untransformed bounds, when set, move together with the bounds so both stay aligned.
			bounds.X += dx;
			bounds.Y += dy;

			if (untransformedBounds != null)
			{
				Rect r = untransformedBounds.Value;
				r.X += dx;
				r.Y += dy;
				untransformedBounds = r;
			}
		}

		/// <summary>
		/// Gets the item encapsulated by the node.
		/// </summary>
		public DependencyObject Item
		{
			get { return item; }
		}

		/// <summary>
		/// Gets the parent of the node.
		/// </summary>
		public PBF ParentNode
		{
			get { return this.parent; }
		}

		/// <summary>
		/// Gets the node that precedes the current one.
		/// </summary>
		public PBF PreviousNode
		{
			get
			{
				if (this.parent == null)
					return null;

				int idx = this.parent.Nodes.IndexOf(this);
				if (idx <= 0)
					return null;

				return this.parent.Nodes[idx - 1];
			}
		}

		/// <summary>
		/// Gets the node that follows the current one.
		/// </summary>
		public PBF NextNode
		{
			get
			{
				if (this.parent == null)
					return null;

				// A node missing from the list, such as a header or footer, gives -1 and null.
				int idx = this.parent.nodes.IndexOf(this);
				if (idx < 0 || idx >= this.parent.Nodes.Count - 1)
					return null;

				return this.parent.Nodes[idx + 1];
			}
		}

		/// <summary>
		/// Gets the nodes that are children of the implementing node.
		/// </summary>
		public IList<PBF> Nodes
		{
			get { return this.nodes; }
		}

		/// <summary>
		/// Gets the header node, if any.
		/// </summary>
		public HBF HeaderNode
		{
			get { return this.header; }
		}

		/// <summary>
		/// Gets the footer node, if any.
		/// </summary>
		public HBF FooterNode
		{
			get { return this.footer; }
		}

		/// <summary>
		/// Gets or sets the design dimensions of the node.
		/// </summary>
		public Rect DesignBounds
		{
			get { return this.designBounds; }
			set { this.designBounds = value; }
		}

		/// <summary>
		/// Gets or sets the absolute dimensions of the node.
		/// </summary>
		public Rect Bounds
		{
			get { return this.bounds; }
			set { this.bounds = value; }
		}

		/// <summary>
		/// Gets the design dimensions of the node disregarding any applied transformation.
		/// </summary>
		public Rect UntransformedDesignBounds
		{
			get
			{
				if (this.untransformedDesignBounds != null)
					return this.untransformedDesignBounds.Value;

				return this.designBounds;
			}

			set
			{
				this.untransformedDesignBounds = value;
			}
		}

		/// <summary>
		/// Gets the actual bounds after layout of the node disregarding any applied transformation.
		/// </summary>
		public Rect UntransformedBounds
		{
			get
			{
				if (this.untransformedBounds != null)
					return this.untransformedBounds.Value;

				return this.bounds;
			}

			set
			{
				this.untransformedBounds = value;
			}
		}

		/// <summary>
		/// Gets the height of the header node.
		/// </summary>
		public virtual double HeaderHeight
		{
			get
			{
				if (this.header == null)
					return 0;

				return this.header.DesignBounds.Height;
			}
		}

		/// <summary>
		/// Gets the height of the footer node.
		/// </summary>
		public virtual double FooterHeight
		{
			get
			{
				if (this.footer == null)
					return 0;

				return this.footer.DesignBounds.Height;
			}
		}

		/// <summary>
		/// Gets a value that represents the report item that encapsulates 
		/// the node and that is a <see cref="FrameworkElement"/> (the margin).
		/// </summary>
		/// <returns>
		/// A value that represents the report item that encapsulates 
		/// the node and that is a <see cref="FrameworkElement"/> (the margin).
		/// </returns>
		public virtual Thickness Margin
		{
			get
			{
				if (this.item is FrameworkElement)
					return (this.item as FrameworkElement).Margin;

				return PBF.emptyMargin;
			}
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="Margin"/> must be honored during layout.
		/// </summary>
		public virtual bool UseMargin
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether a node can be split into two different pages
		/// if the node is bigger than the available space at its drop point.
		/// </summary>
		public virtual bool CanSplit
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the node is a container (that is, 
		/// it can create copies of itself when doing paging).
		/// </summary>
		public virtual bool WrapChildren
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the amount of free space, which must be left inside the node 
		/// by taking into account the dimensions of its child nodes.
		/// </summary>
		/// <remarks>
		/// Nodes that are wrappers usually return <see cref="Thickness"/> 
		/// set to 0 instead of the result of this computation.
		/// </remarks>
		public virtual Thickness Padding
		{
			get
			{
				if (this.nodes.Count == 0)
					return PBF.emptyMargin;

				Rect r = Rect.Empty;
				foreach (PBF node in this.nodes)
				{
                    Rect rect = node.DesignBounds;
                    rect.Y -= node.HeaderHeight;
                    rect.Height += (node.HeaderHeight + node.FooterHeight);

					if (r.IsEmpty)
					{
						r = rect;
					}
					else
					{
						r.Union(rect);
					}
				}

				Rect controlRect = this.DesignBounds;
				// Moves the node's own rectangle to the origin, so children's design bounds are
				// taken as relative to the node.
				controlRect.X -= controlRect.Left;
				controlRect.Y -= controlRect.Top;

				// Each side is clamped at zero, so children outside the node add no negative
				// padding.
				double left = Math.Max(r.Left - controlRect.Left, 0);
				double top = Math.Max(r.Top - controlRect.Top, 0);
				double right = Math.Max(controlRect.Right - r.Right, 0);
				double bottom = Math.Max(controlRect.Bottom - r.Bottom, 0);

				return new Thickness(left, top, right, bottom);
			}
		}

		/// <summary>
		/// Gets the height of the header and top margin and padding together.
		/// </summary>
		public virtual double RequiredHead
		{
			get
			{
				double result = this.Padding.Top + this.HeaderHeight;
				if (this.UseMargin)
					result += this.Margin.Top;

				PBF parent = this.ParentNode;
				if (parent == null)
					return result;

				// The value adds up over all ancestors, so a deep node must also leave room for
				// every enclosing header and padding.
				return result + parent.RequiredHead;
			}
		}

		/// <summary>
		/// Gets the height of the footer and bottom margin and padding together.
		/// </summary>
		/// <returns>
		/// The height of the footer and bottom margin and padding together.
		/// </returns>
		public virtual double RequiredTail
		{
			get
			{
				double result = this.Padding.Bottom + this.FooterHeight;

				PBF parent = this.ParentNode;
				if (parent == null)
					return result;

				return result + parent.RequiredTail;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the encapsulated item is horizontally oriented.
		/// </summary>
		public virtual bool IsHorizontal
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the node is the first node in its parent's node list.
		/// </summary>
		public bool IsFirst
		{
			get
			{
				if (this.parent == null)
					return true;

				int idx = this.parent.Nodes.IndexOf(this);
				// A node not in its parent's list counts as first and last.
				return idx == -1 || idx == 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the node is the last node in its parent's node list.
		/// </summary>
		public bool IsLast
		{
			get
			{
				if (this.parent == null)
					return true;

				int idx = this.parent.Nodes.IndexOf(this);
				if (idx == -1)
					return true;

				return idx == this.parent.Nodes.Count - 1;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the node has completed layout.
		/// </summary>
		public bool Processed
		{
			get { return this.processed; }
			set { this.processed = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the node is a PageBreak node.
		/// </summary>
		protected virtual bool IsPageBreak
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value that identified whether the current node 
		/// is the first node returned by a wrapper.
		/// </summary>
		protected virtual bool IsFirstInstance
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets how much the represented object grew during layout.
		/// </summary>
		internal double Growth
		{
			get { return this.growth; }
			set { this.growth = value; }
		}

		/// <summary>
		/// Gets an empty margin.
		/// </summary>
		protected static Thickness EmptyMargin
		{
			get { return emptyMargin; }
		}
	}
}
