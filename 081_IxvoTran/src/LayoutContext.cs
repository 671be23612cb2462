using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Reporting;

/// <summary>
/// Layout-time state: cursor position, page content size, and item-to-node lookups for both the
/// source tree and the built tree.
/// </summary>
internal class LayoutContext
{
	private Report report;
	private MeasureContext context;
	private PointF offset;
	private SizeF pageContentSize;
	private LayoutNode currentParent;
	private LayoutNode sourceRoot;
	private LayoutNode root;
	private System.Collections.Generic.Dictionary<IComponent, LayoutNode> sourceLookup;
	private System.Collections.Generic.Dictionary<IComponent, LayoutNode> rootLookup;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="report">The report.</param>
	/// <param name="parent">The parent node of the current context.</param>
	public LayoutContext(Report report, LayoutNode parent)
	{
		Report = report;
		sourceRoot = parent;
		offset = new PointF();
		pageContentSize = new SizeF();
	}

	/// <summary>
	/// Maps each Report item to a layout tree node.
	/// </summary>
	public void BuildIndex()
	{
		// build mapping table
		sourceLookup = new System.Collections.Generic.Dictionary<IComponent, LayoutNode>();

		// Keyed by Item, so if an item appears twice, the node visited later overwrites the
		// earlier one.
		sourceRoot.Visit<object>(
			new NodeHandler<object>(AddSourceNode),
			null,
			true);

		rootLookup = new System.Collections.Generic.Dictionary<IComponent, LayoutNode>();

		// Root must be set before this call, since it is dereferenced without a check.
		root.Visit<object>(
			new NodeHandler<object>(AddRootNode),
			null,
			true);
	}

	/// <summary>
	/// Returns the position, within the root's Nodes, of the item's top-level ancestor (its page).
	/// A node directly under the root, a missing item or an unbuilt index gives -1.
	/// </summary>
	public int GetRootChildIndex(IComponent item)
	{
		if (rootLookup == null)
		{
			return -1;
		}

		if (rootLookup.ContainsKey(item) == false)
		{
			return -1;
		}

		LayoutNode node = rootLookup[item];
		if (node != null)
		{
			int index = -1;
			LayoutNode prev = null;
			LayoutNode n = node.ParentNode;
			while (n != null)
			{
				prev = n;
				n = n.ParentNode;
				if (n != null)
				{
					index = n.Nodes.IndexOf(prev);
				}
			}

			return index;
		}

		return -1;
	}

	/// <summary>
	/// Returns the index of the item's parent among its grandparent's children. It is -1 when the
	/// item is not indexed or has fewer than two ancestors.
	/// </summary>
	public int GetSourceIndex(IComponent item)
	{
		if (sourceLookup == null)
			return -1;

		if (sourceLookup.ContainsKey(item) == false)
			return -1;

		LayoutNode node = sourceLookup[item];
		if (node != null)
		{
			LayoutNode prev = node.ParentNode;
			if (prev != null)
			{
				LayoutNode parent = prev.ParentNode;
				if (parent != null)
				{
					int index = parent.Nodes.IndexOf(prev);
					return index;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the number of children of the item's grandparent, or -1 in the same cases as
	/// GetSourceIndex.
	/// </summary>
	public int GetSourceSiblingCount(IComponent item)
	{
		if (sourceLookup == null)
			return -1;

		if (sourceLookup.ContainsKey(item) == false)
			return -1;

		LayoutNode node = sourceLookup[item];
		if (node != null)
		{
			LayoutNode prev = node.ParentNode;
			if (prev != null)
			{
				LayoutNode parent = prev.ParentNode;
				if (parent != null)
				{
					return parent.Nodes.Count;
				}
			}
		}

		return -1;
	}

	private bool AddSourceNode(LayoutNode node, object data)
	{
		sourceLookup[node.Item] = node;
		return true;
	}

	private bool AddRootNode(LayoutNode node, object data)
	{
		rootLookup[node.Item] = node;
		return true;
	}

	/// <summary>
	/// Gets the report object this context is bound to.
	/// </summary>
	public Report Report
	{
		get {return report;}
		private set {report = value;}
	}

	/// <summary>
	/// Gets or sets the layout position inside the report as an Offset relative to the
	/// top-left corner of the LayoutNode.DesignBounds of the root node in the layout tree.
	/// </summary>
	public PointF Offset
	{
		get {return offset;}
		set {offset = value;}
	}

	/// <summary>
	/// Gets or sets the size of the page's content.
	/// </summary>
	/// <remarks>This is the area left from the page after subtracting the margins,
	/// headers and footers.</remarks>
	public SizeF PageContentSize
	{
		get {return pageContentSize;}
		set {pageContentSize = value;}
	}

	/// <summary>
	/// Gets the absolute position and size of the content area.
	/// </summary>
	public RectangleF AbsoluteContentBounds
	{
		get {return new RectangleF(offset.X, offset.Y, pageContentSize.Width, pageContentSize.Height);}
	}

	/// <summary>
	/// Gets or sets the parent node of the nodes being built.
	/// </summary>
	public LayoutNode CurrentParent
	{
		get { return currentParent; }
		set { currentParent = value; }
	}

	/// <summary>
	/// Gets or sets the root of the layout tree.
	/// </summary>
	public LayoutNode Root
	{
		get {return root;}
		set {root = value;}
	}

	/// <summary>
	/// Gets the current page count.
	/// </summary>
	public int PageCount
	{
		get
		{
			if (root == null)
			{
				return 0;
			}

			// Each direct child of the root is counted as one page.
			return root.Nodes.Count;
		}
	}

	/// <summary>
	/// Gets or sets drawing context used to measure various aspects of the report elements.
	/// </summary>
	public MeasureContext Context
	{
		get {return context;}
		set {context = value;}
	}
}
