/*
 * Carries the state of a pagination pass: the current offset and page content size, the parent
 * being filled, the source and paged tree roots, and a LayoutContext. After Root is set,
 * BuildNodeMaps indexes both trees by report item. This allows page and position lookups for an
 * item. Lookups return -1 until the maps exist, or when the item or a needed ancestor is missing.
 * PageCount counts the paged root's direct children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
    /// <summary>
    /// Provides data for drawing document pages and locating content within pages.
    /// </summary>
    class PaginationData
    {
        #region Fields

        Point offset;
        Size pageContentSize;
        MWY currentParent;

        MWY sourceRoot;
        MWY root;

        /// <summary>
        /// Keyed by report item; if an item appears more than once in a tree, only the last node
        /// mapped for it is kept.
        /// </summary>
        Dictionary<DependencyObject, MWY> sourceNodes;
        Dictionary<DependencyObject, MWY> pageNodes;

        LayoutContext context;

        #endregion

        #region Lifecycle

        public PaginationData(MWY sourceRoot)
        {
            this.sourceRoot = sourceRoot;

            this.offset = new Point();
            pageContentSize = new Size();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Root must be set before this call, because the page tree is read from it.
        /// </summary>
        public void BuildNodeMaps()
        {
            sourceNodes = new Dictionary<DependencyObject, MWY>();
            sourceRoot.GQ<object>(MapSourceNode, null, true);

            pageNodes = new Dictionary<DependencyObject, MWY>();
            root.GQ<object>(MapPageNode, null, true);
        }

        public int GetPageIndex(ReportItem item)
        {
            if (pageNodes == null)
                return -1;

            if (!pageNodes.ContainsKey(item))
                return -1;

            MWY node = pageNodes[item];
            if (node != null)
            {
                int index = -1;

                MWY child = null;
                // Walks up to the root, so index ends as the root-level position of the ancestor
                // just below the root. Example: for a node under P, where P is under root R, index
                // becomes R.Nodes.IndexOf(P). A node whose parent is the root, or that has no
                // parent, returns -1.
                MWY ancestor = node.ParentNode;
                while (ancestor != null)
                {
                    child = ancestor;
                    ancestor = ancestor.ParentNode;

                    if (ancestor != null)
                        index = ancestor.Nodes.IndexOf(child);
                }

                return index;
            }
            return -1;
        }

        public int GetSourceIndex(ReportItem item)
        {
            if (sourceNodes == null)
                return -1;

            if (!sourceNodes.ContainsKey(item))
                return -1;

            // Looks two levels up: returns the parent's position among the grandparent's children,
            // or -1 when either one is missing.
            MWY node = sourceNodes[item];
            if (node != null)
            {
                MWY parent = node.ParentNode;
                if (parent != null)
                {
                    MWY grandParent = parent.ParentNode;
                    if (grandParent != null)
                        return grandParent.Nodes.IndexOf(parent);
                }
            }
            return -1;
        }

        public int GetSourceCount(ReportItem item)
        {
            if (sourceNodes == null)
                return -1;

            if (!sourceNodes.ContainsKey(item))
                return -1;

            MWY node = sourceNodes[item];
            if (node != null)
            {
                MWY parent = node.ParentNode;
                if (parent != null)
                {
                    MWY grandParent = parent.ParentNode;
                    if (grandParent != null)
                        return grandParent.Nodes.Count;
                }
            }
            return -1;
        }

        #endregion

        #region Properties

        public Point Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public Size PageContentSize
        {
            get { return pageContentSize; }
            set { pageContentSize = value; }
        }

        public Rect AbsoluteContentBounds
        {
            get
            {
                // Example: offset (0, 1000) with content size 600×800 gives a rect running from y
                // 1000 to 1800.
                return new Rect(offset.X, offset.Y, pageContentSize.Width, pageContentSize.Height);
            }
        }

        public MWY CurrentParent
        {
            get { return currentParent; }
            set { currentParent = value; }
        }

        public MWY Root
        {
            get { return root; }
            set { root = value; }
        }

        public int PageCount
        {
            get
            {
                // Returns 0 before Root is assigned.
                if (root == null)
                    return 0;
                return root.Nodes.Count;
            }
        }

        public LayoutContext Context
        {
            get { return context; }
            set { context = value; }
        }
        #endregion

        #region Callbacks

        private bool MapSourceNode(MWY node, object state)
        {
            // Assigning through the indexer overwrites an earlier entry for the same item instead
            // of throwing.
            sourceNodes[node.Item] = node;
            return true;
        }

        private bool MapPageNode(MWY node, object state)
        {
            pageNodes[node.Item] = node;
            return true;
        }

        #endregion
    }
}
