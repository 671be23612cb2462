using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Implements an algorithm for polyline drawing of graphs.
	/// </summary>
	/// <remarks>
	/// Vertices are placed at the middle of their horizontal segments in a visibility
	/// representation, and edges follow their vertical segments, which gives
	/// at most two bends per edge.
	/// </remarks>
	public class PolylineDrawing
	{
		/// <summary>
		/// Initializes a new instance of the PolylineDrawing class for specified graph.
		/// </summary>
		/// <param name="graph">The graph to be drawn.</param>
		public PolylineDrawing(Graph graph)
		{
			// With no vertices or no edges, every vertex sits at the default point and no edge
			// gets points.
			if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, PointF>();

				foreach (Vertex v in graph.Vertices)
				{
					vertexPoints.Add(v, default(PointF));
				}

				edgePoints = new Dictionary<Edge, List<PointF>>();
				return;
			}

			Graph.StPlanarization planarization = graph.MakeStPlanar();
			Visibility vg = new Visibility(planarization.StGraph);
			vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex v in planarization.StGraph.Vertices)
			{
				HSegment hSeg = vg.VertexSegments[v];
				// Midpoint of the vertex segment; x1 = 2 and x2 = 6 give x = 4.
				PointF pt = new PointF((hSeg.x1 + hSeg.x2) / 2, hSeg.y);
				vertexPoints[v] = pt;
			}

			edgePoints = new Dictionary<Edge, List<PointF>>();
			foreach (Edge e in planarization.StGraph.Edges)
			{
				List<PointF> points = new List<PointF>();
				VSegment eseg = vg.EdgeSegments[e];

				Vertex u = e.Origin;
				HSegment useg = vg.VertexSegments[u];
				Vertex w = e.Destination;
				HSegment wseg = vg.VertexSegments[w];

				points.Add(vertexPoints[u]);
				// Bends are added only when the end vertices are more than one row apart. For
				// example, with useg.y = 2 and wseg.y = 5, the bends are at y = 3 and y = 4. With
				// wseg.y = 4 there is one bend at y = 3, and with wseg.y = 3 there is none.
				if (wseg.y > useg.y + 1)
				{
					points.Add(new PointF(eseg.x, useg.y + 1));
					if (wseg.y > useg.y + 2)
					{
						points.Add(new PointF(eseg.x, wseg.y - 1));
					}
				}
				points.Add(vertexPoints[w]);

				edgePoints[e] = points;

				if (e.Reversed)
					edgePoints[e].Reverse();
			}

			// map the results from the planarized copy back to the original graph
			Dictionary<Vertex, PointF> copyVertexPoints = vertexPoints;
			vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex v in graph.Vertices)
			{
				vertexPoints[v] = copyVertexPoints[planarization.StGraph.vertexOrigToCopyMap[v]];
			}

			Dictionary<Edge, List<PointF>> copyEdgePoints = edgePoints;
			edgePoints = new Dictionary<Edge, List<PointF>>();
			foreach (Edge e in graph.Edges)
			{
				// Original edges whose copy has no points are skipped here. Split edges are
				// assigned below by merging their pieces.
				if (copyEdgePoints.ContainsKey(planarization.StGraph.edgeOrigToCopyMap[e]))
					edgePoints[e] = copyEdgePoints[planarization.StGraph.edgeOrigToCopyMap[e]];
			}

			foreach (KeyValuePair<Edge, List<Edge>> split in planarization.SplitEdges)
			{
				edgePoints[split.Key] = MergeEdgePoints(split.Value, copyEdgePoints);
			}

			// Runs after merging, so a split edge's whole merged list is flipped at once.
			foreach (Edge e in graph.Edges)
			{
				if (planarization.Orientation.ReversedEdges.Contains(e))
					edgePoints[e].Reverse();
			}

			// Must come last, because the mapping above still reads the planarized copy and its
			// maps.
			planarization.Undo();
		}

		/// <summary>
		/// Initializes a new instance of the PolylineDrawing class for specified graph.
		/// </summary>
		/// <param name="stGraph">The graph to be aligned.</param>
		/// <param name="stEmbedding">The planar embedding of the graph.</param>
		public PolylineDrawing(Graph stGraph, StEmbedding stEmbedding)
		{
			if (stGraph.Vertices.Count == 0 || stGraph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, PointF>();

				foreach (Vertex v in stGraph.Vertices)
				{
					vertexPoints.Add(v, default(PointF));
				}

				edgePoints = new Dictionary<Edge, List<PointF>>();
				return;
			}

			// No planarization here, so results are keyed by the caller's own vertices and edges.
			Visibility vg = new Visibility(stGraph, stEmbedding);
			vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex v in stGraph.Vertices)
			{
				HSegment hSeg = vg.VertexSegments[v];
				PointF pt = new PointF((hSeg.x1 + hSeg.x2) / 2, hSeg.y);
				vertexPoints[v] = pt;
			}

			edgePoints = new Dictionary<Edge, List<PointF>>();
			foreach (Edge e in stGraph.Edges)
			{
				List<PointF> points = new List<PointF>();
				VSegment eseg = vg.EdgeSegments[e];

				Vertex u = e.Origin;
				HSegment useg = vg.VertexSegments[u];
				Vertex w = e.Destination;
				HSegment wseg = vg.VertexSegments[w];

				points.Add(vertexPoints[u]);
				if(wseg.y > useg.y + 1)
				{
					points.Add(new PointF(eseg.x, useg.y + 1));
					if (wseg.y > useg.y + 2)
					{
						points.Add(new PointF(eseg.x, wseg.y - 1));
					}
				}
				points.Add(vertexPoints[w]);

				edgePoints[e] = points;

				if (e.Reversed)
					edgePoints[e].Reverse();
			}
		}

		/// <summary>
		/// Each path edge must have an entry in allEdgePoints, or the indexer throws.
		/// </summary>
		internal static List<PointF> MergeEdgePoints(List<Edge> path, Dictionary<Edge, List<PointF>> allEdgePoints)
		{
			List<PointF> result = new List<PointF>();
			foreach (Edge e in path)
			{
				foreach (PointF pt in allEdgePoints[e])
				{
					// Drops a point equal to the previous one, so the vertex shared by consecutive
					// pieces appears once. For example, [A,B,C] + [C,D] gives [A,B,C,D].
					if (result.Count == 0 || !pt.Equals(result[result.Count - 1]))
						result.Add(pt);
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the coordinates of the drawn vertices.
		/// </summary>
		public Dictionary<Vertex, PointF> VertexPoints
		{
			get { return vertexPoints; }
		}

		/// <summary>
		/// Gets the bends of the drawn edges.
		/// </summary>
		public Dictionary<Edge, List<PointF>> EdgePoints
		{
			get { return edgePoints; }
		}
	
		protected Dictionary<Vertex, PointF> vertexPoints;
		protected Dictionary<Edge, List<PointF>> edgePoints;
	}
}
