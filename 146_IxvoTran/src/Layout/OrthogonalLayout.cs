/*
 * Wraps OrthogonalDrawing to expose a graph's vertex points, edge bend points and drawing grid.
 * When the graph has no vertices or no edges, every vertex gets a default Point and edges get no
 * points. A DrawingGrid is then built from those maps.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace Layout
{
	class OrthogonalLayout
	{
		private Dictionary<Vertex, Point> vertexPoints;
		private Dictionary<Edge, List<Point>> edgePoints;
		private DrawingGrid drawingGrid;
		private Dictionary<Edge, double[]> slopesOfSegments;

		public OrthogonalLayout(Graph graph)
		{
			// A graph with vertices but no edges also takes this path, so OrthogonalDrawing only
			// sees graphs with at least one edge.
			if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, Point>();
				foreach (Vertex vertex in graph.Vertices)
					vertexPoints.Add(vertex, new Point());

				edgePoints = new Dictionary<Edge, List<Point>>();
				slopesOfSegments = new Dictionary<Edge, double[]>();
				drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);

				return;
			}

			OrthogonalDrawing gridDrawing = new OrthogonalDrawing(graph, false);
			edgePoints = gridDrawing.EdgePoints;
			drawingGrid = gridDrawing.DrawingGrid;
			vertexPoints = gridDrawing.VertexPoints;
		}

		private void slopeOfSegments()
		{
			foreach (KeyValuePair<Edge, List<Point>> edgePoint in edgePoints)
			{
				List<Point> points = edgePoint.Value;
				int count = points.Count - 1;
				int numOfSlopes = count - 1;
				double[] slopes = new double[numOfSlopes];
				for (int i = 0; i < points.Count - 2; i++)
				{
					Point before = points[i];
					Point bend = points[(i + 1) % points.Count];
					Point after = points[(i + 2) % points.Count];

					if (before.X > after.X)
					{
						if (before.Y == after.Y)
							slopes[i] = Math.PI;
						else if (before.Y < after.Y)
							slopes[i] = Math.PI * 0.5;
						else
							slopes[i] = Math.PI * 1.5;
					}
					else if (before.X < after.X)
					{
						if (before.Y == after.Y)
							slopes[i] = 0;
						else if (before.Y < after.Y)
							slopes[i] = Math.PI * 1.5;
						else
							slopes[i] = Math.PI * 0.5;
					}
					else
					{
						if (before.Y == after.Y)
							slopes[i] = 0;
						else if (before.Y < after.Y)
							slopes[i] = 0;
						else
							slopes[i] = Math.PI;
					}
				}
			}
		}

		public Dictionary<Vertex, Point> VertexPoints
		{
			get { return vertexPoints; }
		}

		public Dictionary<Edge, List<Point>> EdgePoints
		{
			get { return edgePoints; }
		}

		public DrawingGrid Grid
		{
			get { return drawingGrid; }
		}

		/// <summary>
		/// A right angle in radians, π/2.
		/// </summary>
		public double RightAngle
		{
			get { return Math.PI / 2; }
		}
	}
}
