/*
 * Places the flow layout's node groups one at a time. ArrangeGroups resets every lane's used size,
 * sorts the groups and repeatedly picks a pending group. It works out where that group starts from
 * a custom position, the used size of a shifting lane, or lane bounds depending on orientation,
 * places it, then places the groups that start at its end nodes depth-first through
 * PlaceSubgroups. Under node rules, node sets are pushed along the flow so consecutive sets do not
 * overlap, then lane spacing is applied. Lane UsedSize values grow as groups land and steer later
 * placement. The shared field lookupResult is overwritten by almost every lookup, so it only holds
 * a meaningful value right after the call that set it.
 */
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using System;
using System.Collections;
using System.Windows;

internal partial class FlowLayoutEngine
{
    /// <summary>
    /// Each loop pass handles one pending group and removes it and its newly placed subgroups from
    /// pending. x and y are declared outside the loop, so a group whose start node has no custom
    /// position and no shifting lane keeps the previous group's coordinates unless they are zero,
    /// apart from the lane defaults applied after the main branch.
    /// </summary>
    private void ArrangeGroups()
    {
        NodeGroup group = new NodeGroup();
        double x = 0.0;
        double y = 0.0;
        // Aligned Y of the previous group's start node; a later group in the same lane subtracts
        // its own alignment point from it so both start nodes line up.
        double lastY = 0.0;
        // previousLane is compared with the current group's lane to tell the first group in a lane
        // from a follow-on group.
        Lane2 previousLane;
        Lane2 currentLane;
        // Set once a coordinate has been decided, so the lane-based defaults applied after the
        // main branch do not overwrite it.
        bool xFixed;
        bool yFixed;
        // UsedSize accumulates the largest right and bottom edges of nodes placed in each lane
        // during this run; without the reset, shifting lanes would start after extents left over
        // from an earlier run.
        foreach (object item in this.Lanes)
        {
            ((Lane2)item).UsedSize = new Size(0.0, 0.0);
        }
        // Fresh Lane2 instances rather than null, so the comparisons and reassignments below never
        // deal with a null lane variable.
        previousLane = new Lane2();
        currentLane = new Lane2();
        // Two sorts: the priority sort decides the final order, and since ArrayList.Sort is not
        // stable the orientation order only partly survives among groups of equal priority.
        this.Groups.Sort(new OrientationComparer(this.orientation));
        this.Groups.Sort(new GroupPriorityComparer());
        // Shallow copy: pending shrinks as groups are placed while Groups keeps every group for
        // the lookup helpers such as TryGetGroupStartingAt.
        ArrayList pending = (ArrayList)this.Groups.Clone();
        while (pending.Count > 0)
        {
            xFixed = false;
            yFixed = false;
            group = this.SelectNextGroup(pending);
            // A custom position wins over every lane rule and fixes both coordinates.
            if (group.StartGroupNode.Traits.Contains(FlowLayoutTraits.CustomPosition))
            {
                Point point = (Point)group.StartGroupNode.Traits[FlowLayoutTraits.CustomPosition];
                x = point.X;
                y = point.Y;
                yFixed = true;
                xFixed = true;
            }
            else
            {
                this.lookupResult = (group.StartGroupNode.Traits[FlowLayoutTraits.Lane] as Lane2);
                // In a lane with ShiftNodes the group starts past what the lane already uses:
                // UsedSize.Width 300 and ProcessOffset 40 give x = 340. y is reset to 0 so the
                // block below recomputes it.
                if (this.lookupResult != null && (this.lookupResult as Lane2).ShiftNodes)
                {
                    Size usedSize = (this.lookupResult as Lane2).UsedSize;
                    x = usedSize.Width + this.layoutOptions.ProcessOffset;
                    xFixed = true;
                    y = 0.0;
                }

                if (y == 0.0)
                {
                    yFixed = true;
                    // Default y is the start node's current top; the lane rules below may replace
                    // it.
                    y = LayoutExtensions.GetLayoutBounds(group.StartGroupNode).Y;
                    Lane2 nodeLane = this.lookupResult as Lane2;
                    if (nodeLane != null && !nodeLane.DocLane &&
                        (this.orientation == SimpleOrientation.RightToLeft || this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.TopToBottom))
                    {
                        // The first group in a lane starts LevelOffset below the lane top, while a
                        // further group in the same lane aligns with the previous group.
                        if (previousLane != nodeLane)
                        {
                            // Example: lane Y 200 and LevelOffset 20 give y = 220.
                            y = nodeLane.Bounds.Y + this.LayoutInfo.LevelOffset;
                        }
                        else
                        {
                            // Example: lastY 250 and an alignment point Y of 15 give y = 235, so
                            // the two start nodes share an alignment line.
                            y = lastY - LayoutExtensions.GetAlignmentPoint(group.StartGroupNode).Y;
                        }
                    }
                    else if (this.orientation == SimpleOrientation.TopToBottom && !(this.lookupResult as Lane2).DocLane)
                    {
                        y = LayoutExtensions.GetItemBounds(this.lookupResult as Lane2).Bottom - this.layoutOptions.ProcessOffset - LayoutExtensions.GetLayoutBounds(group.StartGroupNode).Height;
                    }
                    else
                    {
                        // Document lanes and the remaining orientations keep the start node's own
                        // top.
                        y = LayoutExtensions.GetLayoutBounds(group.StartGroupNode).Y;
                    }
                }
                // Same scheme for x: with a non-document lane, most orientations start LevelOffset
                // inside the lane's left edge.
                if (x == 0.0)
                {
                    xFixed = true;
                    x = LayoutExtensions.GetLayoutBounds(group.StartGroupNode).X;
                    this.lookupResult = group.StartGroupNode.Traits[FlowLayoutTraits.Lane];
                    if (this.lookupResult != null && !(this.lookupResult as Lane2).DocLane &&
                        (this.orientation == SimpleOrientation.BottomToTop || this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.LeftToRight))
                    {
                        x = LayoutExtensions.GetItemBounds(this.lookupResult as Lane2).X + this.layoutOptions.LevelOffset;
                    }
                    else if (this.orientation == SimpleOrientation.RightToLeft && !(this.lookupResult as Lane2).DocLane)
                    {
                        // Right-to-left puts the node's right edge ProcessOffset inside the lane's
                        // right edge: Right 1000, ProcessOffset 40 and width 120 give x = 840.
                        x = LayoutExtensions.GetItemBounds(this.lookupResult as Lane2).Right - this.layoutOptions.ProcessOffset - LayoutExtensions.GetLayoutBounds(group.StartGroupNode).Width;
                    }
                    else
                    {
                        x = LayoutExtensions.GetLayoutBounds(group.StartGroupNode).X;
                    }
                }
            }
            // Whatever branch ran, a coordinate not yet fixed takes the lane's top for horizontal
            // flows or the lane's left for vertical flows; currentLane only changes when the start
            // node has a lane.
            if ((this.lookupResult = group.StartGroupNode.Traits[FlowLayoutTraits.Lane]) != null)
            {
                currentLane = (this.lookupResult as Lane2);
                if (!yFixed && (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft))
                {
                    y = LayoutExtensions.GetItemBounds(currentLane).Y;
                }
                if (!xFixed && (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop))
                {
                    x = LayoutExtensions.GetItemBounds(this.lookupResult as Lane2).X;
                }
            }
            // Negative sub-level distances default to a minimum of 0 and VerticalGroupOffset
            // unless the start node overrides them.
            double minDistance = 0.0;
            double defaultDistance = this.layoutOptions.VerticalGroupOffset;
            if (group.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelNegativeMinDistance))
            {
                minDistance = (double)group.StartGroupNode.Traits[FlowLayoutTraits.SubLevelNegativeMinDistance];
            }
            if (group.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelNegativeDefaultDistance))
            {
                defaultDistance = (double)group.StartGroupNode.Traits[FlowLayoutTraits.SubLevelNegativeDefaultDistance];
            }
            // The distances are written into the shared layoutOptions, so they apply to the
            // placement call below and stay until the next group overwrites them.
            LayoutExtensions.SetSubLevelNegativeDistances(this.layoutOptions, minDistance, defaultDistance);
            // minDistance and defaultDistance are not reset, so the positive set inherits the
            // negative values unless its own traits override them: a negative minimum trait of 5
            // with no positive minimum trait makes the positive minimum 5 too.
            if (group.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelPositiveMinDistance))
            {
                minDistance = (double)group.StartGroupNode.Traits[FlowLayoutTraits.SubLevelPositiveMinDistance];
            }
            if (group.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelPositiveDefaultDistance))
            {
                defaultDistance = (double)group.StartGroupNode.Traits[FlowLayoutTraits.SubLevelPositiveDefaultDistance];
            }
            LayoutExtensions.SetSubLevelPositiveDistances(this.layoutOptions, minDistance, defaultDistance);
            // Both coordinates zero, including a custom position of (0,0), hands the group to
            // StartPlacement instead of placing it at an explicit point.
            if (y == 0.0 && x == 0.0)
            {
                this.StartPlacement(group);
            }
            else
            {
                this.PlaceGroup(group, x, y);
            }
            // Collects the nodes of this group and of newly placed subgroups for the lane-usage
            // update at the end of the pass.
            ArrayList placedNodes = new ArrayList();
            placedNodes.AddRange(group.Nodes);
            ArrayList endGroupNodes = group.EndGroupNodes;
            // Removed before PlaceSubgroups runs; PlaceSubgroups appends every group it places,
            // recursively, to subgroups.
            pending.Remove(group);
            ArrayList subgroups = new ArrayList();
            subgroups = this.PlaceSubgroups(group, endGroupNodes, this.orientation, subgroups);
            // Node-rules pass: walks the group's nodes in OrderGroupNodes order and pushes each
            // node set along the flow until it clears the set before it.
            if (this.preferredRules == PreferredRules.NodeRules)
            {
                ArrayList previousNodes = new ArrayList();
                ArrayList currentNodes = new ArrayList();
                ArrayList orderedNodes = this.OrderGroupNodes(group);
                ArrayList fixedNodes = new ArrayList();
                // For each ordered node the set is the list lfb returns, plus the nodes of groups
                // starting at any of its end nodes, without duplicates. Fixed nodes are split off
                // into removedNodes so they neither move nor count in the bounds.
                foreach (LayoutNode orderedNode in orderedNodes)
                {
                    // Nodes shared by the previous and current sets are dropped from the previous
                    // set, so overlap is measured only against nodes that are not about to move.
                    previousNodes = currentNodes;
                    currentNodes = GroupBoundsHelper.lfb(orderedNode);
                    ArrayList endNodes = GroupBoundsHelper.lev(currentNodes, group.EndGroupNodes);
                    currentNodes = this.CollectSubgroupNodes(endNodes, currentNodes);
                    currentNodes = CollectionUtilities.RemoveDuplicates(currentNodes);
                    ArrayList removedNodes = new ArrayList();
                    currentNodes = this.RemoveFixedNodesOut(currentNodes, out removedNodes);
                    // Alias of currentNodes; only previousNodes is edited below, so the shifted
                    // nodes are exactly the measured ones.
                    ArrayList nodesToShift = currentNodes;
                    foreach (LayoutNode shared in GroupBoundsHelper.lev(currentNodes, previousNodes))
                    {
                        previousNodes.Remove(shared);
                    }
                    foreach (LayoutNode removed in removedNodes)
                    {
                        if (!fixedNodes.Contains(removed))
                        {
                            fixedNodes.Add(removed);
                        }
                    }
                    // lff gives the bounds of each set; a previous set with zero width or height
                    // causes no shift.
                    Rect bounds = GroupBoundsHelper.lff(currentNodes);
                    Rect previousBounds = GroupBoundsHelper.lff(previousNodes);
                    double offset = 0.0;
                    if (this.orientation == SimpleOrientation.LeftToRight)
                    {
                        // The condition makes the difference positive. Example: previous right
                        // 500, current X 460 and HorizontalNodeDistance 30 give offset 70, so the
                        // set starts at 530, 30 past the previous set.
                        if (previousBounds.Width > 0.0 && previousBounds.Right > bounds.X)
                        {
                            offset = Math.Abs(previousBounds.Right - bounds.X) + this.layoutOptions.HorizontalNodeDistance;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X + offset, nodeBounds.Y, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }

                    else if (this.orientation == SimpleOrientation.TopToBottom)
                    {
                        // Vertical flows use VerticalGroupOffset as the gap: previous bottom 400,
                        // current Y 380 and offset 25 move the set down 45.
                        if (previousBounds.Height > 0.0 && previousBounds.Bottom > bounds.Y)
                        {
                            offset = Math.Abs(previousBounds.Bottom - bounds.Y) + this.layoutOptions.VerticalGroupOffset;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X, nodeBounds.Y + offset, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }
                    else if (this.orientation == SimpleOrientation.RightToLeft)
                    {
                        // Mirrored for right-to-left: previous left 200, current right 240 and
                        // distance 30 give offset 70, moving the set left so its right edge is
                        // 170.
                        if (previousBounds.Width > 0.0 && previousBounds.Left < bounds.Right)
                        {
                            offset = Math.Abs(previousBounds.Left - bounds.Right) + this.layoutOptions.HorizontalNodeDistance;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X - offset, nodeBounds.Y, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }
                    else if (this.orientation == SimpleOrientation.BottomToTop)
                    {
                        // Bottom-to-top moves the set up until its bottom is VerticalGroupOffset
                        // above the previous set's top.
                        if (previousBounds.Height > 0.0 && previousBounds.Top < bounds.Bottom)
                        {
                            offset = Math.Abs(previousBounds.Top - bounds.Bottom) + this.layoutOptions.VerticalGroupOffset;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X, nodeBounds.Y - offset, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }
                }
                // Fixed nodes only move horizontally, so that their aligned X equals the value ley
                // derives from their cached links: target 300 and aligned X 280 give dx = 20.
                foreach (LayoutNode fixedNode in fixedNodes)
                {
                    double target = GroupBoundsHelper.ley(LayoutExtensions.GetCachedLinks(fixedNode), this.orientation);
                    double dx = target - LayoutExtensions.GetAlignedPosition(fixedNode).X;
                    Rect fixedBounds = LayoutExtensions.GetLayoutBounds(fixedNode);
                    fixedBounds.Offset(dx, 0.0);
                    LayoutExtensions.SetLayoutBounds(fixedNode, fixedBounds);
                }
                // Nodes are sorted before FlowLaneArranger spaces them within their lanes.
                group.Nodes.Sort(new MixedBoundsComparer());
                FlowLaneArranger arranger = new FlowLaneArranger(this.excludedLogicId, this.orientation);
                arranger.ApplyLaneSpacing(group.Nodes, this.layoutOptions.HorizontalNodeDistance);
                // The group joins its subgroups for GroupIntoLanes, which gets a copy of the list.
                // The group is already gone from pending, so the loop below skips it.
                if (subgroups.Count > 0)
                {
                    subgroups.Add(group);
                    arranger.GroupIntoLanes((ArrayList)subgroups.Clone(), this.Lanes, this.candidateLogicIds, this.layoutOptions.HorizontalNodeDistance);
                }
            }
            // Lane usage must reflect this group before the next group in a shifting lane reads
            // UsedSize.
            this.UpdateGroupLaneUsage(group);
            lastY = LayoutExtensions.GetAlignedPosition(group.StartGroupNode).Y;
            // Subgroups still pending are removed so they are never selected again, and their
            // nodes join the lane update; subgroups already removed in an earlier pass are
            // skipped.
            foreach (object obj in subgroups)
            {
                NodeGroup subgroup = (NodeGroup)obj;
                if (pending.Contains(subgroup))
                {
                    placedNodes.AddRange(subgroup.Nodes);
                    pending.Remove(subgroup);
                }
            }
            // Nodes of this group are counted again here, which is harmless because UsedSize only
            // keeps maxima.
            this.UpdateNodesLaneUsage(placedNodes);
            previousLane = currentLane;
        }
    }

    /// <summary>
    /// Grows each node's lane UsedSize to cover the node's right and bottom edges: UsedSize
    /// (300,200) and a node reaching right 350 and bottom 180 give (350,200). Each node must carry
    /// a Lane2 in its Lane trait, or the null lane throws.
    /// </summary>
    private void UpdateGroupLaneUsage(NodeGroup group)
    {
        foreach (object obj in group.Nodes)
        {
            LayoutNode node = (LayoutNode)obj;
            Lane2 lane = node.Traits[FlowLayoutTraits.Lane] as Lane2;
            lane.UsedSize = new Size(Math.Max(lane.UsedSize.Width, LayoutExtensions.GetLayoutBounds(node).Right), Math.Max(lane.UsedSize.Height, LayoutExtensions.GetLayoutBounds(node).Bottom));
        }
    }

    /// <summary>
    /// Same maximum update as UpdateGroupLaneUsage, for any list of nodes.
    /// </summary>
    private void UpdateNodesLaneUsage(ArrayList nodes)
    {
        foreach (object obj in nodes)
        {
            LayoutNode node = (LayoutNode)obj;
            Lane2 lane = node.Traits[FlowLayoutTraits.Lane] as Lane2;
            lane.UsedSize = new Size(Math.Max(lane.UsedSize.Width, LayoutExtensions.GetLayoutBounds(node).Right), Math.Max(lane.UsedSize.Height, LayoutExtensions.GetLayoutBounds(node).Bottom));
        }
    }

    /// <summary>
    /// Depth-first: end nodes are taken in NodeOrderComparer order, groups starting at each one in
    /// priority order, and each placed group recurses into its own end nodes. placedGroups is
    /// mutated and returned, and every recursive level runs the node-rules pass below over the
    /// whole list gathered so far.
    /// </summary>
    private ArrayList PlaceSubgroups(NodeGroup parentGroup, ArrayList endNodes, SimpleOrientation flowOrientation, ArrayList placedGroups)
    {
        NodeGroup[] startingGroups = new NodeGroup[1];
        // Maps an end node's origin item to a subgroup. Once a second end node shares an origin,
        // sharedOrigin stays true for the rest of the call and parentGroup becomes the group
        // recorded for that origin.
        Hashtable groupsByItem = new Hashtable();
        endNodes.Sort(new NodeOrderComparer());
        bool sharedOrigin = false;
        foreach (object obj in endNodes)
        {
            LayoutNode endNode = (LayoutNode)obj;
            if (this.TryGetGroupsStartingAt(endNode, out startingGroups))
            {
                for (int j = 0; j < startingGroups.Length; j++)
                {
                    NodeGroup subgroup = startingGroups[j];
                    if (NodeDataHelper.TryGetRuntimeData(endNode, DisplayMode.OriginElementType, out this.lookupResult) && this.lookupResult is LayoutItem)
                    {
                        if (!groupsByItem.Contains(this.lookupResult))
                        {
                            groupsByItem[this.lookupResult] = subgroup;
                        }
                        else
                        {
                            sharedOrigin = true;
                            parentGroup = (groupsByItem[this.lookupResult] as NodeGroup);
                        }
                    }
                    // Default position is the end node's own top-left corner.
                    double y = LayoutExtensions.GetLayoutBounds(endNode).Y;
                    double x = LayoutExtensions.GetLayoutBounds(endNode).X;
                    if (endNode.Traits.Contains(FlowLayoutTraits.CustomPosition))
                    {
                        Point point = (Point)endNode.Traits[FlowLayoutTraits.CustomPosition];
                        x = point.X;
                        y = point.Y;
                    }
                    else
                    {
                        Lane2 lane = endNode.Traits[FlowLayoutTraits.Lane] as Lane2;
                        // Shifting lane: x is at least the used width plus ProcessOffset. Used
                        // width 400, ProcessOffset 40 and end node X 380 give 440.
                        if (lane != null && lane.ShiftNodes)
                        {
                            Size usedSize = lane.UsedSize;
                            x = Math.Max(usedSize.Width + this.layoutOptions.ProcessOffset, x);
                            // When this runtime data is present, y stays at the end node's Y in
                            // both outcomes; only when it is absent does y move to the lane top
                            // plus LevelOffset.
                            if (NodeDataHelper.TryGetRuntimeData(endNode, ResourceStrings.GetString(15365), out this.lookupResult))
                            {
                                if ((ExportFormat)this.lookupResult == ExportFormat.SUPER)
                                {
                                    y = LayoutExtensions.GetLayoutBounds(endNode).Y;
                                }
                            }
                            else
                            {
                                y = LayoutExtensions.GetItemBounds(lane).Y + this.layoutOptions.LevelOffset;
                            }
                        }
                        else if (sharedOrigin || NodeDataHelper.TryGetRuntimeData(endNode, ResourceStrings.GetString(15365), out this.lookupResult))
                        {
                            // Shared-origin or SUB subgroups are placed next to their neighbours
                            // through GetSubgroupY and GetSubgroupX, measured against parentGroup.
                            if (sharedOrigin || (!sharedOrigin && (ExportFormat)this.lookupResult == ExportFormat.SUB))
                            {
                                y = this.GetSubgroupY(parentGroup, endNode);
                                x = this.GetSubgroupX(parentGroup, endNode);
                                if (sharedOrigin)
                                {
                                    groupsByItem[this.lookupResult] = subgroup;
                                }
                            }
                        }
                    }
                    // Lane usage is updated right away so later siblings in shifting lanes start
                    // beyond this subgroup. The recursive result is ignored because it is the same
                    // placedGroups list.
                    this.PlaceGroup(subgroup, x, y);
                    this.UpdateGroupLaneUsage(subgroup);
                    placedGroups.Add(subgroup);
                    this.PlaceSubgroups(subgroup, subgroup.EndGroupNodes, flowOrientation, placedGroups);
                }
            }
        }
        // Runs the same overlap push as ArrangeGroups on each placed group, last placed first.
        if (this.preferredRules == PreferredRules.NodeRules)
        {
            for (int k = placedGroups.Count - 1; k >= 0; k--)
            {
                NodeGroup placed = (NodeGroup)placedGroups[k];
                ArrayList previousNodes = new ArrayList();
                ArrayList currentNodes = new ArrayList();
                foreach (object obj2 in this.OrderGroupNodes(placed))
                {
                    LayoutNode orderedNode = (LayoutNode)obj2;
                    previousNodes = currentNodes;
                    currentNodes = GroupBoundsHelper.lfb(orderedNode);
                    ArrayList groupEndNodes = GroupBoundsHelper.lev(currentNodes, placed.EndGroupNodes);
                    currentNodes = this.CollectSubgroupNodes(groupEndNodes, currentNodes);
                    currentNodes = CollectionUtilities.RemoveDuplicates(currentNodes);
                    ArrayList nodesToShift = currentNodes;
                    foreach (object obj3 in GroupBoundsHelper.lev(currentNodes, previousNodes))
                    {
                        LayoutNode shared = (LayoutNode)obj3;
                        previousNodes.Remove(shared);
                    }
                    // Unlike ArrangeGroups, fixed nodes are filtered after nodesToShift is taken,
                    // only the filtered list is measured, and no fixed-node realignment follows.
                    currentNodes = this.RemoveFixedNodes(currentNodes);
                    Rect bounds = GroupBoundsHelper.lff(currentNodes);
                    Rect previousBounds = GroupBoundsHelper.lff(previousNodes);
                    double offset = 0.0;
                    if (flowOrientation == SimpleOrientation.LeftToRight)
                    {
                        if (previousBounds.Width > 0.0 && previousBounds.Right > bounds.X)
                        {
                            offset = Math.Abs(previousBounds.Right - bounds.X) + this.layoutOptions.HorizontalNodeDistance;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X + offset, nodeBounds.Y, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }

                    else if (flowOrientation == SimpleOrientation.TopToBottom)
                    {
                        if (previousBounds.Height > 0.0 && previousBounds.Bottom > bounds.Y)
                        {
                            offset = Math.Abs(previousBounds.Bottom - bounds.Y) + this.layoutOptions.VerticalGroupOffset;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X, nodeBounds.Y + offset, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }
                    else if (flowOrientation == SimpleOrientation.RightToLeft)
                    {
                        if (previousBounds.Width > 0.0 && previousBounds.Left < bounds.Right)
                        {
                            offset = Math.Abs(previousBounds.Left - bounds.Right) + this.layoutOptions.HorizontalNodeDistance;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X - offset, nodeBounds.Y, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }
                    else if (flowOrientation == SimpleOrientation.BottomToTop)
                    {
                        if (previousBounds.Height > 0.0 && previousBounds.Top < bounds.Bottom)
                        {
                            offset = Math.Abs(previousBounds.Top - bounds.Bottom) + this.layoutOptions.VerticalGroupOffset;
                            foreach (LayoutNode node in nodesToShift)
                            {
                                Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
                                LayoutExtensions.SetLayoutBounds(node, new Rect(nodeBounds.X, nodeBounds.Y - offset, nodeBounds.Width, nodeBounds.Height));
                            }
                        }
                    }
                }
                // Only lane spacing is applied per group here; grouping into lanes happens in
                // ArrangeGroups.
                placed.Nodes.Sort(new MixedBoundsComparer());
                FlowLaneArranger arranger = new FlowLaneArranger(this.excludedLogicId, flowOrientation);
                arranger.ApplyLaneSpacing(placed.Nodes, this.layoutOptions.HorizontalNodeDistance);
            }
        }
        return placedGroups;
    }

    /// <summary>
    /// Appends to nodes, and returns that same list, the nodes of the first group starting at each
    /// end node, then repeats through that group's own end nodes.
    /// </summary>
    private ArrayList CollectSubgroupNodes(ArrayList endNodes, ArrayList nodes)
    {
        NodeGroup subgroup = new NodeGroup();
        foreach (object obj in endNodes)
        {
            LayoutNode endNode = (LayoutNode)obj;
            if (this.TryGetGroupStartingAt(endNode, out subgroup))
            {
                nodes.AddRange(subgroup.Nodes);
                this.CollectSubgroupNodes(subgroup.EndGroupNodes, nodes);
            }
        }
        return nodes;
    }

    /// <summary>
    /// Walks linked nodes depth-first and appends them to collected. LinkedNodes data takes
    /// precedence; otherwise direction -1 follows in-nodes plus origin-linked nodes, 1 follows
    /// out-nodes plus destination-linked nodes, and any other value yields nothing.
    /// </summary>
    private ArrayList CollectLinkedNodes(LayoutNode node, int direction, ArrayList collected)
    {
        if (collected == null)
        {
            collected = new ArrayList();
        }
        ArrayList linked = new ArrayList();
        if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LinkedNodes, out this.lookupResult))
        {
            linked.AddRange(this.lookupResult as ArrayList);
        }
        else if (direction == -1)
        {
            if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.InNodes, out this.lookupResult))
            {
                linked = (this.lookupResult as ArrayList);
            }
            if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.OriginLinkedNodes, out this.lookupResult))
            {
                linked.AddRange(this.lookupResult as ArrayList);
            }
        }
        else if (direction == 1)
        {
            if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.OutNodes, out this.lookupResult))
            {
                linked = (this.lookupResult as ArrayList);
            }
            if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.DestinationLinkedNodes, out this.lookupResult))
            {
                linked.AddRange(this.lookupResult as ArrayList);
            }
        }
        else
        {
            linked = new ArrayList();
        }
        ArrayList candidates = new ArrayList();
        // Nodes whose logic ID is a candidate are dropped, so the walk neither collects them nor
        // continues through them.
        if (this.FindCandidateNodes(linked, out candidates))
        {
            foreach (object obj in candidates)
            {
                LayoutNode item = (LayoutNode)obj;
                linked.Remove(item);
            }
        }
        ArrayList linkedCopy = (ArrayList)linked.Clone();
        // No visited set is kept, so a node reached along two paths appears twice in collected.
        collected.AddRange(linked);
        foreach (object obj2 in linkedCopy)
        {
            LayoutNode next = (LayoutNode)obj2;
            this.CollectLinkedNodes(next, direction, collected);
        }
        return collected;
    }

    /// <summary>
    /// Returns true when at least one node's LogicID trait, as a string, is in candidateLogicIds;
    /// found lists those nodes and is empty otherwise.
    /// </summary>
    private bool FindCandidateNodes(ArrayList nodes, out ArrayList found)
    {
        found = new ArrayList();
        bool result = false;
        foreach (object obj in nodes)
        {
            LayoutNode node = (LayoutNode)obj;
            if (this.candidateLogicIds.Contains(node.Traits[FlowLayoutTraits.LogicID].ToString()))
            {
                result = true;
                found.Add(node);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first group whose start node reports LinkedToOtherProcessGroup.No, else
    /// groups[0], so groups must not be empty. A failed lookup or cast throws, and the catch skips
    /// that group.
    /// </summary>
    private NodeGroup SelectNextGroup(ArrayList groups)
    {
        NodeGroup result = (NodeGroup)groups[0];
        foreach (object obj in groups)
        {
            NodeGroup group = (NodeGroup)obj;
            try
            {
                NodeDataHelper.TryGetRuntimeData(group.StartGroupNode, ResourceStrings.GetString(15577), out this.lookupResult);
                if ((LinkedToOtherProcessGroup)this.lookupResult == LinkedToOtherProcessGroup.No)
                {
                    result = group;
                    break;
                }
            }
            catch
            {
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first group whose start node's lane is the given lane. The cast on the following
    /// lines acts as a filter, because a group for which it throws is skipped by the catch. found
    /// is a new NodeGroup when nothing matches.
    /// </summary>
    private bool TryFindGroupInLane(ArrayList groups, Lane2 lane, out NodeGroup found)
    {
        found = new NodeGroup();
        bool result = false;
        foreach (object obj in groups)
        {
            NodeGroup item = (NodeGroup)obj;
            try
            {
                NodeDataHelper.TryGetRuntimeData(item.StartGroupNode, ResourceStrings.GetString(15609), out this.lookupResult);
                LinkedToOtherProcessGroup linkType = (LinkedToOtherProcessGroup)this.lookupResult;
                if ((this.lookupResult = item.StartGroupNode.Traits[FlowLayoutTraits.Lane]) != null && lane == (this.lookupResult as Lane2))
                {
                    found = item;
                    result = true;
                    break;
                }
            }
            catch
            {
            }
        }
        return result;
    }

    /// <summary>
    /// Picks the first group for which HasLinkedOrigins is false: every in-link origin of its start
    /// node reports No, or it has no in-links. Falls back to Groups[0].
    /// </summary>
    private NodeGroup FindRootGroup()
    {
        NodeGroup result = (NodeGroup)this.Groups[0];
        foreach (object obj in this.Groups)
        {
            NodeGroup group = (NodeGroup)obj;
            ArrayList origins = new ArrayList();
            foreach (IDiagramLink link in group.StartGroupNode.InLinks)
            {
                origins.Add(link.Origin);
            }
            if (!this.HasLinkedOrigins(origins))
            {
                result = group;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Neighbours are the list lfb returns for the origin node, unless vertical subgroup alignment
    /// is on in a horizontal flow. In that case they are the group's nodes in the node's lane,
    /// minus rule logic IDs, the node itself and the start node. Since &amp;&amp; binds tighter
    /// than ||, a member goes when it is in another lane or has a rule logic ID.
    /// </summary>
    private double GetSubgroupY(NodeGroup group, LayoutNode node)
    {
        LayoutNode origin = this.GetOriginNode(node);
        bool alignVertically = false;
        if (this.layoutOptions.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out this.lookupResult))
        {
            alignVertically = (bool)this.lookupResult;
        }
        ArrayList neighbours = new ArrayList();
        if (!alignVertically || this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
        {
            neighbours = GroupBoundsHelper.lfb(origin);
        }
        else
        {
            neighbours = (ArrayList)group.Nodes.Clone();
            object traitValue;
            this.lookupResult = traitValue = node.Traits[FlowLayoutTraits.Lane];
            if (traitValue != null)
            {
                Lane2 nodeLane = this.lookupResult as Lane2;
                foreach (object obj in group.Nodes)
                {
                    LayoutNode member = (LayoutNode)obj;
                    this.lookupResult = traitValue = member.Traits[FlowLayoutTraits.Lane];
                    if (traitValue != null && nodeLane != (this.lookupResult as Lane2) || this.allRuleLogicIds.Contains(member.Traits[FlowLayoutTraits.LogicID].ToString()))
                    {
                        neighbours.Remove(member);
                    }
                }
            }
            neighbours.Remove(node);
            neighbours.Remove(group.StartGroupNode);
            neighbours = CollectionUtilities.RemoveDuplicates(neighbours);
        }
        // Starts at the node's top, or its bottom for top-to-bottom, then extends to the lowest
        // neighbour bottom, or the highest neighbour top for any other orientation.
        double y = 0.0;
        if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
        {
            y = LayoutExtensions.GetLayoutBounds(node).Y;
        }
        else if (this.orientation == SimpleOrientation.TopToBottom)
        {
            y = LayoutExtensions.GetLayoutBounds(node).Bottom;
        }
        else
        {
            y = LayoutExtensions.GetLayoutBounds(node).Top;
        }
        foreach (object obj2 in neighbours)
        {
            LayoutNode neighbour = (LayoutNode)obj2;
            if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
            {
                if (LayoutExtensions.GetLayoutBounds(neighbour).Bottom > y)
                {
                    y = LayoutExtensions.GetLayoutBounds(neighbour).Bottom;
                }
            }
            else if (this.orientation == SimpleOrientation.TopToBottom)
            {
                if (LayoutExtensions.GetLayoutBounds(neighbour).Bottom > y)
                {
                    y = LayoutExtensions.GetLayoutBounds(neighbour).Bottom;
                }
            }
            else if (LayoutExtensions.GetLayoutBounds(neighbour).Top < y)
            {
                y = LayoutExtensions.GetLayoutBounds(neighbour).Top;
            }
        }
        // Example left-to-right: node Y 100, lowest neighbour bottom 160 and VerticalGroupOffset
        // 30 give 190. Top-to-bottom starts at the node's bottom, so any node with height gets the
        // offset. Bottom-to-top: top 100, neighbour top 60, height 50 gives 60 - 80 = -20.
        if (this.orientation == SimpleOrientation.BottomToTop)
        {
            if (y < LayoutExtensions.GetLayoutBounds(node).Y)
            {
                y -= this.layoutOptions.VerticalGroupOffset + LayoutExtensions.GetLayoutBounds(node).Height;
            }
        }
        else if (y > LayoutExtensions.GetLayoutBounds(node).Y)
        {
            y += this.layoutOptions.VerticalGroupOffset;
        }
        return y;
    }

    /// <summary>
    /// Mirrors GetSubgroupY on the x axis: the alignment rule only changes the neighbour set for
    /// vertical flows, and members stay only when they share the node's lane, or have none, and
    /// carry no rule logic ID.
    /// </summary>
    private double GetSubgroupX(NodeGroup group, LayoutNode node)
    {
        LayoutNode origin = this.GetOriginNode(node);
        bool alignVertically = false;
        if (this.layoutOptions.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out this.lookupResult))
        {
            alignVertically = (bool)this.lookupResult;
        }
        ArrayList neighbours = new ArrayList();
        if (!alignVertically || this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
        {
            neighbours = GroupBoundsHelper.lfb(origin);
        }
        else
        {
            neighbours = (ArrayList)group.Nodes.Clone();
            object traitValue;
            this.lookupResult = traitValue = node.Traits[FlowLayoutTraits.Lane];
            if (traitValue != null)
            {
                Lane2 nodeLane = this.lookupResult as Lane2;
                foreach (object obj in group.Nodes)
                {
                    LayoutNode member = (LayoutNode)obj;
                    this.lookupResult = traitValue = member.Traits[FlowLayoutTraits.Lane];
                    if (traitValue == null || nodeLane == (this.lookupResult as Lane2))
                    {
                        this.lookupResult = traitValue = member.Traits[FlowLayoutTraits.LogicID];
                        if (traitValue == null || !this.allRuleLogicIds.Contains(this.lookupResult.ToString()))
                        {
                            continue;
                        }
                    }
                    neighbours.Remove(member);
                }
            }
            neighbours.Remove(node);
            neighbours.Remove(group.StartGroupNode);
            neighbours = CollectionUtilities.RemoveDuplicates(neighbours);
        }
        // Starts at the node's right edge, or its left edge for right-to-left, and extends to the
        // farthest neighbour edge in the flow direction.
        double x = 0.0;
        if (this.orientation == SimpleOrientation.RightToLeft)
        {
            x = LayoutExtensions.GetLayoutBounds(node).X;
        }
        else
        {
            x = LayoutExtensions.GetLayoutBounds(node).Right;
        }
        foreach (object obj2 in neighbours)
        {
            LayoutNode neighbour = (LayoutNode)obj2;
            if (this.orientation == SimpleOrientation.RightToLeft)
            {
                if (LayoutExtensions.GetLayoutBounds(neighbour).Left < x)
                {
                    x = LayoutExtensions.GetLayoutBounds(neighbour).Left;
                }
            }
            else if (LayoutExtensions.GetLayoutBounds(neighbour).Right > x)
            {
                x = LayoutExtensions.GetLayoutBounds(neighbour).Right;
            }
        }
        // The offset is added only when a neighbour reaches past the node. Example: node right
        // 300, neighbour right 380 and HorizontalGroupOffset 40 give 420. Right-to-left: node X
        // 500, width 100, neighbour left 450 give 450 - 140 = 310.
        if (this.orientation == SimpleOrientation.RightToLeft)
        {
            if (x < LayoutExtensions.GetLayoutBounds(node).X)
            {
                x -= this.layoutOptions.HorizontalGroupOffset + LayoutExtensions.GetLayoutBounds(node).Width;
            }
        }
        else if (x > LayoutExtensions.GetLayoutBounds(node).Right)
        {
            x += this.layoutOptions.HorizontalGroupOffset;
        }
        return x;
    }

    /// <summary>
    /// Follows OriginElementType data from node to node and returns the last one reached; a node
    /// without that data is returned unchanged.
    /// </summary>
    private LayoutNode GetOriginNode(LayoutNode node)
    {
        LayoutNode result = node;
        while (NodeDataHelper.TryGetRuntimeData(result, DisplayMode.OriginElementType, out this.lookupResult))
        {
            result = (this.lookupResult as LayoutNode);
        }
        return result;
    }

    /// <summary>
    /// True when at least one node does not report No, counting failed lookups, which the catch
    /// leaves uncounted; an empty list gives false.
    /// </summary>
    private bool HasLinkedOrigins(ArrayList nodes)
    {
        int count = 0;
        foreach (object obj in nodes)
        {
            LayoutNode node = (LayoutNode)obj;
            try
            {
                NodeDataHelper.TryGetRuntimeData(node, ResourceStrings.GetString(15668), out this.lookupResult);
                if ((LinkedToOtherProcessGroup)this.lookupResult == LinkedToOtherProcessGroup.No)
                {
                    count++;
                }
            }
            catch
            {
            }
        }
        return count != nodes.Count;
    }

    /// <summary>
    /// Returns the group that contains the node and matches the group stored in its runtime data.
    /// When the lookup fails, owner stays a new NodeGroup, and Groups[0] is the fallback.
    /// </summary>
    private NodeGroup FindGroupContaining(LayoutNode node)
    {
        NodeGroup result = (NodeGroup)this.Groups[0];
        NodeGroup owner = new NodeGroup();
        try
        {
            NodeDataHelper.TryGetRuntimeData(node, ResourceStrings.GetString(15709), out this.lookupResult);
            owner = (NodeGroup)this.lookupResult;
        }
        catch
        {
        }
        foreach (object obj in this.Groups)
        {
            NodeGroup group = (NodeGroup)obj;
            if (group.Nodes.Contains(node) && owner == group)
            {
                result = group;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// First group in Groups order whose start node is the node; found is a new empty NodeGroup
    /// rather than null when there is none.
    /// </summary>
    private bool TryGetGroupStartingAt(LayoutNode node, out NodeGroup found)
    {
        found = new NodeGroup();
        bool result = false;
        foreach (object obj in this.Groups)
        {
            NodeGroup group = (NodeGroup)obj;
            if (group.StartGroupNode == node)
            {
                found = group;
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns every group starting at the node in priority order, the order PlaceSubgroups places
    /// them in; the array is empty when the result is false.
    /// </summary>
    private bool TryGetGroupsStartingAt(LayoutNode node, out NodeGroup[] found)
    {
        ArrayList matches = new ArrayList();
        bool result = false;
        foreach (object obj in this.Groups)
        {
            NodeGroup group = (NodeGroup)obj;
            if (group.StartGroupNode == node)
            {
                matches.Add(group);
                result = true;
            }
        }
        matches.Sort(new GroupPriorityComparer());
        found = new NodeGroup[matches.Count];
        for (int i = 0; i < matches.Count; i++)
        {
            found[i] = (matches[i] as NodeGroup);
        }
        return result;
    }

    /// <summary>
    /// Returns the first group in Groups order whose EndGroupNodes contains the node, matching on
    /// the node alone; found is a new NodeGroup when none does.
    /// </summary>
    private bool TryGetGroupEndingAt(string logicId, LayoutNode node, out NodeGroup found)
    {
        found = new NodeGroup();
        bool result = false;
        foreach (object obj in this.Groups)
        {
            NodeGroup group = (NodeGroup)obj;
            if (group.EndGroupNodes.Contains(node))
            {
                found = group;
                result = true;
                break;
            }
        }
        return result;
    }
}
