using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// What the planarity test and the PQ-tree embedding of one biconnected block take and give
	/// back: an st-ordering to use instead of computing one, an edge order wanted around the last
	/// vertex, and the PQ-tree kept when asked for.
	/// </summary>
	internal class BlockPlanarityInfo
	{
		/// <summary>
		/// The st-ordering of the block's vertices; null lets the block compute its own.
		/// </summary>
		internal List<Vertex> stOrdering;

		/// <summary>
		/// The edge order wanted around the last vertex of the st-ordering; null leaves the
		/// order free.
		/// </summary>
		internal List<Edge> edgeOrdering;

		/// <summary>
		/// Whether the PQ-tree built by the test or the embedding is kept in pqTree.
		/// </summary>
		internal bool computePQTree;

		/// <summary>
		/// The PQ-tree kept after the test or the embedding.
		/// </summary>
		internal PQTree<Edge> pqTree;

		public BlockPlanarityInfo()
		{
		}

		public BlockPlanarityInfo(List<Vertex> stOrdering, bool computePQTree)
		{
			this.stOrdering = stOrdering;
			this.computePQTree = computePQTree;
		}

		/// <summary>
		/// The st-ordering as the planarity test reads it.
		/// </summary>
		internal List<Vertex> postVertices
		{
			get { return stOrdering; }
		}

		/// <summary>
		/// The st-ordering as the PQ-tree embedding reads it.
		/// </summary>
		internal List<Vertex> stNumbering
		{
			get { return stOrdering; }
		}

		/// <summary>
		/// The wanted edge order as the PQ-tree embedding reads it.
		/// </summary>
		internal List<Edge> constrainedDiagramLastVertexOrder
		{
			get { return edgeOrdering; }
		}

		/// <summary>
		/// Whether the PQ-tree embedding keeps its tree.
		/// </summary>
		internal bool constrainedDiagramGenerateTree
		{
			get { return computePQTree; }
		}

		/// <summary>
		/// The tree kept by the PQ-tree embedding.
		/// </summary>
		internal PQTree<Edge> constrainedDiagramReducedTree
		{
			get { return pqTree; }
			set { pqTree = value; }
		}

		/// <summary>
		/// The kept tree as the clustered planarity code reads it.
		/// </summary>
		internal PQTree<Edge> ipqTree
		{
			get { return pqTree; }
		}
	}
}
