using Orientation = Windows.UI.Xaml.Controls.Orientation;

namespace IxvoTran.Layout
{

/// <summary>
/// Specifies options for the triangular layout.
/// </summary>
[Licensing.Access(Licensing.AccessType.Unlimited)]
internal class TriangularLayoutInfo
{
    #region Variables

    private Orientation orientation;
    private bool nonPlanarLinks;
    private double margins;

    #endregion

    #region Constructor

    public TriangularLayoutInfo()
    {
        // Defaults: vertical orientation, straight non-planar links, and 75 units between grid
        // points.
        orientation = Orientation.Vertical;
        nonPlanarLinks = false;
        margins = 75;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the orientation of the layout.
    /// </summary>
    public Orientation Orientation
    {
        get { return orientation; }
        set { orientation = value; }
    }

    /// <summary>
    /// Gets or sets whether links that break planarity are routed through intermediate points.
    /// </summary>
    public bool NonPlanarLinks
    {
        get { return nonPlanarLinks; }
        set { nonPlanarLinks = value; }
    }

    /// <summary>
    /// Gets or sets the distance between adjacent grid points.
    /// </summary>
    public double Margins
    {
        // Grid coordinates are multiplied by this value.
        get { return margins; }
        set { margins = value; }
    }

    #endregion
}

} // IxvoTran.Layout
