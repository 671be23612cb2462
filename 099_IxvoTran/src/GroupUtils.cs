/*
 * Static helpers for grouped flow layout. They pick a group's start or root node by matching each
 * node's LogicID trait against a list of ID strings, and collect end nodes the same way. They also
 * walk the directional and LinkedTo child lists kept in node runtime data to gather a connected
 * set of nodes. Other helpers list a node's neighbours and links, intersect node lists, and
 * measure node extents on one axis or as a bounding box. Every method, including the recursive
 * walks, writes its intermediate lookups into the single static field node_attr, so no value in it
 * lasts across calls.
 */
using System.Collections;
using System.Drawing;
using IxvoTran.Diagramming;

internal class GroupUtils
{
    /// <summary>
    /// Scratch holder shared by all methods and all calls. Each lookup overwrites it, so it must be
    /// read right after the assignment that fills it.
    /// </summary>
    static object node_attr = new object();

    public const string LinkedGroupKey = "linked_to_othr_grp";
    public const string MainGroupKey = "main_group";
    public const string OrderedKey = "ordered";
    public const string MovedDistanceKey = "moved_distance";
    public const string KindCode56 = "56";
    public const string KindCode35 = "35";

    #region group start/end node methods
    /// <summary>
    /// Returns the first node, in list order, whose LogicID trait text is in diagonalLinks; if none
    /// matches, Nodes[0] is the default. Nodes without a LogicID are skipped. An empty Nodes list
    /// throws at the Nodes[0] read before the loop starts.
    /// </summary>
    internal static ILayoutNode FindStartNode(System.Collections.ArrayList Nodes, System.Collections.ArrayList diagonalLinks)
    {
        ILayoutNode first = (ILayoutNode)Nodes[0];
        foreach (ILayoutNode node in Nodes)
        {
            if ((node_attr = node.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
            {
                if (diagonalLinks.Contains(node_attr.ToString()))
                {
                    first = node;
                    break;
                }
            }
        }
        return first;
    }
    /// <summary>
    /// Works like FindStartNode, but a node also qualifies only if its runtime data under the
    /// looked-up key unboxes to the int 0. Any exception in that check, such as the value not being
    /// a boxed int, is swallowed and the node is skipped. When nothing qualifies, the fallback is
    /// again Nodes[0].
    /// </summary>
    internal static ILayoutNode FindRootNode(string phase, System.Collections.ArrayList Nodes, System.Collections.ArrayList diagonalLinks)
    {
        ILayoutNode first = (ILayoutNode)Nodes[0];
        foreach (ILayoutNode node in Nodes)
        {
            try
            {
                RuntimeDataAccess.TryGetRuntimeData(node, StringDecoder.Lookup(33385), out node_attr);
                if ((int)node_attr == 0)
                {
                    if ((node_attr = node.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                    {
                        if (diagonalLinks.Contains(node_attr.ToString()))
                        {
                            first = node;
                            break;
                        }
                    }
                }
            } catch { }
        }
        return first;
    }
    /// <summary>
    /// Collects every node other than start whose LogicID is in DiagonalLinks, in list order. Start
    /// is excluded by reference, so passing null excludes nothing.
    /// </summary>
    internal static System.Collections.ArrayList CollectEndGroupNodes(ILayoutNode start, System.Collections.ArrayList Nodes, System.Collections.ArrayList DiagonalLinks)
    {
        System.Collections.ArrayList end = new System.Collections.ArrayList();
        foreach (ILayoutNode node in Nodes)
        {
            if ((node_attr = node.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
            {
                if (DiagonalLinks.Contains(node_attr.ToString()) && node != start)
                {
                    end.Add(node);
                }
            }
        }
        return end;
    }
    #endregion

    /// <summary>
    /// Origins of incoming links come first, then destinations of outgoing links. A neighbour
    /// joined by several links appears once per link.
    /// </summary>
    internal static System.Collections.ArrayList GetLinkedNodes(ILayoutNode node)
    {
        System.Collections.ArrayList rv = new System.Collections.ArrayList();

        foreach (ILayoutLink link in node.InLinks)
        {
            rv.Add(link.Origin);
        }

        foreach (ILayoutLink link in node.OutLinks)
        {
            rv.Add(link.Destination);
        }

        return rv;
    }

    /// <summary>
    /// Keeps list1's order and drops repeats, so [A,B,A,C] and [C,A] give [A,C]. Matching uses
    /// ArrayList.Contains, which compares with Equals and scans linearly for each element.
    /// </summary>
    internal static System.Collections.ArrayList IntersectNodes(System.Collections.ArrayList list1, System.Collections.ArrayList list2)
    {
        System.Collections.ArrayList rv = new System.Collections.ArrayList();

        foreach (object obj1 in list1)
        {
            if (list2.Contains(obj1) && !rv.Contains(obj1))
                rv.Add(obj1);
        }

        return rv;
    }

    /// <summary>
    /// Returns all in-links followed by all out-links, with no de-duplication.
    /// </summary>
    internal static System.Collections.ArrayList GetAllLinks(ILayoutNode node)
    {
        System.Collections.ArrayList rv = new System.Collections.ArrayList();

        rv.AddRange(node.InLinks);
        rv.AddRange(node.OutLinks);

        return rv;
    }

    /// <summary>
    /// Returns the midpoint of the nodes' combined span: on X (left to right edge) for TopToBottom
    /// and RightToLeft, on Y otherwise. Example: X spans 10–30 and 50–80 give top 10, bottom 80 and
    /// 10 + 0.5 × 70 = 45. An empty list keeps the start values and returns 100000 + 0.5 × 200000 =
    /// 200000.
    /// </summary>
    internal static float GetMiddlePosition(System.Collections.ArrayList nodes, IxvoTran.Layout.SimpleOrientation dir)
    {
        float top = 100000;
        float bottom = -100000;

        if (dir == IxvoTran.Layout.SimpleOrientation.TopToBottom || dir == IxvoTran.Layout.SimpleOrientation.RightToLeft)
        {
            foreach (ILayoutNode node in nodes)
            {
                if (top > node.Bounds.X) top = node.Bounds.X;
                if (bottom < node.Bounds.Right) bottom = node.Bounds.Right;
            }
        }
        else
        {
            foreach (ILayoutNode node in nodes)
            {
                if (top > node.Bounds.Y) top = node.Bounds.Y;
                if (bottom < node.Bounds.Bottom) bottom = node.Bounds.Bottom;
            }
        }
        return top + 0.5F*(System.Math.Abs(bottom - top)); 
    }
    /// <summary>
    /// Uses the same scan as GetMiddlePosition but returns the span width, passing the minimum edge
    /// out through top. With the example above the result is 70 and top is 10. An empty list
    /// returns 200000 with top 100000.
    /// </summary>
    internal static float GetExtentSpan(System.Collections.ArrayList nodes, IxvoTran.Layout.SimpleOrientation dir, out float top)
    {
        top = 100000;
        float bottom = -100000;

        if (dir == IxvoTran.Layout.SimpleOrientation.TopToBottom || dir == IxvoTran.Layout.SimpleOrientation.RightToLeft)
        {
            foreach (ILayoutNode node in nodes)
            {
                if (top > node.Bounds.X) top = node.Bounds.X;
                if (bottom < node.Bounds.Right) bottom = node.Bounds.Right;
            }
        }
        else
        {
            foreach (ILayoutNode node in nodes)
            {
                if (top > node.Bounds.Y) top = node.Bounds.Y;
                if (bottom < node.Bounds.Bottom) bottom = node.Bounds.Bottom;
            }
        }
        return System.Math.Abs(bottom - top);
    }
    /// <summary>
    /// Compares the LogicID trait of the node's links, not of the neighbouring nodes, against
    /// diagonalLink. In-links are checked first, and out-links only when no in-link matched. A link
    /// without a LogicID is compared using the looked-up default string instead. An exception on
    /// one link is swallowed and the scan moves on to the next link.
    /// </summary>
    internal static bool HasLinkedNodeWithId(ILayoutNode node, string diagonalLink)
    {
        bool found = false;
        foreach (ILayoutLink link in node.InLinks)
        {
            try
            {
                string s = StringDecoder.Lookup(33359);
                if ((node_attr = link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                {
                    s = node_attr.ToString();
                }

                if (s == diagonalLink)
                {
                    found = true;
                    break;
                }
            }
            catch { }
        }
        if (!found)
        {
            foreach (ILayoutLink outlink in node.OutLinks)
            {
                try
                {
                    string s = StringDecoder.Lookup(33359);
                    if ((node_attr = outlink.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                    {
                        s = node_attr.ToString();
                    }

                    if (s == diagonalLink)
                    {
                        found = true;
                        break;
                    }
                }
                catch { }
            }
        }
        return found;
    }
    /// <summary>
    /// Returns the node followed by its direct children from the Down, Right, Up, Left and LinkedTo
    /// runtime-data lists, then each child's LinkedTo descendants via AddChildren. Each present
    /// entry must hold an ArrayList, because a failed as-cast gives null and AddRange then throws.
    /// A child listed under two keys is added twice here.
    /// </summary>
    internal static System.Collections.ArrayList CollectConnectedNodes(ILayoutNode node)
    {
        System.Collections.ArrayList nodes = new System.Collections.ArrayList();

        nodes.Add(node);

        System.Collections.ArrayList childeren = new System.Collections.ArrayList();
        System.Collections.ArrayList def_children = new System.Collections.ArrayList();

        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Down, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            childeren.AddRange((System.Collections.ICollection)def_children);
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Right, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            childeren.AddRange((System.Collections.ICollection)def_children);
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Up, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            childeren.AddRange((System.Collections.ICollection)def_children);
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Left, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            childeren.AddRange((System.Collections.ICollection)def_children);
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.LinkedTo, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            childeren.AddRange((System.Collections.ICollection)def_children);
        }

        nodes.AddRange((System.Collections.ICollection)childeren);

        // Below the first level only LinkedTo lists are followed; the four directional lists are
        // read for the starting node alone.
        foreach (ILayoutNode att in childeren)
        {
            nodes = AddChildren(att, nodes);
        }

        return nodes;
    }
    /// <summary>
    /// Gathers children the same way as CollectConnectedNodes, but keeps a child only if it has a
    /// LogicID that is not in diagonalLinks. Deeper levels go through AddChildrenExcluding with the
    /// same ID list.
    /// </summary>
    internal static System.Collections.ArrayList CollectNewGroupNodes(ILayoutNode node, System.Collections.ArrayList diagonalLinks)
    {
        System.Collections.ArrayList nodes = new System.Collections.ArrayList();
        nodes.Add(node);

        System.Collections.ArrayList childeren = new System.Collections.ArrayList();
        System.Collections.ArrayList def_children = new System.Collections.ArrayList();
        System.Collections.ArrayList temp_children = new System.Collections.ArrayList();

        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Down, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            foreach (ILayoutNode nod in def_children)
            {
                if ((node_attr = nod.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                {
                    if (!diagonalLinks.Contains(node_attr.ToString()))
                    {
                        temp_children.Add(nod);
                    }
                }
            }
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Right, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            foreach (ILayoutNode nod in def_children)
            {
                if ((node_attr = nod.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                {
                    if (!diagonalLinks.Contains(node_attr.ToString()))
                    {
                        temp_children.Add(nod);
                    }
                }
            }
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Up, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            foreach (ILayoutNode nod in def_children)
            {
                if ((node_attr = nod.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                {
                    if (!diagonalLinks.Contains(node_attr.ToString()))
                    {
                        temp_children.Add(nod);
                    }
                }
            }
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.Left, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            foreach (ILayoutNode nod in def_children)
            {
                if ((node_attr = nod.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                {
                    if (!diagonalLinks.Contains(node_attr.ToString()))
                    {
                        temp_children.Add(nod);
                    }
                }
            }
        }
        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.LinkedTo, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            foreach (ILayoutNode nod in def_children)
            {
                if ((node_attr = nod.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                {
                    if (!diagonalLinks.Contains(node_attr.ToString()))
                    {
                        temp_children.Add(nod);
                    }
                }
            }
        }

        // No child passed the filter, so the result is just the starting node and no recursion is
        // done.
        if (temp_children.Count==0)
        {
            return nodes;
        }

        childeren.AddRange((System.Collections.ICollection)temp_children);  
        nodes.AddRange((System.Collections.ICollection)childeren);

        foreach (ILayoutNode att in childeren)
        {
            nodes = AddChildrenExcluding(att, nodes, diagonalLinks);
        }

        return nodes;
    }
    /// <summary>
    /// Appends the node's LinkedTo children that carry a LogicID not in controll_nodes, then
    /// recurses into every listed child, including excluded ones, so their own LinkedTo children
    /// can still be added. Example: with nodes [R,A] and A linked to [B,C], where C's ID is
    /// excluded, var ends at 1. B is added, and the walk continues from both B and C.
    /// </summary>
    internal static System.Collections.ArrayList AddChildrenExcluding(ILayoutNode node, System.Collections.ArrayList nodes, System.Collections.ArrayList controll_nodes)
    {
        System.Collections.ArrayList def_children = new System.Collections.ArrayList();

        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.LinkedTo, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            // var counts the listed children not yet in nodes that would be added. When it reaches 0
            // the branch stops, which is the only stop condition.
            int var = def_children.Count;

            foreach (ILayoutNode n in def_children)
            {
                if (nodes.Contains(n) || (node_attr = n.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID]) == null || controll_nodes.Contains(node_attr.ToString()))
                {
                    --var;
                }
            }

            if (var == 0) return nodes;

            foreach (ILayoutNode i_n in def_children)
            {
                if ((node_attr = i_n.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID])!= null)
                {
                    if (!controll_nodes.Contains(node_attr.ToString()))
                    {
                        nodes.Add(i_n);
                    }
                }
            }

            foreach (ILayoutNode att in def_children)
            {
                nodes = AddChildrenExcluding(att, nodes, controll_nodes);
            }
        }

        return nodes;
    }
    /// <summary>
    /// Appends the node's whole LinkedTo list, then recurses into each child. A branch stops only
    /// when every child is already in nodes, which ends cycles. Example: with nodes [R,A], A linked
    /// to [B] and B linked to [A], B is added; the call on B finds A present and returns, giving
    /// [R,A,B]. Once any child is new, all listed children are appended, including ones already
    /// present.
    /// </summary>
    internal static System.Collections.ArrayList AddChildren(ILayoutNode node, System.Collections.ArrayList nodes)
    {
        System.Collections.ArrayList def_children = new System.Collections.ArrayList();

        if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.LinkedTo, out node_attr))
        {
            def_children = node_attr as System.Collections.ArrayList;
            int var = def_children.Count;

            foreach (ILayoutNode n in def_children)
            {
                if (nodes.Contains(n))
                {
                    --var;
                }
            }

            if (var == 0) return nodes;

            nodes.AddRange((System.Collections.ICollection)def_children);

            foreach (ILayoutNode att in def_children)
            {
                nodes = AddChildren(att, nodes);
            }
        }

        return nodes;
    }
	/// <summary>
	/// Returns the smallest rectangle covering all node bounds, seeded from the first node.
	/// Example: (0,0,10,10) and (20,5,10,10) give (0,0,30,15). An empty list returns the zero
	/// rectangle at the origin.
	/// </summary>
	internal static RectangleF GetBoundingBox(System.Collections.ArrayList arr)
	{
        RectangleF rv = new RectangleF(0,0,0,0);

        if (arr.Count > 0)
        {
            float minX = (arr[0] as ILayoutNode).Bounds.X;
            float minY = (arr[0] as ILayoutNode).Bounds.Y;
            float maxX = (arr[0] as ILayoutNode).Bounds.Right;
            float maxY = (arr[0] as ILayoutNode).Bounds.Bottom;

            foreach (ILayoutNode node in arr)
            {
                if (node.Bounds.X < minX)
                    minX = node.Bounds.X;
                if (node.Bounds.Y < minY)
                    minY = node.Bounds.Y;
                if (node.Bounds.Right > maxX)
                    maxX = node.Bounds.Right;
                if (node.Bounds.Bottom > maxY)
                    maxY = node.Bounds.Bottom;
            }
            rv = new RectangleF(minX, minY, System.Math.Abs(maxX-minX), System.Math.Abs(maxY-minY));
        }
        return rv;
    }

    public GroupUtils()
    {
    }
}
