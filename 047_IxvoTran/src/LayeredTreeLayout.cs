/*
 * Places a tree in layers: each depth becomes a band along one axis (x when IsHorizontal,
 * otherwise y), and nodes are spread along the other, breadth axis. After BuildTree groups the
 * nodes into Levels, the deepest level is packed first. The levels are then walked upward, so each
 * parent is positioned from its already placed children, assistant nodes are set beside their
 * siblings, and neighbouring subtrees are pushed apart with OffsetTree. Finally each level gets
 * its depth coordinate, the tree is optionally moved back to the target's original corner, and the
 * bounds are copied to the source nodes. Every helper works on m_growTree, so it must be built
 * first.
 */
using System;
using Microsoft.Maui.Graphics;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Layout;

// Layered layout of a tree, with support for assistant nodes
class LayeredTreeLayout : ILayoutExecutor
{
    TreeLayoutEngine m_growTree;

    public bool Execute(ITreeMapNode target, StackOptions param)
    {
        return ExecuteWithProgress(target, param, null);
    }

    public bool ExecuteWithProgress(ITreeMapNode target, StackOptions param, ProgressCallback progress)
    {
        Rect originalBounds = target.Bounds;

        m_growTree = new TreeLayoutEngine(param.Mode, param.Comparer);
        // On failure the method returns before any bounds are changed.
        if (!m_growTree.BuildTree(target, param.CompactLayout, param.KeepOrder, true))
            return false;

        // Thickness of each level
        List<double> levelSizes = new List<double>();
        for (int i = 0; i < m_growTree.Levels.Count; i++)
        {
            List<TreeNode> level = m_growTree.Levels[i];
            double size = 0;
            foreach (TreeNode node in level)
            {
                Rect rect = node.Bounds;
                // Example: a horizontal level with node widths 30 and 50 records 50, which later
                // right-aligns narrower nodes of that level.
                size = Math.Max(size, param.IsHorizontal ? rect.Width : rect.Height);
            }
            levelSizes.Add(size);
        }

        // Line up the nodes of the deepest level
        List<TreeNode> lastLevel = m_growTree.Levels[m_growTree.Levels.Count - 1];
        double position = 0;
        // Offset adds to each node's current breadth coordinate. With heights 20 and 30 and Gap 5,
        // the shifts are 0 and 25, and the next node would get 60.
        foreach (TreeNode node in lastLevel)
        {
            Rect rect = node.Bounds;
            if (param.IsHorizontal)
            {
                rect = rect.Offset(0, position);
                position += rect.Height + param.Gap;
            }
            else
            {
                rect = rect.Offset(position, 0);
                position += rect.Width + param.Gap;
            }
            node.Bounds = rect;
        }

        // Progress is reported as 0 before the loop, then 1 through Levels.Count inside it, then
        // steps once more at the end.
        int steps = m_growTree.Levels.Count;
        int step = 0;
        if (progress != null)
            progress(step++, steps);

        // Last placed assistant of each parent, per side
        Hashtable lastBefore = new Hashtable();
        // Both tables are keyed by parent node. They hold the last assistant child of that parent
        // already positioned on the TopRight or BottomLeft side, so later assistants of the same
        // parent line up against it.
        Hashtable lastAfter = new Hashtable();

        // Levels run deepest first, so every child subtree already holds its final breadth
        // position when its parent is placed over it.
        for (int i = m_growTree.Levels.Count - 1; i >= 0; i--)
        {
            if (progress != null)
                progress(step++, steps);

            List<TreeNode> level = m_growTree.Levels[i];
            for (int j = 0; j < level.Count; j++)
            {
                TreeNode node = level[j];

                if (node.Children.Count > 0)
                {
                    if (node.HasAssistantChild && param.CompactLayout)
                    {
                        TreeNode before = null;
                        TreeNode after = null;
                        // If several children share a side, the last one in Children wins.
                        foreach (TreeNode child in node.Children)
                        {
                            if (child.Side == Corner.TopRight)
                                before = child;
                            else if (child.Side == Corner.BottomLeft)
                                after = child;
                        }

                        // With assistant subtrees on both sides, the node is shifted to the
                        // midpoint of the space between them, less half its own size and Margin.
                        // Example: before bottom 40, after top 80, height 20, Margin 0 gives a
                        // shift of 60 - 10 = 50.
                        if (before != null && after != null)
                        {
                            Rect beforeRect = GetTreeBounds(before);
                            Rect afterRect = GetTreeBounds(after);
                            Rect rect = node.Bounds;
                            if (param.IsHorizontal)
                                rect = rect.Offset(0, beforeRect.Bottom + (afterRect.Top - beforeRect.Bottom) / 2 - rect.Height / 2 - param.Margin);
                            else
                                rect = rect.Offset(beforeRect.Right + (afterRect.Left - beforeRect.Right) / 2 - rect.Width / 2 - param.Margin, 0);
                            node.Bounds = rect;
                        }
                        else if (before != null)
                        {
                            // With only a TopRight assistant, the coordinate is set so the node's
                            // centre lies Gap/2 past that subtree's far edge, less Margin.
                            Rect beforeRect = GetTreeBounds(before);
                            Rect rect = node.Bounds;
                            if (param.IsHorizontal)
                                rect.Y = beforeRect.Bottom + param.Gap / 2 - rect.Height / 2 - param.Margin;
                            else
                                rect.X = beforeRect.Right + param.Gap / 2 - rect.Width / 2 - param.Margin;
                            node.Bounds = rect;
                        }
                        else
                        {
                            // Otherwise the BottomLeft subtree is used, putting the node's centre
                            // Gap/2 before that subtree's near edge, less Margin.
                            Rect afterRect = GetTreeBounds(after);
                            Rect rect = node.Bounds;
                            if (param.IsHorizontal)
                                rect.Y = afterRect.Top - param.Gap / 2 - rect.Height / 2 - param.Margin;
                            else
                                rect.X = afterRect.Left - param.Gap / 2 - rect.Width / 2 - param.Margin;
                            node.Bounds = rect;
                        }
                    }
                    else
                    {
                        // Center the node over its children
                        List<TreeNode> children = node.Children;
                        // Example: children spanning 0 to 100 and a node of height 20 give a shift
                        // of 50 - 10 = 40, added to the node's current coordinate.
                        Rect childrenRect = children[0].Bounds;
                        for (int k = 1; k < children.Count; k++)
                            childrenRect = Rect.Union(childrenRect, children[k].Bounds);

                        Rect rect = node.Bounds;
                        if (param.IsHorizontal)
                            rect = rect.Offset(0, (childrenRect.Top + childrenRect.Bottom) / 2 - rect.Height / 2);
                        else
                            rect = rect.Offset((childrenRect.Left + childrenRect.Right) / 2 - rect.Width / 2, 0);
                        node.Bounds = rect;
                    }
                }

                // An assistant is moved together with its whole subtree, relative to its parent's
                // regular children rather than by centring over its own children.
                if (node.Assistant != AssistantType.None && param.CompactLayout)
                {
                    List<TreeNode> siblings = new List<TreeNode>();
                    if (node.Parent != null)
                    {
                        foreach (TreeNode sibling in node.Parent.Children)
                        {
                            if (sibling.Assistant == AssistantType.None)
                                siblings.Add(sibling);
                        }
                    }

                    // The subtree is set against the midline of the regular siblings. Example:
                    // siblings spanning 0 to 200, Gap 10, and a TopRight subtree ending at 50 give
                    // dy = 100 - 50 - 5 = 45, so it ends 5 before the midline. Any other side
                    // starts Gap/2 past the midline.
                    if (siblings.Count > 0)
                    {
                        Rect siblingsRect = siblings[0].Bounds;
                        for (int k = 1; k < siblings.Count; k++)
                            siblingsRect = Rect.Union(siblingsRect, siblings[k].Bounds);

                        Rect treeRect = GetTreeBounds(node);
                        if (param.IsHorizontal)
                        {
                            double dy = 0;
                            if (node.Side == Corner.TopRight)
                                dy = siblingsRect.Y + siblingsRect.Height / 2 - treeRect.Bottom - param.Gap / 2;
                            else
                                dy = siblingsRect.Y + siblingsRect.Height / 2 - treeRect.Top + param.Gap / 2;
                            OffsetTree(node, 0, dy);
                        }
                        else
                        {
                            double dx = 0;
                            if (node.Side == Corner.TopRight)
                                dx = siblingsRect.X + siblingsRect.Width / 2 - treeRect.Right - param.Gap / 2;
                            else
                                dx = siblingsRect.X + siblingsRect.Width / 2 - treeRect.Left + param.Gap / 2;
                            OffsetTree(node, dx, 0);
                        }
                    }
                    else if (node.Parent != null)
                    {
                        // With no regular siblings, earlier assistants of the same parent are the
                        // reference; the Hashtable indexer yields null for an unseen parent.
                        TreeNode before = lastBefore[node.Parent] as TreeNode;
                        TreeNode after = lastAfter[node.Parent] as TreeNode;

                        if (before != null || after != null)
                        {
                            Rect treeRect = GetTreeBounds(node);
                            // A BottomLeft assistant starts where the previous BottomLeft one
                            // starts, or, if there is none, Gap past the end of the last TopRight
                            // subtree.
                            if (node.Side == Corner.BottomLeft)
                            {
                                if (after != null)
                                {
                                    Rect afterRect = GetTreeBounds(after);
                                    if (param.IsHorizontal)
                                        OffsetTree(node, 0, afterRect.Top - treeRect.Top);
                                    else
                                        OffsetTree(node, afterRect.Left - treeRect.Left, 0);
                                }
                                else if (before != null)
                                {
                                    Rect beforeRect = GetTreeBounds(before);
                                    if (param.IsHorizontal)
                                        OffsetTree(node, 0, beforeRect.Bottom + param.Gap - treeRect.Top);
                                    else
                                        OffsetTree(node, beforeRect.Right + param.Gap - treeRect.Left, 0);
                                }
                            }
                            else if (before != null)
                            {
                                // Any other side ends where the previous TopRight subtree ends,
                                // or, if there is none, Gap before the start of the last
                                // BottomLeft subtree.
                                Rect beforeRect = GetTreeBounds(before);
                                if (param.IsHorizontal)
                                    OffsetTree(node, 0, beforeRect.Bottom - treeRect.Bottom);
                                else
                                    OffsetTree(node, beforeRect.Right - treeRect.Right, 0);
                            }
                            else if (after != null)
                            {
                                Rect afterRect = GetTreeBounds(after);
                                if (param.IsHorizontal)
                                    OffsetTree(node, 0, afterRect.Top - param.Gap - treeRect.Bottom);
                                else
                                    OffsetTree(node, afterRect.Left - param.Gap - treeRect.Right, 0);
                            }
                        }
                    }
                }

                // Recorded only after this node's subtree has moved, so the next assistant
                // measures final bounds.
                if (node.Assistant != AssistantType.None && param.CompactLayout)
                {
                    if (node.Side == Corner.TopRight)
                        lastBefore[node.Parent] = node;
                    else if (node.Side == Corner.BottomLeft)
                        lastAfter[node.Parent] = node;
                }
            }

            // Keep neighbouring branches apart
            for (int j = 0; j < level.Count - 1; j++)
            {
                // Each next node is checked against its immediate predecessor and every earlier
                // node in the level, skipping assistants on either side. Against the immediate
                // predecessor the shift always sets the clearance to exactly Gap, which can also
                // pull it closer. Against earlier nodes it only pushes apart when they are closer
                // than Gap. Example: Gap 10 and distance 3 shift by 7; distance 25 to the
                // predecessor shifts by -15.
                for (int k = j; k >= 0; k--)
                {
                    if (level[k].Assistant == AssistantType.None && level[j + 1].Assistant == AssistantType.None)
                    {
                        double distance = GetDistance(param, level[k], level[j + 1]);
                        if (k == j || distance < param.Gap)
                        {
                            if (param.IsHorizontal)
                                OffsetTree(level[j + 1], 0, param.Gap - distance);
                            else
                                OffsetTree(level[j + 1], param.Gap - distance, 0);
                        }
                    }
                }
            }
        }

        // Place the levels one after another
        bool forward = param.Placement == EdgeSides.Bottom || param.Placement == EdgeSides.Top;
        // With Placement Bottom or Top, levels are laid from the root outward. Any other placement
        // reverses the order, so the deepest level gets the lowest depth coordinate.
        int start, end, increment;
        if (forward)
        {
            start = 0;
            end = m_growTree.Levels.Count;
            increment = 1;
        }
        else
        {
            start = m_growTree.Levels.Count - 1;
            end = -1;
            increment = -1;
        }

        // layerPosition advances by each level's thickness plus Spacing. Levels 40 and 30 thick
        // with Spacing 20 start at 0 and 60.
        double layerPosition = 0;
        for (int i = start; forward ? i < end : i > end; i += increment)
        {
            double layerSize = 0;
            List<TreeNode> level = m_growTree.Levels[i];
            foreach (TreeNode node in level)
            {
                Rect rect = node.Bounds;
                double size = 0;
                if (param.IsHorizontal)
                {
                    size = rect.Width;
                    double align = 0;
                    // Aligns a node to the far side of its band. Example: band 50 and width 30 add
                    // 20.
                    if (param.Placement == EdgeSides.Left)
                        align = levelSizes[i] - size;
                    // BoxSize is added to both coordinates as a margin. The breadth coordinate
                    // keeps the value worked out in the upward pass.
                    node.Bounds = new Rect(layerPosition + align + param.BoxSize.Width, rect.Top + param.BoxSize.Height, rect.Width, rect.Height);
                }
                else
                {
                    size = rect.Height;
                    double align = 0;
                    if (param.Placement == EdgeSides.Right)
                        align = levelSizes[i] - size;
                    node.Bounds = new Rect(rect.Left + param.BoxSize.Width, layerPosition + align + param.BoxSize.Height, rect.Width, rect.Height);
                }
                layerSize = Math.Max(layerSize, size);
            }
            layerPosition += layerSize + param.Spacing;
        }

        // Moves the whole tree so the root's top-left lands on the target's original top-left.
        if (param.IsCentered)
        {
            Rect rootRect = m_growTree.Root.Bounds;
            OffsetTree(m_growTree.Root, originalBounds.Left - rootRect.Left, originalBounds.Top - rootRect.Top);
        }

        m_growTree.Traverse(m_growTree.Root, new VisitContext(ExecuteLayout));

        if (progress != null)
            progress(steps, steps);

        return true;
    }

    /// <summary>
    /// Returns the union of the bounds of subRoot and every descendant, walked with an explicit
    /// stack instead of recursion. The first popped node replaces the empty start rectangle, so the
    /// union never includes the origin by accident.
    /// </summary>
    Rect GetTreeBounds(TreeNode subRoot)
    {
        Stack<TreeNode> pool = new Stack<TreeNode>();
        pool.Push(subRoot);

        Rect total = IxvoTran.Empty.Rect;

        while (pool.Count > 0)
        {
            TreeNode child = pool.Pop();

            if (total.IsEmpty)
                total = child.Bounds;
            else
                total = Rect.Union(total, child.Bounds);

            foreach (TreeNode t in child.Children)
                pool.Push(t);
        }

        return total;
    }

    /// <summary>
    /// Returns the smallest clearance between two subtrees along the breadth axis. It starts from
    /// the gap between the two roots, then checks each depth present in both trees, taking the
    /// earliest start in the second tree minus the latest end in the first. Example: roots 12
    /// apart, but at a deeper shared depth the first ends at 80 and the second starts at 75, giving
    /// -5. Negative means overlap.
    /// </summary>
    double GetDistance(StackOptions param, TreeNode first, TreeNode second)
    {
        double distance = 0;
        if (param.IsHorizontal)
            distance = second.Bounds.Top - first.Bounds.Bottom;
        else
            distance = second.Bounds.Left - first.Bounds.Right;

        Dictionary<int, List<TreeNode>> firstLevels = new Dictionary<int, List<TreeNode>>();
        Dictionary<int, List<TreeNode>> secondLevels = new Dictionary<int, List<TreeNode>>();
        CollectByDepth(first, firstLevels);
        CollectByDepth(second, secondLevels);

        foreach (int depth in firstLevels.Keys)
        {
            if (!secondLevels.ContainsKey(depth))
                continue;

            List<TreeNode> firstNodes = firstLevels[depth];
            List<TreeNode> secondNodes = secondLevels[depth];

            double maxEnd = double.MinValue;
            foreach (TreeNode node in firstNodes)
                maxEnd = Math.Max(maxEnd, param.IsHorizontal ? node.Bounds.Bottom : node.Bounds.Right);

            double minStart = double.MaxValue;
            foreach (TreeNode node in secondNodes)
                minStart = Math.Min(minStart, param.IsHorizontal ? node.Bounds.Top : node.Bounds.Left);

            if (minStart - maxEnd < distance && firstNodes.Count > 0 && secondNodes.Count > 0)
                distance = minStart - maxEnd;
        }

        return distance;
    }

    /// <summary>
    /// Groups a subtree's nodes in preorder by each node's own Depth value, so depths from two
    /// subtrees can be matched.
    /// </summary>
    void CollectByDepth(TreeNode node, Dictionary<int, List<TreeNode>> levels)
    {
        int depth = node.Depth;
        List<TreeNode> nodes = null;
        if (levels.ContainsKey(depth))
        {
            nodes = levels[depth];
        }
        else
        {
            nodes = new List<TreeNode>();
            levels[depth] = nodes;
        }
        nodes.Add(node);

        foreach (TreeNode child in node.Children)
            CollectByDepth(child, levels);
    }

    /// <summary>
    /// Shifts node and its whole subtree. Slots 0 and 1 carry dx and dy, which NodeLayout reads.
    /// </summary>
    void OffsetTree(TreeNode node, double dx, double dy)
    {
        VisitContext d = new VisitContext(NodeLayout);
        d.SetValue(0, dx);
        d.SetValue(1, dy);
        m_growTree.Traverse(node, d);
    }

    void ExecuteLayout(TreeNode node, VisitContext data)
    {
        node.Node.Bounds = node.Bounds;
    }

    void NodeLayout(TreeNode node, VisitContext data)
    {
        double ofx = (double)data.GetValue(0);
        double ofy = (double)data.GetValue(1);

        node.Bounds = node.Bounds.Offset(ofx, ofy);
    }
}
