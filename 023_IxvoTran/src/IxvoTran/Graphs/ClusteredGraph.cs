/*
 * Tests whether a graph whose vertices are grouped by a tree of nested clusters can be drawn
 * without crossings while keeping each cluster in its own region, and can build such a drawing.
 * Both paths reduce the cluster tree bottom-up: each cluster's induced subgraph, plus one extra
 * vertex standing for everything outside it, is split into blocks and checked. The block holding
 * that extra vertex yields a PQ tree, which is turned into a small gadget of new vertices that
 * replaces the cluster in UnderlyingGraph and in its parent's child list. The embedding path first
 * deep-copies the instance, since reduction removes vertices and clusters, and records per-cluster
 * state in dictionaries and a stack. ExpandClusters then pops clusters in reverse order and swaps
 * each gadget back for the real vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Leaf tree nodes have null Children and carry a vertex in Data; inner nodes are clusters, and
	/// rootCluster is the top of the tree.
	/// </summary>
	public class ClusteredGraph
	{
		/// <summary>
		/// Mutated in place by both reductions: cluster vertices are removed and gadget vertices
		/// and edges are added.
		/// </summary>
		internal Graph UnderlyingGraph;
		private TreeNode<Vertex> rootCluster;
		/// <summary>
		/// Clusters are pushed after all their children, so pops return each cluster before any of
		/// its descendants, with the root first.
		/// </summary>
		private Stack<TreeNode<Vertex>> clusterStack;
		/// <summary>
		/// Maps each inner node of a copied tree to the node it was copied from.
		/// </summary>
		private Dictionary<TreeNode<Vertex>, TreeNode<Vertex>> clusterPrototypes;
		/// <summary>
		/// The extra vertex added to a cluster's graph for the outside; stored only when at least
		/// one edge crosses the cluster boundary.
		/// </summary>
		private Dictionary<TreeNode<Vertex>, Vertex> clusterParentVertices;
		private Dictionary<TreeNode<Vertex>, BiconnectedOrder> pathPlanarOrders;
		private Dictionary<TreeNode<Vertex>, Graph> pathPlanarComponents;
		/// <summary>
		/// Maps each gadget edge added to UnderlyingGraph during embedding reduction to the
		/// block-copy edge held by the PQ leaf it came from.
		/// </summary>
		private Dictionary<Edge, Edge> leafEdgeMap;
		private Dictionary<TreeNode<Vertex>, Embedding> clusterEmbeddings;
		private Dictionary<TreeNode<Vertex>, Graph> clusterGraphs;
		/// <summary>
		/// Center vertices of the Q-node gadgets, whose neighbours ReorderQNodeEdges puts back into
		/// cyclic order.
		/// </summary>
		private Set<Vertex> qNodeCenters;
		/// <summary>
		/// Per cluster, the Q-node centers that were among its vertices when it was removed, so
		/// they can be restored on expansion.
		/// </summary>
		private Dictionary<TreeNode<Vertex>, Set<Vertex>> clusterQNodeCenters;
		/// <summary>
		/// Maps each gadget vertex to the cluster it stands for; ExpandClusters uses this to find a
		/// cluster's gadget.
		/// </summary>
		private Dictionary<Vertex, TreeNode<Vertex>> vertexClusters;
		private Dictionary<TreeNode<Vertex>, Dictionary<Vertex, TreeNode<Vertex>>> clusterVertexClusters;

		/// <summary>
		/// Keeps references to both arguments without copying, so IsPlanar changes the caller's
		/// graph and tree.
		/// </summary>
		public ClusteredGraph(Graph underlyingGraph, TreeNode<Vertex> inclusionTree)
		{
			UnderlyingGraph = underlyingGraph;
			rootCluster = inclusionTree;
		}

		/// <summary>
		/// Deep copy used by GetPlanarEmbedding so that the destructive reduction runs on the copy.
		/// CreateReverseMaps runs before CopyInclusionTree, which looks each leaf up in
		/// vertexOrigToCopyMap.
		/// </summary>
		public ClusteredGraph(ClusteredGraph prototype)
		{
			UnderlyingGraph = new Graph(prototype.UnderlyingGraph, true);
			UnderlyingGraph.CreateReverseMaps();
			clusterPrototypes = new Dictionary<TreeNode<Vertex>, TreeNode<Vertex>>();
			rootCluster = new TreeNode<Vertex>(null);
			CopyInclusionTree(rootCluster, prototype.rootCluster);
		}

		/// <summary>
		/// Recursively mirrors source under target: inner nodes are recorded in clusterPrototypes,
		/// and leaves get the copied vertex that matches the source leaf's vertex.
		/// </summary>
		private void CopyInclusionTree(TreeNode<Vertex> target, TreeNode<Vertex> source)
		{
			target.debugId = source.debugId;
			if (source.Children != null)
			{
				clusterPrototypes[target] = source;
				foreach (TreeNode<Vertex> child in source.Children)
				{
					TreeNode<Vertex> copy = new TreeNode<Vertex>(target);
					// A new node comes with a child list, so a leaf copy has it set to null;
					// otherwise it would count as an empty cluster.
					if (child.Children == null)
						copy.Children = null;
					target.Children.Add(copy);
					CopyInclusionTree(copy, child);
				}
			}
			else
				target.Data = UnderlyingGraph.vertexOrigToCopyMap[source.Data];
		}

		/// <summary>
		/// Returns the leaf vertices under cluster; passing a leaf yields a one-element set.
		/// </summary>
		public Set<Vertex> GetClusterVertices(TreeNode<Vertex> cluster)
		{
			Set<Vertex> s = new Set<Vertex>();
			CollectClusterVertices(cluster, s);
			return s;
		}

		private void CollectClusterVertices(TreeNode<Vertex> cluster, Set<Vertex> vertices)
		{
			if (cluster.Children != null)
			{
				foreach (TreeNode<Vertex> child in cluster.Children)
				{
					CollectClusterVertices(child, vertices);
				}
			}
			else
				vertices.Add(cluster.Data);
		}

		public List<TreeNode<Vertex>> GetClusters()
		{
			List<TreeNode<Vertex>> clusters = new List<TreeNode<Vertex>>();
			GetClusters(rootCluster, clusters);
			return clusters;
		}

		/// <summary>
		/// Pre-order walk that lists only inner nodes, so the root comes first and leaves are
		/// skipped.
		/// </summary>
		public void GetClusters(TreeNode<Vertex> parentCluster, List<TreeNode<Vertex>> list)
		{
			if (parentCluster.Children != null)
			{
				list.Add(parentCluster);
				foreach (TreeNode<Vertex> child in parentCluster.Children)
				{
					GetClusters(child, list);
				}
			}
		}

		public Graph GetInducedSubgraph(TreeNode<Vertex> cluster)
		{
			return new Graph(UnderlyingGraph, GetClusterVertices(cluster).Keys, true);
		}

		public Graph GetInducedSubgraph(Set<Vertex> clusterVertices)
		{
			return new Graph(UnderlyingGraph, clusterVertices.Keys, true);
		}


		/// <summary>
		/// Fails fast if the graph alone is not planar. Otherwise the answer is whether the
		/// bottom-up reduction succeeds, and that reduction consumes this instance's graph and
		/// tree.
		/// </summary>
		public bool IsPlanar()
		{
			if (!UnderlyingGraph.IsPlanar())
				return false;

			return ReduceCluster(rootCluster);
		}

		/// <summary>
		/// Reduces children first, so by the time a cluster is handled its sub-clusters have
		/// already been replaced by gadget leaves. Then it checks every block of the cluster's
		/// graph, and for a non-root cluster it swaps the cluster for a gadget built from the
		/// path-planar block's PQ tree.
		/// </summary>
		private bool ReduceCluster(TreeNode<Vertex> clusterNode)
		{
			if (clusterNode.Children == null)
				return true;

			// Iterates over a snapshot because the recursive calls remove children from this list
			// and add gadget leaves to it.
			foreach (TreeNode<Vertex> subtree in new List<TreeNode<Vertex>>(clusterNode.Children))
			{
				if (!ReduceCluster(subtree))
					return false;
			}

			Set<Vertex> cluster = GetClusterVertices(clusterNode);
			Graph g = GetInducedSubgraph(cluster);
			g.CreateReverseMaps();

			Vertex parentVertex = null;
			Dictionary<Edge, Vertex> vertexConn = new Dictionary<Edge, Vertex>();

			//cluster has a parent
			if (clusterNode.Parent != null)
			{
				//create parent vertex
				parentVertex = new Vertex();
				g.Vertices.Add(parentVertex);

				//connect the edges of the children
				foreach (Vertex v in cluster)
				{
					foreach (Edge e in v.Edges)
					{
						// Edges with both ends inside are already in the induced subgraph. A
						// crossing edge is seen only from its inside end, so it is added once,
						// keeping its direction.
						if (cluster.Contains(e.Origin) && !cluster.Contains(e.Destination))
						{
							Edge e2 = g.AddEdge(g.vertexOrigToCopyMap[e.Origin], parentVertex);
							g.edgeCopyToOrigMap[e2] = e;
							// Remembers the outside endpoint so that the gadget's matching leaf
							// can be attached to it later.
							vertexConn[e] = e.Destination;
						}
						else
							if (!cluster.Contains(e.Origin) && cluster.Contains(e.Destination))
							{
								Edge e2 = g.AddEdge(parentVertex, g.vertexOrigToCopyMap[e.Destination]);
								g.edgeCopyToOrigMap[e2] = e;
								vertexConn[e] = e.Origin;
							}
					}
				}
			}

			Graph[] components = g.GetBiconnectedComponents(true);

			//reduce all parts
			PQTree<Edge> pqTree = null;
			Graph pathPlanarComp = null;

			// If several blocks contain parentVertex, the PQ tree and component kept are those of
			// the last such block.
			foreach (Graph comp in components)
			{
				//test if graph is path-planar on the selected vertex
				bool isPathPlanar = parentVertex != null && comp.vertexCopyToOrigMap.ContainsValue(parentVertex);
				List<Vertex> sts = null;

				if (isPathPlanar)
					sts = comp.GetStNumbering(parentVertex);

				BiconnectedOrder gp = new BiconnectedOrder(sts, isPathPlanar);

				// One failing block makes the whole test false, and the tree and graph stay partly
				// reduced.
				if (!comp.kv(gp))
					return false;

				if (isPathPlanar)
				{
					pqTree = gp.ib;
					pathPlanarComp = comp;
				}
			}

			//if this cluster has a parent
			if (clusterNode.Parent != null)
			{
				// Breadth-first walk over the PQ tree. tempQ runs in step with q and holds the
				// vertex each dequeued node must hang from, starting with cluster_cVertex for the
				// root. Every new vertex also becomes a leaf of the parent cluster.
				if (pqTree != null)
				{
					//merge pq trees
					Queue<PQTree<Edge>.Node> q = new Queue<PQTree<Edge>.Node>();
					q.Enqueue(pqTree.Root);

					Vertex cluster_cVertex = UnderlyingGraph.AddVertex();
					clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cluster_cVertex));

					Queue<Vertex> tempQ = new Queue<Vertex>();
					tempQ.Enqueue(cluster_cVertex);

					while (q.Count > 0)
					{
						PQTree<Edge>.Node node = q.Dequeue();
						Vertex parVertex = tempQ.Dequeue();

						// P-node: its children form a circular list starting at ChildLink, so the
						// loop stops when it comes back to ChildLink. Inner children get a star
						// vertex, and leaves become edges to the outside endpoints.
						if (node.Type == NodeType.PNode)
						{
							PQTree<Edge>.Node sib = node.ChildLink;
							do
							{
								if (sib.HasChildren())
								{
									q.Enqueue(sib);
									Vertex cVertex = UnderlyingGraph.AddVertex();
									clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cVertex));
									tempQ.Enqueue(cVertex);
									UnderlyingGraph.AddEdge(parVertex, cVertex);
								}
								else
								{
									Edge cE = sib.Data;
									// Traces a leaf back in two steps: from the block copy to g's
									// parent-vertex edge, and from there to the original crossing
									// edge, whose outside end is in vertexConn.
									Edge oE = g.edgeCopyToOrigMap[pathPlanarComp.edgeCopyToOrigMap[cE]];
									UnderlyingGraph.AddEdge(parVertex, vertexConn[oE]);
								}

								sib = sib.NextPSibling;
							} while (sib != node.ChildLink);
						}
						else
							if (node.Type == NodeType.QNode)
							{
								PQTree<Edge>.Node parent = null;
								PQTree<Edge>.Node child = node.EndMostChildren[0];

								Vertex prev = parVertex;
								Vertex cVertex = UnderlyingGraph.AddVertex();
								clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cVertex));
								UnderlyingGraph.AddEdge(cVertex, parVertex);

								do
								{
									Vertex newV = UnderlyingGraph.AddVertex();
									clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, newV));

									UnderlyingGraph.AddEdge(cVertex, newV);
									UnderlyingGraph.AddEdge(prev, newV);

									if (child.HasChildren())
									{
										q.Enqueue(child);
										Vertex cluster_newV = UnderlyingGraph.AddVertex();
										clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cluster_newV));
										tempQ.Enqueue(cluster_newV);
										UnderlyingGraph.AddEdge(newV, cluster_newV);
									}
									else
									{
										Edge cE = child.Data;
										Edge oE = g.edgeCopyToOrigMap[pathPlanarComp.edgeCopyToOrigMap[cE]];
										UnderlyingGraph.AddEdge(newV, vertexConn[oE]);
									}

									prev = newV;

									// Each child's siblingPair holds its two neighbours, so asking
									// for the one that is not the previous child steps along the
									// Q-node. It returns null past the far end, which ends the
									// loop.
									PQTree<Edge>.Node op = child.siblingPair.GetOther(parent);
									parent = child;
									child = op;
								} while (child != null);

								UnderlyingGraph.AddEdge(prev, parVertex);
							}
					}
				}

				// The cluster's own vertices now sit behind the gadget and are removed;
				// parentVertex is skipped because it was never in UnderlyingGraph.
				foreach (Vertex v in g.Vertices)
				{
					if (v != parentVertex)
						UnderlyingGraph.RemoveVertex(g.vertexCopyToOrigMap[v]);
				}

				clusterNode.Parent.Children.Remove(clusterNode);
			}

			return true;
		}


		/// <summary>
		/// Runs on a deep copy, so this instance's graph and tree are left as they were.
		/// </summary>
		public ClusteredEmbedding GetPlanarEmbedding()
		{
			ClusteredGraph prototype = new ClusteredGraph(this);
			return prototype.ComputePlanarEmbedding();
		}

		/// <summary>
		/// Resets all per-run state, reduces the tree, then expands clusters into the root's
		/// embedding; returns null if either planarity check fails.
		/// </summary>
		private ClusteredEmbedding ComputePlanarEmbedding()
		{
			if (!UnderlyingGraph.IsPlanar())
				return null;

			clusterStack = new Stack<TreeNode<Vertex>>();
			pathPlanarOrders = new Dictionary<TreeNode<Vertex>, BiconnectedOrder>();
			pathPlanarComponents = new Dictionary<TreeNode<Vertex>, Graph>();
			leafEdgeMap = new Dictionary<Edge, Edge>();
			clusterEmbeddings = new Dictionary<TreeNode<Vertex>, Embedding>();
			clusterGraphs = new Dictionary<TreeNode<Vertex>, Graph>();
			qNodeCenters = new Set<Vertex>();
			clusterQNodeCenters = new Dictionary<TreeNode<Vertex>, Set<Vertex>>();
			vertexClusters = new Dictionary<Vertex, TreeNode<Vertex>>();
			clusterVertexClusters = new Dictionary<TreeNode<Vertex>, Dictionary<Vertex, TreeNode<Vertex>>>();
			clusterParentVertices = new Dictionary<TreeNode<Vertex>, Vertex>();

			if (ReduceClusterForEmbedding(rootCluster))
			{
				ClusteredEmbedding embedding = new ClusteredEmbedding(clusterEmbeddings[rootCluster]);
				ExpandClusters(embedding);
				return embedding;
			}

			return null;
		}

		/// <summary>
		/// Follows the same bottom-up reduction as ReduceCluster but also records what
		/// ExpandClusters needs. Each block's embedding from kw goes straight into the cluster's
		/// Embedding, except the path-planar block, which is saved for expansion. The cluster's
		/// vertices are removed before the gadget is built, and their gadget labels are stored
		/// first.
		/// </summary>
		private bool ReduceClusterForEmbedding(TreeNode<Vertex> clusterNode)
		{
			if (clusterNode.Children == null)
				return true;

			foreach (TreeNode<Vertex> subtree in new List<TreeNode<Vertex>>(clusterNode.Children))
			{
				if (!ReduceClusterForEmbedding(subtree))
					return false;
			}

			// Pushed after the children return, which gives ExpandClusters its parent-before-child
			// pop order.
			clusterStack.Push(clusterNode);

			Set<Vertex> cluster = GetClusterVertices(clusterNode);
			Graph g = GetInducedSubgraph(cluster);
			g.CreateReverseMaps();
			clusterGraphs[clusterNode] = g;
			clusterQNodeCenters[clusterNode] = new Set<Vertex>();
			clusterVertexClusters[clusterNode] = new Dictionary<Vertex, TreeNode<Vertex>>();

			Vertex parentVertex = null;
			Dictionary<Edge, Vertex> vertexConn = new Dictionary<Edge, Vertex>();

			//cluster has a parent
			if (clusterNode.Parent != null)
			{
				//create parent vertex
				parentVertex = new Vertex();
				g.Vertices.Add(parentVertex);

				//connect the edges of the children
				foreach (Vertex v in cluster)
				{
					foreach (Edge e in v.Edges)
					{
						if (cluster.Contains(e.Origin) && !cluster.Contains(e.Destination))
						{
							Edge e2 = g.AddEdge(g.vertexOrigToCopyMap[e.Origin], parentVertex);
							g.edgeCopyToOrigMap[e2] = e;
							vertexConn[e] = e.Destination;
						}
						else
							if (!cluster.Contains(e.Origin) && cluster.Contains(e.Destination))
							{
								Edge e2 = g.AddEdge(parentVertex, g.vertexOrigToCopyMap[e.Destination]);
								g.edgeCopyToOrigMap[e2] = e;
								vertexConn[e] = e.Origin;
							}
					}
				}

				// cluster has no parent entry
				if (parentVertex.Degree == 0)
					g.RemoveVertex(parentVertex);
				else
					clusterParentVertices[clusterNode] = parentVertex;
			}

			Embedding emb = new Embedding(g);
			clusterEmbeddings[clusterNode] = emb;

			Graph[] components = g.GetBiconnectedComponents(true);
			PQTree<Edge> pqTree = null;
			Graph pathPlanarComp = null;

			foreach (Graph comp in components)
			{
				//test if graph is path-planar on the selected vertex
				bool isPathPlanar = (parentVertex != null && comp.vertexCopyToOrigMap.ContainsValue(parentVertex));
				List<Vertex> sts = null;

				if (isPathPlanar)
					sts = comp.GetStNumbering(parentVertex);

				// Every block must first pass kv with the flag false; only then is the order built
				// with the real flag and passed to kw.
				if (!comp.kv(new BiconnectedOrder(sts, false)))
					return false;

				BiconnectedOrder gp = new BiconnectedOrder(sts, isPathPlanar);
				Dictionary<Vertex, List<Edge>> blockEmb = comp.kw(gp);

				if (isPathPlanar)
				{
					pqTree = gp.ib;
					pathPlanarComp = comp;
					pathPlanarOrders[clusterNode] = gp;
					pathPlanarComponents[clusterNode] = comp;
				}
				else
					emb.AddBlockEmbedding(comp, blockEmb);
			}

			//if this cluster has a parent
			if (clusterNode.Parent != null)
			{
				// Before a vertex is removed, stores whether it is a Q-node center or a gadget
				// vertex from an earlier reduction, keyed by that vertex.
				foreach (Vertex v in g.Vertices)
				{
					if (v != parentVertex)
					{
						Vertex originV = g.vertexCopyToOrigMap[v];

						if (qNodeCenters.Contains(originV))
							clusterQNodeCenters[clusterNode].Add(originV);

						if (vertexClusters.ContainsKey(originV))
							clusterVertexClusters[clusterNode][originV] = vertexClusters[originV];

						UnderlyingGraph.RemoveVertex(originV);
					}
				}

				// The cluster is detached before the gadget is built, so the gadget leaves added
				// next stay in the parent.
				clusterNode.Parent.Children.Remove(clusterNode);

				if (pqTree != null)
				{
					Queue<PQTree<Edge>.Node> q = new Queue<PQTree<Edge>.Node>();
					q.Enqueue(pqTree.Root);

					Vertex cluster_cVertex = UnderlyingGraph.AddVertex();
					vertexClusters[cluster_cVertex] = clusterNode;
					clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cluster_cVertex));

					Queue<Vertex> tempQ = new Queue<Vertex>();
					tempQ.Enqueue(cluster_cVertex);

					while (q.Count > 0)
					{
						PQTree<Edge>.Node node = q.Dequeue();
						Vertex parVertex = tempQ.Dequeue();

						if (node.Type == NodeType.PNode)
						{
							PQTree<Edge>.Node sib = node.ChildLink;
							do
							{
								if (sib.HasChildren())
								{
									q.Enqueue(sib);
									Vertex cVertex = UnderlyingGraph.AddVertex();
									clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cVertex));
									vertexClusters[cVertex] = clusterNode;
									tempQ.Enqueue(cVertex);
									UnderlyingGraph.AddEdge(parVertex, cVertex);
								}
								else
								{
									Edge cE = sib.Data;
									Edge oE = g.edgeCopyToOrigMap[pathPlanarComp.edgeCopyToOrigMap[cE]];
									Edge e = UnderlyingGraph.AddEdge(parVertex, vertexConn[oE]);
									// Records which PQ leaf each new gadget edge came from;
									// ExpandClusters relies on this to map face edges back to
									// leaves.
									leafEdgeMap[e] = cE;
								}

								sib = sib.NextPSibling;
							} while (sib != node.ChildLink);
						}
						else
							if (node.Type == NodeType.QNode)
							{
								PQTree<Edge>.Node parent = null;
								PQTree<Edge>.Node child = node.EndMostChildren[0];

								Vertex prev = parVertex;
								Vertex cVertex = UnderlyingGraph.AddVertex();
								qNodeCenters.Add(cVertex);
								clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cVertex));
								vertexClusters[cVertex] = clusterNode;
								UnderlyingGraph.AddEdge(cVertex, parVertex);

								do
								{
									Vertex newV = UnderlyingGraph.AddVertex();
									clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, newV));
									vertexClusters[newV] = clusterNode;

									UnderlyingGraph.AddEdge(cVertex, newV);
									UnderlyingGraph.AddEdge(prev, newV);

									if (child.HasChildren())
									{
										q.Enqueue(child);
										Vertex cluster_newV = UnderlyingGraph.AddVertex();
										clusterNode.Parent.Children.Add(new TreeNode<Vertex>(clusterNode.Parent, cluster_newV));
										vertexClusters[cluster_newV] = clusterNode;
										tempQ.Enqueue(cluster_newV);
										UnderlyingGraph.AddEdge(newV, cluster_newV);
									}
									else
									{
										Edge cE = child.Data;
										Edge oE = g.edgeCopyToOrigMap[pathPlanarComp.edgeCopyToOrigMap[cE]];
										Edge e = UnderlyingGraph.AddEdge(newV, vertexConn[oE]);
										leafEdgeMap[e] = cE;
									}

									prev = newV;

									PQTree<Edge>.Node op = child.siblingPair.GetOther(parent);
									parent = child;
									child = op;
								} while (child != null);

								UnderlyingGraph.AddEdge(prev, parVertex);
							}
					}
				}
			}
			else
			{
				// The root has no gadget, so every vertex still in the graph has its center flag
				// and cluster owner stored under the root.
				foreach (Vertex v in UnderlyingGraph.Vertices)
				{
					if (qNodeCenters.Contains(v))
						clusterQNodeCenters[clusterNode].Add(v);

					if (vertexClusters.ContainsKey(v))
						clusterVertexClusters[clusterNode][v] = vertexClusters[v];
				}
			}

			return true;
		}

		/// <summary>
		/// For each Q-node center, every pair of neighbouring spokes e and ne in its rotation meets
		/// rim vertices p and np, joined by rim edge onp. onp is moved to sit just before e around
		/// p and just after ne around np. For example, if p's rotation is [e, x, onp], onp is
		/// already cyclically before e, so nothing moves.
		/// </summary>
		private void ReorderQNodeEdges(Embedding embedding)
		{
			//reorder the clustered vertices clockwise
			foreach (Vertex v in UnderlyingGraph.Vertices)
			{
				if (qNodeCenters.Contains(v))
				{
					List<Edge> medges = embedding[v];

					for (int i = 0; i < medges.Count; i++)
					{
						Edge e = medges[i];
						Edge ne = medges[(i + 1) % medges.Count];

						Vertex p = e.GetOtherEnd(v);
						Vertex np = ne.GetOtherEnd(v);

						Edge onp = p.GetCommonEdge(np);
						List<Edge> pedges = embedding[p];
						int ionp = pedges.IndexOf(onp);
						int ie = pedges.IndexOf(e);

						//move the edge
						if ((ionp + 1) % pedges.Count != ie)
						{
							pedges.Remove(onp);
							ie = pedges.IndexOf(e);
							pedges.Insert(ie, onp);
						}

						List<Edge> npedges = embedding[np];
						ionp = npedges.IndexOf(onp);
						int ine = npedges.IndexOf(ne);

						//move the edge
						if ((ine + 1) % npedges.Count != ionp)
						{
							npedges.Remove(onp);
							ine = npedges.IndexOf(ne);
							// Taking the index modulo the count places onp at the front when ne is
							// last, which is still cyclically just after ne.
							npedges.Insert((ine + 1) % npedges.Count, onp);
						}
					}
				}
			}
		}

		/// <summary>
		/// The root's embedding is already in place, so each later pop restores one cluster: its
		/// vertices and inner edges are added back, and the face around its gadget is walked to get
		/// the crossing edges in cyclic order. That order is rotated to start the PQ leaf order,
		/// the path-planar block is embedded with it, the result is merged in, and the gadget
		/// vertices are removed.
		/// </summary>
		private void ExpandClusters(ClusteredEmbedding embedding)
		{
			// Reverses leafEdgeMap so that a PQ leaf edge finds the gadget edge made from it.
			Dictionary<Edge, Edge> copyOrigE = InvertEdgeMap(leafEdgeMap);

			TreeNode<Vertex> root = clusterStack.Pop();
			Graph g = clusterGraphs[root];

			ReorderQNodeEdges(embedding);

			while (clusterStack.Count > 0)
			{
				TreeNode<Vertex> cluster = clusterStack.Pop();
				Graph g1 = clusterGraphs[cluster];
				Graph pathPlanarComp = pathPlanarComponents[cluster];
				Set<Vertex> clustVertices = clusterQNodeCenters[cluster];
				Dictionary<Vertex, TreeNode<Vertex>> mapV = clusterVertexClusters[cluster];

				List<Vertex> parVertices = new List<Vertex>();

				//add vertices that connect to current exterior
				foreach (Vertex v in UnderlyingGraph.Vertices)
				{
					// Gadget vertices of the cluster now being expanded, found through
					// vertexClusters.
					if (vertexClusters.ContainsKey(v) && vertexClusters[v] == cluster)
						parVertices.Add(v);
				}

				cluster.Parent.Children.Add(cluster);

				foreach (Vertex v in g1.Vertices)
				{
					if (v != clusterParentVertices[cluster])
					{
						Vertex newV = g1.vertexCopyToOrigMap[v];
						UnderlyingGraph.Vertices.Add(newV);

						if (mapV.ContainsKey(v))
							mapV[newV] = mapV[v];

						if (clustVertices.Contains(v))
							qNodeCenters[newV] = clustVertices[v];
					}
				}

				// Each inner edge is met from both of its ends; the set makes sure it is added
				// only once.
				Set<Edge> pushedEdges = new Set<Edge>();

				//add edges
				foreach (Vertex v in g1.Vertices)
				{
					if (v != clusterParentVertices[cluster])
					{
						foreach (Edge e in v.Edges)
						{
							// Edges to the outside vertex are skipped; the crossing edges come
							// back through the embedding step below.
							if (e.GetOtherEnd(v) != clusterParentVertices[cluster])
							{
								if (!pushedEdges.Contains(e))
								{
									Edge newE = g1.edgeCopyToOrigMap[e];
									UnderlyingGraph.AddEdge(newE);
									pushedEdges.Add(e);
								}
							}
						}
					}
				}

				//search for current exterior edge
				Edge ea = null;
				Vertex parCons = null;

				// Finds a gadget edge that leads out of this cluster's gadget, to start the face
				// walk from.
				foreach (Vertex cVertex in parVertices)
				{
					foreach (Edge cEdge in cVertex.Edges)
					{
						Vertex oEdge = cEdge.GetOtherEnd(cVertex);

						if (!vertexClusters.ContainsKey(oEdge) || vertexClusters[oEdge] != cluster)
						{
							ea = cEdge;
							parCons = cVertex;
							break;
						}

						if (ea != null)
							break;
					}
				}

				// reconstruct the outer face of the new planar graph
				List<Edge> newFace = new List<Edge>();
				newFace.Add(ea);

				int currIndex = embedding[parCons].IndexOf(ea);
				Edge currEdge = null;

				while (currEdge != ea)
				{
					int nextCurrIndex = (currIndex + 1) % embedding[parCons].Count;
					currEdge = embedding[parCons][nextCurrIndex];
					Vertex nextPar = currEdge.GetOtherEnd(parCons);
					nextCurrIndex = embedding[nextPar].IndexOf(currEdge);

					if (!vertexClusters.ContainsKey(nextPar) || vertexClusters[nextPar] != cluster)
					{
						if (currEdge != ea)
							newFace.Add(currEdge);

						currIndex = (currIndex + 1) % embedding[parCons].Count;
					}
					else
					{
						currIndex = nextCurrIndex;
						parCons = nextPar;
					}
				}

				// adjust the edges of the pqtree's leaves in the new graph
				Dictionary<Vertex, List<Edge>> interFaces = null;
				List<Edge> pqLeaveEdges = new List<Edge>();

				if (pathPlanarOrders.ContainsKey(cluster))
				{
					BiconnectedOrder gp8 = pathPlanarOrders[cluster];
					List<Vertex> hz = gp8.hz;
					// Rotates the leaf list so that o comes first; for example [a, b, o, c] has
					// ioE 2, giving [o, c, a, b].
					Edge o = hz[0].GetCommonEdge(hz[hz.Count - 1]);

					foreach (Edge e in newFace)
						pqLeaveEdges.Add(leafEdgeMap[e]);

					int ioE = pqLeaveEdges.IndexOf(o);
					List<Edge> range = pqLeaveEdges.GetRange(ioE, pqLeaveEdges.Count - ioE);
					pqLeaveEdges.RemoveRange(ioE, pqLeaveEdges.Count - ioE);
					pqLeaveEdges.InsertRange(0, range);

					//adjust path-planar component
					gp8.ic = pqLeaveEdges;
					interFaces = pathPlanarComp.kw(gp8);
				}

				//add the path-planar embedding
				Embedding pqEmbedding = clusterEmbeddings[cluster];

				if (interFaces != null)
				{
					pqEmbedding.AddBlockEmbedding(pathPlanarComp, interFaces);
				}

				//adjust the rest of new edges
				foreach (Vertex v in pqEmbedding.Vertices)
				{
					Vertex newV = g1.vertexCopyToOrigMap[v];

					embedding.Add(newV);

					foreach (Edge e in pqEmbedding[v])
					{
						Edge origE = g1.edgeCopyToOrigMap[e];
						embedding[newV].Add(origE);

						if (pqLeaveEdges.Contains(e))
						{
							Vertex otherV = origE.GetOtherEnd(newV);
							int index = embedding[newV].IndexOf(copyOrigE[origE]);
							embedding[newV].Insert(index, origE);
							UnderlyingGraph.AddEdge(origE);
						}
					}
				}

				// The gadget has been replaced by the real vertices, so its vertices leave both
				// the embedding and the graph.
				foreach (Vertex v in parVertices)
				{
					embedding.Remove(v);
					UnderlyingGraph.RemoveVertex(v);
				}

				foreach (Edge e in newFace)
				{
					embedding[cluster].Add(g1.edgeCopyToOrigMap[e]);
				}

				// Runs again after each expansion because the new rotations can break the rim
				// order around the remaining Q-node centers.
				ReorderQNodeEdges(embedding);
			}
		}

		/// <summary>
		/// Swaps keys and values; if two keys share a value, the one enumerated last wins.
		/// </summary>
		private Dictionary<Edge, Edge> InvertEdgeMap(Dictionary<Edge, Edge> inputMap)
		{
			Dictionary<Edge, Edge> outputMap = new Dictionary<Edge, Edge>();

			foreach (KeyValuePair<Edge, Edge> pair in inputMap)
				outputMap[pair.Value] = pair.Key;

			return outputMap;
		}
	}
}
