/*
 * Lays out a diagram orthogonally by building a graph with GraphBuilder, running an orthogonal
 * drawing algorithm on it and copying the grid results back to the diagram. BuildGraph also fills
 * two maps that tie each vertex and edge to its diagram node and link. Nodes are centred on their
 * grid positions. Each link receives its grid bend points, and then its first and last points are
 * moved onto the borders of the nodes it leaves and enters. Cell sizes come from a callback that
 * reads the vertex map, so that map must be filled before the grid is sized.
 */
using System.Collections.Generic;
using System.Drawing;
using Graphs = IxvoTran.Graphs;

/// <summary>
/// Applies an orthogonal drawing algorithms on a graph.
/// </summary>
internal class OrthogonalLayout2
{
    /// <summary>
    /// Initializes a new OrthogonalLayout2 instance.
    /// </summary>
    public OrthogonalLayout2() { }

    /// <summary>
    /// Arranges the nodes and links on the graph.
    /// </summary>
    /// <param name="diagram">Graph to arrange.</param>
    /// <param name="layout">Layout parameters.</param>
    /// <returns>Always true.</returns>
    public bool Layout(IGraph diagram, OrthogonalSettings layout)
    {
        return Layout(diagram, layout, null);
    }

    /// <summary>
    /// Arranges the nodes and links on the graph.
    /// </summary>
    /// <param name="diagram">Graph to arrange.</param>
    /// <param name="layout">Layout parameters.</param>
    /// <param name="progress">The progress callback.</param>
    /// <returns>Always true.</returns>
    public bool Layout(IGraph diagram, OrthogonalSettings layout, ProgressCallback progress)
    {
        // Fresh maps are made on each call, and BuildGraph fills them so results can be written
        // back to the diagram items.
        subsetVert = new Dictionary<Graphs.Vertex, ILayoutNode>();
        subsetEdge = new Dictionary<Graphs.Edge, ILayoutLink>();

        graph = GraphBuilder.BuildGraph(diagram, subsetVert, subsetEdge);

        // Every edge gets weight 1 before either drawing algorithm is constructed from the graph.
        foreach (Graphs.Edge e in graph.Edges)
            e.Weight = 1;

        Graphs.OrthogonalDrawing orthoDraw = null;
        if (layout.MinimizeLinkBends)
        {
            orthoDraw = new Graphs.MinBendOrthogonalDrawing(graph);
        }
        else
        {
            orthoDraw = new Graphs.OrthogonalDrawing(graph, layout.Directed);
        }

        Graphs.DrawingGrid grid = orthoDraw.DrawingGrid;
        if (layout.Refine != false)
            grid.Refine(1);

        // GetWidthHeight is called back per vertex, so subsetVert must already be filled here; the
        // second spacing value is Padding plus MinLaneSize.
        grid.SetCellDimensions(GetWidthHeight,
            layout.Padding,
            layout.Padding + layout.MinLaneSize);

        foreach (Graphs.Vertex vertex in graph.Vertices)
        {
            ILayoutNode diagNode = subsetVert[vertex];
            Graphs.Point pt = grid.VertexPoints[vertex];
            Graphs.PointF point = grid.GetPosition(pt);

            // Only the centre is set, so the node keeps its size.
            diagNode.Center = new PointF(point.X, point.Y);
        }
        foreach (Graphs.Edge edge in graph.Edges)
        {
            ILayoutLink diagLink = subsetEdge[edge];

            PointList diagLinkPoints = new PointList();
            List<Graphs.Point> points = grid.EdgePoints[edge];
            for (int i = 0; i < points.Count; i++)
            {
                Graphs.PointF point = grid.GetEdgePointPosition(points[i], edge, layout.MinLaneSize, layout.MinLaneSize);
                // Compares grid points, not computed positions, so a grid point repeated in a row
                // yields one link point and no zero-length segment.
                if (i != 0 && points[i].Equals(points[i - 1]))
                    continue;
                diagLinkPoints.Add(new PointF(point.X, point.Y));
            }
            
            diagLink.Points.Clear();
            diagLink.Points.AppendItems(diagLinkPoints);
            diagLink.IsModified = true;

            // Runs after the new points are in place, because it edits diagLink.Points directly.
            EnsureConnectivity(diagLink);
        }

        return true;
    }

    /// <summary>
    /// Moves the first point onto the origin node's border facing the second point, and moves the
    /// last point onto the destination's border facing the one before it; only the coordinate along
    /// that segment changes. Example: origin spans X 0 to 40, the first point is (20, 20) and the
    /// second is (100, 20), so the link leaves rightwards and the first point becomes (40, 20). It
    /// reads points[1] and points[n - 1], so it needs at least two points.
    /// </summary>
    private static void EnsureConnectivity(ILayoutLink diagLink)
    {
        PointList points = diagLink.Points;
        int n = points.Count - 1;
        float x = points[0].X;
        float y = points[0].Y;

        if (points[0].X < points[1].X)
            x = diagLink.Origin.Bounds.Right;
        else if (points[0].X > points[1].X)
            x = diagLink.Origin.Bounds.Left;
        else if (points[0].Y < points[1].Y)
            y = diagLink.Origin.Bounds.Bottom;
        else if (points[0].Y > points[1].Y)
            y = diagLink.Origin.Bounds.Top;
        points[0] = new PointF(x, y);

        x = points[n].X;
        y = points[n].Y;
        if (points[n].X < points[n - 1].X)
            x = diagLink.Destination.Bounds.Right;
        else if (points[n].X > points[n - 1].X)
            x = diagLink.Destination.Bounds.Left;
        else if (points[n].Y < points[n - 1].Y)
            y = diagLink.Destination.Bounds.Bottom;
        else if (points[n].Y > points[n - 1].Y)
            y = diagLink.Destination.Bounds.Top;
        points[n] = new PointF(x, y);
    }

    /// <summary>
    /// Cell-size callback that returns the mapped diagram node's width and height.
    /// </summary>
    private Graphs.Size GetWidthHeight(Graphs.Vertex v)
    {
        RectangleF bounds = subsetVert[v].Bounds;
        return new Graphs.Size(bounds.Width, bounds.Height);
    }

    Graphs.Graph graph;
    Dictionary<Graphs.Vertex, ILayoutNode> subsetVert;
    Dictionary<Graphs.Edge, ILayoutLink> subsetEdge;
}
