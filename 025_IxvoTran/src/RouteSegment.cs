using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Represents a segment of a link route together with its neighbouring segments.
/// </summary>
internal class RouteSegment
{
    /// <summary>
    /// The offset of the segment.
    /// </summary>
    public double Offset;
    /// <summary>
    /// Indicates whether the segment is vertical.
    /// </summary>
    public bool IsVertical;

    /// <summary>
    /// The coordinate of the segment.
    /// </summary>
    public double Position;

    /// <summary>
    /// Start and End are the extent of the rectangle along the segment: top to bottom when
    /// vertical, left to right when horizontal.
    /// </summary>
    public double Start;

    public double End;

    /// <summary>
    /// Neighbors is the ordered list of segments this one belongs to, and Index is its place in
    /// that list.
    /// </summary>
    public List<RouteSegment> Neighbors;

    public int Index;

    public RouteSegment(double offset, bool isVertical, double position, Bounds2 rect)
    {
        Offset = offset;
        IsVertical = isVertical;
        Position = position;
        if (isVertical)
        {
            Start = rect.Top;
            End = rect.Bottom;
        }
        else
        {
            Start = rect.Left;
            End = rect.Right;
        }
    }

    /// <summary>
    /// Adds the offset to the corresponding value of the point.
    /// </summary>
    /// <param name="indexes">The point to update.</param>
    public EdgePoint AddTo(EdgePoint indexes)
    {
        // A vertical segment moves along X, so its offset goes to HorizontalAdjacents; a
        // horizontal one goes to VerticalAdjacents.
        if (IsVertical)
            indexes.HorizontalAdjacents += Offset;
        else
            indexes.VerticalAdjacents += Offset;

        // EdgePoint is returned so a value-type point can be reassigned by the caller.
        return indexes;
    }

    /// <summary>
    /// Subtracts the offset from the corresponding value of the point.
    /// </summary>
    /// <param name="indexes">The point to update.</param>
    public EdgePoint RemoveFrom(EdgePoint indexes)
    {
        if (IsVertical)
            indexes.HorizontalAdjacents -= Offset;
        else
            indexes.VerticalAdjacents -= Offset;

        return indexes;
    }

    public double[] Interval
    {
        get
        {
            // Needs a neighbour on each side; the first or last segment of a list would throw
            // here.
            var prev = Neighbors[Index - 1].Position;
            var next = Neighbors[Index + 1].Position;
            // Always returns [min, max]; prev 8 and next 3 give {3, 8}.
            if (prev < next)
                return new double[]
                {
                    prev, next
                };
            return new double[]
            {
                next,
                prev
            };
        }
    }
}
