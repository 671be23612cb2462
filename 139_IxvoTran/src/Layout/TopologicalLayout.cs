using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Scripting;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
    //////////////////////////////////////////////////////////////////////////	
    /// <summary>
    /// Defines properties for use with the topological layout algorithm.
    /// </summary>
    /// <remarks>Use this class in conjunction with the <see cref="TopologicalLayout"/>
    /// class to arrange a <see cref="Diagram"/> using the topological algorithm.
    /// </remarks>
    [Access(AccessType.Public)]
    class TopologicalLayoutInfo
    {
        /// <summary>
        /// Initializes a new <i>TopologicalLayoutInfo</i> object.
        /// </summary>
        public TopologicalLayoutInfo()
        {
            this.orientation = IxvoTran.Layout.Orientation.Horizontal;
            this.direction = IxvoTran.Layout.Direction.Straight;
            this.nodeDistance = 20;
            this.margins = new Size(5, 5);
            this.bendAdjacentLinks = false;
        }

        /// <summary>
        /// Gets or sets the arrangement orientation.
        /// </summary>
        /// <remarks>This property can be either <b>Horizontal</b> or <b>Vertical</b>.
        /// The default value is <b>Horizontal</b>.
        /// </remarks>
        public Orientation Orientation
        {
            get { return this.orientation; }
            set { this.orientation = value; }
        }

        /// <summary>
        /// Gets or sets the arrangement direction.
        /// </summary>
        /// <remarks>This property can be either <b>Straight</b> or <b>Reversed</b>.
        /// The default value is <b>Straight</b>.
        /// </remarks>
        public Direction Direction
        {
            get { return this.direction; }
            set { this.direction = value; }
        }

        /// <summary>
        /// Gets or sets the distance between nodes in the arrangement.
        /// </summary>
        /// <remarks>This property controls the vertical distance between
        /// nodes if the arrangement orientation is <b>Vertical</b> and the 
        /// horizontal distance if the orientation is <b>Horizontal</b>.
        /// The default value is <b>20</b> pixels.
        /// </remarks>
        public double NodeDistance 
        {
            get { return this.nodeDistance; }
            set { this.nodeDistance = value; }
        }

        /// <summary>
        /// Gets of sets the arrangement margins.
        /// </summary>
        /// <remarks>Use the <b>Margins</b> property to control the distance between the
        /// position of the first node and the left top corner of the diagram.
        /// </remarks>
        public Size Margins
        {
            get { return this.margins; }
            set { this.margins = value; }
        }

        /// <summary>
        /// Gets of sets a value indicating whether to emphasize links between layers.
        /// </summary>
        /// <remarks>The default behavior of the algorithm is to connect every link
        /// through its anchor points exactly center. Set the <b>BendAdjacentLinks</b>
        /// to <b>true</b> to invoke new arrangement for adjacent layer links which
        /// will bend of origin and destination points towards topleft.
        /// </remarks>
        public bool BendAdjacentLinks
        {
            get { return this.bendAdjacentLinks; }
            set { this.bendAdjacentLinks = value; }
        }

        private Orientation orientation;
        private Direction direction;
        private double nodeDistance;
        private Size margins;
        private bool bendAdjacentLinks;
    }


    //////////////////////////////////////////////////////////////////////////	
    /// <summary>
    /// Represends a topological layout algorithm for <see cref="Diagram"/> object.
    /// </summary>
    /// <remarks>This class provides Arrange method to invoke the topological 
    /// layout arrangement. It use an instance of the <see cref="TopologicalLayoutInfo"/>
    /// class to control the arrangement process.
    /// </remarks>
    [Access(AccessType.Public)]
    class TopologicalLayout
    {
        /// <summary>
        /// Initializes a new <see cref="TopologicalLayout"/> object. 
        /// </summary>
        public TopologicalLayout()
        {
        }

        /// <summary>
        /// Performs the actual arrangement for the passed graph with given info.
        /// </summary>
        /// <param name="igraph">The graph to arrange.</param>
        /// <param name="info">The info object holding the settings.</param>
        /// <returns>true if successful; otherwise, false.</returns>
        public bool Arrange(IGraph igraph, TopologicalLayoutInfo info)
        {
            // These maps connect the internal graph to the caller's nodes and links, so positions
            // and routes can be written back to them.
            Dictionary<Vertex, INode> nodeForVertex = new Dictionary<Vertex, INode>();
            Dictionary<Edge, ILink> linkForEdge = new Dictionary<Edge, ILink>();

            IxvoTran.Graphs.Graph graph = GraphLibUtilities.GraphFromIGraph(igraph, nodeForVertex, linkForEdge);

            // The sort runs after MakeAcyclic, so it orders the graph with its cycles broken by
            // the edges in cut.
            List<Edge> cut = graph.MakeAcyclic();
            int[] L = graph.TopologicalSort();

            // reverses cut edges
            Dictionary<Edge, bool> cutMap = new Dictionary<Edge, bool>();
            // Every edge is first entered as uncut, so the cutMap[e] lookup in the routing loop
            // always finds a key.
            foreach (Edge e in graph.Edges)
            {
                cutMap[e] = false;
            }

            foreach (Edge e in cut)
            {
                cutMap[e] = true;
                // The cut edges are reversed only after the sort. Their links are later routed
                // along the far side of the band.
                e.Reverse();
            }

            // calculates proper order by topological array
            Dictionary<Vertex, int> vertPos = new Dictionary<Vertex, int>();

            // vertPos holds each vertex's rank in the sort, taken before any reversal, e.g. ranks
            // 3 and 4 are adjacent.
            int j = 0;
            foreach (int index in L)
                vertPos[graph.Vertices[index]] = j++;

            // calcs bands' width
            double width = 0;
            // The band is as thick as the largest node across the row: the tallest node in a
            // horizontal layout, the widest in a vertical one. This lets every node be centered on
            // one line.
            foreach (Vertex v in graph.Vertices)
            {
                if (info.Orientation == Orientation.Horizontal)
                    width = Math.Max(width, nodeForVertex[v].Bounds.Height);
                else
                    width = Math.Max(width, nodeForVertex[v].Bounds.Width);
            }

            // Only the placement order is reversed. vertPos keeps the straight ranks, and the rank
            // difference used to detect neighbours is the same either way.
            if (info.Direction == Direction.Reversed)
                Array.Reverse(L);

            // arrange vertices (nodes)
            double sum = 0;
            foreach (int index in L)
            {
                Vertex v = graph.Vertices[index];
                INode node = nodeForVertex[v];
                Rect bounds = node.Bounds;
                if (info.Orientation == Orientation.Horizontal)
                {
                    // Each node is centered across the band, e.g. with a band width of 60, a node
                    // 40 high gets a top of margin + 10.
                    node.Bounds = new Rect(
                        info.Margins.Width + sum,
                        info.Margins.Height + width / 2 - bounds.Height / 2,
                        bounds.Width,
                        bounds.Height
                    );
                    // Advances by the node's length plus the gap, e.g. a first node 50 wide with
                    // NodeDistance 20 puts the next one at margin + 70.
                    sum += bounds.Width + info.NodeDistance;
                }
                else
                {
                    node.Bounds = new Rect(
                        info.Margins.Width + width / 2 - bounds.Width / 2,
                        info.Margins.Height + sum,
                        bounds.Width,
                        bounds.Height
                    );
                    sum += bounds.Height + info.NodeDistance;
                }
            }

            // dir is the sign of travel along the row. It pushes inner points toward the other end
            // of the link.
            int dir = 1;
            if (info.Direction == Direction.Reversed)
                dir = -1;

            Orientation orientation = info.Orientation;
            Direction direction = info.Direction;
            // arrange edges (links)
            foreach (Edge e in graph.Edges)
            {
                ILink link = linkForEdge[e];

                Rect rtOr = link.Origin.Bounds;
                Rect rtDe = link.Destination.Bounds;

                // Each route has four points: the two ends, with two inner points between them.
                List<Point> points = new List<Point>(4);
                for (int i = 0; i < 4; ++i)
                    points.Add(new Point());

                if (cutMap[e] == false)
                {
                    // An uncut link between neighbours in the order runs along the row between the
                    // facing sides of the two nodes, unless BendAdjacentLinks is set.
                    if (!info.BendAdjacentLinks && Math.Abs(vertPos[e.Origin] - vertPos[e.Destination]) == 1)
                    {
                        // Straight order leaves from the origin's far side and enters the
                        // destination's near side. Reversed order uses the opposite sides.
                        points[0] = PointFromBL(
                            (direction == Direction.Straight) ? Tools.GetLFar(rtOr, orientation) : Tools.GetLNear(rtOr, orientation),
                            Tools.GetBCenter(rtOr, orientation), orientation);

                        points[3] = PointFromBL(
                            (direction == Direction.Straight) ? Tools.GetLNear(rtDe, orientation) : Tools.GetLFar(rtDe, orientation),
                            Tools.GetBCenter(rtDe, orientation), orientation);

                        // len is the distance along the row between the ends. Each inner point
                        // sits a quarter of it in from its end, e.g. ends at 100 and 180 give
                        // inner points at 120 and 160.
                        double len = Math.Abs(Tools.GetL(points[3], orientation) - Tools.GetL(points[0], orientation));

                        points[1] = PointFromBL(Tools.GetL(points[0], orientation) + dir * len / 4, Tools.GetB(points[0], orientation), orientation);
                        points[2] = PointFromBL(Tools.GetL(points[3], orientation) - dir * len / 4, Tools.GetB(points[3], orientation), orientation);
                    }
                    else
                    {
                        // Other uncut links leave from and enter at the near band edge of each
                        // node.
                        points[0] = PointFromBL(Tools.GetLCenter(rtOr, orientation), Tools.GetBNear(rtOr, orientation), orientation);
                        points[3] = PointFromBL(Tools.GetLCenter(rtDe, orientation), Tools.GetBNear(rtDe, orientation), orientation);
                        
                        //
                        //  |
                        //  O---<
                        //  |
                        // >---O   bends adjacent links
                        //  |
                        double len = Math.Abs(Tools.GetL(points[3], orientation) - Tools.GetL(points[0], orientation));
                        // The inner points are moved len / 3 toward smaller band coordinates, e.g.
                        // a len of 120 shifts them by 40.
                        points[1] = PointFromBL(
                            Tools.GetL(points[0], orientation) + dir * len / 4,
                            Tools.GetB(points[0], orientation) - len / 3, orientation);
                        points[2] = PointFromBL(
                             Tools.GetL(points[3], orientation) - dir * len / 4,
                            Tools.GetB(points[3], orientation) - len / 3, orientation);
                    }
                }
                else
                {
                    // Cut links use the far band edge instead. Their inner points are moved len /
                    // 3 the other way and stepped back against dir, so they bow opposite to
                    // forward links.
                    points[0] = PointFromBL(Tools.GetLCenter(rtOr, orientation), Tools.GetBFar(rtOr, orientation), orientation);
                    points[3] = PointFromBL(Tools.GetLCenter(rtDe, orientation), Tools.GetBFar(rtDe, orientation), orientation);
                    double len = Math.Abs(Tools.GetL(points[3], orientation) - Tools.GetL(points[0], orientation));
                    points[1] = PointFromBL(
                        Tools.GetL(points[0], orientation) - dir * len / 4,
                        Tools.GetB(points[0], orientation) + len / 3, orientation);
                    points[2] = PointFromBL(
                        Tools.GetL(points[3], orientation) + dir * len / 4, 
                        Tools.GetB(points[3], orientation) + len / 3, orientation);
                }

                link.Points = points;
                link.IsModified = true;
            }

            // Nothing in this method returns false.
            return true;
        }

        // Converts from the bl coordinates to xy coordinates 
        private static Point PointFromBL(double l, double b, Orientation or)
        {
            // In a horizontal layout L is x and B is y. A vertical layout swaps them.
            if (or == Orientation.Horizontal)
                return new Point(l, b);

            // else
            return new Point(b, l);
        }

    }
}
