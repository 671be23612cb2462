/*
 * Positions the nodes of one group of a flow diagram around the group's start node. The
 * one-argument ArrangeSubGroup picks a start point from the start node's bounds and the current
 * orientation, then calls the three-argument ArrangeSubGroup. Depending on _ruleType, that method
 * either walks neighbours recursively in the priority order of connector types
 * (OrderCnnctdTpdNodes, FillConnectorNodeHashTable, TakeAllLinkedTyped), or chains the group's
 * control-flow nodes and grows side branches before and after each one through the OrderSubNodes
 * overloads. State travels in node runtime data: the "ordered" flag (only Moved.No nodes are
 * picked up), "main_group", and the LEVEL_*, SEMILEVEL_*, LEVEL_NEXT and ROOT keys. The fields
 * obj, mcOrnttn and the _fInfo offsets are shared between calls, and some methods change them.
 */
using IxvoTran.Common;
using IxvoTran.Common.Wpf;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;
using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
    /// <summary>
    /// der Hauptrahmen des Layout-Algorithmus
    /// </summary>
    partial class FlowLayout
    {
        /// <summary>
        /// asks if a group was already filled
        /// </summary>
        /// <param name="str"></param>
        /// <param name="node"></param>
        /// <param name="crrntGroup"></param>
        /// <returns></returns>
        bool TakeCurrentGroup(string str, INode node, out Group crrntGroup)
        {
            // With no match the out value is a fresh, empty Group, so callers must go by the
            // return value rather than crrntGroup.
            crrntGroup = new Group();
            var trigger = false;
            // The first group in _graphGroups whose EndGroupNodes contains the node wins, and
            // later matches are never looked at.
            foreach (Group group in _graphGroups)
            {
                if (group.EndGroupNodes.Contains(node))
                {
                    crrntGroup = group;
                    trigger = true;
                    break;
                }
            }
            return trigger;
        }

        /// <summary>
        /// top-down pass of the rearrange with specification preferred directions
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="strtX"></param>
        /// <param name="strtY"></param>
        void ArrangeSubGroup(Group gr, double strtX, double strtY)
        {
            INode node = gr.StartGroupNode;

            // The start node moves to (strtX, strtY) and keeps its size, but only when its LogicID
            // is a string that is not in endNode_ls; otherwise it keeps its current place.
            if (node.Traits[FlowLayoutTraits.LogicID] is string str && !endNode_ls.Contains(str))
                node.SetLayoutBounds(new System.Windows.Rect(strtX, strtY, node.GetLayoutBounds().Width, node.GetLayoutBounds().Height));

            // Marks the start node as placed, so the neighbour searches, which only take Moved.No
            // nodes, never pick it up again.
            DataOperations.Set(node, "ordered", Moved.Yes);
            var allNodes = new ArrayList();
            // A shallow copy of the group's node list, so removing the start node here leaves
            // gr.Nodes unchanged.
            allNodes = (ArrayList)gr.Nodes.Clone();
            allNodes.Remove(gr.StartGroupNode);
            // ConnectionRules walks the graph by connector type from the start node; every other
            // rule type builds a control-flow chain and orders side levels around it.
            if (_ruleType == PreferredRules.ConnectionRules)
            {
                var prfrdCnnctrs = new ArrayList();
                // The rule value is the list of connector type names in priority order. If the
                // rule is absent the list stays empty, every neighbour falls into the Random
                // bucket, and OrderCnnctdTpdNodes then marks the start node without placing or
                // descending into anything.
                if (_fInfo.FlowLayoutRules.GetLayoutRule(nameof(ConnectorRules.Possible_ConnectorRules), out obj))
                {
                    prfrdCnnctrs.AddRange(obj as ArrayList);
                }
                // Seeds the ordered sequence with the start node, and EnlargeGraph treats this
                // sequence as the nodes that are already placed.
                var start = new ArrayList();
                start.Add(node);
                OrderCnnctdTpdNodes(node, prfrdCnnctrs, start);
            }
            else
            {
                var cntrlFlowNodes = new ArrayList();
                INode currentCntrlFlowNode = node;
                var cntrlFlowNode_ls = new ArrayList();
                // Collects the group nodes that are tied to this group by a main-group-connector
                // link; the start node was removed from allNodes beforehand.
                foreach (INode ndz in allNodes)
                {
                    if (CntrlFlowNode(ndz, gr))
                        cntrlFlowNode_ls.Add(ndz);
                }
                var noOfCntrlFlowNodes = cntrlFlowNode_ls.Count;
                // Builds the chain by repeatedly following the first out-link into a remaining
                // control-flow node. For example, with S→A→B and list {B, A}, it yields A and then
                // B. It stops early when TakeNextCntrlFlowNode returns its own input, meaning no
                // remaining node is a direct successor. Each found node is removed, so the loop
                // runs at most Count times.
                while (noOfCntrlFlowNodes > 0)
                {
                    var nextCntrlFlowNode = TakeNextCntrlFlowNode(currentCntrlFlowNode, cntrlFlowNode_ls);
                    if (nextCntrlFlowNode == currentCntrlFlowNode)
                        break;
                    cntrlFlowNode_ls.Remove(nextCntrlFlowNode);
                    noOfCntrlFlowNodes--;
                    currentCntrlFlowNode = nextCntrlFlowNode;
                    cntrlFlowNodes.Add(nextCntrlFlowNode);
                }
                // Resets the chain nodes to not yet placed before they are ordered relative to the
                // start node.
                foreach (INode nd in cntrlFlowNodes)
                    DataOperations.Set(nd, "ordered", Moved.No);
                OrderSubNodes(gr.StartGroupNode, cntrlFlowNodes);
                var NoMoved_ls = new ArrayList();

                var Inlinks_ls = new ArrayList();
                var OutLinks_ls = new ArrayList();

                // Puts the start node at the front, so its own side branches are collected in both
                // passes below.
                cntrlFlowNodes.Insert(0, gr.StartGroupNode);
                var semiLvlRule = new ArrayList();
                // The Symbol rule lists node IDs that form semi-levels; if it is absent or not an
                // ArrayList, the semi-level pass is skipped entirely.
                _fInfo.FlowLayoutRules.GetLayoutRule(nameof(NodeRules.Symbol), out obj);
                if (obj is ArrayList)
                    semiLvlRule = (ArrayList)obj;
                if (semiLvlRule.Count > 0)
                {
                    // Sorted with NodeComparer for the current mcOrnttn before the semi-level
                    // pass; the second pass below uses this same order.
                    cntrlFlowNodes.Sort(new NodeComparer(mcOrnttn));
                    for (int i = 0; i < cntrlFlowNodes.Count; i++)
                    {
                        var cnt_ndz = (INode)cntrlFlowNodes[i];
                        // With a non-empty semiLvlRule, neighbours picked by the FirstGroupLevel
                        // rules are kept only when their ID is also in semiLvlRule, and they are
                        // tagged "SemiLevel". When a FirstGroupLevel rule is absent, that side
                        // ignores the filter.
                        OrderSubNodes(cnt_ndz, gr, cntrlFlowNodes, semiLvlRule, out Inlinks_ls, out OutLinks_ls);
                        if (Inlinks_ls.Count > 0)
                        {
                            // The SEMILEVEL_IN key later switches SEMILEVEL_INLINE to "Yes" in the
                            // second pass, which doubles the group offsets for this node's
                            // in-side.
                            DataOperations.Set(cnt_ndz, InternalKeys.SEMILEVEL_IN, Inlinks_ls);
                            foreach (INode nd in Inlinks_ls)
                            {
                                // ROOT is set only once, so a node reached from several chain
                                // nodes keeps the first one as its root.
                                if (!DataOperations.Contains(nd, InternalKeys.ROOT))
                                    nd.RuntimeData.Add(InternalKeys.ROOT, cnt_ndz);
                            }
                        }
                        if (OutLinks_ls.Count > 0)
                        {
                            DataOperations.Set(cnt_ndz, InternalKeys.SEMILEVEL_OUT, OutLinks_ls);
                            foreach (INode nd in OutLinks_ls)
                            {
                                if (!DataOperations.Contains(nd, InternalKeys.ROOT))
                                    nd.RuntimeData.Add(InternalKeys.ROOT, cnt_ndz);
                            }
                        }
                        // Grows each semi-level list outward level by level: the in-side with sign
                        // -1 and the out-side with +1.
                        OrderSubNodes(gr, Inlinks_ls, -1);
                        OrderSubNodes(gr, OutLinks_ls, 1);
                        ReorderSubLevels(Inlinks_ls, mcOrnttn);
                        ReorderSubLevels(OutLinks_ls, mcOrnttn);
                    }
                }
                // The second pass passes an empty filter list, so OrderSubNodes keeps every
                // qualifying neighbour, with no semi-level filtering or tagging.
                NoMoved_ls = new ArrayList();
                var _Inlinks_ls = new ArrayList();
                var _OutLinks_ls = new ArrayList();
                for (int i = 0; i < cntrlFlowNodes.Count; i++)
                {
                    var ndz = (INode)cntrlFlowNodes[i];
                    // For every chain node the semi-level rules are set to "No" and then to "Yes"
                    // when the first pass stored semi-level lists on that node. The six-argument
                    // OrderSubNodes reads them to widen the group offsets.
                    _fInfo.FlowLayoutRules.AddLayoutRule(nameof(NodeRules.SEMILEVEL_INLINE), "No");
                    _fInfo.FlowLayoutRules.AddLayoutRule(nameof(NodeRules.SEMILEVEL_OUTLINE), "No");
                    if (ndz.RuntimeData.Contains(InternalKeys.SEMILEVEL_IN))
                        _fInfo.FlowLayoutRules.AddLayoutRule(nameof(NodeRules.SEMILEVEL_INLINE), "Yes");
                    if (ndz.RuntimeData.Contains(InternalKeys.SEMILEVEL_OUT))
                        _fInfo.FlowLayoutRules.AddLayoutRule(nameof(NodeRules.SEMILEVEL_OUTLINE), "Yes");
                    _ = ndz.Traits[FlowLayoutTraits.LogicID].ToString();
                    OrderSubNodes(ndz, gr, cntrlFlowNodes, NoMoved_ls, out Inlinks_ls, out OutLinks_ls);
                    // Gathers the level lists of all chain nodes so they can be grown outward in
                    // one go after the loop.
                    _Inlinks_ls.AddRange(Inlinks_ls);
                    _OutLinks_ls.AddRange(OutLinks_ls);
                    if (Inlinks_ls.Count > 0)
                    {
                        // LEVEL_IN and LEVEL_OUT hold the first in-side and out-side level of this
                        // chain node, and each listed node gets this chain node as ROOT unless it
                        // already has one.
                        DataOperations.Set(ndz, InternalKeys.LEVEL_IN, Inlinks_ls);
                        foreach (INode nd in Inlinks_ls)
                        {
                            if (!DataOperations.Contains(nd, InternalKeys.ROOT))
                                nd.RuntimeData.Add(InternalKeys.ROOT, ndz);
                        }
                    }

                    if (OutLinks_ls.Count > 0)
                    {
                        DataOperations.Set(ndz, InternalKeys.LEVEL_OUT, OutLinks_ls);
                        foreach (INode nd in OutLinks_ls)
                        {
                            if (!DataOperations.Contains(nd, InternalKeys.ROOT))
                                nd.RuntimeData.Add(InternalKeys.ROOT, ndz);
                        }
                    }
                }
                // Only after every chain node has its first levels are the gathered in-lists (sign
                // -1) and out-lists (+1) grown further.
                OrderSubNodes(gr, _Inlinks_ls, -1);
                OrderSubNodes(gr, _OutLinks_ls, 1);
            }
            // Integer division: a group of 7 nodes adds 3. Reports stop once progressCurrent
            // passes progressTotal, and no report is sent when no callback is set.
            progressCurrent += gr.Nodes.Count / 2;
            if (_progress != null)
            {
                if (progressCurrent <= progressTotal)
                    _progress(progressCurrent, progressTotal);
            }
        }
        /// <summary>
        /// the main order method
        /// </summary>
        /// <param name="strtOrdrNode">the node from wich the ordering starts</param>
        /// <param name="allCnnctors">the preferred connectors according the prefered rules</param>
        /// <param name="ordrd">the order sequence of the nodes</param>
        void OrderCnnctdTpdNodes(INode strtOrdrNode, ArrayList allCnnctors, ArrayList ordrd)
        {
            // Marking before the neighbour lookup keeps this node out of its own neighbours'
            // successor lists.
            DataOperations.Set(strtOrdrNode, "ordered", Moved.Yes);
            // Buckets this node's still-unplaced neighbours by the LogicID of the connecting link;
            // types with no neighbours have no entry.
            var taken_Cnnctd_ls = FillConnectorNodeHashTable(strtOrdrNode, allCnnctors);
            DataOperations.Set(strtOrdrNode, InternalKeys.ConnectorTypedNodes, taken_Cnnctd_ls);

            ArrayList? nd_ls;
            OrderDirection nod;
            // Placement follows the priority order of allCnnctors, not the order of the hashtable.
            foreach (string cn in allCnnctors)
            {
                nd_ls = new ArrayList();
                if (taken_Cnnctd_ls.Contains(cn))
                    nd_ls = taken_Cnnctd_ls[cn] as ArrayList;
                if (nd_ls.Count > 0)
                {
                    nod = OrderDirection.NotSpecified;
                    // The connector type name is also a rule key whose value is read as an
                    // OrderDirection. Types without such a rule are neither placed nor added to
                    // ordrd here, but their nodes are still descended into below.
                    if (_fInfo.FlowLayoutRules.GetLayoutRule(cn, out obj))
                    {
                        nod = (OrderDirection)obj;
                        // Changes the shared mcOrnttn field, and the new value persists after this
                        // method returns, affecting later EnlargeGraph and NodeComparer calls.
                        var sign = SetGraphTempOrnttn(nod);
                        OrderSubNodes(strtOrdrNode, nd_ls, new ArrayList(), sign);
                        var nda = new INodeInfoArray();
                        nda.NodeArray = (ArrayList)nd_ls.Clone();
                        var nd_frm_rct = nda.Bounds;
                        // Leftward and Rightward shift the new nodes by HorizontalGroupOffset,
                        // Downward and Upward by VerticalNodeDistance; NotSpecified shifts
                        // nothing.
                        var enlrg = new EnlargeGraph(ordrd, mainConnector, mcOrnttn);
                        if (nod == OrderDirection.Leftward || nod == OrderDirection.Rightward)
                        {
                            enlrg.RearrangeInXDrctn(_fInfo.HorizontalGroupOffset, nda, nod);
                        }
                        else if (nod == OrderDirection.Downward || nod == OrderDirection.Upward)
                        {
                            enlrg.RearrangeInYDrctn(_fInfo.VerticalNodeDistance, nda, nod);
                        }

                        // Appending after the shift lets the next connector type treat these nodes
                        // as already placed.
                        ordrd.AddRange(nd_ls);

                    }
                }
            }
            // Recursion order differs from placement order: the keys are sorted by default string
            // comparison. Random is left out, so its nodes are neither placed nor descended into
            // from here.
            var order_keyes = new ArrayList();
            foreach (DictionaryEntry kv in taken_Cnnctd_ls)
            {
                if (kv.Key.ToString() != nameof(ConnectorRules.Random))
                    order_keyes.Add(kv.Key);
            }
            order_keyes.Sort();
            foreach (string cs in order_keyes)
            {
                // The recursion ends because the successor lists contain only nodes still marked
                // Moved.No, and every visited node is marked Moved.Yes on entry.
                foreach (INode nd in (ArrayList)taken_Cnnctd_ls[cs])
                {
                    OrderCnnctdTpdNodes(nd, allCnnctors, ordrd);
                }
            }
        }
        /// <summary>
        /// builds a HashTable wich contains the succsesors of the actual node, ordered by connector types
        /// </summary>
        /// <param name="node"></param>
        /// <param name="possibleConnectors"></param>
        /// <returns></returns>
        Hashtable FillConnectorNodeHashTable(INode node, ArrayList possibleConnectors)
        {
            // Works on a list of the node's in-links followed by its out-links; links are removed
            // from this list as their type is handled.
            ArrayList all_connectors = new(), cnnctd = new();

            all_connectors.AddRange(node.InLinks);
            all_connectors.AddRange(node.OutLinks);

            var taken_Cnnctd_ls = new Hashtable();
            // For each type in priority order, it takes the unplaced neighbours over links of that
            // type, then drops those links. What is left after the loop are links whose type is
            // not listed or that lack a string LogicID.
            foreach (string cs in possibleConnectors)
            {
                cnnctd = TakeAllLinkedTyped(node, all_connectors, cs);
                if (cnnctd.Count > 0)
                    taken_Cnnctd_ls.Add(cs, cnnctd);

                // Iterates over a copy because removing from the list it is indexing would skip
                // elements.
                var new_all_connectors = (ArrayList)all_connectors.Clone();
                for (int p = 0; p < new_all_connectors.Count; p++)
                {
                    if (new_all_connectors[p] is not ILink l)
                        continue;

                    string? ctp = l.Traits[FlowLayoutTraits.LogicID] as string;
                    if (ctp != null && ctp == cs)
                        all_connectors.Remove(l);
                }
            }
            // Leftover links go to Random, even when all their far ends are already placed and the
            // list is empty. For example, links typed A, B and X with list [A, B] give the buckets
            // A, B and Random.
            if (all_connectors.Count > 0)
            {
                cnnctd = TakeAllLinkedTyped(node, all_connectors);
                taken_Cnnctd_ls.Add(nameof(ConnectorRules.Random), cnnctd);
            }
            return taken_Cnnctd_ls;
        }

        /// <summary>
        /// determine all nodes connected to a given node with links of a type
        /// </summary>
        /// <param name="node"></param>
        /// <param name="links"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        ArrayList TakeAllLinkedTyped(INode node, ArrayList links, string type)
        {
            // For each link of the given type it takes the far end, so it works for in-links and
            // out-links alike. Only nodes whose "ordered" flag exists and equals Moved.No are
            // kept; a neighbour joined by two such links appears twice.
            var linkedTyped = new ArrayList();
            foreach (ILink lnk in links)
            {
                string? ctp = lnk.Traits[FlowLayoutTraits.LogicID] as string;
                if (ctp != null && ctp == type)
                {
                    if (lnk.Origin == node)
                    {
                        if (DataOperations.Get(lnk.Destination, "ordered", out obj) && (Moved)obj == Moved.No)
                            linkedTyped.Add(lnk.Destination);
                    }
                    else
                    {
                        if (DataOperations.Get(lnk.Origin, "ordered", out obj) && (Moved)obj == Moved.No)
                            linkedTyped.Add(lnk.Origin);
                    }
                }
            }
            return linkedTyped;
        }

        /// <summary>
        /// determine all not ordered nodes connected with links
        /// </summary>
        /// <param name="node"></param>
        /// <param name="links"></param>
        /// <returns></returns>
        ArrayList TakeAllLinkedTyped(INode node, ArrayList links)
        {
            // Same far-end rule as the typed overload but with no type filter;
            // FillConnectorNodeHashTable uses it for the leftover links.
            var linkedTyped = new ArrayList();
            foreach (ILink lnk in links)
            {
                if (lnk.Origin == node)
                {
                    if (DataOperations.Get(lnk.Destination, "ordered", out obj) && (Moved)obj == Moved.No)
                        linkedTyped.Add(lnk.Destination);
                }
                else
                {
                    if (DataOperations.Get(lnk.Origin, "ordered", out obj) && (Moved)obj == Moved.No)
                        linkedTyped.Add(lnk.Origin);
                }
            }
            return linkedTyped;
        }

        /// <summary>
        /// sets the temporary orientation for an order direction and returns its sign
        /// </summary>
        /// <param name="nod"></param>
        /// <returns></returns>
        int SetGraphTempOrnttn(OrderDirection nod)
        {
            // Maps Leftward to BottomToTop, Rightward to TopToBottom, Downward to LeftToRight and
            // Upward to RightToLeft. Leftward and Upward return -1. NotSpecified leaves mcOrnttn
            // unchanged and returns 1.
            var sign = 1;
            if (nod == OrderDirection.Leftward)
            {
                mcOrnttn = SimpleOrientation.BottomToTop;
                sign = -1;
            }
            else if (nod == OrderDirection.Rightward)
            {
                mcOrnttn = SimpleOrientation.TopToBottom;
            }
            else if (nod == OrderDirection.Downward)
            {
                mcOrnttn = SimpleOrientation.LeftToRight;
            }
            else if (nod == OrderDirection.Upward)
            {
                mcOrnttn = SimpleOrientation.RightToLeft;
                sign = -1;
            }
            return sign;
        }

        /// <summary>
        /// bottom-up pass of the rearrange
        /// </summary>
        /// <param name="gr"></param>
        void ArrangeSubGroup(Group gr)
        {
            // Collects the group's control-flow nodes only to size the offset below; the
            // three-argument overload collects them again itself.
            var ctrlNode_ls = new ArrayList();
            foreach (INode nd in gr.Nodes)
                if (CntrlFlowNode(nd, gr))
                    ctrlNode_ls.Add(nd);
            var cw = gr.StartGroupNode.GetLayoutBounds().X;
            var ch = gr.StartGroupNode.GetLayoutBounds().Y;
            // For RightToLeft the start x moves right by the width from TakeCmmnNodeWidth plus
            // HorizontalNodeDistance; for example, X=100, width 80 and distance 20 give 200.
            // BottomToTop does the same on y with VerticalNodeDistance, and other orientations
            // keep the node's own top-left.
            if (mcOrnttn == SimpleOrientation.RightToLeft)
            {
                var cw_max = TakeCmmnNodeWidth(ctrlNode_ls);
                cw += cw_max + _fInfo.HorizontalNodeDistance;
            }
            else if (mcOrnttn == SimpleOrientation.BottomToTop)
            {
                var ch_max = TakeCmmnNodeHeight(ctrlNode_ls);
                ch += ch_max + _fInfo.VerticalNodeDistance;
            }
            ArrangeSubGroup(gr, cw, ch);
        }

        /// <summary>
        /// takes all not moved Nodes
        /// </summary>
        /// <param name="Nodes"></param>
        /// <returns></returns>
        ArrayList TakeNotMvdNodes(ArrayList Nodes)
        {
            var nt_mvd = new ArrayList();
            foreach (INode nd in Nodes)
            {
                // Any exception while reading or casting a node's flag is swallowed and that node
                // is left out of the result.
                try
                {
                    DataOperations.Get(nd, "ordered", out obj);
                    if ((Moved)obj == Moved.No)
                        nt_mvd.Add(nd);
                }
                catch { }
            }
            return nt_mvd;
        }

        /// <summary>
        /// takes the next connected connector
        /// </summary>
        /// <param name="node"></param>
        /// <param name="Ctrl_ls"></param>
        /// <returns></returns>
        INode TakeNextCntrlFlowNode(INode node, ArrayList Ctrl_ls)
        {
            var nextCntrl = node;
            // Takes the first out-link, in OutLinks order, whose destination is still in the list.
            // Returning the input node itself when none matches is the stop signal that
            // ArrangeSubGroup checks.
            foreach (ILink lnk in node.OutLinks)
            {
                if (Ctrl_ls.Contains(lnk.Destination))
                {
                    nextCntrl = lnk.Destination;
                    break;
                }
            }
            return nextCntrl;
        }

        /// <summary>
        /// asks if the node is a connector of the main group
        /// </summary>
        /// <param name="node"></param>
        /// <param name="mGroup"></param>
        /// <returns></returns>
        bool CntrlFlowNode(INode node, Group mGroup)
        {
            string mainConn;
            // Without a MainGroupConnector rule no node counts as control flow.
            if (_fInfo.FlowLayoutRules.GetLayoutRule(nameof(FlowLayoutRules.MainGroupConnector), out obj))
                mainConn = obj.ToString();
            else
                return false;

            var cntrlFlow = false;
            // A node counts as control flow when a main-connector in-link comes from a node whose
            // "main_group" is mGroup or from the group's start node; the out-links are checked the
            // same way on their destination. A link whose trait or group can't be read is skipped.
            foreach (ILink lnk in node.InLinks)
            {
                try
                {
                    string lnkID = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                    DataOperations.Get(lnk.Origin, "main_group", out obj);
                    Group actGr = (Group)obj;

                    if (lnkID == mainConn && (actGr == mGroup || mGroup.StartGroupNode == lnk.Origin))
                    {
                        cntrlFlow = true;
                        break;
                    }
                }
                catch { }
            }
            if (!cntrlFlow)
            {
                foreach (ILink lnk in node.OutLinks)
                {
                    try
                    {
                        string lnkID = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        DataOperations.Get(lnk.Destination, "main_group", out obj);
                        Group actGr = (Group)obj;
                        // In this out-link loop the start-node test is against lnk.Destination.
                        if (lnkID == mainConn && (actGr == mGroup || mGroup.StartGroupNode == lnk.Destination))
                        {
                            cntrlFlow = true;
                            break;
                        }
                    }
                    catch { }
                }
            }
            return cntrlFlow;
        }

        /// <summary>
        /// asks if the node is a connector of the main group
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        bool CntrlFlowNode(INode node)
        {
            // Unlike the group overload, this one accepts a main-connector link to or from any
            // node, whatever its group.
            _fInfo.FlowLayoutRules.GetLayoutRule(nameof(FlowLayoutRules.MainGroupConnector), out obj);
            string mainConn = obj.ToString();
            bool cntrlFlow = false;
            foreach (ILink lnk in node.InLinks)
            {
                try
                {
                    string lnkID = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                    if (lnkID.Equals(mainConn))
                    {
                        cntrlFlow = true;
                        break;
                    }
                }
                catch { }
            }
            if (!cntrlFlow)
            {
                foreach (ILink lnk in node.OutLinks)
                {
                    try
                    {
                        string lnkID = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (lnkID.Equals(mainConn))
                        {
                            cntrlFlow = true;
                            break;
                        }
                    }
                    catch { }
                }
            }
            return cntrlFlow;
        }

        /// <summary>
        /// asks if the node is a connector of the main group
        /// </summary>
        /// <param name="node">the not check node</param>
        /// <param name="cntrlFlowNode">designation of the connected node</param>
        /// <returns></returns>
        bool CntrlFlowNode(INode node, out INode cntrlFlowNode)
        {
            // Only in-links are checked. The out value is the origin of the first main-connector
            // in-link, or the node itself when there is none.
            cntrlFlowNode = node;
            _fInfo.FlowLayoutRules.GetLayoutRule(nameof(FlowLayoutRules.MainGroupConnector), out obj);
            var mainConn = obj.ToString();
            var flag = false;
            foreach (ILink lnk in node.InLinks)
            {
                try
                {
                    var lnkID = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                    if (lnkID.Equals(mainConn))
                    {
                        flag = true;
                        cntrlFlowNode = lnk.Origin;
                        break;
                    }
                }
                catch { }
            }
            return flag;
        }

        /// <summary>
        /// asks trace down the main group link from the node which was tested
        /// </summary>
        /// <param name="cntrlFlowNode"></param>
        /// <returns></returns>
        bool NotSecondGrp(INode cntrlFlowNode)
        {
            // A node without a LogicID trait is looked up as "non" in strtNode_ls.
            string? sNdID = "non";
            if (cntrlFlowNode.Traits.Contains(FlowLayoutTraits.LogicID))
            {
                sNdID = cntrlFlowNode.Traits[FlowLayoutTraits.LogicID].ToString();
            }
            // True only when the node's ID is a start-node ID and the StartGroupNodeCurrentGroup
            // rule holds a different INode; it is false when that rule names this node or is
            // absent.
            if (strtNode_ls.Contains(sNdID) && LayoutInfo.FlowLayoutRules.GetLayoutRule(nameof(FlowLayoutRules.StartGroupNodeCurrentGroup), out obj) && obj is INode)
            {
                if (obj as INode == cntrlFlowNode)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// asks if the node has links to preceding nodes
        /// </summary>
        /// <param name="node"></param>
        /// <param name="gr"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        bool IsLinkedToOtherLevel(INode node, Group gr, int id)
        {
            var flag = false;
            var llinks = new ArrayList();
            // An id of -1 checks the origins of in-links, 1 checks the destinations of out-links,
            // and any other value checks nothing and returns false.
            if (id == -1)
            {
                llinks.AddRange(node.InLinks);
            }
            if (id == 1)
            {
                llinks.AddRange(node.OutLinks);
            }
            foreach (ILink lnk in llinks)
            {
                try
                {
                    INode prev;
                    if (id == -1)
                    {
                        prev = lnk.Origin;
                    }
                    else
                    {
                        prev = lnk.Destination;
                    }
                    // True as soon as one neighbour on that side is not a control-flow node of gr;
                    // a link that throws is skipped.
                    if (!CntrlFlowNode(prev, gr))
                    {
                        flag = true;
                        break;
                    }
                }
                catch { }
            }
            return flag;
        }

        /// <summary>
        /// order subnodes before or after a start group node
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="NodesLine"></param>
        /// <param name="sign"></param>
        void OrderSubNodes(Group gr, ArrayList NodesLine, int sign)
        {
            var ready = false;
            var next_Nodes = new ArrayList();
            // Each pass collects, for every node in the line, the unplaced neighbours in the same
            // group over non-mainConnector links. It places them with sign, stores them as the
            // node's LEVEL_NEXT and recurses on them as the next line. For example, with C→B→A and
            // line [A], A gets LEVEL_NEXT [B] and the recursion gives B LEVEL_NEXT [C].
            while (!ready)
            {
                var s = 0;
                foreach (INode nd in NodesLine)
                {
                    var next_In_Node_ls = new ArrayList();
                    foreach (ILink lnk in nd.InLinks)
                    {
                        try
                        {
                            DataOperations.Get(lnk.Origin, "main_group", out obj);
                            Group actGr = (Group)obj;
                            var st_nd = actGr.StartGroupNode;
                            DataOperations.Get(lnk.Origin, "ordered", out obj);
                            Moved mvd = (Moved)obj;
                            var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                            // Links whose LogicID equals the mainConnector field are skipped, so
                            // the traversal never follows the control-flow chain itself.
                            if (actGr == gr && ctp != mainConnector && mvd == Moved.No)
                            {
                                next_In_Node_ls.Add(lnk.Origin);
                            }
                        }
                        catch { }
                    }
                    foreach (ILink lnk in nd.OutLinks)
                    {
                        try
                        {
                            DataOperations.Get(lnk.Destination, "main_group", out obj);
                            Group actGr = (Group)obj;
                            var st_nd = actGr.StartGroupNode;
                            DataOperations.Get(lnk.Destination, "ordered", out obj);
                            Moved mvd = (Moved)obj;
                            var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                            if (actGr == gr && ctp != mainConnector && mvd == Moved.No)
                            {
                                next_In_Node_ls.Add(lnk.Destination);
                            }
                        }
                        catch { }
                    }
                    if (next_In_Node_ls.Count > 0)
                    {
                        s++;
                        OrderSubNodes(nd, next_In_Node_ls, NodesLine, sign);
                        DataOperations.Set(nd, InternalKeys.LEVEL_NEXT, next_In_Node_ls);
                        foreach (INode nde in next_In_Node_ls)
                        {
                            if (!DataOperations.Contains(nde, InternalKeys.ROOT))
                                nde.RuntimeData.Add(InternalKeys.ROOT, nd);
                        }
                        next_Nodes.AddRange(next_In_Node_ls);
                    }
                }
                // The loop ends only when a pass finds no unplaced neighbour, so it depends on the
                // placement step having marked the earlier neighbours as no longer Moved.No.
                if (s == 0)
                    ready = true;
                else
                    OrderSubNodes(gr, next_Nodes, sign);
            }
        }

        /// <summary>
        /// order subnodes before or after a subgroup
        /// </summary>
        /// <param name="node"></param>
        /// <param name="gr"></param>
        /// <param name="PrvLvl"></param>
        /// <param name="semiLvlRule"></param>
        /// <param name="inNodes"></param>
        /// <param name="outNodes"></param>
        void OrderSubNodes(INode node, Group gr, ArrayList PrvLvl, ArrayList semiLvlRule, out ArrayList inNodes, out ArrayList outNodes)
        {
            inNodes = new ArrayList();
            // When FirstGroupLevelNgtv is a list, in-nodes come from both in-links and out-links
            // but only neighbours whose ID is in that list count. When it is not, only in-link
            // origins count, with no ID check and no semi-level filter.
            _fInfo.FlowLayoutRules.GetLayoutRule(nameof(FlowLayoutRules.FirstGroupLevelNgtv), out obj);
            if (obj is ArrayList lvlRules)
            {
                foreach (ILink lnk in node.InLinks)
                {
                    try
                    {
                        DataOperations.Get(lnk.Origin, "main_group", out obj);
                        Group actGr = (Group)obj;
                        var st_nd = actGr.StartGroupNode;
                        DataOperations.Get(lnk.Origin, "ordered", out obj);
                        Moved mvd = (Moved)obj;
                        var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        var nd_id = lnk.Origin.Traits[FlowLayoutTraits.LogicID].ToString();
                        // Besides the level rule, a neighbour must belong to the same group
                        // through its "main_group", use a non-mainConnector link and still be
                        // unplaced.
                        if (lvlRules.Contains(nd_id) && actGr == gr && ctp != mainConnector && mvd == Moved.No)
                        {
                            if (semiLvlRule.Count > 0)
                            {
                                if (semiLvlRule.Contains(nd_id))
                                {
                                    inNodes.Add(lnk.Origin);
                                    lnk.Origin.RuntimeData.Add("SemiLevel", "Yes");
                                }
                            }
                            else
                            {
                                inNodes.Add(lnk.Origin);
                            }
                        }
                    }
                    catch { }
                }
                foreach (ILink lnk in node.OutLinks)
                {
                    try
                    {
                        DataOperations.Get(lnk.Destination, "main_group", out obj);
                        Group actGr = (Group)obj;
                        var st_nd = actGr.StartGroupNode;
                        DataOperations.Get(lnk.Destination, "ordered", out obj);
                        Moved mvd = (Moved)obj;
                        var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        var nd_id = lnk.Destination.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (lvlRules.Contains(nd_id) && actGr == gr && ctp != mainConnector && mvd == Moved.No)
                        {
                            if (semiLvlRule.Count > 0)
                            {
                                if (semiLvlRule.Contains(nd_id))
                                {
                                    inNodes.Add(lnk.Destination);
                                    lnk.Destination.RuntimeData.Add("SemiLevel", "Yes");
                                }
                            }
                            else
                            {
                                inNodes.Add(lnk.Destination);
                            }
                        }
                    }
                    catch { }
                }
            }
            else
            {
                foreach (ILink lnk in node.InLinks)
                {
                    try
                    {
                        DataOperations.Get(lnk.Origin, "main_group", out obj);
                        Group actGr = (Group)obj;
                        var st_nd = actGr.StartGroupNode;
                        DataOperations.Get(lnk.Origin, "ordered", out obj);
                        Moved mvd = (Moved)obj;
                        var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (actGr == gr && ctp != mainConnector && mvd == Moved.No)
                        {
                            inNodes.Add(lnk.Origin);
                        }
                    }
                    catch { }
                }
            }
            // The out side mirrors the in side, using FirstGroupLevelPstv.
            _fInfo.FlowLayoutRules.GetLayoutRule(nameof(FlowLayoutRules.FirstGroupLevelPstv), out obj);
            outNodes = new();
            if (obj is ArrayList lvlRule)
            {
                foreach (ILink lnk in node.OutLinks)
                {
                    try
                    {
                        DataOperations.Get(lnk.Destination, "main_group", out obj);
                        Group actGr = (Group)obj;
                        var st_nd = actGr.StartGroupNode;
                        DataOperations.Get(lnk.Destination, "ordered", out obj);
                        Moved mvd = (Moved)obj;
                        var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        var nd_id = lnk.Destination.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (lvlRule.Contains(nd_id) && actGr == gr && ctp != mainConnector && mvd == Moved.No)
                        {
                            if (semiLvlRule.Count > 0)
                            {
                                if (semiLvlRule.Contains(nd_id))
                                {
                                    outNodes.Add(lnk.Destination);
                                    lnk.Destination.RuntimeData.Add("SemiLevel", "Yes");
                                }
                            }
                            else
                            {
                                outNodes.Add(lnk.Destination);
                            }
                        }
                    }
                    catch { }
                }
                foreach (ILink lnk in node.InLinks)
                {
                    try
                    {
                        DataOperations.Get(lnk.Origin, "main_group", out obj);
                        Group actGr = (Group)obj;
                        var st_nd = actGr.StartGroupNode;
                        DataOperations.Get(lnk.Origin, "ordered", out obj);
                        Moved mvd = (Moved)obj;
                        var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        var nd_id = lnk.Origin.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (lvlRule.Contains(nd_id) && actGr == gr && ctp != mainConnector && mvd == Moved.No)
                        {
                            if (semiLvlRule.Count > 0)
                            {
                                if (semiLvlRule.Contains(nd_id))
                                {
                                    outNodes.Add(lnk.Origin);
                                    lnk.Origin.RuntimeData.Add("SemiLevel", "Yes");
                                }
                            }
                            else
                            {
                                outNodes.Add(lnk.Origin);
                            }
                        }
                    }
                    catch { }
                }
            }
            else
            {
                foreach (ILink lnk in node.OutLinks)
                {
                    try
                    {
                        DataOperations.Get(lnk.Destination, "main_group", out obj);
                        Group actGr = (Group)obj;
                        var st_nd = actGr.StartGroupNode;
                        DataOperations.Get(lnk.Destination, "ordered", out obj);
                        Moved mvd = (Moved)obj;
                        var ctp = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (actGr == gr && ctp != mainConnector && mvd == Moved.No)
                        {
                            outNodes.Add(lnk.Destination);
                        }
                    }
                    catch { }
                }
            }
            outNodes = ArrayListOperations.Unique(outNodes);
            inNodes = ArrayListOperations.Unique(inNodes);
            string lvlInSemi = "No";
            bool inLvl = false;
            // Saves the group offsets so the NodeRules branch can double them for semi-level sides
            // and restore them exactly at the end.
            double vrtclDist = _fInfo.VerticalGroupOffset;
            double hrztlDist = _fInfo.HorizontalGroupOffset;
            if (_ruleType == PreferredRules.NodeRules)
            {
                if (_fInfo.FlowLayoutRules.GetLayoutRule(nameof(NodeRules.SEMILEVEL_INLINE), out obj))
                    lvlInSemi = obj.ToString();
                // A "Yes" for the inline rule doubles both offsets before the in-nodes are placed,
                // for example 30 and 40 become 60 and 80.
                if (lvlInSemi == "Yes")
                {
                    _fInfo.VerticalGroupOffset *= 2;
                    _fInfo.HorizontalGroupOffset *= 2;
                    // Clearing the "Yes" keeps a missing outline rule from being read as "Yes"
                    // carried over from the inline check.
                    lvlInSemi = nameof(FlowLayoutRules.NotSpecified);
                    inLvl = true;
                }
            }
            if (inNodes.Count > 0)
            {
                OrderSubNodes(node, inNodes, PrvLvl, -1);
            }
            if (_ruleType == PreferredRules.NodeRules)
            {
                if (_fInfo.FlowLayoutRules.GetLayoutRule(nameof(NodeRules.SEMILEVEL_OUTLINE), out obj))
                    lvlInSemi = obj.ToString();
                // Out-side offsets: if the in-side was doubled and the outline rule is not "Yes",
                // they are halved back, so the out-nodes use 30 and 40 again. If only the outline
                // rule is "Yes", they are doubled now; if both are "Yes", they stay doubled.
                if (lvlInSemi != "Yes" & inLvl)
                {
                    _fInfo.VerticalGroupOffset /= 2;
                    _fInfo.HorizontalGroupOffset /= 2;
                }
                else if (lvlInSemi == "Yes" && !inLvl)
                {
                    _fInfo.VerticalGroupOffset *= 2;
                    _fInfo.HorizontalGroupOffset *= 2;
                    inLvl = true;
                }
            }
            outNodes = ArrayListOperations.Unique(outNodes);
            if (outNodes.Count > 0)
            {
                OrderSubNodes(node, outNodes, PrvLvl, 1);
            }
            // Restores the saved offsets, so the doubling never leaks into later nodes; in other
            // rule modes the offsets were never changed.
            if (_ruleType == PreferredRules.NodeRules)
            {
                _fInfo.VerticalGroupOffset = vrtclDist;
                _fInfo.HorizontalGroupOffset = hrztlDist;
            }
        }
    }
}
