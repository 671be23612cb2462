using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Represents custom comparer for sorting links from top to bottom.
/// </summary>
class OriginYXComparer : IComparer<AnnealingLink>
{
	private Orientation2 axis;

	/// <summary>
	/// Creates instance of <see cref="OriginYXComparer"/> class.
	/// </summary>
	/// <param name="axis"> Arrangement axis. </param>
	public OriginYXComparer(Orientation2 axis)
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
		// Sorts by the origin's flow-axis coordinate: Y when the flow is vertical, X otherwise.
		if (axis == Orientation2.Vertical)
			xR = x.Origin.Bounds.Y;
		else
			xR = x.Origin.Bounds.X;

		double yR = 0;
		if (axis == Orientation2.Vertical)
			yR = y.Origin.Bounds.Y;
		else
			yR = y.Origin.Bounds.X;

		// Equal coordinates give zero, so List.Sort may leave such links in any order.
		if (xR < yR)
			return -1;

		if (xR > yR)
			return 1;

		return 0;
	}
}
