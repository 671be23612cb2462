using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Block-cutpoint graph.
	/// </summary>
	/// <remarks>
	/// The block-cutpoint graph consists 
	/// only of pairs of edges that connect vertices, representing 
	/// cutpoints, with vertices, representing blocks, that contain this 
	/// cutpoint.
	/// </remarks>
	public class BlockCutpointGraph : Graph
	{
		/// <summary>
		/// The original graph.
		/// </summary>
		private Graph graph;

		/// <summary>
		/// The root of the block-cutpoint tree.
		/// </summary>
		private Vertex root;

		/// <summary>
		/// Array of maximal biconnected subgraphs (blocks).
		/// </summary>
		private readonly Graph[] blocks;

		/// <summary>
		/// Maps blocks to the nodes that represent them.
		/// </summary>
		private readonly Dictionary<Graph, Vertex> blockNodes;

		/// <summary>
		/// Maps cutpoints to the nodes that represent them.
		/// </summary>
		private readonly Dictionary<Vertex, Vertex> cutpointNodes;
		
		/// <summary>
		/// Initializes a new instance of the BlockCutpointGraph class.
		/// </summary>
		/// <param name="graph">The original graph.</param>
		public BlockCutpointGraph (Graph graph)
		{
			this.graph = graph;
			blockNodes = new Dictionary<Graph, Vertex>();
			cutpointNodes = new Dictionary<Vertex, Vertex>();

			// The callback runs during the search, so blockNodes and cutpointNodes must exist
			// before this call; every vertex it adds is a block node or a cutpoint node, told
			// apart only by the type of Data.
			blocks = graph.GetBiconnectedComponents(true, HandleComponentBlocks);
		}

		/// <summary>
		/// Called once per connected component; all block nodes of the component are added first,
		/// because each cutpoint node is then linked to the block nodes found through blockNodes.
		/// </summary>
		private void HandleComponentBlocks (
			List<Graph> componentBlocks, 
			List<Vertex> cutPoints)
		{
			foreach (Graph b in componentBlocks)
			{
				Vertex v = AddVertex();
				v.Data = b;

				// This is needed when Block-cutpoint graph is
				// transformed by block tree converter
				b.CreateReverseMaps();

				blockNodes[b] = v;
			}

			// A component with a single block has no cutpoints, so its block node stays without
			// edges.
			if (cutPoints == null)
				return;

			foreach (Vertex cut in cutPoints)
			{
				Vertex v = AddVertex(cut.debugId);
				v.Data = cut;
				cutpointNodes[cut] = v;

				// A cutpoint is linked to every block of its component whose vertex map contains
				// it, so a cutpoint shared by three blocks gets three edges.
				foreach (Graph b in componentBlocks)
				{
					if (b.vertexOrigToCopyMap.ContainsKey(cut))
					{
						Edge e = AddEdge(blockNodes[b], v);
					}
				}
			}
		}

		/// <summary>
		/// Gets the components of this graph.
		/// </summary>
		public Graph[] Blocks
		{
			get { return blocks; }
		}

		/// <summary>
		/// Returns the cutpoints of a specified block.
		/// </summary>
		/// <param name="block">The block.</param>
		/// <returns>A list of cutpoints that connect the block.</returns>
		public List<Vertex> CutVertices (Graph block)
		{
			List<Vertex> result = new List<Vertex>();
			Vertex blockNode = blockNodes[block];

			// Every neighbour of a block node is a cutpoint node, so each Data cast to Vertex
			// holds; a block with no cutpoints gives an empty list.
			foreach (Edge e in blockNode.Edges)
			{
				Vertex other = e.GetOtherEnd(blockNode);
				result.Add((Vertex)other.Data);
			}

			return result;
		}

		/// <summary>
		/// Gets the cutpoints of a specified block.
		/// </summary>
		/// <param name="bNode">The node that represents the block.</param>
		/// <returns>
		/// A list of cutpoints that connect the block.
		/// </returns>
		public List<Vertex> CutVertices (Vertex bNode)
		{
			List<Vertex> result = new List<Vertex>();

			foreach (Edge e in bNode.Edges)
			{
				Vertex other = e.GetOtherEnd(bNode);
				result.Add((Vertex)other.Data);
			}

			return result;
		}

		/// <summary>
		/// Checks if a specified node is a pendant.
		/// </summary>
		/// <param name="bNode">The node.</param>
		/// <returns>
		/// true if the node represents a block adjacent to
		/// a single cutpoint; false otherwise.
		/// </returns>
		/// <remarks>
		/// A pendant is a block from the block-cutpoint graph that is
		/// adjacent to a single other node.
		/// </remarks>
		public bool IsPendant(Vertex bNode)
		{
			// Counts all edges, so the test holds in either edge direction; a block node with no
			// edges is not a pendant.
			return bNode.Edges.Count == 1;
		}

		/// <summary>
		/// Gets a list of blocks adjacent to a specified cutpoint.
		/// </summary>
		/// <param name="cutVertex">The cutpoint.</param>
		/// <returns>
		/// A list of blocks that are adjacent to the cutpoint.
		/// </returns>
		public List<Graph> AdjacentBlocks(Vertex cutVertex)
		{
			List<Graph> result = new List<Graph>();
			Vertex cutNode = cutpointNodes[cutVertex];

			foreach (Edge e in cutNode.Edges)
			{
				Vertex other = e.GetOtherEnd(cutNode);
				result.Add((Graph)other.Data);
			}

			return result;
		}

		/// <summary>
		/// The root of the block-cutpoint tree.
		/// </summary>
		public Vertex Root
		{
			get { return root; }
		}
		
		/// <summary>
		/// Directs all edges of this block-cutpoint graph
		/// to form a block-cutpoint tree.
		/// </summary>
		/// <remarks>
		/// This function sets 
		/// the <see cref="Root"/> property to the lowest-degree bnode,
		/// which is representing the block containing the fewest cutpoints.
		/// This function will terminate with incorrect result if the
		/// graph is not a block-cutpoint tree being built.
		/// </remarks>
		public void DirectFromRoot()
		{
			root = null;

			int degree = int.MaxValue;
			// Strict less-than keeps the first block node of lowest degree, so ties go to the
			// earliest vertex; with no block nodes root stays null.
			foreach (Vertex v in vertices)
				if (IsBnode(v) && v.Degree < degree)
				{
					root = v;
					degree = root.Degree;
				}

			DirectFromRoot(null, root);
		}

		/// <summary>
		/// Recursion depth equals the depth of the tree, and the parent check is the only guard
		/// against revisiting, so a cycle here would never end.
		/// </summary>
		private void DirectFromRoot(Vertex parent, Vertex child)
		{
			Vertex other;
			foreach (Edge e in child.Edges)
			{
				other = e.GetOtherEnd(child);
				
				// Only the edge back to the parent is reversed, so after the walk every edge runs
				// from parent to child and child nodes are reached through OutEdges.
				if (other == parent)
				{
					if (e.Destination == parent)
					{
						// reverse edge
						e.Reverse();
					}

					continue;
				}

				DirectFromRoot(child, other);
			}
		}

		/// <summary>
		/// Finds a pendant cutvertex.
		/// </summary>
		/// <returns>
		/// A vertex that represents a cutpoint, that is adjacent to
		/// only pendant blocks.
		/// </returns>
		/// <remarks>
		/// A pendant cutvertex is a vertex in block-cutpoint graph,
		/// that connects pendants only.
		/// </remarks>
		public Vertex FindPendantCut()
		{
			// With fewer than two nodes there is no cutpoint node to find.
			if (vertices.Count < 2)
				return null;

			foreach (Vertex v in vertices)
				if (IsCnode(v))
				{
					bool pendant = true;
					// Uses OutEdges, so the tree must already be directed by DirectFromRoot; only
					// child blocks are checked, and a cutpoint node with no children counts as
					// pendant.
					foreach (Edge e in v.OutEdges)
					{
						Vertex bnode = e.Destination;
						if (!IsPendant(bnode))
						{ pendant = false; break; }
					}

					if (pendant)
						return v;
				}

			return null;
		}

		/// <summary>
		/// Gets a vertex in the original graph
		/// that represents the other end of a pendant branch.
		/// </summary>
		/// <param name="bNode">A vertex that represents a pendant block.</param>
		/// <returns>
		/// A vertex in the original graph, adjacent to the cutpoint
		/// in a pendant block that is represented by the specified
		/// vertex.
		/// </returns>
		public Vertex GetOutsideVertex(Vertex bNode)
		{
			Graph block = GetBlock(bNode);
			// Cutpoints come from the tree as vertices of the original graph and must be mapped to
			// their copies in the block before the face search.
			List<Vertex> cuts = ConvertToBlockVertices(CutVertices(bNode),
				block.vertexOrigToCopyMap);

			Vertex cut = block.FindFaceVertex(cuts);
			return block.vertexCopyToOrigMap[cut];
		}

		/// <summary>
		/// Computes a vertex in block-cutpoint graph that represents 
		/// the other end of a pendant, given the neighboring cutpoint.
		/// </summary>
		/// <param name="bNode">
		/// A vertex that represents a pendant block.</param>
		/// <param name="neighborCnode">
		/// A vertex that represents the cutpoint adjacent to
		/// the pendant block represented by <paramref name="bNode"/>.</param>
		/// <returns>
		/// A vertex in the block represented by
		/// <paramref name="bNode"/> that is adjacent to the cut
		/// represented by <paramref name="neighborCnode"/>.
		/// </returns>
		public Vertex GetOutsideVertex(Vertex bNode, Vertex neighborCnode)
		{
			Graph block = GetBlock(bNode);
			Vertex cut = GetCutvertex(neighborCnode);
			// Throws if the cutpoint is not in the block, so neighborCnode must be adjacent to
			// bNode.
			Vertex blockCut = block.vertexOrigToCopyMap[cut];

			List<Vertex> cuts = new List<Vertex>();
			cuts.Add(blockCut);

			Vertex cv = block.FindFaceVertex(cuts, blockCut);
			return block.vertexCopyToOrigMap[cv];
		}

		/// <summary>
		/// Returns the block represented by specified vertex.
		/// </summary>
		/// <param name="bNode">Vertex in block-cutpoint graph.</param>
		/// <returns>
		/// The block that is represented by the vertex.
		/// </returns>
		public Graph GetBlock(Vertex bNode)
		{
			return (Graph)bNode.Data;
		}

		/// <summary>
		/// Returns the cutpoint represented by specified vertex.
		/// </summary>
		/// <param name="cNode">Vertex in block-cutpoint graph.</param>
		/// <returns>
		/// The cutpoint that is represented by the vertex.
		/// </returns>
		public Vertex GetCutvertex(Vertex cNode)
		{
			return (Vertex)cNode.Data;
		}

		/// <summary>
		/// Returns the vertex in block-cutpoint graph
		/// that represents specified cutpoint.
		/// </summary>
		/// <param name="cut">Vertex in the original graph.</param>
		/// <returns>
		/// Vertex in block-cutpoint graph.
		/// </returns>
		public Vertex GetCnode(Vertex cut)
		{
			return cutpointNodes[cut];
		}

		/// <summary>
		/// Converts the vertices in a list of vertices
		/// to vertices in a specified dictionary.
		/// </summary>
		/// <param name="originals">Source list of vertices.</param>
		/// <param name="origToCopyMap">The dictionary.</param>
		/// <returns>
		/// The converted list.
		/// </returns>
		private List<Vertex> ConvertToBlockVertices(
			List<Vertex> originals,
			Dictionary<Vertex, Vertex> origToCopyMap)
		{
			List<Vertex> result = new List<Vertex>();

			foreach (Vertex cut in originals)
				result.Add(origToCopyMap[cut]);

			return result;
		}

		/// <summary>
		/// Merges a set of blocks adjacent in block-cutpoint graph
		/// to a single block.
		/// </summary>
		/// <param name="set">Set of vertices that represent blocks.</param>
		/// <param name="target">
		/// Resulting block is stored in
		/// Data property of this vertex.
		/// </param>
		internal void ContractVertexSet(Set<Vertex> set, Vertex target)
		{
			// The blocks are gathered as vertices of the original graph so that one new subgraph
			// of the original graph can be built over them; blockVertices stores each vertex once, so the
			// cutpoints the blocks share appear once.
			Set<Vertex> blockVertices = new Set<Vertex>();
			foreach (Vertex blockNode in set)
			{
				Graph block = GetBlock(blockNode);
				blockVertices.Add(ConvertToBlockVertices(
					block.Vertices, block.vertexCopyToOrigMap));
			}

			Graph result = new Graph(
				graph, blockVertices.Keys, true);

			// This is needed when Block-cutpoint graph is
			// transformed by block tree converter
			result.CreateReverseMaps();

			target.Data = result;
			// The entries of the merged blocks are not removed here, so blockNodes keeps them.
			blockNodes[result] = target;

			// Save copies, because edges will be deleted from original
			foreach (Vertex v in set)
				if (v != target)
				{
					// ChangeOrigin removes the edge from v.OutEdges, so iterating the live list
					// would fail; a copy is taken first. Only out edges move, so the tree must
					// already be directed and each merged node is left with its in edge.
					List<Edge> copied = new List<Edge>(v.OutEdges);
					foreach (Edge e in copied)
						e.ChangeOrigin(target);
				}
		}

		/// <summary>
		/// Assigns a new parent to a vertex.
		/// </summary>
		/// <param name="vertex">The vertex.</param>
		/// <param name="parent">The new parent.</param>
		public void SetNewParent(Vertex vertex, Vertex parent)
		{
			// Assumes the vertex has exactly one parent edge, as after DirectFromRoot; a root with
			// no in edge throws.
			vertex.InEdges[0].ChangeOrigin(parent);
		}

		/// <summary>
		/// Removes a specified node that represents a cutpoint.
		/// </summary>
		/// <param name="cNode">The node to remove.</param>
		public void RemoveCnode(Vertex cNode)
		{
			// The map entry is removed before the vertex so the lookup by Data still succeeds.
			cutpointNodes.Remove(GetCutvertex(cNode));
			RemoveVertex(cNode);
		}

		/// <summary>
		/// Removes a specified node that represents a block.
		/// </summary>
		/// <param name="bNode">The node to remove.</param>
		public void RemoveBnode(Vertex bNode)
		{
			blockNodes.Remove(GetBlock(bNode));
			RemoveVertex(bNode);
		}

		/// <summary>
		/// Checks if a specified node represents a cutpoint.
		/// </summary>
		/// <param name="vertex">The vertex to check.</param>
		/// <returns>
		/// true if the vertex represents a cutpoint; false otherwise.
		/// </returns>
		public bool IsCnode(Vertex vertex)
		{
			// Data type is the only marker of node kind; a node whose Data is neither a Vertex nor
			// a Graph is neither kind.
			return vertex.Data is Vertex;
		}

		/// <summary>
		/// Checks if a specified node represents a block.
		/// </summary>
		/// <param name="vertex">The vertex to check.</param>
		/// <returns>
		/// true if the vertex represents a block; false otherwise.
		/// </returns>
		public bool IsBnode(Vertex vertex)
		{
			return vertex.Data is Graph;
		}
	}
}
