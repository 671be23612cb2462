/*
 * Places diagram nodes and links from a quasi-upward drawing of the graph that GraphBuilder
 * builds, scaling the drawing's abstract coordinates into diagram space. One unit on each axis is
 * the node distance plus the largest node extent on that axis, margins are added, and landscape
 * orientation swaps X and Y before scaling. A link is either a polyline through the drawing's
 * points or, when rounded, a sequence where each point is followed by two points at the thirds of
 * the next segment. After that, turning points get their neighbours reshaped and pass-through
 * points are smoothed. The vertex and edge maps are rebuilt on every call and read while results
 * are written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Graphs = IxvoTran.Graphs;

/// <summary>
/// Applies the quasi upward drawing algorithm on a graph.
/// </summary>
internal class QuasiUpwardLayout
{
    /// <summary>
    /// Initializes a new QuasiUpwardLayout instance.
    /// </summary>
    public QuasiUpwardLayout() { }

    /// <summary>
    /// Arranges the nodes and links in the graph.
    /// </summary>
    /// <param name="diagram">The graph to arrange.</param>
    /// <param name="layout">A QuasiUpwardSettings object providing the layout parameters.</param>
    /// <returns>True, if the nodes in the graph are at least 3.</returns>
    public bool Layout(IGraph diagram, QuasiUpwardSettings layout)
    {
        return Layout(diagram, layout, null);
    }

    /// <summary>
    /// Arranges the nodes and links in the graph.
    /// </summary>
    /// <param name="diagram">The graph to arrange.</param>
    /// <param name="layout">A QuasiUpwardSettings object providing the layout parameters.</param>
    /// <param name="progress">The progress callback.</param>
    /// <returns>True, if the nodes in the graph are at least 3.</returns>
    public bool Layout(IGraph diagram, QuasiUpwardSettings layout, ProgressCallback progress)
    {
        // With two nodes or fewer it returns false before building anything, so the diagram is
        // left unchanged.
        if (diagram.Nodes.Count <= 2)
            return false;

        subsetVert = new Dictionary<Graphs.Vertex, ILayoutNode>();
        subsetEdge = new Dictionary<Graphs.Edge, ILayoutLink>();

        graph = GraphBuilder.BuildGraph(diagram, subsetVert, subsetEdge);

        Graphs.QuasiUpwardDrawing drawingAlg
            = new Graphs.QuasiUpwardDrawing(graph);

        // A null VertexPoints still reports success, but no node or link is moved.
        if (drawingAlg.VertexPoints == null)
            return true;

        // Example: NodeDistance 20, widest node 80 and tallest 40 give xStep 100 and yStep 60, so
        // abstract point (2, 1) lands at (200, 60) before margins.
        float xStep = layout.NodeDistance;
        float yStep = layout.NodeDistance;

        float maxWidth = float.MinValue;
        float maxHeight = float.MinValue;
        // There are at least three nodes here, so the float.MinValue starting values are always
        // replaced.
        foreach (ILayoutNode node in diagram.Nodes)
        {
            maxWidth = Math.Max(maxWidth, node.Bounds.Width);
            maxHeight = Math.Max(maxHeight, node.Bounds.Height);
        }

        xStep += maxWidth;
        yStep += maxHeight;

        foreach (Graphs.Vertex vert in graph.Vertices)
        {
            ILayoutNode diagNode = subsetVert[vert];
            Graphs.PointF point = drawingAlg.VertexPoints[vert];

            // Axes are swapped before scaling, so in landscape the drawing's Y value is scaled by
            // xStep.
            if (layout.Orientation == RouteMode.Landscape)
            {
                float tmpCoord = point.X;
                point.X = point.Y;
                point.Y = tmpCoord;
            }

            point.X *= xStep;
            point.Y *= yStep;

            // The node is placed so its centre is the margin-offset scaled point, and its width
            // and height stay unchanged.
            diagNode.Bounds = new RectangleF(
                layout.Margins.Width + point.X - diagNode.Bounds.Width / 2,
                layout.Margins.Height + point.Y - diagNode.Bounds.Height / 2,
                diagNode.Bounds.Width, diagNode.Bounds.Height);
        }

        foreach (Graphs.Edge edge in graph.Edges)
        {
            ILayoutLink diagLink = subsetEdge[edge];
            PointList diagLinkPoints = new PointList();

            // The swaps and removals below change this list object, which is the one held in
            // drawingAlg.EdgePoints.
            List<Graphs.PointF> points = drawingAlg.EdgePoints[edge];
            if (layout.Orientation == RouteMode.Landscape)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    Graphs.PointF pt = points[i];
                    float tmpCoord = pt.X;
                    pt.X = pt.Y;
                    pt.Y = tmpCoord;
                    points[i] = pt;
                }
            }
            
            // Consecutive duplicates are removed first: a straight link gets no zero-length segment,
            // and a rounded one keeps its 3-point stride.
            for (int i = points.Count - 1; i > 0; i--)
            {
                // The loop walks backwards so a removal never shifts an index that has not been
                // visited yet.
                if (points[i].Equals(points[i - 1]))
                    points.RemoveAt(i);
            }
            if (layout.RoundedLinks == false)
            {
                // For straight links each drawing point maps to exactly one link point.
                for (int i = 0; i < points.Count; i++)
                {
                    Graphs.PointF pt = points[i];
                    pt.X = pt.X * xStep;
                    pt.Y = pt.Y * yStep;
                    diagLinkPoints.Add(new PointF(
                        layout.Margins.Width + pt.X,
                        layout.Margins.Height + pt.Y));
                }
            }
            else
            {
                // Drawing point i goes to index 3i, followed by the points one third and two
                // thirds of the way to point i + 1, so n points give 3n - 2 link points. Example:
                // scaled (0, 0) then (300, 0) give (0, 0), (100, 0), (200, 0), (300, 0), each
                // offset by the margins.
                for (int i = 0; i < points.Count; i++)
                {
                    Graphs.PointF pt = points[i];
                    pt.X = pt.X * xStep;
                    pt.Y = pt.Y * yStep;

                    diagLinkPoints.Add(new PointF(
                        layout.Margins.Width + pt.X,
                        layout.Margins.Height + pt.Y));

                    if (i < points.Count - 1)
                    {
                        Graphs.PointF nextPoint = points[i + 1];
                        Graphs.PointF p = pt;

                        nextPoint.X = nextPoint.X * xStep;
                        nextPoint.Y = nextPoint.Y * yStep;

                        float deltaX = nextPoint.X - pt.X;
                        float deltaY = nextPoint.Y - pt.Y;

                        for (int k = 0; k < 2; k++)
                        {
                            p.X += deltaX / 3f;
                            p.Y += deltaY / 3f;
                            diagLinkPoints.Add(new PointF(
                                layout.Margins.Width + p.X,
                                layout.Margins.Height + p.Y));
                        }

                        // After the two thirds are added, roundIdx is 3i, the current point, and
                        // roundIdx - 3 is the previous drawing point.
                        if (i > 0)
                        {
                            int roundIdx = diagLinkPoints.Count - 3;
                            PointF orgin = diagLinkPoints[roundIdx - 3];

                            PointF ctrlPoint = new PointF(
                                layout.Margins.Width + pt.X,
                                layout.Margins.Height + pt.Y);

                            PointF destination = new PointF(
                                layout.Margins.Width + nextPoint.X,
                                layout.Margins.Height + nextPoint.Y);

                            // In portrait the product is positive when the current point lies
                            // above both neighbours or below both, so the link turns back
                            // vertically there; landscape checks X the same way.
                            if (layout.Orientation == RouteMode.Portrait ?
                                 (ctrlPoint.Y - orgin.Y) * (ctrlPoint.Y - destination.Y) > 0 :
                                 (ctrlPoint.X - orgin.X) * (ctrlPoint.X - destination.X) > 0)
                            {
                                // The four thirds around the turn are reshaped. Portrait example:
                                // origin (0, 0), turn (100, 100) and destination (200, 0) give (0,
                                // 50), (50, 100), (150, 100), (200, 50). When two consecutive
                                // points both turn, the later pass overwrites the thirds of their
                                // shared segment.
                                PointF tmpPoint = diagLinkPoints[roundIdx - 1];
                                if (layout.Orientation == RouteMode.Portrait)
                                {
                                    tmpPoint.X = (ctrlPoint.X + orgin.X) / 2f;
                                    tmpPoint.Y = ctrlPoint.Y;
                                }
                                else
                                {
                                    tmpPoint.X = ctrlPoint.X;
                                    tmpPoint.Y = (ctrlPoint.Y + orgin.Y) / 2f;
                                }
                                diagLinkPoints[roundIdx - 1] = tmpPoint;
                                
                                tmpPoint = diagLinkPoints[roundIdx + 1];
                                if (layout.Orientation == RouteMode.Portrait)
                                {
                                    tmpPoint.X = (ctrlPoint.X + destination.X) / 2f;
                                    tmpPoint.Y = ctrlPoint.Y;
                                }
                                else
                                {
                                    tmpPoint.X = ctrlPoint.X;
                                    tmpPoint.Y = (ctrlPoint.Y + destination.Y) / 2f;
                                }
                                diagLinkPoints[roundIdx + 1] = tmpPoint;
                                
                                tmpPoint = diagLinkPoints[roundIdx - 2];
                                if (layout.Orientation == RouteMode.Portrait)
                                {
                                    tmpPoint.X = orgin.X;
                                    tmpPoint.Y = (ctrlPoint.Y + orgin.Y) / 2f;
                                }
                                else
                                {
                                    tmpPoint.X = (ctrlPoint.X + orgin.X) / 2f;
                                    tmpPoint.Y = orgin.Y;
                                }
                                diagLinkPoints[roundIdx - 2] = tmpPoint;
                                
                                tmpPoint = diagLinkPoints[roundIdx + 2];
                                if (layout.Orientation == RouteMode.Portrait)
                                {
                                    tmpPoint.X = destination.X;
                                    tmpPoint.Y = (ctrlPoint.Y + destination.Y) / 2f;
                                }
                                else
                                {
                                    tmpPoint.X = (ctrlPoint.X + destination.X) / 2f;
                                    tmpPoint.Y = destination.Y;
                                }
                                diagLinkPoints[roundIdx + 2] = tmpPoint;
                                
                            }
                        }
                    }
                }

                //smooth round links
                for (int i = 1; i < points.Count - 1; i++)
                {
                    // Because of the 3-point stride, n - 3, n and n + 3 are the previous, current
                    // and next drawing points. A negative product means the link passes through
                    // this point along the main axis, so the point moves to the midpoint of its
                    // two neighbouring thirds. Example: portrait Ys 0, 100, 200 give 100 × -100 <
                    // 0. The loop runs forward, so n - 3 may already hold the value moved for the
                    // previous point.
                    int n = i * 3;
                    PointF orgin = diagLinkPoints[n - 3];
                    PointF ctrlPoint = diagLinkPoints[n];
                    PointF destination = diagLinkPoints[n + 3];

                    if (layout.Orientation == RouteMode.Portrait ?
                         (ctrlPoint.Y - orgin.Y) * (ctrlPoint.Y - destination.Y) < 0 :
                         (ctrlPoint.X - orgin.X) * (ctrlPoint.X - destination.X) < 0)
                    {
                        diagLinkPoints[n] = CenterPoint(diagLinkPoints[n - 1], diagLinkPoints[n + 1]);
                    }
                }
            }

            // Straight and rounded links end the same way: their points are replaced and the link
            // is marked modified.
            diagLink.Points.Clear();
            diagLink.Points.AppendItems(diagLinkPoints);
            diagLink.IsModified = true;
        }

        return true;
    }
 
    /// <summary>
    /// Midpoint of two points; for example, (0, 0) and (10, 20) give (5, 10).
    /// </summary>
    static PointF CenterPoint(PointF a, PointF b)
    {
        return new PointF((a.X + b.X) / 2, (a.Y + b.Y) / 2);
    }
    
    /// <summary>
    /// These are set on each Layout call, and the maps tie graph vertices and edges to diagram
    /// nodes and links.
    /// </summary>
    Graphs.Graph graph;
    Dictionary<Graphs.Vertex, ILayoutNode> subsetVert;
    Dictionary<Graphs.Edge, ILayoutLink> subsetEdge;
}
