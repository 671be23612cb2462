/*
 * Computes a layered tree layout in which parents are centered over their children and assistant
 * nodes are placed on either side of the regular children, then writes the result back to the
 * source nodes. Arrange builds a Tree of TreeNode wrappers and stacks the deepest level along the
 * cross axis. It then walks the levels from deepest to root, centering parents, placing assistants
 * and pushing neighboring subtrees apart by the contour gaps that GetGap measures. A last pass
 * gives each level a band along the main axis for the chosen direction and margins, can move
 * everything back to the root's original corner, and only then copies TreeNode bounds onto the
 * INode objects. The helper methods all act through the tree field that Arrange sets.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using IxvoTran.Layout;

namespace A
{
    /// <summary>
    /// Layout engine that works on a private Tree of TreeNode copies, so the caller's nodes change
    /// only in the final ApplyBounds walk.
    /// </summary>
    [BU(RU.O)]
    class CenteredTreeLayout : ITreeLayoutEngine
    {
        /// <summary>
        /// Keys under which OffsetSubtree stores the shift and OffsetNode reads it back; the two
        /// must stay distinct.
        /// </summary>
        const int OffsetXKey = 0;
        const int OffsetYKey = 1;

        /// <summary>
        /// Replaced on every Arrange call; GetSubtreeBounds does not use it, but OffsetSubtree
        /// does, so that helper only works once Arrange has set it.
        /// </summary>
        Tree tree;
        public CenteredTreeLayout()
        {
        }

        /// <summary>
        /// Same as the three-argument overload with no progress callback.
        /// </summary>
        public bool Arrange(INode root, TreeLayoutRequest layout)
        {
            return Arrange(root, layout, null);
        }
        public bool Arrange(INode root, TreeLayoutRequest layout, LayoutProgress progress)
        {
            // Captured before any layout work so that KeepRootPosition can restore the root's
            // original top-left corner at the end.
            Rect rootBounds = root.Bounds;
            
            this.tree = new Tree(layout.Balance, layout.BalanceFunction); 

            // On failure nothing has been written to the source nodes yet, so they keep their
            // previous bounds.
            if (!this.tree.Build(root, layout.EnableAssistants, layout.CompactAssistants, true))
                return false;

            int level, index;
            double levelSize, position = 0;
            // Holds, per level, the largest extent along the main axis: widths for horizontal
            // layouts, heights for vertical ones. The final pass uses it to right- or bottom-align
            // nodes in reversed directions.
            List<double> levelSizes = new List<double>();

            for (level = 0; level < this.tree.TreeLevels.Count; level++)
            {
                List<TreeNode> nodes = this.tree.TreeLevels[level];
                levelSize = 0;
                for (index = 0; index < nodes.Count; index++)
                    if (layout.IsHorizontal)
                        levelSize = Math.Max(levelSize, nodes[index].Bounds.Width);
                    else
                        levelSize = Math.Max(levelSize, nodes[index].Bounds.Height);
                levelSizes.Add(levelSize);
            }

            // Only the deepest level is stacked here; nodes on shallower levels get their
            // cross-axis position from centering over children or from the separation pass.
            List<TreeNode> lastLevel = this.tree.TreeLevels[this.tree.TreeLevels.Count - 1];

            TreeNode leaf;
            Rect leafRect;

            // The level variable is reused here as an index into the deepest level. Each node is
            // shifted by the running position, and the position then grows by the node's extent
            // plus NodeDistance, so two leaves 40 high with NodeDistance 10 get offsets 0 and 50.
            for (level = 0; level < lastLevel.Count; level++)
            {
                leaf = lastLevel[level];
                leafRect = leaf.Bounds;
                if (layout.IsHorizontal)
                {
                    // Rect is a value type, so the copy is changed and then assigned back to
                    // leaf.Bounds below.
                    leafRect.Offset(0, position);
                    position += leafRect.Height + layout.NodeDistance;
                }
                else
                {
                    leafRect.Offset(position, 0);
                    position += leafRect.Width + layout.NodeDistance;
                }

                leaf.Bounds = leafRect;
            }

            int levelCount = this.tree.TreeLevels.Count;
            int step = 0;

            // Progress is reported as step 0 here, once more for each level in the loop below
            // (steps 1 through levelCount), and finally as levelCount of levelCount.
            if (progress != null)
                progress(step++, levelCount);

            // Both tables are keyed by parent node and hold the last pre (YZA.U) and post (YZA.J)
            // assistant placed under it. They are filled while a level is processed, so siblings
            // later in the same level can align against assistants placed earlier.
            Hashtable preAssistants = new Hashtable();
            Hashtable postAssistants = new Hashtable();

            // Levels are processed from deepest to root so that every child subtree is final
            // before its parent is centered over it.
            for (level = this.tree.TreeLevels.Count - 1; level >= 0; level--)
            {
                if (progress != null)
                    progress(step++, levelCount);

                List<TreeNode> nodes = this.tree.TreeLevels[level];
                for (index = 0; index < nodes.Count; index++)
                {
                    TreeNode current = nodes[index];
                    if (current.Children.Count > 0)
                    {
                        if (current.HasAssistants)
                        {
                            if (layout.EnableAssistants)
                            {
                                // If more than one child has the same assistant position, the last
                                // one in Children wins.
                                TreeNode pre = null, post = null;
                                foreach (TreeNode child in current.Children)
                                    if (child.AssistantPosition == YZA.U)
                                        pre = child;
                                    else if (child.AssistantPosition == YZA.J)
                                        post = child;

                                // both assistants
                                if (pre != null && post != null)
                                {
                                    // With both assistants present, the parent is shifted toward
                                    // the midpoint of the gap between the pre subtree's trailing
                                    // edge and the post subtree's leading edge, less half its own
                                    // extent and LinkOffset.
                                    Rect preRect = GetSubtreeBounds(pre), postRect = GetSubtreeBounds(post);
                                    Rect nodeRect = current.Bounds;
                                    if (layout.IsHorizontal)
                                        nodeRect.Offset(0, preRect.Bottom + (postRect.Top - preRect.Bottom) / 2 - nodeRect.Height / 2 - layout.LinkOffset);
                                    else
                                        nodeRect.Offset(preRect.Right + (postRect.Left - preRect.Right) / 2 - nodeRect.Width / 2 - layout.LinkOffset, 0);

                                    current.Bounds = nodeRect;
                                    // continue skips regular centering, this node's own assistant
                                    // handling and the storing step below.
                                    continue;
                                }
                                // only pre
                                if (pre != null)
                                {
                                    Rect preRect = GetSubtreeBounds(pre);
                                    Rect nodeRect = current.Bounds;
                                    // With only a pre assistant, the parent's center goes half a
                                    // NodeDistance past the pre subtree, less LinkOffset. Example:
                                    // pre bottom 100, NodeDistance 20, height 30 and LinkOffset 0
                                    // give Y = 100 + 10 - 15 = 95.
                                    if (layout.IsHorizontal)
                                        nodeRect.Y = preRect.Bottom + layout.NodeDistance / 2 - nodeRect.Height / 2 - layout.LinkOffset;
                                    else
                                        nodeRect.X = preRect.Right + layout.NodeDistance / 2 - nodeRect.Width / 2 - layout.LinkOffset;

                                    current.Bounds = nodeRect;
                                    continue;
                                }
                                // only post
                                Rect postArea = GetSubtreeBounds(post);
                                Rect ownRect = current.Bounds;
                                // Mirror of the pre-only case: the center sits half a NodeDistance
                                // before the post subtree's leading edge.
                                if (layout.IsHorizontal)
                                    ownRect.Y = postArea.Top - layout.NodeDistance / 2 - ownRect.Height / 2 - layout.LinkOffset;
                                else
                                    ownRect.X = postArea.Left - layout.NodeDistance / 2 - ownRect.Width / 2 - layout.LinkOffset;

                                current.Bounds = ownRect;
                                continue;

                            }
                        }
                        if (current.Children.Count > 0)
                        {
                            // align parent with children
                            List<TreeNode> children = current.Children;
                            // The direct children's bounds are united and the parent is shifted so
                            // its center lands on that span's center. Example: children spanning Y
                            // 0 to 100 and a parent 20 high give an offset of 50 - 10 = 40.
                            Rect childrenRect = children[0].Bounds;
                            for (int k = 1; k < children.Count; k++)
                                childrenRect.Union(children[k].Bounds);
                            Rect parentRect = current.Bounds; 
                            if (layout.IsHorizontal)
                                parentRect.Offset(0, (childrenRect.Top + childrenRect.Bottom) / 2 - parentRect.Height / 2);
                            else
                                parentRect.Offset((childrenRect.Left + childrenRect.Right) / 2 - parentRect.Width / 2, 0);

                            current.Bounds = parentRect;
                        }
                    }

                    // assistants
                    if (current.AssistantType != 0)
                    {
                        if (layout.EnableAssistants)
                        {
                            // Only regular (non-assistant) siblings count; the assistant is placed
                            // around their combined center.
                            List<TreeNode> siblings = new List<TreeNode>();
                            if (current.Parent != null)
                            {
                                foreach (TreeNode sibling in current.Parent.Children)
                                    if (sibling.AssistantType == 0)
                                        siblings.Add(sibling);
                            }
                            if (siblings.Count > 0)
                            {
                                Rect siblingsRect = siblings[0].Bounds;
                                for (int k = 1; k < siblings.Count; k++)
                                    siblingsRect.Union(siblings[k].Bounds);

                                // The whole assistant subtree is measured, so the assistant's
                                // descendants move with it and stay clear of the center line.
                                Rect assistantRect = GetSubtreeBounds(current);

                                if (layout.IsHorizontal)
                                {
                                    double offset = 0;
                                    // A pre assistant's trailing edge ends half a NodeDistance
                                    // before the siblings' center; a post assistant's leading edge
                                    // starts half a NodeDistance after it. Example: siblings
                                    // spanning Y 0 to 200, NodeDistance 20 and a pre subtree
                                    // ending at 30 give an offset of 100 - 30 - 10 = 60.
                                    if (current.AssistantPosition == YZA.U)
                                        offset = siblingsRect.Y + siblingsRect.Height / 2 - assistantRect.Bottom - layout.NodeDistance / 2;
                                    else
                                        offset = siblingsRect.Y + siblingsRect.Height / 2 - assistantRect.Top + layout.NodeDistance / 2;
                                    OffsetSubtree(current, 0, offset);
                                }
                                else
                                {
                                    double offset = 0;
                                    if (current.AssistantPosition == YZA.U)
                                        offset = siblingsRect.X + siblingsRect.Width / 2 - assistantRect.Right - layout.NodeDistance / 2;
                                    else
                                        offset = siblingsRect.X + siblingsRect.Width / 2 - assistantRect.Left + layout.NodeDistance / 2;
                                    OffsetSubtree(current, offset, 0);
                                }
                            }
                            else if (current.Parent != null)
                            {
                                // With no regular siblings, the assistant is aligned against
                                // assistants of the same parent stored earlier in this level, when
                                // there are any.
                                TreeNode storedPre = preAssistants[current.Parent] as TreeNode;
                                TreeNode storedPost = postAssistants[current.Parent] as TreeNode;

                                if (storedPre != null || storedPost != null)
                                {
                                    Rect assistantRect = GetSubtreeBounds(current);

                                    // A post assistant lines up its leading edge with an earlier
                                    // post, or otherwise starts one NodeDistance after an earlier
                                    // pre subtree.
                                    if (current.AssistantPosition == YZA.J)
                                    {
                                        // align with other post
                                        if (storedPost != null)
                                        {
                                            Rect otherRect = GetSubtreeBounds(storedPost);
                                            if (layout.IsHorizontal)
                                            {
                                                double offset = otherRect.Top - assistantRect.Top;
                                                OffsetSubtree(current, 0, offset);
                                            }
                                            else
                                            {
                                                double offset = otherRect.Left - assistantRect.Left;
                                                OffsetSubtree(current, offset, 0);
                                            }
                                        }
                                        // or with pre
                                        else if (storedPre != null)
                                        {
                                            Rect otherRect = GetSubtreeBounds(storedPre);
                                            if (layout.IsHorizontal)
                                            {
                                                double offset = otherRect.Bottom + layout.NodeDistance - assistantRect.Top;
                                                OffsetSubtree(current, 0, offset);
                                            }
                                            else
                                            {
                                                double offset = otherRect.Right + layout.NodeDistance - assistantRect.Left;
                                                OffsetSubtree(current, offset, 0);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // align with pre
                                        if (storedPre != null)
                                        {
                                            Rect otherRect = GetSubtreeBounds(storedPre);
                                            if (layout.IsHorizontal)
                                            {
                                                double offset = otherRect.Bottom - assistantRect.Bottom;
                                                OffsetSubtree(current, 0, offset);
                                            }
                                            else
                                            {
                                                double offset = otherRect.Right - assistantRect.Right;
                                                OffsetSubtree(current, offset, 0);
                                            }
                                        }
                                        // or with post
                                        else if (storedPost != null)
                                        {
                                            Rect otherRect = GetSubtreeBounds(storedPost);
                                            if (layout.IsHorizontal)
                                            {
                                                double offset = otherRect.Top - layout.NodeDistance - assistantRect.Bottom;
                                                OffsetSubtree(current, 0, offset);
                                            }
                                            else
                                            {
                                                double offset = otherRect.Left - layout.NodeDistance - assistantRect.Right;
                                                OffsetSubtree(current, offset, 0);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                    // Stored after alignment, so later siblings read this assistant's final
                    // position; a later assistant with the same parent and position replaces it.
                    if (current.AssistantType != 0)
                    {
                        // store assistants of the parent
                        if (layout.EnableAssistants)
                        {
                            if (current.AssistantPosition == YZA.U)
                                preAssistants[current.Parent] = current;
                            else if (current.AssistantPosition == YZA.J)
                                postAssistants[current.Parent] = current;
                        }
                    }

                    
                }

                // Separation pass: each node's subtree is compared with every regular node before
                // it in the level. Assistants are ignored, and shifts only ever move the later
                // node.
                for (index = 0; index < nodes.Count - 1; index++)
                {
                    for (int other = index; other >= 0; other--)
                    {
                        // GetGap measures the tightest clearance between the two subtrees at any
                        // shared depth, not just between the two nodes themselves.
                        if (nodes[other].AssistantType == 0 && nodes[index + 1].AssistantType == 0)
                        {
                            double distance = GetGap(layout, nodes[other], nodes[index + 1]);
                            // Against the immediate predecessor the shift always applies, so the
                            // gap becomes exactly NodeDistance and a wider gap is closed. Against
                            // earlier nodes it applies only when they are too close. Example: a
                            // gap of 5 with NodeDistance 20 moves the later subtree by 15.
                            if (other != index ? distance < layout.NodeDistance : true)
                            {
                                if (layout.IsHorizontal)
                                    OffsetSubtree(nodes[index + 1], 0, layout.NodeDistance - distance);
                                else
                                    OffsetSubtree(nodes[index + 1], layout.NodeDistance - distance, 0);
                            }
                        }
                    }
                }
            }
            // For LeftToRight and TopToBottom the root level gets the first band; the other
            // directions walk the levels in reverse so the root ends up at the far side.
            int first, end, increment;
            if (layout.Direction == TreeLayoutDirections.LeftToRight || layout.Direction == TreeLayoutDirections.TopToBottom)
            {
                first = 0;
                end = this.tree.TreeLevels.Count;
                increment = 1;
            }
            else
            {
                first = this.tree.TreeLevels.Count - 1;
                end = -1;
                increment = -1;
            }

            // levelPosition is the running start of the current band on the main axis; it grows by
            // the band's largest extent plus LevelDistance.
            double levelPosition = 0, maxSize;

            for (level = first; level != end; level += increment)
            {
                maxSize = 0;

                List<TreeNode> levelNodes = this.tree.TreeLevels[level];

                for (index = 0; index < levelNodes.Count; index++)
                {
                    TreeNode levelNode = levelNodes[index];

                    double size = 0;

                    if (layout.IsHorizontal)
                    {
                        size = levelNode.Bounds.Width;

                        double shift = 0;
                        // In RightToLeft, nodes narrower than their level are pushed to the band's
                        // far edge by the difference. Example: a level width of 120 and a node
                        // width of 80 give a shift of 40.
                        if (layout.Direction == TreeLayoutDirections.RightToLeft)
                            shift = levelSizes[level] - size;

                        // The main-axis coordinate is rebuilt from levelPosition, while the
                        // cross-axis coordinate computed earlier is kept and only offset by the
                        // margin.
                        levelNode.Bounds = new Rect(levelPosition + shift + layout.Margins.Width, levelNode.Bounds.Top + layout.Margins.Height, levelNode.Bounds.Width, levelNode.Bounds.Height);
                    }
                    else
                    {
                        size = levelNode.Bounds.Height;
                        double shift = 0;
                        // BottomToTop counterpart of the RightToLeft shift, using heights.
                        if (layout.Direction == TreeLayoutDirections.BottomToTop)
                            shift = levelSizes[level] - size;
                        levelNode.Bounds = new Rect(levelNode.Bounds.Left + layout.Margins.Width, levelPosition + shift + layout.Margins.Height, levelNode.Bounds.Width, levelNode.Bounds.Height);
                    }

                    // Widths and heights do not change during layout, so maxSize ends up equal to
                    // levelSizes[level].
                    maxSize = Math.Max(maxSize, size);
                }

                levelPosition += maxSize + layout.LevelDistance;
            }

            // Moves the entire tree so the root's top-left matches its bounds from before the
            // layout; this replaces the margin offset for the root.
            if (layout.KeepRootPosition)
            {
                Rect rootRect = this.tree.Root.Bounds;
                double dx = rootBounds.Left - rootRect.Left, dy = rootBounds.Top - rootRect.Top;
                OffsetSubtree(this.tree.Root, dx, dy);
            }

            // The only place the source INode objects are changed: each TreeNode's computed bounds
            // are copied onto its Node.
            this.tree.WalkTree(this.tree.Root, new MethodCallVisitor(new QC(ApplyBounds)));

            if (progress != null)
                progress(levelCount, levelCount);

            return true;
            
        }
        /// <summary>
        /// Iterative depth-first walk that unites the bounds of the node and all its descendants.
        /// It starts from Rect.Empty and takes the first node's bounds directly.
        /// </summary>
        Rect GetSubtreeBounds(TreeNode node)
        {
            Stack<TreeNode> stack = new Stack<TreeNode>();
            stack.Push(node);
            Rect result = Rect.Empty;
            while (stack.Count > 0)
            {
                TreeNode item = stack.Pop();
                if (result.IsEmpty)
                    result = item.Bounds;
                else
                    result.Union(item.Bounds);

                foreach (TreeNode child in item.Children)
                    stack.Push(child);
            }
            return result;
        }
        /// <summary>
        /// Returns the clearance along the cross axis from first to second, which is negative when
        /// they overlap. It starts with the two nodes' own edges and lowers it to the smallest
        /// clearance at any depth the two subtrees share.
        /// </summary>
        double GetGap(TreeLayoutRequest layout, TreeNode first, TreeNode second)
        {
            double gap = 0;
            if (layout.IsHorizontal)
            {
                Rect secondRect = second.Bounds;
                gap = secondRect.Top - first.Bounds.Bottom;
            }
            else
            {
                Rect secondRect = second.Bounds;
                gap = secondRect.Left - first.Bounds.Right;
            }

            // Grouped by absolute TreeNode.Level, so depths line up even when first and second
            // come from different parents.
            Dictionary<int, List<TreeNode>> firstLevels = new Dictionary<int, List<TreeNode>>();
            Dictionary<int, List<TreeNode>> secondLevels = new Dictionary<int, List<TreeNode>>();
            CollectByLevel(first, firstLevels);
            CollectByLevel(second, secondLevels);

            foreach (int key in firstLevels.Keys)
                if (secondLevels.ContainsKey(key))
                {
                    List<TreeNode> firstNodes = firstLevels[key];
                    List<TreeNode> secondNodes = secondLevels[key];
                    // At a shared depth, the furthest trailing edge of the first subtree is
                    // compared with the nearest leading edge of the second. Example: an initial
                    // gap of 30, but a bottom of 150 against a top of 140 at a deeper level,
                    // yields -10.
                    double maxEdge = double.MinValue;
                    for (int i = 0; i < firstNodes.Count; i++)
                        if (layout.IsHorizontal)
                            maxEdge = Math.Max(maxEdge, firstNodes[i].Bounds.Bottom);
                        else
                            maxEdge = Math.Max(maxEdge, firstNodes[i].Bounds.Right);

                    double minEdge = double.MaxValue;
                    for (int j = 0; j < secondNodes.Count; j++)
                        if (layout.IsHorizontal)
                            minEdge = Math.Min(minEdge, secondNodes[j].Bounds.Top);
                        else
                            minEdge = Math.Min(minEdge, secondNodes[j].Bounds.Left);

                    if ((minEdge - maxEdge) < gap)
                    {
                        if (firstNodes.Count > 0 && secondNodes.Count > 0)
                            gap = minEdge - maxEdge;
                    }
                }
                    
            return gap;
        }
        /// <summary>
        /// Recursively appends the node and all its descendants to per-level lists, creating a list
        /// the first time a level is seen.
        /// </summary>
        void CollectByLevel(TreeNode node, Dictionary<int, List<TreeNode>> levels)
        {
            int level = node.Level;
            List<TreeNode> list = null;
            if (levels.ContainsKey(level))
                list = levels[level];
            else
            {
                list = new List<TreeNode>();
                levels[level] = list;
            }
            list.Add(node);

            foreach (TreeNode child in node.Children)
                CollectByLevel(child, levels);
        }
        /// <summary>
        /// Shifts a node and its descendants by the same amount: dx and dy are stored in the
        /// visitor under the two key constants, and the walk starts at node with OffsetNode as the
        /// callback.
        /// </summary>
        void OffsetSubtree(TreeNode node, double dx, double dy)
        {
            MethodCallVisitor args = new MethodCallVisitor(new QC(OffsetNode));
            args.W(OffsetXKey, dx);
            args.W(OffsetYKey, dy);
            this.tree.WalkTree(node, args);
        }
        /// <summary>
        /// Visitor callback for the final walk; its arguments are not used.
        /// </summary>
        void ApplyBounds(TreeNode node, MethodCallVisitor args)
        {
            node.Node.Bounds = node.Bounds;
        }
        void OffsetNode(TreeNode node, MethodCallVisitor args)
        {
            // The values were stored as double in OffsetSubtree, so these unboxing casts match;
            // the Rect copy must be assigned back after Offset.
            double dx = (double)args.V(OffsetXKey), dy = (double)args.V(OffsetYKey);
            Rect bounds = node.Bounds;
            bounds.Offset(dx, dy);
            node.Bounds = bounds;
        }
    }
}
