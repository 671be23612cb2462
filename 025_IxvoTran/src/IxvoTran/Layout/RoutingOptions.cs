namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides link routing options.
	/// </summary>
	public interface RoutingOptions
	{
		/// <summary>
		/// Costs are bytes, limited to 0 to 255; only GridSize has a setter.
		/// </summary>
		byte LengthCost { get; }

		byte TurnCost { get; }

		double GridSize { get; set; }

		byte NodeVicinityCost { get; }

		bool IgnoreAnchoring { get; }
	}
}
