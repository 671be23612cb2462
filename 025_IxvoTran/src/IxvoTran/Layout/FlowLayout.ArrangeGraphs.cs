/*
 * Positions the groups of a flow layout. ArrangeGraphs repeatedly picks a starting group and
 * derives its position from a custom position, its lane or its own bounds. It places the group
 * with ArrangeSubGroup, then places the groups reachable from its end nodes depth-first through
 * ArrangeLinkedGroups. Under node rules, both methods walk the control-flow nodes level by level,
 * shift any level that overlaps the previous one along the flow direction, and pass the nodes to
 * EnlargeGraph. Lane.UsedSize is reset at the start and grown after each placement, so lanes with
 * ShiftNodes place later groups after earlier ones. The field obj serves as a scratch slot for
 * trait and data lookups, so its value at any line is whatever the latest lookup stored.
 */
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{
    internal partial class FlowLayout
    {
        /// <summary>
        /// Places the groups of _graphGroups. Each pass of the loop takes one starting group,
        /// places it and the groups linked from it, and removes all of them from the working list,
        /// so the loop ends when no unplaced group remains.
        /// </summary>
        private void ArrangeGraphs()
        {
            Group grp = new Group();
            // left, top and prvsY are declared outside the loop, so each iteration starts with the
            // values the previous group left unless it assigns them again. A zero in left or top
            // is what the checks below treat as not yet chosen.
            double left = 0;
            double top = 0;
            double prvsY = 0;

            // UsedSize only grows as groups are placed (see MarkLaneUsedSize), so every lane must
            // start at zero before this pass.
            foreach (Lane l in Lanes)
                l.UsedSize = new Size(0, 0);

            // laneTemp holds the lane of the previously placed start node. Comparing it with the
            // current lane decides whether a group stacks under the previous one in the same lane.
            Lane laneTemp = new Lane();
            Lane l1 = new Lane();

            // The groups are sorted by the orientation-aware comparer and then by priority.
            // grps_ls is a clone, so groups can be removed from it while _graphGroups stays
            // complete for the lookup helpers that iterate it.
            _graphGroups.Sort(new GroupComparer(mcOrnttn));
            _graphGroups.Sort(new GroupPriorityComparer());

            ArrayList grps_ls = (ArrayList)_graphGroups.Clone();

            while (grps_ls.Count > 0)
            {
                // b and b1 record whether left and top were chosen in this iteration. When a flag
                // stays false, the lane-based snapping after the if/else supplies that coordinate.
                bool b = false;          //за left
                bool b1 = false;         //за top

                // Prefers a group whose start node is not linked to another process group, falling
                // back to the first remaining group.
                grp = FindFirstLaneProcess(grps_ls);

                // A custom position on the start node overrides all lane and orientation rules.
                if (grp.StartGroupNode.Traits.Contains(FlowLayoutTraits.CustomPosition))
                {
                    Point pnt = (Point)grp.StartGroupNode.Traits[FlowLayoutTraits.CustomPosition];
                    left = pnt.X;
                    top = pnt.Y;
                    b1 = true;
                    b = true;
                }
                else
                {
                    // In a lane with ShiftNodes, the group goes after everything already placed in
                    // that lane. With UsedSize.Width 400 and ProcessOffset 50, left becomes 450.
                    // top is zeroed so the block below recomputes it.
                    if ((obj = grp.StartGroupNode.Traits[FlowLayoutTraits.Lane] as Lane) != null && (obj as Lane).ShiftNodes)
                    {
                        Size sz_lln = (obj as Lane).UsedSize;
                        left = sz_lln.Width + _fInfo.ProcessOffset;
                        b = true;
                        top = 0;
                    }

                    // Vertical start: the node's own Y, unless it is in a non-document lane and
                    // the flow is not BottomToTop. Then the first group in a lane sits LevelOffset
                    // below the lane's top, and a group in the same lane as the previous one
                    // aligns with the previous start node's center Y.
                    if (top == 0)
                    {
                        b1 = true;
                        top = grp.StartGroupNode.GetLayoutBounds().Y;

                        if (obj != null && !(obj as Lane).DocLane)
                        {
                            if (mcOrnttn == SimpleOrientation.RightToLeft || mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.TopToBottom)
                            {
                                Lane current_lane = (obj as Lane);
                                if (laneTemp != current_lane)
                                {
                                    top = (current_lane.Bounds.Y + LayoutInfo.LevelOffset);
                                }
                                else
                                {
                                    // Example: a previous start node center Y of 220 and an
                                    // alignment point Y of 20 give top 200.
                                    top = (prvsY - grp.StartGroupNode.GetAlignmentPoint().Y);
                                }
                            }
                        }
                        else if (mcOrnttn == SimpleOrientation.TopToBottom && !(obj as Lane).DocLane)
                        {
                            top = (obj as Lane).GetLayoutBounds().Bottom - _fInfo.ProcessOffset - grp.StartGroupNode.GetLayoutBounds().Height;
                        }
                        else
                            top = grp.StartGroupNode.GetLayoutBounds().Y;
                    }

                    // Horizontal start follows the same pattern. It takes the node's own X, then
                    // in a non-document lane either offsets by LevelOffset from the lane's left
                    // edge or, for RightToLeft, puts the node's right edge ProcessOffset inside
                    // the lane's right edge.
                    if (left == 0)
                    {
                        b = true;
                        left = grp.StartGroupNode.GetLayoutBounds().X;

                        if (((obj = grp.StartGroupNode.Traits[FlowLayoutTraits.Lane]) != null) && !(obj as Lane).DocLane)
                        {
                            if (mcOrnttn == SimpleOrientation.BottomToTop || mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.LeftToRight)
                                left = ((obj as Lane).GetLayoutBounds().X + _fInfo.LevelOffset);
                            else if (mcOrnttn == SimpleOrientation.RightToLeft && !(obj as Lane).DocLane)
                                left = (obj as Lane).GetLayoutBounds().Right - _fInfo.ProcessOffset - grp.StartGroupNode.GetLayoutBounds().Width;
                            else 
                                left = grp.StartGroupNode.GetLayoutBounds().X;
                        }
                    }

                }

                // When a coordinate kept an earlier iteration's value (flag false), it is snapped
                // to the lane: top to the lane's top for horizontal flows, left to the lane's left
                // for vertical flows. l1 is only updated here, so a start node without a lane
                // leaves the previous lane in l1.
                if ((obj = grp.StartGroupNode.Traits[FlowLayoutTraits.Lane]) != null)
                {
                    l1 = (obj as Lane);
                    if (!b1)
                    {
                        if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                        {
                            top = l1.GetLayoutBounds().Y;
                        }
                    }
                    if (!b)
                        if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
                        {
                            left = (obj as Lane).GetLayoutBounds().X;
                        }
                }
                
                // Spacing to the previous sublevel defaults to a minimum of 0 and a default of
                // VerticalGroupOffset unless the start node carries its own traits. The next-level
                // spacing defaults to those same values. Both pairs are stored in _fInfo before
                // ArrangeSubGroup runs, and the next group overwrites them.
                double min_dist_prvsLvl = 0;
                double def_dist_prvsLvl = _fInfo.VerticalGroupOffset;
                
                if (grp.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelNegativeMinDistance))
                    min_dist_prvsLvl = (double)grp.StartGroupNode.Traits[FlowLayoutTraits.SubLevelNegativeMinDistance];

                if (grp.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelNegativeDefaultDistance))
                    def_dist_prvsLvl = (double)grp.StartGroupNode.Traits[FlowLayoutTraits.SubLevelNegativeDefaultDistance];

                _fInfo.SetNegativeDistances(min_dist_prvsLvl, def_dist_prvsLvl);

                double min_dist_nextLvl = min_dist_prvsLvl;
                double def_dist_nextLvl = def_dist_prvsLvl;

                if (grp.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelPositiveMinDistance))
                    min_dist_nextLvl = (double)grp.StartGroupNode.Traits[FlowLayoutTraits.SubLevelPositiveMinDistance];

                if (grp.StartGroupNode.Traits.Contains(FlowLayoutTraits.SubLevelPositiveDefaultDistance))
                    def_dist_nextLvl = (double)grp.StartGroupNode.Traits[FlowLayoutTraits.SubLevelPositiveDefaultDistance];

                _fInfo.SetPositiveDistances(min_dist_nextLvl, def_dist_nextLvl);

                // Both coordinates being zero means no position was chosen, so the overload
                // without coordinates is used.
                if (top == 0 && left == 0)
                    ArrangeSubGroup(grp);
                else
                    ArrangeSubGroup(grp, left, top);

                // lstNds gathers the nodes of this group and of the linked groups placed with it,
                // for the lane bookkeeping at the end of the iteration.
                ArrayList lstNds = new ArrayList();
                lstNds.AddRange(grp.Nodes);

                ArrayList endNds_ls = grp.EndGroupNodes;

                // grp is removed before ArrangeLinkedGroups and the linked groups after it, so
                // FindFirstLaneProcess never picks any of them again.
                grps_ls.Remove(grp);

                ArrayList orderedGroups = new ArrayList();
                                
                // ArrangeLinkedGroups fills orderedGroups depth-first with every group reached
                // from the end nodes and returns the same list.
                orderedGroups = ArrangeLinkedGroups(grp, endNds_ls, mcOrnttn, orderedGroups);

                // Under node rules the group is separated level by level. The connected nodes of
                // each control-flow node form a level, and a level that overlaps the previous one
                // is pushed along the flow direction.
                if (_ruleType == PreferredRules.NodeRules)
                {
                    ArrayList prvsNodesList;
                    ArrayList nextNodesList = new ArrayList();

                    ArrayList contrlFlowNds = OrderedControlFlowNodes(grp);

                    if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
                    {
                        bool b_allign = (bool)obj;
                    }

                    ArrayList concttn, currntLvl;
                    ArrayList conctd_2lvl_ls = new ArrayList();

                    foreach (INode nd in contrlFlowNds)
                    {
                        // The previous level is the list built in the last iteration. For the
                        // first control-flow node it is the empty list created above.
                        prvsNodesList = nextNodesList;
                        nextNodesList = Common.TakeAllCnnctd(nd);

                        // групите, към които принадлежат завършващите възли
                        ArrayList endGrNdList = Common.Intersection(nextNodesList, grp.EndGroupNodes);
                        // The level also takes in the nodes of every group reached through its end
                        // nodes, so linked groups move together with the level that leads to them.
                        nextNodesList = TakeAllLinkedGroups(endGrNdList, nextNodesList);
                       
                        nextNodesList = ArrayListOperations.Unique(nextNodesList);

                        ArrayList conctd_2nextLvl_ls = new ArrayList();
                        // Nodes connected to the previous level are taken out of the level and
                        // returned through the out list. They are re-centred after the loop
                        // instead of being shifted with the level.
                        nextNodesList = RemoveConnected2PrvsLevelNodes(nextNodesList, out conctd_2nextLvl_ls);
                        currntLvl = nextNodesList;

                        // Nodes present in both levels are dropped from the previous level, so the
                        // overlap is measured only against nodes that belong to the earlier level
                        // alone. This edits the list object built in the previous iteration.
                        foreach (INode crnt in Common.Intersection(nextNodesList, prvsNodesList))
                        {
                            prvsNodesList.Remove(crnt);
                        }

                        // Gathered across all levels without duplicates.
                        foreach (INode crnt in conctd_2nextLvl_ls)
                        {
                            if (!conctd_2lvl_ls.Contains(crnt))
                            {
                                conctd_2lvl_ls.Add(crnt);
                            }
                        }

                        concttn = currntLvl;

                        Rect nextArea = Common.OccupiedArea(concttn);
                        Rect prvsArea = Common.OccupiedArea(prvsNodesList);

                        double shift = 0;

                        // LeftToRight example: a previous right edge of 200, a level X of 150 and
                        // HorizontalNodeDistance 20 give shift 70, moving the level's left edge to
                        // 220. The other orientations do the same along their own axis and sign,
                        // with VerticalGroupOffset as the gap for vertical flows. A previous area
                        // with zero width or height never causes a shift.
                        if (mcOrnttn == SimpleOrientation.LeftToRight)
                        {
                            if (prvsArea.Width > 0 && prvsArea.Right > nextArea.X)
                            {
                                shift = Math.Abs(prvsArea.Right - nextArea.X) + _fInfo.HorizontalNodeDistance;

                                foreach (INode part in concttn)
                                {
                                    INode nod = part;
                                    part.SetLayoutBounds(new Rect(part.GetLayoutBounds().X + shift, part.GetLayoutBounds().Y, part.GetLayoutBounds().Width, part.GetLayoutBounds().Height));
                                }
                            }
                        }
                        else if (mcOrnttn == SimpleOrientation.TopToBottom)
                        {
                            if (prvsArea.Height > 0 && prvsArea.Bottom > nextArea.Y)
                            {
                                shift = Math.Abs(prvsArea.Bottom - nextArea.Y) + _fInfo.VerticalGroupOffset;

                                foreach (INode part in concttn)
                                {
                                    INode nod = part;
                                    part.SetLayoutBounds(new Rect(part.GetLayoutBounds().X, part.GetLayoutBounds().Y + shift, part.GetLayoutBounds().Width, part.GetLayoutBounds().Height));
                                }
                            }
                        }
                        else if (mcOrnttn == SimpleOrientation.RightToLeft)
                        {
                            if (prvsArea.Width > 0 && prvsArea.Left < nextArea.Right)
                            {
                                shift = Math.Abs(prvsArea.Left - nextArea.Right) + _fInfo.HorizontalNodeDistance;

                                foreach (INode subpart in concttn)
                                {
                                    INode nod = subpart;
                                    subpart.SetLayoutBounds(new Rect(subpart.GetLayoutBounds().X - shift, subpart.GetLayoutBounds().Y, subpart.GetLayoutBounds().Width, subpart.GetLayoutBounds().Height));
                                }
                            }
                        }
                        else if (mcOrnttn == SimpleOrientation.BottomToTop)
                        {
                            if (prvsArea.Height > 0 && prvsArea.Top < nextArea.Bottom)
                            {
                                shift = Math.Abs(prvsArea.Top - nextArea.Bottom) + _fInfo.VerticalGroupOffset;

                                foreach (INode part in concttn)
                                {
                                    INode nod = part;
                                    part.SetLayoutBounds(new Rect(part.GetLayoutBounds().X, part.GetLayoutBounds().Y - shift, part.GetLayoutBounds().Width, part.GetLayoutBounds().Height));
                                }
                            }
                        }
                    }

                    // Each node linked to the previous level moves along X only, so its center
                    // matches the center point of its previous-level connections. A center point
                    // of 300 and a node center X of 250 move the node 50 to the right.
                    foreach (INode n in conctd_2lvl_ls)
                    {
                        double shift = Common.TakeCenterPoint(n.GetConnectToPrvsLevel(), mcOrnttn);
                        double conctd_newPoint = shift - n.GetLayoutCenter().X;

                        Rect conctd_newBounds = n.GetLayoutBounds();
                        conctd_newBounds.Offset(conctd_newPoint, 0);

                        n.SetLayoutBounds(conctd_newBounds);
                    }

                    // ArrayList.Sort orders the group's nodes by vertical center before they are
                    // handed to ArrangeYTensor with HorizontalNodeDistance.
                    grp.Nodes.Sort(new YBoundsCenterComparer());
                    EnlargeGraph enlargeComp = new EnlargeGraph(mainConnector, mcOrnttn);
                    enlargeComp.ArrangeYTensor(grp.Nodes, _fInfo.HorizontalNodeDistance);

                    // When linked groups were placed, the starting group is appended after them
                    // and the whole set is rearranged together against the lanes and start-node
                    // list. A clone is passed, so changes the callee makes to its list do not
                    // reach orderedGroups.
                    if (orderedGroups.Count > 0)    //  ако имаме подгрупи
                    {
                        orderedGroups.Add(grp);
                        enlargeComp.RearrangeLinkedSubGroups((ArrayList)orderedGroups.Clone(), Lanes, strtNode_ls, _fInfo.HorizontalNodeDistance);
                    }
                }

                // prvsY keeps this start node's center Y for same-lane alignment of the next
                // group.
                MarkLaneUsedSize(grp);
                prvsY = grp.StartGroupNode.GetLayoutCenter().Y;

                // Linked groups placed here leave the working list. grp itself, if appended above,
                // was already removed.
                foreach (Group g in orderedGroups)
                {
                    if (grps_ls.Contains(g))
                    {
                        lstNds.AddRange(g.Nodes);
                        grps_ls.Remove(g);
                    }
                }

                // Marks lane sizes again over every node placed in this iteration, so the lane
                // extents cover positions reached after the linked groups and any rearrangement.
                MarkLaneUsedSize(lstNds);
                // laneTemp becomes this iteration's lane for the comparison in the next iteration.
                laneTemp = l1;
            }
        }

        /// <summary>
        /// Grows each node's lane UsedSize to cover the node's right and bottom edges in layout
        /// coordinates, and the values only increase. A UsedSize of (300,200) and a node ending at
        /// (350,150) give (350,200). Each node is expected to carry a Lane trait, since the lane is
        /// dereferenced without a check.
        /// </summary>
        private void MarkLaneUsedSize(Group arrangedGroup)
        {
            foreach (INode nd in arrangedGroup.Nodes)
            {
                Lane currlane = nd.Traits[FlowLayoutTraits.Lane] as Lane;
                currlane.UsedSize = new Size(Math.Max(currlane.UsedSize.Width, nd.GetLayoutBounds().Right), Math.Max(currlane.UsedSize.Height, nd.GetLayoutBounds().Bottom));
            }
        }

        /// <summary>
        /// Same as the Group overload but for any node list, such as the combined nodes gathered in
        /// ArrangeGraphs.
        /// </summary>
        private void MarkLaneUsedSize(ArrayList nodes)
        {
            foreach (INode nd in nodes)
            {
                Lane currlane = nd.Traits[FlowLayoutTraits.Lane] as Lane;
                currlane.UsedSize = new Size(Math.Max(currlane.UsedSize.Width, nd.GetLayoutBounds().Right), Math.Max(currlane.UsedSize.Height, nd.GetLayoutBounds().Bottom));
            }
        }
       
        /// <summary>
        /// Places the groups that start at the given end nodes, and their own linked groups,
        /// depth-first. Each is appended to orderedGroups in placement order. Under node rules it
        /// then re-separates the levels of every group collected so far and returns the list passed
        /// in.
        /// </summary>
        private ArrayList ArrangeLinkedGroups(Group prvsGr, ArrayList endNodes_ls, SimpleOrientation mcOrnttn, ArrayList orderedGroups)
        {
            double left, top;
            Group[] currentGroups = new Group[1];

            // groupTable maps a root node to the last group placed under it. It is local to this
            // call, so recursive calls start with their own table.
            Hashtable groupTable = new Hashtable();

            // Sorts endNodes_ls in place by node priority, which fixes the order in which linked
            // groups are placed.
            endNodes_ls.Sort(new NodePriorityComparer());

            // b turns true once a group with an already seen root is met and stays true for the
            // rest of this call. From then on prvsGr is the reference group for positioning.
            bool b = false;

            foreach (INode nd in endNodes_ls)
            {
                // An end node may start several groups; they come back ordered by priority.
                if (TakeCurrentGroups(nd, out currentGroups))
                {
                    for (int k = 0; k < currentGroups.Length; k++)
                    {
                        Group currGr = currentGroups[k];

                        // The first group seen for an FCNode root is recorded. A later group with
                        // the same root sets b and takes the recorded group as its reference.
                        if (DataOperations.Get(nd, InternalKeys.ROOT, out obj) && (obj is IxvoTran.Diagramming.Wpf.Layout.FCNode))
                        {
                            if (!groupTable.Contains(obj))
                            {
                                groupTable[obj] = currGr;
                            }
                            else
                            {
                                b = true;
                                prvsGr = groupTable[obj] as Group;
                            }
                        }

                        // The position defaults to the end node's current bounds. A custom
                        // position, lane shifting or placement relative to the reference group can
                        // override it.
                        double leftPrev = nd.GetLayoutBounds().X;
                        double topPrev = nd.GetLayoutBounds().Y;

                        if (nd.Traits.Contains(FlowLayoutTraits.CustomPosition))
                        {
                            Point p = (Point)nd.Traits[FlowLayoutTraits.CustomPosition];
                            leftPrev = p.X;
                            topPrev = p.Y;
                        }
                        else
                        {
                            Lane l1 = nd.Traits[FlowLayoutTraits.Lane] as Lane;

                            // In a lane with ShiftNodes, left moves past the lane's used width
                            // plus ProcessOffset but never left of the node's own X. top stays the
                            // node's Y when an "ordered" value exists, and becomes the lane's top
                            // plus LevelOffset when none does.
                            if (l1 != null && l1.ShiftNodes)
                            {
                                Size used_sz = l1.UsedSize;
                                leftPrev = Math.Max(used_sz.Width + _fInfo.ProcessOffset, leftPrev);

                                if (DataOperations.Get(nd, "ordered", out obj))
                                {
                                    if ((Moved)obj == Moved.No)
                                        topPrev = nd.GetLayoutBounds().Y;
                                }
                                else topPrev = l1.GetLayoutBounds().Y + _fInfo.LevelOffset;
                            }
                            else if (b || (!b && DataOperations.Get(nd, "ordered", out obj)))
                            {
                                if (b || (!b && (Moved)obj == Moved.No))
                                {
                                    topPrev = ReturnPosY(prvsGr, nd);
                                    leftPrev = ReturnPosX(prvsGr, nd);

                                    // With b set, the short-circuit skipped the "ordered" read, so
                                    // obj still holds what the ROOT read stored at the top of this
                                    // iteration. The entry for it now points to this group, so the
                                    // next group under that key is placed relative to this one.
                                    if (b)
                                    {
                                        groupTable[obj] = currGr;
                                    }
                                }
                            }
                        }

                        top = topPrev;
                        left = leftPrev;

                        // Each group is placed, marked in its lane and appended before its own
                        // linked groups are handled, so orderedGroups is in depth-first pre-order.
                        ArrangeSubGroup(currGr, left, top);

                        MarkLaneUsedSize(currGr);
                        orderedGroups.Add(currGr);


                        ArrangeLinkedGroups(currGr, currGr.EndGroupNodes, mcOrnttn, orderedGroups);
                    }
                }
            }

            // Level separation as in ArrangeGraphs, run over the collected groups from last to
            // first. orderedGroups is shared with the recursive calls, and each call passes over
            // every group in the list at that moment, so a group can be processed by several
            // calls.
            if (_ruleType == PreferredRules.NodeRules)
            {
                if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
                {
                    bool b_allign = (bool)obj;
                }

                for (int i = orderedGroups.Count - 1; i >= 0; i--)
                {
                    ArrayList prvsNodesList;
                    ArrayList nextNodesList = new ArrayList();
                    ArrayList currntLvl;

                    Group gr_ff = (Group)orderedGroups[i];
                    ArrayList _controlFlow = OrderedControlFlowNodes(gr_ff);        // controlFlowNodes

                    foreach (INode nd in _controlFlow)
                    {
                        prvsNodesList = nextNodesList;
                        nextNodesList = Common.TakeAllCnnctd(nd);

                        ArrayList endGrNdList = Common.Intersection(nextNodesList, gr_ff.EndGroupNodes);
                        nextNodesList = TakeAllLinkedGroups(endGrNdList, nextNodesList);
                        
                        nextNodesList = ArrayListOperations.Unique(nextNodesList);
                        // currntLvl keeps the list as it was before
                        // RemoveConnected2PrvsLevelNodes. The overlap is measured on that call's
                        // result, while the shifts below move the nodes of currntLvl.
                        currntLvl = nextNodesList;

                        foreach (INode crnt in Common.Intersection(nextNodesList, prvsNodesList))
                        {
                            prvsNodesList.Remove(crnt);
                        }

                        nextNodesList = RemoveConnected2PrvsLevelNodes(nextNodesList);

                        Rect nextArea = Common.OccupiedArea(nextNodesList);
                        Rect prvsArea = Common.OccupiedArea(prvsNodesList);

                        double shift = 0;

                        if (mcOrnttn == SimpleOrientation.LeftToRight)
                        {
                            if (prvsArea.Width > 0 && prvsArea.Right > nextArea.X)
                            {
                                shift = Math.Abs(prvsArea.Right - nextArea.X) + _fInfo.HorizontalNodeDistance;

                                foreach (INode part in currntLvl)
                                    part.SetLayoutBounds(new Rect(part.GetLayoutBounds().X + shift, part.GetLayoutBounds().Y, part.GetLayoutBounds().Width, part.GetLayoutBounds().Height));
                            }
                        }
                        else if (mcOrnttn == SimpleOrientation.TopToBottom)
                        {
                            if (prvsArea.Height > 0 && prvsArea.Bottom > nextArea.Y)
                            {
                                shift = Math.Abs(prvsArea.Bottom - nextArea.Y) + _fInfo.VerticalGroupOffset;

                                foreach (INode part in currntLvl)
                                {
                                    INode nod = part;
                                    part.SetLayoutBounds(new Rect(part.GetLayoutBounds().X, part.GetLayoutBounds().Y + shift, part.GetLayoutBounds().Width, part.GetLayoutBounds().Height));
                                }
                            }
                        }
                        else if (mcOrnttn == SimpleOrientation.RightToLeft)
                        {
                            if (prvsArea.Width > 0 && prvsArea.Left < nextArea.Right)
                            {
                                shift = Math.Abs(prvsArea.Left - nextArea.Right) + _fInfo.HorizontalNodeDistance;

                                foreach (INode part in currntLvl)
                                    part.SetLayoutBounds(new Rect(part.GetLayoutBounds().X - shift, part.GetLayoutBounds().Y, part.GetLayoutBounds().Width, part.GetLayoutBounds().Height));
                            }
                        }
                        else if (mcOrnttn == SimpleOrientation.BottomToTop)
                        {
                            if (prvsArea.Height > 0 && prvsArea.Top < nextArea.Bottom)
                            {
                                shift = Math.Abs(prvsArea.Top - nextArea.Bottom) + _fInfo.VerticalGroupOffset;

                                foreach (INode part in currntLvl)
                                {
                                    INode nod = part;
                                    part.SetLayoutBounds(new Rect(part.GetLayoutBounds().X, part.GetLayoutBounds().Y - shift, part.GetLayoutBounds().Width, part.GetLayoutBounds().Height));
                                }
                            }
                        }
                    }

                    // Same vertical-center sort and ArrangeYTensor call as in ArrangeGraphs,
                    // applied per collected group.
                    gr_ff.Nodes.Sort(new YBoundsCenterComparer());
                    EnlargeGraph enlargeComp = new EnlargeGraph(mainConnector, mcOrnttn);
                    enlargeComp.ArrangeYTensor(gr_ff.Nodes, _fInfo.HorizontalNodeDistance);
                }
            }

            return orderedGroups;
        }

        /// <summary>
        /// Appends the nodes of the first group that starts at each end node, then recurses into
        /// that group's end nodes, so the list gathers every node downstream through group links.
        /// linkedGroups is extended in place and returned.
        /// </summary>
        private ArrayList TakeAllLinkedGroups(ArrayList endNodes_ls, ArrayList linkedGroups)
        {
            Group group = new Group();

            foreach (INode nd in endNodes_ls)
            {
                if (TakeCurrentGroup(nd, out group))
                {
                    linkedGroups.AddRange(group.Nodes);
                    TakeAllLinkedGroups(group.EndGroupNodes, linkedGroups);
                }
            }

            return linkedGroups;
        }

        /// <summary>
        /// Collects the nodes reachable from root into outList, stopping at nodes that start a
        /// group. A LEVEL_NEXT list takes precedence. Otherwise sign -1 follows SEMILEVEL_IN then
        /// LEVEL_IN, sign 1 follows SEMILEVEL_OUT then LEVEL_OUT, and any other sign gives no
        /// children. All children of a node are added before the recursion into them.
        /// </summary>
        private ArrayList TakeAllCnnctdNodes(INode root, int sign, ArrayList outList)
        {
            if (outList == null)
            {
                outList = new ArrayList();
            }

            ArrayList children = new ArrayList();

            if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
            {
                children.AddRange(obj as ArrayList);
            }
            else if (sign == -1)
            {
                if (DataOperations.Get(root, InternalKeys.SEMILEVEL_IN, out obj))
                {
                    children = obj as ArrayList;
                }

                if (DataOperations.Get(root, InternalKeys.LEVEL_IN, out obj))
                {
                    children.AddRange(obj as ArrayList);
                }
            }
            else if (sign == 1)
            {
                if (DataOperations.Get(root, InternalKeys.SEMILEVEL_OUT, out obj))
                {
                    children = obj as ArrayList;
                }

                if (DataOperations.Get(root, InternalKeys.LEVEL_OUT, out obj))
                {
                    children.AddRange(obj as ArrayList);
                }
            }
            else
                children = new ArrayList();

            Group grp_buf = new Group();
            ArrayList control_flow_nodes_buf = new ArrayList();
            ArrayList start_nodes_list = new ArrayList();

            // Start nodes of other groups are dropped from the children, so the walk does not
            // cross into those groups.
            if (HasStartGrNode(children, out start_nodes_list))
            {
                foreach (INode strt in start_nodes_list)
                {
                    children.Remove(strt);
                }
            }

            ArrayList child = (ArrayList)children.Clone();
            outList.AddRange(children);

            foreach (INode nd in child)
            {
                TakeAllCnnctdNodes(nd, sign, outList);
            }

            return outList;
        }

        /// <summary>
        /// Returns true when any node in nextlevel has a LogicID whose string is in strtNode_ls,
        /// and lists those nodes in their original order.
        /// </summary>
        private bool HasStartGrNode(ArrayList nextlevel, out ArrayList strtGrNodes)
        {
            strtGrNodes = new ArrayList();
            bool b = false;

            foreach (INode nod in nextlevel)
            {
                if (strtNode_ls.Contains(nod.Traits[FlowLayoutTraits.LogicID].ToString()))
                {
                    b = true;
                    strtGrNodes.Add(nod);
                }
            }

            return b;
        }

        /// <summary>
        /// Returns the first group whose start node has "linked_to_othr_grp" equal to No, or the
        /// first group in the list when none has. A group whose value read or cast throws is
        /// skipped. groups_ls must not be empty, and ArrangeGraphs only calls this while Count &gt;
        /// 0.
        /// </summary>
        private Group FindFirstLaneProcess(ArrayList groups_ls)
        {
            Group g = (Group)groups_ls[0];

            foreach (Group group in groups_ls)
            {
                try
                {
                    DataOperations.Get(group.StartGroupNode, "linked_to_othr_grp", out obj);
                    if ((LinkedToOtherProcessGroup)obj == LinkedToOtherProcessGroup.No)
                    {
                        g = group;
                        break;
                    }
                }
                catch
                { }
            }

            return g;
        }

        /// <summary>
        /// Returns through grp the first group whose start node lies in lane l, with true;
        /// otherwise a new Group and false. The "linked_to_othr_grp" cast runs first inside the
        /// try, so a group whose value cannot be read or cast is skipped even if its lane matches.
        /// </summary>
        private bool FindLaneProcess(ArrayList groups_ls, Lane l, out Group grp)
        {
            grp = new Group();
            bool result = false;

            foreach (Group group in groups_ls)
            {
                try
                {
                    DataOperations.Get(group.StartGroupNode, "linked_to_othr_grp", out obj);
                    LinkedToOtherProcessGroup lnked = (LinkedToOtherProcessGroup)obj;
                    
                    if (((obj = group.StartGroupNode.Traits[FlowLayoutTraits.Lane]) != null) && (l == (obj as Lane)))
                    {
                        grp = group;
                        result = true;
                        break;
                    }
                }
                catch
                { }
            }

            return result;
        }

        /// <summary>
        /// Collects the origins of each start node's incoming links. Returns the first group for
        /// which CnnctToOtherGroup is false, meaning every origin reads as not linked to another
        /// group. A start node without incoming links qualifies; otherwise the first group is the
        /// fallback.
        /// </summary>
        private Group FindFirstLaneProcess()
        {
            Group g = (Group)_graphGroups[0];

            foreach (Group group in _graphGroups)
            {
                ArrayList allInLinks = new ArrayList();
                ArrayList allInLinksStrtNds = new ArrayList();

                foreach (ILink lnk in group.StartGroupNode.InLinks)
                {
                    allInLinks.Add(lnk.Origin);
                }

                if (!CnnctToOtherGroup(allInLinks))
                {
                    g = group;
                    break;
                }
            }

            return g;
        }

        /// <summary>
        /// Computes the top coordinate for a group placed relative to gr. With
        /// VerticalSubgroupsAlignment off or a vertical flow, the reference nodes are all nodes
        /// connected from the root of strtGrNode. Otherwise they are gr's own nodes in the start
        /// node's lane, minus group border nodes and both start nodes.
        /// </summary>
        private double ReturnPosY(Group gr, INode strtGrNode)
        {
            INode root = FindRoot(strtGrNode);
            bool b_alignment = false;

            if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
                b_alignment = (bool)obj;

            ArrayList list = new ArrayList();

            if (!b_alignment || mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
            {
                //список на възлите до началото на нивото
                list = Common.TakeAllCnnctd(root);
            }
            else
            {
                //списък със възлите в групата
                list = (ArrayList)gr.Nodes.Clone();

                object lanetmp;

                if ((obj = lanetmp = strtGrNode.Traits[FlowLayoutTraits.Lane]) != null)
                {
                    Lane l1 = (obj as Lane);

                    foreach (INode nd in gr.Nodes)
                    {
                        if (((obj = lanetmp = nd.Traits[FlowLayoutTraits.Lane]) != null && l1 != (obj as Lane)) ||
                            groupBorderNode_ls.Contains(nd.Traits[FlowLayoutTraits.LogicID].ToString()))
                        {
                            list.Remove(nd);
                        }
                    }
                }

                list.Remove(strtGrNode);
                list.Remove(gr.StartGroupNode);
                list = ArrayListOperations.Unique(list);
            }

            double result;

            // Horizontal flows put the group VerticalGroupOffset below the lowest bottom edge:
            // start Y 100, lowest bottom 180 and offset 30 give 210. If nothing reaches below Y
            // 100, the result stays 100 with no gap.
            if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
            {
                result = strtGrNode.GetLayoutBounds().Y;

                foreach (INode nd in list)
                {
                    if (nd.GetLayoutBounds().Bottom > result)
                    {
                        result = nd.GetLayoutBounds().Bottom;
                    }
                }

                if (result > strtGrNode.GetLayoutBounds().Y)
                    result += _fInfo.VerticalGroupOffset;
            }
            else if (mcOrnttn == SimpleOrientation.TopToBottom)
            {
                // TopToBottom starts from the node's bottom edge, so for a node of positive height
                // the offset is always added. Start Y 100, height 50, no lower bottoms and offset
                // 30 give 180.
                result = strtGrNode.GetLayoutBounds().Bottom;

                foreach (INode nd in list)
                {
                    if (nd.GetLayoutBounds().Bottom > result)
                    {
                        result = nd.GetLayoutBounds().Bottom;
                    }
                }

                if (result > strtGrNode.GetLayoutBounds().Y)
                    result += _fInfo.VerticalGroupOffset;
            }
            else
            {
                // Any other orientation measures upward, setting the top so the group's bottom
                // sits VerticalGroupOffset above the highest top edge. Start Y 300, highest top
                // 120, offset 30 and height 50 give 40. With nothing above, the result is the
                // node's own top.
                result = strtGrNode.GetLayoutBounds().Top;

                foreach (INode nd in list)
                {
                    if (nd.GetLayoutBounds().Top < result)
                    {
                        result = nd.GetLayoutBounds().Top;
                    }
                }

                if (result < strtGrNode.GetLayoutBounds().Y)
                    result -= (_fInfo.VerticalGroupOffset + strtGrNode.GetLayoutBounds().Height);
            }

            return result;
        }

        /// <summary>
        /// X counterpart of ReturnPosY. The connected-node list is used when the alignment rule is
        /// off or the flow is horizontal.
        /// </summary>
        private double ReturnPosX(Group gr, INode strtGrNode)
        {
            INode root = FindRoot(strtGrNode);

            bool b_alignment = false;

            if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
                b_alignment = (bool)obj;

            ArrayList list = new ArrayList();

            if (!b_alignment || mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)      //списък на възлите до началото на нивото
            {
                list = Common.TakeAllCnnctd(root);
            }
            else
            {
                list = (ArrayList)gr.Nodes.Clone();

                object lanetmp;
                if ((obj = lanetmp = strtGrNode.Traits[FlowLayoutTraits.Lane]) != null)
                {
                    Lane l1 = (obj as Lane);

                    foreach (INode nd in gr.Nodes)
                    {
                        if ((((obj = lanetmp = nd.Traits[FlowLayoutTraits.Lane]) != null && l1 != (obj as Lane)) ||
                            (((obj = lanetmp = nd.Traits[FlowLayoutTraits.LogicID]) != null && groupBorderNode_ls.Contains(obj.ToString())))))
                        {
                            list.Remove(nd);
                        }
                    }
                }

                list.Remove(strtGrNode);
                list.Remove(gr.StartGroupNode);
                list = ArrayListOperations.Unique(list);
            }

            double result;

            // RightToLeft places the group HorizontalGroupOffset plus its width left of the
            // leftmost edge. Other orientations place it HorizontalGroupOffset right of the
            // rightmost edge: start right 250, rightmost 400 and offset 40 give 440. If nothing
            // extends past the start node, the result is its own X or right edge with no gap.
            if (mcOrnttn == SimpleOrientation.RightToLeft)
            {
                result = strtGrNode.GetLayoutBounds().X;

                foreach (INode nd in list)
                {
                    if (nd.GetLayoutBounds().Left < result)
                    {
                        result = nd.GetLayoutBounds().Left;
                    }
                }

                if (result < strtGrNode.GetLayoutBounds().X)
                    result -= (_fInfo.HorizontalGroupOffset + strtGrNode.GetLayoutBounds().Width);
            }
            else
            {
                result = strtGrNode.GetLayoutBounds().Right;

                foreach (INode nd in list)
                {
                    if (nd.GetLayoutBounds().Right > result)
                    {
                        result = nd.GetLayoutBounds().Right;
                    }
                }

                if (result > strtGrNode.GetLayoutBounds().Right)
                    result += _fInfo.HorizontalGroupOffset;
            }

            return result;
        }

        /// <summary>
        /// Follows ROOT values from node to node and returns the first node with none; a node
        /// without a ROOT value is its own root.
        /// </summary>
        private INode FindRoot(INode strtGrNode)
        {
            INode node = strtGrNode;

            while (DataOperations.Get(node, InternalKeys.ROOT, out obj))
            {
                node = obj as INode;
            }
            return node;
        }

        /// <summary>
        /// Returns false only when every node's "linked_to_othr_grp" value reads as No, which
        /// includes an empty list. A node whose value cannot be read or cast counts as linked.
        /// </summary>
        private bool CnnctToOtherGroup(ArrayList prcssNodes)
        {
            int link_count = 0;

            foreach (INode node in prcssNodes)
            {
                try
                {
                    DataOperations.Get(node, "linked_to_othr_grp", out obj);
                    LinkedToOtherProcessGroup crnt = (LinkedToOtherProcessGroup)obj;

                    if (crnt == LinkedToOtherProcessGroup.No)
                        link_count++;
                }
                catch
                {
                }               
            }

            if (link_count == prcssNodes.Count)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the group in _graphGroups that contains node and equals the group stored under
        /// "main_group", or the first group when none matches. Exceptions from the read and cast
        /// are swallowed.
        /// </summary>
        private Group TakeCurrentGroup(INode node)
        {
            Group grp = (Group)_graphGroups[0];

            Group destTemp = new Group();

            try
            {
                DataOperations.Get(node, "main_group", out obj);
                destTemp = (Group)obj;

                INode strt = destTemp.StartGroupNode;
            }
            catch
            { }

            foreach (Group group in _graphGroups)
            {
                if (group.Nodes.Contains(node) && destTemp == group)
                {
                    grp = group;

                    break;
                }
            }

            return grp;
        }

        /// <summary>
        /// Returns the first group whose start node is strtNode with true, or a new Group and false
        /// when none is found.
        /// </summary>
        private bool TakeCurrentGroup(INode strtNode, out Group crrntGroup)
        {            
            crrntGroup = new Group();
            bool result = false;

            foreach (Group group in _graphGroups)
            {
                if (group.StartGroupNode == strtNode)
                {
                    crrntGroup = group;
                    result = true;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns all groups starting at strtNode, sorted by GroupPriorityComparer, or an empty
        /// array and false when none does.
        /// </summary>
        private bool TakeCurrentGroups(INode strtNode, out Group[] crrntGroup)
        {
            ArrayList outputList = new ArrayList();

            bool result = false;

            foreach (Group group in _graphGroups)
            {
                if (group.StartGroupNode == strtNode)
                {
                    outputList.Add(group);
                    result = true;
                }
            }

            outputList.Sort(new GroupPriorityComparer());
            crrntGroup = new Group[outputList.Count];

            for (int i = 0; i < outputList.Count; i++)
                crrntGroup[i] = outputList[i] as Group;

            return result;
        }
    }
}
