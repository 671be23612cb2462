using Windows.Foundation;
using Orientation = Windows.UI.Xaml.Controls.Orientation;

namespace IxvoTran.Layout
{

/// <summary>
/// Specifies options for the treemap layout.
/// </summary>
[Licensing.Access(Licensing.AccessType.Unlimited)]
internal class TreeMapLayoutInfo
{
    #region Variables

    private Orientation orientation;
    private bool squarified;
    private double nodeHeaderSize;
    private Rect bounds;
    private double nodeMinimalSize;
    private double nodeContentsMargin;

    #endregion

    #region Constructor

    /// <summary>
    /// Nothing is initialised, so every option starts at its type default, including an empty
    /// Bounds.
    /// </summary>
    public TreeMapLayoutInfo() { }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the direction in which nodes are sliced.
    /// </summary>
    public Orientation Orientation
    {
        get { return orientation; }
        set { orientation = value; }
    }

    /// <summary>
    /// Gets or sets whether the squarified algorithm is used.
    /// </summary>
    public bool Squarified
    {
        get { return squarified; }
        set { squarified = value; }
    }

    /// <summary>
    /// Gets or sets the size of node headers.
    /// </summary>
    public double NodeHeaderSize
    {
        get { return nodeHeaderSize; }
        set { nodeHeaderSize = value; }
    }

    /// <summary>
    /// Gets or sets the area in which nodes are arranged.
    /// </summary>
    public Rect Bounds
    {
        get { return bounds; }
        set { bounds = value; }
    }

    /// <summary>
    /// Gets or sets the minimal node size.
    /// </summary>
    public double NodeMinimalSize
    {
        get { return nodeMinimalSize; }
        set { nodeMinimalSize = value; }
    }

    /// <summary>
    /// Gets or sets the margin between a node and its children.
    /// </summary>
    public double NodeContentsMargin
    {
        get { return nodeContentsMargin; }
        set { nodeContentsMargin = value; }
    }

    #endregion
}

} // IxvoTran.Layout
