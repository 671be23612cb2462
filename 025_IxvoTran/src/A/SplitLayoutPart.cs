/*
 * Lays out a fork: a root node, the branches leaving it, and the merge nodes where branches
 * rejoin. ZO sizes the root and merge nodes, then chooses one of three shapes: a pattern of one
 * nested branch flanked by one or two direct links, a diamond of two direct links into one merge
 * node, or branches placed side by side. CO places the root, the branches and then the merge
 * nodes, and routes fork, merge and loop links to match the chosen shape. CO reads the pattern
 * field that ZO sets, so ZO must run first. While the fork is being built, LO records merge nodes
 * and direct branches.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Animation;

    internal class SplitLayoutPart : RBO
    {
        /// <summary>
        /// The node the fork starts from. Its JO is also this part's JO, and its loop links are
        /// routed at the end of CO.
        /// </summary>
        private VBO root;
        private List<RBO> branches;
        /// <summary>
        /// Distinct merge nodes in the order LO first saw them. CO sorts it by topological order
        /// when there are several, and the pattern and diamond cases read its first entry.
        /// </summary>
        private List<VBO> mergeNodes;
        /// <summary>
        /// Copied from nodeSpacing in ZO, so that CO spaces side by side branches with the same
        /// value.
        /// </summary>
        private double branchSpacing;
        /// <summary>
        /// Maps each link recorded by LO to the merge node it reaches; OrderBranches uses it to
        /// group branches.
        /// </summary>
        private Dictionary<RL, VBO> mergeLinks;
        /// <summary>
        /// Set by each ZO call from FindPattern. It is null unless there is exactly one merge node,
        /// exactly one non-direct branch and one or two direct ones.
        /// </summary>
        private EBO pattern;

        internal SplitLayoutPart(IBO layout, VBO node)
            : base(layout)
        {
            root = node;
            branches = new List<RBO>();
            mergeLinks = new Dictionary<RL, VBO>();
            mergeNodes = new List<VBO>();
        }

        internal override double ZO(double nodeSpacing, double loopPadding, YV orientation)
        {
            branchSpacing = nodeSpacing;
            // The root and merge nodes are sized before a shape is chosen, because every case
            // below reads their ContentBreadth.
            root.ZO(nodeSpacing, loopPadding, orientation);
            foreach (VBO mergeNode in mergeNodes)
            {
                mergeNode.ZO(nodeSpacing, loopPadding, orientation);
            }

            pattern = FindPattern();
            if (pattern != null)
            {
                // Pattern case: the widest of the nested branch, root and first merge node, plus
                // nodeSpacing on each side for the direct links that detour around it. Example:
                // nested 80, root 40, merge 50, nodeSpacing 20 give 80 + 40 = 120.
                this.O = pattern.O.ZO(nodeSpacing, loopPadding, orientation);
                this.O = Math.Max(this.O, root.ContentBreadth);
                this.O = Math.Max(this.O, mergeNodes[0].ContentBreadth);
                this.O += 2 * nodeSpacing;
            }
            else if (IsDiamond())
            {
                // Diamond: both branches are direct links, so no branch is sized. The breadth is
                // the wider of root and merge node plus loopPadding on each side. Example: root
                // 40, merge 60, loopPadding 10 give 80.
                this.O = 2 * loopPadding + Math.Max(root.ContentBreadth, mergeNodes[0].ContentBreadth);
            }
            else
            {
                // Side by side: the sum of branch breadths plus nodeSpacing between neighbours,
                // and never narrower than the root. Example: branches 30, 50 and 40 with
                // nodeSpacing 10 give 20 + 120 = 140.
                this.O = nodeSpacing * (branches.Count - 1);
                foreach (RBO branch in branches)
                {
                    this.O += branch.ZO(nodeSpacing, loopPadding, orientation);
                }

                this.O = Math.Max(this.O, root.ContentBreadth);
            }

            this.I = this.O;
            return this.I;
        }

        /// <summary>
        /// Replaces the link's points with one segment from the origin's exit point to the
        /// destination's entry point.
        /// </summary>
        private void RouteStraight(RL link, YV orientation)
        {
            Point start = AxisGeometry.GetExitPoint(link.Origin, orientation);
            Point finish = AxisGeometry.GetEntryPoint(link.Destination, orientation);
            AxisGeometry.SetPoints(link, start, finish);
        }

        internal override double CO(double center, double depth, double layerDistance, YV orientation)
        {
            // A root that is already placed keeps its position, and depth then stays where the
            // caller passed it. Otherwise the root is placed at center and branches start one
            // layerDistance past its end.
            if (!root.Arranged)
            {
                depth = root.CO(center, depth, layerDistance, orientation) + layerDistance;
            }

            double end = depth;
            // Branches that share a merge node are made adjacent; branches with no recorded merge
            // link follow them.
            List<RBO> ordered = OrderBranches(branches);
            if (pattern == null)
            {
                // Branches are packed from the content's near edge. Each is centred half its
                // ContentBreadth into its slot, and the next slot starts after its FullBreadth
                // plus branchSpacing. Example: center 100, ContentBreadth 140, spacing 10,
                // branches 30 and 50 give centres 45 and 95.
                double position = center - ContentBreadth / 2;
                foreach (RBO branch in ordered)
                {
                    position += branch.ContentBreadth / 2;
                    // end keeps the deepest branch end, so the merge nodes below are placed past
                    // all branches.
                    end = Math.Max(end, branch.CO(position, depth, layerDistance, orientation));
                    position += branch.FullBreadth - branch.ContentBreadth / 2 + branchSpacing;
                }
            }
            else
            {
                // In the pattern case only the nested branch is placed here, at center; the direct
                // links are routed later.
                end = pattern.O.CO(center, depth, layerDistance, orientation);
            }

            // A single merge node is centred on the fork, one layerDistance past the deepest
            // branch end.
            if (mergeNodes.Count == 1)
            {
                VBO mergeNode = mergeNodes[0];
                end = mergeNode.CO(center, end + layerDistance, layerDistance, orientation);
            }
            else
            {
                // Several merge nodes are placed in P.TopologicalOrder. Each is centred on the
                // union of its incoming links' origin bounds and placed one layerDistance past
                // that union's far edge.
                mergeNodes.Sort(CompareTopologicalOrder);
                foreach (VBO mergeNode in mergeNodes)
                {
                    List<RL> incoming = P.LO(mergeNode.JO());
                    double mergeCenter = GetOriginsCenter(incoming, orientation);
                    double mergeDepth = GetOriginsEnd(incoming, orientation);
                    end = Math.Max(end, mergeNode.CO(mergeCenter, mergeDepth + layerDistance, layerDistance, orientation));
                }
            }

            if (pattern != null)
            {
                // The first direct link detours on the far side. It leaves its origin's far
                // sibling point, runs along a lane at center + O / 2 and enters its destination's
                // far sibling point. Example: center 100, O 120 give a lane at 160.
                if (pattern.V != null)
                {
                    RL link = pattern.V.IncomingLink;
                    IL origin = link.Origin;
                    IL destination = link.Destination;
                    Point start = AxisGeometry.GetSiblingFarPoint(origin, orientation);
                    Point finish = AxisGeometry.GetSiblingFarPoint(destination, orientation);
                    double side = center + this.O / 2;
                    Point firstBend;
                    Point secondBend;
                    if (orientation == YV.O)
                    {
                        firstBend = new Point(side, start.Y);
                        secondBend = new Point(side, finish.Y);
                    }
                    else
                    {
                        firstBend = new Point(start.X, side);
                        secondBend = new Point(finish.X, side);
                    }

                    AxisGeometry.SetPoints(link, start, firstBend, secondBend, finish);
                }

                // The second direct link, if there is one, mirrors this on the near side at center
                // - O / 2, which is 40 in the same example.
                if (pattern.I != null)
                {
                    RL link = pattern.I.IncomingLink;
                    IL origin = link.Origin;
                    IL destination = link.Destination;
                    Point start = AxisGeometry.GetSiblingNearPoint(origin, orientation);
                    Point finish = AxisGeometry.GetSiblingNearPoint(destination, orientation);
                    double side = center - this.O / 2;
                    Point firstBend;
                    Point secondBend;
                    if (orientation == YV.O)
                    {
                        firstBend = new Point(side, start.Y);
                        secondBend = new Point(side, finish.Y);
                    }
                    else
                    {
                        firstBend = new Point(start.X, side);
                        secondBend = new Point(finish.X, side);
                    }

                    AxisGeometry.SetPoints(link, start, firstBend, secondBend, finish);
                }
            }
            else if (ordered.Count == 2)
            {
                // With exactly two branches, the first link is routed on the root's near side and
                // the second on its far side.
                RL firstLink = ordered[0].IncomingLink;
                RL secondLink = ordered[1].IncomingLink;
                IL firstTarget = firstLink.Destination;
                IL secondTarget = secondLink.Destination;
                Point firstEnd = AxisGeometry.GetEntryPoint(firstTarget, orientation);
                Point secondEnd = AxisGeometry.GetEntryPoint(secondTarget, orientation);
                IL rootNode = root.Node;
                bool firstMerges = mergeNodes.Contains(P.VO(firstLink.Destination));
                // If the first branch's entry lies beyond the root's near edge, the link leaves
                // the root sideways from its near side and turns once, onto the entry.
                if (AxisGeometry.GetSiblingCoordinate(firstEnd, orientation) < AxisGeometry.GetSiblingNear(rootNode, orientation))
                {
                    Point start = AxisGeometry.GetSiblingNearPoint(rootNode, orientation);
                    Point bend = default(Point);
                    if (orientation == YV.O)
                    {
                        bend = new Point(firstEnd.X, start.Y);
                    }
                    else
                    {
                        bend = new Point(start.X, firstEnd.Y);
                    }

                    AxisGeometry.SetPoints(firstLink, start, bend, firstEnd);
                }
                else if (!firstMerges)
                {
                    // Otherwise a link that does not end at a merge node leaves the root's exit
                    // point and jogs sideways at the midpoint in depth between root and entry.
                    Point start = AxisGeometry.GetExitPoint(rootNode, orientation);
                    double middle = (AxisGeometry.GetLevelCoordinate(start, orientation) + AxisGeometry.GetLevelCoordinate(firstEnd, orientation)) / 2;
                    if (orientation == YV.O)
                    {
                        AxisGeometry.SetPoints(firstLink, start, new Point(start.X, middle), new Point(firstEnd.X, middle), firstEnd);
                    }
                    else
                    {
                        AxisGeometry.SetPoints(firstLink, start, new Point(middle, start.Y), new Point(middle, firstEnd.Y), firstEnd);
                    }
                }
                else if (firstMerges)
                {
                    // For a direct link into a merge node, only its first point is moved to the
                    // root's near side; the merge routing below sets its end.
                    GH points = AxisGeometry.GetPointChain(firstLink);
                    points[0] = AxisGeometry.GetSiblingNearPoint(rootNode, orientation);
                }

                bool secondMerges = mergeNodes.Contains(P.VO(secondLink.Destination));
                // The second link mirrors the first on the root's far side, using the far edge and
                // far point.
                if (AxisGeometry.GetSiblingCoordinate(secondEnd, orientation) > AxisGeometry.GetSiblingFar(rootNode, orientation))
                {
                    Point start = AxisGeometry.GetSiblingFarPoint(rootNode, orientation);
                    Point bend = default(Point);
                    if (orientation == YV.O)
                    {
                        bend = new Point(secondEnd.X, start.Y);
                    }
                    else
                    {
                        bend = new Point(start.X, secondEnd.Y);
                    }

                    AxisGeometry.SetPoints(secondLink, start, bend, secondEnd);
                }
                else if (!secondMerges)
                {
                    Point start = AxisGeometry.GetExitPoint(rootNode, orientation);
                    double middle = (AxisGeometry.GetLevelCoordinate(start, orientation) + AxisGeometry.GetLevelCoordinate(secondEnd, orientation)) / 2;
                    if (orientation == YV.O)
                    {
                        AxisGeometry.SetPoints(secondLink, start, new Point(start.X, middle), new Point(secondEnd.X, middle), secondEnd);
                    }
                    else
                    {
                        AxisGeometry.SetPoints(secondLink, start, new Point(middle, start.Y), new Point(middle, secondEnd.Y), secondEnd);
                    }
                }
                else if (secondMerges)
                {
                    GH points = AxisGeometry.GetPointChain(secondLink);
                    points[0] = AxisGeometry.GetSiblingFarPoint(rootNode, orientation);
                }
            }
            else
            {
                for (int index = 0; index < ordered.Count; index++)
                {
                    RL link = ordered[index].IncomingLink;
                    IL origin = link.Origin;
                    IL destination = link.Destination;
                    // Link starts are spread over the origin's breadth at (index + 1) / (count +
                    // 1) of it. Example: four links, breadth 100, near edge 0 give 20, 40, 60 and
                    // 80.
                    double offset = (index + 1) * AxisGeometry.GetBreadth(origin, orientation) / (ordered.Count + 1) + AxisGeometry.GetSiblingNear(origin, orientation);
                    // Outer links bend nearest the origin and middle links deepest. Four links get
                    // levels 1, 2, 2, 1 and three links get 1, 2, 1.
                    int level = index < ordered.Count / 2 ? index + 1 : ordered.Count - index;
                    // Example: four links and layerDistance 30 bend 10, 20, 20 and 10 past the
                    // origin's far level, since the step is 30 / (4 / 2 + 1) = 10. A single link
                    // bends a full layerDistance past it.
                    double bendDepth = AxisGeometry.GetLevelFar(origin, orientation) + level * layerDistance / (ordered.Count / 2 + 1);
                    Point finish = AxisGeometry.GetEntryPoint(destination, orientation);
                    if (orientation == YV.O)
                    {
                        AxisGeometry.SetPoints(
                            link,
                            new Point(offset, origin.Bounds.Bottom),
                            new Point(offset, bendDepth),
                            new Point(finish.X, bendDepth),
                            finish);
                    }
                    else
                    {
                        AxisGeometry.SetPoints(
                            link,
                            new Point(origin.Bounds.Right, offset),
                            new Point(bendDepth, offset),
                            new Point(bendDepth, finish.Y),
                            finish);
                    }
                }
            }

            if (pattern != null)
            {
                // In the pattern case, the nested branch's incoming link is drawn straight, and so
                // is every link into the merge node that does not start at the root. Links from
                // the root were already routed around the sides.
                RouteStraight(pattern.O.IncomingLink, orientation);
                List<RL> incoming = P.LO(mergeNodes[0].JO());
                foreach (RL link in incoming)
                {
                    if (link.Origin != root.Node)
                    {
                        RouteStraight(link, orientation);
                    }
                }
            }
            else
            {
                foreach (VBO mergeNode in mergeNodes)
                {
                    List<RL> incoming = P.LO(mergeNode.JO());
                    // For the other shapes, each merge node's incoming links are sorted with ABO
                    // before the first and second link are told apart.
                    incoming.Sort(new ABO(orientation));
                    if (incoming.Count == 2)
                    {
                        RL firstLink = incoming[0];
                        RL secondLink = incoming[1];
                        if (IsDiamond())
                        {
                            // Diamond: the lanes lie one LinkPadding outside the outer edges of
                            // root and merge node. Example for YV.O: lefts 50 and 40 with rights
                            // 90 and 100, padding 5, give lanes at 35 and 105.
                            double minSide = GetMinEdge(root, mergeNodes[0], orientation) - P.LinkPadding;
                            double maxSide = GetMaxEdge(root, mergeNodes[0], orientation) + P.LinkPadding;
                            Point rootStart = AxisGeometry.GetSiblingNearPoint(root.Node, orientation);
                            Point rootEnd = AxisGeometry.GetSiblingFarPoint(root.Node, orientation);
                            Point mergeStart = AxisGeometry.GetSiblingNearPoint(mergeNodes[0].Node, orientation);
                            Point mergeEnd = AxisGeometry.GetSiblingFarPoint(mergeNodes[0].Node, orientation);
                            if (orientation == YV.O)
                            {
                                AxisGeometry.SetPoints(
                                    firstLink,
                                    rootStart,
                                    new Point(minSide, rootStart.Y),
                                    new Point(minSide, mergeStart.Y),
                                    mergeStart);
                                AxisGeometry.SetPoints(
                                    secondLink,
                                    rootEnd,
                                    new Point(maxSide, rootEnd.Y),
                                    new Point(maxSide, mergeEnd.Y),
                                    mergeEnd);
                            }
                            else
                            {
                                AxisGeometry.SetPoints(
                                    firstLink,
                                    rootStart,
                                    new Point(rootStart.X, minSide),
                                    new Point(mergeStart.X, minSide),
                                    mergeStart);
                                AxisGeometry.SetPoints(
                                    secondLink,
                                    rootEnd,
                                    new Point(rootEnd.X, maxSide),
                                    new Point(mergeEnd.X, maxSide),
                                    mergeEnd);
                            }
                        }
                        else
                        {
                            IL firstOrigin = firstLink.Origin;
                            IL secondOrigin = secondLink.Origin;
                            Point firstStart = AxisGeometry.GetExitPoint(firstOrigin, orientation);
                            Point secondStart = AxisGeometry.GetExitPoint(secondOrigin, orientation);
                            IL rootNode = root.Node;
                            // The first link enters the merge node on its near side. If it starts
                            // beyond that side, it makes one turn into the near sibling point.
                            if (AxisGeometry.GetSiblingCoordinate(firstStart, orientation) < AxisGeometry.GetSiblingNear(mergeNode.Node, orientation))
                            {
                                Point finish = AxisGeometry.GetSiblingNearPoint(mergeNode.Node, orientation);
                                Point bend = default(Point);
                                if (orientation == YV.O)
                                {
                                    bend = new Point(firstStart.X, finish.Y);
                                }
                                else
                                {
                                    bend = new Point(finish.X, firstStart.Y);
                                }

                                AxisGeometry.SetPoints(firstLink, firstStart, bend, finish);
                            }
                            else if (firstLink.Origin == rootNode)
                            {
                                // A link from the root already has a chain from the fork routing.
                                // Only its last two points move, so the link ends on the merge
                                // node's near side with its last bend at that level.
                                Point finish = AxisGeometry.GetSiblingNearPoint(mergeNode.Node, orientation);
                                GH points = AxisGeometry.GetPointChain(firstLink);
                                Point bend = points[points.Count - 2];
                                if (orientation == YV.O)
                                {
                                    bend.Y = finish.Y;
                                }
                                else
                                {
                                    bend.X = finish.X;
                                }

                                // Point is a value type, so the adjusted bend must be written back
                                // into the chain to take effect.
                                points[points.Count - 2] = bend;
                                points[points.Count - 1] = finish;
                            }
                            else if (firstLink.Origin != rootNode)
                            {
                                // Any other origin gets a two-bend route that jogs at the midpoint
                                // in depth between its exit and the merge node's entry.
                                Point finish = AxisGeometry.GetEntryPoint(mergeNode.Node, orientation);
                                double middle = 0;
                                if (orientation == YV.O)
                                {
                                    middle = (finish.Y + firstStart.Y) / 2;
                                }
                                else
                                {
                                    middle = (finish.X + firstStart.X) / 2;
                                }

                                if (orientation == YV.O)
                                {
                                    AxisGeometry.SetPoints(firstLink, firstStart, new Point(firstStart.X, middle), new Point(finish.X, middle), finish);
                                }
                                else
                                {
                                    AxisGeometry.SetPoints(firstLink, firstStart, new Point(middle, firstStart.Y), new Point(middle, finish.Y), finish);
                                }
                            }

                            // The second link mirrors the first on the far side of the merge node.
                            if (AxisGeometry.GetSiblingCoordinate(secondStart, orientation) > AxisGeometry.GetSiblingFar(mergeNode.Node, orientation))
                            {
                                Point finish = AxisGeometry.GetSiblingFarPoint(mergeNode.Node, orientation);
                                Point bend = default(Point);
                                if (orientation == YV.O)
                                {
                                    bend = new Point(secondStart.X, finish.Y);
                                }
                                else
                                {
                                    bend = new Point(finish.X, secondStart.Y);
                                }

                                AxisGeometry.SetPoints(secondLink, secondStart, bend, finish);
                            }
                            else if (secondLink.Origin == rootNode)
                            {
                                GH points = AxisGeometry.GetPointChain(secondLink);
                                Point bend = points[points.Count - 2];
                                // For a root link the entry side depends on its last bend. A bend
                                // before the merge node's near edge enters the near sibling point,
                                // and any other bend enters the far one.
                                Point finish = AxisGeometry.GetSiblingCoordinate(bend, orientation) < AxisGeometry.GetSiblingNear(mergeNode.Node, orientation) ? AxisGeometry.GetSiblingNearPoint(mergeNode.Node, orientation) : AxisGeometry.GetSiblingFarPoint(mergeNode.Node, orientation);
                                if (orientation == YV.O)
                                {
                                    bend.Y = finish.Y;
                                }
                                else
                                {
                                    bend.X = finish.X;
                                }

                                points[points.Count - 2] = bend;
                                points[points.Count - 1] = finish;
                            }
                            else if (secondLink.Origin != rootNode)
                            {
                                Point finish = AxisGeometry.GetEntryPoint(mergeNode.Node, orientation);
                                double middle = 0;
                                if (orientation == YV.O)
                                {
                                    middle = (finish.Y + secondStart.Y) / 2;
                                }
                                else
                                {
                                    middle = (finish.X + secondStart.X) / 2;
                                }

                                if (orientation == YV.O)
                                {
                                    AxisGeometry.SetPoints(secondLink, secondStart, new Point(secondStart.X, middle), new Point(finish.X, middle), finish);
                                }
                                else
                                {
                                    AxisGeometry.SetPoints(secondLink, secondStart, new Point(middle, secondStart.Y), new Point(middle, finish.Y), finish);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int index = 0; index < incoming.Count; index++)
                        {
                            RL link = incoming[index];
                            IL origin = link.Origin;
                            IL destination = link.Destination;
                            // Link ends are spread over the destination's breadth, mirroring the
                            // fork spreading above.
                            double offset = (index + 1) * AxisGeometry.GetBreadth(destination, orientation) / (incoming.Count + 1) + AxisGeometry.GetSiblingNear(destination, orientation);
                            int level = index < incoming.Count / 2 ? index + 1 : incoming.Count - index;
                            // Bends are staggered before the destination's near level. Example:
                            // three links and layerDistance 30 use levels 1, 2, 1 and bend 15, 30
                            // and 15 before it.
                            double bendDepth = AxisGeometry.GetLevelNear(destination, orientation) - level * layerDistance / (incoming.Count / 2 + 1);
                            Point start = AxisGeometry.GetExitPoint(origin, orientation);
                            if (orientation == YV.O)
                            {
                                AxisGeometry.SetPoints(
                                    link,
                                    start,
                                    new Point(start.X, bendDepth),
                                    new Point(offset, bendDepth),
                                    new Point(offset, destination.Bounds.Top));
                            }
                            else
                            {
                                AxisGeometry.SetPoints(
                                    link,
                                    start,
                                    new Point(bendDepth, start.Y),
                                    new Point(bendDepth, offset),
                                    new Point(destination.Bounds.Left, offset));
                            }
                        }
                    }
                }
            }

            // Only the root's loop links are drawn here, after the merge nodes are placed.
            List<RL> loops = NO(root.JO());
            loops.Sort(new FBO(orientation));
            for (int index = 0; index < loops.Count; index++)
            {
                RL loop = loops[index];
                Rect originBounds = loop.Origin.Bounds;
                Rect destinationBounds = loop.Destination.Bounds;
                double offset = AxisGeometry.GetSiblingCenter(loop.Origin, orientation);
                double endSide = AxisGeometry.GetLevelCenter(loop.Destination, orientation);
                // The lane moves outward by LinkPadding for each index and for each root LoopDepth
                // level beyond the first. Example: center 100, ContentBreadth and FullBreadth 120,
                // LoopDepth 2, padding 5 give lanes 165 and 170.
                double side = center - ContentBreadth / 2 + FullBreadth + (((root.LoopDepth - 1) + index) * P.LinkPadding);
                if (orientation == YV.O)
                {
                    // Each loop drops half a layerDistance from the origin's sibling center, runs
                    // out to the lane and comes back into the destination's side at its level
                    // center.
                    AxisGeometry.SetPoints(loop, new Point(offset, originBounds.Bottom), new Point(offset, originBounds.Bottom + layerDistance / 2), new Point(side, originBounds.Bottom + layerDistance / 2), new Point(side, endSide), new Point(destinationBounds.Right, endSide));
                }
                else
                {
                    AxisGeometry.SetPoints(loop, new Point(originBounds.Right, offset), new Point(originBounds.Right + layerDistance / 2, offset), new Point(originBounds.Right + layerDistance / 2, side), new Point(endSide, side), new Point(endSide, destinationBounds.Bottom));
                }
            }

            // Returns the deepest end reached; SequenceLayoutPart.CO continues from this depth.
            return end;
        }

        /// <summary>
        /// Groups branches whose incoming link LO recorded by merge node, in the dictionary's
        /// enumeration order, then appends the other branches in source order.
        /// </summary>
        private List<RBO> OrderBranches(List<RBO> source)
        {
            Dictionary<VBO, List<RBO>> groups = new Dictionary<VBO, List<RBO>>();
            foreach (RBO branch in source)
            {
                if (mergeLinks.ContainsKey(branch.IncomingLink))
                {
                    VBO mergeNode = mergeLinks[branch.IncomingLink];
                    if (!groups.ContainsKey(mergeNode))
                    {
                        groups[mergeNode] = new List<RBO>();
                    }

                    groups[mergeNode].Add(branch);
                }
            }

            List<RBO> result = new List<RBO>();
            foreach (KeyValuePair<VBO, List<RBO>> group in groups)
            {
                result.AddRange(group.Value);
            }

            foreach (RBO branch in source)
            {
                if (!mergeLinks.ContainsKey(branch.IncomingLink))
                {
                    result.Add(branch);
                }
            }

            return result;
        }

        /// <summary>
        /// Orders merge nodes by their index in P.TopologicalOrder. If either node is missing from
        /// it or the indices are equal, it returns 0, and List.Sort is unstable for such pairs.
        /// </summary>
        internal int CompareTopologicalOrder(VBO first, VBO second)
        {
            Dictionary<IL, int> order = P.TopologicalOrder;
            if (order.ContainsKey(first.Node))
            {
                if (order.ContainsKey(second.Node))
                {
                    int firstIndex = order[first.Node];
                    int secondIndex = order[second.Node];
                    if (firstIndex < secondIndex)
                    {
                        return -1;
                    }

                    if (firstIndex > secondIndex)
                    {
                        return 1;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Unions the bounds of all link origins and returns the center of the union on the sibling
        /// axis, X for YV.O and Y otherwise. default(Rect) stands for nothing yet, so an empty list
        /// returns 0.
        /// </summary>
        private double GetOriginsCenter(List<RL> links, YV orientation)
        {
            Rect bounds;
            bounds = default(Rect);
            foreach (RL link in links)
            {
                Rect originBounds = link.Origin.Bounds;
                Rect united;
                if (bounds != default(Rect))
                {
                    united = Rect.Union(originBounds, bounds);
                }
                else
                {
                    united = originBounds;
                }

                bounds = united;
            }

            if (orientation != YV.O)
            {
                return bounds.Y + (bounds.Height / 2);
            }

            return bounds.X + (bounds.Width / 2);
        }

        /// <summary>
        /// Takes the same union as GetOriginsCenter and returns its far level edge, Bottom for YV.O
        /// and Right otherwise. CO places a merge node one layerDistance past this edge.
        /// </summary>
        private double GetOriginsEnd(List<RL> links, YV orientation)
        {
            Rect bounds;
            bounds = default(Rect);
            foreach (RL link in links)
            {
                Rect originBounds = link.Origin.Bounds;
                Rect united;
                if (bounds != default(Rect))
                {
                    united = Rect.Union(originBounds, bounds);
                }
                else
                {
                    united = originBounds;
                }

                bounds = united;
            }

            if (orientation != YV.O)
            {
                return bounds.Right;
            }

            return bounds.Bottom;
        }

        internal override List<RL> SO()
        {
            // Links leaving the fork are those of its first merge node. With no merge nodes it
            // returns null, and SequenceLayoutPart.CO checks for that.
            if (mergeNodes.Count > 0)
            {
                return mergeNodes[0].SO();
            }

            return null;
        }

        internal override List<RL> JO()
        {
            return root.JO();
        }

        internal override void EO(RBO child)
        {
            // Added children become branches alongside the direct branches that LO creates.
            branches.Add(child);
            base.EO(child);
        }

        /// <summary>
        /// Returns the merge nodes' Node values in the current list order, which CO may have
        /// changed by sorting.
        /// </summary>
        internal override List<IL> KO()
        {
            List<IL> nodes = new List<IL>();
            foreach (VBO mergeNode in mergeNodes)
            {
                nodes.Add(mergeNode.Node);
            }

            return nodes;
        }

        /// <summary>
        /// Returns false only when the other part is a split whose root is one of this split's
        /// merge nodes. A part that is not a split always gives true.
        /// </summary>
        internal override bool DO(RBO other)
        {
            SplitLayoutPart split = other as SplitLayoutPart;
            if (split != null)
            {
                if (mergeNodes.Contains(split.root))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Records the current link U as reaching mergeNode. The first split to claim a merge node
        /// becomes its owner, and a link that ends right at the merge node becomes a direct ChildLinkLayoutPart
        /// branch.
        /// </summary>
        internal void LO(VBO mergeNode)
        {
            // Repeated merge nodes are not added again, so mergeNodes stays distinct even when
            // several links reach the same node.
            if (!mergeNodes.Contains(mergeNode))
            {
                mergeNodes.Add(mergeNode);
            }

            // A repeat call for the same U replaces its entry.
            mergeLinks[U] = mergeNode;
            if (mergeNode.BO == null)
            {
                mergeNode.BO = this;
            }

            if (U.Destination == mergeNode.Node)
            {
                branches.Add(new ChildLinkLayoutPart(P, U));
            }
        }

        /// <summary>
        /// True only for exactly two direct branches and exactly one merge node. It is recomputed
        /// from the current lists on each call.
        /// </summary>
        private bool IsDiamond()
        {
            if (branches.Count == 2)
            {
                if (branches[0] is ChildLinkLayoutPart && branches[1] is ChildLinkLayoutPart)
                {
                    return mergeNodes.Count == 1;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts exactly one non-direct branch with one or two direct ones. Two direct branches
        /// alone return null, so a diamond never becomes a pattern.
        /// </summary>
        private EBO FindPattern()
        {
            if (mergeNodes.Count != 1)
            {
                return null;
            }

            int directCount = 0;
            int otherCount = 0;
            foreach (RBO branch in branches)
            {
                if (branch is ChildLinkLayoutPart)
                {
                    directCount++;
                }
                else
                {
                    otherCount++;
                }
            }

            if (otherCount != 1 || directCount > 2 || directCount < 1)
            {
                return null;
            }

            EBO result = new EBO();
            foreach (RBO branch in branches)
            {
                if (branch is ChildLinkLayoutPart)
                {
                    if (result.V == null)
                    {
                        result.V = branch;
                    }
                    else
                    {
                        result.I = branch;
                    }
                }
                else
                {
                    result.O = branch;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the smaller near edge of the two nodes across the sibling axis: Left for YV.O,
        /// Top otherwise.
        /// </summary>
        private double GetMinEdge(VBO first, VBO second, YV orientation)
        {
            if (orientation == YV.O)
            {
                Rect bounds = first.Node.Bounds;
                return Math.Min(bounds.Left, second.Node.Bounds.Left);
            }
            else
            {
                Rect bounds = first.Node.Bounds;
                return Math.Min(bounds.Top, second.Node.Bounds.Top);
            }
        }

        /// <summary>
        /// Returns the larger far edge of the two nodes across the sibling axis: Right for YV.O,
        /// Bottom otherwise.
        /// </summary>
        private double GetMaxEdge(VBO first, VBO second, YV orientation)
        {
            if (orientation == YV.O)
            {
                Rect bounds = first.Node.Bounds;
                return Math.Max(bounds.Right, second.Node.Bounds.Right);
            }
            else
            {
                Rect bounds = first.Node.Bounds;
                return Math.Max(bounds.Bottom, second.Node.Bounds.Bottom);
            }
        }

        /// <summary>
        /// Returns the field's own list, so callers see LO's additions and the sorting done in CO.
        /// </summary>
        internal List<VBO> MergeNodes
        {
            get
            {
                return mergeNodes;
            }
        }
    }
}
