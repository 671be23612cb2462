namespace IxvoTran.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Layout/RoutingOptions.cs (WPF copy), with the float
	// grid size of its GDI+ callers (GraphLayoutHelper, RouteFinder).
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

		float GridSize { get; set; }

		byte NodeVicinityCost { get; }

		bool IgnoreAnchoring { get; }
	}
}
