namespace IxvoTran.Layout
{
	using System;
	using System.Collections.Generic;
	using Windows.Foundation;

	[Access(AccessType.Internal)]
	class Layer : List<GraphNode>
	{
		public Layer()
		{
		}
	}

	/// <summary>
	/// Used to order node set by node priority.
	/// </summary>
	[Access(AccessType.Internal)]
	class NodePriorityComparer : IComparer<GraphNode>
	{
		private bool minTie;

		/// <summary>
		/// Creates the NodePriorityComparer class.
		/// </summary>
		public NodePriorityComparer(bool minTie)
		{
			this.minTie = minTie;
		}

		/// <summary>
		/// Compares two nodes by their priority.
		/// </summary>
		/// <param name="n1">First node.</param>
		/// <param name="n2">Second node.</param>
		/// <returns>A negative number if n1 less than n2, zero if they're equal, and a positive number otherwise.</returns>
		public int Compare(GraphNode n1, GraphNode n2)
		{
			// Both nodes must carry LayeredLayoutNodeData in Data.
			LayeredLayoutNodeData d1 = n1.Data as LayeredLayoutNodeData;
			LayeredLayoutNodeData d2 = n2.Data as LayeredLayoutNodeData;

			// Sorts by descending mean of AreaBelow and AreaAbove. Ties fall back to Key only when
			// minTie is set, which makes the order deterministic.
			double n1Average = (d1.AreaBelow + d1.AreaAbove) / 2;
			double n2Average = (d2.AreaBelow + d2.AreaAbove) / 2;
			if (Math.Abs(n1Average - n2Average) < double.Epsilon)
			{
				if (!this.minTie)
					return 0;

				return d1.Key.CompareTo(d2.Key);
			}
			else
				if (n1Average < n2Average)
					return 1;
				else
					return -1;
		}
	}

	/// <summary>
	/// Represents node comparer that uses median value heuristic.
	/// </summary>
	[Access(AccessType.Internal)]
	class NodeComparer : IComparer<GraphNode>
	{
		private Layer layer;
		private bool minTie;

		/// <summary>
		/// Creates the NodeComparer class.
		/// </summary>
		public NodeComparer(Layer layer, bool minTie)
		{
			this.layer = layer;
			this.minTie = minTie;
		}

		/// <summary>
		/// Compares two node values and returns value indicating if one is less than, equal to, or greater than the other.
		/// </summary>
		/// <param name="x">The first node to compare.</param>
		/// <param name="y">The second node to compare.</param>
		/// <returns>Value indicating if x is less than, equal to, or greater than y.</returns>
		public int Compare(GraphNode x, GraphNode y)
		{
			GraphNode n1 = x;
			GraphNode n2 = y;

			double n1Average = LayeredLayout.MedianValue(n1);
			double n2Average = LayeredLayout.MedianValue(n2);
			// Ties on the median favour the higher in-degree first, then Key when minTie is set.
			if (Math.Abs(n1Average - n2Average) < double.Epsilon)
			{
				if (n1.InDegree == n2.InDegree)
				{
					if (!this.minTie)
						return 0;

					return (n1.Data as LayeredLayoutNodeData).Key.CompareTo(
						   (n2.Data as LayeredLayoutNodeData).Key);
				}
				else
					if (n1.InDegree < n2.InDegree)
						return 1;
					else
						return -1;
			}
			else
			{
				double precisionNumberDiff = 1000;
				// Scaling by 1000 does not change the sign, so this orders by ascending median.
				if ((n2Average - n1Average) * precisionNumberDiff > 0)
					return -1;
				else
					if ((n2Average - n1Average) * precisionNumberDiff < 0)
						return 1;
					else
					{
						if (!this.minTie)
							return 0;

						return (n1.Data as LayeredLayoutNodeData).Key.CompareTo(
							   (n2.Data as LayeredLayoutNodeData).Key);
					}
			}
		}
	}
}
