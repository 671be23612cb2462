/*
 * Tracks where report items land after layout by indexing two LayoutNode trees: the source tree
 * given to the constructor and the page tree set through Root, whose direct children are counted
 * as pages. Prepare must run after Root is set, since it walks both trees and maps each visited
 * node's Item to that node. The lookup methods then climb ParentNode links from an item's node to
 * return a page index, a range index or a range count. They return -1 when Prepare has not run,
 * when the item was not mapped or when the node is too near the top of its tree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
namespace ReportLayout2
{
	internal class PageTracker
	{
		public PageTracker(LayoutNode source)
		{
			this.source = source;
		}

		/// <summary>
		/// Rebuilds both maps on each call, so the page map only reflects Root as it was at the
		/// last call.
		/// </summary>
		public void Prepare()
		{
			this.sourceNodes = new Dictionary<DependencyObject, LayoutNode>();
			this.source.Visit<object>(new NodeVisitor<object>(this.MapSourceNode), null, true);
			this.pageNodes = new Dictionary<DependencyObject, LayoutNode>();
			this.root.Visit<object>(new NodeVisitor<object>(this.MapPageNode), null, true);
		}

		/// <summary>
		/// Keeps the index, among root's children, of the ancestor directly under root. For root
		/// &gt; page 2 &gt; band &gt; item, band gives its index in page 2, page 2 then gives 2,
		/// and root changes nothing, so the result is 2.
		/// </summary>
		public int GetCurrentPage(IxvoTran.Reporting.Silverlight.ReportItem item)
		{
			if (this.pageNodes == null)
			{
				return -1;
			}
			if (!this.pageNodes.ContainsKey(item))
			{
				return -1;
			}
			LayoutNode itemNode = this.pageNodes[item];
			if (itemNode != null)
			{
				int result = -1;
				LayoutNode node = null;
				for (LayoutNode parentNode = itemNode.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
				{
					node = parentNode;
					if (parentNode.ParentNode != null)
					{
						result = parentNode.ParentNode.Nodes.IndexOf(node);
					}
				}
				return result;
			}
			return -1;
		}

		/// <summary>
		/// Returns the index of the item's parent among the parent's siblings in the source tree.
		/// </summary>
		public int GetCurrentRange(IxvoTran.Reporting.Silverlight.ReportItem item)
		{
			if (this.sourceNodes == null)
			{
				return -1;
			}
			if (!this.sourceNodes.ContainsKey(item))
			{
				return -1;
			}
			LayoutNode itemNode = this.sourceNodes[item];
			if (itemNode != null)
			{
				LayoutNode parentNode = itemNode.ParentNode;
				if (parentNode != null)
				{
					LayoutNode parentNode2 = parentNode.ParentNode;
					if (parentNode2 != null)
					{
						return parentNode2.Nodes.IndexOf(parentNode);
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns how many children the item's grandparent has in the source tree, which is the
		/// count of ranges that GetCurrentRange indexes into.
		/// </summary>
		public int GetRangeCount(IxvoTran.Reporting.Silverlight.ReportItem item)
		{
			if (this.sourceNodes == null)
			{
				return -1;
			}
			if (!this.sourceNodes.ContainsKey(item))
			{
				return -1;
			}
			LayoutNode itemNode = this.sourceNodes[item];
			if (itemNode != null)
			{
				LayoutNode parentNode = itemNode.ParentNode;
				if (parentNode != null)
				{
					LayoutNode parentNode2 = parentNode.ParentNode;
					if (parentNode2 != null)
					{
						return parentNode2.Nodes.Count;
					}
				}
			}
			return -1;
		}

		public Point Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public Size PageContentSize
		{
			get
			{
				return this.pageContentSize;
			}
			set
			{
				this.pageContentSize = value;
			}
		}

		/// <summary>
		/// For an offset of (10, 20) and a content size of 500 by 700, this gives Rect(10, 20, 500,
		/// 700).
		/// </summary>
		public Rect AbsoluteContentBounds
		{
			get
			{
				return new Rect(this.offset.X, this.offset.Y, this.pageContentSize.Width, this.pageContentSize.Height);
			}
		}

		public LayoutNode CurrentParent
		{
			get
			{
				return this.currentParent;
			}
			set
			{
				this.currentParent = value;
			}
		}

		public LayoutNode Root
		{
			get
			{
				return this.root;
			}
			set
			{
				this.root = value;
			}
		}

		public int PageCount
		{
			get
			{
				if (this.root == null)
				{
					return 0;
				}
				return this.root.Nodes.Count;
			}
		}

		public LayoutContext Context
		{
			get
			{
				return this.context;
			}
			set
			{
				this.context = value;
			}
		}

		private bool MapSourceNode(LayoutNode node, object param)
		{
			// If several nodes share an Item, the last one visited replaces the earlier ones.
			this.sourceNodes[node.Item] = node;
			return true;
		}

		private bool MapPageNode(LayoutNode node, object param)
		{
			this.pageNodes[node.Item] = node;
			return true;
		}

		private Point offset;

		private Size pageContentSize;

		private LayoutNode currentParent;

		private LayoutNode source;

		private LayoutNode root;

		private Dictionary<DependencyObject, LayoutNode> sourceNodes;

		private Dictionary<DependencyObject, LayoutNode> pageNodes;

		private LayoutContext context;
	}
}
