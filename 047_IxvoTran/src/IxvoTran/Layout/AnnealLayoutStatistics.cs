using Microsoft.Maui.Graphics;
using IxvoTran.Graphs;
using IxvoTran.Layout;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Contains cost analysis for laying out a diagram using AnnealLayout method.
	/// </summary>
	public class AnnealLayoutStatistics
	{
		/// <summary>
		/// When filled by ReportStatistics, each cost is already multiplied by its weight from the
		/// settings, and EdgeCrossingsCost is EdgeCrossingsFound times the crossing weight.
		/// </summary>
		double distributionCost;
		double boundaryCost;
		double edgeLengthsCost;
		double edgeCrossingsCost;
		double nodeEdgeDistance;
		int edgeCrossingsFound;

		/// <summary>
		/// Provides a string representation of the object.
		/// </summary>
		/// <returns>A string describing the statistics.</returns>
		public override string ToString()
		{
			// Every value ends with CRLF, including the last. Doubles are formatted with the
			// current culture, so the decimal separator can vary.
			return "" 
				+ "DistributionCost: " + DistributionCost + "\r\n"
				+ "BoundaryCost: " + BoundaryCost + "\r\n"
				+ "EdgeLengthsCost: " + EdgeLengthsCost + "\r\n"
				+ "EdgeCrossingsCost: " + EdgeCrossingsCost + "\r\n"
				+ "NodeEdgeDistance: " + NodeEdgeDistance + "\r\n"
				+ "EdgeCrossingsFound: " + EdgeCrossingsFound + "\r\n";
		}

		/// <summary>
		/// Gets or sets the distribution cost.
		/// </summary>
		/// <value>The distribution cost.</value>
		public double DistributionCost
		{
			get { return distributionCost; }
			set { distributionCost = value; }
		}
		
		/// <summary>
		/// Gets or sets the boundary cost.
		/// </summary>
		/// <value>The boundary cost.</value>
		public double BoundaryCost
		{
			get { return boundaryCost; }
			set { boundaryCost = value; }
		}

		/// <summary>
		/// Gets or sets the edge lengths cost.
		/// </summary>
		/// <value>The edge lengths cost.</value>
		public double EdgeLengthsCost
		{
			get { return edgeLengthsCost; }
			set { edgeLengthsCost = value; }
		}

		/// <summary>
		/// Gets or sets the edge crossings cost.
		/// </summary>
		/// <value>The edge crossings cost.</value>
		public double EdgeCrossingsCost
		{
			get { return edgeCrossingsCost; }
			set { edgeCrossingsCost = value; }
		}

		/// <summary>
		/// Gets or sets the node-edge distance.
		/// </summary>
		/// <value>The node edge distance.</value>
		public double NodeEdgeDistance
		{
			get { return nodeEdgeDistance; }
			set { nodeEdgeDistance = value; }
		}

		/// <summary>
		/// Gets or sets the number of edge crossings found.
		/// </summary>
		/// <value>The edge crossings found.</value>
		public int EdgeCrossingsFound
		{
			get { return edgeCrossingsFound; }
			set { edgeCrossingsFound = value; }
		}

	}

}
