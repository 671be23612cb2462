/*
 * Places diagram nodes on the grid points of a GridDrawing built from the diagram's graph, then
 * routes each link. LayoutWithProgress builds the graph along with maps from vertices and edges
 * back to the diagram's nodes and links. It scales each vertex's grid point by Spacing into a node
 * position, then gives each link a route from its origin's position to its destination's, adding
 * bend points in Compact mode.
 */
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Graphs;
using GraphPoint = IxvoTran.Graphs.Point;
using MauiPoint = Microsoft.Maui.Graphics.Point;

#pragma warning disable CS1591

/// <summary>
/// Spacing converts grid units to diagram units, 20 by default; Compact enables bend points on
/// replaced edges.
/// </summary>
internal class GridDrawingSettings
{
  private FlowDirection direction;
  private bool compact;
  private double spacing;

  public GridDrawingSettings()
  {
    direction = FlowDirection.Forward;
    compact = false;
    spacing = 20d;
  }

  public FlowDirection Direction
  {
    get => direction;
    set => direction = value;
  }

  public bool Compact
  {
    get => compact;
    set => compact = value;
  }

  public double Spacing
  {
    get => spacing;
    set => spacing = value;
  }
}

internal class GraphGridLayouter
{
  private Graph graph = null!;
  private Dictionary<Vertex, ITreeMapNode> vertexMap = null!;
  private Dictionary<Edge, IConnectorLink> edgeMap = null!;

  public GraphGridLayouter()
  {
  }

  public bool Layout(IDiagramModel model, GridDrawingSettings settings)
  {
    return LayoutWithProgress(model, settings, null);
  }

  public bool LayoutWithProgress(IDiagramModel model, GridDrawingSettings settings, ProgressCallback? progress)
  {
    vertexMap = new Dictionary<Vertex, ITreeMapNode>();
    edgeMap = new Dictionary<Edge, IConnectorLink>();
    graph = GraphBuilder.BuildGraph(model, vertexMap, edgeMap);

    var drawing = new GridDrawing(graph, settings.Direction == FlowDirection.Backward, true);

    foreach (Vertex vertex in graph.Vertices)
    {
      ITreeMapNode node = vertexMap[vertex];
      GraphPoint point = drawing.VertexPoints[vertex];
      // Grid Y is negated, so a grid point (2, 3) with Spacing 20 lands at (40, −60).
      node.position = new MauiPoint(point.X * settings.Spacing, -point.Y * settings.Spacing);
    }

    foreach (Edge edge in graph.Edges)
    {
      IConnectorLink link = edgeMap[edge];
      var points = new ArrayList();
      points.Add(link.Origin.position);

      // Only with Compact set, an edge that GridDrawing replaced by a chain gets one bend at each
      // intermediate vertex; otherwise the route has just its two ends.
      if (drawing.NonplanarReplacement.ContainsKey(edge) && settings.Compact)
      {
        List<Edge> replacement = drawing.NonplanarReplacement[edge];
        for (int i = 0; i < replacement.Count - 1; i++)
        {
          Edge segment = replacement[i];
          Vertex bend = segment.Destination;
          GraphPoint bendPoint = drawing.VertexPoints[bend];
          // Bend X is shifted by −5 plus a share of Spacing set by the segment's index among the
          // bend vertex's edges, so links through one vertex are spread apart; index 1 of 4 with
          // Spacing 20 adds 5 − 5 = 0.
          var point = new MauiPoint(
            bendPoint.X * settings.Spacing - 5d + settings.Spacing * bend.Edges.IndexOf(segment) / bend.Edges.Count,
            -bendPoint.Y * settings.Spacing);
          points.Add(point);
        }
      }

      points.Add(link.Destination.position);
      link.SetRoute(points);
    }

    return true;
  }
}
