/*
 * Lays out a flowchart branching: a root node whose links lead into several branch blocks that
 * rejoin at one or more merge nodes. Measure works out the breadth across the flow in one of three
 * cases: one nonempty branch flanked by one or two empty ones, exactly two empty branches, or
 * anything else. It caches that choice and the branch padding for Arrange, so Measure has to run
 * first. Arrange places the root, the branches and the merge nodes along the flow, then routes
 * every branch link, merge link and back link as a polyline. RegisterMerge fills the merge lists
 * from currentLink and turns a link that ends directly at a merge node into an EmptyBranch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Layout.Tree;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Represents a flowchart block that branches from a root node.
    /// </summary>
    internal class FlowchartBranching : FlowchartBlock
    {
        /// <summary>
        /// The node the branching starts from; Arrange places it first unless it was already
        /// arranged.
        /// </summary>
        private FlowchartNode rootNode = null;
        /// <summary>
        /// Branch blocks between the root and the merge nodes, filled by Add and by RegisterMerge,
        /// which adds EmptyBranch entries without calling base.Add.
        /// </summary>
        private List<FlowchartBlock> branches = null;
        /// <summary>
        /// Distinct nodes where branches rejoin; wherever exactly one is expected, index 0 is used
        /// as that single merge node.
        /// </summary>
        private List<FlowchartNode> mergeNodes = null;
        /// <summary>
        /// Set by Measure and used by Arrange as the gap between neighbouring branches.
        /// </summary>
        private double branchPadding = 0.0;
        /// <summary>
        /// Maps the incoming link of a branch to the merge node that branch reaches; SortBranches
        /// uses it to keep branches with a known merge node together.
        /// </summary>
        private Dictionary<GraphLink, FlowchartNode> mergeMap = null;
        /// <summary>
        /// Cached by Measure from CenterNonEmptyBranch. When not null, Arrange centres the middle
        /// block on b and routes the empty branches as side detours.
        /// </summary>
        private CenteredBranchingDescriptor centeredBranching = null;

        /// <summary>
        /// Initializes a new instance of <see cref="FlowchartBranching"/> with the specified layout and root node.
        /// </summary>
        internal FlowchartBranching(FlowchartLayout flowchartLayout, FlowchartNode rootNode)
            : base(flowchartLayout)
        {
            this.rootNode = rootNode;
            this.branches = new List<FlowchartBlock>();
            this.mergeMap = new Dictionary<GraphLink, FlowchartNode>();
            this.mergeNodes = new List<FlowchartNode>();
        }

        /// <summary>
        /// Measures the root and merge nodes, then returns the block's breadth across the flow,
        /// also stored as contentBreadth and fullBreadth.
        /// </summary>
        internal override double Measure(double branchPadding, double linkPadding, Orientation o)
        {
            // Measure the root.
            this.branchPadding = branchPadding;
            this.rootNode.Measure(branchPadding, linkPadding, o);

            // Measure the merge nodes.
            foreach (FlowchartNode fc in mergeNodes)
                fc.Measure(branchPadding, linkPadding, o);

            // Test to see if there is centered branching and measure accordingly.
            centeredBranching = CenterNonEmptyBranch();
            // Centered case: the middle block sets the breadth, widened by branchPadding on each
            // side so the empty branch links can run at b ± contentBreadth/2 in Arrange. Example:
            // middle 100, root 80, merge 60, padding 20 gives 100 + 40 = 140. The empty branches
            // themselves are not measured.
            if (centeredBranching != null)
            {
                contentBreadth = centeredBranching.MiddleBlock.Measure(branchPadding, linkPadding, o);
                contentBreadth = Math.Max(contentBreadth, rootNode.ContentBreadth);
                contentBreadth = Math.Max(contentBreadth, mergeNodes[0].ContentBreadth);
                contentBreadth += 2 * branchPadding;
            }
            else
                // Test to see if there are only empty branches and measure accordingly.
                if (TwoEmptyBranches())
                {
                    // Two empty branches reserve linkPadding on each side of the wider of root and
                    // merge node, which is the space for the lanes Arrange draws around them.
                    // Example: root 80, merge 60, linkPadding 10 gives 100.
                    contentBreadth = 2 * linkPadding + Math.Max(rootNode.ContentBreadth, mergeNodes[0].ContentBreadth);
                }
                else
                {
                    // Measure other cases. (More than one nonempty branch.)
                    contentBreadth = branchPadding * (branches.Count - 1);
                    // General case: branches sit side by side with branchPadding between each
                    // pair. Example: breadths 50, 60 and 40 with padding 20 give 2 × 20 + 150 =
                    // 190.
                    foreach (FlowchartBlock fb in branches)
                        contentBreadth += fb.Measure(branchPadding, linkPadding, o);
                    // Only the root, not the merge nodes, can widen the result beyond the branches
                    // side by side.
                    contentBreadth = Math.Max(contentBreadth, rootNode.ContentBreadth);
                }

            // Nothing is added around the content, so both breadths are equal.
            fullBreadth = contentBreadth;

            return fullBreadth;
        }

        /// <summary>
        /// Connects the specified link from the far center of its origin to the near center of its destination.
        /// </summary>
        private void ConnectNodeBorderCenters(GraphLink link, Orientation o)
        {
            Point origin = Tools.GetLFarCenter(link.Origin, o);
            Point destination = Tools.GetLNearCenter(link.Destination, o);
            Tools.SetLinkPoints(link, new Point[] { origin, destination });
        }

        /// <summary>
        /// Arranges the block.
        /// </summary>
        /// <param name="b">The coordinate of the half of the ContentBreadth in the children Orientation.</param>
        /// <param name="l">The coordinate of the block start in the Parent Orientation.</param>
        /// <param name="offset">Offset defining the space between blocks in the parent's Orientation.</param>
        /// <param name="o">Orientation of the layout.</param>
        internal override double Arrange(double b, double l, double offset, Orientation o)
        {
            // Arrange the root node if it has not been arranged yet.
            if (!rootNode.Arranged)
                l = rootNode.Arrange(b, l, offset, o) + offset;
            
            // Keep track of the current deepest traversal in the Parent Orientation by holding the highest point.
            double contentLength = l;

            // Needed when performing center alignment of branches with more than two.
            List<FlowchartBlock> sortedBranches = SortBranches(branches);

            // Depending on whether there is a centered branching, set the position of the remaining branches.
            if (centeredBranching == null)
            {
                // Without a centered branching the branches are laid out from the near edge of the
                // measured breadth. Example: b 200, ContentBreadth 190, branches 50, 60 and 40
                // with padding 20 start at 105, get centres 130, 205 and 275, and end at 295 = b +
                // 95.
                double startPoint = b - ContentBreadth / 2;
                foreach (FlowchartBlock fb in sortedBranches)
                {
                    // Each branch is arranged on its own centre line, half its content breadth
                    // past the running start.
                    startPoint += fb.ContentBreadth / 2;

                    // A branch's Arrange returns how far along the flow it reaches; the deepest
                    // branch decides where merge nodes may start.
                    contentLength = Math.Max(contentLength, fb.Arrange(startPoint, l, offset, o));

                    // Advance past the rest of this branch's full breadth plus the padding, so the
                    // next branch starts at this one's far edge plus branchPadding.
                    startPoint += fb.FullBreadth - fb.ContentBreadth / 2 + branchPadding;
                }
            }
            else
            {
                // Only the middle block is arranged; the empty branches have no nodes, and their
                // links are routed further down.
                contentLength = centeredBranching.MiddleBlock.Arrange(b, l, offset, o);
            }

            // Merging all branching end nodes in one mergeNode.
            if (mergeNodes.Count == 1)
            {             
                FlowchartNode mergeNode = mergeNodes[0];
                // A single merge node is centred on b, one offset past the deepest branch.
                contentLength = mergeNode.Arrange(b, contentLength + offset, offset ,o);
            }
            else
            {
                // Several merge nodes are sorted in place in topological order, so later loops and
                // the MergeNodes property see that order. Each node is then placed under its own
                // incoming branches rather than on b.
                mergeNodes.Sort(CompareTopologicalOrder);
                // Merging each of the remaining branches in different mergeNodes.
                foreach (FlowchartNode mn in mergeNodes)
                {
                    FlowchartNode mergeNode = mn;

                    // Get down links of the merge node.
                    List<GraphLink> downLinks = flowchartLayout.GetDownLinks(mergeNode.GetInLinks());

                    // Centring across the union of the bounds of the down links' origin nodes puts
                    // the merge node under the branches that feed it.
                    double center = CenterOfOriginNodes(downLinks, o);
                    // Find the farthest position of the in links' origins,
                    // in order to place the mergeNodes properly.
                    double farthestPosition = FarOfOriginNodes(downLinks, o);
                    // A merge node's Arrange returns its far length coordinate; keeping the
                    // maximum makes contentLength the deepest point of the whole block.
                    contentLength = Math.Max(contentLength, mergeNode.Arrange(center, farthestPosition + offset, offset, o));
                }
            }

            #region Setting branching links
            // Set two in links, so that branches align in order, ascending left-to-right or top-to-bottom.
            if (centeredBranching != null)
            {
                // CenterNonEmptyBranch fills RightBlock first, so with a single empty branch only
                // this far-side detour is drawn.
                if (centeredBranching.RightBlock != null)
                {
                    GraphLink link = centeredBranching.RightBlock.IncomingLink;
                    GraphNode origin = link.Origin;
                    GraphNode destination = link.Destination;

                    // Far-side detour: leave the root's far breadth border, run along x = b +
                    // contentBreadth/2 (the padded edge reserved in Measure), and enter the
                    // destination's far breadth border. Example, vertical: b 200 and
                    // contentBreadth 140 give a lane at X 270.
                    Point p1 = Tools.GetBFarCenter(origin, o);
                    Point p4 = Tools.GetBFarCenter(destination, o);

                    double x = b + contentBreadth / 2;
                    Point p2;
                    Point p3;
                    if (o == Orientation.Vertical)
                    {
                        p2 = new Point(x, p1.Y);
                        p3 = new Point(x, p4.Y);
                    }
                    else
                    {
                        p2 = new Point(p1.X, x);
                        p3 = new Point(p4.X, x);
                    }

                    Tools.SetLinkPoints(link, new Point[] { p1, p2, p3, p4 });
                }

                // Near-side detour, the mirror of the one above: it runs along b -
                // contentBreadth/2 and uses the near breadth borders.
                if (centeredBranching.LeftBlock != null)
                {
                    GraphLink link = centeredBranching.LeftBlock.IncomingLink;
                    GraphNode origin = link.Origin;
                    GraphNode destination = link.Destination;

                    Point p1 = Tools.GetBNearCenter(origin, o);
                    Point p4 = Tools.GetBNearCenter(destination, o);

                    double x = b - contentBreadth / 2;
                    Point p2;
                    Point p3;
                    if (o == Orientation.Vertical)
                    {
                        p2 = new Point(x, p1.Y);
                        p3 = new Point(x, p4.Y);
                    }
                    else
                    {
                        p2 = new Point(p1.X, x);
                        p3 = new Point(p4.X, x);
                    }

                    Tools.SetLinkPoints(link, new Point[] { p1, p2, p3, p4 });
                }

            }
            else if (sortedBranches.Count == 2)
            {
                // Exactly two branches in SortBranches order: index 0 is treated as left and index
                // 1 as right.
                GraphLink left = sortedBranches[0].IncomingLink;
                GraphLink right = sortedBranches[1].IncomingLink;

                GraphNode leftOrigin = left.Destination;
                GraphNode rightOrigin = right.Destination;

                // Entry points on the near length border of each branch link's destination; their
                // breadth coordinate decides which of three routes each link gets.
                Point p2 = Tools.GetLNearCenter(leftOrigin, o);
                Point p3 = Tools.GetLNearCenter(rightOrigin, o);

                GraphNode rootGraphNode = rootNode.Node;
                // True when the branch link ends directly at a merge node, which is the case
                // RegisterMerge turns into an EmptyBranch.
                bool leftBranchingMergeConnected = mergeNodes.Contains(flowchartLayout.GetFlowchartNode(left.Destination));
                bool rightBranchingMergeConnected = mergeNodes.Contains(flowchartLayout.GetFlowchartNode(right.Destination));

                #region Connecting the left link
                // Connect the left link with the root node.
                if (Tools.GetB(p2, o) < Tools.GetBNear(rootGraphNode, o))
                {
                    // Entry point before the root's near breadth border: leave the root sideways
                    // from that border's centre and turn once onto the entry point, an L of three
                    // points.
                    Point pn = Tools.GetBNearCenter(rootGraphNode, o);
                    Point point2;
                    if (o == Orientation.Vertical)
                        point2 = new Point(p2.X, pn.Y);
                    else
                        point2 = new Point(pn.X, p2.Y);

                    Tools.SetLinkPoints(left, new Point[] { pn, point2, p2 });
                }
                else
                    // Connect the left link with the merge node.
                    if (!leftBranchingMergeConnected)
                    {
                        // Entry point inside the root's breadth span and not at a merge node: a Z
                        // route from the root's far length border to the midpoint, across, then on
                        // to the entry point.
                        Point pn = Tools.GetLFarCenter(rootGraphNode, o);
                        // Midpoint along the flow. Example: root far border at 100 and entry point
                        // at 160 put the crossing at 130.
                        double offsetPoint = (Tools.GetL(pn, o) + Tools.GetL(p2, o)) / 2;

                        if (o == Orientation.Vertical)
                            Tools.SetLinkPoints(left, new Point[] { pn, new Point(pn.X, offsetPoint), new Point(p2.X, offsetPoint), p2 });
                        else
                            Tools.SetLinkPoints(left, new Point[] { pn, new Point(offsetPoint, pn.Y), new Point(offsetPoint, p2.Y), p2 });
                    }
                    else
                        if (leftBranchingMergeConnected)
                        {
                            // Empty branch into a merge node: EmptyBranch.Arrange already set its
                            // points in the branch loop above. Here only the first point of the
                            // list from Tools.GetLinkPoints is moved to the root's near breadth
                            // border centre.
                            List<Point> points = Tools.GetLinkPoints(left);
                            points[0] = Tools.GetBNearCenter(rootGraphNode, o);
                        }
                #endregion

                #region Connecting the right link
                // Connecting the right link with the root node.
                if (Tools.GetB(p3, o) > Tools.GetBFar(rootGraphNode, o))
                {
                    // Mirror of the left case on the far side, used when the entry point lies
                    // beyond the root's far breadth border.
                    Point pn = Tools.GetBFarCenter(rootGraphNode, o);
                    Point p4;
                    if (o == Orientation.Vertical)
                        p4 = new Point(p3.X, pn.Y);
                    else
                        p4 = new Point(pn.X, p3.Y);

                    Tools.SetLinkPoints(right, new Point[] { pn, p4, p3 });
                }
                else
                    // Connect the right link with the merge node.
                    if (!rightBranchingMergeConnected)
                    {
                        // Same Z route as for the left link, starting from the root's far length
                        // border centre.
                        Point pn = Tools.GetLFarCenter(rootGraphNode, o);
                        double offsetPoint = (Tools.GetL(pn, o) + Tools.GetL(p3, o)) / 2;

                        if (o == Orientation.Vertical)
                            Tools.SetLinkPoints(right, new Point[] { pn, new Point(pn.X, offsetPoint), new Point(p3.X, offsetPoint), p3 });
                        else
                            Tools.SetLinkPoints(right, new Point[] { pn, new Point(offsetPoint, pn.Y), new Point(offsetPoint, p3.Y), p3 });
                    }
                    else
                        if (rightBranchingMergeConnected)
                        {
                            // Empty right branch: only the first point is moved, to the root's far
                            // breadth border centre, matching the far-side lane.
                            List<Point> points = Tools.GetLinkPoints(right);
                            points[0] = Tools.GetBFarCenter(rootGraphNode, o);
                        }
                #endregion
            }
            // Branching with more than two links
            else
            {
                // Any branch count other than two, including one, uses this fanned route.
                for (int i = 0; i < sortedBranches.Count; i++)
                {
                    GraphLink link = sortedBranches[i].IncomingLink;
                    GraphNode origin = link.Origin;
                    GraphNode destination = link.Destination;
                    // Start points are spread evenly over the origin's breadth. Example: an origin
                    // 80 wide starting at 100 with three branches gives 120, 140 and 160.
                    double position = (i + 1) * Tools.GetBreadth(origin, o) / (sortedBranches.Count + 1) + Tools.GetBNear(origin, o);
                    // This staggers the crossing segments so that inner links turn farther out
                    // than outer ones. With three branches Count/2 is 1, giving multipliers 1, 2,
                    // 1; with four they are 1, 2, 2, 1.
                    int multiplier = i < (sortedBranches.Count / 2) ? i + 1 : sortedBranches.Count - i;
                    double divisor = sortedBranches.Count / 2 + 1;
                    // Integer division makes the divisor 2 for three branches, so crossings sit
                    // offset/2, offset and offset/2 past the origin's far length border. For any
                    // count, multiplier/divisor never exceeds 1, so no crossing lies more than
                    // offset past that border.
                    double zposition = Tools.GetLFar(origin, o) + multiplier * offset / divisor;
                    Point p4 = Tools.GetLNearCenter(destination, o);

                    // Vertical: start on the origin's bottom edge, go down to the crossing, across
                    // to the destination's centre line, then into its near length border centre.
                    // The horizontal case swaps axes and starts on the right edge.
                    if (o == Orientation.Vertical)
                        Tools.SetLinkPoints(link, new Point[] {
                            new Point(position, origin.Bounds.Bottom),
                            new Point(position, zposition),
                            new Point(p4.X, zposition),
                            p4
                        });
                    else
                        Tools.SetLinkPoints(link, new Point[] {
                            new Point(origin.Bounds.Right, position),
                            new Point(zposition, position),
                            new Point(zposition, p4.Y),
                            p4
                        });
                }
            }
            #endregion

            #region Setting merge links
            // If there is a center aligned branching the merge nodes will have an incoming link from several points.
            // Merge all of them in a single point from which we get our line, connecting correctly with the merge node.
            if (centeredBranching != null)
            {
                // The middle branch's incoming link is drawn as a straight two-point segment.
                ConnectNodeBorderCenters(centeredBranching.MiddleBlock.IncomingLink, o);
                List<GraphLink> downLinks = flowchartLayout.GetDownLinks(mergeNodes[0].GetInLinks());
                foreach (GraphLink gl in downLinks)
                {
                    GraphLink link = gl;
                    // Down links that start at the root are the empty-branch detours already
                    // routed above, and they keep those points; every other link into the merge
                    // node becomes a straight segment.
                    if (link.Origin != rootNode.Node)
                        ConnectNodeBorderCenters(link, o);
                }
            }
            else
                foreach (FlowchartNode mg in mergeNodes)
                {
                    FlowchartNode mergeNode = mg;

                    // Links arriving at this merge node from the flow. They are ordered with
                    // BOriginComparer so that index 0 and 1 can be treated as left and right.
                    List<GraphLink> downLinks = flowchartLayout.GetDownLinks(mergeNode.GetInLinks());

                    // Sorting links of the merging node in order to format links correctly.
                    downLinks.Sort(new BOriginComparer(o));

                    // Connecting incoming links of the merge node.
                    if (downLinks.Count == 2)
                    {
                        GraphLink left = downLinks[0];
                        GraphLink right = downLinks[1];

                        // Both branches empty: the two links run as lanes around the root and
                        // merge node, linkPadding outside the wider of the two, in the space
                        // Measure reserved. Example, vertical: left edges at 100 and 110 with
                        // linkPadding 10 put the near lane at 90.
                        if (TwoEmptyBranches())
                        {
                            double min = GetBNearest(rootNode, mergeNodes[0], o) - flowchartLayout.LinkPadding;
                            double max = GetBFurthest(rootNode, mergeNodes[0], o) + flowchartLayout.LinkPadding;

                            Point rootNearCenter = Tools.GetBNearCenter(rootNode.Node, o);
                            Point rootFarCenter = Tools.GetBFarCenter(rootNode.Node, o);
                            Point mergeNearCenter = Tools.GetBNearCenter(mergeNodes[0].Node, o);
                            Point mergeFarCenter = Tools.GetBFarCenter(mergeNodes[0].Node, o);
                            if (o == Orientation.Vertical)
                            {
                                Tools.SetLinkPoints(left, new Point[] { 
                                    rootNearCenter,
                                    new Point(min, rootNearCenter.Y),
                                    new Point(min, mergeNearCenter.Y),
                                    mergeNearCenter
                                });
                                Tools.SetLinkPoints(right, new Point[] { 
                                    rootFarCenter,
                                    new Point(max, rootFarCenter.Y),
                                    new Point(max, mergeFarCenter.Y),
                                    mergeFarCenter
                                });
                            }
                            else
                            {
                                Tools.SetLinkPoints(left, new Point[] { 
                                    rootNearCenter,
                                    new Point(rootNearCenter.X, min),
                                    new Point(mergeNearCenter.X, min),
                                    mergeNearCenter
                                });
                                Tools.SetLinkPoints(right, new Point[] { 
                                    rootFarCenter,
                                    new Point(rootFarCenter.X, max),
                                    new Point(mergeFarCenter.X, max),
                                    mergeFarCenter
                                });
                            }
                        }
                        else
                        {
                            // Otherwise each link gets one of three routes, chosen by where its
                            // origin's far length border centre lies against the merge node's
                            // breadth span.
                            GraphNode leftOrigin = left.Origin;
                            GraphNode rightOrigin = right.Origin;

                            Point p2 = Tools.GetLFarCenter(leftOrigin, o);
                            Point p3 = Tools.GetLFarCenter(rightOrigin, o);

                            GraphNode graphNode = rootNode.Node;

                            #region Merging the left in link
                            // Merges the left in link. Finding three possible places it can be positioned.
                            if (Tools.GetB(p2, o) < Tools.GetBNear(mergeNode.Node, o))
                            {
                                // Origin before the merge node's near breadth border: run along
                                // the flow, then turn into the side of the merge node, an L of
                                // three points.
                                Point pn = Tools.GetBNearCenter(mergeNode.Node, o);
                                Point point2;
                                if (o == Orientation.Vertical)
                                    point2 = new Point(p2.X, pn.Y);
                                else
                                    point2 = new Point(pn.X, p2.Y);

                                Tools.SetLinkPoints(left, new Point[] { p2, point2, pn });
                            }
                            else
                                if (left.Origin == graphNode)
                                {
                                    // Link from the root, which is an empty branch whose detour
                                    // already exists. Its second-to-last point is pulled level
                                    // with the merge node's near breadth border centre, and the
                                    // link ends there, so it enters from the side.
                                    Point pn = Tools.GetBNearCenter(mergeNode.Node, o);

                                    List<Point> points = Tools.GetLinkPoints(left);
                                    Point point1 = points[points.Count - 2];
                                    if (o == Orientation.Vertical)
                                        point1.Y = pn.Y;
                                    else
                                        point1.X = pn.X;

                                    points[points.Count - 2] = point1;
                                    points[points.Count - 1] = pn;
                                }
                                else
                                    if (left.Origin != graphNode)
                                    {
                                        // Origin inside the merge node's breadth span: a Z route
                                        // with its crossing halfway between the origin's far
                                        // border and the merge node's near length border.
                                        Point pn = Tools.GetLNearCenter(mergeNode.Node, o);

                                        double offsetPoint = 0;
                                        if (o == Orientation.Vertical)
                                            offsetPoint = (pn.Y + p2.Y) / 2;
                                        else
                                            offsetPoint = (pn.X + p2.X) / 2;

                                        if (o == Orientation.Vertical)
                                            Tools.SetLinkPoints(left, new Point[] { p2, new Point(p2.X, offsetPoint), new Point(pn.X, offsetPoint), pn });
                                        else
                                            Tools.SetLinkPoints(left, new Point[] { p2, new Point(offsetPoint, p2.Y), new Point(offsetPoint, pn.Y), pn });
                                    }
                            #endregion

                            #region Merging the right in link
                            // Merges the right in link. Finding three possible places it can be positioned.
                            if (Tools.GetB(p3, o) > Tools.GetBFar(mergeNode.Node, o))
                            {
                                // Mirror on the far side, used when the origin lies beyond the
                                // merge node's far breadth border.
                                Point pn = Tools.GetBFarCenter(mergeNode.Node, o);
                                Point point2;
                                if (o == Orientation.Vertical)
                                    point2 = new Point(p3.X, pn.Y);
                                else
                                    point2 = new Point(pn.X, p3.Y);

                                Tools.SetLinkPoints(right, new Point[] { p3, point2, pn });
                            }
                            else
                                if (right.Origin == graphNode)
                                {
                                    List<Point> points = Tools.GetLinkPoints(right);
                                    Point point1 = points[points.Count - 2];

                                    Point pn;
                                    // For a right link from the root, the side depends on where
                                    // its current lane runs. A lane before the merge node's near
                                    // border enters the near side; any other lane enters the far
                                    // side.
                                    if (Tools.GetB(point1, o) < Tools.GetBNear(mergeNode.Node, o))
                                        pn = Tools.GetBNearCenter(mergeNode.Node, o);
                                    else
                                        pn = Tools.GetBFarCenter(mergeNode.Node, o);

                                    if (o == Orientation.Vertical)
                                        point1.Y = pn.Y;
                                    else
                                        point1.X = pn.X;

                                    points[points.Count - 2] = point1;
                                    points[points.Count - 1] = pn;
                                }
                                else
                                    if (right.Origin != graphNode)
                                    {
                                        // Same Z route as for the left link, halfway between the
                                        // origin and the merge node.
                                        Point pn = Tools.GetLNearCenter(mergeNode.Node, o);

                                        double offsetPoint = 0;
                                        if (o == Orientation.Vertical)
                                            offsetPoint = (pn.Y + p3.Y) / 2;
                                        else
                                            offsetPoint = (pn.X + p3.X) / 2;

                                        if (o == Orientation.Vertical)
                                            Tools.SetLinkPoints(right, new Point[] { p3, new Point(p3.X, offsetPoint), new Point(pn.X, offsetPoint), pn });
                                        else
                                            Tools.SetLinkPoints(right, new Point[] { p3, new Point(offsetPoint, p3.Y), new Point(offsetPoint, pn.Y), pn });
                                    }
                            #endregion
                        }
                    }
                    else
                    // Connect incoming links of the merge node with more than two links.
                    {
                        // Any count other than two fans into the merge node, mirroring the
                        // branching fan: entry points are spread over the destination's breadth,
                        // and crossing segments are staggered before its near length border.
                        for (int i = 0; i < downLinks.Count; i++)
                        {
                            GraphLink link = downLinks[i];
                            GraphNode origin = link.Origin;
                            GraphNode destination = link.Destination;

                            // Example: a destination 90 wide starting at 300 with three links
                            // gives entry positions 322.5, 345 and 367.5.
                            double position = (i + 1) * Tools.GetBreadth(destination, o) / (downLinks.Count + 1) + Tools.GetBNear(destination, o);
                            int multiplier = i < (downLinks.Count / 2) ? i + 1 : downLinks.Count - i;
                            double divisor = downLinks.Count / 2 + 1;
                            // Crossings lie before the destination, never more than offset ahead
                            // of its near length border; with three links they sit offset/2,
                            // offset and offset/2 ahead.
                            double zposition = Tools.GetLNear(destination, o) - multiplier * offset / divisor;
                            Point p1 = Tools.GetLFarCenter(origin, o);

                            // Vertical routes end on the destination's top edge, horizontal ones
                            // on its left edge.
                            if (o == Orientation.Vertical)
                                Tools.SetLinkPoints(link, new Point[] {
                                p1, new Point(p1.X, zposition), new Point(position, zposition), new Point(position, destination.Bounds.Top)
                            });
                            else
                                Tools.SetLinkPoints(link, new Point[] {
                                p1, new Point(zposition, p1.Y), new Point(zposition, position), new Point(destination.Bounds.Left, position)
                            });
                        }
                    }
                }
            #endregion

            #region Setting backlinks
            // Back links into the root, as chosen by GetBackLinks, are ordered with
            // LOriginComparer so that the index gives each one its own lane.
            List<GraphLink> backLinks = GetBackLinks(rootNode.GetInLinks());
            backLinks.Sort(new LOriginComparer(o));
            for (int i = 0; i < backLinks.Count; i++)
            {
                GraphLink link = backLinks[i];
                GraphNode originNode = link.Origin;
                GraphNode destinationNode = link.Destination;
                Rect rect1 = originNode.Bounds;
                Rect rect2 = destinationNode.Bounds;

                double p1 = Tools.GetBCenter(link.Origin, o);
                double p2 = Tools.GetLCenter(link.Origin, o);
                double p5 = Tools.GetLCenter(link.Destination, o);
                // The lane lies on the far breadth side: the block's far edge plus one linkPadding
                // per extra loop depth and per earlier back link. Example: b 200, ContentBreadth
                // and FullBreadth 190, LoopDepth 1, linkPadding 10 give lanes at 295, 305, 315.
                double p4 = b - ContentBreadth / 2 + FullBreadth + (rootNode.LoopDepth - 1 + i) * flowchartLayout.LinkPadding;
                // Vertical: leave the origin's bottom, drop offset/2, cross to the lane, run back
                // to the destination's length centre and enter its right edge. Horizontal swaps
                // axes and enters the bottom edge.
                if (o == Orientation.Vertical)
                {
                    Tools.SetLinkPoints(link, new Point[] {
                        new Point(p1, rect1.Bottom),
                        new Point(p1, rect1.Bottom + offset / 2),
                        new Point(p4, rect1.Bottom + offset / 2),
                        new Point(p4, p5),
                        new Point(rect2.Right, p5) });
                }
                else
                {
                    Tools.SetLinkPoints(link, new Point[] {
                        new Point(rect1.Right, p1),
                        new Point(rect1.Right + offset / 2, p1),
                        new Point(rect1.Right + offset / 2, p4),
                        new Point(p5, p4),
                        new Point(p5, rect2.Bottom) });
                }
            }
            #endregion

            // The deepest length coordinate reached by the root, branches and merge nodes; back
            // links do not change it.
            return contentLength;
        }

        /// <summary>
        /// Sorts the branches so that all blocks with branching merge nodes are set
        /// in front of the rest.
        /// </summary>
        private List<FlowchartBlock> SortBranches(List<FlowchartBlock> branches)
        {
            // Existing merge nodes of branches.
            Dictionary<FlowchartNode, List<FlowchartBlock>> branchMergeMap = new Dictionary<FlowchartNode, List<FlowchartBlock>>();

            // Sort branches that are formed from different paths of the same node.
            foreach (var b in branches)
            {
                // Groups branches whose incoming link was registered in mergeMap by the merge node
                // they reach, so that branches meeting at the same node end up adjacent.
                FlowchartBlock fb = b;
                if (!mergeMap.ContainsKey(fb.IncomingLink))
                    continue;

                FlowchartNode probablyBranchingMerge = mergeMap[fb.IncomingLink];

                if (!branchMergeMap.ContainsKey(probablyBranchingMerge))
                    branchMergeMap[probablyBranchingMerge] = new List<FlowchartBlock>();

                branchMergeMap[probablyBranchingMerge].Add(fb);
            }

            // The ordered merging blocks.
            List<FlowchartBlock> sortedBlocks = new List<FlowchartBlock>();

            // Enter the sorted branching blocks.
            foreach (KeyValuePair<FlowchartNode, List<FlowchartBlock>> kvp in branchMergeMap)
                sortedBlocks.AddRange(kvp.Value);

            // Enter the remaining branches.
            foreach (var b in branches)
            {
                // Branches with no registered merge follow all grouped ones, in their original
                // order.
                FlowchartBlock fb = b;
                if (!mergeMap.ContainsKey(fb.IncomingLink))
                    sortedBlocks.Add(fb);
            }

            return sortedBlocks;
        }

        /// <summary>
        /// Comparison for List.Sort that orders nodes by their index in the layout's
        /// TopologicalOrder. Equal indices, or a node missing from the map, count as equal.
        /// </summary>
        internal int CompareTopologicalOrder(FlowchartNode n1, FlowchartNode n2)
        {
            Dictionary<GraphNode, int> order = flowchartLayout.TopologicalOrder;
            if (order.ContainsKey(n1.Node) && order.ContainsKey(n2.Node))
            {
                int i1 = order[n1.Node];
                int i2 = order[n2.Node];
                if (i1 < i2)
                    return -1;
                else
                    if (i1 > i2)
                        return 1;
            }

            return 0;
        }

        /// <summary>
        /// Breadth-axis centre of the union of all origin bounds: the X centre for vertical
        /// layouts, the Y centre for horizontal ones.
        /// </summary>
        private double CenterOfOriginNodes(List<GraphLink> links, Orientation o)
        {
            Rect origins = Rect.Empty;
            foreach (GraphLink link in links)
            {
                Rect bounds = link.Origin.Bounds;
                if (origins.IsEmpty)
                    origins = bounds;
                else
                    origins.Union(bounds);
            }

            return o == Orientation.Vertical ? origins.X + origins.Width / 2 : origins.Y + origins.Height / 2;
        }

        /// <summary>
        /// Far length border of the union of origin bounds: Bottom for vertical layouts, Right for
        /// horizontal ones.
        /// </summary>
        private double FarOfOriginNodes(List<GraphLink> links, Orientation orientataion)
        {
            Rect origins = Rect.Empty;
            foreach (GraphLink link in links)
            {
                Rect bounds = link.Origin.Bounds;
                if (origins.IsEmpty)
                    origins = bounds;
                else
                    origins.Union(bounds);
            }

            return orientataion == Orientation.Vertical ? origins.Bottom : origins.Right;
        }

        /// <summary>
        /// The block's out links are those of its first merge node; with no merge node registered,
        /// the result is null.
        /// </summary>
        internal override List<GraphLink> GetOutLinks()
        {
            if (mergeNodes.Count > 0)
                return mergeNodes[0].GetOutLinks();
            return null;
        }

        internal override List<GraphLink> GetInLinks()
        {
            // Links into the block are the root's in links; Arrange also draws the back links
            // among them.
            return rootNode.GetInLinks();
        }

        /// <summary>
        /// Branches added here also go to the base block; EmptyBranch entries from RegisterMerge go
        /// only into branches.
        /// </summary>
        internal override void Add(FlowchartBlock block)
        {
            branches.Add(block);
            base.Add(block);
        }

        /// <summary>
        /// Layout continues from the merge nodes, in their current list order.
        /// </summary>
        internal override List<GraphNode> NextNodes()
        {
            List<GraphNode> nodes = new List<GraphNode>();

            foreach (FlowchartNode node in mergeNodes)
                nodes.Add(node.Node);

            return nodes;
        }

        /// <summary>
        /// The only overlap detected is another branching whose root is one of this block's merge
        /// nodes.
        /// </summary>
        internal override bool Disjoint(FlowchartBlock block)
        {
            if (block is FlowchartBranching && mergeNodes.Contains((block as FlowchartBranching).rootNode))
                return false;
            return true;
        }

        /// <summary>
        /// Records the merge node reached by currentLink. Each node is listed once, but every link
        /// that reaches it is mapped, and a repeated link is remapped.
        /// </summary>
        internal void RegisterMerge(FlowchartNode mergeNode)
        {
            if (!mergeNodes.Contains(mergeNode))
                mergeNodes.Add(mergeNode);
            mergeMap[currentLink] = mergeNode;
            // The first branching to register a node as a merge node becomes its parent block;
            // later ones leave that unchanged.
            if (mergeNode.parentBlock == null)
                mergeNode.parentBlock = this;
            // A link that ends directly at the merge node has no nodes in between, so it becomes a
            // zero-breadth EmptyBranch.
            if (currentLink.Destination == mergeNode.Node)
                branches.Add(new EmptyBranch(flowchartLayout, currentLink));
        }

        /// <summary>
        /// Find if the current instance is a block with only two empty branches.
        /// </summary>
        private bool TwoEmptyBranches()
        {
            // Also requires exactly one merge node, so mergeNodes[0] is valid wherever this
            // returns true.
            if (branches.Count == 2 && branches[0] is EmptyBranch && branches[1] is EmptyBranch && mergeNodes.Count == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Find if the current instance is a block with one nonempty branch and one or two empty branches with a single merge node.
        /// </summary>
        private CenteredBranchingDescriptor CenterNonEmptyBranch()
        {
            if (mergeNodes.Count != 1)
                return null;

            // Find out how many empty branches and nonempty branches there are.
            int emptyBranches = 0;
            int nonEmptyBranches = 0;
            foreach (FlowchartBlock b in branches)
            {
                FlowchartBlock fb = b;
                if (fb is EmptyBranch)
                    emptyBranches++;
                else
                    nonEmptyBranches++;
            }

            // Only a single nonempty branch and one or two empty branches are accepted for further checks.
            if (nonEmptyBranches != 1 || emptyBranches > 2 || emptyBranches < 1)
                return null;

            // Structure to hold the structure of the centered branching.
            CenteredBranchingDescriptor branching = new CenteredBranchingDescriptor();

            // The first empty branch found becomes RightBlock and a second one becomes LeftBlock,
            // in branches list order.
            foreach (FlowchartBlock b in branches)
            {
                FlowchartBlock fb = b;
                if (fb is EmptyBranch)
                {
                    if (branching.RightBlock == null) branching.RightBlock = fb;
                    else branching.LeftBlock = fb;
                }
                else
                {
                    branching.MiddleBlock = fb;
                }
            }

            return branching;
        }

        /// <summary>
        /// Find minimum closest position to root node.
        /// </summary>
        private double GetBNearest(FlowchartNode node1, FlowchartNode node2, Orientation o)
        {
            // Gives the near lane for two empty branches: vertical layouts compare left edges,
            // horizontal ones top edges.
            if (o == Orientation.Vertical)
            {
                return Math.Min(node1.Node.Bounds.Left, node2.Node.Bounds.Left);
            }
            else
            {
                return Math.Min(node1.Node.Bounds.Top, node2.Node.Bounds.Top);
            }
        }

        /// <summary>
        /// Find maximum furthest position from root node.
        /// </summary>
        private double GetBFurthest(FlowchartNode node1, FlowchartNode node2, Orientation o)
        {
            // Gives the far lane for two empty branches: vertical layouts compare right edges,
            // horizontal ones bottom edges.
            if (o == Orientation.Vertical)
            {
                return Math.Max(node1.Node.Bounds.Right, node2.Node.Bounds.Right);
            }
            else
            {
                return Math.Max(node1.Node.Bounds.Bottom, node2.Node.Bounds.Bottom);
            }
        }

        /// <summary>
        /// Returns the list itself, so the order set by Arrange's sort and any change made by a
        /// caller are shared.
        /// </summary>
        internal List<FlowchartNode> MergeNodes
        {
            get
            {
                return mergeNodes;
            }
        }
    }
}
