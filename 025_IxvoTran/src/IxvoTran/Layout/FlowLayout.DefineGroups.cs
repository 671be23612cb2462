namespace IxvoTran.Layout
{
	// Main class that initiate laying out 
	#region  Class FlowLayout 

	internal partial class FlowLayout
	{
		// Resize each lane so that laid out nodes can fit into them
		public void ReziseLanes(bool chngLaneDmnsns)
		{
			if (chngLaneDmnsns)
			{
				// Lanes are re-sorted only when no preferred rules are set; under node rules the
				// existing lane order is kept as it is.
				if (_ruleType == default(PreferredRules))
				{
					_fInfo.FlowLayoutRules.GetLayoutRule("MainConnectorOrientation", out obj);
					// A missing or non-orientation rule value falls back to left to right, so the
					// rest of the method always has a concrete orientation.
					if (obj is SimpleOrientation)
					{
						mcOrnttn = (SimpleOrientation) obj;
					}
					else
					{
						mcOrnttn = SimpleOrientation.LeftToRight;
					}

					// Sorting must happen before the sizing pass, because the stacking step later
					// offsets each lane from the one before it in list order.
					Lanes.Sort(new LaneComparer(mcOrnttn));
				}
                bool subNodeRule;
                for (int o = 0; o < _lanes.Count; o++)
                {
					Lane lane = (Lane)_lanes[o];
					// Reset for every lane so one lane's sub-node rule result never carries over
					// to the next lane.
					subNodeRule = false;
                    if (lane.LaneNodes.Count > 0)
                    {
						// Extents given by nodes
                        EnlargeLane(lane, out subNodeRule);
                    }
                    else
                    {
                        // An empty lane is collapsed to a thickness of 0.1 across the flow
                        // direction instead of zero, while it keeps its layout extent along the
                        // flow.
                        if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
                        {

							lane.Bounds = new System.Windows.Rect(lane.Bounds.X, lane.GetLayoutBounds().Y, lane.GetLayoutBounds().Width, 0.1);
                        }
                        else
                        {

							lane.Bounds = new System.Windows.Rect(lane.GetLayoutBounds().X, lane.GetLayoutBounds().Y, 0.1, lane.GetLayoutBounds().Height);
						}
                    }

                    // The sub-node rule found in one lane is passed to the following lane only;
                    // the last lane has no successor to mark.
                    if (subNodeRule && o + 1 < _lanes.Count)
                    {
                        (_lanes[o + 1] as Lane).HasSubNodeRule = true;
                    }
                }

				// Lanes length gets unite
				double right = 0;
				// The extents start from the first lane that holds nodes rather than from zero, so
				// a diagram lying wholly at negative coordinates is still measured correctly. If
				// every lane is empty, all four stay 0.
				double left = 0;
				double bottom = 0;
				double top = 0;
				if (_lanes.Count > 0)
				{
					for (int i = 0; i < _lanes.Count; i++)
					{
						Lane lane1 = (Lane)_lanes[i];
						if (lane1.LaneNodes.Count > 0)
						{
							right = lane1.GetLayoutBounds().Right;
							left = lane1.GetLayoutBounds().X;
							bottom = lane1.GetLayoutBounds().Bottom;
							top = lane1.GetLayoutBounds().Y;
							break;
						}
					}
				}

				// Only lanes with nodes widen the common extent; collapsed empty lanes must not
				// pull the shared length back.
				foreach (Lane l in _lanes)
                {
                    if (l.LaneNodes.Count > 0)
                    {
						// For horizontal flows only left, right and top are tracked; bottom is not
						// needed because the lane heights stay their own.
						if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
						{
							if (l.GetLayoutBounds().Right > right)
							{
								right = l.GetLayoutBounds().Right;
							}

							if (l.GetLayoutBounds().X < left)
							{
								left = l.GetLayoutBounds().X;
							}

							if (l.GetLayoutBounds().Y < top)
							{
								top = l.GetLayoutBounds().Y;
							}
						}

						// For vertical flows bottom, left and top are tracked, and the common
						// length is measured from top to bottom.
						if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
						{
							if (l.GetLayoutBounds().Bottom > bottom)
							{
								bottom = l.GetLayoutBounds().Bottom;
							}

							if (l.GetLayoutBounds().X < left)
							{
								left = l.GetLayoutBounds().X;
							}

							if (l.GetLayoutBounds().Y < top)
							{
								top = l.GetLayoutBounds().Y;
							}
						}
					}
				}

				// Every lane, empty ones included, gets the same start and length along the flow,
				// so all lanes line up. For example, lanes spanning 10 to 300 and 40 to 500 both
				// become 10 to 500, a length of 490.
				foreach (Lane l in _lanes)
				{
					if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
					{
						l.Bounds = new System.Windows.Rect(left, l.GetLayoutBounds().Y, System.Math.Abs(right - left), l.GetLayoutBounds().Height);
					}

					else if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
					{
						l.Bounds = new System.Windows.Rect(l.GetLayoutBounds().X, top, l.GetLayoutBounds().Width, System.Math.Abs(bottom - top));
					}
				}

				// Lanes are being placed one next to another
				double side = 0;
				// If there are no lanes, this placeholder is never used for stacking, because the
				// loop below starts at index 1.
				Lane nextLn = new Lane();
				if (_lanes.Count > 0)
				{
					nextLn = (Lane)_lanes[0];
					if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
					{
						// The first lane stays where it is; the next lane starts one lane distance
						// past its far edge across the flow.
						side = nextLn.GetLayoutBounds().Bottom + _fInfo.LaneDistance;
					}
					else if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
					{
						side = nextLn.GetLayoutBounds().Right + _fInfo.LaneDistance;
					}
				}

				// Each later lane is moved so that its near edge meets the running side. For
				// example, if the first lane ends at 200 and the lane distance is 20, the second
				// lane's top moves to 220.
				for (int i = 1; i < Lanes.Count; i++)
				{
					nextLn = (Lane)Lanes[i];
					// The offset is measured against the lane's current position, so a lane can
					// move in either direction.
					double offset = 0;
					if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
					{
						offset = side - nextLn.GetLayoutBounds().Y;
					}
					else if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
					{
						offset = side - nextLn.GetLayoutBounds().X;
					}

					System.Windows.Rect newbounds = nextLn.GetLayoutBounds();
					if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
					{
						newbounds.Offset(0, offset);
					}
					else if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
					{
						newbounds.Offset(offset, 0);
					}
					nextLn.Bounds = newbounds;
					// Nodes move by the same offset as their lane so they stay inside the lane
					// bounds that were just changed.
					foreach (INode nodeInLn in nextLn.LaneNodes)
					{
						newbounds = nodeInLn.GetLayoutBounds();

						if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
						{
							newbounds.Offset(0, offset);
						}
						else if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
						{
							newbounds.Offset(offset, 0);
						}
						nodeInLn.SetLayoutBounds(newbounds);
					}

					// Side is recomputed from the lane that was just moved, so the gaps build up
					// in list order.
					if (mcOrnttn == SimpleOrientation.LeftToRight || mcOrnttn == SimpleOrientation.RightToLeft)
					{
						side = nextLn.GetLayoutBounds().Bottom + _fInfo.LaneDistance;
					}
					else if (mcOrnttn == SimpleOrientation.TopToBottom || mcOrnttn == SimpleOrientation.BottomToTop)
					{
						side = nextLn.GetLayoutBounds().Right + _fInfo.LaneDistance;
					}
				}
			}
		}

		// Offsets each node in lane when new lane is inserted or deleted
		public void InsertDeleteLane(int predecesor, double offset, int laneIndex)
		{
			// The shift is the predecessor count times the offset; a zero count or zero offset
			// leaves every position unchanged.
			double offst = predecesor * offset;
			// Lanes from laneIndex to the end are renumbered to their list index, and each node's
			// lane trait is updated to match, so indices stay in step after an insert or delete.
			for (int i = laneIndex; i < Lanes.Count; i++)
			{
				Lane ln = Lanes[i] as Lane;
				ln.OrderNumber = i;
				System.Windows.Rect laneBounds = ln.GetLayoutBounds();
				// Only the Y position is shifted here, whatever the flow orientation is.
				laneBounds.Offset(0, offst);
				ln.Bounds = laneBounds;
				foreach (INode node in ln.LaneNodes)
				{
					System.Windows.Rect nodeBounds = node.GetLayoutBounds();
					node.Traits[FlowLayoutTraits.Lane] = i;
					nodeBounds.Y = nodeBounds.Y + offst;
					node.SetLayoutBounds(nodeBounds);
				}
			}
		}

		// Controls and manages behavior in case layout rules exist or not
		#region Layout Rule Management
		private void RuleManagement()
		{
			// Orientation, start lists and border lists are rebuilt on every call, so each layout
			// run starts from the current rule set.
			_ruleType = _fInfo.FlowLayoutRules.PreferredRules;
			if (_ruleType == PreferredRules.NodeRules)
			{
				_fInfo.FlowLayoutRules.GetLayoutRule("MainConnectorOrientation", out obj);
				if (obj is SimpleOrientation)
				{
					mcOrnttn = (SimpleOrientation) obj;
				}
				else
				{
					mcOrnttn = SimpleOrientation.LeftToRight;
				}

				// The main group connector rule is read without a null check, so it must be
				// present when node rules are preferred.
				_fInfo.FlowLayoutRules.GetLayoutRule("MainGroupConnector", out obj);
				mainConnector = obj.ToString();

				strtNode_ls = new System.Collections.ArrayList();
				endNode_ls = new System.Collections.ArrayList();
				groupBorderNode_ls = new System.Collections.ArrayList();

				_fInfo.FlowLayoutRules.GetLayoutRule("StartGroupNode", out obj);
				if (obj is System.Collections.ArrayList)
				{
					strtNode_ls = (System.Collections.ArrayList) obj;
				}

				_fInfo.FlowLayoutRules.GetLayoutRule("EndGroupNode", out obj);
				if (obj is System.Collections.ArrayList)
				{
					endNode_ls = (System.Collections.ArrayList) obj;
				}

				// Border nodes are the start and end logic IDs together; traversal stops at these
				// IDs instead of passing through them.
				groupBorderNode_ls.AddRange(strtNode_ls);
				groupBorderNode_ls.AddRange(endNode_ls);

				// Includes control process types
				PossibleNodeLogic = new System.Collections.ArrayList();
				// Only logic IDs listed here may be collected into a group under node rules, so
				// adding a new node logic means adding it to one of these rules.
				PossibleNodeLogic.AddRange(groupBorderNode_ls);

				if (_fInfo.FlowLayoutRules.GetLayoutRule("FirstGroupLevelNgtv", out obj) && obj is System.Collections.ArrayList)
				{
					PossibleNodeLogic.AddRange(obj as System.Collections.ArrayList);
				}

				if (_fInfo.FlowLayoutRules.GetLayoutRule("FirstGroupLevelPstv", out obj) && obj is System.Collections.ArrayList)
				{
					PossibleNodeLogic.AddRange(obj as System.Collections.ArrayList);
				}

				// Subprocess rules vertical alignment
				if (!_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
				{
					_fInfo.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, true);
				}

				// These semilevel rules are cleared so that none are left over from an earlier
				// layout run.
				_fInfo.FlowLayoutRules.RemovetLayoutRule("SEMILEVEL_INLINE");
				_fInfo.FlowLayoutRules.RemovetLayoutRule("SEMILEVEL_OUTLINE");
			}
			else
			{
				_fInfo.FlowLayoutRules.GetLayoutRule("MainConnectorOrientation", out obj);
				if (obj is SimpleOrientation)
				{
					mcOrnttn = (SimpleOrientation) obj;
				}
				else
				{
					mcOrnttn = SimpleOrientation.LeftToRight;
				}

				// Without node rules there is no main connector, so no link is treated as a
				// control flow.
				mainConnector = FlowLayoutTraits.NotSpecified.ToString();

				strtNode_ls = new System.Collections.ArrayList();
				endNode_ls = new System.Collections.ArrayList();
				groupBorderNode_ls = new System.Collections.ArrayList();

				_fInfo.FlowLayoutRules.GetLayoutRule("StartGroupNode", out obj);
				if (obj is System.Collections.ArrayList)
				{
					strtNode_ls = (System.Collections.ArrayList) obj;
				}
				else if (obj is string)
				{
					strtNode_ls.Add(obj);

				}
				groupBorderNode_ls.AddRange(strtNode_ls);

				// An empty list is enough here, because without node rules the traversal checks
				// pass through the default rule branch and never consult this list.
				PossibleNodeLogic = new System.Collections.ArrayList();
			}
		}
		#endregion

		// Determines groups in graph and their inner relations 
		private void SeparateGraphGroups(IGraph iGraph, bool sort)
		{
			// A copy is sorted so that the shared Nodes list keeps its order while grouping
			// removes entries.
			System.Collections.ArrayList nodes = (System.Collections.ArrayList) Nodes.Clone();

			nodes.Sort(new NodeComparer(mcOrnttn));

			DefineGroups(nodes, mcOrnttn);
		}

		#region Define Groups
		/// <summary>
		/// Defines graph groups ie subgtoups for each group and ...
		/// </summary>
		/// <param name="node_ls">List of nodes</param>
		private void DefineGroups(System.Collections.ArrayList node_ls, SimpleOrientation mcOrnttn)
		{
			// DefineGroups repeatedly takes a group from the remaining nodes, then follows that
			// group's end nodes as starts of further groups. Every group reached this way is added
			// to the same connected graph. The outer loop ends when numNodes reaches zero.
			System.Collections.ArrayList tempOutList = new System.Collections.ArrayList();
			int numNodes = node_ls.Count;
			bool conectedToOutGroup = false;

			System.Collections.ArrayList cnnctdGr = new System.Collections.ArrayList();

			bool defGr = true;
			while (numNodes > 0)
			{
				Group grp = new Group();
				System.Collections.ArrayList loopOut_ls = new System.Collections.ArrayList();
				System.Collections.ArrayList outGroups_ls = new System.Collections.ArrayList();
				if (!conectedToOutGroup)
				{
					// A new chain begins only when the previous step connected to no further
					// group, and the connected-node list is reset for that chain.
					defGr = DefineGroup(null, node_ls, out grp);
					cnnctdGr = new System.Collections.ArrayList();
				}
				else
				{
					DefineGroup("OutList", tempOutList, node_ls, out loopOut_ls);
				}

				if (!conectedToOutGroup & defGr)
				{
					outGroups_ls.Add(grp);
				}
				else
				{
					outGroups_ls = (System.Collections.ArrayList) loopOut_ls.Clone();
				}

				// A start node that cannot begin a group is dropped from the pool and counted, so
				// the outer loop still gets smaller on each pass.
				if (!defGr && node_ls.Contains(grp.StartGroupNode))
				{
					node_ls.Remove(grp.StartGroupNode);
					numNodes--;
				}
				tempOutList = new System.Collections.ArrayList();


				if (outGroups_ls.Count <= 0)
				{
					conectedToOutGroup = false;
				}
				foreach (Group gr in outGroups_ls)
				{
					conectedToOutGroup = false;
					for (int j = 0; j < gr.Nodes.Count; j++)
					{
						INode n = (INode) gr.Nodes[j];
						if (node_ls.Contains(n))
						{
							if (gr.EndGroupNodes.Contains(n))
							{
								if (!gr.EndGroupNodes.Contains(n))
								{
									continue;
								}

								// End nodes without a logic ID, or whose ID is also a start ID,
								// stay in the pool so they can begin the next group.
								if ((obj = n.Traits[FlowLayoutTraits.LogicID]) == null || strtNode_ls.Contains(obj.ToString()))
								{
									continue;
								}
							}

							node_ls.Remove(n);
							numNodes--;
							conectedToOutGroup = true;
						}
					}
					// Only groups that took at least one node from the pool are kept, and their
					// end nodes become the starts for the next pass.
					if (conectedToOutGroup)
					{
						_graphGroups.Add(gr);
						cnnctdGr.AddRange(gr.Nodes);
						tempOutList.AddRange(gr.EndGroupNodes);
					}
				}
				if (cnnctdGr.Count > 0 && !_cnnctdGraph.Contains(cnnctdGr))
				{
					_cnnctdGraph.Add(cnnctdGr);
				}
			}
		}

		/// <summary>
		/// Defines groups by given parameter
		/// </summary>
		/// <param name="Str">"OutList" if exists, defines group with exit nodes. In mode the exit node represents start node</param>
		/// <param name="startNodes_ls">Nodes that begin group</param>
		/// <param name="inGraph">List of nodes to be collected in group</param>
		/// <param name="Group_ls">Resulted group list</param>
		private void DefineGroup(string Str, System.Collections.ArrayList startNodes_ls, System.Collections.ArrayList inGraph, out System.Collections.ArrayList Group_ls)
		{
			Group_ls = new System.Collections.ArrayList();

			Group gr;
			// A copy is used so that nodes claimed by one start node are not offered again to the
			// next start node, while the caller's list stays unchanged.
			System.Collections.ArrayList Nodes = (System.Collections.ArrayList) inGraph.Clone();
			bool isGr;

			foreach (INode nd in startNodes_ls)
			{
				bool ok = DefineGroup(nd, Nodes, out gr);
				isGr = false;
				if (ok)
				{
					for (int j = 0; j < gr.Nodes.Count; j++)
					{
						INode jNd = (INode) gr.Nodes[j];
						if (Nodes.Contains(jNd))
						{
							Nodes.Remove(jNd);
							isGr = true;
						}
					}
				}
				// A group is kept only if it removed at least one node that was still free.
				if (isGr)
				{
					Group_ls.Add(gr);
				}
			}
		}

		/// <summary>
		/// Defines group by given parameters
		/// </summary>
		/// <param name="stGrNode">Group start node</param>
		/// <param name="inGraph">List of nodes to be collected in group</param>
		/// <param name="mGroup">Resulted group</param>
		private bool DefineGroup(object stGrNode, System.Collections.ArrayList inGraph, out Group mGroup)
		{
			mGroup = new Group();
			INode strtNode;
			System.Collections.ArrayList nodes = new System.Collections.ArrayList();

			if (stGrNode == null)
			{
				// The second sort is stable, so nodes with the same main-process priority keep their
				// spatial order from the first sort.
				startGraphNodes.Sort(new NodeComparer(mcOrnttn));
				StableSort(startGraphNodes, new NodePriorityComparer(NodePriorityComparer.SortOrder.Descending, NodePriorityComparer.PriorityType.MainProcess));

				if (startGraphNodes.Count > 0)
				{
					INode nd = startGraphNodes[0] as INode;
					// A start node is taken directly only when it carries a priority below
					// int.MaxValue; otherwise a start node is searched among the remaining nodes.
					if (nd.Traits.Contains(FlowLayoutTraits.MainProcessPriority) && (int)nd.Traits[FlowLayoutTraits.MainProcessPriority] < int.MaxValue)
					{
						strtNode = nd;
					}
					else
					{
						strtNode = TakeStartNode(inGraph, strtNode_ls, groupBorderNode_ls, mainConnector);
					}
				}

				else
				{
					strtNode = TakeStartNode(inGraph, strtNode_ls, groupBorderNode_ls, mainConnector);
				}

				// Each start graph node is used once, so it is removed as soon as it is chosen.
				if (startGraphNodes.Contains(strtNode))
				{
					startGraphNodes.Remove(strtNode);
				}

				string srtg = strtNode.Traits[FlowLayoutTraits.LogicID] as string;
				// Under node rules, a start node whose logic is not in PossibleNodeLogic makes no
				// group; the caller uses StartGroupNode to discard it.
				if (srtg != null && _ruleType == PreferredRules.NodeRules && !PossibleNodeLogic.Contains(srtg))
				{
					mGroup.StartGroupNode = strtNode;
					return false;
				}
			}
			else
			{
				strtNode = (INode) stGrNode;
			}

			nodes.Add(strtNode);

			// Will this node be taken into consideration during layout process. 
			// Prevents choosing already used node to be taken to new group on next level
			DataOperations.Get(strtNode, "linked_to_othr_grp", out obj);
			if (obj != null && obj is LinkedToOtherProcessGroup)
			{
				LinkedToOtherProcessGroup lnkd2OthrGr = (LinkedToOtherProcessGroup) obj;
				if (lnkd2OthrGr == LinkedToOtherProcessGroup.No)
				{
					DataOperations.Set(strtNode, "linked_to_othr_grp", LinkedToOtherProcessGroup.Yes);
				}
				else if (lnkd2OthrGr == LinkedToOtherProcessGroup.NotSpecified)
				{
					DataOperations.Set(strtNode, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
				}
			}
			else
			{
				DataOperations.Set(strtNode, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
			}

			// The current start node is stored as a rule so that later steps can read which node
			// began this group.
			LayoutInfo.FlowLayoutRules.AddLayoutRule("StartGroupNodeCurrentGroup", strtNode);

			System.Collections.ArrayList inNode_ls = new System.Collections.ArrayList();

			// The special-node passes run first, so nodes reached without crossing the main
			// connector are claimed before the general passes mark them.
			inNode_ls = ConnectedInNodesToSpclNode(strtNode, inNode_ls, groupBorderNode_ls, mainConnector);
			inNode_ls = ConnectedOutNodesToSpclNode(strtNode, inNode_ls, groupBorderNode_ls, mainConnector);

			inNode_ls = ConnectedInNodes(strtNode, inNode_ls, groupBorderNode_ls);

			nodes.AddRange(inNode_ls);

			System.Collections.ArrayList outNodes_ls = new System.Collections.ArrayList();
			outNodes_ls.Add(strtNode);
			outNodes_ls.AddRange(inNode_ls);

			// The out pass starts from everything collected so far, so nodes that were already
			// gathered are not added twice.
			outNodes_ls = ConnectedOutNodes(strtNode, outNodes_ls, groupBorderNode_ls);

			foreach (INode nd2 in outNodes_ls)
			{
				if (!nodes.Contains(nd2))
				{
					nodes.Add(nd2);
				}
			}

			System.Collections.ArrayList endNodes_ls = new System.Collections.ArrayList();
			endNodes_ls = Common.TakeEndNode(strtNode, nodes, groupBorderNode_ls);

			mGroup.StartGroupNode = strtNode;
			mGroup.EndGroupNodes = endNodes_ls;
			// Nodes are made unique before being assigned, because the in and out passes can both
			// add the same node.
			nodes = ArrayListOperations.Unique(nodes);
			mGroup.Nodes = nodes;

			foreach (INode node in mGroup.Nodes)
			{
				DataOperations.Get(node, "main_group", out obj);
				if (obj is Group)
				{
					DataOperations.Get(node, "linked_to_othr_grp", out obj);
					// A node that is already linked to another group keeps its earlier main group
					// instead of being moved to this one.
					if (obj != null && obj is LinkedToOtherProcessGroup && (LinkedToOtherProcessGroup)obj == LinkedToOtherProcessGroup.Yes)
					{
						continue;
					}
				}
				DataOperations.Set(node, "main_group", mGroup);
			}
			return true;
		}

		// Insertion sort that keeps the existing order of items that compare equal.
		private static void StableSort(System.Collections.ArrayList list, System.Collections.IComparer comparer)
		{
			for (int i = 1; i < list.Count; i++)
			{
				object item = list[i];
				int j = i - 1;
				while (j >= 0 && comparer.Compare(list[j], item) > 0)
				{
					list[j + 1] = list[j];
					j--;
				}
				list[j + 1] = item;
			}
		}

		/// <summary>
		/// Checks if node is connected or contained in other group
		/// </summary>
		/// <param name="node"></param>
		/// <param name="groupStrtBorderNode_ls"></param>
		/// <returns>True if specific node is connected or contained in other group, otherways false</returns>
		private bool IsConnectedToOtherGroup(INode node, System.Collections.ArrayList groupStrtBorderNode_ls, string ControlFlow)
		{
			bool anotherGrp = false;
			System.Collections.ArrayList listArray = new System.Collections.ArrayList();
			listArray.Add(node);

			// A node counts as connected to another group if any of its in-link origins reaches a
			// border node through a chain that has no border nodes.
			foreach (ILink lnk in node.InLinks)
			{
				if (ConnectedAllSpcfcNodes(lnk.Origin, listArray, groupStrtBorderNode_ls, new System.Collections.ArrayList()).Count > 0)
				{
					anotherGrp = true;
					break;
				}
			}
			return anotherGrp;
		}

		/// <summary>
		/// Takes start node of the future group.
		/// Firstly all possible start nodes are examined to check if they(or their direct parents in case of control flows)
		/// can be used to start the graph. Nodes whtat are valid are not connected to other groups i.e. end nodes of other groups and are not
		/// part(contained) in other groups.
		/// If there are no valid start nodes the first listed node is taken to become start group node.
		/// </summary>
		/// <param name="Nodes">List of nodes to be collected in future group</param>
		/// <param name="groupStrtBorderNode_ls">List of nodes that are considered as start positions of certain connectivity</param>
		/// <param name="groupBorderNode_ls">List of nodes that are considered as start or end positions of certain connectivity</param>
		/// <param name="ControlFlow">Process type that should be recognizes as control</param>
		/// <returns>Start node for future group</returns>
		private INode TakeStartNode(System.Collections.ArrayList Nodes, System.Collections.ArrayList groupStrtBorderNode_ls, System.Collections.ArrayList groupBorderNode_ls, string ControlFlow)
		{
			// If no start candidate is free of other groups, the first node in the list is used,
			// so Nodes must not be empty.
			INode stNode = (INode) Nodes[0];

			foreach (INode nd in Nodes)
			{
				string st = nd.Traits[FlowLayoutTraits.LogicID] as string;
				if (st != null && groupStrtBorderNode_ls.Contains(st))
				{
					if (!IsConnectedToOtherGroup(nd, groupStrtBorderNode_ls, ControlFlow))
					{
						stNode = nd;
						break;
					}
				}
			}

			return stNode;
		}

		/// <summary>
		/// Collects out nodes that are connected to specific node
		/// </summary>
		/// <param name="node">Node which nodes connected to should be found</param>
		/// <param name="CnnctNode_ls">Indicated nodes connected to </param>
		/// <param name="groupBorderNode_ls">List of nodes that are considered as start or end positions of certain connectivity</param>
		/// <returns>Connected actually nodes</returns>
		private System.Collections.ArrayList ConnectedOutNodes(INode node, System.Collections.ArrayList CnnctNode_ls, System.Collections.ArrayList groupBorderNode_ls)
		{
			INode cntrlFlNode;
			string ndLogId = node.Traits[FlowLayoutTraits.LogicID] as string;

			foreach (ILink lnk in node.OutLinks)
			{
				string destId = lnk.Destination.Traits[FlowLayoutTraits.LogicID] as string;

				// Links between two start nodes, or between two end nodes, are never followed;
				// this keeps neighbouring groups from merging.
				if (!(strtNode_ls.Contains(ndLogId) && strtNode_ls.Contains(destId)))
				{
					if (!(endNode_ls.Contains(ndLogId) && endNode_ls.Contains(destId)))
					{
						// Under node rules, a target is added only if its logic is allowed and,
						// when it depends on a control-flow node, that node is already collected.
						// Without preferred rules every target passes.
						if (!CnnctNode_ls.Contains(lnk.Destination) && destId != null && PossibleNodeLogic.Contains(destId) && _ruleType == PreferredRules.NodeRules && ((CntrlFlowNode(lnk.Destination, out cntrlFlNode) && cntrlFlNode != lnk.Destination && CnnctNode_ls.Contains(cntrlFlNode) && !NotSecondGrp(cntrlFlNode)) || !CntrlFlowNode(lnk.Destination, out cntrlFlNode)) || _ruleType == default(PreferredRules))
						{
							DataOperations.Get(lnk.Destination, "linked_to_othr_grp", out obj);
							if (obj != null && obj is LinkedToOtherProcessGroup)
							{
								LinkedToOtherProcessGroup lnkd2OthrGr = (LinkedToOtherProcessGroup) obj;
								// A node that has already been marked No or Yes is skipped, which
								// stops the recursion from visiting it again.
								if (lnkd2OthrGr == LinkedToOtherProcessGroup.No || lnkd2OthrGr == LinkedToOtherProcessGroup.Yes)
								{
									continue;
								}
								else if (lnkd2OthrGr == LinkedToOtherProcessGroup.NotSpecified)
								{
									CnnctNode_ls.Add(lnk.Destination);
									DataOperations.Set(lnk.Destination, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
								}
							}
							else
							{
								CnnctNode_ls.Add(lnk.Destination);
								DataOperations.Set(lnk.Destination, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
							}
							destId = lnk.Destination.Traits[FlowLayoutTraits.LogicID] as string;
							// The recursion goes through ordinary nodes only; a border node is
							// collected but not expanded further.
							if (destId == null || !groupBorderNode_ls.Contains(destId))
							{
								CnnctNode_ls = ConnectedInNodes(lnk.Destination, CnnctNode_ls, groupBorderNode_ls);
								CnnctNode_ls = ConnectedOutNodes(lnk.Destination, CnnctNode_ls, groupBorderNode_ls);
							}
						}
					}
				}
			}

			return CnnctNode_ls;
		}

		/// <summary>
		/// Collects in nodes that are connected to specific node
		/// </summary>
		/// <param name="node">Node which nodes connected to should be found</param>
		/// <param name="CnnctNode_ls">Indicated nodes connected to </param>
		/// <param name="groupBorderNode_ls">List of nodes that are considered as start or end positions of certain connectivity</param>
		/// <returns>Connected actually nodes</returns>
		private System.Collections.ArrayList ConnectedInNodes(INode node, System.Collections.ArrayList CnnctNode_ls, System.Collections.ArrayList groupBorderNode_ls)
		{
			INode cntrlFlNode;
			string ndLogId = node.Traits[FlowLayoutTraits.LogicID] as string;
			foreach (ILink lnk in node.InLinks)
			{
				string origId = lnk.Origin.Traits[FlowLayoutTraits.LogicID] as string;

				if (!(strtNode_ls.Contains(ndLogId) && strtNode_ls.Contains(origId)))
				{
					if (!(endNode_ls.Contains(ndLogId) && endNode_ls.Contains(origId)))
					{
						if (!CnnctNode_ls.Contains(lnk.Origin) && origId != null && PossibleNodeLogic.Contains(origId) && _ruleType == PreferredRules.NodeRules && ((CntrlFlowNode(lnk.Origin, out cntrlFlNode) && cntrlFlNode != lnk.Origin && CnnctNode_ls.Contains(cntrlFlNode)) || !CntrlFlowNode(lnk.Origin, out cntrlFlNode)) || _ruleType == default(PreferredRules))
						{
							if (DataOperations.Get(lnk.Origin, "linked_to_othr_grp", out obj) && obj is LinkedToOtherProcessGroup)
							{
								LinkedToOtherProcessGroup lnkd2OthrGr = (LinkedToOtherProcessGroup) obj;
								if (lnkd2OthrGr == LinkedToOtherProcessGroup.No || lnkd2OthrGr == LinkedToOtherProcessGroup.Yes)
								{
									continue;
								}
								else if (lnkd2OthrGr == LinkedToOtherProcessGroup.NotSpecified)
								{
									CnnctNode_ls.Add(lnk.Origin);
									DataOperations.Set(lnk.Origin, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
								}
							}
							else
							{
								CnnctNode_ls.Add(lnk.Origin);
								DataOperations.Set(lnk.Origin, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
							}

							origId = lnk.Origin.Traits[FlowLayoutTraits.LogicID] as string;

							if (origId == null || !groupBorderNode_ls.Contains(origId))
							{
								CnnctNode_ls = ConnectedInNodes(lnk.Origin, CnnctNode_ls, groupBorderNode_ls);
								CnnctNode_ls = ConnectedOutNodes(lnk.Origin, CnnctNode_ls, groupBorderNode_ls);
							}
						}
					}
				}
			}
			return CnnctNode_ls;
		}

		/// <summary>
		/// Collects out nodes that are connected to specific node especial node by special rule, including special node.
		/// </summary>
		/// <param name="node">Node which nodes connected to should be found</param>
		/// <param name="CnnctNode_ls">Indicated nodes connected to </param>
		/// <param name="groupBorderNode_ls">List of nodes that are considered as start or end positions of certain connectivity</param>
		/// <param name="ControlFlow">Process type that should be recognized as control</param>
		/// <returns>Connected actually nodes</returns>
		private System.Collections.ArrayList ConnectedOutNodesToSpclNode(INode node, System.Collections.ArrayList CnnctNode_ls, System.Collections.ArrayList groupBorderNode_ls, string ControlFlow)
		{
			INode cntrlFlNode;
			string ndLogId = node.Traits[FlowLayoutTraits.LogicID] as string;

			foreach (ILink lnk in node.OutLinks)
			{
				string destId = lnk.Destination.Traits[FlowLayoutTraits.LogicID] as string;
				if (!(strtNode_ls.Contains(ndLogId) && strtNode_ls.Contains(destId)))
				{
					if (!(endNode_ls.Contains(ndLogId) && endNode_ls.Contains(destId)))
					{
						if (!CnnctNode_ls.Contains(lnk.Destination) && destId != null && PossibleNodeLogic.Contains(destId) && _ruleType == PreferredRules.NodeRules && ((CntrlFlowNode(lnk.Destination, out cntrlFlNode) && cntrlFlNode != lnk.Destination && CnnctNode_ls.Contains(cntrlFlNode)) || !CntrlFlowNode(lnk.Destination, out cntrlFlNode)) || _ruleType == default(PreferredRules))
						{
							// A missing link logic ID is treated as an empty string so the
							// comparison with ControlFlow never meets null.
							string lnkLogId = lnk.Traits[FlowLayoutTraits.LogicID] as string;
							if (lnkLogId == null)
							{
								lnkLogId = "";
							}

							DataOperations.Get(lnk.Destination, "linked_to_othr_grp", out obj);
							if (obj != null && obj is LinkedToOtherProcessGroup)
							{
								LinkedToOtherProcessGroup lnkd2OthrGr = (LinkedToOtherProcessGroup) obj;
								// Links that are control flow are never followed here, so the
								// special passes stay on one side of the main connector.
								if (lnkLogId.ToString() == ControlFlow || lnkd2OthrGr == LinkedToOtherProcessGroup.No || lnkd2OthrGr == LinkedToOtherProcessGroup.Yes)
								{
									continue;
								}
								else if (lnkd2OthrGr == LinkedToOtherProcessGroup.NotSpecified)
								{
									CnnctNode_ls.Add(lnk.Destination);
									DataOperations.Set(lnk.Destination, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
								}
							}
							else if (lnkLogId != ControlFlow)
							{
								CnnctNode_ls.Add(lnk.Destination);
								DataOperations.Set(lnk.Destination, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
							}

							destId = lnk.Destination.Traits[FlowLayoutTraits.LogicID] as string;
							// Recursion happens only over links that are not control flow, for the
							// same reason.
							if (!(lnkLogId.ToString() == ControlFlow))
							{
								if (destId == null || !groupBorderNode_ls.Contains(destId))
								{
									CnnctNode_ls = ConnectedInNodesToSpclNode(lnk.Destination, CnnctNode_ls, groupBorderNode_ls, ControlFlow);
									CnnctNode_ls = ConnectedOutNodesToSpclNode(lnk.Destination, CnnctNode_ls, groupBorderNode_ls, ControlFlow);
								}
							}
						}
					}
				}
			}

			return CnnctNode_ls;
		}

		/// <summary>
		/// Collects in nodes that are connected to specific node especial node by special rule, including special node.
		/// </summary>
		/// <param name="node">Node which nodes connected to should be found</param>
		/// <param name="CnnctNode_ls">Indicated nodes connected to </param>
		/// <param name="groupBorderNode_ls">List of nodes that are considered as start or end positions of certain connectivity</param>
		/// <param name="ControlFlow">Process type that should be recognized as control</param>
		/// <returns>Connected actually nodes</returns>
		private System.Collections.ArrayList ConnectedInNodesToSpclNode(INode node, System.Collections.ArrayList CnnctNode_ls, System.Collections.ArrayList groupBorderNode_ls, string ControlFlow)
		{
			INode cntrlFlNode;
			string ndLogId = node.Traits[FlowLayoutTraits.LogicID] as string;
			foreach (ILink lnk in node.InLinks)
			{
				string origId = lnk.Origin.Traits[FlowLayoutTraits.LogicID] as string;

				if (!(strtNode_ls.Contains(ndLogId) && strtNode_ls.Contains(origId)))
				{
					if (!(endNode_ls.Contains(ndLogId) && endNode_ls.Contains(origId)))
					{
						if (!CnnctNode_ls.Contains(lnk.Origin) && origId != null && PossibleNodeLogic.Contains(origId) && _ruleType == PreferredRules.NodeRules && ((CntrlFlowNode(lnk.Origin, out cntrlFlNode) && cntrlFlNode != lnk.Origin && CnnctNode_ls.Contains(cntrlFlNode)) || !CntrlFlowNode(lnk.Origin, out cntrlFlNode)) || _ruleType == default(PreferredRules))
						{
							string lnkLogId = lnk.Traits[FlowLayoutTraits.LogicID] as string;
							if (lnkLogId == null)
							{
								lnkLogId = "";
							}

							DataOperations.Get(lnk.Origin, "linked_to_othr_grp", out obj);
							if (obj != null && obj is LinkedToOtherProcessGroup)
							{
								LinkedToOtherProcessGroup lnkd2OthrGr = (LinkedToOtherProcessGroup) obj;
								if (lnkLogId.ToString() == ControlFlow || lnkd2OthrGr == LinkedToOtherProcessGroup.No || lnkd2OthrGr == LinkedToOtherProcessGroup.Yes)
								{
									continue;
								}
								else if (lnkd2OthrGr == LinkedToOtherProcessGroup.NotSpecified)
								{
									CnnctNode_ls.Add(lnk.Origin);
									DataOperations.Set(lnk.Origin, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
								}
							}
							else if (lnkLogId != ControlFlow)
							{
								CnnctNode_ls.Add(lnk.Origin);
								DataOperations.Set(lnk.Origin, "linked_to_othr_grp", LinkedToOtherProcessGroup.No);
							}

							origId = lnk.Origin.Traits[FlowLayoutTraits.LogicID] as string;

							// Matches the out-direction pass: control-flow links are neither
							// collected nor followed.
							if (!(lnkLogId == ControlFlow))
							{
								if (origId == null || !groupBorderNode_ls.Contains(origId))
								{
									CnnctNode_ls = ConnectedInNodesToSpclNode(lnk.Origin, CnnctNode_ls, groupBorderNode_ls, ControlFlow);
									CnnctNode_ls = ConnectedOutNodesToSpclNode(lnk.Origin, CnnctNode_ls, groupBorderNode_ls, ControlFlow);
								}
							}
						}
					}
				}
			}
			return CnnctNode_ls;
		}

		/// <summary>
		/// Collects connected nodes of given node, collects nodes in deep for as long as it finds link without
		/// assigned logic ID or if the logic ID is specified and is contained in specific start and and end relevant lists
		/// </summary>
		/// <param name="node"></param>
		/// <param name="CnnctNode_ls"></param>
		/// <param name="groupBorderNode_ls"></param>
		/// <param name="AllSpcfc"></param>
		/// <returns></returns>
		private System.Collections.ArrayList ConnectedAllSpcfcNodes(INode node, System.Collections.ArrayList CnnctNode_ls, System.Collections.ArrayList groupBorderNode_ls, System.Collections.ArrayList AllSpcfc)
		{
			System.Collections.ArrayList links = new System.Collections.ArrayList();
			// Both directions are searched, because the neighbour can be at either end of a link.
			links.AddRange(node.InLinks);
			links.AddRange(node.OutLinks);

			foreach (ILink lnk in links)
			{
				INode checkNode;
				INode cntrlFlNode;

				if (lnk.Destination == node)
				{
					checkNode = lnk.Origin;
				}
				else
				{
					checkNode = lnk.Destination;
				}

				string checkLogId = checkNode.Traits[FlowLayoutTraits.LogicID] as string;

				if (!CnnctNode_ls.Contains(checkNode) && checkLogId != null)
				{
					if (PossibleNodeLogic.Contains(checkLogId) && _ruleType == PreferredRules.NodeRules && ((CntrlFlowNode(checkNode, out cntrlFlNode) && cntrlFlNode != checkNode && CnnctNode_ls.Contains(cntrlFlNode)) || !CntrlFlowNode(checkNode, out cntrlFlNode)) || _ruleType == default(PreferredRules))
					{
						if (checkLogId != null && groupBorderNode_ls.Contains(checkLogId))
						{
							// The search stops at the first border node it finds in this node's
							// links; the caller only checks whether the result is non-empty.
							AllSpcfc.Add(checkNode);
							break;
						}
						else
						{
							// A node is marked before recursion so that cycles in the graph end
							// instead of recursing forever.
							CnnctNode_ls.Add(checkNode);
							ConnectedAllSpcfcNodes(checkNode, CnnctNode_ls, groupBorderNode_ls, AllSpcfc);
						}
					}
				}
			}
			return AllSpcfc;
		}

		#endregion
	}
	#endregion
}
