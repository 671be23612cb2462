/*
 * Forms the base of a tree of layout nodes that places report items and splits them across pages.
 * Each node holds a design rectangle, a laid-out rectangle, optional untransformed copies of both,
 * its ordinary children, and optional header and footer sections that sit outside the child list.
 * Layout walks the tree once and positions each leaf at the running offset plus its design
 * position. Paginate walks the tree per page: it asks CreateInstance for a copy of each node under
 * the PageTracker's current parent, and it marks a node processed once its whole subtree has been
 * placed. Subclasses change behaviour through the virtual hooks and properties.
 */
namespace ReportLayout2
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Scripting.Silverlight;

    abstract class LayoutNode
    {
        /// <summary>
        /// Shared zero thickness, returned for nodes with no children and for items that are not
        /// FrameworkElements.
        /// </summary>
        static Thickness emptyMargin = new Thickness(0);

        DependencyObject item;
        LayoutNode parentNode;

        List<LayoutNode> nodes;

        ReportItemNode headerNode;
        ReportItemNode footerNode;

        Rect designBounds, bounds;
        /// <summary>
        /// These stay null until they are assigned; the matching properties then fall back to
        /// designBounds and bounds.
        /// </summary>
        Rect? untransformedDesignBounds, untransformedBounds;

        /// <summary>
        /// Set once every child has paginated; any later Paginate call then returns true at once.
        /// </summary>
        bool processed;

        /// <summary>
        /// Backs ExtraHeight, which EndLayout adds to the vertical offset after this node.
        /// </summary>
        double designResizeLock;

        public abstract LayoutNode CreateInstance(PageTracker progress, LayoutNode parentNode);

        protected LayoutNode(DependencyObject item, LayoutNode parentNode) :
            this(item, parentNode, false, false) { }

        /// <summary>
        /// A header or footer registers itself in its parent's header or footer slot instead of the
        /// child list. The 'as' cast leaves that slot null when this node is not a ReportItemNode.
        /// Only plain nodes are appended to the parent's Nodes, so child loops such as Layout never
        /// reach headers or footers.
        /// </summary>
        protected LayoutNode(DependencyObject item, LayoutNode parentNode, bool isHeader, bool isFooter)
        {
            this.item = item;
            this.parentNode = parentNode;

            this.headerNode = null;
            if (isHeader)
            {
                if (parentNode != null)
                {
                    this.parentNode.headerNode = this as ReportItemNode;
                }
            }

            this.footerNode = null;
            if (isFooter)
            {
                if (parentNode != null)
                {
                    this.parentNode.footerNode = this as ReportItemNode;
                }
            }

            this.nodes = new List<LayoutNode>();

            this.designBounds = new Rect();
            this.bounds = new Rect();
            this.processed = false;

            if (parentNode != null && !isHeader && !isFooter)
            {
                parentNode.Nodes.Add(this);
            }
        }

        /// <summary>
        /// Walks the tree in pre-order. A visitor that returns false skips this node's whole
        /// subtree. With visitSections, the header is visited before the children and the footer
        /// after them.
        /// </summary>
        public void Visit<T>(NodeVisitor<T> visitor, T param, bool visitSections)
        {
            if (!visitor(this, param))
                return;

            if (visitSections && this.headerNode != null)
                this.headerNode.Visit<T>(visitor, param, visitSections);

            foreach (LayoutNode lnode in this.Nodes)
                lnode.Visit<T>(visitor, param, visitSections);

            if (visitSections && this.footerNode != null)
                this.footerNode.Visit<T>(visitor, param, visitSections);
        }

        public virtual void Render(RenderState context) { }

        protected virtual void BeginPaginate(PageTracker progress) { }
        protected virtual void EndPaginate(PageTracker progress) { }

        public virtual bool Paginate(PageTracker progress, ref bool breakPagination)
        {
            if (this.processed)
                return true;

            BeginPaginate(progress);

            // RequiredTail adds the padding bottom and footer height of this node and of every
            // ancestor.
            Rect requiredBounds = this.bounds;
            requiredBounds.Height += this.RequiredTail;

            Rect availableBounds = progress.AbsoluteContentBounds;

            if (availableBounds.Bottom < requiredBounds.Bottom)
            {
                // A node that cannot split and would cross the page bottom returns false before
                // any instance is created, so it stays unprocessed.
                if (!this.CanSplit)
                    return false;
            }
            else
            {
                // When the node fits, its rectangle is grown upward by RequiredHead, which is the
                // padding, header and margin accumulated above it.
                requiredBounds.Y -= this.RequiredHead;
                requiredBounds.Height += this.RequiredHead;

                if (requiredBounds.Top < availableBounds.Top)
                {
                    if (!this.CanSplit)
                    {
                        // A node that cannot split and whose head would start above the page top
                        // moves the tracker offset by the shortfall. For an available top of 100
                        // and a required top of 80, Offset.Y drops by 20.
                        Point offset = progress.Offset;
                        offset.Y -= availableBounds.Top - requiredBounds.Top;
                        progress.Offset = offset;
                    }
                }
            }

            // At the top level the existing Root is reused, so every page shares it; otherwise
            // CreateInstance builds a copy under the current parent. The first instance created
            // becomes Root.
            LayoutNode instance = progress.CurrentParent == null ?
                (progress.Root ?? CreateInstance(progress, progress.CurrentParent)) :
                (CreateInstance(progress, progress.CurrentParent));
            // The children paginate with this instance as their current parent.
            progress.CurrentParent = instance;
            if (progress.Root == null)
                progress.Root = instance;

            bool allProcessed = true;
            if (this.Nodes.Count > 0)
            {
                foreach (LayoutNode lnode in this.Nodes)
                {
                    // Paginate is called before the &&, so each child reached is paginated even
                    // after an earlier child has failed.
                    bool thisProcessed = lnode.Paginate(progress, ref breakPagination);
                    allProcessed = allProcessed && thisProcessed;

                    // After a child asks for a break, the remaining children wait for a later
                    // page. A ContainerLayout is the exception and still paginates all of its
                    // children.
                    if (breakPagination && !(this is ContainerLayout))
                        break;
                }
            }

            // Margins are counted only when the instance is not the first one.
            if (this.WrapChildren)
                instance.ResizeHeightToFitChildren(!instance.IsFirstInstance);

            // Restores the parent that was current before this node; DiscardInstance below relies
            // on this.
            progress.CurrentParent = progress.CurrentParent.ParentNode;

            // A leaf has no children, so it is marked processed on its first pass that gets this
            // far.
            if (allProcessed)
                this.processed = true;

            // If this node has child nodes for pagination,
            // but none of its children have been paginated,
            // discard this whole node.
            if (this.Nodes.Count > 0 && instance.Nodes.Count == 0)
                DiscardInstance(progress, instance);

            // EndPaginate runs on the new instance, whereas BeginPaginate ran on this node.
            instance.EndPaginate(progress);

            return allProcessed;
        }

        protected virtual void BeginLayout(LayoutProgress progress) { }

        /// <summary>
        /// Advances the vertical offset past this node's top and bottom padding and its
        /// ExtraHeight; the node's own height is not added here.
        /// </summary>
        protected virtual void EndLayout(LayoutProgress progress)
        {
            Point offset = progress.Offset;
            offset.Y += this.Padding.Top + this.Padding.Bottom + this.ExtraHeight;
            progress.Offset = offset;
        }

        /// <summary>
        /// Container nodes only recurse into their children; only leaves get bounds assigned in
        /// this method.
        /// </summary>
        public void Layout(LayoutProgress progress, LayoutContext context)
        {
            BeginLayout(progress);

            if (this.Nodes.Count > 0)
            {
                for (int i = 0; i < this.Nodes.Count; i++)
                {
                    this.Nodes[i].Layout(progress, context);
                }
            }
            else
            {
                Point offset = progress.Offset;

                // The leaf is placed at the running offset plus its design position. The
                // untransformed rectangle is shifted the same way but is not clipped afterwards.
                this.bounds = new Rect(
                    offset.X + this.designBounds.X,
                    offset.Y + this.designBounds.Y,
                    this.designBounds.Width,
                    this.designBounds.Height);

                if (this.untransformedDesignBounds.HasValue)
                {
                    this.untransformedBounds = new Rect(
                        offset.X + this.untransformedDesignBounds.Value.X,
                        offset.Y + this.untransformedDesignBounds.Value.Y,
                        this.untransformedDesignBounds.Value.Width,
                        this.untransformedDesignBounds.Value.Height);
                }

                // Clips on the right, first to the available space and then to the parent's space.
                // For a left of 50, a width of 100 and an available right edge of 120, the width
                // becomes 70. A leaf that starts past the edge gets width 0.
                if (this.bounds.Right > progress.AvailableSpace.Right)
                {
                    this.bounds.Width = Math.Max(0,
                        progress.AvailableSpace.Right - this.bounds.Left);
                }

                if (this.bounds.Right > progress.ParentAvailableSpace.Right)
                {
                    this.bounds.Width = Math.Max(0,
                        progress.ParentAvailableSpace.Right - this.bounds.Left);
                }
            }

            EndLayout(progress);
        }



        /// <summary>
        /// The base node has no transform. The hooks below return rectangles unchanged and leave
        /// point arrays untouched.
        /// </summary>
        protected virtual bool HasTransform { get { return false; } }

        protected virtual Rect Transform(Rect value, Point pivot)
        {
            return value;
        }

        protected virtual Rect Untransform(Rect value, Point pivot)
        {
            // assume 1-1 untransform
            return value;
        }

        protected virtual void Transform(Point[] points, Point pivot)
        {
        }

        protected virtual void Untransform(Point[] points, Point pivot)
        {
        }



        /// <summary>
        /// Changes only Y and Height; X and Width keep their values. Zero-height children are
        /// skipped, and each child is counted with its header above it and its footer below it.
        /// Margins are added before that header and footer extension. If no child contributes, the
        /// bounds stay as they were.
        /// </summary>
        public void ResizeHeightToFitChildren(bool includeMargins)
        {
            Rect rcBounds = Rect.Empty;
            foreach (LayoutNode node in this.Nodes)
            {
                Rect bounds = node.Bounds;

                if (bounds.Height == 0)
                    continue;

                if (includeMargins)
                    bounds = GeometryHelpers.AddMargins(bounds, node.Margin);

                bounds.Y -= node.HeaderHeight;
                bounds.Height += node.HeaderHeight + node.FooterHeight;

                if (rcBounds.IsEmpty)
                    rcBounds = bounds;
                else
                    rcBounds.Union(bounds);
            }

            Rect newBounds = this.Bounds;
            // Padding comes from design positions, so the union is grown by the gap the design
            // leaves around the children.
            if (rcBounds.IsEmpty == false)
                newBounds = GeometryHelpers.AddMargins(rcBounds, this.Padding);

            this.bounds.Y = newBounds.Y;
            this.bounds.Height = newBounds.Height;
        }

        public void ResizeToFitChildren(bool includeMargins)
        {
            ResizeToFitChildren(includeMargins, false);
        }

        /// <summary>
        /// Unlike ResizeHeightToFitChildren, this replaces the whole rectangle and adds margins
        /// after the header and footer extension. With firstChildWidthOnly, later children are
        /// merged through ObjectProperties.UnionHeights instead of Rect.Union.
        /// </summary>
        public void ResizeToFitChildren(bool includeMargins, bool firstChildWidthOnly)
        {
            Rect rcBounds = Rect.Empty;
            foreach (LayoutNode node in this.Nodes)
            {
                Rect bounds = node.Bounds;
                if (bounds.Height == 0)
                    continue;

                bounds.Y -= node.HeaderHeight;
                bounds.Height += node.HeaderHeight + node.FooterHeight;

                if (includeMargins)
                    bounds = GeometryHelpers.AddMargins(bounds, node.Margin);

                if (rcBounds.IsEmpty)
                    rcBounds = bounds;
                else if (firstChildWidthOnly)
                    rcBounds = ObjectProperties.UnionHeights(rcBounds, bounds);
                else
                    rcBounds.Union(bounds);
            }

            Rect newBounds;
            if (rcBounds.IsEmpty == false)
                newBounds = GeometryHelpers.AddMargins(rcBounds, this.Padding);
            else
                newBounds = new Rect(this.bounds.X, this.bounds.Y, 0, 0);

            // The result may not start left of or above the design origin; any overhang is cut
            // from the size. For X 5, width 40 and a design X of 10, the result is X 10 and width
            // 35.
            if (newBounds.X < this.designBounds.X)
            {
                newBounds.Width = Math.Max(0, newBounds.Width - (this.designBounds.X - newBounds.X));
                newBounds.X = this.designBounds.X;
            }

            if (newBounds.Y < this.designBounds.Y)
            {
                newBounds.Height = Math.Max(0, newBounds.Height - (this.designBounds.Y - newBounds.Y));
                newBounds.Y = this.designBounds.Y;
            }

            this.bounds = newBounds;
        }



        /// <summary>
        /// Passes the same parentSize to every child, then to the header and the footer.
        /// </summary>
        public virtual void CalculateDesignSize(Size parentSize, LayoutContext context)
        {
            foreach (LayoutNode lnode in this.nodes)
                lnode.CalculateDesignSize(parentSize, context);

            if (this.headerNode != null)
                this.headerNode.CalculateDesignSize(parentSize, context);

            if (this.footerNode != null)
                this.footerNode.CalculateDesignSize(parentSize, context);
        }

        public virtual void CalculateSectionBounds(LayoutContext context) { }



        /// <summary>
        /// Paginate calls this after restoring the current parent, so the instance is removed from
        /// that parent's list. List.Remove does nothing when the instance is absent.
        /// </summary>
        public virtual void DiscardInstance(PageTracker progress, LayoutNode instance)
        {
            if (progress.CurrentParent != null)
                progress.CurrentParent.Nodes.Remove(instance);
        }

        public virtual void PostLayout(PageTracker progress) { }



        /// <summary>
        /// Copies all four rectangles, including whether the untransformed ones are set.
        /// </summary>
        protected void CopyBounds(LayoutNode source)
        {
            this.designBounds = source.designBounds;
            this.bounds = source.bounds;
            this.untransformedDesignBounds = source.untransformedDesignBounds;
            this.untransformedBounds = source.untransformedBounds;
        }

        /// <summary>
        /// Moves only the laid-out rectangles; the design bounds keep their design coordinates.
        /// </summary>
        public void OffsetBounds(double dx, double dy)
        {
            this.bounds.X += dx;
            this.bounds.Y += dy;

            if (this.untransformedBounds.HasValue)
            {
                Rect offset = this.untransformedBounds.Value;
                offset.X += dx;
                offset.Y += dy;
                this.untransformedBounds = offset;
            }
        }



        public DependencyObject Item { get { return this.item; } }

        public LayoutNode ParentNode { get { return this.parentNode; } }
        /// <summary>
        /// Null when there is no parent, when this node is not in the parent's Nodes (as for a
        /// header or footer), or when it is the first node.
        /// </summary>
        public LayoutNode PreviousNode
        {
            get
            {
                if (this.parentNode == null) return null;
                int index = this.parentNode.Nodes.IndexOf(this);
                return index <= 0 ? null : this.parentNode.Nodes[index - 1];
            }
        }

        /// <summary>
        /// Null when there is no parent, when this node is not in the parent's list, or when it is
        /// the last node.
        /// </summary>
        public LayoutNode NextNode
        {
            get
            {
                if (this.parentNode == null) return null;
                int index = this.parentNode.nodes.IndexOf(this);
                return index < 0 || index >= (this.parentNode.Nodes.Count - 1) ?
                    null : this.parentNode.Nodes[index + 1];
            }
        }

        public IList<LayoutNode> Nodes { get { return this.nodes; } }

        public ReportItemNode HeaderNode { get { return this.headerNode; } }
        public ReportItemNode FooterNode { get { return this.footerNode; } }

        public Rect DesignBounds
        {
            get { return this.designBounds; }
            set { this.designBounds = value; }
        }

        public Rect Bounds { get { return this.bounds; } set { this.bounds = value; } }

        public Rect UntransformedDesignBounds
        {
            // Returns designBounds while no untransformed value has been assigned.
            get { return this.untransformedDesignBounds ?? this.designBounds; }
            set { this.untransformedDesignBounds = value; }
        }

        public Rect UntransformedBounds
        {
            get { return this.untransformedBounds ?? this.bounds; }
            set { this.untransformedBounds = value; }
        }

        /// <summary>
        /// Uses the header's design height, not its laid-out bounds.
        /// </summary>
        public virtual double HeaderHeight
        {
            get
            {
                return this.headerNode != null ? this.headerNode.DesignBounds.Height : 0f;
            }
        }

        public virtual double FooterHeight
        {
            get
            {
                return this.footerNode != null ? this.footerNode.DesignBounds.Height : 0f;
            }
        }

        /// <summary>
        /// Uses the item's FrameworkElement margin; any other item gets a zero margin.
        /// </summary>
        public virtual Thickness Margin
        {
            get
            {
                return this.item is FrameworkElement ?
                    ((FrameworkElement)this.item).Margin : emptyMargin;
            }
        }

        public virtual bool UseMargin { get { return true; } }

        public virtual bool CanSplit { get { return false; } }

        public virtual bool WrapChildren { get { return false; } }

        /// <summary>
        /// Derived from design positions. The union of the children, each stretched by its header
        /// and footer, is compared with this node's rectangle moved to the origin, so child
        /// positions are treated as local coordinates. For a 200x100 node whose children span
        /// (10,5) to (160,85), padding is left 10, top 5, right 40 and bottom 15. Any overhang
        /// gives 0.
        /// </summary>
        public virtual Thickness Padding
        {
            get
            {
                if (this.nodes.Count == 0)
                    return emptyMargin;

                Rect rcBounds = Rect.Empty;
                foreach (LayoutNode node in this.nodes)
                {
                    Rect bounds = node.DesignBounds;
                    bounds.Y -= node.HeaderHeight;
                    bounds.Height += node.HeaderHeight + node.FooterHeight;

                    if (rcBounds.IsEmpty)
                        rcBounds = bounds;
                    else
                        rcBounds.Union(bounds);
                }

                Rect rcThis = this.DesignBounds;
                rcThis.X -= rcThis.Left;
                rcThis.Y -= rcThis.Top;

                double left = Math.Max(rcBounds.Left - rcThis.Left, 0);
                double top = Math.Max(rcBounds.Top - rcThis.Top, 0);
                double right = Math.Max(rcThis.Right - rcBounds.Right, 0);
                double bottom = Math.Max(rcThis.Bottom - rcBounds.Bottom, 0);

                return new Thickness(left, top, right, bottom);
            }
        }

        /// <summary>
        /// Adds this node's padding top, header height and margin top (when UseMargin is true) to
        /// the same value for every ancestor.
        /// </summary>
        public virtual double RequiredHead
        {
            get
            {
                double head = this.Padding.Top + this.HeaderHeight;
                if (this.UseMargin)
                    head += this.Margin.Top;

                return this.ParentNode == null ? head :
                    (head + this.ParentNode.RequiredHead);
            }
        }

        /// <summary>
        /// Works like RequiredHead but without margins: padding bottom plus footer height, summed
        /// up the ancestor chain.
        /// </summary>
        public virtual double RequiredTail
        {
            get
            {
                double tail = this.Padding.Bottom + this.FooterHeight;

                return this.ParentNode == null ? tail :
                    (tail + this.ParentNode.RequiredTail);
            }
        }

        public virtual bool IsHorizontal { get { return false; } }

        /// <summary>
        /// True for a root and for nodes missing from the parent's Nodes, such as headers and
        /// footers.
        /// </summary>
        public bool IsFirst
        {
            get
            {
                if (this.parentNode == null)
                    return true;

                int index = this.parentNode.Nodes.IndexOf(this);
                return index == -1 || index == 0;
            }
        }

        /// <summary>
        /// Also true for a root and for nodes missing from the parent's list.
        /// </summary>
        public bool IsLast
        {
            get
            {
                if (this.parentNode == null)
                    return true;

                int index = this.parentNode.Nodes.IndexOf(this);
                return index == -1 || index == (this.parentNode.Nodes.Count - 1);
            }
        }

        public bool Processed { get { return this.processed; } set { this.processed = value; } }

        protected virtual bool IsPageBreak { get { return false; } }

        protected virtual bool IsFirstInstance { get { return true; } }

        /// <summary>
        /// Stored in designResizeLock; EndLayout adds it to the offset below the node.
        /// </summary>
        internal double ExtraHeight
        {
            get
            {
                return designResizeLock;
            }
            set
            {
                designResizeLock = value;
            }
        }

        protected static Thickness EmptyMargin
        {
            get { return emptyMargin; }
        }
    }
}
