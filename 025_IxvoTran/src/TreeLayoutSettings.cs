/// <summary>
/// Represents configurable options for the tree layout.
/// </summary>
[Marker(ItemKind.None)]
class TreeLayoutSettings
{
    /// <summary>
    /// Defaults are 45 between branches, 15 between links and 75 between nodes. Orientation starts
    /// at the enum's default value.
    /// </summary>
    private Orientation2 orientation;
    private double branchPadding = 45;
    private double linkPadding = 15;
    private double nodeDistance = 75;

    #region Options

    /// <summary>
    /// Gets or sets the preferred direction of the graph.
    /// </summary>
    public Orientation2 Orientation
    {
        get { return orientation; }
        set { orientation = value; }
    }

    /// <summary>
    /// Gets or sets the minimum span between two branches in the graph.
    /// </summary>
    public double BranchPadding
    {
        get { return branchPadding; }
        set { branchPadding = value; }
    }

    /// <summary>
    /// Gets or sets the minimum visible gap between two graph links.
    /// </summary>
    public double LinkPadding
    {
        get { return linkPadding; }
        set { linkPadding = value; }
    }

    /// <summary>
    /// Gets or sets the distance between two adjacent graph nodes
    /// from the same hierarchy branch.
    /// </summary>
    public double NodeDistance
    {
        get { return nodeDistance; }
        set { nodeDistance = value; }
    }

    #endregion
}
