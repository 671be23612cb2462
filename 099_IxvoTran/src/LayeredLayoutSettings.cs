using System.Drawing;
using IxvoTran.Diagramming;

/// <summary>
/// Represents the layered layout algorithm parameters.
/// </summary>
internal class LayeredLayoutSettings
{
    /// <summary>
    /// Initializes a new LayeredLayoutSettings instance.
    /// </summary>
    public LayeredLayoutSettings()
    {
        GridSize = 25f;
        Margins = new SizeF(10f, 10f);

        BendDistance = 0.5f;
        NodeDistance = 25f;
        LayerDistance = 10f;

        GraphOrientation = RouteMode.Portrait;
        GraphDirection = LinkStyle.TopToBottom;

        // Zero means no fixed seed, so repeated runs may differ.
        RandomSeed = 0;
    }

    /// <summary>
    /// Initializes a new LayeredLayoutSettings instance.
    /// </summary>
    /// <param name="gridSize">Size of the grid cell.</param>
    /// <param name="margins">Margins space.</param>
    /// <param name="bendDistance">Bend distance.</param>
    /// <param name="layerDistance">Layer distance.</param>
    /// <param name="nodeDistance">Node distance.</param>
    public LayeredLayoutSettings(float gridSize, SizeF margins, float bendDistance, float layerDistance, float nodeDistance)
    {
        // This overload leaves the orientation, direction and start and end orientations at their
        // property initialiser values.
        BendDistance = bendDistance;
        GridSize = gridSize;
        Margins = margins;
        NodeDistance = nodeDistance;
        LayerDistance = layerDistance;

        RandomSeed = 0;
    }

    /// <summary>
    /// Gets or sets the bend distance.
    /// </summary>
    public float BendDistance { get; set; } = 0.5f;

    /// <summary>
    /// Gets or sets the size of the grid cell.
    /// </summary>
    public float GridSize { get; set; } = 25f;

    /// <summary>
    /// Gets or sets the margins space.
    /// </summary>
    public SizeF Margins { get; set; } = new(10f, 10f);

    /// <summary>
    /// Gets or sets the node distance.
    /// </summary>
    public float NodeDistance { get; set; } = 25f;

    /// <summary>
    /// Gets or sets the layer distance.
    /// </summary>
    public float LayerDistance { get; set; } = 10f;

    /// <summary>
    /// Gets or sets the graph direction.
    /// </summary>
    public LinkStyle GraphDirection { get; set; } = LinkStyle.TopToBottom;

    /// <summary>
    /// Gets or sets the graph orientation.
    /// </summary>
    public RouteMode GraphOrientation { get; set; } = RouteMode.Portrait;

    /// <summary>
    /// Gets or sets the random seed.
    /// </summary>
    /// <remarks>This property sets the random seed of the
    /// algorithm. Values greater than zero initialize algorithms with
    /// a specific random seed. If zero is specified, layouts produced by the algorithm
    /// are not guaranteed to be identical between different invocations.
    /// </remarks>
    public int RandomSeed { get; set; } = 0;

    /// <summary>
    /// Gets or sets the direction of the link that connects first pair of nodes.
    /// </summary>
    public Orientation StartOrientation { get; set; }
    
    /// <summary>
    /// Gets or sets the direction of the link that connect the last pair of nodes.
    /// </summary>
    public Orientation EndOrientation { get; set; }
}
