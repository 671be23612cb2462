/*
 * Turns a graph into drawing coordinates built from a visibility representation. Each vertex is
 * placed at the midpoint of its horizontal segment, and each edge becomes a polyline that bends
 * along its vertical segment. The general constructor first makes an st-planar copy of the graph
 * and lays it out. It then maps the copy's points back to the original vertices and edges, joins
 * the pieces of split edges and finally undoes the planarization. The second constructor lays out
 * a given st graph and embedding directly, with no mapping step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Arranges a graph as a polyline drawing.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class is used to aggregate the results of the method <see cref="Graph.PolylineLayout()"/>.
	/// </para>
	/// </remarks>
	public class PolylineDrawing
	{
		/// <summary>
		/// Constructs the drawing for a specified graph.
		/// </summary>
		public PolylineDrawing(Graph graph)
		{
			// With no vertices or no edges, planarization is skipped: every vertex gets a default
			// PointF and no edge gets a polyline.
			if (graph.Vertices.Count == 0 ||
				graph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex,PointF>();
				foreach (Vertex v in graph.Vertices)
					vertexPoints.Add(v, new PointF());
				edgePoints = new Dictionary<Edge,List<PointF>>();
				return;
			}

			Graph.StPlanarization planar = graph.MakeStPlanar();
			Visibility visibility = new Visibility(planar.TargetGraph);

			this.vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex v in planar.TargetGraph.Vertices)
			{
				var hseg = visibility.VertexSegments[v];
				// For example, a segment from x1 = 2 to x2 = 6 at y = 3 gives the point (4, 3).
				PointF p = new PointF((hseg.x1 + hseg.x2) / 2f, hseg.y);
				this.vertexPoints[v] = p;
			}

			this.edgePoints = new Dictionary<Edge, List<PointF>>();
			foreach (Edge e in planar.TargetGraph.Edges)
			{
				List<PointF> list = new List<PointF>();
				VSegment vseg = visibility.EdgeSegments[e];

				Vertex o = e.Origin;
				HSegment oseg = visibility.VertexSegments[o];
				Vertex d = e.Destination;
				HSegment dseg = visibility.VertexSegments[d];
				list.Add(this.vertexPoints[o]);
				// Bends are added only when the edge spans more than one row. For oseg.y = 2 and
				// dseg.y = 5 the list is origin, (vseg.x, 3), (vseg.x, 4), destination. For dseg.y
				// = 4 only (vseg.x, 3) is added, and for dseg.y = 3 the edge is a straight
				// segment.
				if (dseg.y > oseg.y + 1)
				{
					list.Add(new PointF(vseg.x, oseg.y + 1));
					if (dseg.y > oseg.y + 2)
						list.Add(new PointF(vseg.x, dseg.y - 1));
				}
				list.Add(this.vertexPoints[d]);

				this.edgePoints[e] = list;

				// st graph contains edges reversed to make a single source and a
				// single target
				if (e.isReverse)
					this.edgePoints[e].Reverse();
			}

			// STEP 3: Undo the application of algorithm //
			Dictionary<Vertex, PointF> planarVertexPoints = this.vertexPoints;
			// The results are re-keyed by the input graph's vertices through vertexOrigToCopyMap,
			// so callers never see the planar copy's objects.
			this.vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex v in graph.Vertices)
				this.vertexPoints[v] = planarVertexPoints[planar.TargetGraph.vertexOrigToCopyMap[v]];

			Dictionary<Edge, List<PointF>> planarEdgePoints = edgePoints;
			edgePoints = new Dictionary<Edge, List<PointF>>();
			// Only edges whose copy received a polyline are taken directly; the EdgeChains loop
			// below fills in the edges represented by a chain of copy edges.
			foreach (Edge e in graph.Edges)
				if (planarEdgePoints.ContainsKey(planar.TargetGraph.edgeOrigToCopyMap[e]))
					this.edgePoints[e] = planarEdgePoints[planar.TargetGraph.edgeOrigToCopyMap[e]];

			foreach (var pair in planar.EdgeChains)
				edgePoints[pair.Key] = JoinEdgePoints(pair.Value, planarEdgePoints);

			// This runs after chains are joined, so joined polylines are also flipped back to the
			// input edge's direction.
			foreach (Edge e in graph.Edges)
				if (planar.Conversion.ReversedEdges.Contains(e))
					edgePoints[e].Reverse();

			// revert changes to matching edges
			planar.Undo();
		}

		/// <summary>
		/// Concatenates the polylines of consecutive edges, skipping a point equal to the last one
		/// added. For example, [A,B,C] followed by [C,D] yields [A,B,C,D].
		/// </summary>
		internal static List<PointF> JoinEdgePoints(
			List<Edge> edges, Dictionary<Edge, List<PointF>> edgeSegments)
		{
			List<PointF> result = new List<PointF>();

			foreach (Edge e in edges)
				foreach (PointF p in edgeSegments[e])
					if (result.Count == 0 || !p.Equals(result[result.Count - 1]))
						result.Add(p);

			return result;
		}

		/// <summary>
		/// Constructs the drawing for a specified graph and ST-ordering.
		/// </summary>
		public PolylineDrawing(Graph stGraph, StEmbedding stEmbedding)
		{
			if (stGraph.Vertices.Count == 0 ||
				stGraph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, PointF>();
				foreach (Vertex v in stGraph.Vertices)
					vertexPoints.Add(v, new PointF());
				edgePoints = new Dictionary<Edge, List<PointF>>();
				return;
			}
			// Keys stay the stGraph's own vertices and edges, because no planar copy is made here.
			Visibility visibility = new Visibility(stGraph, stEmbedding);

			this.vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex v in stGraph.Vertices)
			{
				var hseg = visibility.VertexSegments[v];
				PointF p = new PointF((hseg.x1 + hseg.x2) / 2f, hseg.y);
				this.vertexPoints[v] = p;
			}

			this.edgePoints = new Dictionary<Edge, List<PointF>>();
			foreach (Edge e in stGraph.Edges)
			{
				List<PointF> list = new List<PointF>();
				VSegment vseg = visibility.EdgeSegments[e];

				Vertex o = e.Origin;
				HSegment oseg = visibility.VertexSegments[o];
				Vertex d = e.Destination;
				HSegment dseg = visibility.VertexSegments[d];
				list.Add(this.vertexPoints[o]);
				if (dseg.y > oseg.y + 1)
				{
					list.Add(new PointF(vseg.x, oseg.y + 1));
					if (dseg.y > oseg.y + 2)
						list.Add(new PointF(vseg.x, dseg.y - 1));
				}
				list.Add(this.vertexPoints[d]);

				this.edgePoints[e] = list;

				// st graph contains edges reversed to make a single source and a
				// single target
				if (e.isReverse)
					this.edgePoints[e].Reverse();
			}
		}

		protected Dictionary<Vertex, PointF> vertexPoints;
		protected Dictionary<Edge, List<PointF>> edgePoints;

		public Dictionary<Vertex, PointF> VertexPoints
		{
			get { return vertexPoints; }
		}

		public Dictionary<Edge, List<PointF>> EdgePoints
		{
			get { return edgePoints; }
		}
	}
}
