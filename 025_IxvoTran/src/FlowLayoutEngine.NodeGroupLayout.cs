/*
 * Attaches a node to the node group of one of its linked neighbours, places and spreads that
 * group, and then routes the graph's links. LayoutNodeGroup reads the layout rules, makes sure
 * every lane trait holds a Lane2, and builds the group and lane membership if the neighbour has no
 * group yet. It then places the group, pushes overlapping node sets apart along the flow
 * direction, compacts the lane and shifts later groups by the group's growth. Layout picks the
 * orientation and passes each link either to ApplyLinkRouting, which picks a LinkRouter3 method
 * per link, or to LayoutLinks. The shared field lookupResult receives the result of every rule and
 * runtime-data lookup, so each value is read right after the call that set it.
 */
using System;
using System.Collections;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

internal partial class FlowLayoutEngine
{
    /// <summary>
    /// Wraps possibleNodeLogics. LayoutNodeGroup uses it to choose which nodes go into
    /// collectedNodes when preferred rules are set.
    /// </summary>
    internal ArrayList PossibleNodeLogic
    {
        get
        {
            return possibleNodeLogics;
        }
        set
        {
            possibleNodeLogics = value;
        }
    }
    /// <summary>
    /// Wraps Groups. LayoutNodeGroup snapshots it and uses each group's index in it to decide which
    /// groups count as coming after the current one.
    /// </summary>
    internal ArrayList GraphGroups
    {
        get
        {
            return Groups;
        }
        set
        {
            Groups = value;
        }
    }
    internal string nonLogic
    {
        get
        {
            return nonLogicId;
        }
        set
        {
            nonLogicId = value;
        }
    }
    /// <summary>
    /// Wraps collectedNodes. LayoutNodeGroup clears and refills this same list through both names.
    /// </summary>
    internal ArrayList Nodes { get => collectedNodes; set => collectedNodes = value; }
    internal FlowLayoutSettings LayoutInfo { get => layoutOptions; set => layoutOptions = value; }
    public IDiagramDocument iGraph { get => graph; set => graph = value; }
    public ArrayList Lanes { get => laneList; set => laneList = value; }
    /// <summary>
    /// Set by ApplyLinkRouting from the router's lfy whenever that method creates its own router.
    /// </summary>
    internal NodeAligner TensorGraph { get => tensorGraph; set => tensorGraph = value; }
    /// <summary>
    /// Returns false on any early exit. The exits at the missing start node and at the lane check
    /// come after the node has been added to the group and positions have changed, and those
    /// changes stay in place. Returns true once links are reset and later groups are shifted.
    /// </summary>
    public bool LayoutNodeGroup(LayoutNode node)
    {
        LayoutNode neighbour = null;
        // Runs before preferredRules is read a few lines below.
        InitializeRules();
        ArrayList logic = new ArrayList();
        // GetLayoutRule writes into the shared lookupResult field, so the value is copied out at
        // once before the next lookup overwrites it.
        if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17492), out lookupResult))
        {
            logic = (ArrayList)lookupResult;
        }
        // A node without a LogicID trait is checked against the empty logic name.
        if (logic.Contains(node.Traits[FlowLayoutTraits.LogicID]?.ToString() ?? ""))
            return false;
        // groupLoading comes from the VerticalSubgroupsAlignment rule. It selects the kyw message
        // below and decides whether the other groups are shifted at the end.
        bool groupLoading = false;
        if (layoutOptions.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out lookupResult))
        {
            groupLoading = (bool)lookupResult;
        }

        // kyw is called with one of several resource strings, chosen by the rule state and the
        // orientation.
        if (PreferredRules.NotSpecified == preferredRules)
        {
            kyw(ResourceStrings.GetString(17477));
        }
        if (groupLoading && (preferredRules == PreferredRules.NodeRules))
        {
            if (orientation == SimpleOrientation.LeftToRight || orientation == SimpleOrientation.RightToLeft)
            {
                kyw(ResourceStrings.GetString(17481));
            }
            else
            {
                kyw(ResourceStrings.GetString(17520));
            }
        }
        // The neighbour is the origin of the first incoming link, or else the destination of the
        // first outgoing link. A node with no links returns false before anything is changed.
        if (node.InLinks.Count > 0)
        {
            neighbour = node.InLinks[0].Origin;
        }
        else if (node.OutLinks.Count > 0)
        {
            neighbour = node.OutLinks[0].Destination;
        }
        else
            return false;
        // Turns integer lane traits into Lane2 objects. For example, with three lanes, a trait of
        // 2 becomes laneList[2], while 3, or any other value that is not a Lane2, returns false.
        // Nodes converted earlier in the loop keep their new traits.
        foreach (LayoutNode laneNode in graph.Nodes)
        {
            lookupResult = laneNode.Traits[FlowLayoutTraits.Lane];
            if (lookupResult != null && !(lookupResult is Lane2))
            {
                if (lookupResult is int && (int)lookupResult < Lanes.Count)
                {
                    laneNode.Traits[FlowLayoutTraits.Lane] = laneList[(int)lookupResult];
                }
                else
                {
                    return false;
                }
            }
        }
        // A fresh group, kept only when the neighbour's runtime data holds something other than a
        // NodeGroup.
        NodeGroup n = new NodeGroup();
        LayoutNode b = neighbour;
        // If the neighbour already belongs to a group, that group is reused and the rebuild in the
        // else branch is skipped.
        if (NodeDataHelper.TryGetRuntimeData(b, ResourceStrings.GetString(17533), out lookupResult))
        {
            if (lookupResult is NodeGroup)
            {
                n = lookupResult as NodeGroup;
            }
        }
        else
        {
            // kyn runs on every node except the one being added. Rules are then initialised again
            // before preferredRules is checked.
            foreach (LayoutNode nd in iGraph.Nodes)
            {
                if (!ReferenceEquals(nd, node))
                {
                    kyn(nd);
                }
            }
            InitializeRules();
            // Without preferred rules, the rule list must name at least one logic that has its own
            // layout rule. For example, if the list holds "A" and "B" and only "B" has a rule, the
            // count is 1 and work continues. An empty list or a count of 0 returns false.
            if (preferredRules == PreferredRules.NotSpecified)
            {
                ArrayList allLogic = new ArrayList();
                if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17514), out lookupResult))
                {
                    allLogic.AddRange(((lookupResult as ArrayList)));
                }
                if (allLogic.Count <= 0)
                    return false;
                int PossNodeLogicInFlowLayoutRules = 0;
                foreach (string logicname in allLogic)
                {
                    if (layoutOptions.FlowLayoutRules.GetLayoutRule(logicname, out lookupResult))
                    {
                        PossNodeLogicInFlowLayoutRules++;
                    }
                }
                if (PossNodeLogicInFlowLayoutRules == 0)
                    return false;
            }
            // Refills collectedNodes. Every node is taken when no preferred rules are set.
            // Otherwise only nodes whose LogicID (empty when missing) is in PossibleNodeLogic are
            // taken.
            Nodes.Clear();
            foreach (object o in graph.Nodes.lny())
            {
                string logicID = "";
                if (((LayoutNode)o).Traits.Contains(FlowLayoutTraits.LogicID))
                {
                    logicID = ((LayoutNode)o).Traits[FlowLayoutTraits.LogicID].ToString();
                }
                if (PossibleNodeLogic.Contains(logicID) || preferredRules == PreferredRules.NotSpecified)
                {
                    collectedNodes.Add(o);
                }

            }
            // ArrangeNodes positions the nodes first, so the lane intersection test below sees
            // their new bounds.
            ArrangeNodes(iGraph, false);
            ArrayList NodesCopy = (ArrayList)Nodes.Clone();
            // Without lanes no group can be tied to a lane, so the method stops here.
            if (laneList == null || laneList.Count <= 0)
                return false;
            //Loading laned nodes
            foreach (Lane2 lane in laneList)
            {
                // A node is added to every lane whose bounds meet its layout bounds. A node that
                // touches two lanes sits in both LaneNodes lists, but its trait keeps the later
                // lane. The Contains check stops repeat calls from adding a node twice.
                foreach (LayoutNode nd1 in NodesCopy)
                {
                    Rect LaneBounds;
                    LaneBounds = LayoutExtensions.GetItemBounds(lane);

                    if (LaneBounds.IntersectsWith(LayoutExtensions.GetLayoutBounds(nd1)))
                    {
                        nd1.Traits[FlowLayoutTraits.Lane] = lane;
                        if (!lane.LaneNodes.Contains(nd1))
                        {
                            lane.LaneNodes.Add(nd1);
                        }
                    }
                }
            }
            // Reads the neighbour's group again after the rebuild. A value that is not a NodeGroup
            // returns false. If nothing is found, n stays the fresh group.
            if (NodeDataHelper.TryGetRuntimeData(b, ResourceStrings.GetString(17533), out lookupResult))
            {
                if (lookupResult is NodeGroup)
                {
                    n = lookupResult as NodeGroup;
                }
                else
                {
                    return false;
                }
            }
        }

        // The size before the change, used later to work out how much the group grew.
        double ori_width = n.Bounds.Width;
        double ori_height = n.Bounds.Height;
        // The node joins the group, and its runtime data points back to the group so later calls
        // find it.
        n.Nodes.Add(node);
        NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(17533), n);
        // olNodes starts as the group's nodes and is passed to kzp with the end nodes. Every node
        // left in it is then marked with export format 1 under a resource-string key.
        ArrayList olNodes = new ArrayList();
        olNodes.AddRange(n.Nodes);
        kzp(n.EndGroupNodes, olNodes);
        foreach (object cN in olNodes)
        {
            NodeDataHelper.SetRuntimeData((LayoutNode)cN, ResourceStrings.GetString(17538), (ExportFormat)1);
        }
        // A snapshot of the groups. Groups that kzo reports are removed from it below, so the
        // shift lists built later leave them out.
        ArrayList graphGroups_Exist = (ArrayList)GraphGroups.Clone();
        NodeGroup n1 = n;
        // The group is placed from its start node's top-left corner, so a group without a start
        // node cannot be laid out.
        if (n1.StartGroupNode == null)
            return false;
        n1.Nodes.Sort(new OrientationComparer2(orientation));
        PlaceGroup(n1, LayoutExtensions.GetLayoutBounds(n1.StartGroupNode).X, LayoutExtensions.GetLayoutBounds(n1.StartGroupNode).Y);
        ArrayList n_nodes = new ArrayList();
        n_nodes.AddRange(n1.Nodes);
        ArrayList end_nodes = n1.EndGroupNodes;
        ArrayList groupClone = new ArrayList();
        // kzo returns a list whose entries are used as NodeGroup objects below.
        groupClone = kzo(n1, end_nodes, orientation, groupClone);
        // With node rules, the groups are walked from last to first. Within each group, the nodes
        // are walked in chain order. For each node, the set gathered for it is pushed along the
        // flow direction until it clears the set gathered for the previous node, keeping the
        // configured gap.
        if (preferredRules == PreferredRules.NodeRules)
        {
            for (int c = groupClone.Count - 1; c >= 0; c--)
            {
                ArrayList preceding_nodes = new ArrayList();
                ArrayList checked_nodes = new ArrayList();
                NodeGroup current_group = (NodeGroup)groupClone[c];
                ArrayList orderedGroupNodes = OrderGroupNodes(current_group);
                foreach (LayoutNode nd in orderedGroupNodes)
                {
                    // preceding_nodes takes over the previous node's list itself, not a copy, so
                    // the removals below change that old list.
                    preceding_nodes = checked_nodes;
                    checked_nodes = GroupBoundsHelper.lfb(nd);
                    ArrayList current_group_end = GroupBoundsHelper.lev(checked_nodes, current_group.EndGroupNodes);
                    checked_nodes = kzp(current_group_end, checked_nodes);
                    checked_nodes = CollectionUtilities.RemoveDuplicates(checked_nodes);
                    // The copy is taken before nodes with pending layout are removed, so those
                    // nodes still move with the set, but they do not count toward its bounds.
                    ArrayList current_group_cnodes = (ArrayList)checked_nodes.Clone();
                    // Each node that lev returns for the current and preceding lists is dropped
                    // from preceding_nodes before its bounds are measured.
                    foreach (LayoutNode pn in GroupBoundsHelper.lev(checked_nodes, preceding_nodes))
                    {
                        preceding_nodes.Remove(pn);
                    }
                    checked_nodes = RemoveFixedNodes(checked_nodes);
                    Rect cb = GroupBoundsHelper.lff(checked_nodes);
                    Rect pb = GroupBoundsHelper.lff(preceding_nodes);
                    // The offset stays 0 when the preceding set is empty (width or height not
                    // positive) or when the sets do not overlap on the flow axis.
                    double offset = 0;
                    if (orientation == SimpleOrientation.LeftToRight)
                    {
                        // Example: with pb.Right = 300, cb.X = 250 and a HorizontalNodeDistance of
                        // 40, the offset is 90, so cb.X moves to 340, which is 40 past the
                        // preceding set.
                        if (!(pb.Width <= 0 || pb.Right <= cb.X))
                        {
                            offset = System.Math.Abs(pb.Right - cb.X);
                            offset = offset + layoutOptions.HorizontalNodeDistance;
                            foreach (LayoutNode gb_node in current_group_cnodes)
                            {
                                LayoutNode gn = gb_node;
                                // A new Rect is built with the same size and only X moved.
                                LayoutExtensions.SetLayoutBounds(gn, new Rect(LayoutExtensions.GetLayoutBounds(gb_node).X + offset, LayoutExtensions.GetLayoutBounds(gb_node).Y, LayoutExtensions.GetLayoutBounds(gb_node).Width, LayoutExtensions.GetLayoutBounds(gb_node).Height));

                            }
                        }
                    }
                    else if (orientation == SimpleOrientation.TopToBottom)
                    {
                        // The same rule along Y, using VerticalGroupOffset as the gap.
                        if (!(pb.Height <= 0 || pb.Bottom <= cb.Y))
                        {
                            offset = System.Math.Abs(pb.Bottom - cb.Y);
                            offset = offset + layoutOptions.VerticalGroupOffset;
                            foreach (LayoutNode gb_node in current_group_cnodes)
                            {
                                LayoutNode gn = gb_node;
                                LayoutExtensions.SetLayoutBounds(gn, new Rect(LayoutExtensions.GetLayoutBounds(gb_node).X, LayoutExtensions.GetLayoutBounds(gb_node).Y + offset, LayoutExtensions.GetLayoutBounds(gb_node).Width, LayoutExtensions.GetLayoutBounds(gb_node).Height));

                            }
                        }
                    }
                    else if (orientation == SimpleOrientation.RightToLeft)
                    {
                        // Mirrored for right-to-left. Example: with pb.Left = 100, cb.Right = 150
                        // and a distance of 40, the offset is 90, so cb.Right moves to 60, which
                        // is 40 left of pb.Left.
                        if (!(pb.Width <= 0 || pb.Left >= cb.Right))
                        {
                            offset = System.Math.Abs(pb.Left - cb.Right);
                            offset = offset + layoutOptions.HorizontalNodeDistance;
                            foreach (LayoutNode gb_node in current_group_cnodes)
                            {
                                LayoutNode gn = gb_node;
                                LayoutExtensions.SetLayoutBounds(gn, new Rect(LayoutExtensions.GetLayoutBounds(gb_node).X - offset, LayoutExtensions.GetLayoutBounds(gb_node).Y, LayoutExtensions.GetLayoutBounds(gb_node).Width, LayoutExtensions.GetLayoutBounds(gb_node).Height));

                            }

                        }
                    }
                    else if (orientation == SimpleOrientation.BottomToTop)
                    {
                        // Mirrored along Y for bottom-to-top. The set moves up by the overlap plus
                        // VerticalGroupOffset.
                        if (!(pb.Height <= 0 || pb.Top >= cb.Bottom))
                        {
                            offset = System.Math.Abs(pb.Top - cb.Bottom);
                            offset = offset + layoutOptions.VerticalGroupOffset;
                            foreach (LayoutNode gb_node in current_group_cnodes)
                            {
                                LayoutNode gn = gb_node;
                                LayoutExtensions.SetLayoutBounds(gn, new Rect(LayoutExtensions.GetLayoutBounds(gb_node).X, LayoutExtensions.GetLayoutBounds(gb_node).Y - offset, LayoutExtensions.GetLayoutBounds(gb_node).Width, LayoutExtensions.GetLayoutBounds(gb_node).Height));

                            }
                        }
                    }

                }
            }
        }
        // The nodes are sorted again after the shifts, then lane spacing is applied across the
        // group's nodes.
        n1.Nodes.Sort(new MixedBoundsComparer());
        FlowLaneArranger p = new FlowLaneArranger(this.excludedLogicId, this.orientation);
        p.ApplyLaneSpacing(n1.Nodes, layoutOptions.HorizontalNodeDistance);

        // Groups from kzo that were in the snapshot add their nodes to n_nodes and leave the
        // snapshot, so they are never shifted as before or after groups.
        foreach (NodeGroup gr in groupClone)
        {
            if (graphGroups_Exist.Contains(gr))
            {
                n_nodes.AddRange((gr.Nodes));
                graphGroups_Exist.Remove(gr);
            }

        }
        // Lane traits were made into Lane2 objects earlier. A node still without a Lane2 here ends
        // the method with false.
        Lane2 nLane = new Lane2();
        lookupResult = node.Traits[FlowLayoutTraits.Lane];
        if (lookupResult != null)
        {
            if (lookupResult is Lane2)
            {
                nLane = lookupResult as Lane2;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        // With node rules, only the cross-flow direction is compacted: rows for horizontal flows
        // and columns for vertical ones. Otherwise both are compacted.
        p = new FlowLaneArranger(nLane.LaneNodes, excludedLogicId, orientation);
        if (preferredRules == PreferredRules.NodeRules)
        {
            if (orientation == SimpleOrientation.LeftToRight || orientation == SimpleOrientation.RightToLeft)
            {
                p.CompactRows(layoutOptions.VerticalNodeDistance);
            }
            else
            {
                p.CompactColumns(layoutOptions.HorizontalNodeDistance);
            }
        }
        else
        {
            p.CompactRows(layoutOptions.VerticalNodeDistance);
            p.CompactColumns(layoutOptions.HorizontalNodeDistance);
        }
        // The group's growth as n.Bounds now reports it. For example, a width going from 200 to
        // 260 gives an nwidth of 60.
        double nwidth = n.Bounds.Width - ori_width;
        double nheight = n.Bounds.Height - ori_height;
        // After groups are those listed later than n in GraphGroups whose start node is in the
        // lane of n's start node, except groups that start at one of n's end nodes. If n is not in
        // GraphGroups, this list stays empty.
        int disGraph_index = GraphGroups.IndexOf(n);
        ArrayList disGraph_After = new ArrayList();
        ArrayList disGraph_Before = new ArrayList();
        Lane2 cNLane = GetLane(n.StartGroupNode);
        if (disGraph_index >= 0)
        {
            for (int i = 0; i < graphGroups_Exist.Count; i++)
            {
                if (GraphGroups.IndexOf(graphGroups_Exist[i]) > disGraph_index && IsInLane(cNLane, (graphGroups_Exist[i] as NodeGroup).StartGroupNode))
                {
                    if (!n.EndGroupNodes.Contains((graphGroups_Exist[i] as NodeGroup).StartGroupNode))
                    {
                        disGraph_After.Add(graphGroups_Exist[i]);
                    }
                }
            }
        }
        // Before groups are other groups in the same lane whose top lies below the neighbour's
        // bottom, except groups that list n's start node among their end nodes.
        for (int i = 0; i < graphGroups_Exist.Count; i++)
        {
            if (!(graphGroups_Exist[i] as NodeGroup).EndGroupNodes.Contains(n.StartGroupNode))
            {
                if (!ReferenceEquals(graphGroups_Exist[i] as NodeGroup, n))
                {
                    if (IsInLane(cNLane, (graphGroups_Exist[i] as NodeGroup).StartGroupNode))
                    {
                        if ((graphGroups_Exist[i] as NodeGroup).Bounds.Y > LayoutExtensions.GetLayoutBounds(neighbour).Bottom)
                        {
                            disGraph_Before.Add(graphGroups_Exist[i]);
                        }
                    }
                }
            }
        }
        // Every link in the graph is reset to a straight two-point route between the aligned
        // positions of its ends. Any bends are dropped until Layout routes the links again.
        for (int lin = 0; lin < graph.Links.Count; lin++)
        {
            ArrayList p1 = new ArrayList();
            IDiagramLink link11 = graph.Links[lin];
            p1.Add(new Point(LayoutExtensions.GetAlignedPosition(link11.Origin).X, (LayoutExtensions.GetAlignedPosition(link11.Origin).Y)));
            p1.Add(new Point(LayoutExtensions.GetAlignedPosition(link11.Destination).X, (LayoutExtensions.GetAlignedPosition(link11.Destination).Y)));
            link11.SetRoutePoints(p1);
        }
        // Later groups move right by the width growth, and lower groups move down by the height
        // growth. For example, an nwidth of 60 moves every after group 60 to the right.
        if (groupLoading)
        {
            OffsetGroupNodes(disGraph_After, nwidth, 0);
            OffsetGroupNodes(disGraph_Before, 0, nheight);
        }
        return true;
    }
    /// <summary>
    /// Removes nodes with a pending layout from the given list itself and returns that same list.
    /// They are gathered first because removing from an ArrayList while enumerating it throws.
    /// </summary>
    private ArrayList RemoveFixedNodes(ArrayList nodes)
    {
        ArrayList wrongBounds = new ArrayList();
        foreach (LayoutNode nd in nodes)
        {
            if (LayoutExtensions.HasPendingLayout(nd))
            {
                wrongBounds.Add(nd);
            }
        }
        foreach (LayoutNode nd in wrongBounds)
        {
            nodes.Remove(nd);
        }
        return nodes;
    }

    /// <summary>
    /// Works like RemoveFixedNodes, but also hands back the removed nodes in w_bounds.
    /// </summary>
    private ArrayList RemoveFixedNodesOut(ArrayList nodes, out ArrayList w_bounds)
    {
        w_bounds = new ArrayList();
        foreach (LayoutNode nd in nodes)
        {
            if (LayoutExtensions.HasPendingLayout(nd))
            {
                w_bounds.Add(nd);
            }
        }
        foreach (LayoutNode nd in w_bounds)
        {
            nodes.Remove(nd);
        }
        return nodes;
    }


    /// <summary>
    /// The parameter named graph hides the field of the same name. Every entry must be a NodeGroup,
    /// or the cast throws.
    /// </summary>
    private void OffsetGroupNodes(ArrayList graph, double xOffset, double yOffset)
    {
        foreach (object gb in graph)
        {
            foreach (LayoutNode nd in ((NodeGroup)gb).Nodes)
            {
                Rect b = LayoutExtensions.GetLayoutBounds(nd);
                b.Offset(xOffset, yOffset);
                LayoutExtensions.SetLayoutBounds(nd, b);
            }
        }
    }
    /// <summary>
    /// Compares lanes by reference. A node with no lane trait gets a fresh Lane2 that matches no
    /// other lane. A trait that is not a Lane2 becomes null, which matches only a null lane
    /// argument.
    /// </summary>
    private bool IsInLane(Lane2 lane, LayoutNode node)
    {
        Lane2 node_lane = new Lane2();
        if (node.Traits.Contains(FlowLayoutTraits.Lane))
        {
            node_lane = node.Traits[FlowLayoutTraits.Lane] as Lane2;
        }
        return ReferenceEquals(node_lane, lane);
    }
    /// <summary>
    /// A node without a lane trait gets a new Lane2 that is not in laneList.
    /// </summary>
    private Lane2 GetLane(LayoutNode node)
    {
        Lane2 node_lane = new Lane2();
        if (node.Traits.Contains(FlowLayoutTraits.Lane))
        {
            node_lane = node.Traits[FlowLayoutTraits.Lane] as Lane2;
        }
        return node_lane;
    }


    /// <summary>
    /// Moves each node's layout bounds by the same amounts.
    /// </summary>
    private void OffsetNodes(ArrayList nodes, double offsetX, double offsetY)
    {

        foreach (LayoutNode nd in nodes)
        {
            Rect b = LayoutExtensions.GetLayoutBounds(nd);
            b.Offset(offsetX, offsetY);
            LayoutExtensions.SetLayoutBounds(nd, b);
        }
    }
    /// <summary>
    /// The single threshold is compared with X for Horizontal and with Y for Vertical, and a node
    /// equal to it is included. Any other orientation gives an empty list.
    /// </summary>
    private ArrayList SelectNodesBeyond(ArrayList Nodes, double y, Orientation2 o)
    {
        ArrayList lN = new ArrayList();
        if (o == Orientation2.Horizontal)
        {
            foreach (LayoutNode nd in Nodes)
            {
                Rect r1 = LayoutExtensions.GetLayoutBounds(nd);
                if (r1.X >= y)
                {
                    lN.Add(nd);
                }
            }
        }
        else if (o == Orientation2.Vertical)
        {
            foreach (LayoutNode nd in Nodes)
            {
                Rect r1 = LayoutExtensions.GetLayoutBounds(nd);
                if (r1.Y >= y)
                {
                    lN.Add(nd);
                }
            }
        }
        return lN;
    }
    /// <summary>
    /// Keeps, in group order, the nodes for which IsInLinkedGroup is true.
    /// </summary>
    private ArrayList GetNodesWithRule(NodeGroup GP)
    {
        ArrayList Ns = new ArrayList();
        foreach (LayoutNode nd in GP.Nodes)
        {
            if (IsInLinkedGroup(nd, GP))
            {
                Ns.Add(nd);
            }
        }
        return Ns;
    }
    /// <summary>
    /// Builds a chain from the group's start node. Each step asks FindNextInChain for the next node
    /// among the linked-group nodes. For example, with start A, where A leads to B and B leads to
    /// C, the result is [A, B, C].
    /// </summary>
    private ArrayList OrderGroupNodes(NodeGroup GP)
    {
        ArrayList Ns = new ArrayList();
        foreach (LayoutNode nd in GP.Nodes)
        {
            if (IsInLinkedGroup(nd, GP))
            {
                Ns.Add(nd);
            }
        }
        int count = Ns.Count;
        ArrayList cPath = new ArrayList();
        LayoutNode Start = GP.StartGroupNode;
        // The count bounds the walk to the number of candidates, so a chain that cycles still
        // ends. The walk also stops when FindNextInChain returns the current node.
        while (count > 0)
        {
            Start.Traits[FlowLayoutTraits.LogicID].ToString();
            LayoutNode sn = FindNextInChain(Start, Ns);
            if (sn == Start)
            {
                break;
            }
            Ns.Remove(sn);
            count--;
            Start = sn;
            cPath.Add(sn);
        }
        // The start node is always first, even when no step was taken, and the result has
        // duplicates removed.
        if (cPath.Count == 0)
        {
            cPath.Add(GP.StartGroupNode);
        }
        else
        {
            if (!cPath.Contains(GP.StartGroupNode))
            {
                cPath.Insert(0, GP.StartGroupNode);
            }
        }
        cPath = CollectionUtilities.RemoveDuplicates(cPath);
        return cPath;
    }


    /// <summary>
    /// Sets the lane's bounds to the box around its nodes plus the offsets. labelcheck becomes true
    /// once any node's LogicID is in the rule list. The box starts from the first node, so an empty
    /// lane is measured from 0.
    /// </summary>
    private void UpdateLaneBounds(Lane2 lane, out bool labelcheck)
    {
        labelcheck = false;
        double bottom = 0;
        double right = 0;
        double top = 0;
        double left = 0;
        if (lane.LaneNodes.Count > 0)
        {
            bottom = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).Bottom;
            right = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).Right;
            top = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).Y;
            left = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).X;
        }
        ArrayList logicRules = new ArrayList();
        // Only an ArrayList result is used. Anything else leaves the rule list empty, so
        // labelcheck stays false.
        layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17546), out lookupResult);
        if (lookupResult is ArrayList)
        {
            logicRules = (ArrayList)lookupResult;
        }
        foreach (LayoutNode nd in lane.LaneNodes)
        {
            string logicID = nd.Traits[FlowLayoutTraits.LogicID].ToString();
            if (LayoutExtensions.GetLayoutBounds(nd).Right > right)
            {
                right = LayoutExtensions.GetLayoutBounds(nd).Right;
            }
            if (LayoutExtensions.GetLayoutBounds(nd).Bottom > bottom)
            {
                bottom = LayoutExtensions.GetLayoutBounds(nd).Bottom;
            }
            if (LayoutExtensions.GetLayoutBounds(nd).Left < left)
            {
                left = LayoutExtensions.GetLayoutBounds(nd).Left;
            }
            if (LayoutExtensions.GetLayoutBounds(nd).Top < top)
            {
                top = LayoutExtensions.GetLayoutBounds(nd).Top;
            }
            if (labelcheck == false)
            {
                if (logicRules.Contains(logicID))
                {
                    labelcheck = true;
                }
            }
        }
        // With a sub-node rule, the margin is the larger of (VerticalGroupOffset - 2 * LevelOffset
        // + LaneDistance) and LevelOffset. For example, 60 - 20 + 20 = 60 against 10 gives 60.
        double offset_margin = layoutOptions.LevelOffset;
        if (lane.HasSubNodeRule)
        {
            offset_margin = System.Math.Max(layoutOptions.VerticalGroupOffset - 2 * layoutOptions.LevelOffset + layoutOptions.LaneDistance, offset_margin);
        }
        // Example: nodes from 100 to 180, LaneOffsetY 5, margin 10 and MinLaneHight 50 give a
        // height of max(50, 80 + 10 + 10) = 100 and a top edge of 100 - 10 - 5 = 85. The margin is
        // added only above the nodes and to the right of them.
        double laneHeight = System.Math.Max(layoutOptions.MinLaneHight, System.Math.Abs(bottom - top) + 2 * layoutOptions.LaneOffsetY + offset_margin);
        Rect a = new Rect((left - layoutOptions.LaneOffsetX), (top - offset_margin - layoutOptions.LaneOffsetY), System.Math.Abs(right - left) + 2 * layoutOptions.LaneOffsetX + offset_margin, laneHeight);
        lane.Bounds = a;
    }
    /// <summary>
    /// Reads the orientation rule: a value that is not a SimpleOrientation falls back to
    /// LeftToRight, and a missing rule leaves the orientation as it was. The StandardLinkBend rule,
    /// true by default, picks per-link routing over LayoutLinks.
    /// </summary>
    public void Layout(bool freshRouting)
    {
        if (freshRouting)
        {
            InitializeRules();
        }
        if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17587), out lookupResult))
        {
            if (lookupResult is SimpleOrientation)
            {
                orientation = (SimpleOrientation)lookupResult;
            }
            else
            {
                orientation = SimpleOrientation.LeftToRight;
            }
        }
        bool wRuleStander = true;
        if (layoutOptions.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.StandardLinkBend, out lookupResult))
        {
            wRuleStander = (bool)lookupResult;
        }
        if (wRuleStander)
        {
            ApplyLinkRouting(null, freshRouting, iGraph.Links);
        }
        else
        {
            LayoutLinks(freshRouting);
        }
    }
    /// <summary>
    /// When no router is passed in, one is built over the whole graph and given the flow layout
    /// rules. Only then does this method advance progress.
    /// </summary>
    private void ApplyLinkRouting(LinkRouter3 linkRouter, bool freshrouting, GroupList links)
    {
        bool newRouter = false;
        if (linkRouter == null)
        {
            newRouter = true;
            linkRouter = new LinkRouter3(iGraph, excludedLogicId, orientation);
            TensorGraph = linkRouter.lfy;
            linkRouter.lga = layoutOptions.FlowLayoutRules;
        }
        linkRouter.lga.AddLayoutRule(ResourceStrings.GetString(17578), true);
        // linkOrder is set outside the loop and changes only when a link's LogicID has a rule, so
        // a link without one keeps the order set by the last earlier link that had one.
        OrderDirection linkOrder = OrderDirection.NotSpecified;
        // The remaining progress steps are spread evenly over the graph's links. For example, 60
        // steps left and 30 links give 2.0 per link, while 120 links give 0.5.
        int dif = progressTotal - currentStep;
        int increment = 0;
        double percent = (double)dif / iGraph.Links.Count;
        double accumulated = 0;
        foreach (IDiagramLink link in links)
        {
            ArrayList points;

            points = new ArrayList();
            points.Add(LayoutExtensions.GetAlignedPosition(link.Origin));
            points.Add(LayoutExtensions.GetAlignedPosition(link.Destination));
            SlopeCalculator.SlopeOfArrayListPoints(points);
            // Links whose runtime data holds the resource-string key are first passed to lhj with
            // their two end points.
            if (link.RuntimeData.Contains(ResourceStrings.GetString(17621)))
            {
                linkRouter.lhj(link, points);
            }
            if (link.Traits.Contains(FlowLayoutTraits.LogicID))
            {
                if (layoutOptions.FlowLayoutRules.GetLayoutRule(link.Traits[FlowLayoutTraits.LogicID].ToString(), out lookupResult))
                    linkOrder = (OrderDirection)lookupResult;
            }

            // Horizontal flows. If either end's LogicID is in candidateLogicIds, group membership
            // can pick a dedicated route. Otherwise only alignment and the excluded logic decide.
            if ((orientation == SimpleOrientation.LeftToRight) || orientation == SimpleOrientation.RightToLeft)
            {
                // Ends without a LogicID get a resource-string name in its place.
                string o_l = ResourceStrings.GetString(17607);
                string d_l = ResourceStrings.GetString(17607);
                if ((lookupResult = link.Origin.Traits[FlowLayoutTraits.LogicID]) != null)
                {
                    o_l = lookupResult.ToString();
                }
                if ((lookupResult = link.Destination.Traits[FlowLayoutTraits.LogicID]) != null)
                {
                    d_l = lookupResult.ToString();
                }
                if (candidateLogicIds.Contains(o_l) || candidateLogicIds.Contains(d_l))
                {
                    LayoutNode fromN, toN;
                    // fromN is the end with the smaller aligned X. On a tie, it is the
                    // destination.
                    if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X)
                    {
                        fromN = link.Origin;
                        toN = link.Destination;
                    }
                    else
                    {
                        toN = link.Origin;
                        fromN = link.Destination;
                    }
                    NodeGroup src, de;
                    // src is the group of the candidate end and de the group of the other end. If
                    // reading runtime data throws, both are null and the link is not treated as
                    // crossing groups.
                    if (candidateLogicIds.Contains(o_l))
                    {
                        try
                        {
                            src = link.Origin.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                            de = link.Destination.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                        }
                        catch
                        {
                            src = null;
                            de = null;
                        }
                    }
                    else
                    {
                        try
                        {
                            src = link.Destination.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                            de = link.Origin.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                        }
                        catch
                        {
                            src = null;
                            de = null;
                        }
                    }
                    LinkedToOtherProcessGroup ltpf = LinkedToOtherProcessGroup.No;
                    LinkedToOtherProcessGroup ltpt = LinkedToOtherProcessGroup.No;
                    if (NodeDataHelper.TryGetRuntimeData(fromN, ResourceStrings.GetString(17648), out lookupResult))
                    {
                        ltpt = (LinkedToOtherProcessGroup)lookupResult;
                    }
                    if (NodeDataHelper.TryGetRuntimeData(toN, ResourceStrings.GetString(17648), out lookupResult))
                    {
                        ltpf = (LinkedToOtherProcessGroup)lookupResult;
                    }
                    bool crossGroups = false;
                    // The link crosses groups only when both ends are in the same group, neither
                    // end is that group's start node, and the two ends carry different
                    // LinkedToOtherProcessGroup values.
                    if ((src != null) && (de != null) && src.StartGroupNode != fromN && src.StartGroupNode != toN && ltpf != ltpt && ReferenceEquals(src, de))
                    {
                        crossGroups = true;
                    }
                    if (crossGroups)
                    {
                        // lgb is used when the origin is the candidate end, lgi when only the
                        // destination is.
                        if (candidateLogicIds.Contains(o_l))
                        {
                            linkRouter.lgb(link, null);
                        }
                        else if (candidateLogicIds.Contains(d_l))
                        {

                            linkRouter.lgi(link, null);
                        }
                    }
                    else
                    {
                        // Counts as level when the Y gap is under half the smaller width. For
                        // example, widths of 80 and 100 give a limit of 40, so a gap of 30 uses
                        // lgq. Next, an X gap under half the smaller height uses lgr. Otherwise,
                        // links with the excluded LogicID use lge and all others use lgd.
                        if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).Y - LayoutExtensions.GetAlignedPosition(link.Destination).Y) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Width, LayoutExtensions.GetLayoutBounds(link.Destination).Width) / 2)
                        {
                            linkRouter.lgq(link, layoutOptions.VerticalGroupOffset / 4);
                        }
                        else if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).X - LayoutExtensions.GetAlignedPosition(link.Destination).X) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Height, LayoutExtensions.GetLayoutBounds(link.Destination).Height) / 2)
                        {
                            linkRouter.lgr(link, layoutOptions.HorizontalGroupOffset / 4);
                        }
                        else if ((lookupResult = link.Traits[FlowLayoutTraits.LogicID]) != null && lookupResult.ToString() == excludedLogicId)
                        {
                            linkRouter.lge(link, null, linkOrder);
                        }
                        else
                        {
                            linkRouter.lgd(link, null, linkOrder);
                        }
                    }

                }
                else
                {
                    // The same alignment rules as in the candidate branch, applied to links whose
                    // ends have no candidate logic.
                    if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).Y - LayoutExtensions.GetAlignedPosition(link.Destination).Y) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Width, LayoutExtensions.GetLayoutBounds(link.Destination).Width) / 2)
                    {
                        linkRouter.lgq(link, layoutOptions.VerticalGroupOffset / 4);
                    }
                    else if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).X - LayoutExtensions.GetAlignedPosition(link.Destination).X) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Height, LayoutExtensions.GetLayoutBounds(link.Destination).Height) / 2)
                    {
                        linkRouter.lgr(link, layoutOptions.HorizontalGroupOffset / 4);
                    }
                    else if ((lookupResult = link.Traits[FlowLayoutTraits.LogicID]) != null && lookupResult.ToString() == excludedLogicId)
                    {
                        linkRouter.lge(link, null, linkOrder);
                    }
                    else
                    {
                        linkRouter.lgd(link, null, linkOrder);
                    }
                }
            }
            // Vertical flows. The X test comes before the Y test, lgc and lgf handle links that
            // cross groups, and lgd and lge swap roles compared with horizontal flows.
            if (orientation == SimpleOrientation.TopToBottom || orientation == SimpleOrientation.BottomToTop)
            {
                string o_l = ResourceStrings.GetString(17607);
                string d_l = ResourceStrings.GetString(17607);
                if ((lookupResult = link.Origin.Traits[FlowLayoutTraits.LogicID]) != null)
                {
                    o_l = lookupResult.ToString();
                }
                if ((lookupResult = link.Destination.Traits[FlowLayoutTraits.LogicID]) != null)
                {
                    d_l = lookupResult.ToString();
                }
                if (candidateLogicIds.Contains(o_l) || candidateLogicIds.Contains(d_l))
                {
                    LayoutNode fromN, toN;
                    // fromN is still chosen by the smaller aligned X, as in the horizontal branch.
                    if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X)
                    {
                        fromN = link.Origin;
                        toN = link.Destination;
                    }
                    else
                    {
                        toN = link.Origin;
                        fromN = link.Destination;
                    }
                    NodeGroup src, de;
                    if (candidateLogicIds.Contains(o_l))
                    {
                        try
                        {
                            src = link.Origin.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                            de = link.Destination.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                        }
                        catch
                        {
                            src = null;
                            de = null;
                        }
                    }
                    else
                    {
                        try
                        {
                            src = link.Destination.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                            de = link.Origin.RuntimeData[ResourceStrings.GetString(17611)] as NodeGroup;
                        }
                        catch
                        {
                            src = null;
                            de = null;
                        }
                    }
                    LinkedToOtherProcessGroup ltpf = LinkedToOtherProcessGroup.No;
                    LinkedToOtherProcessGroup ltpt = LinkedToOtherProcessGroup.No;
                    if (NodeDataHelper.TryGetRuntimeData(fromN, ResourceStrings.GetString(17648), out lookupResult))
                    {
                        ltpt = (LinkedToOtherProcessGroup)lookupResult;
                    }
                    if (NodeDataHelper.TryGetRuntimeData(toN, ResourceStrings.GetString(17648), out lookupResult))
                    {
                        ltpf = (LinkedToOtherProcessGroup)lookupResult;
                    }
                    bool crossGroups = false;
                    if (de != null && src != null && src.StartGroupNode != fromN && src.StartGroupNode != toN && ltpf != ltpt && ReferenceEquals(src, de))
                    {
                        crossGroups = true;
                    }
                    if (crossGroups)
                    {
                        if (candidateLogicIds.Contains(o_l))
                        {
                            linkRouter.lgc(link, null);
                        }
                        else if (candidateLogicIds.Contains(d_l))
                        {
                            linkRouter.lgf(link, null);

                        }
                    }
                    else
                    {
                        // An X gap under half the smaller height uses lgr, then a Y gap under half
                        // the smaller width uses lgq. Otherwise, excluded-logic links use lgd and
                        // all others use lge.
                        if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).X - LayoutExtensions.GetAlignedPosition(link.Destination).X) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Height, LayoutExtensions.GetLayoutBounds(link.Destination).Height) / 2)
                        {
                            linkRouter.lgr(link, layoutOptions.HorizontalGroupOffset / 4);
                        }
                        else if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).Y - LayoutExtensions.GetAlignedPosition(link.Destination).Y) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Width, LayoutExtensions.GetLayoutBounds(link.Destination).Width) / 2)
                        {
                            linkRouter.lgq(link, layoutOptions.VerticalGroupOffset / 4);
                        }
                        else if ((lookupResult = link.Traits[FlowLayoutTraits.LogicID]) != null && lookupResult.ToString() == excludedLogicId)
                        {
                            linkRouter.lgd(link, null, linkOrder);
                        }
                        else
                        {
                            linkRouter.lge(link, null, linkOrder);
                        }
                    }
                }
                else
                {
                    // The same vertical-flow alignment rules, for links without a candidate end.
                    if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).X - LayoutExtensions.GetAlignedPosition(link.Destination).X) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Height, LayoutExtensions.GetLayoutBounds(link.Destination).Height) / 2)
                    {
                        linkRouter.lgr(link, layoutOptions.HorizontalGroupOffset / 4);
                    }
                    else if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).Y - LayoutExtensions.GetAlignedPosition(link.Destination).Y) < System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Width, LayoutExtensions.GetLayoutBounds(link.Destination).Width) / 2)
                    {
                        linkRouter.lgq(link, layoutOptions.VerticalGroupOffset / 4);
                    }
                    else if ((lookupResult = link.Traits[FlowLayoutTraits.LogicID]) != null && lookupResult.ToString() == excludedLogicId)
                    {
                        linkRouter.lgd(link, null, linkOrder);
                    }
                    else
                    {
                        linkRouter.lge(link, null, linkOrder);
                    }
                }
            }
            if (newRouter)
            {
                // Each link adds its fixed share; whole steps reached are taken from the running
                // fraction.
                accumulated = accumulated + percent;
                increment = 0;
                // Example: at 0.4 per link, the running fraction goes 0.4, 0.8, 1.2. The third
                // link adds 1 step and carries 0.2 forward.
                if (accumulated >= 1)
                {
                    increment = (int)accumulated;
                    accumulated = accumulated - increment;
                }
                currentStep = currentStep + increment;
                // The callback is made only while the step count has not passed the total.
                if (progressCallback != null)
                {
                    if (currentStep <= progressTotal)
                    {
                        progressCallback(currentStep, progressTotal);
                    }
                }
            }
        }
    }
}
