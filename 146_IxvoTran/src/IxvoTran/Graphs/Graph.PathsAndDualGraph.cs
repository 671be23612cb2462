namespace IxvoTran.Graphs
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Layout;

    /// <summary>
    /// A class representing a graph.
    /// </summary>
    public partial class Graph
    {
        #region Graph Planarization methods

        /// <summary>
        /// Makes a planarized graph version of the current graph by adding dummy artificial nodes.
        /// Note that Edges in the returned graph may have different weight since they correspond to the
        /// original edges. Use edgeToDummyEdgesMap to map Edges in planarized graph to edges in the original.
        /// </summary>
        /// <param name="edgeToDummyEdgesMap">If present maps each edge in the planarized graph either to an edge with weigth corresponding to the one of the original edge or to a chain of dummy edges</param>
        /// <param name="crossingConstrainedEdges">Edges whose crossing is penalized. If present, the weights of all edges are reset.</param>
        /// <returns>A planarized graph version</returns>
        public Graph Planarize(Dictionary<Edge, List<Edge>> edgeToDummyEdgesMap, IEnumerable<Edge> crossingConstrainedEdges )
        {
            // Maps each edge in the planarized graph ot a BinaryTree
            // that stores its history of division to dummy edges.
            Dictionary<Edge, BinaryTree<Edge>.Node> edgeCopyToNodeMap = new Dictionary<Edge, BinaryTree<Edge>.Node>();

            // Only when constraints are given are the weights of this graph's own edges
            // overwritten; the caller's weights are lost after this call.
            if (crossingConstrainedEdges != null)
            {
                // Reset all edges to unit weight first so that the penalty set below is the only
                // thing that differs.
                foreach (var e in edges)
                {
                    e.Weight = 1;
                }
                foreach (var e in crossingConstrainedEdges)
                {
                    // Penalize every crossing-constrained edge above all plain edges combined:
                    // with n edges each other edge weighs 1, so one penalized edge (n*1000) costs
                    // more than crossing all the others. Example: 20 edges give each constrained
                    // edge a weight of 20000.
                    e.Weight = edges.Count*1000;
                }
            }                                                                                                 

            // Maps each edge in the planarized graph to a BinaryTree
            // that stores its history of division to dummy edges.
            Dictionary<Edge, BinaryTree<Edge>> binaryTrees = new Dictionary<Edge, BinaryTree<Edge>>();

            // Editable edges set.
            Set<Edge> editableEdges = new Set<Edge>();
            
            // Make a maximal planar subgraph of the input graph.
            Graph planGraph = FindPlanarSubgraph( editableEdges, crossingConstrainedEdges);

            // The input graph is already planar.
            if (editableEdges.Count == 0)
            {
                // No edge was left out of the planar subgraph, so no crossing points, tree
                // bookkeeping or map entries are needed; edgeToDummyEdgesMap is left untouched.
                return planGraph;
            }

            // Get the dual graph of the planar subgraph.
            DualGraph pdual = planGraph.GetDualGraph(true);                

            // For each not added edge to the maximal planar subgraph.
            foreach (Edge e in editableEdges )
            {      
                // Get the two end vertices of the edge.
                Vertex from = planGraph.vertexOrigToCopyMap[e.Origin];
                // Edges not in the planar subgraph are still edges of this graph, so their ends
                // are looked up through the vertex copy map to reach the copies in planGraph.
                Vertex to = planGraph.vertexOrigToCopyMap[e.Destination];
        
                // Get the faces that are incident to each vertex.
                List<Face> fromf = pdual.GetIncidentFaces( from );
                List<Face> tof = pdual.GetIncidentFaces( to );
        
                // Find all the vertices in the faces that are incident to each vertex.
                Set<Vertex> fromv = pdual.GetFaceVertices( fromf );
                // Every vertex of every face touching an end vertex is a possible start or end in
                // the dual, so the path may begin at any face around 'from' and end at any face
                // around 'to'.
                Set<Vertex> tov = pdual.GetFaceVertices( tof);        

                // dummyEdges holds the crossed planar edges, addedEdges the new pieces of the
                // routed edge, and vertices the chain from 'from' through each crossing point to
                // 'to'. There is always one more vertex than crossed edge, and one more added edge
                // than crossed edge.
                List<Edge> dummyEdges = new List<Edge>();
                List<Edge> addedEdges = new List<Edge>();
                List<Vertex> vertices = new List<Vertex>();
                vertices.Add( from );

                // Find the shortest path in the dual graph between the two faces.
                List<Vertex> fpath = crossingConstrainedEdges == null ? pdual.FindShortestPath( fromv, tov ) : pdual.FindShortestWeightedPath(fromv, tov);

                // For each vertex in this shortest path.
                for (int i = 0; i < fpath.Count - 1; i++)            
                {
                    // Get the two faces of this vertex in the shortest path.
                    Face f1 = pdual.vertexToFace[fpath[i]];
                    Face f2 = pdual.vertexToFace[fpath[i + 1]];
        
                    // Get the common edge of these two faces.
                    Edge commonEdge = crossingConstrainedEdges == null ? pdual.GetCommonEdge( f1, f2 ) : pdual.GetCommonEdgeMinWeight( f1, f2);        
                    // Record the crossed edge in path order, so that dummyEdges[i] is split by
                    // vertices[i + 1] below.
                    dummyEdges.Add( commonEdge );

                    // Check if this edge was the result of a previous crossing deletion.
                    BinaryTree<Edge>.Node nodeOfCrossed = null;

                    // A planar edge may already be a piece of an earlier split. Its tree node is
                    // then reused so that the new split becomes a deeper level of the same tree.
                    if (edgeCopyToNodeMap.ContainsKey(commonEdge))
                    {
                        // Yes -> obtain the binary tree node.
                        nodeOfCrossed = edgeCopyToNodeMap[commonEdge];
                    }                
                    else
                    {
                        // No, it is a fresh edge. Create a binary tree for it and add to dictionaries.
                        BinaryTree<Edge> bt = new BinaryTree<Edge>( commonEdge );
                    
                        // Every fresh crossed edge gets a tree, so the children of its root can be
                        // recorded when it is subdivided below.
                        edgeCopyToNodeMap[ commonEdge ] = nodeOfCrossed = bt.Root;                        
                      
                        // Count only 'real' tree sides.
                        if (!commonEdge.isFlagged)
                        {
                            // Flagged edges are pieces created by this method, not original edges,
                            // so they get no binaryTrees entry; the final mapping would otherwise
                            // treat them as originals.
                            binaryTrees.Add(commonEdge, bt);
                        }
                    }   

                    // Create a dummy vertex.
                    Vertex dummyVertex = planGraph.SubdivideEdge( commonEdge );

                    // The crossing point becomes the next inner vertex of the chain for the edge
                    // being routed.
                    vertices.Add( dummyVertex );

                    // Check whether a tree node was found.
                    if (nodeOfCrossed != null)
                    {
                        // Subdivide the tree node creating two children.
                        nodeOfCrossed.AddChildren(dummyVertex.InEdges[0], dummyVertex.OutEdges[0]);
                    
                        // Store the references to the nodes.
                        edgeCopyToNodeMap[ dummyVertex.InEdges[0] ] = nodeOfCrossed.Left;
                        // SubdivideEdge gives the dummy vertex exactly one incoming and one
                        // outgoing edge, the pieces origin->dummy and dummy->dest. These become
                        // the left and right children, so tree leaves stay in order from origin to
                        // destination.
                        edgeCopyToNodeMap[ dummyVertex.OutEdges[0] ] = nodeOfCrossed.Right;                        
                    }
                }

                // Close the chain at the destination so that consecutive pairs give the edge
                // pieces.
                vertices.Add( to );

                for (int i = 0; i < vertices.Count - 1; i++)
                {
                    Edge n = planGraph.AddEdge( vertices[i], vertices[i + 1] );
                    n.isFlagged = true;
                    // Pieces are flagged as dummy edges so they are told apart from original edges
                    // later.
                    addedEdges.Add( n );
                }
        
                // Insert the new edge into the adjacency list of each face in its path.
                for (int i = 0; i < dummyEdges.Count; i++)
                {
                    Edge de = dummyEdges[i];
                    // vertices[0] is 'from', so the crossing vertex for dummyEdges[i] sits at
                    // index i + 1.
                    Vertex newv = vertices[i + 1];
        
                    // Update the dual's face boundaries so that each face on the path holds the
                    // new crossing vertex where the crossed edge used to be.
                    pdual.InsertVertexOnEdge( de, newv );                    
                }

                // Make the cross.
                for (int i = 0; i < addedEdges.Count; i++)
                {                    
                    // Insert the new edge to the proper face.
                    pdual.SplitFaceByEdge( pdual.vertexToFace[fpath[i]], addedEdges[i] );                 
                }

                // Store the new edge in the dummy edge map.
                if (edgeToDummyEdgesMap != null)
                {
                    // First store the piece chain for the routed edge. Pieces split later by other
                    // routed edges are expanded into their leaves in the pass below.
                    edgeToDummyEdgesMap[e] = addedEdges;
                }

                // Refresh indices of the dual graph vertices
                pdual.SetItemIndices();
            }        
        
            // Substitute dictionary entries if needed.
            if (edgeToDummyEdgesMap != null)
            {
                // First for the tree leaves.
                foreach (var pair in binaryTrees)
                {
                    // An original edge that was crossed maps to the leaves of its split tree,
                    // ordered from origin to destination.
                    edgeToDummyEdgesMap[planGraph.edgeCopyToOrigMap[pair.Key]] = pair.Value.GetLeaves();
                }
                //but maybe the tree leaf was also divided into lower-level nodes
                foreach (var e in editableEdges)
                {
                    // Copy the chain before clearing it, because the stored list is refilled in
                    // place.
                    List<Edge> chain = new List<Edge>(edgeToDummyEdgesMap[e]);
                    edgeToDummyEdgesMap[e].Clear();
                    foreach (Edge dummy in chain)
                    {
                        if (edgeCopyToNodeMap.ContainsKey(dummy))
                        {
                            // A piece crossed by a later routed edge was subdivided, so it is
                            // replaced by its current leaves.
                            edgeToDummyEdgesMap[e].AddRange(edgeCopyToNodeMap[dummy].GetLeaves());
                        }
                        else
                        {
                            // A piece that was never crossed afterwards is still an edge of
                            // planGraph and is kept as it is.
                            edgeToDummyEdgesMap[e].Add(dummy);
                        }
                    }
                }
            }

            return planGraph;
        }
        #endregion        
      
        #region Edge & vertex manipulation methods

        /// <summary>
        /// Deletes an edge from the graph.
        /// </summary>
        /// <param name="e">Edge to delete.</param>
        public void RemoveEdge(Edge e)
        {
            // Get the end vertices of the edge.
            Vertex origin = e.Origin;
            Vertex dest = e.Destination;

            // Remove the edge from the adjacency list of the origin vertex.
            bool rc = origin.Edges.Remove(e);
            // The return values are not checked, so removing an edge that is absent is silently a
            // no-op.
            rc = origin.OutEdges.Remove(e);

            // Remove the edge from the adjacency list of the destination vertex.
            rc = dest.Edges.Remove(e);
            rc = dest.InEdges.Remove(e);

            // Remove the edge from the edges array.
            rc = edges.Remove(e);
        }
      
        /// <summary>
        /// Deletes a vertex from this graph.
        /// </summary>
        /// <param name="v">Vertex to delete.</param>
        public void RemoveVertex(Vertex v)
        {
            // All the incident edges of this vertex must be deleted.
            List<Edge> inciEdges = new List<Edge>( v.Edges );
            // Iterate over a copy, because RemoveEdge changes v.Edges during the loop.
            foreach (Edge e in inciEdges)
            {
                RemoveEdge( e );
            }
        
            // Remove the vertex from the vertices array.
            bool rc = vertices.Remove( v );
        }
      
        /// <summary>
        /// Subdivides thespecified egde by adding a dummy vertex that is connected to both end vertices.       
        /// </summary>
        /// <param name="e">Edge to subdivide.</param>
        /// <returns>The dummy vertex that is created.</returns>
        internal Vertex SubdivideEdge(Edge e)
        {             
            // Get the end vertices of the edge.
            Vertex origin = e.Origin;
            Vertex dest = e.Destination;           

            // Delete the edge.                       
            RemoveEdge(e);

            // Create a dummy vertex.
            Vertex commonVertex = new Vertex();            
            // The new vertex is appended, so its index is the last position; this is set below
            // after the edges are added.
            vertices.Add( commonVertex );

            // Add the new edges and return it.
            Edge n = AddEdge(origin, commonVertex);
            // Both new pieces keep the direction origin -> dummy -> dest, so the dummy has exactly
            // one in edge and one out edge.
            n.isFlagged = true;

            Edge n2 = AddEdge(commonVertex, dest);
            n2.isFlagged = true;

            //index of the added vertex
            commonVertex.index = vertices.Count - 1;
            return commonVertex;
        }                
        #endregion
        #region Finding shortest path methods

        public List<Vertex> FindShortestPath(Vertex v1, Vertex v2)
        {
            List<Vertex> path = new List<Vertex>();
            
            bool[] visited = CreateBoolArray(vertices.Count);
            int[] previous = CreateFilledIntArray(vertices.Count, -1);

            // Indices must match list positions, because visited and previous are indexed by
            // vertex index.
            SetItemIndices();

            for (int i = 0; i < vertices.Count; i++)
            {
                if (visited[i])
                {
                    continue;
                }
                // A self-edge v1->v1 seeds the search, so previous[v1] becomes v1 itself; the
                // backtrack stops on that fixed point. The outer loop repeats the same search from
                // v1 for each unvisited vertex, and each success appends to path again.
                FindPathBfs(new Edge(v1, v1), v2, visited, previous, path);
            }

            // The backtrack collects vertices from destination to start, so they are reversed into
            // start-first order.
            path.Reverse();
            return path;
        }

        /// <summary>
        /// Attemps to find the shortest path between the specified two vertices using the BFS.
        /// The method is more general than FindShortestPath( v1, v2 ) since the destination can be
        /// any vertex of the specified set.
        /// </summary>
        /// <param name="v1">First vertex.</param>
        /// <param name="destSet">Set of destination vertices.</param>
        public List<Vertex> FindShortestPath(Vertex v1, Set<Vertex> destSet)
        {
            List<Vertex> path = new List<Vertex>();

            bool[] visited = CreateBoolArray(vertices.Count);
            int[] previous = CreateFilledIntArray(vertices.Count, -1);

            SetItemIndices();

            for (int i = 0; i < vertices.Count; i++)
            {
                if (visited[i])
                {
                    continue;
                }
                // The same seeding as the single-target overload: v1 is its own predecessor and
                // marks where the path ends.
                FindPathBfs(new Edge(v1, v1), destSet, visited, previous, path);
            }

            path.Reverse();
            return path;
        }

        /// <summary>
        /// Attemps to find the shortest path between any vertex of the origin set and any vertex
        /// of the destination set using the BFS.
        /// </summary>
        /// <param name="originSet">Set of origin vertices.</param>        
        /// <param name="destSet">Set of destination vertices.</param>
        public List<Vertex> FindShortestPath(Set<Vertex> originSet, Set<Vertex> destSet )
        {            
            List<Vertex> sp = null;

            foreach (Vertex v1 in originSet)
            {
                List<Vertex> p = FindShortestPath(v1, destSet);
                
                // Is there a minimum kept.
                if (sp == null || sp.Count == 0)
                {
                    sp = p;
                }

                // Keep the non-empty path with the fewest vertices; on a tie the earlier origin
                // wins. An empty originSet gives null.
                sp = p.Count > 0 && sp.Count > p.Count ? p : sp;
            }

            return sp;
        }

        /// <summary>
        /// BFS.
        /// </summary>
        /// <param name="v1">Tentative edge.</param>
        /// <param name="v2">Destination vertex.</param>
        private void FindPathBfs(Edge v1, Vertex v2, bool[] visited, int[] previous, List<Vertex> path)
        {
            Queue<Edge> queue = new Queue<Edge>();

            // Insert the start edge as the first element of the queue.
            queue.Enqueue( v1 );
            // Mark on enqueue rather than on dequeue, so a vertex is queued at most once and the
            // first route found to it is a shortest one.
            visited[v1.Destination.index] = true;

            while (queue.Count > 0)
            {
                // Remove the first edge in the queue.
                v1 = queue.Dequeue();

                // Get the start and end vertices of this edge.
                Vertex start = v1.Origin;
                Vertex end = v1.Destination;

                // Predecessors are written at dequeue time from the synthetic edge, which holds
                // the vertex it was reached from.
                previous[end.index] = start.index;

                // Check whether this is the vertex that we are looking for.
                if (end == v2)
                {
                    int j = end.index;
                    do 
                    {
                        path.Add( vertices[j] );
                        int i = previous[j];

                        // Only the start vertex is its own predecessor, so this ends the walk
                        // back.
                        if (j == i)
                        {
                            return;
                        }

                        j = i;
                    } while( true );
                }

                // Add the unvisited adjacent edges to the end of the queue.
                foreach (Edge e in v1.Destination.Edges)
                {
                    // Get the adjacent vertex.
                    Vertex adjacent = e.GetOtherEnd( end );

                    // Skip if the vertex has been visited.
                    if (visited[adjacent.index])
                    {
                        continue;
                    }

                    queue.Enqueue( new Edge( end, adjacent ) );
                    visited[adjacent.index] = true;
                }
            }
        }

        /// <summary>
        /// BFS.
        /// </summary>
        /// <param name="v1">Tentative edge.</param>
        /// <param name="destSet">Set of destination vertices.</param>
        private void FindPathBfs(Edge v1, Set<Vertex> destSet, bool[] visited, int[] previous, List<Vertex> path)
        {
            Queue<Edge> queue = new Queue<Edge>();

            // Insert the start edge as the first element of the queue.
            queue.Enqueue( v1 );
            visited[v1.Destination.index] = true;

            while (queue.Count > 0)
            {
                // Remove the first edge in the queue.
                v1 = queue.Dequeue();

                // Get the start and end vertices of this edge.
                Vertex start = v1.Origin;
                Vertex end = v1.Destination;

                previous[end.index] = start.index;

                // Check whether this is the vertex that we are looking for.
                if (destSet.Contains( end ))
                {
                    int j = end.index;
                    do 
                    {
                        path.Add( vertices[j] );
                        int i = previous[j];

                        if (j == i)
                        {
                            return;
                        }

                        j = i;
                    } while( true );
                }

                // Add the unvisited adjacent edges to the end of the queue.
                foreach (Edge e in v1.Destination.Edges)
                {
                    // Get the adjacent vertex.
                    Vertex adjacent = e.GetOtherEnd( end );

                    // Skip if the vertex has been visited.
                    if (visited[adjacent.index])
                    {
                        continue;
                    }

                    queue.Enqueue( new Edge( end, adjacent ) );
                    visited[adjacent.index] = true;
                }
            }
        }

        public List<Vertex> FindShortestWeightedPath( Set<Vertex> originSet, Set<Vertex> destSet)
        {
            List<Vertex> path = null;
            // Keep the origin whose nearest destination is cheapest; strict comparison keeps the
            // first one on ties, and null is returned if no weight beats MaxValue.
            double minWeight = double.MaxValue;

            foreach (Vertex v1 in originSet)
            {
              double weight;
              List<Vertex>  p = FindShortestWeightedPath(v1, destSet, out weight);

              if (weight < minWeight)
              {
                  path = p;
                  minWeight = weight;
              }
            }

            return path;
        }
        
        public List<Vertex> FindShortestWeightedPath(Vertex origin, Vertex destination, out double minWeigth)
        {
            Set<Vertex> destSet=new Set<Vertex>();
            destSet.Add(destination);
            return FindShortestWeightedPath(origin, destSet, out minWeigth);
        }

        /// <summary>
        /// Returns the shortest path between an origin node and the nearest node of a destination set.
        /// </summary>
        /// <param name="origin">Origin node.</param>
        /// <param name="destSet">Set of destination nodes.</param>
        /// <param name="minWeigth">Length of the shortest path</param>
        public List<Vertex> FindShortestWeightedPath(Vertex origin, Set<Vertex> destSet, out double minWeigth)
        {
            SetItemIndices();
            
            int vertexCount=vertices.Count;
            // sumWeights is shared with the heap, which reads its keys from this array, so every
            // key change must be followed by UpdateKey.
            double[] sumWeights=new double[vertexCount];
            Edge[] previous=new Edge[vertexCount];//elements = null

            for (int i = 0; i < vertexCount; i++)
            {
                sumWeights[i] = double.MaxValue;
            }
    
            // Inserting all vertices into a PriorityQueue making the source vertices key 0 and all others key max. 
            MinHeap pQueue = new MinHeap( vertexCount, sumWeights );
            
            // initialize the priority queue      
            for (int i = 0; i < vertexCount; ++i)
            {
              pQueue.InitializeEntry( i );
            }

            // The origin key is lowered after all entries are initialized at MaxValue, so the
            // origin is extracted first.
            sumWeights[origin.index] = 0;//The kay for the source node
            pQueue.UpdateKey(origin.index);

            while (!pQueue.IsEmpty())
            {
                // first node in PriorityQueue will be chosen (index or name doesn't matter).
                int ith_node = pQueue.EliminateMin();

                // An extracted vertex other than the origin with no predecessor was never reached;
                // every vertex left in the heap is unreachable too, so the search stops.
                if ((ith_node != origin.index) && (previous[ith_node] == null))
                {
                    break;
                }

                // corresponding head of the ith_node is found (bcoz first node is minimum).
                foreach (Edge adjEdge in vertices[ith_node].Edges)
                {
                    int adjv = adjEdge.GetOtherEnd(vertices[ith_node]).index; //selecting adjacent node of the extracted node.
                    // Edges are relaxed in both directions, so weights are treated as undirected;
                    // this needs non-negative weights to be correct.
                    double newSumWeight = sumWeights[ith_node] + adjEdge.Weight;
                    if (newSumWeight < sumWeights[adjv])
                    {
                        sumWeights[adjv] = newSumWeight;
                        pQueue.UpdateKey(adjv);
                        previous[adjv]=adjEdge;
                    }

                } //for each{}
            } // while{}

            // Pick the reachable destination with the smallest distance; strict comparison keeps
            // the earliest one on ties.
            minWeigth = double.MaxValue;
            Vertex dest = null;
            foreach (Vertex v in destSet)
            {
                if (sumWeights[v.index] < minWeigth)
                {
                    dest = v;
                    minWeigth = sumWeights[v.index];
                }
            }

            // Get the sequence of edges leading from the origin to destination
            List<Vertex> path = new List<Vertex>();

            path.Add(dest);
            do//follow the shortest path back
            {
                // The origin has no predecessor edge, so this walk requires that the chosen
                // destination is reached and is not the origin itself.
                dest = previous[dest.index].GetOtherEnd(dest);
                path.Add(dest);
            } while (dest != origin);

            path.Reverse();
            return path;
        }

        /// <summary>
        /// Finds path with minimum sum of edge costs between start and end, or a cycle with an average 
        /// edge cost less than 0. The implementation uses optimized Bellman-Ford algorithm [1]. 
        /// Should be used with relatively small graphs.
        /// 
        /// References:
        /// 1. Optimized version of the Bellman-Ford algorithm
        /// 2. Average cost and optimized length negative cycle detection
        /// </summary>
        /// <returns>Returns finite path with the minimum sum of edge costs or 
        /// circle with negative average cost. Empty circle indicates there is no negative cost.</returns>   
        public List<Vertex> MinWeightPathOrNegativeCycle(Vertex start, Vertex end)
        {
            List<Vertex> cycle = new List<Vertex>();
            //get the absolut value of the maximal cost for cycle calculation
            float maxCost = float.MinValue;
            foreach (Edge e in this.edges)
            {
                // The bound below needs the largest absolute weight. Example: weights {3, -5} give
                // maxCost 5.
                maxCost = Math.Max(maxCost, Math.Abs(e.Weight));
            }

            Dictionary<Vertex, float> costs = new Dictionary<Vertex, float>();
            Dictionary<Vertex, Vertex> prev = new Dictionary<Vertex, Vertex>();
            //init; find all infinities
            foreach (Vertex v in vertices)
            {
                // Every vertex needs an entry, because costs[v] is read for every out edge without
                // a check.
                costs[v] = Single.PositiveInfinity;
            }
            //set source to 0
            costs[start] = 0.0f;
            // prev[start] is null, so a cycle walk that passes through start before closing would
            // stop there.
            prev[start] = null;
            //list of nodes that are in the Queue
            Queue<Vertex> Q = new Queue<Vertex>();
            Q.Enqueue(start);
            while (Q.Count > 0)
            {
                Vertex u = Q.Dequeue();
                foreach (Edge e in u.OutEdges)
                {
                    Vertex v = e.Destination;
                    //if you find a shorter path to node v
                    if (costs[v] > costs[u] + e.Weight)
                    {
                        costs[v] = costs[u] + e.Weight;
                        prev[v] = u;
                        // This is a queue-based Bellman-Ford: a vertex is queued again only if it
                        // is not already waiting. The Contains check scans the queue in linear
                        // time.
                        if (!Q.Contains(v))
                        {
                            Q.Enqueue(v);
                        }
                        //if costs to certain node < (-1)*NumberOfVertices*MaxAbsolutCost then we have a negative cycle
                        //in this case we break the infinite loop and return the path followed it; the smallest negative cycle
                        if (costs[v] < -1 * vertices.Count * maxCost)
                        {
                            // Walk predecessors from v until returning to v. This assumes v lies
                            // on the cycle; the walk starts and ends at cycle[0].
                            do
                            {
                                cycle.Add(v);
                                v = prev[v];
                            } while (v != cycle[0]);
                            cycle.Reverse();
                            return cycle;
                        }
                    }
                }
            }

            //no negative cycle was found
            //if there is no path between the start and end nodes return null
            if (!prev.ContainsKey(end)) return null;
            //return the shortest path
            do
            {
                cycle.Add(end);
                end = prev[end];
            } while (end != start);
            // The walk stops before adding start, so it is appended here to complete the path.
            cycle.Add(start);
            cycle.Reverse();
            return cycle;
        }

        /// <summary>
        /// Get first minimum weight node.
        /// </summary>
        /// <param name="q">Input set of vertices.</param>
        /// <param name="distances">Dictionary for storing distances.</param>
        /// <returns>Vertex with minimum weight.</returns>
        private Vertex ExtractMinVertex(Set<Vertex> q, Dictionary<Vertex, float> distances)
        {
            float dist = Single.MaxValue;
            Vertex minWeighted = null;
            foreach (Vertex w in q)
            {
                // A vertex flagged with Mode.Alternate is taken at once, ahead of any distance.
                // The cast requires every vertex in q to carry that trait.
                if ((bool)w.Traits[Mode.Alternate])
                {
                    minWeighted = w;
                    break;
                }
                if (distances[w] < dist)
                {
                    dist = distances[w];
                    minWeighted = w;
                }
            }
            // The chosen vertex is removed from q. If q is empty or every distance is MaxValue or
            // more, minWeighted stays null.
            q.Remove(minWeighted);
            return minWeighted;
        }

        /// <summary>
        /// Finds path with minimum sum of edge costs between start and end, or a cycle with an average 
        /// edge cost less than 0. The implementation uses optimized Bellman-Ford algorithm [1]. 
        /// Should be used with relatively small graphs.
        /// 
        /// References:
        /// 1. Optimized version of the Bellman-Ford algorithm
        /// 2. Average cost and optimized length negative cycle detection
        /// </summary>
        /// <returns>Returns finite path with the minimum sum of edge costs or 
        /// circle with negative average cost. Empty list indicates there is no negative cost.</returns>
        public List<Edge> MinCostPathOrNegativeCycle(Vertex start, Vertex end)
        {
            List<Edge> cycle = new List<Edge>();
            Dictionary<Vertex, float> costs = new Dictionary<Vertex, float>();
            Dictionary<Vertex, Edge> prev = new Dictionary<Vertex, Edge>();
            //init
            foreach (Vertex v in vertices)
            {
                costs[v] = Single.PositiveInfinity;
                // Mode.Standard marks whether a vertex is in the queue, and Mode.Extended counts
                // how often it was dequeued. Both are reset here because they live on the vertices
                // and persist between calls.
                v.Traits[Mode.Standard] = false;
                v.Traits[Mode.Extended] = 0;
            }
            //find the maximum positive cost for cycle calculation
            int maxCost = int.MinValue;
            int cntNegCost = 0;
            //for non-dummy edges
            foreach (Edge e in edges)
            {
                // Dummy edges are left out of the bound; only original edges set maxCost and the
                // count of negative edges.
                if (!e.isFlagged)
                {
                    maxCost = Math.Max(maxCost, Math.Abs(e.Cost));
                    if (e.Cost < 0) cntNegCost++;
                }
            }
            //to avoid finding negative cycles that don't exist, we compare maxCost with
            //min(number of negative edges, number of vertices).
            int maxInQueues = Math.Min(cntNegCost, vertices.Count);
            //set source to 0
            costs[start] = 0.0f;
            prev[start] = null;
            //list of nodes that are in the Queue
            Queue<Vertex> Q = new Queue<Vertex>();
            Q.Enqueue(start);
            start.Traits[Mode.Standard] = true;
            while (Q.Count > 0)
            {
                Vertex u = Q.Dequeue();
                u.Traits[Mode.Standard] = false;
                //increment counter
                int tmp = (int)u.Traits[Mode.Extended] + 1;
                u.Traits[Mode.Extended] = tmp;
                // for each edge u
                foreach (Edge e in u.OutEdges)
                {
                    Vertex v = e.Destination;
                    //if you find a shorter path to node v
                    if (costs[v] > costs[u] + e.Cost)
                    {
                        costs[v] = costs[u] + e.Cost;
                        prev[v] = e;
                        if (!(bool)v.Traits[Mode.Standard])
                        {
                            Q.Enqueue(v);
                            v.Traits[Mode.Standard] = true;
                        }
                        //if costs to certain node < (-1)*NumberOfVertices*MaxAbsolutCost then we have a negative cycle
                        //in this case we break the infinite loop and return the path followed it;
                        if (tmp >= vertices.Count || costs[v] < -maxInQueues * maxCost)
                        {
                            Edge n;
                            int tmpInd;
                            do
                            {
                                n = prev[v];
                                // Record edges back along prev until an edge repeats; the repeat
                                // is the point where the walk closes the cycle.
                                tmpInd = cycle.IndexOf(n);
                                cycle.Add(n);
                                v = n.Origin;
                            } while (tmpInd <= -1);
                            //if this cycle is already found and added to the list 'cycle'
                            //then remove the front part that doesn't belong to this cylce (which means the first '-1' elemets
                            //from the list 'cycle', because in that part both elements are the same)
                            cycle.RemoveRange(0, tmpInd + 1);
                            cycle.Reverse();
                            return cycle;
                        }
                    }
                }
            }

            //no negative cycle was found
            //if there is no path between the start and end nodes return null
            if (!prev.ContainsKey(end)) return null;
            //return the shortest path
            do
            {
                cycle.Add(prev[end]);
                // Edges are directed; each step walks from a predecessor edge back to its origin
                // until start is reached.
                end = prev[end].Origin;
            } while (end != start);
            cycle.Reverse();
            return cycle;
        }
        #endregion

        #region Computation of dual graph
    
        /// <summary>
        /// Computes the dual graph of this graph.
        /// </summary>
        /// <param name="cacheIncidentFaces">Whether or not to cache a list of faces incident to a vertex.</param>
        /// <returns>DualGraph object.</returns>
        public DualGraph GetDualGraph(bool cacheIncidentFaces)
        {
            // Compute the embedding.
            Embedding embedding = this.GetPlanarEmbedding();

            // Create a new dual graph using the computed embedding.        
            return new DualGraph(this, embedding, cacheIncidentFaces);
        }
    
        /// <summary>
        /// The s and t vertices are passed straight through to the DualGraph constructor.
        /// </summary>
        public DualGraph GetDualGraph(Embedding embedding, Vertex s, Vertex t)
        {
            // Create a new dual graph using the computed embedding.        
            return new DualGraph(this, embedding, s, t);
        }
        #endregion

        #region Partially non-complete embedding methods
      
        /// <summary>
        /// Finds a topological sorting of a graph.
        /// </summary>
        /// <returns>A topological order of vertices or NULL if the graph is not acyclic.</returns>
        public int[] TopologicalSort()
        {
            SetItemIndices();

            dfsCounter = 0;
            sortCounter = 0;

            int[] before = CreateFilledIntArray(vertices.Count, -1);
            int[] order2 = CreateFilledIntArray(vertices.Count, -1);
            // searchOrder is an instance field shared with VisitForSort, so this method is not
            // reentrant.
            searchOrder = CreateFilledIntArray( vertices.Count, -1);
                
            for (int i = 0; i < vertices.Count; i++)            
            {
                if (searchOrder[i] == -1)
                {
                    // Start a DFS from each vertex not yet visited, so that disconnected parts are
                    // also ordered.
                    bool rc = VisitForSort(before, order2, i);

                    if (!rc)
                    {
                        return null;
                    }
                }
            }
               
            // DFS finish order lists sinks first, so reversing it puts every edge's origin before
            // its destination.
            Array.Reverse(order2);

            return order2;
        }
      
        /// <summary>
        /// Whether this graph is acyclic.
        /// </summary>
        /// <returns>True if this graph is acyclic.</returns>
        public bool IsAcyclic()
        {
            return !(TopologicalSort() == null);
        }
      
        /// <summary>
        /// Depth-first search.
        /// </summary>
        /// <returns>True if no cycle was found.</returns>
        private bool VisitForSort(int[] before, int[] order, int crt)
        {
            Vertex v = vertices[crt];

            searchOrder[crt] = dfsCounter++;

            foreach (Edge e in v.OutEdges)
            {
                int otherend = e.Destination.index;

                // Check for tree edge.
                if (searchOrder[otherend] == -1)
                {
                    // If edge is a tree edge, recursively search.
                    bool rcf = VisitForSort(before, order, otherend);

                    if (!rcf)
                    {
                        return false;
                    }
                    
                    continue;
                }
                
                // Check for back edge.
                if (before[otherend] == -1)
                {
                    return false;
                }
            }
                    
            // Record the vertex when it finishes, after all of its descendants.
            order[sortCounter] = crt;
            before[crt] = sortCounter++;

            return true;
        }
      
        /// <summary>
        /// Computes a weighted topological numbering of this graph.
        /// </summary>
        public float[] GetWeightedTopologicalNumbering()
        {
            return GetWeightedTopologicalNumbering(0.0f);
        }
            
        /// <summary>
        /// Computes a weighted topological numbering of this graph.
        /// </summary>
        /// <param name="minNumber">Value for unconstrained vertices.</param>
        public float[] GetWeightedTopologicalNumbering(float minNumber)
        {
            int[] tsort = TopologicalSort();

            return GetWeightedTopologicalNumbering(tsort, minNumber);
        }

        /// <summary>
        /// Computes a weighted topological numbering of this graph.
        /// </summary>
        /// <param name="tsort">Topological sort.</param>        
        public float[] GetWeightedTopologicalNumbering(int[] tsort, float minNumber)
        {
        // Check whether a topological sort exists.
        if (tsort == null) return null;
            
        // Vertices are processed in topological order, so each vertex's value is final before its
        // out edges push values forward. The result is the longest weighted path from minNumber.
        float[] wst = CreateFilledFloatArray(vertices.Count, minNumber);

        // Compute the weighted topological numbering.
        for (int i = 0; i < vertices.Count; i++)
        {  
          Vertex crt = vertices[tsort[i]];
      
          foreach (Edge e in crt.OutEdges)
          {           
            // Example: crt at 2 with an edge of weight 3 lifts a destination at 4 up to 5, and a
            // destination already at 6 stays unchanged.
            if (wst[crt.index] + e.Weight > wst[e.Destination.index])
            {
              wst[e.Destination.index] = wst[crt.index] + e.Weight;
            }
          }        
        }
                
        return wst;
        }
        
        /// <summary>
        /// Gets an optimal topological numbering of the graph.
        /// </summary>
        public int[] OptimalTopologicalNumbering()
        {
        int[] tsort = TopologicalSort();

        return OptimalTopologicalNumbering(tsort);
      }

      /// <summary>
      /// Computes an optimal topological numbering of the graph.
      /// </summary>
      /// <param name="tsort">Topological sort.</param>        
      public int[] OptimalTopologicalNumbering(int[] tsort)
      {
        // Check whether a topological sort exists.
        if (tsort == null) return null;
    
            int[] wst = CreateFilledIntArray(vertices.Count, 0);

        // Compute the optimal topological numbering.
        for ( int i = 0; i < vertices.Count; i++ )
        {
          Vertex crt = vertices[tsort[i]];
        
          foreach (Edge e in crt.OutEdges)
          {      
            // This is the longest path measured in edges: sources are numbered 0 and each edge
            // adds 1.
            if (wst[crt.index] + 1 > wst[e.Destination.index])
            {
              wst[e.Destination.index] = wst[crt.index] + 1;
            }
          }        
        }
            
        return wst;
        }
        #endregion                
    
        #region Graph splitting methods 
      
        /// <summary>
        /// Splits the vertices whose degree exceeds the specified maximum.
        /// </summary>
        /// <param name="maxDegree">Maximum allowed vertex degree.</param>
        /// <returns>A graph for each split vertex.</returns>
        public Dictionary<Vertex, Graph> SplitToMaxDegree(int maxDegree)
        {
            List<Vertex> splittable = new List<Vertex>();

            foreach (Vertex v in vertices)
            {
                // Collect candidates first, because splitting changes the vertex list that this
                // loop iterates over.
                if (v.Degree > maxDegree)
                {
                    splittable.Add(v);
                }
            }

            Dictionary<Vertex, Graph> connect = new Dictionary<Vertex, Graph>();

            foreach (Vertex v in splittable)
            {
                connect[v] = SplitToMaxDegree(v, maxDegree);
            }
            return connect;
        }

        /// <summary>
        /// Splits the vertices whose degree exceeds the specified maximum, using the specified embedding.
        /// </summary>
        /// <param name="maxDegree">Maximum allowed vertex degree.</param>
        /// <param name="embedding">Embedding of the graph.</param>
        /// <returns>A graph for each split vertex.</returns>
        public Dictionary<Vertex, Graph> SplitToMaxDegree(int maxDegree, Embedding embedding)
        {
            List<Vertex> splittable = new List<Vertex>();

            foreach (Vertex v in vertices)
            {
                if (v.Degree > maxDegree)
                {
                    splittable.Add(v);
                }
            }

            Dictionary<Vertex, Graph> connect = new Dictionary<Vertex, Graph>();

            // Degrees were checked before any split, so an earlier split that changes a later
            // vertex's degree is not rechecked.
            foreach (Vertex v in splittable)
            {
                connect[v] = SplitToMaxDegree(v, maxDegree, embedding);
            }
            return connect;
        }

        #endregion
    }
}
