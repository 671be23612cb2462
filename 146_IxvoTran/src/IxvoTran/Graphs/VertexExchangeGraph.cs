using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents the vertex exchange graph of a given graph.
	/// </summary>
	/// <remarks>
	/// VertexExchangeGraph is an intermediate object
	/// in the process of planarity testing and planar
	/// embedding of a given graph.
	///
	/// The class constructor will take the given graph
	/// and apply a set of transformations, resulting
	/// in a vertex exchange graph representation of the
	/// given graph.
	///
	/// The class methods provide the following stages
	/// of the algorithm for planarity testing and
	/// planar embedding:
	///
	/// a) The given graph has to be layered so
	/// there could be no two vertices on the same
	/// layer which are not directly connected.
	/// Specific layering algorithm is not provided
	/// as part of this algorithm.
	///
	/// b) The constructor of VertexExchangeGraph
	/// will apply all transformations that will
	/// result in converting the given graph to
	/// a/an (un)directed vertex exchange graph.
	///
	/// c) SetLabels(); will set the labels
	/// of all vertex exchange edges.
	///
	/// d) AssignEdgeSides(); will
	/// perform a depth first search
	/// in a given directed vertex exchange graph,
	/// assign sides to all vertices according to the labels
	/// and return whether the graph is planar
	/// in terms of edge crossings.
	///
	/// e) FindPlanarEmbedding(); will
	/// perform swaps of adjacent vertices
	/// using a bottom-up traversal so at the end,
	/// there will be no crossing edges in
	/// the given directed vertex exchange graph.
	/// </remarks>
	/// <see cref="IxvoTran.Graphs.Graph"/>
	public class VertexExchangeGraph : Graph
	{

		#region Constructors
		/// <summary>
		/// Constructs a new <see cref="IxvoTran.Graphs.VertexExchangeGraph"/> instance.
		/// </summary>
		/// <param name="graph">A <see cref="IxvoTran.Graphs.Graph"/> instance.</param>
		/// <remarks>
		/// The input graph must be preprocessed by
		/// providing a valid layering.
		/// The constructor performs layering transformations resulting in
		/// VertexExchangeGraph representation of the given graph.
		/// </remarks>
		public VertexExchangeGraph(Graph graph)
		{
			m_graph = graph;
			// Set all the vertices distinctly indexed within the graph
			graph.SetItemIndices();
			// Prepare data members for this instance of the VertexExchangeGraph class
			vertexEndpoints = new Dictionary<Vertex, Vertex[]>();
			pairVertices = new Dictionary<int, Vertex>();
			m_layers = new List<List<Vertex>>();
			m_layerShifts = new List<int>();
			// Construct vertex exchange graph by applying the transormations of vertices needed
			List<List<Vertex>> graphLayers = graph.GetLayers();
			List<List<Vertex>> createdLayers = new List<List<Vertex>>();
			for (int layer = 0; layer < graphLayers.Count; layer++)
			{
				List<Vertex> iLayer = graphLayers[layer];
				createdLayers.Add(new List<Vertex>()); //Get access to the current vertex exchange layer
				List<List<Vertex>> lateralLayers = new List<List<Vertex>>();
				// A layer of n vertices yields n-1 lateral layers; lateral layer k holds the pairs
				// whose positions differ by k+1. A layer with zero or one vertex adds no pairs and
				// no rows.
				for (int i = 0; i < iLayer.Count - 1; i++) lateralLayers.Add(new List<Vertex>());
				for (int i = 0; i < iLayer.Count - 1; i++)
				{
					for (int j = i + 1; j < iLayer.Count; j++)
					{
						//Get index for the created vertex-exchange-vertex
						Vertex vertex = new Vertex();
						vertex.layer = layer;
						this.vertices.Add(vertex);
						createdLayers[layer].Add(vertex);
						//Apply vertex transformations for producing VertexExchange vertices
						Vertex v0 = iLayer[i];
						Vertex v1 = iLayer[j];
						// This local array shadows the inherited vertices collection from here to
						// the end of the inner loop; the Add above still refers to the graph's own
						// list.
						Vertex[] vertices = new Vertex[2];
						vertices[0] = v0;
						vertices[1] = v1;
						vertexEndpoints[vertex] = vertices;
						int vi = Math.Max(v0.index, v1.index);
						int vj = Math.Min(v0.index, v1.index);
						// Key packs the unordered pair of original indices into one int: larger
						// index times vertex count plus smaller. With 10 vertices, indices 3 and 7
						// give 7*10+3 = 73 for either order. VertexAt rebuilds the same key, so
						// both sites must use the same formula.
						pairVertices[vi * graph.Vertices.Count + vj] = vertex; // key should be unique
						lateralLayers[j - i - 1].Add(vertex);

						vertex.debugId = vertices[0].debugId + "->" + vertices[1].debugId;
					}
				}
				//Push in a list will reverse the order
				for (int i = lateralLayers.Count - 1; i >= 0; i--)
				{
					m_layers.Add(lateralLayers[i]); //The new structure will represent
					m_layerShifts.Add(i + 1);		// valid ordering for VertexExchangeGraph

				}
			}

            //Connect vertex exchange graph by applying proper an edge_det
            // transformation (v0, v1) <-> (v1, v0) if v0 and v1 are adjacent
			m_vertexPositions = new Dictionary<Vertex, int>();
			int row = 0;
			while (row < m_layers.Count)
			{
				// Maps each pair vertex to its row index in m_layers, which BalanceEx uses to
				// decide whether a neighbour was already processed.
				foreach (Vertex v in m_layers[row]) m_vertexPositions[v] = row;
				row++;
			}
			// Edges join only pair vertices of consecutive original layers, so the exchange graph
			// follows the layering.
			for (int lindex = 0; lindex < createdLayers.Count - 1; lindex++)
			{
				List<Vertex> lowerLayer = createdLayers[lindex];
				List<Vertex> upperLayer = createdLayers[lindex + 1];
				foreach (Vertex iv in lowerLayer)
				{
					Vertex a0 = vertexEndpoints[iv][0];
					Vertex a1 = vertexEndpoints[iv][1];
					foreach (Vertex jv in upperLayer)
					{
						Vertex b0 = vertexEndpoints[jv][0];
						Vertex b1 = vertexEndpoints[jv][1];
						// Forward means the two pairs are linked endpoint to endpoint in the same
						// order; backward means the links are crossed. When both hold, the pair is
						// recorded as a conflict, which makes FindPlanarEmbedding return null.
						bool openForward = a0.AdjacentTo(b0) && a1.AdjacentTo(b1);
						bool openBackward = a0.AdjacentTo(b1) && a1.AdjacentTo(b0);
						if (openForward)
						{
							if (openBackward) conflictEdge = a0.GetCommonEdge(b0);
						}

						// If both conditions hold, two edges are added between the same pair.
						if (openForward) AddEdge(iv, jv);
						if (openBackward) AddEdge(iv, jv);
					}
				}
			}
		}
		#endregion Constructors

		#region Membership
		/// <summary>
		/// Sets planarity labels for all the edges in the vertex exchange graph.
		/// </summary>
		/// <param name="embedding">HierarchicalEmbedding that provides positions for all the vertices</param>
		public void SetLabels(HierarchicalEmbedding embedding)
		{
			edgeSides = new Dictionary<Edge, int>();
			foreach (Edge edge in edges) edgeSides[edge] = SetLabelEdge(embedding, edge);
		}

		/// <summary>
		/// Returns a label defining ordering for the given Edge.
		/// </summary>
		/// <param name="edge">An Edge.</param>
		private int SetLabelEdge(HierarchicalEmbedding embedding, Edge edge)
		{
			// Recovers the two original links represented by this exchange edge. If the straight
			// pairing lacks a common edge on either side, the crossed pairing is used.
			Vertex a0 = edge.Origin;
			Vertex a1 = vertexEndpoints[a0][0];
			Vertex a2 = vertexEndpoints[a0][1];
			Vertex b0 = edge.Destination;
			Vertex b1 = vertexEndpoints[b0][0];
			Vertex b2 = vertexEndpoints[b0][1];
			Edge a1b1 = a1.GetCommonEdge(b1);
			Edge a2b2 = a2.GetCommonEdge(b2);
			if (a1b1 == null || a2b2 == null)
			{
				a1b1 = a1.GetCommonEdge(b2);
				a2b2 = a2.GetCommonEdge(b1);
			}
			int distance = 0;
			// The label is -1 when the two links cross in the current embedding and 1 otherwise.
			// The labels therefore depend on the embedding passed in, and BalanceEx recomputes
			// them after exchanges.
			if (embedding.EdgesCross(a1b1, a2b2)) distance = -1; else distance = 1;

			return distance;
		}

		/// <summary>
		/// Returns the edge of the original graph that corresponds to the given
		/// vertex exchange edge.
		/// </summary>
		/// <param name="edge">An Edge of the vertex exchange graph.</param>
		private Edge SwapEdge(Edge edge)
		{
			Vertex a0 = edge.Origin;
			Vertex a1 = vertexEndpoints[a0][0];
			Vertex a2 = vertexEndpoints[a0][1];
			Vertex b0 = edge.Destination;
			Vertex b1 = vertexEndpoints[b0][0];
			Vertex b2 = vertexEndpoints[b0][1];
			Edge a1b1 = a1.GetCommonEdge(b1);
			Edge a2b2 = a2.GetCommonEdge(b2);
			if (a1b1 == null || a2b2 == null)
			{
				a1b1 = a1.GetCommonEdge(b2);
				a2b2 = a2.GetCommonEdge(b1);
			}
			return a1b1;
		}
		#endregion Membership

		#region HierarchicalEmbedding
		/// <summary>
		/// Returns a HierarchicalEmbedding of the given VertexExchangeGraph.
		/// </summary>
		public HierarchicalEmbedding FindPlanarEmbedding()
		{
			// A conflict found during construction already rules out a crossing-free ordering.
			if (conflictEdge != null) return null;
			Dictionary<Vertex, Vertex[]> swaps = new Dictionary<Vertex, Vertex[]>();
			HierarchicalEmbedding embedding = new HierarchicalEmbedding(m_graph);
			SetLabels(embedding);
			if (AssignEdgeSides(embedding, swaps))
			{
				BalanceEx(embedding, swaps);
				return embedding;
			}
			return null;
		}

		/// <summary>
		/// Performs depth-first-search on the already prepared directed vertex exchange graph.
		/// Returns Boolean value indicating if the directed vertex exchange graph has zero
		/// EdgeCrossings or not.
		/// </summary>
		/// <param name="embedding">HierarchicalEmbedding that provides positions for all the vertices.</param>
		/// <param name="swaps">Dictionary that maps vertices where a swap of components was made.</param>
		internal bool AssignEdgeSides(HierarchicalEmbedding embedding,
											Dictionary<Vertex, Vertex[]> swaps)
		{
			m_vertexComponents = new Dictionary<Vertex, Graph>();
			Stack<Vertex> unvisited = new Stack<Vertex>();
			Stack<Boolean> direction = new Stack<Boolean>();
			Dictionary<Vertex, Boolean> visited = new Dictionary<Vertex, Boolean>();
			Graph[] connectedComponents = GetConnectedComponents();
			foreach (Graph component in connectedComponents)
			{
				foreach (Vertex vertex in component.Vertices) m_vertexComponents[vertex] = component;
				// Each component is seeded with its first vertex, oriented by the current
				// left-to-right order of its two endpoints and traversed in the forward direction.
				Vertex anyVertex = component.Vertices[0];
				Vertex leftEnd = vertexEndpoints[anyVertex][0];
				int l0 = embedding.VertexPositions[anyVertex.layer][leftEnd];
				Vertex rightEnd = vertexEndpoints[anyVertex][1];
				int l1 = embedding.VertexPositions[anyVertex.layer][rightEnd];
				if (l0 < l1) swaps[anyVertex] = new Vertex[] { leftEnd, rightEnd };
				else swaps[anyVertex] = new Vertex[] { rightEnd, leftEnd };
				unvisited.Push(anyVertex);
				direction.Push(true);
			}

			while (unvisited.Count > 0)
			{
				Vertex current = unvisited.Pop();
				Boolean currentDirection = direction.Pop();
				visited[current] = true;
				foreach (Edge edge in current.Edges)
				{
					Vertex next = edge.GetOtherEnd(current);
					Vertex nextLeftEnd = vertexEndpoints[next][0];
					int nl0 = embedding.VertexPositions[next.layer][nextLeftEnd];
					Vertex nextRightEnd = vertexEndpoints[next][1];
					int nl1 = embedding.VertexPositions[next.layer][nextRightEnd];
					Vertex[] newParam0;
					Vertex[] newParam1;
					Boolean nextDirection;
					// A label of 1 keeps the orientation across the edge; -1 flips it, so the
					// direction flag is negated for the neighbour.
					if (edgeSides[edge] == 1)
					{
						newParam0 = new Vertex[] { nextLeftEnd, nextRightEnd };
						newParam1 = new Vertex[] { nextRightEnd, nextLeftEnd };
						nextDirection = currentDirection;
					}
					else
					{
						newParam0 = new Vertex[] { nextRightEnd, nextLeftEnd };
						newParam1 = new Vertex[] { nextLeftEnd, nextRightEnd };
						nextDirection = !currentDirection;
					}

					if (!visited.ContainsKey(next))
					{
						unvisited.Push(next);
						direction.Push(nextDirection);
					}
					// The neighbour's required orientation depends on whether its current order
					// agrees with the traversal direction. A visited neighbour that already holds
					// a different orientation makes the constraints inconsistent, so the original
					// link behind that edge is reported and the test fails.
					if (nl0 < nl1 && currentDirection == true ||
						nl1 < nl0 && currentDirection == false)
					{
						if (visited.ContainsKey(next)) 
							if (!SameAs(swaps[next], newParam0))
							{
								conflictEdge = SwapEdge(edge);
								return false;
						}
						swaps[next] = newParam0;
					}
					else
					{
						if (visited.ContainsKey(next))
							if (!SameAs(swaps[next], newParam1))
							{
								conflictEdge = SwapEdge(edge);
								return false;
						}
						swaps[next] = newParam1;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns a two-item array of Vertex type.
		/// </summary>
		/// <param name="theFirstVertex">First Vertex.</param>
		/// <param name="theLastVertex">Second Vertex.</param>
		private Vertex[] NewLabel(Vertex theFirstVertex, Vertex theLastVertex)
		{
			Vertex[] params0 = new Vertex[2];
			params0[0] = theFirstVertex;
			params0[1] = theLastVertex;
			return params0;
		}

		/// <summary>
		/// Compares if two 2-item arrays are the same (for direct signs representation on both
		/// connected to a edge vertices).
		/// </summary>
		/// <param name="params0">First array.</param>
		/// <param name="params1">Second array.</param>
		private Boolean SameAs(Vertex[] params0, Vertex[] params1)
		{
			return (params0[0] == params1[0] && params0[1] == params1[1]);
		}

		/// <summary>
		/// Performs a buttom up traversal and removes all the cross-components crossings
		/// available in the VertexExchangeGraph. The given HierarchicalEmbedding will be
		/// transformed accordingly (vertces exchanged).
		/// </summary>
		/// <param name="embedding">A HierarchicalEmbedding structure indicating vertex positions on each layer.</param>
		/// <param name="swaps">A list of pairs of a component and its preffered vertices exchange.</param>
		private void BalanceEx(HierarchicalEmbedding embedding, Dictionary<Vertex, Vertex[]> swaps)
		{
			m_embedding = embedding;
			Dictionary<Graph, Vertex[]> links = new Dictionary<Graph, Vertex[]>();
			m_links = new Dictionary<Graph, Vertex>();

			// Rows are walked in m_layers order, and columns are read through VertexAt against the
			// live embedding. Exchanges made earlier in the loop therefore change which pair
			// vertex later cells resolve to.
			for (int r = 0; r < GetRows(); r++)
			{
				for (int c = 0; c < GetColumns(r); c++)
				{
					Vertex v = VertexAt(r, c);

					int es = 0;
					int ed = 0;
					foreach (Edge edge in v.Edges)
					{
						Vertex other = edge.GetOtherEnd(v);
						int oLayer = m_vertexPositions[other];
						// Only edges to neighbours at earlier rows, or earlier in the same row,
						// are counted, so each edge is judged once from its later end.
						if (oLayer > r ||
							(oLayer == r && m_layers[oLayer].IndexOf(other) > c)) continue;
						if (SetLabelEdge(embedding, edge) == 1) es++; else ed++;
					}

					Graph component = m_vertexComponents[v];
					Vertex param0 = vertexEndpoints[v][0];
					Vertex param1 = vertexEndpoints[v][1];
					// The first vertex met in a component becomes its reference: its current
					// endpoint order is saved in links and the vertex in m_links.
					if (!links.ContainsKey(component))
					{
						int l0 = embedding.VertexPositions[v.layer][param0];
						int l1 = embedding.VertexPositions[v.layer][param1];
						if (l0 < l1) links[component] = NewLabel(param0, param1); else links[component] = NewLabel(param1, param0);
						m_links[component] = v;
					}
					else if (es + ed == 0)
					{
						//If the vertex is not on a crossing edge but belongs to a crossing component then don't swap!
						//Assumption: all edges are either made participants at cross-edges or are not incident to cross edges at all.
						if (!RemovedConflict(embedding, swaps, links, component, v)) embedding.Exchange(param0, param1);
					}
					// Any already-visited edge that now crosses forces an exchange of this pair's
					// endpoints in the embedding.
					if (ed > 0)
					{
						embedding.Exchange(param0, param1);
					}
				}
			}//rof rows
		}

		/// <summary>
		/// Check if a vertex (v) belongs to a component (c) that does not participate
		/// in cross components crossings. If we do not label the vertex to representt its
		/// correct place the algorithm will not perform at all.
		/// </summary>
		/// <param name="embedding">HierarchicalEmbedding to update.</param>
		/// <param name="swaps">Dictionary mapping a component to vertices changes.</param>
		/// <param name="links">Dictionary mapping a component to a base vertex.</param>
		/// <param name="component">A Graph (connected component).</param>
		/// <param name="vertex">Vertex available on the given connected component.</param>
		private Boolean RemovedConflict(HierarchicalEmbedding embedding, Dictionary<Vertex, Vertex[]> swaps, Dictionary<Graph, Vertex[]> links, Graph component, Vertex vertex)
		{
			Vertex linker = m_links[component];

			Vertex vertexLabel0 = vertexEndpoints[vertex][0];
			Vertex vertexLabel1 = vertexEndpoints[vertex][1];
			int vertexPosition0 = embedding.VertexPositions[vertex.layer][vertexLabel0];
			int vertexPosition1 = embedding.VertexPositions[vertex.layer][vertexLabel1];

			// A vertex needs no exchange in two cases. Either the reference keeps its recorded
			// orientation and the vertex's required orientation matches its current order, or the
			// reference is flipped and the vertex's required orientation is the reverse of its
			// current order.
			if (SameAs(swaps[linker], links[component]))
			{
				if (vertexPosition0 < vertexPosition1)
				{
					if (SameAs(swaps[vertex], NewLabel(vertexLabel0, vertexLabel1))) return true;
				}
			}
			if (SameAs(swaps[linker], links[component]) && vertexPosition1 < vertexPosition0)
			{
				if (SameAs(swaps[vertex], NewLabel(vertexLabel1, vertexLabel0))) return true;
			}
			if (!SameAs(swaps[linker], links[component]) && vertexPosition0 < vertexPosition1 && SameAs(swaps[vertex], NewLabel(vertexLabel1, vertexLabel0))) return true;
			if (!SameAs(swaps[linker], links[component]) && vertexPosition1 < vertexPosition0 && SameAs(swaps[vertex], NewLabel(vertexLabel0, vertexLabel1))) return true;
			return false;
		}

		/// <summary>
		/// Returns the number of layers in this layering with vertex exchange.
		/// </summary>
		public int GetRows() { return m_layers.Count; }

		/// <summary>
		/// Returns the number of vertices in a given row (layer) of the hierarchical
		/// embedding of the vertex exchange graph.
		/// </summary>
		/// <param name="r">Row</param>
		public int GetColumns(int r) { return m_layers[r].Count; }

		/// <summary>
		/// Returns the Vertex available at a specified row and column (r, c).
		/// </summary>
		/// <param name="r">Row</param>
		/// <param name="c">Column</param>
		public Vertex VertexAt(int r, int c)
		{
			Vertex v0 = m_layers[r][0];
			List<Vertex> layer = m_embedding.Layers[v0.layer];
			Vertex v1 = layer[c];
			// The column picks the left endpoint in the current embedding layer, and the row's
			// shift gives the distance to the right endpoint. For example, c = 1 with shift 2
			// pairs positions 1 and 3.
			Vertex v2 = layer[c + m_layerShifts[r]];
			int vi = Math.Max(v1.index, v2.index);
			int vj = Math.Min(v1.index, v2.index);
			return pairVertices[vi * m_graph.Vertices.Count + vj];
		}

		/// <summary>
		/// Sorts a provided layer (List of Vertices) by their vertex exchange order.
		/// </summary>
		/// <param name="layer">Layer available in the vertex exchange graph</param>
		private void SortByVertexExchangeOrder(List<Vertex> layer)
		{
			// Orders pair vertices by the current position of their first endpoint; m_embedding
			// must already be set.
			layer.Sort(VertexComparison);
		}

		/// <summary>
		/// A mehtod that compares the vertex exchange of the two given vertices.
		/// </summary>
		/// <param name="v0">First Vertex.</param>
		/// <param name="v1">Second Vertex.</param>
		private int VertexComparison(Vertex v0, Vertex v1)
		{
			Vertex vl0 = vertexEndpoints[v0][0];
			Vertex vl1 = vertexEndpoints[v1][0];
			int p0 = m_embedding.VertexPositions[vl0.layer][vl0];
			int p1 = m_embedding.VertexPositions[vl1.layer][vl1];
			return p0.CompareTo(p1);
		}
		#endregion HierarchicalEmbedding

		#region Fields
		internal Dictionary<Vertex, Vertex[]> vertexEndpoints;
		internal Dictionary<int, Vertex> pairVertices;
		internal Dictionary<Edge, int> edgeSides;
		private List<List<Vertex>> m_layers;
		private List<int> m_layerShifts;
		private Dictionary<Vertex, int> m_vertexPositions;
		private Dictionary<Vertex, Graph> m_vertexComponents;
		private Dictionary<Graph, Vertex> m_links;
		private HierarchicalEmbedding m_embedding;
		private Graph m_graph;
		/// <summary>
		/// This is set when construction or AssignEdgeSides finds contradictory constraints; any
		/// non-null value stops FindPlanarEmbedding.
		/// </summary>
		internal Edge conflictEdge;
		#endregion Fields

	}
}
