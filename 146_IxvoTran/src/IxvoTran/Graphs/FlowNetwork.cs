/*
 * Gives integer grid positions to a graph's vertices and edge routes, handing the work to
 * OrthogonalDrawing when the graph has both vertices and edges. ConstructFlowNetwork turns each
 * edge's point list into one turn angle per bend.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	internal class FlowNetwork
	{
		public FlowNetwork(Graph graph)
		{
			// With no edges or no vertices there is nothing to route, so every vertex gets the
			// default Point and the edge map stays empty.
			if (graph.Vertices.Count == 0 ||
				graph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, Point>();
				foreach (Vertex v in graph.Vertices)
					vertexPoints.Add(v, new Point());

				edgePoints = new Dictionary<Edge, List<Point>>();
				bendAngles = new Dictionary<Edge, double[]>();
				drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);
			}
			else
			{
				OrthogonalDrawing drawing = new OrthogonalDrawing(graph, false);

				edgePoints      = drawing.EdgePoints;
				drawingGrid     = drawing.DrawingGrid;
				vertexPoints    = drawing.VertexPoints;
			}
		}

		private void ConstructFlowNetwork()
		{
			foreach (KeyValuePair<Edge, List<Point>> pair in edgePoints)
			{
				List<Point> points = pair.Value;

				int bendCount = points.Count - 1;  // Without ports
				int angleCount = bendCount - 1;
				double[] angles = new double[angleCount];

				// Each angle comes from the first and third point of three consecutive points. For
				// example, p1 (0,0) and p3 (2,1) give p1.X < p3.X and p1.Y < p3.Y, so the angle is
				// 3π/2. The loop runs points.Count-2 times, the same as the array length, so the
				// modulo never wraps.
				for (int i = 0; i < points.Count - 2; i++)
				{
					Point p1 = points[i];
					Point p2 = points[(i + 1) % points.Count];
					Point p3 = points[(i + 2) % points.Count];

					if (p1.X > p3.X)
					{
						if (p1.Y == p3.Y)
							angles[i] = Math.PI;
						else if (p1.Y < p3.Y)
							angles[i] = Math.PI / 2;
						else
							angles[i] = Math.PI * 3 / 2;
					}
					else if (p1.X < p3.X)
					{
						if (p1.Y == p3.Y)
							angles[i] = 0;
						else if (p1.Y < p3.Y)
							angles[i] = Math.PI * 3 / 2;
						else
							angles[i] = Math.PI / 2;
					}
					else  // p1.X == p3.X
					{
						if (p1.Y == p3.Y)
							angles[i] = 0;
						else if (p1.Y < p3.Y)
							angles[i] = 0;
						else
							angles[i] = Math.PI;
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

		private Dictionary<Vertex, Point> vertexPoints;
		private Dictionary<Edge, List<Point>> edgePoints;
		private DrawingGrid drawingGrid;
		private Dictionary<Edge, double[]> bendAngles;
	}
}
