/*
 * Splits layout nodes into rows and columns: runs of neighbouring nodes in sorted order that
 * overlap, or whose centers line up, become NodeGroup2 objects. Row groups go into YNodeTensor,
 * built from vertical extent or Center.Y, and column groups go into XNodeTensor, built from
 * horizontal extent or Center.X. Rebuild clears both lists before grouping by overlap, while
 * GroupByCenter appends to whatever they already hold. TryGetXGroup and TryGetYGroup then find the
 * group that holds a given node.
 */
using System;
using System.Collections;
using System.Drawing;

namespace IxvoTran.Diagramming;

internal class NodeGridBuilder
{
    /// <summary>
    /// Both lists hold NodeGroup2 entries, and the public properties return these same instances,
    /// so callers see every later change.
    /// </summary>
    ArrayList xNodeTensor, yNodeTensor;

    public NodeGridBuilder()
    {
        xNodeTensor = new ArrayList();
        yNodeTensor = new ArrayList();
    }

    public ArrayList XNodeTensor => xNodeTensor;

    public ArrayList YNodeTensor => yNodeTensor;

    void GroupNodes(ArrayList nodes)
    {
        nodes.Sort(new AscendingNodeComparer());
        GroupIntersecting(nodes);
        // GroupIntersecting leaves the list in descending order, so sorting again hands the
        // caller's list back in ascending order.
        nodes.Sort(new AscendingNodeComparer());
    }

    /// <summary>
    /// Only neighbours in sorted order are grouped, so overlapping nodes with a non-overlapping
    /// node between them fall into different groups.
    /// </summary>
    internal void GroupIntersecting(ArrayList nodes)
    {
        NodeGroup2 group;
        int i = 0;
        ILayoutNode first, node;
        while (i < nodes.Count)
        {
            group = new NodeGroup2();

            first = (ILayoutNode)nodes[i];
            for (int j = i; j < nodes.Count; j++)
            {
                node = (ILayoutNode)nodes[j];
                // The test rectangle uses node's X with first's vertical span, so the check
                // reduces to whether node overlaps first vertically. For example, with first at Y
                // 0..10, a node at Y 8..20 joins the row and a node at Y 12..20 starts a new one.
                RectangleF rect = new RectangleF(node.Bounds.X, first.Bounds.Y, first.Bounds.Width, first.Bounds.Height);
                // Each run is compared with its first node, not the previous node, so a chain of
                // partial overlaps does not extend the row.
                if (!rect.IntersectsWith(node.Bounds)) break;
                group.NodeArray.Add(node);
                i++;
            }
            if (group.NodeArray.Count != 0)
                YNodeTensor.Add(group);
        }

        i = 0;
        nodes.Sort(new DescendingNodeComparer());
        while (i < nodes.Count)
        {
            group = new NodeGroup2();

            first = (ILayoutNode)nodes[i];
            for (int j = i; j < nodes.Count; j++)
            {
                node = (ILayoutNode)nodes[j];
                // This mirrors the row test: first's X span at node's Y, so only horizontal
                // overlap with first counts.
                RectangleF rect = new RectangleF(first.Bounds.X, node.Bounds.Y, first.Bounds.Width, first.Bounds.Height);
                if (!rect.IntersectsWith(node.Bounds)) break;
                group.NodeArray.Add(node);
                i++;
            }
            if (group.NodeArray.Count != 0)
                XNodeTensor.Add(group);
        }
    }

    /// <summary>
    /// Both lists are cleared first so that repeated calls do not pile up groups.
    /// </summary>
    public void Rebuild(ArrayList nodes, string mode)
    {
        XNodeTensor.Clear();
        YNodeTensor.Clear();
        GroupNodes(nodes);
    }

    /// <summary>
    /// Unlike Rebuild, this does not clear either list, so new groups are appended, and it leaves
    /// nodes in descending order.
    /// </summary>
    public void GroupByCenter(ArrayList nodes)
    {
        nodes.Sort(new AscendingNodeComparer());

        int i = 0;
        float center;
        ILayoutNode node;
        while (i < nodes.Count)
        {
            center = ((ILayoutNode)nodes[i]).Center.Y;
            NodeGroup2 group = new NodeGroup2();

            for (int j = i; j < nodes.Count; j++)
            {
                node = (ILayoutNode)nodes[j];
                // The tolerance is measured from the center of the run's first node. If 2 *
                // Epsilon were 1, centers 10, 10.8 and 11.5 would give the groups {10, 10.8} and
                // {11.5}.
                if (!(Math.Abs(node.Center.Y - center) <= 2 * Constants2.Epsilon))
                    break;
                group.NodeArray.Add(node);
                i++;
            }
            if (group.NodeArray.Count != 0)
                YNodeTensor.Add(group);
        }

        nodes.Sort(new DescendingNodeComparer());

        i = 0;
        while (i < nodes.Count)
        {
            center = ((ILayoutNode)nodes[i]).Center.X;
            NodeGroup2 group = new NodeGroup2();

            for (int j = i; j < nodes.Count; j++)
            {
                node = (ILayoutNode)nodes[j];
                if (!(Math.Abs(node.Center.X - center) <= 2 * Constants2.Epsilon))
                    break;
                group.NodeArray.Add(node);
                i++;
            }
            if (group.NodeArray.Count != 0)
                XNodeTensor.Add(group);
        }
    }

    /// <summary>
    /// A linear scan returns the first column containing node, matched through Contains. When none
    /// matches, result is a fresh empty group rather than null.
    /// </summary>
    internal bool TryGetXGroup(ILayoutNode node, out NodeGroup2 result)
    {
        result = new NodeGroup2();

        NodeGroup2 group = new NodeGroup2();
        bool found = false;

        for (int i = 0; i < XNodeTensor.Count; i++)
        {
            group = (NodeGroup2)XNodeTensor[i];
            if (group.NodeArray.Contains(node))
            {
                result = group;
                found = true;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Same lookup, run over the row groups.
    /// </summary>
    internal bool TryGetYGroup(ILayoutNode node, out NodeGroup2 result)
    {
        result = new NodeGroup2();

        NodeGroup2 group = new NodeGroup2();
        bool found = false;

        for (int i = 0; i < YNodeTensor.Count; i++)
        {
            group = (NodeGroup2)YNodeTensor[i];
            if (group.NodeArray.Contains(node))
            {
                result = group;
                found = true;
                break;
            }
        }
        return found;
    }
}
