/// <summary>
/// Holds the settings Arrange reads: Orientation, BranchPadding (default 12) and LinkPadding
/// (default 4) go to MeasureBreadth, and NodeDistance (default 20) goes to PlaceChildren.
/// </summary>
[Access(LayoutMode.None)]
internal class TreeLayoutOptions
{
	private RouteMode orientation;
	private float branchPadding = 12;
	private float linkPadding = 4;
	private float nodeDistance = 20;

	public TreeLayoutOptions()
	{
	}

	public RouteMode Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	public float BranchPadding
	{
		get { return branchPadding; }
		set { branchPadding = value; }
	}

	public float LinkPadding
	{
		get { return linkPadding; }
		set { linkPadding = value; }
	}

	public float NodeDistance
	{
		get { return nodeDistance; }
		set { nodeDistance = value; }
	}
}
