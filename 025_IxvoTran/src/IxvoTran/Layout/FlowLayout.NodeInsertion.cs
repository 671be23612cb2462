/*
 * Inserts or removes a node in an already laid-out flow diagram, then shifts nearby nodes and
 * groups so that the rest of the layout changes little. InsertDeleteNode and AddNode share one
 * sequence. They refresh the rules and refuse start-group (anchor) logic, and they turn integer
 * lane traits into Lane objects. They then find the node's "main_group", rebuilding groups and
 * lane membership first if the lookup node has none. Next they update the group and reset every
 * link to a straight segment between node centres. Finally they offset the groups in the same lane
 * by the change in the group's size. Both methods read and write shared class state: _graph,
 * _lanes, Nodes, GraphGroups, the rule type, the main orientation and the obj field that every
 * GetLayoutRule and DataOperations.Get call fills. The private helpers at the end move nodes,
 * compare lanes and collect a group's control flow nodes.
 */
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Provides algorithms for flow diagrams -> Manufacturing
    /// </summary>
    internal partial class FlowLayout
    {
        /// <summary>
        /// Inserts (predecessor &gt; 0) or removes (predecessor &lt; 0) a node in the flow diagram with the minimum changes in the whole diagram.
        /// Returns true if the operation succeeds.
        /// </summary>
        /// <param name="predecessor">Positive to insert the node, negative to remove it.</param>
        /// <param name="InNode">The new Node</param>
        /// <param name="iNodeCnnct">Connection informaation of the new Node</param>
        /// <returns></returns>
        public bool InsertDeleteNode(int predecessor, INode InNode, object iNodeCnnct)
        {
            // conInNode and destNode are the first in-link origin and the first out-link
            // destination of InNode; they are filled only when a main group is found without a
            // rebuild, so the link rewiring further down runs only in that case.
            INode conInNode = null;
            // Node whose "main_group" is looked up on insertion: the given connection node, or
            // else a neighbour taken from InNode's links.
            INode orignNode = null;
            INode destNode = null;

            // Rules are refreshed before anything is read from _fInfo.FlowLayoutRules, because
            // _ruleType and the rule lookups below depend on the result.
            RuleManagement();

            // Check if this node is the start node if so, return false

            System.Collections.ArrayList AnchorLogics = [];
            // The "StartGroupNode" rule holds the list of logic IDs that anchor a group;
            // GetLayoutRule returns whether the rule exists and passes its value out through obj.
            if (_fInfo.FlowLayoutRules.GetLayoutRule("StartGroupNode", out obj))
            {
                AnchorLogics = (System.Collections.ArrayList)obj;
            }


            // An anchor node may be inserted but never removed; a null LogicID is compared as an
            // empty string, so it only matches an anchor list that holds an empty entry.
            if (AnchorLogics.Contains(InNode.Traits[FlowLayoutTraits.LogicID]?.ToString() ?? "") && predecessor < 0)
            {
                return false;
            }
            bool gSubVAlign = false;
            // Vertical subgroup alignment decides later whether the affected nodes and groups are
            // moved at all; when the rule is missing, nothing is shifted.
            if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
            {
                gSubVAlign = (bool)obj;
            }

            // _ruleType cannot equal both values, so at most one distance correction runs: "all"
            // in AllRules mode, or, in NodeRules mode with subgroup alignment, the direction that
            // runs across the main flow.
            if (_ruleType == PreferredRules.AllRules)
            {
                CorrectDistances("all");
            }
            if (gSubVAlign && _ruleType == PreferredRules.NodeRules)
            {
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    CorrectDistances("vertical");
                }
                else
                {
                    CorrectDistances("horizontal");
                }
            }

            // The neighbour used for the group lookup comes from iNodeCnnct when it is an INode.
            // Otherwise it is the origin of InNode's first in-link, or else the destination of its
            // first out-link. A node with no links and no INode connection is refused.
            if (iNodeCnnct is not INode)
            {
                if (InNode.InLinks.Count > 0)
                {
                    orignNode = ((ILink)InNode.InLinks[0]).Origin;
                }
                else if (InNode.OutLinks.Count > 0)
                {
                    orignNode = ((ILink)InNode.OutLinks[0]).Destination;
                }
                else
                {
                    return false;
                }
            }
            else if (iNodeCnnct is INode)
            {
                orignNode = (INode)iNodeCnnct;
            }
            else
            {
                return false;
            }

            // Lane traits stored as integer indexes are replaced by the matching Lane object. Any
            // other non-Lane value, or an index that is not below Lanes.Count, aborts with false,
            // even though earlier nodes may already have been converted.
            foreach (INode n in _graph.Nodes)
            {
                if ((obj = n.Traits[FlowLayoutTraits.Lane]) != null && obj is not Lane)
                {
                    if (obj is int && (int)obj < Lanes.Count)
                    {
                        n.Traits[FlowLayoutTraits.Lane] = _lanes[(int)obj];
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // This fresh Group stays in use only when no stored "main_group" turns out to be a
            // Group.
            Group mnGroup = new Group();
            // orign is the node being inserted or removed. Its bounds drive the side choice, the
            // condition test and the selection of groups to move.
            INode orign = InNode;


            // && binds tighter than ||: insertion looks up the group on the neighbour, and removal
            // looks it up on InNode itself. With predecessor equal to 0 both tests fail, so the
            // full rebuild below runs.
            if (predecessor > 0 && DataOperations.Get(orignNode, "main_group", out obj) || predecessor < 0 && DataOperations.Get(InNode, "main_group", out obj))
            {

                // A "main_group" entry that is not a Group leaves mnGroup as the fresh Group,
                // while the neighbour lookups still run.
                if (obj is Group)
                {
                    mnGroup = obj as Group;

                }

                if (InNode.InLinks.Count > 0)
                {
                    conInNode = ((ILink)InNode.InLinks[0]).Origin;
                }


                if (InNode.OutLinks.Count > 0)
                {
                    destNode = ((ILink)InNode.OutLinks[0]).Destination;
                }
            }
            else
            {
                // Rebuild path: internal keys are cleared from every node except InNode, so that
                // the group separation below starts from clean data.
                foreach (INode n in iGraph.Nodes)
                {
                    if (n != InNode)
                    {
                        RemoveInternalKeys(n);
                    }
                }

                RuleManagement();

                // In AllRules mode, at least one name must be listed under
                // "Possible_ConnectorRules", and at least one of those names must resolve to a
                // defined rule; otherwise the method returns false.
                if (_ruleType == PreferredRules.AllRules)
                {
                    System.Collections.ArrayList possibleConnectorRulesNames = [];
                    if (_fInfo.FlowLayoutRules.GetLayoutRule("Possible_ConnectorRules", out obj))
                    {
                        possibleConnectorRulesNames.AddRange(obj as System.Collections.ArrayList);
                    }

                    if (possibleConnectorRulesNames.Count <= 0)
                    {
                        return false;
                    }

                    int ruleCount = 0;
                    foreach (string ruleName in possibleConnectorRulesNames)
                    {
                        if (_fInfo.FlowLayoutRules.GetLayoutRule(ruleName, out obj))
                        {
                            ruleCount++;
                        }
                    }
                    if (ruleCount == 0)
                    {
                        return false;
                    }
                }



                // Nodes is refilled from a clone of the graph's node list. In NodeRules mode only
                // nodes whose LogicID is in PossibleNodeLogic are kept; a node without a LogicID
                // is tested as an empty string.
                Nodes.Clear();
                foreach (INode nd in _graph.Nodes.Clone())
                {
                    string nlog = "";
                    if (nd.Traits.Contains(FlowLayoutTraits.LogicID))
                    {
                        nlog = nd.Traits[FlowLayoutTraits.LogicID].ToString();
                    }

                    if (PossibleNodeLogic.Contains(nlog) || _ruleType == PreferredRules.AllRules)
                    {
                        _nodes.Add(nd);
                    }
                }
                // Seperate the Groups in the graph
                SeparateGraphGroups(iGraph, false);

                // A copy of the node list is taken after SeparateGraphGroups, which is then used
                // to assign each node to every lane whose bounds overlap it.
                System.Collections.ArrayList nodesPrvsGr = (System.Collections.ArrayList)Nodes.Clone();

                // Without lanes no group can be matched by lane, so the method stops here.
                if (_lanes == null || _lanes.Count <= 0)
                {
                    return false;
                }

                // A node that overlaps several lanes is added to each of those lanes' LaneNodes,
                // but its Lane trait ends up as the last overlapping lane in _lanes order.
                foreach (Lane ln in _lanes)
                {
                    foreach (INode nd in nodesPrvsGr)
                    {
                        Rect boundLane = ln.GetLayoutBounds();
                        if (boundLane.IntersectsWith(nd.GetLayoutBounds()))
                        {
                            nd.Traits[FlowLayoutTraits.Lane] = ln;
                            if (!ln.LaneNodes.Contains(nd))
                            {
                                ln.LaneNodes.Add(nd);
                            }
                        }
                    }
                }

                // After the rebuild, the group is read from InNode itself, so insertion also
                // depends on InNode already carrying a "main_group". A value that is not a Group
                // aborts, while a missing value keeps the fresh Group.
                if (DataOperations.Get(InNode, "main_group", out obj))
                {
                    if (obj is Group)
                    {
                        mnGroup = obj as Group;
                    }
                    else
                    {
                        return false;
                    }

                }
            }


            // Insert Node in Group
            Rect bnds = mnGroup.Bounds;
            // The size is captured before the group changes; deltaX and deltaY below are measured
            // against it.
            double width = bnds.Width;
            double height = mnGroup.Bounds.Height;

            // The group's start node is the reference for the side choice, the lane lookup and the
            // group filters below, so a group without one is refused before it is modified.
            if (mnGroup.StartGroupNode == null)
            {
                return false;
            }

            // On insertion, InNode joins the group and is tagged with it. Removal takes it out of
            // the group only after the nodes to move have been collected.
            if (predecessor > 0)
            {
                mnGroup.Nodes.Add(InNode);

                DataOperations.Set(InNode, "main_group", mnGroup);
            }

            int takeAllSide = -1;



            // takeAllSide is 1 when orign's top lies below the start node's top, since Y grows
            // downward. For example, Y 300 against 120 gives 1, and equal tops keep -1; it picks
            // the direction in which TakeAllCnnctdNodes collects nodes.
            Rect iNdBounds = orign.GetLayoutBounds();
            // mnGroup.StartGroupNode is set here: a group without a start node was refused above.
            Rect stNdBounds = mnGroup.StartGroupNode.GetLayoutBounds();
            if (iNdBounds.Y > stNdBounds.Y)
            {
                takeAllSide = 1;
            }

            ArrayList nodesNew = [];
            // The control flow nodes are computed while InNode is still in the group, so on
            // removal a control flow InNode counts as a condition node.
            ArrayList controlFlowNodes = ControlFlowNodes(mnGroup);
            bool conditionNode = false;
            if (controlFlowNodes.Contains(orign))
            {
                conditionNode = true;
            }


            // Rearrange Control Flow Links
            object orgLinks = null;
            ArrayList orgNLinks = [];
            // For an ordinary node, the LEVEL_NEXT list and ROOT entries around it are rewired.
            // The parent is whichever neighbour the side and vertical order select. On insertion,
            // orign replaces the child in the parent's list, gets the child as its only LEVEL_NEXT
            // entry and becomes the child's ROOT. On removal, the child takes orign's place.
            if (!conditionNode)
            {
                if (conInNode != null && destNode != null)
                {
                    // When taking the side above the start node and conInNode ends above
                    // destNode's top, destNode is treated as the parent; otherwise conInNode is.
                    if (takeAllSide < 0)
                    {
                        Rect conIbnd = conInNode.GetLayoutBounds();

                        Rect conOut = destNode.GetLayoutBounds();
                        if (conIbnd.Bottom < conOut.Top)
                        {
                            // If the parent has no LEVEL_NEXT entry, orgNLinks stays the empty
                            // list, so after the edit it holds only the added node.
                            if (DataOperations.Get(destNode, InternalKeys.LEVEL_NEXT, out orgLinks))
                            {
                                orgNLinks = (ArrayList)orgLinks;
                            }
                            if (predecessor > 0)
                            {
                                orgNLinks.Remove(conInNode);
                                orgNLinks.Add(orign);
                                DataOperations.Set(orign, InternalKeys.LEVEL_NEXT, new ArrayList { conInNode });
                                DataOperations.Set(conInNode, InternalKeys.ROOT, orign);
                                DataOperations.Set(orign, InternalKeys.ROOT, destNode);

                            }
                            else
                            {
                                orgNLinks.Remove(orign);
                                orgNLinks.Add(conInNode);
                                DataOperations.Set(conInNode, InternalKeys.ROOT, destNode);
                            }
                            // The edited list is written back to the parent's LEVEL_NEXT in both
                            // the insert case and the remove case.
                            DataOperations.Set(destNode, InternalKeys.LEVEL_NEXT, orgNLinks);
                        }
                        else
                        {
                            if (DataOperations.Get(conInNode, InternalKeys.LEVEL_NEXT, out orgLinks))
                            {
                                orgNLinks = (ArrayList)orgLinks;
                            }
                            if (predecessor > 0)
                            {
                                orgNLinks.Remove(destNode);
                                orgNLinks.Add(orign);
                                DataOperations.Set(orign, InternalKeys.LEVEL_NEXT, new ArrayList { destNode });
                                DataOperations.Set(destNode, InternalKeys.ROOT, orign);
                                DataOperations.Set(orign, InternalKeys.ROOT, conInNode);
                            }
                            else
                            {
                                orgNLinks.Remove(orign);
                                orgNLinks.Add(destNode);
                                DataOperations.Set(destNode, InternalKeys.ROOT, conInNode);
                            }
                            DataOperations.Set(conInNode, InternalKeys.LEVEL_NEXT, orgNLinks);
                        }
                    }
                    else if (takeAllSide > 0)
                    {

                        Rect conIbnd = conInNode.GetLayoutBounds();

                        Rect conOut = destNode.GetLayoutBounds();
                        if (conIbnd.Bottom < conOut.Top)
                        {
                            if (DataOperations.Get(conInNode, InternalKeys.LEVEL_NEXT, out orgLinks))
                            {
                                orgNLinks = (ArrayList)orgLinks;
                            }
                            if (predecessor > 0)
                            {
                                orgNLinks.Remove(destNode);
                                orgNLinks.Add(orign);
                                DataOperations.Set(orign, InternalKeys.LEVEL_NEXT, new ArrayList { destNode });
                                DataOperations.Set(destNode, InternalKeys.ROOT, orign);
                                DataOperations.Set(orign, InternalKeys.ROOT, conInNode);
                            }
                            else
                            {
                                orgNLinks.Remove(orign);
                                orgNLinks.Add(destNode);
                                DataOperations.Set(destNode, InternalKeys.ROOT, conInNode);
                            }
                            DataOperations.Set(conInNode, InternalKeys.LEVEL_NEXT, orgNLinks);

                        }
                        else
                        {
                            if (DataOperations.Get(destNode, InternalKeys.LEVEL_NEXT, out orgLinks))
                            {
                                orgNLinks = (ArrayList)orgLinks;
                            }
                            if (predecessor > 0)
                            {
                                orgNLinks.Remove(conInNode);
                                orgNLinks.Add(orign);
                                DataOperations.Set(orign, InternalKeys.LEVEL_NEXT, new ArrayList { conInNode });
                                DataOperations.Set(conInNode, InternalKeys.ROOT, orign);
                                DataOperations.Set(orign, InternalKeys.ROOT, destNode);

                            }
                            else
                            {
                                orgNLinks.Remove(orign);
                                orgNLinks.Add(conInNode);
                                DataOperations.Set(conInNode, InternalKeys.ROOT, destNode);
                            }
                            DataOperations.Set(destNode, InternalKeys.LEVEL_NEXT, orgNLinks);
                        }

                    }
                }
            }



            // An ordinary node takes with it the nodes connected on the chosen side. A condition
            // node instead takes every other control flow node whose right edge is not left of
            // orign's X, together with everything connected to them on both sides.
            if (!conditionNode)
            {
                nodesNew = TakeAllCnnctdNodes(InNode, takeAllSide, new ArrayList());
            }
            else
            {
                nodesNew = new ArrayList();
                for (int j = 0; j < controlFlowNodes.Count; j++)
                {
                    {
                        ArrayList takenNodes = new ArrayList();
                        INode cntlFlwNode = controlFlowNodes[j] as INode;

                        if (cntlFlwNode != orign)
                        {
                            Rect cntNdBds = cntlFlwNode.GetLayoutBounds();
                            Rect orgNdLays = orign.GetLayoutBounds();
                            // For example, with orign at X 200, a control flow node whose right
                            // edge is 150 is skipped, and one whose right edge is 250 is moved
                            // along.
                            if (!(cntNdBds.Right < orgNdLays.X))
                            {
                                takenNodes = TakeAllCnnctdNodes(cntlFlwNode, -1, new ArrayList());
                                nodesNew.AddRange(takenNodes);
                                takenNodes = TakeAllCnnctdNodes(cntlFlwNode, 1, new ArrayList());
                                nodesNew.AddRange(takenNodes);
                                nodesNew.Add(cntlFlwNode);
                            }
                        }
                    }
                }
            }


            // Duplicates are dropped, because the side and branch collections can reach the same
            // node more than once and each node must be offset once only.
            nodesNew = ArrayListOperations.Unique(nodesNew);

            // On removal the node also stops being an end node of its group, so it no longer links
            // the group to others.
            if (predecessor < 0)
            {
                mnGroup.Nodes.Remove(InNode);
                if (mnGroup.EndGroupNodes.Contains(InNode))
                {
                    mnGroup.EndGroupNodes.Remove(InNode);
                }
            }

            // Every node of the group, together with what TakeAllLinkedGroups collects from groups
            // reached through its end nodes, is marked as not yet ordered.
            ArrayList nodesFGr = new ArrayList();
            nodesFGr.AddRange(mnGroup.Nodes);

            TakeAllLinkedGroups(mnGroup.EndGroupNodes, nodesFGr);

            foreach (object node in nodesFGr)
            {
                DataOperations.Set((INode)node, "ordered", Moved.No);
            }

            // A removal under vertical subgroup alignment in NodeRules mode sorts groups across
            // the main flow (top to bottom for horizontal flows, left to right otherwise); every
            // other case sorts along the main orientation.
            if (gSubVAlign && _ruleType == PreferredRules.NodeRules && predecessor < 0)
            {
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    GraphGroups.Sort(new GroupComparer(SimpleOrientation.TopToBottom));
                }
                else
                {
                    GraphGroups.Sort(new GroupComparer(SimpleOrientation.LeftToRight));
                }

            }
            else
            {
                GraphGroups.Sort(new GroupComparer(mcOrnttn));
            }
            // retGroups is a copy taken right after sorting, so its order matches the GraphGroups
            // index that is read below.
            ArrayList retGroups = (ArrayList)GraphGroups.Clone();

            // The collected nodes move by one group offset per unit of predecessor: horizontally
            // for a condition node and vertically otherwise. For example, predecessor -1 with a
            // vertical offset of 40 moves them up by 40, and predecessor 2 would move them by 80.
            if (gSubVAlign)
            {
                if (conditionNode)
                {
                    MoveRestGroupNodes(nodesNew, predecessor * LayoutInfo.HorizontalGroupOffset, 0);
                }
            }

            if (!conditionNode)
            {
                if (gSubVAlign)
                {
                    MoveRestGroupNodes(nodesNew, 0, predecessor * LayoutInfo.VerticalGroupOffset);
                }
            }

            // The growth of the group is the difference from the captured size; for example, a
            // width of 300 becoming 360 gives deltaX 60, and a group that shrinks gives a negative
            // value.
            bnds = mnGroup.Bounds;
            double deltaX = bnds.Width - width;
            bnds = mnGroup.Bounds;
            double deltaY = bnds.Height - height;

            // Move Groups which must be affected.
            int index = GraphGroups.IndexOf(mnGroup);
            ArrayList deltaXGroups = new ArrayList();
            ArrayList deltaYGroups = new ArrayList();
            Lane lnGrp = GetLane(mnGroup.StartGroupNode);
            if (index >= 0)
            {
                for (int i = index + 1; i < retGroups.Count; i++)
                {
                    if (IsSameLane(lnGrp, (retGroups[i] as Group).StartGroupNode) && !mnGroup.EndGroupNodes.Contains((retGroups[i] as Group).StartGroupNode))
                    {
                        deltaXGroups.Add(retGroups[i]);
                    }
                }
            }
            // Same-lane groups other than this one, and not ending at its start node, are
            // candidates for the vertical shift. On insertion they must overlap the area of the
            // moved nodes; on removal they must start below orign's bottom edge.
            for (int j = 0; j < retGroups.Count; j++)
            {
                if (!(retGroups[j] as Group).EndGroupNodes.Contains(mnGroup.StartGroupNode) && (retGroups[j] as Group) != mnGroup && IsSameLane(lnGrp, (retGroups[j] as Group).StartGroupNode))
                {
                    Rect theseBounds = (retGroups[j] as Group).Bounds;
                    if (predecessor > 0)
                    {
                        if (Common.OccupiedArea(nodesNew).IntersectsWith(theseBounds))
                        {
                            deltaYGroups.Add(retGroups[j]);
                        }
                    }
                    else
                    {
                        if (theseBounds.Y > orign.GetLayoutBounds().Bottom)
                        {
                            deltaYGroups.Add(retGroups[j]);
                        }
                    }
                }
            }

            // Redraw the links because of the logical rearrangement of the nodes.
            for (int i = 0; i < _graph.Links.Count; i++)
            {
                ArrayList LinkPts = new ArrayList();
                ILink currLink = _graph.Links[i];
                LinkPts.Add(new Point((currLink.Origin).GetLayoutCenter().X, (currLink.Origin).GetLayoutCenter().Y));
                LinkPts.Add(new Point((currLink.Destination).GetLayoutCenter().X, (currLink.Destination).GetLayoutCenter().Y));
                currLink.SetPoints(LinkPts);
            }

            // Shifts apply only with subgroup alignment: horizontally by the group's width change
            // for a condition node, otherwise vertically by its height change.
            if (gSubVAlign)
            {
                if (conditionNode)
                {
                    MoveRestNodes(deltaXGroups, deltaX, 0);
                }

                if (!conditionNode)
                {
                    // When groups must move but the height did not change, they still move one
                    // vertical group offset per unit of predecessor.
                    if (deltaYGroups.Count > 0 && deltaY == 0)
                    {
                        deltaY = predecessor * LayoutInfo.VerticalGroupOffset;
                    }
                    MoveRestNodes(deltaYGroups, 0, deltaY);
                }
            }

            return true;
        }

        /// <summary>
        /// Pre: InNode! = null
        /// Post: Inserts InNode in the process visualization respecting its logic, groupRule, connectorRule.
        /// Returns true if successful, otherwise false
        /// </summary>
        /// <param name="InNode">InNode - The new Node</param>
        /// <returns>True if the node is inserted successfully, otherwise false.</returns>
        public bool AddNode(INode InNode)
        {
            // conInNode is InNode's neighbour: the origin of its first in-link, or else the
            // destination of its first out-link. Its main group is the one that receives InNode.
            INode conInNode = null;

            RuleManagement();

            // Check if this node is the start node if so, return false

            System.Collections.ArrayList AnchorLogics = [];
            // Unlike InsertDeleteNode, any node whose LogicID is an anchor logic is refused here,
            // since it would start a group of its own.
            if (_fInfo.FlowLayoutRules.GetLayoutRule("StartGroupNode", out obj))
            {
                AnchorLogics = (System.Collections.ArrayList)obj;
            }


            if (AnchorLogics.Contains(InNode.Traits[FlowLayoutTraits.LogicID]?.ToString() ?? ""))
            {
                return false;
            }
            bool gSubVAlign = false;
            if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
            {
                gSubVAlign = (bool)obj;
            }

            if (_ruleType == PreferredRules.AllRules)
            {
                CorrectDistances("all");
            }
            if (gSubVAlign && _ruleType == PreferredRules.NodeRules)
            {
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    CorrectDistances("vertical");
                }
                else
                {
                    CorrectDistances("horizontal");
                }
            }

            // A node without links has no neighbour from which to take a group, so it is refused.
            if (InNode.InLinks.Count > 0)
            {
                conInNode = ((ILink)InNode.InLinks[0]).Origin;
            }
            else if (InNode.OutLinks.Count > 0)
            {
                conInNode = ((ILink)InNode.OutLinks[0]).Destination;
            }
            else
            {
                return false;
            }


            // Integer lane indexes are turned into Lane objects, as in InsertDeleteNode; an index
            // out of range aborts the method.
            foreach (INode n in _graph.Nodes)
            {
                if ((obj = n.Traits[FlowLayoutTraits.Lane]) != null && obj is not Lane)
                {
                    if (obj is int && (int)obj < Lanes.Count)
                    {
                        n.Traits[FlowLayoutTraits.Lane] = _lanes[(int)obj];
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            Group mnGroup = new Group();
            // The group is found through the neighbour and not through InNode, which has not been
            // placed in a group yet.
            INode orign = conInNode;

            if (DataOperations.Get(orign, "main_group", out obj))
            {

                if (obj is Group)
                {
                    mnGroup = obj as Group;
                }

            }
            else
            {
                // Rebuild path: the same cleanup, rule checks, node filter, group separation and
                // lane assignment as in InsertDeleteNode, followed by a second lookup of the
                // neighbour's group.
                foreach (INode n in iGraph.Nodes)
                {
                    if (n != InNode)
                    {
                        RemoveInternalKeys(n);
                    }
                }

                RuleManagement();

                if (_ruleType == PreferredRules.AllRules)
                {
                    System.Collections.ArrayList possibleConnectorRulesNames = [];
                    if (_fInfo.FlowLayoutRules.GetLayoutRule("Possible_ConnectorRules", out obj))
                    {
                        possibleConnectorRulesNames.AddRange(obj as System.Collections.ArrayList);
                    }

                    if (possibleConnectorRulesNames.Count <= 0)
                    {
                        return false;
                    }

                    int ruleCount = 0;
                    foreach (string ruleName in possibleConnectorRulesNames)
                    {
                        if (_fInfo.FlowLayoutRules.GetLayoutRule(ruleName, out obj))
                        {
                            ruleCount++;
                        }
                    }
                    if (ruleCount == 0)
                    {
                        return false;
                    }
                }



                Nodes.Clear();
                foreach (INode nd in _graph.Nodes.Clone())
                {
                    string nlog = "";
                    if (nd.Traits.Contains(FlowLayoutTraits.LogicID))
                    {
                        nlog = nd.Traits[FlowLayoutTraits.LogicID].ToString();
                    }

                    if (PossibleNodeLogic.Contains(nlog) || _ruleType == PreferredRules.AllRules)
                    {
                        _nodes.Add(nd);
                    }
                }
                // Seperate the Groups in the graph
                SeparateGraphGroups(iGraph, false);

                System.Collections.ArrayList nodesPrvsGr = (System.Collections.ArrayList)Nodes.Clone();

                if (_lanes == null || _lanes.Count <= 0)
                {
                    return false;
                }

                foreach (Lane ln in _lanes)
                {
                    foreach (INode nd in nodesPrvsGr)
                    {
                        Rect boundLane = ln.GetLayoutBounds();
                        if (boundLane.IntersectsWith(nd.GetLayoutBounds()))
                        {
                            nd.Traits[FlowLayoutTraits.Lane] = ln;
                            if (!ln.LaneNodes.Contains(nd))
                            {
                                ln.LaneNodes.Add(nd);
                            }
                        }
                    }
                }

                if (DataOperations.Get(orign, "main_group", out obj))
                {
                    if (obj is Group)
                    {
                        mnGroup = obj as Group;
                    }
                    else
                    {
                        return false;
                    }

                }
            }


            // Insert Node in Group
            Rect bnds = mnGroup.Bounds;
            double width = bnds.Width;
            double height = mnGroup.Bounds.Height;

            // InNode joins the group and is tagged with it before the group is arranged again.
            mnGroup.Nodes.Add(InNode);

           
            DataOperations.Set(InNode, "main_group", mnGroup);

            ArrayList nodesFGr = new ArrayList();
            nodesFGr.AddRange(mnGroup.Nodes);

            TakeAllLinkedGroups(mnGroup.EndGroupNodes, nodesFGr);

            foreach (object node in nodesFGr)
            {
                DataOperations.Set((INode)node, "ordered", Moved.No);
            }

            // Rearrange the Group in which the new Node is inserted.
            ArrayList newGroups = (ArrayList)GraphGroups.Clone();

            Group workGroup = mnGroup;
            // ArrangeSubGroup anchors on the start node's position, so a group without a start
            // node cannot be arranged.
            if (workGroup.StartGroupNode == null)
            {
                return false;
            }

            // Nodes are ordered by the main orientation before the sub group is laid out from the
            // start node's top-left corner, which keeps the start node in place.
            workGroup.Nodes.Sort(new NodeComparer(mcOrnttn));


            ArrangeSubGroup(workGroup, workGroup.StartGroupNode.GetLayoutBounds().X, workGroup.StartGroupNode.GetLayoutBounds().Y);



            ArrayList nodesNew = new ArrayList();
            nodesNew.AddRange(workGroup.Nodes);
            ArrayList EndGroupNodes = workGroup.EndGroupNodes;
            ArrayList RGroups = new ArrayList();
            // ArrangeLinkedGroups lays out the groups reached through the end nodes and returns
            // them in RGroups.
            RGroups = ArrangeLinkedGroups(workGroup, EndGroupNodes, mcOrnttn, RGroups);

            // In NodeRules mode, each arranged group is walked backwards, and within it the
            // control flow nodes are taken in chain order. Each node's connected set, extended
            // through the groups it reaches, is pushed past the previous node's set along the main
            // orientation.
            if (_ruleType == PreferredRules.NodeRules)
            {
                for (int i = RGroups.Count - 1; i >= 0; i--)
                {
                    {
                        ArrayList prvsNdOcc;
                        ArrayList prvsNdOccV = [];
                        Group gr = (Group)RGroups[i];

                        foreach (INode nd in OrderedControlFlowNodes(gr))
                        {
                            // The set from the previous control flow node becomes the comparison
                            // set; on the first pass it is the empty list, whose occupied area is
                            // not expected to pass the width or height test.
                            prvsNdOcc = prvsNdOccV;
                            prvsNdOccV = Common.TakeAllCnnctd(nd);
                            ArrayList endGrNds = Common.Intersection(prvsNdOccV, gr.EndGroupNodes);
                            prvsNdOccV = TakeAllLinkedGroups(endGrNds, prvsNdOccV);
                            prvsNdOccV = ArrayListOperations.Unique(prvsNdOccV);
                            // newNodesOcc refers to the same list as prvsNdOccV.
                            // RemoveConnected2PrvsLevelNodes edits that list and returns it, so
                            // nodes linked to a previous level are neither measured nor moved.
                            ArrayList newNodesOcc = prvsNdOccV;
                            // Nodes shared with the previous set are removed from it, so only the
                            // previous node's own nodes form the area that must be cleared.
                            foreach (INode tNode in Common.Intersection(prvsNdOccV, prvsNdOcc))
                            {
                                prvsNdOcc.Remove(tNode);
                            }
                            prvsNdOccV = RemoveConnected2PrvsLevelNodes(prvsNdOccV);

                            {
                                // Despite their names, prvsNodesLay is the area of the current
                                // node's set, and newNodesLay is the area of the previous node's
                                // set.
                                Rect prvsNodesLay = Common.OccupiedArea(prvsNdOccV);
                                Rect newNodesLay = Common.OccupiedArea(prvsNdOcc);

                                {
                                    double delta = 0;
                                    if (mcOrnttn == SimpleOrientation.LeftToRight)
                                    {
                                        // Left to right example: the previous area ends at 500 and
                                        // the current set starts at 450, so the current set moves
                                        // right by 50 plus the horizontal node distance.
                                        if (newNodesLay.Width > 0 && newNodesLay.Right > prvsNodesLay.X)
                                        {
                                            delta = Math.Abs(newNodesLay.Right - prvsNodesLay.X) + _fInfo.HorizontalNodeDistance;
                                            foreach (INode nodes2Move in newNodesOcc)
                                            {
                                                nodes2Move.SetLayoutBounds(new Rect(nodes2Move.GetLayoutBounds().X + delta, nodes2Move.GetLayoutBounds().Y, nodes2Move.GetLayoutBounds().Width, nodes2Move.GetLayoutBounds().Height));
                                            }
                                        }
                                    }
                                    else if (mcOrnttn == SimpleOrientation.TopToBottom)
                                    {
                                        // Top to bottom uses the vertical group offset as the gap,
                                        // not a node distance.
                                        if (newNodesLay.Height > 0 && newNodesLay.Bottom > prvsNodesLay.Y)
                                        {
                                            delta = Math.Abs(newNodesLay.Bottom - prvsNodesLay.Y) + _fInfo.VerticalGroupOffset;
                                            foreach (INode nodes2Move in newNodesOcc)
                                            {
                                                nodes2Move.SetLayoutBounds(new Rect(nodes2Move.GetLayoutBounds().X, nodes2Move.GetLayoutBounds().Y + delta, nodes2Move.GetLayoutBounds().Width, nodes2Move.GetLayoutBounds().Height));
                                            }
                                        }
                                    }
                                    else if (mcOrnttn == SimpleOrientation.RightToLeft)
                                    {
                                        // In the reversed orientations the current set moves
                                        // toward smaller coordinates, until it clears the previous
                                        // set's left or top edge.
                                        if (newNodesLay.Width > 0 && newNodesLay.Left < prvsNodesLay.Right)
                                        {
                                            delta = Math.Abs(newNodesLay.Left - prvsNodesLay.Right) + _fInfo.HorizontalNodeDistance;
                                            foreach (INode nodes2Move in newNodesOcc)
                                            {
                                                nodes2Move.SetLayoutBounds(new Rect(nodes2Move.GetLayoutBounds().X - delta, nodes2Move.GetLayoutBounds().Y, nodes2Move.GetLayoutBounds().Width, nodes2Move.GetLayoutBounds().Height));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (mcOrnttn == SimpleOrientation.BottomToTop)
                                        {
                                            if (newNodesLay.Height > 0 && newNodesLay.Top < prvsNodesLay.Bottom)
                                            {
                                                delta = Math.Abs(newNodesLay.Top - prvsNodesLay.Bottom) + _fInfo.VerticalGroupOffset;
                                                foreach (INode nodes2Move in newNodesOcc)
                                                {
                                                    nodes2Move.SetLayoutBounds(new Rect(nodes2Move.GetLayoutBounds().X, nodes2Move.GetLayoutBounds().Y - delta, nodes2Move.GetLayoutBounds().Width, nodes2Move.GetLayoutBounds().Height));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }

            // Nodes are ordered by their vertical centre before EnlargeGraph spreads them out with
            // the horizontal node distance.
            workGroup.Nodes.Sort(new YBoundsCenterComparer());


            EnlargeGraph egrph = new EnlargeGraph(mainConnector, mcOrnttn);
            egrph.ArrangeYTensor(workGroup.Nodes, _fInfo.HorizontalNodeDistance);

            // Groups that ArrangeLinkedGroups already placed are removed from the snapshot, so
            // they are kept out of the shifts computed below.
            foreach (Group gg in RGroups)
            {
                if (newGroups.Contains(gg))
                {
                    nodesNew.AddRange(gg.Nodes);
                    newGroups.Remove(gg);
                }

            }

            //arrange the nodes in the lane they belong
            Lane ndLn = new Lane();
            // InNode's lane trait must already be a Lane; a missing trait or a non-Lane value
            // aborts after the group has already been arranged.
            if ((obj = InNode.Traits[FlowLayoutTraits.Lane]) != null)
            {
                if (obj is Lane)
                {
                    ndLn = obj as Lane;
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
            // In NodeRules mode the lane's nodes are spread only across the main flow; in any
            // other mode they are spread in both directions, Y first.
            EnlargeGraph egraphLane = new EnlargeGraph(ndLn.LaneNodes, mainConnector, mcOrnttn);
            if (_ruleType == PreferredRules.NodeRules)
            {
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    egraphLane.RearrangeInYDrctn(_fInfo.VerticalNodeDistance);
                }
                else
                {
                    egraphLane.RearrangeInXDrctn(_fInfo.HorizontalNodeDistance);
                }

            }
            else
            {
                egraphLane.RearrangeInYDrctn(_fInfo.VerticalNodeDistance);
                egraphLane.RearrangeInXDrctn(_fInfo.HorizontalNodeDistance);
            }

            // Width and height growth of the group since its insertion, for example a height of
            // 200 becoming 260 gives deltaY 60.
            bnds = mnGroup.Bounds;
            double deltaX = bnds.Width - width;
            bnds = mnGroup.Bounds;
            double deltaY = bnds.Height - height;


            // Move Groups which must be affected.
            int index = GraphGroups.IndexOf(mnGroup);
            ArrayList deltaXGroups = new ArrayList();
            ArrayList deltaYGroups = new ArrayList();
            Lane lnGrp = GetLane(mnGroup.StartGroupNode);
            if (index >= 0)
            {
                for (int i = 0; i < newGroups.Count; i++)
                {
                    if (GraphGroups.IndexOf(newGroups[i]) > index && IsSameLane(lnGrp, (newGroups[i] as Group).StartGroupNode) && !mnGroup.EndGroupNodes.Contains((newGroups[i] as Group).StartGroupNode))
                    {
                        deltaXGroups.Add(newGroups[i]);
                    }
                }
            }
            // Vertical candidates are the remaining same-lane groups that start below the
            // neighbour's bottom edge and do not end at this group's start node.
            for (int j = 0; j < newGroups.Count; j++)
            {
                if (!(newGroups[j] as Group).EndGroupNodes.Contains(mnGroup.StartGroupNode) && (newGroups[j] as Group) != mnGroup && IsSameLane(lnGrp, (newGroups[j] as Group).StartGroupNode))
                {
                    Rect theseBounds = (newGroups[j] as Group).Bounds;
                    if (theseBounds.Y > conInNode.GetLayoutBounds().Bottom)
                    {
                        deltaYGroups.Add(newGroups[j]);
                    }

                }
            }


            // Redraw the links because of the logical rearrangement of the nodes.
            for (int i = 0; i < _graph.Links.Count; i++)
            {
                ArrayList LinkPts = new ArrayList();
                ILink currLink = _graph.Links[i];
                LinkPts.Add(new Point((currLink.Origin).GetLayoutCenter().X, (currLink.Origin).GetLayoutCenter().Y));
                LinkPts.Add(new Point((currLink.Destination).GetLayoutCenter().X, (currLink.Destination).GetLayoutCenter().Y));
                currLink.SetPoints(LinkPts);
            }

            // Both shifts apply only with subgroup alignment enabled; a zero delta leaves the
            // nodes where they are.
            if (gSubVAlign)
            {
                MoveRestNodes(deltaXGroups, deltaX, 0);
                MoveRestNodes(deltaYGroups, 0, deltaY);
            }
            return true;
        }


        /// <summary>
        /// Takes out of the given list the nodes for which IsConnectToPrvsLevel is true, and
        /// returns that same edited list. The removal is done in a second pass because removing
        /// items while enumerating an ArrayList makes the enumerator throw.
        /// </summary>
        private ArrayList RemoveConnected2PrvsLevelNodes(ArrayList nodesNew)
        {
            ArrayList connectedNodes = new ArrayList();
            foreach (INode nd in nodesNew)
            {
                if (nd.IsConnectToPrvsLevel())
                {
                    connectedNodes.Add(nd);
                }
            }
            foreach (INode nd in connectedNodes)
            {
                nodesNew.Remove(nd);
            }
            return nodesNew;
        }

        /// <summary>
        /// Same filter as the other overload, with the removed nodes also returned through
        /// connectedNodes.
        /// </summary>
        private ArrayList RemoveConnected2PrvsLevelNodes(ArrayList nodesNew, out ArrayList connectedNodes)
        {
            connectedNodes = new ArrayList();
            foreach (INode nd in nodesNew)
            {
                if (nd.IsConnectToPrvsLevel())
                {
                    connectedNodes.Add(nd);
                }
            }
            foreach (INode nd in connectedNodes)
            {
                nodesNew.Remove(nd);
            }
            return nodesNew;
        }

        /// <summary>
        /// Move all the nodes in a group by a specified point
        /// </summary>
        /// <param name="restGroups"></param>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        private void MoveRestNodes(ArrayList restGroups, double deltaX, double deltaY)
        {
            // Each node's bounds are offset as a struct copy and written back with
            // SetLayoutBounds; changing the copy alone would leave the node where it was.
            foreach (object group in restGroups)
            {
                foreach (INode nd in ((Group)group).Nodes)
                {
                    Rect bndNd = nd.GetLayoutBounds();
                    bndNd.Offset(deltaX, deltaY);
                    nd.SetLayoutBounds(bndNd);
                }
            }
        }
        /// <summary>
        /// A node without a lane trait is compared using a newly created Lane, and a trait that is
        /// not a Lane becomes null through the as cast.
        /// </summary>
        private bool IsSameLane(Lane ln, INode inode)
        {
            Lane i2Node = new Lane();
            if (inode.Traits.Contains(FlowLayoutTraits.Lane))
            {
                i2Node = inode.Traits[FlowLayoutTraits.Lane] as Lane;
            }
            return i2Node == ln;
        }

        /// <summary>
        /// Returns the node's Lane trait, a newly created Lane when the trait is absent, or null
        /// when the trait is not a Lane.
        /// </summary>
        private Lane GetLane(INode inode)
        {
            Lane ln = new Lane();
            if (inode.Traits.Contains(FlowLayoutTraits.Lane))
            {
                ln = inode.Traits[FlowLayoutTraits.Lane] as Lane;
            }
            return ln;
        }
        /// <summary>
        /// Move all the input nodes by a specified point
        /// </summary>
        /// <param name="restNodes"></param>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>

        private void MoveRestGroupNodes(ArrayList restNodes, double deltaX, double deltaY)
        {
            // Offsets each listed node by the same amount, whatever group it belongs to.
            foreach (INode nd in restNodes)
            {
                Rect bndNd = nd.GetLayoutBounds();
                bndNd.Offset(deltaX, deltaY);
                nd.SetLayoutBounds(bndNd);
            }
        }

        /// <summary>
        /// Retruns a list of all the nodes which the check condition is satisfied.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="checkPt"></param>
        /// <param name="ort"></param>
        /// <returns></returns>
        private ArrayList GetRestNodes(ArrayList nodes, double checkPt, Orientation ort)
        {
            // Keeps the nodes whose left edge (horizontal) or top edge (vertical) is at or past
            // checkPt; for example, with checkPt 100, a node at X 100 is kept and one at X 99 is
            // not. Any other orientation value returns an empty list.
            ArrayList checkedNodes = new ArrayList();
            Rect bnds;
            if (ort == Orientation.Horizontal)
            {
                foreach (INode nd in nodes)
                {
                    bnds = nd.GetLayoutBounds();
                    if (bnds.X >= checkPt)
                    {
                        checkedNodes.Add(nd);
                    }
                }
            }
            else if (ort == Orientation.Vertical)
            {
                foreach (INode nd in nodes)
                {
                    bnds = nd.GetLayoutBounds();
                    if (bnds.Y >= checkPt)
                    {
                        checkedNodes.Add(nd);
                    }
                }
            }
            return checkedNodes;
        }

        /// <summary>
        /// Note: Pre. prvsGr! = null
        /// </summary>
        /// <param name="prvsGr"></param>
        private ArrayList ControlFlowNodes(Group prvsGr)
        {
            // Keeps, in the group's own node order, every node that CntrlFlowNode accepts for this
            // group.
            System.Collections.ArrayList cntrlFlwNodes = new ArrayList();
            foreach (INode nd in prvsGr.Nodes)
            {
                if (CntrlFlowNode(nd, prvsGr))
                {
                    cntrlFlwNodes.Add(nd);
                }
            }
            return cntrlFlwNodes;
        }


        private ArrayList OrderedControlFlowNodes(Group prvsGr)
        {
            // Builds the control flow nodes as a chain starting at the group's start node, each
            // step asking TakeNextCntrlFlowNode for the successor among those not yet taken.
            System.Collections.ArrayList cntrlFlwNodes = new ArrayList();
            foreach (INode nd in prvsGr.Nodes)
            {
                if (CntrlFlowNode(nd, prvsGr))
                {
                    cntrlFlwNodes.Add(nd);
                }
            }

            // The loop runs at most once per control flow node, for example three times for three
            // nodes, so it ends even if the chain never returns to its current node.
            int coun = cntrlFlwNodes.Count;
            System.Collections.ArrayList controlFlowNodes = new ArrayList();
            INode CurrentNode = prvsGr.StartGroupNode;
            while (coun > 0)
            {
                CurrentNode.Traits[FlowLayoutTraits.LogicID].ToString();
                INode takenConNode = TakeNextCntrlFlowNode(CurrentNode, cntrlFlwNodes);
                // A step that returns the current node means no successor was found, and the chain
                // stops.
                if (takenConNode == CurrentNode)
                {
                    break;
                }
                cntrlFlwNodes.Remove(takenConNode);
                coun--;
                CurrentNode = takenConNode;
                controlFlowNodes.Add(takenConNode);
            }
            // The start node always heads the result: it is the only entry when no successor was
            // found, and otherwise it is put in front unless it is already present.
            if (controlFlowNodes.Count == 0)
            {
                controlFlowNodes.Add(prvsGr.StartGroupNode);
            }
            else
            {
                if (!controlFlowNodes.Contains(prvsGr.StartGroupNode))
                {
                    controlFlowNodes.Insert(0, prvsGr.StartGroupNode);
                }
            }
            // Duplicates are removed before the chain is returned.
            controlFlowNodes = ArrayListOperations.Unique(controlFlowNodes);
            return controlFlowNodes;


        }
    }
}
