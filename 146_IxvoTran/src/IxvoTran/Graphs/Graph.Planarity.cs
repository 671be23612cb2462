using System;
using System.Collections.Generic;
using Layout;
#if SILVERLIGHT_COMPLETE || SILVERLIGHTxWPF
using System.Windows;
using System.Windows.Controls;
#elif COCOA
using Foundation;
#elif GTK
using Gdk;
#elif WIN_UI
using System.Windows;
using System.Windows.Controls;
#elif WINDOWS_COMPLETE
using System.Windows;
using System.Windows.Controls;
#elif VISTA_COMPLETE
using System.Windows;
using System.Windows.Controls;
#elif WPF
using System.Windows;
using System.Windows.Controls;
#endif

namespace IxvoTran.Graphs
{
    public partial class Graph
    {
        /// <summary>
        /// Gets a Booth and Lueker embedding of the graph.
        /// </summary>
        /// <returns></returns>
        /// <example>
        /// <code><![CDATA[
        /// // Obtain pairs of crossing edges,
        /// // according to a planar embedding
        /// Graph graph = new Graph();
        /// //
        /// // Add several vertices and edges to the graph
        /// //
        /// Embedding embedding = graph.GetPlanarEmbedding();
        /// foreach ( Edge edge in graph.Edges )
        /// {
        ///		foreach ( Edge connected in edge.Origin.Edges )
        ///		{
        ///			IList<Edge> ordered = embedding[connected.Origin];
        ///			int indexOf = ordered.IndexOf(edge);
        ///			foreach ( Edge between in ordered )
        ///			{
        ///				if ( between != connected && between != edge )
        ///				{
        ///					if ( !connected.IsConnectedTo(between) &&
        ///						 !edge.IsConnectedTo(between) )
        ///						SomeList.Add({connected, edge});
        ///					
        ///				}
        ///				
        ///				if ( between == dummy )
        ///					break;
        ///			}
        ///		}
        /// }
        /// ]]></code></example>
        public Embedding GetPlanarEmbedding()
        {
            Embedding graphCircularOrder = new Embedding(this);
            var components = GetBiconnectedComponents(true);
            foreach (Graph blockComponent in components)
            {
                var blockCircularOrder
                    = blockComponent.GetRotationSystem(new BlockPlanarityInfo());
                graphCircularOrder.AddBlockEmbedding(blockComponent, blockCircularOrder);
            }

            return graphCircularOrder;
        }

        internal Dictionary<Vertex, List<Edge>> GetRotationSystem(BlockPlanarityInfo info)
        {
            var blockCircularOrder = new Dictionary<Vertex, List<Edge>>();
            if (vertices.Count > 2)
            {
                var lastVertex = EmbedWithPQTree(blockCircularOrder, info);
                if (lastVertex != null)
                    blockCircularOrder = ComputeRotationFrom(blockCircularOrder, lastVertex);
            }
            else
            {
                foreach (Vertex vertex in vertices)
                {
                    blockCircularOrder.Add(vertex, new List<Edge>());
                    foreach (Edge edge in vertex.Edges)
                        blockCircularOrder[vertex].Add(edge);
                }
            }

            return blockCircularOrder;
        }

        Vertex EmbedWithPQTree(Dictionary<Vertex, List<Edge>> result, BlockPlanarityInfo info)
        {
            SetItemIndices();
            var tree = new PQTree<Edge>();
            var nodesToVerticesMap = new Dictionary<PQTree<Edge>.Node, Vertex>();

            // leaves corresponding to edges
            var arenodes = new PQTree<Edge>.Node[edges.Count];
            foreach (Edge edge in edges)
                arenodes[edge.mark] = new PQTree<Edge>.Node(edge);

            // keep records for restoring PQ tree position after
            // each reduction
            var nodeHistory = new List<List<PQTree<Edge>.Node>>();
            nodeHistory.Add(new List<PQTree<Edge>.Node>());

            var symEdgesSequence = info.stNumbering;
            if (symEdgesSequence == null)
                symEdgesSequence = GetStNumbering();

            // insert the edges of v1 as they appear
            Vertex firstVertex = symEdgesSequence[0];
            foreach (Edge edge in firstVertex.Edges)
                tree.Root.AddChild(arenodes[edge.mark]);

            // insert edges from vk up to vn
            for (int k = 1; k < symEdgesSequence.Count; k++)
            {
                var span = new List<PQTree<Edge>.Node>();

                // collect pertinent edges
                Vertex v = symEdgesSequence[k];
                foreach (Edge e in v.Edges)
                    if (stNumbers[e.GetOtherEnd(v).index] < k)
                        span.Add(arenodes[e.mark]);

                // try to reduce the set of leaves corresponding to the set of edges
                // whose endpoints both have been considered already (have ST-number <= k)
                var F = tree.Reduction(span);
                if (F == null)
                    return null; // T is not planar, halt!

                var full = F.GetFullLeaves();
                nodeHistory.Add(full);

                // add future leaves, i.e. pertinent to future reduction 
                if (k < symEdgesSequence.Count - 1)
                {
                    span = new List<PQTree<Edge>.Node>();
                    foreach (Edge edge in v.Edges)
                        if (stNumbers[edge.GetOtherEnd(v).index] > k)
                            span.Add(arenodes[edge.mark]);

                    // add an artificial node with the future leaves as children
                    var futureNode = (span.Count == 1) ? span[0] : new PQTree<Edge>.Node();
                    if (span.Count > 1)
                        foreach (PQTree<Edge>.Node node in span)
                            futureNode.AddChild(node);

                    var F_parent = F.Parent;

                    if (F.Type == NodeType.QNode &&
                        (F.Label != NodeLabel.Full || F.PseudoRoot))
                    {
                        var fromFull = F.GetFullLeavesTo();
                        var toFull = F.GetFullLeavesFrom();

                        F.ReplaceFullChildrenWith(futureNode);

                        PQTree<Edge>.Node dirW = new PQTree<Edge>.Node(NodeType.DirectionIndicator, null);
                        nodesToVerticesMap[dirW] = v;
                        dirW.Parent = futureNode.Parent;
                        if (toFull != null)
                        {
                            toFull.ImmediateSiblings.Replace(futureNode, dirW);
                            dirW.ImmediateSiblings.Add(toFull);

                            futureNode.ImmediateSiblings.Replace(toFull, dirW);
                            dirW.ImmediateSiblings.Add(futureNode);

                            dirW.Direction = futureNode;
                        }
                        else if (fromFull != null)
                        {
                            fromFull.ImmediateSiblings.Replace(futureNode, dirW);
                            dirW.ImmediateSiblings.Add(fromFull);

                            futureNode.ImmediateSiblings.Replace(fromFull, dirW);
                            dirW.ImmediateSiblings.Add(futureNode);

                            dirW.Direction = fromFull;
                        }

                        if (!F.PseudoRoot)
                        {
                            if (F.TwoChildrenLeft())
                                F.Type = NodeType.PNode;
                            // Remove redundant QNode
                            else if (F.EndMostChildren.Count == 1)
                            {
                                if (F == tree.Root)
                                {
                                    futureNode.Parent = null;
                                    tree.Root = futureNode;
                                }
                                else
                                    F.Parent.ReplaceChild(F, futureNode);
                            }
                        }
                    }
                    else
                    {
                        if (F == tree.Root)
                            tree.Root = futureNode;
                        else
                            F.Parent.ReplaceChild(F, futureNode);
                    }

                    F.Reinit(false);

                    if (F_parent != null)
                        F_parent.Reinit(true);
                }
            }

            // process DirectionIndicator for constrained diagrams, if set
            var lastVertexOrder = info.constrainedDiagramLastVertexOrder;
            if (lastVertexOrder != null)
            {
                var lastLevel = symEdgesSequence.Count - 1;
                var currentOrder = new List<Edge>();

                foreach (PQTree<Edge>.Node lastNode in nodeHistory[lastLevel])
                    currentOrder.Add(lastNode.Data);

                var QNodes = new List<PQTree<Edge>.Node>();
                tree.Root.CollectNodesOfType(QNodes, NodeType.QNode);

                foreach (var QNode in QNodes)
                {
                    var edgeNodes = QNode.GetEndmostLeaves();

                    // compare the order of both endmost leaves with the desired order
                    var currentDirection = currentOrder.IndexOf(edgeNodes[0].Data) -
                                      currentOrder.IndexOf(edgeNodes[1].Data);
                    var desiredDirection = lastVertexOrder.IndexOf(edgeNodes[0].Data) -
                                      lastVertexOrder.IndexOf(edgeNodes[1].Data);
                    if (currentDirection * desiredDirection < 0)
                    {
                        var descendantDirectionNodes
                            = QNode.GetQNodeChildrenInOrder();
                        foreach (var dirNode in descendantDirectionNodes)
                            if (dirNode.Type == NodeType.DirectionIndicator)
                                dirNode.ReadInReverseDirection = !dirNode.ReadInReverseDirection;
                    }
                }
            }

            //---------------------------
            // Compute planar embedding:
            //---------------------------
            // Process PQ-tree snapshots in reverse order.
            for (int level = symEdgesSequence.Count - 1; level >= 0; level--)
            {
                var nodes = nodeHistory[level];

                for (int i = 0; i < nodes.Count; i++)
                {
                    var node = nodes[i];

                    // A direction indicator marked for reversal flips the
                    // leaf order recorded for the vertex it was created for.
                    if (node.Type == NodeType.DirectionIndicator)
                    {
                        if (node.ReadInReverseDirection)
                        {
                            Vertex vertex = nodesToVerticesMap[node];
                            int levelIndex = stNumbers[vertex.index];
                            var previousLevelNodes = nodeHistory[levelIndex];

                            // reverse the recorded level and flip the
                            // direction indicators it contains
                            var reversedPreviousLevelNodes = new List<PQTree<Edge>.Node>();
                            int k = previousLevelNodes.Count - 1;
                            while (k >= 0)
                            {
                                var previousLevelNode = previousLevelNodes[k];
                                if (previousLevelNode.Type == NodeType.DirectionIndicator)
                                    previousLevelNode.ReadInReverseDirection
                                      = !previousLevelNode.ReadInReverseDirection;

                                reversedPreviousLevelNodes.Add(previousLevelNode);

                                k--;
                            }

                            nodeHistory[levelIndex] = reversedPreviousLevelNodes;
                        }
                    }
                }
            }

            //----------------
            // Produce result:
            //----------------
            int index = 0;
            while (index < symEdgesSequence.Count)
            {
                var vertex = symEdgesSequence[index];
                var nodes = nodeHistory[index];

                var circularOrder = new List<Edge>();
                result[vertex] = circularOrder;

                foreach (PQTree<Edge>.Node node in nodes)
                    if (node.Type != NodeType.DirectionIndicator)
                        circularOrder.Add(node.Data);

                index++;
            }

            if (info.constrainedDiagramGenerateTree)
                info.constrainedDiagramReducedTree = tree;

            // return the last vertex so we can use it to determine
            // the complete circular order of edges around each node
            return symEdgesSequence[symEdgesSequence.Count - 1];
        }

        Dictionary<Vertex, List<Edge>> ComputeRotationFrom(Dictionary<Vertex, List<Edge>> systemOrder, Vertex start)
        {
            var result = new Dictionary<Vertex, List<Edge>>();
            foreach (var item in systemOrder)
                result[item.Key] = new List<Edge>(item.Value);

            var visited = CreateBoolArray(vertices.Count);
            for (int i = 0; i < vertices.Count; i++)
                visited[i] = false;

            CollectDfsRotation(systemOrder, result, start, visited);
            return result;
        }

        private void CollectDfsRotation(Dictionary<Vertex, List<Edge>> systemOrder, Dictionary<Vertex, List<Edge>> newOrder, 
            Vertex current, bool[] visited)

        {
            visited[current.index] = true;
            foreach (Edge outgoing in systemOrder[current])
            {
                Vertex other = outgoing.GetOtherEnd(current);
                newOrder[other].Insert(0, outgoing);
                if (!visited[other.index])
                    CollectDfsRotation(systemOrder, newOrder, other, visited);
            }
        }

		/// <summary>
		/// Finds the planar subgraph with the most edges
		/// using the edge insertion algorithm.
		/// </summary>
		/// <param name="edgesToDelete">An embedded set of all edges 
		/// in the original graph that aren't included in the subgraph.</param>
		/// <returns>The computed planar subgraph.</returns>
        public Graph FindPlanarSubgraph(Set<Edge> edgesToDelete,
            System.Collections.Generic.IEnumerable<Edge> crossingConstrainedEdges)
        {
            return FindPlanarSubgraphByBookEmbedding(edgesToDelete, crossingConstrainedEdges);
        }

        /// <summary>
        /// Simple algorithm to find the planar subgraph 
        /// with the most edges, using the edge insertion algorithm.
		/// 
		/// Note that this operation might return a subgraph not necessarily
		/// the largest one.
        /// </summary>
        /// <param name="edgesToDelete">Set to add all edges in the original graph that aren't included in the subgraph.</param>
        public Graph FindPlanarSubgraphBySimpleEdgeInsertion(Set<Edge> edgesToDelete)
        {
            return BuildPlanarSubgraph(edgesToDelete, null, null);
        }

        Graph BuildPlanarSubgraph(Set<Edge> edgesToDelete, Set<Edge> initialEdgesSet, 
			System.Collections.Generic.IEnumerable<Edge> crossingConstrainedEdges)
        {
            var graphCopy = new Graph();
            SetItemIndices();

            var orgToCopy = new Dictionary<Vertex, Vertex>();
            var copyToOrg = new Dictionary<Vertex, Vertex>();

            foreach (Vertex vertex in vertices)
            {
                Vertex copyVert = new Vertex();
                copyVert.debugId = vertex.debugId;
                orgToCopy[vertex] = copyVert;
                copyToOrg[copyVert] = vertex;

                graphCopy.Vertices.Add(copyVert);
            }

            var edgeOrigToCopy = new Dictionary<Edge, Edge>();
            var edgeCopyToOrig = new Dictionary<Edge, Edge>();

            graphCopy.vertexOrigToCopyMap = orgToCopy;
            graphCopy.vertexCopyToOrigMap = copyToOrg;
            graphCopy.edgeOrigToCopyMap = edgeOrigToCopy;
            graphCopy.edgeCopyToOrigMap = edgeCopyToOrig;

            if (initialEdgesSet != null)
            {
                foreach (Edge edge in initialEdgesSet)
                {
                    Edge copyEdge = graphCopy.AddEdge(orgToCopy[edge.Origin], orgToCopy[edge.Destination]);
                    copyEdge.debugId = edge.debugId;
                    copyEdge.Weight = edge.Weight;

                    edgeOrigToCopy[edge] = copyEdge;
                    edgeCopyToOrig[copyEdge] = edge;
                }

                if (initialEdgesSet.Count == edges.Count)
                    return graphCopy;
            }

            if (crossingConstrainedEdges != null)
			{
				bool hadInitialEdges = initialEdgesSet != null;
				if (initialEdgesSet == null)
					initialEdgesSet = new Set<Edge>();

                // add crossing-constrained edges obligatory for the final subgraph
                foreach (var crossingConstrained in crossingConstrainedEdges)
                {
					if (!initialEdgesSet.Contains(crossingConstrained))
					{
						Edge copyEdge = graphCopy.AddEdge(orgToCopy[crossingConstrained.Origin], 
							orgToCopy[crossingConstrained.Destination]);
						copyEdge.debugId = crossingConstrained.debugId;

						if (!graphCopy.IsPlanar())
						{
							if (hadInitialEdges)
							{
								edgesToDelete.Clear();
								return BuildPlanarSubgraph(edgesToDelete, null, crossingConstrainedEdges);
							}

							graphCopy.RemoveEdge(copyEdge);
							edgesToDelete.Add(crossingConstrained);
							initialEdgesSet.Add(crossingConstrained);
							continue;
						}

						initialEdgesSet.Add(crossingConstrained);
						copyEdge.Weight = crossingConstrained.Weight;

						edgeOrigToCopy[crossingConstrained] = copyEdge;
						edgeCopyToOrig[copyEdge] = crossingConstrained;
					}
                }
            }

            foreach (Edge edge in edges)
                if (initialEdgesSet == null || !initialEdgesSet.Contains(edge))
                {
					Edge copyEdge = graphCopy.AddEdge(orgToCopy[edge.Origin], orgToCopy[edge.Destination]);
					copyEdge.debugId = edge.debugId;

					if (!graphCopy.IsPlanar())
					{
						graphCopy.RemoveEdge(copyEdge);
						edgesToDelete.Add(edge);
						continue;
					}

					copyEdge.Weight = edge.Weight;

					edgeOrigToCopy[edge] = copyEdge;
					edgeCopyToOrig[copyEdge] = edge;
				}

            return graphCopy;
        }

		/// <summary>
		/// Computes a maximal planar subgraph using book embedding approach.
		/// </summary>
		/// <param name="edgesToDelete">Set to add all edges in the original graph that aren't included in the subgraph.</param>
		/// <returns>The computed planar subgraph.</returns>
		public Graph FindPlanarSubgraphByBookEmbedding(Set<Edge> edgesToDelete,
			System.Collections.Generic.IEnumerable<Edge> crossingConstrainedEdges)
		{
			// assign ST numbers to vertices
			SetItemIndices();
			var stNumbers = CreateFilledIntArray(vertices.Count, -1);

			Set<Vertex> unnumbered = new Set<Vertex>(vertices);

			Vertex nextVertex = null;
			for (int i = 0; i < vertices.Count; i++)
			{
				nextVertex = SelectNextVertex(nextVertex, unnumbered);
				stNumbers[nextVertex.index] = i;
				unnumbered.Remove(nextVertex);
			}
			
			var intervals = new List<Interval>();
			foreach (Edge edge in edges)
			{
				int org = stNumbers[edge.Origin.index];
				int dest = stNumbers[edge.Destination.index];
				intervals.Add(new Interval(Math.Min(org, dest), Math.Max(org, dest)));
			}

			var overlapGraph = new OverlapGraph(intervals);
			var vertexEdgeMap = new Dictionary<Vertex, Edge>();
			for (int i = 0; i < edges.Count; i++)
				vertexEdgeMap[overlapGraph.vertices[i]] = edges[i];

			var candidates = overlapGraph.MaxIndependentSet();
			var bookEmdContents = new Set<Edge>();
			foreach (Vertex node in candidates)
				bookEmdContents.Add(vertexEdgeMap[node]);

			foreach (Vertex node in candidates)
			{
				overlapGraph.Intervals.Remove(overlapGraph.VertexToInterval[node]);
				overlapGraph.RemoveVertex(node);
			}

			candidates = overlapGraph.MaxIndependentSet();
			foreach (Vertex node in candidates)
				bookEmdContents.Add(vertexEdgeMap[node]);

			return BuildPlanarSubgraph(edgesToDelete, bookEmdContents, crossingConstrainedEdges);
		}

		Vertex SelectNextVertex(Vertex start, Set<Vertex> unnumberedVertices)
		{
			if (start == null)
				return FindMinDegreeVertex(unnumberedVertices);

			Vertex candidate = null;
			int minDeg = Int32.MaxValue;
			foreach (Edge e in start.Edges)
			{
				Vertex node = e.GetOtherEnd(start);
				if (!unnumberedVertices.Contains(node))
					continue;
				int unnumNeighbCount = CountNeighborsIn(node, unnumberedVertices);
				if (unnumNeighbCount < minDeg)
				{
					minDeg = unnumNeighbCount;
					candidate = node;
				}
			}
			return candidate ?? FindMinDegreeVertex(unnumberedVertices);
		}

		Vertex FindMinDegreeVertex(Set<Vertex> unnumbered)
		{
			int minDeg = Int32.MaxValue;
			Vertex result = null;
			foreach (Vertex v in unnumbered)
				if (v.Degree < minDeg)
				{
					result = v;
					minDeg = v.Degree;
				}

			return result;
		}

		int CountNeighborsIn(Vertex vert, Set<Vertex> unnumbered)
		{
			int count = 0;
			foreach (Edge e in vert.Edges)
				if (unnumbered.Contains(e.GetOtherEnd(vert)))
					++count;
			return count;
		}

		/// <summary>
		/// Makes an embedding of a planar graph as if the specified vertices
		/// are on the same face of the layout.
		/// </summary>
		/// <param name="faceVertices">Collection of pointers to vertices
		/// that should be repositionable.</param>
		/// <returns>Circular order of edges around vertices, which yields a specified planar embedding of a graph.</returns>
		/// <example>
		/// <para>If the circular order returned is [[v,c,d],[v,c,f],[a,b,c],[d,c,f]],
		/// the faces of the graph are {a,b,c},{d,c,f},{a,b,c,d,v},{a,d,f,v} and {c,v,f}.</para>
		/// <img src="platform/graphs/embedruns.gif"/>
		/// </example>
        public Embedding EmbedOnSameFace(IList<Vertex> faceVertices)
        {
			if (faceVertices.Count < 2)
				return GetPlanarEmbedding();

			// connect the vertices to one artificial vertex
			Vertex artificial = AddVertex();
			List<Edge> artificialEdges = new List<Edge>();
			foreach (Vertex vertex in faceVertices)
			{
				Edge edge = AddEdge(artificial, vertex);
				artificialEdges.Add(edge);
			}

			// planarize the graph with the artificial edges as constrained edges
			Graph planarized = Planarize(null, artificialEdges);
			planarized.CreateReverseMaps();
            Embedding embedding = planarized.GetPlanarEmbedding();

			RemoveVertex(artificial);
			Vertex artificialInPlarized = planarized.vertexOrigToCopyMap[artificial];
			embedding.Remove(artificialInPlarized);

			return new Embedding(embedding, planarized.vertexCopyToOrigMap, planarized.edgeCopyToOrigMap);
        }

		/// <summary>
		/// Generates a new graph that contains all vertices of the current one 
		/// plus additional hook-up ones to planarize edge crossings.
		/// </summary>
		/// <param name="edgeToDummyEdgesMap">An optional dictionary to fill with replaced edges;
		/// it maps edges of the original graph to lists of edges that cover it in the planarized graph.</param>
		/// <returns>The planarized graph.</returns>
		/// <example>
		/// <para>In order to obtain visual representation for the replaced edges
		/// you can modify overrides this method like this:</para>
		/// <code><![CDATA[
		/// var edgeToDummyEdgesMap = new Dictionary<Edge, List<Edge>>();
		/// var result = base.Planarize(edgeToDummyEdgesMap);
		/// int id = 0;
		/// foreach (var entry in edgeToDummyEdgesMap)
		/// {
		///		uint previousId = entry.Key.SourceId;
		///		foreach (var dummy in entry.Value)
		///		{
		///			dummy.Origin = result.FindVertexById(previousId);
		///			dummy.Destination = result.FindVertexById((uint)(9000000+id));
		///			previousId = (uint)(9000000+id++);
		///		}
		/// 
		///		entry.Value.Last().Destination = result.FindVertexById(entry.Key.TargetId);
		/// }]]></code>
		/// <para>Note that the vertices that hooked up an edge crossing
		/// can be found like this:</para>
		/// <code><![CDATA[
		/// foreach (var entry in edgeToDummyEdgesMap)
		/// {
		///		foreach (var edge in entry.Value)
		///		{
		///			if (edge.Origin.Edges.Count == 2 && edge.Origin.Edges[1] == edge)
		///				this.AddVertex(edge.Origin, edgeLayouts);
		///			else if (edge.Destination.Edges.Count == 2 && edge.Destination.Edges[0] == edge)
		///				this.AddVertex(edge.Destination, edgeLayouts);
		///		}
		/// }]]></code>
		/// </example>
		public Graph Planarize(Dictionary<Edge, List<Edge>> edgeToDummyEdgesMap)
		{
            return Planarize(edgeToDummyEdgesMap, null);
		}
    }
}
