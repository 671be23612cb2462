using Microsoft.Maui.Graphics;

/// <summary>
/// Setup circular layout parameters.
/// </summary>
internal class CircularSettings
{
    private Size nodeSize;
    private double radius;
    private int startIndex;
    private double spacingFactor;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CircularSettings()
    {
        nodeSize = new Size(5, 5);
        // Because the default radius is non-zero, the radius is only computed from node sizes
        // after Radius is set to 0.
        radius = 60;
        spacingFactor = 1;
    }

    /// <summary>
    /// Gets or sets node size.
    /// </summary>
    public Size NodeSize
    {
        get
        {
            return nodeSize;
        }
        set
        {
            nodeSize = value;
        }
    }

    /// <summary>
    /// Gets or sets the circle radius, if specified 0 then a suitable one is calculated
    /// using node size.
    /// </summary>
    public double Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
        }
    }

    /// <summary>
    /// Gets or sets the value passed to the circular drawing when ordering the nodes.
    /// </summary>
    public int StartIndex
    {
        get
        {
            return startIndex;
        }
        set
        {
            startIndex = value;
        }
    }

    /// <summary>
    /// Distance between two nodes on the circle as multiplier to the diagonal of a node.
    /// Used only when radius is 0.
    /// </summary>
    public double SpacingFactor
    {
        get
        {
            return spacingFactor;
        }
        set
        {
            spacingFactor = value;
        }
    }
}
