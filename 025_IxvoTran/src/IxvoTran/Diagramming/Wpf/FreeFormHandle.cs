namespace IxvoTran.Diagramming.Wpf;

/// <summary>
/// Represents an adjustment handle that is associated with a point of FreeFormNode.
/// </summary>
public class FreeFormHandle : AdjustmentHandle
{
    /// <summary>
    /// Gets or sets the index of the point being adjusted.
    /// </summary>
    public int PointIndex
    {
        get { return pointIndex; }
        set { pointIndex = value; }
    }

    private int pointIndex = 0;
}
