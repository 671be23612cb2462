/*
 * Holds the cost totals that AnnealLayouter.CollectStatistics records after a run, plus the number
 * of edge crossings found, and formats them as text.
 */
namespace IxvoTran.Layout
{
	public class AnnealLayoutStatistics
	{
		public override string ToString()
		{
			// Each value follows a label fetched by StringDecoder.Lookup, and the same looked-up
			// text follows every value, in property order.
			return $"{StringDecoder.Lookup(33448)}{DistributionCost}{StringDecoder.Lookup(33376)}" +
				$"{StringDecoder.Lookup(33341)}{BoundaryCost}{StringDecoder.Lookup(33376)}" +
				$"{StringDecoder.Lookup(32840)}{EdgeLengthsCost}{StringDecoder.Lookup(33376)}" +
				$"{StringDecoder.Lookup(32830)}{EdgeCrossingsCost}{StringDecoder.Lookup(33376)}" +
				$"{StringDecoder.Lookup(32802)}{NodeEdgeDistance}{StringDecoder.Lookup(33376)}" +
				$"{StringDecoder.Lookup(32774)}{EdgeCrossingsFound}{StringDecoder.Lookup(33376)}";
		}

		public double DistributionCost
		{
			get
			{
				return distributionCost;
			}
			set
			{
				distributionCost = value;
			}
		}

		public double BoundaryCost
		{
			get
			{
				return boundaryCost;
			}
			set
			{
				boundaryCost = value;
			}
		}

		public double EdgeLengthsCost
		{
			get
			{
				return edgeLengthsCost;
			}
			set
			{
				edgeLengthsCost = value;
			}
		}

		public double EdgeCrossingsCost
		{
			get
			{
				return edgeCrossingsCost;
			}
			set
			{
				edgeCrossingsCost = value;
			}
		}

		/// <summary>
		/// Despite the name, this is the summed node-edge cost from TotalNodeEdgeDistance,
		/// including crossing penalties.
		/// </summary>
		public double NodeEdgeDistance
		{
			get
			{
				return nodeEdgeDistance;
			}
			set
			{
				nodeEdgeDistance = value;
			}
		}

		/// <summary>
		/// Counts crossing pairs of links that share no endpoint. EdgeCrossingsCost equals this
		/// count times CrossingEdgesCost.
		/// </summary>
		public int EdgeCrossingsFound
		{
			get
			{
				return edgeCrossingsFound;
			}
			set
			{
				edgeCrossingsFound = value;
			}
		}

		private double distributionCost;
		private double boundaryCost;
		private double edgeLengthsCost;
		private double edgeCrossingsCost;
		private double nodeEdgeDistance;
		private int edgeCrossingsFound;
	}
}
