namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents cost data collected by an anneal layout after its execution.
	/// </summary>
	public class AnnealLayoutStatistics
	{
		#region Fields

		/// <summary>
		/// All figures stay zero until set. The setters store any value as given, with no range
		/// check, so negative or NaN costs pass through unchanged.
		/// </summary>
		private double distributionCost;
		private double boundaryCost;
		private double edgeLengthsCost;
		private double edgeCrossingsCost;
		private double nodeEdgeDistance;
		/// <summary>
		/// This is a whole-number count, kept apart from the double EdgeCrossingsCost.
		/// </summary>
		private int edgeCrossingsFound;
		
		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="AnnealLayoutStatistics"/> class.
		/// </summary>
		public AnnealLayoutStatistics() { }

		#endregion
		#region Public Methods

		/// <summary>
		/// Returns the debug string of this <see cref="AnnealLayoutStatistics"/>.
		/// </summary>
		/// <returns>Debug information.</returns>
		public override string ToString()
		{
			string ret = "";

			// Numbers use the current culture's format, so the decimal separator differs by
			// locale. Every line ends with \r\n, the last one included, so the summary always
			// closes with a line break.
			ret += "DistributionCost: " + DistributionCost.ToString() + "\r\n";
			ret += "BoundaryCost: " + BoundaryCost.ToString() + "\r\n";
			ret += "EdgeLengthsCost: " + EdgeLengthsCost.ToString() + "\r\n";
			ret += "EdgeCrossingsCost: " + EdgeCrossingsCost.ToString() + "\r\n";
			ret += "NodeEdgeDistance: " + NodeEdgeDistance.ToString() + "\r\n";
			ret += "EdgeCrossingsFound: " + EdgeCrossingsFound.ToString() + "\r\n";

			return ret;
		}

		#endregion
		#region Public Properties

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
		/// Gets or sets the edge length cost.
		/// </summary>
		/// <value>The edge length cost.</value>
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
		/// Gets or sets the node edge distance.
		/// </summary>
		/// <value>The node edge distance.</value>
		public double NodeEdgeDistance
		{
			get { return nodeEdgeDistance; }
			set { nodeEdgeDistance = value; }
		}

		/// <summary>
		/// Gets or sets the edge crossings found.
		/// </summary>
		/// <value>The edge crossings.</value>
		public int EdgeCrossingsFound
		{
			get { return edgeCrossingsFound; }
			set { edgeCrossingsFound = value; }
		}

		#endregion
	}
}
