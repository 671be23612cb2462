using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Graphs;
#if !MAUI
using PointF = System.Drawing.PointF;
#endif

/// <summary>
/// Places all nodes in one row or column in topological order and gives every link four points.
/// </summary>
internal class LinearLayoutAlgorithm
{
    public LinearLayoutAlgorithm()
    {
    }

    /// <summary>
    /// Always returns true. Cycles are broken by reversing edges, and those links are drawn on the
    /// opposite side of the line from forward links.
    /// </summary>
    public bool ApplyLinearLayout(IGraph source, LinearLayoutOptions options)
    {
        Dictionary<Vertex, ILayoutNode> verticesMap = new Dictionary<Vertex, ILayoutNode>();
        Dictionary<Edge, ILayoutLink> edgesMap = new Dictionary<Edge, ILayoutLink>();
        Graph graph = GraphBuilder.BuildGraph(source, verticesMap, edgesMap);

        // Reverse edges to break cycles.
        List<Edge> reversedEdges = graph.MakeAcyclic();

        // Sort the vertices topologically.
        int[] topologicalSort = graph.TopologicalSort();
        // Records which edges were reversed, because reversed links are routed on the other side
        // below.
        Dictionary<Edge, bool> reversedEdgesMap = new Dictionary<Edge, bool>();
        foreach (Edge edge in graph.Edges)
            reversedEdgesMap[edge] = false;
        foreach (Edge reversedEdge in reversedEdges)
        {
            reversedEdgesMap[reversedEdge] = true;
            reversedEdge.Reverse();
        }

        // Create a map of vertices for faster lookup while arranging links.
        Dictionary<Vertex, int> orderMap = new Dictionary<Vertex, int>();
        {
            int vertexOrder = 0;
            foreach (int vertexIndex in topologicalSort)
                orderMap[graph.Vertices[vertexIndex]] = vertexOrder++;
        }

        // Determine the size of the largest node in the graph.
        float maxLayerSize = 0f;
        // Nodes are centred on one line; maxLayerSize is the largest node size across the layout
        // axis. E.g. with a largest height of 40, a node height of 20 and a margin of 5, the
        // node's top is 5 + 20 - 10 = 15.
        foreach (Vertex vertex in graph.Vertices)
        {
            if (options.Orientation == RouteMode.Horizontal)
                maxLayerSize = Math.Max(maxLayerSize, verticesMap[vertex].Bounds.Height);
            else
                maxLayerSize = Math.Max(maxLayerSize, verticesMap[vertex].Bounds.Width);
        }

        // Reverse the order of the vertices in the topological sort.
        if (options.Direction == LinkStyle.Backwards)
            Array.Reverse(topologicalSort);

        // Set each vertex bounds.
        float vertexOffset = 0f;
        // Each node starts where the previous one ended, plus NodeDistance. E.g. with widths 30
        // and 50, distance 20 and margin 5, the nodes are placed at x = 5 and then x = 55.
        foreach (int vertexIndex in topologicalSort)
        {
            Vertex vertex = graph.Vertices[vertexIndex];
            ILayoutNode node = verticesMap[vertex];
            RectangleF bounds = node.Bounds;
            if (options.Orientation == RouteMode.Horizontal)
            {
                node.Bounds = new RectangleF(
                    options.Margins.Width + vertexOffset,
                    options.Margins.Height + maxLayerSize / 2 - bounds.Height / 2,
                    bounds.Width,
                    bounds.Height);

                vertexOffset += bounds.Width + options.NodeDistance;
            }
            else
            {
                node.Bounds = new RectangleF(
                    options.Margins.Width + maxLayerSize / 2 - bounds.Width / 2,
                    options.Margins.Height + vertexOffset,
                    bounds.Width,
                    bounds.Height);

                vertexOffset += bounds.Height + options.NodeDistance;
            }
        }

        // Arrange positions of ends for all edges.
        int updateFactor = 1;
        // updateFactor flips the side of the control-point offsets for backward layouts, so the
        // curves keep their shape when the order is mirrored.
        if (options.Direction == LinkStyle.Backwards)
            updateFactor = -1;
        RouteMode treeOrientation = options.Orientation;
        LinkStyle treeDirection = options.Direction;
        foreach (Edge edge in graph.Edges)
        {
            ILayoutLink end = edgesMap[edge];

            RectangleF originBounds = end.Origin.Bounds;
            RectangleF destinationBounds = end.Destination.Bounds;
            PointList endpoints = new PointList(4);

            if (!reversedEdgesMap[edge])
            {
                // orderMap holds forward positions, but only their difference is used, so
                // reversing the placement order does not change which nodes count as adjacent.
                if (!options.BendAdjacentLinks &&
                    Math.Abs(orderMap[edge.Origin] - orderMap[edge.Destination]) == 1)
                {
                    endpoints[0] = ToPoint(
                        treeDirection == LinkStyle.Forwards ? NodeAnchors.RectBottomOrRight(originBounds, treeOrientation)
                        : NodeAnchors.RectTopOrLeft(originBounds, treeOrientation),
                        NodeAnchors.RectCenterCoordinate(originBounds, treeOrientation),
                        treeOrientation);
                    endpoints[3] = ToPoint(
                        treeDirection == LinkStyle.Forwards ? NodeAnchors.RectTopOrLeft(destinationBounds, treeOrientation)
                        : NodeAnchors.RectBottomOrRight(destinationBounds, treeOrientation),
                        NodeAnchors.RectCenterCoordinate(destinationBounds, treeOrientation),
                        treeOrientation);
                    float linkDistance = Math.Abs(NodeAnchors.PointAcrossAxis(endpoints[3], treeOrientation)
                        - NodeAnchors.PointAcrossAxis(endpoints[0], treeOrientation));
                    // The inner control points sit a quarter of the end-to-end distance in from
                    // each end, on the ends' own line.
                    endpoints[1] = ToPoint(NodeAnchors.PointAcrossAxis(endpoints[0], treeOrientation) + updateFactor * linkDistance / 4,
                        NodeAnchors.PointAlongAxis(endpoints[0], treeOrientation), treeOrientation);
                    endpoints[2] = ToPoint(NodeAnchors.PointAcrossAxis(endpoints[3], treeOrientation) - updateFactor * linkDistance / 4,
                        NodeAnchors.PointAlongAxis(endpoints[3], treeOrientation), treeOrientation);
                }
                else
                {
                    endpoints[0] = ToPoint(NodeAnchors.RectCenterOrthogonal(originBounds, treeOrientation),
                        NodeAnchors.RectLeftOrTop(originBounds, treeOrientation), treeOrientation);
                    endpoints[3] = ToPoint(NodeAnchors.RectCenterOrthogonal(destinationBounds, treeOrientation),
                        NodeAnchors.RectLeftOrTop(destinationBounds, treeOrientation), treeOrientation);
                    float linkDistance = Math.Abs(NodeAnchors.PointAcrossAxis(endpoints[3], treeOrientation)
                        - NodeAnchors.PointAcrossAxis(endpoints[0], treeOrientation));
                    // Longer forward links bulge by a third of the distance to one side, and
                    // reversed links bulge to the other side. E.g. with ends 120 apart, the inner
                    // points sit 30 in from the ends and 40 off the line.
                    endpoints[1] = ToPoint(NodeAnchors.PointAcrossAxis(endpoints[0], treeOrientation) + updateFactor * linkDistance / 4,
                        NodeAnchors.PointAlongAxis(endpoints[0], treeOrientation) - linkDistance / 3, treeOrientation);
                    endpoints[2] = ToPoint(NodeAnchors.PointAcrossAxis(endpoints[3], treeOrientation) - updateFactor * linkDistance / 4,
                        NodeAnchors.PointAlongAxis(endpoints[3], treeOrientation) - linkDistance / 3, treeOrientation);
                }
            }
            else
            {
                endpoints[0] = ToPoint(NodeAnchors.RectCenterOrthogonal(originBounds, treeOrientation),
                    NodeAnchors.RectRightOrBottom(originBounds, treeOrientation), treeOrientation);
                endpoints[3] = ToPoint(NodeAnchors.RectCenterOrthogonal(destinationBounds, treeOrientation),
                    NodeAnchors.RectRightOrBottom(destinationBounds, treeOrientation), treeOrientation);
                float linkDistance = Math.Abs(NodeAnchors.PointAcrossAxis(endpoints[3], treeOrientation)
                    - NodeAnchors.PointAcrossAxis(endpoints[0], treeOrientation));
                endpoints[1] = ToPoint(NodeAnchors.PointAcrossAxis(endpoints[0], treeOrientation) - updateFactor * linkDistance / 4,
                    NodeAnchors.PointAlongAxis(endpoints[0], treeOrientation) + linkDistance / 3, treeOrientation);
                endpoints[2] = ToPoint(NodeAnchors.PointAcrossAxis(endpoints[3], treeOrientation) + updateFactor * linkDistance / 4,
                    NodeAnchors.PointAlongAxis(endpoints[3], treeOrientation) + linkDistance / 3, treeOrientation);
            }
            end.Points = endpoints;
            end.IsModified = true;
        }

        return true;
    }

    /// <summary>
    /// Coordinates are computed as for a horizontal layout and swapped for a vertical one, so one
    /// routine serves both orientations. E.g. (10, 30) becomes (30, 10) when vertical.
    /// </summary>
    private static PointF ToPoint(float x, float y, RouteMode orientation)
    {
        if (orientation == RouteMode.Horizontal)
            return new PointF(x, y);
        else
            return new PointF(y, x);
    }
}
