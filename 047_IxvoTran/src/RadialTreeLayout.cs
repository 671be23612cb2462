/*
 * Places a tree on concentric rings around the root. The root is put at the origin with a full 360
 * degree sector. DistributeChildren then runs once for each level except the deepest: it places
 * that level's children on the next ring inside their parent's sector, then computes the sector
 * each child hands to its own children. Angles live on nodes under the StartAngle, EndAngle and
 * MidAngle data keys, so each call depends on the previous one. Afterwards every node is shifted
 * and horizontally scaled, and its bounds are copied to the source node.
 */
using Microsoft.Maui.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

class RadialTreeLayout : ILayoutExecutor
{
    /// <summary>
    /// Keys for per-node data, in degrees.
    /// </summary>
    const int StartAngle = 0;
    const int EndAngle = 1;
    const int MidAngle = 2;

    TreeLayoutEngine m_growTree;

    public bool Execute(ITreeMapNode target, StackOptions param)
    {
        return ExecuteWithProgress(target, param, null);
    }

    public bool ExecuteWithProgress(ITreeMapNode target, StackOptions param, ProgressCallback progress)
    {
        Rect originalBounds = target.Bounds;

        m_growTree = new TreeLayoutEngine(param.Mode, param.Comparer);
        if (!m_growTree.Layout(target))
            return false;

        TreeNode root = m_growTree.Root;
        root.Center = new Point(0, 0);

        // The placement chooses the starting direction of the first child; any other placement
        // keeps 0.
        double angle = 0;
        switch (param.Placement)
        {
            case EdgeSides.Left: angle = 0; break;
            case EdgeSides.Bottom: angle = 180; break;
            case EdgeSides.Right: angle = 90; break;
            case EdgeSides.Top: angle = 270; break;
        }

        root.SetData(StartAngle, angle);
        root.SetData(EndAngle, angle + 360);

        // Determine how many steps the progress loop will take
        int repeatTimes = m_growTree.Levels.Count;
        int lvl = 0;

        //Invoke the progress callback for each distributed child
        if (progress != null)
            progress(lvl++, repeatTimes);

        // The deepest level has no children to place, so it is not distributed.
        for (int i = 0; i < m_growTree.Levels.Count - 1; ++i)
        {
            if (progress != null)
                progress(lvl++, repeatTimes);

            DistributeChildren(i, param);
        }

        double ofx = 0;
        double ofy = 0;

        if (param.IsCentered)
        {
            ofx = originalBounds.Left - root.Bounds.Left;
            ofy = originalBounds.Top - root.Bounds.Top;
        }
        else
        {
            // BoundsOffset builds the union of all node bounds in slot 0. The first visit finds
            // that slot null.
            VisitContext info = new VisitContext(BoundsOffset);
            m_growTree.Traverse(root, info);

            Rect total = (Rect)info.GetValue(0);
            ofx = -total.Left + param.BoxSize.Width;
            ofy = -total.Top + param.BoxSize.Height;
        }

        // Offset initial layout
        VisitContext data = new VisitContext(NodeLayout);
        // NodeLayout reads its shift from slots 1 and 2, not 0 and 1.
        data.SetValue(1, ofx);
        data.SetValue(2, ofy);

        m_growTree.Traverse(root, data);

        // Scale positions
        data = new VisitContext(ScalePosition);
        // Scaling is about the root's centre when centred, read after the shift, and about the
        // BoxSize corner otherwise.
        data.SetValue(0, param.Scale);
        if (param.IsCentered) data.SetValue(1, m_growTree.Root.Center);
        else data.SetValue(1, new Point(param.BoxSize.Width, param.BoxSize.Height));
        m_growTree.Traverse(root, data);

        // Apply the computed bounds
        m_growTree.Traverse(m_growTree.Root, new VisitContext(ExecuteLayout));

        if (progress != null)
            progress(repeatTimes, repeatTimes);

        return true;
    }

    void DistributeChildren(int level, StackOptions param)
    {
        // ofx is the radius of the ring that receives this level's children, and ofy the radius of
        // the ring after it. ax is 90 degrees minus asin(ofx/ofy), the widest half-sector a child
        // may get. Example: ofx 100 and ofy 200 give 90 - 30 = 60.
        double ofx = AroundBounds(level + 1, param);
        double ofy = AroundBounds(level + 2, param);
        double ax = 90 - System.Math.Asin(ofx / ofy) * 180 / System.Math.PI;

        List<TreeNode> children = m_growTree.Levels[level];
        foreach (TreeNode child in children)
        {
            List<TreeNode> nodes = child.Children;
            if (nodes.Count == 0)
                continue;

            NodeBox o = child;

            double pX1 = (double)(o.GetData(StartAngle));
            double pX2 = (double)(o.GetData(EndAngle));

            double inc = 0;
            double mid = 0;
            // At the root the first child sits exactly on the start angle; four children over 0 to
            // 360 land at 0, 90, 180 and 270. Deeper, children are centred in equal slices, so 60
            // to 120 with three children gives 70, 90 and 110. A single child stays on its
            // parent's own ray.
            if (level == 0)
            {
                inc = (pX2 - pX1) / nodes.Count;
                mid = pX1;
            }
            else
            {
                if (nodes.Count == 1)
                {
                    inc = 0;
                    mid = (double)(o.GetData(MidAngle));
                }
                else
                {
                    inc = (pX2 - pX1) / nodes.Count;
                    mid = pX1 + inc / 2;
                }
            }

            for (int i = 0; i < nodes.Count; ++i)
            {
                // y is negated so larger angles turn counter-clockwise on a surface whose y grows
                // downward. Every position is measured from the origin, not from the parent.
                double rx = ofx * System.Math.Cos(System.Math.PI * mid / 180);
                double ry = -ofx * System.Math.Sin(System.Math.PI * mid / 180);

                // Set position of child
                nodes[i].Center = new Point(rx, ry);

                // Update child branch property
                nodes[i].SetData(MidAngle, mid);

                // Distribute angle
                mid += inc;
            }
        }

        if (level == m_growTree.Levels.Count - 1)
            return;

        // Second pass: each child that has children of its own gets a sector bounded halfway to
        // the nearest neighbours on the same ring that also have children.
        for (int i = 0; i < children.Count; i++)
        {
            TreeNode currNode = children[i];

            for (int j = 0; j < currNode.Children.Count; j++)
            {
                TreeNode left = null;
                TreeNode right = null;

                TreeNode second = currNode.Children[j];
                List<TreeNode> otherChildren = m_growTree.Levels[level + 1];

                int cIndex = otherChildren.IndexOf(second);
                int lIndex = cIndex - 1;
                int rIndex = cIndex + 1;

                if (second.Children.Count == 0)
                    continue;

                bool lTrip = false;
                bool rTrip = false;

                // The search wraps around the ring's list and always stops, at the latest on the
                // node itself, since it has children.
                do
                {
                    if (lIndex < 0)
                    {
                        lIndex = otherChildren.Count - 1;
                        lTrip = true;
                    }

                    left = otherChildren[lIndex--];

                } while (left.Children.Count == 0);
                
                do
                {
                    if (rIndex >= otherChildren.Count)
                    {
                        rIndex = 0;
                        rTrip = true;
                    }

                    right = otherChildren[rIndex++];

                } while (right.Children.Count == 0);

                NodeBox leftBox = left;
                NodeBox currBox = second;
                NodeBox rightBox = right;

                double leftMid = (double)(leftBox.GetData(MidAngle));
                double currMid = (double)(currBox.GetData(MidAngle));
                double rightMid = (double)(rightBox.GetData(MidAngle));

                // After a wrap, the neighbour's angle is moved by a full turn so the halfway
                // points stay on the correct side.
                if (lTrip)
                    leftMid -= 360;

                if (rTrip)
                    rightMid += 360;

                double bLeft = ((leftMid + currMid) / 2);
                double bRight = ((currMid + rightMid) / 2);

                // When the outer radius is positive, the sector is clamped to ax on each side of
                // the node's angle. Example: neighbours at 0 and 120, own angle 60, ax 45 give
                // max(30, 15) = 30 and min(90, 105) = 90. The sector shrinks by 0.001 on each side
                // so adjacent sectors do not share an edge.
                if (ofy > 0)
                {
                    double increase = currMid - ax;
                    double decrease = currMid + ax;

                    if (currNode.Children.Count == 1 && level == 0)
                    {
                        bLeft = increase;
                        bRight = decrease;
                    }
                    else
                    {
                        bLeft = System.Math.Max(bLeft, increase);
                        bRight = System.Math.Min(bRight, decrease);
                    }

                    // If the node is its own nearest neighbour, the full clamp width is used; on
                    // the left this applies only when it is not the parent's first child.
                    if (left == second)
                    {
                        if (j != 0)
                            bLeft = increase;    
                    }

                    if (right == second)
                        bRight = decrease;

                    bLeft += 0.001;
                    bRight -= 0.001;
                }

                // Stored as min and max, so the start never exceeds the end.
                second.SetData(StartAngle, System.Math.Min(bLeft, bRight));
                second.SetData(EndAngle, System.Math.Max(bLeft, bRight));
            }
        }
    }

    /// <summary>
    /// Returns the cumulative radius of ring index. Each ring adds half the largest side on the
    /// previous level, half the largest side on this level, and Spacing. Example: sides 40, 60 and
    /// 20 with Spacing 10 give 20+30+10 = 60 for ring 1 and 30+10+10+60 = 110 for ring 2. An index
    /// past the last level returns Spacing alone, and ring 0 is 0.
    /// </summary>
    double AroundBounds(int index, StackOptions param)
    {
        if (index >= m_growTree.Levels.Count)
        {
            return param.Spacing;
        }
        else if (index - 1 < 0)
        {
            return 0;
        }

        double prevMax = 0;
        double currMax = 0;

        foreach (TreeNode node in m_growTree.Levels[index - 1])
        {
            Rect cr = node.Bounds;
            double temp = Math.Max(cr.Width, cr.Height) / 2;
            prevMax = Math.Max(prevMax, temp);
        }

        foreach (TreeNode node in m_growTree.Levels[index])
        {
            Rect cr = node.Bounds;
            double temp = Math.Max(cr.Width, cr.Height) / 2;
            currMax = Math.Max(currMax, temp);
        }

        return prevMax + currMax + param.Spacing + AroundBounds(index - 1, param);
    }

    void ExecuteLayout(TreeNode node, VisitContext data)
    {
        node.Node.Bounds = node.Bounds;
    }

    void BoundsOffset(TreeNode node, VisitContext data)
    {
        object o = data.GetValue(0);
        Rect total;

        if (o == null)
        {
            total = node.Bounds;
        }
        else
        {
            total = Rect.Union((Rect)o, node.Bounds);
        }

        data.SetValue(0, total);
    }

    void NodeLayout(TreeNode node, VisitContext data)
    {
        double ofx = (double)data.GetValue(1);
        double ofy = (double)data.GetValue(2);

        node.Bounds = node.Bounds.Offset(ofx, ofy);
    }

    /// <summary>
    /// Only the horizontal distance from origin is scaled; y is kept. Example: Scale 2, origin x
    /// 100 and centre x 130 give 160.
    /// </summary>
    void ScalePosition(TreeNode node, VisitContext data)
    {
        double scale = (double)data.GetValue(0);
        Point origin = (Point)data.GetValue(1);
        Point curr = node.Center;

        double offsetX = (curr.X - origin.X) * scale;
        node.Center = new Point(origin.X + offsetX, curr.Y);
    }
}
