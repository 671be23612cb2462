/*
 * Routes the links of an already placed graph as bent polylines, then spreads the links that meet
 * on the same side of a node, and sizes swim lanes around their nodes. BendLinks is the entry
 * point: it reads the main connector orientation and the standard-bend rule, then either runs
 * StandardBend over every link or runs RuleManagedBend. RuleManagedBend looks up a bend function
 * for each link from keys built out of logic IDs, sends single links back through StandardBend
 * when no function applies, and then runs SeparateNodeSideLinks. Side separation sorts each node's
 * links by kind, hands each link to the side its endpoint lies on, interleaves them and passes
 * them to per-side spreading methods. The methods share the fields obj, mcOrnttn, mainConnector,
 * strtNode_ls and the progress counters, so mcOrnttn must hold an orientation before any bending
 * runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Layout;
using System.Collections;

namespace IxvoTran.Layout
{
    /// <summary>
    /// A layout algorithm optimized for drawing block diagrams and activity or sequence diagrams
    /// </summary>
    internal partial class FlowLayout
    {
        /// <summary>
        /// Plain wrappers over backing fields; the getters return the list reference itself, so
        /// callers that change the list change the layout's copy too.
        /// </summary>
        internal ArrayList PossibleNodeLogic
        {
            get { return _possibleNodeLogic; }
            set { _possibleNodeLogic = value; }
        }

        internal ArrayList GraphGroups
        {
            get { return _graphGroups; }
            set { _graphGroups = value; }
        }

        internal string nonLogic
        {
            get { return _nonLogic; }
            set { _nonLogic = value; }
        }
        /// <summary>
        /// SeparateNodeSideLinks walks a copy of this list, so replacing it changes which nodes get
        /// their side links spread.
        /// </summary>
        internal ArrayList Nodes
        {
            get { return _nodes; }
            set { _nodes = value; }
        }

        /// <summary>
        /// Fits the lane rectangle around all of its nodes, pads it with lane offsets and extra
        /// vertical room, and writes it to l.Bounds. It also reports whether any node's logic ID
        /// appears in the "Symbol" rule list. An empty lane keeps every extreme at 0, so its
        /// rectangle is built around the origin and its height comes from MinLaneHight or the
        /// padding alone.
        /// </summary>
        private void EnlargeLane(Lane l,out bool hasSubnodes)
        {
            hasSubnodes = false;
            double max_bottom = 0;
            double max_right = 0;
            double max_top = 0;
            double max_left = 0;
            // Extremes start from the first node rather than from 0; with a 0 seed, a lane whose
            // nodes all sit at positive coordinates would be stretched back to the origin on its
            // left and top.
            if (l.LaneNodes.Count > 0)
            {
                max_bottom = (l.LaneNodes[0] as INode).GetLayoutBounds().Bottom;
                max_right = (l.LaneNodes[0] as INode).GetLayoutBounds().Right;
                max_top = (l.LaneNodes[0] as INode).GetLayoutBounds().Y;
                max_left = (l.LaneNodes[0] as INode).GetLayoutBounds().X;
            }
            Rect laneBounds;
            ArrayList subnodeLogic = new ArrayList();
            // The rule value arrives through the shared obj field. Only an ArrayList is used; any
            // other value leaves subnodeLogic empty, so hasSubnodes stays false.
            LayoutInfo.FlowLayoutRules.GetLayoutRule("Symbol", out obj);
            if (obj is ArrayList)
            {
                subnodeLogic = (ArrayList)obj;
            }
            foreach (INode n in l.LaneNodes)
            {
                // currLogic is null when the node has no logic ID, so the Contains check below
                // matches only if the rule list itself holds a null entry.
                string currLogic = n.Traits[FlowLayoutTraits.LogicID] != null ? n.Traits[FlowLayoutTraits.LogicID].ToString() : null;
                if ((n.GetLayoutBounds().Right) > max_right)
                {

                    max_right = (n.GetLayoutBounds().Right);
                }
                if ((n.GetLayoutBounds().Bottom) > max_bottom)
                {
                    max_bottom = (n.GetLayoutBounds().Bottom);
                }
                if ((n.GetLayoutBounds().Left) < max_left)
                {
                    max_left = (n.GetLayoutBounds().Left);
                }
                if (n.GetLayoutBounds().Top < max_top)
                {
                    max_top = n.GetLayoutBounds().Top;
                }
                // The flag only ever turns from false to true, so the lookup stops once one
                // matching node is found.
                if (!hasSubnodes)
                {
                    if (subnodeLogic.Contains(currLogic))
                    {
                        hasSubnodes = true;
                    }
                }
            }
            // Without a subnode rule the extra room is LevelOffset. With one, it is at least
            // VerticalGroupOffset - 2*LevelOffset + LaneDistance; e.g. 100 - 40 + 30 = 90 against
            // a LevelOffset of 20 gives 90.
            double extraVerticalSize = _fInfo.LevelOffset;
            if (l.HasSubNodeRule)
            {
                extraVerticalSize = Math.Max(((_fInfo.VerticalGroupOffset - 2 * _fInfo.LevelOffset) + _fInfo.LaneDistance), extraVerticalSize);
            }
            // Height is the node span plus top and bottom LaneOffsetY plus the extra room, floored
            // at MinLaneHight; e.g. nodes from 50 to 150, offset 10 and extra 20 give 140, raised
            // to 200 if MinLaneHight is 200.
            double laneH = Math.Max(_fInfo.MinLaneHight, Math.Abs(max_bottom - max_top) + 2*_fInfo.LaneOffsetY + extraVerticalSize);
            // The top moves up by the extra room plus LaneOffsetY, so without the MinLaneHight
            // floor the bottom lands exactly LaneOffsetY below the lowest node. Width also gains
            // extraVerticalSize; e.g. left 40, right 240, LaneOffsetX 10, extra 20 give X = 30 and
            // width 240.
            laneBounds = new Rect(max_left - this._fInfo.LaneOffsetX, max_top - extraVerticalSize - _fInfo.LaneOffsetY, Math.Abs(max_right - max_left) + 2 * this._fInfo.LaneOffsetX+ extraVerticalSize, laneH);
            l.Bounds = laneBounds;
        }
        /// <summary>
        /// Specifies additional parameters used by the layout
        /// </summary>
        internal FlowLayoutInfo LayoutInfo
        {
            // Every bending and sizing method here reads offsets and rules from _fInfo, so it has
            // to be set before EnlargeLane or BendLinks runs.
            get
            {
                return _fInfo;
            }
            set
            {
                _fInfo = value;
            }
        }

        /// <summary>
        /// Gets/sets the graph on which to operate.
        /// </summary>
        public IGraph iGraph
        {
            // BendLinks objects are built over this graph, and its Links collection is what both
            // bending passes walk and use to split the progress budget.
            get
            {
                return _graph;
            }
            set
            {
                _graph = value;
            }
        }
        public ArrayList Lanes
        {
            get
            {
                return _lanes;
            }
            set
            {
                _lanes = value;
            }
        }
        /// <summary>
        /// StandardBend (when it creates its own BendLinks) and RuleManagedBend replace this with
        /// the tensor of the BendLinks instance they create, so it reflects the most recent bending
        /// pass.
        /// </summary>
        internal ITensor TensorGraph
        {
            get
            {
                return _tensor;
            }
            set
            {
                _tensor = value;
            }
        }

        /// <summary>
        /// Chooses the bending mode for the whole graph. When recreateGraph is true, RuleManagement
        /// runs first; the flag is also passed on to the bending methods.
        /// </summary>
        public void BendLinks(bool recreateGraph)
        {
            if (recreateGraph)
            {
                RuleManagement();
            }

            // If the orientation rule exists but holds something other than a SimpleOrientation,
            // LeftToRight is used; if the rule is absent, mcOrnttn keeps whatever value it already
            // had.
            if (_fInfo.FlowLayoutRules.GetLayoutRule("MainConnectorOrientation", out obj))
            {
                if (obj is SimpleOrientation)
                {
                    mcOrnttn = (SimpleOrientation)obj;
                }
                else
                {
                    mcOrnttn = SimpleOrientation.LeftToRight;
                }
            }

            // Standard bending is the default when no rule is stored. A stored value is cast
            // straight to bool, so a non-bool value throws InvalidCastException.
            bool StandardLinkBending = true;

            if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.StandardLinkBend, out obj))
            {
                StandardLinkBending = (bool)obj;
            }
            if (StandardLinkBending)
            {
                // Passing null makes StandardBend create its own BendLinks over the graph and
                // report progress itself.
                StandardBend(null, recreateGraph, iGraph.Links);
            }
            else
            {
                RuleManagedBend(recreateGraph);
            }
        }

        /// <summary>
        /// Bends each link in links by a fixed cascade of checks on orientation, node logic and
        /// geometry. With bl null it creates a BendLinks over the whole graph, publishes its tensor
        /// and reports progress. With a supplied bl (from RuleManagedBend) it reuses that instance
        /// and leaves progress to the caller.
        /// </summary>
        private void StandardBend(BendLinks bl, bool recreateGraph, LinkCollection links)
        {
            bool AllLinks = false;
            if (bl == null)
            {
                AllLinks = true;
                bl = new BendLinks(iGraph, mainConnector, mcOrnttn);
                TensorGraph = bl._tensor;
                bl.flowRules = _fInfo.FlowLayoutRules;
            }
            // Stores "StandardCall" as true on bl's rule set, the counterpart of the false value
            // RuleManagedBend stores before its own loop.
            bl.flowRules.AddLayoutRule("StandardCall", true);

            OrderDirection od = OrderDirection.NotSpecified;
            // The remaining progress steps are spread over all links of the graph, not just the
            // links argument; e.g. 40 remaining steps over 80 links gives a share of 0.5 per link.
            int RuleManagedProgress = progressTotal - progressCurrent;
            int progressToAdd = 0;
            double progressShare = (double)RuleManagedProgress / (double)iGraph.Links.Count;
            double progress = 0;

            foreach (ILink l in links)
            {
                od = OrderDirection.NotSpecified;
                // A two-point list of the end centres is passed to AngleFactor and then handed to
                // SetLinkProp, but only for links whose RuntimeData holds "LinkAllPoints".
                ArrayList arraylistFromOtoD = new ArrayList();
                arraylistFromOtoD.Add(l.Origin.GetLayoutCenter());
                arraylistFromOtoD.Add(l.Destination.GetLayoutCenter());
                LineOperations.AngleFactor(arraylistFromOtoD);

                if (l.RuntimeData.Contains("LinkAllPoints"))
                {
                    bl.SetLinkProp(l, arraylistFromOtoD);
                }
                // od is reset for each link, so a link without a matching rule uses
                // NotSpecified. The rule value is cast directly to
                // OrderDirection.
                if (l.Traits.Contains(FlowLayoutTraits.LogicID) && _fInfo.FlowLayoutRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out obj))
                {
                    od = (OrderDirection)obj;
                }

                // Horizontal main flow. The checks for start-logic nodes, shared process groups
                // and near alignment are made here in horizontal terms.
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    // "NON" stands in for a node without a logic ID, so the Contains checks always
                    // compare a string.
                    string originLogic = "NON";
                    string destLogic = "NON";
                    if ((obj = l.Origin.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        originLogic = obj.ToString();
                    }
                    if ((obj = l.Destination.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        destLogic = obj.ToString();
                    }
                    // When either end's logic ID is in strtNode_ls, the link is first tested for
                    // lying inside one process group.
                    if (strtNode_ls.Contains(originLogic) || strtNode_ls.Contains(destLogic))
                    {
                        INode start;
                        INode end;
                        // start is whichever end lies further left, whatever the link direction;
                        // with equal X the destination becomes start.
                        if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
                        {
                            start = l.Origin;
                            end = l.Destination;
                        }
                        else
                        {
                            end = l.Origin;
                            start = l.Destination;
                        }

                        Group sourceGroup;
                        Group destinationGroup;
                        // The group lookup starts from the end whose logic is in strtNode_ls, with
                        // the origin checked first. Any exception from the lookup or the Group
                        // cast sets both groups to null, which later counts as not in the same
                        // group.
                        if (strtNode_ls.Contains(originLogic))
                        {
                            try
                            {
                                sourceGroup = (Group)l.Origin.RuntimeData["main_group"];
                                destinationGroup = (Group)l.Destination.RuntimeData["main_group"];
                            }
                            catch
                            {
                                sourceGroup = null;
                                destinationGroup = null;
                            }
                        }
                        else
                        {
                            try
                            {
                                sourceGroup = (Group)l.Destination.RuntimeData["main_group"];
                                destinationGroup = (Group)l.Origin.RuntimeData["main_group"];
                            }
                            catch
                            {
                                sourceGroup = null;
                                destinationGroup = null;
                            }
                        }


                        // Note the crossing: the flag read from start fills destGroupOther and the
                        // flag from end fills origGroupOther. Both default to No when
                        // DataOperations.Get finds nothing.
                        LinkedToOtherProcessGroup origGroupOther = LinkedToOtherProcessGroup.No;
                        LinkedToOtherProcessGroup destGroupOther = LinkedToOtherProcessGroup.No;
                        if (DataOperations.Get(start, "linked_to_othr_grp", out obj))
                        {
                            destGroupOther = (LinkedToOtherProcessGroup)obj;
                        }

                        if (DataOperations.Get(end, "linked_to_othr_grp", out obj))
                        {
                            origGroupOther = (LinkedToOtherProcessGroup)obj;
                        }
                        bool inSameProcessGroup = false;
                        if (sourceGroup != null && destinationGroup != null)
                        {
                            // Counts as one process group only when both groups are known and
                            // identical, neither end is that group's StartGroupNode, and the two
                            // linked-to-other-group flags differ.
                            if (sourceGroup.StartGroupNode != start && sourceGroup.StartGroupNode != end && origGroupOther != destGroupOther && sourceGroup == destinationGroup)
                            {
                                inSameProcessGroup = true;
                            }
                        }

                        if (inSameProcessGroup)
                        {
                            // Inside one group, an origin with start logic gets a Y-type Z bend
                            // and otherwise a destination with start logic gets the LD G-type
                            // bend; neither receives od. If both ends qualify, the origin test
                            // wins.
                            if (strtNode_ls.Contains(originLogic))
                            {
                                bl.Y_ZType_Bend(l, null);
                            }
                            else if (strtNode_ls.Contains(destLogic))
                            {
                                bl.LD_GType_Bend(l, null);
                            }
                        }
                        else
                        {
                            // A link whose centres differ vertically by less than half the
                            // narrower node width gets the Y straight bend with a quarter of
                            // VerticalGroupOffset; e.g. widths 80 and 120 give a tolerance of 40,
                            // so a 25 offset qualifies.
                            if (Math.Abs(l.Origin.GetLayoutCenter().Y - l.Destination.GetLayoutCenter().Y) < Math.Min(l.Origin.GetLayoutBounds().Width, l.Destination.GetLayoutBounds().Width) / 2)
                            {
                                bl.YStrtAddBend(l, _fInfo.VerticalGroupOffset / 4);
                            }
                            else if (Math.Abs(l.Origin.GetLayoutCenter().X - l.Destination.GetLayoutCenter().X) < Math.Min(l.Origin.GetLayoutBounds().Height, l.Destination.GetLayoutBounds().Height) / 2)
                            {
                                bl.XStrtAddBend(l, _fInfo.HorizontalGroupOffset / 4);
                            }
                            else if ((obj = l.Traits[FlowLayoutTraits.LogicID]) != null && (obj.ToString() == mainConnector))
                            {
                                bl.X_ZType_Bend(l, null, od);
                            }
                            else
                            {
                                bl.Y_ZType_Bend(l, null, od);
                            }
                        }
                    }
                    else
                    {
                        // Links with no start-logic end use the same cascade as the group case
                        // above: Y alignment first, then X alignment, then the main connector
                        // choice.
                        if (Math.Abs(l.Origin.GetLayoutCenter().Y - l.Destination.GetLayoutCenter().Y) < Math.Min(l.Origin.GetLayoutBounds().Width, l.Destination.GetLayoutBounds().Width) / 2)
                        {
                            bl.YStrtAddBend(l, _fInfo.VerticalGroupOffset / 4);
                        }
                        else if (Math.Abs(l.Origin.GetLayoutCenter().X - l.Destination.GetLayoutCenter().X) < Math.Min(l.Origin.GetLayoutBounds().Height, l.Destination.GetLayoutBounds().Height) / 2)
                        {
                            bl.XStrtAddBend(l, _fInfo.HorizontalGroupOffset / 4);
                        }
                        
                        else if ((obj = l.Traits[FlowLayoutTraits.LogicID]) != null && (obj.ToString() == mainConnector))
                        {
                            bl.X_ZType_Bend(l, null, od);
                        }
                        else
                        {
                            bl.Y_ZType_Bend(l, null, od);
                        }
                    }
                }
                // Vertical main flow mirrors the horizontal branch: the X alignment test comes
                // first, main connector links get Y-type Z bends and others X-type. Inside one
                // group, the origin case uses an X-type Z bend and the destination case uses the
                // RT G-type bend.
                if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
                {
                    string originLogic = "NON";
                    string destLogic = "NON";
                    if ((obj = l.Origin.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        originLogic = obj.ToString();
                    }

                    if ((obj = l.Destination.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        destLogic = obj.ToString();
                    }
                    if (strtNode_ls.Contains(originLogic) || strtNode_ls.Contains(destLogic))
                    {
                        INode start;
                        INode end;
                        if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
                        {
                            start = l.Origin;
                            end = l.Destination;
                        }
                        else
                        {
                            end = l.Origin;
                            start = l.Destination;
                        }
                        Group sourceGroup;
                        Group destinationGroup;
                        if (strtNode_ls.Contains(originLogic))
                        {
                            try
                            {
                                sourceGroup = (Group)l.Origin.RuntimeData["main_group"];
                                destinationGroup = (Group)l.Destination.RuntimeData["main_group"];
                            }
                            catch
                            {
                                sourceGroup = null;
                                destinationGroup = null;
                            }
                        }
                        else
                        {
                            try
                            {
                                sourceGroup = (Group)l.Destination.RuntimeData["main_group"];
                                destinationGroup = (Group)l.Origin.RuntimeData["main_group"];
                            }
                            catch
                            {
                                sourceGroup = null;
                                destinationGroup = null;
                            }
                        }

                        LinkedToOtherProcessGroup origGroupOther = LinkedToOtherProcessGroup.No;
                        LinkedToOtherProcessGroup destGroupOther = LinkedToOtherProcessGroup.No;
                        // As in the horizontal branch, start's flag goes to destGroupOther and
                        // end's flag to origGroupOther.
                        if (DataOperations.Get(start, "linked_to_othr_grp", out obj))
                        {
                            destGroupOther = (LinkedToOtherProcessGroup)obj;
                        }

                        if (DataOperations.Get(end, "linked_to_othr_grp", out obj))
                        {
                            origGroupOther = (LinkedToOtherProcessGroup)obj;
                        }
                        bool inSameProcessGroup = false;
                        if (destinationGroup != null && sourceGroup != null)
                        {
                            if (sourceGroup.StartGroupNode != start && sourceGroup.StartGroupNode != end && origGroupOther != destGroupOther && sourceGroup == destinationGroup)
                            {
                                inSameProcessGroup = true;
                            }
                        }

                        if (inSameProcessGroup)
                        {
                            if (strtNode_ls.Contains(originLogic))
                            {
                                bl.X_ZType_Bend(l, null);
                            }
                            else if (strtNode_ls.Contains(destLogic))
                            {
                                bl.RT_GType_Bend(l, null);
                            }
                        }
                        else
                        {
                            // Here the horizontal tolerance is tested first, so a link that meets
                            // both tolerances gets the X straight bend rather than the Y one.
                            if (Math.Abs(l.Origin.GetLayoutCenter().X - l.Destination.GetLayoutCenter().X) < (Math.Min(l.Origin.GetLayoutBounds().Height, l.Destination.GetLayoutBounds().Height) / 2))
                            {
                                bl.XStrtAddBend(l, _fInfo.HorizontalGroupOffset / 4);
                            }
                            else if (Math.Abs(l.Origin.GetLayoutCenter().Y - l.Destination.GetLayoutCenter().Y) < (Math.Min(l.Origin.GetLayoutBounds().Width, l.Destination.GetLayoutBounds().Width) / 2))
                            {
                                bl.YStrtAddBend(l, _fInfo.VerticalGroupOffset / 4);
                            }
                            else if ((obj = l.Traits[FlowLayoutTraits.LogicID]) != null && (obj.ToString() == mainConnector))
                            {
                                bl.Y_ZType_Bend(l, null, od);
                            }
                            else
                            {
                                bl.X_ZType_Bend(l, null, od);
                            }
                        }
                    }
                    else
                    {
                        if (Math.Abs(l.Origin.GetLayoutCenter().X - l.Destination.GetLayoutCenter().X) < (Math.Min(l.Origin.GetLayoutBounds().Height, l.Destination.GetLayoutBounds().Height) / 2))
                        {
                            bl.XStrtAddBend(l, _fInfo.HorizontalGroupOffset / 4);
                        }
                        else if (Math.Abs(l.Origin.GetLayoutCenter().Y - l.Destination.GetLayoutCenter().Y) < (Math.Min(l.Origin.GetLayoutBounds().Width, l.Destination.GetLayoutBounds().Width) / 2))
                        {
                            bl.YStrtAddBend(l, _fInfo.VerticalGroupOffset / 4);
                        }
                        else if ((obj = l.Traits[FlowLayoutTraits.LogicID]) != null && (obj.ToString() == mainConnector))
                        {
                            bl.Y_ZType_Bend(l, null, od);
                        }
                        else
                        {
                            bl.X_ZType_Bend(l, null, od);
                        }
                    }
                }

                // Only a run that created its own BendLinks advances progress. Calls from
                // RuleManagedBend skip this because that loop counts each link itself.
                if (AllLinks)
                {
                    progressToAdd = 0;
                    progress += progressShare;
                    // At most one step is added per link and the excess carries over. With a share
                    // of 0.5, the third link reaches 1.5, adds 1 and keeps 0.5.
                    if (progress > 1)
                    {
                        progressToAdd = 1;
                        progress -= 1;
                    }
                    progressCurrent = progressCurrent + progressToAdd;
                    // The callback fires only while the count has not passed progressTotal.
                    if (_progress != null && progressCurrent <= progressTotal)
                    {
                        _progress(progressCurrent, progressTotal);
                    }
                }
            }
        }

        /// <summary>
        /// Bends each link with a function found in the layout rules, trying keys from most to
        /// least specific for the origin side and then for the destination side. A link without a
        /// logic ID, or one that GetCurrentBendFnctn rejects, is bent alone by StandardBend using
        /// this same BendLinks. After all links are done, the links meeting each node side are
        /// spread apart.
        /// </summary>
        private void RuleManagedBend(bool recreateGraph)
        {
            BendLinks bl = new BendLinks(iGraph, mainConnector, mcOrnttn);
            TensorGraph = bl._tensor;
            bl.flowRules = _fInfo.FlowLayoutRules;

            // Marks the rule set with "StandardCall" false before the loop; StandardBend stores
            // true when it handles a fallback link.
            bl.flowRules.AddLayoutRule("StandardCall", false);
            object key = null;
            object logicKey = null;
            object subKey = null;

            int RuleManagedProgress = progressTotal - progressCurrent;
            int progressToAdd = 0;
            double progressShare = (double)RuleManagedProgress / (double)iGraph.Links.Count;
            double progress = 0;

            foreach (ILink l in iGraph.Links)
            {
                // subKey is cleared for each link so a key from the previous link is never looked
                // up. key and logicKey are always rebuilt before they are read.
                subKey = null;

                if ((obj = l.Traits[FlowLayoutTraits.LogicID]) != null)
                {
                    string currLogic = obj.ToString();
                    object originFnctn = null;
                    object destFnctn = null;
                    if ((obj = l.Origin.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        string sourceLogic = obj.ToString();
                        string destLogic = "";

                        if ((obj = l.Destination.Traits[FlowLayoutTraits.LogicID]) != null)
                        {
                            destLogic = obj.ToString();
                        }

                        // Keys are built from the node's logic, the link's logic, an InLink or
                        // OutLink tag, and finally the far end's logic. The lookup tries all four
                        // parts, then three, then two.
                        key = _fInfo.FlowLayoutRules.BuildKey(sourceLogic, currLogic);

                        // The tag depends on whether the link is in the origin's InLinks; when it
                        // is not, the OutLink tag is used.
                        if (l.Origin.InLinks.Contains(l))
                        {

                            logicKey = _fInfo.FlowLayoutRules.BuildKey(key, FlowLayoutTraits.InLink);

                            if (destLogic != "")
                            {
                                subKey = _fInfo.FlowLayoutRules.BuildKey(logicKey, destLogic);
                            }
                        }
                        else
                        {
                            logicKey = _fInfo.FlowLayoutRules.BuildKey(key, FlowLayoutTraits.OutLink);
                            if (destLogic != "")
                            {
                                subKey = _fInfo.FlowLayoutRules.BuildKey(logicKey, destLogic);
                            }
                        }
                        
                        // If the far end has no logic ID, subKey stays null and the four-part
                        // lookup is skipped. Whatever the last lookup tried writes into
                        // originFnctn is what reaches GetCurrentBendFnctn.
                        if (subKey == null || !_fInfo.FlowLayoutRules.GetLayoutRule(subKey, out originFnctn))
                        {
                            if (!_fInfo.FlowLayoutRules.GetLayoutRule(logicKey, out originFnctn))
                            {
                                _fInfo.FlowLayoutRules.GetLayoutRule(key, out originFnctn);
                            }
                        }
                    }

                    // Mirrors the origin lookup with keys that start from the destination's logic.
                    // subKey can only stay unset here when the origin has no logic ID, in which
                    // case the origin block never set it either.
                    if ((obj = l.Destination.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        string destLogic = obj.ToString();
                        string sourceLogic = "";

                        if ((obj = l.Origin.Traits[FlowLayoutTraits.LogicID]) != null)
                        {
                            sourceLogic = obj.ToString();
                        }
                        key = _fInfo.FlowLayoutRules.BuildKey(destLogic, currLogic);

                        if (l.Destination.InLinks.Contains(l))
                        {
                            logicKey = _fInfo.FlowLayoutRules.BuildKey(key, FlowLayoutTraits.InLink);
                            if (sourceLogic != "")
                            {
                                subKey = _fInfo.FlowLayoutRules.BuildKey(logicKey, sourceLogic);
                            }
                        }
                        else
                        {
                            logicKey = _fInfo.FlowLayoutRules.BuildKey(key, FlowLayoutTraits.OutLink);
                            if (sourceLogic != "")
                            {
                                subKey = _fInfo.FlowLayoutRules.BuildKey(logicKey, sourceLogic);
                            }
                        }
                        if (subKey == null || !_fInfo.FlowLayoutRules.GetLayoutRule(subKey, out destFnctn))
                        {
                            if (!_fInfo.FlowLayoutRules.GetLayoutRule(logicKey, out destFnctn))
                            {
                                _fInfo.FlowLayoutRules.GetLayoutRule(key, out destFnctn);
                            }
                        }
                    }

                    // The functions found for both sides go to BendLinks; a false result sends
                    // just this link through the standard cascade.
                    if (!bl.GetCurrentBendFnctn(l, originFnctn, destFnctn))
                    {
                        LinkCollection tempLinks = new LinkCollection();
                        tempLinks.Add(l);
                        StandardBend(bl, recreateGraph, tempLinks);
                    }
                }
                else
                {
                    LinkCollection tempLinks = new LinkCollection();
                    tempLinks.Add(l);
                    StandardBend(bl, recreateGraph, tempLinks);
                }
                // Progress advances once per link here, whichever path bent it, using the same
                // carry rule as StandardBend.
                progressToAdd = 0;
                progress += progressShare;
                if (progress > 1)
                {
                    progressToAdd = 1;
                    progress -= 1;
                }
                progressCurrent = progressCurrent + progressToAdd;
                if (_progress != null && progressCurrent <= progressTotal)
                {
                    _progress(progressCurrent, progressTotal);
                }
            }
            // Spreading along node sides runs only in rule-managed mode, after every link has its
            // final points.
            SeparateNodeSideLinks();
        }

        /// <summary>
        /// Collects each node's links with a logic ID into four lists: message lines and main
        /// connector links in either direction, plus other incoming and other outgoing links. It
        /// then hands them to each side of the node in turn. Links without a logic ID are never
        /// moved here.
        /// </summary>
        private void SeparateNodeSideLinks()
        {
            BendLinks bl = new BendLinks(iGraph, mainConnector, mcOrnttn);

            // ToArray iterates over a copy of _nodes rather than the list itself.
            foreach (INode n in _nodes.ToArray())
            {
                ArrayList orderedNodeINLinks = new ArrayList();
                ArrayList orderedNodeOUTLinks = new ArrayList();
                ArrayList arraylistMssgs = new ArrayList();
                ArrayList arraylistCntrlFlow = new ArrayList();

                foreach (ILink l in n.InLinks)
                {
                    if (l.Traits.Contains(FlowLayoutTraits.LogicID))
                    {
                        string traitLogic = l.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (traitLogic == "MessageLine")
                        {
                            arraylistMssgs.Add(l);
                        }
                        else if (traitLogic == mainConnector)
                        {
                            arraylistCntrlFlow.Add(l);
                        }
                        else
                        {
                            orderedNodeINLinks.Add(l);
                        }
                    }
                }
                foreach (ILink l in n.OutLinks)
                {
                    if (l.Traits.Contains(FlowLayoutTraits.LogicID))
                    {
                        string traitLogic = l.Traits[FlowLayoutTraits.LogicID].ToString();
                        if (traitLogic == "MessageLine")
                        {
                            arraylistMssgs.Add(l);
                        }
                        else if (traitLogic == mainConnector)
                        {
                            arraylistCntrlFlow.Add(l);
                        }
                        else
                        {
                            orderedNodeOUTLinks.Add(l);
                        }
                    }
                }
                // All four calls share the same lists by ref, and each call removes the links it
                // claims. A link ending on a corner touches two side segments and is taken only by
                // the first in the order left, right, up, down.
                SeparateSideLinks(bl, n, OrderDirection.Leftward, ref orderedNodeINLinks, ref orderedNodeOUTLinks, ref arraylistMssgs, ref arraylistCntrlFlow);
                SeparateSideLinks(bl, n, OrderDirection.Rightward, ref orderedNodeINLinks, ref orderedNodeOUTLinks, ref arraylistMssgs, ref arraylistCntrlFlow);
                SeparateSideLinks(bl, n, OrderDirection.Upward, ref orderedNodeINLinks, ref orderedNodeOUTLinks, ref arraylistMssgs, ref arraylistCntrlFlow);
                SeparateSideLinks(bl, n, OrderDirection.Downward, ref orderedNodeINLinks, ref orderedNodeOUTLinks, ref arraylistMssgs, ref arraylistCntrlFlow);
            }
        }

        /// <summary>
        /// Builds the segment of one node side, moves the links whose relevant endpoint lies on it
        /// out of the shared lists into local ones, and passes those to SeparateLinks. For example,
        /// bounds at (10,20) sized 100 by 50 give the left segment (10,20) to (10,70).
        /// </summary>
        private void SeparateSideLinks(BendLinks bl, INode inode, OrderDirection od, ref ArrayList inNodeLinks, ref ArrayList outNodeLinks, ref ArrayList mssgNodeLinks, ref ArrayList controlFlowLinks)
        {
            ArrayList ordNodeIN = new ArrayList();
            ArrayList ordNodeOUT = new ArrayList();
            ArrayList ordMssgs = new ArrayList();
            ArrayList ordCntrlFlow = new ArrayList();


            Point kp;
            Point tp;
            if (od == OrderDirection.Leftward)
            {
                kp = new Point(inode.GetLayoutBounds().Left, inode.GetLayoutBounds().Top);
                tp = new Point(inode.GetLayoutBounds().Left, inode.GetLayoutBounds().Bottom);
            }
            else if (od == OrderDirection.Rightward)
            {
                kp = new Point(inode.GetLayoutBounds().Right, inode.GetLayoutBounds().Top);
                tp = new Point(inode.GetLayoutBounds().Right, inode.GetLayoutBounds().Bottom);
            }
            else if (od == OrderDirection.Downward)
            {
                kp = new Point(inode.GetLayoutBounds().Left, inode.GetLayoutBounds().Bottom);
                tp = new Point(inode.GetLayoutBounds().Right, inode.GetLayoutBounds().Bottom);
            }
            else if (od == OrderDirection.Upward)
            {
                kp = new Point(inode.GetLayoutBounds().Left, inode.GetLayoutBounds().Top);
                tp = new Point(inode.GetLayoutBounds().Right, inode.GetLayoutBounds().Top);
            }
            else
            {
                // Any direction other than the four sides does nothing, and the lists are left
                // untouched.
                return;
            }

            // Incoming links are judged by their last point and outgoing links by their first.
            // Iterating a clone lets items be removed from the shared list during the loop.
            foreach (ILink inlk in (ArrayList)inNodeLinks.Clone())
            {
                if (LinkOperations.IsInSegment(kp, tp, inlk.Points[inlk.Points.Count - 1]))
                {
                    ordNodeIN.Add(inlk);
                    inNodeLinks.Remove(inlk);
                }
            }

            foreach (ILink outlk in (ArrayList)outNodeLinks.Clone())
            {
                if (LinkOperations.IsInSegment(kp, tp, outlk.Points[0]))
                {
                    ordNodeOUT.Add(outlk);
                    outNodeLinks.Remove(outlk);
                }
            }

            // Message and control-flow links can run either way, so the endpoint on this node is
            // the one checked. The Origin test comes first for a link that both starts and ends
            // here.
            foreach (ILink mssglk in (ArrayList)mssgNodeLinks.Clone())
            {
                if (((mssglk.Origin == inode) && LinkOperations.IsInSegment(kp, tp, mssglk.Points[0])) ||
                    (mssglk.Destination == inode && LinkOperations.IsInSegment(kp, tp, mssglk.Points[mssglk.Points.Count - 1])))
                {
                    ordMssgs.Add(mssglk);
                    mssgNodeLinks.Remove(mssglk);
                }
            }
            foreach (ILink cntrlFlowlk in (ArrayList)controlFlowLinks.Clone())
            {
                if (((cntrlFlowlk.Origin == inode) && LinkOperations.IsInSegment(kp, tp, cntrlFlowlk.Points[0])) ||
                    (cntrlFlowlk.Destination == inode && LinkOperations.IsInSegment(kp, tp, cntrlFlowlk.Points[cntrlFlowlk.Points.Count - 1])))
                {
                    ordCntrlFlow.Add(cntrlFlowlk);
                    controlFlowLinks.Remove(cntrlFlowlk);
                }
            }
            SeparateLinks(inode, bl, ordNodeIN, ordNodeOUT, ordMssgs, ordCntrlFlow, od);
        }

        /// <summary>
        /// Interleaves this side's outgoing, message and incoming links in the order out, message,
        /// in, and passes them to the per-side spreading method. For example, out [o1,o2], message
        /// [m1] and in [i1,i2,i3] become o1, m1, i1, o2, i2, i3. Control-flow links only decide
        /// whether the side is split in two; they are never added to the lists being spread.
        /// </summary>
        private void SeparateLinks(INode inode, BendLinks bl, ArrayList arraylistOrderedIN, ArrayList arraylistOrderedOUT, ArrayList arraylistOrderedMssg, ArrayList arraylistOrderedCntrlFlow, OrderDirection od)
        {
            ArrayList eq = new ArrayList();
            int numNodes;

            // With control flow on this side, each list's first count/2 + 1 items go to the first
            // half and the rest to the second half. For example, 5 outgoing links give indices 0
            // to 2 and then 3 to 4; a single link goes to the first half only.
            if (arraylistOrderedCntrlFlow.Count > 0)
            {
                int lenIN = arraylistOrderedIN.Count/2;
                int lenOUT = arraylistOrderedOUT.Count / 2;
                int lenMsg = arraylistOrderedMssg.Count / 2;

                numNodes = Math.Max(lenIN, Math.Max(lenOUT, lenMsg));
                for (int i = 0; i <= numNodes; i++)
                {
                    if (arraylistOrderedOUT.Count > 0 && lenOUT >= i)
                        eq.Add(arraylistOrderedOUT[i]);
                    if (arraylistOrderedMssg.Count > 0 && lenMsg >= i)
                        eq.Add(arraylistOrderedMssg[i]);
                    if (arraylistOrderedIN.Count > 0 && lenIN >= i)
                        eq.Add(arraylistOrderedIN[i]);
                }
                // The left and right sides use the top half of the node first, and the top and
                // bottom sides use the left half first.
                Rect half;
                if (od == OrderDirection.Leftward)
                {
                    half = new Rect(inode.GetLayoutBounds().X, inode.GetLayoutBounds().Y, inode.GetLayoutBounds().Width, inode.GetLayoutBounds().Height / 2);
                    SeparateNodeLeftSideLinks(eq, half, inode, bl);
                }
                else if (od == OrderDirection.Rightward)
                {
                    half = new Rect(inode.GetLayoutBounds().X, inode.GetLayoutBounds().Y, inode.GetLayoutBounds().Width, inode.GetLayoutBounds().Height / 2);
                    SeparateNodeRightSideLinks(eq, half, inode, bl);
                }
                else if (od == OrderDirection.Upward)
                {
                    half = new Rect(inode.GetLayoutBounds().X, inode.GetLayoutBounds().Y, inode.GetLayoutBounds().Width / 2, inode.GetLayoutBounds().Height);
                    SeparateNodeTopSideLinks(eq, half, inode, bl);
                }

                else if (od == OrderDirection.Downward)
                {
                    half = new Rect(inode.GetLayoutBounds().X, inode.GetLayoutBounds().Y, inode.GetLayoutBounds().Width / 2, inode.GetLayoutBounds().Height);
                    SeparateNodeDownSideLinks(eq, half, inode, bl);
                }

                // The second pass starts at offset 1 past each midpoint. The bounds checks make a
                // list with fewer items stop early.
                numNodes = Math.Max(arraylistOrderedIN.Count, Math.Max(arraylistOrderedOUT.Count, arraylistOrderedMssg.Count));
                eq = new ArrayList();
                for (int i = 1; i < numNodes; i++)
                {
                    if (lenOUT + i < arraylistOrderedOUT.Count)
                        eq.Add(arraylistOrderedOUT[lenOUT + i]);
                    if (lenMsg + i < arraylistOrderedMssg.Count)
                        eq.Add(arraylistOrderedMssg[lenMsg + i]);
                    if (lenIN + i < arraylistOrderedIN.Count)
                        eq.Add(arraylistOrderedIN[lenIN + i]);
                }
                // The remaining links go to the other half: the bottom half for left and right
                // sides, the right half for top and bottom sides.
                if (od == OrderDirection.Leftward)
                {
                    half = new Rect(inode.GetLayoutBounds().X, inode.GetLayoutBounds().Y + inode.GetLayoutBounds().Height / 2, inode.GetLayoutBounds().Width, inode.GetLayoutBounds().Height / 2);
                    SeparateNodeLeftSideLinks(eq, half, inode, bl);
                }
                else if (od == OrderDirection.Rightward)
                {
                    half = new Rect(inode.GetLayoutBounds().X, inode.GetLayoutBounds().Y + inode.GetLayoutBounds().Height / 2, inode.GetLayoutBounds().Width, inode.GetLayoutBounds().Height / 2);
                    SeparateNodeRightSideLinks(eq, half, inode, bl);
                }
                else if (od == OrderDirection.Upward)
                {
                    half = new Rect(inode.GetLayoutBounds().X + inode.GetLayoutBounds().Width / 2, inode.GetLayoutBounds().Y, inode.GetLayoutBounds().Width / 2, inode.GetLayoutBounds().Height);
                    SeparateNodeTopSideLinks(eq, half, inode, bl);
                }

                else if (od == OrderDirection.Downward)
                {
                    half = new Rect(inode.GetLayoutBounds().X + inode.GetLayoutBounds().Width / 2, inode.GetLayoutBounds().Y, inode.GetLayoutBounds().Width / 2, inode.GetLayoutBounds().Height);
                    SeparateNodeDownSideLinks(eq, half, inode, bl);
                }
            }
            else
            {
                // Without control flow, all links are interleaved in one pass and spread over the
                // full node bounds.
                numNodes = Math.Max(arraylistOrderedIN.Count, Math.Max(arraylistOrderedOUT.Count, arraylistOrderedMssg.Count));
                eq = new ArrayList();
                for (int i = 0; i < numNodes; i++)
                {
                    if (i < arraylistOrderedOUT.Count)
                        eq.Add(arraylistOrderedOUT[i]);
                    if (i < arraylistOrderedMssg.Count)
                        eq.Add(arraylistOrderedMssg[i]);
                    if (i < arraylistOrderedIN.Count)
                        eq.Add(arraylistOrderedIN[i]);
                }

                if (od == OrderDirection.Leftward)
                {
                    SeparateNodeLeftSideLinks(eq, inode.GetLayoutBounds(), inode, bl);
                }
                else if (od == OrderDirection.Rightward)
                {
                    SeparateNodeRightSideLinks(eq, inode.GetLayoutBounds(), inode, bl);
                }
                else if (od == OrderDirection.Upward)
                {
                    SeparateNodeTopSideLinks(eq, inode.GetLayoutBounds(), inode, bl);
                }

                else if (od == OrderDirection.Downward)
                {
                    SeparateNodeDownSideLinks(eq, inode.GetLayoutBounds(), inode, bl);
                }
            }
        }
    }
}
