using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Reporting.Wpf;

namespace A
{
    /// <summary>
    /// Encapsulates data used while laying out a report.
    /// </summary>
    class LBF
    {
        /// <summary>
        /// Context that holds information about the end result. 
        /// </summary>
        private IYF context;
        /// <summary>
        /// Current layout offset.
        /// </summary>
        private Point offset;
        /// <summary>
        /// Page content size.
        /// </summary>
        private Size pageContentSize;
        /// <summary>
        /// The node under which to attach future nodes.
        /// </summary>
        private PBF currentParent;
        /// <summary>
        /// Root of the tree that is being paged.
        /// </summary>
        private PBF sourceRoot;
        /// <summary>
        /// Root of the result page tree.
        /// </summary>
        private PBF root;
        /// <summary>
        /// Dictionary of the nodes of the tree that is being paged 
        /// indexed by the item they encapsulate.
        /// </summary>
        private Dictionary<DependencyObject, PBF> sourceNodes;
        /// <summary>
        /// Dictionary of the nodes of the result page tree 
        /// indexed by the item they encapsulate.
        /// </summary>
        private Dictionary<DependencyObject, PBF> resultNodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="LBF"/> class.
        /// </summary>
        /// <param name="root">Root of the tree that is being paged.</param>
        public LBF(PBF root)
        {
            this.sourceRoot = root;
            this.offset = new Point();
            this.pageContentSize = new Size();
        }

        /// <summary>
        /// Indexes the prototype and result trees by the items they encapsulate.
        /// </summary>
        public void PF()
        {
            this.sourceNodes = new Dictionary<DependencyObject, PBF>();
            // Both trees are indexed including headers and footers. When items repeat, the last
            // node visited in pre-order wins.
            this.sourceRoot.EV<object>(this.IndexSourceNode, null, true);

            this.resultNodes = new Dictionary<DependencyObject, PBF>();
            this.root.EV<object>(this.IndexResultNode, null, true);
        }

        /// <summary>
        /// Retrieves the index of the top-level node of the result tree 
        /// that contains a specified report item.
        /// </summary>
        /// <param name="r">The report item to scan for.</param>
        /// <returns>
        /// If node exists, the valid index; in all other cases, -1.
        /// </returns>
        public int FF(ReportItem r)
        {
            if (this.resultNodes == null)
                return -1;

            if (!this.resultNodes.ContainsKey(r))
                return -1;

            PBF clone = this.resultNodes[r];
            if (clone != null)
            {
                int idx = -1;
                PBF previousClone = null;
                PBF parent = clone.ParentNode;
                // Walks up to the root. The index that is kept belongs to the ancestor directly
                // under the root, the page. A direct child of the root gives -1.
                while (parent != null)
                {
                    previousClone = parent;
                    parent = parent.ParentNode;
                    if (parent != null)
                        idx = parent.Nodes.IndexOf(previousClone);
                }

                return idx;
            }

            return -1;
        }

        /// <summary>
        /// Retrieves the index of the page that contains a specified report item.
        /// </summary>
        /// <param name="item">The report item to scan for.</param>
        /// <returns>
        /// If node exists, the valid index; in all other cases, -1.
        /// </returns>
        public int VF(ReportItem item)
        {
            if (this.sourceNodes == null)
                return -1;

            if (!this.sourceNodes.ContainsKey(item))
                return -1;

            // Find the node that wraps the item and return the index 
            // of its parent relative to its superparent.
            PBF clone = sourceNodes[item];
            if (clone != null)
            {
                PBF parent = clone.ParentNode;
                if (parent != null)
                {
                    PBF superParent = parent.ParentNode;
                    // The item's parent is taken to be the page and the grandparent the report, so
                    // the index is a page number.
                    if (superParent != null)
                        return superParent.Nodes.IndexOf(parent);
                }
            }

            return -1;
        }

        /// <summary>
        /// Retrieves the count of pages in which a specified report item is split.
        /// </summary>
        /// <param name="item">The report item to scan for.</param>
        /// <returns>
        /// If node exists, the count; in all other cases, -1.
        /// </returns>
        public int CF(ReportItem item)
        {
            if (this.sourceNodes == null)
                return -1;

            if (!this.sourceNodes.ContainsKey(item))
                return -1;

            // See the description of VF for more info.
            PBF clone = this.sourceNodes[item];
            if (clone != null)
            {
                PBF parent = clone.ParentNode;
                if (parent != null)
                {
                    PBF superParent = parent.ParentNode;
                    if (superParent != null)
                        return superParent.Nodes.Count;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets or sets the top-left point of the content of the current page.
        /// </summary>
        public Point Offset
        {
            get { return this.offset; }
            set { this.offset = value; }
        }

        /// <summary>
        /// Gets or sets the dimensions of the content of the current page.
        /// </summary>
        public Size PageContentSize
        {
            get { return this.pageContentSize; }
            set { this.pageContentSize = value; }
        }

        /// <summary>
        /// Gets a rectangle that represents the content of the current page.
        /// </summary>
        public Rect AbsoluteContentBounds
        {
            get { return new Rect(this.offset.X, this.offset.Y, this.pageContentSize.Width, this.pageContentSize.Height); }
        }

        /// <summary>
        /// Gets or sets the node under which future nodes are attached.
        /// </summary>
        public PBF CurrentParent
        {
            get { return this.currentParent; }
            set { this.currentParent = value; }
        }

        /// <summary>
        /// Gets or sets the root of the result page tree.
        /// </summary>
        public PBF Root
        {
            get { return this.root; }
            set { this.root = value; }
        }

        /// <summary>
        /// Gets the total count of pages.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (this.root == null)
                    return 0;

                return this.root.Nodes.Count;
            }
        }

        /// <summary>
        /// Gets or sets the context that holds information 
        /// about the end result.
        /// </summary>
        public IYF Context
        {
            get { return this.context; }
            set { this.context = value; }
        }

        /// <summary>
        /// Indexes a node of the tree that is being paged.
        /// </summary>
        /// <param name="node">Current node.</param>
        /// <param name="context">Not used.</param>
        /// <returns>Always true.</returns>
        private bool IndexSourceNode(PBF node, object context)
        {
            this.sourceNodes[node.Item] = node;
            return true;
        }

        /// <summary>
        /// Indexes a node of the result page tree.
        /// </summary>
        /// <param name="node">Current node.</param>
        /// <param name="context">Not used.</param>
        /// <returns>Always true.</returns>
        private bool IndexResultNode(PBF node, object context)
        {
            this.resultNodes[node.Item] = node;
            return true;
        }
    }
}
