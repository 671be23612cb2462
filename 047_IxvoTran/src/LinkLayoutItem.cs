/*
 * Stands for a direct edge between two nodes: it takes no width and only draws its edge through a
 * lane at the given center.
 */
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

class LinkLayoutItem : LayoutItem
{
	internal LinkLayoutItem(TreeLayout2 owner, BoxEdge edge) : base(owner)
	{
		ParentEdge = edge;
	}

	internal override double MeasureSpan(double nodeSpacing, double linkSpacing, FlowDirection direction)
	{
		return 0;
	}

	/// <summary>
	/// Routes the edge with four points between the left or top anchors of both nodes, with the
	/// middle segment on center. Returns the source's GetAcrossEndEdge, so it adds no length past
	/// the source.
	/// </summary>
	internal override double PlaceChildren(double center, double position, double levelSpacing, FlowDirection direction)
	{
		Point start = RectAnchors.LeftOrTopAnchor(ParentEdge.Source, direction);
		Point end = RectAnchors.LeftOrTopAnchor(ParentEdge.Target, direction);
		if (direction == FlowDirection.Forward)
		{
			RectAnchors.SetPoints(ParentEdge, new Point[] {
				start, new Point(center, start.Y), new Point(center, end.Y), end });
		}
		else
		{
			RectAnchors.SetPoints(ParentEdge, new Point[] {
				start, new Point(start.X, center), new Point(end.X, center), end });
		}
		return RectAnchors.GetAcrossEndEdge(ParentEdge.Source, direction);
	}

	/// <summary>
	/// It has no edges of its own to chain, so both edge queries return null.
	/// </summary>
	internal override List<BoxEdge> GetOutgoingEdges()
	{
		return null;
	}

	internal override List<BoxEdge> GetIncomingEdges()
	{
		return null;
	}
}
