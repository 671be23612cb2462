/*
 * Provides graph algorithms over the vertex and edge lists: hop-count distances by breadth-first
 * search, depth levels and subtree weights of a tree, a central root, and splitting a tree into
 * weight-bounded vertex subsets. It also splits vertices into an edge pair and records undo data
 * for graph conversions. Several routines share the vertex index field, which SetItemIndices sets
 * to the vertex's list position and which the distance matrices use as row and column numbers.
 * Only AllPairShortestPaths without a set refreshes those indices, so a call that passes a subset
 * relies on indices set earlier.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace IxvoTran.Graphs
{
	public partial class Graph
	{
		public List<Vertex> Vertices
		{
			get { return vertices; }
		}
		public List<Edge> Edges
		{
			get { return edges; }
		}
		public int Layers
		{
			get { return layerCount; }
			set { layerCount = value; }
		}

		/// <summary>
		/// Recursively bisects a vertex set until the requested subset size reaches 1, replacing
		/// the set in solution by its two halves at each step. It seeds the halves with the
		/// farthest pair by hop distance, then fills them in order of distance from the first seed,
		/// splitting by weight in proportion to the sizes. Each recursion computes distances only
		/// inside its half, without refreshing the indices.
		/// </summary>
		private void BisectSet(Set<Vertex> vertexSubset, int subsetSize, int[,] distances, Set<Set<Vertex>> solution, Graph graph)
		{
			if (subsetSize == 1 || vertexSubset.Count < 2)
				return;
			Vertex v1 = null, v2 = null;
			int fMax = int.MinValue;

			foreach (Vertex v in vertexSubset)
				foreach (Vertex w in vertexSubset)
				{
					int f = distances[v.index,w.index];
					if (f > fMax)
					{
						fMax = f;
						v1 = v;
						v2 = w;
					}
				}

			// We won't do this, but just in case..
			if (v1 == v2)
			{
				// When no pair has a positive distance, the loop above leaves both seeds on the
				// same vertex. The guard at the top ensures at least two elements, so the first
				// two enumerated vertices are used instead.
				IEnumerator<Vertex> vertices = vertexSubset.GetEnumerator();
				vertices.MoveNext();
				v1 = vertices.Current;
				vertices.MoveNext();
				v2 = vertices.Current;
			}

			Set<Vertex> vertexSubset1 = new Set<Vertex>();
			vertexSubset1.Add(v1);

			Set<Vertex> vertexSubset2 = new Set<Vertex>();
			vertexSubset2.Add(v2);

			// The larger half of an odd size goes to the second seed's count, but it is passed to
			// the first set in the recursion below. For example, size 5 gives 2 and 3, and the
			// first set is bisected toward 3 parts.
			int subsetSize1 = subsetSize / 2;
			int subsetSize2 = subsetSize - subsetSize1;

			List<Vertex> ascendingVertices = CopyToList(vertexSubset.Keys);
			ascendingVertices.Sort(new DistanceComparer(v1, distances));

			float totalWeight = TotalWeight(vertexSubset);
			float thisBiSubsetWeight = v1.weight;

			foreach (Vertex v in ascendingVertices)
			{
				if (v != v1 && v != v2)
				{
					// The threshold is the first set's weight share. For example, total weight 10
					// and sizes 5 and 3 give 6. A vertex joins the first set while the running
					// weight, which starts at v1's weight and is tested before adding the vertex,
					// is at most 6. After that, every later vertex goes to the second set.
					if (thisBiSubsetWeight <= (totalWeight * subsetSize2) / subsetSize)
						vertexSubset1.Add(v);
					else
						vertexSubset2.Add(v);

					thisBiSubsetWeight += v.weight;
				}
			}

			bool vertexSubsetRemoved = solution.Remove(vertexSubset);
			solution.Add(vertexSubset1);
			solution.Add(vertexSubset2);

			BisectSet(vertexSubset1, subsetSize2, graph.AllPairShortestPaths(vertexSubset1), solution, graph);
			BisectSet(vertexSubset2, subsetSize1, graph.AllPairShortestPaths(vertexSubset2), solution, graph);
		}
		
		private float TotalWeight(IEnumerable<Vertex> vertexSubset)
		{
			float totalWeight = 0;
			foreach (Vertex v in vertexSubset)
			{
				totalWeight += v.weight;
			}
			return totalWeight;
		}


		/// <summary>
		/// Orders vertices by hop distance from a fixed origin, using a matrix indexed by vertex
		/// index.
		/// </summary>
		private class DistanceComparer : IComparer < Vertex >
		{
			Vertex origin;
			int[,] distances;

			public DistanceComparer(Vertex origin, int[,] distances)
			{
				this.origin = origin;
				this.distances = distances;
			}


			public int Compare(Vertex v1, Vertex v2)
			{
				int d1 = distances[origin.index,v1.index];
				int d2 = distances[origin.index,v2.index];

				// A vertex whose distance is -1 is unreachable, and it sorts after every other
				// vertex.
				bool d1self = (d1 == -1);
				bool d2self = (d2 == -1);
				
				if (d1self && d2self)
					return 0;
				if (d1self)
					return 1;
				if (d2self)
					return -1;

				return d1.CompareTo(d2);
			}
		}

		/// <summary>
		/// Constructs all shortest paths for every one of the vertices in the graph.
		/// In this context 'shortest path' means not the least costly path, but rather the smallest number of 
		/// visited nodes.
		/// </summary>
		/// <returns>dist[i, j] is the distance between [i] and [j]. -1 means that Vertex[j] is unreachable from Vertex[i]. 
		/// 'dist' is ordered in respect to list index of vertices.</returns>
		public int[,] AllPairShortestPaths()
		{
			return AllPairShortestPaths(null);
		}

		/// <summary>
		/// Runs one breadth-first search per source and returns a vertices.Count square matrix of
		/// hop counts, with -1 for unreachable. When a set is given, only its members are sources
		/// and searches never step outside it. Rows of vertices outside the set stay all -1.
		/// </summary>
		public int[,] AllPairShortestPaths(Set<Vertex> set)
		{
			if (set == null)
				SetItemIndices();
			int[,] dist = new int[vertices.Count, vertices.Count];
			for (int i = 0; i < vertices.Count; i++)
			{
				for (int j = 0; j < vertices.Count; j++)
					dist[i, j] = -1;
			}

			foreach (Vertex v in vertices)
			{
				if (set != null && !set.Contains(v))
					continue;
				Queue<Vertex> queue = new Queue<Vertex>();
				dist[v.index, v.index] = 0;
				queue.Enqueue(v);
				while (queue.Count > 0)
				{
					Vertex q = queue.Dequeue();
					foreach (Vertex n in q.GetNeighbors())
					{
						// A vertex is labelled on first discovery. Breadth-first order means this
						// label is its minimum hop count from v.
						if (dist[v.index, n.index] == -1)
						{
							if (set == null || set.Contains(n))
							{
								dist[v.index, n.index] = dist[v.index, q.index] + 1;
								queue.Enqueue(n);
							}
						}
					}
				}
			}
			return dist;
		}
		

		/// <summary>
		/// Goes through the whole graph in a depth-first manner, constructing a tree and filling the vertexLevelMap 
		/// dictionary with the corresponding level number.
		/// </summary>
		/// <returns>A list of lists of vertices. The element of index 'i' of the list is the list of vertices belonging to level i.</returns>
		public List<List<Vertex>> AssignTreeLevels(Vertex root, Dictionary<Vertex, int> vertexLevelMap, Dictionary<Vertex, float> branchWeights)
		{
			// Null maps are replaced by fresh local dictionaries, so the caller then gets only the
			// level lists back.
			List<List<Vertex>> levels = new List<List<Vertex>>();

			if (vertexLevelMap == null)
				vertexLevelMap = new Dictionary<Vertex,int>();
			if (branchWeights == null)
				branchWeights = new Dictionary<Vertex, float>();

			VisitTreeLevel(root, levels, 0, vertexLevelMap, branchWeights);
			return levels;
		}

		/// <summary>
		/// Recursive depth-first visit that records each vertex's depth and accumulates its subtree
		/// weight after each child returns. The level map doubles as the visited set, so in a graph
		/// with cycles a vertex keeps the depth of the first path that reaches it.
		/// </summary>
		private void VisitTreeLevel(Vertex node, List<List<Vertex>> levels, int level, Dictionary<Vertex, int> vertexLevelMap, Dictionary<Vertex, float> branchWeights)
		{
			if (levels.Count <= level)
				levels.Add(new List<Vertex>());

			levels[level].Add(node);
			vertexLevelMap[node] = level;
			branchWeights[node] = node.Weight;

			foreach (Vertex n in node.GetNeighbors())
			{
				if (!vertexLevelMap.ContainsKey(n))
				{
					VisitTreeLevel(n, levels, level + 1, vertexLevelMap, branchWeights);
					branchWeights[node] += branchWeights[n];
				}
			}
		}
		

		public Vertex BestTreeRoot()
		{
			// Picks the vertex with the smallest eccentricity, meaning the smallest largest hop
			// distance. Unreachable entries are -1 and never raise the maximum. Ties keep the
			// lowest index, and an empty graph returns null.
			int[,] distances = AllPairShortestPaths();
			int min = int.MaxValue;
			Vertex minVertex = null;

			for (int i = 0; i < this.vertices.Count; i++)
			{

				int max = int.MinValue;
				for (int j = 0; j < this.vertices.Count; j++)
				{
					if (distances[i, j] > max)
						max = distances[i, j];
				}

				if (min > max)
				{
					min = max;
					minVertex = this.vertices[i];
				}
			}

			return minVertex;
		}

		/// <summary>
		/// Goes through the vertices and edges and updates their indices inside the associated graph.
		/// </summary>
		public void SetItemIndices()
		{
			// Vertex indices and edge marks become their current list positions. They must be
			// refreshed after any insertion or removal before distance matrices are built.
			int c = 0;
			while (c < this.vertices.Count)
			{
				Vertex v = this.vertices[c];
				v.index = c;
				c++;
			}
			int h = 0;
			while (h < this.edges.Count)
			{
				Edge e = this.edges[h];
				e.mark = h;
				h++;
			}
		}

		/// <summary>
		/// Orders vertices by list position rotated so that root comes first. For example, with 5
		/// vertices and root at position 3, positions 3, 4, 0, 1, 2 map to ranks 0 to 4. If root is
		/// absent, the offset stays 0.
		/// </summary>
		private class CyclicIndexComparer : Comparer<Vertex>
		{
			int cycleOffset;
			Dictionary<Vertex, int> positionByVertex = new Dictionary<Vertex,int>();

			public CyclicIndexComparer(List<Vertex> vertices, Vertex root)
			{
				for (int c = 0; c < vertices.Count; c++)
				{
					Vertex v = vertices[c];
					positionByVertex[v] = c;
					if (v == root)
						cycleOffset = c;
				}
			}

			public override int Compare(Vertex x, Vertex y)
			{
				int i1 = (positionByVertex[x] - cycleOffset) % positionByVertex.Count;
				if (i1 < 0)
					i1 += positionByVertex.Count;
				int i2 = (positionByVertex[y] - cycleOffset) % positionByVertex.Count;
				if (i2 < 0)
					i2 += positionByVertex.Count;
				return i1.CompareTo(i2);
			}
		}

		/// <summary>
		/// Determines if the graph is a free tree. A graph is a tree if it's connected and it has n - 1 
		/// edges, where n is the number of vertices.
		/// </summary>
		/// <returns>True if the graph is a tree.</returns>
		public bool IsTree()
		{
			// A free tree is connected and has exactly n - 1 edges. An empty graph fails because
			// -1 edges can never match.
			bool isConnected = this.GetConnectedComponents().Length == 1;
			return isConnected && this.Edges.Count == this.Vertices.Count - 1;
		}

		/// <summary>
		/// Returns the identity sequence 0 through size - 1.
		/// </summary>
		private int[] CreateIndexArray(int size)
		{
			int[] arr = new int[size];
			for (int i = 0; i < size; i++)
			{
				arr[i] = i;
			}
			return arr;
		}

		private int[] CreateFilledIntArray(int size, int value)
		{
			int[] arr = new int[size];
			for (int i = 0; i < size; i++)
			{
				arr[i] = value;
			}
			return arr;
		}

		private float[] CreateFilledFloatArray(int size, float value)
		{
			float[] arr = new float[size];
			for (int i = 0; i < size; i++)
			{
				arr[i] = value;
			}
			return arr;
		}

		private bool[] CreateBoolArray(int size)
		{
			bool[] arr = new bool[size];
			return arr;
		}

		public void AddVertexAndOutEdges(Vertex vertex)
		{
			// Only the vertex's out-edges are appended, with no check for edges already in the
			// list.
			vertices.Add(vertex);
			foreach (Edge e in vertex.OutEdges)
				edges.Add(e);
		}

		public Vertex AddVertex()
		{
			Vertex v = new Vertex();
			vertices.Add(v);
			return v;
		}

		public Vertex AddVertex(string debugId)
		{
			Vertex v = new Vertex();
			vertices.Add(v);
			v.debugId = debugId;
			return v;
		}

		/// <summary>
		/// Every vertex with at least two in-edges and two out-edges is replaced by an in-vertex
		/// joined by one new edge to an out-vertex. The split map records which original vertex
		/// each new edge stands for. The loop walks a copy because SplitVertex adds to and removes
		/// from vertices.
		/// </summary>
		public BimodalSplit MakeBimodal()
		{
			BimodalSplit result = new BimodalSplit(this);
			List<Vertex> oldVertices = new List<Vertex>(vertices);
			foreach (Vertex v in oldVertices)
			{
				if (v.InEdges.Count < 2 || v.OutEdges.Count < 2)
					continue;

				Edge new_edge = SplitVertex(v);
				result.splitMap[new_edge] = v;
			}

			return result;
		}

		/// <summary>
		/// Incoming edges are moved onto the "_1" vertex and outgoing edges onto the "_2" vertex.
		/// The loops walk copies of the edge lists, because they rewire those same edges.
		/// </summary>
		private Edge SplitVertex(Vertex initVertex)
		{
			Vertex firstNewVertex = this.AddVertex(initVertex.debugId + "_1");
			Vertex secondNewVertex = this.AddVertex(initVertex.debugId + "_2");

			List<Edge> inEdges = new List<Edge>(initVertex.InEdges);
			List<Edge> outEdges = new List<Edge>(initVertex.OutEdges);

			foreach (Edge e in inEdges)
				e.ChangeDestination(firstNewVertex);
			foreach (Edge e in outEdges)
				e.ChangeOrigin(secondNewVertex);

			this.RemoveVertex(initVertex);
			return this.AddEdge(firstNewVertex, secondNewVertex);
		}

		public override string ToString()
		{
			string result = "";
			foreach (Vertex v in vertices)
			{
				// Each vertex is written as its index followed by its edges, with separators read
				// from the resource strings.
				result = result + v.index.ToString() + Layout.ResourceStrings.ReadString(223);
				foreach (Edge e in v.Edges)
					result = result + Layout.ResourceStrings.ReadString(226) + e.ToString();
				result += Layout.ResourceStrings.ReadString(229);
			}
			return result;
		}


		/// <summary>
		/// Undo removes the vertices that were added, then reverses the recorded edges back. The
		/// constructor does not set ReversedEdges, so it must be assigned before Undo runs.
		/// </summary>
		public class StConversion
		{
			internal List<Edge> ReversedEdges;
			internal List<Vertex> AddedVertices;
			internal Graph OwnerGraph;
			internal Vertex SourceVertex;
			internal Vertex TargetVertex;

			internal StConversion(Graph graph)
			{
				this.OwnerGraph = graph;
				this.AddedVertices = new List<Vertex>();
			}

			public void Undo()
			{
				foreach (Vertex v in AddedVertices)
					OwnerGraph.RemoveVertex(v);
				foreach (Edge e in ReversedEdges)
					e.Reverse();
			}
		}

		public class StPlanarization
		{
			internal Dictionary<Edge, List<Edge>> EdgeChains;
			internal Graph.StConversion Conversion;
			internal Edge InsertedEdge;
			internal bool EdgeInserted;
			internal Graph TargetGraph;

			internal StPlanarization()
			{
				EdgeChains = new Dictionary<Edge, List<Edge>>();
			}

			/// <summary>
			/// The inserted edge is removed before the conversion is undone, so its endpoints still
			/// exist when it is taken out.
			/// </summary>
			public void Undo()
			{
				if (EdgeInserted)
					Conversion.OwnerGraph.RemoveEdge(InsertedEdge);
				Conversion.Undo();
			}
		}

		private class WeightComparer : IComparer<Vertex>
		{
			Dictionary<Vertex, float> weights;
			public WeightComparer(Dictionary<Vertex, float> weights)
			{
				this.weights = weights;
			}

			/// <summary>
			/// Compares by the weights in the map. A vertex missing from the map throws
			/// KeyNotFoundException.
			/// </summary>
			public int Compare(Vertex x, Vertex y)
			{
				float fx = weights[x];
				return fx.CompareTo(weights[y]);
			}

		}

		private class LayerOrderComparer : IComparer<Vertex>
		{
			HierarchicalEmbedding embedding;

			public LayerOrderComparer(HierarchicalEmbedding embedding)
			{
				this.embedding = embedding;
			}

			/// <summary>
			/// Follows the first out-edge chain from v1, keyed by destination layer, then walks
			/// v2's chain until it reaches a layer that v1's chain also reached. Different vertices
			/// there are ordered by their position in that layer of the embedding. If both chains
			/// meet at the same vertex, they are ordered by which in-edge comes first. Chains that
			/// never share a layer compare as equal.
			/// </summary>
			public int Compare(Vertex v1, Vertex v2)
			{
				Dictionary<int, Edge> chainByLayer = new Dictionary<int, Edge>();
				Vertex current = v1;
				while (current.OutEdges.Count > 0)
				{
					Edge e = current.OutEdges[0];
					chainByLayer[e.Destination.layer] = e;
					current = e.Destination;
				}

				current = v2;
				while (current.OutEdges.Count > 0)
				{
					Edge e = current.OutEdges[0];
					current = e.Destination;
					if (chainByLayer.ContainsKey(current.layer))
					{
						Vertex other = chainByLayer[current.layer].Destination;
						if (current != other)
						{
							int i1 = embedding.Layers[current.layer].IndexOf(other);
							int i2 = embedding.Layers[current.layer].IndexOf(current);
							return i1.CompareTo(i2);
						}
						int e1 = current.InEdges.IndexOf(chainByLayer[current.layer]);
						int e2 = current.InEdges.IndexOf(e);
						return e1.CompareTo(e2);
					}
				}
				return 0;
			}
		}


		/// <summary>
		/// Cuts the tree into parts whose branch weight stays within subsetSize, working bottom-up
		/// from the deepest level. At each vertex it detaches child branches, last in the
		/// comparer's order first, until the vertex's weight fits. Singleton parts are then merged
		/// into a neighbouring part.
		/// </summary>
		public Set<Set<Vertex>> PartitionTree(int subsetSize)
		{
			Vertex root = BestTreeRoot();
			Dictionary<Vertex, int> vertexLevelMap = new Dictionary<Vertex, int>();
            Dictionary<Vertex, float> branchWeights = new Dictionary<Vertex,float>();
			List<List<Vertex>> levels = this.AssignTreeLevels(root, vertexLevelMap, branchWeights);

            BranchWeightComparer branchWeightComparer = new BranchWeightComparer(branchWeights);
			Set<Edge> edgesToBeRemoved = new Set<Edge>();

			for (int treeLevelIndex = levels.Count - 1; treeLevelIndex >= 0; treeLevelIndex--)
			{
				List<Vertex> levelVertices = levels[treeLevelIndex];

				for (int vertexLevelIndex = 0; vertexLevelIndex < levelVertices.Count; vertexLevelIndex++)
				{
					Vertex v = levelVertices[vertexLevelIndex];
					List<Vertex> treeChildren = this.GetTreeChildren(v, vertexLevelMap);

					treeChildren.Sort(branchWeightComparer);

					// Recomputed here because cuts at deeper levels may have reduced the
					// children's weights. For example, with subsetSize 10, own weight 1 and
					// children ordered 3, 4, 6, the total is 14. Dropping 6 gives 8, so one edge
					// is cut.
					branchWeights[v] = v.Weight;
					foreach (Vertex child in treeChildren)
						branchWeights[v] += branchWeights[child];

					while (branchWeights[v] > subsetSize && treeChildren.Count > 0)
					{
                        int lastIndex = treeChildren.Count - 1;
						Vertex landingVertex = treeChildren[lastIndex];
						treeChildren.RemoveAt(lastIndex);

                        branchWeights[v] = branchWeights[v] - branchWeights[landingVertex];

						edgesToBeRemoved.Add(v.GetCommonEdge(landingVertex));
					}
				}
			}

			// The cut edges are removed only long enough to read the components, then the same
			// edge objects are added back. This leaves the edge set as it was.
			foreach (Edge edge in edgesToBeRemoved)
			    this.RemoveEdge(edge);
			Graph[] subsetGraphs = this.GetConnectedComponents();
			foreach (Edge edge in edgesToBeRemoved)
				this.AddEdge(edge);

			Set<Set<Vertex>> solution = new Set<Set<Vertex>>();
			foreach (Graph g in subsetGraphs)
			{
                Set<Vertex> vertexSubset = new Set<Vertex>(g.vertices);
                solution.Add(vertexSubset);
			}

			Dictionary<Vertex, Set<Vertex>> belongingSubsets = MapVerticesToSets(solution);
			{
				// A singleton with an edge moves into the subset of its first edge's other end.
				// Subsets emptied by these moves are dropped afterwards.
				foreach (Set<Vertex> subset in solution)
				{
					if (subset.Count == 1)
					{
						Vertex vv = subset.First;

						if (vv.Edges.Count == 0)
							continue;

						Vertex other = vv.Edges[0].GetOtherEnd(vv);

						Set<Vertex> source = belongingSubsets[vv];
						Set<Vertex> target = belongingSubsets[other];

						source.Remove(vv);
						target.Add(vv);
						belongingSubsets[vv] = target;
					}
				}
				Set<Set<Vertex>> emptySubsets = new Set<Set<Vertex>>();
				foreach (Set<Vertex> subset in solution)
				{
					if (subset.Count == 0)
						emptySubsets.Add(subset);
				}
				foreach (Set<Vertex> subset in emptySubsets)
				{
					bool b = solution.Remove(subset);
				}
			}
			return solution;

		}

        /// <summary>
        /// Returns the neighbours exactly one level deeper than node. Every neighbour must be in
        /// the level map, or the lookup throws.
        /// </summary>
        public List<Vertex> GetTreeChildren(Vertex node, Dictionary<Vertex, int> vertexLevelMap)
		{
			List<Vertex> treeChildren = new List<Vertex>();

			foreach (Vertex v in node.GetNeighbors())
				if (vertexLevelMap[v] == vertexLevelMap[node] + 1)
					treeChildren.Add(v);

			return treeChildren;
		}

		private partial class CandidateState : ICloneable, IComparable<CandidateState>
		{
			public Vertex CandidateVertex;
			public Edge CandidateEdge;
            public Set<Vertex> CandidateSet;
            public float CandidateWeight;

			public CandidateState()
			{
			}

			/// <summary>
			/// The copy is shallow, so the clone shares the same CandidateSet instance with the
			/// original.
			/// </summary>
			public object Clone()
			{
				CandidateState clone = new CandidateState();
				clone.CandidateVertex = this.CandidateVertex;
				clone.CandidateEdge = this.CandidateEdge;
                clone.CandidateSet = this.CandidateSet;
                clone.CandidateWeight = this.CandidateWeight;
				return clone;
			}
		}
	}
}
