/*
 * Builds a tree of TreeNodes from a diagram node by following each node's links depth first and
 * never revisiting a node, so a general graph yields a spanning tree. BuildTree can then place
 * assistant children on sides and reassign depths. After that it orders children by shape kind and
 * groups nodes into Levels by depth. The sorting and level passes run through Traverse, with
 * VisitContext handlers carrying state between calls. ComputeLevels must come after any depth
 * change, because Levels is filled by Depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Layout;

internal class TreeLayoutEngine
{
    /// <summary>
    /// VisitContext slot for the running maximum depth; ComputeLevels passes the same value as the
    /// literal 0.
    /// </summary>
    private const int MaxDepthKey = 0;

    /// <summary>
    /// VisitContext slot for the level lists that AddToLevel fills.
    /// </summary>
    private const int LevelsKey = 1;

    private TreeNode root;

    private ShapeKind kind;

    private Comparison<ITreeMapNode> comparison;

    /// <summary>
    /// Null until ComputeLevels runs; entry i then holds the nodes of depth i in traversal order.
    /// </summary>
    private List<List<TreeNode>> levels;

    /// <summary>
    /// Diagram nodes already placed in the tree; each membership check scans the whole list.
    /// </summary>
    private List<ITreeMapNode> visited;

    public TreeNode Root => this.root;

    public List<List<TreeNode>> Levels => this.levels;

    public TreeLayoutEngine(ShapeKind kind, Comparison<ITreeMapNode> comparison)
    {
        this.kind = kind;
        this.comparison = comparison;
        this.root = null;
        this.levels = null;
        this.visited = null;
    }

    public void Traverse(TreeNode node, IItemAddListener listener)
    {
        // Preorder: a node is reported before its children. Each child's link, taken from slot 0
        // of its node's styleInfo when that is set, is reported just before the child's subtree.
        listener.OnItemAdded(node);
        foreach (TreeNode child in node.Children)
        {
            if (child.Node.styleInfo != null)
            {
                listener.OnLinkAdded((IConnectorLink)child.Node.styleInfo[0]);
            }
            this.Traverse(child, listener);
        }
    }

    public bool Layout(ITreeMapNode rootNode)
    {
        // Plain build: no sides or level reassignment, and bounds are moved to the origin.
        return this.BuildTree(rootNode, false, false, true);
    }

    public bool BuildTree(ITreeMapNode rootNode, bool assignSides, bool compact, bool normalize)
    {
        this.root = new TreeNode(null, rootNode, normalize);
        // The root is marked first so that no link leads back to it.
        this.visited = new List<ITreeMapNode>();
        this.visited.Add(rootNode);
        if (!this.AddChildren(this.root, normalize))
        {
            return false;
        }
        // AssignLevels rewrites depths using the sides just set, so the two run together and
        // before ComputeLevels.
        if (assignSides)
        {
            this.AssignSides(this.root);
            this.AssignLevels(this.root, compact);
        }
        // Ordering runs before the level pass so that the level lists pick up the sorted child
        // order.
        this.ComputeOrder();
        this.ComputeLevels();
        return true;
    }

    protected bool IsVisited(ITreeMapNode node)
    {
        return this.visited.Contains(node);
    }

    private void AssignSides(TreeNode node)
    {
        // Starting from BottomLeft sends the first Normal assistant to TopRight, and later Normal
        // ones alternate: three give TopRight, BottomLeft, TopRight. A non-assistant keeps its
        // TopLeft side, which then counts as the previous side.
        Corner previous = Corner.BottomLeft;
        for (int i = 0; i < node.Children.Count; i++)
        {
            TreeNode item = node.Children[i];
            switch (item.Assistant)
            {
                case IxvoTran.Layout.AssistantType.Right:
                    {
                        item.Side = Corner.TopRight;
                        break;
                    }
                case IxvoTran.Layout.AssistantType.Left:
                    {
                        item.Side = Corner.BottomLeft;
                        break;
                    }
                case IxvoTran.Layout.AssistantType.Normal:
                    {
                        if (previous == Corner.TopRight)
                        {
                            item.Side = Corner.BottomLeft;
                        }
                        else
                        {
                            item.Side = Corner.TopRight;
                        }
                        break;
                    }
            }
            previous = item.Side;
            this.AssignSides(item);
        }
    }

    private int AssignLevels(TreeNode node, bool compact)
    {
        int rightLevel = node.Depth;
        int leftLevel = node.Depth;
        int maxLevel = node.Depth;
        // One shared level for every non-assistant child, fixed when the first one is reached.
        // Assistants are sorted first, so this level sits one below the deepest assistant subtree
        // found so far.
        int childLevel = -1;
        for (int i = 0; i < node.Children.Count; i++)
        {
            TreeNode item = node.Children[i];
            if (item.Assistant != IxvoTran.Layout.AssistantType.None)
            {
                if (item.Side == Corner.TopRight)
                {
                    // In compact mode a right-side assistant goes just below earlier right-side
                    // ones; otherwise it goes below the deeper of the two sides.
                    if (compact)
                    {
                        item.GetData(rightLevel + 1);
                    }
                    else
                    {
                        item.GetData(Math.Max(rightLevel, leftLevel) + 1);
                    }
                }
                else if (item.Side == Corner.BottomLeft)
                {
                    // A left-side assistant in compact mode goes below earlier left-side ones;
                    // otherwise it goes below maxLevel, which also covers regular subtrees.
                    if (compact)
                    {
                        item.GetData(leftLevel + 1);
                    }
                    else
                    {
                        item.GetData(maxLevel + 1);
                    }
                }
            }
            else
            {
                if (childLevel == -1)
                {
                    childLevel = Math.Max(rightLevel, leftLevel) + 1;
                }
                item.GetData(childLevel);
            }
            // Deepest level in the child's subtree. Example: a root at 0 with a TopRight assistant
            // leaf, then a regular child. The assistant gets 1, rightLevel becomes 1, and the
            // regular child gets 2.
            int subtreeLevel = this.AssignLevels(item, compact);
            if (item.Assistant != IxvoTran.Layout.AssistantType.None)
            {
                if (item.Side == Corner.TopRight)
                {
                    rightLevel = Math.Max(rightLevel, subtreeLevel);
                }
                else
                {
                    leftLevel = Math.Max(leftLevel, subtreeLevel);
                    maxLevel = Math.Max(rightLevel, leftLevel);
                }
            }
            else
            {
                maxLevel = Math.Max(maxLevel, subtreeLevel);
            }
        }
        return Math.Max(maxLevel, rightLevel);
    }

    protected bool AddChildren(TreeNode node, bool normalize)
    {
        TreeLayoutEngine.SiblingOrderComparer comparer = new TreeLayoutEngine.SiblingOrderComparer();
        ITreeMapNode current = node.Node;
        List<ITreeMapNode> neighbors = new List<ITreeMapNode>();
        // Both ends of each link are checked, so the link's direction does not matter. The current
        // node is already visited and drops out, and a node reached by two links is listed twice.
        foreach (object link in current.OutLinkSet)
        {
            ITreeMapNode other = (link as IConnectorLink).Destination;
            if (!this.IsVisited(other))
            {
                neighbors.Add(other);
            }
            other = (link as IConnectorLink).Origin;
            if (!this.IsVisited(other))
            {
                neighbors.Add(other);
            }
        }
        comparer.SiblingIndex = new Hashtable();
        for (int i = 0; i < neighbors.Count; i++)
        {
            // A repeated node keeps the index of its last occurrence.
            comparer.SiblingIndex[neighbors[i]] = i;
        }
        neighbors.Sort(new Comparison<ITreeMapNode>(comparer.Compare2));
        foreach (ITreeMapNode neighbor in neighbors)
        {
            if (this.IsVisited(neighbor))
            {
                continue;
            }
            TreeNode child = new TreeNode(node, neighbor, normalize);
            node.Children.Add(child);
            // Marked visited only as it is expanded. The neighbors list is built before marking,
            // so entries already placed elsewhere are skipped above.
            this.visited.Add(neighbor);
            this.AddChildren(child, normalize);
        }
        return true;
    }

    protected void ComputeLevels()
    {
        // The first pass finds the deepest depth, so the level lists can be created before the
        // second pass fills them.
        VisitContext context = new VisitContext(new NodeEventHandler(this.UpdateMaxDepth));
        context.SetValue(0, 0);
        this.Traverse(this.root, context);
        // Depths start at 0, so a deepest depth of 2 means 3 levels.
        int levelCount = (int)context.GetValue(0) + 1;
        this.levels = new List<List<TreeNode>>();
        for (int i = 0; i < levelCount; i++)
        {
            this.levels.Add(new List<TreeNode>());
        }
        context = new VisitContext(new NodeEventHandler(this.AddToLevel));
        context.SetValue(1, this.levels);
        this.Traverse(this.root, context);
    }

    private void ComputeOrder()
    {
        // Rectangle keeps children in the order their links were found and skips the sort.
        if (this.kind == ShapeKind.Rectangle)
        {
            return;
        }
        if (this.kind == ShapeKind.Ellipse)
        {
            // Reverse indexes followed by an ascending sort reverse each child list.
            this.OrderByReverseIndex(this.root);
        }
        else if (this.kind == ShapeKind.Diamond || this.kind == ShapeKind.Triangle)
        {
            // Order becomes subtree size; Diamond then sorts the largest subtree first and
            // Triangle the smallest first.
            this.OrderBySubtreeSize(this.root);
        }
        else
        {
            // Any other kind is ordered only when a comparison was supplied; without one, nothing
            // is sorted.
            if (this.comparison == null)
            {
                return;
            }
            this.OrderByComparison(this.root);
        }
        this.Traverse(this.root, new VisitContext(new NodeEventHandler(this.SortChildren)));
    }

    private void SortChildren(TreeNode node, VisitContext context)
    {
        node.Children.Sort(new TreeNodeComparer(this.kind));
    }

    private void OrderByReverseIndex(TreeNode node)
    {
        for (int i = 0; i < node.Children.Count; i++)
        {
            TreeNode item = node.Children[i];
            // For example, three children get 3, 2 and 1.
            item.Order = node.Children.Count - i;
            this.OrderByReverseIndex(item);
        }
    }

    private void OrderByComparison(TreeNode node)
    {
        // Sorts a copy so that Order numbers follow the comparison while Children stays as built.
        // Only kinds that TreeNodeComparer handles are then reordered by SortChildren.
        List<TreeNode> sorted = new List<TreeNode>(node.Children);
        sorted.Sort(new TreeLayoutEngine.ComparisonComparer(this.comparison));
        for (int i = 0; i < sorted.Count; i++)
        {
            TreeNode item = sorted[i];
            item.Order = i + 1;
            this.OrderByComparison(item);
        }
    }

    private void OrderBySubtreeSize(TreeNode node)
    {
        // Zero means not yet counted. A leaf gets 1, and a node with two leaf children gets 3,
        // counting itself.
        if (node.Order == 0)
        {
            int size = 1;
            foreach (TreeNode child in node.Children)
            {
                this.OrderBySubtreeSize(child);
                size = size + child.Order;
            }
            node.Order = size;
        }
    }

    private void UpdateMaxDepth(TreeNode node, VisitContext context)
    {
        // Running maximum kept in slot 0, which ComputeLevels sets to 0 before the pass.
        context.SetValue(0, Math.Max(node.Depth, (int)context.GetValue(0)));
    }

    private void AddToLevel(TreeNode node, VisitContext context)
    {
        ((List<List<TreeNode>>)context.GetValue(1))[node.Depth].Add(node);
    }

    private class ComparisonComparer : Comparer<TreeNode>
    {
        private Comparison<ITreeMapNode> comparison;

        public ComparisonComparer(Comparison<ITreeMapNode> comparison)
        {
            this.comparison = comparison;
        }

        public override int Compare(TreeNode x, TreeNode y)
        {
            return this.comparison(x.Node, y.Node);
        }
    }

    private sealed class SiblingOrderComparer
    {
        public Hashtable SiblingIndex;

        /// <summary>
        /// Any assistant sorts before any non-assistant; otherwise nodes keep their collection
        /// order, read from SiblingIndex. Both nodes must be present in SiblingIndex.
        /// </summary>
        internal int Compare2(ITreeMapNode x, ITreeMapNode y)
        {
            IxvoTran.Layout.AssistantType first = GetAssistantType(x);
            IxvoTran.Layout.AssistantType second = GetAssistantType(y);
            if (first != IxvoTran.Layout.AssistantType.None && second == IxvoTran.Layout.AssistantType.None)
            {
                return -1;
            }
            if (first == IxvoTran.Layout.AssistantType.None && second != IxvoTran.Layout.AssistantType.None)
            {
                return 1;
            }
            int firstIndex = (int)this.SiblingIndex[x];
            int secondIndex = (int)this.SiblingIndex[y];
            return Comparer<int>.Default.Compare(firstIndex, secondIndex);
        }

        private static IxvoTran.Layout.AssistantType GetAssistantType(ITreeMapNode node)
        {
            // Reads the Assistant tag the same way TreeNode's constructor does: true means Normal,
            // false means None, an int or AssistantType is used as given, and anything else means
            // None.
            IxvoTran.Layout.AssistantType result = IxvoTran.Layout.AssistantType.None;
            if (node.tags.Contains(IxvoTran.Layout.TreeLayoutTraits.Assistant))
            {
                object value = node.tags[IxvoTran.Layout.TreeLayoutTraits.Assistant];
                if (value is bool isAssistant)
                {
                    result = isAssistant ? IxvoTran.Layout.AssistantType.Normal : IxvoTran.Layout.AssistantType.None;
                }
                else if (value is int number)
                {
                    result = (IxvoTran.Layout.AssistantType)number;
                }
                else if (value is IxvoTran.Layout.AssistantType type)
                {
                    result = type;
                }
            }
            return result;
        }
    }
}
