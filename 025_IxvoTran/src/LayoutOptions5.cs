/// <summary>
/// Option bag for link routing. Setters do no checking, so negative margins or distances are kept
/// as given.
/// </summary>
internal class LayoutOptions5
{
	private System.Windows.Size margins;
	private bool roundedLinks;
	private Orientation2 orientation;
	private double nodeDistance;

	public LayoutOptions5()
	{
		// Defaults are 5 by 5 margins, no rounding, the zero value of Orientation2, and a node
		// distance of 20.
		margins = new System.Windows.Size(5, 5);
		roundedLinks = false;
		orientation = default(Orientation2);
		nodeDistance = 20;
	}

	/// <summary>
	/// Gets or sets a free margins space of nodes.
	/// </summary>
	public System.Windows.Size Margins
	{
		get { return margins; }
		set { margins = value; }
	}

	/// <summary>
	/// Gets or sets whether links rounding is applied.
	/// </summary>
	public bool RoundedLinks
	{
		get { return roundedLinks; }
		set { roundedLinks = value; }
	}

	/// <summary>
	/// Gets or sets the general orientation routing of the diagram links.
	/// </summary>
	public Orientation2 Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	/// <summary>
	/// Gets or sets the minimum distance between the nearby nodes, including margins.
	/// </summary>
	public double NodeDistance
	{
		get { return nodeDistance; }
		set { nodeDistance = value; }
	}
}
