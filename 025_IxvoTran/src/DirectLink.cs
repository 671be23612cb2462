/*
 * Stands in the layout tree for a link that runs straight from a branching node to its merge node
 * with nothing between them. It measures as zero breadth, and Arrange routes the link as a
 * four-point path through the given start offset.
 */
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Represents a link that leads directly from a branching node to its merge node.
/// </summary>
class DirectLink : LayoutItem3
{
	internal DirectLink(LayoutGraph layout, AnnealingLink incomingLink)
		: base(layout)
	{
		this.IncomingLink = incomingLink;
	}

	internal override double MeasureExtent(double start, double breadth, Orientation2 axis)
	{
		// Zero breadth means an enclosing group's summed measure gets nothing from this item
		// beyond the gap placed around it.
		return 0;
	}

	internal override double Arrange(double start, double space, double breadth, Orientation2 axis)
	{
		Point pos0 = NodeGeometry.GetLeftTopAnchor(this.IncomingLink.Origin, axis);
		Point pos = NodeGeometry.GetLeftTopAnchor(this.IncomingLink.Destination, axis);

		if (axis == Orientation2.Vertical)
		{
			NodeGeometry.SetLinkPoints(this.IncomingLink,
				new Point[] { pos0, new Point(start, pos0.Y), new Point(start, pos.Y), pos });
		}
		else
		{
			NodeGeometry.SetLinkPoints(this.IncomingLink,
				new Point[] { pos0, new Point(pos0.X, start), new Point(pos.X, start), pos });
		}

		// The result is the far edge of the origin node, not of the link's path.
		return NodeGeometry.GetPerpendicularEnd(this.IncomingLink.Origin, axis);
	}

	internal override List<AnnealingLink> GetTrailingLinks()
	{
		// Null tells StackedGroup.Arrange that there are no trailing links to route after this
		// item.
		return null;
	}

	internal override List<AnnealingLink> GetLeadingLinks()
	{
		return null;
	}
}
