/// -- CascadeLayout.cs
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Lays out a graph in two grid passes and then routes every link it can as a four-point
    /// orthogonal polyline. The graph is copied into a graph-library graph and placed on a
    /// DrawingGrid, and node positions are copied back. Each node's incident links are then split
    /// into two sides and ranked, the grid space is refined and positions are copied back again,
    /// and the ranks decide where each link leaves and enters its nodes.
    /// </summary>
    internal class CascadeLayout
    {
        private CascadeLayoutStatistics stats;
        private IGraph graph;
        private CascadeLayoutInfo settings;
        private IxvoTran.Graphs.Graph source;
        /// <summary>
        /// Maps library vertices and edges back to the caller's nodes and links; both maps are
        /// filled by CreateGraphLibGraph and read in every later step.
        /// </summary>
        private Dictionary<Vertex, INode> vertexToNode;
        private Dictionary<IxvoTran.Graphs.Edge, ILink> edgeToLink;
        /// <summary>
        /// For a link, its rank among the links on its first endpoint's far side (below in
        /// left-to-right mode, right in top-to-bottom mode); the routing pass reads it at that
        /// endpoint.
        /// </summary>
        private Dictionary<ILink, int> firstEnumerator;
        /// <summary>
        /// For a link, its rank among the links on the near side (above or left) of its other
        /// endpoint; a link with no entry here is not rerouted.
        /// </summary>
        private Dictionary<ILink, int> lastEnumerator;
        /// <summary>
        /// Per node, how many incident links go to the near side (above or left); outgoingLinks
        /// holds the far-side count, and both are used as n in the spacing formulas.
        /// </summary>
        private Dictionary<INode, int> ingoingLinks;
        private Dictionary<INode, int> outgoingLinks;

        public bool Apply(IGraph graph, CascadeLayoutInfo settings)
        {
            return Apply(graph, settings, null);
        }

        /// <summary>
        /// Every step reads the fields set at the start, so they are all rebuilt on each call and
        /// results from an earlier graph cannot leak in. In the shown code it returns true on every
        /// path.
        /// </summary>
        public bool Apply(IGraph graph, CascadeLayoutInfo settings, LayoutProgress progress)
        {
            this.graph = graph;
            this.settings = settings;

            stats = new CascadeLayoutStatistics();

            firstEnumerator = new Dictionary<ILink, int>();
            lastEnumerator = new Dictionary<ILink, int>();
            ingoingLinks = new Dictionary<INode, int>();
            outgoingLinks = new Dictionary<INode, int>();

            vertexToNode = new Dictionary<Vertex, INode>();
            edgeToLink = new Dictionary<IxvoTran.Graphs.Edge, ILink>();
            this.source = GraphLibUtilities.CreateGraphLibGraph(graph, vertexToNode, edgeToLink);

            // The second argument is true only for Top2Bottom; every other orientation passes
            // false.
            GridDrawing drawing = new GridDrawing(source, settings.LayoutOrientation == Orientation.Top2Bottom, false);

            DrawingGrid grid = new DrawingGrid(source, drawing.VertexPoints);

            // Cells are sized from each node's Bounds through NodeSize, with NodeSpacing as the
            // gap in both directions.
            grid.SetCellDimensions(new VertexSizeFunction(NodeSize), (float)settings.NodeSpacing, (float)settings.NodeSpacing);

            foreach (Vertex node in source.Vertices)
            {
                INode v = vertexToNode[node];
                Point p = grid.VertexPoints[node];
                PointF d = grid.GetPosition(p);
                // The grid Y coordinate is negated when it is copied into the node position.
                v.Position = new Windows.Foundation.Point(d.X, -d.Y);
            }

            // Only Left2Right takes the first branch, and any other orientation value gets
            // top-to-bottom ordering. Ordering must run after the first positioning pass because
            // it compares node bounds and positions.
            if (settings.LayoutOrientation == Orientation.Left2Right)
                OrderNodesLeftToRight();
            else OrderNodesTopToBottom();

            // After RefineSpace the cell sizes are set again and the positions are copied again,
            // so routing uses the refined coordinates.
            grid.RefineSpace();

            grid.SetCellDimensions(new VertexSizeFunction(NodeSize), (float)settings.NodeSpacing, (float)settings.NodeSpacing);

            foreach (Vertex node in source.Vertices)
            {
                INode v = vertexToNode[node];
                Point p = grid.VertexPoints[node];
                PointF d = grid.GetPosition(p);
                v.Position = new Windows.Foundation.Point(d.X, -d.Y);
            }

            // Routing reads lastEnumerator, firstEnumerator and the side counts, so it must follow
            // the ordering pass for the same orientation.
            if (settings.LayoutOrientation == Orientation.Left2Right)
                ApplyDiagramLayoutLeftToRight();
            else ApplyDiagramLayoutTopToBottom();

            PopulateStatistics(drawing);
            return true;
        }

        /// <summary>
        /// Every incident link, incoming or outgoing, is sorted by where its other node sits. It
        /// goes to the near group if that node's vertical center is strictly above this node's
        /// center, and to the far group otherwise. For a link from A above to B below, A files it
        /// as far (firstEnumerator) and B as near (lastEnumerator). If both centers are equal, both
        /// ends file it as far, so it never gets a lastEnumerator entry.
        /// </summary>
        private void OrderNodesLeftToRight()
        {
            foreach (INode node in graph.Nodes)
            {
                List<ILink> ingoing = new List<ILink>();
                List<ILink> outgoing = new List<ILink>();
                foreach (ILink link in node.OutgoingLinks)
                {
                    INode otherNode = link.GetOtherNode(node);
                    // The centers are rounded to two decimals first, so centers differing by under
                    // about 0.005 count as equal and the link lands in the far group.
                    if (Math.Round(otherNode.Bounds.Y + otherNode.Bounds.Height / 2, 2) < Math.Round(node.Bounds.Y + node.Bounds.Height / 2, 2))
                        ingoing.Add(link);
                    else outgoing.Add(link);
                }
                foreach (ILink link in node.IncomingLinks)
                {
                    INode otherNode = link.GetOtherNode(node);
                    if (Math.Round(otherNode.Bounds.Y + otherNode.Bounds.Height / 2, 2) < Math.Round(node.Bounds.Y + node.Bounds.Height / 2, 2))
                        ingoing.Add(link);
                    else outgoing.Add(link);
                }
                ingoingLinks[node] = ingoing.Count;
                outgoingLinks[node] = outgoing.Count;

                // Near links are sorted by the angle from this node to the other node and then
                // reversed. Far links are sorted by the angle from the other node to this node.
                // The resulting list index becomes the link's rank.
                var comparer = new NodeOrderComparer(node);
                ingoing.Sort(comparer);
                var comparer2 = new NodeOrderComparer2(node);
                outgoing.Sort(comparer2);
                ingoing.Reverse();

                for (int i = 0; i < ingoing.Count; i++)
                    lastEnumerator[ingoing[i]] = i;

                for (int i = 0; i < outgoing.Count; i++)
                    firstEnumerator[outgoing[i]] = i;
            }
        }

        /// <summary>
        /// Mirrors the left-to-right pass using horizontal centers. Links to nodes strictly left go
        /// to ltr (counted in ingoingLinks, ranked in lastEnumerator) and all others go to rtl.
        /// Here the far-side list is the one reversed after sorting.
        /// </summary>
        private void OrderNodesTopToBottom()
        {
            foreach (INode node in graph.Nodes)
            {
                List<ILink> ltr = new List<ILink>();
                List<ILink> rtl = new List<ILink>();
                foreach (ILink link in node.OutgoingLinks)
                {
                    INode otherNode = link.GetOtherNode(node);
                    if (Math.Round(otherNode.Bounds.X + otherNode.Bounds.Width / 2, 2) < Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2))
                        ltr.Add(link);
                    else rtl.Add(link);
                }
                foreach (ILink link in node.IncomingLinks)
                {
                    INode otherNode = link.GetOtherNode(node);
                    if (Math.Round(otherNode.Bounds.X + otherNode.Bounds.Width / 2, 2) < Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2))
                        ltr.Add(link);
                    else rtl.Add(link);
                }
                ingoingLinks[node] = ltr.Count;
                outgoingLinks[node] = rtl.Count;

                var comparer = new NodeOrderComparer(node);
                ltr.Sort(comparer);
                var comparer2 = new NodeOrderComparer2(node);
                rtl.Sort(comparer2);
                rtl.Reverse();

                for (int i = 0; i < ltr.Count; i++)
                    lastEnumerator[ltr[i]] = i;

                for (int i = 0; i < rtl.Count; i++)
                    firstEnumerator[rtl[i]] = i;
            }
        }

        /// <summary>
        /// Each link runs down from the upper node's bottom edge, across at height y, and down into
        /// the lower node's top edge. Attach points spread evenly over the width: rank k of n sits
        /// at X + (k+1)*W/(n+1), so with W=90 and n=2 the points are X+30 and X+60.
        /// </summary>
        private void ApplyDiagramLayoutLeftToRight()
        {
            foreach (ILink link in graph.Links)
            {
                // A link needs both ranks to be routed; links without them keep whatever points
                // they already had.
                if (!lastEnumerator.ContainsKey(link))
                    continue;

                if (!firstEnumerator.ContainsKey(link))
                    continue;

                List<Windows.Foundation.Point> points = new List<Windows.Foundation.Point>();
                Windows.Foundation.Rect ODR = link.Origin.Bounds;

                double originCenter = Math.Round(ODR.Y + ODR.Height / 2, 2);
                double destinationCenter = Math.Round(link.Destination.Bounds.Y + link.Destination.Bounds.Height / 2, 2);
                var north = originCenter < destinationCenter ? link.Origin : link.Destination;
                var south = originCenter < destinationCenter ? link.Destination : link.Origin;

                double xN = north.Bounds.X + (firstEnumerator[link] + 1) * north.Bounds.Width / (outgoingLinks[north] + 1);
                double xS = south.Bounds.X + (lastEnumerator[link] + 1) * south.Bounds.Width / (ingoingLinks[south] + 1);
                // The crossing height is Bottom + (1 + n - |(n-1)/2 - k|) * LinkSpacing. For n=3
                // the ranks 0, 1 and 2 give 3, 4 and 3 steps, which with the default 3.78 is
                // 11.34, 15.12 and 11.34 below the node. Middle links therefore cross lowest.
                double y = north.Bounds.Bottom + (1 + outgoingLinks[north] - Math.Abs((outgoingLinks[north] - 1) / 2.0 - firstEnumerator[link])) * settings.LinkSpacing;

                points.Add(new Windows.Foundation.Point(xN, north.Bounds.Bottom));
                points.Add(new Windows.Foundation.Point(xN, y));
                points.Add(new Windows.Foundation.Point(xS, y));
                points.Add(new Windows.Foundation.Point(xS, south.Bounds.Top));

                // The points are built from north to south and reversed when north is the
                // destination, so the list always runs from Origin to Destination.
                if (link.Destination == north)
                    points.Reverse();

                link.SetPoints(points);
            }
        }

        /// <summary>
        /// Each link leaves the left node's right edge at yL, runs vertically at x, and enters the
        /// right node's left edge at yR. x sits (1 + m - |(m-1)/2 - j|) * LinkSpacing left of the
        /// right node, where m is that node's near-side count and j is the link's rank there. For
        /// m=3 the ranks 0, 1 and 2 sit 3, 4 and 3 steps away.
        /// </summary>
        private void ApplyDiagramLayoutTopToBottom()
        {
            foreach (ILink link in graph.Links)
            {
                if (!lastEnumerator.ContainsKey(link))
                    continue;

                if (!firstEnumerator.ContainsKey(link))
                    continue;

                List<Windows.Foundation.Point> points = new List<Windows.Foundation.Point>();
                Windows.Foundation.Rect ODR = link.Origin.Bounds;

                double originCenter = Math.Round(ODR.X + ODR.Width / 2, 2);
                double destinationCenter = Math.Round(link.Destination.Bounds.X + link.Destination.Bounds.Width / 2, 2);
                var left = originCenter < destinationCenter ? link.Origin : link.Destination;
                var right = originCenter < destinationCenter ? link.Destination : link.Origin;

                double yL = left.Bounds.Y + (firstEnumerator[link] + 1) * left.Bounds.Height / (outgoingLinks[left] + 1);
                double yR = right.Bounds.Y + (lastEnumerator[link] + 1) * right.Bounds.Height / (ingoingLinks[right] + 1);
                double x = right.Bounds.X - (1 + ingoingLinks[right] - Math.Abs((ingoingLinks[right] - 1) / 2.0 - lastEnumerator[link])) * settings.LinkSpacing;

                points.Add(new Windows.Foundation.Point(left.Bounds.Right, yL));
                points.Add(new Windows.Foundation.Point(x, yL));
                points.Add(new Windows.Foundation.Point(x, yR));
                points.Add(new Windows.Foundation.Point(right.Bounds.Left, yR));

                // The list is reversed when the destination is the left node, so it still runs
                // from Origin to Destination.
                if (link.Destination == left)
                    points.Reverse();

                link.SetPoints(points);
            }
        }

        /// <summary>
        /// Every edge key in the drawing's NonplanarReplacement map adds its link to CrossedLinks.
        /// The edgeToLink lookup throws KeyNotFoundException for a key it does not map.
        /// </summary>
        private void PopulateStatistics(GridDrawing gridDrawing)
        {
            foreach (IxvoTran.Graphs.Edge edge in gridDrawing.NonplanarReplacement.Keys)
            {
                stats.CrossedLinks.Add(edgeToLink[edge]);
            }
        }

        /// <summary>
        /// Passed as the VertexSizeFunction so grid cells match each node's current Bounds width
        /// and height, narrowed to float.
        /// </summary>
        private IxvoTran.Graphs.Size NodeSize(Vertex node)
        {
            Windows.Foundation.Rect rc = vertexToNode[node].Bounds;
            return new IxvoTran.Graphs.Size((float)rc.Width, (float)rc.Height);
        }

        /// <summary>
        /// Null until the first Apply call, and replaced by a new instance on every call.
        /// </summary>
        public CascadeLayoutStatistics Statistics
        {
            get { return stats; }
        }

        /// <summary>
        /// Orders links by the angle of the vector from the fixed node's Position to the other
        /// endpoint's Position. Equal angles compare as 0.
        /// </summary>
        private class NodeOrderComparer : IComparer<ILink>
        {
            private INode node;

            public NodeOrderComparer(INode node)
            {
                this.node = node;
            }

            public int Compare(ILink x, ILink y)
            {
                INode o1 = x.GetOtherNode(node);
         
                INode o2 = y.GetOtherNode(node);

                var p0 = node.Position;
                var p1 = o1.Position;
                var p2 = o2.Position;

                double angle1 = 0;
                double angle2 = 0;
                double length1 = 0;
                double length2 = 0;

                NodeOrderComparer.CalcPosition(p0, p1, ref angle1, ref length1);
                NodeOrderComparer.CalcPosition(p0, p2, ref angle2, ref length2);

                return angle1.CompareTo(angle2);
            }

            /// <summary>
            /// Gives angle in degrees: atan(-cy/cx) with the Y difference negated, plus 180 when
            /// cx&lt;0, so results lie in (-90, 270]. For example, cx=10 and cy=10 give -45, and
            /// cx=-10 and cy=0 give 180. When cx is 0 the division yields an infinity and atan
            /// gives ±90. Identical points give an angle and length of 0.
            /// </summary>
            public static void CalcPosition(Windows.Foundation.Point p1, Windows.Foundation.Point p2, ref double angle, ref double length)
            {
                if (p1 == p2)
                {
                    angle = 0;
                    length = 0;
                    return;
                }

                double cx = p2.X - p1.X;
                double cy = p2.Y - p1.Y;
                length = Math.Sqrt(Math.Pow(cx, 2) + Math.Pow(cy, 2));

                angle = Math.Atan(-cy / cx) * 180 / Math.PI;

                if (cx < 0)
                    angle = angle + 180;
            }
        }

        /// <summary>
        /// Same as NodeOrderComparer, but it measures the vector from the other endpoint back to
        /// the fixed node, which turns each angle by 180 degrees within the same range.
        /// </summary>
        private class NodeOrderComparer2 : IComparer<ILink>
        {
            private INode node;

            public NodeOrderComparer2(INode node)
            {
                this.node = node;
            }

            public int Compare(ILink x, ILink y)
            {
                INode o1 = x.GetOtherNode(node);

                INode o2 = y.GetOtherNode(node);

                var p0 = node.Position;
                var p1 = o1.Position;
                var p2 = o2.Position;

                double angle1 = 0;
                double angle2 = 0;
                double length1 = 0;
                double length2 = 0;

                NodeOrderComparer.CalcPosition(p1, p0, ref angle1, ref length1);
                NodeOrderComparer.CalcPosition(p2, p0, ref angle2, ref length2);

                return angle1.CompareTo(angle2);
            }
        }
    }
}
