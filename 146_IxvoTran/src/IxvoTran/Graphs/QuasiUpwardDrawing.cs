using System;
using System.Collections.Generic;
using System.Linq;
#if !WPF
using System.Windows;
#else
using System.Windows;
#endif

namespace IxvoTran.Graphs
{
	// At this stage only rectilinear drawings are supported.
	public class QuasiUpwardDrawing
	{
		protected Dictionary<Vertex, PointF> vertexPoints;
		protected Dictionary<Edge, List<PointF>> edgePoints;

		/// <summary>
		/// Computes the drawing.
		/// </summary>
		/// <param name="graph">The drawn graph.</param>
		public QuasiUpwardDrawing(Graph graph)
		{
			if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, PointF>();
				foreach (Vertex v in graph.Vertices)
					vertexPoints.Add(v, new PointF());

				edgePoints = new Dictionary<Edge, List<PointF>>();
				return;
			}

			Dictionary<Edge, List<Edge>> planarizationLinkMap = new Dictionary<Edge, List<Edge>>();
			var planarized = graph.Planarize(planarizationLinkMap);
			planarized.SetItemIndices();

			var splitLinks = planarized.PlanarMakeBiconnected();

			List<Edge> tempLinks = new List<Edge>();
			foreach (Edge e in planarized.Edges)
				e.isFlagged = false;

			Graph.BimodalSplit splits = null;

			emb = planarized.GetPlanarEmbedding();

			if (!emb.IsBimodal())
			{
				bool unexpectedBicc = false;
				foreach (Edge e in splitLinks)
				{
					if (planarized.vertexCopyToOrigMap.ContainsKey(e.Origin) &&
						planarized.vertexCopyToOrigMap.ContainsKey(e.Destination))
						continue;
						// this link existed since before
					else
					{
						// this link is a back edge in DFS and will be an articulation point
						unexpectedBicc = true;
						break;
					}
				}

				if (unexpectedBicc)
					tempLinks = graph.MakeBiconnected();
				else
				{
					foreach (Edge link in splitLinks)
					{
						// map and add link to original graph
						var so = planarized.vertexCopyToOrigMap[link.Origin];
						var to = planarized.vertexCopyToOrigMap[link.Destination];
						var tempLink = graph.AddEdge(so, to);
						tempLinks.Add(tempLink);
					}
				}
				
				// reinitialize the stuff, becuase it has changed in the graph
				splits = graph.MakeBimodal();

				planarizationLinkMap = new Dictionary<Edge, List<Edge>>();
				planarized = graph.Planarize(planarizationLinkMap, splits.splitMap.Keys);

				emb = planarized.GetPlanarEmbedding();

				// restore the contracted vertices
				foreach (var pair in splits.splitMap)
				{
					var restoredEdge = planarized.edgeOrigToCopyMap[pair.Key];
					var restoredVertex = planarized.AddVertex(pair.Value.debugId);
					planarized.vertexCopyToOrigMap[restoredVertex] = pair.Value;
					planarized.vertexOrigToCopyMap[pair.Value] = restoredVertex;
					emb.ContractEdge(restoredEdge, restoredVertex);
				}
				splits.Undo();
				splits.UndoOnCopy(planarized);
			}

			DoQuasiUpward(graph, planarized, emb, planarizationLinkMap, tempLinks);
		}

		// Used internally to require minimal calculation over
		// an already computed backing graph
		internal QuasiUpwardDrawing(Graph graph, Graph planarized, Embedding emb,
			Dictionary<Edge, List<Edge>> planarizationLinkMap)
		{
			DoQuasiUpward(graph, planarized, emb, planarizationLinkMap, new List<Edge>());
		}

		private void DoQuasiUpward(Graph graph, Graph planarized, Embedding emb,
			Dictionary<Edge, List<Edge>> planarizationLinkMap, List<Edge> tempLinks)
		{
			this.graph = planarized;
			this.emb = emb;

			Network network = new Network();
			Vertex s = network.AddVertex("s");
			Vertex t = network.AddVertex("t");

			// Translation dictionary. Maps from the vertices
			// of the graph to the vertices of the network.
			Dictionary<Vertex, Vertex> graphMap = new Dictionary<Vertex, Vertex>();

			// Create vertices that correspond to the graph vertices
			// with no incoming and/or no outgoing edges.
			foreach (Vertex v in planarized.Vertices)
			{
				// Skip adding the vertex if it has both incoming and
				// outgoing edges.
				if (v.InEdges.Count != 0 && v.OutEdges.Count != 0)
					continue;

				Vertex w = network.AddVertex(v.debugId);
				graphMap[v] = w;
			}

			// Create a vertex for each face in the graph and
			// a dictionary for mapping faces to vertices.
			Dictionary<Face, Vertex> faceMap = new Dictionary<Face, Vertex>();

			// And a second dictionary mapping in the opposite direction
			Dictionary<Vertex, Face> reverseFaceMap = new Dictionary<Vertex, Face>();

			foreach (Face f in emb.Faces)
			{
				Vertex v = network.AddVertex(f.ToString());
				faceMap[f] = v;
				reverseFaceMap[v] = f;

				foreach (Vertex fs in f.GetVertices())
				{
					// Add directed edges from the existing vertices
					// of the graph contained in the face, to that
					// face, with capacity 1 and cost 0
					if (fs.InEdges.Count == 0 || fs.OutEdges.Count == 0)
					{
						Vertex mv = graphMap[fs];
						Edge e = network.AddEdge(mv, v);
						e.Capacity = 1;
						e.Cost = 0;
					}
				}
			}

			// Add directed edges between adjacent faces
			// with capacity infinity and cost 2.
			List<Edge> faceLinks = new List<Edge>();
			foreach (Face f1 in emb.Faces)
				foreach (Face f2 in emb.Faces)
					if (f1 != f2)
						if (f1.AdjacentTo(f2))
						{
							// They are adjacent.
							Vertex sFace = faceMap[f1];
							Vertex tFace = faceMap[f2];

							Edge e = network.AddEdge(sFace, tFace);

							e.Capacity = int.MaxValue;
							e.Cost = 2;

							faceLinks.Add(e);
						}

			// Add edge from the source to all the vertices created
			// for the graph with capacity 1 and cost 0.
			foreach (Vertex v in graphMap.Values)
			{
				Edge e = network.AddEdge(s, v);
				e.Capacity = 1;
				e.Cost = 0;

				// Increases the demand of the source.
				s.Balance++;
			}

			// Connect each inner cycle face-vertex to the source with capacity 1,
			// and every other face-vertex to the sink with the quasi capacity
			// of the face; all with cost 0.
			foreach (Face f in faceMap.Keys)
			{
				Vertex v = faceMap[f];
				if (f.IsCycle() && f != emb.ExternalFace)
				{
					Edge e = network.AddEdge(s, v);
					e.Capacity = 1;
					e.Cost = 0;
					s.Balance++;
				}
				else
				{
					Edge e = network.AddEdge(v, t);
					e.Capacity = emb.QuasiCapacity(f);
					e.Cost = 0;

					// Increases demand of the sink by the capacity
					// of the edge.			
					t.Balance -= e.Capacity;
				}
			}

			if (s.Balance != -t.Balance)
			{
				PolylineDrawing drawing = new PolylineDrawing(graph);
				vertexPoints = drawing.VertexPoints;
				edgePoints = drawing.EdgePoints;

				foreach (Edge link in tempLinks)
					graph.RemoveEdge(link);
				return;
			}

			bool mcfResult = network.MinCostFlow(s, t);

			// Get the results of the flow.

			// Maps each split edge to the vertices inserted into it.
			Dictionary<Edge, List<Vertex>> dummyVertices = new Dictionary<Edge, List<Vertex>>();

			foreach (var f in faceLinks)
			{
				if (f.Flow > 0)
				{
					Vertex fO = f.Origin;
					Vertex fD = f.Destination;
					Face fFO = reverseFaceMap[fO];
					Face fFD = reverseFaceMap[fD];
					Edge commonEdge = fFO.GetCommonEdge(fFD);

					var vertices = SplitCommonEdge(commonEdge, f.Flow, fFO, fFD);

					foreach (var v in vertices)
						fFD.BigAngles.Add(v);

					dummyVertices[commonEdge] = vertices;
				}
			}

			foreach (var v in graphMap.Keys)
			{
				Vertex nV = graphMap[v];
				foreach (Edge e in nV.OutEdges)
				{
					if (e.Flow == 1)
					{
						Face f = reverseFaceMap[e.Destination];
						f.BigAngles.Add(v);
					}
				}
			}

			PolylineDrawing r = ComputeDrawing();

			// Now we have to translate the graph to our graph
			// and store the calculated values
			vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex v in graph.Vertices)
				vertexPoints[v] = r.VertexPoints[planarized.vertexOrigToCopyMap[v]];

			edgePoints = new Dictionary<Edge, List<PointF>>();
			foreach (Edge e in graph.Edges)
			{
				if (r.EdgePoints.ContainsKey(planarized.edgeOrigToCopyMap[e]))
					edgePoints[e] = r.EdgePoints[planarized.edgeOrigToCopyMap[e]];
			}

			foreach (Edge e in dummyVertices.Keys)
			{
				List<Vertex> allDummies = new List<Vertex>();
				allDummies.Add(e.Origin);
				foreach (Vertex v in dummyVertices[e])
					allDummies.Add(v);
				allDummies.Add(e.Destination);

				List<PointF> points = new List<PointF>();
				for (int i = 0; i < allDummies.Count - 1; i++)
				{
					List<PointF> ps = GetEdgePointsBetweenVertices(allDummies[i],
						allDummies[i + 1], r);

					foreach (PointF p in ps)
					{
						if (points.Count > 0)
							if (points[points.Count - 1].Equals(p))
								continue;

						points.Add(p);
					}
				}

				if (planarized.edgeCopyToOrigMap.ContainsKey(e))
					edgePoints[planarized.edgeCopyToOrigMap[e]] = points;
				else
					// the subdivision links
					r.EdgePoints[e] = points;
			}

			foreach (var origLink in planarizationLinkMap)
				edgePoints[origLink.Key] = MergeEdgePoints(origLink.Value, r.EdgePoints);

			foreach (Edge link in tempLinks)
				graph.RemoveEdge(link);
		}

		#region helper methods

		/// <summary>
		/// Returns the x-, y-points between two vertices.
		/// The points are ordered in the direction from v1 to v2.
		/// </summary>
		private List<PointF> GetEdgePointsBetweenVertices(Vertex v1, Vertex v2, PolylineDrawing graph)
		{
			Edge link = v1.GetCommonEdge(v2);
			var points = graph.EdgePoints[link];

			if (v1 == link.Destination)
			{
				// Reverse the list of points to match the direction of v1 to v2.
				points = new List<PointF>(points);
				points.Reverse();
			}

			return points;
		}

		/// <summary>
		/// Splits the common edges of the given faces. The two faces must be adjacent to each other.
		/// The common edge is replaced with a chain of new vertices 
		/// and edges in between, in both faces.
		/// 
		/// c.i. figure 4.19.
		/// </summary>
		private List<Vertex> SplitCommonEdge(Edge commonEdge, int count, Face face1, Face face2)
		{
			// adds the new vertices and edges to this.graph

			var vertices = new List<Vertex>();
			var edges = AddNewVerticesAndEdges(commonEdge, count, vertices);

			foreach (var v in vertices)
				graph.Vertices.Add(v);

			foreach (var e in edges)
				graph.AddEdge(e);

			foreach (var v in vertices)
			{
				emb.Add(v);
				emb[v].AddRange(v.Edges);
			}

			// Inserting the first edge of the chain before the original edge
			// in the adjacencylists of the endpoints of the original edge.
			int origin = emb[commonEdge.Origin].IndexOf(commonEdge);
			emb[commonEdge.Origin].Insert(origin, edges[0]);
			int destination = emb[commonEdge.Destination].IndexOf(commonEdge);
			emb[commonEdge.Destination].Insert(destination, edges[edges.Count - 1]);

			// Change references to the edges in the faces.
			face1.ReplaceEdge(commonEdge, edges);
			face2.ReplaceEdge(commonEdge, edges);

			// Remove the old edge.
			emb[commonEdge.Origin].Remove(commonEdge);
			bool removedLink = emb[commonEdge.Destination].Remove(commonEdge);
			graph.RemoveEdge(commonEdge);

			return vertices;
		}

		/// <summary>
		/// Creates twice the given count of vertices and the edges that chain them
		/// between the endpoints of the given edge.
		/// </summary>
		private List<Edge> AddNewVerticesAndEdges(Edge link, int count, List<Vertex> vertices)
		{
			// take v1 and v2 and create n of 'm' vertices inbetween.
			// create n+1 of 'm' edges to connect the vertices

			vertices.Add(link.Origin);

			for (int i = 0; i < count * 2; i++)
				vertices.Add(new Vertex());

			vertices.Add(link.Destination);

			// The edges alternate in direction along the chain
			List<Edge> edges = new List<Edge>();
			for (int i = 0; i < vertices.Count - 1; i++)
			{
				Edge e;
				if (i % 2 == 0)
					e = new Edge(vertices[i], vertices[i + 1]);
				else
					e = new Edge(vertices[i + 1], vertices[i]);

				edges.Add(e);
			}

			vertices.RemoveAt(0);
			vertices.RemoveAt(vertices.Count - 1);

			return edges;
		}

		#endregion

		#region Draws the drawing  from the flows in the flow network

		/// <summary>
		/// An output of the MinCostFlow is a transformed flow network. It's computed here and
		/// return as a polyline drawing.
		/// </summary>
		private PolylineDrawing ComputeDrawing()
		{
			// From every face we will make a cycle, which are nested into each other.
			faceMap = new Dictionary<Face, List<VertexAngle>>();

			foreach (Face f in emb.Faces)
			{
				// Foreach link in the face (= cycle) we have to
				// determine the big angles of it.
				List<VertexAngle> cycle = new List<VertexAngle>();
				faceMap[f] = cycle;

				for (int i = 0; i < f.Edges.Count; i++)
				{
					Edge e1 = f.Edges[i];
					Edge e2 = f.Edges[(i + 1) % f.Edges.Count];

					if (e1.Origin == e2.Origin)
					{
						VertexAngle l = new VertexAngle();
						l.AnchorVertex = e1.Origin;
						l.Kind = f.BigAngles.Contains(l.AnchorVertex) ? AngleKind.OriginBig : AngleKind.OriginSmall;
						cycle.Add(l);
					}
					else if (e1.Destination == e2.Destination)
					{
						VertexAngle l = new VertexAngle();
						l.AnchorVertex = e1.Destination;
						l.Kind = f.BigAngles.Contains(l.AnchorVertex) ? AngleKind.DestinationBig : AngleKind.DestinationSmall;
						cycle.Add(l);
					}
				}
			}

			foreach (Face face in emb.Faces)
				// Ignore the external face.
				if (face != emb.ExternalFace)
					this.AddFace(face);

			// Adds the external face.
			AddFace(emb.ExternalFace);

			var embed = AddSTEmbedding();
			return new PolylineDrawing(graph, embed);
		}

		/// <summary>
		/// Adds a face to the drawing. While the face contains a big-small-small angle pattern,
		/// the pattern is collapsed into a single edge and the resulting face is processed.
		/// </summary>
		/// <param name="face">The face to process.</param>
		private void AddFace(Face face)
		{
			VertexAngle[] smallList = FindBigPattern(faceMap[face]);
			if (smallList == null)
				return;

			// collapse the pattern to one edge and continue
			// with the resulting face.
			Face nFace = SimplifyCycle(face, smallList);

			AddFace(nFace);
		}

		/// <summary>
		/// Replaces the found pattern with one edge in a copy of the given face and returns
		/// the new face. The FaceMap is updated as well.
		/// </summary>
		private Face SimplifyCycle(Face affectedFace, VertexAngle[] pattern)
		{
			Face nFace = new Face(affectedFace);
			
			Vertex s = pattern[0].AnchorVertex;
			Vertex t = pattern[2].AnchorVertex;

			Edge from = nFace.EdgeFromVertex(s);
			Edge to = nFace.EdgeFromVertex(t);

			List<Edge> removeList = new List<Edge>();

			int index = nFace.Edges.IndexOf(from);
			for (int i = 0; i < nFace.Edges.Count; i++)
			{
				Edge e = nFace.Edges[(index + i) % nFace.Edges.Count];
				if (e == to)
					break;
				removeList.Add(e);
			}

			// Edge derived from the pattern.
			// Also add those edges to the face.
			Edge nEdge = pattern[0].Kind == AngleKind.OriginBig ?
				graph.AddEdge(pattern[2].AnchorVertex, pattern[0].AnchorVertex) :
				graph.AddEdge(pattern[0].AnchorVertex, pattern[2].AnchorVertex);

			emb.InsertEdge(nEdge, nEdge.Origin, nFace);
			emb.InsertEdge(nEdge, nEdge.Destination, nFace);
			nFace.Edges.Insert(index, nEdge);

			foreach (var e in removeList)
			{
				bool a = nFace.Edges.Remove(e);
			}

			var links = new List<VertexAngle>(faceMap[affectedFace]);
			bool s1 = links.Remove(pattern[0]);
			bool s2 = links.Remove(pattern[1]);
			faceMap[nFace] = links;

			return nFace;
		}


		/// <summary>
		/// Represents an angle of a face at a vertex where both face edges
		/// leave or both enter the vertex.
		/// </summary>
		private struct VertexAngle
		{
			public Vertex AnchorVertex;
			public AngleKind Kind;
		}

		private enum AngleKind
		{
			OriginBig = 0,
			DestinationBig = 1,
			OriginSmall = 2,
			DestinationSmall = 3
		}

		Embedding emb;
		Graph graph;
		Dictionary<Face, List<VertexAngle>> faceMap;

		private VertexAngle[] FindBigPattern(List<VertexAngle> links)
		{
			// The pattern has to be at least 3 links.
			if (links.Count < 3)
				return null;

			for (int i = 0; i < links.Count; i++)
			{
				VertexAngle l1 = links[i];
				VertexAngle l2 = links[(i + 1) % links.Count];
				VertexAngle l3 = links[(i + 2) % links.Count];

				// big small small patterns
				if ((l1.Kind == AngleKind.OriginBig &&
					l2.Kind == AngleKind.DestinationSmall &&
					l3.Kind == AngleKind.OriginSmall)
					||
					(l1.Kind == AngleKind.DestinationBig &&
					l2.Kind == AngleKind.OriginSmall &&
					l3.Kind == AngleKind.DestinationSmall))
				{
					VertexAngle[] small = new VertexAngle[3];
					small[0] = l1;
					small[1] = l2;
					small[2] = l3;
					return small;
				}
			}

			return null;
		}

		/// <summary>
		/// Essentially what Tamassia described in figure 4.20.
		/// </summary>
		private StEmbedding AddSTEmbedding()
		{
			List<Vertex> sources = new List<Vertex>();
			List<Vertex> sinks = new List<Vertex>();

			var faceList = emb.ExternalFace.EnumVertices();
			// find the first vertex with the characteristics
			int startIndex = -1;
			bool? firstType = null;
			for (int i = 0; i < faceList.Count; i++)
			{
				var v = faceList[i];
				if (v.InEdges.Count == 0)
				{
					// source
					if (firstType == true)
					{
						startIndex = i;
						break;
					}
					else
						firstType = false;
				}

				if (v.OutEdges.Count == 0)
				{
					// sink
					if (firstType == false)
					{
						startIndex = i;
						break;
					}
					else
						firstType = true;
				}
			}

			for (int i = 0; i < faceList.Count; i++)
			{
				var v = faceList[(startIndex + i) % faceList.Count];
				if (v.InEdges.Count == 0)
					sources.Add(v);

				if (v.OutEdges.Count == 0)
					sinks.Add(v);
			}

			Vertex s;
			if (sources.Count > 1)
			{
				// Needs a new source and a new edge from the new source
				// to each old source
				s = graph.AddVertex();
				emb.Add(s);

				foreach (var v in sources)
				{
					Edge e = graph.AddEdge(s, v);
					emb.InsertEdge(e, v, emb.ExternalFace);
					emb[s].Add(e);
				}
			}
			else
				s = sources[0];

			Vertex t;
			if (sinks.Count > 1)
			{
				// Needs a new sink and a new edge from each old
				// sink to the new sink
				t = graph.AddVertex();
				emb.Add(t);

				foreach (var v in sinks)
				{
					Edge e = graph.AddEdge(v, t);
					emb.InsertEdge(e, v, emb.ExternalFace);
					emb[t].Add(e);
				}
			}
			else
				t = sinks[0];

			if (s.EdgeTo(t) == null)
			{
				Edge e = graph.AddEdge(s, t);
				if (sources.Count == 1)
					emb.InsertEdge(e, s, emb.ExternalFace);
				else
					emb[s].Add(e);

				if (sinks.Count == 1)
					emb.InsertEdge(e, t, emb.ExternalFace);
				else
					emb[t].Add(e);
			}

			StEmbedding stEmbedding = new StEmbedding();
			stEmbedding.Embedding = this.emb;
			stEmbedding.S = s;
			stEmbedding.T = t;

			return stEmbedding;
		}

		/// <summary>
		/// Combines all the points between the given vertices to form the polyline of the original edge.
		/// </summary>
		internal static List<PointF> MergeEdgePoints(List<Edge> links, Dictionary<Edge, List<PointF>> points)
		{
			List<PointF> result = new List<PointF>();
			foreach (var link in links)
			{
				foreach (var point in points[link])
				{
					if (result.Count > 0)
						if (point.Equals(result[result.Count - 1]))
							continue;

					result.Add(point);
				}
			}

			return result;
		}

		#endregion

		public Dictionary<Vertex, PointF> VertexPoints
		{
			get { return this.vertexPoints; }
		}

		public Dictionary<Edge, List<PointF>> EdgePoints
		{
			get { return this.edgePoints; }
		}

	}
}
