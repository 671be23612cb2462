using System;
using System.Collections.Generic;

using Layout;

#if PRIME
using ControlPrime;
#elif UWP
using Windows.Foundation;
#else
using System.Windows;
#endif

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents a graph.
	/// </summary>
	public partial class Graph
	{
		#region Maxdegree algorithm
		
		/// <summary>
		/// Splits given vertex to subvertices of lower degreee. 
		/// </summary>
		/// <param name="vertex">Vertex to split.</param>
		/// <param name="maxDegree">Degree of the new vertices.</param>
		/// <param name="embedding">The embedding that will be used to determine which edges must be connected to
		/// the new vertices.</param>
		/// <remarks>
		/// The newly created vertices will be added to the <see cref="Vertices"/> collection of this graph. Their order
		/// and assignment to the edges will be determined by the vertex's order in the embedding.
		/// </remarks>
		/// <returns>A cyclic graph with the newly create vertices.</returns>
		public Graph SplitToMaxDegree(Vertex vertex, int maxDegree, Embedding embedding)
		{
			int originalDegree = vertex.Degree;
			int vertexCount = (originalDegree + 1) / 2;
			Vertex[] splittedVertices = new Vertex[vertexCount];
			splittedVertices[0] = vertex;

			for (int i = 1; i < vertexCount; i++)
			{
				Vertex v = new Vertex();
				splittedVertices[i] = v;
				this.vertices.Add(v);
			}

			List<Edge> edges = new List<Edge>(embedding[vertex]);
			int index = 2;

			while (index < edges.Count)
			{
				Edge e = edges[index];

				if (e.Origin == vertex)
				{
					e.ChangeOrigin(splittedVertices[index / 2]);
				}
				else if (e.Destination == vertex)
				{
					e.ChangeDestination(splittedVertices[index / 2]);
				}
				index++;
			}
	
			Graph graph = new Graph();
			graph.vertices.AddRange(splittedVertices);
			
			for (int i = 0; i < splittedVertices.Length; i++)
			{
				Edge newEdge = AddEdge(
					splittedVertices[i], 
					splittedVertices[(i + 1) % splittedVertices.Length]);
				newEdge.isFlagged = true;
				graph.Edges.Add(newEdge);
			}

			return graph;      
		}
		
		/// <summary>
		/// Splits given vertex to subvertices of lower degreee. 
		/// </summary>
		/// <param name="vertex">Vertex to split.</param>
		/// <param name="maxDegree">Degree of the new vertices.</param>
		/// <remarks>
		/// The newly created vertices will be added to the <see cref="Vertices"/> collection of this graph. Their order
		/// and assignment to the edges will be determined by the vertex edges collection.
		/// </remarks>
		/// <returns>A cyclic graph with the newly create vertices.</returns>
		public Graph SplitToMaxDegree(Vertex vertex, int maxDegree)
		{
			int originalDegree = vertex.Degree;
			int vertexCount = (originalDegree + 1) / 2;
			Vertex[] splittedVertices = new Vertex[vertexCount];
			splittedVertices[0] = vertex;

			for (int i = 1; i < vertexCount; i++)
			{
				Vertex v = new Vertex();
				splittedVertices[i] = v;
				this.vertices.Add(v);
			}

			List<Edge> edges = new List<Edge>(vertex.Edges);
			int index = 2;

			while (index < edges.Count)
			{
				Edge e = edges[index];

				if (e.Origin == vertex)
				{
					e.ChangeOrigin(splittedVertices[index / 2]);
				}
				else if (e.Destination == vertex)
				{
					e.ChangeDestination(splittedVertices[index / 2]);
				}
				index++;
			}
	
			Graph graph = new Graph();
			graph.vertices.AddRange(splittedVertices);

			for (int i = 0; i < splittedVertices.Length; i++)
			{
				Edge newEdge = AddEdge(
					splittedVertices[i], 
					splittedVertices[(i + 1) % splittedVertices.Length]);
				newEdge.isFlagged = true;
				graph.Edges.Add(newEdge);
			}

			return graph;      
		}
	
		#endregion

		/// <summary>
		/// Attempts to change the given graph to an acyclic one by reversing some of the edges.
		/// </summary>
		/// <returns>List of all modified edges.</returns>
		/// <remarks>
		/// Greedy feedback arc set algorithm is used.
		/// </remarks>
		public List<Edge> MakeAcyclic()
		{
			if ((Vertices.Count <= 1) || (Edges.Count <= 1))
				return new List<Edge>();

			Graph graphCopy;

			if (Vertices.Count == 2)
			{
				List<Edge> modifiedEdges = new List<Edge>();

				Vertex first = Edges[0].Origin;
				foreach (Edge e in Edges)
				{
					if (e.Origin != first)
					{
						e.Reverse();
						modifiedEdges.Add(e);
					}
				}

				return modifiedEdges;
			}
			else
			{
				graphCopy = new Graph(this, true);
			}

			int delta = Vertices.Count;

			Dictionary<int, List<Vertex>> bucket = new Dictionary<int, List<Vertex>>();

			// populate bucket
			foreach (Vertex u in graphCopy.Vertices)
			{
				AddToLayerBucket(u, delta, bucket);
			}

			List<Vertex> s1 = new List<Vertex>();
			List<Vertex> s2 = new List<Vertex>();

			while (graphCopy.Vertices.Count > 0)
			{
				#region Sinks
				// while G contains a sink
				if (bucket.ContainsKey(2 - delta))
				{
					// delete sink(G)
					List<Vertex> sink = bucket[2 - delta];
					while (sink.Count > 0)
					{
						Vertex u = sink[sink.Count - 1];
						sink.RemoveAt(sink.Count - 1);

						// foreach (u, v) in E
						foreach (Edge e in u.Edges)
						{
							Vertex v = e.GetOtherEnd(u);

							int prevIndex = ComputeLayerOffset(v, delta);
							bucket[prevIndex].Remove(v);

							v.RemoveEdge(e);

							AddToLayerBucket(v, delta, bucket);
						}

						graphCopy.Vertices.Remove(u);

						s2.Insert(0, u);
					}
				}
				#endregion
				#region Sources
				// while G contains a source
				if (bucket.ContainsKey(delta - 2))
				{
					// delete source(G)
					List<Vertex> source = bucket[delta - 2];
					while (source.Count > 0)
					{
						Vertex u = source[source.Count - 1];
						source.RemoveAt(source.Count - 1);

						// foreach (u, v) in E
						foreach (Edge e in u.Edges)
						{
							Vertex v = e.GetOtherEnd(u);

							int prevIndex = ComputeLayerOffset(v, delta);
							Boolean rm = bucket[prevIndex].Remove(v);

							v.RemoveEdge(e);

							AddToLayerBucket(v, delta, bucket);
						}

						Boolean rem = graphCopy.Vertices.Remove(u);

						s1.Add(u);
					}
				}
				#endregion

				// if G != null
				if (graphCopy.Vertices.Count > 0)
				{
					for (int i = delta - 3; i > 2 - (delta); i--)
					{
						if (bucket.ContainsKey(i))
						{
							if (bucket[i].Count > 0)
							{
								// delete v from bucket[i]
								List<Vertex> verticesFromBucket = bucket[i];
								Vertex v = verticesFromBucket[verticesFromBucket.Count - 1];
								verticesFromBucket.RemoveAt(verticesFromBucket.Count - 1);

								// foreach (u, v) in E
								foreach (Edge e in v.Edges)
								{
									Vertex u = e.GetOtherEnd(v);

									// remove u from its bucket
									int prevIndex = ComputeLayerOffset(u, delta);
									bucket[prevIndex].Remove(u);

									// remove edge (u,v) fromt the graph
									u.RemoveEdge(e);

									// put u to its new bucket
									AddToLayerBucket(u, delta, bucket);
								}

								// delete v from G
								Boolean removed = graphCopy.Vertices.Remove(v);
								s1.Add(v);
								break;
							}
						}
					}
				}
			}

			// return s1s2
			s1.AddRange(s2);
			
			Dictionary<Vertex, int> newIndices = new Dictionary<Vertex, int>();

			for (int i = 0; i < Vertices.Count; i++)
			{
				newIndices[graphCopy.vertexCopyToOrigMap[s1[i]]] = i;
			}

			// reverse edges
			List<Edge> modifications = new List<Edge>();

			foreach (Edge e in Edges)
			{
				if (newIndices[e.Origin] > newIndices[e.Destination])
				{
					e.Reverse();
					modifications.Add(e);
				}
			}

			return modifications;
		}

		/// <summary>
		/// Calculates the vertex's bucket index in the algorithm list of buckets, using its degrees.
		/// </summary>
		/// <param name="v">Vertex.</param>
		/// <param name="delta">Max degree in the graph.</param>
		/// <returns>Index of the bucket in which the vertex should be.</returns>
		private int ComputeLayerOffset(Vertex v, int delta)
		{
			if (v.OutEdges.Count == 0)
			{
				return 2 - delta;
			}
			else
			{
				if (v.InEdges.Count == 0)
				{
					return delta - 2;
				}
				else
				{
					return v.OutEdges.Count - v.InEdges.Count;
				}
			}
		}

		/// <summary>
		/// Adds a vertex to its bucket indexin the algorithm list of buckets.
		/// </summary>
		/// <param name="v">Vertex.</param>
		/// <param name="delta">Max graph degree.</param>
		/// <param name="bucket">Bucket dictionqry in which the vertex will be added.</param>
		private void AddToLayerBucket(Vertex v, int delta, Dictionary<int, List<Vertex>> bucket)
		{
			int index = ComputeLayerOffset(v, delta);

			if (!bucket.ContainsKey(index))
			{
				bucket[index] = new List<Vertex>();
			}
			bucket[index].Add(v);
		}
				
		/// <summary>
		/// Triangulates the faces of the graph by adding new edges.
		/// </summary>
		/// <returns>The set of added edges.</returns>
		public Set<Edge> Triangulate()
		{
			Set<Edge> addedEdges = new Set<Edge>();

			// triangulate
			DualGraph dualGraph = GetDualGraph(false);

			foreach (Face f in dualGraph.faces)
			{											
				// while more than 3 links per face, add more links
				while (f.Edges.Count > 3)
				{
					// h is at f.Links 0,1 or 1,0
					Vertex h = f.Edges[0].Origin;
					Boolean adjacentVertices = h.AdjacentTo(f.Edges[1].Destination);

					if (adjacentVertices)
					{
						Vertex h1 = f.Edges[1].Origin;
						Vertex h2 = f.Edges[2].Destination;
						Edge e = AddEdge(h1, h2);												
						addedEdges.Add(e);

						f.Edges.RemoveAt(1);
						f.Edges.RemoveAt(1);
						f.Edges.Insert(1, e);
					}
					else
					{
						Edge e = AddEdge(h, f.Edges[1].Destination);
						addedEdges.Add(e);

						f.Edges.RemoveAt(0);
						f.Edges.RemoveAt(0);
						f.Edges.Insert(0, e);
					}
				}
			}

			return addedEdges;
		}

		/// <summary>
		/// Orders vertices in canonical order for the graph.
		/// </summary>
		/// <returns>List of the vertices in canonical order.</returns>
		public List<Vertex> GetCanonicalOrder()
		{
			List<Vertex> canonicalOrder = new List<Vertex>();

			Graph graphCopy = new Graph(this, true);

			DualGraph dual = graphCopy.GetDualGraph(true);

			Set<Vertex> unnumbered = dual.Faces[0].GetVertices();
			Set<Vertex> unnumberedCopy = new Set<Vertex>(unnumbered.Keys);

			Vertex currVert = unnumberedCopy.First;

			do
			{
				// update the sets
				foreach (Edge e in currVert.Edges)
				{
					Vertex other = e.GetOtherEnd(currVert);
					unnumberedCopy.Add(other);
				}
				unnumberedCopy.Remove(currVert);

				graphCopy.RemoveVertex(currVert);
				canonicalOrder.Add(currVert);

				// find v - one of the unnumbered vertices of the graph
				// that has exactly two neighbors, which are adjacent to each other
				foreach (Vertex u in unnumberedCopy)
				{
					if (!unnumbered.Contains(u))
					{
						int neighborsCounter = 0;

						foreach (Vertex v in unnumberedCopy)
						{
							// count the vertices of the set adjacent to u
							if (v.AdjacentTo(u))
							{
								neighborsCounter++;
							}
						}

						if (neighborsCounter == 2)
						{
							currVert = u;
							break;
						}
					}
				}
			}
			while (unnumberedCopy.Count > 2);

			foreach (Vertex v in unnumberedCopy)
			{
				canonicalOrder.Add(v);
			}

			canonicalOrder.Reverse();

			for (int i = 0; i < canonicalOrder.Count; ++i)
			{
				canonicalOrder[i] = graphCopy.vertexCopyToOrigMap[canonicalOrder[i]];
			}

			return canonicalOrder;
		}

		#region HierarchicalMethods

		/// <summary>
		/// Splits long edges into sequention of short edges.
		/// </summary>
		/// <returns>A dictionary that provides mapping from a removed long edges to a list of short edges.</returns>
		public Dictionary<Edge, List<Edge>> MakeProperHierarchical()
		{
			List<Edge> longLinks = new List<Edge>();
	
			foreach (Edge e in Edges)
			{
				int diff = (e.Destination.layer - e.Origin.layer);
				if (diff < 1)
				{
					throw new Exception(ResourceStrings.ReadString(1));
				}
				if (diff > 1)
				{
					longLinks.Add(e);
				}
			}
		
			Dictionary<Edge, List<Edge>> longLinksToShortLinks = new Dictionary<Edge, List<Edge>>();

			foreach (Edge edge in longLinks)
			{
				List<Vertex> newVertices = new List<Vertex>();
				newVertices.Add(edge.Origin);

				for (int layerNum = edge.Origin.layer + 1; layerNum < edge.Destination.layer; layerNum++)
				{
					Vertex ver = new Vertex();
					ver.layer = layerNum;
					Vertices.Add(ver);
					newVertices.Add(ver);
				}

				newVertices.Add(edge.Destination);

				List<Edge> newEdges = new List<Edge>();
				for (int i = 0; i < newVertices.Count - 1; ++i)
				{
					Edge e = AddEdge(newVertices[i], newVertices[i + 1]);
					newEdges.Add(e);
				}

				longLinksToShortLinks[edge] = newEdges;

				RemoveEdge(edge);
			}

			return longLinksToShortLinks;
		}

		/// <summary>
		/// Checks if the embedding of the hierarchical graph is proper hierarchical.
		/// </summary>
		/// <returns>Is the hierarchical graph proper hierarchical.</returns>
		public Boolean IsProperHierarchical()
		{
			foreach (Edge e in edges)
			{
				int diff = e.Destination.layer - e.Origin.layer;

				if (diff < 1)
				{
					throw new Exception(ResourceStrings.ReadString(1));
				}
				if (diff > 1)
				{
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// Gets the hierarchical graph divided on layers.
		/// </summary>
		/// <returns>A list containing lists of the vertices in the different layers.</returns>
		public List<List<Vertex>> GetLayers()
		{
			int maxLayer = -1;
			foreach (Vertex v in vertices)
			{
				maxLayer = Math.Max(maxLayer, v.layer);
			}
			layerCount = maxLayer + 1;

			List<List<Vertex>> layers = new List<List<Vertex>>();

			for (int i = 0; i < Layers; ++i)
			{
				layers.Add(new List<Vertex>());
			}

			foreach (Vertex v in vertices)
			{
				layers[v.layer].Add(v);
			}

			return layers;
		}

		/// <summary>
		/// Finds a level planar embedding of a hierarchical graph. 
		/// </summary>
		/// <param name="planarize">Indicates whether independent edge crossings should be removed if necessary.</param>
		/// <param name="removedEdges">An edge set into which the removed edges will be inserted.</param>
		/// <returns>If found, the level planar embedding; otherwise, null.</returns>
		public HierarchicalEmbedding GetLevelPlanarEmbedding(Boolean planarize, Set<Edge> removedEdges)
		{
			Dictionary<Edge, List<Edge>> longLinksToShortLinks = null;

			if (!IsProperHierarchical())
			{
				longLinksToShortLinks = MakeProperHierarchical();
			}

			if (removedEdges == null)
			{
				removedEdges = new Set<Edge>();
			}

			VertexExchangeGraph vex = new VertexExchangeGraph(this);
			HierarchicalEmbedding he = vex.FindPlanarEmbedding();

			while (he == null && planarize != false)
			{
				RemoveEdge(vex.conflictEdge);
				removedEdges.Add(vex.conflictEdge);

				vex = new VertexExchangeGraph(this);
				he = vex.FindPlanarEmbedding();
			}

			if (he != null)
			{
				he.SortGraphLinks();
			}

			if (longLinksToShortLinks != null)
			{
				foreach (Edge longEdge in longLinksToShortLinks.Keys)
				{
					List<Edge> shortEdges = longLinksToShortLinks[longEdge];

					int initialLongOutIndex = longEdge.Origin.OutEdges.IndexOf(shortEdges[0]);
					int finalLongInIndex = longEdge.Destination.InEdges.IndexOf(shortEdges[shortEdges.Count - 1]);

					Boolean edgesRemoved = false;

					// Remove the added vertices and edges
					foreach(Edge e in shortEdges)
					{
						if (removedEdges.Contains(e))
						{
							edgesRemoved = true;
							removedEdges.Remove(e);
						}

						if (e.Destination != longEdge.Destination)
						{
							if (he != null)
							{
								he.Remove(e.Destination);
							}

							RemoveVertex(e.Destination);						
						}
					}

					if (edgesRemoved == false)
					{
						// Add the previous link edge
						AddEdge(longEdge);

						// Change edges order
						longEdge.Origin.OutEdges.Remove(longEdge);
						longEdge.Origin.OutEdges.Insert(initialLongOutIndex, longEdge);

						Boolean val = longEdge.Destination.InEdges.Remove(longEdge);
						longEdge.Destination.InEdges.Insert(finalLongInIndex, longEdge);
					}
					else
					{
						removedEdges.Add(longEdge);
					}
				}

				if (he != null)
				{
					he.UpdatePositions(false);
				}
			}

			return he;
		}

		/// <summary>
		/// Shifts the layers of all vertices so that the lowest layer is 0.
		/// </summary>
		internal void NormalizeLayers()
		{
			int min = int.MaxValue;

			foreach (Vertex v in Vertices)
			{
				min = Math.Min(min, v.layer);
			}

			if (min != 0)
			{
				foreach (Vertex v in Vertices)
				{
					v.layer -= min;
				}
			}
		}

		/// <summary>
		/// Ensures that no vertices with no incoming link or no outgoing link is located between others
		/// without adding new edge crossings.
		/// </summary>
		/// <param name="embedding">The embedding of the graph.</param>
		/// <param name="addedEdges">Not used.</param>
		public void EliminateIntermediateSourcesAndSinks(
			HierarchicalEmbedding embedding, Set<Edge> addedEdges)
		{
			// Source and sink vertices to be processed
			Queue<Vertex> sourceVertexQueue = new Queue<Vertex>();
			Queue<Vertex> sinkVertexQueue = new Queue<Vertex>();

			foreach (Vertex vertex in vertices)
			{
				if (vertex.layer > 0)
				{
					if (vertex.InEdges.Count == 0)
					{
						sourceVertexQueue.Enqueue(vertex);
					}
				}

				if (vertex.layer < layerCount - 1)
				{
					if (vertex.OutEdges.Count == 0)
					{
						sinkVertexQueue.Enqueue(vertex);
					}
				}
			}

			int stalled = 0;

			while (sourceVertexQueue.Count > 0)
			{
				int edgePosition = -1;
				Vertex newSource = sourceVertexQueue.Dequeue();

				Vertex left = FindLeftSourceNeighbor(newSource, newSource.layer, ref edgePosition);
				Vertex right = null;

				if (left == null)
				{
					right = FindRightSourceNeighbor(newSource, newSource.layer, ref edgePosition);
				}

				if (left == null && right == null)
				{
					stalled++;
					if (stalled <= sourceVertexQueue.Count)
					{
						sourceVertexQueue.Enqueue(newSource);
					}
				}
				else
				{
					stalled = 0;

					if (left != null)
					{
						Edge edgeToAdd = AddEdge(left, newSource);

						bool rem = left.OutEdges.Remove(edgeToAdd);
						left.OutEdges.Insert(edgePosition, edgeToAdd);
					}

					if (right != null)
					{
						Edge edgeToAdd = AddEdge(right, newSource);

						bool rem = right.OutEdges.Remove(edgeToAdd);
						right.OutEdges.Insert(edgePosition, edgeToAdd);
					}
				}
			}

			stalled = 0;

			while (sinkVertexQueue.Count > 0)
			{
				int edgePosition = -1;
				Vertex newSink = sinkVertexQueue.Dequeue();

				Vertex left = FindLeftSinkNeighbor(newSink, newSink.layer, ref edgePosition);
				Vertex right = null;

				if (left == null)
				{
					right = FindNextLayerVertex(newSink, newSink.layer, ref edgePosition);
				}

				if (left == null && right == null)
				{
					stalled++;
					if (stalled <= sinkVertexQueue.Count)
					{
						sinkVertexQueue.Enqueue(newSink);
					}
				}
				else
				{
					stalled = 0;

					if (left != null)
					{
						Edge edgeToAdd = AddEdge(newSink, left);

						bool rem = left.InEdges.Remove(edgeToAdd);
						left.InEdges.Insert(edgePosition, edgeToAdd);
					}

					if (right != null)
					{
						Edge newEdge = AddEdge(newSink, right);
						bool rem = right.InEdges.Remove(newEdge);
						right.InEdges.Insert(edgePosition, newEdge);
					}
				}
			}
		}

		/// <summary>
		/// Triangulates a hierarchical graph.
		/// </summary>
		/// <param name="embedding">The hierarchical graph embedding.</param>
		/// <returns>True, if the hierarchical graph has been triangulated.</returns>
		public Boolean Triangulate(HierarchicalEmbedding embedding)
		{
			// Find hierarchical faces of the Hierarchical graph
			List<EdgePair> faces = new List<EdgePair>();

			foreach (Vertex ver in vertices)
			{
				if (ver.OutEdges.Count >= 2)
				{
					for (int i = 0; i < ver.OutEdges.Count - 1; i++)
					{
						EdgePair hff = new EdgePair(ver.OutEdges[i], ver.OutEdges[i + 1]);

						if (!hff.IsTriangle())
						{
							faces.Add(hff);
						}
					}
				}
			}

			// No hierarchical faces are found
			if (faces.Count == 0)
			{
				return false;
			}

			// Duplicate layers: V' = V x {2i}, 0 < i < Layers - 1
			int layersCount = embedding.Layers.Count;

			for (int i = 0; i < layersCount - 1; i++)
			{
				embedding.Layers.Insert(2 * i + 1, new List<Vertex>());
			}

			// Update the coordinate of the original vertices: V x {i} = V' x {2i}
			foreach (Vertex v in vertices)
			{
				v.layer = v.layer * 2;
			}

			// Create a new pseudo vertex for each hierarchical face
			foreach (EdgePair hhf in faces)
			{
				int y1 = hhf.LeftVertex.layer;
				int y2 = hhf.RightVertex.layer;

				Random randGen = new Random();
				int vz = randGen.Next(y1 + 1, y2);

				// Force the new layer to be odd
				if (vz % 2 == 0)
				{
					--vz;
				}

				Vertex newVertex = new Vertex();
				newVertex.layer = vz;
				vertices.Add(newVertex);

				embedding.Layers[vz].Add(newVertex);

				// Move edges from the pseudo vertex initial position to the new vertex position
				// Connect the edges to the new vertex

				// Left Face
				for (int i = hhf.MiddleVertices.Count - 1; i >= 0; i--)
				{
					Vertex vertex = hhf.MiddleVertices[i];
					if (vertex.layer < newVertex.layer)
					{
						Edge edge = AddEdge(vertex, newVertex);
						Edge leftEdge = hhf.LeftEdges[i];

						int leftEdgeIndex = vertex.OutEdges.IndexOf(leftEdge);

						vertex.OutEdges.Remove(edge);
						vertex.OutEdges.Insert(leftEdgeIndex + 1, edge);
					}
				}

				///Right Face
				for (int i = 1; i < hhf.RightTriangle.Count - 1; i++)
				{
					Vertex vertex = hhf.RightTriangle[i];
					if (vertex.layer < newVertex.layer)
					{
						Edge edge = AddEdge(vertex, newVertex);
						Edge rightEdge = hhf.RightEdges[i];

						int rightEdgeIndex = vertex.OutEdges.IndexOf(rightEdge);

						bool rem = vertex.OutEdges.Remove(edge);
						vertex.OutEdges.Insert(rightEdgeIndex, edge);
					}
				}

				/// Make the edges' targets vertices connect to the new vertex
				/// Left face
				for (int i = 0; i < hhf.MiddleVertices.Count; i++)
				{
					Vertex vertex = hhf.MiddleVertices[i];
					if (vertex.layer > newVertex.layer)
					{
						Edge edge = AddEdge(newVertex, vertex);
						Edge leftEdge = hhf.LeftEdges[i - 1];
						int leftEdgeIndex = vertex.InEdges.IndexOf(leftEdge);

						vertex.InEdges.Remove(edge);
						vertex.InEdges.Insert(leftEdgeIndex + 1, edge);
					}
				}

				/// Right face
				for (int i = hhf.RightTriangle.Count - 2; i > 0; i--)
				{
					Vertex vertex = hhf.RightTriangle[i];
					if (vertex.layer > newVertex.layer)
					{
						Edge edge = AddEdge(newVertex, vertex);
						Edge rightEdge = hhf.RightEdges[i - 1];
						int rightEdgeIndex = vertex.InEdges.IndexOf(rightEdge);

						bool rem = vertex.InEdges.Remove(edge);
						vertex.InEdges.Insert(rightEdgeIndex, edge);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Gets the vertex that can be moved from left (or top) direction, without geometric link crossing
		/// with any stretched link of the graph.
		/// </summary>
		/// <param name="vertex">A source vertex.</param>
		/// <param name="minLayer">The minimum layer to that the method moves the vertex.</param>
		/// <param name="edgePos">The position of the new link in the found vertex outgoing link list.</param>
		/// <returns>Vertex, or null if the vertex can not be moved.</returns>
		private Vertex FindLeftSourceNeighbor(Vertex vertex, int minLayer, ref int edgePos)
		{
			Edge possible = null;
			int tempPos = 0;

			while (vertex.OutEdges.Count > 0)
			{
				Edge e = vertex.OutEdges[0];
				vertex = e.Destination;
				tempPos = vertex.InEdges.IndexOf(e);

				if (tempPos > 0)
				{
					possible = vertex.InEdges[tempPos - 1];
					break;
				}
			}

			if (possible == null)
			{
				return null;
			}

			while (vertex.layer >= minLayer)
			{
				vertex = possible.Origin;
				edgePos = vertex.OutEdges.IndexOf(possible) + 1;

				if (vertex.InEdges.Count == 0)
				{
					if (vertex.layer < minLayer)
					{
						return vertex;
					}
					else
					{
						return null;
					}
				}
				else
				{
					possible = vertex.InEdges[vertex.InEdges.Count - 1];
				}
			}

			return vertex;
		}

		/// <summary>
		/// Gets the vertex that can be moved from left (or bottom) direction, without geometric link crossing
		/// with any stretched link of the graph.
		/// </summary>
		/// <param name="vertex">A sink vertex.</param>
		/// <param name="maxLayer">The maximum layer to that the method moves the vertex.</param>
		/// <param name="edgePos">The position of the new link in the found vertex incoming link list.</param>
		/// <returns>Vertex, or null if the vertex can not be moved.</returns>
		private Vertex FindLeftSinkNeighbor(Vertex vertex, int maxLayer, ref int edgePos)
		{
			Edge possible = null;
			int tempPos = 0;

			while (vertex.InEdges.Count > 0)
			{
				Edge e = vertex.InEdges[0];
				vertex = e.Origin;
				tempPos = vertex.OutEdges.IndexOf(e);

				if (tempPos > 0)
				{
					possible = vertex.OutEdges[tempPos - 1];
					break;
				}
			}

			if (possible == null)
			{
				return null;
			}

			while (vertex.layer <= maxLayer)
			{
				vertex = possible.Destination;
				edgePos = vertex.InEdges.IndexOf(possible) + 1;

				if (vertex.OutEdges.Count == 0)
				{
					if (vertex.layer > maxLayer)
					{
						return vertex;
					}
					else
					{
						return null;
					}
				}
				else
				{
					possible = vertex.OutEdges[vertex.OutEdges.Count - 1];
				}
			}

			return vertex;
		}

		/// <summary>
		/// Gets the vertex that can be moved from right (or top) direction, without geometric link crossing
		/// with any stretched link of the graph.
		/// </summary>
		/// <param name="vertex">A source vertex.</param>
		/// <param name="minLayer">The minimum layer to that the method moves the vertex.</param>
		/// <param name="edgePos">The position of the new link in the found vertex outgoing link list.</param>
		/// <returns>Vertex, or null if the vertex can not be moved.</returns>
		private Vertex FindRightSourceNeighbor(Vertex vertex, int minLayer, ref int edgePos)
		{
			Edge possible = null;
			int tempPos = 0;

			while (vertex.OutEdges.Count > 0)
			{
				Edge e = vertex.OutEdges[vertex.OutEdges.Count - 1];
				vertex = e.Destination;
				tempPos = vertex.InEdges.IndexOf(e);

				if (tempPos < vertex.InEdges.Count - 1)
				{
					possible = vertex.InEdges[tempPos + 1];
					break;
				}
			}

			if (possible == null)
			{
				return null;
			}

			while (vertex.layer >= minLayer)
			{
				vertex = possible.Origin;
				edgePos = vertex.OutEdges.IndexOf(possible);

				if (vertex.InEdges.Count == 0)
				{
					if (vertex.layer < minLayer)
					{
						return vertex;
					}
					else
					{
						return null;
					}
				}
				else
				{
					possible = vertex.InEdges[0];
				}
			}

			return vertex;
		}
	
		#endregion
	}
}
