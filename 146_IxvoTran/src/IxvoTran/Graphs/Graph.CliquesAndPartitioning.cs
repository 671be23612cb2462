using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents a graph data structure.
	/// </summary>
	public partial class Graph
	{
		/// <summary>
		/// Walks back from currentVertex along each vertex's last in-edge until a predecessor still
		/// has an out-edge after the one used, then descends along first out-edges until a vertex
		/// with layer greater than minLayer is found. Returns null when no such branch exists or a
		/// sink at or above minLayer is reached. successorEdgeIndex is written only during the
		/// descent.
		/// </summary>
		private Vertex FindNextLayerVertex(
			Vertex currentVertex,
			int minLayer,
			ref int successorEdgeIndex)
		{
			Edge outEdge = null;
			int successorEdgeIndex1 = 0;

			// backtrack through in edges until the shallowest
			// predecessor with unexplored out edges
			while (currentVertex.InEdges.Count > 0)
			{
				Edge inEdge = 
					currentVertex.InEdges[currentVertex.InEdges.Count - 1];

				currentVertex = inEdge.Origin;

				// there was an edge used to get here
				successorEdgeIndex1 = currentVertex.OutEdges.IndexOf(inEdge);

				// see if this predecessor has unexplored edges
				if (successorEdgeIndex1 < currentVertex.OutEdges.Count - 1)
				{
					outEdge = 
						currentVertex.OutEdges[successorEdgeIndex1 + 1];
					break;
				}
			}

			// no unexplored edge found
			if (outEdge == null)
				return null;

			// follow first out edges until a deeper layer is reached
			while (currentVertex.layer <= minLayer)
			{
				// here we are guaranteed that outEdge != null
				currentVertex = outEdge.Destination;

				// The index is taken in the destination's InEdges, not in an OutEdges list, so the
				// caller receives the position of the edge it came in by.
				successorEdgeIndex = 
					currentVertex.InEdges.IndexOf(outEdge);

				// A sink ends the descent because there is no first out-edge to follow.
				if (currentVertex.OutEdges.Count == 0)
				{
					if (currentVertex.layer > minLayer)
						return currentVertex;
					return null;
				}	

				// reset successorIndex
				outEdge = currentVertex.OutEdges[0];
			}

			// moved to a deeper layer, problem is solved
			return currentVertex;
		}

		/// <summary>
		/// Reorders vertices list to make vertex index equal to
		/// topological index.
		/// </summary>
		/// <exception cref="InvalidOperationException">The graph is not directed.</exception>
		/// <exception cref="InvalidOperationException">The graph is cyclic.</exception>
		public void ReorderTopologically()
		{
			// TopologicalSort signals an undirected or cyclic graph by returning null rather than
			// throwing.
			int[] newIndices = TopologicalSort();

			if (newIndices == null)
				throw new InvalidOperationException(
					"The graph should be directed and not cyclic.");

			// old index --mapped to--> new index
			// vertex with index i in this graph becomes vertex with index
			// newIndices[i] after we reorder

			// create list with correct size
			List<Vertex> newVertices = new List<Vertex>();

			// assuming that the list is initially empty
			for (int i = 0; i < Vertices.Count; i++)
			{
				// add a reference to vertex with old index newIndices[i];
				// this vertex is correctly at position i in the old index set
				newVertices.Add(Vertices[newIndices[i]]);
			}

			// list reordered, set
			vertices = newVertices;
			
			// reset vertices indices
			SetItemIndices();
		} 

		/// <summary>
		/// Orients edges from lower index vertex to higher index vertex.
		/// </summary>
		/// 
		/// Call this method after ReorderTopologically() to orient all
		/// edges into a cyclic manner.
		/// Reverses all edges for which 
		/// <c><em>edge</em>.Origin.index > <em>edge</em>.Destination.index</c>.
		public void OrientEdges()
		{
            // Indices are refreshed first because the comparison below reads index, which goes
            // stale after vertices are added, removed or reordered.
            SetItemIndices();
			foreach (Edge edge in edges)
				if (edge.Origin.index > edge.Destination.index)
					edge.Reverse();
		}

		/// <summary>
		/// Returns a maximum clique of a Transitive Directed Acyclic
		/// Graph.
		/// </summary>
		/// 
		/// The ReorderTopologically() method is called first to impose
		/// correct vertex indices given the partial ordering of the
		/// vertices.
		/// 
		/// <returns>Vertices in the maximum clique.</returns>
		/// <exception cref="InvalidOperationException">The graph is not a DAG.</exception>
		/// <exception cref="InvalidOperationException">A maximum clique was not found for this graph.</exception>
		public List<Vertex> MaxCliqueOfTransitiveDAG()
		{
			// copy graph, so the original graph is unaffected
			Graph graph = new Graph(this, true);

			// create topological order ("row ordering")
			graph.ReorderTopologically();
		
			// set up speed up "column" for row ordered matrix
			int[] layerSize = new int[vertices.Count];
			// The layerSize array is sized from this graph's vertex count, which matches the
			// copy's count, while indexing uses the copy's topological indices.
			Vertex zeroVertex;

			for (int j = 0; j < vertices.Count; j++)
			{
				// Each vertex alone is a clique of size 1. In a transitive DAG a predecessor's
				// longest chain can be extended by this vertex, so layerSize[j] is the longest
				// chain ending at j. Example: chain a->b->c gives 1, 2, 3.
				int maxSizeOfClique = 1;
				zeroVertex = graph.Vertices[j];

				// Every in-edge origin precedes j in topological order, so its layerSize is
				// already final when it is read here.
				foreach (Edge inEdge in zeroVertex.InEdges)
					maxSizeOfClique = 
						Math.Max(
							maxSizeOfClique, layerSize[inEdge.Origin.index] + 1);

				layerSize[j] = maxSizeOfClique;
			}

			// deeper problem has better solution
			// questionable vertex is the one in which we find 
			// a problem while moving through the layers
			zeroVertex = null;
			// Starts at MinValue so the first vertex always wins. The vertex found is null only
			// when the graph has no vertices.
			int maxSize = int.MinValue;

			// find deepest vertex in a deepest problem
			for (int i = 0; i < vertices.Count; i++)
				if (maxSize < layerSize[i])
				{
					// The strict comparison keeps the earliest vertex among ties.
					zeroVertex = graph.vertices[i];
					maxSize = layerSize[i];
				}

			if (zeroVertex == null)
				throw new InvalidOperationException(
					"Didn't find a max clique for this graph.");

			// create list for optimal solution
			List<Vertex> result = new List<Vertex>();
			// add 0 layer
			result.Add(graph.vertexCopyToOrigMap[zeroVertex]);

			// now fill the list "greedily"
			while (zeroVertex.InEdges.Count > 0)
			{
				#region Find in edge with most successors

				// This walks back along predecessors with the largest chain value, rebuilding the
				// chain from its end. The result is therefore ordered from the deepest vertex to
				// the source.
				maxSize = int.MinValue;

				foreach (Edge inEdge in zeroVertex.InEdges)
				{
					Vertex from = inEdge.Origin;
					// this is the value we are interested in
					if (maxSize < layerSize[from.index])
					{
						zeroVertex = from;
						maxSize = layerSize[from.index];
					}
				}

				#endregion

				// add 0 layer
				result.Add(graph.vertexCopyToOrigMap[zeroVertex]);
			}

			// it's in the correct (reverse) order

			return result;
		}

		/// <summary>
		/// Finds a maximum clique of a graph with given circular arc-representation.
		/// </summary>
		/// 
		/// It's relatively slow, because it finds k cliques where k is the number of
		/// vertices, each in worst-case time O ( k^3 ).
		/// 
		/// <returns>Vertices in the maximum clique.</returns>
		/// <exception cref="InvalidOperationException">A maximum clique was not found for this graph.</exception>
		public List<Vertex> MaxCliqueOfCircleGraph()
		{
            // Indices must be current, because CyclicIndexComparer and OrientEdges both order by
            // them.
            SetItemIndices();
            // seq is a reference to the vertex list itself, not a copy.
            List<Vertex> seq = vertices; 

			// take vertex v_1
			// get all it's neighbors in a list
			// sort the list in increasing order for the right end-point
			// find a maximum clique of this TDAG graph and save it in a list
			// repeat for all other vertices v_i
			// take the maximum of those cliques
			List<Vertex> maxCliqueSoFar = new List<Vertex>();
			Graph maxCliqueSoFarGraph = null;
			
			// consider this last vertex, this is where we start
			foreach (Vertex startVertex in vertices)
			{
				List<Vertex> neighbors = startVertex.GetNeighbors();
				// The start vertex is added so that it belongs to every clique found in its
				// neighborhood.
				neighbors.Add(startVertex);

				// Sorting in cyclic order starting at startVertex makes OrientEdges, which runs
				// after indices are set in the sub-graph, point edges along that cyclic order.
				neighbors.Sort(new CyclicIndexComparer(seq, startVertex));

				Graph auxGraph = new Graph(this, neighbors, true);

                auxGraph.OrientEdges();

				// The vertices returned belong to auxGraph, not to this graph, and are mapped back
				// below.
				List<Vertex> curClique = auxGraph.MaxCliqueOfTransitiveDAG();

				// we have found a better clique
				if (curClique.Count > maxCliqueSoFar.Count)
				{
					// Only a strictly larger clique replaces the current one, so the earliest
					// start vertex wins a tie.
					maxCliqueSoFar = curClique;
					maxCliqueSoFarGraph = auxGraph;
				}
			}

			// convert Vertex objects in maxCliqueSoFar, since vertices
			// that were returned are those of the copy graph which will be eventually discarded
			for (int curVertex = 0; curVertex < maxCliqueSoFar.Count; curVertex++)
				maxCliqueSoFar[curVertex] = 
					maxCliqueSoFarGraph.vertexCopyToOrigMap[maxCliqueSoFar[curVertex]];

			// With no vertices the loop never runs, and an empty list is returned without any
			// exception.
			return maxCliqueSoFar;
		}

		/// <summary>
		/// Returns a maximum weighted clique of a Transitive Directed Acyclic
		/// Graph.
		/// </summary>
		/// 
		/// The ReorderTopologically() method is called first to impose
		/// correct vertex indices given the partial ordering of the
		/// vertices.
		/// 
		/// <returns>Vertices in the maximum clique.</returns>
		/// <exception cref="InvalidOperationException">The graph is not a DAG.</exception>
		/// <exception cref="InvalidOperationException">A maximum clique was not found for this graph.</exception>
		public List<Vertex> MaxWeightedCliqueOfTransitiveDAG()
		{
			// copy graph, so the original graph is unaffected
			Graph graph = new Graph(this, true);

			// create topological order ("row ordering")
			graph.ReorderTopologically();
		
			// set up speed up "column" for row ordered matrix
			float[] layerSize = new float[vertices.Count];
			Vertex zeroVertex;

			for (int vertexIndex = 0; vertexIndex < vertices.Count; vertexIndex++)
			{
				// The chain value starts from the vertex's own weight, and a predecessor chain is
				// extended by adding this weight. Example: weights 2, 3 along a->b give 2 and 5.
				float maxSizeOfClique = 
					(zeroVertex = graph.Vertices[vertexIndex]).weight;

				foreach (Edge inEdge in zeroVertex.InEdges)
					maxSizeOfClique = 
						Math.Max(maxSizeOfClique,
								 layerSize[inEdge.Origin.index] + zeroVertex.weight);

				layerSize[vertexIndex] = maxSizeOfClique;
			}

			// deeper problem has better solution
			// questionable vertex is the one in which we find 
			// a problem while moving through the layers
			zeroVertex = null;
			// float.MinValue is the most negative float, so the first vertex always replaces it,
			// even when its weight is negative.
			float maxSize = float.MinValue;

			// find deepest vertex in a deepest problem
			for (int i = 0; i < vertices.Count; i++)
				if (maxSize < layerSize[i])
				{
					zeroVertex = graph.vertices[i];
					maxSize = layerSize[i];
				}

			if (zeroVertex == null)
				throw new InvalidOperationException(
					"Didn't find a max clique for this graph.");

			// create list for optimal solution
			List<Vertex> result = new List<Vertex>();
			// add max depth vertex
			result.Add(graph.vertexCopyToOrigMap[zeroVertex]);

			// now fill the list "greedily"
			while (zeroVertex.InEdges.Count > 0)
			{
				#region Find in edge with most successors

				maxSize = float.MinValue;

				foreach (Edge inEdge in zeroVertex.InEdges)
				{
					Vertex from = inEdge.Origin;
					// this is the value we are interested in
					if (maxSize < layerSize[from.index])
					{
						zeroVertex = from;
						maxSize = layerSize[from.index];
					}
				}

				#endregion

				// add a new kind of depth, this retrieves the original
				// vertex that was copied in graph
				result.Add(graph.vertexCopyToOrigMap[zeroVertex]);
			}

			// it's in the correct (reverse) order

			return result;
		}

		/// <summary>
		/// Finds a maximal matching of this graph.
		/// </summary>
		/// 
		/// This is implemented by randomly picking edges to be added to
		/// a matching.
		/// 
		/// <returns>A maximal matching of graph.</returns>
		/// 
		/// <see cref="Partition"/>
		public List<Edge> MaximalMatching()
		{
            // The Random instance is created lazily and reused, so repeated calls continue the
            // same sequence.
            if ( random == null ) random = new Random();
            
			List<Edge> matching = new List<Edge>();

			Set<Vertex> matchedVertices = new Set<Vertex>();

			// Edges are drawn from a copy, so removing them does not alter the graph's edge list.
			List<Edge> edgesToMatch = new List<Edge>(edges);

			while (edgesToMatch.Count > 0)
			{
				// extract a random edge
				int index = random.Next(0, edgesToMatch.Count);
				Edge edge = edgesToMatch[index];
				// Removing the drawn edge means each edge is considered exactly once. An edge
				// whose endpoints are both still unmatched is always taken, so the result is
				// maximal.
				edgesToMatch.RemoveAt(index);	// no more shuffle is needed

				// not yet seen any of vertices of this edge
				if (!matchedVertices.Contains(edge.Origin) &&
					!matchedVertices.Contains(edge.Destination))
				{
					// this is the new fellow in the matched edge family
					matching.Add(edge);
					// mark vertices as matched
					matchedVertices.Add(edge.Origin);
					// The Set ignores a duplicate Add, so a self-loop marks its single vertex
					// once.
					matchedVertices.Add(edge.Destination);
				}
			}

			return matching;
		}

		/// <summary>
		/// These helpers make snapshots, because the loops below rewire edges and would otherwise
		/// change the lists they enumerate.
		/// </summary>
		private List<Edge> CopyToList(List<Edge> edgesToContract)
		{
			return new List<Edge>(edgesToContract);
		}

		private List<Vertex> CopyToList(IEnumerable<Vertex> adjacent)
		{
			return new List<Vertex>(adjacent);
		}

		/// <summary>
		/// Contracts an edge in a graph. 
		/// </summary>
		/// 
		/// This is implemented by creating a new vertex named as the concatenation
		/// of the names of the vertices that will be removed.
		/// Only weights are adjusted for the edges that will be restructured.
		/// 
		/// <seealso cref="Graph.MaximalMatching"/>
		/// <seealso cref="Graph.Partition"/>
		/// <returns>The new vertex.</returns>
		public Vertex ContractEdge(Edge edge)
		{
			// see who we're talking about
			Vertex v1 = edge.Origin;
			Vertex v2 = edge.Destination;

			// create a new vertex which will be formed of v1 & v2
			Vertex parent = AddVertex(v1.debugId + " & " + v2.debugId);
			// The merged vertex carries the combined weight, so partition balance measured by
			// weight is preserved.
			parent.Weight = v1.Weight + v2.Weight;

			// An edge to a vertex already adjacent to parent is folded into the existing edge by
			// adding its weight, which keeps the graph free of parallel edges. The contracted edge
			// itself is skipped and goes away with its endpoints.
			foreach (Edge outEdge in CopyToList(v1.OutEdges))
				if (outEdge != edge)
				{
					// if we are not merging edges
					if (!parent.AdjacentTo(outEdge.Destination))
						// just adjust the origin pointer
						outEdge.ChangeOrigin(parent);
					else
						// someone else took care of this edge before
						// get it and increase the weight
						parent.GetCommonEdge(outEdge.Destination).Weight += 
							outEdge.Weight;
				}

			foreach (Edge inEdge in CopyToList(v1.InEdges))
				if (inEdge != edge)
				{
					if (!parent.AdjacentTo(inEdge.Origin))
						inEdge.ChangeDestination(parent);
					else
						// someone else took care of this edge before
						// get it and increase the weight
						parent.GetCommonEdge(inEdge.Origin).Weight += 
							inEdge.Weight;
				}

			foreach (Edge outEdge in CopyToList(v2.OutEdges))
				if (outEdge != edge)
				{
					if (!parent.AdjacentTo(outEdge.Destination))
						outEdge.ChangeOrigin(parent);
					else
						// someone else took care of this edge before
						// get it and increase the weight
						parent.GetCommonEdge(outEdge.Destination).Weight += 
							outEdge.Weight;
				}

			foreach (Edge inEdge in CopyToList(v2.InEdges))
				if (inEdge != edge)
				{
					if (!parent.AdjacentTo(inEdge.Origin))
						inEdge.ChangeDestination(parent);
					else
						// someone else took care of this edge before
						// get it and increase the weight
						parent.GetCommonEdge(inEdge.Origin).Weight += 
							inEdge.Weight;
				}

			// The removals come last so that the edges still attached to v1 and v2, the contracted
			// edge and any folded duplicates, go with them.
			RemoveVertex(v1);
			RemoveVertex(v2);

			return parent;
		}

		/// <summary>
		/// Coarsens a graph and saves partial states of the graph and
		/// edge contraction information if necessary.
		/// </summary>
		public void Coarsen(
			int maxSize, 
			bool strict, 
			Stack<Graph> graphs, 
			Stack<Dictionary<Vertex, Edge>> contractionMaps)
		{
			// Each level works on a fresh copy, so this graph is never contracted. Every level is
			// pushed along with its contraction map, so a coarse vertex can later be expanded.
			Graph graph = this;
			// initial graph is coarsened to <maxSize> vertices
			while (graph.Vertices.Count > maxSize)
			{
				// save previous vertices
				graph = new Graph(graph, true);
				graphs.Push(graph);

				// create new contraction map
				Dictionary<Vertex, Edge> contractionMap = 
					new Dictionary<Vertex, Edge>();
				contractionMaps.Push(contractionMap);

				// find the edges to contract
				List<Edge> edgesToContract = graph.MaximalMatching();
				// If no edge can be contracted, the loop stops and the graph may remain larger
				// than maxSize. The copy and its empty map have already been pushed.
				if (edgesToContract.Count == 0)
					return;

				// The vertices of all matched edges are disjoint, so contracting one edge leaves
				// the endpoints of the others untouched.
				foreach (Edge edge in edgesToContract)
				{
					// see the vertex the edge's gonna become
					Vertex parent = graph.ContractEdge(edge);

					// save our contraction history
					contractionMap[parent] = graph.edgeCopyToOrigMap[edge];

					// if we are looking for exactly maxSize vertices
					if (strict)
						if (graph.vertices.Count == maxSize)
							break;
				}
			}
		}

		/// <summary>Splits list of vertices into numPartitions pieces.</summary>
		/// 
		/// <param name="numPartitions">
		/// The number of subsets to partition <c>this.vertices</c> into.
		/// </param>
		/// <param name="coarseGraphSize">
		/// The size of the coarse graph vertex list.
		/// </param>
		/// <param name="tolerance">
		/// The degree to which partitions may differ in size. A tolerance
		/// of 0.35 allows a difference of up to 35%.
		/// </param>
		/// <seealso cref="Graph.Coarsen"/>
		/// <returns>
		/// A set of vertex sets such that no two partitions intersect
		/// and their union is <c>this.vertices</c> list.
		/// </returns>
		public Set<Set<Vertex>> Partition(
			int numPartitions, 
			int coarseGraphSize,
			double tolerance)
		{
			Set<Set<Vertex>> result = new Set<Set<Vertex>>();

			// Zero partitions returns every vertex in a single piece. This also avoids dividing by
			// zero below.
			if (numPartitions == 0)
			{
				result.Add(new Set<Vertex>(vertices));
				return result;
			}

			// Integer arithmetic throughout. Example: 100 vertices, 4 partitions and tolerance
			// 0.35 give an average of 25, with bounds of 25-8=17 and 25+8=33.
			int averagePartitionSize = 
				vertices.Count / numPartitions;

			int partitionSizeLowerBound =
				averagePartitionSize -
				(int)(averagePartitionSize * tolerance);

			int partitionSizeUpperBound =
				averagePartitionSize +
				(int)(averagePartitionSize * tolerance);


			Stack<Graph> graphStack =
				new Stack<Graph>();

			Stack<Dictionary<Vertex, Edge>> contractionMapStack =
				new Stack<Dictionary<Vertex, Edge>>();

			Graph coarseGraph = this;

			if (coarseGraphSize < vertices.Count)
			{
				Coarsen(
					coarseGraphSize, 
					true,
					graphStack,
					contractionMapStack);
				
				// get the coarsest graph and set-up its vertices
				coarseGraph = graphStack.Peek();
			}

			// x is added to result before bisection, which then splits it in place into the
			// pieces.
			Set<Vertex> x = new Set<Vertex>(coarseGraph.vertices);
			int[,] connectionMap = coarseGraph.AllPairShortestPaths();

			result.Add(x);
			#region Split graph in numPartitions pieces
			BisectSet(x, numPartitions, connectionMap, result, coarseGraph);
			#endregion

			// Levels are popped from coarsest to finest. At each level the pieces are refined,
			// then every vertex is replaced by its counterpart at the finer level or by the two
			// endpoints it was contracted from.
			while (graphStack.Count > 0)
			{
				Graph currentLargerGraph = graphStack.Pop();
				result = 
					RefinePartition(result, currentLargerGraph, partitionSizeLowerBound, partitionSizeUpperBound);

				Dictionary<Vertex, Edge> contractionMap = 
					contractionMapStack.Pop();

				foreach (Set<Vertex> piece in result)
				{
					// Iterating over a snapshot because the piece is modified inside the loop.
					foreach (Vertex vertex in CopyToList(piece.Keys))
					{
						piece.Remove(vertex);

						if (currentLargerGraph.
							vertexCopyToOrigMap.ContainsKey(vertex))
						{
							// add back the vertex retrieved from the map
							piece.Add(currentLargerGraph.
								vertexCopyToOrigMap[vertex]);
						}
						else
						{
							Edge contractedToVertex =
								contractionMap[vertex];

							piece.Add(contractedToVertex.Origin);
							piece.Add(contractedToVertex.Destination);
						}
					}
				}
			}

			// A last refinement runs on this graph, whose vertices the pieces now hold.
			result = RefinePartition(
				result, 
				this, 
				partitionSizeLowerBound, 
				partitionSizeUpperBound);

			#region Get rid of null unions

			Dictionary<Vertex, Set<Vertex>> vertexMap =
				MapVerticesToSets( result );

            // A vertex with exactly one edge joins its neighbor's piece, so that edge is never
            // cut.
            foreach (Vertex v in vertices)
                if (v.Edges.Count == 1)
                {

                Vertex other = v.Edges[0].GetOtherEnd(v);
                Set<Vertex> pieceSet1 = vertexMap[v];
                Set<Vertex> pieceSet2 = vertexMap[other];

                if (pieceSet2 != pieceSet1)
                {
                pieceSet1.Remove(v);
                pieceSet2.Add(v);
                vertexMap[v] = pieceSet2;
                }
                }

			// Pieces emptied by moves are collected first, because removing them while enumerating
			// result is not allowed.
			Set<Set<Vertex>> toRemove = new Set<Set<Vertex>>();
			foreach (Set<Vertex> part in result)
				if (part.Count < 1)
					toRemove.Add(part);

			foreach (Set<Vertex> zeroPart in toRemove)
				result.Remove(zeroPart);

			#endregion

			return result;
		}

		/// <summary>
		/// Creates a dictionary that maps vertices to the sets they belong to.
		/// </summary>
		/// <returns>A dictionary that maps vertices to the sets they belong to.</returns>
        private Dictionary<Vertex, Set<Vertex>> MapVerticesToSets(Set<Set<Vertex>> result)
		{
			Dictionary<Vertex, Set<Vertex>> vertexMap =
				new Dictionary<Vertex, Set<Vertex>>();

			foreach (Set<Vertex> vertexSet in result)
				foreach (Vertex vertex in vertexSet)
					vertexMap[vertex] = vertexSet;
			return vertexMap;
		}

        /// <summary>
        /// The gain of moving v into x is the weight of its edges into x minus the weight of its
        /// edges inside its own piece. Example: 3 into x and 1 internal gives 2.
        /// </summary>
        private float ComputeGain(Vertex v, Set<Vertex> x, Dictionary<Vertex, Set<Vertex>> vertexMap)
		{
			float costOfMerge = 0;

            foreach (Edge e in v.Edges)
			{
				Vertex other = e.GetOtherEnd(v);
				if (vertexMap[other] == x)
					costOfMerge += e.weight;
				else
					if (vertexMap[v] == vertexMap[other])
						costOfMerge -= e.weight;
			}
			return costOfMerge;
		}

		private Set<Set<Vertex>> RefinePartition(
			Set<Set<Vertex>> result,
			Graph currentLargerGraph, 
			int minWeight, 
			int maxWeight)
		{
			currentLargerGraph.SetItemIndices();
			// The refinement works on a deep clone, so the caller's sets stay untouched.
			Set<Set<Vertex>> pieces = result.DeepClone();
			Dictionary<Vertex, Set<Vertex>> vertexMap =
				MapVerticesToSets( pieces );

			#region Update move queue

			SortedList<CandidateState, CandidateState> moveQueue =
				new SortedList<CandidateState, CandidateState>();

			Dictionary<Vertex, Dictionary<Set<Vertex>, CandidateState>>
				vertexMoveMap = 
					new Dictionary<Vertex, Dictionary<Set<Vertex>, CandidateState>>();

			foreach (Edge edge in currentLargerGraph.Edges)
				AddCandidateEdge(
					edge,
					vertexMap,
					moveQueue,
					vertexMoveMap,
					null);
			#endregion

			#region Move vertices

			Set<Vertex> movedSoFar = new Set<Vertex>();
			List<CandidateState> results = new List<CandidateState>();

			// The queue is sorted in ascending order, so the last key is the best move. The loop
			// stops at the first gain that is not positive.
			int moveNumber = moveQueue.Count - 1;
			int noMoves = 0;
			// while there are moves with a positive gain
			while (moveNumber >= 0
				&& moveQueue.Keys[moveNumber].CandidateWeight > 0)
			{
				CandidateState candidateMove = moveQueue.Keys[moveNumber];
                moveQueue.RemoveAt(moveNumber);
				moveNumber--;

				Vertex currentMove = candidateMove.CandidateVertex;

				// go on from the top
				if (movedSoFar.Contains(currentMove))
					continue;

				// get the parts the candidate move is part of
				Set<Vertex> possibleSource = vertexMap[currentMove];
				Set<Vertex> possibleTarget = candidateMove.CandidateSet;

				// see if the move is valid so we're not breaking balanced 
				// partitions
				if (TotalWeight(possibleSource) > minWeight &&
					TotalWeight(possibleTarget) < maxWeight)
				{
					results.Add(candidateMove);

					// mark current candidate as moved
					movedSoFar.Add(currentMove);

					// remove candidate from source set
					// and add it to target set
					bool removed = possibleSource.Remove(currentMove);
					
					possibleTarget.Add(currentMove);
					
					vertexMap[currentMove] = possibleTarget;

					// The move changes the gains of neighboring vertices, so their queued moves
					// are discarded and rebuilt. The moved vertex is passed as refinedVertex, so
					// no new move is queued for it.
					foreach (Vertex otherEnd in currentMove.GetNeighbors())
					{
						if (vertexMoveMap.ContainsKey(otherEnd))
						{
							Dictionary<Set<Vertex>, CandidateState> extraMoves =
								vertexMoveMap[otherEnd];

							foreach (CandidateState tuple in extraMoves.Values)
                                moveQueue.Remove(tuple);
						}

						vertexMoveMap[otherEnd] = 
							new Dictionary<Set<Vertex>, CandidateState>();

						// for all edges inducing a new weight, push a new move
						foreach (Edge edge in otherEnd.Edges)
							AddCandidateEdge(
								edge,
								vertexMap,
								moveQueue,
								vertexMoveMap,
								edge.GetOtherEnd(otherEnd));
					}
					// The index restarts from the top because the queue has changed.
					moveNumber = moveQueue.Count - 1;
					noMoves++;
				}
			}

			#endregion			

			return pieces;
		}

		private void AddCandidateEdge(
			Edge edge,
			Dictionary<Vertex, Set<Vertex>> vertexMap,
			SortedList<CandidateState, CandidateState> moveQueue,
			Dictionary<Vertex, Dictionary<Set<Vertex>, CandidateState>> vertexMoveMap,
			Vertex refinedVertex)
		{
			// Only edges that cross pieces produce moves, one for each endpoint toward the other
			// endpoint's piece. At most one move per vertex and target piece is queued.
			if (vertexMap[edge.Origin] != vertexMap[edge.Destination])
			{
				if (edge.Origin != refinedVertex)
				{
					CandidateState orig = new CandidateState();

					orig.CandidateVertex = edge.Origin;
					if (!vertexMoveMap.ContainsKey(orig.CandidateVertex))
						vertexMoveMap[orig.CandidateVertex] = new Dictionary<Set<Vertex>, CandidateState>();

					orig.CandidateEdge = edge;
					orig.CandidateSet = vertexMap[edge.Destination];
					// there's no other similarly-targeted move on the queue
					if (!vertexMoveMap[orig.CandidateVertex].ContainsKey(orig.CandidateSet))
					{
						orig.CandidateWeight =
							ComputeGain(
								orig.CandidateVertex,
								orig.CandidateSet,
								vertexMap);

						moveQueue.Add(orig, orig);						
						vertexMoveMap[orig.CandidateVertex][orig.CandidateSet] = orig;
					}
				}

				if (edge.Destination != refinedVertex)
				{
					CandidateState dest = new CandidateState();

					dest.CandidateVertex = edge.Destination;
					if (!vertexMoveMap.ContainsKey(dest.CandidateVertex))
						vertexMoveMap[dest.CandidateVertex] = new Dictionary<Set<Vertex>, CandidateState>();

					dest.CandidateEdge = edge;
					dest.CandidateSet = vertexMap[edge.Origin];
					// there's no other similarly-targeted move on the queue
					if (!vertexMoveMap[dest.CandidateVertex].ContainsKey(dest.CandidateSet))
					{
						dest.CandidateWeight =
							ComputeGain(
								dest.CandidateVertex,
								dest.CandidateSet,
								vertexMap);

						moveQueue.Add(dest, dest);						
						vertexMoveMap[dest.CandidateVertex][dest.CandidateSet] = dest;
					}
				}
			}
		}
	}
}
