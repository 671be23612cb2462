using System;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Represents list of loop nodes.
/// </summary>
class StackedGroup : LayoutItem3
{
	private List<LayoutItem3> childLoopNodes;

	internal StackedGroup(LayoutGraph layout)
		: base(layout)
	{
		this.childLoopNodes = new List<LayoutItem3>();
	}

	internal StackedGroup(LayoutGraph layout, NodeLoopNode node) : this(layout)
	{
		this.childLoopNodes.Add(node);
	}

	/// <summary>
	/// Arranges nodes with relative coordinates.
	/// </summary>
	internal override double MeasureExtent(double start, double breadth, Orientation2 axis)
	{
		// Depth starts at this item's own loop depth and is raised by deeper children, so the
		// gutter grows with the deepest nesting.
		this.SubtreeDepth = this.LoopDepth;
		this.ContentExtent = 0;

		// arrange contained nodes
		foreach (LayoutItem3 childLoopNode in this.childLoopNodes)
		{
			childLoopNode.MeasureExtent(start, breadth, axis);

			// set this loop content breadth to be maximum of children breadths 
			this.ContentExtent = Math.Max(this.ContentExtent, childLoopNode.ContentBreadth);
			this.SubtreeDepth = Math.Max(this.SubtreeDepth, childLoopNode.SubtreeDepth);
		}

		// this loop full breadth includes contents breadth and additional space 
		// to free inner loop nodes giving them faster way out
		this.FullExtent = this.ContentExtent + this.SubtreeDepth * breadth;

		return this.FullExtent;
	}

	/// <summary>
	/// Arranges nodes with absolute coordinates.
	/// </summary>
	internal override double Arrange(double start, double space, double breadth, Orientation2 axis)
	{
		// Children already arranged elsewhere are not moved, but they still become the previous
		// item for the next child.
		LayoutItem3 prevLoopNode = null;
		double currLoopShift = 0;

		foreach (LayoutItem3 childLoopNode in this.childLoopNodes)
		{
			// skip arranged loop nodes
			if (childLoopNode.Arranged)
			{
				prevLoopNode = childLoopNode;
				continue;
			}

			// check if the loop node has incoming link that needs proper X-coordinate
			if (childLoopNode.IncomingLink != null)
			{
				Point end = NodeGeometry.GetBottomRightAnchor(childLoopNode.IncomingLink.Origin, axis);
				// A child entered by a link is centered under that link's anchor rather than at
				// the inherited start.
				start = axis == Orientation2.Vertical ? end.X : end.Y;
			}

			// start new loop node after previous item
			space += currLoopShift;
			space = childLoopNode.Arrange(start, space, breadth, axis);
			currLoopShift = breadth;

			if (prevLoopNode != null && prevLoopNode.IsCompatibleWith(childLoopNode))
			{
				List<AnnealingLink> backEdges = prevLoopNode.GetTrailingLinks();
				if (backEdges != null)
				{
					List<AnnealingLink> outgoingEdges = this.Layout.OrderLinksAlongAxis(backEdges);
					if (outgoingEdges.Count > 0)
					{
						NodeLayout prevBranch = outgoingEdges[0].Origin;
						NodeLayout nextBranch = outgoingEdges[0].Destination;

						// The shared side length of the two nodes bounds the band in which the
						// parallel links are spread evenly.
						double padding = Math.Min(NodeGeometry.GetSideLength(prevBranch, axis), NodeGeometry.GetSideLength(nextBranch, axis));
						double pos = NodeGeometry.GetSideCenter(prevBranch, axis) - padding / 2;

						for (int i = 0; i < outgoingEdges.Count; i++)
						{
							AnnealingLink back = outgoingEdges[i];

							// Y-axis
							if (axis == Orientation2.Vertical)
							{
								// Example: padding 30 with 2 links places them at pos + 10 and pos
								// + 20, keeping both clear of the band edges.
								double y = pos + (i + 1) * padding / (outgoingEdges.Count + 1);
								NodeGeometry.SetLinkPoints(back, new Point[] { 
									new Point(y, prevBranch.Bounds.Bottom), 
									new Point(y, nextBranch.Bounds.Top) });
							}
							// X-axis
							else
							{
								double x = pos + (i + 1) * padding / (outgoingEdges.Count + 1);
								NodeGeometry.SetLinkPoints(back, new Point[] { 
									new Point(prevBranch.Bounds.Right, x), 
									new Point(nextBranch.Bounds.Left, x) });
							}
						}
					}
				}
			}

			// let previous loop node be current one
			prevLoopNode = childLoopNode;
		}

		// refine direction of the outgoing links of each child loop node
		foreach (LayoutItem3 childLoopNode in this.childLoopNodes)
		{
			if (childLoopNode is NodeLoopNode)
			{
				// refine direction of the links from loop back node to the loop nodes that lead them
				List<AnnealingLink> incomingEdges = this.FilterLinks(childLoopNode.GetLeadingLinks());
				incomingEdges.Sort(new OriginYXComparer(axis));

				for (int i = 0; i < incomingEdges.Count; i++)
				{
					AnnealingLink incoming = incomingEdges[i];

					Rect originBounds = incoming.Origin.Bounds;
					Rect destinationBounds = incoming.Destination.Bounds;
					double originPos = NodeGeometry.GetPerpendicularCenter(incoming.Origin, axis);
					double destinationPos = NodeGeometry.GetPerpendicularCenter(incoming.Destination, axis);
					// Each back link gets its own lane beyond the full breadth; a higher sort
					// index moves the lane outward by one link padding.
					double pos = start - this.ContentBreadth / 2 + this.FullBreadth - (childLoopNode.LoopDepth - 1 - i) * this.Layout.LinkPadding;

					// Y-axis
					if (axis == Orientation2.Vertical)
					{
						NodeGeometry.SetLinkPoints(incoming, new Point[] {
							new Point(originBounds.Right, originPos), 
							new Point(pos, originPos), 
							new Point(pos, destinationPos), 
							new Point(destinationBounds.Right, destinationPos) });
					}
					// X-axis
					else
					{
						NodeGeometry.SetLinkPoints(incoming, new Point[] {
							new Point(originPos, originBounds.Bottom), 
							new Point(originPos, pos), 
							new Point(destinationPos, pos), 
							new Point(destinationPos, destinationBounds.Bottom) });
					}
				}
			}
		}

		return space;
	}

	internal override List<AnnealingLink> GetTrailingLinks()
	{
		// Assumes at least one child; an empty group would throw here.
		return this.childLoopNodes[this.childLoopNodes.Count - 1].GetTrailingLinks();
	}

	internal override List<AnnealingLink> GetLeadingLinks()
	{
		return this.childLoopNodes[0].GetLeadingLinks();
	}

	internal override void Add(LayoutItem3 node)
	{
		this.childLoopNodes.Add(node);
		base.Add(node);
	}
}
