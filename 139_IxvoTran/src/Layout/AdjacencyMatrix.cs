using System;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents an adjacency matrix. This is a representation of a graph in a form of 2D matrix.
	/// The rows and columns of the matrix represent the nodes in the graph. If there is an edge from node[i]
	/// to node[j], then the intersection of the i-th row and the j-th column in the matrix has a value of true,
	/// otherwise it has a vaue of false.
	/// </summary>
	internal class AdjacencyMatrix
	{
		/// <summary>
		/// A matrix that represents if there is an edge between two nodes.
		/// </summary>
		internal bool [,] NodesConnected;
		/// <summary>
		/// A matrix that represents if there is a directed edge from one node to another.
		/// </summary>
		internal bool[,] Edge;

		/// <summary>
		/// AdjacencyMatrix constructor.
		/// </summary>
		/// <param name="graph">The graph whose connectivity needs to be evaluated.</param>
		public AdjacencyMatrix(Graph graph)
		{
			// Node Index values must be in the range 0 to Count - 1, or the writes below go out of
			// bounds.
			this.NodesConnected = new bool[graph.Nodes.Count, graph.Nodes.Count];
			this.Edge = new bool[graph.Nodes.Count, graph.Nodes.Count];
            
			foreach(GraphLink link in graph.Links)
			{
				int originIndex = link.Origin.Index;
				int destIndex = link.Destination.Index;
				// NodesConnected is symmetric, and a self-loop sets its diagonal; Edge keeps only
				// the origin to destination direction.
				this.NodesConnected[destIndex, originIndex] = true;
				this.NodesConnected[originIndex, destIndex] = true;
				
				// Assuming directed link
				this.Edge[originIndex, destIndex] = true;
				
			}
	}
}
}
