using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Represents custom comparer for sorting links from left to right.
/// </summary>
class OriginXYComparer : IComparer<AnnealingLink>
{
	private Orientation2 axis;

	/// <summary>
	/// Creates instance of <see cref="OriginXYComparer"/> class.
	/// </summary>
	/// <param name="axis"> Arrangement axis. </param>
	public OriginXYComparer(Orientation2 axis)
	{
		this.axis = axis;
	}

	/// <summary>
	/// Compares two links to each other.
	/// </summary>
	/// <param name="x"> First link. </param>
	/// <param name="y"> Second link. </param>
	/// <returns>Negative value if first one goes before second link, zero if they are equal and positive if second goes before first one.</returns>
	public int Compare(AnnealingLink x, AnnealingLink y)
	{
		double xR = 0;
		// Sorts by the origin's cross-axis coordinate, which is the opposite choice to
		// OriginYXComparer.
		if (axis == Orientation2.Vertical)
			xR = x.Origin.Bounds.X;
		else
			xR = x.Origin.Bounds.Y;

		double yR = 0;
		if (axis == Orientation2.Vertical)
			yR = y.Origin.Bounds.X;
		else
			yR = y.Origin.Bounds.Y;

		// Ties return zero, so links whose origins line up keep no fixed order.
		if (xR < yR)
			return -1;

		if (xR > yR)
			return 1;

		return 0;
	}
}
