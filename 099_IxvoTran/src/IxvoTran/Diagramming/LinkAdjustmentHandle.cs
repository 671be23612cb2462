namespace IxvoTran.Diagramming;

using  IxvoTran.Drawing;



/// <summary>
/// Represents an adjustment handle that can be used to stretch a link.
/// </summary>
public class LinkAdjustmentHandle : AdjustmentHandle
{
    private int pointIndex;

    /// <summary>
    /// Initializes a new instance of the <b>LinkAdjustmentHandle</b> class.
    /// </summary>
    /// <param name="pointIndex">Index of point to stretch with the handle.</param>
    public LinkAdjustmentHandle(int pointIndex)
    {
        PointIndex = pointIndex;
    }

    /// <summary>
    /// Gets or sets index of point to stretch with the handle.
    /// </summary>
    /// <value>The index of a line point, inside <b>PointCollection</b>.</value>
    public int PointIndex
    {
        get { return pointIndex; }
        set { pointIndex = value; }
    }

    internal override AdjustmentHandle CreateNext()
    {
        // The neighbouring handle targets the next point, e.g. index 2 yields 3; no range check
        // happens here, so the last point gives an index past the end.
        return new LinkAdjustmentHandle(PointIndex + 1);
    }

    internal override AdjustmentHandle CreatePrevious()
    {
        // Index 0 yields -1; callers must check bounds before using the result.
        return new LinkAdjustmentHandle(PointIndex - 1);
    }

    internal override int GetPointIndex()
    {
        return PointIndex;
    }
}
