using System;
using System.Windows;
using IxvoTran;

/// <summary>
/// Represents a point where a graph link intersects with a horizontal
/// or vertical line.
/// </summary>
class LinkSegment : IComparable<LinkSegment>
{
    /// <summary>
    /// Gets or sets the link that this crossing belongs to.
    /// </summary>
    public IDiagramLink Link
    {
        get { return link; }
        set { link = value; }
    }

    /// <summary>
    /// Gets or sets the coordinate of the segment that this crossing lies on.
    /// </summary>
    public int Coord
    {
        get { return coord; }
        set { coord = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this crossing represents the
    /// beginning of a segment.
    /// </summary>
    public bool Start
    {
        get { return start; }
        set { start = value; }
    }

    /// <summary>
    /// Gets or sets the index of the link point of this crossing.
    /// </summary>
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    /// <summary>
    /// Gets or sets the second crossing which defines a link segment
    /// together with this one.
    /// </summary>
    public LinkSegment Paired
    {
        get { return paired; }
        set { paired = value; }
    }

    /// <summary>
    /// Gets or sets the lane of this crossing.
    /// </summary>
    public int Lane
    {
        get { return lane; }
        set { lane = value; }
    }
    
    /// <summary>
    /// Compares this instance with another crossing.
    /// </summary>
    /// <param name="other">A crossing to compare with this instance.</param>
    /// <returns>
    /// A value ordering the crossings by coordinate, with segment ends
    /// placed before segment beginnings at the same coordinate.
    /// </returns>
    public int CompareTo(LinkSegment other)
    {
        // At the same coordinate, segment ends sort before beginnings, so a sorted sweep closes
        // one segment before opening another there.
        if (Coord != other.Coord)
            return Coord.CompareTo(other.Coord);

        if ((!Start) && other.Start)
            return -1;

        if (Start && (!other.Start))
            return 1;

        return 0;
    }

    /// <summary>
    /// Computes the direction balance of this instance, i.e. on which side
    /// the adjacent link segments turn to.
    /// </summary>
    /// <returns>The direction balance.</returns>
    public int GetDirectionBalance()
    {
        // Requires Paired to be set, since the segment's ends are Index and Paired.Index.
        int lastPoint = Link.Points.Count - 1;
        int start = Math.Min(Index, Paired.Index);
        int end = Math.Max(Index, Paired.Index);
        Point startPt = Link.Points[start];
        Point endPt = Link.Points[end];

        // Each neighbouring point on the lesser side subtracts 1 and on the greater side adds 1.
        // For a vertical segment at x = 10, neighbours at 5 and 15 give 0, and both at 5 give -2.
        // A zero-length segment runs both blocks; a slanted one gives 0.
        int delta = 0;

        // vertical segment
        if (startPt.X == endPt.X)
        {
            // point before the segment
            if (start > 0)
            {
                Point prevBend = Link.Points[start - 1];
                if (prevBend.X < startPt.X)
                    delta--;
                if (prevBend.X > startPt.X)
                    delta++;
            }

            // point after the segment
            if (end + 1 <= lastPoint)
            {
                Point nextBend = Link.Points[end + 1];
                if (nextBend.X < startPt.X)
                    delta--;
                if (nextBend.X > startPt.X)
                    delta++;
            }
        }

        // horizontal segment
        if (startPt.Y == endPt.Y)
        {
            // point before the segment
            if (start > 0)
            {
                Point prevBend = Link.Points[start - 1];
                if (prevBend.Y < startPt.Y)
                    delta--;
                if (prevBend.Y > startPt.Y)
                    delta++;
            }

            // point after the segment
            if (end + 1 <= lastPoint)
            {
                Point nextBend = Link.Points[end + 1];
                if (nextBend.Y < startPt.Y)
                    delta--;
                if (nextBend.Y > startPt.Y)
                    delta++;
            }
        }

        return delta;
    }

    /// <summary>
    /// Compares two crossings with respect to their direction balances
    /// and the lengths of their segments.
    /// </summary>
    /// <param name="a">The first crossing to compare.</param>
    /// <param name="b">The second crossing to compare.</param>
    /// <returns>
    /// An integral value indicating whether the first argument is less than,
    /// greater than, or equal to the second argument.
    /// </returns>
    internal static int CompareByDirection(LinkSegment a, LinkSegment b)
    {
        int shiftA = a.GetDirectionBalance();
        int shiftB = b.GetDirectionBalance();

        // Balance is compared first, so -2 sorts before 0, and 0 before 2.
        if (shiftA != shiftB)
            return shiftA.CompareTo(shiftB);

        double distA = a.GetDistance();
        double distB = b.GetDistance();

        // Negative balances put shorter segments first, positive ones put longer segments first,
        // and zero balances with equal lengths compare equal.
        if (shiftA < 0)
            return distA.CompareTo(distB);

        if (shiftA > 0)
            return distB.CompareTo(distA);

        return 0;
    }

    /// <summary>
    /// Computes the length of the link segment defined by this crossing
    /// and its paired crossing.
    /// </summary>
    private double GetDistance()
    {
        Point a = Link.Points[Index];
        Point b = Link.Points[Paired.Index];
        return Utilities.Distance(a, b);
    }

    /// <summary>
    /// Determines whether the range occupied by this instance overlaps
    /// the range of the specified crossing.
    /// </summary>
    /// <param name="other">A crossing to check for overlap.</param>
    /// <returns>
    /// <strong>True</strong> if this instance overlaps the specified
    /// crossing, otherwise <strong>false</strong>.
    /// </returns>
    internal bool OverlapsWith(LinkSegment other)
	{
        int ctat1 = this.Coord;
        int ctat2 = this.Paired.Coord;
        int ctcr1 = other.Coord;
        int ctcr2 = other.Paired.Coord;

        // The range is inclusive, so [2,5] and [5,8] overlap. False is returned only when both of
        // the other crossing's ends lie strictly on one side.
        int min = Math.Min(ctat1, ctat2);
        int max = Math.Max(ctat1, ctat2);

        if (ctcr1 < min)
        {
            if (ctcr2 < min)
                return false;
        }
        if (ctcr1 > max)
        {
            if (ctcr2 > max)
                return false;
        }
        return true;
    }

    private IDiagramLink link;
    private int coord;
    private bool start;
    private int index;
    private LinkSegment paired;
    private int lane;
}
