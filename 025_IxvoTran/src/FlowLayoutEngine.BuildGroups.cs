/*
 * Splits the engine's layout nodes into process groups and ordered node sequences. InitializeRules
 * copies the orientation and logic-ID lists from the layout rules into fields that every later
 * method reads, so it needs to run before them. ArrangeNodes sorts a copy of Nodes and hands it to
 * BuildProcessGroups, which repeatedly asks TryBuildGroup for a group and removes the nodes that
 * group claims until none are left. TryBuildGroup picks a start node and grows the group through
 * the mutually recursive Collect* walks, which mark each visited node with runtime data so later
 * walks skip it. The shared lookupResult field is overwritten by nearly every lookup, so it only
 * holds meaning right after the call that filled it.
 */
using System;
using System.Collections;
using IxvoTran.Layout;

internal partial class FlowLayoutEngine
{
    #region Private Methods
    /// <summary>
    /// Fills the rule fields. In NodeRules mode it reads the orientation, the excluded logic ID,
    /// and the candidate and following ID lists, then builds allRuleLogicIds and the wider
    /// PossibleNodeLogic. It also adds VerticalSubgroupsAlignment when that rule is absent and
    /// removes two rules. In any other mode the excluded ID is NotSpecified's text, the following
    /// list stays empty, the candidate rule may be a single string, and PossibleNodeLogic is left
    /// empty.
    /// </summary>
    private void InitializeRules()
    {
        this.preferredRules = this.layoutOptions.FlowLayoutRules.PreferredRules;

        if (this.preferredRules == PreferredRules.NodeRules)
        {
            this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14781), out this.lookupResult);
            // The orientation falls back to LeftToRight when the rule's value is missing or is not
            // a SimpleOrientation.
            if (this.lookupResult is SimpleOrientation)
            {
                this.orientation = (SimpleOrientation)this.lookupResult;
            }
            else
            {
                this.orientation = SimpleOrientation.LeftToRight;
            }

            this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14804), out this.lookupResult);
            this.excludedLogicId = this.lookupResult.ToString();

            // Fresh empty lists mean a missing or non-list rule value leaves them empty rather
            // than null, which the Contains calls in the Collect walks rely on.
            this.candidateLogicIds = new ArrayList();
            this.followingLogicIds = new ArrayList();
            this.allRuleLogicIds = new ArrayList();
            this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14793), out this.lookupResult);
            if (this.lookupResult is ArrayList)
            {
                // Assigns the rule's own ArrayList reference, so the field and the rule share one
                // list object.
                this.candidateLogicIds = (ArrayList)this.lookupResult;
            }

            this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14842), out this.lookupResult);
            if (this.lookupResult is ArrayList)
            {
                this.followingLogicIds = (ArrayList)this.lookupResult;
            }

            // allRuleLogicIds is the candidates followed by the following IDs, with duplicates
            // kept. For example, candidates [A,B] and following [C] give [A,B,C].
            this.allRuleLogicIds.AddRange(this.candidateLogicIds);
            this.allRuleLogicIds.AddRange(this.followingLogicIds);

            // PossibleNodeLogic starts as a copy of allRuleLogicIds and may grow with two optional
            // lists. In NodeRules mode it decides which neighbour logic IDs a walk may pull into a
            // group.
            this.PossibleNodeLogic = new ArrayList();
            this.PossibleNodeLogic.AddRange(this.allRuleLogicIds);

            // Both the success flag and the type test must hold, so a missing rule or a value that
            // is not a list adds nothing.
            if (this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14821), out this.lookupResult) &&
                this.lookupResult is ArrayList)
            {
                this.PossibleNodeLogic.AddRange(this.lookupResult as ArrayList);
            }

            if (this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(15897), out this.lookupResult) &&
                this.lookupResult is ArrayList)
            {
                this.PossibleNodeLogic.AddRange(this.lookupResult as ArrayList);
            }

            // Adds the alignment rule as true only when it is absent, so an explicit value already
            // set by the caller is kept.
            if (!this.layoutOptions.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out this.lookupResult))
            {
                this.layoutOptions.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, true);
            }

            this.layoutOptions.FlowLayoutRules.RemovetLayoutRule(ResourceStrings.GetString(15922));
            this.layoutOptions.FlowLayoutRules.RemovetLayoutRule(ResourceStrings.GetString(15905));
        }
        else
        {
            this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14781), out this.lookupResult);
            if (this.lookupResult is SimpleOrientation)
            {
                this.orientation = (SimpleOrientation)this.lookupResult;
            }
            else
            {
                this.orientation = SimpleOrientation.LeftToRight;
            }

            // In this mode no link is excluded by a rule value; the Collect walks compare link IDs
            // against this text instead.
            this.excludedLogicId = FlowLayoutTraits.NotSpecified.ToString();

            this.candidateLogicIds = new ArrayList();
            this.followingLogicIds = new ArrayList();
            this.allRuleLogicIds = new ArrayList();
            this.layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14793), out this.lookupResult);
            if (this.lookupResult is ArrayList)
            {
                this.candidateLogicIds = (ArrayList)this.lookupResult;
            }
            else if (this.lookupResult is string)
            {
                // A single string rule value becomes a one-element candidate list, so later
                // Contains tests work the same way as for a list.
                this.candidateLogicIds.Add(this.lookupResult);
            }

            this.allRuleLogicIds.AddRange(this.candidateLogicIds);
            this.PossibleNodeLogic = new ArrayList();
        }
    }

    private void ArrangeNodes(IDiagramDocument document, bool identifyGroupType)
    {
        // ArrayList.Clone is shallow, so this reorders and later shrinks a separate list of the
        // same node objects while Nodes keeps its order.
        var clonedNodes = (ArrayList)this.Nodes.Clone();
        // This sort fixes the order PickStartNode scans in, and PickStartNode takes the first node
        // that qualifies.
        clonedNodes.Sort(new OrientationComparer2(this.orientation));

        this.BuildProcessGroups(clonedNodes, this.orientation);
    }

    /// <summary>
    /// Works in rounds. When identificationEnds is false it builds a fresh group from a chosen
    /// start. When it is true it grows follow-up groups from the end nodes of the last round's
    /// groups. Each node a group claims is removed from nodes and from identifiedNodesCount, and
    /// the loop ends when that count reaches zero. Nodes of linked groups gather in
    /// identifiedLinkedGroups, which is reset only when a fresh group starts, and the list is added
    /// to nodeSequences after each round in which it has entries.
    /// </summary>
    private void BuildProcessGroups(ArrayList nodes, SimpleOrientation orientation)
    {
        ArrayList newlyIdentifiedNodes = new ArrayList();
        // A separate counter, decremented at each removal from nodes, so it tracks how many nodes
        // remain to be claimed.
        int identifiedNodesCount = nodes.Count;
        bool identificationEnds = false;
        ArrayList identifiedLinkedGroups = new ArrayList();
        bool isNewGroupCreated = true;
        while (identifiedNodesCount > 0)
        {
            NodeGroup newGroup = new NodeGroup();
            ArrayList resultLogicGroup = new ArrayList();
            ArrayList linkedNodesGroups = new ArrayList();
            if (!identificationEnds)
            {
                // A null start lets TryBuildGroup choose the start itself from startCandidates or
                // the sorted list.
                isNewGroupCreated = this.TryBuildGroup(null, nodes, out newGroup);
                identifiedLinkedGroups = new ArrayList();
            }
            else
            {
                // Follow-up round: each end node collected in the previous round seeds a group
                // through CollectFollowingGroups.
                this.CollectFollowingGroups(ResourceStrings.GetString(15999), newlyIdentifiedNodes, nodes, out resultLogicGroup);
            }

            // A fresh group is used only when TryBuildGroup accepted its start. After a rejected
            // start resultLogicGroup is still the new empty list, so the round processes no
            // groups.
            if (!identificationEnds && isNewGroupCreated)
            {
                linkedNodesGroups.Add(newGroup);
            }
            else
            {
                linkedNodesGroups = (ArrayList)resultLogicGroup.Clone();
            }

            // A rejected start comes back as StartGroupNode with a false result. Dropping it from
            // nodes and the counter ensures the loop progresses and the same node is not offered
            // again.
            if (!isNewGroupCreated && nodes.Contains(newGroup.StartGroupNode))
            {
                nodes.Remove(newGroup.StartGroupNode);
                identifiedNodesCount--;
            }

            newlyIdentifiedNodes = new ArrayList();
            // With no groups this round, the next round goes back to building a fresh group.
            if (linkedNodesGroups.Count <= 0)
            {
                identificationEnds = false;
            }

            // For each group, nodes still in the working list are claimed and removed. The flag
            // records whether this group claimed anything.
            foreach (NodeGroup group in linkedNodesGroups)
            {
                identificationEnds = false;
                for (int i = 0; i < group.Nodes.Count; i++)
                {
                    LayoutNode currentNode = (LayoutNode)group.Nodes[i];
                    if (nodes.Contains(currentNode))
                    {
                        if (group.EndGroupNodes.Contains(currentNode))
                        {
                            if (!group.EndGroupNodes.Contains(currentNode))
                            {
                                continue;
                            }

                            // An end node stays in the working list when it has no LogicID or its
                            // LogicID is a candidate ID, so it can still start a later group.
                            // Every other node is removed.
                            if ((this.lookupResult = currentNode.Traits[FlowLayoutTraits.LogicID]) == null
                                || this.candidateLogicIds.Contains(this.lookupResult.ToString()))
                            {
                                continue;
                            }
                        }

                        nodes.Remove(currentNode);
                        identifiedNodesCount--;
                        identificationEnds = true;
                    }
                }

                // Only groups that claimed at least one node are recorded. Their end nodes become
                // the seeds of the next follow-up round.
                if (identificationEnds)
                {
                    this.Groups.Add(group);
                    identifiedLinkedGroups.AddRange(group.Nodes);
                    newlyIdentifiedNodes.AddRange(group.EndGroupNodes);
                }
            }

            if (identifiedLinkedGroups.Count > 0)
            {
                this.nodeSequences.Add(identifiedLinkedGroups);
            }
        }
    }

    /// <summary>
    /// Builds one group per start node against a clone of existingNodes. Each group's nodes are
    /// removed from the clone, so a later start in the same call cannot claim them again, while the
    /// caller's list is left for the caller to trim. A group that claims no node still present in
    /// the clone is dropped.
    /// </summary>
    private void CollectFollowingGroups(string alignment, ArrayList startGroupNodes, ArrayList existentNodes, out ArrayList linkedLogicGroups)
    {
        linkedLogicGroups = new ArrayList();
        NodeGroup tmpGroup;
        // Candidate nodes
        ArrayList clonedArr = (ArrayList)existentNodes.Clone();
        bool identificationEnds;

        foreach (LayoutNode n in startGroupNodes)
        {
            // With a non-null start, TryBuildGroup skips start selection and returns true, so only
            // the clone check decides whether the group is kept.
            bool newGroupCreated = this.TryBuildGroup(n, clonedArr, out tmpGroup);
            identificationEnds = false;
            if (newGroupCreated)
            {
                for (int i = 0; i < tmpGroup.Nodes.Count; i++)
                {
                    LayoutNode n2 = (LayoutNode)tmpGroup.Nodes[i];
                    if (clonedArr.Contains(n2))
                    {
                        clonedArr.Remove(n2);
                        identificationEnds = true;
                    }
                }
            }

            if (identificationEnds)
            {
                linkedLogicGroups.Add(tmpGroup);
            }
        }
    }

    /// <summary>
    /// Returns the first node, in list order, whose LogicID is in possibleLogicID and which has no
    /// other input path by HasOtherInputPath. Otherwise it returns the list's first node, so the
    /// list must not be empty. For example, in [X without an ID, Y with candidate ID A reachable
    /// from another A node, Z with ID A], it returns Z.
    /// </summary>
    private LayoutNode PickStartNode(ArrayList nodesInLayout, ArrayList possibleLogicID, ArrayList alreadyIdentifiedNodes, string logicID)
    {
        LayoutNode firstNode = (LayoutNode)nodesInLayout[0];
        foreach (LayoutNode n in nodesInLayout)
        {
            string nodeLogicId = n.Traits[FlowLayoutTraits.LogicID] as string;
            if (nodeLogicId != null && possibleLogicID.Contains(nodeLogicId)
                && !this.HasOtherInputPath(n, possibleLogicID, logicID))
            {
                firstNode = n;
                break;
            }
        }

        return firstNode;
    }

    /// <summary>
    /// Chooses a start node (given, or picked when null), marks it, and gathers the group in a
    /// fixed order: upstream and downstream "other logic" walks, then an upstream walk, then a
    /// downstream walk. Returns false only when a picked start is rejected. In that case only
    /// StartGroupNode is set.
    /// </summary>
    private bool TryBuildGroup(
        object startGroupNode,
        ArrayList clonedArr,
        out NodeGroup resultGroup)
    {
        resultGroup = new NodeGroup();
        LayoutNode firstNode;
        ArrayList newNodesAplied = new ArrayList();
        ArrayList logicGroup;
        ArrayList endGroupNodes;

        // We need to set the start of the group.
        if (startGroupNode == null)
        {
            // After both sorts, index 0 is the candidate ranked first by NodeOrderComparer with
            // its minimal/high priority settings.
            this.startCandidates.Sort(new OrientationComparer2(this.orientation));
            this.startCandidates.Sort(new NodeOrderComparer(NodeOrderComparer.PriorityOrder.Minimal,
                    NodeOrderComparer.PriorityKind.High));

            string logicIDCandidate;
            if (this.startCandidates.Count > 0)
            {
                LayoutNode mainProcessCandidate = this.startCandidates[0] as LayoutNode;
                // A candidate wins only if it carries a MainProcessPriority below int.MaxValue. A
                // missing trait or one equal to int.MaxValue falls back to PickStartNode.
                if (mainProcessCandidate.Traits.Contains(FlowLayoutTraits.MainProcessPriority) && (int)mainProcessCandidate.Traits[FlowLayoutTraits.MainProcessPriority] < int.MaxValue)
                {
                    firstNode = mainProcessCandidate;
                }
                else
                {
                    firstNode = this.PickStartNode(clonedArr, this.candidateLogicIds, this.allRuleLogicIds, this.excludedLogicId);
                }
            }
            else
            {
                firstNode = this.PickStartNode(clonedArr, this.candidateLogicIds, this.allRuleLogicIds, this.excludedLogicId);
            }
            // Removing the chosen node keeps it from being picked from startCandidates again in
            // later rounds.
            if (this.startCandidates.Contains(firstNode))
            {
                this.startCandidates.Remove(firstNode);
            }

            logicIDCandidate = firstNode.Traits[FlowLayoutTraits.LogicID] as string;

            // In NodeRules mode a start whose LogicID lies outside PossibleNodeLogic is rejected.
            // A start with no LogicID is accepted.
            if ((logicIDCandidate != null
                && this.preferredRules == PreferredRules.NodeRules
                && !this.PossibleNodeLogic.Contains(logicIDCandidate)))
            {
                resultGroup.StartGroupNode = firstNode;
                return false;
            }
        }
        else
        {
            firstNode = (LayoutNode)startGroupNode;
        }

        // The start node is always the first entry of the group's node list.
        newNodesAplied.Add(firstNode);
        // The start's flag under this key moves one step per use: absent, not the enum type, or
        // NotSpecified becomes No, and No becomes Yes. So a node that starts a second group reads
        // Yes, which the marking loop below checks.
        NodeDataHelper.TryGetRuntimeData(firstNode, ResourceStrings.GetString(16004), out this.lookupResult);
        if (this.lookupResult != null && this.lookupResult is LinkedToOtherProcessGroup)
        {
            LinkedToOtherProcessGroup prop = (LinkedToOtherProcessGroup)this.lookupResult;
            if (prop == LinkedToOtherProcessGroup.No)
            {
                NodeDataHelper.SetRuntimeData(firstNode, ResourceStrings.GetString(16004), LinkedToOtherProcessGroup.Yes);
            }
            else if (prop == LinkedToOtherProcessGroup.NotSpecified)
            {
                NodeDataHelper.SetRuntimeData(firstNode, ResourceStrings.GetString(16004), LinkedToOtherProcessGroup.No);
            }
        }
        else
        {
            NodeDataHelper.SetRuntimeData(firstNode, ResourceStrings.GetString(16004), LinkedToOtherProcessGroup.No);
        }

        // Stores the start node as a rule in LayoutInfo's rules, not in layoutOptions' rules.
        this.LayoutInfo.FlowLayoutRules.AddLayoutRule(ResourceStrings.GetString(16042), firstNode);

        logicGroup = new ArrayList();
        // Each walk returns the same list grown, so the order matters: nodes added by an earlier
        // walk fail the not-yet-in-group test of later walks in NodeRules mode.
        logicGroup = this.CollectUpstreamOtherLogic(firstNode, logicGroup, this.allRuleLogicIds, this.excludedLogicId);
        logicGroup = this.CollectDownstreamOtherLogic(firstNode, logicGroup, this.allRuleLogicIds, this.excludedLogicId);
        logicGroup = this.CollectUpstreamNodes(firstNode, logicGroup, this.allRuleLogicIds);

        newNodesAplied.AddRange(logicGroup);

        // The downstream walk starts from the start node plus everything gathered so far, so those
        // nodes already count as members when it runs.
        endGroupNodes = new ArrayList();
        endGroupNodes.Add(firstNode);
        endGroupNodes.AddRange(logicGroup);
        endGroupNodes = this.CollectDownstreamNodes(firstNode, endGroupNodes, this.allRuleLogicIds);

        // Adds only nodes not yet present, merging the downstream results into the group's node
        // list.
        foreach (LayoutNode templogicNode in endGroupNodes)
        {
            if (!newNodesAplied.Contains(templogicNode))
            {
                newNodesAplied.Add(templogicNode);
            }
        }

        ArrayList additionalEndNodes = new ArrayList();
        // EndGroupNodes come from GroupBoundsHelper's result, not from the endGroupNodes list
        // built above.
        additionalEndNodes = GroupBoundsHelper.ComputeAdditionalGraphStruct(firstNode, newNodesAplied, this.allRuleLogicIds);

        resultGroup.StartGroupNode = firstNode;
        resultGroup.EndGroupNodes = additionalEndNodes;
        newNodesAplied = CollectionUtilities.RemoveDuplicates(newNodesAplied);
        resultGroup.Nodes = newNodesAplied;

        // Mark the previously visited nodes
        foreach (LayoutNode preprocessedNode in resultGroup.Nodes)
        {
            // Every member records this group under a runtime key, except a node that already
            // holds a NodeGroup and whose start flag reads Yes. Such a node keeps its earlier
            // group.
            NodeDataHelper.TryGetRuntimeData(preprocessedNode, ResourceStrings.GetString(16123), out this.lookupResult);
            if (this.lookupResult is NodeGroup)
            {
                NodeDataHelper.TryGetRuntimeData(preprocessedNode, ResourceStrings.GetString(16004), out this.lookupResult);
                if (this.lookupResult != null && this.lookupResult is LinkedToOtherProcessGroup
                    && (LinkedToOtherProcessGroup)this.lookupResult == LinkedToOtherProcessGroup.Yes)
                {
                    continue;
                }
            }

            NodeDataHelper.SetRuntimeData(preprocessedNode, ResourceStrings.GetString(16123), resultGroup);
        }

        return true;
    }

    /// <summary>
    /// Returns true when a predecessor of node connects, through CollectLinkedLogicNodes, to a node
    /// whose LogicID is in the given list. node is seeded into operatingNodes so the search never
    /// goes back through it. That list is shared across in-links, so nodes explored from one
    /// predecessor are not explored again from the next.
    /// </summary>
    private bool HasOtherInputPath(LayoutNode node, ArrayList nodes, string alignment)
    {
        bool related = false;
        ArrayList operatingNodes = new ArrayList();
        operatingNodes.Add(node);
        foreach (IDiagramLink firstLink in node.InLinks)
        {
            if (this.CollectLinkedLogicNodes(firstLink.Origin, operatingNodes, nodes, new ArrayList()).Count > 0)
            {
                related = true;
                break;
            }
        }

        return related;
    }

    /// <summary>
    /// Walks in-links and adds eligible origins to logicGroup. A link joining two candidate-ID
    /// nodes or two following-ID nodes is skipped. In TraitRules mode every other link is eligible.
    /// In NodeRules mode the origin must be new to the group and have an ID in PossibleNodeLogic,
    /// and its TryGetLinkOrigin result must either fail or be another node already in the group.
    /// </summary>
    private ArrayList CollectUpstreamOtherLogic(LayoutNode node, ArrayList logicGroup, ArrayList tLogic, string alignment)
    {
        LayoutNode tmpUAGStartingNode;
        string tmpNodeLogicId = node.Traits[FlowLayoutTraits.LogicID] as string;

        foreach (IDiagramLink link in node.InLinks)
        {
            string tmpLinkLogicId = link.Origin.Traits[FlowLayoutTraits.LogicID] as string;

            if ((this.candidateLogicIds.Contains(tmpNodeLogicId) && this.candidateLogicIds.Contains(tmpLinkLogicId))
                || (this.followingLogicIds.Contains(tmpNodeLogicId) && this.followingLogicIds.Contains(tmpLinkLogicId)))
            {
                continue;
            }

            if ((!logicGroup.Contains(link.Origin) && tmpLinkLogicId != null && this.PossibleNodeLogic.Contains(tmpLinkLogicId)
                    && this.preferredRules == PreferredRules.NodeRules
                    && ((this.TryGetLinkOrigin(link.Origin, out tmpUAGStartingNode)
                        && tmpUAGStartingNode != link.Origin
                        && logicGroup.Contains(tmpUAGStartingNode))
                    || !this.TryGetLinkOrigin(link.Origin, out tmpUAGStartingNode)))
                || this.preferredRules == PreferredRules.TraitRules)
            {
                string linkLogicId = link.Traits[FlowLayoutTraits.LogicID] as string;
                if (linkLogicId == null)
                {
                    linkLogicId = "";
                }

                // The flag under this key drives the outcome. Present as No or Yes, or with a link
                // ID equal to alignment, the link is skipped entirely. NotSpecified, or absent
                // with a different link ID, adds the origin and sets No. Setting No before
                // recursing is what stops cycles, including in TraitRules mode where no membership
                // test is made.
                NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(16332), out this.lookupResult);
                if (this.lookupResult != null && this.lookupResult is LinkedToOtherProcessGroup)
                {
                    LinkedToOtherProcessGroup logicPossition = (LinkedToOtherProcessGroup)this.lookupResult;

                    if (linkLogicId == alignment || logicPossition == LinkedToOtherProcessGroup.No || logicPossition == LinkedToOtherProcessGroup.Yes)
                    {
                        continue;
                    }
                    else if (logicPossition == LinkedToOtherProcessGroup.NotSpecified)
                    {
                        logicGroup.Add(link.Origin);
                        NodeDataHelper.SetRuntimeData(link.Origin, ResourceStrings.GetString(16332), LinkedToOtherProcessGroup.No);
                    }
                }
                else if (linkLogicId != alignment)
                {
                    logicGroup.Add(link.Origin);
                    NodeDataHelper.SetRuntimeData(link.Origin, ResourceStrings.GetString(16332), LinkedToOtherProcessGroup.No);
                }

                tmpLinkLogicId = link.Origin.Traits[FlowLayoutTraits.LogicID] as string;
                // Nodes whose LogicID is in tLogic are added but not expanded, so rule-ID nodes
                // bound the walk. Other added origins are expanded both upstream and downstream.
                if (linkLogicId != alignment
                    && (tmpLinkLogicId == null || !tLogic.Contains(tmpLinkLogicId)))
                {
                    logicGroup = this.CollectUpstreamOtherLogic(link.Origin, logicGroup, tLogic, alignment);
                    logicGroup = this.CollectDownstreamOtherLogic(link.Origin, logicGroup, tLogic, alignment);
                }
            }
        }
        return logicGroup;
    }

    /// <summary>
    /// Mirror of CollectUpstreamOtherLogic over out-links and destinations, with its own runtime
    /// key. The two recurse into each other, and the No flag each sets before recursing keeps them
    /// from revisiting a node.
    /// </summary>
    private ArrayList CollectDownstreamOtherLogic(LayoutNode node, ArrayList logicGroup, ArrayList tLogic, string alignment)
    {
        LayoutNode tmpUAGStartingNode;
        string tmpNodeLogicId = node.Traits[FlowLayoutTraits.LogicID] as string;

        foreach (IDiagramLink link in node.OutLinks)
        {
            string tmpLinkLogicId = link.Destination.Traits[FlowLayoutTraits.LogicID] as string;

            if ((this.candidateLogicIds.Contains(tmpNodeLogicId) && this.candidateLogicIds.Contains(tmpLinkLogicId))
                || (this.followingLogicIds.Contains(tmpNodeLogicId) && this.followingLogicIds.Contains(tmpLinkLogicId)))
            {
                continue;
            }

            if ((!logicGroup.Contains(link.Destination) && tmpLinkLogicId != null && this.PossibleNodeLogic.Contains(tmpLinkLogicId)
                    && this.preferredRules == PreferredRules.NodeRules
                    && ((this.TryGetLinkOrigin(link.Destination, out tmpUAGStartingNode)
                        && tmpUAGStartingNode != link.Destination
                        && logicGroup.Contains(tmpUAGStartingNode))
                    || !this.TryGetLinkOrigin(link.Destination, out tmpUAGStartingNode)))
                || this.preferredRules == PreferredRules.TraitRules)
            {
                string linkLogicId = link.Traits[FlowLayoutTraits.LogicID] as string;
                if (linkLogicId == null)
                {
                    linkLogicId = "";
                }

                // Same outcomes as the upstream walk: an existing No or Yes, or a link ID equal to
                // alignment, skips the link. Otherwise the destination is added and marked No
                // under this key.
                NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(16267), out this.lookupResult);
                if (this.lookupResult != null && this.lookupResult is LinkedToOtherProcessGroup)
                {
                    LinkedToOtherProcessGroup logicPossition = (LinkedToOtherProcessGroup)this.lookupResult;

                    if (linkLogicId == alignment || logicPossition == LinkedToOtherProcessGroup.No || logicPossition == LinkedToOtherProcessGroup.Yes)
                    {
                        continue;
                    }
                    else if (logicPossition == LinkedToOtherProcessGroup.NotSpecified)
                    {
                        logicGroup.Add(link.Destination);
                        NodeDataHelper.SetRuntimeData(link.Destination, ResourceStrings.GetString(16267), LinkedToOtherProcessGroup.No);
                    }
                }
                else if (linkLogicId != alignment)
                {
                    logicGroup.Add(link.Destination);
                    NodeDataHelper.SetRuntimeData(link.Destination, ResourceStrings.GetString(16267), LinkedToOtherProcessGroup.No);
                }

                tmpLinkLogicId = link.Destination.Traits[FlowLayoutTraits.LogicID] as string;
                // A destination with an ID in tLogic is a boundary. It is kept in the group, but
                // the walk does not continue through it.
                if (linkLogicId != alignment
                    && (tmpLinkLogicId == null || !tLogic.Contains(tmpLinkLogicId)))
                {
                    logicGroup = this.CollectUpstreamOtherLogic(link.Destination, logicGroup, tLogic, alignment);
                    logicGroup = this.CollectDownstreamOtherLogic(link.Destination, logicGroup, tLogic, alignment);
                }
            }
        }

        return logicGroup;
    }

    // Called when new structure is being identified
    private ArrayList CollectDownstreamNodes(LayoutNode n, ArrayList logicGroup, ArrayList tLogic)
    {
        // Downstream walk with no alignment test on link IDs. In NodeRules mode it also requires
        // that the destination's TryGetLinkOrigin result is not a candidate node by
        // IsCandidateNode. It shares its runtime key with no other method here.
        LayoutNode tmpUAGStartingNode;

        string tmpNodeLogicId = n.Traits[FlowLayoutTraits.LogicID] as string;

        // Some of the successors
        foreach (IDiagramLink link in n.OutLinks)
        {
            string tmpLinkLogicId = link.Destination.Traits[FlowLayoutTraits.LogicID] as string;

            if ((this.candidateLogicIds.Contains(tmpNodeLogicId) && this.candidateLogicIds.Contains(tmpLinkLogicId))
                || (this.followingLogicIds.Contains(tmpNodeLogicId) && this.followingLogicIds.Contains(tmpLinkLogicId)))
            {
                continue;
            }

            // Same filters as the other walks, plus the IsCandidateNode test, so a destination
            // tied to a candidate start node is not pulled in through that start.
            if ((!logicGroup.Contains(link.Destination) && tmpLinkLogicId != null && this.PossibleNodeLogic.Contains(tmpLinkLogicId)
                    && this.preferredRules == PreferredRules.NodeRules
                    && ((this.TryGetLinkOrigin(link.Destination, out tmpUAGStartingNode)
                        && tmpUAGStartingNode != link.Destination
                        && logicGroup.Contains(tmpUAGStartingNode)
                        && !this.IsCandidateNode(tmpUAGStartingNode))
                    || !this.TryGetLinkOrigin(link.Destination, out tmpUAGStartingNode)))
                || this.preferredRules == PreferredRules.TraitRules)
            {
                // An existing No or Yes flag under this key skips the destination. Otherwise it is
                // added and flagged No before any recursion, which breaks cycles.
                NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(16160), out this.lookupResult);
                if (this.lookupResult != null && this.lookupResult is LinkedToOtherProcessGroup)
                {
                    LinkedToOtherProcessGroup logicPossition = (LinkedToOtherProcessGroup)this.lookupResult;

                    if (logicPossition == LinkedToOtherProcessGroup.No || logicPossition == LinkedToOtherProcessGroup.Yes)
                    {
                        continue;
                    }
                    else if (logicPossition == LinkedToOtherProcessGroup.NotSpecified)
                    {
                        logicGroup.Add(link.Destination);
                        NodeDataHelper.SetRuntimeData(link.Destination, ResourceStrings.GetString(16160), LinkedToOtherProcessGroup.No);
                    }
                }
                else
                {
                    logicGroup.Add(link.Destination);
                    NodeDataHelper.SetRuntimeData(link.Destination, ResourceStrings.GetString(16160), LinkedToOtherProcessGroup.No);
                }

                // Expansion continues both ways only from destinations without a LogicID or with
                // one outside tLogic.
                if ((tmpLinkLogicId = link.Destination.Traits[FlowLayoutTraits.LogicID] as string) == null
                    || !tLogic.Contains(tmpLinkLogicId))
                {
                    logicGroup = this.CollectUpstreamNodes(link.Destination, logicGroup, tLogic);
                    logicGroup = this.CollectDownstreamNodes(link.Destination, logicGroup, tLogic);
                }
            }
        }

        return logicGroup;
    }

    // Called when new structure is being identified
    private ArrayList CollectUpstreamNodes(LayoutNode n, ArrayList logicGroup, ArrayList tLogic)
    {
        // Upstream counterpart of CollectDownstreamNodes, without the IsCandidateNode test and
        // with its own runtime key. It uses TryGetRuntimeData's result, so a missing or non-enum
        // value falls to the add-and-flag branch.
        LayoutNode tmpUAGStartingNode;

        string tmpNodeLogicId = n.Traits[FlowLayoutTraits.LogicID] as string;

        // Some of the predecessors
        foreach (IDiagramLink link in n.InLinks)
        {
            string tmpLinkLogicId = link.Origin.Traits[FlowLayoutTraits.LogicID] as string;

            if ((this.candidateLogicIds.Contains(tmpNodeLogicId) && this.candidateLogicIds.Contains(tmpLinkLogicId))
                || (this.followingLogicIds.Contains(tmpNodeLogicId) && this.followingLogicIds.Contains(tmpLinkLogicId)))
            {
                continue;
            }

            if ((!logicGroup.Contains(link.Origin) && tmpLinkLogicId != null && this.PossibleNodeLogic.Contains(tmpLinkLogicId)
                    && this.preferredRules == PreferredRules.NodeRules
                    && ((this.TryGetLinkOrigin(link.Origin, out tmpUAGStartingNode)
                        && tmpUAGStartingNode != link.Origin
                        && logicGroup.Contains(tmpUAGStartingNode))
                    || !this.TryGetLinkOrigin(link.Origin, out tmpUAGStartingNode)))
                || this.preferredRules == PreferredRules.TraitRules)
            {
                // An origin already flagged No or Yes under this key is skipped. Otherwise it is
                // added and flagged No.
                if (NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(16226), out this.lookupResult)
                    && this.lookupResult is LinkedToOtherProcessGroup)
                {
                    LinkedToOtherProcessGroup logicPossition = (LinkedToOtherProcessGroup)this.lookupResult;

                    if (logicPossition == LinkedToOtherProcessGroup.No || logicPossition == LinkedToOtherProcessGroup.Yes)
                    {
                        continue;
                    }
                    else if (logicPossition == LinkedToOtherProcessGroup.NotSpecified)
                    {
                        logicGroup.Add(link.Origin);
                        NodeDataHelper.SetRuntimeData(link.Origin, ResourceStrings.GetString(16226), LinkedToOtherProcessGroup.No);
                    }
                }
                else
                {
                    logicGroup.Add(link.Origin);
                    NodeDataHelper.SetRuntimeData(link.Origin, ResourceStrings.GetString(16226), LinkedToOtherProcessGroup.No);
                }

                // Only origins without a LogicID or with one outside tLogic are expanded further,
                // in both directions.
                if ((tmpLinkLogicId = link.Origin.Traits[FlowLayoutTraits.LogicID] as string) == null
                    || !tLogic.Contains(tmpLinkLogicId))
                {
                    logicGroup = this.CollectUpstreamNodes(link.Origin, logicGroup, tLogic);
                    logicGroup = this.CollectDownstreamNodes(link.Origin, logicGroup, tLogic);
                }
            }
        }

        return logicGroup;
    }

    // Starting at the predecessors and going forward in a DFS manner
    private ArrayList CollectLinkedLogicNodes(LayoutNode firstNode, ArrayList operatingNodes, ArrayList tLogic, ArrayList linkedNodes)
    {
        // Depth-first search over links in both directions from firstNode. A neighbour is followed
        // only if it is not in operatingNodes, has a LogicID, and passes the same NodeRules or
        // TraitRules test as the Collect walks. Neighbours whose ID is in tLogic are collected
        // into linkedNodes, the same list object that is returned. Nodes without a LogicID stop
        // the search.
        ArrayList allLinksCorrectnes = new ArrayList();
        allLinksCorrectnes.AddRange(firstNode.InLinks);
        allLinksCorrectnes.AddRange(firstNode.OutLinks);

        foreach (IDiagramLink firstLink in allLinksCorrectnes)
        {
            LayoutNode candidateNode;
            LayoutNode containingStartNode;
            // Takes the far end of the link whichever direction it points, so direction does not
            // matter to this search.
            if (firstLink.Destination == firstNode)
            {
                candidateNode = firstLink.Origin;
            }
            else
            {
                candidateNode = firstLink.Destination;
            }

            string tmpLinkLogicId = candidateNode.Traits[FlowLayoutTraits.LogicID] as string;

            if (!operatingNodes.Contains(candidateNode) && tmpLinkLogicId != null)
            {
                if (this.PossibleNodeLogic.Contains(tmpLinkLogicId) && this.preferredRules == PreferredRules.NodeRules
                        && ((this.TryGetLinkOrigin(candidateNode, out containingStartNode)
                        && containingStartNode != candidateNode
                        && operatingNodes.Contains(containingStartNode))
                    || (!this.TryGetLinkOrigin(candidateNode, out containingStartNode)))
                    || this.preferredRules == PreferredRules.TraitRules)
                {
                    if (tmpLinkLogicId != null && tLogic.Contains(tmpLinkLogicId))
                    {
                        linkedNodes.Add(candidateNode);
                        // Ends only this node's link loop. Callers higher in the recursion keep
                        // scanning their own links, so more matches can still be collected.
                        break;
                    }
                    else
                    {
                        // Marking the neighbour before recursing keeps the search from looping on
                        // cycles.
                        operatingNodes.Add(candidateNode);
                        this.CollectLinkedLogicNodes(candidateNode, operatingNodes, tLogic, linkedNodes);
                    }
                }
            }
        }

        return linkedNodes;
    }
    #endregion

}
