using System.Collections.Generic;
using System.Collections;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Graphs.Layered;
using Point = System.Windows.Point;
using Size = IxvoTran.Graphs.Size;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Arranges a IxvoTran.Diagramming graph using the Cascade layout algorithm.
	/// </summary>
	[Access(AccessType.Public)]
	internal class CascadeLayout
	{
        private CascadeLayoutStatistics statistics;
        private IGraph igraph;
        private CascadeLayoutInfo info;
        IxvoTran.Graphs.Graph graph;
        Dictionary<IxvoTran.Graphs.Vertex, INode> graphToDiagMapNodes;
        Dictionary<IxvoTran.Graphs.Edge, ILink> graphToDiagMapLinks;
        Dictionary<ILink, int> topX;
        Dictionary<ILink, int> bottomX;
        Dictionary<INode, int> topL;
        Dictionary<INode, int> bottomL;

        /// <summary>
        /// Initializes a new cascade layout.
        /// </summary>
		public CascadeLayout()
		{ }

        /// <summary>
        /// Arranges the diagram nodes using the Cascade method.
        /// </summary>
        /// <param name="graph">The diagram's IGraph interface</param>
        /// <param name="info">Information about the new arrangement</param>
        public bool Arrange(
            IGraph graph, 
            CascadeLayoutInfo info )
        {
            // Runs without progress notifications.
            return Arrange(graph, info, null);
        }

        /// <summary>
        /// Arranges the diagram nodes using the Cascade method.
        /// </summary>
        /// <param name="igraph">The graph interface of the diagram.</param>
        /// <param name="info">Information about the new arrangement</param>
        /// <param name="progress">Provides notifications about the execution of the method.</param>
        public bool Arrange(
            IGraph igraph,                  
            CascadeLayoutInfo info,
            LayoutProgress progress )
        {
            this.igraph = igraph;
            this.info = info;

            // Every cache is recreated on each call, so results from a previously arranged graph
            // never leak into this one.
            statistics = new CascadeLayoutStatistics();
            topX = new Dictionary<ILink, int>();
            bottomX = new Dictionary<ILink, int>();
            topL = new Dictionary<INode, int>();
            bottomL = new Dictionary<INode, int>();

            graphToDiagMapNodes = new Dictionary<IxvoTran.Graphs.Vertex, INode>();
            graphToDiagMapLinks = new Dictionary<IxvoTran.Graphs.Edge, ILink>();
            // The two dictionaries are filled by GraphFromIGraph and are the only way back from
            // graph vertices and edges to diagram items.
            graph = GraphLibUtilities.GraphFromIGraph(
                igraph, graphToDiagMapNodes, graphToDiagMapLinks );

            /// x-coordinates are less significant than y-coordinates
            /// so if the visualization is horizontal, it's better to
            /// invert the disposition of the nodes in the grid
            IxvoTran.Graphs.GridDrawing drawing = 
                new IxvoTran.Graphs.GridDrawing(graph,
                    info.Orientation == Orientation.Horizontal, false);
            // The grid is seeded with the vertex points chosen by the drawing. For horizontal
            // orientation those points were produced with rows and columns exchanged.
            IxvoTran.Graphs.DrawingGrid grid =
                new IxvoTran.Graphs.DrawingGrid(graph, drawing.VertexPoints);

            /// The drawing grid needs to know the size of the diagram nodes
            /// so it could properly compute location of the nodes and routing
            /// of the links.
            grid.SetCellDimensions(
                new VertexSizeFunction(VertexSize),
                (float)info.Padding,
                (float)info.Padding );

            /// finally, set the initial positions of the diagram nodes
            /// inside the drawing grid
            foreach (IxvoTran.Graphs.Vertex vertex in graph.Vertices)
            {
                INode node = graphToDiagMapNodes[vertex];
                IxvoTran.Graphs.Point p = grid.VertexPoints[vertex];
                IxvoTran.Graphs.PointF pos = grid.GetPosition(p);
                // The grid's Y axis is flipped when positions are assigned, so grid Y is negated
                // for the diagram.
                node.Center = new Point(pos.X, -pos.Y);
            }

            /// cache link routes:
            /// we have calculated the cascade layout positions
            /// of the nodes in the grid, now we have to reroute
            /// the diagram links from node to node.
            if (info.Orientation == Orientation.Vertical)
                CacheLinkVRoutes();
            else CacheLinkHRoutes();

            /// further improve the visual appearance of the diagram
            /// by reducing the excessive empty space in the grid cells.
            grid.RefineSpace();

            /// update nodes positions after the grid is shrinked
            grid.SetCellDimensions(
                new VertexSizeFunction(VertexSize),
                (float)info.Padding,
                (float)info.Padding );

            /// update node positions
            foreach (IxvoTran.Graphs.Vertex vertex in graph.Vertices)
            {
                INode node = graphToDiagMapNodes[vertex];
                IxvoTran.Graphs.Point p = grid.VertexPoints[vertex];
                IxvoTran.Graphs.PointF pos = grid.GetPosition(p);
                node.Center = new Point(pos.X, -pos.Y);
            }

            /// finally, route the links using the cached routes
            if (info.Orientation == Orientation.Vertical)
                RouteLinksVertically();
            else RouteLinksHorizontally();

            RegisterNonplanarLinks(
                drawing
                );

            // Always reports success. Nonplanar links are only recorded in Statistics.
            return true;
        }

        /// <summary>
        /// Cache the routes of the links for vertical layout.
        /// </summary>
        /// <remarks>
        /// Every diagram node is assigned two orderings:
        ///  * the X order of the links going to the top
        ///  * the X order of the links going to the bottom 
        /// </remarks>
        void CacheLinkVRoutes()
        {
            foreach (INode node in igraph.Nodes)
            {
                List<ILink> topLinks = new List<ILink>();
                List<ILink> bottomLinks = new List<ILink>();

                foreach (ILink link in node.InLinks)
                {
                    ILink ilink = link as ILink;

                    INode otherNode = ilink.GetOppositeNode(node);
                    // Compares vertical centers rounded to two decimals, so float noise does not
                    // split nodes in the same row. Opposite nodes whose centers tie go to
                    // bottomLinks.
                    if (System.Math.Round(otherNode.Bounds.Y + 
                        otherNode.Bounds.Height / 2f, 2) < 
                        System.Math.Round(node.Bounds.Y + 
                        node.Bounds.Height / 2f, 2))
                        topLinks.Add(ilink);
                    else
                        bottomLinks.Add(ilink);
                }

                foreach (ILink link in node.OutLinks)
                {
                    ILink ilink = link as ILink;
                    INode otherNode = ilink.GetOppositeNode(node);
                    if (System.Math.Round(otherNode.Bounds.Y + 
                        otherNode.Bounds.Height / 2f, 2) < 
                        System.Math.Round(node.Bounds.Y + 
                        node.Bounds.Height / 2f, 2))
                        topLinks.Add(ilink);
                    else
                        bottomLinks.Add(ilink);
                }

                /// remember number of top and bottom links for this node
                topL[node] = topLinks.Count;
                // These counts are the divisors in the routing step. A node with no links on one
                // side stores 0, and that divides by 1 there, never by zero.
                bottomL[node] = bottomLinks.Count;

                NodeOrderComparer orderer1 = new NodeOrderComparer(node);
                topLinks.Sort(orderer1);

                NodeOrderComparer2 orderer2 = new NodeOrderComparer2(node);
                bottomLinks.Sort(orderer2);

                // After this reversal a node's top links run from the largest angle to the
                // smallest, so slot 0 goes to the link whose opposite node lies at the largest
                // angle.
                topLinks.Reverse();

                /// cache bottom and top X's for links
                for (int i = 0; i < topLinks.Count; i++)
                    bottomX[topLinks[i]] = i;
                for (int i = 0; i < bottomLinks.Count; i++)
                    topX[bottomLinks[i]] = i;
            }
        }

        /// <summary>
        /// Cache the routes of the links for horizontal layout.
        /// </summary>
        void CacheLinkHRoutes()
        {
            foreach (INode node in igraph.Nodes)
            {
                List<ILink> rightLinks = new List<ILink>();
                List<ILink> leftLinks = new List<ILink>();

                foreach (ILink link in node.InLinks)
                {
                    ILink ilink = link as ILink;

                    INode otherNode = link.GetOppositeNode(node);
                    // In horizontal mode rightLinks holds the links whose opposite node has the
                    // smaller center X. These names are kept as they are and reuse the
                    // topL/bottomL and topX/bottomX maps.
                    if (System.Math.Round(otherNode.Bounds.X +
                        otherNode.Bounds.Width / 2f, 2) <
                        System.Math.Round(node.Bounds.X +
                        node.Bounds.Width / 2f, 2))
                        rightLinks.Add(ilink);
                    else
                        leftLinks.Add(ilink);
                }

                foreach (ILink link in node.OutLinks)
                {
                    ILink ilink = link as ILink;

                    INode otherNode = ilink.GetOppositeNode(node);
                    if (System.Math.Round(otherNode.Bounds.X +
                        otherNode.Bounds.Width / 2f, 2) <
                        System.Math.Round(node.Bounds.X +
                        node.Bounds.Width / 2f, 2))
                        rightLinks.Add(ilink);
                    else
                        leftLinks.Add(ilink);
                }

                /// remember number of right and left links for this node
                topL[node] = rightLinks.Count;
                bottomL[node] = leftLinks.Count;

                NodeOrderComparer orderer1 = new NodeOrderComparer(node);
                rightLinks.Sort(orderer1);

                NodeOrderComparer2 orderer2 = new NodeOrderComparer2(node);
                leftLinks.Sort(orderer2);

                // Here it is leftLinks that is reversed, the mirror of the vertical case.
                leftLinks.Reverse();

                /// cache top and bottom Y's for links
                for (int i = 0; i < rightLinks.Count; i++)
                    bottomX[rightLinks[i]] = i;
                for (int i = 0; i < leftLinks.Count; i++)
                    topX[leftLinks[i]] = i;
            }
        }

        /// <summary>
        /// Uses the cached vertical routes to route the links.
        /// </summary>
        void RouteLinksVertically()
        {
            foreach (ILink link in igraph.Links)
            {
                /// check if both link nodes have been entered in
                /// the cache
                if (!bottomX.ContainsKey(link) || !topX.ContainsKey(link))
                    continue;

                List<Point> points = new List<Point>();

                /// first assign the topNode and bottom node
                double originCenter = System.Math.Round(link.Origin.Bounds.Y + link.Origin.Bounds.Height / 2f, 2);
                double destinationCenter = System.Math.Round(link.Destination.Bounds.Y + link.Destination.Bounds.Height / 2f, 2);
                INode topNode = originCenter < destinationCenter ?
                    link.Origin : link.Destination;
                INode bottomNode = originCenter < destinationCenter ?
                    link.Destination : link.Origin;

                /// calculate the x coordinates for the start and finish points
                double x0 = topNode.Bounds.X +
                    (topX[link] + 1) * topNode.Bounds.Width / (bottomL[topNode] + 1);
                double x1 = bottomNode.Bounds.X +
                    (bottomX[link] + 1) * bottomNode.Bounds.Width / (topL[bottomNode] + 1);

                /// calculate the y coordinate for the middle horizontal line
                double middleY = topNode.Bounds.Bottom +
                    (1 + bottomL[topNode] -
                    System.Math.Abs((bottomL[topNode] - 1) / 2d - topX[link]))
                    * info.UnitsPerMillimeter;

                /// generate the link routes
                points.Add(new Point(x0, topNode.Bounds.Bottom));
                points.Add(new Point(x0, middleY));
                points.Add(new Point(x1, middleY));
                points.Add(new Point(x1, bottomNode.Bounds.Top));

                /// make the origin to destination direction of the link
                if (link.Destination == topNode)
                    points.Reverse();

                /// apply the points to the link
                link.SetPoints(points);
            }
        }

        /// <summary>
        /// Uses the cached horizontal link routes to calculate the 
        /// shape of the links in the diagram.
        /// </summary>
        void RouteLinksHorizontally()
        {
            foreach (ILink link in igraph.Links)
            {
                /// check if both link nodes have been entered in
                /// the cache
                if (!bottomX.ContainsKey(link) || !topX.ContainsKey(link))
                    continue;

                List<Point> points = new List<Point>();

                /// first assign the rightNode and leftNode node
                double originCenter = System.Math.Round(link.Origin.Bounds.X + link.Origin.Bounds.Width / 2f, 2);
                double destinationCenter = System.Math.Round(link.Destination.Bounds.X + link.Destination.Bounds.Width / 2f, 2);
                INode rightNode = originCenter < destinationCenter ?
                    link.Origin : link.Destination;
                INode leftNode = originCenter < destinationCenter ?
                    link.Destination : link.Origin;

                /// calculate the y coordinates for the start and finish points
                double y0 = rightNode.Bounds.Y
                    + (topX[link] + 1) * rightNode.Bounds.Height / 
                    (bottomL[rightNode] + 1);
                double y1 = leftNode.Bounds.Y
                    + (bottomX[link] + 1) * leftNode.Bounds.Height / 
                    (topL[leftNode] + 1);

                /// calculate the middle vertical line
                double middleX = leftNode.Bounds.X -
                    (1 + topL[leftNode] -
                    System.Math.Abs((topL[leftNode] - 1) / 2d - bottomX[link]))
                    * info.UnitsPerMillimeter;

                /// generate the link routes
                points.Add(new Point(rightNode.Bounds.Right, y0));
                points.Add(new Point(middleX, y0));
                points.Add(new Point(middleX, y1));
                points.Add(new Point(leftNode.Bounds.Left, y1));

                /// make the origin to destination direction of the link
                if (link.Destination == rightNode)
                    points.Reverse();

                /// apply the points to the link
                link.SetPoints(points);
            }
        }

        /// <summary>
        /// This comparer is used to order the links around the node.
        /// </summary>
        /// <remarks>
        /// Links are ordered by angle from 90 degrtees to -90
        /// </remarks>
        class NodeOrderComparer : IComparer<ILink>
        {
            INode node;

            /// <summary>
            /// Initializes a new NodeOrderComparer
            /// </summary>
            /// <param name="node">The node to order the links around.</param>
            public NodeOrderComparer(INode node)
            {
                this.node = node;
            }

            #region IComparer<ILink> Members

            public int Compare(ILink x, ILink y)
            {
                INode nodeX = x.GetOppositeNode(node);
                INode nodeY = y.GetOppositeNode(node);
                Point center = node.Center;
                Point centerX = nodeX.Center;
                Point centerY = nodeY.Center;

                double a = 0f, r = 0f;
                double ax = 0f, ay = 0f;
                CartesianToPolar(center, centerX, ref a, ref r);
                CartesianToPolar(center, centerY, ref ax, ref ay);

                // Only the angles are compared. The radii are computed but not used.
                return a.CompareTo(ax);
            }

            #endregion

            /// <summary>Calculates the Polar coordinates of a point.</summary>
            /// <param name="coordCenter">The coordinate system origin.</param>
            /// <param name="point">The specified point.</param>
            /// <param name="a">Set to the angle of the specified point.</param>
            /// <param name="r">Set to the radius of the specified point.</param>
            public static void CartesianToPolar(Point coordCenter, Point
                point, ref double a, ref double r)
            {
                // Coincident centers yield angle 0 and radius 0 rather than dividing 0 by 0.
                if (coordCenter == point)
                {
                    a = 0f;
                    r = 0f;
                    return;
                }
                double dx = point.X - coordCenter.X;
                double dy = point.Y - coordCenter.Y;
                r = System.Math.Sqrt(System.Math.Pow(dx, 2) +
                    System.Math.Pow(dy, 2));
                // The Y difference is negated so that the angle grows counterclockwise when Y
                // points downwards. When dx is 0 the division gives an infinity, and Atan turns
                // that into ±90.
                a = System.Math.Atan(-dy / dx) * 180 / System.Math.PI;

                // Points on the left are shifted by 180, so angles fall in the range -90 to 270.
                if (dx < 0)
                    a += 180f;
            }
        }

        /// <summary>
        /// This comparer is used to order the links at the bottom
        /// of the node.
        /// </summary>
        /// <remarks>
        /// Links are ordered by angle from 0 to 270
        /// </remarks>
        class NodeOrderComparer2 : IComparer<ILink>
        {
            INode node;

            public NodeOrderComparer2(INode node)
            {
                this.node = node;
            }

            #region IComparer<ILink> Members

            public int Compare(ILink x, ILink y)
            {
                INode nodeX = x.GetOppositeNode(node);
                INode nodeY = y.GetOppositeNode(node);
                Point center = node.Center;
                Point centerX = nodeX.Center;
                Point centerY = nodeY.Center;

                double a = 0f, r = 0f;
                double ax = 0f, ay = 0f;
                // The arguments are swapped relative to NodeOrderComparer, so the angle is
                // measured from the opposite node towards this node. For a node straight below,
                // that gives 90 instead of -90.
                NodeOrderComparer.CartesianToPolar(centerX, center, ref a, ref r);
                NodeOrderComparer.CartesianToPolar(centerY, center, ref ax, ref ay);

                return a.CompareTo(ax);
            }

            #endregion
        }

        void RegisterNonplanarLinks(
            IxvoTran.Graphs.GridDrawing drawing )
        {
            // Edges that the grid drawing could not place without crossings are mapped back to
            // their diagram links and reported through Statistics.
            foreach (IxvoTran.Graphs.Edge e in
                drawing.NonplanarReplacement.Keys)
                statistics.NonplanarLinks.Add(graphToDiagMapLinks[e]);
        }

        Size VertexSize(Vertex vertex)
        {
            // Sizes are taken from the current diagram bounds and narrowed to float for the grid
            // library.
            Rect r = graphToDiagMapNodes[vertex].Bounds;
            return new Size((float)r.Width, (float)r.Height);
        }

        /// <summary>
        /// Gets statistics on the last processed graph.
        /// </summary>
        public CascadeLayoutStatistics Statistics { 
            get { return statistics; }
        }
	}
}
