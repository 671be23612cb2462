/// <summary>
/// Holds grid routing settings: flow direction, Forward by default; cell size, 15; and spacing
/// between nested routes, 1.
/// </summary>
internal class GridOptions
{
	FlowDirection direction = FlowDirection.Forward;
	double distance = 15;
	double margin = 1;

	public FlowDirection RoutingDirection
	{
		get { return direction; }
		set { direction = value; }
	}

	public double CellSize
	{
		get { return distance; }
		set { distance = value; }
	}

	public double RouteSpacing
	{
		get { return margin; }
		set { margin = value; }
	}
}
