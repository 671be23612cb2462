/*
 * Orders layout edges ascending by their origin node's Bounds.Y when the mode is RouteMode.Top,
 * and by Bounds.X otherwise; equal positions compare as 0.
 */
using System.Collections.Generic;

internal class OrientationComparer : IComparer<LayoutEdge>
{
	private RouteMode lo;

	public OrientationComparer(RouteMode lo)
	{
		this.lo = lo;
	}

	public int Compare(LayoutEdge left, LayoutEdge right)
	{
		float leftPosition = 0;
		if (lo == RouteMode.Top)
			leftPosition = left.Origin.Bounds.Y;
		else
			leftPosition = left.Origin.Bounds.X;

		float rightPosition = 0;
		if (lo == RouteMode.Top)
			rightPosition = right.Origin.Bounds.Y;
		else
			rightPosition = right.Origin.Bounds.X;

		if (leftPosition < rightPosition) return -1;
		if (leftPosition > rightPosition) return 1;
		return 0;
	}
}
