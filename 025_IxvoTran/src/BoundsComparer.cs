using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Implements the interface IComparer.
/// This class is used to compare layout nodes by the position of their bounds.
/// </summary>
internal class BoundsComparer : IComparer<LayoutNode>
{
    /// <summary>
    /// Selects whether rows are ordered by Y one way or the other. Ties on Y are always broken by X
    /// in the same order for both values.
    /// </summary>
    public enum SortDirection
    {
        Ascending,
        Descending
    }

    private SortDirection direction;

    public BoundsComparer()
    {
        direction = SortDirection.Ascending;
    }

    public BoundsComparer(SortDirection direction)
    {
        this.direction = direction;
    }

    /// <summary>
    /// Compares two layout nodes.
    /// </summary>
    /// <param name="first">First node.</param>
    /// <param name="second">Second node.</param>
    /// <returns>It returns a 0 if the nodes are equal, 1 if the second is greater than the first and -1 otherwise.</returns>
    public int Compare(LayoutNode first, LayoutNode second)
    {
        // The same reference, including two nulls, counts as equal. A single null orders before
        // any node.
        if (first == second)
            return 0;
        if (first == null)
            return -1;
        if (second == null)
            return 1;

        // Each bounds variable is read from the opposite argument, and the comparisons below
        // depend on that pairing.
        Rect boundsFirst = LayoutExtensions.GetLayoutBounds(second);
        Rect boundsSecond = LayoutExtensions.GetLayoutBounds(first);

        //Round coordinates to avoid comparing very small numbers
        double x1 = Math.Round(boundsFirst.X, 2);
        // Rounding to two decimals puts positions such as 10.004 and 10.001 in the same row, so X
        // decides their order.
        double x2 = Math.Round(boundsSecond.X, 2);
        double y1 = Math.Round(boundsFirst.Y, 2);
        double y2 = Math.Round(boundsSecond.Y, 2);

        if (direction == SortDirection.Ascending)
        {
            // Nodes whose rounded Y values match are ordered by X alone.
            if (y1 == y2)
                return Comparer.Default.Compare(x1, x2);
            return Comparer.Default.Compare(y1, y2);
        }

        if (y1 == y2)
            return Comparer.Default.Compare(x1, x2);
        // The Y operands are reversed here, so this direction orders rows opposite to the branch
        // above.
        return Comparer.Default.Compare(y2, y1);
    }
}

/// <summary>
/// Implements the interface IComparer.
/// This class is used to compare layout nodes, bounds groups and rectangles by position.
/// </summary>
internal class MixedBoundsComparer : IComparer
{
	public enum ScanDirection
	{
		Ascending,
		Descending
	}

	private ScanDirection direction;

	public MixedBoundsComparer()
	{
		direction = ScanDirection.Ascending;
	}

	public MixedBoundsComparer(ScanDirection direction)
	{
		this.direction = direction;
	}

	/// <summary>
	/// Compares two objects.
	/// </summary>
	/// <param name="first">First object.</param>
	/// <param name="second">Second object.</param>
	/// <returns>It returns a 0 if the objects are equal, 1 if the second is greater than the first and -1 otherwise.</returns>
	public int Compare(object first, object second)
	{
		if (first == second)
			return 0;
		if (first == null)
			return -1;
		if (second == null)
			return 1;

	
		Rect boundsFirst;
		Rect boundsSecond;
		
		// Any object that is not a Rect, BoundsGroup or LayoutNode sorts before the other
		// argument, whichever side it is on. Two such objects can therefore each sort before the
		// other.
		if (!(second is Rect || second is BoundsGroup || second is LayoutNode))
			return -1;
		if (!(first is Rect || first is BoundsGroup || first is LayoutNode))
			return -1;

		if (second is LayoutNode)
			boundsFirst = LayoutExtensions.GetLayoutBounds(second as LayoutNode);
		else if ( second is BoundsGroup)
			boundsFirst = (second as BoundsGroup).Bounds;
		else if (second is Rect)
			boundsFirst = (Rect)second;
		else boundsFirst = Rect.Empty;
		if (first is LayoutNode)
			boundsSecond = LayoutExtensions.GetLayoutBounds(first as LayoutNode);
		else if (first is BoundsGroup)
			boundsSecond = (first as BoundsGroup).Bounds;
		else if (first is Rect)
			boundsSecond = (Rect)first;
		else boundsSecond = Rect.Empty;

		//Round coordinates to avoid comparing very small numbers
		double x1, x2, y1, y2;
		// The types of both arguments pick the measurement. Rects and groups compare by
		// the centre of their bounds, and nodes compare by aligned position. Mixing a node with a
		// non-node therefore compares both by the centre of their bounds.
		if (!(second is LayoutNode && first is LayoutNode))
		{
			x1 = Math.Round(RectGeometry.GetCenter(boundsFirst).X, 2);
			x2 = Math.Round(RectGeometry.GetCenter(boundsSecond).X, 2);
			y1 = Math.Round(RectGeometry.GetCenter(boundsFirst).Y, 2);
			y2 = Math.Round(RectGeometry.GetCenter(boundsSecond).Y, 2);
		}
		else
		{
			x1 = Math.Round(LayoutExtensions.GetAlignedPosition(second as LayoutNode).X, 2);
			x2 = Math.Round(LayoutExtensions.GetAlignedPosition(first as LayoutNode).X, 2);
			y1 = Math.Round(LayoutExtensions.GetAlignedPosition(second as LayoutNode).Y, 2);
			y2 = Math.Round(LayoutExtensions.GetAlignedPosition(first as LayoutNode).Y, 2);
		}

		// The branch taken for Descending compares Y in the same operand order that BoundsComparer
		// uses for Ascending.
		if (direction == ScanDirection.Descending)
		{
			if (y1 == y2)
				return Comparer.Default.Compare(x1, x2);
			return Comparer.Default.Compare(y1, y2);
		}
		else
		{
			if (y1 == y2)
				return Comparer.Default.Compare(x1, x2);
			return Comparer.Default.Compare(y2, y1);

		}

	}
}
