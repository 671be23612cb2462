using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents a bend-minimal and crossing-minimal quasi-upward drawing of a database diagram.
	/// </summary>
	[CLSCompliant(false)]
	public class DatabaseDrawing
	{
		protected Dictionary<Vertex, PointF> vertexPoints;
		protected Dictionary<Edge, System.Collections.Generic.List<PointF>> edgePoints;

		/// <summary>
		/// Creates a drawing of the specified graph.
		/// </summary>
		public DatabaseDrawing(Graph graph)
		{
			// Step 0: prepare the original graph
			graph.SetItemIndices();

			// Step 1: replace tables with vertex chains
			Graph chainGraph = ReplaceTablesWithVertexChains(graph);

			// Step 2: planarize the graph
			Dictionary<Edge, List<Edge>> planarReplacement = new Dictionary<Edge, List<Edge>>();
			// Chain edges listed in attributeEdges are passed so the planarization can treat table
			// chains specially.
			Graph planarGraph = chainGraph.Planarize(planarReplacement, attributeEdges);

			// Step 2b: assign indices
			planarGraph.SetItemIndices();

			// Step 3: get the planar embedding
			Embedding embedding = planarGraph.GetPlanarEmbedding();

			// Step 4: contract chains
			planarGraph.SetItemIndices();
			// Contraction loops over the original vertices and uses vertexChainMap, so step 1 must
			// have mapped every vertex.
			foreach (Vertex vertex in graph.Vertices)
				ContractChain(vertex, planarGraph, embedding);

			// Step 5: update edge mappings
			planarGraph.SetItemIndices();
			// After contraction, copied links must map back to the original edges, not the
			// chain-graph edges. MakeBimodal reads planarSequences, which is filled here.
			UpdateEdgeMappings(planarReplacement, planarGraph);

			// Step 6: make bimodal
			MakeBimodal(planarGraph, embedding, graph, planarReplacement);

			// Step 7: create leaves for nodes with either in- or out- degree of zero
			List<Vertex> vertices = new List<Vertex>(planarGraph.Vertices);
			foreach (Vertex vertex in vertices)
			{
				// Only vertices that map back to the original graph get a leaf; the bend vertices
				// added by MakeBimodal are skipped.
				if (!planarGraph.vertexCopyToOrigMap.ContainsKey(vertex))
					continue;  // This was a bend-vertex, not an orig vertex

				Vertex leaf = null;
				Edge leafEdge = null;

				// Gives each source or sink an extra edge. A vertex with no edges at all gets only
				// an incoming leaf.
				if (vertex.InEdges.Count == 0)
				{
					leaf = planarGraph.AddVertex();
					leafEdge = planarGraph.AddEdge(leaf, vertex);
				}
				else if (vertex.OutEdges.Count == 0)
				{
					leaf = planarGraph.AddVertex();
					leafEdge = planarGraph.AddEdge(vertex, leaf);
				}

				if (leaf != null)
				{
					// The leaf edge must also be entered in the rotation of both ends, otherwise
					// the embedding loses consistency with planarGraph.
					embedding.Add(leaf);
					embedding[leaf].Add(leafEdge);
					embedding[vertex].Add(leafEdge);
				}
			}

			// Step 8: construct quasi-upward drawing
			QuasiUpwardDrawing drawing = new QuasiUpwardDrawing(graph, planarGraph, embedding, planarReplacement);

			// Step 9: get points
			vertexPoints = new Dictionary<Vertex, PointF>();
			foreach (Vertex vertex in graph.Vertices)
				vertexPoints[vertex] = FlipCoords(drawing.VertexPoints[vertex]);

			edgePoints = new Dictionary<Edge, List<PointF>>();
			foreach (Edge edge in graph.Edges)
			{
				// Links that have no routed points are left out of EdgePoints rather than given an
				// empty list.
				if (drawing.EdgePoints.ContainsKey(edge))
					edgePoints[edge] = FlipCoords(drawing.EdgePoints[edge]);
			}			
		}
		
		/// <summary>
		/// Transposes the coordinates of a PointF.
		/// </summary>
		private PointF FlipCoords(PointF point)
		{
			return new PointF(point.Y, point.X);
		}

		/// <summary>
		/// Transposes the coordinates of a list of PointF's.
		/// </summary>
		private List<PointF> FlipCoords(List<PointF> points)
		{
			List<PointF> result = new List<PointF>();

			foreach (PointF point in points)
				result.Add(FlipCoords(point));

			return result;
		}
		
		/// <summary>
		/// Converts the planar representation into a bimodal one.
		/// A bimodal embedding is one in which all table-tables edges have only incoming or only outgoing edges.
		/// </summary>
		private void MakeBimodal(Graph planarGraph, Embedding embedding, Graph graph, Dictionary<Edge, List<Edge>> planarReplacement)
		{
			foreach (Edge link in graph.Edges)
			{
				// planarSequences must already hold every link, which UpdateEdgeMappings ensures.
				List<Edge> planarSequence = planarSequences[link];
				List<Vertex> vertices = GetVertices(link, planarSequence, planarGraph);
				System.Diagnostics.Debug.Assert(vertices.Count == planarSequence.Count + 1);

				Vertex vertex1 = vertices[0];
				Vertex vertex2 = vertices[vertices.Count - 1];
				Edge edge1 = planarSequence[0];
				Edge edge2 = planarSequence[planarSequence.Count - 1];
				Vertex newVertex = null;

				// Edge will be oriented 'into' from vertex 1 and 'out of' at vertex 2.
				if (vertexLeftEdges[vertex1].Contains(edge1))
				{
					for (int i = 0; i < planarSequence.Count - 1; i++)
						planarSequence[i].OrientTo(vertices[i]);

					if (vertexRightEdges[vertex2].Contains(edge2))
						edge2.OrientFrom(vertex2);
					else
						newVertex = AddBendVertex(edge2, false, planarGraph);
				}

					// Edge will be oriented 'into' from vertex 2 and 'out of' at vertex 1.
				else
				{
					System.Diagnostics.Debug.Assert(vertexRightEdges[vertex1].Contains(edge1));
					for (int i = 0; i < planarSequence.Count - 1; i++)
						planarSequence[i].OrientFrom(vertices[i]);

					if (vertexLeftEdges[vertex2].Contains(edge2))
						edge2.OrientTo(vertex2);
					else
						newVertex = AddBendVertex(edge2, true, planarGraph);
				}

				if (newVertex != null)
				{
					// Update sequence
					planarSequence[planarSequence.Count - 1] = newVertex.Edges[0];
					planarSequence.Add(newVertex.Edges[1]);

					// Update 'planarReplacement' and 'planarGraph'
					planarReplacement[link] = planarSequence;

					// edge2 no longer exists in planarGraph, so its copy/original mapping is
					// dropped.
					if (planarGraph.edgeCopyToOrigMap.ContainsKey(edge2))
					{
						Edge origEdge = planarGraph.edgeCopyToOrigMap[edge2];
						planarGraph.edgeCopyToOrigMap.Remove(edge2);
						planarGraph.edgeOrigToCopyMap.Remove(origEdge);
					}

					// Update embedding
					embedding.ReplaceEdge(edge2, newVertex);
				}
			}
		}

		/// <summary>
		/// Replaces tables with equivalent chains.
		/// </summary>
		/// <returns>
		/// Returns the graph that results from replacing all tables with appropriate chains.
		/// </returns>
		private Graph ReplaceTablesWithVertexChains(Graph graph)
		{
			Graph chainGraph = new Graph();
			foreach (Edge edge in graph.Edges)
			{
				Edge chainEdge = new Edge(null, null);
				chainGraph.Edges.Add(chainEdge);
				// Chain edges start with no ends; SetEdgeVertices attaches them once the chains
				// exist.
				edgeMap[edge] = chainEdge;
			}

			// For each table, compute its corresponding chain.
			foreach (Vertex vertex in graph.Vertices)
			{
				Table table = vertex as Table;

				if (table != null)
				{
					List<Vertex> chain = TableToChain(table, chainGraph, attributeEdges);
					vertexChainMap[table] = chain;

					// Set the end vertices of the edges incident to attributes
					for (int i = 0; i < table.Attributes.Count; i++)
					{
						Attribute attrib = table.Attributes[i];
						// chain[0] is the head, so attribute i sits at chain[i + 1].
						Vertex attribVertex = chain[i + 1];

						SetEdgeVertices(attrib.Edges, table, attribVertex, edgeMap);
					}
				}
				else
				{
					List<Vertex> chain = VertexToChain(vertex, chainGraph, attributeEdges);
					vertexChainMap[vertex] = chain;

					// A plain vertex's links all attach to the middle vertex of its three-vertex
					// chain.
					SetEdgeVertices(vertex.Edges, vertex, chain[1], edgeMap);
				}
			}

			return chainGraph;
		}

		/// <summary>
		/// Replaces a table with a path of vertices.
		/// </summary>
		/// <returns>Returns the corresponding path.</returns>
		private List<Vertex> TableToChain(Table table, Graph chainGraph, List<Edge> attributeEdges)
		{
			List<Vertex> chain = new List<Vertex>();

			// First vertex
			Vertex head = chainGraph.AddVertex();
			chain.Add(head);

			// For each attribute, add a vertex
			foreach (Attribute attrib in table.Attributes)
			{
				Vertex attribVertex = chainGraph.AddVertex();
				chain.Add(attribVertex);
			}

			// Last vertex
			Vertex tail = chainGraph.AddVertex();
			// With no attributes, the chain is only head and tail, joined by one edge.
			chain.Add(tail);

			// Add edges to chain
			for (int i = 0; i < chain.Count - 1; i++)
			{
				Edge vertexEdge = chainGraph.AddEdge(chain[i], chain[i + 1]);
				attributeEdges.Add(vertexEdge);
			}

			return chain;
		}

		/// <summary>
		/// Replaces a vertex with a path of vertices.
		/// </summary>
		private List<Vertex> VertexToChain(Vertex vertex, Graph chainGraph, List<Edge> attributeEdges)
		{
			List<Vertex> chain = new List<Vertex>();

			// First vertex
			Vertex head = chainGraph.AddVertex();
			chain.Add(head);

			// Second vertex
			Vertex central = chainGraph.AddVertex();
			chain.Add(central);

			// Last vertex
			Vertex tail = chainGraph.AddVertex();
			chain.Add(tail);

			// Add edges to chain
			for (int i = 0; i < chain.Count - 1; i++)
			{
				Edge vertexEdge = chainGraph.AddEdge(chain[i], chain[i + 1]);
				attributeEdges.Add(vertexEdge);
			}

			return chain;
		}

		/// <summary>
		/// In a bimodal embedding, contracts to a single vertex all vertices in
		/// a chain corresponding to the vertex.
		/// </summary>
		private void ContractChain(Vertex vertex, Graph planarGraph, Embedding embedding)
		{
			// Prepare the 'copy' path for the chain and the new 'copy' vertex
			List<Vertex> chain = vertexChainMap[vertex];
			List<Vertex> chainCopy = Utilities.MapList(chain, planarGraph.vertexOrigToCopyMap);
			Vertex copyVertex = planarGraph.AddVertex(vertex.debugId);   // The vertex that will replace the chain
			planarGraph.vertexCopyToOrigMap[copyVertex] = vertex;
			planarGraph.vertexOrigToCopyMap[vertex] = copyVertex;

			Dictionary<Vertex, List<Edge>> edgesToBeRemoved = new Dictionary<Vertex, List<Edge>>();
			List<Edge> leftEdges = new List<Edge>();
			List<Edge> rightEdges = new List<Edge>();

			// Loop through path
			for (int i = 1; i < chainCopy.Count - 1; i++)
			{
				// Instantiate u, v, w for readability
				Vertex u = chainCopy[i - 1];
				Vertex v = chainCopy[i];
				Vertex w = chainCopy[i + 1];

				// Entering
				Edge e1 = u.EdgeTo(v);
				Edge e2 = v.EdgeTo(w);
				List<Edge> enteringEdges = embedding.EdgesBetween(e1, e2, v);
				leftEdges.AddRange(enteringEdges);

				// Exiting
				List<Edge> exitingEdges = embedding.EdgesBetween(e2, e1, v);
				// Reversed so that, together with the left edges, the edges run in rotation order
				// around the contracted vertex.
				exitingEdges.Reverse(); // So as to iterate around node.
				rightEdges.AddRange(exitingEdges);

				// Mark vertex to be removed.
				edgesToBeRemoved[v] = new List<Edge>();
				edgesToBeRemoved[v].AddRange(enteringEdges);
				edgesToBeRemoved[v].AddRange(exitingEdges);
			}

			// Change duplicate edges to reference copy vertex.
			embedding.Add(copyVertex);
			embedding[copyVertex].AddRange(leftEdges);
			// Right edges go after the left ones in reverse, closing the cyclic order around
			// copyVertex.
			rightEdges.Reverse(); // So as to iterate around node.
			embedding[copyVertex].AddRange(rightEdges);
			vertexLeftEdges[copyVertex] = leftEdges;
			vertexRightEdges[copyVertex] = rightEdges;
			foreach (Vertex mid in edgesToBeRemoved.Keys)
			{
				List<Edge> edgesToMove = edgesToBeRemoved[mid];
				foreach (Edge edge in edgesToMove)
				{
					// Rewiring the edges before removal keeps them alive in the graph after their
					// old inner ends are deleted.
					edge.ChangeEnd(mid, copyVertex);
					embedding[mid].Remove(edge);
				}
			}

			// Remove all copy vertices in path (not including ends)
			foreach (Vertex v in chainCopy)
			{
				planarGraph.RemoveVertex(v);
				embedding.Remove(v);
			}
		}

		private void SetEdgeVertices(List<Edge> edges, Vertex table, Vertex attribVertex, Dictionary<Edge, Edge> edgeMap)
		{
			// Update links
			foreach (Edge edge in edges)
			{
				Edge copyEdge = edgeMap[edge];

				// A link whose origin is the table is re-rooted at its origin; any other link is
				// re-pointed at its destination.
				if (edge.Origin == table)
					copyEdge.ChangeOrigin(attribVertex);
				else
					copyEdge.ChangeDestination(attribVertex);
			}
		}

		private void UpdateEdgeMappings(Dictionary<Edge, List<Edge>> planarReplacement, Graph planarGraph)
		{
			foreach (KeyValuePair<Edge, Edge> pair in edgeMap)
			{
				// If edge is split
				if (planarReplacement.ContainsKey(pair.Value))
				{
					// Update sequences
					planarReplacement[pair.Key] = planarReplacement[pair.Value];
					// The sequence is re-keyed from the chain-graph edge to the original link.
					planarReplacement.Remove(pair.Value);

					planarSequences[pair.Key] = planarReplacement[pair.Key];
				}

					// Edge vertices not replaced -- trivial planar sequence
				else
				{
					System.Diagnostics.Debug.Assert(planarGraph.edgeOrigToCopyMap.ContainsKey(pair.Value));

					// Update mappings
					Edge edge = planarGraph.edgeOrigToCopyMap[pair.Value];  // Non-relevant
					// An unsplit link maps to one copy edge, which is re-keyed to the original
					// link.
					planarGraph.edgeOrigToCopyMap[pair.Key] = edge;         // New correct
					planarGraph.edgeCopyToOrigMap[edge] = pair.Key;         // Update inv. map
					planarGraph.edgeOrigToCopyMap.Remove(pair.Value);       // Doesn't exist in graph

					// New planar sequence
					planarSequences[pair.Key] = new List<Edge>();
					planarSequences[pair.Key].Add(edge);
				}
			}
		}

		/// <summary>
		/// Obtains a list vertices of copy graph corresponding to the sequence of edges on a planar embedding.
		/// </summary>
		private List<Vertex> GetVertices(Edge link, List<Edge> planarSequence, Graph planarGraph)
		{
			List<Vertex> vertices = new List<Vertex>();

			if (planarSequence.Count == 1)
			{
				vertices.Add(planarSequence[0].Origin);
				vertices.Add(planarSequence[0].Destination);
			}
			else
			{
				// Figure out the first link in subedge vertex sequence
				Vertex current = Utilities.CommonElement(
					Utilities.MapList(link.GetEnds(), planarGraph.vertexOrigToCopyMap),
					planarSequence[0].GetEnds()
				);
				vertices.Add(current);

				// Create vertex sequence
				foreach (Edge edge in planarSequence)
				{
					current = edge.GetOtherEnd(current);
					vertices.Add(current);
				}
			}

			return vertices;
		}

		/// <summary>
		/// Splits an edge, modifying a copy graph and it's associated embedding.
		/// </summary>
		private Vertex AddBendVertex(Edge edge, bool incoming, Graph planarGraph)
		{
			// Both halves point into the new vertex, or both point out of it, so the vertex turns
			// the path's direction around.
			Vertex newVertex = planarGraph.SubdivideEdge(edge);     // Type: 1, Rule: 3b

			// Update mappings
			Edge edge1 = newVertex.Edges[0];
			Edge edge2 = newVertex.Edges[1];

			// Update edge direction
			if (incoming)
			{
				edge1.OrientTo(newVertex);
				edge2.OrientTo(newVertex);
			}
			else
			{
				edge1.OrientFrom(newVertex);
				edge2.OrientFrom(newVertex);
			}

			return newVertex;
		}

		/// <summary>
		/// For each node in the original graph, contains the corresponding point of the drawing.
		/// </summary>
		public Dictionary<Vertex, PointF> VertexPoints
		{
			get { return vertexPoints; }
		}

		/// <summary>
		/// For each edge in the original graph, contains a sequence of its points in the drawing.
		/// </summary>
		public Dictionary<Edge, List<PointF>> EdgePoints
		{
			get { return edgePoints; }
		}

		/// <summary>
		/// Each vertex maps to its chain: head, then attribute vertices or one middle vertex, then
		/// tail.
		/// </summary>
		private Dictionary<Vertex, List<Vertex>> vertexChainMap = new Dictionary<Vertex, List<Vertex>>();               // Mapping of vertices to chains
		private List<Edge> attributeEdges = new List<Edge>();                                                           // Edges from attributes to tables
		private Dictionary<Edge, Edge> edgeMap = new Dictionary<Edge, Edge>();                                          // Mapping of edges to chain edges

		// Rotational Data
		private Dictionary<Vertex, List<Edge>> vertexLeftEdges = new Dictionary<Vertex, List<Edge>>();
		private Dictionary<Vertex, List<Edge>> vertexRightEdges = new Dictionary<Vertex, List<Edge>>();
		private Dictionary<Edge, List<Edge>> planarSequences = new Dictionary<Edge, List<Edge>>();                // [Stored for optimization]
	}
}
