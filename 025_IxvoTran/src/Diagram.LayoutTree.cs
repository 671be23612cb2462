/*
 * Lays out a diagram's nodes one after another along one axis and then draws every link as a
 * four-point curve. The node order comes from a topological sort after MakeAcyclic, and the
 * feedback edges MakeAcyclic returns are flagged so that their links can be routed differently.
 * Nodes are centred across a band as thick as the largest node, and they advance along the axis by
 * their size plus NodeDistance. Links get two control points that depend on the distance between
 * their ends: neighbours are joined directly, longer forward links arc to one side, and reversed
 * links arc to the other side.
 */
using System;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Arranges the nodes of a diagram in a single row or column.
/// </summary>
class LinearArranger
{
    /// <summary>
    /// Performs layout of a given diagram.
    /// </summary>
    /// <param name="document">The diagram containing the nodes to arrange.</param>
    public bool ArrangeDiagram(IDiagramDocument document, LayoutOptions4 options)
    {
        // Builds a Graph structure from the diagram and then performs the layout on it.

        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> vertices = new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges = new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
        // The two dictionaries are filled by GraphBuilder, and the code below uses them to get
        // from vertices back to layout nodes and from edges back to diagram links.
        IxvoTran.Graphs.Graph graph = GraphBuilder.FromNetwork(document, vertices, edges);

        List<IxvoTran.Graphs.Edge> feedbackEdges = graph.MakeAcyclic();

        // The sort returns vertex indices into graph.Vertices, not vertex objects.
        int[] nodeOrder = graph.TopologicalSort();

        Dictionary<IxvoTran.Graphs.Edge, bool> reversedLink = new Dictionary<IxvoTran.Graphs.Edge, bool>(); // whether each link was reversed (Make Acyclic)
        foreach (var e in graph.Edges)
            reversedLink[e] = false;

        // re-reverse feedback edges after top. sort because it expects all links to point down graph
        foreach (var edge in feedbackEdges)
        {
            reversedLink[edge] = true;
            edge.Reverse();
        }

        // Arrange nodes
        Dictionary<IxvoTran.Graphs.Vertex, int> orderIndex = new Dictionary<IxvoTran.Graphs.Vertex, int>();
        int index = 0;

        // orderIndex holds each vertex's topological rank, taken before any reversal of nodeOrder,
        // so the adjacency test below compares ranks in either direction.
        foreach (var vertId in nodeOrder)
            orderIndex[graph.Vertices[vertId]] = index++;

        // In a horizontal layout the band thickness is the largest node height; in a vertical
        // layout it is the largest width. Example: heights 20 and 40 give 40, and the 20-high node
        // is offset by 40/2 - 20/2 = 10 to centre it.
        double maxWidth = 0;
        foreach (IxvoTran.Graphs.Vertex v in graph.Vertices)
        {
            if (options.Orientation == Orientation2.Horizontal)
                maxWidth = System.Math.Max(maxWidth, vertices[v].Bounds.Height);
            else
                maxWidth = System.Math.Max(maxWidth, vertices[v].Bounds.Width);
        }

        if (options.Direction == DirectionKind.Reversed)
            Array.Reverse(nodeOrder);

        double xp = 0;
        foreach (var i in nodeOrder)
        {
            IxvoTran.Graphs.Vertex v = graph.Vertices[i];
            LayoutNode node = vertices[v];
            Rect bounds = node.Bounds;

            if (options.Orientation == Orientation2.Horizontal)
            {
                node.Bounds = new Rect(
                    options.Margins.Width + xp,
                    options.Margins.Height + maxWidth / 2 - bounds.Height / 2,
                    bounds.Width,
                    bounds.Height);

                // Example: widths 30 and 50 with NodeDistance 10 place the nodes at 0 and 40 past
                // the margin, and the next node at 100.
                xp += bounds.Width + options.NodeDistance;
            }
            else
            {
                node.Bounds = new Rect(
                    options.Margins.Width + maxWidth / 2 - bounds.Width / 2,
                    options.Margins.Height + xp,
                    bounds.Width,
                    bounds.Height);

                xp += bounds.Height + options.NodeDistance;
            }
        }

        // Adjust reversed links
        int diagramDir = 1;
        // diagramDir flips the direction in which control points move along the axis, so that
        // curves still point the right way when the node order is reversed.
        if (options.Direction == DirectionKind.Reversed) 
            diagramDir = -1;

        var orientation = options.Orientation;
        var direction = options.Direction;

        foreach (IxvoTran.Graphs.Edge e in graph.Edges)
        {
            IDiagramLink link = edges[e];

            Rect fromBounds = link.Origin.Bounds;
            Rect toBounds = link.Destination.Bounds;
            PointList quad = new PointList(4);

            if (!reversedLink[e])
            {
                // Nodes that are next to each other in the order are joined between their facing
                // ends, with control points moved a quarter of the gap inward and no sideways
                // bulge. Setting BendAdjacentLinks sends these links along the arc path instead.
                if (!options.BendAdjacentLinks && System.Math.Abs(orderIndex[e.Origin] - orderIndex[e.Destination]) == 1)
                {
                    quad[0] = ToPoint(direction == DirectionKind.Straight ? NodeGeometry.GetRectPerpendicularEnd(fromBounds, orientation) : NodeGeometry.GetRectPerpendicularStart(fromBounds, orientation), NodeGeometry.GetRectSideCenter(fromBounds, orientation), orientation);
                    quad[3] = ToPoint(direction == DirectionKind.Straight ? NodeGeometry.GetRectPerpendicularStart(toBounds, orientation) : NodeGeometry.GetRectPerpendicularEnd(toBounds, orientation), NodeGeometry.GetRectSideCenter(toBounds, orientation), orientation);
                    double dx = System.Math.Abs(NodeGeometry.GetPointPerpendicularCoordinate(quad[3], orientation) - NodeGeometry.GetPointPerpendicularCoordinate(quad[0], orientation));
                    quad[1] = ToPoint(NodeGeometry.GetPointPerpendicularCoordinate(quad[0], orientation) + diagramDir * dx / 4, NodeGeometry.GetPointSideCoordinate(quad[0], orientation), orientation);
                    quad[2] = ToPoint(NodeGeometry.GetPointPerpendicularCoordinate(quad[3], orientation) - diagramDir * dx / 4, NodeGeometry.GetPointSideCoordinate(quad[3], orientation), orientation);
                }
                else
                {
                    quad[0] = ToPoint(NodeGeometry.GetRectPerpendicularCenter(fromBounds, orientation), NodeGeometry.GetRectSideStart(fromBounds, orientation), orientation);
                    quad[3] = ToPoint(NodeGeometry.GetRectPerpendicularCenter(toBounds, orientation), NodeGeometry.GetRectSideStart(toBounds, orientation), orientation);
                    double dx = System.Math.Abs(NodeGeometry.GetPointPerpendicularCoordinate(quad[3], orientation) - NodeGeometry.GetPointPerpendicularCoordinate(quad[0], orientation));
                    // Forward links that span other nodes start at the centre of a side and bow
                    // out by a third of their span in the negative cross direction. Example: a
                    // span of 90 puts the control points 30 units out.
                    quad[1] = ToPoint(NodeGeometry.GetPointPerpendicularCoordinate(quad[0], orientation) + diagramDir * dx / 4, NodeGeometry.GetPointSideCoordinate(quad[0], orientation) - dx / 3, orientation);
                    quad[2] = ToPoint(NodeGeometry.GetPointPerpendicularCoordinate(quad[3], orientation) - diagramDir * dx / 4, NodeGeometry.GetPointSideCoordinate(quad[3], orientation) - dx / 3, orientation);
                }
            }
            else
            {
                quad[0] = ToPoint(NodeGeometry.GetRectPerpendicularCenter(fromBounds, orientation), NodeGeometry.GetRectSideEnd(fromBounds, orientation), orientation);
                quad[3] = ToPoint(NodeGeometry.GetRectPerpendicularCenter(toBounds, orientation), NodeGeometry.GetRectSideEnd(toBounds, orientation), orientation);
                double dx = System.Math.Abs(NodeGeometry.GetPointPerpendicularCoordinate(quad[3], orientation) - NodeGeometry.GetPointPerpendicularCoordinate(quad[0], orientation));
                // Reversed links use the opposite side and a positive offset, and their along-axis
                // offsets are negated, so that they arc on the other side from forward links.
                quad[1] = ToPoint(NodeGeometry.GetPointPerpendicularCoordinate(quad[0], orientation) - diagramDir * dx / 4, NodeGeometry.GetPointSideCoordinate(quad[0], orientation) + dx / 3, orientation);
                quad[2] = ToPoint(NodeGeometry.GetPointPerpendicularCoordinate(quad[3], orientation) + diagramDir * dx / 4, NodeGeometry.GetPointSideCoordinate(quad[3], orientation) + dx / 3, orientation);
            }

            // Every link gets a new point list and is marked as modified; the method always
            // reports success.
            link.Points = quad;
            link.IsModified = true;
        }

        return true;
    }

    /// <summary>
    /// The first argument goes along the layout axis: X for horizontal layouts and Y for vertical
    /// ones.
    /// </summary>
    private static Point ToPoint(double along, double across, Orientation2 orientation)
    {
        if (orientation == Orientation2.Horizontal)
            return new Point(along, across);
        else
            return new Point(across, along);
    }
}
