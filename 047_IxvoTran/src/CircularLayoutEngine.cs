/*
 * Arranges diagram nodes on a circle. Layout builds a graph from the diagram and fills maps from
 * its vertices and edges back to nodes and links. It then takes a vertex order from a circular
 * drawing and places nodes in that order at evenly spaced angles, with the radius taken from
 * settings or derived from node diagonals when zero.
 */
using System;
using System.Collections.Generic;

using IxvoTran.Graphs;

/// <summary>
/// Implements circular layout algorithm.
/// </summary>
internal class CircularLayoutEngine
{
    /// <summary>
    /// Rebuilt on every Layout call, so these hold only the latest arrangement's graph and maps.
    /// </summary>
    private Graph graph;
    private Dictionary<Vertex, ITreeMapNode> taggedNodes;
    private Dictionary<Edge, IConnectorLink> taggedPaths;

    /// <summary>
    /// Implements circular layout algorithm.
    /// </summary>
    /// <param name="diagram">Diagram model to arrange.</param>
    /// <param name="settings">Settings describing layout properties.</param>
    public bool Arrange(IDiagramModel diagram, CircularSettings settings)
    {
        return Layout(diagram, settings, null);
    }

    /// <summary>
    /// Implements circular layout algorithm.
    /// </summary>
    /// <param name="diagram">Diagram model to arrange.</param>
    /// <param name="settings">Settings describing layout properties.</param>
    /// <param name="progress">Optional progress callback.</param>
    public bool Layout(IDiagramModel diagram, CircularSettings settings, ProgressCallback progress)
    {
        taggedNodes = new Dictionary<Vertex, ITreeMapNode>();
        taggedPaths = new Dictionary<Edge, IConnectorLink>();
        graph = GraphBuilder.BuildGraph(diagram, taggedNodes, taggedPaths);

        CircularDrawing drawing = new CircularDrawing(graph, settings.StartIndex);
        List<Vertex> order = drawing.VertexOrder;

        // Checked before nodes[0] is read below, which would fail on an empty collection.
        if (diagram.nodes.Count == 0)
            return true;

        double boxSize = settings.Radius;
        if (Math.Abs(boxSize) < Double.Epsilon)
            boxSize = BestBoxSize(diagram.nodes, settings.SpacingFactor);

        Microsoft.Maui.Graphics.Rect placement = diagram.nodes[0].Bounds;
        // Offsetting by the radius puts the circle's left and top extent at the first node's
        // bounds origin.
        Microsoft.Maui.Graphics.Point center = new Microsoft.Maui.Graphics.Point(boxSize + placement.X, boxSize + placement.Y);
        for (int i = 0; i < order.Count; i++)
        {
            ITreeMapNode node = taggedNodes[order[i]];

            // Vertex i sits at angle 2πi/n; with four vertices they land at 0, 90, 180 and 270
            // degrees.
            double x = center.X + boxSize * Math.Cos(2 * i * Math.PI / order.Count);
            double y = center.Y + boxSize * Math.Sin(2 * i * Math.PI / order.Count);
            node.position = new Microsoft.Maui.Graphics.Point(x, y);
        }

        return true;
    }

    private double BestBoxSize(NodeCollection nodes, double dist)
    {
        double sum = 0;
        foreach (ITreeMapNode node in nodes)
        {
            double d = Math.Sqrt(Math.Pow(node.Bounds.Width, 2) + Math.Pow(node.Bounds.Height, 2));
            sum += d;
        }

        // Example: two 3 by 4 nodes have diagonals of 5, sum 10; factor 1 makes 15, so radius
        // 15/2π ≈ 2.39.
        sum *= 1.5 * dist;
        return (double)(sum / (2 * Math.PI));
    }
}
