/*
 * Wraps one NodeBox. Its span is the box's width in Forward or its height otherwise. Placing it
 * moves the box so that it is centered on center, with its top edge (Forward) or left edge at
 * position.
 */
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

class NodeLayoutItem : LayoutItem
{
	internal NodeLayoutItem(TreeLayout2 owner, NodeBox node) : base(owner)
	{
		this.node = node;
	}

	internal override double MeasureSpan(double nodeSpacing, double linkSpacing, FlowDirection direction)
	{
		// index copies offset; SequenceLayoutItem takes the largest index of its items to size its
		// lanes.
		index = offset;
		if (direction == FlowDirection.Forward)
			startPosition = endPosition = node.Bounds.Width;
		else
			startPosition = endPosition = node.Bounds.Height;
		return startPosition;
	}

	internal override double PlaceChildren(double center, double position, double levelSpacing, FlowDirection direction)
	{
		// isSpacer is set on every placement, so callers can tell the node has been placed.
		isSpacer = true;
		if (direction == FlowDirection.Forward)
		{
			RectAnchors.SetRectPosition(node, center - node.Bounds.Width / 2, position);
			// Returns the far edge so the caller can continue one level past it.
			return node.Bounds.Bottom;
		}
		RectAnchors.SetRectPosition(node, position, center - node.Bounds.Height / 2);
		return node.Bounds.Right;
	}

	internal override List<BoxEdge> GetOutgoingEdges()
	{
		return node.Outgoing;
	}

	internal override List<BoxEdge> GetIncomingEdges()
	{
		return node.Incoming;
	}

	internal NodeBox TargetNode
	{
		get { return node; }
	}

	private NodeBox node;
}
