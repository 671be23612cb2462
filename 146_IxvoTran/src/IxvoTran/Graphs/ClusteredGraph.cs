using System;
using System.Collections.Generic;
using Layout;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Represents a clustered graph.
    /// </summary>
	/// <remarks>
	/// A clustered graph is a pair CG = ( G, T ), where G is the underlying graph
	/// ( which may be arbitrary ) and T is a rooted Tree, called the inclusion 
	/// hierarchy. C - nodes ( leaves in T ) correspond bijectively to vertices in G, 
	/// whereas internal nodes represent clusters of vertices. The root node of T 
	/// represents the cluster of the entire vertex set. The parent - child relation 
	/// in T reflects the way clusters are included in larger clusters: A cluster is 
	/// included in its parent's cluster and the entire vertex set is a superset 
	/// ( ancestor ) of all clusters. The clustered graphs studied here resemble 
	/// flat clusters systems:
	///    1. Each children of a cluster's node represents a disjoint cluster. 
	///    2. The intersection of any two clusters is either empty or one of them 
	///       is included in the other. 
	/// In particular, no two clusters on the same level of T overlap.
	/// </remarks>
	public class ClusteredGraph
    {
        /// <summary>
        /// Graph that both planarity passes mutate in place: cluster vertices are removed and
        /// replaced by inserted vertices and edges, so after a test it no longer equals the graph
        /// passed in.
        /// </summary>
        internal Graph UnderlyingGraph;
        /// <summary>
        /// Leaves carry the vertices in Data and have Children == null; internal nodes are
        /// clusters. The parent links are used to detach and re-attach clusters during the tests.
        /// </summary>
        private TreeNode<Vertex> inclusionTree;

        // These dictionaries are needed for the clustered planarity tests

        // Stack that contains a post-order of the clusters
        private Stack<TreeNode<Vertex>> treeNodeStack;

        // Maps each copied tree node to its original tree node
        private Dictionary<TreeNode<Vertex>, TreeNode<Vertex>> treeToBlock;

        // Maps each tree cluster node to the artificial vertex added to its induced subgraph
        private Dictionary<TreeNode<Vertex>, Vertex> clusterVertex;

        // Maps each tree cluster node to the planarity data of its block that contains the artificial vertex
        private Dictionary<TreeNode<Vertex>, BlockPlanarityInfo> clusterTrees;

        // Maps each tree cluster node to its embeddded biconnected component
        private Dictionary<TreeNode<Vertex>, Graph> clusterComponents;

        // Maps embedded edges to their original edges
        private Dictionary<Edge, Edge> origEdges;

        // Maps each tree cluster node to its embedding
        private Dictionary<TreeNode<Vertex>, Embedding> embeddings;

        // Maps each tree cluster node to its induced subgraph
        private Dictionary<TreeNode<Vertex>, Graph> clusterGraph;

        // Stores the vertices added during the planarity test, which is not wanted in the resulting embedding
        private Set<Vertex> insertedVertices;

        // Maps a tree cluster node to the vertices added in the embedding ordering from its child clusters
        private Dictionary<TreeNode<Vertex>, Set<Vertex>> insertedVerticesMap;

        // Maps a copy of an inserted vertex to its tree cluster node
        private Dictionary<Vertex, TreeNode<Vertex>> insertedVertexClusterMap;

        // Maps a tree cluster node to a dictionary, which maps cluster vertices that are not in this cluster to 
        // their respective child clusters of this node
        private Dictionary<TreeNode<Vertex>, Dictionary<Vertex, TreeNode<Vertex>>> vertexChildClusterMap;

        /// <summary>
        /// Both arguments are kept by reference, so IsPlanar modifies the caller's graph and tree.
        /// </summary>
        public ClusteredGraph( Graph underlyingGraph, TreeNode<Vertex> inclusionTree )
        {
            this.UnderlyingGraph = underlyingGraph;
            this.inclusionTree = inclusionTree;
        }

        /// <summary>
        /// Deep copy used by GetPlanarEmbedding, so that embedding work changes the copy rather
        /// than the prototype. CreateReverseMaps must run before CopyTree because CopyTree reads
        /// vertexOrigToCopyMap to remap the leaves.
        /// </summary>
        public ClusteredGraph( ClusteredGraph prototype )
        {
            UnderlyingGraph = new Graph( prototype.UnderlyingGraph, true );
            UnderlyingGraph.CreateReverseMaps( );

            // Maps the tree nodes of the copy to the ones in the original graph
            treeToBlock = new Dictionary<TreeNode<Vertex>, TreeNode<Vertex>>( );

            // The copied root has no parent, which the tests read as the root cluster that gets no
            // artificial vertex.
            inclusionTree = new TreeNode<Vertex>( null );
            CopyTree( inclusionTree, prototype.inclusionTree );
        }

        /// <summary>
        /// Copies the subtree below origNode into newNode. Only internal nodes are recorded in
        /// treeToBlock; leaves get their Data remapped into the copied graph instead.
        /// </summary>
        private void CopyTree( TreeNode<Vertex> newNode, TreeNode<Vertex> origNode )
        {
            newNode.debugId = origNode.debugId;
            if ( origNode.Children != null )
            {
                // Map the new nodes to the original ones, so that for each copy node,
                // the original node can be retrieved later and thus its children and data
                treeToBlock[ newNode ] = origNode;

                foreach ( TreeNode<Vertex> origChild in origNode.Children )
                {
                    // The constructor is assumed to leave Children ready to Add to, so a leaf must
                    // be marked by clearing Children explicitly.
                    TreeNode<Vertex> newChild = new TreeNode<Vertex>( newNode );

                    // If there is an actual container node, copy it as well, otherwise newNode.Children will 
                    // be a leaf as well
                    if ( origChild.Children == null )
                        newChild.Children = null;

                    // Order of children is kept, so both trees enumerate clusters in the same
                    // sequence.
                    newNode.Children.Add( newChild );

                    CopyTree( newChild, origChild );
                }
            }
            else
            {
                // If it is a leaf, map it to one in the new graph
                newNode.Data = UnderlyingGraph.vertexOrigToCopyMap[ origNode.Data ];
            }
        }

        /// <summary>
        /// Collects the leaf vertices of every cluster below the given node. For a leaf node the
        /// result holds just its own vertex.
        /// </summary>
        public Set<Vertex> GetClusterVertices( TreeNode<Vertex> cluster )
        {
            Set<Vertex> vertices = new Set<Vertex>( );
            Vertices( cluster, vertices );

            return vertices;
        }

        /// <summary>
        /// Depth-first accumulation into the shared set; a vertex reached twice is stored once.
        /// </summary>
        private void Vertices( TreeNode<Vertex> cluster, Set<Vertex> vertices )
        {
            if ( cluster.Children != null )
            {
                foreach ( TreeNode<Vertex> child in cluster.Children )
                {
                    Vertices( child, vertices );
                }
            }
            else
            {
                vertices.Add( cluster.Data );
            }
        }

        /// <summary>
        /// Lists the internal nodes in pre-order, root first; leaves are never included.
        /// </summary>
        public List<TreeNode<Vertex>> GetClusters( )
        {
            List<TreeNode<Vertex>> clusters = new List<TreeNode<Vertex>>( );
            GetClusters( inclusionTree, clusters );

            return clusters;
        }

        /// <summary>
        /// A node counts as a cluster only if it has Children; a leaf passed in adds nothing.
        /// </summary>
        public void GetClusters( TreeNode<Vertex> parentCluster, List<TreeNode<Vertex>> list )
        {
            if ( parentCluster.Children != null )
            {
                list.Add( parentCluster );
                foreach ( var child in parentCluster.Children )
					GetClusters( child, list );
            }
        }

        /// <summary>
        /// Both overloads build a copy graph over the given vertices with the third argument set to
        /// true; the copy keeps maps back to UnderlyingGraph.
        /// </summary>
        public Graph GetInducedSubgraph( TreeNode<Vertex> cluster )
        {
            return new Graph( UnderlyingGraph, GetClusterVertices( cluster ).Keys, true );
        }

        public Graph GetInducedSubgraph( Set<Vertex> clusterVertices )
        {
            return new Graph( UnderlyingGraph, clusterVertices.Keys, true );
        }

        /// <summary>
        /// Determines whether the underlying graph is planar.
        /// </summary>
        /// <returns>True if underlying graph is planar, false otherwise.</returns>
        public bool IsPlanar( )
        {
            // Cheap rejection first: a clustered graph can only be c-planar if its underlying
            // graph is planar.
            if ( !this.UnderlyingGraph.IsPlanar( ) )
                return false;

            // The recursion rewrites UnderlyingGraph and the inclusion tree as it goes, so this
            // call must come after the plain planarity test above.
            return CheckPlanarityAndInclusion( this.inclusionTree );
        }

        /// <summary>
        /// Recursively checks each cluster for planarity.
        /// </summary>
        /// <param name="parentCluster">A cluster.</param>
        /// <returns>True if both the induced subgraph is planar and 
        /// the underlying graph is inclusion-planar, false otherwise.</returns>
        private bool CheckPlanarityAndInclusion( TreeNode<Vertex> parentCluster )
        {
            // Leaves stand for single vertices and always pass.
            if ( parentCluster.Children == null )
                return true;

            // Copy of the child list because the recursion removes and adds children of this node
            // while it is being iterated.
            var childClusters = new List<TreeNode<Vertex>>( parentCluster.Children );

            foreach ( TreeNode<Vertex> child in childClusters )
            {
                // Recursively check each child cluster
                if ( !CheckPlanarityAndInclusion( child ) )
                    return false;
            }

            // Determine the induced graph
            Set<Vertex> clusterVertices = GetClusterVertices( parentCluster );
            // Built after the children were processed, so it already contains the vertices that
            // replaced each child cluster.
            Graph gIndc = GetInducedSubgraph( clusterVertices );
            // Reverse maps are needed below to turn original vertices into their copies inside
            // gIndc.
            gIndc.CreateReverseMaps( );

            // If this cluster is a child cluster, insert a dummy vertex that is connected
            // to each vertex of the cluster in order to make the induced subgraph biconnected
            Vertex artifical = null;

            // Maps the artificially added cluster edges to their correct unconnected endings in the
            // original graph
            Dictionary<Edge, Vertex> unconnectedEndVertices = new Dictionary<Edge, Vertex>( );

            // The root cluster has no outside, so it gets no artificial vertex and is not replaced
            // in a parent.
            if ( parentCluster.Parent != null )
            {
                // One new vertex stands for everything outside the cluster; every edge that leaves
                // the cluster is redirected to it.
                artifical = new Vertex( );
                gIndc.Vertices.Add( artifical );

                foreach ( Vertex v in clusterVertices )
                {
                    // Iterate over every adjacent edge of the cluster vertices.
                    // All those that are incident to a vertex outside the cluster are w.l.o.g.
                    // connected to the artificial vertex first to prevent a destructive merging of
                    // the first biconnected component
                    foreach ( Edge e in v.Edges )
                    {
                        // The edge is adjacent to v from either direction
                        if ( clusterVertices.Contains( e.Origin ) && !clusterVertices.Contains( e.Destination ) )
                        {
                            // Edge that leaves the cluster through its origin. The new edge is
                            // mapped to the original one, and the outside endpoint is remembered
                            // so that it can be reconnected later.
                            Edge newEdge = gIndc.AddEdge( gIndc.vertexOrigToCopyMap[ e.Origin ], artifical );
                            gIndc.edgeCopyToOrigMap[ newEdge ] = e;

                            unconnectedEndVertices[ e ] = e.Destination;
                        }
                        else if ( !clusterVertices.Contains( e.Origin ) && clusterVertices.Contains( e.Destination ) )
                        {
                            // Mirror case for an edge that enters the cluster through its
                            // destination. An edge with both ends inside or both outside matches
                            // neither branch.
                            Edge newEdge = gIndc.AddEdge( artifical, gIndc.vertexOrigToCopyMap[ e.Destination ] );
                            gIndc.edgeCopyToOrigMap[ newEdge ] = e;

                            unconnectedEndVertices[ e ] = e.Origin;
                        }
                    }
                }
            }

            // Decompose the induced graph into biconnected components and test them for inclusion-planarity
            Graph[] blocks = gIndc.GetBiconnectedComponents( true );

            // Stays null when no block contains the artificial vertex, for example at the root or
            // when no edge leaves the cluster.
            PQTree<Edge> ipqTreeC0 = null;
            Graph blockC0 = null;

            foreach ( Graph block in blocks )
            {
                // Only one block can contain the artificial vertex, and only that block is tested
                // with an st-numbering that starts at it.
                bool containsArtifical = artifical != null && block.vertexCopyToOrigMap.ContainsValue( artifical );

                List<Vertex> stOrdering = null;
                if ( containsArtifical )
                    stOrdering = block.GetStNumbering( artifical );

                // The second argument asks TestPlanarity to keep the PQ-tree for the block that
                // contains the artificial vertex.
                BlockPlanarityInfo component = new BlockPlanarityInfo( stOrdering, containsArtifical );

                // A non-planar block makes the whole clustered graph fail; any changes already
                // made to UnderlyingGraph are not undone.
                if ( !block.TestPlanarity( component ) )
                    return false;

                if ( containsArtifical )
                {
                    // Save C0's cluster tree for possible later embedding
                    ipqTreeC0 = component.ipqTree;
                    // Kept so that PQ-tree leaves, which are block edges, can be mapped back
                    // through the block and gIndc to the original edges.
                    blockC0 = block;
                }
            }

            // Replaces this cluster in its parent with a gadget that allows only the edge orders
            // the PQ-tree permits.
            if ( parentCluster.Parent != null )
            {
                // lambda_j
                if ( ipqTreeC0 != null )
                {
                    // Update the parent_j and each tree T(u)
                    // Traverse the tree B0's cluster tree and recursively add new vertices in the parent and its child clusters
                    // each level with a Q-node will be represented by its own vertex, so that no two
                    // permutations are allowed for this node

                    // Q-Queue for pre-order tree traversal
                    Queue<PQTree<Edge>.Node> nodeQueue = new Queue<PQTree<Edge>.Node>( );
                    // Breadth-first walk; nodeQueue and vertexQueue stay in step, so each tree
                    // node is paired with the gadget vertex created for it.
                    nodeQueue.Enqueue( ipqTreeC0.Root );

                    // This vertex is the single parent of B0 is therfore where the traversal starts
                    Vertex parentVertex = UnderlyingGraph.AddVertex( );
                    // Every gadget vertex becomes a leaf of the parent cluster, so the parent's
                    // induced graph includes it.
                    parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, parentVertex ) );

                    Queue<Vertex> vertexQueue = new Queue<Vertex>( );
                    vertexQueue.Enqueue( parentVertex );

                    while ( nodeQueue.Count > 0 )
                    {
                        PQTree<Edge>.Node currentNode = nodeQueue.Dequeue( );

                        Vertex currentVertex = vertexQueue.Dequeue( );

                        // Don't need to add any vertex here in case this is a leaf node already
                        if ( currentNode.Type == NodeType.PNode )
                        {
                            // ChildLink and NextPSibling form a circular list, so the loop ends
                            // when it comes back to the first child.
                            PQTree<Edge>.Node childNode = currentNode.ChildLink;

                            // Do-while so that even a single child is processed once.
                            do // Do-while in order to allow inserting edges with only one tree node as its end (leaf class)
							{
                                // Retireve all child clusters, that is, nodes with exactly one child
                                if ( childNode.HasChildren( ) )
                                {
                                    // Inner node: it gets its own gadget vertex, linked to the
                                    // current one, and is expanded later.
                                    nodeQueue.Enqueue( childNode );

                                    Vertex child = UnderlyingGraph.AddVertex( );
                                    parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, child ) );
                                    vertexQueue.Enqueue( child );

                                    UnderlyingGraph.AddEdge( currentVertex, child );
                                }
                                else
                                {
                                    // Add a non-tree edge from currentVertex to the parent of this leaf,
                                    // which is 'leaf' now
                                    Edge leaf = childNode.Data;

                                    // Get the blocks counterpart of leaf retrieve the parent cluster's adjacent
                                    // counterpart of it to obtain the vertex that it is adjacent to
                                    Edge depVertex = gIndc.edgeCopyToOrigMap[ blockC0.edgeCopyToOrigMap[ leaf ] ];
                                    // A leaf is an outgoing edge. It is reattached from the gadget
                                    // vertex to the outside endpoint stored in
                                    // unconnectedEndVertices, which replaces the original cluster
                                    // edge.
                                    Edge parentClusterEdge = UnderlyingGraph.AddEdge( currentVertex, unconnectedEndVertices[ depVertex ] );
                                }

                                childNode = childNode.NextPSibling;
                            } while ( childNode != currentNode.ChildLink );
                        }
                        else if ( currentNode.Type == NodeType.QNode )
                        {
                            PQTree<Edge>.Node previousNode = null;
                            // A Q-node's children are walked from one end to the other; their
                            // order is fixed up to reversal.
                            PQTree<Edge>.Node childNode = currentNode.EndMostChildren[ 0 ];

                            // Add a vertex on each side of the node and connect
                            Vertex previousVertex = currentVertex;

                            // The center of the cluster the inner vertices will belong to, including 
                            // the left-most vertex
                            Vertex internalCenter = UnderlyingGraph.AddVertex( );
                            // The center links all the path vertices, which keeps the chain rigid
                            // so its order cannot be permuted.
                            parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, internalCenter ) );

                            // Center, path and the edge added after the loop close a wheel around
                            // currentVertex.
                            UnderlyingGraph.AddEdge( internalCenter, currentVertex );

                            do
							{
                                // At the moment of the start of the alogrithm, this vertex doesn't 
                                // belong to a cluster yet, that is, there is not an edge incident
                                // to this vertex
                                Vertex internalVertex = UnderlyingGraph.AddVertex( );
                                parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, internalVertex ) );

                                // Used afterwards to correctly set the edges' positions
                                UnderlyingGraph.AddEdge( internalCenter, internalVertex );
                                // Links consecutive path vertices, starting from currentVertex.
                                UnderlyingGraph.AddEdge( previousVertex, internalVertex );

                                if ( childNode.HasChildren( ) )
                                {
                                    nodeQueue.Enqueue( childNode );

                                    Vertex child = UnderlyingGraph.AddVertex( );
                                    parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, child ) );

                                    vertexQueue.Enqueue( child );

                                    UnderlyingGraph.AddEdge( internalVertex, child );
                                }
                                else
                                {
                                    // Cf. P-Nodes
                                    Edge leaf = childNode.Data;
                                    Edge depVertex = gIndc.edgeCopyToOrigMap[ blockC0.edgeCopyToOrigMap[ leaf ] ];
                                    UnderlyingGraph.AddEdge( internalVertex, unconnectedEndVertices[ depVertex ] );
                                }

                                // Update for next iteration
                                previousVertex = internalVertex;

                                // siblingLinks holds at most two neighbors. GetOther picks the one
                                // that is not the node just visited, and it gives null at the far
                                // end, which stops the loop.
                                PQTree<Edge>.Node nextNode = childNode.siblingLinks.GetOther( previousNode );

                                previousNode = childNode;
                                childNode = nextNode;
                            } while ( childNode != null );

                            // Closes the path back to currentVertex, so the Q-node's children form
                            // a cycle in a fixed order.
                            Edge edge = UnderlyingGraph.AddEdge( previousVertex, currentVertex );
                        }
                    }
                }

                // This is performed after every possible data transfer from gIndc to the parent graph has been done
                foreach ( Vertex v in gIndc.Vertices )
                    if ( v != artifical )
                        UnderlyingGraph.RemoveVertex( gIndc.vertexCopyToOrigMap[ v ] );

                // The cluster and its original vertices are removed only after the gadget has read
                // every mapping, because gIndc refers to the removed vertices.
                bool removed = parentCluster.Parent.Children.Remove( parentCluster );
            }

            return true;
        }

        /// <summary>
        /// Computes the planar embedding of a copy of this clustered graph.
        /// </summary>
        public ClusteredEmbedding GetPlanarEmbedding( )
        {
            // Works on a copy because the embedding pass takes apart and rebuilds the graph and
            // tree.
            ClusteredGraph cg = new ClusteredGraph( this );

            return cg.ComputePlanarEmbedding( );
        }

        /// <summary>
        /// Traverses all clusters, performs CheckPlanarity and return if planar,
        /// or if it is a root cluster, merge all Planar Embeddings to get the Clustered Embedding
        /// </summary>
        /// <returns>If not planar, null. Else a ClusteredGraphEmbedding.</returns>
        private ClusteredEmbedding ComputePlanarEmbedding( )
        {
            // Make sure that underlying graph is planar
            if ( !this.UnderlyingGraph.IsPlanar( ) )
                return null;

            // Initialize the dictionaries
            treeNodeStack = new Stack<TreeNode<Vertex>>( );
            // Every map is reset here, so the state from an earlier run never leaks into a new
            // one.
            clusterTrees = new Dictionary<TreeNode<Vertex>, BlockPlanarityInfo>( );
            clusterComponents = new Dictionary<TreeNode<Vertex>, Graph>( );
            origEdges = new Dictionary<Edge, Edge>( );
            embeddings = new Dictionary<TreeNode<Vertex>, Embedding>( );
            clusterGraph = new Dictionary<TreeNode<Vertex>, Graph>( );
            insertedVertices = new Set<Vertex>( );
            insertedVerticesMap = new Dictionary<TreeNode<Vertex>, Set<Vertex>>( );
            insertedVertexClusterMap = new Dictionary<Vertex, TreeNode<Vertex>>( );
            vertexChildClusterMap = new Dictionary<TreeNode<Vertex>, Dictionary<Vertex, TreeNode<Vertex>>>( );
            clusterVertex = new Dictionary<TreeNode<Vertex>, Vertex>( );

            // Check planarity starting from root cluster
            if ( CheckPlanarity( inclusionTree ) )
            {
                // Once the root has been processed, its stored embedding covers the fully reduced
                // top level.
                Embedding emb = embeddings[ inclusionTree ];

                // Starts from the top-level embedding; FinishPlanarityTest then expands the
                // clusters back out.
                ClusteredEmbedding cEmb = new ClusteredEmbedding( emb );
                FinishPlanarityTest( cEmb );

                return cEmb;
            }

            return null;
        }

        /// <summary>
        /// Recursively performs the cluster planarity test.
        /// </summary>
        /// <param name="parentCluster">Current cluster.</param>
        /// <returns>True if planar, false otherwise.</returns>
        private bool CheckPlanarity( TreeNode<Vertex> parentCluster )
        {
            // Same recursion as CheckPlanarityAndInclusion, but it also records everything
            // FinishPlanarityTest needs to undo the reduction.
            if ( parentCluster.Children == null )
                return true;

            // Copy because the children are replaced during the recursion.
            var childClusters = new List<TreeNode<Vertex>>( parentCluster.Children );
            foreach ( TreeNode<Vertex> child in childClusters )
            {
                // Recursively check each child cluster
                if ( !CheckPlanarity( child ) )
                    return false;
            }

            // Add cluster to postorder
            treeNodeStack.Push( parentCluster );

            // Determine the induced graph
            Set<Vertex> clusterVertices = GetClusterVertices( parentCluster );
            // The child clusters were already processed, so this graph includes the gadget
            // vertices that replaced them.
            Graph gIndc = GetInducedSubgraph( clusterVertices );
            gIndc.CreateReverseMaps( );

            // Save for later update of underlying graph and embedding
            clusterGraph[ parentCluster ] = gIndc;

            // Every internal cluster gets these entries, even if they stay empty, because
            // FinishPlanarityTest reads them without checking.
            insertedVerticesMap[ parentCluster ] = new Set<Vertex>( );
            vertexChildClusterMap[ parentCluster ] = new Dictionary<Vertex, TreeNode<Vertex>>( );

            // If this cluster is a child cluster, insert a dummy vertex that is connected
            // to each vertex of the cluster in order to make the induced subgraph biconnected
            Vertex artifical = null;

            // Maps the artificially added cluster edges to their correct unconnected endings in the
            // original graph
            Dictionary<Edge, Vertex> unconnectedEndVertices = new Dictionary<Edge, Vertex>( );

            if ( parentCluster.Parent != null )
            {
                // Stands in for all of the outside graph; see the same step in
                // CheckPlanarityAndInclusion.
                artifical = new Vertex( );
                gIndc.Vertices.Add( artifical );

                foreach ( Vertex v in clusterVertices )
                {
                    // Iterate over every adjacent edge of the cluster vertices.
                    // All those that are incident to a vertex outside the cluster are w.l.o.g.
                    // connected to the artificial vertex first to prevent a destructive merging of
                    // the first biconnected component
                    foreach ( Edge e in v.Edges )
                    {
                        // The edge is adjacent to v from either direction
                        if ( clusterVertices.Contains( e.Origin ) && !clusterVertices.Contains( e.Destination ) )
                        {
                            // The original edge and its outside endpoint are stored, so that the
                            // gadget leaf can later be reconnected to that endpoint.
                            Edge newEdge = gIndc.AddEdge( gIndc.vertexOrigToCopyMap[ e.Origin ], artifical );
                            gIndc.edgeCopyToOrigMap[ newEdge ] = e;
                            unconnectedEndVertices[ e ] = e.Destination;
                        }
                        else if ( !clusterVertices.Contains( e.Origin ) && clusterVertices.Contains( e.Destination ) )
                        {
                            Edge newEdge = gIndc.AddEdge( artifical, gIndc.vertexOrigToCopyMap[ e.Destination ] );
                            gIndc.edgeCopyToOrigMap[ newEdge ] = e;
                            unconnectedEndVertices[ e ] = e.Origin;
                        }
                    }
                }

                // Remove artificial vertex if there is not any cluster adjacent edge in this level
                if ( artifical.Degree == 0 )
                {
                    // With no leaving edges the vertex would be isolated, so it is dropped and
                    // clusterVertex gets no entry for this cluster.
                    gIndc.RemoveVertex( artifical );
                }
                else
                {
                    clusterVertex[ parentCluster ] = artifical;
                }
            }

            // Save the embedding from the first level, where no edges are removed nor vertices inserted
            Embedding emb = new Embedding( gIndc );
            embeddings[ parentCluster ] = emb;

            // Decompose the induced graph into biconnected components and test them for inclusion-planarity
            Graph[] blocks = gIndc.GetBiconnectedComponents( true );
            PQTree<Edge> ipqTreeC0 = null;
            Graph blockC0 = null;

            foreach ( Graph block in blocks )
            {
                bool containsArtifical = artifical != null && block.vertexCopyToOrigMap.ContainsValue( artifical );

                List<Vertex> stOrdering = null;
                if ( containsArtifical )
                    stOrdering = block.GetStNumbering( artifical );

                // Planarity is tested without the PQ-tree flag. The rotation system is then
                // computed from a fresh info that keeps the tree for the block that contains the
                // artificial vertex.
                if ( !block.TestPlanarity( new BlockPlanarityInfo( stOrdering, false ) ) )
                    return false;

                BlockPlanarityInfo component = new BlockPlanarityInfo( stOrdering, containsArtifical );
                Dictionary<Vertex, List<Edge>> embeddingDictionary = block.GetRotationSystem( component );

                if ( containsArtifical )
                {
                    // At most one block is deferred: its PQ-tree decides which orders of the
                    // leaving edges are allowed.
                    ipqTreeC0 = component.ipqTree;
                    blockC0 = block;
                    clusterTrees[ parentCluster ] = component;
                    clusterComponents[ parentCluster ] = block;
                }
                else
                    emb.AddBlockEmbedding( block, embeddingDictionary );
            }

            if ( parentCluster.Parent != null )
            {
                // lambda_j
                // Update the Dictionaries and graphs
                foreach ( Vertex vertex in gIndc.Vertices )
                {
                    // The artificial vertex exists only in gIndc and has no original to remove.
                    if ( vertex != artifical )
                    {
                        Vertex underlyingVertex = gIndc.vertexCopyToOrigMap[ vertex ];

                        // The inserted cluster vertices need to present in their own parent's graph (the sublevel graph),
                        // do that they have enough edges to not become multi-edges in the underlying graph
                        if ( insertedVertices.Contains( underlyingVertex ) )
                            insertedVerticesMap[ parentCluster ].Add( underlyingVertex );

                        if ( insertedVertexClusterMap.ContainsKey( underlyingVertex ) )
                            vertexChildClusterMap[ parentCluster ][ underlyingVertex ] = insertedVertexClusterMap[ underlyingVertex ];

                        // The cluster's vertices leave the underlying graph; the gadget built
                        // below takes their place.
                        UnderlyingGraph.RemoveVertex( underlyingVertex );
                    }
                }

                // Detached from the tree; FinishPlanarityTest adds it back in reverse post-order.
                parentCluster.Parent.Children.Remove( parentCluster );

                if ( ipqTreeC0 != null )
                {
                    // Iteratively update the parent_j and each tree T(u)
                    // Traverse the tree B0's cluster tree and recursively add new vertices in the parent and its child clusters
                    // each level with a Q-node will be represented by its own vertex, so that no two
                    // permutations are allowed for this node

                    // Q-Queue for pre-order tree traversal
                    Queue<PQTree<Edge>.Node> nodeQueue = new Queue<PQTree<Edge>.Node>( );
                    nodeQueue.Enqueue( ipqTreeC0.Root );

                    // This vertex is the single parent of B0 is therfore where the traversal starts
                    Vertex parentVertex = UnderlyingGraph.AddVertex( );
                    // Every gadget vertex is tagged with this cluster so that it can be found and
                    // removed when the cluster is expanded.
                    insertedVertexClusterMap[ parentVertex ] = parentCluster;
                    parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, parentVertex ) );

                    Queue<Vertex> vertexQueue = new Queue<Vertex>( );
                    vertexQueue.Enqueue( parentVertex );

                    while ( nodeQueue.Count > 0 )
                    {
                        PQTree<Edge>.Node currentNode = nodeQueue.Dequeue( );
                        Vertex currentVertex = vertexQueue.Dequeue( );

                        // Don't need to add any vertex here in case this is a leaf node already
                        if ( currentNode.Type == NodeType.PNode )
                        {
                            PQTree<Edge>.Node childNode = currentNode.ChildLink;

                            // Add child clusters
                            do // Do-while in order to allow inserting edges with only one tree node as its end (leaf class)
							{
                                // Retireve all child clusters, that is, nodes with exactly one child
                                if ( childNode.HasChildren( ) )
                                {
                                    nodeQueue.Enqueue( childNode );

                                    Vertex child = UnderlyingGraph.AddVertex( );
                                    parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, child ) );

                                    insertedVertexClusterMap[ child ] = parentCluster;

                                    vertexQueue.Enqueue( child );

                                    Edge newCluster = UnderlyingGraph.AddEdge( currentVertex, child );
                                }
                                else
                                {
                                    // Add a non-tree edge from currentVertex to the parent of this leaf,
                                    // which is 'leaf' now
                                    Edge leaf = childNode.Data;

                                    // Get the blocks counterpart of leaf retrieve the parent cluster's adjacent
                                    // counterpart of it to obtain the vertex that it is adjacent to
                                    Edge depVertex = gIndc.edgeCopyToOrigMap[ blockC0.edgeCopyToOrigMap[ leaf ] ];
                                    Edge parentClusterEdge = UnderlyingGraph.AddEdge( currentVertex, unconnectedEndVertices[ depVertex ] );
                                    // Maps the gadget edge to the PQ-tree leaf edge, which
                                    // FinishPlanarityTest uses to rebuild the edge order of the
                                    // deferred block.
                                    origEdges[ parentClusterEdge ] = leaf;
                                }

                                childNode = childNode.NextPSibling;
                            } while ( childNode != currentNode.ChildLink );
                        }
                        else if ( currentNode.Type == NodeType.QNode )
                        {
                            PQTree<Edge>.Node previousNode = null;
                            // Walk from one end of the Q-node, as in CheckPlanarityAndInclusion.
                            PQTree<Edge>.Node childNode = currentNode.EndMostChildren[ 0 ];

							// Add a vertex on each side of the node and connect them
							Vertex previousVertex = currentVertex;

							// The center of the cluster the inner vertices will belong to, including 
							// the left-most vertex
							Vertex internalCenter = UnderlyingGraph.AddVertex( );

							// The actual cluster of this level's Q-vertices, thus still not containing
							// any edge
							insertedVertices.Add( internalCenter );
							// Only the center is recorded in insertedVertices; UpdateEdgeOrderings
							// later fixes edge orders around these centers.
							parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, internalCenter ) );

							insertedVertexClusterMap[ internalCenter ] = parentCluster;

							UnderlyingGraph.AddEdge( internalCenter, currentVertex );

							do
							{
								// At the moment of the start of the alogrithm, this vertex doesn't 
								// belong to a cluster yet, that is, there is not an edge incident
								// to this vertex
								Vertex internalVertex = UnderlyingGraph.AddVertex( );
								parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, internalVertex ) );

								insertedVertexClusterMap[ internalVertex ] = parentCluster;

								// Used afterwards to correctly set the edges' positions
								UnderlyingGraph.AddEdge( internalCenter, internalVertex );
								UnderlyingGraph.AddEdge( previousVertex, internalVertex );

								if ( childNode.HasChildren( ) )
								{
									nodeQueue.Enqueue( childNode );

									Vertex child = UnderlyingGraph.AddVertex( );
									parentCluster.Parent.Children.Add( new TreeNode<Vertex>( parentCluster.Parent, child ) );

									insertedVertexClusterMap[ child ] = parentCluster;

									vertexQueue.Enqueue( child );

									Edge newCluster = UnderlyingGraph.AddEdge( internalVertex, child );
								}
								else
								{
									// Cf. P-Nodes
									Edge leaf = childNode.Data;
									Edge depVertex = gIndc.edgeCopyToOrigMap[ blockC0.edgeCopyToOrigMap[ leaf ] ];
									Edge parentClusterEdge = UnderlyingGraph.AddEdge( internalVertex, unconnectedEndVertices[ depVertex ] );
									origEdges[ parentClusterEdge ] = leaf;
								}

								// Update for next iteration
								previousVertex = internalVertex;

								// Null past the last child ends the loop.
								PQTree<Edge>.Node nextNode = childNode.siblingLinks.GetOther( previousNode );

								previousNode = childNode;
								childNode = nextNode;
							} while ( childNode != null );

							// Closes the wheel around currentVertex.
							Edge edge = UnderlyingGraph.AddEdge( previousVertex, currentVertex );
						}
					}
				}
			}
			else // End of recursion
			{
				// At the root nothing is removed; the gadget vertices that remain are recorded so
				// that the first expansion step can find them.
				foreach ( Vertex vertex in this.UnderlyingGraph.Vertices )
				{
					// Copy the actually inserted vertices for this level 0, in order to access them
					// in advance of subsequent updates of the underlying graph
					if ( insertedVertices.Contains( vertex ) )
						insertedVerticesMap[ parentCluster ].Add( vertex );

					// We need to handle child cluster vertices as well, if this is the root,
					// so copy them for each (sub)level
					if ( insertedVertexClusterMap.ContainsKey( vertex ) )
						vertexChildClusterMap[ parentCluster ][ vertex ] = insertedVertexClusterMap[ vertex ];
				}
			}

            return true;
        }

        /// <summary>
        /// Restores the cyclic edge orderings around the neighbours of each inserted vertex.
        /// </summary>
        /// <param name="embedding">Embedding whose orderings are updated.</param>
        private void UpdateEdgeOrderings( Embedding embedding )
        {
            // Each center must see its neighbors in the same cyclic order as it sees its own
            // edges; this pass aligns the neighbors' lists with that order.
            foreach ( Vertex vertex in UnderlyingGraph.Vertices )
            {
                if ( insertedVertices.Contains( vertex ) )
                {
                    List<Edge> currEdgeList = embedding[ vertex ];
                    for ( int i = 0; i < currEdgeList.Count; i++ )
                    {
                        Edge currEdge = currEdgeList[ i ];
                        // Wraps to the first edge, so the last and first edges also count as a
                        // consecutive pair.
                        Edge nextEdge = currEdgeList[ ( i + 1 ) % currEdgeList.Count ];

                        Vertex endVertex = currEdge.GetOtherEnd( vertex );
                        Vertex nextEndVertex = nextEdge.GetOtherEnd( vertex );

                        // Each pair of neighbors that are consecutive around a center is expected
                        // to share an edge, which is true for the wheel gadgets built above.
                        Edge commonEdge = endVertex.GetCommonEdge( nextEndVertex );

                        // Update the orderings here
                        List<Edge> currEndVertexEdgeList = embedding[ endVertex ];

                        int currEdgeIdx = currEndVertexEdgeList.IndexOf( commonEdge );
                        int nextEdgeIdx = currEndVertexEdgeList.IndexOf( currEdge );

                        // At endVertex the common edge must come directly before the edge to the
                        // center; if it does not, it is moved there.
                        if ( ( currEdgeIdx + 1 ) % currEndVertexEdgeList.Count != nextEdgeIdx )
                        {
                            currEndVertexEdgeList.Remove( commonEdge );

                            nextEdgeIdx = currEndVertexEdgeList.IndexOf( currEdge );
                            // Index taken again after the removal, since removing an earlier item
                            // shifts the positions.
                            currEndVertexEdgeList.Insert( nextEdgeIdx, commonEdge );
                        }

                        // Same for nextEndVertex
                        List<Edge> nextEndVertexEdgeList = embedding[ nextEndVertex ];

                        currEdgeIdx = nextEndVertexEdgeList.IndexOf( commonEdge );
                        nextEdgeIdx = nextEndVertexEdgeList.IndexOf( nextEdge );

                        // At nextEndVertex the common edge must come directly after the edge to
                        // the center.
                        if ( ( nextEdgeIdx + 1 ) % nextEndVertexEdgeList.Count != currEdgeIdx )
                        {
                            nextEndVertexEdgeList.Remove( commonEdge );

                            nextEdgeIdx = nextEndVertexEdgeList.IndexOf( nextEdge );
                            // Inserts after the edge to the center; the modulo puts it at the end
                            // of the list when the center edge is last.
                            nextEndVertexEdgeList.Insert( ( nextEdgeIdx + 1 ) % nextEndVertexEdgeList.Count, commonEdge );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finishes the planarity test by integrating the collected data into the Clustered Embedding.
		/// The clusters are processed in the reverse order of the post-order traversal of the inclusion tree.
        /// </summary>
        /// <param name="embedding">ClusteredGraphEmbedding to integrate collected data into.</param>
        private void FinishPlanarityTest( ClusteredEmbedding embedding )
        {
            // Inverse of origEdges, mapping a leaf edge to its gadget edge; used to place the
            // restored edges where the gadget edges were.
            Dictionary<Edge, Edge> embeddingEdges = GetInverseDictionary( origEdges );

            // The root cluster was pushed last and is therefore popped first
            TreeNode<Vertex> parentCluster = treeNodeStack.Pop( );

            // The root cluster's graph; nothing else uses gParent below.
            Graph gParent = clusterGraph[ parentCluster ];

            UpdateEdgeOrderings( embedding );

            while ( treeNodeStack.Count > 0 )
            {
                // Reverse post-order pops each parent before its children, so a cluster's gadget
                // is always present in the graph before it is expanded.
                TreeNode<Vertex> child = treeNodeStack.Pop( );

                Graph gChild = clusterGraph[ child ];
                Graph GCb0 = clusterComponents[ child ];
                Set<Vertex> vCinsJdashChildren = insertedVerticesMap[ child ];
                Dictionary<Vertex, TreeNode<Vertex>> childInVal = vertexChildClusterMap[ child ];

                // Nodes to be removed after this level update
                List<Vertex> toRemove = new List<Vertex>( );

                foreach ( Vertex v in UnderlyingGraph.Vertices )
                {
                    if ( insertedVertexClusterMap.ContainsKey( v ) && insertedVertexClusterMap[ v ] == child )
                        toRemove.Add( v );
                }

                // Re-append the cluster to its parent
                child.Parent.Children.Add( child );

                // lambda_j
                // updates the vertex lists of the parent cluster
                foreach ( Vertex vertex in gChild.Vertices )
                {
                    // Indexing throws if this cluster never got an artificial vertex, which
                    // happens when no edge left it.
                    if ( vertex != clusterVertex[ child ] )
                    {
                        Vertex underlyingVertex = gChild.vertexCopyToOrigMap[ vertex ];

                        UnderlyingGraph.Vertices.Add( underlyingVertex );

                        if ( childInVal.ContainsKey( vertex ) )
                            vertexChildClusterMap[ child ][ underlyingVertex ] = childInVal[ vertex ];

                        if ( vCinsJdashChildren.Contains( vertex ) )
                            insertedVertices[ underlyingVertex ] = vCinsJdashChildren[ vertex ];
                    }
                }

                // Restore the edges of the cluster that do not lead to its artificial vertex
                Set<Edge> restoredEdges = new Set<Edge>( );
                foreach ( Vertex vertex in gChild.Vertices )
                {
                    if ( vertex != clusterVertex[ child ] )
                    {
                        foreach ( Edge edge in vertex.Edges )
                        {
                            Vertex otherEnd = edge.GetOtherEnd( vertex );
                            // restoredEdges makes sure an edge between two cluster vertices, seen
                            // from both ends, is added only once.
                            if ( otherEnd != clusterVertex[ child ] && !restoredEdges.Contains( edge ) )
                            {
                                UnderlyingGraph.AddEdge( gChild.edgeCopyToOrigMap[ edge ] );
                                restoredEdges.Add( edge );
                            }
                        }
                    }
                }

                // Find an edge that leaves the inserted vertices of this cluster
                Edge startEdge = null;
                Vertex boundaryVertex = null;
                // The break leaves only the inner loop; the check inside that loop runs only while
                // startEdge is still null, so the outer loop keeps scanning.
                foreach ( Vertex v in toRemove )
                {
                    foreach ( Edge e in v.Edges )
                    {
                        Vertex otherEnd = e.GetOtherEnd( v );
                        if ( !insertedVertexClusterMap.ContainsKey( otherEnd ) || insertedVertexClusterMap[ otherEnd ] != child )
                        {
                            startEdge = e;
                            boundaryVertex = v;
                            break;
                        }

                        if ( startEdge != null )
                            break;
                    }
                }

                // Walk around the inserted vertices and collect the leaving edges in their cyclic order
                List<Edge> boundaryEdges = new List<Edge>( );
                boundaryEdges.Add( startEdge );
                int edgeIndex = embedding[ boundaryVertex ].IndexOf( startEdge );
                Edge currentEdge = null;
                // Walks around the boundary of the gadget: it steps into gadget vertices and
                // collects each outgoing edge once, until it comes back to startEdge.
                while ( currentEdge != startEdge )
                {
                    int nextIndex = ( edgeIndex + 1 ) % embedding[ boundaryVertex ].Count;
                    currentEdge = embedding[ boundaryVertex ][ nextIndex ];
                    Vertex otherEnd = currentEdge.GetOtherEnd( boundaryVertex );
                    nextIndex = embedding[ otherEnd ].IndexOf( currentEdge );

                    if ( !insertedVertexClusterMap.ContainsKey( otherEnd ) || insertedVertexClusterMap[ otherEnd ] != child )
                    {
                        if ( currentEdge != startEdge )
                            boundaryEdges.Add( currentEdge );

                        // Outgoing edge: moves to the next edge around the same vertex.
                        edgeIndex = ( edgeIndex + 1 ) % embedding[ boundaryVertex ].Count;
                    }
                    else
                    {
                        // Internal edge: continues from the far end, positioned at this edge in
                        // that vertex's list.
                        edgeIndex = nextIndex;
                        boundaryVertex = otherEnd;
                    }
                }

                // Embed the block containing the artificial vertex with the collected edge order
                Dictionary<Vertex, List<Edge>> rotationSystem = null;
                List<Edge> edgeOrder = new List<Edge>( );
                if ( clusterTrees.ContainsKey( child ) )
                {
                    BlockPlanarityInfo info = clusterTrees[ child ];
                    List<Vertex> stOrdering = info.stOrdering;
                    // The st-numbering starts at the artificial vertex, so the edge between its
                    // first and last vertices is the st-edge.
                    Edge stEdge = stOrdering[ 0 ].GetCommonEdge( stOrdering[ stOrdering.Count - 1 ] );

                    foreach ( Edge e in boundaryEdges )
                        edgeOrder.Add( origEdges[ e ] );

                    // Rotates the list to start at the st-edge; for example, [a, b, st, c] becomes
                    // [st, c, a, b].
                    int stIndex = edgeOrder.IndexOf( stEdge );
                    List<Edge> tail = edgeOrder.GetRange( stIndex, edgeOrder.Count - stIndex );
                    edgeOrder.RemoveRange( stIndex, edgeOrder.Count - stIndex );
                    edgeOrder.InsertRange( 0, tail );

                    info.edgeOrdering = edgeOrder;
                    // The deferred block is embedded using the edge order read from the gadget, so
                    // it matches the layout of the surrounding graph.
                    rotationSystem = GCb0.GetRotationSystem( info );
                }

                Embedding childEmbedding = embeddings[ child ];
                if ( rotationSystem != null )
                    childEmbedding.AddBlockEmbedding( GCb0, rotationSystem );

                // Transfer the cluster's embedding into the clustered embedding
                foreach ( Vertex vertex in childEmbedding.Vertices )
                {
                    Vertex underlyingVertex = gChild.vertexCopyToOrigMap[ vertex ];
                    embedding.Add( underlyingVertex );

                    foreach ( Edge edge in childEmbedding[ vertex ] )
                    {
                        Edge origEdge = gChild.edgeCopyToOrigMap[ edge ];
                        if ( !edgeOrder.Contains( edge ) )
                            embedding[ underlyingVertex ].Add( origEdge );
                        else
                        {
                            origEdge.GetOtherEnd( underlyingVertex );
                            // Puts the restored edge at the position of the gadget edge it
                            // replaces, so the cyclic order is kept.
                            int insertIndex = embedding[ underlyingVertex ].IndexOf( embeddingEdges[ origEdge ] );
                            embedding[ underlyingVertex ].Insert( insertIndex, origEdge );
                            UnderlyingGraph.AddEdge( origEdge );
                        }
                    }
                }

                foreach ( Vertex v in toRemove )
                {
                    // The gadget vertices are removed only after their edge positions have been
                    // copied over.
                    embedding.Remove( v );
                    UnderlyingGraph.RemoveVertex( v );
                }

                foreach ( Edge e in boundaryEdges )
                    embedding[ child ].Add( gChild.edgeCopyToOrigMap[ GCb0.edgeCopyToOrigMap[ origEdges[ e ] ] ] );

                // Runs again because the expansion may have broken the alignment around the
                // remaining centers.
                UpdateEdgeOrderings( embedding );
            }
        }

        /// <summary>
        /// If two keys share a value, the last pair enumerated wins.
        /// </summary>
        private Dictionary<Edge, Edge> GetInverseDictionary( Dictionary<Edge, Edge> cb0 )
        {
            Dictionary<Edge, Edge> c0b = new Dictionary<Edge, Edge>( );
            foreach ( KeyValuePair<Edge, Edge> pair in cb0 )
                c0b[ pair.Value ] = pair.Key;

            return c0b;
        }
    }
}
