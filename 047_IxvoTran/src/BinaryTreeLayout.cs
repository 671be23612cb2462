/*
 * Arranges a tree in which every node has at most two children, and a lone child must be a leaf,
 * as a binary-tree drawing. ExecuteWithProgress builds a TreeLayoutEngine tree from the target and
 * rejects any other shape. The recursive Layout then assigns node centres outward from the origin,
 * every node is shifted by one common offset, and each computed bounds is copied back to its
 * source node. Layout reads spacing and placement from m_param, so m_param must be stored before
 * Layout runs. The progress callback is passed along but never invoked here.
 */
using Microsoft.Maui.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;

class BinaryTreeLayout : ILayoutExecutor
{
    TreeLayoutEngine m_growTree;
    StackOptions m_param;

    public bool Execute(ITreeMapNode target, StackOptions param)
    {
        return ExecuteWithProgress(target, param, null);
    }

    public bool ExecuteWithProgress(ITreeMapNode target, StackOptions param, ProgressCallback progress)
    {
        Rect originalRect = target.Bounds;

        m_growTree = new TreeLayoutEngine(param.Mode, param.Comparer);
        if (!m_growTree.Layout(target))
            return false;

        m_param = param;
        TreeNode root = m_growTree.Root;

        if (!IsBinaryTree(root))
            return false;

        // By default a node starts with its first child laid first and the second pushed below it,
        // and the orientation flips at every level. Diamond keeps that orientation on all levels.
        // Triangle keeps the opposite orientation on all levels: first child straight down, second
        // pushed right past it.
        bool topDown = false;
        bool forward = true;

        switch (param.Mode)
        {
            case ShapeKind.Diamond:
                topDown = false;
                forward = false;
                break;
            case ShapeKind.Triangle:
                topDown = true;
                forward = false;
                break;
        }

        Layout(root, new Point(0, 0), topDown, forward);

        double offsetX = 0;
        double offsetY = 0;

        // When centred, the shift puts the root's top-left back on the target's original top-left.
        // Otherwise BoxSize acts as a fixed margin from the origin.
        if (param.IsCentered)
        {
            offsetX = originalRect.Left - root.Bounds.Left;
            offsetY = originalRect.Top - root.Bounds.Top;
        }
        else
        {
            offsetX = param.BoxSize.Width;
            offsetY = param.BoxSize.Height;
        }

        // Slots 0 and 1 carry the x and y shift that NodeAdjust reads back for every visited node.
        VisitContext dc = new VisitContext(NodeAdjust);
        dc.SetValue(0, offsetX);
        dc.SetValue(1, offsetY);
        m_growTree.Traverse(root, dc);

        // This runs only after the shift, so the source nodes receive final positions.
        m_growTree.Traverse(m_growTree.Root, new VisitContext(ExecuteLayout));

        return true;
    }

    /// <summary>
    /// Sets n's centre to c and places its subtrees relative to it, returning the extent the
    /// subtree occupies from c; a leaf yields (0,0). Example with Spacing 10, no Left or Right
    /// flag, topDown, n at (0,0) and two leaf children: the first goes to (0,10), the second to
    /// (0+0+10,0), and the result is (10,10).
    /// </summary>
    Size Layout(TreeNode n, Point c, bool topDown, bool toRight)
    {
        double dx = m_param.Spacing;
        if ((m_param.Placement & EdgeSides.Left) == EdgeSides.Left)
            dx = -dx;

        double dy = m_param.Spacing;
        if ((m_param.Placement & EdgeSides.Right) == EdgeSides.Right)
            dy = -dy;

        n.Center = c;

        if (n.Children.Count == 0)
            return new Size(0, 0);

        if (topDown)
        {
            Point childY = c;
            childY.Y += dy;

            // When toRight is set, each child gets the opposite orientation from this node;
            // otherwise it inherits this node's orientation.
            Size area = Layout(n.Children[0], childY, toRight ? !topDown : topDown, toRight);

            Point childPoint = c;
            childPoint.X = childPoint.X + area.Width + dx;

            Size childYSize = new Size(0, 0);
            if (n.Children.Count > 1)
                childYSize = Layout(n.Children[1], childPoint, toRight ? !topDown : topDown, toRight);

            return new Size(area.Width + childYSize.Width + (n.Children.Count > 1 ? dx : 0), ApplyMax(area.Height + dy, childYSize.Height));
        }
        else
        {
            // In this orientation the second child is placed first at dx along x, and the first
            // child goes below it, past the second subtree's height.
            Point o = c;
            o.X = o.X + dx;

            Size childXSize = new Size(0, 0);
            if (n.Children.Count > 1)
                childXSize = Layout(n.Children[1], o, toRight ? !topDown : topDown, toRight);

            Point childOX = c;
            childOX.Y += childXSize.Height + dy;
            Size area = Layout(n.Children[0], childOX, toRight ? !topDown : topDown, toRight);

            return new Size(ApplyMax(area.Width, childXSize.Width + (n.Children.Count > 1 ? dx : 0)), area.Height + childXSize.Height + dy);
        }
    }

    /// <summary>
    /// Returns whichever value has the larger magnitude, keeping its sign, so extents stay correct
    /// when Placement makes spacing negative. For example, ApplyMax(-30, 10) gives -30 and
    /// ApplyMax(5, -20) gives -20.
    /// </summary>
    double ApplyMax(double currentVal, double sourceVal)
    {
        return (Math.Abs(currentVal) > Math.Abs(sourceVal)) ? currentVal : sourceVal;
    }

    /// <summary>
    /// True for a leaf, for a node whose single child is a leaf, or for a node with exactly two
    /// children whose subtrees both pass. Any node with three or more children, or with a single
    /// child that has children, fails the whole tree.
    /// </summary>
    bool IsBinaryTree(TreeNode node)
    {
        if (node.Children.Count == 0)
            return true;

        if (node.Children.Count == 1)
            return node.Children[0].Children.Count == 0;

        if (node.Children.Count != 2)
            return false;

        return IsBinaryTree(node.Children[0]) && IsBinaryTree(node.Children[1]);
    }

    void ExecuteLayout(TreeNode node, VisitContext data)
    {
        node.Node.Bounds = node.Bounds;
    }

    void NodeAdjust(TreeNode node, VisitContext data)
    {
        double ofx = (double)data.GetValue(0);
        double ofy = (double)data.GetValue(1);

        node.Bounds = node.Bounds.Offset(ofx, ofy);
    }
}
