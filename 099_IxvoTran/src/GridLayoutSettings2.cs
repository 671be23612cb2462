/*
 * Holds grid placement options: orientation (default TopToBottom), whether crossing links get bend
 * points (default off), and the spacing that scales each integer grid point (default 20).
 */
using IxvoTran.Diagramming;
using IxvoTran.Graphs;

internal class GridLayoutSettings2
{
	RouteMode orientation;
	bool bendNonplanarLinks;
	float gridSize;

	public GridLayoutSettings2()
	{
		orientation = RouteMode.TopToBottom;
		bendNonplanarLinks = false;
		gridSize = 20f;
	}

	public RouteMode Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	public bool BendNonplanarLinks
	{
		get { return bendNonplanarLinks; }
		set { bendNonplanarLinks = value; }
	}

	public float GridSize
	{
		get { return gridSize; }
		set { gridSize = value; }
	}
}
