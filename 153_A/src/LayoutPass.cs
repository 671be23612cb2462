/*
 * Carries the shared state of one pagination run through LayoutNode.Layout: the page offset and
 * content size that form AbsoluteContentBounds, the current result parent, and the root of the
 * result tree. The root's children are counted as pages. After layout, BuildIndexes maps each item
 * to its node in the source and result trees, so that page and section positions can be looked up
 * by report item.
 */
using System;
using System.Collections.Generic;
using System.Windows;

internal class LayoutPass
{
	#region Constructor

	/// <summary>
	/// Initializes a new instance of the <see cref="LayoutPass"/> class.
	/// </summary>
	/// <param name="sourceRoot">The root of the design tree.</param>
	public LayoutPass(LayoutNode sourceRoot)
	{
		this.sourceRoot = sourceRoot;
		this.offset = new Point();
		this.pageContentSize = new Size();
	}

	#endregion

	#region Indexes

	public void BuildIndexes()
	{
		// Needs Root to be set, so it is called after layout. Headers and footers are indexed too,
		// and an item seen twice keeps its last visited node.
		sourceNodes = new Dictionary<DependencyObject, LayoutNode>();
		sourceRoot.Visit<object>(new IxvoTran.Reporting.NodeVisitor<object>(IndexSourceNode), null, true);
		resultNodes = new Dictionary<DependencyObject, LayoutNode>();
		root.Visit<object>(new IxvoTran.Reporting.NodeVisitor<object>(IndexResultNode), null, true);
	}

	public int GetPageIndex(IxvoTran.Reporting.Wpf.ReportItem item)
	{
		// Climbs to the result root and returns the position, among the root's children, of the
		// ancestor just below the root, which is the page holding the item. An item that is not
		// indexed, or whose node sits directly under the root, yields -1.
		if (resultNodes == null)
			return -1;
		if (!resultNodes.ContainsKey(item))
			return -1;
		LayoutNode node = resultNodes[item];
		if (node != null)
		{
			int index = -1;
			LayoutNode child = null;
			LayoutNode parent = node.ParentNode;
			while (parent != null)
			{
				child = parent;
				parent = parent.ParentNode;
				if (parent != null)
					index = parent.Nodes.IndexOf(child);
			}
			return index;
		}
		return -1;
	}

	public int GetSectionIndex(IxvoTran.Reporting.Wpf.ReportItem item)
	{
		// Uses the source tree: the item's parent is taken as its section, and the section's
		// position in its own parent is returned, or -1 when either level is missing.
		if (sourceNodes == null)
			return -1;
		if (!sourceNodes.ContainsKey(item))
			return -1;
		LayoutNode node = sourceNodes[item];
		if (node != null)
		{
			LayoutNode section = node.ParentNode;
			if (section != null)
			{
				LayoutNode container = section.ParentNode;
				if (container != null)
					return container.Nodes.IndexOf(section);
			}
		}
		return -1;
	}

	public int GetSectionCount(IxvoTran.Reporting.Wpf.ReportItem item)
	{
		// Same lookup as GetSectionIndex, but returns the number of children in the section's
		// parent.
		if (sourceNodes == null)
			return -1;
		if (!sourceNodes.ContainsKey(item))
			return -1;
		LayoutNode node = sourceNodes[item];
		if (node != null)
		{
			LayoutNode section = node.ParentNode;
			if (section != null)
			{
				LayoutNode container = section.ParentNode;
				if (container != null)
					return container.Nodes.Count;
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
			// Page window in absolute coordinates; Layout compares node bounds against it and may
			// move Offset.
			return new Rect(offset.X, offset.Y, pageContentSize.Width, pageContentSize.Height);
		}
	}

	public LayoutNode CurrentParent
	{
		get { return currentParent; }
		set { currentParent = value; }
	}

	public LayoutNode Root
	{
		get { return root; }
		set { root = value; }
	}

	public int PageCount
	{
		get
		{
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

	#region Helpers

	private bool IndexSourceNode(LayoutNode node, object state)
	{
		sourceNodes[node.Item] = node;
		return true;
	}

	private bool IndexResultNode(LayoutNode node, object state)
	{
		resultNodes[node.Item] = node;
		return true;
	}

	#endregion

	#region Fields
	private LayoutContext context;
	private Point offset;
	private Size pageContentSize;
	private LayoutNode currentParent;
	private LayoutNode sourceRoot;
	private LayoutNode root;
	private Dictionary<DependencyObject, LayoutNode> sourceNodes;
	private Dictionary<DependencyObject, LayoutNode> resultNodes;
	#endregion
}
