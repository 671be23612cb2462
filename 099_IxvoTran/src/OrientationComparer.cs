using System.Collections.Generic;

/// <summary>
/// Sorts links by the top of their origin node for RouteMode.Top and by its left edge for any other
/// mode.
/// </summary>
internal class OrientationComparer : IComparer<LayoutEdge>
{
	private RouteMode lo;

	public OrientationComparer(RouteMode lo)
	{
		this.lo = lo;
	}

	public int Compare(LayoutEdge left, LayoutEdge right)
	{
		float l0 = 0;
		if (lo == RouteMode.Top)
			l0 = left.Origin.Bounds.Y;
		else
			l0 = left.Origin.Bounds.X;

		float l1 = 0;
		if (lo == RouteMode.Top)
			l1 = right.Origin.Bounds.Y;
		else
			l1 = right.Origin.Bounds.X;

		if (l0 < l1) return -1;
		if (l0 > l1) return 1;
		return 0;
	}
}
