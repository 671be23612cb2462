/*
 * Lays out and re-lays out the nodes of subgroups in a flow diagram: a row or column of sub-level
 * nodes is placed beside a parent node, and a single node can be added to or removed from a group
 * while the nodes and groups around it shift to make or give back room. UpdateNodeInGroup is the
 * public entry; it finds the node's group, running a full arrangement first when none is recorded,
 * updates the predecessor and successor chain, moves branch nodes and offsets the groups in the
 * same lane. PlaceSubgroupNodes depends on HasMultipleConnections and TryGetSharedAlignment, which
 * store a node's placed neighbours and a pending-layout flag on the node itself. Per-node state
 * also travels as runtime data keyed by resource strings, and the shared lookupResult field is
 * overwritten by most lookups, so it only holds a useful value right after the call that set it.
 */
using System;
using System.Collections;
using System.Windows;

using IxvoTran.Layout;

internal partial class FlowLayoutEngine
{
	/// <summary>
	/// Places the nodes in one sweep along the flow direction, starting from a position derived
	/// from the parent, and returns false as soon as a node's successor in the sorted list has no
	/// lane. Nodes placed before that return keep their new bounds. side picks the sub-level above
	/// or below the parent: negative uses the negative distances, zero and positive use the
	/// positive ones.
	/// </summary>
	private bool PlaceSubgroupNodes(LayoutNode parent, ArrayList nodes, ArrayList placedNodes, int side)
	{
		nodes = CollectionUtilities.RemoveDuplicates(nodes);
		nodes.Sort(new NodeOrderComparer(NodeOrderComparer.PriorityOrder.Descending, NodeOrderComparer.PriorityKind.Position));
		double minDistance;
		double defaultDistance;
		if (side < 0)
		{
			minDistance = LayoutExtensions.GetSubLevelNegativeMinDistance(layoutOptions);
			defaultDistance = LayoutExtensions.GetSubLevelNegativeDefaultDistance(layoutOptions);
		}
		else
		{
			minDistance = LayoutExtensions.GetSubLevelPositiveMinDistance(layoutOptions);
			defaultDistance = LayoutExtensions.GetSubLevelPositiveDefaultDistance(layoutOptions);
		}

		// HasMultipleConnections also records each node's placed neighbours and pending flag as a
		// side effect, so this loop must run before any node is placed.
		ArrayList unlinkedNodes = (ArrayList)nodes.Clone();
		foreach (LayoutNode node in nodes)
		{
			if (HasMultipleConnections(node, placedNodes, orientation))
			{
				unlinkedNodes.Remove(node);
			}
		}

		bool horizontal = orientation == SimpleOrientation.LeftToRight || orientation == SimpleOrientation.RightToLeft;
		// A horizontal flow measures only nodes with at most one placed neighbour, since the
		// others are aligned to their neighbours; a vertical flow measures every node.
		double span = horizontal ? GetTotalWidth(unlinkedNodes) : GetTotalHeight(nodes);

		Point parentPosition = LayoutExtensions.GetAlignedPosition(parent);
		double parentX = parentPosition.X;
		double parentY = parentPosition.Y;
		int directionX = 0;
		int directionY = 0;
		// Any orientation other than the three named ones is treated as bottom-to-top, giving
		// directionY = -1.
		if (orientation == SimpleOrientation.LeftToRight)
		{
			directionX = 1;
		}
		else if (orientation == SimpleOrientation.RightToLeft)
		{
			directionX = -1;
		}
		else if (orientation == SimpleOrientation.TopToBottom)
		{
			directionY = 1;
		}
		else
		{
			directionY = -1;
		}

		object parentLane = null;
		object nodeLane = null;
		object nextLane = null;
		if ((lookupResult = parent.Traits[FlowLayoutTraits.Lane]) != null)
		{
			parentLane = lookupResult;
		}
		bool verticalAlignment = false;
		if (layoutOptions.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out lookupResult))
		{
			verticalAlignment = (bool)lookupResult;
		}

		string parentLogicId = parent.Traits[FlowLayoutTraits.LogicID].ToString();
		bool nodeRules = verticalAlignment && preferredRules == PreferredRules.NodeRules;
		double x;
		double y;
		// Start position: a parent listed in candidateLogicIds puts the whole row before it, a
		// parent in followingLogicIds starts the row one node distance after it, and otherwise the
		// row is centred on the parent. Example, centred: parentX 500, span 200, directionX 1
		// gives x = 500 - 200/2 = 400.
		if (horizontal)
		{
			if (nodeRules && candidateLogicIds.Contains(parentLogicId))
			{
				x = parentX - directionX * (span + layoutOptions.HorizontalNodeDistance);
			}
			else if (nodeRules && followingLogicIds.Contains(parentLogicId))
			{
				x = parentX + directionX * layoutOptions.HorizontalNodeDistance;
			}
			else
			{
				x = parentX - directionX * span / 2;
			}
			y = side * layoutOptions.VerticalGroupOffset + parentY;
		}
		else
		{
			x = side * layoutOptions.HorizontalGroupOffset + parentX;
			if (nodeRules && candidateLogicIds.Contains(parentLogicId))
			{
				y = parentY - directionY * (span + layoutOptions.VerticalGroupOffset);
			}
			else if (nodeRules && followingLogicIds.Contains(parentLogicId))
			{
				y = parentY + directionY * layoutOptions.VerticalGroupOffset;
			}
			else
			{
				y = parentY - directionY * span / 2;
			}
		}
		// Rounding to two decimals keeps later equality checks on lane coordinates from failing on
		// tiny floating-point differences.
		x = Math.Round(x, 2);
		y = Math.Round(y, 2);

		double previousLaneY = 0;
		double previousLaneX = 0;
		for (int index = 0; index < nodes.Count; index++)
		{
			LayoutNode node = (LayoutNode)nodes[index];
			// nodeLane is not reset per iteration, so a node without a lane trait keeps the lane
			// of the node before it.
			if ((lookupResult = node.Traits[FlowLayoutTraits.Lane]) != null)
			{
				nodeLane = lookupResult;
			}
			// The last node compares with itself, so its lane always matches nextLane unless an
			// earlier node left nextLane different.
			int nextIndex = index == nodes.Count - 1 ? index : index + 1;
			LayoutNode nextNode = (LayoutNode)nodes[nextIndex];
			if ((lookupResult = nextNode.Traits[FlowLayoutTraits.Lane]) != null)
			{
				nextLane = lookupResult;
			}
			else
			{
				// Clearing the flag before returning keeps the aborted node from staying marked as
				// active.
				NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(18278), ExportFormat.None);
				return false;
			}

			double position;
			double alignment;
			Rect laneRect;
			Rect nodeBounds;
			if (horizontal)
			{
				double spacing = layoutOptions.HorizontalNodeDistance;
				double laneY;
				// A node in a Lane2 other than the parent's is centred vertically inside that
				// lane, offset by the level offset, and x is pushed past the width that lane
				// already uses.
				bool inOtherLane = nodeLane is Lane2 && nodeLane != parentLane;
				if (inOtherLane)
				{
					Lane2 lane = (Lane2)nodeLane;
					laneY = lane.Bounds.Y + LayoutExtensions.GetLayoutBounds(node).Height / 2 + LayoutInfo.LevelOffset;
					x = Math.Max(x, lane.UsedSize.Width + LayoutInfo.HorizontalNodeDistance);
				}
				else
				{
					laneY = y;
				}
				// Zero in previousLaneY means no node has been placed yet. When the lane row
				// changes, the next advance becomes node width minus the node distance instead of
				// plus it.
				if (laneY != previousLaneY && previousLaneY != 0)
				{
					spacing = -layoutOptions.HorizontalNodeDistance;
				}

				laneRect = Rect.Empty;
				// A node with more than one placed neighbour is aligned with them: the shared
				// coordinate minus the node's own alignment-point offset becomes its left edge.
				if (TryGetSharedAlignment(node, placedNodes, orientation, out alignment, out laneRect))
				{
					position = alignment - LayoutExtensions.GetAlignmentPoint(node).X;
				}
				else
				{
					position = x;
				}
				// Without a lane rectangle from the neighbours, the parent's bounds serve as the
				// reference for PlaceOnLaneRect.
				if (laneRect.IsEmpty)
				{
					laneRect = LayoutExtensions.GetLayoutBounds(parent);
				}
				nodeBounds = LayoutExtensions.GetLayoutBounds(node);
				if (orientation == SimpleOrientation.RightToLeft)
				{
					position -= nodeBounds.Width;
				}
				// When the following node lies in another lane, this node is moved half its width
				// along the row.
				if (nodeLane != nextLane)
				{
					position += nodeBounds.Width / 2;
				}

				if (inOtherLane)
				{
					LayoutExtensions.SetLayoutBounds(node, new Rect(
						position, laneY - nodeBounds.Height / 2,
						nodeBounds.Width, nodeBounds.Height));
				}
				else
				{
					LayoutExtensions.PlaceOnLaneRect(node, laneRect, parent, position, defaultDistance, minDistance, side);
				}
				// Aligned nodes are flagged as pending, so they take no space in the row and x
				// only advances past nodes placed by the sweep. Example: width 80, distance 30,
				// directionX 1 moves x by 110.
				if (!LayoutExtensions.HasPendingLayout(node))
				{
					double nodeWidth = LayoutExtensions.GetLayoutBounds(node).Width;
					x += directionX * spacing + directionX * nodeWidth;
				}
				previousLaneY = laneY;
			}
			else
			{
				double spacing = layoutOptions.VerticalNodeDistance;
				double laneX;
				// In a vertical flow a node in another lane is centred on that lane's horizontal
				// middle.
				if (nodeLane is Lane2 && nodeLane != parentLane)
				{
					Rect laneBounds = LayoutExtensions.GetItemBounds((Lane2)nodeLane);
					laneX = laneBounds.X + 0.5 * laneBounds.Width;
				}
				else
				{
					laneX = x;
				}
				if (laneX != previousLaneX && previousLaneX != 0)
				{
					spacing = -layoutOptions.VerticalNodeDistance;
				}

				// Unlike the horizontal branch, the shared alignment coordinate is used directly
				// as the node's top, with no alignment-point correction.
				if (TryGetSharedAlignment(node, placedNodes, orientation, out alignment, out laneRect))
				{
					position = alignment;
				}
				else
				{
					position = y;
				}
				if (orientation == SimpleOrientation.BottomToTop)
				{
					position -= LayoutExtensions.GetLayoutBounds(node).Height;
				}
				NodeDataHelper.TryGetRuntimeData(node, ResourceStrings.GetString(18278), out lookupResult);
				// Only nodes whose runtime flag is Active get new bounds here; the others keep
				// their bounds, but y still advances by their height.
				if ((ExportFormat)lookupResult == ExportFormat.Active)
				{
					nodeBounds = LayoutExtensions.GetLayoutBounds(node);
					LayoutExtensions.SetLayoutBounds(node, new Rect(
						laneX - nodeBounds.Width / 2, position,
						nodeBounds.Width, nodeBounds.Height));
				}
				double nodeHeight = LayoutExtensions.GetLayoutBounds(node).Height;
				y += directionY * spacing + directionY * nodeHeight;
				previousLaneX = laneX;
			}
			// The flag is reset to None after each node, so every node is handled once per call.
			NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(18278), ExportFormat.None);
		}
		return true;
	}

	/// <summary>
	/// Moves nodes three quarters of their width away from neighbours that have a linked rule node,
	/// only in a left-to-right layout. A node linked on both sides is moved left and then right, so
	/// the two shifts cancel. Example: width 80 moves the node by 60.
	/// </summary>
	private void ShiftNodesNextToRuleNodes(ArrayList nodes, SimpleOrientation direction)
	{
		foreach (LayoutNode node in nodes)
		{
			if (direction != SimpleOrientation.LeftToRight)
			{
				continue;
			}
			foreach (IDiagramLink link in node.InLinks)
			{
				if (HasLinkedRuleNode(link.Origin))
				{
					Rect bounds = LayoutExtensions.GetLayoutBounds(node);
					LayoutExtensions.SetLayoutBounds(node, new Rect(
						bounds.X - 3 * bounds.Width / 4, bounds.Y, bounds.Width, bounds.Height));
					break;
				}
			}
			foreach (IDiagramLink link in node.OutLinks)
			{
				if (HasLinkedRuleNode(link.Destination))
				{
					Rect bounds = LayoutExtensions.GetLayoutBounds(node);
					LayoutExtensions.SetLayoutBounds(node, new Rect(
						bounds.X + 3 * bounds.Width / 4, bounds.Y, bounds.Width, bounds.Height));
					break;
				}
			}
		}
	}

	/// <summary>
	/// Collects the direct neighbours, in either link direction, whose logic ID appears in the
	/// rule's list and which are not in excludedNodes. If the rule is missing or not an ArrayList
	/// the list is empty and the method returns false. A neighbour joined by several links is added
	/// once per link.
	/// </summary>
	private bool TryGetRuleNeighbors(LayoutNode node, ArrayList excludedNodes, out ArrayList neighbors)
	{
		neighbors = new ArrayList();
		ArrayList ruleLogicIds = new ArrayList();
		object rule;
		layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(18387), out rule);
		if (rule is ArrayList)
		{
			ruleLogicIds = (ArrayList)rule;
		}
		foreach (IDiagramLink link in node.InLinks)
		{
			if (!excludedNodes.Contains(link.Origin) &&
				ruleLogicIds.Contains(link.Origin.Traits[FlowLayoutTraits.LogicID].ToString()))
			{
				neighbors.Add(link.Origin);
			}
		}
		foreach (IDiagramLink link in node.OutLinks)
		{
			if (!excludedNodes.Contains(link.Destination) &&
				ruleLogicIds.Contains(link.Destination.Traits[FlowLayoutTraits.LogicID].ToString()))
			{
				neighbors.Add(link.Destination);
			}
		}
		return neighbors.Count > 0;
	}

	/// <summary>
	/// Appends to the caller's result list, and returns that same list, every neighbour that has no
	/// linked rule node and whose stored state equals state. Duplicates are not filtered.
	/// </summary>
	private ArrayList CollectNeighborsWithState(ArrayList nodes, ArrayList result, ExportFormat state)
	{
		foreach (LayoutNode node in nodes)
		{
			foreach (IDiagramLink link in node.InLinks)
			{
				// A neighbour without the state value makes the unboxing cast throw; the empty
				// catch skips that link and keeps going.
				try
				{
					NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(18388), out lookupResult);
					ExportFormat originState = (ExportFormat)lookupResult;
					if (!HasLinkedRuleNode(link.Origin) && originState == state)
					{
						result.Add(link.Origin);
					}
				}
				catch
				{
				}
			}
			foreach (IDiagramLink link in node.OutLinks)
			{
				try
				{
					NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(18388), out lookupResult);
					ExportFormat destinationState = (ExportFormat)lookupResult;
					if (!HasLinkedRuleNode(link.Destination) && destinationState == state)
					{
						result.Add(link.Destination);
					}
				}
				catch
				{
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Gathers every node reachable through links whose neighbour belongs to group, carries the
	/// given state and is joined by a link whose logic ID differs from the excluded one from the
	/// rules. Appends to the caller's result list and returns it.
	/// </summary>
	private ArrayList CollectGroupNeighbors(NodeGroup group, ArrayList nodes, ArrayList result, ExportFormat state)
	{
		bool done = false;
		layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(18396), out lookupResult);
		string excludedLogicId = lookupResult.ToString();
		ArrayList visited = new ArrayList();
		// Each pass collects matching neighbours of the current nodes and recurses on everything
		// visited. A node is added to the result only once.
		while (!done)
		{
			int found = 0;
			foreach (LayoutNode node in nodes)
			{
				int countBefore = result.Count;
				foreach (IDiagramLink link in node.InLinks)
				{
					try
					{
						NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(18417), out lookupResult);
						NodeGroup originGroup = (NodeGroup)lookupResult;
						// Reading StartGroupNode throws when the neighbour has no group, so the
						// catch below skips neighbours outside any group.
						_ = originGroup.StartGroupNode;
						NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(18430), out lookupResult);
						ExportFormat originState = (ExportFormat)lookupResult;
						string logicId = link.Traits[FlowLayoutTraits.LogicID].ToString();
						if (originGroup == group && logicId != excludedLogicId && originState == state && !result.Contains(link.Origin))
						{
							result.Add(link.Origin);
						}
					}
					catch
					{
					}
				}
				foreach (IDiagramLink link in node.OutLinks)
				{
					try
					{
						NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(18417), out lookupResult);
						NodeGroup destinationGroup = (NodeGroup)lookupResult;
						_ = destinationGroup.StartGroupNode;
						NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(18430), out lookupResult);
						ExportFormat destinationState = (ExportFormat)lookupResult;
						string logicId = link.Traits[FlowLayoutTraits.LogicID].ToString();
						if (destinationGroup == group && logicId != excludedLogicId && destinationState == state && !result.Contains(link.Destination))
						{
							result.Add(link.Destination);
						}
					}
					catch
					{
					}
				}
				// visited receives the whole result each time, so it can hold duplicates; the
				// result itself never does.
				if (result.Count > countBefore)
				{
					found++;
					visited.AddRange(result);
				}
			}
			if (found == 0)
			{
				done = true;
			}
			else
			{
				// Recursion ends because a pass only continues after adding at least one new node
				// to result. After it returns, the next pass over the same nodes finds nothing new
				// and sets done.
				CollectGroupNeighbors(group, visited, result, state);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns true and a shared coordinate only when the node has more than one already placed
	/// neighbour; in that case it also caches those links and flags the node as pending. With zero
	/// or one, position stays 0 and nothing is stored, though laneRect still holds what the filter
	/// returned.
	/// </summary>
	private bool TryGetSharedAlignment(LayoutNode node, ArrayList placedNodes, SimpleOrientation direction, out double position, out Rect laneRect)
	{
		bool found = false;
		position = 0;
		ArrayList links = GroupBoundsHelper.FilterPlacedWithBounds(GroupBoundsHelper.GetNeighbors(node), placedNodes, out laneRect);
		if (links.Count > 1)
		{
			LayoutExtensions.SetCachedLinks(node, links);
			position = GroupBoundsHelper.GetAlignmentCoordinate(links, direction);
			LayoutExtensions.SetPendingLayout(node, true);
			found = true;
		}
		return found;
	}

	/// <summary>
	/// Always overwrites the node's pending flag and cached links, even when the result is false,
	/// clearing state left by earlier passes.
	/// </summary>
	private bool HasMultipleConnections(LayoutNode node, ArrayList placedNodes, SimpleOrientation direction)
	{
		ArrayList links = GroupBoundsHelper.FilterPlaced(GroupBoundsHelper.GetNeighbors(node), placedNodes);
		LayoutExtensions.SetPendingLayout(node, links.Count > 1);
		LayoutExtensions.SetCachedLinks(node, links);
		return links.Count > 1;
	}

	/// <summary>
	/// Falls back to the destination's first in-link when no in-link comes from origin.
	/// </summary>
	private IDiagramLink FindInLink(LayoutNode origin, LayoutNode destination)
	{
		IDiagramLink result = destination.InLinks[0];
		foreach (IDiagramLink link in destination.InLinks)
		{
			if (link.Origin == origin)
			{
				result = link;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Falls back to the origin's first out-link when none leads to destination.
	/// </summary>
	private IDiagramLink FindOutLink(LayoutNode origin, LayoutNode destination)
	{
		IDiagramLink result = origin.OutLinks[0];
		foreach (IDiagramLink link in origin.OutLinks)
		{
			if (link.Destination == destination)
			{
				result = link;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Sums widths plus one node distance between neighbours, with no gap before the first.
	/// Example: widths 40, 60, 50 with distance 20 give 190; an empty list gives 0.
	/// </summary>
	private double GetTotalWidth(ArrayList nodes)
	{
		double total = 0;
		double spacing = 0;
		foreach (LayoutNode node in nodes)
		{
			total += LayoutExtensions.GetLayoutBounds(node).Width + spacing;
			spacing = layoutOptions.HorizontalNodeDistance;
		}
		return total;
	}

	private double GetTotalHeight(ArrayList nodes)
	{
		double total = 0;
		double spacing = 0;
		foreach (LayoutNode node in nodes)
		{
			total += LayoutExtensions.GetLayoutBounds(node).Height + spacing;
			spacing = layoutOptions.VerticalNodeDistance;
		}
		return total;
	}

	/// <summary>
	/// Adds node to its group when direction is positive and removes it when negative, then moves
	/// the affected nodes and groups. Returns false when the node cannot be handled: an excluded
	/// logic ID on removal, no links and no anchor, an unusable lane trait, no rules, no lanes, or
	/// a group without a start node.
	/// </summary>
	public bool UpdateNodeInGroup(int direction, LayoutNode node, object anchor)
	{
		LayoutNode reference = null;
		LayoutNode previous = null;
		LayoutNode next = null;
		InitializeRules();
		ArrayList excludedLogicIds = new ArrayList();
		if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(18406), out lookupResult))
		{
			excludedLogicIds = (ArrayList)lookupResult;
		}
		// A node with no logic ID is looked up as an empty string.
		if (excludedLogicIds.Contains(node.Traits[FlowLayoutTraits.LogicID]?.ToString() ?? "") && direction < 0)
		{
			return false;
		}
		bool verticalAlignment = false;
		if (layoutOptions.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out lookupResult))
		{
			verticalAlignment = (bool)lookupResult;
		}
		bool horizontal = orientation == SimpleOrientation.LeftToRight || orientation == SimpleOrientation.RightToLeft;
		if (preferredRules == default(PreferredRules))
		{
			LoadRule(ResourceStrings.GetString(17431));
		}
		if (verticalAlignment && preferredRules == PreferredRules.NodeRules)
		{
			if (horizontal)
			{
				LoadRule(ResourceStrings.GetString(17435));
			}
			else
			{
				LoadRule(ResourceStrings.GetString(17410));
			}
		}

		// Without a LayoutNode anchor, the reference is the origin of the first in-link, or else
		// the destination of the first out-link.
		if (!(anchor is LayoutNode))
		{
			if (node.InLinks.Count > 0)
			{
				reference = node.InLinks[0].Origin;
			}
			else if (node.OutLinks.Count > 0)
			{
				reference = node.OutLinks[0].Destination;
			}
			else
			{
				return false;
			}
		}
		else
		{
			reference = (LayoutNode)anchor;
		}

		foreach (LayoutNode graphNode in graph.Nodes)
		{
			// Lane traits stored as indices are replaced by the matching Lane2 object. Any other
			// non-Lane2 value stops the update, though lanes converted earlier in the loop stay
			// converted.
			if ((lookupResult = graphNode.Traits[FlowLayoutTraits.Lane]) != null && !(lookupResult is Lane2))
			{
				if (lookupResult is int && (int)lookupResult < Lanes.Count)
				{
					graphNode.Traits[FlowLayoutTraits.Lane] = laneList[(int)lookupResult];
				}
				else
				{
					return false;
				}
			}
		}

		NodeGroup group = new NodeGroup();
		// On adding, the group comes from the reference node; on removing, from the node itself.
		if (direction > 0 && NodeDataHelper.TryGetRuntimeData(reference, ResourceStrings.GetString(17423), out lookupResult) ||
			direction < 0 && NodeDataHelper.TryGetRuntimeData(node, ResourceStrings.GetString(17423), out lookupResult))
		{
			if (lookupResult is NodeGroup)
			{
				group = lookupResult as NodeGroup;
			}
			if (node.InLinks.Count > 0)
			{
				previous = node.InLinks[0].Origin;
			}
			if (node.OutLinks.Count > 0)
			{
				next = node.OutLinks[0].Destination;
			}
		}
		else
		{
			// No group is recorded, so the whole graph is arranged again: other nodes are reset,
			// rules reloaded, matching nodes collected and arranged, and lanes reassigned by
			// intersecting their bounds with each node. previous and next stay null on this path,
			// so the chain update below is skipped.
			foreach (LayoutNode other in iGraph.Nodes)
			{
				if (other != node)
				{
					ResetNode(other);
				}
			}
			InitializeRules();
			if (preferredRules == default(PreferredRules))
			{
				ArrayList ruleNames = new ArrayList();
				if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17460), out lookupResult))
				{
					ruleNames.AddRange(lookupResult as ArrayList);
				}
				if (ruleNames.Count <= 0)
				{
					return false;
				}
				// When no preferred rules are set, at least one of the named rules must exist,
				// otherwise there is nothing to arrange with.
				int ruleCount = 0;
				foreach (string ruleName in ruleNames)
				{
					if (layoutOptions.FlowLayoutRules.GetLayoutRule(ruleName, out lookupResult))
					{
						ruleCount++;
					}
				}
				if (ruleCount == 0)
				{
					return false;
				}
			}
			Nodes.Clear();
			foreach (LayoutNode graphNode in graph.Nodes.Snapshot())
			{
				string logicId = "";
				if (graphNode.Traits.Contains(FlowLayoutTraits.LogicID))
				{
					logicId = graphNode.Traits[FlowLayoutTraits.LogicID].ToString();
				}
				if (PossibleNodeLogic.Contains(logicId) || preferredRules == default(PreferredRules))
				{
					collectedNodes.Add(graphNode);
				}
			}
			ArrangeNodes(iGraph, false);
			ArrayList arrangedNodes = (ArrayList)Nodes.Clone();
			if (laneList == null || laneList.Count <= 0)
			{
				return false;
			}
			foreach (Lane2 lane in laneList)
			{
				foreach (LayoutNode arranged in arrangedNodes)
				{
					Rect laneBounds = LayoutExtensions.GetItemBounds(lane);
					if (laneBounds.IntersectsWith(LayoutExtensions.GetLayoutBounds(arranged)))
					{
						arranged.Traits[FlowLayoutTraits.Lane] = lane;
						if (!lane.LaneNodes.Contains(arranged))
						{
							lane.LaneNodes.Add(arranged);
						}
					}
				}
			}
			if (NodeDataHelper.TryGetRuntimeData(node, ResourceStrings.GetString(17423), out lookupResult))
			{
				if (lookupResult is NodeGroup)
				{
					group = lookupResult as NodeGroup;
				}
				else
				{
					return false;
				}
			}
		}

		// The size before the change is kept so the growth of the group can be measured after
		// nodes move.
		double oldWidth = group.Bounds.Width;
		double oldHeight = group.Bounds.Height;
		if (group.StartGroupNode == null)
		{
			return false;
		}
		if (direction > 0)
		{
			group.Nodes.Add(node);
			NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(17423), group);
		}
		// side is 1 when the node lies below the group's start node and -1 otherwise; it selects
		// which branch side is collected.
		int side = -1;
		if (LayoutExtensions.GetLayoutBounds(node).Y > LayoutExtensions.GetLayoutBounds(group.StartGroupNode).Y)
		{
			side = 1;
		}
		ArrayList movedNodes;
		ArrayList ruleNodes = GetNodesWithRule(group);
		bool isRuleNode = ruleNodes.Contains(node);
		ArrayList predecessors = new ArrayList();
		if (!isRuleNode && previous != null && next != null)
		{
			// upper is previous when side is negative and previous lies above next, or when side
			// is positive and it does not; otherwise the two swap.
			bool previousFirst = LayoutExtensions.GetLayoutBounds(previous).Bottom < LayoutExtensions.GetLayoutBounds(next).Top;
			LayoutNode upper;
			LayoutNode lower;
			if ((side < 0) == previousFirst)
			{
				upper = previous;
				lower = next;
			}
			else
			{
				upper = next;
				lower = previous;
			}
			object stored;
			if (NodeDataHelper.TryGetRuntimeData(lower, DisplayMode.Predecessors, out stored))
			{
				predecessors = (ArrayList)stored;
			}
			// Adding splices node between upper and lower in the predecessor and successor data;
			// removing links upper straight to lower again.
			if (direction > 0)
			{
				predecessors.Remove(upper);
				predecessors.Add(node);
				NodeDataHelper.SetRuntimeData(node, DisplayMode.Predecessors, new ArrayList { upper });
				NodeDataHelper.SetRuntimeData(upper, DisplayMode.Successor, node);
				NodeDataHelper.SetRuntimeData(node, DisplayMode.Successor, lower);
			}
			else
			{
				predecessors.Remove(node);
				predecessors.Add(upper);
				NodeDataHelper.SetRuntimeData(upper, DisplayMode.Successor, lower);
			}
			NodeDataHelper.SetRuntimeData(lower, DisplayMode.Predecessors, predecessors);
		}

		if (!isRuleNode)
		{
			// A plain node moves its branch on its own side; a rule node moves every other rule
			// node whose right edge is not left of the node, together with both branches of each.
			movedNodes = CollectBranchNodes(node, side, new ArrayList());
		}
		else
		{
			movedNodes = new ArrayList();
			for (int index = 0; index < ruleNodes.Count; index++)
			{
				LayoutNode ruleNode = ruleNodes[index] as LayoutNode;
				if (ruleNode != node &&
					!(LayoutExtensions.GetLayoutBounds(ruleNode).Right < LayoutExtensions.GetLayoutBounds(node).X))
				{
					movedNodes.AddRange(CollectBranchNodes(ruleNode, -1, new ArrayList()));
					movedNodes.AddRange(CollectBranchNodes(ruleNode, 1, new ArrayList()));
					movedNodes.Add(ruleNode);
				}
			}
		}
		movedNodes = ArrayListOperations.Unique(movedNodes);
		if (direction < 0)
		{
			group.Nodes.Remove(node);
			if (group.EndGroupNodes.Contains(node))
			{
				group.EndGroupNodes.Remove(node);
			}
		}
		// Group members and the nodes following its end nodes are all marked Active for the next
		// placement.
		ArrayList groupNodes = new ArrayList();
		groupNodes.AddRange(group.Nodes);
		CollectFollowingNodes(group.EndGroupNodes, groupNodes);
		foreach (object groupNode in groupNodes)
		{
			NodeDataHelper.SetRuntimeData((LayoutNode)groupNode, ResourceStrings.GetString(17452), ExportFormat.Active);
		}

		// With node rules, a removal sorts groups across the flow instead of along it.
		if (verticalAlignment && preferredRules == PreferredRules.NodeRules && direction < 0)
		{
			if (horizontal)
			{
				GraphGroups.Sort(new OrientationComparer(SimpleOrientation.TopToBottom));
			}
			else
			{
				GraphGroups.Sort(new OrientationComparer(SimpleOrientation.LeftToRight));
			}
		}
		else
		{
			GraphGroups.Sort(new OrientationComparer(orientation));
		}
		ArrayList groups = (ArrayList)GraphGroups.Clone();
		// Rule nodes shift their moved nodes across the flow by one group offset, plain nodes
		// shift along the other axis; direction sets the sign, and nothing moves without vertical
		// alignment.
		if (verticalAlignment && isRuleNode)
		{
			OffsetNodes(movedNodes, direction * LayoutInfo.HorizontalGroupOffset, 0);
		}
		if (!isRuleNode && verticalAlignment)
		{
			OffsetNodes(movedNodes, 0, direction * LayoutInfo.VerticalGroupOffset);
		}

		double widthChange = group.Bounds.Width - oldWidth;
		double heightChange = group.Bounds.Height - oldHeight;
		int groupIndex = GraphGroups.IndexOf(group);
		ArrayList followingGroups = new ArrayList();
		ArrayList overlappingGroups = new ArrayList();
		Lane2 groupLane = GetLane(group.StartGroupNode);
		// Following groups come later in the sort, start in the same lane and are not started from
		// one of this group's end nodes; a group missing from GraphGroups has none.
		if (groupIndex >= 0)
		{
			for (int index = groupIndex + 1; index < groups.Count; index++)
			{
				NodeGroup other = groups[index] as NodeGroup;
				if (IsInLane(groupLane, other.StartGroupNode) && !group.EndGroupNodes.Contains(other.StartGroupNode))
				{
					followingGroups.Add(other);
				}
			}
		}
		for (int index = 0; index < groups.Count; index++)
		{
			NodeGroup other = groups[index] as NodeGroup;
			if (!other.EndGroupNodes.Contains(group.StartGroupNode) && other != group &&
				IsInLane(groupLane, other.StartGroupNode))
			{
				Rect otherBounds = other.Bounds;
				// Adding collects groups that the moved nodes' bounding box now overlaps; removing
				// collects groups whose top lies below the node's bottom edge.
				if (direction > 0)
				{
					if (GroupBoundsHelper.GetBounds(movedNodes).IntersectsWith(otherBounds))
					{
						overlappingGroups.Add(other);
					}
				}
				else if (otherBounds.Y > LayoutExtensions.GetLayoutBounds(node).Bottom)
				{
					overlappingGroups.Add(other);
				}
			}
		}

		// Every link in the graph is reset to a straight route between the aligned positions of
		// its two ends.
		for (int index = 0; index < graph.Links.Count; index++)
		{
			ArrayList points = new ArrayList();
			IDiagramLink link = graph.Links[index];
			points.Add(LayoutExtensions.GetAlignedPosition(link.Origin));
			points.Add(LayoutExtensions.GetAlignedPosition(link.Destination));
			link.SetRoutePoints(points);
		}

		if (verticalAlignment)
		{
			if (isRuleNode)
			{
				OffsetGroupNodes(followingGroups, widthChange, 0);
			}
			if (!isRuleNode)
			{
				// If the group's height did not change but groups are in the way, one group offset
				// is used. Example: adding with VerticalGroupOffset 40 shifts them down by 40.
				if (overlappingGroups.Count > 0 && heightChange == 0)
				{
					heightChange = direction * LayoutInfo.VerticalGroupOffset;
				}
				OffsetGroupNodes(overlappingGroups, 0, heightChange);
			}
		}
		return true;
	}
}
