/*
 * Arranges a tree of layout nodes into levels and commits the computed rectangles back to the
 * diagram nodes. CanPlace builds a LayoutTree from the options, then works bottom-up level by
 * level: it stacks the deepest nodes side by side, centres each parent on its children or its
 * assistants, places assistant subtrees beside their peers, and pushes neighbouring subtrees
 * apart. It then assigns each level a position along the main axis and can shift the tree back to
 * where the root started. Every move changes only TreeNode bounds until a final walk copies them
 * to each node's Node. The helpers reach the tree through the layoutBalance field, which CanPlace
 * sets first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout;

/// <summary>
/// Implements a layout algorithm for trees.
/// </summary>
/// <remarks>
/// The balance of the tree and the distances between parents and children
/// are taken from the TreeLayoutOptions2 instance passed to the CanPlace method.
/// </remarks>
internal class TreeArranger : IPlacementRule
{
    /// <summary>
    /// Slot keys under which InternalOffsetTreeNode stores dx and dy in a TreeOperation, and from
    /// which OffsetLayoutingNode reads them back.
    /// </summary>
    private const int RelativeXOffset = 0;
    private const int RelativeYOffset = 1;

    #region Node placement

    /// <summary>
    /// Lays out the tree that starts at the specified node.
    /// </summary>
    public bool CanPlace(LayoutNode root, TreeLayoutOptions2 opt)
    {
        // Passing a null callback means no progress is reported.
        return CanPlace(root, opt, null);
    }

    /// <summary>
    /// Modifies a diagram by laying out a tree contained in it.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Arranges the subtree of <paramref name="root"/> according to the
    /// options specified with the <paramref name="opt"/> parameter.
    /// </para>
    /// <para>
    /// This method modifies the geometry of all nodes that are reachable from
    /// the node <paramref name="root"/> by links pointing away from the node.
    /// </para>
    /// </remarks>
    public bool CanPlace(LayoutNode root, TreeLayoutOptions2 opt, ProgressCallback progress)
    {
        // The root's bounds are saved before any change so that KeepRootPosition can later shift
        // the finished tree back by the root's displacement.
        Rect diagramBounds = root.Bounds;
        // The tree is rebuilt on every call and kept in a field, because the helpers reach it
        // through that field. If Build fails, the method returns false before any bounds are
        // touched here.
        layoutBalance = new LayoutTree(opt.Balance, opt.BalanceFunction);
        if (!layoutBalance.Build(root, opt.EnableAssistants, opt.CompactAssistants, true))
            return false; 

        // size of each level = width of the widest node on the level 
        List<double> levelSize = new List<double>();

        // stack-ed height and its growth
        double stackedTreeNodes = 0;
        {
            for (int i = 0; i < layoutBalance.TreeLevels.Count; ++i)
            {
                List<TreeNode> nodesOnCurrentLevel = layoutBalance.TreeLevels[i];

                // Keeps the largest extent along the main axis: widths when the layout is
                // horizontal, heights otherwise. The later placement pass reads it through
                // levelSize[i].
                double currentSize = 0;
                for (int n = 0; n < nodesOnCurrentLevel.Count; ++n)
                {
                    if (opt.IsHorizontal)
                        currentSize = Math.Max(currentSize, nodesOnCurrentLevel[n].Bounds.Width);
                    else
                        currentSize = Math.Max(currentSize, nodesOnCurrentLevel[n].Bounds.Height);    
                }
                

                // The list is indexed in parallel with TreeLevels, so levelSize[i] belongs to
                // TreeLevels[i].
                levelSize.Add(currentSize);
            }

            // stack the nodes on the lowest level
            List<TreeNode> lowestLevel = layoutBalance.TreeLevels[layoutBalance.TreeLevels.Count - 1];
            // This takes the last entry of TreeLevels, so it expects Build to have produced at
            // least one level. Each node moves along the cross axis by the running total. For
            // example, heights 30 and 50 with NodeDistance 10 give offsets 0 and 40, and the total
            // becomes 100.
            for (int i = 0; i < lowestLevel.Count; ++i)
            {
                TreeNode n = lowestLevel[i];

                // translate the tree node so that the diagram node is in its place
                Rect b = n.Bounds;

                if (opt.IsHorizontal)
                {
                    // Rect is a value type, so the copy is shifted and then assigned back to
                    // n.Bounds.
                    b.Offset(0, stackedTreeNodes);
                    stackedTreeNodes += b.Height + opt.NodeDistance;
                }
                else
                {
                    b.Offset(stackedTreeNodes, 0);
                    stackedTreeNodes += b.Width + opt.NodeDistance;
                }

                n.Bounds = b;
            }
        }

        // if set - notify the user for the number of manipulations
        int differentManipulationsAmount = layoutBalance.TreeLevels.Count;
        // Progress runs from 0 to the number of levels. One report comes before the bottom-up
        // loop, one comes per level inside it, and a final report repeats the total.
        int currentManipulation = 0;

        if (progress != null)
            progress(currentManipulation++, differentManipulationsAmount);

        // the most recent assistants of each parent
        Hashtable assistantsLeft = new Hashtable();
        // Both tables map a parent to the latest left or right assistant handled so far, so that
        // later assistants of the same parent can line up against it.
        Hashtable assistantsRight = new Hashtable();
        // Levels are handled from the deepest up, so each parent is positioned only after its
        // children's subtrees have reached their final relative places.
        for (int i = layoutBalance.TreeLevels.Count - 1; i >= 0; --i)
        {
            // notify the user for the progress
            if (progress != null)
                progress(currentManipulation++, differentManipulationsAmount);

            List<TreeNode> nodesOnCurrentLevel = layoutBalance.TreeLevels[i];
            for (int nThPlaceOnLevel = 0; nThPlaceOnLevel < nodesOnCurrentLevel.Count; ++nThPlaceOnLevel)
            {
                TreeNode n = nodesOnCurrentLevel[nThPlaceOnLevel];
                
                // if the current tree node can have child tree nodes
                // we need to adjust its diagram node's position
                if (n.Children.Count > 0)
                {
                    // Only the last left and the last right assistant child found are used as
                    // anchors for centring the parent.
                    if (n.HasAssistants && opt.EnableAssistants)
                    {
                        TreeNode leftChild = null;
                        TreeNode rightChild = null;

                        foreach (TreeNode child in n.Children)
                            if (child.AssistantPosition == AssistantPosition.Left)
                                leftChild = child;
                            else if (child.AssistantPosition == AssistantPosition.Right)
                                rightChild = child;

                        // With assistants on both sides, the parent is shifted by the midpoint of
                        // the gap between the left subtree's trailing edge and the right subtree's
                        // leading edge, minus half its own extent and LinkOffset.
                        if (leftChild != null && rightChild != null)
                        {
                            Rect b1 = NodeUnionBoundsRec(leftChild);
                            Rect b2 = NodeUnionBoundsRec(rightChild);
                            Rect b = n.Bounds;
                            if (opt.IsHorizontal)
                                b.Offset(0, b1.Bottom + (b2.Top - b1.Bottom) / 2 -
                                    b.Height / 2 - opt.LinkOffset);
                            else
                                b.Offset(b1.Right + (b2.Left - b1.Right) / 2 -
                                    b.Width / 2 - opt.LinkOffset, 0);
                            n.Bounds = b;
                        }
                        else if (leftChild != null)
                        {
                            // With only a left assistant, the parent's cross coordinate is set
                            // directly, to half a NodeDistance past the left assistant subtree's
                            // trailing edge, centred on its own extent and less LinkOffset.
                            Rect b1 = NodeUnionBoundsRec(leftChild);
                            Rect b = n.Bounds;
                            if (opt.IsHorizontal)
                                b.Y = b1.Bottom + opt.NodeDistance / 2 -
                                    b.Height / 2 - opt.LinkOffset;
                            else
                                b.X = b1.Right + opt.NodeDistance / 2 -
                                    b.Width / 2 - opt.LinkOffset;
                            n.Bounds = b;
                        }
                        else
                        {
                            // This branch handles the remaining case, a right assistant alone, and
                            // mirrors the left case: half a NodeDistance before the right
                            // subtree's leading edge.
                            Rect b1 = NodeUnionBoundsRec(rightChild);
                            Rect b = n.Bounds;
                            if (opt.IsHorizontal)
                                b.Y = b1.Top - opt.NodeDistance / 2 -
                                    b.Height / 2 - opt.LinkOffset;
                            else
                                b.X = b1.Left - opt.NodeDistance / 2 -
                                    b.Width / 2 - opt.LinkOffset;
                            n.Bounds = b;
                        }

                    }
                    else if (n.Children.Count > 0)
                    {
                        List<TreeNode> children = n.Children;

                        // align node between first and last child
                        Rect fcb = children[0].Bounds;
                        // The children's union spans from the first to the last child. For
                        // example, children spanning 0 to 100 and a parent 20 high shift the
                        // parent by 50 - 10 = 40 along the cross axis.
                        for (int k = 1; k < children.Count; ++k)
                            fcb.Union(children[k].Bounds);

                        Rect b2 = n.Bounds;

                        if (opt.IsHorizontal)
                        {
                            b2.Offset(0, (fcb.Top + fcb.Bottom) / 2 - b2.Height / 2);
                        }
                        else
                        {
                            b2.Offset((fcb.Left + fcb.Right) / 2 - b2.Width / 2, 0);
                        }

                        n.Bounds = b2;
                    }
                }


                // Assistant subtrees are placed relative to their parent's regular children. If
                // there are none, they are placed relative to the assistants already placed for
                // that parent.
                if (n.AssistantType != AssistantType.None && opt.EnableAssistants)
                {
                    // rearrange assistant row and peers
                    List<TreeNode> peers = new List<TreeNode>();
                    if (n.Parent != null)
                    {
                        foreach (TreeNode peer in n.Parent.Children)
                            if (peer.AssistantType == AssistantType.None)
                                peers.Add(peer);
                    }

                    // The cross-axis centre of the regular peers' union serves as the dividing
                    // line for assistants.
                    if (peers.Count > 0)
                    {
                        Rect peersBounds = peers[0].Bounds;
                        for (int k = 1; k < peers.Count; ++k)
                            peersBounds.Union(peers[k].Bounds);

                        Rect unionAssistants = NodeUnionBoundsRec(n);

                        if (opt.IsHorizontal)
                        {
                            double relativeOffset = 0;
                            // A left assistant's subtree ends half a NodeDistance before the
                            // peers' centre, and a right one starts half a NodeDistance after it.
                            // For example, with centre 100, NodeDistance 20 and a subtree bottom
                            // of 50, the offset is 40 and the bottom lands at 90.
                            if (n.AssistantPosition == AssistantPosition.Left)
                                relativeOffset = peersBounds.Y + peersBounds.Height / 2 - unionAssistants.Bottom - opt.NodeDistance / 2;
                            else
                                relativeOffset = peersBounds.Y + peersBounds.Height / 2 - unionAssistants.Top + opt.NodeDistance / 2;
                            InternalOffsetTreeNode(n, 0, relativeOffset);
                        }
                        else
                        {
                            double relativeOffset = 0;
                            if (n.AssistantPosition == AssistantPosition.Left)                                                                     
                                relativeOffset = peersBounds.X + peersBounds.Width / 2 - unionAssistants.Right - opt.NodeDistance / 2;
                            else                                    
                                relativeOffset = peersBounds.X + peersBounds.Width / 2 - unionAssistants.Left + opt.NodeDistance / 2;
                            InternalOffsetTreeNode(n, relativeOffset, 0);
                        }
                    }
                    else if (n.Parent != null)
                    {
                        // Try to look for last assistant
                        TreeNode assistantLeft = assistantsLeft[n.Parent] as TreeNode;
                        TreeNode assistantRight = assistantsRight[n.Parent] as TreeNode;

                        // With no regular peers, assistants are chained: they align with an
                        // earlier assistant on the same side, or sit one NodeDistance from one on
                        // the opposite side.
                        if (assistantLeft != null || assistantRight != null)
                        {
                            Rect unionAssistants = NodeUnionBoundsRec(n);


                            // A right assistant aligns its subtree's leading edge with the
                            // previous right assistant's. Failing that, it starts one NodeDistance
                            // after the previous left assistant's trailing edge.
                            if (n.AssistantPosition == AssistantPosition.Right)
                            {
                                if (assistantRight != null)
                                {
                                    Rect prepb = NodeUnionBoundsRec(assistantRight);
                                    if (opt.IsHorizontal)
                                    {
                                        // The anchor is measured from the whole subtree of the
                                        // earlier assistant, in its current position.
                                        double relativeOffset = prepb.Top - unionAssistants.Top;
                                        InternalOffsetTreeNode(n, 0, relativeOffset);
                                    }
                                    else
                                    {
                                        double relativeOffset = prepb.Left - unionAssistants.Left;
                                        InternalOffsetTreeNode(n, relativeOffset, 0);
                                    }
                                }
                                else if (assistantLeft != null)
                                {
                                    Rect prepb = NodeUnionBoundsRec(assistantLeft);
                                    if (opt.IsHorizontal)
                                    {
                                        double relativeOffset = prepb.Bottom + opt.NodeDistance - unionAssistants.Top;
                                        InternalOffsetTreeNode(n, 0, relativeOffset);
                                    }
                                    else
                                    {
                                        double relativeOffset = prepb.Right + opt.NodeDistance - unionAssistants.Left;
                                        InternalOffsetTreeNode(n, relativeOffset, 0);
                                    }
                                }
                            }
                            else
                            {
                                // A left assistant aligns its trailing edge with the previous left
                                // assistant's. Failing that, it ends one NodeDistance before the
                                // previous right assistant's leading edge.
                                if (assistantLeft != null)
                                {
                                    Rect prepb = NodeUnionBoundsRec(assistantLeft);
                                    if (opt.IsHorizontal)
                                    {
                                        double relativeOffset = prepb.Bottom - unionAssistants.Bottom;
                                        InternalOffsetTreeNode(n, 0, relativeOffset);
                                    }
                                    else
                                    {
                                        double relativeOffset = prepb.Right - unionAssistants.Right;
                                        InternalOffsetTreeNode(n, relativeOffset, 0);
                                    }
                                }
                                else if (assistantRight != null)
                                {
                                    Rect prepb = NodeUnionBoundsRec(assistantRight);
                                    if (opt.IsHorizontal)
                                    {
                                        double relativeOffset = prepb.Top - opt.NodeDistance - unionAssistants.Bottom;
                                        InternalOffsetTreeNode(n, 0, relativeOffset);
                                    }
                                    else
                                    {
                                        double relativeOffset = prepb.Left - opt.NodeDistance - unionAssistants.Right;
                                        InternalOffsetTreeNode(n, relativeOffset, 0);
                                    }
                                }
                            }
                        }
                    }
                }

                // Recording happens after this node is placed, so only assistants handled earlier
                // in the pass serve as anchors.
                if (n.AssistantType != AssistantType.None && opt.EnableAssistants)
                {
                    if (n.AssistantPosition == AssistantPosition.Left)
                        assistantsLeft[n.Parent] = n;
                    else if (n.AssistantPosition == AssistantPosition.Right)
                        assistantsRight[n.Parent] = n;
                }
            }

            // Each node after the first is compared with every earlier regular node on its level.
            // A pair is skipped whenever either node is an assistant.
            for (int nThNode = 0; nThNode < nodesOnCurrentLevel.Count - 1; nThNode++)
            {
                // we also need to clean the space between the nodes on that level
                // so that they do not intersect each other
                for (int nAfterNode = nThNode; nAfterNode >= 0; nAfterNode--)
                    if (nodesOnCurrentLevel[nAfterNode].AssistantType == AssistantType.None &&
                        nodesOnCurrentLevel[nThNode + 1].AssistantType == AssistantType.None)
                    {
                        double dist = GetSpaceBetweenNode(opt, nodesOnCurrentLevel[nAfterNode], nodesOnCurrentLevel[nThNode + 1]);
                        // The immediate predecessor always sets the gap to exactly NodeDistance,
                        // which can also pull the subtree closer. Earlier nodes only push it
                        // further when their subtrees come nearer than NodeDistance. For example,
                        // a gap of 5 with NodeDistance 20 moves the subtree by 15.
                        if (nAfterNode == nThNode || dist < opt.NodeDistance)
                        {
                            if (opt.IsHorizontal)
                                InternalOffsetTreeNode(nodesOnCurrentLevel[nThNode + 1], 0, opt.NodeDistance - dist);
                            else
                                InternalOffsetTreeNode(nodesOnCurrentLevel[nThNode + 1], opt.NodeDistance - dist, 0);
                        }                            
                    }
            }
        }

        // place layout roots at free positions
        // depending on tree layout type
        int iFrom;
        int iTill;
        int inc;

        // For LeftToRight and TopToBottom, level 0 gets the first position. Otherwise the levels
        // are walked from the deepest, so the order along the main axis is reversed.
        if (opt.Direction == LayoutDirection.LeftToRight || 
            opt.Direction == LayoutDirection.TopToBottom)
        {
            iFrom = 0;
            iTill = layoutBalance.TreeLevels.Count;
            inc = 1;
        }
        else
        {
            iFrom = layoutBalance.TreeLevels.Count - 1;
            iTill = -1;
            inc = -1;
        }

        double levelPosition = 0.0;

        // The loop condition picks < or > from the same direction test, to match the sign of inc.
        for(int i = iFrom; opt.Direction == LayoutDirection.LeftToRight || opt.Direction == LayoutDirection.TopToBottom ? i < iTill : i > iTill; i += inc) 
        {
            double largestNodeInLevel = 0.0;
			
            List<TreeNode> nodesOnLevel = layoutBalance.TreeLevels[i];

            for(int nThNodeInLevel = 0; nThNodeInLevel < nodesOnLevel.Count; nThNodeInLevel++)
            {
                TreeNode n = nodesOnLevel[nThNodeInLevel];

                double squashedSize = 0.0;
                if (opt.IsHorizontal)
                {
                    squashedSize = n.Bounds.Width;
                    double horizontalOffset = 0.0;
                    if (opt.Direction == LayoutDirection.RightToLeft)
                    {
                        // For right-to-left layouts, a node narrower than its level's widest node
                        // is pushed right by the difference, so nodes on a level line up on their
                        // right edges.
                        horizontalOffset = levelSize[i] - squashedSize;
                    }
                    // The main-axis coordinate is replaced, while the cross-axis coordinate from
                    // the earlier passes is kept. Both get the margins added.
                    n.Bounds = 
                        new Rect(
                            levelPosition + horizontalOffset + opt.Margins.Width,
                            n.Bounds.Top + opt.Margins.Height,                            
                            n.Bounds.Width,                                
                            n.Bounds.Height);                        
                }
                else
                {
                    squashedSize = n.Bounds.Height;
                    double verticalOffset = 0.0;
                    if (opt.Direction == LayoutDirection.BottomToTop)
                    {
                        verticalOffset = levelSize[i] - squashedSize;
                    }
                    
                    n.Bounds = 
                        new Rect(
                            n.Bounds.Left + opt.Margins.Width,
                            levelPosition + verticalOffset + opt.Margins.Height,                      
                            n.Bounds.Width,
                            n.Bounds.Height);
                }
                

                largestNodeInLevel = Math.Max(largestNodeInLevel, squashedSize);
            }

            // Each level advances the position by its largest extent plus LevelDistance. For
            // example, levels 40 and 60 wide with LevelDistance 30 start at 0 and 70.
            levelPosition += largestNodeInLevel + opt.LevelDistance;
        }



        if (opt.KeepRootPosition)
        {
            Rect bo = layoutBalance.Root.Bounds;
            // This difference between the saved root position and the new root position is applied
            // to the whole tree, so the root returns to its original top-left corner.
            double dx = diagramBounds.Left - bo.Left;
            double dy = diagramBounds.Top - bo.Top;

            // restore layour root at initial position
            InternalOffsetTreeNode(layoutBalance.Root, dx, dy);
        }

        // commit the new bounds to the diagram nodes
        layoutBalance.WalkTree(layoutBalance.Root, new TreeOperation(new TreeOperationCallback(NotifyLayoutingDone)));

        // The final report sends the total again, after the bounds have been committed.
        if (progress != null)
            progress(differentManipulationsAmount, differentManipulationsAmount);

        return true;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Returns the union of the bounds of the node and all its descendants. It uses an explicit
    /// stack instead of recursion, so the visiting order does not affect the result.
    /// </summary>
    Rect NodeUnionBoundsRec(TreeNode begin)
    {
        Stack<TreeNode> unvisited = new Stack<TreeNode>();
        unvisited.Push(begin);

        Rect retval = Rect.Empty;

        while (unvisited.Count > 0)
        {
            TreeNode c = unvisited.Pop();

            // The first rectangle replaces the empty start value, and every later one is merged
            // into it.
            if (retval.IsEmpty)
                retval = c.Bounds;
            else
                retval.Union(c.Bounds);

            foreach (TreeNode child in c.Children)
                unvisited.Push(child);
        }

        return retval;
    }

    /// <summary>
    /// Returns the smallest gap along the cross axis between the two subtrees, compared level by
    /// level. A negative value means the subtrees overlap. The caller subtracts the result from
    /// NodeDistance to get the shift.
    /// </summary>
    double GetSpaceBetweenNode(TreeLayoutOptions2 opt, TreeNode first, TreeNode second)
    {
        // The gap between the two nodes themselves is the starting value. The level-by-level
        // minimum below can only lower it.
        double result = 0.0;

        if (opt.IsHorizontal)
        {
            result = second.Bounds.Top - first.Bounds.Bottom;
        }
        else
        {
            result = second.Bounds.Left - first.Bounds.Right;
        }


        // Each dictionary groups one subtree's nodes by their Level value, so only nodes on the
        // same level are compared.
        System.Collections.Generic.Dictionary<int, List<TreeNode>> lvlF = new System.Collections.Generic.Dictionary<int, List<TreeNode>>();
        System.Collections.Generic.Dictionary<int, List<TreeNode>> lvlS = new System.Collections.Generic.Dictionary<int, List<TreeNode>>();

        TraverseNode(first, lvlF);
        TraverseNode(second, lvlS);

        foreach (int iKey in lvlF.Keys)
        {
            if (lvlS.ContainsKey(iKey))
            {
                List<TreeNode> a = lvlF[iKey];
                List<TreeNode> b = lvlS[iKey];

                // On a shared level, the gap is the leading edge of the second subtree nearest to
                // the first, minus the trailing edge of the first subtree nearest to the second.
                // For example, a bottom of 120 against a top of 110 gives -10.
                double maxSpaceInElements = double.MinValue;
                for (int nThNode = 0; nThNode < a.Count; nThNode++)
                    if (opt.IsHorizontal)
                        maxSpaceInElements = Math.Max(maxSpaceInElements, a[nThNode].Bounds.Bottom);
                    else
                        maxSpaceInElements = Math.Max(maxSpaceInElements, a[nThNode].Bounds.Right);

                double minSpaceInElements = double.MaxValue;
                for (int nThNode = 0; nThNode < b.Count; nThNode++)
                    if (opt.IsHorizontal)
                        minSpaceInElements = Math.Min(minSpaceInElements, b[nThNode].Bounds.Top);
                    else
                        minSpaceInElements = Math.Min(minSpaceInElements, b[nThNode].Bounds.Left);

                if (minSpaceInElements - maxSpaceInElements < result)
                    if (a.Count > 0 && b.Count > 0)
                        result = minSpaceInElements - maxSpaceInElements;
            }
        }


        return result;

    }

    /// <summary>
    /// Adds the node and, by recursion, all its descendants to lists keyed by Level. The recursion
    /// goes as deep as the subtree.
    /// </summary>
    void TraverseNode(TreeNode node, System.Collections.Generic.Dictionary<int, List<TreeNode>> nodes)
    {
        int lvl = node.Level;
        List<TreeNode> l = null;

        if (nodes.ContainsKey(lvl))
            l = nodes[lvl];
        else
        {
            l = new List<TreeNode>();
            nodes[lvl] = l;
        }

        l.Add(node);

        foreach (TreeNode child in node.Children)
            TraverseNode(child, nodes);
    }

    /// <summary>
    /// Offsets the given tree node together with its whole subtree.
    /// </summary>
    /// <param name="n">The tree node, representing the node to offset.</param>
    /// <param name="dx">The horizontal offset.</param>
    /// <param name="dy">The vertical offset.</param>
    void InternalOffsetTreeNode(TreeNode n, double dx, double dy)
    {
        // The offsets travel to the callback inside the TreeOperation, because the callback
        // receives only the node and the operation.
        TreeOperation lo = new TreeOperation(new TreeOperationCallback(OffsetLayoutingNode));

        lo.SetData(RelativeXOffset, dx);
        lo.SetData(RelativeYOffset, dy);

        // This uses the layoutBalance field, so it works only after CanPlace has built the tree.
        this.layoutBalance.WalkTree(n, lo);
    }

    /// <summary>
    /// Notifies that a certain tree node's layout has been changed.
    /// This results from the Arrange process.
    /// </summary>
    /// <param name="n">The tree node to commit the new diagram node bounds to.</param>
    /// <param name="o">Any optional parameters.</param>
    void NotifyLayoutingDone(TreeNode n, TreeOperation o)
    {
        // Copies the computed rectangle to the node's Node. Up to this walk, all layout work
        // changes only TreeNode bounds.
        n.Node.Bounds = n.Bounds;
    }

    /// <summary>
    /// Offsets a tree node's containing node by set offset parameters.
    /// See the <see cref="InternalOffsetTreeNode"/> method.
    /// </summary>
    /// <param name="n">The tree node to offset.</param>
    /// <param name="o">Optional parameters.</param>
    void OffsetLayoutingNode(TreeNode n, TreeOperation o)
    {
        // The values were stored as doubles by InternalOffsetTreeNode, so unboxing them with a
        // double cast matches.
        double dx = (double)o.GetData(RelativeXOffset);
        double dy = (double)o.GetData(RelativeYOffset);

        // Rect is a value type, so the bounds are copied, shifted and written back.
        Rect pos = n.Bounds;
        pos.Offset(dx, dy);
        n.Bounds = pos;
    }

    #endregion

    /// <summary>
    /// Holds the tree built by the latest CanPlace call. The helpers read it, so it is shared state
    /// across one layout run.
    /// </summary>
    private LayoutTree layoutBalance;
}
