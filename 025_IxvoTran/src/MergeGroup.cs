/*
 * Lays out a branching node, the child items hanging off its outgoing links, and the merge nodes
 * where those branches rejoin. MeasureExtent must run before Arrange: it records the padding,
 * picks one of three shapes and stores leftRightEdges, which Arrange reads back. The three shapes
 * are one center branch flanked by one or two direct links, exactly two direct links into one
 * merge node, or a general row of children. AddMergeNode needs PendingLink set beforehand and
 * fills outgoingLinkToNodeMap, which ChangeArrangementOrder uses to group children by the merge
 * node they reach. Arrange places the branching node, the children and the merge nodes, then sets
 * link points through NodeGeometry.
 */
using System;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Represents node with more than two links.
/// </summary>
class MergeGroup : LayoutItem3
{
	/// <summary>
	/// Associated node.
	/// </summary>
	private NodeLoopNode node;

	/// <summary>
	/// List of children loop nodes.
	/// </summary>
	private List<LayoutItem3> childLoopNodes;

	/// <summary>
	/// List on merge nodes.
	/// </summary>
	private List<NodeLoopNode> mergeNodes;

	/// <summary>
	/// The start value from the latest MeasureExtent, reused by Arrange as the gap between
	/// consecutive children.
	/// </summary>
	private double branchingOwnerPadding;

	/// <summary>
	/// Maps the PendingLink current at each AddMergeNode call to that merge node;
	/// ChangeArrangementOrder looks up child items' incoming links here.
	/// </summary>
	private Dictionary<AnnealingLink, NodeLoopNode> outgoingLinkToNodeMap;

	/// <summary>
	/// Associated left and right edges.
	/// </summary>
	private MergeBranches leftRightEdges;

	/// <summary>
	/// Creates instance of MergeGroup class.
	/// </summary>
	internal MergeGroup(LayoutGraph layout, NodeLoopNode node)
		: base(layout)
	{
		this.node = node;
		this.childLoopNodes = new List<LayoutItem3>();
		this.outgoingLinkToNodeMap = new Dictionary<AnnealingLink, NodeLoopNode>();
		this.mergeNodes = new List<NodeLoopNode>();
	}

	/// <summary>
	/// Arranges nodes with relative coordinates.
	/// </summary>
	internal override double MeasureExtent(double start, double breadth, Orientation2 axis)
	{
		this.branchingOwnerPadding = start;
		// The branching node and every merge node are measured first so their ContentBreadth
		// values are current for the Math.Max comparisons below.
		this.node.MeasureExtent(start, breadth, axis);

		foreach (NodeLoopNode loopNode in this.mergeNodes)
		{
			loopNode.MeasureExtent(start, breadth, axis);
		}
            
		// Non-null only with exactly one merge node, exactly one non-direct child and one or two
		// DirectLink children; Arrange reuses the stored result.
		this.leftRightEdges = GetLeftRightArrangeableEdges();

		if (this.leftRightEdges != null)
		{
			// Only the center branch is measured; the flanking direct links are later routed along
			// the outer edges at start ± ContentExtent / 2. E.g. center 100, branching node 80,
			// merge node 60, start 10 gives max 100, plus 20, so 120.
			this.ContentExtent = this.leftRightEdges.CenterBranch.MeasureExtent(start, breadth, axis);
			this.ContentExtent = Math.Max(this.ContentExtent, this.node.ContentBreadth);
			// Index 0 is always valid here because a non-null leftRightEdges requires exactly one
			// merge node.
			this.ContentExtent = Math.Max(this.ContentExtent, this.mergeNodes[0].ContentBreadth);
			
			this.ContentExtent += 2 * start;
		}
		else
		{
			if (IsSpecialCase())
			{
				// Two direct links into one merge node leave a breadth-wide lane on each side of
				// the wider node. E.g. breadth 20 with nodes of 80 and 60 gives 40 + 80 = 120.
				this.ContentExtent = 2 * breadth + Math.Max(this.node.ContentBreadth, this.mergeNodes[0].ContentBreadth);
			}
			else
			{
				// n children get n - 1 gaps of start. E.g. three children measuring 50, 30 and 40
				// with start 10 give 20 + 120 = 140. With no children the sum starts at -start,
				// and the max with the branching node's breadth below lifts it.
				this.ContentExtent = start * (this.childLoopNodes.Count - 1);

				// arrange contained nodes
				foreach (LayoutItem3 loopNode in this.childLoopNodes)
				{
					this.ContentExtent += loopNode.MeasureExtent(start, breadth, axis);
				}

				this.ContentExtent = Math.Max(this.ContentExtent, this.node.ContentBreadth);
			}
		}

		// No lane for back links is added here, so full and content breadth are equal for this
		// item.
		this.FullExtent = this.ContentExtent;

		return this.FullExtent;
	}

	/// <summary>
	/// Links the origin and the destination of the specified link directly.
	/// </summary>
	private void SetMiddleEdge(AnnealingLink incoming, Orientation2 axis)
	{
		// The path has only two points, so it is a single segment joining the origin's
		// bottom-right anchor to the destination's top-left anchor.
		Point start = NodeGeometry.GetBottomRightAnchor(incoming.Origin, axis);
		Point end = NodeGeometry.GetTopLeftAnchor(incoming.Destination, axis);

		NodeGeometry.SetLinkPoints(incoming, new Point[] { 
			start, 
			end});
	}

	/// <summary>
	/// Arranges nodes with absolute coordinates.
	/// </summary>
	internal override double Arrange(double start, double space, double breadth, Orientation2 axis)
	{
		// The branching node may already be placed by an enclosing item. If not, it is arranged
		// now, and the children start one breadth beyond the end it returns.
		if (!this.node.Arranged)
		{
			space = this.node.Arrange(start, space, breadth, axis) + breadth;
		}

		// Tracks the furthest end reached along the flow axis; it is what this method returns.
		double previousPos = space;

		// arrange children nodes
		List<LayoutItem3> arrangedNodes = this.ChangeArrangementOrder(this.childLoopNodes);

		if (this.leftRightEdges == null)
		{
			// Children sit side by side from the left content edge: each is centered at pos, then
			// pos moves past its full breadth plus padding. E.g. start 100, ContentBreadth 120,
			// first child content 40 and full 50, padding 10: pos = 40, the child is centered at
			// 60, then pos becomes 60 + 50 - 20 + 10 = 100.
			double pos = start - this.ContentBreadth / 2;
			foreach (LayoutItem3 loopNode in arrangedNodes)
			{
				// shift to the center, start progressive arrangement
				pos += loopNode.ContentBreadth / 2;
				previousPos = Math.Max(previousPos, loopNode.Arrange(pos, space, breadth, axis));

				// shift to the right, take space between loop nodes into account
				pos += loopNode.FullBreadth - loopNode.ContentBreadth / 2 + this.branchingOwnerPadding;
			}
		}
		else
		{
			// The center branch is centered on start; the direct links around it are routed
			// further down.
			previousPos = this.leftRightEdges.CenterBranch.Arrange(start, space, breadth, axis);
		}

		// a single merge node follows the children directly
		if (this.mergeNodes.Count == 1)
		{
			// A single merge node is centered on start, one breadth past the furthest end reached
			// by the children.
			previousPos = this.mergeNodes[0].Arrange(start, previousPos + breadth, breadth, axis);
		}
		else
		{
			// Several merge nodes are taken in the layout's topological order. Each is centered on
			// the middle of its incoming origins' bounding box and placed one breadth past that
			// box's far edge.
			this.mergeNodes.Sort(new Comparison<NodeLoopNode>(this.CompareNodeOrder));

			foreach (NodeLoopNode mergeNode in this.mergeNodes)
			{
				List<AnnealingLink> incomingEdges = this.Layout.OrderLinksAlongAxis(mergeNode.GetLeadingLinks());
				double pos1 = GetMinEdgeBreadth(incomingEdges, axis);
				double pos2 = GetMaxEdgeDirection(incomingEdges, axis);

				previousPos = Math.Max(previousPos, mergeNode.Arrange(pos1, pos2 + breadth, breadth, axis));
			}
		}

		if (this.leftRightEdges != null)
		{
			// link with left edge
			if (this.leftRightEdges.SecondBranch != null)
			{
				// SecondBranch runs on the left or top side: it leaves the origin's left-top
				// anchor, goes out to the lane at start - ContentExtent / 2, runs along it and
				// enters the destination. E.g. start 100 and ContentExtent 120 put the lane at 40.
				AnnealingLink left = this.leftRightEdges.SecondBranch.IncomingLink;
				NodeLayout leftBranch = left.Origin;
				NodeLayout childBranch = left.Destination;

				Point head = NodeGeometry.GetLeftTopAnchor(leftBranch, axis);
				Point end = NodeGeometry.GetLeftTopAnchor(childBranch, axis);

				double absPos = start - this.ContentExtent / 2;
				Point p1;
				Point p2;
				if (axis == Orientation2.Vertical)
				{
					p1 = new Point(absPos, head.Y);
					p2 = new Point(absPos, end.Y);
				}
				else
				{
					p1 = new Point(head.X, absPos);
					p2 = new Point(end.X, absPos);
				}

				NodeGeometry.SetLinkPoints(left, new Point[] { head, p1, p2, end });
			}

			// link with right edge
			if (this.leftRightEdges.FirstBranch != null)
			{
				// FirstBranch mirrors the left edge on the right or bottom side, using
				// right-bottom anchors and the lane at start + ContentExtent / 2.
				AnnealingLink right = this.leftRightEdges.FirstBranch.IncomingLink;
				NodeLayout rightBranch = right.Origin;
				NodeLayout childBranch = right.Destination;

				Point head = NodeGeometry.GetRightBottomAnchor(rightBranch, axis);
				Point end = NodeGeometry.GetRightBottomAnchor(childBranch, axis);

				double absPos = start + this.ContentExtent / 2;
				Point p3;
				Point p4;
				if (axis == Orientation2.Vertical)
				{
					p3 = new Point(absPos, head.Y);
					p4 = new Point(absPos, end.Y);
				}
				else
				{
					p3 = new Point(head.X, absPos);
					p4 = new Point(end.X, absPos);
				}
				NodeGeometry.SetLinkPoints(right, new Point[] { head, p3, p4, end });
			}
		}
		// we have only two children and merge node so arrange them in special way
		else if (arrangedNodes.Count == 2)
		{
			// With exactly two children and no center branch, each incoming link is rerouted from
			// the branching node by where its child landed.
			AnnealingLink leftLink = arrangedNodes[0].IncomingLink;
			AnnealingLink rightLink = arrangedNodes[1].IncomingLink;
			NodeLayout leftBranch = leftLink.Destination;
			NodeLayout rightBranch = rightLink.Destination;

			Point leftPoint = NodeGeometry.GetTopLeftAnchor(leftBranch, axis);
			Point rightPoint = NodeGeometry.GetTopLeftAnchor(rightBranch, axis);

			NodeLayout branchingOwner = this.node.Node;

			// True when the left child's destination belongs to this group's merge nodes.
			bool leftIsMergeNode = this.mergeNodes.Contains(this.Layout.GetLoopNode(leftLink.Destination));
			// A child anchor lying before the branching node's side start gets a three-point path
			// leaving the owner's left-top anchor with one bend.
			if (NodeGeometry.GetPointSideCoordinate(leftPoint, axis) < NodeGeometry.GetSideStart(branchingOwner, axis))
			{
				Point source = NodeGeometry.GetLeftTopAnchor(branchingOwner, axis);
				Point p1 = new Point();
				if (axis == Orientation2.Vertical)
				{
					p1 = new Point(leftPoint.X, source.Y);
				}
				else
				{
					p1 = new Point(source.X, leftPoint.Y);
				}

				NodeGeometry.SetLinkPoints(leftLink, new Point[] { source, p1, leftPoint });
			}
			else if (!leftIsMergeNode)
			{
				// Otherwise, for a child that is not a merge node, the link leaves the
				// bottom-right anchor and jogs at the midpoint of the perpendicular gap.
				Point source = NodeGeometry.GetBottomRightAnchor(branchingOwner, axis);
				double pos0 = (NodeGeometry.GetPointPerpendicularCoordinate(source, axis) + NodeGeometry.GetPointPerpendicularCoordinate(leftPoint, axis)) / 2;

				if (axis == Orientation2.Vertical)
				{
					NodeGeometry.SetLinkPoints(leftLink, new Point[] { source, new Point(source.X, pos0), new Point(leftPoint.X, pos0), leftPoint });
				}
				else
				{
					NodeGeometry.SetLinkPoints(leftLink, new Point[] { source, new Point(pos0, source.Y), new Point(pos0, leftPoint.Y), leftPoint });
				}
			}
			else if (leftIsMergeNode)
			{
				// For a merge-node child the points set earlier by the child's own Arrange are
				// kept, and only the first entry of the GetLinkPoints list is replaced with the
				// owner's left-top anchor.
				Point start1 = NodeGeometry.GetLeftTopAnchor(branchingOwner, axis);
				NodeGeometry.GetLinkPoints(leftLink)[0] = start1;
			}

			bool rightIsMergeNode = this.mergeNodes.Contains(this.Layout.GetLoopNode(rightLink.Destination));
			// Mirrors the left link, comparing against the owner's side end and using its
			// right-bottom anchor.
			if (NodeGeometry.GetPointSideCoordinate(rightPoint, axis) > NodeGeometry.GetSideEnd(branchingOwner, axis))
			{
				Point source = NodeGeometry.GetRightBottomAnchor(branchingOwner, axis);
				Point p1 = new Point();
				if (axis == Orientation2.Vertical)
				{
					p1 = new Point(rightPoint.X, source.Y);
				}
				else
				{
					p1 = new Point(source.X, rightPoint.Y);
				}

				NodeGeometry.SetLinkPoints(rightLink, new Point[] { source, p1, rightPoint });
			}
			else if (!rightIsMergeNode)
			{
				Point source = NodeGeometry.GetBottomRightAnchor(branchingOwner, axis);
				double pos0 = (NodeGeometry.GetPointPerpendicularCoordinate(source, axis) + NodeGeometry.GetPointPerpendicularCoordinate(rightPoint, axis)) / 2;

				if (axis == Orientation2.Vertical)
				{
					NodeGeometry.SetLinkPoints(rightLink, new Point[] { source, new Point(source.X, pos0), new Point(rightPoint.X, pos0), rightPoint });
				}
				else
				{
					NodeGeometry.SetLinkPoints(rightLink, new Point[] { source, new Point(pos0, source.Y), new Point(pos0, rightPoint.Y), rightPoint });
				}
			}
			else if (rightIsMergeNode)
			{
				Point start1 = NodeGeometry.GetRightBottomAnchor(branchingOwner, axis);
				NodeGeometry.GetLinkPoints(rightLink)[0] = start1;
			}
		}
		else
		{
			// Exit points are spaced evenly along the owner's side: the i-th of n sits at (i + 1)
			// / (n + 1) of its length. The bend lane index c rises toward the middle, so the outer
			// links bend nearest the owner. E.g. n = 4, breadth 30: c = 1, 2, 2, 1, giving lanes
			// 10, 20, 20 and 10 past the owner's end.
			for (int i = 0; i < arrangedNodes.Count; i++)
			{
				AnnealingLink incomingLink = arrangedNodes[i].IncomingLink;
				NodeLayout branchingOwnerNode = incomingLink.Origin;
				NodeLayout childNode = incomingLink.Destination;

				double pos0 = (i + 1) * NodeGeometry.GetSideLength(branchingOwnerNode, axis) / (arrangedNodes.Count + 1) + NodeGeometry.GetSideStart(branchingOwnerNode, axis);
				int c = (i < arrangedNodes.Count / 2) ? (i + 1) : (arrangedNodes.Count - i);
				double absPos = NodeGeometry.GetPerpendicularEnd(branchingOwnerNode, axis) + c * breadth / (arrangedNodes.Count / 2 + 1);
				Point end = NodeGeometry.GetTopLeftAnchor(childNode, axis);
				if (axis == Orientation2.Vertical)
				{
					NodeGeometry.SetLinkPoints(incomingLink, new Point[] { 
						new Point(pos0, branchingOwnerNode.Bounds.Bottom), 
						new Point(pos0, absPos), 
						new Point(end.X, absPos), 
						end});
				}
				else
				{
					NodeGeometry.SetLinkPoints(incomingLink, new Point[] { 
						new Point(branchingOwnerNode.Bounds.Right, pos0), 
						new Point(absPos, pos0), 
						new Point(absPos, end.Y), 
						end});
				}
			}
		}

		// With a center branch, the middle edge and every link entering the merge node are drawn
		// as straight two-point paths.
		if (this.leftRightEdges != null)
		{
			// link the middle edge
			SetMiddleEdge(this.leftRightEdges.CenterBranch.IncomingLink, axis);

			// link the rest nodes
			foreach (AnnealingLink outgoing in this.Layout.OrderLinksAlongAxis(this.mergeNodes[0].GetLeadingLinks()))
			{
				// Links from the branching node are the direct links already routed around the
				// outer lanes, so they are skipped.
				if (outgoing.Origin != this.node.Node)
					SetMiddleEdge(outgoing, axis);
			}
		}
		else
		{
			foreach (NodeLoopNode mergeNode in this.mergeNodes)
			{
				// order links from left to right
				List<AnnealingLink> incomingEdges = this.Layout.OrderLinksAlongAxis(mergeNode.GetLeadingLinks());
				incomingEdges.Sort(new OriginXYComparer(axis));

				// special case
				if (incomingEdges.Count == 2)
				{
					AnnealingLink leftLink = incomingEdges[0];
					AnnealingLink rightLink = incomingEdges[1];

					// Both links leave the branching node and run around the outside of both nodes
					// at LinkPadding beyond their outermost edge, replacing earlier points. E.g.
					// owner left 50, merge node left 60, padding 8 puts the left lane at 42.
					if (this.IsSpecialCase())
					{
						double leftNodePos = this.GetLeftMostNodePos(this.node, this.mergeNodes[0], axis) - this.Layout.LinkPadding;
						double rightNodePos = this.GetRightMostNodePos(this.node, this.mergeNodes[0], axis) + this.Layout.LinkPadding;

						// source node
						Point sourceNodeHead = NodeGeometry.GetLeftTopAnchor(this.node.Node, axis);
						Point sourceNodeTail = NodeGeometry.GetRightBottomAnchor(this.node.Node, axis);

						// target node
						Point targetNodeHead = NodeGeometry.GetLeftTopAnchor(this.mergeNodes[0].Node, axis);
						Point targetNodeTail = NodeGeometry.GetRightBottomAnchor(this.mergeNodes[0].Node, axis);

						// link from source node to target node relative to the left/right-most pos
						if (axis == Orientation2.Vertical)
						{
							NodeGeometry.SetLinkPoints(leftLink, new Point[] { sourceNodeHead, new Point(leftNodePos, sourceNodeHead.Y), new Point(leftNodePos, targetNodeHead.Y), targetNodeHead});
							NodeGeometry.SetLinkPoints(rightLink, new Point[] { sourceNodeTail, new Point(rightNodePos, sourceNodeTail.Y), new Point(rightNodePos, targetNodeTail.Y), targetNodeTail });
						}
						else
						{
							NodeGeometry.SetLinkPoints(leftLink, new Point[] { sourceNodeHead, new Point(sourceNodeHead.X, leftNodePos), new Point(targetNodeHead.X, leftNodePos), targetNodeHead });
							NodeGeometry.SetLinkPoints(rightLink, new Point[] { sourceNodeTail, new Point(sourceNodeTail.X, rightNodePos), new Point(targetNodeTail.X, rightNodePos), targetNodeTail });
						}
					}
					else
					{
						NodeLayout leftExitNode = leftLink.Origin;
						NodeLayout rightExitNode = rightLink.Origin;

						Point head = NodeGeometry.GetBottomRightAnchor(leftExitNode, axis);
						Point tail = NodeGeometry.GetBottomRightAnchor(rightExitNode, axis);

						NodeLayout branchingOwner = this.node.Node;

						// make left link
						if (NodeGeometry.GetPointSideCoordinate(head, axis) < NodeGeometry.GetSideStart(mergeNode.Node, axis))
						{
							Point source = NodeGeometry.GetLeftTopAnchor(mergeNode.Node, axis);
							Point p1 = new Point();
							if (axis == Orientation2.Vertical)
							{
								p1 = new Point(head.X, source.Y);
							}
							else
							{
								p1 = new Point(source.X, head.Y);
							}

							NodeGeometry.SetLinkPoints(leftLink, new Point[] { head, p1, source });
						}
						// common case - the link gets 4 points
						else if (leftLink.Origin != branchingOwner)
						{
							// Otherwise the link jogs at the midpoint between the origin's
							// bottom-right anchor and the merge node's top-left anchor.
							Point source = NodeGeometry.GetTopLeftAnchor(mergeNode.Node, axis);

							double pos0 = 0;
							if (axis == Orientation2.Vertical)
							{
								pos0 = (source.Y + head.Y) / 2;
							}
							else
							{
								pos0 = (source.X + head.X) / 2;
							}

							if (axis == Orientation2.Vertical)
							{
								NodeGeometry.SetLinkPoints(leftLink, new Point[] { head, new Point(head.X, pos0), new Point(source.X, pos0), source });
							}
							else
							{
								NodeGeometry.SetLinkPoints(leftLink, new Point[] { head, new Point(pos0, head.Y), new Point(pos0, source.Y), source });
							}
						}
						// last case - when the branching owner is the first node in the link
						else if (leftLink.Origin == branchingOwner)
						{
							// A link leaving the branching node keeps its earlier path; only its
							// last two points move so the final segment meets the merge node's
							// left-top anchor. Point is a struct, so the edited copy has to be
							// written back into the list.
							Point ultimatePoint = NodeGeometry.GetLeftTopAnchor(mergeNode.Node, axis);
							PointList links = NodeGeometry.GetLinkPoints(leftLink);
							Point penultimatePoint = links[links.Count - 2];

							if (axis == Orientation2.Vertical)
							{
								penultimatePoint.Y = ultimatePoint.Y;
							}
							else
							{
								penultimatePoint.X = ultimatePoint.X;
							}

							links[links.Count - 2] = penultimatePoint;
							links[links.Count - 1] = ultimatePoint;
						}

						// make right link
						if (NodeGeometry.GetPointSideCoordinate(tail, axis) > NodeGeometry.GetSideEnd(mergeNode.Node, axis))
						{
							Point source = NodeGeometry.GetRightBottomAnchor(mergeNode.Node, axis);
							Point p1 = new Point();
							if (axis == Orientation2.Vertical)
							{
								p1 = new Point(tail.X, source.Y);
							}
							else
							{
								p1 = new Point(source.X, tail.Y);
							}

							NodeGeometry.SetLinkPoints(rightLink, new Point[] { tail, p1, source });
						}
						else if (rightLink.Origin == branchingOwner)
						{
							PointList links = NodeGeometry.GetLinkPoints(rightLink);
							Point penultimatePoint = links[links.Count - 2];

							// The end anchor is chosen by which side of the merge node's side
							// start the penultimate point lies on.
							Point ultimatePoint = NodeGeometry.GetPointSideCoordinate(penultimatePoint, axis) < NodeGeometry.GetSideStart(mergeNode.Node, axis) ?
								NodeGeometry.GetLeftTopAnchor(mergeNode.Node, axis) :
								NodeGeometry.GetRightBottomAnchor(mergeNode.Node, axis);

							if (axis == Orientation2.Vertical)
							{
								penultimatePoint.Y = ultimatePoint.Y;
							}
							else
							{
								penultimatePoint.X = ultimatePoint.X;
							}

							links[links.Count - 2] = penultimatePoint;
							links[links.Count - 1] = ultimatePoint;
						}
						else if (rightLink.Origin != branchingOwner)
						{
							Point source = NodeGeometry.GetTopLeftAnchor(mergeNode.Node, axis);

							double pos0 = 0;
							if (axis == Orientation2.Vertical)
							{
								pos0 = (source.Y + tail.Y) / 2;
							}
							else
							{
								pos0 = (source.X + tail.X) / 2;
							}

							if (axis == Orientation2.Vertical)
							{
								NodeGeometry.SetLinkPoints(rightLink, new Point[] { tail, new Point(tail.X, pos0), new Point(source.X, pos0), source });
							}
							else
							{
								NodeGeometry.SetLinkPoints(rightLink, new Point[] { tail, new Point(pos0, tail.Y), new Point(pos0, source.Y), source });
							}
						}
					}
				}
				else
				{
					// Any count other than two mirrors the owner fan-out, with lanes counted back
					// from the merge node's perpendicular start. E.g. three links with breadth 20
					// give c = 1, 2, 1 and lanes 10, 20 and 10 before the node; a single link
					// bends a full breadth before it.
					for (int i = 0; i < incomingEdges.Count; i++)
					{
						AnnealingLink incomingLink = incomingEdges[i];
						NodeLayout branchingOwnerNode = incomingLink.Origin;
						NodeLayout mergeNode1 = incomingLink.Destination;
						double pos0 = ((i + 1) * NodeGeometry.GetSideLength(mergeNode1, axis)) / (incomingEdges.Count + 1) + NodeGeometry.GetSideStart(mergeNode1, axis);
						int c = (i < incomingEdges.Count / 2) ? i + 1 : incomingEdges.Count - i;
						double absPos = NodeGeometry.GetPerpendicularStart(mergeNode1, axis) - c * breadth / (incomingEdges.Count / 2 + 1);

						Point start1 = NodeGeometry.GetBottomRightAnchor(branchingOwnerNode, axis);
						if (axis == Orientation2.Vertical)
						{
							NodeGeometry.SetLinkPoints(incomingLink, new Point[] { 
								start1, 
								new Point(start1.X, absPos), 
								new Point(pos0, absPos), 
								new Point(pos0, mergeNode1.Bounds.Top)});
						}
						else
						{
							NodeGeometry.SetLinkPoints(incomingLink, new Point[] { 
								start1, 
								new Point(absPos, start1.Y), 
								new Point(absPos, pos0), 
								new Point(mergeNode1.Bounds.Left, pos0)});
						}
					}
				}
			}
		}

		// refine direction of the back links
		List<AnnealingLink> outgoingEdges = this.FilterLinks(this.node.GetLeadingLinks());
		outgoingEdges.Sort(new OriginYXComparer(axis));

		// Every branching-node leading link that passes FilterLinks goes half a breadth past its
		// origin, out to a lane beyond the group's full breadth, along it, and into the
		// destination's right or bottom side. Lanes step by LinkPadding per loop depth and per
		// index. E.g. start 100, ContentBreadth and FullBreadth 120, depth 1, padding 8 give 160,
		// 168 and so on.
		for (int i = 0; i < outgoingEdges.Count; i++)
		{
			AnnealingLink outgoing = outgoingEdges[i];
			Rect backBounds = outgoing.Origin.Bounds;
			Rect nextBounds = outgoing.Destination.Bounds;

			double pos0 = NodeGeometry.GetSideCenter(outgoing.Origin, axis);
			double nextPos = NodeGeometry.GetPerpendicularCenter(outgoing.Destination, axis);
			double absPos = start - this.ContentBreadth / 2 + this.FullBreadth + (this.node.LoopDepth - 1 + i) * this.Layout.LinkPadding;
			if (axis == Orientation2.Vertical)
			{
				NodeGeometry.SetLinkPoints(outgoing, new Point[] { 
					new Point(pos0, backBounds.Bottom), 
					new Point(pos0, backBounds.Bottom + breadth / 2), 
					new Point(absPos, backBounds.Bottom + breadth / 2), 
					new Point(absPos, nextPos), 
					new Point(nextBounds.Right, nextPos)});
			}
			else
			{
				NodeGeometry.SetLinkPoints(outgoing, new Point[] { 
					new Point(backBounds.Right, pos0), 
					new Point(backBounds.Right + breadth / 2, pos0), 
					new Point(backBounds.Right + breadth / 2, absPos), 
					new Point(nextPos, absPos), 
					new Point(nextPos, nextBounds.Bottom)});
			}
		}

		// The returned end covers children and merge nodes; the back-link lanes are not included.
		return previousPos;
	}

	/// <summary>
	/// Order child loop nodes in the most optimal way if this.node (hosted node) contains children, parents or both.
	/// </summary>
	/// <param name="loopNodes"> Child loop nodes. </param>
	/// <returns> Ordered child loop nodes. </returns>
	private List<LayoutItem3> ChangeArrangementOrder(List<LayoutItem3> loopNodes)
	{
		// Children whose incoming link is mapped are grouped by the merge node they reach, so
		// siblings sharing a merge node become adjacent. Groups follow the dictionary's
		// enumeration, and unmapped children go last in their original order.
		Dictionary<NodeLoopNode, List<LayoutItem3>> mapping = new Dictionary<NodeLoopNode, List<LayoutItem3>>();
		List<LayoutItem3> loopNodes1;

		foreach (LayoutItem3 loopNode in loopNodes)
		{
			if (this.outgoingLinkToNodeMap.ContainsKey(loopNode.IncomingLink))
			{
				NodeLoopNode loopBackNode = this.outgoingLinkToNodeMap[loopNode.IncomingLink];
				if (!mapping.ContainsKey(loopBackNode))
					mapping[loopBackNode] = new List<LayoutItem3>();

				mapping[loopBackNode].Add(loopNode);
			}
		}

		loopNodes1 = new List<LayoutItem3>();
		foreach (KeyValuePair<NodeLoopNode, List<LayoutItem3>> kvp in mapping)
			loopNodes1.AddRange(kvp.Value);

		// append the loop nodes that are not mapped
		foreach (LayoutItem3 loopNode in loopNodes)
		{
			if (!this.outgoingLinkToNodeMap.ContainsKey(loopNode.IncomingLink))
				loopNodes1.Add(loopNode);

		}

		return loopNodes1;
	}

	internal int CompareNodeOrder(NodeLoopNode x, NodeLoopNode y)
	{
		// Nodes missing from TopologicalOrder compare equal to every other node.
		Dictionary<NodeLayout, int> visitedMergeNodes = this.Layout.TopologicalOrder;

		if (visitedMergeNodes.ContainsKey(x.Node))
		{
			if (visitedMergeNodes.ContainsKey(y.Node))
			{
				int xPos = visitedMergeNodes[x.Node];
				int yPos = visitedMergeNodes[y.Node];

				if (xPos < yPos) return -1;
				if (xPos > yPos) return 1;
			}
		}

		return 0;
	}

	/// <summary>
	/// Gets minimum edge's position.
	/// </summary>
	/// <param name="edges"> Set of edges. </param>
	/// <returns> Edge's minimum position. </returns>
	private double GetMinEdgeBreadth(List<AnnealingLink> edges, Orientation2 axis)
	{
		// Returns the side-axis center of the union of the origins' bounds. E.g. origins spanning
		// 10..50 and 70..110 give 10..110, returning 60. An empty list falls back to a zero Rect
		// and returns 0.
		Rect union = Rect.Empty;

		foreach (AnnealingLink incoming in edges)
		{
			Rect rect = incoming.Origin.Bounds;

			Rect unionWithRect;
			if (!union.IsEmpty)
				unionWithRect = Rect.Union(rect, union);
			else
				unionWithRect = rect;

			union = unionWithRect;
		}

		if (union.IsEmpty)
			union = new Rect();

		if (axis == Orientation2.Vertical)
			return union.X + union.Width / 2;
		else
			return union.Y + union.Height / 2;
	}

	/// <summary>
	/// Gets maximum edge's direction position.
	/// </summary>
	/// <param name="edges"> Set of edges. </param>
	/// <returns> Edge's maximum direction position. </returns>
	private double GetMaxEdgeDirection(List<AnnealingLink> edges, Orientation2 axis)
	{
		// Returns the far edge (bottom or right) of the union of the origins' bounds; an empty
		// list returns 0.
		Rect union = Rect.Empty;

		foreach (AnnealingLink link in edges)
		{
			Rect rect = link.Origin.Bounds;

			Rect unionWithRect;
			if (!union.IsEmpty)
				unionWithRect = Rect.Union(rect, union);
			else
				unionWithRect = rect;

			union = unionWithRect;
		}

		if (union.IsEmpty)
			union = new Rect();

		if (axis == Orientation2.Vertical)
			return union.Bottom;
		else
			return union.Right;
	}

	internal override List<AnnealingLink> GetTrailingLinks()
	{
		// Only the first merge node's trailing links are reported; with no merge nodes the result
		// is null.
		if (this.mergeNodes.Count > 0)
			return this.mergeNodes[0].GetTrailingLinks();
		else
			return null;
	}

	internal override List<AnnealingLink> GetLeadingLinks()
	{
		return this.node.GetLeadingLinks();
	}

	internal override void Add(LayoutItem3 childLoopNode)
	{
		// Records the child for measuring and arranging, then lets the base set its Parent.
		this.childLoopNodes.Add(childLoopNode);
		base.Add(childLoopNode);
	}

	internal override List<NodeLayout> GetVirtualNodes()
	{
		List<NodeLayout> nodes = new List<NodeLayout>();
		foreach (NodeLoopNode mergeNode in this.mergeNodes)
			nodes.Add(mergeNode.Node);

		return nodes;
	}

	/// <summary>
	/// A group cannot sit under a parent group whose branching node is one of this group's merge
	/// nodes.
	/// </summary>
	internal override bool IsCompatibleWith(LayoutItem3 parentLoopNode)
	{
		MergeGroup mergeGroup = parentLoopNode as MergeGroup;
		if (mergeGroup != null)
		{
			if (this.mergeNodes.Contains(mergeGroup.node))
				return false;
		}

		return true;
	}

	internal void AddMergeNode(NodeLoopNode mergeNode)
	{
		// PendingLink must be set before this call. It is mapped even when the merge node is
		// already listed, replacing any earlier value for that key. When the pending link ends at
		// the merge node itself, a DirectLink child stands in for the empty branch.
		if (!this.mergeNodes.Contains(mergeNode))
			this.mergeNodes.Add(mergeNode);

		this.outgoingLinkToNodeMap[this.PendingLink] = mergeNode;
		if (mergeNode.Parent == null)
			mergeNode.Parent = this;

		if (this.PendingLink.Destination == mergeNode.Node)
		{
			this.childLoopNodes.Add(new DirectLink(this.Layout, this.PendingLink));
		}
	}

	/// <summary>
	/// Checks if the <see cref="MergeGroup"/> node is special-case node,
	/// meaning it has two children and one parent.
	/// </summary>
	/// <returns> True of special case, false otherwise. </returns>
	private bool IsSpecialCase()
	{
		// True only for one merge node whose two children are both DirectLink items.
		if (this.mergeNodes.Count == 1)
		{
			if (this.childLoopNodes.Count == 2)
			{
				if (this.childLoopNodes[0] is DirectLink && this.childLoopNodes[1] is DirectLink)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Gets edges that are directly, meaning no intermediate nodes in-between, to the left and to the right of the middle edge.
	/// </summary>
	/// <returns> Edges, or null if there is not exactly one merge node, one middle edge and one or two direct edges. </returns>
	private MergeBranches GetLeftRightArrangeableEdges()
	{
		if (this.mergeNodes.Count != 1)
			return null;

		int numRealLoopNode = 0;
		int numOtherLoopNode = 0;
		foreach (LayoutItem3 childLoopNode in this.childLoopNodes)
		{
			if (childLoopNode is DirectLink)
				numRealLoopNode++;
			else
				numOtherLoopNode++;
		}

		// Requires one non-direct child as the center and one or two DirectLink children; any
		// other mix returns null and falls back to the other layouts.
		if (numOtherLoopNode != 1 || numRealLoopNode > 2 || numRealLoopNode < 1)
			return null;

		MergeBranches edges = new MergeBranches();

		foreach (LayoutItem3 childLoopNode in this.childLoopNodes)
		{
			if (childLoopNode is DirectLink)
			{
				// The first DirectLink in child order becomes FirstBranch, routed on the right or
				// bottom side; a second one becomes SecondBranch, routed on the left or top.
				if (edges.FirstBranch == null)
				{
					edges.FirstBranch = childLoopNode;
				}
				else
				{
					edges.SecondBranch = childLoopNode;
				}
			}
			else
			{
				edges.CenterBranch = childLoopNode;
			}
		}

		return edges;
	}

	/// <summary>
	/// Gets abolute position of the left most node in a "fork" of paths leading to a merge node.
	/// </summary>
	private double GetLeftMostNodePos(NodeLoopNode nodeLoopNode1, NodeLoopNode mergeNode, Orientation2 axis)
	{
		// The vertical axis compares left edges and the horizontal axis compares top edges, taking
		// the smaller.
		if (axis == Orientation2.Vertical)
			return Math.Min(nodeLoopNode1.Node.Bounds.Left, mergeNode.Node.Bounds.Left);

		return Math.Min(nodeLoopNode1.Node.Bounds.Top, mergeNode.Node.Bounds.Top);
	}

	/// <summary>
	/// Gets abolute position of the right most node in a "fork" of paths leading to a merge node.
	/// </summary>
	private double GetRightMostNodePos(NodeLoopNode nodeLoopNode1, NodeLoopNode mergeNode, Orientation2 axis)
	{
		// The vertical axis compares right edges and the horizontal axis compares bottom edges,
		// taking the larger.
		if (axis == Orientation2.Vertical)
			return Math.Max(nodeLoopNode1.Node.Bounds.Right, mergeNode.Node.Bounds.Right);

		return Math.Max(nodeLoopNode1.Node.Bounds.Bottom, mergeNode.Node.Bounds.Bottom);
	}

	internal List<NodeLoopNode> MergeNodes
	{
		// Returns the live list, so callers see later additions and the sort done in Arrange.
		get { return this.mergeNodes; }
	}
}
