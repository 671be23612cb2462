/*
 * Arranges a diagram's nodes into lanes and sublanes, then positions the nodes and sets link
 * routes. TryArrange is the main path: it checks the layout rules, sorts nodes into logic,
 * main-process and lane-member sets, and assigns lanes by trait, by bounds or from linked
 * neighbours. It then calls ArrangeNodes, orders groups by lane, gives nodes sublane ids, splits
 * lanes into sublanes, positions them, moves linked nodes, rebuilds link routes and folds sublanes
 * back into their parent lanes. State passes between calls through fields such as layoutNodes,
 * sourceLanes, settings, ruleValue and orientation, so later calls depend on what earlier ones
 * left.
 */
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

internal partial class FlowLayoutEngine
{
	/// <summary>
	/// Builds an engine with default settings and no bound document, so graph stays null until
	/// TryArrange sets it. runtimeDataKeys lists the keys RemoveRuntimeData may strip: six resource
	/// strings followed by six DisplayMode values.
	/// </summary>
	public FlowLayoutEngine()
	{
		if (this.dataTable == null)
		{
			this.dataTable = new Hashtable();
		}
		this.auxiliaryItems = new ArrayList();
		this.processedNodes = new ArrayList();
		this.layoutNodes = new ArrayList();
		this.sourceLanes = new ArrayList();
		this.settings = new FlowLayoutSettings();
		this.aligner = new NodeAligner();
		this.defaultKey = ResourceStrings.GetString(11902);
		this.runtimeDataKeys = new ArrayList();
		this.runtimeDataKeys.Add(ResourceStrings.GetString(11884));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(12187));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(12211));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(12208));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(12213));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(12863));
		this.runtimeDataKeys.Add(DisplayMode.Default);
		this.runtimeDataKeys.Add(DisplayMode.Expanded);
		this.runtimeDataKeys.Add(DisplayMode.Highlighted);
		this.runtimeDataKeys.Add(DisplayMode.Hidden);
		this.runtimeDataKeys.Add(DisplayMode.Collapsed);
		this.runtimeDataKeys.Add(DisplayMode.Selected);
		this.upperLogicIds = new ArrayList();
		this.preferredRules = PreferredRules.ConnectorRules;
		this.progressStart = 0;
		this.progressTotal = 0;
	}

	/// <summary>
	/// Binds a document and settings. Every document node is copied into layoutNodes, and the
	/// widest node's width is added to both group offsets. Example: with HorizontalGroupOffset 20
	/// and a widest node 80 wide, the offset becomes 100.
	/// </summary>
	internal FlowLayoutEngine(IDiagramDocument graph, FlowLayoutSettings settings)
	{
		this.orientation = SimpleOrientation.None;
		this.arrangeMode = ResourceStrings.GetString(12954);
		this.upperLogicIds = new ArrayList();
		this.mainProcessLogicIds = new ArrayList();
		this.auxiliaryIds = new ArrayList();
		this.auxiliaryKeys = new ArrayList();
		this.dataTable = new Hashtable();
		this.auxiliaryItems = new ArrayList();
		this.processedNodes = new ArrayList();
		this.graph = graph;
		this.layoutNodes = new ArrayList();
		// The widest width starts at zero, so an empty document leaves both offsets unchanged.
		double maxWidth = 0.0;
		foreach (LayoutNode node in this.graph.Nodes)
		{
			this.layoutNodes.Add(node);
			if (LayoutExtensions.GetLayoutBounds(node).Width > maxWidth)
			{
				maxWidth = LayoutExtensions.GetLayoutBounds(node).Width;
			}
		}
		this.sourceLanes = new ArrayList();
		this.settings = settings;
		this.settings.HorizontalGroupOffset += maxWidth;
		this.settings.VerticalGroupOffset += maxWidth;
		this.aligner = new NodeAligner();
		this.defaultKey = ResourceStrings.GetString(12954);
		this.runtimeDataKeys = new ArrayList();
		this.runtimeDataKeys.Add(ResourceStrings.GetString(12985));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(12997));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(13042));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(13047));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(13843));
		this.runtimeDataKeys.Add(ResourceStrings.GetString(13834));
		this.runtimeDataKeys.Add(DisplayMode.Default);
		this.runtimeDataKeys.Add(DisplayMode.Expanded);
		this.runtimeDataKeys.Add(DisplayMode.Highlighted);
		this.runtimeDataKeys.Add(DisplayMode.Hidden);
		this.runtimeDataKeys.Add(DisplayMode.Collapsed);
		this.runtimeDataKeys.Add(DisplayMode.Selected);
		this.upperLogicIds = new ArrayList();
		this.preferredRules = PreferredRules.ConnectorRules;
		this.progressStart = 0;
		this.progressTotal = 0;
	}

	/// <summary>
	/// Empties the node's whole runtime data, including keys that are not in runtimeDataKeys.
	/// </summary>
	private void ClearRuntimeData(LayoutNode node)
	{
		node.RuntimeData.Clear();
	}

	/// <summary>
	/// Removes only the keys listed in runtimeDataKeys and skips those in keepKeys, so runtime
	/// entries under any other key survive. Example: keepKeys holding only DisplayMode.Selected
	/// removes every other listed key.
	/// </summary>
	private void RemoveRuntimeData(LayoutNode node, ArrayList keepKeys)
	{
		foreach (object key in this.runtimeDataKeys)
		{
			if (!keepKeys.Contains(key))
			{
				node.RuntimeData.Remove(key);
			}
		}
	}

	/// <summary>
	/// Runs TryArrange with the settings the engine already holds and no progress callback.
	/// </summary>
	internal bool ArrangeWithDefaults(IDiagramDocument graph, bool rearrange)
	{
		return this.TryArrange(graph, this.settings, rearrange, null);
	}

	/// <summary>
	/// Returns false if the rules fail validation, if graph rules name no keys or none of the keys
	/// resolve, or if no nodes are left to lay out. Otherwise it assigns lanes, lays out and
	/// positions nodes and lanes, rebuilds link routes, and returns true. The settings passed in
	/// replace the stored ones for this and any later call.
	/// </summary>
	public bool TryArrange(IDiagramDocument graph, FlowLayoutSettings settings, bool rearrange, ProgressCallback progressFunc)
	{
		// logicNodes and mainProcessNodes are rebuilt on each call. layoutNodes is not reset here;
		// it is replaced below only when source lanes exist.
		this.logicNodes = new ArrayList();
		this.mainProcessNodes = new ArrayList();
		bool canArrange = true;
		this.settings = settings;
		this.preferredRules = this.settings.FlowLayoutRules.PreferredRules;
		this.progressCallback = progressFunc;
		// Node and connector rules must validate against settings.UsedKeys. Graph rules skip that
		// check and are tested below by looking up their listed keys instead.
		if (this.preferredRules != PreferredRules.GraphRules && !this.settings.FlowLayoutRules.ValidateRules(this.settings.UsedKeys))
		{
			return false;
		}
		if (this.preferredRules == PreferredRules.GraphRules)
		{
			ArrayList ruleKeys = new ArrayList();
			// The rule read here is used as a list of rule keys. If the lookup fails, ruleKeys
			// stays empty and arrangement is refused.
			if (this.settings.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(13900), out this.ruleValue))
			{
				ruleKeys.AddRange(this.ruleValue as ArrayList);
			}
			if (ruleKeys.Count <= 0)
			{
				return false;
			}
			// Counts how many listed keys resolve to a rule. Arrangement goes ahead only if at
			// least one does.
			int foundRules = 0;
			foreach (string key in ruleKeys)
			{
				if (this.settings.FlowLayoutRules.GetLayoutRule(key, out this.ruleValue))
				{
					foundRules++;
				}
			}
			if (foundRules == 0)
			{
				return false;
			}
		}
		if (canArrange)
		{
			this.graph = graph;
			ArrayList logicIds = new ArrayList();
			// logicIds names the logic ids that get special handling. If the rule is missing or is
			// not an ArrayList, the list stays empty and no node counts as a logic node.
			this.settings.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(13972), out this.ruleValue);
			if (this.ruleValue is ArrayList)
			{
				logicIds = (ArrayList)this.ruleValue;
			}
			ArrayList upperNodes = new ArrayList();
			ArrayList lowerNodes = new ArrayList();
			// Runs before the node loops, which read upperLogicIds, mainProcessLogicIds and
			// PossibleNodeLogic.
			this.InitializeRules();
			// A node whose logic id is in logicIds becomes a logic node and is marked upper or
			// lower by whether upperLogicIds holds its id. These nodes are later placed into a
			// neighbour's lane instead of using their own Lane trait.
			foreach (LayoutNode node in graph.Nodes)
			{
				if (node.Traits.Contains(FlowLayoutTraits.LogicID))
				{
					string logicId = node.Traits[FlowLayoutTraits.LogicID].ToString();
					if (logicIds.Contains(logicId))
					{
						this.logicNodes.Add(node);
						if (this.upperLogicIds.Contains(logicId))
						{
							upperNodes.Add(node);
						}
						else
						{
							lowerNodes.Add(node);
						}
					}
				}
			}
			if (this.settings.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out this.ruleValue))
			{
				bool verticalAlignment = (bool)this.ruleValue;
			}
			this.Nodes.Clear();
			// A node without a LogicID uses the empty string. Under node rules a node is taken
			// only if PossibleNodeLogic holds its id; under graph rules every node is taken; under
			// connector rules none is. MainProcessPriority and HorizontalPriority are added as
			// int.MaxValue only when missing, so existing values are kept.
			foreach (LayoutNode node in this.graph.Nodes.Snapshot())
			{
				string logicId = "";
				if (node.Traits.Contains(FlowLayoutTraits.LogicID))
				{
					logicId = node.Traits[FlowLayoutTraits.LogicID].ToString();
				}
				if ((this.PossibleNodeLogic.Contains(logicId) && this.preferredRules == PreferredRules.NodeRules) || this.preferredRules == PreferredRules.GraphRules)
				{
					this.layoutNodes.Add(node);
					if (this.mainProcessLogicIds.Contains(logicId))
					{
						this.mainProcessNodes.Add(node);
						if (!node.Traits.Contains(FlowLayoutTraits.MainProcessPriority))
						{
							node.Traits.Add(FlowLayoutTraits.MainProcessPriority, int.MaxValue);
						}
					}
					if (!node.Traits.Contains(FlowLayoutTraits.HorizontalPriority))
					{
						node.Traits.Add(FlowLayoutTraits.HorizontalPriority, int.MaxValue);
					}
				}
			}
			// Lanes are sorted by position for the current orientation and then numbered, so each
			// OrderNumber equals its list index. The lane-assignment step below relies on this to
			// map a Lane2 trait back to its entry in Lanes.
			this.Lanes.Sort(new FlowLayoutEngine.LanePositionComparer(this.orientation));
			ArrayList nodesCopy = (ArrayList)this.Nodes.Clone();
			for (int i = 0; i < this.Lanes.Count; i++)
			{
				((Lane2)this.Lanes[i]).OrderNumber = i;
			}
			ArrayList unassignedNodes = new ArrayList();
			bool assigned = false;
			foreach (LayoutNode node in nodesCopy)
			{
				// Logic nodes lose any Lane trait here, because they get their lane later from
				// their linked neighbours.
				string logicId = node.Traits.Contains(FlowLayoutTraits.LogicID) ? node.Traits[FlowLayoutTraits.LogicID].ToString() : "";
				if (logicIds.Contains(logicId))
				{
					if (node.Traits.Contains(FlowLayoutTraits.Lane))
					{
						node.Traits.Remove(FlowLayoutTraits.Lane);
					}
				}
				else
				{
					assigned = false;
					// A Lane trait may be an int index or a Lane2. Either is range-checked against
					// Lanes, the node joins that lane, and the trait is rewritten to the Lane2
					// object. Example: with five lanes, trait 2 puts the node in Lanes[2], while
					// trait 7 leaves it unassigned. A node already in that lane's list is also
					// treated as unassigned.
					this.ruleValue = node.Traits[FlowLayoutTraits.Lane];
					if (this.ruleValue != null)
					{
						if (this.ruleValue is int)
						{
							int laneIndex = (int)this.ruleValue;
							if (laneIndex < this.Lanes.Count && laneIndex >= 0 && !(this.Lanes[laneIndex] as Lane2).LaneNodes.Contains(node))
							{
								(this.Lanes[laneIndex] as Lane2).LaneNodes.Add(node);
								node.Traits[FlowLayoutTraits.Lane] = this.Lanes[laneIndex];
								assigned = true;
							}
						}
						else if (this.ruleValue is Lane2 && (this.ruleValue as Lane2).OrderNumber >= 0 && (this.ruleValue as Lane2).OrderNumber < this.Lanes.Count)
						{
							int orderNumber = (this.ruleValue as Lane2).OrderNumber;
							if (!(this.Lanes[orderNumber] as Lane2).LaneNodes.Contains(node))
							{
								(this.Lanes[orderNumber] as Lane2).LaneNodes.Add(node);
								node.Traits[FlowLayoutTraits.Lane] = this.Lanes[orderNumber];
								assigned = true;
							}
						}
					}
					if (!assigned)
					{
						unassignedNodes.Add(node);
					}
				}
			}
			// Each unassigned node joins a source lane whose bounds intersect its own. Nodes are
			// taken out of unassignedNodes after each lane, so the first intersecting lane in
			// sourceLanes order wins. Nodes that intersect no lane stay without a lane.
			foreach (Lane2 lane in this.sourceLanes)
			{
				foreach (LayoutNode node in unassignedNodes)
				{
					string logicId = node.Traits.Contains(FlowLayoutTraits.LogicID) ? node.Traits[FlowLayoutTraits.LogicID].ToString() : "";
					if (!logicIds.Contains(logicId) && !lane.LaneNodes.Contains(node) && LayoutExtensions.GetItemBounds(lane).IntersectsWith(LayoutExtensions.GetLayoutBounds(node)))
					{
						node.Traits[FlowLayoutTraits.Lane] = lane;
						lane.LaneNodes.Add(node);
					}
				}
				foreach (LayoutNode laneNode in lane.LaneNodes)
				{
					unassignedNodes.Remove(laneNode);
				}
			}
			// A logic node with at least one in-link and one out-link gets runtime data set and
			// joins the lane of its first in-link's origin or its first out-link's destination.
			// Upper nodes take the lane with the smaller Y, lower nodes the one with the larger Y,
			// and ties go to the destination's lane. Nodes missing a link, or whose neighbours
			// have no lane, get no lane.
			foreach (LayoutNode node in this.logicNodes)
			{
				if (node.InLinks.Count != 0 && node.OutLinks.Count != 0)
				{
					NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(13981), ExportFormat.Standard);
					NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(13992), 0);
					LayoutNode origin = node.InLinks[0].Origin;
					LayoutNode destination = node.OutLinks[0].Destination;
					Lane2 originLane = (Lane2)origin.Traits[FlowLayoutTraits.Lane];
					Lane2 destinationLane = (Lane2)destination.Traits[FlowLayoutTraits.Lane];
					if (originLane != null && destinationLane != null)
					{
						if (upperNodes.Contains(node))
						{
							if (LayoutExtensions.GetItemBounds(originLane).Y < LayoutExtensions.GetItemBounds(destinationLane).Y)
							{
								node.Traits[FlowLayoutTraits.Lane] = originLane;
								originLane.LaneNodes.Add(node);
							}
							else
							{
								node.Traits[FlowLayoutTraits.Lane] = destinationLane;
								destinationLane.LaneNodes.Add(node);
							}
						}
						else if (lowerNodes.Contains(node))
						{
							if (LayoutExtensions.GetItemBounds(originLane).Y > LayoutExtensions.GetItemBounds(destinationLane).Y)
							{
								node.Traits[FlowLayoutTraits.Lane] = originLane;
								originLane.LaneNodes.Add(node);
							}
							else
							{
								node.Traits[FlowLayoutTraits.Lane] = destinationLane;
								destinationLane.LaneNodes.Add(node);
							}
						}
					}
				}
			}
			// When source lanes exist, layoutNodes is rebuilt from lane members only, so nodes
			// left without a lane drop out of the layout. With no source lanes, the nodes gathered
			// above are kept.
			bool useLanes = false;
			if (this.sourceLanes.Count > 0)
			{
				this.layoutNodes = new ArrayList();
				useLanes = true;
			}
			foreach (Lane2 lane in this.sourceLanes)
			{
				if (useLanes)
				{
					this.layoutNodes.AddRange(lane.LaneNodes);
				}
			}
			// Returns before ArrangeNodes runs, although traits and lane lists have already
			// changed.
			if (this.layoutNodes.Count <= 0)
			{
				return false;
			}
			// progressTotal still holds its earlier value here (0 on a fresh engine); it is set to
			// Nodes.Count + 1 only after grouping.
			if (this.progressCallback != null)
			{
				this.progressCallback(0, this.progressTotal);
			}
			this.ArrangeNodes(this.graph, useLanes);
			foreach (LayoutNode node in this.Nodes)
			{
				NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(13981), ExportFormat.Standard);
				NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(13992), 0);
			}
			// In lane mode, GraphGroups is rebuilt lane by lane in Lanes order through
			// FindLaneGroup, and each group found gets Priority 0 and MainProcessPriority
			// int.MaxValue if these are missing. Groups that match no lane are dropped from
			// GraphGroups: their start node's priorities are reset and every node in them is
			// marked ExportFormat.None.
			if (this.sourceLanes.Count > 0)
			{
				NodeGroup group = new NodeGroup();
				ArrayList remainingGroups = (ArrayList)this.GraphGroups.Clone();
				ArrayList orderedGroups = new ArrayList();
				foreach (Lane2 lane in this.Lanes)
				{
					ArrayList laneGroups = new ArrayList();
					while (this.FindLaneGroup(remainingGroups, lane, out group))
					{
						remainingGroups.Remove(group);
						laneGroups.Add(group);
						if (!group.StartGroupNode.Traits.Contains(FlowLayoutTraits.Priority))
						{
							group.StartGroupNode.Traits.Add(FlowLayoutTraits.Priority, 0);
						}
						if (!group.StartGroupNode.Traits.Contains(FlowLayoutTraits.MainProcessPriority))
						{
							group.StartGroupNode.Traits.Add(FlowLayoutTraits.MainProcessPriority, int.MaxValue);
						}
						// The sort runs after each addition, so each lane's groups are sorted
						// before being appended. Groups from different lanes stay in lane order.
						laneGroups.Sort(new FlowLayoutEngine.GroupPriorityComparer(FlowLayoutEngine.NodeOrderComparer.PriorityOrder.Lane, FlowLayoutEngine.NodeOrderComparer.PriorityKind.Ascending));
					}
					if (laneGroups.Count > 0)
					{
						orderedGroups.AddRange(laneGroups);
					}
				}
				this.GraphGroups.Clear();
				foreach (NodeGroup remaining in remainingGroups)
				{
					remaining.StartGroupNode.Traits[FlowLayoutTraits.Priority] = 0;
					remaining.StartGroupNode.Traits[FlowLayoutTraits.MainProcessPriority] = int.MaxValue;
					foreach (object groupNode in remaining.Nodes)
					{
						NodeDataHelper.SetRuntimeData((LayoutNode)groupNode, ResourceStrings.GetString(13981), ExportFormat.None);
					}
				}
				this.GraphGroups = orderedGroups;
			}
			this.progressTotal = this.Nodes.Count + 1;
			// The start node keeps its numeric SublaneID, or 0 if parsing fails or the id is
			// missing. Other non-main-process nodes without a SublaneID get that id when in the
			// same lane or a lane numbered below zero. They get int.MaxValue when their lane comes
			// before the start lane and int.MinValue when it comes after, and the lane is flagged.
			// Example: start in lane 2 with id 0; a lane-1 node gets int.MaxValue, a lane-3 node
			// int.MinValue.
			foreach (NodeGroup group in this.GraphGroups)
			{
				int sublaneId = 0;
				int startLaneNumber = -1;
				int nodeLaneNumber = -1;
				// The start node's Lane trait is read as a Lane2 and its OrderNumber is used
				// directly.
				startLaneNumber = (group.StartGroupNode.Traits[FlowLayoutTraits.Lane] as Lane2).OrderNumber;
				if (group.StartGroupNode.Traits.Contains(FlowLayoutTraits.SublaneID))
				{
					int.TryParse(group.StartGroupNode.Traits[FlowLayoutTraits.SublaneID].ToString(), out sublaneId);
				}
				else
				{
					group.StartGroupNode.Traits[FlowLayoutTraits.SublaneID] = sublaneId;
				}
				if (startLaneNumber >= 0)
				{
					foreach (LayoutNode groupNode in group.Nodes)
					{
						if (groupNode != group.StartGroupNode && !groupNode.Traits.Contains(FlowLayoutTraits.SublaneID))
						{
							string logicID = groupNode.Traits[FlowLayoutTraits.LogicID].ToString();
							if (!this.mainProcessLogicIds.Contains(logicID))
							{
								Lane2 nodeLane = groupNode.Traits[FlowLayoutTraits.Lane] as Lane2;
								nodeLaneNumber = nodeLane.OrderNumber;
								if (nodeLaneNumber != startLaneNumber && nodeLaneNumber >= 0)
								{
									if (nodeLaneNumber < startLaneNumber)
									{
										groupNode.Traits[FlowLayoutTraits.SublaneID] = int.MaxValue;
										nodeLane.hasMaxSublane = true;
									}
									else
									{
										groupNode.Traits[FlowLayoutTraits.SublaneID] = int.MinValue;
										nodeLane.hasMinSublane = true;
									}
								}
								else
								{
									groupNode.Traits[FlowLayoutTraits.SublaneID] = sublaneId;
								}
							}
						}
					}
				}
			}
			// Every lane is split into sublanes, and parentLanes maps each sublane back to its
			// source lane so the split can be undone at the end. Meanwhile Lanes holds the
			// sublanes, sorted and renumbered for positioning.
			ArrayList laneList = new ArrayList();
			Dictionary<Lane2, Lane2> parentLanes = new Dictionary<Lane2, Lane2>();
			foreach (Lane2 lane in this.Lanes)
			{
				lane.SubLanes = lane.SplitIntoSublanes(ref parentLanes);
				laneList.AddRange(lane.SubLanes);
			}
			this.Lanes = laneList;
			this.Lanes.Sort(new FlowLayoutEngine.LanePositionComparer(this.orientation));
			if (this.settings.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14060), out this.ruleValue))
			{
				bool ruleEnabled = (bool)this.ruleValue;
			}
			for (int j = 0; j < this.Lanes.Count; j++)
			{
				Lane2 lane = (Lane2)this.Lanes[j];
				lane.OrderNumber = j;
				lane.ShiftNodes = true;
			}
			// The order matters: PositionLanes places the sublanes, AdjustLinkedNodePositions then
			// moves nodes along their links, and only after that are link routes built from the
			// final positions.
			this.PositionLanes();
			this.AdjustLinkedNodePositions();
			int nodesPerLane = this.Lanes.Count > 0 ? (this.progressTotal - this.progressStart) / this.Lanes.Count : 0;
			// Every link gets a two-point route, from the origin's aligned position to the
			// destination's.
			for (int k = 0; k < this.graph.Links.Count; k++)
			{
				ArrayList routePoints = new ArrayList();
				IDiagramLink link = this.graph.Links[k];
				routePoints.Add(new Point(LayoutExtensions.GetAlignedPosition(link.Origin).X, LayoutExtensions.GetAlignedPosition(link.Origin).Y));
				routePoints.Add(new Point(LayoutExtensions.GetAlignedPosition(link.Destination).X, LayoutExtensions.GetAlignedPosition(link.Destination).Y));
				link.SetRoutePoints(routePoints);
			}
			// Sublane members get their Lane trait pointed back at the parent lane. Lanes is
			// rebuilt from the distinct parents found in parentLanes, sorted and renumbered, and
			// each parent's sublanes are laid out with the lane and sublane offsets.
			laneList = new ArrayList();
			foreach (Lane2 subLane in parentLanes.Keys)
			{
				foreach (object laneNode in subLane.LaneNodes)
				{
					((LayoutNode)laneNode).Traits[FlowLayoutTraits.Lane] = parentLanes[subLane];
				}
				if (!laneList.Contains(parentLanes[subLane]))
				{
					laneList.Add(parentLanes[subLane]);
				}
			}
			this.Lanes = laneList;
			this.Lanes.Sort(new FlowLayoutEngine.LanePositionComparer(this.orientation));
			for (int l = 0; l < this.Lanes.Count; l++)
			{
				Lane2 lane = (Lane2)this.Lanes[l];
				lane.OrderNumber = l;
				lane.ArrangeSubLanes(this.settings.LaneOffsetX, this.settings.SubLaneOffsetY);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Works over nodes sorted by MixedBoundsComparer in two passes. First, SplitOutLinks divides
	/// each node's out-links into a map of nodes to links and a list of remaining links, and each
	/// mapped node moves horizontally to line up with its link. Second, nodes crossing a remaining
	/// link push the nodes to their right further out. Finally layoutNodes is sorted again and lane
	/// spacing is applied.
	/// </summary>
	private void AdjustLinkedNodePositions()
	{
		this.Nodes.Sort(new MixedBoundsComparer());
		List<IDiagramLink> outLinks = new List<IDiagramLink>();
		bool hasShifted = false;
		foreach (object item in this.Nodes)
		{
			List<IDiagramLink> nodeOutLinks;
			Dictionary<LayoutNode, IDiagramLink> linkedNodes = LayoutExtensions.SplitOutLinks((LayoutNode)item, out nodeOutLinks);
			if (!hasShifted)
			{
				hasShifted = (linkedNodes.Count > 0);
			}
			foreach (LayoutNode linkedNode in linkedNodes.Keys)
			{
				// Origin point X minus destination point X. Example: 150 and 120 move the mapped
				// node right by 30.
				double shift = LayoutExtensions.GetOriginPoint(linkedNodes[linkedNode]).X - LayoutExtensions.GetDestinationPoint(linkedNodes[linkedNode]).X;
				LayoutExtensions.SetLayoutBounds(linkedNode, new Rect(LayoutExtensions.GetLayoutBounds(linkedNode).X + shift, LayoutExtensions.GetLayoutBounds(linkedNode).Y, LayoutExtensions.GetLayoutBounds(linkedNode).Width, LayoutExtensions.GetLayoutBounds(linkedNode).Height));
			}
			if (nodeOutLinks.Count > 0)
			{
				outLinks.AddRange(nodeOutLinks);
			}
		}
		if (outLinks.Count > 0)
		{
			// overlap is not reset between links, so it holds the largest distance found across
			// all links so far.
			double overlap = double.MinValue;
			foreach (IDiagramLink link in outLinks)
			{
				Rect linkBounds = LayoutExtensions.GetLinkBounds(link);
				List<LayoutNode> nodesToShift = new List<LayoutNode>();
				foreach (LayoutNode node in this.Nodes)
				{
					if (link.Origin != node && link.Destination != node)
					{
						Rect nodeBounds = LayoutExtensions.GetLayoutBounds(node);
						// A node other than the link's ends counts if it intersects the link
						// bounds or its left edge lies within 0.01 of the link's right edge. The
						// distance is how far the link reaches past that left edge.
						if (nodeBounds.IntersectsWith(linkBounds) || Math.Abs(linkBounds.Right - nodeBounds.X) < 0.01)
						{
							double distance = linkBounds.Right - nodeBounds.X;
							overlap = Math.Max(overlap, distance);
						}
						if (overlap != double.MinValue)
						{
							Rect candidateBounds = LayoutExtensions.GetLayoutBounds(node);
							// Nodes that extend past the link's right edge and lie strictly inside
							// its vertical span are collected for shifting.
							if (candidateBounds.Right > linkBounds.Right && candidateBounds.Top > linkBounds.Top && candidateBounds.Bottom < linkBounds.Bottom)
							{
								nodesToShift.Add(node);
							}
						}
					}
				}
				// The shift adds the node gap. Example: link right 200, crossing node X 180,
				// HorizontalNodeDistance 10: collected nodes move right by 30.
				overlap += this.settings.HorizontalNodeDistance;
				if (overlap != double.MinValue)
				{
					foreach (LayoutNode node in nodesToShift)
					{
						Rect bounds = LayoutExtensions.GetLayoutBounds(node);
						LayoutExtensions.SetLayoutBounds(node, new Rect(bounds.X + overlap, bounds.Y, bounds.Width, bounds.Height));
					}
				}
			}
		}
		hasShifted = true;
		if (hasShifted)
		{
			// Sorts layoutNodes and applies spacing through FlowLaneArranger with the current
			// arrangeMode and orientation and a value of 4.0.
			this.layoutNodes.Sort(new MixedBoundsComparer());
			FlowLayoutEngine.FlowLaneArranger arranger = new FlowLayoutEngine.FlowLaneArranger(this.arrangeMode, this.orientation);
			arranger.ApplyLaneSpacing(this.layoutNodes, 4.0);
		}
	}

	/// <summary>
	/// Moves every logic node collected by the last TryArrange vertically between its linked
	/// neighbours.
	/// </summary>
	internal void CenterLogicNodes()
	{
		foreach (LayoutNode node in this.logicNodes)
		{
			this.CenterBetweenNeighbours(node);
		}
	}

	/// <summary>
	/// Collects the aligned Y of each linked neighbour, split by whether the neighbour's top is at
	/// or above the node's top. The node's X and size are kept and only its top changes. A node
	/// with no links is left where it is.
	/// </summary>
	private void CenterBetweenNeighbours(LayoutNode node)
	{
		ArrayList aboveY = new ArrayList();
		ArrayList belowY = new ArrayList();
		foreach (IDiagramLink link in node.InLinks)
		{
			if (LayoutExtensions.GetLayoutBounds(node).Y >= LayoutExtensions.GetLayoutBounds(link.Origin).Y)
			{
				aboveY.Add(LayoutExtensions.GetAlignedPosition(link.Origin).Y);
			}
			else
			{
				belowY.Add(LayoutExtensions.GetAlignedPosition(link.Origin).Y);
			}
		}
		foreach (IDiagramLink link in node.OutLinks)
		{
			if (LayoutExtensions.GetLayoutBounds(node).Y >= LayoutExtensions.GetLayoutBounds(link.Destination).Y)
			{
				aboveY.Add(LayoutExtensions.GetAlignedPosition(link.Destination).Y);
			}
			else
			{
				belowY.Add(LayoutExtensions.GetAlignedPosition(link.Destination).Y);
			}
		}
		if (belowY.Count > 0 && aboveY.Count > 0)
		{
			// With neighbours on both sides, the top becomes the midpoint of the lowest value
			// below and the highest value above. Example: above 100 and 140, below 300 gives (300
			// + 140) / 2 = 220.
			double top = (this.GetMinimum(belowY) + this.GetMaximum(aboveY)) / 2.0;
			Point location = new Point(LayoutExtensions.GetLayoutBounds(node).X, top);
			Rect value = new Rect(location, LayoutExtensions.GetLayoutBounds(node).Size);
			LayoutExtensions.SetLayoutBounds(node, value);
			return;
		}
		if (belowY.Count > 0)
		{
			// With neighbours only below, the node sits half a VerticalGroupOffset above the
			// nearest of them; with neighbours only above, half an offset below the lowest of
			// them.
			double top = this.GetMinimum(belowY) - this.settings.VerticalGroupOffset / 2.0;
			Point location2 = new Point(LayoutExtensions.GetLayoutBounds(node).X, top);
			Rect value2 = new Rect(location2, LayoutExtensions.GetLayoutBounds(node).Size);
			LayoutExtensions.SetLayoutBounds(node, value2);
			return;
		}
		if (aboveY.Count > 0)
		{
			double top = this.GetMaximum(aboveY) + this.settings.VerticalGroupOffset / 2.0;
			Point location3 = new Point(LayoutExtensions.GetLayoutBounds(node).X, top);
			Rect value3 = new Rect(location3, LayoutExtensions.GetLayoutBounds(node).Size);
			LayoutExtensions.SetLayoutBounds(node, value3);
		}
	}

	/// <summary>
	/// Returns the largest value. The list must be non-empty and hold boxed doubles;
	/// CenterBetweenNeighbours calls it only on non-empty lists.
	/// </summary>
	private double GetMaximum(ArrayList values)
	{
		double result = (double)values[0];
		for (int i = 1; i < values.Count; i++)
		{
			result = Math.Max(result, (double)values[i]);
		}
		return result;
	}

	/// <summary>
	/// Returns the smallest value, with the same non-empty, boxed-double requirement as GetMaximum.
	/// </summary>
	private double GetMinimum(ArrayList values)
	{
		double result = (double)values[0];
		for (int i = 1; i < values.Count; i++)
		{
			result = Math.Min(result, (double)values[i]);
		}
		return result;
	}

	/// <summary>
	/// Raises the group offsets to at least the node distance plus the largest node width or
	/// height; it never lowers them. One direction string updates the horizontal offset, another
	/// the vertical, and a third updates both. Example: HorizontalNodeDistance 20 and widest node
	/// 80 raise an offset of 60 to 100 but keep 120.
	/// </summary>
	private void UpdateGroupOffsets(string direction)
	{
		if (this.Nodes.Count > 0)
		{
			// The maxima start from the first node of iGraph and are then compared against every
			// node in Nodes.
			double maxWidth = LayoutExtensions.GetLayoutBounds(this.iGraph.Nodes[0]).Width;
			double maxHeight = LayoutExtensions.GetLayoutBounds(this.iGraph.Nodes[0]).Height;
			foreach (LayoutNode node in this.Nodes)
			{
				if (LayoutExtensions.GetLayoutBounds(node).Width > maxWidth)
				{
					maxWidth = LayoutExtensions.GetLayoutBounds(node).Width;
				}
				if (LayoutExtensions.GetLayoutBounds(node).Height > maxHeight)
				{
					maxHeight = LayoutExtensions.GetLayoutBounds(node).Height;
				}
			}
			double horizontalOffset = this.settings.HorizontalNodeDistance + maxWidth;
			double verticalOffset = this.settings.VerticalNodeDistance + maxHeight;
			if ((direction == ResourceStrings.GetString(15183) || direction == ResourceStrings.GetString(14431)) && this.settings.HorizontalGroupOffset < horizontalOffset)
			{
				this.settings.HorizontalGroupOffset = horizontalOffset;
			}
			if ((direction == ResourceStrings.GetString(15183) || direction == ResourceStrings.GetString(14454)) && this.settings.VerticalGroupOffset < verticalOffset)
			{
				this.settings.VerticalGroupOffset = verticalOffset;
			}
		}
	}

	/// <summary>
	/// Does nothing when arrange is false. Under graph rules the orientation comes from a rule,
	/// with LeftToRight when the rule is absent or of another type, and Lanes is re-sorted. A
	/// source lane with nodes gets its bounds from UpdateLaneBounds; an empty lane shrinks to 0.1
	/// thick. A lane that reports sub-nodes sets HasSubNodeRule on the next lane.
	/// </summary>
	public void ArrangeLanes(bool arrange)
	{
		if (arrange)
		{
			if (this.preferredRules == PreferredRules.GraphRules)
			{
				this.settings.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(14513), out this.ruleValue);
				if (this.ruleValue is SimpleOrientation)
				{
					this.orientation = (SimpleOrientation)this.ruleValue;
				}
				else
				{
					this.orientation = SimpleOrientation.LeftToRight;
				}
				this.Lanes.Sort(new FlowLayoutEngine.LanePositionComparer(this.orientation));
			}
			for (int i = 0; i < this.sourceLanes.Count; i++)
			{
				Lane2 lane = (Lane2)this.sourceLanes[i];
				bool hasSubNodes = false;
				if (lane.LaneNodes.Count > 0)
				{
					this.UpdateLaneBounds(lane, out hasSubNodes);
				}
				else if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
				{
					lane.Bounds = new Rect(lane.Bounds.X, LayoutExtensions.GetItemBounds(lane).Y, LayoutExtensions.GetItemBounds(lane).Width, 0.1);
				}
				else
				{
					lane.Bounds = new Rect(LayoutExtensions.GetItemBounds(lane).X, LayoutExtensions.GetItemBounds(lane).Y, 0.1, LayoutExtensions.GetItemBounds(lane).Height);
				}
				if (hasSubNodes && i + 1 < this.sourceLanes.Count)
				{
					(this.sourceLanes[i + 1] as Lane2).HasSubNodeRule = true;
				}
			}
			// The extents start from the first source lane that has nodes, so they begin from real
			// bounds rather than zero. Horizontal orientations widen right, left and top; vertical
			// ones widen bottom, left and top.
			double right = 0.0;
			double left = 0.0;
			double bottom = 0.0;
			double top = 0.0;
			if (this.sourceLanes.Count > 0)
			{
				for (int k = 0; k < this.sourceLanes.Count; k++)
				{
					Lane2 lane = (Lane2)this.sourceLanes[k];
					if (lane.LaneNodes.Count > 0)
					{
						right = LayoutExtensions.GetItemBounds(lane).Right;
						left = LayoutExtensions.GetItemBounds(lane).X;
						bottom = LayoutExtensions.GetItemBounds(lane).Bottom;
						top = LayoutExtensions.GetItemBounds(lane).Y;
						break;
					}
				}
			}
			foreach (Lane2 lane in this.sourceLanes)
			{
				if (lane.LaneNodes.Count > 0)
				{
					if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
					{
						if (LayoutExtensions.GetItemBounds(lane).Right > right)
						{
							right = LayoutExtensions.GetItemBounds(lane).Right;
						}
						if (LayoutExtensions.GetItemBounds(lane).X < left)
						{
							left = LayoutExtensions.GetItemBounds(lane).X;
						}
						if (LayoutExtensions.GetItemBounds(lane).Y < top)
						{
							top = LayoutExtensions.GetItemBounds(lane).Y;
						}
					}
					if (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
					{
						if (LayoutExtensions.GetItemBounds(lane).Bottom > bottom)
						{
							bottom = LayoutExtensions.GetItemBounds(lane).Bottom;
						}
						if (LayoutExtensions.GetItemBounds(lane).X < left)
						{
							left = LayoutExtensions.GetItemBounds(lane).X;
						}
						if (LayoutExtensions.GetItemBounds(lane).Y < top)
						{
							top = LayoutExtensions.GetItemBounds(lane).Y;
						}
					}
				}
			}
			// Stretches every source lane across the common span: horizontal lanes run from left
			// to right, vertical lanes from top to bottom.
			foreach (Lane2 lane in this.sourceLanes)
			{
				if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
				{
					lane.Bounds = new Rect(left, LayoutExtensions.GetItemBounds(lane).Y, Math.Abs(right - left), LayoutExtensions.GetItemBounds(lane).Height);
				}
				else if (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
				{
					lane.Bounds = new Rect(LayoutExtensions.GetItemBounds(lane).X, top, LayoutExtensions.GetItemBounds(lane).Width, Math.Abs(bottom - top));
				}
			}
			// Stacks the lanes one after another. Starting past the first source lane plus
			// LaneDistance, each later entry of Lanes is moved so its near edge sits at
			// nextPosition, its nodes move with it, and nextPosition moves past it. Example: first
			// bottom 100, LaneDistance 10, a lane at Y 130 with height 50 moves by -20, and the
			// next lane starts at 170. With orientation None, nothing moves.
			double nextPosition = 0.0;
			Lane2 current = new Lane2();
			if (this.sourceLanes.Count > 0)
			{
				current = (this.sourceLanes[0] as Lane2);
				if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
				{
					nextPosition = LayoutExtensions.GetItemBounds(current).Bottom + this.settings.LaneDistance;
				}
				else if (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
				{
					nextPosition = LayoutExtensions.GetItemBounds(current).Right + this.settings.LaneDistance;
				}
			}
			for (int l = 1; l < this.Lanes.Count; l++)
			{
				current = (Lane2)this.Lanes[l];
				double shift = 0.0;
				if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
				{
					shift = nextPosition - LayoutExtensions.GetItemBounds(current).Y;
				}
				else if (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
				{
					shift = nextPosition - LayoutExtensions.GetItemBounds(current).X;
				}
				Rect r = LayoutExtensions.GetItemBounds(current);
				if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
				{
					r.Offset(0.0, shift);
				}
				else if (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
				{
					r.Offset(shift, 0.0);
				}
				current.Bounds = r;
				foreach (LayoutNode node in current.LaneNodes)
				{
					r = LayoutExtensions.GetLayoutBounds(node);
					if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
					{
						r.Offset(0.0, shift);
					}
					else if (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
					{
						r.Offset(shift, 0.0);
					}
					LayoutExtensions.SetLayoutBounds(node, r);
				}
				if (this.orientation == SimpleOrientation.LeftToRight || this.orientation == SimpleOrientation.RightToLeft)
				{
					nextPosition = LayoutExtensions.GetItemBounds(current).Bottom + this.settings.LaneDistance;
				}
				else if (this.orientation == SimpleOrientation.TopToBottom || this.orientation == SimpleOrientation.BottomToTop)
				{
					nextPosition = LayoutExtensions.GetItemBounds(current).Right + this.settings.LaneDistance;
				}
			}
		}
	}

	/// <summary>
	/// Moves every lane from startIndex onward vertically by sign times offset, in any orientation,
	/// and moves its member nodes the same distance. OrderNumber is reset to the list index, and
	/// each node's Lane trait becomes that int index rather than a Lane2. Example: sign -1 and
	/// offset 40 move them up 40. A startIndex past the end moves nothing.
	/// </summary>
	public void ShiftLanes(int sign, double offset, int startIndex)
	{
		double distance = (double)sign * offset;
		for (int i = startIndex; i < this.Lanes.Count; i++)
		{
			Lane2 lane = this.Lanes[i] as Lane2;
			lane.OrderNumber = i;
			Rect r = LayoutExtensions.GetItemBounds(lane);
			r.Offset(0.0, distance);
			lane.Bounds = r;
			foreach (LayoutNode node in lane.LaneNodes)
			{
				r = LayoutExtensions.GetLayoutBounds(node);
				node.Traits[FlowLayoutTraits.Lane] = i;
				r.Y += distance;
				LayoutExtensions.SetLayoutBounds(node, r);
			}
		}
	}

	private ArrayList auxiliaryItems;

	/// <summary>
	/// The document last bound by the second constructor or by TryArrange.
	/// </summary>
	private IDiagramDocument graph;

	private FlowLayoutSettings settings;

	private NodeAligner aligner;

	private ArrayList processedNodes;

	/// <summary>
	/// Keys that RemoveRuntimeData may remove; each constructor fills this list.
	/// </summary>
	private ArrayList runtimeDataKeys;

	/// <summary>
	/// Nodes to lay out: filled by the second constructor and by TryArrange, replaced by lane
	/// members in lane mode, and re-sorted by AdjustLinkedNodePositions.
	/// </summary>
	private ArrayList layoutNodes;

	/// <summary>
	/// Lanes used for lane membership by bounds and stacked by ArrangeLanes. A non-empty list
	/// switches TryArrange into lane mode.
	/// </summary>
	private ArrayList sourceLanes;

	/// <summary>
	/// Logic nodes found by the last TryArrange; CenterLogicNodes reads this list.
	/// </summary>
	private ArrayList logicNodes;

	private ArrayList mainProcessNodes;

	private string defaultKey;

	/// <summary>
	/// Shared out target for every GetLayoutRule lookup; TryArrange also reuses it for Lane traits.
	/// Each use overwrites it, so it is read only right after being set.
	/// </summary>
	private object ruleValue;

	/// <summary>
	/// Which rule set drives TryArrange; it is reloaded from the settings on each call.
	/// </summary>
	private PreferredRules preferredRules;

	private ProgressCallback progressCallback;

	private int progressStart;

	/// <summary>
	/// Progress total passed to the callback. It is 0 until TryArrange sets it to the node count
	/// plus one.
	/// </summary>
	private int progressTotal;

	/// <summary>
	/// Governs lane sorting and stacking; it stays None unless ArrangeLanes sets it under graph
	/// rules.
	/// </summary>
	private SimpleOrientation orientation = SimpleOrientation.None;

	/// <summary>
	/// Mode passed to FlowLaneArranger; the second constructor replaces this initial value.
	/// </summary>
	private string arrangeMode = ResourceStrings.GetString(11902);

	/// <summary>
	/// Logic ids whose nodes take the upper of their neighbours' lanes.
	/// </summary>
	private ArrayList upperLogicIds = new ArrayList();

	/// <summary>
	/// Logic ids whose nodes count as main-process nodes and are skipped when assigning sublane
	/// ids.
	/// </summary>
	private ArrayList mainProcessLogicIds = new ArrayList();

	private ArrayList auxiliaryIds = new ArrayList();

	private ArrayList auxiliaryKeys = new ArrayList();

	private Hashtable dataTable = new Hashtable();
}
