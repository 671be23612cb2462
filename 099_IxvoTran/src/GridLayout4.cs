using System;
using System.Drawing;
using IxvoTran.Graphs;
#if !MAUI
using PointF = System.Drawing.PointF;
#endif
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Places nodes at integer grid points from GridDrawing, scaled by GridSize.
/// </summary>
internal class GridLayout4
{
	Graph graph;
	Dictionary<Vertex, ILayoutNode> vertices;
	Dictionary<Edge, ILayoutLink> edges;

	public GridLayout4()
	{
	}

	public bool Layout(IGraph layoutGraph, GridLayoutSettings2 grid2Layout)
	{
		return Layout(layoutGraph, grid2Layout, null);
	}

	public bool Layout(IGraph layoutGraph, 
		GridLayoutSettings2 grid2Layout, ProgressCallback progressProc)
	{
		vertices = new Dictionary<Vertex, ILayoutNode>();
		edges = new Dictionary<Edge, ILayoutLink>();

		graph = GraphBuilder.BuildGraph(layoutGraph, vertices, edges);

		GridDrawing drawing = new GridDrawing(
			graph, (grid2Layout.Orientation == RouteMode.LeftToRight), true);

		foreach (Vertex vertex in graph.Vertices)
		{
			ILayoutNode node = vertices[vertex];
			IxvoTran.Graphs.Point p = drawing.VertexPoints[vertex];

			// Y is negated because the grid's Y runs opposite to the diagram's Y axis.
			node.Center = new PointF(
				p.X * grid2Layout.GridSize,
				-p.Y * grid2Layout.GridSize);
		}

		foreach (Edge edge in graph.Edges)
		{
			ILayoutLink link = edges[edge];
			ArrayList points = new ArrayList();
			points.Add(link.Origin.Center);

			if (drawing.NonplanarReplacement.ContainsKey(edge) &&
				grid2Layout.BendNonplanarLinks)
			{
				List<Edge> parts = drawing.NonplanarReplacement[edge];
				// The last part ends at the real destination, so only the crossing vertices
				// between parts become bends.
				for (int i = 0; i < parts.Count - 1; i++)
				{
					Edge first = parts[i];
					Vertex n1 = first.Destination;
					IxvoTran.Graphs.Point s = drawing.VertexPoints[n1];

					// The bend is moved along X by the part's index among the crossing vertex's
					// edges, so links through the same crossing get separate points.
					PointF p = new PointF(
						s.X * grid2Layout.GridSize - 5f + 
						grid2Layout.GridSize * n1.Edges.IndexOf(first) / n1.Edges.Count, 
						-s.Y * grid2Layout.GridSize);

					points.Add(p);
				}
			}

			points.Add(link.Destination.Center);
			link.SetPoints(points);
		}

		return true;
	}
}
