/*
 * Chains layout items one after another along the flow direction. MeasureSpan takes the widest
 * item and adds one linkSpacing per lane counted in index, leaving room on the far side.
 * PlaceChildren places each item a level past the previous one and draws parallel straight edges
 * between consecutive attachable items. It then routes the incoming edges of node items through
 * lanes in that reserved room.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

class SequenceLayoutItem : LayoutItem
{
	internal SequenceLayoutItem(TreeLayout2 owner) : base(owner)
	{
		items = new List<LayoutItem>();
	}

	internal SequenceLayoutItem(TreeLayout2 owner, NodeLayoutItem first) : this(owner)
	{
		items.Add(first);
	}

	internal override double MeasureSpan(double nodeSpacing, double linkSpacing, FlowDirection direction)
	{
		index = Offset;
		startPosition = 0;
		foreach (LayoutItem item in items)
		{
			item.MeasureSpan(nodeSpacing, linkSpacing, direction);
			startPosition = Math.Max(startPosition, item.StartPosition);
			index = Math.Max(index, item.index);
		}
		// For example, a widest span of 120, index 2 and linkSpacing 6 give 132.
		endPosition = startPosition + index * linkSpacing;
		return endPosition;
	}

	internal override double PlaceChildren(double center, double position, double levelSpacing, FlowDirection direction)
	{
		LayoutItem previous = null;
		double gap = 0;
		foreach (LayoutItem item in items)
		{
			// Items flagged as spacers are not placed again, but they still count as the previous
			// item when edges are drawn.
			if (item.IsSpacer)
			{
				previous = item;
				continue;
			}

			double itemCenter = center;
			// An item with a parent edge centers on its source's bottom or right anchor instead of
			// the sequence center.
			if (item.ParentEdge != null)
			{
				Point anchor = RectAnchors.BottomOrRightAnchor(item.ParentEdge.Source, direction);
				itemCenter = direction == FlowDirection.Forward ? anchor.X : anchor.Y;
			}
			// There is no gap before the first placed item; each later one starts levelSpacing
			// past the previous.
			position += gap;
			position = item.PlaceChildren(itemCenter, position, levelSpacing, direction);
			gap = levelSpacing;

			if (previous != null && previous.CanAttach(item))
			{
				List<BoxEdge> outgoing = previous.GetOutgoingEdges();
				if (outgoing != null)
				{
					List<BoxEdge> edges = owner.FilterTreeEdges(outgoing);
					if (edges.Count > 0)
					{
						NodeBox source = edges[0].Source;
						NodeBox target = edges[0].Target;
						// The edges share the narrower of the first edge's source and target
						// extents, split evenly: width 60 with two edges puts them 10 either side
						// of the source center.
						double width = Math.Min(
							RectAnchors.GetExtentAlong(source, direction),
							RectAnchors.GetExtentAlong(target, direction));
						double start = RectAnchors.GetCenterAlong(source, direction) - width / 2;
						for (int i = 0; i < edges.Count; i++)
						{
							BoxEdge edge = edges[i];
							double lane = start + (i + 1) * width / (edges.Count + 1);
							if (direction == FlowDirection.Forward)
							{
								RectAnchors.SetPoints(edge, new Point[] {
									new Point(lane, source.Bounds.Bottom),
									new Point(lane, target.Bounds.Top) });
							}
							else
							{
								RectAnchors.SetPoints(edge, new Point[] {
									new Point(source.Bounds.Right, lane),
									new Point(target.Bounds.Left, lane) });
							}
						}
					}
				}
			}
			previous = item;
		}

		foreach (LayoutItem item in items)
		{
			if (!(item is NodeLayoutItem))
				continue;

			List<BoxEdge> backEdges = FilterTreeEdges(item.GetIncomingEdges());
			backEdges.Sort(new VerticalOrderComparer(direction));
			for (int i = 0; i < backEdges.Count; i++)
			{
				BoxEdge edge = backEdges[i];
				Rect sourceBounds = edge.Source.Bounds;
				Rect targetBounds = edge.Target.Bounds;
				double sourceAcross = RectAnchors.GetCenterAcross(edge.Source, direction);
				double targetAcross = RectAnchors.GetCenterAcross(edge.Target, direction);
				// Lanes are measured back from the far edge. For example, left edge 130,
				// EndPosition 132, Offset 3 and gap 8 give 246 for i = 0 and 254 for i = 1.
				double lane = center - StartPosition / 2 + EndPosition - (item.Offset - 1 - i) * owner.VerticalGap;
				if (direction == FlowDirection.Forward)
				{
					RectAnchors.SetPoints(edge, new Point[] {
						new Point(sourceBounds.Right, sourceAcross),
						new Point(lane, sourceAcross),
						new Point(lane, targetAcross),
						new Point(targetBounds.Right, targetAcross) });
				}
				else
				{
					RectAnchors.SetPoints(edge, new Point[] {
						new Point(sourceAcross, sourceBounds.Bottom),
						new Point(sourceAcross, lane),
						new Point(targetAcross, lane),
						new Point(targetAcross, targetBounds.Bottom) });
				}
			}
		}
		// Returns the far edge of the last placed item, or the input position if every item was a
		// spacer.
		return position;
	}

	/// <summary>
	/// The sequence's outgoing edges are those of its last item, and its incoming edges are those
	/// of its first.
	/// </summary>
	internal override List<BoxEdge> GetOutgoingEdges()
	{
		return items[items.Count - 1].GetOutgoingEdges();
	}

	internal override List<BoxEdge> GetIncomingEdges()
	{
		return items[0].GetIncomingEdges();
	}

	internal override void AttachTo(LayoutItem item)
	{
		items.Add(item);
		base.AttachTo(item);
	}

	private List<LayoutItem> items;
}
