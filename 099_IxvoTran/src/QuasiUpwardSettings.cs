using System.Drawing;

/// <summary>
/// Represents the quasi upward layout algorithm parameters.
/// </summary>
internal class QuasiUpwardSettings
{
    /// <summary>
    /// Gets or sets the space on each side of the diagram.
    /// </summary>
    public SizeF Margins { get; set; } = new(5f, 5f);

    /// <summary>
    /// Gets or sets a value determining whether links are drawn rounded.
    /// The default value is false.
    /// </summary>
    public bool RoundedLinks { get; set; } = false;

    /// <summary>
    /// Gets or sets the layout orientation.
    /// </summary>
    public RouteMode Orientation { get; set; } = RouteMode.Portrait;

    /// <summary>
    /// Gets or sets the distance between nodes.
    /// The default value is 20.
    /// </summary>
    public float NodeDistance { get; set; } = 20f;
}
