using System;
using System.Collections;
using System.Collections.Generic;


namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides functionality for Flow Layout arrangement.
	/// </summary>
	/// <remarks>
	/// The <b>FlowLayout</b> class performs layout on all nodes in a graph, and
	/// the links between them. Different aspects of the operation are customizable
	/// by setting the object's properties. In order for the changes to the graph to
	/// be committed you must call <see cref="FlowLayout.Arrange"/>
	/// method.
	/// </remarks>
	/// <seealso cref="IncrementalLayout"/>
	/// <seealso cref="SpringEmbedderLayout"/>
	/// <seealso cref="CircularLayout"/>
	/// <seealso cref="TreeLayout"/>
	/// <seealso cref="RadialLayout"/>
	internal partial class FlowLayout
	{
		private ArrayList _graphGroups;
		private IGraph _graph;
		private FlowLayoutInfo _fInfo;
		private ITensor _tensor;
		private ArrayList _cnnctdGraph;
		private ArrayList _internalKeys;
		private ArrayList _nodes;
		private ArrayList _lanes;
		private ArrayList _semilevelNodes;
		/// <summary>
		///  List of Starting type nodes.
		/// </summary>
		private ArrayList startGraphNodes;

		private string _nonLogic;
		/// <summary>
		/// Reference object used for rule lookups.
		/// </summary>
		private	object obj;
		/// <summary>
		/// NodeRules or ConnectorRules?
		/// </summary>
		private PreferredRules _ruleType;
		/// <summary>
		/// Progress callback.
		/// </summary>
		private LayoutProgress _progress;
		private int progressCurrent;
		private int progressTotal;

		/// <summary>
		/// Main Connector major orientation.
		/// </summary>
		private SimpleOrientation mcOrnttn = SimpleOrientation.None;
		/// <summary>
		/// Name of main/nodal connector of the diagram node.
		/// </summary>
		private string mainConnector = "NotSpecified";
		/// <summary>
		/// Possible list of document/diagram node list.
		/// </summary>
		private ArrayList _possibleNodeLogic = new ArrayList();
		/// <summary>
		/// List of Starting type nodes.
		/// </summary>
		private ArrayList strtNode_ls = new ArrayList();
		/// <summary>
		///  List of end type nodes.
		/// </summary>
		private ArrayList endNode_ls = new ArrayList();
		/// <summary>
		///  List of group border nodes.
		/// </summary>
		private ArrayList groupBorderNode_ls = new ArrayList();
		/// <summary>
		/// The hashtable
		/// </summary>
		private Hashtable internalData = new Hashtable();

		/// <summary>
		/// Initializes a new instance of the <see cref="FlowLayout"/> class.
		/// Setting up the initial members with pre-defined values.
		/// </summary>
		[Access(AccessType.Public)]
		public FlowLayout()
		{
			if (internalData == null)
			{
				internalData = new Hashtable();
			}
			// Setting up the initial members with pre-defined values.
			_graphGroups = new ArrayList();
			_cnnctdGraph = new ArrayList();
			_nodes = new ArrayList();
			_lanes = new ArrayList();
			_fInfo = new FlowLayoutInfo();
			_tensor = new ITensor();
			_nonLogic = "NotSpecified";
			_internalKeys = new ArrayList();
			_internalKeys.Add("ordered"); // for sequence order
			_internalKeys.Add("main_group"); // indicates if nnode belongs to main process group
			_internalKeys.Add("56"); // number to indicate what is recorded back
			_internalKeys.Add("35");
			_internalKeys.Add("linked_to_othr_grp");
			_internalKeys.Add("moved_distance");
			_internalKeys.Add(InternalKeys.SEMILEVEL_IN);
			_internalKeys.Add(InternalKeys.LEVEL_IN);
			_internalKeys.Add(InternalKeys.LEVEL_NEXT);
			_internalKeys.Add(InternalKeys.LEVEL_OUT);
			_internalKeys.Add(InternalKeys.SEMILEVEL_OUT);
			_internalKeys.Add(InternalKeys.ROOT);
			_possibleNodeLogic = new ArrayList();
			// by default Flow Layout will use symbols of main connector of node.
			_ruleType = PreferredRules.ConnectorRules;
			progressCurrent = 0;
			progressTotal = 0;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlowLayout"/> class
		/// with specified values for graph, connected graph and display parameters.
		/// </summary>
		/// <param name="iGraph">A graph object.</param>
		/// <param name="fInfo">A <see cref="FlowLayoutInfo"/> object.</param>
		[Access(AccessType.Public)]
		internal FlowLayout(IGraph iGraph, FlowLayoutInfo fInfo)
		{
			// Sets graph using the graph pointer passed in parameter
			// Setting up the initial members with pre-defined values.
			_graphGroups = new ArrayList();
			_cnnctdGraph = new ArrayList();
			_graph = iGraph;

			_nodes = new ArrayList();
			double maxNodeWidth = 0.0;
			foreach (INode iNode in _graph.Nodes)
			{
				_nodes.Add(iNode);
				if (iNode.GetLayoutBounds().Width > maxNodeWidth)
				{
					maxNodeWidth = iNode.GetLayoutBounds().Width;
				}
			}
			_lanes = new ArrayList();
			_fInfo = fInfo;
			_fInfo.HorizontalGroupOffset += maxNodeWidth;
			_fInfo.VerticalGroupOffset += maxNodeWidth;
			_tensor = new ITensor();
			_nonLogic = "NotSpecified";
			_internalKeys = new ArrayList();
			_internalKeys.Add("ordered"); // for sequence order
			_internalKeys.Add("main_group"); // indicates if nnode belongs to main process group
			_internalKeys.Add("56"); // number to indicate what is recorded back
			_internalKeys.Add("35");
			_internalKeys.Add("linked_to_othr_grp");
			_internalKeys.Add("moved_distance");
			_internalKeys.Add(InternalKeys.SEMILEVEL_IN);
			_internalKeys.Add(InternalKeys.LEVEL_IN);
			_internalKeys.Add(InternalKeys.LEVEL_NEXT);
			_internalKeys.Add(InternalKeys.LEVEL_OUT);
			_internalKeys.Add(InternalKeys.SEMILEVEL_OUT);
			_internalKeys.Add(InternalKeys.ROOT);
			_possibleNodeLogic = new ArrayList();
			// by default Flow Layout will use symbols of main connector of node.
			_ruleType = PreferredRules.ConnectorRules;
			progressCurrent = 0;
			progressTotal = 0;
		}

		/// <summary>
		/// Removes the internal information stored in the specified runtime.
		/// </summary>
		/// <param name="iNode">The specified node.</param>
		private void RemoveInternalKeys(INode iNode)
		{
			iNode.RuntimeData.Clear();
		}

		/// <summary>
		/// Removes the internal keys, except the ones specified in keys.
		/// </summary>
		/// <param name="iNode">The specified node.</param>
		/// <param name="keys">The keys.</param>
		private void RemoveInternalKeys(INode iNode, ArrayList keys)
		{
			foreach (object key in _internalKeys)
			{
				if (keys.Contains(key) == false)
				{
					iNode.RuntimeData.Remove(key);
				}
			}
		}

		/// <summary>
		/// Arranges all the nodes in the graph and their connecting links
		/// according to the graph benchmarking algorithm.
		/// </summary>
		/// <param name="iGraph">A graph object.</param>
		/// <param name="chngLaneDmnsns"><b>true</b> to adjust size of the lanes.</param>
		/// <returns><b>true</b> if layout was committed; otherwise <b>false</b>.</returns>
		[Access(AccessType.Public)]
		internal bool Arrange(IGraph iGraph, bool chngLaneDmnsns)
		{
			return Arrange(iGraph, _fInfo, chngLaneDmnsns, null);
		}

		/// <summary>
		/// Arranges all the nodes in the graph and their connecting links
		/// according to the graph benchmarking algorithm.
		/// </summary>
		/// <param name="iGraph">A graph object.</param>
		/// <param name="fInfo">A <see cref="FlowLayoutInfo"/> object.</param>
		/// <param name="chngLaneDmnsns"><b>true</b> to adjust size of the lanes.</param>
		/// <param name="progress">The progress</param>
		/// <returns><b>true</b> if layout was committed; otherwise <b>false</b>.</returns>
		public bool Arrange(IGraph iGraph, FlowLayoutInfo fInfo, bool chngLaneDmnsns, LayoutProgress progress)
		{

			_semilevelNodes = new ArrayList();
			// Collects the start nodes of each process group for this run; reset on every call so
			// a repeated Arrange does not keep nodes from an earlier graph.
			startGraphNodes = new ArrayList();
			bool result = true;

			// Getting the Diect Layouts and populating 
			// "_fInfo" with the valid information.
			_fInfo = fInfo;
			_ruleType = _fInfo.FlowLayoutRules.PreferredRules;
			_progress = progress;
			// validating the Layout rules before proceeding
			if (_ruleType != PreferredRules.ConnectorRules && !_fInfo.FlowLayoutRules.ValidateRules(_fInfo.UsedKeys))
			{
				return false;
			}

			//if PreferredRules is connector rule then validate for node list
			else if (_ruleType == PreferredRules.ConnectorRules)
			{
				ArrayList conditioned = new ArrayList();
				// add possible connector list to list 
				if (_fInfo.FlowLayoutRules.GetLayoutRule("Possible_ConnectorRules", out obj))
				{
					conditioned.AddRange(obj as ArrayList);
				}
				// over the event that possible connectors are empty.
				if (conditioned.Count <= 0)
				{
					return false;
				}
				// validate rules that applies to possible connectors
				int countTrue = 0;
				foreach (string key in conditioned)
				{
					if (_fInfo.FlowLayoutRules.GetLayoutRule(key, out obj))
					{
						countTrue += 1;
					}
				}
				// over the event that possible connector's rules are empty.
				if (countTrue == 0)
				{
					return false;
				}
			}
			// Only validating the inputs if the class variable 
			// "_fInfo" the output of validation rules
			if (result == true)
			{
				// Initialise the local Graph variable
				_graph = iGraph;
				// get list of nodes that are to be arranged
				// Symbol -> where node logic attribute is equivalent to symbol
				ArrayList possibleConnectingNodes = new ArrayList();
				// When no "Symbol" rule exists or it is not an ArrayList, the list stays empty and
				// no node is treated as a connecting symbol.
				_fInfo.FlowLayoutRules.GetLayoutRule("Symbol", out obj);
				if (obj is ArrayList)
				{
					possibleConnectingNodes = (ArrayList)obj;
				}
				// start/end/border node lists
				ArrayList validstrtNode_ls = new ArrayList();
				ArrayList validendNode_ls = new ArrayList();

				// RuleManagement runs before the node scan because the scan reads
				// _possibleNodeLogic to split symbols into start and end lists.
				RuleManagement();

				foreach (INode iNode in iGraph.Nodes)
				{
					if (iNode.Traits.Contains(FlowLayoutTraits.LogicID))
					{
						string logicId_ = iNode.Traits[FlowLayoutTraits.LogicID].ToString();
						if (possibleConnectingNodes.Contains(logicId_))
						{

							// early use of the _semilevelNodes list
							_semilevelNodes.Add(iNode);
							// fill start and end node list based on setting rule manager nodes
							if (_possibleNodeLogic.Contains(logicId_))
							{
								validstrtNode_ls.Add(iNode);
							}
							else
							{
								validendNode_ls.Add(iNode);
							}
						}
					}
				}
				// Setting up the VerticalGroupSubLane variable to be used later on in the tensor algorithm. 
				if (_fInfo.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.VerticalSubgroupsAlignment, out obj))
				{
					_ = (bool)obj;
				}

				// Nodes is cleared and refilled below, so with connector rules every graph node is
				// added and with node rules only those whose logic id is listed.
				Nodes.Clear();
				// Initializing the local Lane object variables.
				foreach (INode iNode in _graph.Nodes.Clone())
				{
					string logicId = "";
					// get node wise logic id based on logic id { trait }
					if (iNode.Traits.Contains(FlowLayoutTraits.LogicID))
					{
						logicId = iNode.Traits[FlowLayoutTraits.LogicID].ToString();
					}
					if ((PossibleNodeLogic.Contains(logicId) && _ruleType == PreferredRules.NodeRules) || _ruleType == PreferredRules.ConnectorRules)
					{
						_nodes.Add(iNode);
						// adding group en start group nodes
						if (strtNode_ls.Contains(logicId))
						{
							startGraphNodes.Add(iNode);
							if (!iNode.Traits.Contains(FlowLayoutTraits.MainProcessPriority))
							{
								// Int32.MaxValue serves as the lowest main process priority for
								// start nodes that have none, so explicitly ranked processes sort
								// ahead of them.
								iNode.Traits.Add(FlowLayoutTraits.MainProcessPriority, Int32.MaxValue);
							}
						}
						if (!iNode.Traits.Contains(FlowLayoutTraits.HorizontalPriority))
						{
							iNode.Traits.Add(FlowLayoutTraits.HorizontalPriority, Int32.MaxValue);
						}
					}
				} //INode iNode in _graph.Nodes
				// rank lanes based on X or Y values of lane.
				Lanes.Sort(new LaneComparer(mcOrnttn));
				ArrayList nodesObj = (ArrayList)Nodes.Clone();
				// assign order numbers to nodes which are undefined
				for (int index = 0; index < Lanes.Count; index++)
				{
					(Lanes[index] as Lane).OrderNumber = index;
				}
				// create list of nodes that do not belong to a lane initially, join later
				ArrayList nodesNotInlanes = new ArrayList();
				// for the event that subgroup has no parent then specify its parent to be arranged based on the lane which contains it
				bool containsNode = false;
				foreach (INode iNode in nodesObj)
				{
					// A node without a LogicID trait counts as having an empty logic id.
					string logicId = iNode.Traits.Contains(FlowLayoutTraits.LogicID) ? iNode.Traits[FlowLayoutTraits.LogicID].ToString() : "";
					// the nodes which are in between are usually group symbols that are not staring or the ends and should not fall in the lanes
					if (possibleConnectingNodes.Contains(logicId))
					{
						if (iNode.Traits.Contains(FlowLayoutTraits.Lane))
						{
							iNode.Traits.Remove(FlowLayoutTraits.Lane);
						}
					}
					else
					{
						containsNode = false;
						// check if the node is defined to belong belong to 
						// already decalred lane
						object laneString = iNode.Traits[FlowLayoutTraits.Lane];
						if (laneString != null)
						{
							if (laneString is int)
							{
								int laneInt = (int)laneString;
								// An int lane trait is only honoured inside 0..Lanes.Count-1; the
								// trait is then replaced by the Lane object so later code can cast
								// it directly.
								if (laneInt < Lanes.Count && laneInt >= 0 && !(Lanes[laneInt] as Lane).LaneNodes.Contains(iNode))
								{
									(Lanes[laneInt] as Lane).LaneNodes.Add(iNode);
									iNode.Traits[FlowLayoutTraits.Lane] = Lanes[laneInt];
									containsNode = true;
								}
							}
							else if (laneString is Lane && (laneString as Lane).OrderNumber >= 0 && (laneString as Lane).OrderNumber < Lanes.Count)
							{
								int laneInt = (laneString as Lane).OrderNumber;
								if (!(Lanes[laneInt] as Lane).LaneNodes.Contains(iNode))
								{
									(Lanes[laneInt] as Lane).LaneNodes.Add(iNode);
									iNode.Traits[FlowLayoutTraits.Lane] = Lanes[laneInt];
									containsNode = true;
								}
							}
						}
						// populate list of nodes that need to be processed/distributed to lanes based on cordinates.
						if (!containsNode)
						{
							// Nodes without a valid lane trait are placed by geometry in the next
							// loop.
							nodesNotInlanes.Add(iNode);
						}
					}
				} // all nodes not defined as sub lane el.
				foreach (Lane iLane in _lanes)
				{
					foreach (INode iNode in nodesNotInlanes)
					{
						string logicId = iNode.Traits[FlowLayoutTraits.LogicID].ToString();
						if (possibleConnectingNodes.Contains(logicId) == false)
						{
							// if node doesn'nt belong to lane or it's not a subgroup declared node
							if (iLane.LaneNodes.Contains(iNode) == false)
							{
								// A node goes into every lane whose bounds intersect its own,
								// because it is removed from the pending list only after each lane
								// has been checked.
								if (iLane.GetLayoutBounds().IntersectsWith(iNode.GetLayoutBounds()))
								{
									iNode.Traits[FlowLayoutTraits.Lane] = iLane;
									iLane.LaneNodes.Add(iNode);
								}
							}
						}
					}
					foreach (INode iNode in iLane.LaneNodes)
					{
						nodesNotInlanes.Remove(iNode);
					}
				}

				foreach (INode iNode in _semilevelNodes)
				{
					// Only symbols with both an incoming and an outgoing link are placed; the
					// first in-link and first out-link decide the lane.
					if (iNode.InLinks.Count != 0 && iNode.OutLinks.Count != 0)
					{
						// initialize level information
						// ordered list
						DataOperations.Set(iNode, "ordered", Moved.No);
						// starting distribution at 0 for newly arranged edges
						DataOperations.Set(iNode, "moved_distance", 0);
						INode origin = iNode.InLinks[0].Origin;
						INode destination = iNode.OutLinks[0].Destination;
						Lane originLane = (Lane)origin.Traits[FlowLayoutTraits.Lane];
						Lane destinationLane = (Lane)destination.Traits[FlowLayoutTraits.Lane];
						if (originLane != null && destinationLane != null)
						{
							if (validstrtNode_ls.Contains(iNode))
							{
								// A start symbol goes to the upper lane of its two neighbours
								// (smaller Y); when Y is equal it goes to the destination lane.
								if (originLane.GetLayoutBounds().Y < destinationLane.GetLayoutBounds().Y)
								{
									iNode.Traits[FlowLayoutTraits.Lane] = originLane;
									originLane.LaneNodes.Add(iNode);
								}
								else
								{
									iNode.Traits[FlowLayoutTraits.Lane] = destinationLane;
									destinationLane.LaneNodes.Add(iNode);
								}
							}
							else if (validendNode_ls.Contains(iNode))
							{
								// An end symbol goes to the lower lane of its two neighbours
								// (larger Y); when Y is equal it goes to the destination lane.
								if (originLane.GetLayoutBounds().Y > destinationLane.GetLayoutBounds().Y)
								{
									iNode.Traits[FlowLayoutTraits.Lane] = originLane;
									originLane.LaneNodes.Add(iNode);
								}
								else
								{
									iNode.Traits[FlowLayoutTraits.Lane] = destinationLane;
									destinationLane.LaneNodes.Add(iNode);
								}
							}

						}
					}
				}
				// in the over the event there are no lanes
				bool chkLanes = false;
				// When lanes exist, only nodes held by some lane are arranged; nodes outside every
				// lane are dropped from _nodes.
				if (_lanes.Count > 0)
				{
					_nodes = new ArrayList();
					chkLanes = true;
				}
				foreach (Lane iLane in _lanes)
				{
					if (chkLanes)
					{
						_nodes.AddRange(iLane.LaneNodes);
					}
				}
				// With lanes present but no node inside any of them, or with no nodes at all,
				// nothing is arranged.
				if (_nodes.Count <= 0)
				{
					return false;
				}
				// report progress through
				progressTotal = Nodes.Count + 1;
				if (_progress != null)
				{
					_progress(0, progressTotal);
				}
				// Verifying the correctedness of the graph links and
				// separating the graph into the undirected subgraph.
				SeparateGraphGroups(_graph, chkLanes);
				// Trying to find the base nodes for each of the grouped
				// graph, using the given flowlayouts. 
				foreach (INode iNode in Nodes)
				{
					// clearing all the details stored for the layout non-visable parameters.
					DataOperations.Set(iNode, "ordered", Moved.No);
					DataOperations.Set(iNode, "moved_distance", 0);
				}
				if(_lanes.Count > 0)
				{
					Group iGroup = new Group();
					ArrayList tempGraphGroup = (ArrayList)GraphGroups.Clone();
					ArrayList newGraphGroups = new ArrayList();
					
					foreach (Lane iLane in Lanes)
					{
						ArrayList tempList = new ArrayList();
						// Takes groups out of the work list one at a time so each group is owned
						// by the first lane, in sorted order, that FindLaneProcess matches.
						while (FindLaneProcess(tempGraphGroup, iLane, out iGroup))
						{
							tempGraphGroup.Remove(iGroup);
							tempList.Add(iGroup);
							// dont add extremely high values to the node to avoid an operal overload
							if (iGroup.StartGroupNode.Traits.Contains(FlowLayoutTraits.Priority) == false)
							{
								iGroup.StartGroupNode.Traits.Add(FlowLayoutTraits.Priority, 0);
							}
							if (iGroup.StartGroupNode.Traits.Contains(FlowLayoutTraits.MainProcessPriority) == false)
							{
								iGroup.StartGroupNode.Traits.Add(FlowLayoutTraits.MainProcessPriority, Int32.MaxValue);
							}
							tempList.Sort(new GroupPriorityComparer(NodePriorityComparer.SortOrder.Descending, NodePriorityComparer.PriorityType.Horizontal));
						}
						if (tempList.Count > 0)
						{
							newGraphGroups.AddRange(tempList);
						}
					}
					// Groups that matched no lane leave GraphGroups; their nodes are marked as
					// already ordered so the arrangement passes do not move them.
					GraphGroups.Clear();
					// disable priorty of glendning lines of process that have not been disatpcted to 
					// lanes where these nodes belongs.
					foreach (Group iG in tempGraphGroup)
					{
						// clear priority setup if it exists
						iG.StartGroupNode.Traits[FlowLayoutTraits.Priority] = 0;
						iG.StartGroupNode.Traits[FlowLayoutTraits.MainProcessPriority] = Int32.MaxValue;
						foreach(INode iNd in iG.Nodes)
						{
							DataOperations.Set(iNd, "ordered", Moved.Yes);
						}
					}					
					GraphGroups = newGraphGroups;
				}
				// Arranging the contained subgraph groups.
				// calucate index number of nodes based on whether they are main process or sub process
				foreach (Group iGroup in GraphGroups)
				{

					int startValue = 0;
					int laneIndex = -1;
					int sublaneIndex = -1;
					// A start node without a Lane trait leaves laneIndex at -1.
					Lane startLane = iGroup.StartGroupNode.Traits[FlowLayoutTraits.Lane] as Lane;
					laneIndex = startLane != null ? startLane.OrderNumber : -1;
					// set initial sublaneID
					if (iGroup.StartGroupNode.Traits.Contains(FlowLayoutTraits.SublaneID))
					{
						// If the stored SublaneID is not an integer, TryParse leaves startValue at
						// 0.
						Int32.TryParse(iGroup.StartGroupNode.Traits[FlowLayoutTraits.SublaneID].ToString(), out startValue);
					}
					else{
						iGroup.StartGroupNode.Traits[FlowLayoutTraits.SublaneID] = startValue;
					}
					if (laneIndex >= 0)
					{
						foreach(INode iNd in iGroup.Nodes)
						{
							// the start nodeshould only contain the prefixed index value as created
							if (iNd != iGroup.StartGroupNode && iNd.Traits.Contains(FlowLayoutTraits.SublaneID) == false)
							{
								string logicId = iNd.Traits[FlowLayoutTraits.LogicID].ToString();
								// sym staring node naturally cannot be subprocess
								if (!strtNode_ls.Contains(logicId))
								{
									Lane sublane = iNd.Traits[FlowLayoutTraits.Lane] as Lane;
									sublaneIndex = sublane.OrderNumber;
									// A node in a lane above its group's start lane gets
									// Int32.MaxValue, and one below gets Int32.MinValue, so it
									// sorts to that edge of its lane; the lane records which edge
									// is used.
									if (sublaneIndex != laneIndex && sublaneIndex >= 0)
									{
										if (sublaneIndex < laneIndex)
										{
											iNd.Traits[FlowLayoutTraits.SublaneID] = Int32.MaxValue;
											sublane.HaxMxnValueSubLaneIndex = true;
										}
										else
										{
											iNd.Traits[FlowLayoutTraits.SublaneID] = Int32.MinValue;
											sublane.HaxMinValueSubLaneIndex = true;
										}
									}
									else{
										iNd.Traits[FlowLayoutTraits.SublaneID] = startValue;
									}
								}
							}
						}
					}
				}

				// setting up the lanes
				ArrayList possibleLanes = new ArrayList();
				//Dictionary<actual lane, duplicated lane>
				Dictionary<Lane, Lane> boundaryLanes = new Dictionary<Lane, Lane>();
				foreach (Lane iLane in Lanes)
				{
					// BuildSublanes splits each lane and records in boundaryLanes the duplicated
					// lane standing for each real lane, so nodes can be moved back after layout.
					iLane.SubLanes = iLane.BuildSublanes(ref boundaryLanes);
					possibleLanes.AddRange(iLane.SubLanes);
				}

				// setting up the lanes instance member variable from the returned lanes
				Lanes = possibleLanes;
				Lanes.Sort(new LaneComparer(mcOrnttn));
				bool shiftNodes = true;
				if (_fInfo.FlowLayoutRules.GetLayoutRule("ShiftProcesses", out obj) == true)
				{
					 shiftNodes = (bool)obj;
				}
				for (int index = 0; index < Lanes.Count; index++)
				{
					Lane iLane = (Lane)Lanes[index];
					iLane.OrderNumber = index;
					iLane.ShiftNodes = shiftNodes;
				}
				ArrangeGraphs();
				// Perform vertical alignment of graph nodes, with fill settings.
				VerticalAlignement();
				// updataing the Connectors to their node values 
				int step = Lanes.Count > 0 ? (progressTotal - progressCurrent) / Lanes.Count : 0;
				// Every link is redrawn as one straight segment from the centre of its origin to
				// the centre of its destination, dropping any earlier bends.
				for (int index = 0; index < _graph.Links.Count; index++)
				{
					ArrayList points = new ArrayList();
					ILink iLink = _graph.Links[index];
					points.Add(new System.Windows.Point(iLink.Origin.GetLayoutCenter().X, iLink.Origin.GetLayoutCenter().Y));
					points.Add(new System.Windows.Point(iLink.Destination.GetLayoutCenter().X, iLink.Destination.GetLayoutCenter().Y));
					iLink.SetPoints(points);
				}
				// new list that will replace existing lane list as cloned lanes will have been added. 
				possibleLanes = new ArrayList();
				// link odel nodes to new lane list { orignial nodes and with linnks tied and new orgnal header lanes
				// subsequently }
				foreach (Lane ln in boundaryLanes.Keys)
				{
					foreach (INode nd in ln.LaneNodes)
					{
						nd.Traits[FlowLayoutTraits.Lane] = boundaryLanes[ln];
					}
					if (!possibleLanes.Contains(boundaryLanes[ln]))
					{
						possibleLanes.Add(boundaryLanes[ln]);
					}
				}
				// final lane list of arranged graph nodes for return
				Lanes = possibleLanes;
				Lanes.Sort(new LaneComparer(mcOrnttn));
				for (int index = 0; index < Lanes.Count; index++)
				{
					Lane iLane = (Lane)Lanes[index];
					iLane.OrderNumber = index;
					// Lanes are resized only after they are renumbered, using the lane and
					// sub-lane offsets from the layout info.
					iLane.ReziseSubLanes(_fInfo.LaneOffsetX, _fInfo.SubLaneOffsetY);
				}
				return true;
			}
			return false;
		}



		/// <summary>
		/// Vertical alignement. algorithm-like approach, 
		///  this is collective circled approach mechanism of arranging flow layout on the basis of y axis.
		/// <used> Extensions.GetVerticalyFixedNodes | Extensions.SetLayoutBounds | 
		/// Extensions.GetOriginnAlignmentPoint | Extensions.GetDestinationAlignmentPoint.</used>
		/// </summary>
		private void VerticalAlignement()
		{
			// Nodes are visited from top to bottom by centre Y, so upper symbols are aligned
			// before the ones below them.
			Nodes.Sort(new YBoundsCenterComparer());
			List<ILink> circledLines = new List<ILink>();
			//=========================collective circled line determined===========================//
			// Gatehr all egress ilinks
			bool theFirst = false;
			foreach (INode iNode in Nodes)
			{
				List<ILink> cltvcrcldNdEgrsLnks;
				// Gather all ISymbols that will eventually orcestrate collective circled line of external symbols.  
				Dictionary<INode, ILink> iNodeAndVerticalLink = iNode.GetVerticalyFixedNodes(out cltvcrcldNdEgrsLnks);
				if (!theFirst) theFirst = (iNodeAndVerticalLink.Count > 0);
				// collect all selection-context external symbols.
				foreach (INode iSymbol in iNodeAndVerticalLink.Keys)
				{
					// set horizontal point that will alight all links to the existing symbol
					// for a correct's circled arrangement splitication.
					double horizontalPoint = iNodeAndVerticalLink[iSymbol].GetOriginnAlignmentPoint().X - iNodeAndVerticalLink[iSymbol].GetDestinationAlignmentPoint().X;
					// correct distance on x axis to be equivalent in alignment
					iSymbol.SetLayoutBounds(new System.Windows.Rect(iSymbol.GetLayoutBounds().X + horizontalPoint, iSymbol.GetLayoutBounds().Y, iSymbol.GetLayoutBounds().Width, iSymbol.GetLayoutBounds().Height));
				}
				if (cltvcrcldNdEgrsLnks.Count > 0)
				{
					circledLines.AddRange(cltvcrcldNdEgrsLnks);
				}
			}
			//=========================collective circled line gathered===========================//

			if (circledLines.Count > 0)
			{
				foreach (ILink iLnk in circledLines)
				{
					double maxDistance = Double.MinValue;
					System.Windows.Rect iLnkMinMaxRect = iLnk.GetLayoutBounds();
					// Get all symboles intersecting with end face of an external horizontal circled line.
					List<INode> nodesTobeMovedHorizontally = new List<INode>();
					foreach (INode iNode in Nodes)
					{
						if (iLnk.Origin != iNode && iLnk.Destination != iNode)
						{
							System.Windows.Rect iNodeMinMaxRect = iNode.GetLayoutBounds();
							// A node touching the right end of the link within 0.01 counts as
							// overlapping, which catches nodes placed exactly edge to edge.
							if (iNodeMinMaxRect.IntersectsWith(iLnkMinMaxRect) || Math.Abs(iLnkMinMaxRect.Right - iNodeMinMaxRect.X) < 0.01)
							{
								double localDistance = iLnkMinMaxRect.Right - iNodeMinMaxRect.X;
								maxDistance = Math.Max(maxDistance, localDistance);
							}
							// gather intersecting symbols to allow replacement on x-axis(horizontal).
							// move symbols underneath circled line on x axis to match maximum determined x value to appropriately fit arrangement
							if (maxDistance != Double.MinValue)
							{
								System.Windows.Rect iNodemMinMaxRect = iNode.GetLayoutBounds();
								if (iNodemMinMaxRect.Right > iLnkMinMaxRect.Right && iNodemMinMaxRect.Top > iLnkMinMaxRect.Top && iNodemMinMaxRect.Bottom < iLnkMinMaxRect.Bottom)
								{
									nodesTobeMovedHorizontally.Add(iNode);
								}
							}
						}
					}
					// calculate distance for horizontal axis based on x values of intersecting nodes
					maxDistance += this._fInfo.HorizontalNodeDistance;
					if (maxDistance != Double.MinValue)
					{
						foreach (INode node in nodesTobeMovedHorizontally)
						{
							System.Windows.Rect symbolBounds = node.GetLayoutBounds();
							node.SetLayoutBounds(new System.Windows.Rect(symbolBounds.X + maxDistance, symbolBounds.Y, symbolBounds.Width, symbolBounds.Height));
						}
					}
				}
			}
			///=========================collective circled diiven x and y external distribution applied===========================//
			theFirst = true;
			if (theFirst)
			{
				_nodes.Sort(new YBoundsCenterComparer());
				// Perform stay aligment in horizontal on lanes of the diagram aligning rightface
				// of the larger lane to the maximum boundary or right face of the wider lane.
				EnlargeGraph engrGraph = new EnlargeGraph(mainConnector, mcOrnttn);
				engrGraph.ArrangeYTensor(_nodes, 4);
			}



		}
		/// <summary>
		/// Moves every connecting symbol vertically between or beside the nodes it links.
		/// </summary>
		internal void CorrectSymbolNodes()
		{
			foreach (INode inode in _semilevelNodes)
			{
				ChangeYPosition(inode);
			}
		}

		private void ChangeYPosition(INode inode)
		{
			ArrayList symYs_lst = new ArrayList();
			ArrayList otrSymYs_lst = new ArrayList();
			foreach (ILink iLink in inode.InLinks)
			{
				// Linked nodes whose top is at or above this node's top count as above it; the
				// rest count as below it.
				if (inode.GetLayoutBounds().Y >= iLink.Origin.GetLayoutBounds().Y)
				{
					symYs_lst.Add(iLink.Origin.GetLayoutCenter().Y);
				}
				else
				{
					otrSymYs_lst.Add(iLink.Origin.GetLayoutCenter().Y);
				}
			}
			foreach (ILink iLink in inode.OutLinks)
			{
				if (inode.GetLayoutBounds().Y >= iLink.Destination.GetLayoutBounds().Y)
				{
					symYs_lst.Add(iLink.Destination.GetLayoutCenter().Y);
				}
				else
				{
					otrSymYs_lst.Add(iLink.Destination.GetLayoutCenter().Y);
				}
			}
			if (otrSymYs_lst.Count > 0 && symYs_lst.Count > 0)
			{
				// With neighbours on both sides, the top edge is set midway between the highest
				// centre below and the lowest centre above; for example centres at 100 above and
				// 300 below give a top of 200.
				double y_pos = (MinY(otrSymYs_lst) + MaxY(symYs_lst)) / 2;
				System.Windows.Point top = new System.Windows.Point(inode.GetLayoutBounds().X, y_pos);
				System.Windows.Rect bounds = new System.Windows.Rect(top, inode.GetLayoutBounds().Size);
				inode.SetLayoutBounds(bounds);
			}
			else if(otrSymYs_lst.Count > 0)
			{
				// With neighbours only below, the node sits half a vertical group offset above the
				// highest of them; for example centre 300 and offset 80 give a top of 260.
				double y_pos = MinY(otrSymYs_lst) - this._fInfo.VerticalGroupOffset / 2;
				System.Windows.Point top = new System.Windows.Point(inode.GetLayoutBounds().X, y_pos);
				System.Windows.Rect bounds = new System.Windows.Rect(top, inode.GetLayoutBounds().Size);
				inode.SetLayoutBounds(bounds);
			}
			else if(symYs_lst.Count > 0)
			{
				double y_pos = MaxY(symYs_lst) + this._fInfo.VerticalGroupOffset / 2;
				System.Windows.Point top = new System.Windows.Point(inode.GetLayoutBounds().X, y_pos);
				System.Windows.Rect bounds = new System.Windows.Rect(top, inode.GetLayoutBounds().Size);
				inode.SetLayoutBounds(bounds);
			}
		}

		/// <summary>
		/// The list must hold at least one boxed double; an empty list throws.
		/// </summary>
		private double MaxY(ArrayList yarr)

		{
			double val = (double)yarr[0];
			for (int index = 1; index < yarr.Count; index++)
			{
				val = Math.Max(val, (double)yarr[index]);
			}
			return val;
		}

		private double MinY(ArrayList yarr)
		{
			double val = (double)yarr[0];
			for (int index = 1; index < yarr.Count; index++)
			{
				val = Math.Min(val, (double)yarr[index]);
			}
			return val;
		}

		private void CorrectDistances(string flag)
		{
			if (Nodes.Count > 0)
			{
				// Starts from the first graph node, which need not be in Nodes, so its size still
				// counts toward the maximum.
				Double maxW = _graph.Nodes[0].GetLayoutBounds().Width;
				Double maxH = _graph.Nodes[0].GetLayoutBounds().Height;
				foreach (INode iNode in Nodes)
				{
					if (iNode.GetLayoutBounds().Width > maxW)
					{
						maxW = iNode.GetLayoutBounds().Width;
					}
					if (iNode.GetLayoutBounds().Height > maxH)
					{
						maxH = iNode.GetLayoutBounds().Height;
					}
				}
				// Offsets are only raised, never lowered, so that groups are at least one largest
				// node plus the node spacing apart.
				double distHori = this._fInfo.HorizontalNodeDistance + maxW;
				double distVert = this._fInfo.VerticalNodeDistance + maxH;
				//both or vertical or horizontal
				if (flag == "all" || flag == "horizontal")
				{
					if (this._fInfo.HorizontalGroupOffset < distHori)
					{
						this._fInfo.HorizontalGroupOffset = distHori;
					}
				}
				//both or vertical or horizontal
				if (flag == "all" || flag == "vertical")
				{
					if (this._fInfo.VerticalGroupOffset < distVert)
					{
						this._fInfo.VerticalGroupOffset = distVert;
					}
				}

			}
		}
	}
}
