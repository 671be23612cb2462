/*
 * Lays out a graph's nodes by simulated annealing. LayoutBetweenActions wraps the graph, picks a
 * work area, scatters the nodes at random, builds link arrays and sets the starting shift size and
 * temperature. ShakeTheGraph then repeatedly tries to move each node one shift in eight
 * directions. It keeps a move that lowers that node's cost, or that passes a random test weighted
 * by temperature. GetStatistics optionally fills in cost figures and reports completion; it and
 * ShakeTheGraph read the fields stored by LayoutBetweenActions, so that call must come first.
 * Temperature and shift size shrink at each step boundary, so moves become smaller and a worse
 * cost is accepted less often.
 */
using System;
using Windows.Foundation;

namespace IxvoTran.Layout
{
    [Access(AccessType.Internal)]
    internal class AnnealLayout
    {
        #region Private Members

        /// <summary>
        /// shiftSize is how far a node moves per trial, temperature scales the chance of accepting
        /// a worse move, and shiftDecrement is taken off shiftSize at each step change.
        /// </summary>
        private double shiftSize, temperature, shiftDecrement;

        /// <summary>
        /// linksShareNode[k, l] is true when links k and l are the same link or share an endpoint;
        /// nodeLinks[i, l] is true when link l is incident to node i.
        /// </summary>
        private bool[,] linksShareNode, nodeLinks;

        /// <summary>
        /// Array copy of the wrapper graph's nodes in the graph's order, filled by CreateArrays.
        /// </summary>
        private GraphNode[] nodes;

        /// <summary>
        /// Progress callback, which may be null; every report is guarded.
        /// </summary>
        private LayoutProgress progressHandler;

        /// <summary>
        /// Supplies the cost weights, step counts and work area, and receives LayoutStatistics.
        /// </summary>
        private AnnealLayoutInfo info;

        private GraphLink[] links;

        /// <summary>
        /// Sets both the default work area size and the starting shift size.
        /// </summary>
        private double maxLength;

        /// <summary>
        /// Created per run and shared by the random placement and the acceptance test.
        /// </summary>
        private Random random;

        private Graph graph;

        /// <summary>
        /// Bounds that every trial position must stay inside; also the reference for the boundary
        /// cost.
        /// </summary>
        private Rect workArea;

        #endregion // Private Members

        #region Methods

        /// <summary>
        /// Runs the whole layout without a progress callback.
        /// </summary>
        public bool Layout(IGraph graph, AnnealLayoutInfo info)
        {
            return Layout(graph, info, null);
        }

        /// <summary>
        /// Prepares a run by storing info and the callback, choosing the work area, placing the
        /// nodes, building the arrays and setting the shift size and temperature. Always returns
        /// true.
        /// </summary>
        public bool LayoutBetweenActions(IGraph graph, AnnealLayoutInfo info, LayoutProgress progress)
        {
            // Later code works on this wrapper's nodes and links; positions reach each node's
            // Node.Bounds only at the end of ShakeTheGraph.
            this.graph = new Graph(graph);

            this.info = info;
            this.progressHandler = progress;
            maxLength = Graph.GetMaxLength(graph);

            // Area where placements are made
            if (info.WorkArea != Rect.Empty)
                workArea = info.WorkArea;
            else
            {
                // Without an explicit work area, the size comes from Graph.GetLayoutSize using
                // maxLength, the aspect ratio and a fixed factor, and the area is anchored at the
                // origin.
                Size owa = Graph.GetLayoutSize(graph, maxLength, info.AspectRatio, 3.3f);
                workArea = new Rect(0, 0, owa.Width, owa.Height);
            }

            // Created without a seed, so repeated runs on the same graph generally give different
            // layouts.
            random = new Random();
            this.graph.PlaceRandomly(random, info.TargetedSize, workArea);

            // Progress is reported as (current, total) with a total of ShakeSteps + 2: 0 here,
            // step + 1 at each step change, and the total itself from GetStatistics.
            if (progressHandler != null)
                progressHandler(0, info.ShakeSteps + 2);

            CreateArrays();

            CoolDown();

            // Temperature is reset at every run; CoolDown sets only the shift values.
            temperature = info.InitialTemperature;

            return true;
        }

        /// <summary>
        /// Runs iterations iterFrom through iterTo inclusive. Each iteration visits every node and
        /// tries up to eight shifted positions, stopping at the first one accepted. cost is a
        /// running total: it starts from GetTotalCost and afterwards changes only by node-cost
        /// differences. At the end every node's bounds are copied to its Node.Bounds.
        /// </summary>
        public void ShakeTheGraph(int iterFrom, int iterTo)
        {
            double cost = GetTotalCost();
            // Step of the starting iteration, so a call that begins mid-run does not count its
            // first iteration as a step change. Example: StepCount 10 and iterFrom 35 give step 3.
            int step = iterFrom / info.StepCount;

            for (int i = iterFrom; i <= iterTo; i++)
            {
                // With a positive InitialTemperature and a positive CoolDownStep, temperature
                // stays positive, so this break fires only for other settings.
                if (temperature <= 0)
                    break;

                // Cost at the start of the pass, compared after the pass with the new cost to
                // detect balance.
                double oldCost = cost;

                for (int j = 0; j < graph.Nodes.Count; j++)
                {
                    // Node and old cost
                    GraphNode n0 = nodes[j];
                    // Every candidate is compared with the node's cost at its starting spot, not
                    // with the previous candidate.
                    double oldCost2 = GetNodeCost(n0);
                    // Kept so that a rejected trial can restore the node.
                    Rect oldPos = n0.bounds;

                    // k is cast to ShiftTo, so candidates are tried in enum order: Up, Down, Left,
                    // Right, UpLeft, DownRight, UpRight, DownLeft.
                    for (int k = 0; k < 8; k++)
                    {
                        // New position
                        Rect newPos = MakeShift(n0.bounds, (ShiftTo)k, false);

                        // Candidates that Interop.Contains does not report as inside workArea are
                        // skipped without being scored.
                        if (!Interop.Contains(workArea, newPos))
                            continue;

                        // The node is moved before scoring because GetNodeCost reads n0.bounds and
                        // the other nodes' bounds.
                        n0.bounds = newPos;

                        // New cost
                        double newCost2 = GetNodeCost(n0);
                        // dif is the running total with this node's old contribution replaced by
                        // the new one.
                        double dif = cost - oldCost2 + newCost2;

                        // cost - dif equals oldCost2 - newCost2, so a worse move passes with
                        // probability e^((old - new) / temperature). Example: old 10, new 12 and
                        // temperature 4 give e^-0.5, about 0.61. An equal cost gives e^0 = 1,
                        // which always exceeds NextDouble, so ties are always accepted.
                        if (newCost2 < oldCost2 || Math.Pow(Math.E, (cost - dif) / temperature) > random.NextDouble())
                        {
                            cost = dif;

                            // Accepted
                            break;                               // for next node
                        }

                        // Not accepted
                        n0.bounds = oldPos;
                    }
                }

                // When the cost after the pass is unchanged or has fallen by at most about 2
                // percent, it counts as balance and i jumps to the last iteration of the current
                // step. Example: with StepCount 10, i = 23 becomes 29, so the step change fires at
                // once. A pass that raised the cost gives ka above 1 and does not jump.
                double ka = cost / oldCost;
                if (ka >= 0.98 && ka <= 1.0)
                {
                    // reached balance
                    i += info.StepCount - i % info.StepCount - 1;  // The last step will be equal to StepCount-1
                }

                // Changes when i + 1 reaches a multiple of StepCount. Example: with StepCount 10,
                // i = 9 gives 1, which differs from step 0 and triggers cooling.
                int stepNumber = (i + 1) / info.StepCount;

                // Report progress

                if (stepNumber != step)
                {
                    step = stepNumber;

                    // Temperature and shift size shrink once per step change, not once per
                    // iteration.
                    CalculateVerticalStep();
                    CalculateHorizontalStep();

                    if (progressHandler != null)
                        progressHandler(step + 1, info.ShakeSteps + 2);
                }
            }

            // Copy new node positions to node objects: Put results into graph
            foreach (GraphNode gn0 in graph.Nodes)
                gn0.Node.Bounds = gn0.bounds;
        }

        /// <summary>
        /// Fills info.LayoutStatistics from the current node bounds when GetMoreStatistics is set,
        /// then reports completion.
        /// </summary>
        public void GetStatistics()
        {
            // Was statistics requested?

            if (info.GetMoreStatistics)
            {
                AnnealLayoutStatistics stats = new AnnealLayoutStatistics();

                // Comes from the parameterless overload, which is the pairwise overlap sum, not
                // the crossing-based per-node overload.
                stats.DistributionCost = GetDistributionCost();
                stats.BoundaryCost = GetBoundaryCost();
                stats.EdgeLengthsCost = GetLinkLengthsCost();
                stats.EdgeCrossingsCost = GetEdgeCrossingsCost();
                stats.NodeEdgeDistance = GetNodeEdgeDistance();
                stats.EdgeCrossingsFound = GetEdgeCrossingsFound();

                info.LayoutStatistics = stats;
            }

            // Reports current equal to total, whether or not statistics were gathered.
            if (progressHandler != null)
                progressHandler(info.ShakeSteps + 2, info.ShakeSteps + 2);
        }

        /// <summary>
        /// Full run in order: preparation, annealing, then statistics. Example: StepCount 10 and
        /// ShakeSteps 5 cover iterations 0 to 50, unless balance jumps skip some of them.
        /// </summary>
        public bool Layout(IGraph graph, AnnealLayoutInfo info, LayoutProgress progress)
        {
            if (!LayoutBetweenActions(graph, info, progress))
                return false;

            ShakeTheGraph(0, info.StepCount * info.ShakeSteps);

            GetStatistics();

            return true;
        }

        /// <summary>
        /// Returns the diagonal length of the box around all node bounds, or 0 when there are no
        /// nodes. Example: nodes spanning x 0 to 30 and y 0 to 40 give 50.
        /// </summary>
        private double AreaOfWork()
        {
            if (nodes.Length == 0)
                return 0.0;

            var n0 = nodes[0];

            Rect b0 = n0.bounds;

            double left = b0.X;
            double top = b0.Y;
            double right = b0.Right;
            double bottom = b0.Bottom;

            for (int i = 1; i < nodes.Length; i++)
            {
                b0 = nodes[i].bounds;

                if (left > b0.X)
                    left = b0.X;
                if (top > b0.Y)
                    top = b0.Y;
                if (right < b0.Right)
                    right = b0.Right;
                if (bottom < b0.Bottom)
                    bottom = b0.Bottom;
            }

            return GetDistanceSqrt(new Point(right, bottom), new Point(left, top));
        }

        /// <summary>
        /// After ShakeSteps decrements the whole starting shift has been taken off. Example:
        /// maxLength 10 and ShakeSteps 6 give a shift of 60 and a decrement of 10.
        /// </summary>
        private void CoolDown()
        {
            shiftSize = maxLength * 6;
            shiftDecrement = shiftSize / info.ShakeSteps;
        }

        /// <summary>
        /// Building linksShareNode takes links² comparisons; building nodeLinks takes nodes × links
        /// Contains calls.
        /// </summary>
        private void CreateArrays()
        {
            nodes = new GraphNode[graph.Nodes.Count];

            // Create array of GraphLinks
            links = new GraphLink[graph.Links.Count];

            for (int n = 0; n < graph.Nodes.Count; n++)
                nodes[n] = graph.Nodes[n];

            for (int l = 0; l < graph.Links.Count; l++)
                links[l] = graph.Links[l];

            // Create array of links that share a node
            linksShareNode = new bool[links.Length, links.Length];

            for (int k = 0; k < links.Length; k++)
            {
                GraphLink l0 = links[k];

                for (int l = 0; l < links.Length; l++)
                {
                    GraphLink l1 = links[l];

                    // True on the diagonal and whenever the two links have any endpoint in common,
                    // in either direction, so the matrix is symmetric.
                    linksShareNode[k, l] = k == l ||
                        l0.FromNode == l1.FromNode || l0.FromNode == l1.ToNode ||
                        l0.ToNode == l1.ToNode || l0.ToNode == l1.FromNode;
                }
            }

            // Create array of node to link incidence
            nodeLinks = new bool[nodes.Length, links.Length];
            for (int i = 0; i < nodes.Length; i++)
            {
                GraphNode gn0 = nodes[i];

                for (int l = 0; l < links.Length; l++)
                    nodeLinks[i, l] = gn0.Outgoing.Contains(links[l]) || gn0.Ingoing.Contains(links[l]);
            }
        }

        /// <summary>
        /// Returns oldrect moved by the current shift size in the given direction
        /// </summary>
        private Rect MakeShift(Rect oldrect, ShiftTo how, bool diagonally)
        {
            // With diagonally set, ai is -1 and every direction is reversed, so Up moves down;
            // ShakeTheGraph passes false.
            int ai = 1;                         // Shifting value

            if (diagonally)
                ai = -1;

            Rect r = Rect.Empty;

            switch (how)
            {
                case ShiftTo.Up:
                    // Up subtracts from Y, consistent with Rect's Top being Y and Bottom being Y
                    // plus Height.
                    r = new Rect(oldrect.X, oldrect.Y - ai * shiftSize, oldrect.Width, oldrect.Height);
                    break;
                case ShiftTo.Down:
                    r = new Rect(oldrect.X, oldrect.Y + ai * shiftSize, oldrect.Width, oldrect.Height);
                    break;
                case ShiftTo.Left:
                    r = new Rect(oldrect.X - ai * shiftSize, oldrect.Y, oldrect.Width, oldrect.Height);
                    break;
                case ShiftTo.Right:
                    r = new Rect(oldrect.X + ai * shiftSize, oldrect.Y, oldrect.Width, oldrect.Height);
                    break;
                case ShiftTo.UpLeft:
                    r = new Rect(oldrect.X - ai * shiftSize, oldrect.Y - ai * shiftSize, oldrect.Width, oldrect.Height);
                    break;
                case ShiftTo.UpRight:
                    r = new Rect(oldrect.X + ai * shiftSize, oldrect.Y - ai * shiftSize, oldrect.Width, oldrect.Height);
                    break;
                case ShiftTo.DownLeft:
                    r = new Rect(oldrect.X - ai * shiftSize, oldrect.Y + ai * shiftSize, oldrect.Width, oldrect.Height);
                    break;
                case ShiftTo.DownRight:
                    r = new Rect(oldrect.X + ai * shiftSize, oldrect.Y + ai * shiftSize, oldrect.Width, oldrect.Height);
                    break;
                // An unlisted value returns Rect.Empty.
                default:
                    break;
            }

            return r;
        }

        /// <summary>
        /// Squared distance between the link's two attachment points, each a node centre plus its
        /// port offset. Example: centres (0,0) and (10,0) with ports (2,0) and (-2,0) give 36.
        /// </summary>
        private double GetAngleDistance(GraphLink l)
        {
            Point p_from = l.FromNode.Center;

            p_from.X += l.FromPort.X;
            p_from.Y += l.FromPort.Y;

            Point p_to = l.ToNode.Center;

            p_to.X += l.ToPort.X;
            p_to.Y += l.ToPort.Y;

            return GetDistance(p_from, p_to);
        }

        /// <summary>
        /// Returns the squared distance between the centers of n0 and n1, less their squared combined size.
        /// </summary>
        private double GetPortDistance(GraphNode n0, GraphNode n1)
        {
            Point p0 = n0.Center;
            Point p1 = n1.Center;

            // Example: two 40 by 20 nodes have size 15 each, 30 combined, so centres 100 apart
            // give 10000 - 900 = 9100, and centres 20 apart give 0.
            double d = GetDistance(p0, p1);

            return Math.Max(0, d - Sqr(GetMaxSize(n0, n1)));
        }

        #region Point/Rect Extensions

        /// <summary>
        /// Returns the squared distance; GetDistanceSqrt takes its root.
        /// </summary>
        private static double GetDistance(Point p0, Point p1)
        {
            double fx = p0.X - p1.X;
            double fy = p0.Y - p1.Y;

            return fx * fx + fy * fy;
        }

        private static double GetDistanceSqrt(Point p0, Point p1)
        {
            return (double)Math.Sqrt(GetDistance(p0, p1));
        }

        private static double GetLinkLength(GraphLink l)
        {
            return GetDistanceSqrt(l.FromNode.Center, l.ToNode.Center);
        }

        /// <summary>
        /// True when p lies in the closed interval between a and b, in either order. Example: p 5,
        /// a 10, b 0 passes the first test; p equal to a or b passes the later ones.
        /// </summary>
        private static bool IsBetween(double p, double a, double b)
        {
            if ((a < p) == (p < b) || p == a)
                return true;

            return p == b;
        }

        /// <summary>
        /// True when the closed intervals [pa, pb] and [a, b] overlap, touching included: an end of
        /// either interval lies in the other.
        /// </summary>
        private static bool IsBetween(double pa, double pb, double a, double b)
        {
            if (IsBetween(pa, a, b))                                    // Is pa projected between a and b?
                return true;

            if (IsBetween(pb, a, b) || IsBetween(a, pa, pb))
                return true;

            return IsBetween(b, pa, pb);                                // Is b projected... ?
        }

        /// <summary>
        /// Smallest gap between any end of one interval and any end of the other. Example: 0–10
        /// against 25–40 gives 15.
        /// </summary>
        private static double GetMinDoubleDistance(double pa, double pb, double a, double b)
        {
            return Math.Min(Math.Min(Math.Abs(pa - a), Math.Abs(pa - b)), Math.Min(Math.Abs(pb - a), Math.Abs(pb - b)));
        }

        /// <summary>
        /// Returns the squared distance between b0 and b1, zero if they overlap
        /// </summary>
        private static double GetRectDistance(Rect b0, Rect b1)
        {
            bool horOverlap = IsBetween(b0.X, b0.Right, b1.X, b1.Right);
            bool verOverlap = IsBetween(b0.Y, b0.Bottom, b1.Y, b1.Bottom);

            if (horOverlap && verOverlap)
                return 0;

            // Only the X projections overlap, so only the vertical gap counts. Example: y ranges
            // 0–10 and 25–40 give 15, returned as 225.
            if (horOverlap)
            {
                double verDistance = GetMinDoubleDistance(b0.Y, b0.Bottom, b1.Y, b1.Bottom);
                return verDistance * verDistance;
            }

            if (verOverlap)
            {
                double horDistance = GetMinDoubleDistance(b0.X, b0.Right, b1.X, b1.Right);
                return horDistance * horDistance;
            }

            // Neither projection overlaps, so the squared distance between the nearest corners is
            // used.
            return GetMinDistanceSqrt(b0, b1);
        }

        /// <summary>
        /// Returns the squared minimum distance between the corners of b0 and b1
        /// </summary>
        private static double GetMinDistanceSqrt(Rect b0, Rect b1)
        {
            // Example: gaps of 3 and 4 give 25, with no square root taken.
            double horDistance = GetMinDoubleDistance(b0.X, b0.Right, b1.X, b1.Right);
            double verDistance = GetMinDoubleDistance(b0.Y, b0.Bottom, b1.Y, b1.Bottom);

            return horDistance * horDistance + verDistance * verDistance;
        }

        #endregion // Point/Rect Extensions

        /// <summary>
        /// Sums CostOverlap divided by the squared rect gap to each other node. Touching or
        /// overlapping rects have gap 0, floored to 0.00001, so each such pair adds CostOverlap ×
        /// 100000.
        /// </summary>
        private double GetOverlapCost(GraphNode n0)
        {
            double distanceRect = 0;

            for (int n = 0; n < nodes.Length; n++)
            {
                if (n0 == nodes[n])
                    continue;

                double d = GetRectDistance(nodes[n].bounds, n0.bounds);

                if (d < 0.00001)
                    d = 0.00001;

                distanceRect += info.CostOverlap / d;
            }

            return distanceRect;
        }

        /// <summary>
        /// CostBoundary times the inverse squared distances from the centre to the four work area
        /// sides, so the cost rises sharply near any side. A centre exactly on a side divides by
        /// zero, which in double arithmetic gives positive infinity.
        /// </summary>
        private double GetBoundaryCost(GraphNode n0)
        {
            Point nodePos = n0.Center;

            double left = nodePos.X - workArea.Left;
            double top = nodePos.Y - workArea.Top;
            double right = workArea.Right - nodePos.X;
            double bottom = workArea.Bottom - nodePos.Y;

            return info.CostBoundary * (1 / Sqr(right) + 1 / Sqr(left) + 1 / Sqr(top) + 1 / Sqr(bottom));
        }

        /// <summary>
        /// Each non-self link in Outgoing and Ingoing adds either its squared port-to-port distance
        /// or, with GetShorterLines, GetPortDistance on the centres. The sum is scaled by
        /// CostNodeLink.
        /// </summary>
        private double GetBalanceCost(GraphNode n0)
        {
            double sum = 0;

            foreach (GraphLink l in n0.Outgoing)
                if (l.FromNode != l.ToNode)
                {
                    if (!info.GetShorterLines)
                        sum += GetAngleDistance(l);
                    else
                        sum += GetPortDistance(l.FromNode, l.ToNode);
                }

            foreach (GraphLink l in n0.Ingoing)
                if (l.FromNode != l.ToNode)
                {
                    if (!info.GetShorterLines)
                        sum += GetAngleDistance(l);
                    else
                        sum += GetPortDistance(l.FromNode, l.ToNode);
                }

            return info.CostNodeLink * sum;
        }

        /// <summary>
        /// For each non-self link at the node, adds the number of links crossing it, then scales by
        /// CostEdgeCrossings.
        /// </summary>
        private double GetDistributionCost(GraphNode n0)
        {
            int sum = 0;

            foreach (GraphLink l in n0.Outgoing)
                if (l.FromNode != l.ToNode)
                    sum += GetNumberOfIntersections(l);

            foreach (GraphLink l in n0.Ingoing)
                if (l.FromNode != l.ToNode)
                    sum += GetNumberOfIntersections(l);

            return info.CostEdgeCrossings * sum;
        }

        /// <summary>
        /// Counts links whose centre-to-centre segment intersects l0's segment, as tested by
        /// Utilities.LinesIntersect. Links sharing any endpoint with l0, l0 itself included, are
        /// skipped.
        /// </summary>
        private int GetNumberOfIntersections(GraphLink l0)
        {
            int ret_value = 0;

            Point p0f = l0.FromNode.Center;
            Point p0t = l0.ToNode.Center;

            for (int l1_ = 0; l1_ < links.Length; l1_++)
            {
                GraphLink l1 = links[l1_];
                if (l0.FromNode == l1.FromNode || l0.FromNode == l1.ToNode ||
                    l0.ToNode == l1.FromNode || l0.ToNode == l1.ToNode)
                    continue;

                Point p1f = l1.FromNode.Center;
                Point p1t = l1.ToNode.Center;

                if (Utilities.LinesIntersect(p0f, p0t, p1f, p1t))
                {
                    ret_value++;
                }
            }

            return ret_value;
        }

        /// <summary>
        /// True when segment p1u–p2u touches r: either end lies in it, or the segment meets one of
        /// its four sides.
        /// </summary>
        private static bool IsPointInside(Rect r, Point p1u, Point p2u)
        {
            if (r.Contains(p1u))
                return true;

            if (r.Contains(p2u))
                return true;

            double left = r.Left;
            double top = r.Top;

            Point p1r = new Point(left, top);
            Point p2r = new Point(r.Right, r.Top);
            Point p3r = new Point(r.Right, r.Bottom);
            Point p4r = new Point(r.Left, r.Bottom);

            if (Utilities.LinesIntersect(p1r, p2r, p1u, p2u))
                return true;

            if (Utilities.LinesIntersect(p2r, p3r, p1u, p2u))
                return true;

            if (Utilities.LinesIntersect(p3r, p4r, p1u, p2u))
                return true;

            return Utilities.LinesIntersect(p4r, p1r, p1u, p2u);
        }

        /// <summary>
        /// Smallest squared distance from segment p1–p2 to any of r's four corners; points along
        /// r's sides between the corners are not measured.
        /// </summary>
        private static double DistanceRect(Point p1, Point p2, Rect r)
        {
            Point p0 = new Point(r.Left, r.Top);
            Point p1_ = new Point(r.Right, r.Top);
            Point p2_ = new Point(r.Right, r.Bottom);

            Point p3 = new Point(r.Left, r.Bottom);

            return Math.Min(Math.Min(DistanceLinePoint(p0, p1, p2), DistanceLinePoint(p1_, p1, p2)),
                Math.Min(DistanceLinePoint(p2_, p1, p2), DistanceLinePoint(p3, p1, p2)));
        }

        /// <summary>
        /// ShakeTheGraph compares this sum before and after each trial move of the node.
        /// </summary>
        private double GetNodeCost(GraphNode n0)
        {
            return GetOverlapCost(n0)
             + GetBoundaryCost(n0)
                + GetBalanceCost(n0)
                + GetDistributionCost(n0)
                + GetNodeEdgeCost(n0);
        }

        /// <summary>
        /// Whole-layout cost: pairwise overlap, boundary, link lengths and crossings counted once
        /// per pair. Unlike GetNodeCost it has no node-edge term.
        /// </summary>
        private double GetTotalCost()
        {
            return GetDistributionCost()
                + GetBoundaryCost()
                + GetLinkLengthsCost()
                + GetEdgeCrossingsCost();
        }

        /// <summary>
        /// Squared distance from p0 to segment p1–p2. The line is a·x + b·y + c = 0 with a = y1 -
        /// y2, b = x2 - x1 and c = x1·y2 - y1·x2.
        /// </summary>
        private static double DistanceLinePoint(Point p0, Point p1, Point p2)
        {
            double x1 = p1.X;
            double x2 = p2.X;
            double y1 = p1.Y;
            double y2 = p2.Y;

            double ret_value;

            double a = y1 - y2;
            double b = x2 - x1;
            double c = x1 * y2 - y1 * x2;

            const double accepterd_error = 0.00001;

            double aBS = a < 0 ? -a : a;

            double bBS = b < 0 ? -b : b;

            // When both ends are closer than the tolerance on each axis, the segment is treated as
            // the point p1.
            if (aBS < accepterd_error && bBS < accepterd_error)
                ret_value = GetDistance(p1, p0);
            else if (aBS < accepterd_error)
            {
                // a near zero means a horizontal segment: if p0 lies outside its X range the
                // nearer end is used, otherwise the squared vertical gap.
                if ((p0.X > x1 && p0.X > x2) || (p0.X < x1 && p0.X < x2))
                    ret_value = Math.Min(GetDistance(p1, p0), GetDistance(p2, p0));
                else
                    ret_value = Sqr(y1 - p0.Y);
            }
            else
            {
                // Foot of the perpendicular from p0: x holds its Y coordinate and y its X
                // coordinate, hence new Point(y, x). Example: p1 (0,0), p2 (0,10) and p0 (3,4)
                // give a -10, b 0, c 0, so x 4, y 0, foot (0,4) and a result of 9.
                double x = (a * a * p0.Y - a * b * p0.X - b * c) / (a * a + b * b);
                double y = (-c - b * x) / a;

                // The foot counts only inside both the X range and the Y range of the segment;
                // otherwise the nearer end is used.
                if ((y - x1) * (y - x2) <= 0)
                {
                    if ((x - y1) * (x - y2) <= 0)
                        ret_value = GetDistance(p0, new Point(y, x));
                    else
                        ret_value = Math.Min(GetDistance(p1, p0), GetDistance(p2, p0));
                }
                else
                    ret_value = Math.Min(GetDistance(p1, p0), GetDistance(p2, p0));
            }
            return ret_value;
        }

        private double GetNodeEdgeCost(GraphNode n0, GraphNode n1, GraphNode n2)
        {
            // Check for shortest distance between edge and node

            double d = info.CostNodeEdge;
            double t;

            double du = 0;
            // A link whose segment touches or crosses the node's rectangle is measured to the node
            // centre and pays the extra CostNodeEdgeInside. Otherwise the nearest rectangle corner
            // is used. Distances are squared, and a zero distance is raised to a small minimum.
            if (IsPointInside(n0.bounds, n1.Center, n2.Center))
            {
                t = DistanceLinePoint(n0.Center, n1.Center, n2.Center);
                du = info.CostNodeEdgeInside;
            }
            else
                t = DistanceRect(n1.Center, n2.Center, n0.bounds);

            if (t < 1e-5)
                t = 1e-5;

            // Example: CostNodeEdge 100 with the link 5 units from a corner and not touching the
            // node gives 100 / 25 = 4.
            return d / t + du;

        }

        /// <summary>
        /// Only links with neither end at n0 are summed, so a node pays nothing for its own links.
        /// </summary>
        private double GetNodeEdgeCost(GraphNode n0)
        {
            double sum = 0;

            for (int l = 0; l < links.Length; l++)
            {
                GraphLink l0 = links[l];

                if (l0.FromNode != n0 && l0.ToNode != n0)
                    sum += GetNodeEdgeCost(n0, l0.FromNode, l0.ToNode);
            }

            return sum;
        }

        /// <summary>
        /// Node-edge term summed over all nodes; feeds NodeEdgeDistance in the statistics.
        /// </summary>
        private double GetNodeEdgeDistance()
        {
            double sum = 0.0;

            for (int n = 0; n < nodes.Length; n++)
                sum += GetNodeEdgeCost(nodes[n]);

            return sum;
        }

        /// <summary>
        /// Returns the combined size of n0 and n1
        /// </summary>
        private static double GetMaxSize(GraphNode n0, GraphNode n1)
        {
            return GetMaxSize(n0) + GetMaxSize(n1);
        }

        private static double GetMaxSize(GraphNode n0)
        {
            var bounds = n0.bounds;
            // A quarter of width plus height, that is half the mean side. Example: 40 by 20 gives
            // 15.
            return (bounds.Width + bounds.Height) / 4;
        }

        /// <summary>
        /// Same inverse-square sum as the per-node overload, added over all nodes and scaled once
        /// by CostBoundary.
        /// </summary>
        private double GetBoundaryCost()
        {
            double sum = 0;
            for (int n = 0; n < nodes.Length; n++)
            {
                Point nodePos = nodes[n].Center;

                double left = nodePos.X - workArea.Left;
                double top = nodePos.Y - workArea.Top;
                double right = workArea.Right - nodePos.X;
                double bottom = workArea.Bottom - nodePos.Y;

                sum += 1 / Sqr(right) + 1 / Sqr(left) + 1 / Sqr(top) + 1 / Sqr(bottom);
            }

            return info.CostBoundary * sum;
        }

        /// <summary>
        /// Each unordered node pair is scored once, with the same 0.00001 floor as GetOverlapCost.
        /// Example: three nodes give three pairs.
        /// </summary>
        private double GetDistributionCost()
        {
            double sum = 0;
            for (int n = 0; n < nodes.Length; n++)
            {
                for (int m = n + 1; m < nodes.Length; m++)
                {
                    double d = GetRectDistance(nodes[n].bounds, nodes[m].bounds);

                    if (d < 0.00001)
                        d = 0.00001;

                    sum += info.CostOverlap / d;
                }
            }

            return sum;
        }

        /// <summary>
        /// A self-link has a centre distance of 0, so it adds nothing after the clamp at zero.
        /// </summary>
        private double GetLinkLengthsCost()
        {
            double sum = 0;

            for (int l = 0; l < links.Length; l++)
            {
                sum += GetPortDistance(links[l].FromNode, links[l].ToNode);
            }

            return info.CostNodeLink * sum;
        }

        private double GetEdgeCrossingsCost()
        {
            return info.CostEdgeCrossings * GetEdgeCrossingsFound();
        }

        /// <summary>
        /// Each unordered pair is tested once because l1 starts at l0 + 1, and pairs that
        /// linksShareNode marks are skipped. The loop bounds use the same count CreateArrays used
        /// to build links.
        /// </summary>
        private int GetEdgeCrossingsFound()
        {
            int ret_value = 0;

            for (int l0 = 0; l0 < graph.Links.Count; l0++)
            {
                GraphLink gl0 = links[l0];
                GraphNode from = gl0.FromNode;
                GraphNode to = gl0.ToNode;

                for (int l1 = l0 + 1; l1 < graph.Links.Count; l1++)
                {
                    if (linksShareNode[l0, l1])                      // Do the links share a node?
                        continue;

                    GraphLink gl1 = links[l1];

                    GraphNode from1 = gl1.FromNode;
                    GraphNode to1 = gl1.ToNode;

                    // Find if the lines formed by direct from-to connections intersect

                    if (Utilities.LinesIntersect(from.Center, to.Center, from1.Center, to1.Center))
                    {
                        ret_value++;
                    }
                }
            }

            return ret_value;
        }

        private void CalculateVerticalStep()
        {
            // Cooling is geometric and stops once temperature is 0.5 or below. Example: 10 with
            // CoolDownStep 0.9 becomes 9, then 8.1, and so on.
            if (temperature > 0.5)
                temperature *= info.CoolDownStep;
        }

        // Call this on once per step
        private void CalculateHorizontalStep()
        {
            // Linear, and left unchanged once shiftSize is 0.5 or below.
            if (shiftSize > 0.5)
                shiftSize -= shiftDecrement;
        }

        private static double Sqr(double a)
        {
            return a * a;
        }

        #endregion // Methods

        /// <summary>
        /// Listed as opposite pairs: Up and Down, Left and Right, UpLeft and DownRight, UpRight and
        /// DownLeft.
        /// </summary>
        private enum ShiftTo
        {
            Up = 0,
            Down = 1,
            Left = 2,
            Right = 3,
            UpLeft = 4,
            DownRight = 5,
            UpRight = 6,
            DownLeft = 7
        }
    }
}
