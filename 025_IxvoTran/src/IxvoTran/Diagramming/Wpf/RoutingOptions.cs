namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The settings of link routing (Diagram.RoutingOptions): when links are routed again, how
	/// their ends are anchored, the routing grid and the costs the route search weighs.
	/// Written from its callers (the controllers, the routing grid, the flow layout); the grid
	/// search (IxvoTran.Layout.Router) reads them through IxvoTran.Layout.RoutingOptions.
	/// </summary>
	public class RoutingOptions : IxvoTran.Layout.RoutingOptions
	{
		/// <summary>Gets or sets when the links are routed again.</summary>
		public RerouteLinks TriggerRerouting { get; set; } = RerouteLinks.WhenModified;

		/// <summary>Gets or sets how routed link ends keep their anchor points.</summary>
		public Anchoring Anchoring { get; set; } = Anchoring.Reassign;

		/// <summary>Gets or sets the cell size of the routing grid.</summary>
		public double GridSize { get; set; } = 4;

		/// <summary>Gets or sets whether routes keep away from other links.</summary>
		public bool AvoidOverlaps { get; set; } = true;

		/// <summary>Gets or sets how fine the routing grid is.</summary>
		public Granularity Granularity { get; set; } = Granularity.Normal;

		/// <summary>Gets or sets the cost of each grid cell a route passes.</summary>
		public byte LengthCost { get; set; } = 2;

		/// <summary>Gets or sets the cost of each turn of a route.</summary>
		public byte TurnCost { get; set; } = 20;

		/// <summary>Gets or sets the cost of crossing another link.</summary>
		public byte CrossingCost { get; set; }

		/// <summary>Gets or sets the extra cost of the cells near nodes, which keeps routes apart
		/// from them; it fades with the distance from the node.</summary>
		public byte NodeVicinityCost { get; set; } = 20;

		/// <summary>Gets or sets how far from nodes the vicinity cost applies.</summary>
		public double NodeVicinitySize { get; set; } = 3;

		bool IxvoTran.Layout.RoutingOptions.IgnoreAnchoring
		{
			get { return Anchoring == Anchoring.Ignore; }
		}
	}
}
