using System;
using System.Collections;
using System.Collections.Generic;
using Layout;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Implements a digraph or an undirected graph.
	/// </summary>
	public partial class Graph
	{
		/// <summary>
		/// Performs a decomposition in connected groups.
		/// Uses quick find algorithm.
		/// </summary>
		/// <returns></returns>
		public Graph[] GetConnectedComponentsQuickFind()
		{
			// SetItemIndices must run first: id[] is indexed by each vertex's index field, so
			// stale indices would merge the wrong labels.
			SetItemIndices();
			int[] id = CreateIndexArray(vertices.Count);
			MergeQuickFindLabels(id);

			Graph[] graphs = new Graph[vertices.Count];
			List<Graph> graphList = new List<Graph>();

			for (int i = 0; i < id.Length; i++)
			{
				// A vertex whose label equals its own index is the representative of its
				// component; every other vertex's label points straight at one of these after
				// MergeQuickFindLabels.
				if (id[i] == i)
				{
					Graph graph = new Graph();
					graphs[i] = graph;
					graphList.Add(graph);
				}
			}

			for (int i = 0; i < id.Length; i++)
			{
				// graphs[id[i]] is never null here because quick find leaves every label on a
				// representative, which got a Graph in the previous loop.
				Graph graph = graphs[id[i]];
				graph.AddVertexAndOutEdges(vertices[i]);
			}

			return graphList.ToArray();
		}

		void MergeQuickFindLabels(int[] id)
		{
			foreach (Edge e in edges)
			{
				int v = e.Origin.index;
				int w = e.Destination.index;
				int pv = id[v];
				int pw = id[w];

				// Quick find relabels every vertex carrying the origin's label to the
				// destination's, so each edge costs O(V) and labels stay flat: id[i] is always the
				// final component label.
				if (pv != pw)
					for (int j = 0; j < id.Length; j++)
						if (id[j] == pv)
							id[j] = id[w];
			}
		}

		/// <summary>
		/// Performs a decomposition in connected groups.
		/// Uses the quick union algorithm.
		/// </summary>
		/// <returns></returns>
		public Graph[] GetConnectedComponentsQuickUnion()
		{
			SetItemIndices();
			int[] id = CreateIndexArray(vertices.Count);
			// After BuildUnionSets only roots (id[i] == i) own a non-empty chain holding their
			// whole component; non-root chains were appended onto their root's chain.
			LinkedSequence<Vertex>[] groups = BuildUnionSets(id);

			List<Graph> graphList = new List<Graph>();

			for (int i = 0; i < id.Length; i++)
			{
				if (id[i] == i)
				{
					Graph graph = new Graph();

					for (SequenceNode<Vertex> v = groups[i].Head; v != null; v = v.Next)
						graph.AddVertexAndOutEdges(v.Value);

					graphList.Add(graph);
				}
			}

			return graphList.ToArray();
		}

		LinkedSequence<Vertex>[] BuildUnionSets(int[] id)
		{
			LinkedSequence<Vertex>[] groups = new LinkedSequence<Vertex>[id.Length];

			for (int i = 0; i < id.Length; i++)
			{
				Vertex v = vertices[i];
				groups[i] = new LinkedSequence<Vertex>();
				groups[i].Prepend(v);
			}

			foreach (Edge e in edges)
			{
				int v = e.Origin.index;
				int w = e.Destination.index;
				int i = v;

				// Walks parent links to the root; there is no path compression or union by rank,
				// so a long chain of merges can make this O(V) per edge.
				while (i != id[i])
					i = id[i];

				int j = w;
				while (j != id[j])
					j = id[j];

				if (i != j)
				{
					// The root of the origin's tree is hung under the root of the destination's
					// tree, and its vertex chain is moved to the new root's group to match.
					id[i] = j;

					var gi = groups[j];
					var gj = groups[i];

					gi.AppendChain(gj);
				}
			}

			return groups;
		}

		/// <summary>
		/// For undirected graphs performs a deep-first search.
		/// </summary>
		public void DepthFirstSearch()
		{
			DepthFirstSearch(null);
		}

		/// <summary>
		/// Performs a depth-first search of the graph.
		/// If the graph is undirected a depth-first search of all nodes is performed.
		/// </summary>
		/// <param name="start"> A vertex used as a starting point - actually, the vertex
		/// passed as a <paramref name="start"/> is the first to be marked as visited.</param>
		public void DepthFirstSearch(Vertex start)
		{
			SetItemIndices();
			dfsCounter = 0;
			searchOrder = CreateFilledIntArray(vertices.Count, -1);
			dfsParents = CreateFilledIntArray(vertices.Count, -1);
			lowPoints = CreateFilledIntArray(vertices.Count, -1);

			// Visiting start first gives it searchOrder 0, which GetStNumbering relies on to pick
			// its end vertex.
			if (start != null)
				DepthFirstVisit(start.index, start.index);

			// the following code makes it possible to traverse unconnected graphs recursively
			int i = 0;
			// Restarts from every unvisited vertex so disconnected graphs still get a full
			// numbering; each restart uses itself as parent, marking a tree root.
			while (i < vertices.Count)
			{
				if (searchOrder[i] == -1)
					DepthFirstVisit(i, i);

				i++;
			}
		}

		void DepthFirstVisit(int p, int i)
		{
			Vertex v = vertices[i];
			searchOrder[i] = dfsCounter++;
			dfsParents[i] = p;
			lowPoints[i] = searchOrder[i];

			foreach (Edge e in v.Edges)
			{
				int j = e.GetOtherEnd(v).index;

				if (searchOrder[j] == -1)
				{
					DepthFirstVisit(i, j);
					// Low point is the smallest search order reachable through the subtree plus
					// one back edge; children propagate theirs upward after returning.
					if (lowPoints[i] > lowPoints[j])
						lowPoints[i] = lowPoints[j];
				}
				else if (j != p && lowPoints[i] > searchOrder[j])
					lowPoints[i] = searchOrder[j];
			}
		}

		/// <summary>
		/// Calculates a st-numbering of the graph. Performs a deep-first search.
		/// </summary>
		/// <returns> A list of veritces; the vertex at index 0 is s, the last vertex is t. </returns>
		public List<Vertex> GetStNumbering()
		{
			return GetStNumbering(null);
		}

		/// <summary>
		/// Calculates a st-numbering of the graph. Performs a deep-first search.
		/// </summary>
		/// <param name="sink">  </param>
		/// <returns> A list of veritces; the vertex at index 0 is s, the last vertex is t. </returns>
		public List<Vertex> GetStNumbering(Vertex sink)
		{
			List<Vertex> numbering = new List<Vertex>();
			stNumbers = CreateFilledIntArray(vertices.Count, -1);
			bool[] visited = CreateBoolArray(vertices.Count);
			bool[] deleted = CreateBoolArray(edges.Count);

			// A single vertex has no edge to anchor the st pair, so it is returned alone; this
			// early return also skips the search, leaving searchOrder and the other search arrays
			// unset.
			if (vertices.Count == 1)
			{
				numbering.Add(vertices[0]);
				return numbering;
			}

			// The vertex with search order 0 becomes t (n) and its first child, order 1, becomes s
			// (one); the edge joining them is pre-deleted so no ear runs over it.
			DepthFirstSearch(sink);

			Stack<Vertex> stack = new Stack<Vertex>();
			Vertex one = null;
			Vertex n = null;

			foreach (Vertex v in vertices)
			{
				int i = v.index;
				if (searchOrder[i] == 0) // mark at index 0st vertex
				{
					n = v;
					visited[i] = true;
				}
				else if (searchOrder[i] == 1) // mark at index 1 nd vertex
				{
					one = v;
					visited[i] = true;
				}
				else // mark all other vertices as not visited
					visited[i] = false;
			}

			foreach (Edge e in edges)
			{
				deleted[e.mark] = e.Joins(one, n);
			}

			// ---- Next we set up a stack for the first search ---- 
			stack.Push(n);
			stack.Push(one);
			int label = 0;

			for (; ; )
			{
				Vertex v = stack.Pop();
				if (v == n)
				{
					stNumbers[v.index] = label;
					numbering.Add(v);
					break;
				}

				// An ear found from v is pushed so its vertices are popped, and later labelled, in
				// path order before v is returned to; a vertex with no ear left gets the next
				// label.
				List<Edge> pathEdges = FindEarPath(v, visited, deleted);
				if (pathEdges.Count > 0)
				{
					Stack<Vertex> stack1 = new Stack<Vertex>();
					foreach (Edge e in pathEdges)
					{
						stack1.Push(v);
						v = e.GetOtherEnd(v);
					}

					while (stack1.Count > 0)
						stack.Push(stack1.Pop());
				}
				else
				{
					stNumbers[v.index] = label;
					numbering.Add(v);
					label++;
				}
			}

			return numbering;
		}

		/// <summary>
		/// Removes all vertex-disjoint paths in the graph.
		/// You may use this to obtain a st-graph. If the graph is not connected pass
		/// a sink argument for a better result.
		/// </summary>
		/// <returns> The removed edges. </returns>
		public List<Edge> ConvertToStGraph()
		{
			return ConvertToStGraph(null);
		}

		/// <summary>
		/// Removes all vertex-disjoint paths in the graph.
		/// You may use this to obtain a st-graph. If the graph is not connected pass
		/// a sink argument for a better result.
		/// </summary>
		/// <param name="sink">  </param>
		/// <returns> The list of removed edges. </returns>
		public List<Edge> ConvertToStGraph(Vertex sink)
		{
			List<Edge> removed = new List<Edge>();
			List<Vertex> numbering = GetStNumbering(sink);

			foreach (Edge e in edges)
			{
				// After numbering, any edge pointing from a higher to a lower st number is
				// reversed, making every edge run from s toward t; the returned list holds those
				// reversed edges, not removed ones.
				if (stNumbers[e.Origin.index] > stNumbers[e.Destination.index])
				{
					e.Reverse();
					removed.Add(e);
				}
			}

			return removed;
		}

		/// <summary>
		/// Converts the graph to st-graph. 
		/// </summary>
		/// <returns>  </returns>
		public StConversion ConvertToStGraphVirtualEnds()
		{
			StConversion conversion = new StConversion(this);
			conversion.ReversedEdges = MakeAcyclic();

			List<Vertex> sources = new List<Vertex>();
			List<Vertex> targets = new List<Vertex>();

			foreach (Vertex v in vertices)
			{
				if (v.InEdges.Count == 0) // source
					sources.Add(v);
				if (v.OutEdges.Count == 0) // target
					targets.Add(v);
			}

			// With several sources or targets a virtual vertex is added and wired to all of them,
			// so the result has exactly one source and one target; sources[0] and targets[0]
			// assume the acyclic graph has at least one of each.
			if (sources.Count > 1)
			{
				Vertex s = AddVertex();
				foreach (var v in sources)
				{
					Edge e = AddEdge(s, v);
				}

				conversion.AddedVertices.Add(s);
				conversion.SourceVertex = s;
			}
			else
				conversion.SourceVertex = sources[0];

			if (targets.Count > 1)
			{
				Vertex t = AddVertex();
				foreach (var v in targets)
				{
					Edge e = AddEdge(v, t);
				}

				conversion.AddedVertices.Add(t);
				conversion.TargetVertex = t;
			}
			else
				conversion.TargetVertex = targets[0];

			return conversion;
		}
		 
		/// <summary>
		/// Computes St-Planarization of the graph.
		/// </summary>
		/// <returns>  </returns>
		public StPlanarization MakeStPlanar()
		{
			StPlanarization result = new StPlanarization();
			StConversion conversion = ConvertToStGraphVirtualEnds();

			// Determine virtual edge if any
			Edge commonEdge = conversion.SourceVertex.GetCommonEdge(conversion.TargetVertex);
			// Planarization needs an s-t edge; if none exists one is added and EdgeInserted
			// records it so Undo can take it out.
			if (commonEdge == null)
			{
				result.EdgeInserted = true;
				commonEdge = AddEdge(conversion.SourceVertex, conversion.TargetVertex);
			}

			// Begin planarization algorithm
			List<Edge> edgesToPlanarize = new List<Edge>();
			foreach (Edge e in conversion.SourceVertex.Edges)
				edgesToPlanarize.Add(e);

			foreach (Edge e in conversion.TargetVertex.Edges)
			{
				if (!edgesToPlanarize.Contains(e)) // skip edges with both ends (s, t)
					edgesToPlanarize.Add(e);
			}

			Graph final = Planarize(result.EdgeChains, edgesToPlanarize);

			// Process the (highly unlikely) situation
			// when the virtual edge is the only edge crossed by edges incident to s and t
			if (result.EdgeChains.ContainsKey(commonEdge))
			{
				result.EdgeChains.Clear();
				edgesToPlanarize.Clear();
				edgesToPlanarize.Add(commonEdge);
				final = Planarize(result.EdgeChains, edgesToPlanarize);
			}

			// When crossing dummies create a cycle, chain edges are removed and re-added one at a
			// time, reversing any edge that closes a cycle so the result stays acyclic.
			if (!final.IsAcyclic())
			{
				foreach (KeyValuePair<Edge, List<Edge>> record in result.EdgeChains)
				{
					foreach (Edge e in record.Value)
						final.RemoveEdge(e);
				}

				foreach (KeyValuePair<Edge, List<Edge>> record in result.EdgeChains)
				{
					foreach (Edge e in record.Value)
					{
						final.AddEdge(e);
						if (!final.IsAcyclic())
						{
							e.Reverse();
							e.isReverse = true;
						}
					}
				}
			}

			result.InsertedEdge = commonEdge;
			result.Conversion = conversion;
			result.TargetGraph = final;
			foreach (Edge e in final.Edges)
				e.Weight = 1.0f;

			// Check planarization for containing virtual ends
			int sources = 0;
			int targets = 0;
			foreach (Vertex v in final.Vertices)
			{
				if (v.InEdges.Count == 0)
					sources++;
				if (v.OutEdges.Count == 0)
					targets++;
			}

			// A planarization with more than one source or target is not an st-graph; the changes
			// are undone and the simpler fallback is used.
			if (sources != 1 || targets != 1)
			{
				result.Undo();
				return MakeStPlanarFallback();
			}

			return result;
		}

		/// <summary>
		/// This is used if the planarization contains more than 1 virtual
		/// source or target, as may well happen due to dead-ends. In this case
		/// only the s-t edge is planarized and the result is oriented
		/// by an st-numbering.
		/// </summary>
		private StPlanarization MakeStPlanarFallback()
		{
			StPlanarization result = new StPlanarization();
			StConversion conversion = ConvertToStGraphVirtualEnds();

			// Determine virtual edge if any
			Edge commonEdge = conversion.SourceVertex.GetCommonEdge(conversion.TargetVertex);
			if (commonEdge == null)
			{
				result.EdgeInserted = true;
				commonEdge = AddEdge(conversion.SourceVertex, conversion.TargetVertex);
			}

			// Begin planarization algorithm
			List<Edge> edgesToPlanarize = new List<Edge>();
			edgesToPlanarize.Add(commonEdge);
			Graph final = Planarize(result.EdgeChains, edgesToPlanarize);

			if (!final.IsAcyclic())
			{
				Edge virtualAnalog = final.edgeOrigToCopyMap[commonEdge];

				// Moving the copy of the s-t edge to the front of its origin's edge list makes the
				// depth-first search take it first, so its ends become the first two search
				// orders.
				bool d = virtualAnalog.Origin.Edges.Remove(virtualAnalog); // move the virtual edge out in order 
				virtualAnalog.Origin.Edges.Insert(0, virtualAnalog);  // to take it node as first in the dfs

				List<Edge> removed = final.ConvertToStGraph(commonEdge.Destination);
				foreach (var e in removed)
				{
					e.isReverse = true;
				}
			}

			result.InsertedEdge = commonEdge;
			result.Conversion = conversion;
			result.TargetGraph = final;
			foreach (Edge e in final.Edges)
				e.Weight = 1.0f;

			return result;
		}

		/// <summary>
		/// Augments the graph with edges, such that if a certain vertex
		/// has no incoming or outgoing edges then the graph will have a unique
		/// sink or source.
		/// </summary>
		/// <param name="newSource"> The created source vertex. </param>
		/// <param name="newTarget"> The created target (sink) vertex. </param>
		public void AcyclicToStGraph(out Vertex newSource, out Vertex newTarget)
		{
			List<Vertex> sources = new List<Vertex>();

			foreach (Vertex v in vertices)
			{
				if (v.InEdges.Count == 0)
					sources.Add(v);
			}

			if (sources.Count >= 2)
			{
				// create new source
				newSource = new Vertex();
				vertices.Add(newSource);

				// create links from the new source to old sources
				foreach (Vertex v in sources)
				{
					AddEdge(newSource, v);
				}
			}
			else
				newSource = null;

			// Determine targets
			List<Vertex> targets = new List<Vertex>();
			foreach (Vertex v in vertices)
			{
				if (v.OutEdges.Count == 0)
					targets.Add(v);
			}

			if (targets.Count >= 2)
			{
				// create new target
				newTarget = new Vertex();
				vertices.Add(newTarget);

				// create links from old targets to the new target
				foreach (Vertex v in targets)
				{
					AddEdge(v, newTarget);
				}
			}
			else
				newTarget = null;
		}

		bool IsTreeEdge(Edge e)
		{
			// An edge counts as a tree edge only if neither end is the other's search parent,
			// despite the method name; FindEarPath is written around this result.
			if (dfsParents[e.Origin.index] != e.Destination.index)
				return dfsParents[e.Destination.index] != e.Origin.index;
			else
				return false;
		}

		List<Edge> FindEarPath(Vertex v, bool[] visited, bool[] deleted)
		{
			List<Edge> lowEdges = new List<Edge>();

			foreach (Edge e in v.Edges)
			{
				Vertex w = e.GetOtherEnd(v);

				if (deleted[e.mark])
					continue;

				// First choice: a qualifying edge to an earlier-visited vertex forms a one-edge
				// ear.
				if (IsTreeEdge(e) && searchOrder[w.index] < searchOrder[v.index])
				{
					deleted[e.mark] = true;
					lowEdges.Add(e);
					return lowEdges;
				}
			}

			foreach (Edge e in v.Edges)
			{
				Vertex w = e.GetOtherEnd(v);

				if (deleted[e.mark])
					continue;

				if (!IsTreeEdge(e) && dfsParents[w.index] == v.index
					&& searchOrder[w.index] > searchOrder[v.index])
				{
					deleted[e.mark] = true;
					lowEdges.Add(e);

					// Follows low-point edges, or else child edges with the same low point, until
					// it reaches an already visited vertex, marking each step visited and deleted.
					while (!visited[w.index])
					{
						// get edge from w to its low point and mark as deleted
						bool nointeresting = true;
						foreach (Edge en in w.Edges)
						{
							if (deleted[en.mark])
								continue;

							if (searchOrder[en.GetOtherEnd(w).index] == lowPoints[w.index])
							{
								visited[w.index] = true;
								deleted[en.mark] = true;
								lowEdges.Add(en);
								nointeresting = false;
								break;
							}
						}

						// otherwise
						if (nointeresting)
						{
							foreach (Edge en in w.Edges)
							{
								if (deleted[en.mark])
									continue;

								if (dfsParents[en.GetOtherEnd(w).index] == w.index
									&& lowPoints[en.GetOtherEnd(w).index] == lowPoints[w.index])
								{
									visited[w.index] = true;
									deleted[en.mark] = true;
									lowEdges.Add(en);
									w = en.GetOtherEnd(w);

									break;
								}
							}
						}
					}

					return lowEdges;
				}
			}

			foreach (Edge e in v.Edges)
			{
				Vertex w = e.GetOtherEnd(v);
				if (deleted[e.mark])
					continue;

				if (IsTreeEdge(e) && searchOrder[v.index] < searchOrder[w.index])
				{
					deleted[e.mark] = true;
					lowEdges.Add(e);

					while (visited[w.index] == false)
					{
						// get edge from w to parent[w] and mark it deleted
						foreach (Edge en in w.Edges)
						{
							if (deleted[en.mark])
								continue;

							if (en.GetOtherEnd(w).index == dfsParents[w.index])
							{
								visited[w.index] = true;
								deleted[en.mark] = true;
								lowEdges.Add(en);
								w = en.GetOtherEnd(w);

								break;
							}
						}
					}

					return lowEdges;
				}
			}

			return lowEdges;
		}

		/// <summary>
		/// Checks whether the graph is planar.
		/// </summary>
		/// <returns> True if graph is planar. </returns>
		public bool IsPlanar()
		{
			Graph[] parts = GetBiconnectedComponents();

			foreach (Graph g in parts)
			{
				if (g.TestPlanarity(new BlockPlanarityInfo()) == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Check if the graph is planar. 
		/// </summary>
		/// <returns> True of the graph is planar. </returns>
		internal bool TestPlanarity(BlockPlanarityInfo parameters)
		{
			PQTree<Edge>.Node[] edgenodes = new PQTree<Edge>.Node[edges.Count];

			// Do some trivial checks
			if (vertices.Count <= 2) // below 3 nodes we have a planar graph
				return true;

			// Sort vertices in st-order
			List<Vertex> postvertices;
			if (parameters.postVertices == null)
				postvertices = GetStNumbering();
			else
				postvertices = parameters.postVertices;

			PQTree<Edge> pqtree = new PQTree<Edge>();
			foreach (Edge e in edges)
			{
				edgenodes[e.mark] = new PQTree<Edge>.Node(e);
			}

			Vertex n = postvertices[0];			
			foreach (Edge e in n.Edges)
				pqtree.Root.AddChild(edgenodes[e.mark]);

			pqtree.Print();

			// Begin algorithm
			for (int i = 1; i < postvertices.Count; i++)
			{
				// STEP 1 from reingold - create short list
				List<PQTree<Edge>.Node> shortList = new List<PQTree<Edge>.Node>();
				n = postvertices[i];
				foreach (Edge e in n.Edges)
				{
					// Only edges to vertices already processed (lower st number) enter the short
					// list; these are the leaves that must become consecutive.
					if (stNumbers[e.GetOtherEnd(n).index] < i)
						shortList.Add(edgenodes[e.mark]);
				}

				// STEP 2 from reingold - reduce the short list
				PQTree<Edge>.Node correction = pqtree.Reduction(shortList);
                // A failed reduction means the leaves cannot be made consecutive, which proves the
                // block is not planar.
                if (correction == null)
                    return false;

				// STEP 3 from reingold - embed the remaining edges
				pqtree.Print();
				correction.Print();

				if(i < postvertices.Count - 1)
				{
					PQTree<Edge>.Node virtualnode = new PQTree<Edge>.Node();
					List<PQTree<Edge>.Node> remaining = new List<PQTree<Edge>.Node>();
					foreach (Edge e in n.Edges)
					{
						if (stNumbers[e.GetOtherEnd(n).index] > i)
							remaining.Add(edgenodes[e.mark]);
					}

					// A single outgoing edge replaces the full leaves directly; several are
					// grouped under a new P-node.
					if (remaining.Count == 1)
						virtualnode = remaining[0];
					else
					{
						foreach (PQTree<Edge>.Node node in remaining)
							virtualnode.AddChild(node);
					}

					// replace correction with virtualnode in the search tree

					PQTree<Edge>.Node correctionparent = correction.Parent;
					if (correction.Type == NodeType.QNode)
					{
						correction.ReplaceFullChildrenWith(virtualnode);
						
						// A Q-node with only two children behaves as a P-node, and a Q-node with
						// one child is replaced by that child so the tree stays proper.
						if (!correction.PseudoRoot)
						{
							if (correction.TwoChildrenLeft())
								correction.Type = NodeType.PNode;
							else if (correction.EndMostChildren.Count == 1) // one child left
							{
								if(correction == pqtree.Root)
								{
									virtualnode.Parent = null;
									pqtree.Root = virtualnode;
								}
								else
									correction.Parent.ReplaceChild(correction, virtualnode);
							}
						}
					}
					else
					{
						if (correction == pqtree.Root)
							pqtree.Root = virtualnode;
						else
							correction.Parent.ReplaceChild(correction, virtualnode);
					}
						
					correction.Reinit(false);
					if (correctionparent != null)
						correctionparent.Reinit(true);

					pqtree.Print();
				}
			}

            if (parameters.computePQTree)
                parameters.pqTree = pqtree;

			return true;
		}
	}
}
