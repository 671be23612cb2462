/*
 * Adds and removes bend points on straight-segment links, keeping any subordinate group told of
 * each change. CurvedRouter also calls these two methods through the shared Instance.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using Utilities = IxvoTran.Utilities;

/// <summary>
/// A router for polyline links.
/// </summary>
internal class PolylineRouter : LinkRouter2
{
	public static PolylineRouter Instance = new PolylineRouter();

	/// <summary>
	/// Removes the point only when it lies almost on the line between its neighbours. For prev
	/// (0,0) and next (70,0), the limit is 70 / 35 = 2, so a point 1.5 units off the line is
	/// removed and one 2 units off is kept. hitPointIndex must have a neighbour on each side.
	/// </summary>
	public override bool TryRemovePoint(DiagramLink link, int hitPointIndex)
	{
		var points = link.Points;
		Point prev = points[hitPointIndex - 1];
		Point point = points[hitPointIndex];
		Point next = points[hitPointIndex + 1];

		var distNextPrev = Utilities.Distance(prev, next);

		if (Utilities.DistToLineSegment(point, prev, next) * 35 < distNextPrev)
		{
			points.RemoveAt(hitPointIndex);
			if (link.SubordinateGroup != null)
				link.SubordinateGroup.NotifyPointsChanged(false, hitPointIndex, 1);
			return true;
		}

		return false;
	}

	public override int InsertHitPointAt(DiagramLink link, int itemAtSegment, Point point)
	{
		// The new point goes right after the segment's start point, and its index is returned.
		var insertAt = itemAtSegment + 1;
		link.Points.Insert(insertAt, point);
		if (link.SubordinateGroup != null)
			link.SubordinateGroup.NotifyPointsChanged(true, insertAt, 1);
		return insertAt;
	}

	public override bool ShouldResetForSelfLoop(DiagramLink link)
	{
		// A self-loop is reset only when the link has a single segment.
		return link.SegmentCount == 1;
	}
}
