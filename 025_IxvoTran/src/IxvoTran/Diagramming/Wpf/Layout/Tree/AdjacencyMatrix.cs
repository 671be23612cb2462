using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Tree
{
	/// <summary>
	/// Convenience class, used to check graph planarity.
	/// </summary>
	class AdjacencyMatrix
	{
		internal bool[,] Cell;
		internal bool[,] _Cell;

        /// <summary>
        /// Initializes the AdjacencyMatrix object to represent given graph.
        /// </summary>
		public AdjacencyMatrix(PlanarGraph graph)
		{
			// Indexed by node Index, which must lie in 0..Nodes.Count-1 for every link end.
			Cell = new bool[graph.Nodes.Count, graph.Nodes.Count];
			_Cell = new bool[graph.Nodes.Count, graph.Nodes.Count];

			foreach (PlanarLink link in graph.Links)
			{
				int oi = link.Origin.Index;
				int di = link.Destination.Index;

				// Cell is symmetric for undirected adjacency; _Cell keeps only the
				// origin-to-destination direction.
				Cell[di, oi] = true;
				Cell[oi, di] = true;
				_Cell[oi, di] = true;
			}
		}
	}
}
