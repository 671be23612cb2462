/*
 * Splits a graph of layout nodes and links into partitions, lays out each partition through
 * delegates taken from the options, and then arranges the partitions as wholes. The entry points
 * choose a split (link density, biconnected blocks, size-based parts or caller groups) and record
 * which collection each node went to; that collection also receives the links that stay inside it.
 * DoSubgraphLayout, or its async twin, then adds one temporary block per partition and one
 * temporary link per joined pair of blocks, and lays out that master graph. It moves and
 * optionally rotates each partition onto its block, reroutes the crossing links, and deletes the
 * temporary items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using IxvoTran.Geometry;
using IxvoTran.Graphs;
using PointF = System.Drawing.PointF;
using IxvoTran.Layout;

[Access(LayoutMode.Default)]
internal class PartitionLayoutEngine
{
	/// <summary>
	/// Graph of the current call. Each LayoutPartitions overload sets it before any helper runs,
	/// and the temporary blocks and links are created in it and removed from it.
	/// </summary>
	private IGraph diag;

	/// <summary>
	/// Options of the current call. They supply the partitioning method, the sizes and tolerance,
	/// and the delegates that place the nodes.
	/// </summary>
	private PartitionLayoutOptions settings;

	public PartitionLayoutEngine()
	{
	}

	/// <summary>
	/// Forwards with no caller-given groups, so with PartitionMethod.Custom the call returns false.
	/// </summary>
	public bool LayoutPartitions(IGraph diag, PartitionLayoutOptions settings)
	{
		return LayoutPartitions(diag, settings, null, null);
	}

	public bool LayoutPartitions(IGraph diag, PartitionLayoutOptions settings, ProgressCallback progressInterface)
	{
		return LayoutPartitions(diag, settings, null, progressInterface);
	}

	/// <summary>
	/// Returns false when Custom is chosen with null groups, or when the method is none of the four
	/// handled. Otherwise it returns true, including for Custom with an empty group list, where
	/// nothing is laid out. shapeMap records the collection each node ended in; DoSubgraphLayout
	/// uses it to tell inner links from crossing links.
	/// </summary>
	public bool LayoutPartitions(IGraph diag, PartitionLayoutOptions settings, List<LayoutNodeCollection> shapes, ProgressCallback progressInterface)
	{
		this.diag = diag;
		this.settings = settings;
		Dictionary<ILayoutNode, LayoutItemCollection> shapeMap = new Dictionary<ILayoutNode, LayoutItemCollection>();
		List<LayoutItemCollection> subgraphs = null;
		switch (settings.PartitionMethod)
		{
		case PartitionMethod.LinkDensity:
			subgraphs = PartitionByLinkDensity(shapeMap);
			break;
		case PartitionMethod.BiconnectedComponents:
			subgraphs = PartitionByBiconnectedComponents(shapeMap);
			break;
		case PartitionMethod.ShortestPath:
			subgraphs = PartitionByShortestPath(shapeMap);
			break;
		case PartitionMethod.Custom:
		{
			// For Custom, null groups leave nothing to partition by, so the call fails, while an
			// empty list succeeds without touching the graph.
			if (shapes == null)
			{
				return false;
			}
			if (shapes.Count == 0)
			{
				return true;
			}
			subgraphs = new List<LayoutItemCollection>();
			foreach (LayoutNodeCollection shape in shapes)
			{
				// Each caller group becomes one partition. It holds the group's nodes plus every
				// graph link whose two ends both lie in the group. A node listed in two groups
				// stays mapped to the later group.
				Dictionary<Vertex, ILayoutNode> vertexMap = new Dictionary<Vertex, ILayoutNode>();
				Dictionary<Edge, ILayoutLink> edgeMap = new Dictionary<Edge, ILayoutLink>();
				ConvertToGraph(diag, shape, vertexMap, edgeMap);
				LayoutItemCollection subdiagram = new LayoutItemCollection();
				foreach (ILayoutNode value in vertexMap.Values)
				{
					subdiagram.AddItem(value);
					shapeMap[value] = subdiagram;
				}
				foreach (ILayoutLink value2 in edgeMap.Values)
				{
					subdiagram.AddItem(value2);
				}
				subgraphs.Add(subdiagram);
			}
			break;
		}
		}
		if (subgraphs == null)
		{
			return false;
		}
		// The whole graph's nodes and links are handed on, but DoSubgraphLayout reads only the
		// links from it, to find those that cross partitions.
		LayoutItemCollection subdiagram2 = new LayoutItemCollection();
		subdiagram2.AddItems(diag.Nodes);
		subdiagram2.AddItems(diag.Links);
		// Mode 0 selects the full per-partition layout path. The count of rerouted links it
		// returns is not needed here.
		DoSubgraphLayout(subdiagram2, subgraphs, shapeMap, 0);
		return true;
	}

	public async Task<bool> LayoutPartitionsAsync(IGraph diag, PartitionLayoutOptions settings, ProgressCallback progressInterface)
	{
		return await LayoutPartitionsAsync(diag, settings, null, progressInterface);
	}

	/// <summary>
	/// Partitions exactly as LayoutPartitions does, then awaits DoSubgraphLayoutAsync so that
	/// per-partition layouts can come from the asynchronous delegate. False is returned only in the
	/// same early cases as the synchronous version.
	/// </summary>
	public async Task<bool> LayoutPartitionsAsync(IGraph diag, PartitionLayoutOptions settings, List<LayoutNodeCollection> shapes, ProgressCallback progressInterface)
	{
		this.diag = diag;
		this.settings = settings;
		Dictionary<ILayoutNode, LayoutItemCollection> shapeMap = new Dictionary<ILayoutNode, LayoutItemCollection>();
		List<LayoutItemCollection> subgraphs = null;
		switch (settings.PartitionMethod)
		{
		case PartitionMethod.LinkDensity:
			subgraphs = PartitionByLinkDensity(shapeMap);
			break;
		case PartitionMethod.BiconnectedComponents:
			subgraphs = PartitionByBiconnectedComponents(shapeMap);
			break;
		case PartitionMethod.ShortestPath:
			subgraphs = PartitionByShortestPath(shapeMap);
			break;
		case PartitionMethod.Custom:
		{
			if (shapes == null)
			{
				return false;
			}
			if (shapes.Count == 0)
			{
				return true;
			}
			subgraphs = new List<LayoutItemCollection>();
			foreach (LayoutNodeCollection shape in shapes)
			{
				Dictionary<Vertex, ILayoutNode> vertexMap = new Dictionary<Vertex, ILayoutNode>();
				Dictionary<Edge, ILayoutLink> edgeMap = new Dictionary<Edge, ILayoutLink>();
				ConvertToGraph(diag, shape, vertexMap, edgeMap);
				LayoutItemCollection subdiagram = new LayoutItemCollection();
				foreach (ILayoutNode value in vertexMap.Values)
				{
					subdiagram.AddItem(value);
					shapeMap[value] = subdiagram;
				}
				foreach (ILayoutLink value2 in edgeMap.Values)
				{
					subdiagram.AddItem(value2);
				}
				subgraphs.Add(subdiagram);
			}
			break;
		}
		}
		if (subgraphs == null)
		{
			return false;
		}
		LayoutItemCollection subdiagram2 = new LayoutItemCollection();
		foreach (ILayoutItem node in diag.Nodes)
		{
			subdiagram2.AddItem(node);
		}
		foreach (ILayoutItem link in diag.Links)
		{
			subdiagram2.AddItem(link);
		}
		return await DoSubgraphLayoutAsync(subdiagram2, subgraphs, shapeMap, 0);
	}

	/// <summary>
	/// Splits by size. A tree goes to PartitionTree at the desired size. Any other graph goes to
	/// Partition with vertex count divided by DesiredSubgraphSize parts, in integer division, so 50
	/// vertices and size 12 give 4; 320 and Tolerance are passed through as given. Each vertex's
	/// node is added to its part's collection and to vertexToSubdiagram.
	/// </summary>
	private List<LayoutItemCollection> PartitionByShortestPath(Dictionary<ILayoutNode, LayoutItemCollection> vertexToSubdiagram)
	{
		Dictionary<Vertex, ILayoutNode> vertexMap = new Dictionary<Vertex, ILayoutNode>();
		Dictionary<Edge, ILayoutLink> edgeMap = new Dictionary<Edge, ILayoutLink>();
		Graph graph = GraphBuilder.BuildGraph(diag, vertexMap, edgeMap);
		Set<Set<Vertex>> set = (graph.IsTree() ? graph.PartitionTree(settings.DesiredSubgraphSize) : graph.Partition(graph.Vertices.Count / settings.DesiredSubgraphSize, 320, settings.Tolerance));
		List<LayoutItemCollection> list = new List<LayoutItemCollection>();
		Set<Vertex> set2 = new Set<Vertex>();
		foreach (Set<Vertex> item in set)
		{
			LayoutItemCollection subdiagram = new LayoutItemCollection();
			list.Add(subdiagram);
			foreach (Vertex item2 in item)
			{
				set2.Add(item2);
				ILayoutNode diagramItem = vertexMap[item2];
				subdiagram.AddItem(diagramItem);
				vertexToSubdiagram[diagramItem] = subdiagram;
			}
		}
		// Only links whose two ends share a collection are added to it; crossing links stay out so
		// DoSubgraphLayout can bundle them. The lookups expect every link end to have been placed
		// in some part above.
		foreach (ILayoutLink link in diag.Links)
		{
			LayoutItemCollection subdiagram2 = vertexToSubdiagram[link.Origin];
			LayoutItemCollection subdiagram3 = vertexToSubdiagram[link.Destination];
			if (subdiagram2 == subdiagram3)
			{
				subdiagram2.AddItem(link);
			}
		}
		return list;
	}

	/// <summary>
	/// Groups nodes by the graph's highly connected subgraphs; a tree goes to the shortest-path
	/// split instead. Afterwards each collection receives the links whose two ends it holds.
	/// </summary>
	private List<LayoutItemCollection> PartitionByLinkDensity(Dictionary<ILayoutNode, LayoutItemCollection> shapeMap)
	{
		Set<ILayoutNode> set = new Set<ILayoutNode>();
		Dictionary<Vertex, ILayoutNode> vertexMap = new Dictionary<Vertex, ILayoutNode>();
		Dictionary<Edge, ILayoutLink> edgeMap = new Dictionary<Edge, ILayoutLink>();
		Graph graph = GraphBuilder.BuildGraph(diag, vertexMap, edgeMap);
		if (graph.IsTree())
		{
			return PartitionByShortestPath(shapeMap);
		}
		List<Graph> list = graph.HighlyConnectedSubgraphs();
		List<LayoutItemCollection> list2 = new List<LayoutItemCollection>();
		foreach (Graph item in list)
		{
			LayoutItemCollection subdiagram = new LayoutItemCollection();
			list2.Add(subdiagram);
			foreach (Vertex vertex in item.Vertices)
			{
				ILayoutNode diagramItem = vertexMap[vertex];
				// The first claim wins. Later subgraphs skip a node that is already placed, so
				// shapeMap keeps one collection per node.
				if (set.Contains(diagramItem))
				{
					continue;
				}
				subdiagram.AddItem(diagramItem);
				shapeMap[diagramItem] = subdiagram;
				set.Add(diagramItem);
			}
		}
		foreach (ILayoutLink link in diag.Links)
		{
			LayoutItemCollection subdiagram2 = shapeMap[link.Origin];
			LayoutItemCollection subdiagram3 = shapeMap[link.Destination];
			if (subdiagram2 == subdiagram3)
			{
				subdiagram2.AddItem(link);
			}
		}
		return list2;
	}

	/// <summary>
	/// Every block of more than two vertices becomes its own partition. What remains of the
	/// block-cutpoint graph after those blocks are removed falls into connected pieces, and each
	/// piece becomes another partition. Oversized partitions are then split again with Partition or
	/// PartitionTree. Finally each partition receives the links whose two ends it holds. A tree
	/// goes to the shortest-path split.
	/// </summary>
	private List<LayoutItemCollection> PartitionByBiconnectedComponents(Dictionary<ILayoutNode, LayoutItemCollection> shapeMap)
	{
		bool emphasizeTrees = settings.EmphasizeTrees;
		Set<ILayoutNode> set = new Set<ILayoutNode>();
		Dictionary<Vertex, ILayoutNode> vertexMap = new Dictionary<Vertex, ILayoutNode>();
		Dictionary<Edge, ILayoutLink> edgeMap = new Dictionary<Edge, ILayoutLink>();
		Graph graph = GraphBuilder.BuildGraph(diag, vertexMap, edgeMap);
		if (graph.IsTree())
		{
			return PartitionByShortestPath(shapeMap);
		}
		// B-nodes and C-nodes of this graph are told apart with IsBnode and IsCnode, and GetBlock
		// returns a B-node's block as a graph of its own.
		BlockCutpointGraph blockCutpointGraph = new BlockCutpointGraph(graph);
		List<Graph> list = new List<Graph>();
		List<Vertex> list2 = new List<Vertex>();
		foreach (Vertex vertex in ((Graph)blockCutpointGraph).Vertices)
		{
			if (blockCutpointGraph.IsBnode(vertex))
			{
				Graph block = blockCutpointGraph.GetBlock(vertex);
				// A block of two vertices is a single link between them, so only larger blocks are
				// taken as dense partitions. Their B-nodes are remembered so they can be removed
				// below.
				if (block.Vertices.Count > 2)
				{
					list.Add(block);
					list2.Add(vertex);
				}
			}
		}
		List<LayoutItemCollection> list3 = new List<LayoutItemCollection>();
		foreach (Graph item in list)
		{
			LayoutItemCollection subdiagram = new LayoutItemCollection();
			list3.Add(subdiagram);
			foreach (Vertex vertex2 in item.Vertices)
			{
				// Block vertices are copies. vertexCopyToOrigMap leads back to the original
				// vertex, and vertexMap leads from there to the layout node. A cut vertex shared
				// by two large blocks stays with the block met first.
				ILayoutNode diagramItem = vertexMap[item.vertexCopyToOrigMap[vertex2]];
				if (set.Contains(diagramItem))
				{
					continue;
				}
				subdiagram.AddItem(diagramItem);
				shapeMap[diagramItem] = subdiagram;
				set.Add(diagramItem);
			}
		}
		// Removing the large blocks' B-nodes leaves pieces that contain only two-vertex blocks and
		// cut points. Each connected piece becomes one candidate partition.
		foreach (Vertex item2 in list2)
		{
			((Graph)blockCutpointGraph).RemoveVertex(item2);
		}
		foreach (Graph connectedComponent in ((Graph)blockCutpointGraph).GetConnectedComponents())
		{
			LayoutItemCollection subdiagram2 = new LayoutItemCollection();
			foreach (Vertex vertex3 in connectedComponent.Vertices)
			{
				// C-nodes are skipped because their layout nodes are reached through the blocks
				// attached to them.
				if (blockCutpointGraph.IsCnode(vertex3))
				{
					continue;
				}
				Graph block2 = blockCutpointGraph.GetBlock(vertex3);
				foreach (Vertex vertex4 in block2.Vertices)
				{
					ILayoutNode diagramItem2 = vertexMap[block2.vertexCopyToOrigMap[vertex4]];
					if (set.Contains(diagramItem2))
					{
						// A node that is already placed normally stays where it is. With
						// EmphasizeTrees on, a piece of at least four vertices, counting B-nodes
						// and C-nodes, pulls the node out of its earlier collection into this one.
						// For example, a cut point first claimed by a large block moves to an
						// attached chain of two-vertex blocks.
						if (!emphasizeTrees || connectedComponent.Vertices.Count < 4 || shapeMap[diagramItem2] == subdiagram2)
						{
							continue;
						}
						shapeMap[diagramItem2].RemoveItem(diagramItem2);
					}
					subdiagram2.AddItem(diagramItem2);
					shapeMap[diagramItem2] = subdiagram2;
					set.Add(diagramItem2);
				}
			}
			// A piece adds nothing when all of its nodes were already placed and kept there, so
			// empty collections are dropped.
			if (subdiagram2.Count > 0)
			{
				list3.Add(subdiagram2);
			}
		}
		Set<LayoutItemCollection> set2 = new Set<LayoutItemCollection>();
		foreach (LayoutItemCollection item3 in list3)
		{
			// At this point Count holds only nodes, because links are added at the end. With
			// DesiredSubgraphSize 10 and Tolerance 1.5, a collection of 16 or more nodes is split
			// again.
			if ((float)item3.Count > (float)settings.DesiredSubgraphSize * settings.Tolerance)
			{
				set2.Add(item3);
			}
		}
		// Oversized collections are gathered first, so the pieces created below are not examined
		// again.
		foreach (LayoutItemCollection item4 in set2)
		{
			Dictionary<Vertex, ILayoutNode> vertexMap2 = new Dictionary<Vertex, ILayoutNode>();
			Dictionary<Edge, ILayoutLink> edgeMap2 = new Dictionary<Edge, ILayoutLink>();
			Graph graph2 = ConvertToGraph(diag, item4, vertexMap2, edgeMap2);
			// The number of parts requested is Count divided by DesiredSubgraphSize in integer
			// division, so 32 nodes and size 10 give 3; Count divided by 4, here 8, is passed as
			// the second argument. The new collections replace the old one in list3 and overwrite
			// its nodes' entries in shapeMap.
			Set<Set<Vertex>> set3 = (graph2.IsTree() ? graph2.PartitionTree(settings.DesiredSubgraphSize) : graph2.Partition(item4.Count / settings.DesiredSubgraphSize, item4.Count / 4, settings.Tolerance));
			list3.Remove(item4);
			foreach (Set<Vertex> item5 in set3)
			{
				LayoutItemCollection subdiagram3 = new LayoutItemCollection();
				list3.Add(subdiagram3);
				foreach (Vertex vertex5 in item5)
				{
					ILayoutNode diagramItem3 = vertexMap2[vertex5];
					subdiagram3.AddItem(diagramItem3);
					shapeMap[diagramItem3] = subdiagram3;
				}
			}
		}
		// A link joins a collection only when both of its ends map to that collection. Links
		// between collections are left for DoSubgraphLayout.
		foreach (ILayoutLink link in diag.Links)
		{
			LayoutItemCollection subdiagram4 = shapeMap[link.Origin];
			LayoutItemCollection subdiagram5 = shapeMap[link.Destination];
			if (subdiagram4 == subdiagram5)
			{
				subdiagram4.AddItem(link);
			}
		}
		return list3;
	}

	/// <summary>
	/// Groups the master graph of blocks. A node with exactly one link in total goes, together with
	/// that link, into its neighbour's collection, which is created when first needed with the
	/// neighbour as seed. A node still unplaced becomes a collection of its own. For example, block
	/// B with single-link neighbours C and D gives one collection holding B, C, D and both links.
	/// </summary>
	private List<LayoutItemCollection> DecomposeSingleUse(LayoutItemCollection shape, Dictionary<ILayoutNode, LayoutItemCollection> vertexToSubdiagram)
	{
		List<LayoutItemCollection> list = new List<LayoutItemCollection>();
		Set<ILayoutItem> set = new Set<ILayoutItem>();
		foreach (ILayoutItem item in shape)
		{
			if (!(item is ILayoutNode diagramNode))
			{
				continue;
			}
			// The set check skips a node that already went in as a seed. For example, when two
			// blocks are linked only to each other, the first one met seeds a collection with the
			// other, and the other is then skipped.
			if (diagramNode.InLinks.Count + diagramNode.OutLinks.Count == 1 && !set.Contains(item))
			{
				ILayoutLink diagramLink = null;
				ILayoutNode diagramNode2 = null;
				if (diagramNode.InLinks.Count > 0)
				{
					diagramLink = diagramNode.InLinks[0];
					diagramNode2 = diagramLink.Origin;
				}
				else
				{
					diagramLink = diagramNode.OutLinks[0];
					diagramNode2 = diagramLink.Destination;
				}
				LayoutItemCollection subdiagram = null;
				// The neighbour may already sit in a collection, either as a seed or as another
				// leaf. The link and the node then join that collection.
				foreach (LayoutItemCollection item2 in list)
				{
					if (item2.ContainsItem(diagramNode2))
					{
						subdiagram = item2;
						break;
					}
				}
				if (subdiagram == null)
				{
					subdiagram = new LayoutItemCollection();
					subdiagram.AddItem(diagramNode2);
					set.Add(diagramNode2);
					list.Add(subdiagram);
					// vertexToSubdiagram gets an entry for each placed node. The recursive
					// DoSubgraphLayout call uses it to tell links inside a collection from links
					// between collections.
					vertexToSubdiagram[diagramNode2] = subdiagram;
				}
				subdiagram.AddItem(diagramLink);
				subdiagram.AddItem(diagramNode);
				set.Add(diagramLink);
				set.Add(diagramNode);
				vertexToSubdiagram[diagramNode] = subdiagram;
			}
		}
		foreach (ILayoutItem item3 in shape)
		{
			if (item3 is ILayoutNode diagramNode3 && !set.Contains(diagramNode3))
			{
				LayoutItemCollection subdiagram2 = new LayoutItemCollection();
				subdiagram2.AddItem(diagramNode3);
				list.Add(subdiagram2);
				vertexToSubdiagram[diagramNode3] = subdiagram2;
			}
		}
		// GetBounds seeds its rectangle with the first item, so putting nodes first makes that
		// seed a node's bounds.
		NodesFirstComparer comparer = new NodesFirstComparer();
		foreach (LayoutItemCollection item4 in list)
		{
			item4.SortItems(comparer);
		}
		return list;
	}

	/// <summary>
	/// Builds a Graph from a collection of nodes, with one vertex per node and one edge of weight 1
	/// for every link of the whole graph whose two ends are both in the collection, even when the
	/// link itself is not in it. backMap and edgeMap let the caller map vertices and edges back.
	/// Every item is cast to ILayoutNode, so the collection must hold nodes only.
	/// </summary>
	private static Graph ConvertToGraph(IGraph diag, CollectionBase shape, Dictionary<Vertex, ILayoutNode> backMap, Dictionary<Edge, ILayoutLink> edgeMap)
	{
		Graph graph = new Graph();
		Dictionary<ILayoutNode, Vertex> dictionary = new Dictionary<ILayoutNode, Vertex>();
		foreach (ILayoutNode node in shape)
		{
			Vertex vertex = new Vertex();
			graph.Vertices.Add(vertex);
			backMap[vertex] = node;
			dictionary[node] = vertex;
		}
		foreach (ILayoutLink link in diag.Links)
		{
			if (dictionary.ContainsKey(link.Origin) && dictionary.ContainsKey(link.Destination))
			{
				Vertex origin = dictionary[link.Origin];
				Vertex vertex2 = dictionary[link.Destination];
				Edge edge = graph.AddEdge(origin, vertex2);
				edgeMap[edge] = link;
				edge.Weight = 1f;
			}
		}
		return graph;
	}

	/// <summary>
	/// Variant for mixed collections. Edges come only from links held in the collection that have
	/// both ends among its nodes, so a collection of nodes alone gives a graph with no edges.
	/// </summary>
	private static Graph ConvertToGraph(LayoutItemCollection shape, Dictionary<Vertex, ILayoutNode> backMap, Dictionary<Edge, ILayoutLink> edgeMap)
	{
		Graph graph = new Graph();
		Dictionary<ILayoutNode, Vertex> dictionary = new Dictionary<ILayoutNode, Vertex>();
		foreach (ILayoutItem item in shape)
		{
			if (item is ILayoutNode diagramNode)
			{
				Vertex vertex = new Vertex();
				graph.Vertices.Add(vertex);
				backMap[vertex] = diagramNode;
				dictionary[diagramNode] = vertex;
			}
		}
		foreach (ILayoutItem item2 in shape)
		{
			if (item2 is ILayoutLink diagramLink && dictionary.ContainsKey(diagramLink.Origin) && dictionary.ContainsKey(diagramLink.Destination))
			{
				Vertex origin = dictionary[diagramLink.Origin];
				Vertex vertex2 = dictionary[diagramLink.Destination];
				Edge edge = graph.AddEdge(origin, vertex2);
				edgeMap[edge] = diagramLink;
				edge.Weight = 1f;
			}
		}
		return graph;
	}

	/// <summary>
	/// Lays out each partition, then lays out a master graph in which each partition is one
	/// temporary block. It places the partitions on their blocks and reroutes the crossing links.
	/// Mode 0 uses the custom, subtree and general delegates for each partition. Mode 1, used by
	/// the recursive call on the master graph, uses the midtree delegate. Returns how many crossing
	/// links were rerouted.
	/// </summary>
	private int DoSubgraphLayout(LayoutItemCollection graph, List<LayoutItemCollection> subgraphs, Dictionary<ILayoutNode, LayoutItemCollection> vertexToSubgraph, int mode)
	{
		Dictionary<LayoutItemCollection, ILayoutNode> dictionary = new Dictionary<LayoutItemCollection, ILayoutNode>();
		LayoutItemCollection subdiagram = new LayoutItemCollection();
		LayoutLinkCollection subdiagram2 = new LayoutLinkCollection();
		foreach (LayoutItemCollection subgraph in subgraphs)
		{
			if (subgraph.Count == 0)
			{
				continue;
			}
			switch (mode)
			{
			case 0:
				// The delegates are tried in order, and the first that reports success ends the
				// chain: the custom layout, then the subtree layout if the partition is a tree,
				// then the general subgraph layout.
				if (!PerformCustomLayout(subgraph) && !DetectTreeSubgraph(subgraph))
				{
					PerformSubgraphLayout(subgraph);
				}
				break;
			case 1:
				PerformMidtreeLayout(subgraph);
				break;
			}
			foreach (ILayoutItem item in subgraph)
			{
				item.Refresh();
				if (item is ILayoutLink diagramLink)
				{
					diagramLink.IsModified = true;
				}
			}
			// The block takes the partition's node bounds. With RotateSubgraphs these bounds are
			// squared around the same centre, so 200 by 100 becomes 200 by 200.
			ILayoutNode diagramNode = diag.CreateBlock(GetBounds(subgraph, settings.RotateSubgraphs));
			dictionary[subgraph] = diagramNode;
			subdiagram.AddItem(diagramNode);
		}
		Dictionary<ILayoutLink, List<ILayoutLink>> dictionary2 = new Dictionary<ILayoutLink, List<ILayoutLink>>();
		Set<ILayoutLink> set = new Set<ILayoutLink>();
		foreach (ILayoutItem item2 in graph)
		{
			if (!(item2 is ILayoutLink diagramLink2))
			{
				continue;
			}
			// Only links between partitions matter here. Each one is bundled under a single master
			// link between the two blocks, reusing a link that already joins them in either
			// direction.
			LayoutItemCollection subdiagram3 = vertexToSubgraph[diagramLink2.Origin];
			LayoutItemCollection subdiagram4 = vertexToSubgraph[diagramLink2.Destination];
			ILayoutNode diagramNode2 = dictionary[subdiagram3];
			ILayoutNode diagramNode3 = dictionary[subdiagram4];
			if (subdiagram3 != subdiagram4)
			{
				LayoutLinkCollection list = FindConnectingLinks(diagramNode2, diagramNode3);
				ILayoutLink diagramLink3;
				if (list.Count == 0)
				{
					diagramLink3 = diag.CreateLink(diagramNode2, diagramNode3);
					subdiagram.AddItem(diagramLink3);
					subdiagram2.AddLink(diagramLink3);
					dictionary2[diagramLink3] = new List<ILayoutLink>();
				}
				else
				{
					diagramLink3 = list[0];
				}
				dictionary2[diagramLink3].Add(diagramLink2);
				// When the master link runs from the destination's block to the origin's block,
				// the original link is recorded as reversed. The rerouting below then lays its
				// points in the opposite order.
				if (diagramLink3.Origin == diagramNode3)
				{
					set.Add(diagramLink2);
				}
			}
		}
		// If every bundled link starts at the same node, the master link's first point is pinned
		// to that node's centre. Its last point is pinned likewise when all bundled links share an
		// end node. A bundle of one link meets both tests.
		foreach (ILayoutLink key in dictionary2.Keys)
		{
			List<ILayoutLink> list2 = dictionary2[key];
			bool flag = true;
			bool flag2 = true;
			for (int i = 0; i < list2.Count - 1; i++)
			{
				if (list2[i].Origin != list2[i + 1].Origin)
				{
					flag = false;
				}
				if (list2[i].Destination != list2[i + 1].Destination)
				{
					flag2 = false;
				}
				if (!flag && !flag2)
				{
					break;
				}
			}
			if (flag)
			{
				key.Points.First = list2[0].Origin.Center;
				key.IsModified = true;
			}
			if (flag2)
			{
				key.Points.Last = list2[0].Destination.Center;
				key.IsModified = true;
			}
			if (key.IsModified)
			{
				key.Invalidate();
			}
		}
		// With UseAdditionalPartitioning in mode 0, the master graph is itself grouped into hubs
		// with their single-link blocks. It is then laid out recursively in mode 1, which adds a
		// further level of temporary blocks placed by the master layout delegate. Otherwise the
		// master layout delegate places the blocks directly.
		if (mode == 0 && settings.UseAdditionalPartitioning)
		{
			List<LayoutItemCollection> list3 = null;
			Dictionary<ILayoutNode, LayoutItemCollection> dictionary3 = new Dictionary<ILayoutNode, LayoutItemCollection>();
			list3 = DecomposeSingleUse(subdiagram, dictionary3);
			DoSubgraphLayout(subdiagram, list3, dictionary3, 1);
		}
		else
		{
			PerformMasterLayout(subdiagram);
		}
		foreach (ILayoutItem item3 in subdiagram)
		{
			item3.Refresh();
			if (item3 is ILayoutLink diagramLink4)
			{
				diagramLink4.IsModified = true;
			}
		}
		// Each partition is shifted so that the centre of its node bounds lands on its block's
		// centre.
		foreach (LayoutItemCollection subgraph2 in subgraphs)
		{
			if (subgraph2.Count != 0)
			{
				Transform(subgraph2, dictionary[subgraph2]);
			}
		}
		// Tries 36 rotations, from 0 to 350 degrees in steps of 10, each with and without a
		// mirror. It keeps the one with the smallest total distance from the partition's link ends
		// to the nodes they reach outside. The comparison is strict, so ties keep the earliest
		// candidate, and unmirrored 0 degrees wins when nothing beats it.
		if (settings.RotateSubgraphs)
		{
			foreach (LayoutItemCollection subgraph3 in subgraphs)
			{
				if (subgraph3.Count == 0)
				{
					continue;
				}
				ILayoutNode diagramNode4 = dictionary[subgraph3];
				PointF center = diagramNode4.Center;
				List<ILayoutLink> list4 = new List<ILayoutLink>();
				// The original links bundled under every master link touching this block are the
				// links whose ends are scored.
				foreach (ILayoutLink item4 in FindNodeLinks(diagramNode4))
				{
					list4.AddRange(dictionary2[item4]);
				}
				float num = float.MaxValue;
				float num2 = 0f;
				bool flag3 = false;
				for (int j = 0; j < 36; j++)
				{
					float num3 = Evaluate(subgraph3, list4, center, reflect: false, j * 10);
					if (num > num3)
					{
						num = num3;
						num2 = j * 10;
						flag3 = false;
					}
					float num4 = Evaluate(subgraph3, list4, center, reflect: true, j * 10);
					if (num > num4)
					{
						num = num4;
						num2 = j * 10;
						flag3 = true;
					}
				}
				Transform(subgraph3, center, flag3, num2);
			}
		}
		foreach (LayoutItemCollection subgraph4 in subgraphs)
		{
			foreach (ILayoutItem item5 in subgraph4)
			{
				item5.Invalidate();
			}
		}
		// Each bundle is fanned out. Its links are sorted by AngularLinkComparer and given offsets
		// spaced 5 × UnitsPerPixel apart and centred on zero, so three links at UnitsPerPixel 1
		// get −5, 0 and 5.
		int count = 0;
		foreach (ILayoutLink item6 in subdiagram2)
		{
			List<ILayoutLink> list5 = dictionary2[item6];
			foreach (ILayoutLink item7 in list5)
			{
				item7.Refresh();
				item7.IsModified = true;
			}
			List<ILayoutLink> list6 = new List<ILayoutLink>(list5);
			if (list6.Count > 1)
			{
				list6.Sort(new AngularLinkComparer(set, item6));
			}
			float num5 = 5f * settings.UnitsPerPixel;
			float num6 = (0f - num5) * (float)(list6.Count - 1) / 2f;
			foreach (ILayoutLink item8 in list6)
			{
				// Each link starts from a copy of the master link's points, so the master link
				// itself is left unchanged.
				PointList list7 = item6.Points.Copy();
				bool flag4 = set.Contains(item8);
				float r = 0f;
				float radians = 0f;
				PointF empty = PointF.Empty;
				Geometry2D.Convert.CartesianToPolar(list7[1], list7[0], ref r, ref radians);
				// The second polar value is shrunk to the larger of a third of itself and itself
				// minus 10 × UnitsPerPixel; at UnitsPerPixel 1, 60 becomes 50 and 12 becomes 4.
				// The end point is then rebuilt from its neighbouring point using the shrunk
				// value.
				radians = Math.Max(radians / 3f, radians - 10f * settings.UnitsPerPixel);
				Geometry2D.Convert.PolarToCartesian(list7[1], r, radians, ref empty);
				list7[0] = empty;
				Geometry2D.Convert.CartesianToPolar(list7[list7.Count - 2], list7[list7.Count - 1], ref r, ref radians);
				radians = Math.Max(radians / 3f, radians - 10f * settings.UnitsPerPixel);
				Geometry2D.Convert.PolarToCartesian(list7[list7.Count - 2], r, radians, ref empty);
				list7[list7.Count - 1] = empty;
				// num7 comes from the last end's conversion. Together with this link's offset
				// num6, it displaces every copied point in the PolarToCartesian call below, so
				// each link in the bundle gets a different displacement.
				float num7 = r - 90f;
				item8.Refresh();
				item8.IsModified = true;
				// A virtual link takes the adjusted master points outright, and a reversed link
				// takes them in reverse order.
				if (item8.IsVirtual)
				{
					item8.Points.Clear();
					item8.Points.AppendItems(list7);
					if (flag4)
					{
						item8.Points.Reverse();
					}
				}
				else
				{
					// A real link keeps its own first and last points and gets the displaced
					// copies between them. For a reversed link each copy is inserted at index 1,
					// which leaves them in reverse order.
					item8.Points.RemoveRange(1, item8.Points.Count - 2);
					for (int k = 0; k < list7.Count; k++)
					{
						PointF empty2 = PointF.Empty;
						Geometry2D.Convert.PolarToCartesian(list7[k], num7, num6, ref empty2);
						if (flag4)
						{
							item8.Points.Insert(1, empty2);
						}
						else
						{
							item8.Points.Insert(k + 1, empty2);
						}
					}
				}
				item8.Invalidate();
				count++;
				num6 += num5;
			}
		}
		// The temporary blocks and master links are deleted from the graph, leaving only the
		// original items with their new positions and routes.
		foreach (ILayoutItem item9 in subdiagram)
		{
			if (item9 is ILayoutNode node)
			{
				diag.RemoveNode(node);
			}
			else if (item9 is ILayoutLink link)
			{
				diag.RemoveLink(link);
			}
		}
		return count;
	}

	/// <summary>
	/// Async counterpart of DoSubgraphLayout for the top level. Partitions that fall through to the
	/// general layout run the AsyncSubgraphLayout delegate, and each task started is awaited within
	/// its loop pass, before any block is built from partition bounds. The remaining steps match
	/// the synchronous version, the additional-partitioning branch calls the synchronous method,
	/// and the result is always true.
	/// </summary>
	private async Task<bool> DoSubgraphLayoutAsync(LayoutItemCollection graph, List<LayoutItemCollection> subgraphs, Dictionary<ILayoutNode, LayoutItemCollection> vertexToSubgraph, int mode)
	{
		Dictionary<LayoutItemCollection, ILayoutNode> dictionary = new Dictionary<LayoutItemCollection, ILayoutNode>();
		LayoutItemCollection subdiagram = new LayoutItemCollection();
		LayoutLinkCollection subdiagram2 = new LayoutLinkCollection();
		List<Task<bool>> tasks = new List<Task<bool>>();
		foreach (LayoutItemCollection subgraph in subgraphs)
		{
			if (subgraph.Count == 0)
			{
				continue;
			}
			if (mode == 0)
			{
				if (!PerformCustomLayout(subgraph) && !DetectTreeSubgraph(subgraph))
				{
					tasks.Add(PerformSubgraphLayoutAsync(subgraph));
				}
			}
			else if (mode == 1)
			{
				PerformMidtreeLayout(subgraph);
			}
			await Task.WhenAll(tasks);
		}
		foreach (LayoutItemCollection subgraph1 in subgraphs)
		{
			if (subgraph1.Count == 0)
			{
				continue;
			}
			foreach (ILayoutItem item in subgraph1)
			{
				item.Refresh();
				if (item is ILayoutLink diagramLink)
				{
					diagramLink.IsModified = true;
				}
			}
			ILayoutNode diagramNode = diag.CreateBlock(GetBounds(subgraph1, settings.RotateSubgraphs));
			dictionary[subgraph1] = diagramNode;
			subdiagram.AddItem(diagramNode);
		}
		Dictionary<ILayoutLink, List<ILayoutLink>> dictionary2 = new Dictionary<ILayoutLink, List<ILayoutLink>>();
		Set<ILayoutLink> set = new Set<ILayoutLink>();
		foreach (ILayoutItem item2 in graph)
		{
			if (!(item2 is ILayoutLink diagramLink2))
			{
				continue;
			}
			LayoutItemCollection subdiagram3 = vertexToSubgraph[diagramLink2.Origin];
			LayoutItemCollection subdiagram4 = vertexToSubgraph[diagramLink2.Destination];
			ILayoutNode diagramNode2 = dictionary[subdiagram3];
			ILayoutNode diagramNode3 = dictionary[subdiagram4];
			if (subdiagram3 != subdiagram4)
			{
				LayoutLinkCollection list = FindConnectingLinks(diagramNode2, diagramNode3);
				ILayoutLink diagramLink3;
				if (list.Count == 0)
				{
					diagramLink3 = diag.CreateLink(diagramNode2, diagramNode3);
					subdiagram.AddItem(diagramLink3);
					subdiagram2.AddLink(diagramLink3);
					dictionary2[diagramLink3] = new List<ILayoutLink>();
				}
				else
				{
					diagramLink3 = list[0];
				}
				dictionary2[diagramLink3].Add(diagramLink2);
				if (diagramLink3.Origin == diagramNode3)
				{
					set.Add(diagramLink2);
				}
			}
		}
		foreach (ILayoutLink key in dictionary2.Keys)
		{
			List<ILayoutLink> list2 = dictionary2[key];
			bool flag = true;
			bool flag2 = true;
			for (int i = 0; i < list2.Count - 1; i++)
			{
				if (list2[i].Origin != list2[i + 1].Origin)
				{
					flag = false;
				}
				if (list2[i].Destination != list2[i + 1].Destination)
				{
					flag2 = false;
				}
				if (!flag && !flag2)
				{
					break;
				}
			}
			if (flag)
			{
				key.Points.First = list2[0].Origin.Center;
				key.IsModified = true;
			}
			if (flag2)
			{
				key.Points.Last = list2[0].Destination.Center;
				key.IsModified = true;
			}
			if (key.IsModified)
			{
				key.Invalidate();
			}
		}
		if (mode == 0 && settings.UseAdditionalPartitioning)
		{
			List<LayoutItemCollection> list3 = null;
			Dictionary<ILayoutNode, LayoutItemCollection> dictionary3 = new Dictionary<ILayoutNode, LayoutItemCollection>();
			list3 = DecomposeSingleUse(subdiagram, dictionary3);
			DoSubgraphLayout(subdiagram, list3, dictionary3, 1);
		}
		else
		{
			PerformMasterLayout(subdiagram);
		}
		foreach (ILayoutItem item3 in subdiagram)
		{
			item3.Refresh();
			if (item3 is ILayoutLink diagramLink4)
			{
				diagramLink4.IsModified = true;
			}
		}
		foreach (LayoutItemCollection subgraph2 in subgraphs)
		{
			if (subgraph2.Count != 0)
			{
				Transform(subgraph2, dictionary[subgraph2]);
			}
		}
		if (settings.RotateSubgraphs)
		{
			foreach (LayoutItemCollection subgraph3 in subgraphs)
			{
				if (subgraph3.Count == 0)
				{
					continue;
				}
				ILayoutNode diagramNode4 = dictionary[subgraph3];
				PointF center = diagramNode4.Center;
				List<ILayoutLink> list4 = new List<ILayoutLink>();
				foreach (ILayoutLink item4 in FindNodeLinks(diagramNode4))
				{
					list4.AddRange(dictionary2[item4]);
				}
				float num = float.MaxValue;
				float num2 = 0f;
				bool flag3 = false;
				for (int j = 0; j < 36; j++)
				{
					float num3 = Evaluate(subgraph3, list4, center, reflect: false, j * 10);
					if (num > num3)
					{
						num = num3;
						num2 = j * 10;
						flag3 = false;
					}
					float num4 = Evaluate(subgraph3, list4, center, reflect: true, j * 10);
					if (num > num4)
					{
						num = num4;
						num2 = j * 10;
						flag3 = true;
					}
				}
				Transform(subgraph3, center, flag3, num2);
			}
		}
		foreach (LayoutItemCollection subgraph4 in subgraphs)
		{
			foreach (ILayoutItem item5 in subgraph4)
			{
				item5.Invalidate();
			}
		}
		foreach (ILayoutLink item6 in subdiagram2)
		{
			List<ILayoutLink> list5 = dictionary2[item6];
			foreach (ILayoutLink item7 in list5)
			{
				item7.Refresh();
				item7.IsModified = true;
			}
			List<ILayoutLink> list6 = new List<ILayoutLink>(list5);
			if (list6.Count > 1)
			{
				list6.Sort(new AngularLinkComparer(set, item6));
			}
			float num5 = 5f * settings.UnitsPerPixel;
			float num6 = (0f - num5) * (float)(list6.Count - 1) / 2f;
			foreach (ILayoutLink item8 in list6)
			{
				List<PointF> list7 = new List<PointF>(item6.Points);
				bool flag4 = set.Contains(item8);
				float r = 0f;
				float radians = 0f;
				PointF empty = PointF.Empty;
				Geometry2D.Convert.CartesianToPolar(list7[1], list7[0], ref r, ref radians);
				radians = Math.Max(radians / 3f, radians - 10f * settings.UnitsPerPixel);
				Geometry2D.Convert.PolarToCartesian(list7[1], r, radians, ref empty);
				list7[0] = empty;
				Geometry2D.Convert.CartesianToPolar(list7[list7.Count - 2], list7[list7.Count - 1], ref r, ref radians);
				radians = Math.Max(radians / 3f, radians - 10f * settings.UnitsPerPixel);
				Geometry2D.Convert.PolarToCartesian(list7[list7.Count - 2], r, radians, ref empty);
				list7[list7.Count - 1] = empty;
				float num7 = r - 90f;
				item8.Refresh();
				item8.IsModified = true;
				if (item8.IsVirtual)
				{
					item8.Points.Clear();
					item8.Points.AppendItems(list7);
					if (flag4)
					{
						item8.Points.Reverse();
					}
				}
				else
				{
					item8.Points.RemoveRange(1, item8.Points.Count - 2);
					for (int k = 0; k < list7.Count; k++)
					{
						PointF empty2 = PointF.Empty;
						Geometry2D.Convert.PolarToCartesian(list7[k], num7, num6, ref empty2);
						if (flag4)
						{
							item8.Points.Insert(1, empty2);
						}
						else
						{
							item8.Points.Insert(k + 1, empty2);
						}
					}
				}
				item8.Invalidate();
				num6 += num5;
			}
		}
		foreach (ILayoutItem item9 in subdiagram)
		{
			if (item9 is ILayoutNode node)
			{
				diag.RemoveNode(node);
			}
			else if (item9 is ILayoutLink link)
			{
				diag.RemoveLink(link);
			}
		}
		return true;
	}

	/// <summary>
	/// Collects every link touching the node, incoming and outgoing.
	/// </summary>
	private LayoutLinkCollection FindNodeLinks(ILayoutNode node)
	{
		LayoutLinkCollection set = new LayoutLinkCollection();
		set.AddLinks(node.InLinks);
		set.AddLinks(node.OutLinks);
		return set;
	}

	/// <summary>
	/// Runs the midtree delegate only when the collection's nodes and its own links form a tree and
	/// the delegate is set. Otherwise it returns false and leaves the collection as it is.
	/// </summary>
	private bool PerformMidtreeLayout(LayoutItemCollection subgraph)
	{
		Dictionary<Vertex, ILayoutNode> vertexMap = new Dictionary<Vertex, ILayoutNode>();
		Dictionary<Edge, ILayoutLink> edgeMap = new Dictionary<Edge, ILayoutLink>();
		Graph graph = ConvertToGraph(subgraph, vertexMap, edgeMap);
		if (!graph.IsTree())
		{
			return false;
		}
		if (settings.MidtreeLayout == null)
		{
			return false;
		}
		return settings.MidtreeLayout(diag, subgraph);
	}

	/// <summary>
	/// Each Perform method returns false when its delegate is unset, so a caller can fall back to
	/// the next option; otherwise it returns what the delegate reports.
	/// </summary>
	private bool PerformSubgraphLayout(LayoutItemCollection subgraph)
	{
		if (settings.SubgraphLayout == null)
		{
			return false;
		}
		return settings.SubgraphLayout(diag, subgraph);
	}

	private async Task<bool> PerformSubgraphLayoutAsync(LayoutItemCollection subgraph)
	{
		if (settings.AsyncSubgraphLayout == null)
		{
			return false;
		}
		return await settings.AsyncSubgraphLayout(diag, subgraph);
	}

	private bool PerformCustomLayout(LayoutItemCollection subgraph)
	{
		if (settings.CustomLayout == null)
		{
			return false;
		}
		return settings.CustomLayout(diag, subgraph);
	}

	/// <summary>
	/// The collection handed here holds the temporary blocks and master links of one level.
	/// </summary>
	private bool PerformMasterLayout(LayoutItemCollection subgraph)
	{
		if (settings.MasterLayout == null)
		{
			return false;
		}
		return settings.MasterLayout(diag, subgraph);
	}

	/// <summary>
	/// Translates every node and link point of the collection by the vector from the centre of its
	/// node bounds to the block's centre. For example, bounds centred at (50, 40) and a block
	/// centred at (200, 100) move everything by (150, 60).
	/// </summary>
	private void Transform(LayoutItemCollection shape, ILayoutNode dummyNode)
	{
		RectangleF bounds = GetBounds(shape, matchAspectRatio: false);
		PointF center = Center(bounds);
		PointF center2 = dummyNode.Center;
		float num = center2.X - center.X;
		float num2 = center2.Y - center.Y;
		foreach (ILayoutItem item in shape)
		{
			if (item is ILayoutNode diagramNode)
			{
				RectangleF bounds2 = diagramNode.Bounds;
				bounds2.Offset(num, num2);
				diagramNode.Bounds = bounds2;
				continue;
			}
			if (item is ILayoutLink diagramLink)
			{
				// Each point is read, shifted and written back because PointF is a value type, so
				// changing the local copy alone would not reach the link.
				for (int i = 0; i < diagramLink.Points.Count; i++)
				{
					PointF item2 = diagramLink.Points[i];
					item2.X += num;
					item2.Y += num2;
					diagramLink.Points[i] = item2;
				}
			}
		}
	}

	private PointF Center(RectangleF r)
	{
		return new PointF(r.X + r.Width / 2f, r.Y + r.Height / 2f);
	}

	/// <summary>
	/// Returns the union of the node bounds, seeded with the first item's bounds whatever kind of
	/// item it is; an empty collection gives RectangleF.Empty. With matchAspectRatio the shorter
	/// side is inflated evenly on both sides to match the longer one, so the centre stays in place.
	/// </summary>
	private RectangleF GetBounds(LayoutItemCollection shape, bool matchAspectRatio)
	{
		if (shape.Count == 0)
		{
			return RectangleF.Empty;
		}
		RectangleF result = shape[0].GetBounds();
		foreach (ILayoutItem item in shape)
		{
			if (item is ILayoutNode)
			{
				result = RectangleF.Union(result, item.GetBounds());
			}
		}
		if (matchAspectRatio)
		{
			if (result.Width > result.Height)
			{
				result.Inflate(0f, (result.Width - result.Height) / 2f);
			}
			else
			{
				result.Inflate((result.Height - result.Width) / 2f, 0f);
			}
		}
		return result;
	}

	/// <summary>
	/// Finds the links between two nodes in both directions, listing origin-to-destination links
	/// first.
	/// </summary>
	private LayoutLinkCollection FindConnectingLinks(ILayoutNode origin, ILayoutNode destination)
	{
		LayoutLinkCollection subdiagram = new LayoutLinkCollection();
		foreach (ILayoutLink outLink in origin.OutLinks)
		{
			if (outLink.Destination == destination)
			{
				subdiagram.AddLink(outLink);
			}
		}
		foreach (ILayoutLink inLink in origin.InLinks)
		{
			if (inLink.Origin == destination)
			{
				subdiagram.AddLink(inLink);
			}
		}
		return subdiagram;
	}

	/// <summary>
	/// Tests whether the collection's nodes, together with all graph links among them, form a tree.
	/// If they do and the subtree delegate is set, the delegate's result decides whether the
	/// partition counts as laid out.
	/// </summary>
	private bool DetectTreeSubgraph(LayoutItemCollection shape)
	{
		LayoutNodeCollection subdiagram = new LayoutNodeCollection();
		foreach (ILayoutItem item in shape)
		{
			if (!(item is ILayoutNode node))
			{
				continue;
			}
			subdiagram.AddNode(node);
		}
		Dictionary<Vertex, ILayoutNode> vertexMap = new Dictionary<Vertex, ILayoutNode>();
		Dictionary<Edge, ILayoutLink> edgeMap = new Dictionary<Edge, ILayoutLink>();
		Graph graph = ConvertToGraph(diag, subdiagram, vertexMap, edgeMap);
		if (!graph.IsTree())
		{
			return false;
		}
		if (settings.SubtreeLayout == null)
		{
			return false;
		}
		return settings.SubtreeLayout(diag, shape);
	}

	/// <summary>
	/// Scores one candidate rotation. For each link, the end inside the partition is mirrored and
	/// rotated about the block centre, and its distance to the other end's current centre is added,
	/// so a lower total means shorter crossing links. Nothing is moved.
	/// </summary>
	private float Evaluate(LayoutItemCollection subgraph, List<ILayoutLink> linksToSubgraph, PointF center, bool reflect, float angle)
	{
		Set<ILayoutNode> set = new Set<ILayoutNode>();
		foreach (ILayoutItem item in subgraph)
		{
			if (item is ILayoutNode node)
			{
				set.Add(node);
			}
		}
		float num = 0f;
		foreach (ILayoutLink item2 in linksToSubgraph)
		{
			// A link counts as inside at its origin when the origin is among the partition's
			// nodes, and at its destination otherwise.
			bool flag = set.Contains(item2.Origin);
			PointF pointF = (flag ? item2.Origin.Center : item2.Destination.Center);
			PointF pt = (flag ? item2.Destination.Center : item2.Origin.Center);
			pointF = Transform(pointF, center, reflect, angle);
			num += IxvoTran.Utilities.Distance(pointF, pt);
		}
		return num;
	}

	/// <summary>
	/// Applies the chosen rotation. Node centres go through the same point transform used in
	/// scoring, and the bounds are recentred on them with width and height kept. Link points are
	/// transformed one by one.
	/// </summary>
	private void Transform(LayoutItemCollection subgraph, PointF center, bool reflect, float angle)
	{
		foreach (ILayoutItem item in subgraph)
		{
			if (item is ILayoutNode diagramNode)
			{
				PointF center2 = diagramNode.Center;
				center2 = Transform(center2, center, reflect, angle);
				RectangleF bounds = diagramNode.Bounds;
				bounds.X = center2.X - bounds.Width / 2f;
				bounds.Y = center2.Y - bounds.Height / 2f;
				diagramNode.Bounds = bounds;
				continue;
			}
			if (item is ILayoutLink diagramLink)
			{
				for (int i = 0; i < diagramLink.Points.Count; i++)
				{
					diagramLink.Points[i] = Transform(diagramLink.Points[i], center, reflect, angle);
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the point across the vertical line through the centre when reflect is set, so x 15
	/// with centre x 10 becomes 5. It then rotates the point by angle degrees about the centre with
	/// a GDI+ Matrix, which is disposed after use.
	/// </summary>
	private static PointF Transform(PointF pt, PointF center, bool reflect, float angle)
	{
		if (reflect)
		{
			float num = pt.X - center.X;
			pt.X = center.X - num;
		}
		Matrix matrix = new Matrix();
		matrix.RotateAt(angle, center);
		PointF[] array = new PointF[1] { pt };
		matrix.TransformPoints(array);
		matrix.Dispose();
		return array[0];
	}

	/// <summary>
	/// Orders nodes before every other item, and two items of the same kind compare equal.
	/// </summary>
	private class NodesFirstComparer : IComparer
	{
		public int Compare(object a, object b)
		{
			int num = (a is ILayoutNode) ? 0 : 1;
			int value = (b is ILayoutNode) ? 0 : 1;
			return num.CompareTo(value);
		}
	}
}
