using IxvoTran.Layout;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Traverses graph to a specified distance and performs required operations on visited links and nodes.
/// </summary>
internal class TreeVisitor : IGraphVisitor
{
	private NodeVisitAction nodeAction;
	private LinkVisitor linkAction;
	private Hashtable values;

    /// <summary>
    /// Initializes a new instance of the TreeVisitor class.
    /// </summary>
    /// <param name="link">Delegate that will be called when visiting a node.</param>
    public TreeVisitor(NodeVisitAction link) : this(link, null)
	{
	}

	/// <summary>
	/// Initializes a new instance of the TreeVisitor class.
	/// </summary>
	/// <param name="node">Delegate that will be called when visiting a node.</param>
	/// <param name="link">Delegate that will be called when visiting a link.</param>
	public TreeVisitor(NodeVisitAction node, LinkVisitor link)
	{
		this.nodeAction = node;
		this.linkAction = link;
		values = new Hashtable();
	}

	/// <summary>
	/// Performa user operations on visited tree node.
	/// </summary>
	public virtual void VisitNode(TreeNode node)
	{
		if (nodeAction != null)
			nodeAction.Invoke(node, this);
    }

    /// <summary>
    /// Performs user operations on visited tree link.
    /// </summary>
    public virtual void VisitLink(ILayoutLink link)
    {
        if (linkAction != null)
            linkAction.Invoke(link, this);
    }

    /// <summary>
    /// Returns user defined information stored in this object.
    /// </summary>
    public object GetValue(object prop)
    {
        return values[prop];
    }

    /// <summary>
    /// Stores user defined information.
    /// </summary>
    public void SetValue(object prop, object value)
    {
        values[prop] = value;
    }
}

/// <summary>
/// Custom comparer on two layout nodes.
/// </summary>
internal class ChildOrderComparer : IComparer<TreeNode>
{
	private Anchor _sortType;

	/// <summary>
	/// Initializes a new instance of the ChildOrderComparer class.
	/// </summary>
	/// <param name="type">Comparison type.</param>
	public ChildOrderComparer(Anchor type)
	{
        _sortType = type;
	}

	/// <summary>
	/// Compare two nodes.
	/// </summary>
	/// <returns>
	///     <list type="bullet">
	///         <item>Less than 0 when first node is &quot;less than&quot; second. The exact value depends on sort type.</item>
	///         <item>0 is both nodes are equal.</item>
	///         <item>More than 0 when first node is &quot;larger than&quot; second. The exact value depends on sort type.</item>
	///     </list>
	/// </returns>
	public int Compare(TreeNode node1, TreeNode node2)
	{
        // Breadth-first puts heavier nodes first; radial, depth-first and custom breadth-first put
        // lighter nodes first; any other type compares everything as equal.
        if (_sortType == Anchor.BreadthFirst)
            return -Comparer<int>.Default.Compare(node1.Weight, node2.Weight);
        else if (_sortType == Anchor.Radial || _sortType == Anchor.DepthFirst || _sortType == Anchor.CustomBreadthFirst)
            return Comparer<int>.Default.Compare(node1.Weight, node2.Weight);

        return 0;
    }
}

#if !MAUI // the MAUI flavour builds 047's copy
/// <summary>
/// Sorted tree. Performs sorting of graph nodes based on the specified sort type.
/// </summary>
internal class TreeLayout2
{
	private const int MaxLevelKey = 0;
	private const int LevelsKey = 1;

	private TreeNode _root;
	private Anchor _sortType;
	private Comparison<ILayoutNode> _customComparer;
	private List<List<TreeNode>> _levels;
	private List<ILayoutNode> visitedNodes;

	/// <summary>
	/// Initializes a new instance of the TreeLayout2 class.
	/// </summary>
	/// <param name="type">Comparison type.</param>
	/// <param name="customComparer">Custom comparer delegate.</param>
	public TreeLayout2(Anchor type, System.Comparison<ILayoutNode> customComparer)
	{
		this._sortType = type;
		this._customComparer = customComparer;
        _root = null;
        _levels = null;
        visitedNodes = null;
	}

	/// <summary>
	/// Traverse a node and it's children applying the specified operation.
	/// </summary>
	/// <param name="node">Root of a subtree to traverse.</param>
	/// <param name="visitor">Visitor that will be called when visiting nodes and links.</param>
	public void Traverse(TreeNode node, IGraphVisitor visitor)
	{
		visitor.VisitNode(node);

		foreach (TreeNode child in node.Children)
		{
			// Only the first incoming link of each child is visited.
			if (child.Node.InLinks != null)
				visitor.VisitLink(child.Node.InLinks[0]);

			Traverse(child, visitor);
		}
	}

	/// <summary>
	/// Builds the tree from the specified root for a graph layout.
	/// </summary>
	public bool Layout(ILayoutNode root)
	{
		return LayoutTree(root, false, false, true);
	}

	/// <summary>
	/// Post-process according to sort type.
	/// </summary>
	public bool LayoutTree(ILayoutNode root, bool fillTreeLevels, bool sortOnlyChildren, bool graphLayout)
	{
        // The root counts as visited before children are built, so links back to it are never
        // followed.
        _root = new TreeNode(null, root, graphLayout);
        visitedNodes = new List<ILayoutNode>();
        visitedNodes.Add(root);
        if (!BuildChildren(_root, graphLayout))
            return false;

        if (fillTreeLevels)
        {
            // Assistant sides must be set before levels are filled, because FillTreeLevels reads
            // them.
            AssignAssistantPositions(_root);
            FillTreeLevels(_root, sortOnlyChildren);
        }

        // Sorting comes before the level lists are built, so each level keeps the sorted sibling
        // order.
        SortTree();
        ComputeTreeLevels();

        return true;
    }

    /// <summary>
    /// Verifies if a graph node is already visited.
    /// </summary>
    protected bool IsVisited(ILayoutNode node)
    {
        return visitedNodes.Contains(node);
    }

    private void AssignAssistantPositions(TreeNode root)
    {
        // Starts as Right so the first normal assistant goes Left, and each one after that takes
        // the side opposite the previous child.
        ZOrder position = ZOrder.Right;

        for (int i = 0; i < root.Children.Count; i++)
        {
            TreeNode child = root.Children[i];
            switch (child.AssistantType)
            {
                case AssistantType.Left:
                    child.AssistantPosition = ZOrder.Left;
                    break;
                case AssistantType.Right:
                    child.AssistantPosition = ZOrder.Right;
                    break;
                case AssistantType.Normal:
                    if (position == ZOrder.Left)
                        child.AssistantPosition = ZOrder.Right;
                    else
                        child.AssistantPosition = ZOrder.Left;
                    break;
            }

            // Children that are not assistants also set the side, so the alternation continues
            // past them.
            position = child.AssistantPosition;
            AssignAssistantPositions(child);
        }
    }

    private int FillTreeLevels(TreeNode node, bool sortOnlyChildren)
    {
        // Left assistants, right assistants and normal children each keep their own deepest level;
        // the return value is the deepest one used below this node.
        int leftLevel = node.Level;
        int rightLevel = node.Level;
        int maxLevel = node.Level;
        int childLevel = -1;

        for (int i = 0; i < node.Children.Count; i++)
        {
            TreeNode child = node.Children[i];
            if (child.AssistantType != AssistantType.None)
            {
                if (child.AssistantPosition == ZOrder.Left)
                {
                    if (sortOnlyChildren)
                        child.SetLevel(leftLevel + 1);
                    else
                        child.SetLevel(Math.Max(leftLevel, rightLevel) + 1);
                }
                else if (child.AssistantPosition == ZOrder.Right)
                {
                    if (sortOnlyChildren)
                        child.SetLevel(rightLevel + 1);
                    else
                        child.SetLevel(maxLevel + 1);
                }
            }
            else
            {
                // All normal children share one level, the row below the deepest assistant placed
                // before them.
                if (childLevel == -1)
                    childLevel = Math.Max(leftLevel, rightLevel) + 1;
                child.SetLevel(childLevel);
            }

            int subtreeLevel = FillTreeLevels(child, sortOnlyChildren);
            if (child.AssistantType != AssistantType.None)
            {
                if (child.AssistantPosition == ZOrder.Left)
                    leftLevel = Math.Max(leftLevel, subtreeLevel);
                else
                {
                    rightLevel = Math.Max(rightLevel, subtreeLevel);
                    maxLevel = Math.Max(leftLevel, rightLevel);
                }
            }
            else
                maxLevel = Math.Max(maxLevel, subtreeLevel);
        }
        return Math.Max(maxLevel, leftLevel);
    }

    /// <summary>
    /// Constructs tree with multiple passes over the graph nodes and links.
    /// </summary>
    /// <param name="r">Root node of a subtree.</param>
    /// <param name="fromGraphLayout">Whether the tree is built for a graph layout.</param>
    protected bool BuildChildren(TreeNode r, bool fromGraphLayout)
	{
		ILayoutNode parentNode = r.Node;
		List<ILayoutNode> childNodes = new List<ILayoutNode>();
		// Both ends of each outgoing link are checked, so the node itself, already visited, is
		// skipped and the other end is taken.
		foreach (object item in parentNode.OutLinks)
		{
			ILayoutNode linkedNode = (item as ILayoutLink).Destination;
			if (!IsVisited(linkedNode))
				childNodes.Add(linkedNode);

			linkedNode = (item as ILayoutLink).Origin;
			if (!IsVisited(linkedNode))
				childNodes.Add(linkedNode);
		}

        // Keeps the first order of discovery as the tie-breaker, since List.Sort is not stable.
        Hashtable orderIndices = new Hashtable();
        for (int x = 0; x < childNodes.Count; x++)
            orderIndices[childNodes[x]] = x;
        childNodes.Sort((node1, node2) =>
        {
            AssistantType type1 = AssistantType.None;
            AssistantType type2 = AssistantType.None;

            // The assistant trait may be a bool, an int or an AssistantType; any other value means
            // not an assistant.
            if (node1.Traits.Contains(TreeLayoutTraits.Assistant))
            {
                object trait1 = node1.Traits[TreeLayoutTraits.Assistant];
                if (trait1 is bool)
                    type1 = ((bool)trait1 ? AssistantType.Normal : AssistantType.None);
                else if (trait1 is int)
                    type1 = (AssistantType)((int)trait1);
                else if (trait1 is AssistantType)
                    type1 = (AssistantType)trait1;
            }

            if (node2.Traits.Contains(TreeLayoutTraits.Assistant))
            {
                object trait2 = node2.Traits[TreeLayoutTraits.Assistant];
                if (trait2 is bool)
                    type2 = ((bool)trait2 ? AssistantType.Normal : AssistantType.None);
                else if (trait2 is int)
                    type2 = (AssistantType)((int)trait2);
                else if (trait2 is AssistantType)
                    type2 = (AssistantType)trait2;
            }

            // Assistants come before other children; within each group the order of discovery is
            // kept.
            if (type1 != AssistantType.None && type2 == AssistantType.None)
                return -1;
            else if (type1 == AssistantType.None && type2 != AssistantType.None)
                return 1;
            
            int graphNodeIdx1 = (int)orderIndices[node1];
            int graphNodeIdx2 = (int)orderIndices[node2];
            return Comparer<int>.Default.Compare(graphNodeIdx1, graphNodeIdx2);
        });

        foreach (ILayoutNode childNode in childNodes)
        {
            if (IsVisited(childNode))
                continue;
            TreeNode childTreeNode = new TreeNode(r, childNode, fromGraphLayout);
            r.Children.Add(childTreeNode);
            // A node is marked visited only when its tree node is made, so a node reachable from
            // two parents goes under the first one.
            visitedNodes.Add(childNode);
            BuildChildren(childTreeNode, fromGraphLayout);
        }

        return true;
    }

    /// <summary>
    /// Calculate positions of tree nodes.
    /// </summary>
    protected void ComputeTreeLevels()
    {
        int maxLevel;
        TreeVisitor visitor = new TreeVisitor(new NodeVisitAction(UpdateMaxLevel));
        // Key 0 holds the deepest level seen so far; the number of levels is that plus one.
        visitor.SetValue((object)0, 0);
        
        Traverse(_root, visitor);
        maxLevel = (int)visitor.GetValue((object)0) + 1;
        _levels = new List<List<TreeNode>>();
        for (int i = 0; i < maxLevel; ++i)
            _levels.Add(new List<TreeNode>());

        visitor = new TreeVisitor(new NodeVisitAction(AddToLevel));
        // Key 1 holds the level lists; every node's Level must be below the count worked out
        // above.
        visitor.SetValue((object)1, _levels);
        
        Traverse(_root, visitor);
    }

    /// <summary>
    /// Sort the information.
    /// </summary>
    private void SortTree()
    {
        // Any type other than None, depth-first, breadth-first and radial needs a custom comparer,
        // or no sorting takes place.
        if (_sortType == Anchor.None)
            return;

        if (_sortType == Anchor.DepthFirst)
            AssignDepthFirstWeights(_root);
        else if (_sortType == Anchor.BreadthFirst || _sortType == Anchor.Radial)
            AssignSubtreeWeights(_root);
        else
        {
            if (_customComparer == null)
                return;

            AssignCustomWeights(_root);
        }

        Traverse(_root, new TreeVisitor(new NodeVisitAction(SortChildren)));
    }

    private void SortChildren(TreeNode root, TreeVisitor guardVisitor)
    {
        root.Children.Sort(new ChildOrderComparer(_sortType));
    }

    /// <summary>
    /// Use bottom-up or depth-first sorting.
    /// </summary>
    private void AssignDepthFirstWeights(TreeNode root)
    {
        for (int i = 0; i < root.Children.Count; ++i)
        {
            TreeNode child = root.Children[i];
            // Earlier children get higher weights, e.g. 3 children get 3, 2, 1.
            child.Weight = root.Children.Count - i;
            AssignDepthFirstWeights(child);
        }
    }

    /// <summary>
    /// Use a custom comparer to sort the graph nodes.
    /// </summary>
    private void AssignCustomWeights(TreeNode root)
    {
        // A copy is sorted, so the real child order stays as it is until SortChildren uses the
        // weights.
        List<TreeNode> newChildList = new List<TreeNode>(root.Children);
        newChildList.Sort(new NodeComparer(_customComparer));
        for (int i = 0; i < newChildList.Count; ++i)
        {
            TreeNode child = newChildList[i];
            child.Weight = i + 1;
            AssignCustomWeights(child);
        }
    }

    /// <summary>
    /// Use breadth-first sorting.
    /// </summary>
    private void AssignSubtreeWeights(TreeNode root)
    {
        // A weight of zero means not yet computed; a node's weight is itself plus all nodes below
        // it, e.g. a node with two leaf children weighs 3.
        if (root.Weight == 0)
        {
            int w = 1;
            foreach (TreeNode child in root.Children)
            {
                AssignSubtreeWeights(child);
                w += child.Weight;
            }

            root.Weight = w;
        }
    }

    private void UpdateMaxLevel(TreeNode root, TreeVisitor depthVisitor)
    {
        depthVisitor.SetValue((object)0, Math.Max(root.Level, (int)depthVisitor.GetValue((object)0)));
    }

    private void AddToLevel(TreeNode root, TreeVisitor levelsVisitor)
    {
        ((List<List<TreeNode>>)levelsVisitor.GetValue((object)1))[root.Level].Add(root);
    }

    /// <summary>
    /// Gets the root node of the sorted tree.
    /// </summary>
    /// <remarks>
    /// The node to sort from.
    /// </remarks>
    public TreeNode Root
	{
		get { return _root; }
	}

	/// <summary>
	/// Gets the levels of the sorted tree.
	/// </summary>
	public List<List<TreeNode>> TreeLevels
	{
		get { return _levels; }
	}

	/// <summary>
	/// Compares tree nodes using a custom comparison delegate.
	/// </summary>
	private class NodeComparer : Comparer<TreeNode>
	{
		private Comparison<ILayoutNode> userComparer;

		/// <summary>
		/// Initializes a new instance of the NodeComparer class.
		/// </summary>
		/// <param name="customComparer">Custom comparer delegate.</param>
		public NodeComparer(Comparison<ILayoutNode> customComparer)
		{
			this.userComparer = customComparer;
		}

		/// <summary>
		/// Invokes the user sort comparer.
		/// </summary>
		/// <returns>
		///     <list type="bullet">
		///         <item>Negative value if node1 is less than node 2.</item>
		///         <item>0 is both nodes are equal.</item>
		///         <item>Positive value if node1 is greater than node 2.</item>
		///     </list>
		/// </returns>
		public override int Compare(TreeNode x, TreeNode y)
		{
			return userComparer(x.Node, y.Node);
		}
	}
}
#endif
