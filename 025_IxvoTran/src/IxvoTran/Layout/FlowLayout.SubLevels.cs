/*
 * Places the nodes of a sub-level around a start node in a flow layout, for the four
 * SimpleOrientation values, and provides helpers that collect neighboring nodes and measure a
 * level. Both OrderSubNodes overloads walk a cursor along the main axis. They advance it by each
 * node's size plus a gap, which comes from a pairwise NodeDistance rule or from the configured
 * offsets. The overload that takes a previous level centers nodes linked to two or more
 * previous-level nodes over those neighbors. Every node it places is marked in the "ordered" data
 * entry as Moved.Yes, and TakeNextLvlCnnctdNodes and TakeAllCnnctdNodes filter on that entry, so
 * placement and collection depend on the same state. A Lane trait that differs from the start
 * node's lane redirects placement into that lane's bounds.
 */
using IxvoTran.Common.Wpf;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace IxvoTran.Layout
{
    internal partial class FlowLayout
    {
        // order the subnodes
        private void OrderSubNodes(INode strtOrdrNode, ArrayList nonPrrtyNodes)
        {
            // local variables offset between nodes 
            double horizontDstnc = _fInfo.HorizontalGroupOffset;
            double verticlDstnc = _fInfo.VerticalGroupOffset;
            // These hold the two LogicIDs used to build the pairwise distance rule key: the node a
            // gap starts from and the node it leads to. A missing ID falls back to the literal
            // "NotSpecified".
            string lgclFstAlgrthm_strNodeID, lgclFstAlgrthm_NodeID;
            lgclFstAlgrthm_NodeID = "NotSpecified";
            if (strtOrdrNode.Traits[FlowLayoutTraits.LogicID] as string != null)
            {
                lgclFstAlgrthm_strNodeID = strtOrdrNode.Traits[FlowLayoutTraits.LogicID] as string;
            }
            else
            {
                lgclFstAlgrthm_strNodeID = "NotSpecified";
            }

            if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
            {
                TakeCmmnNodeWidth(nonPrrtyNodes);
            }
            else
            {
                TakeCmmnNodeHeight(nonPrrtyNodes);
            }
            double startX, startY, firstX, firstY;
            startX = strtOrdrNode.GetLayoutCenter().X; startY = strtOrdrNode.GetLayoutCenter().Y;
            firstX = startX; firstY = startY;
            int sign, sign2;
            sign = 0; sign2 = 0;
            // sign is used by the horizontal orientations and sign2 by the vertical ones, and the
            // unused one stays 0. For example, TopToBottom gives sign 0 and sign2 1.
            if (mcOrnttn == SimpleOrientation.LeftToRight)
            {
                sign = 1;
            }
            else if (mcOrnttn == SimpleOrientation.RightToLeft)
            {
                sign = -1;
            }
            else if (mcOrnttn == SimpleOrientation.TopToBottom)
            {
                sign2 = 1;
            }
            else
            {
                sign2 = -1;
            }

            // Both start coordinates are reset, and only the main-axis one is set, to the start
            // node's edge that faces the flow: right for LeftToRight, left for RightToLeft, bottom
            // for TopToBottom and top otherwise. The cross-axis start stays 0, and the first-slot
            // formulas below rely on that.
            startY = 0;
            startX = 0;
            if (mcOrnttn == SimpleOrientation.LeftToRight)
            {
                startX = strtOrdrNode.GetLayoutBounds().Right;
            }
            else if (mcOrnttn == SimpleOrientation.RightToLeft)
            {
                startX = strtOrdrNode.GetLayoutBounds().Left;
            }
            else if (mcOrnttn == SimpleOrientation.TopToBottom)
            {
                startY = strtOrdrNode.GetLayoutBounds().Bottom;
            }
            else
            {
                startY = strtOrdrNode.GetLayoutBounds().Top;
            }

            // this operation is used for the cases when we have Lanes
            double firstWidth = 0;
            // l1 is the start node's lane, which each placed node's lane is compared against. l2
            // keeps the last lane seen and is not cleared when a node has no Lane trait.
            object l1 = null;
            object l2 = null;
            if ((obj = strtOrdrNode.Traits[FlowLayoutTraits.Lane]) != null)
            {
                l1 = obj;
            }

            if (nonPrrtyNodes.Count > 0)
            {
                INode firstN = (INode)nonPrrtyNodes[0];
                if (firstN.Traits.Contains(FlowLayoutTraits.LogicID))
                {
                    lgclFstAlgrthm_NodeID = firstN.Traits[FlowLayoutTraits.LogicID] as string;
                }
                else
                {
                    lgclFstAlgrthm_NodeID = "NotSpecified";
                }
                // The key combines the start node's LogicID, the first node's LogicID and the
                // NodeDistance trait. A matching rule overrides both offsets for the gap between
                // the start node and the first node.
                var rul_key = _fInfo.FlowLayoutRules.BuildKey(_fInfo.FlowLayoutRules.BuildKey(lgclFstAlgrthm_strNodeID, lgclFstAlgrthm_NodeID), FlowLayoutTraits.NodeDistance);

                if (_fInfo.FlowLayoutRules.GetLayoutRule(rul_key, out obj))
                {
                    // The rule value must be a boxed decimal, because unboxing it straight to
                    // double would throw. The same value is used for both axes.
                    horizontDstnc = (double)(decimal)obj;
                    verticlDstnc = (double)(decimal)obj;
                }
                // algorithm for Left to Right orientation
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    firstWidth = firstN.GetLayoutBounds().Width;
                    // The first slot lies one gap past the start node's facing edge. Because
                    // startY is 0 here, firstY reduces to the start node's center Y. For example,
                    // a right edge of 200 and a gap of 30 under LeftToRight give firstX 230.
                    firstX = (startX + sign * (horizontDstnc));
                    firstY = (startY * verticlDstnc + strtOrdrNode.GetLayoutCenter().Y);
                }
                else
                {
                    firstWidth = firstN.GetLayoutBounds().Height;
                    // This mirrors the horizontal case: startX is 0, so firstX is the start node's
                    // center X, and firstY lies one vertical gap past the facing edge.
                    firstX = (startX * horizontDstnc + strtOrdrNode.GetLayoutCenter().X);
                    firstY = (startY + sign2 * (verticlDstnc));
                }
            }

            double oldX = firstX;
            double oldY = firstY;
            for (int nd = 0; nd < nonPrrtyNodes.Count; nd++)
            {
                INode node = (INode)nonPrrtyNodes[nd];

                // The last node is paired with itself, so its rule key uses its own LogicID on
                // both sides.
                int inxNexNd = nd == (nonPrrtyNodes.Count - 1) ? nd : nd + 1; // index of the next node
                // A node without a LogicID leaves the previously held ID in place, so the key
                // reuses the last known IDs rather than reverting to NotSpecified.
                if (node.Traits.Contains(FlowLayoutTraits.LogicID))
                {
                    lgclFstAlgrthm_strNodeID = node.Traits[FlowLayoutTraits.LogicID].ToString();
                }
                if (((INode)nonPrrtyNodes[(inxNexNd)]).Traits.Contains(FlowLayoutTraits.LogicID))
                {
                    lgclFstAlgrthm_NodeID = ((INode)nonPrrtyNodes[(inxNexNd)]).Traits[FlowLayoutTraits.LogicID].ToString();
                }

                var rul_key1 = _fInfo.FlowLayoutRules.BuildKey(_fInfo.FlowLayoutRules.BuildKey(lgclFstAlgrthm_strNodeID, lgclFstAlgrthm_NodeID), FlowLayoutTraits.NodeDistance);
                // Each gap is looked up for its own pair of nodes and falls back to the group
                // offsets when no rule matches, so a rule for one pair never carries over into the
                // next gap.
                if (_fInfo.FlowLayoutRules.GetLayoutRule(rul_key1, out obj))
                {
                    var a = obj.GetType().ToString();
                    horizontDstnc = (double)(decimal)obj;
                    verticlDstnc = (double)(decimal)obj;
                }
                else
                {
                    horizontDstnc = _fInfo.HorizontalGroupOffset;
                    verticlDstnc = _fInfo.VerticalGroupOffset;
                }
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    // firstY stays fixed for the whole row, and only the node's own alignment
                    // offset varies, so every node outside a new lane is placed against the same
                    // line.
                    oldY = firstY - node.GetAlignmentPoint().Y;
                    if ((obj = node.Traits[FlowLayoutTraits.Lane]) != null)
                    {
                        l2 = obj;
                    }
                    // A node in a lane other than the start node's moves into that lane: its top
                    // becomes the lane's top, and the cursor is pushed past the lane's used width
                    // plus HorizontalNodeDistance. Math.Max keeps the cursor from moving
                    // backwards.
                    if (l2 is Lane && l2 != l1)
                    {
                        oldY = (l2 as Lane).GetLayoutBounds().Y; // swim lane Y-axis 
                        oldX = Math.Max(oldX, (l2 as Lane).UsedSize.Width + LayoutInfo.HorizontalNodeDistance);
                    }
                    // (1 - sign) / 2 is 0 for LeftToRight and 1 for RightToLeft, so the cursor
                    // marks the left edge in one case and the right edge in the other. With the
                    // cursor at 230 and a width of 40, the left edge is 230 or 190.
                    node.SetLayoutBounds(new Rect(oldX - (1 - sign) * node.GetLayoutBounds().Width / 2, oldY, node.GetLayoutBounds().Width, node.GetLayoutBounds().Height));
                    firstWidth = node.GetLayoutBounds().Width;
                    // The cursor moves by the gap plus the node's width in the flow direction,
                    // e.g. 230 + 30 + 40 = 300 for LeftToRight.
                    oldX = oldX + sign * horizontDstnc + sign * firstWidth;
                }
                else
                {
                    // Here oldX equals the start node's center X, so each node is centered on the
                    // start node's axis unless a lane overrides it.
                    double nodeX = oldX - node.GetLayoutBounds().Width / 2;
                    if ((obj = node.Traits[FlowLayoutTraits.Lane]) != null)
                    {
                        l2 = obj;
                    }
                    // In a different lane, the node's left edge snaps to the lane's left edge
                    // instead of being centered.
                    if (l2 is Lane && l2 != l1)
                    {
                        nodeX = (l2 as Lane).GetLayoutBounds().X; // swim lane X-axis
                    }

                    // (1 - sign2) * height / 2 is 0 for TopToBottom and the full height for
                    // BottomToTop, so the cursor is the top edge when going down and the bottom
                    // edge when going up.
                    node.SetLayoutBounds(new Rect(nodeX, oldY - (1 - sign2) * node.GetLayoutBounds().Height / 2, node.GetLayoutBounds().Width, node.GetLayoutBounds().Height));
                    firstWidth = node.GetLayoutBounds().Height;
                    oldY = oldY + sign2 * verticlDstnc + sign2 * firstWidth;
                }
                // The neighbor collectors later compare this mark with their Moved argument.
                DataOperations.Set(node, "ordered", Moved.Yes);
            }
        }

        // order the subnodes
        private bool OrderSubNodes(INode strtOrdrNode, ArrayList nonPrrtyNodes, ArrayList PrevLevel, int sign)
        {
            Rect fLBounds = new Rect(0, 0, 0, 0);

            // Duplicates are dropped so that a node reached by several links is placed once. The
            // list is then sorted by descending horizontal priority, which fixes the placement
            // order.
            nonPrrtyNodes = ArrayListOperations.Unique(nonPrrtyNodes);
            nonPrrtyNodes.Sort(new NodePriorityComparer(NodePriorityComparer.SortOrder.Descending,
                                                        NodePriorityComparer.PriorityType.Horizontal));

            // local variables offset between nodes
            double frstHrzntDstnc = 0;
            INode prevIndp = strtOrdrNode;
            double frstSbLvlWdth = 0, frstSbLvlHght = 0;

            double vertDstnc = _fInfo.VerticalGroupOffset;

            // sign chooses the side of the start node the sub-level goes to. A negative sign uses
            // the negative-side minimum and default distances, and any other value uses the
            // positive-side ones. Both values are passed on to SetSublevelBounds below.
            if (sign < 0)
            {
                frstSbLvlHght = Extension.GetSubLevelNegativeMinDistance(_fInfo);
                vertDstnc = Extension.GetSubLevelNegativeDfltDistance(_fInfo);
            }
            else
            {
                frstSbLvlHght = Extension.GetSubLevelPositiveMinDistance(_fInfo);
                vertDstnc = Extension.GetSubLevelPositiveDfltDistance(_fInfo);
            }
            // realNodesSubLvl keeps only the nodes linked to fewer than two previous-level nodes,
            // because only those take up space in the row. The three-argument IsConnectToPrvsLevel
            // also stores the connection flag on every node, and the placement loop reads that
            // flag back.
            ArrayList realNodesSubLvl = (ArrayList)nonPrrtyNodes.Clone();
            foreach (INode node in nonPrrtyNodes)
            {
                if (IsConnectToPrvsLevel(node, PrevLevel, mcOrnttn))
                {
                    realNodesSubLvl.Remove(node);
                }
            }

            // considering the cases when we have symmetry option, calculating frstSbLvlWdth as pre-processing for common use
            frstSbLvlWdth = frstHrzntDstnc;
            // frstSbLvlWdth is the main-axis extent of the independent nodes, gaps included. For
            // example, widths 40 and 60 with HorizontalNodeDistance 20 give 120.
            if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
            { frstSbLvlWdth += TakeCmmnNodeWidth(realNodesSubLvl); }
            else
            { frstSbLvlWdth += TakeCmmnNodeHeight(realNodesSubLvl); }

            double startX, startY, firstX, firstY;
            startX = strtOrdrNode.GetLayoutCenter().X; startY = strtOrdrNode.GetLayoutCenter().Y;

            int mainDirection, invDirection;
            mainDirection = 0; invDirection = 0;

            // mainDirection is nonzero only for horizontal orientations and invDirection only for
            // vertical ones, so each cursor update below moves along one axis.
            if (mcOrnttn == SimpleOrientation.LeftToRight)
            {
                mainDirection = 1;
            }
            else if (mcOrnttn == SimpleOrientation.RightToLeft)
            {
                mainDirection = -1;
            }
            else if (mcOrnttn == SimpleOrientation.TopToBottom)
            { invDirection = 1; }
            else
            { invDirection = -1; }

            // this operation mainly for lanes
            double curSbLvlDimn = 0;
            // curSbLvlDimn starts as the first node's size along the main axis and is then updated
            // to each independent node's size as the cursor advances.
            if (nonPrrtyNodes.Count > 0)
            {
                INode firstNode = (INode)nonPrrtyNodes[0];
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    curSbLvlDimn = firstNode.GetLayoutBounds().Width;
                }
                else
                {
                    curSbLvlDimn = firstNode.GetLayoutBounds().Height;
                }
            }
            object l1, l2, l3;
            l3 = null; l2 = null; l1 = null;

            // l1 is the start node's lane. A node whose lane differs from it counts as being in a
            // new lane.
            if ((obj = strtOrdrNode.Traits[FlowLayoutTraits.Lane]) != null)
            {
                l1 = obj;
            }

            // this operation is used to control the subgroup nodes if they are symmetrical
            bool vrtclSubGrpAlign = false;
            // The rule value must be a boxed bool. Without the rule, alignment stays off and the
            // row is centered on the start node.
            if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
            {
                vrtclSubGrpAlign = (bool)obj;
            }

            if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
            {
                // With alignment on and NodeRules preferred, a start node whose LogicID is in
                // strtNode_ls puts the whole row before its center, and one listed in endNode_ls
                // puts it after. Otherwise the row is centered. For a width of 120, center X 300,
                // distance 20 and LeftToRight, this gives 160, 320 or 240.
                if ((strtNode_ls.Contains((strtOrdrNode.Traits[FlowLayoutTraits.LogicID] ?? "NotSpecified").ToString())) & vrtclSubGrpAlign && (_ruleType == PreferredRules.NodeRules))
                {
                    firstX = (startX - mainDirection * (frstSbLvlWdth + _fInfo.HorizontalNodeDistance));
                }
                else if ((endNode_ls.Contains((strtOrdrNode.Traits[FlowLayoutTraits.LogicID] ?? "NotSpecified").ToString())) & vrtclSubGrpAlign && (_ruleType == PreferredRules.NodeRules))
                {
                    firstX = (startX + mainDirection * (_fInfo.HorizontalNodeDistance));
                }
                else

                    firstX = (startX - mainDirection * frstSbLvlWdth / 2);

                // sign multiplies the group offset so the row sits on one side of the start node's
                // center. For example, sign -1 with offset 50 and a center Y of 100 gives Y 50.
                firstY = (sign * _fInfo.VerticalGroupOffset + strtOrdrNode.GetLayoutCenter().Y);
            }
            else
            {
                // Vertical orientations swap the roles: sign shifts the column sideways by
                // HorizontalGroupOffset, and firstY is chosen like firstX above, with
                // VerticalGroupOffset as the gap.
                firstX = (sign * _fInfo.HorizontalGroupOffset + strtOrdrNode.GetLayoutCenter().X);
                if ((strtNode_ls.Contains((strtOrdrNode.Traits[FlowLayoutTraits.LogicID] ?? "NotSpecified").ToString())) & vrtclSubGrpAlign && (_ruleType == PreferredRules.NodeRules))
                {
                    firstY = (startY - invDirection * (frstSbLvlWdth + _fInfo.VerticalGroupOffset));
                }
                else if ((endNode_ls.Contains((strtOrdrNode.Traits[FlowLayoutTraits.LogicID] ?? "NotSpecified").ToString())) & vrtclSubGrpAlign && (_ruleType == PreferredRules.NodeRules))
                {
                    firstY = (startY + invDirection * (_fInfo.VerticalGroupOffset));
                }
                else
                    firstY = (startY - invDirection * frstSbLvlWdth / 2);
            }

            // frstMnLvlNodXPos and frstMnLvlNodYPos are the running cursor for independent nodes,
            // rounded to two decimals. The old positions remember the previous node's cross-axis
            // position, and 0 means there is no previous node yet.
            double frstMnLvlNodXPos = Math.Round(firstX, 2), frstMnLvlNodYPos = Math.Round(firstY, 2),
                   oldMnLvlNodXPos = 0, oldMnLvlNodYPos = 0;

            for (int nd = 0; nd < nonPrrtyNodes.Count; nd++)
            {
                INode node = (INode)nonPrrtyNodes[nd];
                if ((obj = node.Traits[FlowLayoutTraits.Lane]) != null)
                {
                    l2 = obj;
                }
                if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                {
                    double nonPrMnLvlNodXCntrPos;
                    double nonPrMnLvlNodYCntrPos;

                    double indpndntSbLvlFltrWdth = _fInfo.HorizontalNodeDistance;

                    // For the last index, the next node is the current one. If the next node has
                    // no Lane trait, the method marks the current node, returns false and leaves
                    // the rest unplaced. The first node's own trait is checked only when it is
                    // also the last node.
                    int nextNodeNdx = nd == nonPrrtyNodes.Count - 1 ? nd : nd + 1;
                    INode nextNode = (INode)nonPrrtyNodes[(nextNodeNdx)];
                    if ((obj = nextNode.Traits[FlowLayoutTraits.Lane]) != null)
                    {
                        l3 = obj;
                    }
                    else
                    {
                        DataOperations.Set(node, "ordered", Moved.Yes);
                        return false;
                    }

                    double nwYndpSblvlNode = 0;
                    // In a lane other than the start node's, the node's center Y becomes the
                    // lane's top plus half the node's height plus LevelOffset, and the cursor
                    // moves past the lane's used width.
                    bool isNewLane = l2 is Lane && l2 != l1;
                    if (isNewLane)
                    {
                        nwYndpSblvlNode = ((Lane)l2).Bounds.Y + node.GetLayoutBounds().Height / 2 + LayoutInfo.LevelOffset;
                        frstMnLvlNodXPos = Math.Max(frstMnLvlNodXPos, (l2 as Lane).UsedSize.Width + LayoutInfo.HorizontalNodeDistance);
                    }
                    else
                    {
                        nwYndpSblvlNode = frstMnLvlNodYPos;
                    }

                    nonPrMnLvlNodYCntrPos = nwYndpSblvlNode;

                    // filtering the independent subgroup
                    if (nonPrMnLvlNodYCntrPos != oldMnLvlNodYPos && oldMnLvlNodYPos != 0)
                    {
                        // When the cross-axis position changed since the previous node, the gap
                        // turns negative, so the next advance equals the node's size minus
                        // HorizontalNodeDistance. A previous Y of exactly 0 is treated as no
                        // previous node.
                        indpndntSbLvlFltrWdth = -_fInfo.HorizontalNodeDistance;
                    }

                    nonPrMnLvlNodXCntrPos = frstMnLvlNodXPos;
                    Rect outBounds = Rect.Empty;
                    // A node linked to two or more previous-level nodes is placed at their center
                    // point minus its alignment X; otherwise it takes the cursor. outBounds comes
                    // from the intersection and falls back to the start node's bounds when it is
                    // empty.
                    if (IsConnectToPrvsLevel(node, PrevLevel, mcOrnttn, out nonPrMnLvlNodXCntrPos, out outBounds))
                    {
                        nonPrMnLvlNodXCntrPos = nonPrMnLvlNodXCntrPos - node.GetAlignmentPoint().X;
                    }
                    else
                    {
                        nonPrMnLvlNodXCntrPos = frstMnLvlNodXPos;
                    }
                    if (outBounds.IsEmpty)
                        outBounds = strtOrdrNode.GetLayoutBounds();

                    // For RightToLeft the computed X is the right edge, so the width is subtracted
                    // to get the left edge.
                    if (mcOrnttn == SimpleOrientation.RightToLeft)
                    {
                        nonPrMnLvlNodXCntrPos -= node.GetLayoutBounds().Width;
                    }

                    // When the node's lane differs from the following node's lane, the node is
                    // shifted right by half its width.
                    if (l2 != l3)
                        nonPrMnLvlNodXCntrPos += node.GetLayoutBounds().Width / 2;

                    if (prevIndp != strtOrdrNode)
                    {
                        fLBounds = new Rect(oldMnLvlNodXPos, nonPrMnLvlNodYCntrPos - node.GetLayoutBounds().Height / 2, frstHrzntDstnc, node.GetLayoutBounds().Height);
                        Rect mainLBounds = new Rect(nonPrMnLvlNodXCntrPos,
                            nonPrMnLvlNodYCntrPos - node.GetLayoutBounds().Height / 2,
                            node.GetLayoutBounds().Width,
                            node.GetLayoutBounds().Height);
                        fLBounds.Intersect(mainLBounds);
                        if (fLBounds.Width > 0)
                        {
                            nonPrMnLvlNodXCntrPos += frstHrzntDstnc;
                            frstMnLvlNodXPos += frstHrzntDstnc;
                        }
                    }

                    // A node in a new lane gets its bounds set directly, centered on the computed
                    // Y. Any other node is placed through SetSublevelBounds with the reference
                    // bounds, the start node, the X and the side-specific distances.
                    if (isNewLane)
                        node.SetLayoutBounds(new Rect(nonPrMnLvlNodXCntrPos, nonPrMnLvlNodYCntrPos - node.GetLayoutBounds().Height / 2, node.GetLayoutBounds().Width, node.GetLayoutBounds().Height));
                    else
                        node.SetSublevelBounds(outBounds, strtOrdrNode, nonPrMnLvlNodXCntrPos, vertDstnc, frstSbLvlHght, sign);

                    // Only independent nodes advance the cursor, by gap plus width in the main
                    // direction. For example, cursor 160, width 40 and gap 20 under LeftToRight
                    // give 220. Connected nodes sit over their neighbors and leave the cursor
                    // unchanged.
                    if (!node.IsConnectToPrvsLevel())
                    {
                        curSbLvlDimn = node.GetLayoutBounds().Width;
                        frstMnLvlNodXPos = frstMnLvlNodXPos + mainDirection * indpndntSbLvlFltrWdth + mainDirection * curSbLvlDimn;
                    }
                    oldMnLvlNodYPos = nonPrMnLvlNodYCntrPos;
                }
                else
                {
                    double nonPrMnLvlNodXPos;
                    double nonPrMnLvlNodYPos;

                    double independentSubLevelFltrHeight = _fInfo.VerticalNodeDistance;


                    // This is the same lane check as in the horizontal branch: a next node without
                    // a Lane trait ends the method with false.
                    INode nextNode = (INode)nonPrrtyNodes[nd == nonPrrtyNodes.Count - 1 ? nd : nd + 1];
                    if ((obj = nextNode.Traits[FlowLayoutTraits.Lane]) != null)
                    {
                        l3 = obj;
                    }
                    else
                    {
                        DataOperations.Set(node, "ordered", Moved.Yes);
                        return false;
                    }

                    double newXNodePstn;
                    // In a lane other than the start node's, the node is centered on the lane's
                    // horizontal midpoint; otherwise it takes the column's X.
                    if (l2 is Lane && l2 != l1)
                    {
                        newXNodePstn = (l2 as Lane).GetLayoutBounds().X + 0.5 * (l2 as Lane).GetLayoutBounds().Width;
                    }
                    else
                    {
                        newXNodePstn = frstMnLvlNodXPos;
                    }
                    nonPrMnLvlNodXPos = newXNodePstn;

                    // filtering the independent subgroup
                    if (nonPrMnLvlNodXPos != oldMnLvlNodXPos && oldMnLvlNodXPos != 0)
                    {
                        independentSubLevelFltrHeight = -_fInfo.VerticalNodeDistance;
                    }

                    fLBounds = strtOrdrNode.GetLayoutBounds();

                    // A connected node uses the center of its previous-level neighbors minus its
                    // alignment Y. For BottomToTop the height is then subtracted, because the
                    // position marks the bottom edge.
                    if (IsConnectToPrvsLevel(node, PrevLevel, mcOrnttn, out nonPrMnLvlNodYPos, out fLBounds))
                    {
                        nonPrMnLvlNodYPos = nonPrMnLvlNodYPos - node.GetAlignmentPoint().Y;
                    }
                    else
                    {
                        nonPrMnLvlNodYPos = frstMnLvlNodYPos;
                    }

                    if (mcOrnttn == SimpleOrientation.BottomToTop)
                    {
                        nonPrMnLvlNodYPos = nonPrMnLvlNodYPos - node.GetLayoutBounds().Height;
                    }

                    // Only a node still marked Moved.No is repositioned, so a node placed earlier
                    // keeps its bounds. The stored value must be a boxed Moved for the cast to
                    // succeed.
                    DataOperations.Get(node, "ordered", out obj);

                    if ((Moved)obj == Moved.No)
                        node.SetLayoutBounds(new Rect(nonPrMnLvlNodXPos - node.GetLayoutBounds().Width / 2, nonPrMnLvlNodYPos, node.GetLayoutBounds().Width, node.GetLayoutBounds().Height));

                    // Independent nodes advance the vertical cursor by gap plus height, in the
                    // direction given by invDirection.
                    if (!node.IsConnectToPrvsLevel())
                    {
                        curSbLvlDimn = node.GetLayoutBounds().Height;
                        frstMnLvlNodYPos = frstMnLvlNodYPos + invDirection * independentSubLevelFltrHeight + invDirection * curSbLvlDimn;
                    }


                    oldMnLvlNodXPos = nonPrMnLvlNodXPos;
                }
                DataOperations.Set(node, "ordered", Moved.Yes);
            }
            // Reaching this point means every node was placed and marked.
            return true;
        }

        /// <summary>
        /// reorder the subnodes if handle nodes' position
        /// </summary>
        /// <param name="InNodesLine">list of nodes that was ordered first</param>
        private void ReorderSubLevels(ArrayList InNodesLine, SimpleOrientation mcOrnttn)
        {
            // for the case when we have Left to Right orientation
            foreach (INode node in InNodesLine)
            {
                // Only LeftToRight is handled, and other orientations leave every node unchanged.
                // The parameter hides the field of the same name.
                if (mcOrnttn == SimpleOrientation.LeftToRight)
                {
                    foreach (ILink lnk in node.InLinks)
                    {
                        if ((CntrlFlowNode(lnk.Origin)))
                        {
                            // A node fed by a control-flow node moves left by three quarters of
                            // its width, e.g. 60 for a width of 80. Only the first such link
                            // counts.
                            node.SetLayoutBounds(new Rect((node.GetLayoutBounds().X - (3 * (node.GetLayoutBounds().Width)) / 4), node.GetLayoutBounds().Y, node.GetLayoutBounds().Width, node.GetLayoutBounds().Height));
                            break;
                        }
                    }

                    foreach (ILink lnk in node.OutLinks)
                    {
                        // Separately, an outgoing link to a control-flow node moves the node right
                        // by the same amount, so a node with both kinds of link ends where it
                        // started.
                        if ((CntrlFlowNode(lnk.Destination)))
                        {
                            node.SetLayoutBounds(new Rect((node.GetLayoutBounds().X + (3 * (node.GetLayoutBounds().Width)) / 4), node.GetLayoutBounds().Y, node.GetLayoutBounds().Width, node.GetLayoutBounds().Height));
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// IsSubNodes
        /// </summary>
        private bool IsCnnctedSublevelNodes(INode node, ArrayList nonPrrtyNodes, out ArrayList subNodes)
        {
            subNodes = new ArrayList();
            ArrayList flssTblArry = new ArrayList();
            object symbolRule;
            // The Symbol rule is expected to be an ArrayList of LogicID strings. Any other value
            // leaves the list empty, and the method then returns false.
            _fInfo.FlowLayoutRules.GetLayoutRule("Symbol", out symbolRule);
            if (symbolRule is ArrayList)
            {
                flssTblArry = (ArrayList)symbolRule;
            }
            foreach (ILink inln in node.InLinks)
            {
                // Neighbors already among the non-priority nodes are skipped. A neighbor without a
                // LogicID yields null, which matches only a null entry in the list. A neighbor
                // reached by several links is added once per link.
                if (nonPrrtyNodes.Contains(inln.Origin))
                    continue;
                if (flssTblArry.Contains(inln.Origin.Traits[FlowLayoutTraits.LogicID]?.ToString()))
                {
                    subNodes.Add(inln.Origin);
                }
            }

            foreach (ILink inln in node.OutLinks)
            {
                if (nonPrrtyNodes.Contains(inln.Destination))
                    continue;
                if (flssTblArry.Contains(inln.Destination.Traits[FlowLayoutTraits.LogicID]?.ToString()))
                {
                    subNodes.Add(inln.Destination);
                }
            }
            if (subNodes.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// take all connected nodes according to current box
        /// </summary>
        private ArrayList TakeNextLvlCnnctdNodes(ArrayList NodesLine, ArrayList allLinks, Moved m)
        {
            ArrayList ordNodes = new ArrayList();
            foreach (INode node in NodesLine)
            {
                foreach (ILink lnk in node.InLinks)
                {
                    try
                    {
                        // Neighbors are appended to the caller's allLinks, which is also the
                        // returned list. Only neighbors that are not control-flow nodes and whose
                        // ordered state equals m are added, with no duplicate check. An exception
                        // while reading or casting the state skips that link.
                        DataOperations.Get(lnk.Origin, "ordered", out obj);
                        Moved ordState = (Moved)obj;
                        if (!CntrlFlowNode(lnk.Origin) && ordState == m)
                        {
                            allLinks.Add(lnk.Origin);
                        }
                    }
                    catch { }
                }

                foreach (ILink lnk in node.OutLinks)
                {
                    try
                    {
                        DataOperations.Get(lnk.Destination, "ordered", out obj);
                        Moved ordState = (Moved)obj;
                        if (!CntrlFlowNode(lnk.Destination) && ordState == m)
                        {
                            allLinks.Add(lnk.Destination);
                        }
                    }
                    catch { }
                }
            }

            return allLinks;
        }


        /// <summary>
        /// take all connected nodes according to current box
        /// </summary>
        private ArrayList TakeAllCnnctdNodes(Group gr, ArrayList NodesLine, ArrayList allLinks, Moved m)
        {
            bool lpEnd = false;


            // Links whose LogicID equals this rule value are not followed.
            _fInfo.FlowLayoutRules.GetLayoutRule("MainGroupConnector", out obj);
            string mainConnector = obj.ToString();

            ArrayList tmpAllLinks = new ArrayList();

            while (!lpEnd)
            {
                int incNd = 0;

                foreach (INode lpNode in NodesLine)
                {
                    int prvCount = allLinks.Count;
                    foreach (ILink lnk in lpNode.InLinks)
                    {
                        try
                        {

                            // Reading StartGroupNode throws when the neighbor has no group, so the
                            // catch skips that neighbor. A link without a LogicID or a neighbor
                            // without a readable ordered state is skipped the same way.
                            DataOperations.Get(lnk.Origin, "main_group", out obj);
                            Group tmpGr = (Group)obj;
                            _ = tmpGr.StartGroupNode;

                            DataOperations.Get(lnk.Origin, "ordered", out obj);
                            Moved ordState = (Moved)obj;

                            string lnRtNode = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                            // Groups are compared by reference. A neighbor must share gr, must not
                            // come through a main connector, must match m and must not already be
                            // collected.
                            if ((tmpGr == gr) && lnRtNode != mainConnector && ordState == m && !allLinks.Contains(lnk.Origin))
                            { // only nodes in the same group and not main connectors are valid
                                allLinks.Add(lnk.Origin);
                            }
                        }
                        catch { }
                    }

                    foreach (ILink lnk in lpNode.OutLinks)
                    {
                        try
                        {
                            DataOperations.Get(lnk.Destination, "main_group", out obj);
                            Group tmpGr = (Group)obj;
                            _ = tmpGr.StartGroupNode;

                            DataOperations.Get(lnk.Destination, "ordered", out obj);
                            Moved ordState = (Moved)obj;

                            string lnRtNode = lnk.Traits[FlowLayoutTraits.LogicID].ToString();
                            if ((tmpGr == gr) && lnRtNode != mainConnector && ordState == m && !allLinks.Contains(lnk.Destination))
                            { // only nodes in the same group and not main connectors are valid
                                allLinks.Add(lnk.Destination);
                            }
                        }
                        catch { }
                    }

                    // incNd counts the line nodes that added new nodes to allLinks. When it stays
                    // 0, the loop ends.
                    if (allLinks.Count > prvCount)
                    {
                        incNd++;
                        // Newly found nodes are appended to tmpAllLinks, which accumulates over
                        // the pass and seeds the recursive call.
                        tmpAllLinks.AddRange(allLinks.GetRange(prvCount, allLinks.Count - prvCount));
                    }
                }
                if (incNd == 0)
                {
                    lpEnd = true;
                }
                else
                {
                    // The recursion expands outward from the new nodes and fills allLinks in
                    // place, so its return value is not needed. Each call adds at least one node,
                    // which bounds the depth by the group's size. The next pass over NodesLine
                    // then finds nothing new and ends the loop.
                    TakeAllCnnctdNodes(gr, tmpAllLinks, allLinks, m);
                }
            }
            return allLinks;
        }

        /// <summary>
        /// check if node is connected to other nodes
        /// </summary>
        private bool IsConnectToPrvsLevel(INode node, ArrayList PrevLevel, SimpleOrientation mcOrnttsn, out double Pos, out Rect bounds)
        {
            bool isPrvsLevel = false;

            Pos = 0;

            // A node counts as connected only when it links to two or more previous-level nodes.
            // With one or none, Pos stays 0, the node's flags are not touched and bounds keep
            // whatever Intersection produced.
            ArrayList intrsct = Common.Intersection(Common.GetAllLinkNodes(node), PrevLevel, out bounds);
            if (intrsct.Count > 1)
            {
                node.SetConnectToPrvsLevel(intrsct);

                // Pos is computed by Common.TakeCenterPoint from the shared neighbors for the
                // given orientation.
                Pos = Common.TakeCenterPoint(intrsct, mcOrnttsn);

                node.SetIsConnectToPrvsLevel(true);
                isPrvsLevel = true;
            }
            return isPrvsLevel;
        }


        /// <summary>
        /// check if node is connected to other nodes
        /// </summary>
        private bool IsConnectToPrvsLevel(INode node, ArrayList PrevLevel, SimpleOrientation mcOrnttsn)
        {
            // Unlike the five-argument overload, this one always writes both the flag and the
            // neighbor list, so it clears the flag on nodes with fewer than two connections.
            ArrayList intrsct = Common.Intersection(Common.GetAllLinkNodes(node), PrevLevel);

            node.SetIsConnectToPrvsLevel(intrsct.Count > 1);
            node.SetConnectToPrvsLevel(intrsct);

            return intrsct.Count > 1;
        }

        /// <summary>
        /// takes current in link according to origin and destination 
        /// </summary>
        private ILink TakeCrrntInLink(INode o, INode d)
        {
            // The first in-link is the fallback when no in-link comes from o, so the result alone
            // does not show whether a match was found.
            ILink crrntInLnk = d.InLinks[0];
            foreach (ILink lnk in d.InLinks)
            {
                if (lnk.Origin == o)
                {
                    crrntInLnk = lnk;
                    break;
                }
            }
            return crrntInLnk;
        }

        /// <summary>
        /// takes current out link according to origin and destination 
        /// </summary>
        private ILink TakeCrrntOutLink(INode o, INode d)
        {
            // The first out-link is the fallback when no out-link reaches d.
            ILink crrntOutLnk = o.OutLinks[0];
            foreach (ILink lnk in o.OutLinks)
            {
                if (lnk.Destination == d)
                {
                    crrntOutLnk = lnk;
                    break;
                }
            }
            return crrntOutLnk;
        }
        /// <summary>
        /// takes all width of node of the same level
        /// </summary>
        private double TakeCmmnNodeWidth(ArrayList Nodes)
        {
            // The gap is added only from the second node on, so n nodes get n - 1 gaps. For
            // example, widths 40, 60 and 50 with distance 20 give 190, and an empty list gives 0.
            double CommonWidth = 0;
            double horizDstnc = 0;
            foreach (INode node in Nodes)
            {
                CommonWidth += node.GetLayoutBounds().Width + horizDstnc;
                horizDstnc = _fInfo.HorizontalNodeDistance;
            }
            return CommonWidth;
        }

        /// <summary>
        /// take all height of node of the same level
        /// </summary>
        private double TakeCmmnNodeHeight(ArrayList Nodes)
        {
            // This uses the same scheme with heights and VerticalNodeDistance, so n nodes get n -
            // 1 vertical gaps.
            double CommonHeight = 0;
            double vertDstnc = 0;
            foreach (INode node in Nodes)
            {
                CommonHeight += node.GetLayoutBounds().Height + vertDstnc;
                vertDstnc = _fInfo.VerticalNodeDistance;
            }
            return CommonHeight;
        }

    }
}
