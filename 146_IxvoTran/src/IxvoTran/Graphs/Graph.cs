using System;
using System.Collections.Generic;
using System.Collections;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents a graph.
	/// </summary>
	public partial class Graph
	{
		private int[] stNumbers;

		private Random random;

		/// <summary>
		/// Information for each vertex of the graph.
		/// </summary>
		protected List<Vertex> vertices;

		/// <summary>
		/// Information for each edge of the graph.
		/// </summary>
		protected List<Edge> edges;

		/// <summary>
		/// Vertices array containing search attributes (e.g. search time).
		/// </summary>
		public int[] searchOrder;

		private int[] dfsParents;

		/// <summary>
		/// Lowest search time reachable from each vertex.
		/// </summary>
		private int[] lowPoints;

		/// <summary>
		/// Current component number or search time number.
		/// </summary>
		private int dfsCounter;

		private int sortCounter;

		/// <summary>
		/// A list of the cutvertices of the graph.
		/// </summary>
        private List<Vertex> cutVertices;

        /// <summary>
		/// List of the bridge edges found in a given graph.
        /// </summary>
        private List<Edge> componentBridges;

		/// <summary>
		/// Vertex stack.
		/// </summary>
		private Stack<Vertex> vertexStack;

		/// <summary>
		/// Vertex number container.
		/// </summary>
		private Stack<int> pairStack;

		/// <summary>
		/// The subgraphs to be returned in calls to getBiconnectedComponents, etc.
		/// </summary>
        private List<Graph> components = null;

		/// <summary>
		/// Holds the children of the root vertex during biconnected component decomposition.
		/// </summary>
		private Stack<int> rootChildren;

		#region auxiliary fields

		/// <summary>
		/// A Dictionary that maps the vertices of the copied graph
		/// to the vertices of the original graph.
		/// </summary>
		public Dictionary<Vertex, Vertex> vertexCopyToOrigMap;

		/// <summary>
		/// A Dictionary that maps the edges of the copied graph
		/// to the edges of the original graph.
		/// </summary>
		public Dictionary<Edge, Edge> edgeCopyToOrigMap;

		/// <summary>
		/// A Dictionary that maps the vertices of the original graph
		/// to the vertices of the copied graph.
		/// </summary>
		public Dictionary<Vertex, Vertex> vertexOrigToCopyMap;

		/// <summary>
		/// A Dictionary that maps the edges of the original graph
		/// to the edges of the copied graph.
		/// </summary>
		public Dictionary<Edge, Edge> edgeOrigToCopyMap;

		#endregion

		private int layerCount;

		#region Graph copy constructors

		/// <summary>
		/// Initializes a new instance of the Graph class.
		/// </summary>
		public Graph()
		{
			vertices = new List<Vertex>();
			edges = new List<Edge>();
		}

		/// <summary>
		/// Initializes a new instance of the Graph class.
		/// </summary>
		/// <param name="graph">The graph that is about to be copied.</param>
		/// <param name="saveMapping">A bool value that specifies
		/// whether the new graph will have mapping to the original one.
		/// </param>
		public Graph(Graph graph, bool saveMapping)
			: this(graph, graph.Vertices, saveMapping)
		{
			
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="graph">The graph that is about to be copied.</param>
		/// <param name="vertexSubset">The subset of vertices that will be copied.</param>
		///  <param name="saveMapping">A bool value that specifies
		/// whether the new graph will have mapping to the original one.
		/// </param>
		public Graph(Graph graph, IEnumerable<Vertex> vertexSubset, bool saveMapping)
		{
			vertices = new List<Vertex>();
			edges = new List<Edge>();

			if (saveMapping)
			{
				vertexCopyToOrigMap = new Dictionary<Vertex, Vertex>();
				edgeCopyToOrigMap = new Dictionary<Edge, Edge>();
			}

			Dictionary<Vertex, Vertex> vOrigToCopyMap = new Dictionary<Vertex, Vertex>();

			// Copy vertices
			foreach (Vertex origV in vertexSubset)
			{
				Vertex copyV = new Vertex(origV);
				vOrigToCopyMap[origV] = copyV;
				vertices.Add(copyV);

				if (saveMapping)
				{
					vertexCopyToOrigMap[copyV] = origV;
				}
			}

            foreach (Edge origE in graph.Edges)
            {
                // An edge is copied only when both of its ends are in the vertex subset.
                if (!vOrigToCopyMap.ContainsKey(origE.Origin) || !vOrigToCopyMap.ContainsKey(origE.Destination))
                    continue;

                Edge copyE = AddEdge(vOrigToCopyMap[origE.Origin], vOrigToCopyMap[origE.Destination], origE);

				if (saveMapping)
				{
					edgeCopyToOrigMap[copyE] = origE;
				}
            }
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="graph">The original graph.</param>
		/// <param name="edgeSubset">The subset of edges to copy to the new graph.</param>
		/// <param name="allVertices">A boolean value that specifies wheter all vertices
		/// of the original graph will be added to the new one.</param>
		/// <param name="saveMapping">A bool value that specifies
		/// whether the new graph will have mapping to the original one.
		/// </param>
		public Graph(Graph graph, IEnumerable<Edge> edgeSubset, bool allVertices, bool saveMapping)
		{
			vertices = new List<Vertex>();
			edges = new List<Edge>();

			if (saveMapping)
			{
				vertexCopyToOrigMap = new Dictionary<Vertex, Vertex>();
				edgeCopyToOrigMap = new Dictionary<Edge, Edge>();
			}

			Dictionary<Vertex, Vertex> vOrigToCopyMap = new Dictionary<Vertex, Vertex>();

			if (allVertices)
			{
				// Copy all vertices of the original graph
				foreach (Vertex origV in graph.Vertices)
				{
					Vertex copyV = new Vertex(origV);
					vOrigToCopyMap[origV] = copyV;
					vertices.Add(copyV);

					if (saveMapping)
					{
						vertexCopyToOrigMap[copyV] = origV;
					}
				}
			}
			else
			{
				// Copy vertices only as needed
				foreach (Edge origE in edgeSubset)
				{
					// An end shared by several edges is copied once, on the first edge that
					// reaches it.
					foreach (Vertex origV in origE.GetEnds())
					{
						if (!vOrigToCopyMap.ContainsKey(origV))
						{
							Vertex copyV = new Vertex(origV);
							vOrigToCopyMap[origV] = copyV;
							vertices.Add(copyV);

							if (saveMapping)
							{
								vertexCopyToOrigMap[copyV] = origV;
							}
						}
					}
				}
			}

			// Copy edges
			foreach (Edge origE in edgeSubset)
			{
				// Both ends are in the map. With allVertices false they were added above; with it
				// true every vertex was copied.
				Edge copyE = AddEdge(vOrigToCopyMap[origE.Origin], vOrigToCopyMap[origE.Destination], origE);
				if (saveMapping)
					edgeCopyToOrigMap[copyE] = origE;
			}
		}

		/// <summary>
		/// Creates the reversemaps from the edges and vertices
		/// of the copy to the edges and vertices of the original.
		/// </summary>
		public void CreateReverseMaps()
		{
			if (vertexCopyToOrigMap != null)
			{
				vertexOrigToCopyMap = new Dictionary<Vertex, Vertex>();

				foreach (KeyValuePair<Vertex, Vertex> pair in vertexCopyToOrigMap)
				{
					// If two copies map to one original, the later entry replaces the earlier one.
					vertexOrigToCopyMap[pair.Value] = pair.Key;
				}
			}

			if (edgeCopyToOrigMap != null)
			{
				edgeOrigToCopyMap = new Dictionary<Edge, Edge>();

				foreach (KeyValuePair<Edge, Edge> pair in edgeCopyToOrigMap)
				{
					edgeOrigToCopyMap[pair.Value] = pair.Key;
				}
			}
		}

		#endregion

		#region graph manipulation

		/// <summary>
		/// Adds an edge to the graph.
		/// </summary>
		/// <param name="origin">The origin vertex of the edge.</param>
		/// <param name="destination">The destination vertex of the edge.</param>
		/// <returns>The new edge that was added to the graph.</returns>
		public Edge AddEdge(Vertex origin, Vertex destination)
		{
			Edge edge = new Edge(origin, destination);
			Edges.Add(edge);
			edge.Origin.OutEdges.Add(edge);
			edge.Origin.Edges.Add(edge);
			edge.Destination.InEdges.Add(edge);
			edge.Destination.Edges.Add(edge);

			return edge;
		}

		/// <summary>
		/// Adds an edge to the graph.
		/// </summary>
		/// <param name="origin">The origin vertex of the edge.</param>
		/// <param name="destination">The destination vertex of the edge.</param>
		/// <param name="prototype">The edge that will be used as a prototype
		/// for the edge that is about to be inserted.</param>
		/// <returns>The new edge that was added to the graph.</returns>
		public Edge AddEdge(Vertex origin, Vertex destination, Edge prototype)
		{
			Edge edge = new Edge(origin, destination, prototype);
			Edges.Add(edge);
			edge.Origin.OutEdges.Add(edge);
			edge.Origin.Edges.Add(edge);
			edge.Destination.InEdges.Add(edge);
			edge.Destination.Edges.Add(edge);

			return edge;
		}

		/// <summary>
		/// Adds an edge to the graph given its origin and destination vertices.
		/// </summary>
		/// <param name="edge">The edge that is about to be added.</param>
		public void AddEdge(Edge edge)
		{
			Edges.Add(edge);
			edge.Origin.OutEdges.Add(edge);
			edge.Origin.Edges.Add(edge);
			edge.Destination.InEdges.Add(edge);
			edge.Destination.Edges.Add(edge);
		}

		/// <summary>
		/// Removes (deletes) all edges from the graph but leaves the vertices.
		/// </summary>
		public void RemoveAllEdges()
		{
			foreach (Vertex v in vertices)
			{
				v.Edges.Clear();
				v.InEdges.Clear();
				v.OutEdges.Clear();
			}
			edges.Clear();
		}

		#endregion

		#region connected components

		/// <summary>
		/// Returns the connected components of the graph.
		/// </summary>
		/// <returns>The connected components of the graph.</returns>
		public Graph[] GetConnectedComponents()
		{
			// Initialize the count for the components
			dfsCounter = 0;

			// The searches below look vertices up by their index, so indices must match positions
			// in the vertex list first.
			SetItemIndices();

			// Go through all vertices of the graph
			int[] components = CreateFilledIntArray(vertices.Count, -1);

			// Every vertex still unlabeled starts a new component. dfsCounter is that component's
			// number and ends as the component count.
			for (int i = 0; i < vertices.Count; ++i)
				if (components[i] == -1)
				{
					LabelComponent(components, i);
					++dfsCounter;
				}

			// Create the appropriate graphs for the different components
			Graph[] result = new Graph[dfsCounter];
			for (int i = 0; i < dfsCounter; ++i)
				result[i] = new Graph();

			for (int i = 0; i < components.Length; ++i)
			{
				Graph graph = result[components[i]];
				graph.AddVertexAndOutEdges(vertices[i]);
			}

			return result;
		}

		/// <summary>
		/// Recursive procedure that implements searching for components in a graph.
		/// </summary>
		/// <param name="components">An array that allows each vertex to know which component it is in.</param>
		/// <param name="v">The number of the vertex to be explored.</param>
		private void LabelComponent(int[] components, int v)
		{
			// The recursion goes one level per newly reached vertex, so a long path needs a call
			// depth equal to its length.
			components[v] = dfsCounter;
			// go through the neighbors which are explored for the first time
			Vertex vertex = vertices[v];
			foreach (Edge edge in vertex.Edges)
			{
				Vertex neighbour = edge.GetOtherEnd(vertex);
				int walk = neighbour.index;
				if (components[walk] == -1)
				{
					LabelComponent(components, walk);
				}
			}
		}

		#endregion

		#region edge connected components

		/// <summary>
		/// Returns the edge connected components of the graph. 
		/// </summary>
		/// <returns>The edge connected components of the graph.</returns>
		public Graph[] GetEdgeConnectedComponents()
		{
			SetItemIndices();

			// Initialize the count for the components
			dfsCounter = 0;

			vertexStack = new Stack<Vertex>();
            componentBridges = new List<Edge>();
			components = new List<Graph>();
			searchOrder = CreateFilledIntArray(vertices.Count, -1);
			lowPoints = CreateFilledIntArray(vertices.Count, -1);

			// Go through all vertices of the graph
			for (int i = 0; i < vertices.Count; i++)
			{
				if (searchOrder[i] == -1)
				{
					// The previous search root's remaining group forms its own component.
					if (vertexStack.Count > 0)
						ExtractEdgeComponent(0);
					VisitEdgeComponents(i, i);
				}
			}

			// Runs after every search has finished, so whatever is still on the vertex stack
			// belongs to no bridge-bounded subtree. Vertex 0's search number is 0, so every
			// remaining entry passes the test and is popped into the last component.
			ExtractEdgeComponent(0);

			return components.ToArray();
		}

		private void VisitEdgeComponents(int u, int walk)
		{
			Vertex v = vertices[walk];
			vertexStack.Push(v);
			// The vertex is pushed before its subtree is explored, so a subtree's vertices always
			// sit above it on the stack.
			searchOrder[walk] = dfsCounter++;
			lowPoints[walk] = searchOrder[walk];

			foreach (Edge edge in v.Edges)
			{
				Vertex neighbour = edge.GetOtherEnd(v);
				int walk2 = neighbour.index;
				if (searchOrder[walk2] == -1)
				{
					VisitEdgeComponents(walk, walk2);

					// Update vertex vertex conectivity
					if (lowPoints[walk] > lowPoints[walk2])
						lowPoints[walk] = lowPoints[walk2];

					// Check for a bridge
					if (lowPoints[walk2] == searchOrder[walk2])
					{
						componentBridges.Add(edge);
						ExtractEdgeComponent(walk2);
					}
				}
				// if vertex has been explored previously, update vertex vertex connectivity ignoring the vertex u
				else if (walk2 != u && lowPoints[walk] > searchOrder[walk2])
				{
					lowPoints[walk] = searchOrder[walk2];
				}
			}
		}

		#endregion

		#region biconnected components

		/// <summary>
		/// Returns the biconnected components of the graph.
		/// </summary>
		/// <returns>
		/// The biconnected components of the graph.
		/// </returns>
		public Graph[] GetBiconnectedComponents()
		{
			return GetBiconnectedComponents(false, null);
		}

		/// <summary>
		/// Returns the biconnected components of the graph.
		/// </summary>
		/// <param name="saveMapping">
		/// A bool value that specifies whether the components
		/// will contain vertices and edges appropriate for identifying
		/// them in the original graph.
		/// </param>
		/// <returns>
		/// The biconnected components of the graph.
		/// </returns>
		public Graph[] GetBiconnectedComponents(bool saveMapping)
		{
			return GetBiconnectedComponents(saveMapping, null);
		}

		/// <summary>
		/// Returns the biconnected components of the graph and an array
		/// of the blocks that the components formed.
		/// </summary>
		/// <param name="saveMapping">
		/// A bool value that specifies whether the components
		/// will contain vertices and edges appropriate for identifying
		/// them in the original graph.
		/// </param>
		/// <param name="blocksHandler">
		/// The delegate that will be used to save the blocks in the graph.
		/// </param>
		///
		/// <returns>
		/// The biconnected components of the graph.
		/// </returns>
		public Graph[] GetBiconnectedComponents(bool saveMapping, ComponentBlocksHandler blocksHandler)
		{
			List<Graph> biConnectedComponents = new List<Graph>();

			Graph[] connectedComponents = GetConnectedComponents();
			foreach (Graph component in connectedComponents)
			{
				List<Graph> blocks = null;

				if (blocksHandler != null)
					blocks = new List<Graph>();

				Graph[] bc = component.GetBlockComponents();
				foreach (Graph subGraph in bc)
				{
					// Each block is copied, so the returned graphs do not share Vertex or Edge
					// objects with the component. With saveMapping set, the maps point back to the
					// block's own objects.
					Graph graph = new Graph(subGraph, saveMapping);
					biConnectedComponents.Add(graph);
					if (blocks != null)
						blocks.Add(graph);
				}

				if (blocksHandler != null)
					blocksHandler(blocks, component.cutVertices);
			}

			// Restores this graph's vertex indices, which the per-component searches may have
			// renumbered.
			SetItemIndices();

			return biConnectedComponents.ToArray();
		}

		/// <summary>
		/// Divides graph to biconnected components.
		/// </summary>
		private Graph[] GetBlockComponents()
		{
			// If tree is single vertex then this vertex is only component
			if (vertices.Count == 1)
			{
				Graph graph = new Graph();
				graph.Vertices.Add(vertices[0]);
				return new Graph[] { graph };
			}

			SetItemIndices();

			// Initialize the count for the components and enter the root
			dfsCounter = 0;
			pairStack = new Stack<int>();
			cutVertices = new List<Vertex>();
			components = new List<Graph>();
			rootChildren = new Stack<int>();
			searchOrder = CreateFilledIntArray(vertices.Count, -1);
			lowPoints = CreateFilledIntArray(vertices.Count, -1);

			// Enter the graph
			for (int i = 0; i < vertices.Count; i++)
			{
				if (searchOrder[i] == -1)
				{
					VisitBlocks(i, i);
				}
			}

			// The root of the search tree separates the graph only when it has two or more tree
			// children.
			if (rootChildren.Count >= 2 && !cutVertices.Contains(vertices[0]))
			{
				cutVertices.Add(vertices[0]);
			}

			while (rootChildren.Count > 0)
			{
				AddBlockComponent(rootChildren.Pop());
			}

			return components.ToArray();
		}

		private void VisitBlocks(int u, int walk)
		{
			Vertex v = vertices[walk];
			searchOrder[walk] = dfsCounter++;
			lowPoints[walk] = searchOrder[walk];

			foreach (Edge edge in v.Edges)
			{
				Vertex neighbour = edge.GetOtherEnd(v);
				int walk2 = neighbour.index;
				// An unvisited neighbour has search number -1, so this records tree edges as well
				// as back edges to ancestors. Each pair is pushed as (neighbour, current), so the
				// current vertex is popped first.
				if (searchOrder[walk2] < searchOrder[walk])
				{
					if (walk2 != u)
					{
						pairStack.Push(walk2);
						pairStack.Push(walk);
					}
				}
				if (searchOrder[walk2] == -1)
				{
					// Each connected component is searched from vertex 0, so a neighbour first
					// reached from vertex 0 is a child of the root. Those blocks are collected
					// only after the search ends.
					if (walk == 0)
						rootChildren.Push(walk2);
					VisitBlocks(walk, walk2);

					// Update vertex vertex conectivity
					if (lowPoints[walk] > lowPoints[walk2])
						lowPoints[walk] = lowPoints[walk2];

					// The root is visited with u equal to walk, so this test leaves out the root.
					// Root blocks come from rootChildren, and the root is a cut vertex only by the
					// child count checked after the search.
					if (walk != u && walk2 != u)
						if (lowPoints[walk2] >= searchOrder[walk])
						{
							if (!cutVertices.Contains(vertices[walk]))
							{
								cutVertices.Add(vertices[walk]);
							}
							AddBlockComponent(walk2);
						}
				}
				else if (walk2 != u && lowPoints[walk] > searchOrder[walk2])
				{
					lowPoints[walk] = searchOrder[walk2];
				}
			}
		}

		private void AddBlockComponent(int walk2)
		{
			// Flags are indexed by vertex index. A vertex that appears in several pairs is still
			// added once, and vertices are added in index order.
			int[] bc = CreateFilledIntArray(vertices.Count, 0);

			Graph component = new Graph();
            // Pops every pair whose top vertex was discovered at or after the child. The pair
            // below them is the tree edge (walk, walk2), which was pushed first; popping it adds
            // the cut vertex to the block.
            while (pairStack.Count > 0 && searchOrder[pairStack.Peek()] >= searchOrder[walk2])
			{
				int vert = pairStack.Pop();
				int nvert = pairStack.Pop();

				bc[vert] = 1;
				bc[nvert] = 1;
			}
			if (pairStack.Count > 0)
			{
				int vert = pairStack.Pop();
				int nvert = pairStack.Pop();

                bc[vert] = 1;
				bc[nvert] = 1;
			}

            for (int i = 0; i < bc.Length; ++i)
                if (bc[i] > 0)
                    component.AddVertexAndOutEdges(vertices[i]);

            components.Add(component);
		}

		#endregion

		#region non-recursive components search

		/// <summary>
		/// Divides graph to components.
		/// </summary>
		/// <param name="walk">
		/// The current location.
		/// </param>
		private void ExtractEdgeComponent(int walk)
		{
			Graph component = new Graph();
			// Pops while the low point is at or below the subtree root's search number. Example:
			// walk has search number 4, and entries with low points 5, 4, 4 are above an entry
			// with low point 1, so three vertices are taken and the fourth stays.
			while (vertexStack.Count > 0 && lowPoints[vertexStack.Peek().index] >= searchOrder[walk])
			{
				Vertex v = vertexStack.Pop();
				component.AddVertexAndOutEdges(v);
			}
			components.Add(component);
		}

		#endregion

		#region planar making biconnected

		/// <summary>
		/// Makes a planar connected graph biconnected.
		/// </summary>
		/// <returns>
		/// Returns a list of Edge's representing the edges added to the graph
		/// to make if biconnected.
		/// </returns>
		public List<Edge> PlanarMakeBiconnected()
		{
			List<Edge> newEdges = new List<Edge>();
			BlockCutpointGraph bct = new BlockCutpointGraph(this);
			bct.DirectFromRoot();

			// Each pass merges blocks into one, and the loop ends when the block tree is a single
			// node.
			while (bct.Vertices.Count > 1)
			{
				// 1.
				Vertex bPendant = bct.FindPendantCut();

				// 2.
				List<Vertex> B = new List<Vertex>();
				foreach (Edge edge in bPendant.OutEdges)
				{
					B.Add(edge.Destination);
				}

				// 3.
				Set<Vertex> Ap = new Set<Vertex>();
				Ap.Add(B);

				// 4.
				Vertex D = null;

				// 5.
				Vertex w = bPendant;
				Vertex v = bPendant;

				if (B.Count > 1)
				{
					// The outside vertices of consecutive children are chained, so k children get
					// k-1 new edges. D is the first vertex of the chain.
					for (int j = 0; j < B.Count - 1; j++)
					{
						Vertex u = bct.GetOutsideVertex(B[j]);
						Vertex uPrime = bct.GetOutsideVertex(B[j + 1]);

						Edge edge1 = AddEdge(u, uPrime);
						newEdges.Add(edge1);

						if (j == 0)
						{
							D = u;
						}
					}
				}
				else
				{
					D = bct.GetOutsideVertex(B[0]);
				}

				// 12.
				Set<Vertex> A0 = new Set<Vertex>();
				// Climbs toward the root two levels at a time, cut node then block, while joining
				// D to the cut vertex keeps the graph planar. It stops below the root.
				while (bct.Father(w) != bct.Root && IsPlanarWithEdge(D, bct.GetCutvertex(w)))
				{
					v = w;
					Vertex father1 = bct.Father(v);
					Ap.Add(father1);
					w = bct.Father(father1);
					A0.Add(v);
				}

				// Perform the last downhill operation from the last b-node.
				if (IsPlanarWithEdge(D, bct.GetCutvertex(w)))
				{
					v = w;
					A0.Add(v);
				}

				Vertex father2 = bct.Father(v);

				// 13.
				Ap.Add(father2);

				// 14.
				Edge edge2 = AddEdge(D, bct.GetOutsideVertex(father2, v));
				newEdges.Add(edge2);

				// 15.
				bct.ContractVertexSet(Ap, father2);

				// 16.
				foreach (Vertex A1 in A0)
				{
					// A cut node with degree above two still joins other blocks, so it is hung
					// under the merged block. The pendant and other cut nodes are dropped.
					if (A1 != bPendant && A1.Degree > 2)
					{
						bct.SetNewParent(A1, father2);
					}
					else
					{
						bct.RemoveCnode(A1);
					}
				}
				foreach (Vertex p in Ap)
				{
					// Every merged block except father2 itself is removed.
					if (p != father2)
					{
						bct.RemoveBnode(p);
					}
				}
				
			}

			return newEdges;
		}

		/// <summary>
		/// Checks whether the graph stays planar after
		/// the addition of a given edge.
		/// </summary>
		private bool IsPlanarWithEdge(Vertex u, Vertex w)
		{
			// The edge is added only for the test and removed again, so the edge lists are as
			// before once this returns.
			Edge edge = AddEdge(u, w);
			bool result = IsPlanar();
			RemoveEdge(edge);
			return result;
		}

		/// <summary>
		/// Gets the parent of the specified vertex.
		/// </summary>
		public Vertex Father(Vertex vertex)
		{
			// The vertex must have at least one incoming edge; the first one gives the parent.
			return vertex.InEdges[0].Origin;
		}

		/// <summary>
		/// Finds a vertex that lies on a face containing all vertices
		/// in b and is not one of them.
		/// </summary>
		internal Vertex FindFaceVertex(List<Vertex> b)
		{
			Embedding gProt = EmbedOnSameFace(b);

			DualGraph dg = new DualGraph(this, gProt);
			foreach (Face face in dg.Faces)
			{
				Set<Vertex> vertices = dg.GetVertices(face);

				if (vertices.ContainsAll(b))
				{
					foreach (Vertex v in vertices)
					{
						if (!b.Contains(v))
						{
							return v;
						}
					}
					// When the face holds only vertices of b, the first of them is returned.
					return b[0];
				}
			}
			// Null means no face contains every vertex of b.
			return null;
		}

		/// <summary>
		/// Finds the vertex that is joined to cp by an edge of a face
		/// containing all vertices in b.
		/// </summary>
		internal Vertex FindFaceVertex(List<Vertex> b, Vertex cp)
		{
			Embedding gProt = EmbedOnSameFace(b);

			DualGraph dg = new DualGraph(this, gProt);
			foreach (Face face in dg.Faces)
			{
				Set<Vertex> vertices = dg.GetVertices(face);

				if (vertices.ContainsAll(b))
				{
					foreach (Edge edge in face.Edges)
					{
						if (edge.IncidentWith(cp))
						{
							return edge.GetOtherEnd(cp);
						}
					}
					// When no edge of the face touches cp, the first vertex of b is returned.
					return b[0];
				}
			}
			return null;
		}

		#endregion

		#region computing biconnectivity augmentation

		/// <summary>
		/// Makes a connected graph biconnected. 
		/// </summary>
		/// <returns>
		/// Returns a list of Edge's representing the edges added to the graph
		/// to make if biconnected.
		/// </returns>
		public List<Edge> MakeBiconnected()
		{
			List<Edge> newEdges = new List<Edge>();

			SetItemIndices();

			searchOrder = CreateFilledIntArray(vertices.Count, -1);
			lowPoints = CreateFilledIntArray(vertices.Count, -1);

			dfsCounter = 0;
			// The search starts only from vertex 0, so only vertices reachable from it are
			// covered; u = -1 marks the root.
			VisitArticulationEdges(-1, 0, newEdges);

			// New edges are added only after the search ends, because adding them during it would
			// change the vertices' edge lists while they are being enumerated.
			foreach (Edge edge in newEdges)
			{
				AddEdge(edge);
			}

			return newEdges;
		}

		private void VisitArticulationEdges(int u, int walk, List<Edge> newEdges)
		{
			int w = -1;
			Vertex v = vertices[walk];
			searchOrder[walk] = dfsCounter++;
			lowPoints[walk] = searchOrder[walk];
			foreach (Edge edge in v.Edges)
			{
				Vertex neighbour = edge.GetOtherEnd(v);
				int walk2 = neighbour.index;
				// A self-loop's other end is the vertex itself and is skipped.
				if (walk != walk2)
				{
					if (searchOrder[walk2] == -1)
					{
						VisitArticulationEdges(walk, walk2, newEdges);

						// The child's subtree cannot reach above walk, so walk separates it. The
						// code joins the child to the parent u or to the previous child w to give
						// it another route.
						if (walk != u && walk2 != u && lowPoints[walk2] >= searchOrder[walk])
						{
							// The first such child links to the parent. Later ones link to the
							// previous child: children a, b, c under a cut vertex with parent p
							// give a-p, b-a and c-b.
							if (w == -1 && u != -1)
							{
								// The edge is only created here. It is registered with the graph
								// after the search, so it never affects search or low-point
								// numbers.
								newEdges.Add(new Edge(vertices[walk2], vertices[u]));
							}
							else if (w != -1)
							{
								newEdges.Add(new Edge(vertices[walk2], vertices[w]));
							}
						}
						if (lowPoints[walk] > lowPoints[walk2])
							lowPoints[walk] = lowPoints[walk2];

						// The child is remembered even when it is not separated, so the next
						// separated child links to the sibling searched just before it.
						w = walk2;
					}
					else if (walk2 != u && lowPoints[walk] > searchOrder[walk2])
					{
						lowPoints[walk] = searchOrder[walk2];
					}
				}
			}
		}

		#endregion
	}
}
