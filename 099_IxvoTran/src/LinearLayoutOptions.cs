using System.Drawing;
using IxvoTran.Graphs;

/// <summary>
/// Provides settings for the linear layout algorithm.
/// </summary>
/// <remarks>
/// The nodes can be laid out either vertically or horizontally, in
/// forward or backward order. Cycles are broken automatically.
/// </remarks>
internal class LinearLayoutOptions
{
    /// <summary>
    /// Defaults: one horizontal row in forward order, 20 units between nodes, 5-unit margins on
    /// both axes, and links between neighbours left unbent.
    /// </summary>
    private RouteMode orientation = RouteMode.Horizontal;
    private LinkStyle direction = LinkStyle.Forwards;
    private float nodeDistance = 20;
    private SizeF margins = new SizeF(5, 5);
    private bool bendAdjacentLinks = false;

    /// <summary>
    /// Initialize default layout settings.
    /// </summary>
    public LinearLayoutOptions()
    {
    }

    /// <summary>
    /// Gets or sets the orientation of the generated layout.
    /// </summary>
    /// 
    /// <remarks>
    /// This property defines whether the nodes will be laid out
    /// horizontally, or vertically.
    /// </remarks>
    public RouteMode Orientation
    {
        get { return orientation; }
        set { orientation = value; }
    }

    /// <summary>
    /// Gets or sets the direction of the generated layout.
    /// </summary>
    /// 
    /// <remarks>
    /// This property defines whether the nodes are placed in forward
    /// or in reversed topological order.
    /// </remarks>
    public LinkStyle Direction
    {
        get { return direction; }
        set { direction = value; }
    }

    /// <summary>
    /// Number of units between consecutive nodes. Default value is 20.
    /// </summary>
    public float NodeDistance
    {
        get { return nodeDistance; }
        set { nodeDistance = value; }
    }

    /// <summary>
    /// Gets or sets the offset of the layout from the top-left corner of the diagram.
    /// </summary>
    public SizeF Margins
    {
        // Width is the x offset and Height the y offset of the layout.
        get { return margins; }
        set { margins = value; }
    }

    /// <summary>
    /// Gets or sets a value that determines whether links between adjacent nodes are bent. Default value is false.
    /// </summary>
    public bool BendAdjacentLinks
    {
        // When false, links between nodes adjacent in topological order get a flat curve without
        // the sideways bulge used for longer links.
        get { return bendAdjacentLinks; }
        set { bendAdjacentLinks = value; }
    }
}
