namespace Drarotro.Look.Domain.GanttOptions
{
	/// <summary>
	/// A named set of link routing costs (see AvailableNamedRoutingOptions).
	/// </summary>
	public class RoutingCostOptions
	{
		public string Name { get; set; }
		public double LengthCost { get; set; }
		public double CrossingCost { get; set; }
		public double TurnCost { get; set; }
		public double GridSize { get; set; }
		public int QuickRouterGranularity { get; set; }
	}
}
