/*
 * Lays out a fork in a tree drawing: a head node, the items attached below it, and one or more
 * branch nodes where those paths meet again. MeasureSpan must run before PlaceChildren, because it
 * stores the node spacing and the junction shape that PlaceChildren reuses. MeasureSpan picks one
 * of three shapes. A junction has one branch, one non-link child and one or two direct links. A
 * loop pair has one branch reached only by two direct links. Anything else is a general row of
 * children placed side by side. PlaceChildren positions the head, the children and the branches,
 * then writes bend points for the edges leaving the head, the edges entering each branch, and the
 * head's incoming edges kept by FilterTreeEdges.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

class BranchLayoutItem : LayoutItem
{
	/// <summary>
	/// The head is never put in children: it is measured and placed on its own. children holds only
	/// attached items and the direct links that AddBranch creates.
	/// </summary>
	internal BranchLayoutItem(TreeLayout2 owner, NodeLayoutItem head) : base(owner)
	{
		this.head = head;
		children = new List<LayoutItem>();
		branchOfEdge = new Dictionary<BoxEdge, NodeLayoutItem>();
		branches = new List<NodeLayoutItem>();
	}

	/// <summary>
	/// Returns the width across the flow that the whole fork needs. startPosition and endPosition
	/// end up equal, so no extra room is reserved on the far side.
	/// </summary>
	internal override double MeasureSpan(double nodeSpacing, double linkSpacing, FlowDirection direction)
	{
		siblingSpacing = nodeSpacing;
		// The head and branches are measured first so that their StartPosition values exist for
		// the Math.Max steps below.
		head.MeasureSpan(nodeSpacing, linkSpacing, direction);
		foreach (NodeLayoutItem branch in branches)
			branch.MeasureSpan(nodeSpacing, linkSpacing, direction);

		// The result is stored because PlaceChildren routes edges by it without recomputing it.
		junction = FindJunction();
		if (junction != null)
		{
			// In a junction only the main child takes width. The widest of main, head and branch
			// then gets one nodeSpacing on each side for the two connector lanes; for example,
			// widths 80, 100 and 60 with spacing 10 give 120.
			startPosition = junction.Main.MeasureSpan(nodeSpacing, linkSpacing, direction);
			startPosition = Math.Max(startPosition, head.StartPosition);
			startPosition = Math.Max(startPosition, branches[0].StartPosition);
			startPosition += 2 * nodeSpacing;
		}
		else if (IsLoopPair())
		{
			// Two direct links into one branch: the wider of head and branch, plus one linkSpacing
			// on each side for the two loop lanes.
			startPosition = 2 * linkSpacing + Math.Max(head.StartPosition, branches[0].StartPosition);
		}
		else
		{
			// Children sit side by side with nodeSpacing between them; for example, spans 40, 60
			// and 20 with spacing 10 give 20 + 120 = 140. The result is never narrower than the
			// head.
			startPosition = nodeSpacing * (children.Count - 1);
			foreach (LayoutItem child in children)
				startPosition += child.MeasureSpan(nodeSpacing, linkSpacing, direction);
			startPosition = Math.Max(startPosition, head.StartPosition);
		}
		endPosition = startPosition;
		return endPosition;
	}

	private void ConnectStraight(BoxEdge edge, FlowDirection direction)
	{
		// Gives the edge two points, from the source's bottom or right anchor to the target's top
		// or left anchor.
		Point start = RectAnchors.BottomOrRightAnchor(edge.Source, direction);
		Point end = RectAnchors.TopOrLeftAnchor(edge.Target, direction);
		RectAnchors.SetPoints(edge, new Point[] { start, end });
	}

	/// <summary>
	/// Four-point detour from start to the lane, along the lane, and back to end. lane is an X
	/// value in Forward and a Y value otherwise, so the route passes beside both nodes.
	/// </summary>
	private void RouteAround(BoxEdge edge, Point start, Point end, double lane, FlowDirection direction)
	{
		Point bend1, bend2;
		if (direction == FlowDirection.Forward)
		{
			bend1 = new Point(lane, start.Y);
			bend2 = new Point(lane, end.Y);
		}
		else
		{
			bend1 = new Point(start.X, lane);
			bend2 = new Point(end.X, lane);
		}
		RectAnchors.SetPoints(edge, new Point[] { start, bend1, bend2, end });
	}

	/// <summary>
	/// Four-point route with one cross segment at middle, which is a Y value in Forward and an X
	/// value otherwise; the legs from start and from end run parallel.
	/// </summary>
	private void RouteThroughMiddle(BoxEdge edge, Point start, Point end, double middle, FlowDirection direction)
	{
		if (direction == FlowDirection.Forward)
		{
			RectAnchors.SetPoints(edge, new Point[] {
				start, new Point(start.X, middle), new Point(end.X, middle), end });
		}
		else
		{
			RectAnchors.SetPoints(edge, new Point[] {
				start, new Point(middle, start.Y), new Point(middle, end.Y), end });
		}
	}

	/// <summary>
	/// Three-point L route. With cornerAtStart the first leg keeps start's X in Forward (start's Y
	/// otherwise) and turns level with end. Without it, the first leg keeps start's Y in Forward (X
	/// otherwise) and turns in line with end.
	/// </summary>
	private void RouteWithCorner(BoxEdge edge, Point start, Point end, bool cornerAtStart, FlowDirection direction)
	{
		Point outer = cornerAtStart ? start : end;
		Point inner = cornerAtStart ? end : start;
		Point bend;
		if (direction == FlowDirection.Forward)
			bend = new Point(outer.X, inner.Y);
		else
			bend = new Point(inner.X, outer.Y);
		RectAnchors.SetPoints(edge, new Point[] { start, bend, end });
	}

	/// <summary>
	/// Keeps an edge's earlier bends and moves only its end. The next-to-last point takes end's Y
	/// in Forward (X otherwise), so the last segment stays straight. Assumes the edge already has
	/// at least two points.
	/// </summary>
	private void RetargetLastSegment(BoxEdge edge, Point end, FlowDirection direction)
	{
		IxvoTran.Layout.PointList points = RectAnchors.GetOrCreatePoints(edge);
		Point bend = points[points.Count - 2];
		if (direction == FlowDirection.Forward)
			bend.Y = end.Y;
		else
			bend.X = end.X;
		points[points.Count - 2] = bend;
		points[points.Count - 1] = end;
	}

	/// <summary>
	/// Relies on junction and siblingSpacing stored by MeasureSpan. Returns the farthest coordinate
	/// along the flow reached by anything placed here.
	/// </summary>
	internal override double PlaceChildren(double center, double position, double levelSpacing, FlowDirection direction)
	{
		// A head flagged as a spacer is not placed again; NodeLayoutItem.PlaceChildren sets
		// isSpacer whenever it places a node.
		if (!head.IsSpacer)
			position = head.PlaceChildren(center, position, levelSpacing, direction) + levelSpacing;

		double lastPosition = position;
		// Children are regrouped so that those mapped to the same branch are adjacent; see
		// GroupByBranch.
		List<LayoutItem> ordered = GroupByBranch(children);
		if (junction == null)
		{
			// Example: center 200, StartPosition 140, child spans 40, 60 and 20, spacing 10.
			// Centers fall at 150, 210 and 260, filling 130 to 270.
			double childCenter = center - StartPosition / 2;
			foreach (LayoutItem child in ordered)
			{
				childCenter += child.StartPosition / 2;
				lastPosition = Math.Max(lastPosition, child.PlaceChildren(childCenter, position, levelSpacing, direction));
				childCenter += child.EndPosition - child.StartPosition / 2 + siblingSpacing;
			}
		}
		else
		{
			// Junction: only the main child is placed, centered on the fork; the two connector
			// links are routed further down.
			lastPosition = junction.Main.PlaceChildren(center, position, levelSpacing, direction);
		}

		if (branches.Count == 1)
		{
			// A single branch is centered on the fork, one level past everything placed above it.
			lastPosition = branches[0].PlaceChildren(center, lastPosition + levelSpacing, levelSpacing, direction);
		}
		else
		{
			// The sort reorders the branches field itself, so from here on branches[0],
			// GetOutgoingEdges and BranchList follow breadth order.
			branches.Sort(new Comparison<NodeLayoutItem>(CompareBranches));
			foreach (NodeLayoutItem branch in branches)
			{
				List<BoxEdge> incoming = owner.FilterTreeEdges(branch.GetIncomingEdges());
				// Each branch is centered on the bounding box of the sources of its tree edges and
				// placed one level past the box's far edge.
				double branchCenter = GetSourcesCenter(incoming, direction);
				double sourcesEnd = GetSourcesEnd(incoming, direction);
				lastPosition = Math.Max(lastPosition, branch.PlaceChildren(branchCenter, sourcesEnd + levelSpacing, levelSpacing, direction));
			}
		}

		if (junction != null)
		{
			if (junction.FirstConnector != null)
			{
				BoxEdge edge = junction.FirstConnector.ParentEdge;
				Point start = RectAnchors.RightOrBottomAnchor(edge.Source, direction);
				Point end = RectAnchors.RightOrBottomAnchor(edge.Target, direction);
				// The first connector runs on the right (Forward) or bottom side, half the
				// measured span from center. Because that span includes 2 * nodeSpacing, a widest
				// width of 100 with spacing 10 puts the lanes at center ± 60, which is 10 outside
				// it.
				RouteAround(edge, start, end, center + startPosition / 2, direction);
			}
			if (junction.SecondConnector != null)
			{
				BoxEdge edge = junction.SecondConnector.ParentEdge;
				Point start = RectAnchors.LeftOrTopAnchor(edge.Source, direction);
				Point end = RectAnchors.LeftOrTopAnchor(edge.Target, direction);
				RouteAround(edge, start, end, center - startPosition / 2, direction);
			}
		}
		else if (ordered.Count == 2)
		{
			BoxEdge firstEdge = ordered[0].ParentEdge;
			BoxEdge secondEdge = ordered[1].ParentEdge;
			Point firstEnd = RectAnchors.TopOrLeftAnchor(firstEdge.Target, direction);
			Point secondEnd = RectAnchors.TopOrLeftAnchor(secondEdge.Target, direction);
			NodeBox headNode = head.TargetNode;

			bool firstMerges = branches.Contains(owner.GetState(firstEdge.Target));
			// The target lies before the head's start edge, so the edge leaves from the head's
			// left or top side with an L route.
			if (RectAnchors.GetPointAlong(firstEnd, direction) < RectAnchors.GetStartEdge(headNode, direction))
			{
				Point start = RectAnchors.LeftOrTopAnchor(headNode, direction);
				RouteWithCorner(firstEdge, start, firstEnd, false, direction);
			}
			else if (!firstMerges)
			{
				Point start = RectAnchors.BottomOrRightAnchor(headNode, direction);
				double middle = (RectAnchors.GetPointAcross(start, direction) + RectAnchors.GetPointAcross(firstEnd, direction)) / 2;
				RouteThroughMiddle(firstEdge, start, firstEnd, middle, direction);
			}
			else
			{
				// The target is a branch. Only the first point moves to the head's side and the
				// other points are kept; the merge routing below may later retarget the end of
				// this edge.
				RectAnchors.GetOrCreatePoints(firstEdge)[0] = RectAnchors.LeftOrTopAnchor(headNode, direction);
			}

			bool secondMerges = branches.Contains(owner.GetState(secondEdge.Target));
			if (RectAnchors.GetPointAlong(secondEnd, direction) > RectAnchors.GetEndEdge(headNode, direction))
			{
				Point start = RectAnchors.RightOrBottomAnchor(headNode, direction);
				RouteWithCorner(secondEdge, start, secondEnd, false, direction);
			}
			else if (!secondMerges)
			{
				Point start = RectAnchors.BottomOrRightAnchor(headNode, direction);
				double middle = (RectAnchors.GetPointAcross(start, direction) + RectAnchors.GetPointAcross(secondEnd, direction)) / 2;
				RouteThroughMiddle(secondEdge, start, secondEnd, middle, direction);
			}
			else
			{
				RectAnchors.GetOrCreatePoints(secondEdge)[0] = RectAnchors.RightOrBottomAnchor(headNode, direction);
			}
		}
		else
		{
			// General case. Exit points split the source's extent into ordered.Count + 1 equal
			// parts, and each edge turns at its own distance past the source before heading to its
			// target.
			for (int i = 0; i < ordered.Count; i++)
			{
				BoxEdge edge = ordered[i].ParentEdge;
				NodeBox source = edge.Source;
				NodeBox target = edge.Target;
				double along = (i + 1) * RectAnchors.GetExtentAlong(source, direction) / (ordered.Count + 1) +
					RectAnchors.GetStartEdge(source, direction);
				// step rises toward the middle and falls again: four edges get 1, 2, 2, 1 and
				// three edges get 1, 2, 1, so the middle edges turn farthest from the source.
				int step = i < ordered.Count / 2 ? i + 1 : ordered.Count - i;
				// With levelSpacing 30 and four edges the divisor is 3, so the turns sit 10, 20,
				// 20 and 10 past the source's end edge.
				double across = RectAnchors.GetAcrossEndEdge(source, direction) + step * levelSpacing / (ordered.Count / 2 + 1);
				Point end = RectAnchors.TopOrLeftAnchor(target, direction);
				if (direction == FlowDirection.Forward)
				{
					RectAnchors.SetPoints(edge, new Point[] {
						new Point(along, source.Bounds.Bottom),
						new Point(along, across),
						new Point(end.X, across),
						end });
				}
				else
				{
					RectAnchors.SetPoints(edge, new Point[] {
						new Point(source.Bounds.Right, along),
						new Point(across, along),
						new Point(across, end.Y),
						end });
				}
			}
		}

		if (junction != null)
		{
			// Junction: the main child's edge, and every tree edge into the branch that does not
			// come from the head, are drawn straight. The head's own edges are the connectors
			// routed above.
			ConnectStraight(junction.Main.ParentEdge, direction);
			foreach (BoxEdge edge in owner.FilterTreeEdges(branches[0].GetIncomingEdges()))
			{
				if (edge.Source != head.TargetNode)
					ConnectStraight(edge, direction);
			}
		}
		else
		{
			foreach (NodeLayoutItem branch in branches)
			{
				List<BoxEdge> incoming = owner.FilterTreeEdges(branch.GetIncomingEdges());
				// Sorting by source X (Forward) or Y decides which edge takes the left or top side
				// of the merge node.
				incoming.Sort(new HorizontalOrderComparer(direction));
				// Exactly two incoming edges get side-specific routes; any other count is spread
				// evenly in the loop below.
				if (incoming.Count == 2)
				{
					BoxEdge firstEdge = incoming[0];
					BoxEdge secondEdge = incoming[1];
					if (IsLoopPair())
					{
						// The loop lanes sit VerticalGap outside the combined extent of head and
						// branch on each side.
						double minLane = MinStartEdge(head, branches[0], direction) - owner.VerticalGap;
						double maxLane = MaxEndEdge(head, branches[0], direction) + owner.VerticalGap;
						Point headStart = RectAnchors.LeftOrTopAnchor(head.TargetNode, direction);
						Point headEnd = RectAnchors.RightOrBottomAnchor(head.TargetNode, direction);
						Point branchStart = RectAnchors.LeftOrTopAnchor(branches[0].TargetNode, direction);
						Point branchEnd = RectAnchors.RightOrBottomAnchor(branches[0].TargetNode, direction);
						RouteAround(firstEdge, headStart, branchStart, minLane, direction);
						RouteAround(secondEdge, headEnd, branchEnd, maxLane, direction);
					}
					else
					{
						Point firstStart = RectAnchors.BottomOrRightAnchor(firstEdge.Source, direction);
						Point secondStart = RectAnchors.BottomOrRightAnchor(secondEdge.Source, direction);
						NodeBox headNode = head.TargetNode;
						NodeBox mergeNode = branch.TargetNode;

						// First edge. If it starts before the merge node, it turns in from the
						// left or top. If it comes from the head, its path is kept and only its
						// end is retargeted. Otherwise it jogs at the midpoint to the top or left
						// anchor.
						if (RectAnchors.GetPointAlong(firstStart, direction) < RectAnchors.GetStartEdge(mergeNode, direction))
						{
							Point end = RectAnchors.LeftOrTopAnchor(mergeNode, direction);
							RouteWithCorner(firstEdge, firstStart, end, true, direction);
						}
						else if (firstEdge.Source == headNode)
						{
							Point end = RectAnchors.LeftOrTopAnchor(mergeNode, direction);
							RetargetLastSegment(firstEdge, end, direction);
						}
						else
						{
							Point end = RectAnchors.TopOrLeftAnchor(mergeNode, direction);
							double middle = direction == FlowDirection.Forward ?
								(end.Y + firstStart.Y) / 2 : (end.X + firstStart.X) / 2;
							RouteThroughMiddle(firstEdge, firstStart, end, middle, direction);
						}

						// The second edge mirrors the first, using the merge node's right or
						// bottom side and its end edge.
						if (RectAnchors.GetPointAlong(secondStart, direction) > RectAnchors.GetEndEdge(mergeNode, direction))
						{
							Point end = RectAnchors.RightOrBottomAnchor(mergeNode, direction);
							RouteWithCorner(secondEdge, secondStart, end, true, direction);
						}
						else if (secondEdge.Source == headNode)
						{
							IxvoTran.Layout.PointList points = RectAnchors.GetOrCreatePoints(secondEdge);
							Point bend = points[points.Count - 2];
							// The side is chosen from the existing next-to-last bend, so an edge
							// already bent before the merge node keeps entering from the left or
							// top.
							Point end = RectAnchors.GetPointAlong(bend, direction) < RectAnchors.GetStartEdge(mergeNode, direction) ?
								RectAnchors.LeftOrTopAnchor(mergeNode, direction) :
								RectAnchors.RightOrBottomAnchor(mergeNode, direction);
							RetargetLastSegment(secondEdge, end, direction);
						}
						else
						{
							Point end = RectAnchors.TopOrLeftAnchor(mergeNode, direction);
							double middle = direction == FlowDirection.Forward ?
								(end.Y + secondStart.Y) / 2 : (end.X + secondStart.X) / 2;
							RouteThroughMiddle(secondEdge, secondStart, end, middle, direction);
						}
					}
				}
				else
				{
					// Mirror of the fan-out above: entry points split the target's extent evenly,
					// and the turns stay before the target's start edge, deepest for the middle
					// edges.
					for (int i = 0; i < incoming.Count; i++)
					{
						BoxEdge edge = incoming[i];
						NodeBox source = edge.Source;
						NodeBox target = edge.Target;
						double along = (i + 1) * RectAnchors.GetExtentAlong(target, direction) / (incoming.Count + 1) +
							RectAnchors.GetStartEdge(target, direction);
						int step = i < incoming.Count / 2 ? i + 1 : incoming.Count - i;
						double across = RectAnchors.GetAcrossStartEdge(target, direction) - step * levelSpacing / (incoming.Count / 2 + 1);
						Point start = RectAnchors.BottomOrRightAnchor(source, direction);
						if (direction == FlowDirection.Forward)
						{
							RectAnchors.SetPoints(edge, new Point[] {
								start,
								new Point(start.X, across),
								new Point(along, across),
								new Point(along, target.Bounds.Top) });
						}
						else
						{
							RectAnchors.SetPoints(edge, new Point[] {
								start,
								new Point(across, start.Y),
								new Point(across, along),
								new Point(target.Bounds.Left, along) });
						}
					}
				}
			}
		}

		// Incoming edges of the head kept by the inherited FilterTreeEdges are drawn as loops on
		// the far side of the fork, one lane per edge in sorted order.
		List<BoxEdge> backEdges = FilterTreeEdges(head.GetIncomingEdges());
		backEdges.Sort(new VerticalOrderComparer(direction));
		for (int i = 0; i < backEdges.Count; i++)
		{
			BoxEdge edge = backEdges[i];
			Rect sourceBounds = edge.Source.Bounds;
			Rect targetBounds = edge.Target.Bounds;
			double sourceAlong = RectAnchors.GetCenterAlong(edge.Source, direction);
			double targetAcross = RectAnchors.GetCenterAcross(edge.Target, direction);
			// Lanes start at the item's far edge (center - StartPosition / 2 + EndPosition) and
			// step by VerticalGap per edge and per head.Offset. For example, center 200, span 140,
			// Offset 1 and gap 8 give 270, then 278.
			double lane = center - StartPosition / 2 + EndPosition + (head.Offset - 1 + i) * owner.VerticalGap;
			if (direction == FlowDirection.Forward)
			{
				// The edge first goes half a level past its source before turning toward the lane.
				double exit = sourceBounds.Bottom + levelSpacing / 2;
				RectAnchors.SetPoints(edge, new Point[] {
					new Point(sourceAlong, sourceBounds.Bottom),
					new Point(sourceAlong, exit),
					new Point(lane, exit),
					new Point(lane, targetAcross),
					new Point(targetBounds.Right, targetAcross) });
			}
			else
			{
				double exit = sourceBounds.Right + levelSpacing / 2;
				RectAnchors.SetPoints(edge, new Point[] {
					new Point(sourceBounds.Right, sourceAlong),
					new Point(exit, sourceAlong),
					new Point(exit, lane),
					new Point(targetAcross, lane),
					new Point(targetAcross, targetBounds.Bottom) });
			}
		}
		return lastPosition;
	}

	/// <summary>
	/// Returns all items mapped to the same branch placed together, in their original order within
	/// each group, followed by the unmapped items in their original order.
	/// </summary>
	private List<LayoutItem> GroupByBranch(List<LayoutItem> items)
	{
		Dictionary<NodeLayoutItem, List<LayoutItem>> groups = new Dictionary<NodeLayoutItem, List<LayoutItem>>();
		foreach (LayoutItem item in items)
		{
			if (branchOfEdge.ContainsKey(item.ParentEdge))
			{
				NodeLayoutItem branch = branchOfEdge[item.ParentEdge];
				if (!groups.ContainsKey(branch))
					groups[branch] = new List<LayoutItem>();
				groups[branch].Add(item);
			}
		}

		List<LayoutItem> result = new List<LayoutItem>();
		foreach (KeyValuePair<NodeLayoutItem, List<LayoutItem>> group in groups)
			result.AddRange(group.Value);
		foreach (LayoutItem item in items)
		{
			if (!branchOfEdge.ContainsKey(item.ParentEdge))
				result.Add(item);
		}
		return result;
	}

	/// <summary>
	/// Orders branches by owner.BreadthOrder. Returns 0 when the indexes are equal or either node
	/// is missing, and since List.Sort is not stable, such ties may come out in any order.
	/// </summary>
	internal int CompareBranches(NodeLayoutItem first, NodeLayoutItem second)
	{
		Dictionary<NodeBox, int> order = owner.BreadthOrder;
		if (order.ContainsKey(first.TargetNode) && order.ContainsKey(second.TargetNode))
		{
			int firstIndex = order[first.TargetNode];
			int secondIndex = order[second.TargetNode];
			if (firstIndex < secondIndex)
				return -1;
			if (firstIndex > secondIndex)
				return 1;
		}
		return 0;
	}

	private Rect GetSourcesBounds(List<BoxEdge> edges)
	{
		// The first source rectangle replaces the empty starting value; each later one is unioned
		// in.
		Rect bounds = IxvoTran.Empty.Rect;
		foreach (BoxEdge edge in edges)
		{
			Rect sourceBounds = edge.Source.Bounds;
			bounds = bounds.IsEmpty ? sourceBounds : Rect.Union(sourceBounds, bounds);
		}
		return bounds;
	}

	/// <summary>
	/// Center of the sources' box: X in Forward, Y otherwise.
	/// </summary>
	private double GetSourcesCenter(List<BoxEdge> edges, FlowDirection direction)
	{
		Rect bounds = GetSourcesBounds(edges);
		if (direction != FlowDirection.Forward)
			return bounds.Y + bounds.Height / 2;
		return bounds.X + bounds.Width / 2;
	}

	/// <summary>
	/// Far edge of the sources' box along the flow: Bottom in Forward, Right otherwise.
	/// </summary>
	private double GetSourcesEnd(List<BoxEdge> edges, FlowDirection direction)
	{
		Rect bounds = GetSourcesBounds(edges);
		if (direction != FlowDirection.Forward)
			return bounds.Right;
		return bounds.Bottom;
	}

	/// <summary>
	/// Outgoing edges continue from the first branch. With no branches the result is null, which
	/// SequenceLayoutItem checks for.
	/// </summary>
	internal override List<BoxEdge> GetOutgoingEdges()
	{
		if (branches.Count > 0)
			return branches[0].GetOutgoingEdges();
		return null;
	}

	internal override List<BoxEdge> GetIncomingEdges()
	{
		return head.GetIncomingEdges();
	}

	internal override void AttachTo(LayoutItem item)
	{
		children.Add(item);
		base.AttachTo(item);
	}

	/// <summary>
	/// Only branch nodes are reported; the head is left out.
	/// </summary>
	internal override List<NodeBox> GetNodes()
	{
		List<NodeBox> nodes = new List<NodeBox>();
		foreach (NodeLayoutItem branch in branches)
			nodes.Add(branch.TargetNode);
		return nodes;
	}

	/// <summary>
	/// Refuses to attach a fork whose head is one of this fork's branches.
	/// </summary>
	internal override bool CanAttach(LayoutItem item)
	{
		BranchLayoutItem other = item as BranchLayoutItem;
		if (other != null && branches.Contains(other.head))
			return false;
		return true;
	}

	/// <summary>
	/// Records currentEdge as leading to branch, so currentEdge must already be the edge being
	/// processed. A branch keeps the first fork that claims it as its parent. An edge that goes
	/// straight into the branch node also becomes a LinkLayoutItem child.
	/// </summary>
	internal void AddBranch(NodeLayoutItem branch)
	{
		if (!branches.Contains(branch))
			branches.Add(branch);
		branchOfEdge[currentEdge] = branch;
		if (branch.parent == null)
			branch.parent = this;
		if (currentEdge.Target == branch.TargetNode)
			children.Add(new LinkLayoutItem(owner, currentEdge));
	}

	/// <summary>
	/// True when the head reaches a single branch only through two direct links. FindJunction
	/// rejects this shape because it needs one non-link child, so the two cases never overlap.
	/// </summary>
	private bool IsLoopPair()
	{
		return children.Count == 2 &&
			children[0] is LinkLayoutItem &&
			children[1] is LinkLayoutItem &&
			branches.Count == 1;
	}

	/// <summary>
	/// Matches only with exactly one branch, exactly one non-link child and one or two links. The
	/// first link found becomes FirstConnector and a second becomes SecondConnector; otherwise
	/// SecondConnector stays null.
	/// </summary>
	private JunctionParts FindJunction()
	{
		if (branches.Count != 1)
			return null;

		int links = 0;
		int others = 0;
		foreach (LayoutItem child in children)
		{
			if (child is LinkLayoutItem)
				links++;
			else
				others++;
		}
		if (others != 1 || links > 2 || links < 1)
			return null;

		JunctionParts parts = new JunctionParts();
		foreach (LayoutItem child in children)
		{
			if (child is LinkLayoutItem)
			{
				if (parts.FirstConnector == null)
					parts.FirstConnector = child;
				else
					parts.SecondConnector = child;
			}
			else
			{
				parts.Main = child;
			}
		}
		return parts;
	}

	/// <summary>
	/// Smaller Left (Forward) or Top of head and branch; MaxEndEdge gives the larger Right or
	/// Bottom.
	/// </summary>
	private double MinStartEdge(NodeLayoutItem first, NodeLayoutItem second, FlowDirection direction)
	{
		if (direction == FlowDirection.Forward)
			return Math.Min(first.TargetNode.Bounds.Left, second.TargetNode.Bounds.Left);
		return Math.Min(first.TargetNode.Bounds.Top, second.TargetNode.Bounds.Top);
	}

	private double MaxEndEdge(NodeLayoutItem first, NodeLayoutItem second, FlowDirection direction)
	{
		if (direction == FlowDirection.Forward)
			return Math.Max(first.TargetNode.Bounds.Right, second.TargetNode.Bounds.Right);
		return Math.Max(first.TargetNode.Bounds.Bottom, second.TargetNode.Bounds.Bottom);
	}

	/// <summary>
	/// Exposes the list itself, so its order reflects the sort done in PlaceChildren.
	/// </summary>
	internal List<NodeLayoutItem> BranchList
	{
		get { return branches; }
	}

	private NodeLayoutItem head;
	private List<LayoutItem> children;
	private List<NodeLayoutItem> branches;
	/// <summary>
	/// nodeSpacing stored by MeasureSpan for the side-by-side placement.
	/// </summary>
	private double siblingSpacing;
	/// <summary>
	/// Maps each edge passed to AddBranch to the branch it leads to; GroupByBranch reads it.
	/// </summary>
	private Dictionary<BoxEdge, NodeLayoutItem> branchOfEdge;
	/// <summary>
	/// Set by MeasureSpan; null unless the junction shape applies.
	/// </summary>
	private JunctionParts junction;
}
