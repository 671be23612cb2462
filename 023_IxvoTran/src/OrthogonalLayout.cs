/*
 * Produces an orthogonal drawing for a graph (vertex positions, edge bend points and a
 * DrawingGrid) and exposes them through read-only properties.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

internal class OrthogonalLayout
{
	Dictionary<Vertex, Point> vertexPoints;
	Dictionary<Edge, List<Point>> edgePoints;
	DrawingGrid drawingGrid;
	Dictionary<Edge, double[]> flowAngles;

	public OrthogonalLayout(Graph graph)
	{
		// A graph with no vertices or no edges skips OrthogonalDrawing: each vertex sits at a
		// default Point, edges get no routes, and the grid is built from these.
		if (graph.Vertices.Count == 0 ||
			graph.Edges.Count == 0)
		{
			vertexPoints = new Dictionary<Vertex, Point>();

			foreach (Vertex vertex in graph.Vertices)
			{
				vertexPoints.Add(vertex, new Point());
			}
			
			edgePoints = new Dictionary<Edge, List<Point>>();
			flowAngles = new Dictionary<Edge, double[]>();
			drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);

			return;
		}

		var algo = new OrthogonalDrawing(graph, false);
		
		edgePoints = algo.EdgePoints;
		drawingGrid = algo.DrawingGrid;
		vertexPoints = algo.VertexPoints;
	}

	public Dictionary<Vertex, Point> VertexPoints
	{
		get { return vertexPoints; }
	}

	public Dictionary<Edge, List<Point>> EdgePoints
	{
		get { return edgePoints; }
	}

	public DrawingGrid DrawingGrid
	{
		get { return drawingGrid; }
	}

	/// <summary>
	/// A quarter turn, π/2 radians.
	/// </summary>
	public double UnitFlowAngle
	{
		get { return Math.PI / 2; }
	}
}
