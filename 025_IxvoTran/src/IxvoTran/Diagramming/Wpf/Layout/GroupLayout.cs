/*
 * Lays out a diagram in two levels: its nodes are split into groups, each group is arranged by
 * caller-supplied layout callbacks, and each group is then stood in for by one phantom node sized
 * to its bounds. Links that cross groups are merged into one phantom link per pair of phantom
 * nodes, a master layout (or a second, recursive grouping pass) places the phantoms, and every
 * group is then shifted, and optionally mirrored and rotated, to sit on its phantom. The original
 * cross-group links are finally routed along their phantom link's points, and all phantom items
 * are removed. The diagram and parameter fields are set per LayoutGroups call and read by every
 * helper, so LayoutGroups must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Media;

using Shapes = System.Windows.Shapes;

using IxvoTran.Graphs;
using IxvoTran.Layout;
using Point = System.Windows.Point;
using Graph = IxvoTran.Graphs.Graph;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Implements layout of diagram groups (collections of shapes and links).
	/// </summary>
	/// <remarks>
	/// This layout algorithm can be used independently from the GraphLayout
	/// algorithm, to layout a collection of diagram items arbitrarily partitioned
	/// into groups. <see cref="PartitionMethod">Partition methods</see> that can be
	/// used with this layout are either <b>Custom</b>, or one that generates 
	/// vertex collections with induced subgraphs (<b>BiconnectedComponents</b>, 
	/// <b>ShortestPath</b>).
	/// To use the layout algorithm programmatically, first initialize a 
	/// <see cref="LayoutParameters"/> structure, and pass it to 
	/// <see cref="DiagramView.Layout(LayoutParameters)"/> or
	/// <see cref="GroupLayout.LayoutGroups(Diagram, LayoutParameters, List&lt;DiagramNodeCollection&gt;, WaitHandle)"/>
	/// method.
	/// </remarks>
	[ThreadSafetyLevel(ThreadSafety.Unsafe)]
	internal class GroupLayout
	{
		/// <summary>
		/// Set at the start of each LayoutGroups call; the partition and placement helpers read
		/// these two fields instead of taking them as arguments.
		/// </summary>
		Diagram diagram;
		LayoutParameters p;
		/// <summary>
		/// One transform shared by LengthRotate and TransformPoint, which overwrite its center and
		/// angle on every call, so the same mirror-then-rotate math scores and applies a rotation.
		/// </summary>
		RotateTransform rtran;

		/// <summary>
		/// Initializes a new instance of the GroupLayout class.
		/// </summary>
		public GroupLayout()
		{
			rtran = new RotateTransform();
		}

		/// <summary>
		/// Performs a group layout operation.
		/// </summary>
		/// <param name="diagram">The Diagram to layout.</param>
		/// <param name="parameters">The algorithm parameters.</param>
		/// <returns>True if layout succeeded, false otherwise.</returns>
		public bool LayoutGroups(Diagram diagram, LayoutParameters parameters)
		{
			return LayoutGroups(diagram, parameters, null, null);
		}

		/// <summary>
		/// Performs a group layout operation.
		/// </summary>
		/// <param name="diagram">The Diagram to layout.</param>
		/// <param name="parameters">The algorithm parameters.</param>
		/// <param name="abortSignal">A signal that can abort the layout operation.</param>
		/// <returns>True if layout succeeded, false otherwise.</returns>
		public bool LayoutGroups(Diagram diagram, LayoutParameters parameters, WaitHandle abortSignal)
		{
			return LayoutGroups(diagram, parameters, null, abortSignal);
		}

		/// <summary>
		/// Performs a group layout operation.
		/// </summary>
		/// <param name="diagram">The Diagram to layout.</param>
		/// <param name="parameters">The algorithm parameters.</param>
		/// <param name="groups">A list with the node collections to layout. It is used only if
		/// <see cref="LayoutParameters.PartitionMethod">LayoutParameters.PartitionMethod</see> is Custom.
		/// If PartitionMethod is BiconnectedComponents or ShortestPath the contents of
		/// the list is ignored.</param>
		/// <param name="abortSignal">A signal that can abort the layout operation.</param>
		/// <returns>True if layout succeeded, false otherwise.</returns>
		public bool LayoutGroups(Diagram diagram, LayoutParameters parameters, List<DiagramNodeCollection> groups, WaitHandle abortSignal)
		{
			// Stored before partitioning because ShortestPathGroups, BiconnectedComponents and
			// PlaceGroups all read these fields.
			this.diagram = diagram;
			p = parameters;

			// Maps each node to the one group that owns it; the partition code fills it and
			// PlaceGroups uses it to find which phantom each link end belongs to.
			Dictionary<DiagramNode, DiagramItemCollection> nodeGroups = new Dictionary<DiagramNode, DiagramItemCollection>();
			List<DiagramItemCollection> allGroups = null;

			switch (p.PartitionMethod)
			{
				case PartitionMethod.BiconnectedComponents:
					allGroups = BiconnectedComponents(nodeGroups);
					break;
				
                case PartitionMethod.ShortestPath:
					allGroups = ShortestPathGroups(nodeGroups);
					break;

				// With Custom, a null list fails and an empty list succeeds without moving
				// anything.
				case PartitionMethod.Custom:
					if (groups == null) return false;
					if (groups.Count == 0) return true;

					allGroups = new List<DiagramItemCollection>();
					foreach (DiagramNodeCollection group in groups)
					{
						Dictionary<Vertex, DiagramNode> nodeMapping = new Dictionary<Vertex, DiagramNode>();
						Dictionary<Edge, DiagramLink> linkMapping   = new Dictionary<Edge, DiagramLink>();

						// Only the mappings are used from here: they give the group's nodes and
						// every diagram link whose two ends both lie in the group.
						Graph innerGraph = CreateGraph<DiagramNode>(diagram, group, nodeMapping, linkMapping);

						DiagramItemCollection parentGroup = new DiagramItemCollection();
						foreach (DiagramNode node in nodeMapping.Values)
						{
							parentGroup.Add(node);
							// If a node appears in more than one custom list, the later group
							// overwrites it here, although the earlier collection still holds it.
							nodeGroups[node] = parentGroup;
						}

						foreach (DiagramLink link in linkMapping.Values)
						{
							parentGroup.Add(link);
						}

						allGroups.Add(parentGroup);
					}
					
					break;
			}

			// Reached when PartitionMethod is none of the handled values.
			if (allGroups == null ) return false;

			// The global collection holds every node and link; PlaceGroups only reads its links,
			// to find the links that cross groups.
			DiagramItemCollection noGroup = new DiagramItemCollection();
			foreach (DiagramNode node in diagram.Nodes) noGroup.Add(node);
			foreach (DiagramLink link in diagram.Links) noGroup.Add(link);
			
			// Phase 0 runs the per-group callbacks and, if enabled, one extra grouping pass.
			int progress = PlaceGroups(noGroup, allGroups, nodeGroups, 0);
			return true;
		}

		/// <summary>
		/// Splits the whole diagram's graph: a tree is cut into pieces of about DesiredSubgraphSize
		/// vertices; any other graph is asked for Vertices.Count / DesiredSubgraphSize parts by
		/// integer division, e.g. 100 vertices and size 20 give 5 parts, and 30 vertices give 1.
		/// </summary>
		private List<DiagramItemCollection> ShortestPathGroups(Dictionary<DiagramNode, DiagramItemCollection> diagramGroups)
		{
			Dictionary<Vertex, DiagramNode> nodeMapping = new Dictionary<Vertex, DiagramNode>();
			Dictionary<Edge, DiagramLink> linkMapping   = new Dictionary<Edge, DiagramLink>();

			Graph graph = Utils.ToGraph(diagram, nodeMapping, linkMapping);
			bool isTree = graph.IsTree();

			Set<Set<Vertex>> allGroups = isTree ? 
				graph.PartitionTree(p.DesiredSubgraphSize) :
				graph.Partition(graph.Vertices.Count / p.DesiredSubgraphSize, 320, p.Tolerance);

			List<DiagramItemCollection> groups = new List<DiagramItemCollection>();
			Set<Vertex> vertices = new Set<Vertex>();

			foreach (Set<Vertex> vset in allGroups)
			{
				DiagramItemCollection group = new DiagramItemCollection();
				groups.Add(group);

				foreach (Vertex v in vset)
				{
					vertices.Add(v);

					DiagramNode node = nodeMapping[v];
					group.Add(node);
					// Records the owning group so the link pass below and PlaceGroups can look up
					// each link's ends.
					diagramGroups[node] = group;
				}
			}

			// fill gap links
			foreach (DiagramLink link in diagram.Links)
			{
				// Both lookups require every link end to have been placed in some partition.
				DiagramItemCollection origin = diagramGroups[link.Origin];
				DiagramItemCollection dest = diagramGroups[link.Destination];

				// Only links inside one group are added here; links between groups are left to
				// PlaceGroups, which bundles them into phantom links.
				if (origin == dest)
				{
					origin.Add(link);
				}
			}

			return groups;
		}

		/// <summary>
		/// Groups a non-tree diagram by its biconnected blocks: blocks of more than two vertices
		/// become groups first, the remaining small blocks are gathered by their connected pieces
		/// of the block-cutpoint graph, groups still larger than DesiredSubgraphSize * Tolerance
		/// are repartitioned, and finally links internal to a group are added. Trees fall back to
		/// ShortestPathGroups.
		/// </summary>
		private List<DiagramItemCollection> BiconnectedComponents(Dictionary<DiagramNode, DiagramItemCollection> nodeGroups)
		{
			bool emphasizeTrees = p.EmphasizeTrees;

			// Nodes already owned by some group; a cutpoint shared by several blocks is kept by
			// the first block that reaches it.
			Set<DiagramNode> nodeList = new Set<DiagramNode>();

			Dictionary<Vertex, DiagramNode> nodeMapping = new Dictionary<Vertex, DiagramNode>();
			Dictionary<Edge, DiagramLink> linkMapping   = new Dictionary<Edge, DiagramLink>();

			Graph graph = Utils.ToGraph(diagram, nodeMapping, linkMapping);
			if (graph.IsTree())
			{
				return ShortestPathGroups(nodeGroups);
			}

			BlockCutpointGraph cutGraph = new BlockCutpointGraph(graph);
			List<Graph> blocks = new List<Graph>();
			List<Vertex> smallCutpoints = new List<Vertex>();

			foreach (Vertex v in cutGraph.Vertices)
			{
				if (cutGraph.IsBnode(v))
				{
					// biconnected components represented with B-nodes
					// are the blocks we are interested in
					Graph g = cutGraph.GetBlock(v);
					// A block of exactly two vertices is a single bridging edge, so it is not
					// treated as a group of its own.
					if (g.Vertices.Count > 2)
					{
						blocks.Add(g);
						// The list holds the B-nodes of the blocks just kept, so they can be
						// removed from the block-cutpoint graph below.
						smallCutpoints.Add(v);
					}
				}
			}

			List<DiagramItemCollection> allGroups = new List<DiagramItemCollection>();

			foreach (Graph block in blocks)
			{
				DiagramItemCollection group = new DiagramItemCollection();
				allGroups.Add(group);

				foreach (Vertex copy in block.Vertices)
				{
					Vertex original = block.vertexCopyToOrigMap[copy];
					DiagramNode node = nodeMapping[original];

					if (!nodeList.Contains(node))
					{
						group.Add(node);
						nodeGroups[node] = group;
						nodeList.Add(node);
					}
				}
			}
			// Remove vertices in the block cut tree that correspond to the large blocks.
			// The remaining vertices form the smaller blocks
			foreach (Vertex smallNode in smallCutpoints)
			{
				// With the kept blocks gone, the block-cutpoint graph falls apart into pieces made
				// of small blocks and cutpoints, which the connected-components call below
				// returns.
				cutGraph.RemoveVertex(smallNode);
			}

			// there also might be nodes that form
			// junctions of trees, but these are
			// discovered later as connected components

			Graph[] nodeGroupings = cutGraph.GetConnectedComponents();

			foreach (Graph g in nodeGroupings)
			{
				DiagramItemCollection group = new DiagramItemCollection();

				foreach (Vertex copy in g.Vertices)
				{
					// Only B-nodes carry a block; C-nodes are skipped because their diagram nodes
					// also appear inside the neighbouring blocks.
					if (!cutGraph.IsCnode(copy))
					{
						Graph block = cutGraph.GetBlock(copy);

						foreach (Vertex origV in block.Vertices)
						{
							// remove duplicates
							Vertex original = block.vertexCopyToOrigMap[origV];
							DiagramNode n = nodeMapping[original];

							// allow nodes that lie on tree branches to spread over
							// several small groups -- good for graphs where
							// small complicated groups are connected with long trees.
							if (nodeList.Contains(n))
							{
								// An owned node stays where it is unless EmphasizeTrees is on,
								// this piece has at least 4 vertices and the node belongs to
								// another group; then it is moved here. For example, with
								// EmphasizeTrees off a cutpoint already taken by a large block is
								// never pulled into a small group.
								if (!emphasizeTrees || g.Vertices.Count < 4 || nodeGroups[n] == group)
								{
									continue;
								}

								nodeGroups[n].Remove(n);
							}

							group.Add(n);
							nodeGroups[n] = group;
							nodeList.Add(n);
						}
					}
				}

				// A piece whose vertices were all owned already yields an empty group, which is
				// dropped.
				if (group.Count > 0) allGroups.Add(group);
			}

			// some blocks may still be too large
			Set<DiagramItemCollection> graphsToPartition = new Set<DiagramItemCollection>();
			
			foreach (DiagramItemCollection g in allGroups)
			{
				// Counts are node counts here, since links are added only at the end; e.g. size 20
				// and tolerance 1.5 split any group of more than 30 nodes.
				if (g.Count > p.DesiredSubgraphSize * p.Tolerance)
				{
					graphsToPartition.Add(g);
				}
			}

			// partition selected, replace with partitions
			foreach (DiagramItemCollection group in graphsToPartition)
			{
				Dictionary<Vertex, DiagramNode> groupNodes =
					new Dictionary<Vertex, DiagramNode>();
				Dictionary<Edge, DiagramLink> groupEdges =
					new Dictionary<Edge, DiagramLink>();

				// The generic CreateGraph casts every item to DiagramNode, which holds here
				// because groups contain only nodes until the gap-link pass below.
				Graph innerGraph = CreateGraph<DiagramItem>(diagram, group, groupNodes, groupEdges);
				bool isInnerTree = innerGraph.IsTree();

				// For a non-tree group the part count is group.Count / DesiredSubgraphSize and the
				// second argument is group.Count / 4, e.g. 60 nodes with size 20 give 3 parts and
				// 15.
				Set<Set<Vertex>> innerGroups = isInnerTree ? 
					innerGraph.PartitionTree(p.DesiredSubgraphSize) :
					innerGraph.Partition(
					group.Count / p.DesiredSubgraphSize,
					group.Count / 4,
					p.Tolerance);

				// The oversized group is replaced by its parts, and each node's owner is updated
				// to the new part.
				bool removed = allGroups.Remove(group);  // should equal to true
				foreach (Set<Vertex> partition in innerGroups)
				{
					DiagramItemCollection newPart = new DiagramItemCollection();
					allGroups.Add(newPart);

					foreach (Vertex v in partition)
					{
						DiagramNode n = groupNodes[v];
						newPart.Add(n);
						nodeGroups[n] = newPart;
					}
				}
			}

			// fill gap links
			foreach (DiagramLink link in diagram.Links)
			{
				DiagramItemCollection origin = nodeGroups[link.Origin];
				DiagramItemCollection dest   = nodeGroups[link.Destination];

				if (origin == dest)
				{
					origin.Add(link);
				}
			}

			return allGroups;
		}

		/// <summary>
		/// Groups the phantom layer for the second placement pass: each node with exactly one link
		/// is joined to the group of the node at its other end, seeding a new group with that
		/// neighbour when none holds it, and every node left unjoined becomes a group of its own.
		/// The mapping passed in is filled for every node that is grouped.
		/// </summary>
		private List<DiagramItemCollection> SetGroups(DiagramItemCollection diagramItem, Dictionary<DiagramNode, DiagramItemCollection> allGroups)
		{
			List<DiagramItemCollection> newGroups = new List<DiagramItemCollection>();
			Set<DiagramItem> joinedGroups = new Set<DiagramItem>();

			foreach (DiagramItem dg in diagramItem)
			{
				DiagramNode node = dg as DiagramNode;
				if (node != null)
				{
					// The joinedGroups check keeps a leaf that was already pulled in as another
					// leaf's neighbour from being joined a second time.
					if (node.InLinks.Count + node.OutLinks.Count == 1 && !joinedGroups.Contains(node))
					{
						DiagramLink link = null;
						DiagramNode toNode = null;

						if (node.InLinks.Count > 0)
						{
							link = node.InLinks[0];
							toNode = link.Origin as DiagramNode;
						}
						else
						{
							link = node.OutLinks[0];
							toNode = link.Destination as DiagramNode;
						}

						DiagramItemCollection lastJoinedGroup = null;

						// scan for graphs containing toNode
						foreach (DiagramItemCollection graphGroup in newGroups)
						{
							// Only groups built in this call are searched; a neighbour not found
							// starts a new group.
							if (graphGroup.Contains(toNode))
							{
								lastJoinedGroup = graphGroup;
								break;
							}
						}

						if (lastJoinedGroup == null)
						{
							lastJoinedGroup = new DiagramItemCollection();
							lastJoinedGroup.Add(toNode);
							joinedGroups.Add(toNode);
							newGroups.Add(lastJoinedGroup);
							allGroups[toNode] = lastJoinedGroup;
						}

						lastJoinedGroup.Add(link);
						lastJoinedGroup.Add(node);

						joinedGroups.Add(link);
						joinedGroups.Add(node);

						allGroups[node] = lastJoinedGroup;
					}
				}
			}

			// The second pass gives every node not yet joined its own single-node group.
			foreach (DiagramItem dg in diagramItem)
			{
				DiagramNode node = dg as DiagramNode;
				if (node != null)
				{
					if (!joinedGroups.Contains(node))
					{
						DiagramItemCollection newNodeGroup = new DiagramItemCollection();
						newNodeGroup.Add(node);
						newGroups.Add(newNodeGroup);
						allGroups[node] = newNodeGroup;
					}
				}
			}

			// Nodes are ordered ahead of links in each group.
			SortGroupsByTypes comparer = new SortGroupsByTypes();
			foreach (DiagramItemCollection group in newGroups)
			{
				group.Sort(comparer);
			}

			return newGroups;
		}

		/// <summary>
		/// Builds a graph with one vertex per item and one edge, of weight 1, for every diagram
		/// link whose origin and destination are both among the items; links elsewhere are ignored.
		/// Each item must be a DiagramNode or the cast throws.
		/// </summary>
		private static Graph CreateGraph<J>(Diagram diagram, List<J> items,
			Dictionary<Vertex, DiagramNode> nodeMapping,
			Dictionary<Edge, DiagramLink> linkMapping) where J : DiagramItem
		{
			Graph graph = new Graph();

			Dictionary<DiagramNode, Vertex> nodeInverseMapping = new Dictionary<DiagramNode, Vertex>();
			foreach (J item in items)
			{
				DiagramNode node = (DiagramNode)(DiagramItem)item;

				Vertex v = new Vertex();
				graph.Vertices.Add(v);
				nodeMapping[v] = node;
				nodeInverseMapping[node] = v;
			}

			foreach (DiagramLink link in diagram.Links)
			{
				if (nodeInverseMapping.ContainsKey(link.Origin))
				{
					if (nodeInverseMapping.ContainsKey(link.Destination))
					{
						Vertex origin = nodeInverseMapping[link.Origin];
						Vertex dest   = nodeInverseMapping[link.Destination];

						Edge graphEdge = graph.AddEdge(origin, dest);
						linkMapping[graphEdge] = link;
						graphEdge.Weight = 1;
					}
				}
			}

			return graph;
		}

		/// <summary>
		/// Like the generic overload, but edges come only from links contained in the collection,
		/// and non-node items are skipped instead of cast.
		/// </summary>
		private static Graph CreateGraph(DiagramItemCollection items,
			Dictionary<Vertex, DiagramNode> nodeMapping,
			Dictionary<Edge, DiagramLink> linkMapping)
		{
			Graph graph = new Graph();

			Dictionary<DiagramNode, Vertex> nodeInverseMapping = new Dictionary<DiagramNode, Vertex>();
			foreach (DiagramItem item in items)
			{
				DiagramNode node = item as DiagramNode;
				if (node == null) continue;

				Vertex v = new Vertex();
				graph.Vertices.Add(v);
				nodeMapping[v] = node;
				nodeInverseMapping[node] = v;
			}

			foreach (DiagramItem item in items)
			{
				DiagramLink link = item as DiagramLink;
				if (link == null) continue;

				if (nodeInverseMapping.ContainsKey(link.Origin))
				{
					if (nodeInverseMapping.ContainsKey(link.Destination))
					{
						Vertex origin = nodeInverseMapping[link.Origin];
						Vertex dest = nodeInverseMapping[link.Destination];

						Edge graphEdge = graph.AddEdge(origin, dest);
						linkMapping[graphEdge] = link;
						graphEdge.Weight = 1;
					}
				}
			}

			return graph;
		}

		/// <summary>
		/// Runs one placement level and returns the number of original links routed along phantom
		/// links. Phase 0 tries the custom, subtree and subgraph callbacks on each group and may
		/// recurse once with phase 1, which tries only the midtree callback and always ends in the
		/// master layout. Every phantom item created here is removed before returning.
		/// </summary>
		private int PlaceGroups(DiagramItemCollection globalGroup, List<DiagramItemCollection> allGroups, Dictionary<DiagramNode, DiagramItemCollection> nodeGroupMapping, int phase)
		{
			Dictionary<DiagramItemCollection, DiagramNode> phantoms = new Dictionary<DiagramItemCollection, DiagramNode>();
			DiagramItemCollection phantomNodes = new DiagramItemCollection();
			DiagramLinkCollection phantomLinks = new DiagramLinkCollection();

			foreach (DiagramItemCollection group in allGroups)
			{
				// Empty groups get no phantom; the later loops test Count > 0 for the same reason,
				// since phantoms has no entry for them.
				if (group.Count == 0) continue;

				if (phase == 0)
				{
					// The callbacks are tried in order and the first that returns true ends the
					// chain; if all decline, the group keeps its current arrangement.
					if (CustomLayoutGroup(group)) { }
					else if (CallSubtreeLayout(group)) { }
					else if (CallSubgraphLayout(group)) { }
				}
				else if (phase == 1)
				{
					if (CallMidtreeLayout(group)) { }
				}

				foreach (DiagramItem item in group)
				{
					item.BeginUpdate();
					if (item is DiagramLink) ((DiagramLink)item).IsModified = true;
				}

				// With rotation on, the phantom is squared so that turning the group later does
				// not change the space the master layout reserved for it.
				DiagramNode phantom = diagram.AddPhantom(GetBoundingRect(group, p.RotateSubgraphs));
				phantoms[group] = phantom;
				phantomNodes.Add(phantom);
			}
			
			Dictionary<DiagramLink, List<DiagramLink>> joinedLinks = new Dictionary<DiagramLink, List<DiagramLink>>();
			Set<DiagramLink> flipFlags = new Set<DiagramLink>();

			// remap original links to phantom nodes
			foreach (DiagramItem globalItem in globalGroup)
			{
				DiagramLink globalLink = globalItem as DiagramLink;
				if (globalLink == null) continue;

				// Every link end must be owned by a group that received a phantom.
				DiagramItemCollection originGroup = nodeGroupMapping[globalLink.Origin];
				DiagramItemCollection destGroup = nodeGroupMapping[globalLink.Destination];

				DiagramNode phantomOrigin = phantoms[originGroup];
				DiagramNode phantomDest = phantoms[destGroup];

				if (originGroup == destGroup)
				{
					// internal group link, do nothing
					continue;
				}
				else
				{
					// find parallel edges
					DiagramLinkCollection parallelLinks = FindJoinedPhantomLink(phantomOrigin, phantomDest);
					DiagramLink concatLink;

					if (parallelLinks.Count == 0)
					{
						concatLink = diagram.AddPhantomLink(phantomOrigin, phantomDest);
						phantomNodes.Add(concatLink);
						phantomLinks.Add(concatLink);
						joinedLinks[concatLink] = new List<DiagramLink>();
					}
					else
					{
						concatLink = parallelLinks[0];
					}
					
					joinedLinks[concatLink].Add(globalLink);
					
					// When the shared phantom link runs opposite to this original link, the link
					// is marked so its route is reversed and its order in the bundle is adjusted.
					if (concatLink.Origin == phantomDest)
					{
						flipFlags.Add(globalLink);
					}
				}
			}

			foreach (DiagramLink concatLink in joinedLinks.Keys)
			{
				List<DiagramLink> group = joinedLinks[concatLink];

				bool processToSource = true;
				bool processToDest = true;
				
				// Checks whether all bundled links share one origin node or one destination node.
				// For example, three links leaving node X for different nodes of another group
				// make the phantom link start at X's center instead of the phantom's.
				for(int i=0; i<group.Count-1; i++)
				{
					if (group[i].Origin != group[i + 1].Origin) processToSource = false;
					if (group[i].Destination != group[i + 1].Destination) processToDest = false;
					if (!processToSource && !processToDest) break;
				}

				if (processToSource)
				{
					concatLink.Points.First = group[0].Origin.Center;
					concatLink.IsModified   = true;
				}

				if (processToDest)
				{
					concatLink.Points.Last = group[0].Destination.Center;
					concatLink.IsModified  = true;
				}

				if (concatLink.IsModified) concatLink.EndUpdate();
			}

			// The extra pass groups the phantom layer itself and places those groups with phase 1;
			// the phantom links passed as the global collection provide that level's cross-group
			// links.
			if (phase == 0 && this.p.UseAdditionalPartitioning)
			{
				List<DiagramItemCollection> addGroups = null;
				Dictionary<DiagramNode, DiagramItemCollection> groupMapping = new
					Dictionary<DiagramNode, DiagramItemCollection>();

				addGroups = this.SetGroups(phantomNodes, groupMapping);
				int wga = PlaceGroups(phantomNodes, addGroups, groupMapping, 1);
			}
			else
			{
				// "push" each node and link to proper position
				bool masterResult = CallMasterLayout(phantomNodes);
			}

			foreach (DiagramItem dg in phantomNodes)
			{
				dg.BeginUpdate();

				if (dg is DiagramLink)
				{
					((DiagramLink)dg).IsModified = true;
				}
			}

			// Runs after the phantoms have been placed, so each group can be moved onto its
			// phantom's new center.
			foreach (DiagramItemCollection group in allGroups)
			{
				if (group.Count > 0)
				{
					CorrectGroup(group, phantoms[group]);
				}
			}

			// For each group, tries mirrored and unmirrored turns of 0 to 350 degrees in 10-degree
			// steps, 72 candidates, and keeps the one with the least total length of the group's
			// cross-group links; on ties the earlier candidate wins because the test is strict.
			if (this.p.RotateSubgraphs)
			{
				foreach (DiagramItemCollection group in allGroups)
				{
					if (group.Count > 0)
					{
						DiagramNode fantom = phantoms[group];
						Point center = fantom.Center;

						List<DiagramLink> masters = new List<DiagramLink>();
						foreach (DiagramLink link in ConnectedLinks(fantom))
						{
							// Gathers the original links bundled into every phantom link at this
							// phantom, i.e. all links joining the group to other groups.
							masters.AddRange(joinedLinks[link]);
						}

						double bestValue = double.MaxValue;
						double bestAngle = 0;
						bool bestInvert = false;

						for (int i = 0; i < 36; i++)
						{
							double angle = LengthRotate(group, masters, center, false, i * 10);

							if (bestValue > angle)
							{
								bestValue = angle;
								bestAngle = i * 10;
								bestInvert = false;
							}

							double angle2 = LengthRotate(group, masters, center, true, i * 10);

							if (bestValue > angle2)
							{
								bestValue = angle2;
								bestAngle = i * 10;
								bestInvert = true;
							}
						}

						RotateGroup(group, center, bestInvert, bestAngle);
					}
				}
			}

			foreach (DiagramItemCollection group in allGroups)
			{
				foreach (DiagramItem dg in group)
				{
					dg.EndUpdate();
				}
			}

			// route the original links along their joined phantom links
			int rwc = 0;
			foreach (DiagramLink phantomLink in phantomLinks)
			{
				List<DiagramLink> links = joinedLinks[phantomLink];
				foreach (DiagramLink link in links)
				{
					link.BeginUpdate();
					link.IsModified = true;
				}

				List<DiagramLink> sortedLinks = new List<DiagramLink>(links);
				if (sortedLinks.Count > 1)
				{
					sortedLinks.Sort(new JoinedLinkComparer(flipFlags, phantomLink));
				}

				// Links in a bundle are spread 5 pixels apart around the phantom route; e.g. 3
				// links get offsets -s, 0 and s where s is the spacing.
				double spacing = 5 * this.p.UnitsPerPixel;
				double offset = -spacing * (sortedLinks.Count - 1) / 2;

				foreach (DiagramLink link in sortedLinks)
				{
					List<Point> route = new List<Point>(phantomLink.Points);
					bool flipped = flipFlags.Contains(link);

					double angle = 0;
					double radius = 0;

					// Pulls the first point toward the second by 10 pixels but never below a third
					// of the segment; e.g. with one unit per pixel a 60-unit segment becomes 50
					// and a 12-unit one becomes 4.
					Geometry2D.Convert.CartesianToPolar(route[1], route[0], ref angle, ref radius);
					radius = Math.Max(radius / 3, radius - 10 * this.p.UnitsPerPixel);
					route[0] = Geometry2D.Convert.PolarToCartesian(route[1], angle, radius);

					Geometry2D.Convert.CartesianToPolar(route[route.Count - 2], route[route.Count - 1], ref angle, ref radius);
					radius = Math.Max(radius / 3, radius - 10 * this.p.UnitsPerPixel);
					route[route.Count - 1] = Geometry2D.Convert.PolarToCartesian(route[route.Count - 2], angle, radius);

					// The offset direction is perpendicular to the last segment of the route.
					double normal = angle - 90;

					link.BeginUpdate();
					link.IsModified = true;

					// A virtual link takes the route as its whole point list; any other link keeps
					// its own end points and gets offset copies of the route inserted between
					// them, each inserted at index 1 when flipped so the copies end up in reverse
					// order.
					if (link.IsVirtual)
					{
						link.Points.Clear();
						link.Points.AddRange(route);
						if (flipped)
						{
							link.Points.Reverse();
						}
					}
					else
					{
						link.Points.RemoveRange(1, link.Points.Count - 2);
						for (int i = 0; i < route.Count; i++)
						{
							Point point = Geometry2D.Convert.PolarToCartesian(route[i], normal, offset);
							if (flipped)
							{
								link.Points.Insert(1, point);
							}
							else
							{
								link.Points.Insert(i + 1, point);
							}
						}
					}

					link.EndUpdate();
					rwc++;
					offset += spacing;
				}
			}

			// Removes every phantom node and link added at this level, leaving only the original
			// items in the diagram.
			foreach (DiagramItem addedItem in phantomNodes)
			{
				DiagramNode phantom = addedItem as DiagramNode;
				if (phantom != null)
				{
					this.diagram.RemovePhantom(phantom);
					continue;
				}
				DiagramLink phantomLink = addedItem as DiagramLink;
				if (phantomLink != null)
				{
					this.diagram.RemovePhantomLink(phantomLink);
				}
			}

			return rwc;
		}

		/// <summary>
		/// Returns incoming links followed by outgoing links.
		/// </summary>
		private DiagramLinkCollection ConnectedLinks(DiagramNode node)
		{
			DiagramLinkCollection links = new DiagramLinkCollection();
			links.AddRange(node.InLinks);
			links.AddRange(node.OutLinks);
			
			return links;
		}
		
		/// <summary>
		/// Returns true if subtree layout function returns true, false otherwise.
		/// </summary>
		/// <returns>True if action successfully completed, otherwise false.</returns>
		private bool CallSubtreeLayout(DiagramItemCollection group)
		{
			DiagramNodeCollection nodeCollection = new DiagramNodeCollection();
			foreach (DiagramItem dg in group)
			{
				DiagramNode node = dg as DiagramNode;
				if (dg is DiagramNode)
				{
					nodeCollection.Add(node);
				}
			}

			Dictionary<Vertex, DiagramNode> nodeMapping = new Dictionary<Vertex, DiagramNode>();
			Dictionary<Edge, DiagramLink> linkMapping   = new Dictionary<Edge, DiagramLink>();

			Graph subGraph = CreateGraph<DiagramNode>(diagram, nodeCollection, nodeMapping, linkMapping);
			if (!subGraph.IsTree()) return false;

			if (p.SubtreeLayout == null) return false;
			return p.SubtreeLayout(diagram, group);
		}

		/// <summary>
		/// Returns true if midtree layout function returns true, false otherwise.
		/// </summary>
		private bool CallMidtreeLayout(DiagramItemCollection group)
		{
			Dictionary<Vertex, DiagramNode> nodeMapping = new Dictionary<Vertex, DiagramNode>();
			Dictionary<Edge, DiagramLink> linkMapping   = new Dictionary<Edge, DiagramLink>();

			Graph graph = CreateGraph(group, nodeMapping, linkMapping);
			if (!graph.IsTree()) return false;

			if (p.MidtreeLayout == null) return false;
			return p.MidtreeLayout(diagram, group);
		}

		/// <summary>
		/// Returns true if subgraph layout function returns true, false otherwise.
		/// </summary>
		private bool CallSubgraphLayout(DiagramItemCollection group)
		{
			if (p.SubgraphLayout == null) return false;
			return p.SubgraphLayout(diagram, group);
		}

		/// <summary>
		/// Returns true if custom layout function returns true, false otherwise.
		/// </summary>
		private bool CustomLayoutGroup(DiagramItemCollection group)
		{
			if (p.CustomLayout == null) return false;
			return p.CustomLayout(diagram, group);
		}
		/// <summary>
		/// Returns true if master layout function returns true, false otherwise.
		/// </summary>
		private bool CallMasterLayout(DiagramItemCollection group)
		{
			if (p.MasterLayout == null) return false;
			return p.MasterLayout(diagram, group);
		}

		/// <summary>
		/// Shifts every node and every link point by the offset from the group's unsquared bounds
		/// center to the master node's center; squaring inflates both sides equally, so that center
		/// also matches the phantom's.
		/// </summary>
		private void CorrectGroup(DiagramItemCollection group, DiagramNode masterNode)
		{
			Rect oldBounds = GetBoundingRect(group, false);
			Point oldCenter = GetCenter(oldBounds);

			Point masterCenter = masterNode.Center;
			double dx = masterCenter.X - oldCenter.X;
			double dy = masterCenter.Y - oldCenter.Y;

			foreach (DiagramItem item in group)
			{
				DiagramNode node = item as DiagramNode;
				if (node != null)
				{
					Rect newBounds = node.Bounds;
					newBounds.X += dx;
					newBounds.Y += dy;

					node.Bounds = newBounds;
				}
				else
				{
					DiagramLink link = item as DiagramLink;
					if ( link != null )
					{
						for (int i = 0; i < link.Points.Count; i++)
						{
							Point p = link.Points[i];
							p.X += dx;
							p.Y += dy;
							link.Points[i] = p;
						}
					}
				}
			}
		}

		private Point GetCenter(Rect r)
		{
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>
		/// Seeds the rectangle with the first item's bounds, whatever its kind, then unions in the
		/// bounds of every node; an empty group gives an empty Rect. Squaring grows the shorter
		/// side equally on both ends, e.g. 100 by 40 becomes 100 by 100.
		/// </summary>
		private Rect GetBoundingRect(DiagramItemCollection group, bool toSquare)
		{
			if (group.Count == 0)
			{
				return new Rect();
			}

			Rect bounds = group[0].GetBounds();
			foreach (DiagramItem dg in group)
			{
				if (dg is DiagramNode)
				{
					bounds.Union(dg.GetBounds());
				}
			}

			if (toSquare)
			{
				if (bounds.Width > bounds.Height)
				{
					bounds.Inflate(0, (bounds.Width - bounds.Height) / 2);
				}
				else
				{
					bounds.Inflate((bounds.Height - bounds.Width) / 2, 0);
				}
			}

			return bounds;
		}

		/// <summary>
		/// Collects existing links between the two nodes in either direction; PlaceGroups uses the
		/// first one as the shared phantom link.
		/// </summary>
		private DiagramLinkCollection FindJoinedPhantomLink(DiagramNode origin, DiagramNode destination)
		{
			DiagramLinkCollection joinedLinks = new DiagramLinkCollection();

			foreach (DiagramLink link in origin.OutLinks)
			{
				if (link.Destination == destination)
				{
					joinedLinks.Add(link);
				}
			}

			foreach (DiagramLink link in origin.InLinks)
			{
				if (link.Origin == destination)
				{
					joinedLinks.Add(link);
				}
			}

			return joinedLinks;
		}

		/// <summary>
		/// Scores a candidate turn: the end of each link that lies in the group is mirrored across
		/// the vertical line through the center if invert is set, then rotated by angle degrees
		/// about the center, and the distances to the unmoved other ends are summed. If a link's
		/// origin is not in the group, its destination is treated as the end that moves.
		/// </summary>
		private double LengthRotate(DiagramItemCollection destItems, List<DiagramLink> links, Point center, bool invert, double angle)
		{
			Set<DiagramNode> destNodes = new Set<DiagramNode>();

			foreach (DiagramItem dg in destItems)
			{
				if (dg is DiagramNode)
				{
					destNodes.Add(dg as DiagramNode);
				}
			}

			double sum = 0;
			foreach (DiagramLink link in links)
			{
				bool ds = destNodes.Contains(link.Origin);
				Point p1 = ds ? link.Origin.Center : link.Destination.Center;
				Point p2 = ds ? link.Destination.Center : link.Origin.Center;

				if (invert)
				{
					double dx = p1.X - center.X;
					p1.X = center.X - dx;
				}

				rtran.CenterX = center.X;
				rtran.CenterY = center.Y;
				rtran.Angle = angle;
				p1 = rtran.Transform(p1);

				sum += Utilities.Distance(p1, p2);
			}

			return sum;
		}

		/// <summary>
		/// Applies the chosen turn: node centers move while sizes stay, and every link point is
		/// transformed the same way.
		/// </summary>
		private void RotateGroup(DiagramItemCollection dest, Point center, bool invert, double angle)
		{
			foreach (DiagramItem dg in dest)
			{
				if (dg is DiagramNode)
				{
					DiagramNode node = dg as DiagramNode;
					Point newCenter = TransformPoint(node.Center, center, invert, angle);
					
					Rect bounds = node.Bounds;
					bounds.X = newCenter.X - bounds.Width / 2;
					bounds.Y = newCenter.Y - bounds.Height / 2;

					node.Bounds = bounds;
				}
				else if (dg is DiagramLink)
				{
					DiagramLink link = dg as DiagramLink;
					for (int i = 0; i < link.Points.Count; i++)
					{
						link.Points[i] = TransformPoint(link.Points[i], center, invert, angle);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors before rotating, in the same order as LengthRotate, so the applied placement
		/// matches the scored one.
		/// </summary>
		private Point TransformPoint(Point p, Point center, bool invert, double angle)
		{
			if (invert)
			{
				double dx = p.X - center.X;
				p.X = center.X - dx;
			}
			rtran.CenterX = center.X;
			rtran.CenterY = center.Y;
			rtran.Angle = angle;
			return rtran.Transform(p);
		}

		/// <summary>
		/// Compares items only by kind, nodes as 0 and everything else as 1, so sorting puts nodes
		/// ahead of links.
		/// </summary>
		class SortGroupsByTypes: IComparer, IComparer<DiagramItem>
		{
			public SortGroupsByTypes()
			{
			}

			public int Compare(object x, object y)
			{
				int n1 = x is DiagramNode ? 0 : 1;
				int n2 = y is DiagramNode ? 0 : 1;

				return n1.CompareTo(n2);
			}

			public int Compare(DiagramItem x, DiagramItem y)
			{
				int n1 = x is DiagramNode ? 0 : 1;
				int n2 = y is DiagramNode ? 0 : 1;

				return n1.CompareTo(n2);
			}
		}
	}
}
