/*
 * Lays out a graph in two tiers. It splits the nodes into parts and lays out each part with a
 * delegate the caller supplies. It then stands each part in for a temporary virtual container node
 * and lays out those containers. Finally it moves and optionally rotates each part into its
 * container and re-routes the links that run between parts. Arrange and ArrangeAsync choose the
 * split from CompositeLayoutInfo.PartitionMethod and pass the parts, plus a map from each node to
 * its part, to ArrangePartition or its async twin. The graph and settings live in fields that
 * every helper reads, so an Arrange call must set them first. Each ArrangePartition pass removes
 * the virtual nodes and links it created before returning.
 */
namespace IxvoTran.Layout
{
	using Graphs;
	using IxvoTran.Geometry2D;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Media;
	using Convert = IxvoTran.Geometry2D.Convert;
	using Point = System.Windows.Point;

	/// <summary>
	/// Provides basic support for arranging diagram segments using a modular approach.
	/// </summary>
	[Access(AccessType.Public)]
	internal class CompositeLayout
	{
		/// <summary>
		/// The graph being laid out. It is set at the start of each Arrange or ArrangeAsync call
		/// and read by every partitioning and layout helper.
		/// </summary>
		private IGraph _graph;
		/// <summary>
		/// Settings for the current run, including the layout delegates the helpers call. It is set
		/// together with _graph.
		/// </summary>
		private CompositeLayoutInfo _info;
		/// <summary>
		/// One RotateTransform reused by EvalTransform and TransformPoint. Both set its center and
		/// angle (in degrees) before each Transform, so no value carries over between calls.
		/// </summary>
		private RotateTransform transformHelper;

		/// <summary>
		/// Initializes a new CompositeLayout instance.
		/// </summary>
		public CompositeLayout()
		{
			transformHelper = new RotateTransform();
		}

		/// <summary>
		/// Arranges a graph using the specified settings.
		/// </summary>
		/// <param name="graph">The graph to arrange.</param>
		/// <param name="info">An object containing information for the layout.</param>
		/// <returns>True if the layout was performed, false otherwise.</returns>
		public bool Arrange(IGraph graph, CompositeLayoutInfo info)
		{
			// Same as the four-argument overload with no custom partition and no progress object.
			return Arrange(graph, info, null, null);
		}

		/// <summary>
		/// Arranges a graph using the specified settings and reports progress.
		/// </summary>
		/// <param name="graph">The graph to arrange.</param>
		/// <param name="info">An object containing information for the layout.</param>
		/// <param name="progress">The object that receives progress information.</param>
		/// <returns>True if the layout was performed, false otherwise.</returns>
		public bool Arrange(IGraph graph, CompositeLayoutInfo info, LayoutProgress progress)
		{
			return Arrange(graph, info, null, progress);
		}

		/// <summary>
		/// Arranges a graph using the specified settings and reports progress.
		/// </summary>
		/// <param name="graph">The graph to arrange.</param>
		/// <param name="info">An object containing information for the layout.</param>
		/// <param name="customPartition">An IEnumerable of sets of nodes, representing the desired partition.</param>
		/// <param name="progress">The object that receives progress information.</param>
		/// <returns>True if the layout was performed, false otherwise.</returns>
		public bool Arrange(IGraph graph, 
			CompositeLayoutInfo info, List<NodeCollection> customPartition, 
			LayoutProgress progress)
		{
			// Stored first because the partitioning methods below read _graph and _info instead of
			// taking them as parameters.
			_graph = graph;
			_info = info;

			// Filled by whichever partitioning runs, mapping each node to the ElementCollection
			// that holds it. ArrangePartition uses it to tell which links cross between parts.
			Dictionary<INode, ElementCollection> partitionMap =
				new Dictionary<INode, ElementCollection>();
			List<ElementCollection> partition = null;

			// A PartitionMethod value not handled here leaves partition null, which ends the call
			// with false.
			switch (info.PartitionMethod)
			{
				case PartitionMethod.LinkDensity:
					partition = PartitionByHCS(partitionMap);
					break;
				case PartitionMethod.BiconnectedComponents:
					partition = GetBlockTreePartition(partitionMap);
					break;
				case PartitionMethod.ShortestPath:
					partition = GetPartition(partitionMap);
					break;
				case PartitionMethod.Custom:
					// Custom needs the caller's node sets. Null fails, while an empty list counts
					// as success with nothing moved.
					if (customPartition == null)
						return false;
					if (customPartition.Count == 0)
						return true;

					partition = new List<ElementCollection>();

					// Every node at either end of a link must appear in some set, because
					// ArrangePartition looks up both ends of every link in partitionMap and the
					// indexer throws for a missing node.
					foreach (NodeCollection shape in customPartition)
					{
						Dictionary<Graphs.Vertex, INode> mapVertices =
							new Dictionary<IxvoTran.Graphs.Vertex, INode>();
						Dictionary<Graphs.Edge, ILink> mapEdges =
							new Dictionary<IxvoTran.Graphs.Edge, ILink>();

						// Builds a graph over this set's nodes and the graph links that join two
						// of them, so each part holds its nodes plus its internal links. Every
						// entry must be an INode, since GraphFromNodes casts it.
						GraphFromNodes<INode>(graph, shape, mapVertices, mapEdges);

						ElementCollection elements = new ElementCollection();

						foreach (INode node in mapVertices.Values)
						{
							elements.Add(node);
							// A node listed in several sets is added to each set's collection, but
							// partitionMap keeps only the last set.
							partitionMap[node] = elements;
						}

						foreach (ILink link in mapEdges.Values)
						{
							elements.Add(link);
						}

						partition.Add(elements);
					}
					break;
			}

			if (partition == null)
				return false;

			// The full element list, all nodes then all links, is what ArrangePartition scans to
			// find links running between parts.
			ElementCollection items = new ElementCollection();

			foreach (INode node in _graph.Nodes)
				items.Add(node);

			foreach (ILink link in _graph.Links)
				items.Add(link);

			// Level 0 marks the top tier. The returned count of re-routed links is not used here.
			ArrangePartition(items, partition, partitionMap, 0);
			return true;
		}

		/// <summary>
		/// Arranges a graph using the specified settings and reports progress.
		/// </summary>
		/// <param name="graph">The graph to arrange.</param>
		/// <param name="info">An object containing information for the layout.</param>
		/// <param name="progress">An object reporting the progress of the layout.</param>
		/// <returns>True if the layout was performed, false otherwise.</returns>
		public async Task<bool> ArrangeAsync(IGraph graph, 
			CompositeLayoutInfo info, LayoutProgress progress)
		{
			return await ArrangeAsync(graph, info, null, progress);
		}

		/// <summary>
		/// Arranges a graph using the specified settings and reports progress.
		/// </summary>
		/// <param name="graph">The graph to arrange.</param>
		/// <param name="info">An object containing information for the layout.</param>
		/// <param name="customPartition">An IEnumerable of sets of nodes, representing the desired partition.</param>
		/// <param name="progress">An object reporting the progress of the layout.</param>
		/// <returns>True if the layout was performed, false otherwise.</returns>
		public async Task<bool> ArrangeAsync(IGraph graph, 
			CompositeLayoutInfo info, List<NodeCollection> customPartition, 
			LayoutProgress progress)
		{
			// Mirrors the synchronous overload step for step; only the final pass is awaited.
			_graph = graph;
			_info = info;

			Dictionary<INode, ElementCollection> partitionMap =
				new Dictionary<INode, ElementCollection>();
			List<ElementCollection> partition = null;

			switch (info.PartitionMethod)
			{
				case PartitionMethod.LinkDensity:
					partition = PartitionByHCS(partitionMap);
					break;
				case PartitionMethod.BiconnectedComponents:
					partition = GetBlockTreePartition(partitionMap);
					break;
				case PartitionMethod.ShortestPath:
					partition = GetPartition(partitionMap);
					break;
				case PartitionMethod.Custom:
					if (customPartition == null)
						return false;
					if (customPartition.Count == 0)
						return true;

					partition = new List<ElementCollection>();

					foreach (NodeCollection shape in customPartition)
					{
						Dictionary<Graphs.Vertex, INode> mapVertices =
							new Dictionary<IxvoTran.Graphs.Vertex, INode>();
						Dictionary<Graphs.Edge, ILink> mapEdges =
							new Dictionary<IxvoTran.Graphs.Edge, ILink>();

						GraphFromNodes<INode>(graph, shape, mapVertices, mapEdges);

						ElementCollection elements = new ElementCollection();

						foreach (INode node in mapVertices.Values)
						{
							elements.Add(node);
							partitionMap[node] = elements;
						}

						foreach (ILink link in mapEdges.Values)
						{
							elements.Add(link);
						}

						partition.Add(elements);
					}
					break;
			}

			if (partition == null)
				return false;

			ElementCollection items = new ElementCollection();

			foreach (INode node in _graph.Nodes)
				items.Add(node);

			foreach (ILink link in _graph.Links)
				items.Add(link);

			// Once partitioning succeeds the result is always true, since ArrangePartitionAsync
			// does not pass on the layout delegates' results.
			return await ArrangePartitionAsync(items, partition, partitionMap, 0);
		}

		/// <summary>
		/// Decomposes graph in left to right partition according to min-cut criterion.
		/// </summary>
		/// <returns>List with partitioned subgraphs.</returns>
		private List<ElementCollection> GetPartition(
			Dictionary<INode, ElementCollection> _partitionMap)
		{
			// copy the graph
			Dictionary<Vertex, INode> verticesTable = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> edgesTable = new Dictionary<Edge, ILink>();
			// The two tables map each Vertex and Edge of the copy back to its INode and ILink, so
			// clusters found on the copy can be turned back into diagram elements.
			Graph graphCopy = GraphLibUtilities.GraphFromIGraph(
				_graph, verticesTable, edgesTable);
			// Trees go to PartitionTree with the desired part size. Other graphs go to Partition,
			// whose first argument is the vertex count divided by DesiredSubgraphSize; for
			// example, 100 vertices with a desired size of 20 gives 5.
			Set<Set<Vertex>> vertexClusters = graphCopy.IsTree() ?
				graphCopy.PartitionTree(_info.DesiredSubgraphSize) :
				graphCopy.Partition(graphCopy.Vertices.Count / _info.DesiredSubgraphSize,
					320, _info.Tolerance);

			// Fill list with subgraphs created from graph vertices.
			List<ElementCollection> result = new List<ElementCollection>();
			Set<Vertex> existingVertices = new Set<Graphs.Vertex>();
			foreach (Set<Vertex> cluster in vertexClusters)
			{
				ElementCollection part = new ElementCollection();
				result.Add(part);

				foreach (Vertex v in cluster)
				{
					existingVertices.Add(v);
					// Each cluster vertex is turned back into its node. A node returned in several
					// clusters stays mapped to the last one.
					INode node = verticesTable[v];
					part.Add(node);
					_partitionMap[node] = part;
				}
			}

			// Only links between nodes with same color of ArrayList remain in ArrayList.
			foreach (ILink link in _graph.Links)
			{
				// Both ends of every link must have been placed in a cluster, or the dictionary
				// lookup throws. Links whose ends share a part become that part's internal links;
				// the rest are left for ArrangePartition to route between containers.
				ElementCollection firstPart = _partitionMap[link.Origin];
				ElementCollection secondPart = _partitionMap[link.Destination];
				if (firstPart == secondPart)
					firstPart.Add(link);
			}

			return result;
		}

		/// <summary>
		/// Splits a non-tree graph into the highly connected subgraphs the graph library returns,
		/// and falls back to GetPartition for trees.
		/// </summary>
		private List<ElementCollection> PartitionByHCS(
			Dictionary<INode, ElementCollection> partitionMap)
		{
			Set<INode> partitionedNodes = 
				new Set<INode>();

			Dictionary<Vertex, INode> verticesTable =
				new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> edgesTable =
				new Dictionary<Edge, ILink>();
			Graph graph = GraphLibUtilities.GraphFromIGraph(
				_graph, verticesTable, edgesTable);

			if (graph.IsTree())
				return GetPartition(partitionMap);

			List<Graph> partition = graph.HighlyConnectedSubgraphs();

			List<ElementCollection> result = new List<ElementCollection>();
			foreach (Graph subgraph in partition)
			{
				ElementCollection part = new ElementCollection();
				result.Add(part);

				foreach (Vertex vertex in subgraph.Vertices)
				{
					INode node = verticesTable[vertex];
					// A node found in several subgraphs stays in the first one. A subgraph whose
					// nodes were all taken earlier yields an empty part, which ArrangePartition
					// skips.
					if (!partitionedNodes.Contains(node))
					{
						part.Add(node);
						partitionMap[node] = part;
						partitionedNodes.Add(node);
					}
				}
			}

			// Only links between nodes with same color of ArrayList remain in ArrayList.
			foreach (ILink link in _graph.Links)
			{
				// As in GetPartition, both ends of every link must have been assigned, or the
				// lookup throws.
				ElementCollection firstPart = partitionMap[link.Origin];
				ElementCollection secondPart = partitionMap[link.Destination];
				if (firstPart == secondPart)
					firstPart.Add(link);
			}

			return result;
		}

		/// <summary>
		/// Partitions by blocks. Each block with more than two vertices becomes a part. The
		/// leftover small blocks are grouped by connected component, and any part larger than
		/// DesiredSubgraphSize times Tolerance is split again.
		/// </summary>
		private List<ElementCollection> GetBlockTreePartition(
			Dictionary<INode, ElementCollection> partitionMap)
		{
			bool emphasizeTrees = _info.EmphasizeTrees;

			Set<INode> partitionedNodes = new Set<INode>();

			Dictionary<Vertex, INode> nodesTable = 
				new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> linksTable = 
				new Dictionary<Edge, ILink>();
			Graph graph = GraphLibUtilities.GraphFromIGraph(
				_graph, nodesTable, linksTable);

			if (graph.IsTree())
				return GetPartition(partitionMap);

			// GetBlock returns a graph whose vertexCopyToOrigMap leads each of its vertices back
			// to a vertex of the graph built above, which nodesTable then turns into a node.
			BlockCutpointGraph blockTree = new BlockCutpointGraph(graph);

			List<Graph> blocks = new List<Graph>();
			List<Vertex> unusedBlocks = new List<Vertex>();

			foreach (Vertex vertex in blockTree.Vertices)
			{
				if (blockTree.IsBnode(vertex))
				{
					Graph subGraph = blockTree.GetBlock(vertex);
					// Only blocks with more than two vertices get parts of their own; a two-vertex
					// block is a single link. Their block-tree vertices are remembered so they can
					// be removed below.
					if (subGraph.Vertices.Count > 2)
					{
						blocks.Add(subGraph);
						unusedBlocks.Add(vertex);
					}
				}
			}

			List<ElementCollection> parts = new List<ElementCollection>();

			foreach (Graph block in blocks)
			{
				ElementCollection part = new ElementCollection();
				parts.Add(part);

				foreach (Vertex vertex in block.Vertices)
				{
					Vertex originalVertex = block.vertexCopyToOrigMap[vertex];
					INode node = nodesTable[originalVertex];
					// A node shared by several large blocks stays in the first block that claims
					// it.
					if (!partitionedNodes.Contains(node))
					{
						part.Add(node);
						partitionMap[node] = part;
						partitionedNodes.Add(node);
					}
				}
			}

			// remove unused vertices,
			// otherwise we'll end up with a lot of connected components
			foreach (Vertex node in unusedBlocks)
				blockTree.RemoveVertex(node);

			// Once the large blocks are removed, each remaining connected component of the block
			// tree gathers the nodes of its small blocks into one part.
			List<Graph> nodeSets = blockTree.GetConnectedComponents();
			foreach (Graph nodeSet in nodeSets)
			{
				ElementCollection part = new ElementCollection();

				foreach (Vertex vertex in nodeSet.Vertices)
				{
					// Only block entries are expanded into nodes; cut-vertex entries add nothing
					// by themselves.
					if (!blockTree.IsCnode(vertex))
					{
						Graph subGraph = blockTree.GetBlock(vertex);
						foreach (Vertex block in subGraph.Vertices)
						{
							Vertex originalVertex = subGraph.vertexCopyToOrigMap[block];
							INode node = nodesTable[originalVertex];
							if (partitionedNodes.Contains(node))
							{
								// An already placed node normally stays where it is. With
								// EmphasizeTrees set and a component of at least four block-tree
								// vertices, it is removed from its earlier part and moved here,
								// unless it is already here, so each node stays in one part.
								if (!emphasizeTrees ||
									(nodeSet.Vertices.Count < 4 ||
									partitionMap[node] == part))
									continue;
								else
									partitionMap[node].Remove(node);
							}

							part.Add(node);
							partitionMap[node] = part;
							partitionedNodes.Add(node);
						}
					}
				}

				// A component that adds no node produces no part.
				if (part.Count > 0)
					parts.Add(part);
			}

			// break bigger sets
			int maxAllowedSize = _info.DesiredSubgraphSize * _info.Tolerance;

			Set<ElementCollection> toRemove = new Set<ElementCollection>();
			foreach (ElementCollection set in parts)
			{
				if (set.Count > maxAllowedSize)
					toRemove.Add(set);
			}

			foreach (ElementCollection set in toRemove)
			{
				Dictionary<Vertex, INode> mapVertices = new Dictionary<Vertex, INode>();
				Dictionary<Edge, ILink> mapEdges = new Dictionary<Edge, ILink>();

				// At this point the parts hold only nodes, because links are added after
				// splitting, so the INode cast inside GraphFromNodes holds.
				Graph graph1 = GraphFromNodes<IElement>(_graph, set, mapVertices, mapEdges);

				// With 30 nodes and a desired size of 10, this passes 3 and 7 (30 / 4) to
				// Partition; a tree is split by PartitionTree instead.
				int minSize = set.Count / _info.DesiredSubgraphSize;
				int maxSize = set.Count / 4;
				Set<Set<Vertex>> partition = graph1.IsTree() ?
					graph1.PartitionTree(_info.DesiredSubgraphSize) :
					graph1.Partition(minSize, maxSize, _info.Tolerance);

				// The oversized part is replaced by the new pieces, and their nodes are remapped
				// to them.
				parts.Remove(set);
				foreach (Set<Vertex> part in partition)
				{
					ElementCollection newSet = new ElementCollection();
					parts.Add(newSet);

					foreach (Vertex vertex in part)
					{
						INode node = mapVertices[vertex];
						newSet.Add(node);
						partitionMap[node] = newSet;
					}
				}
			}

			// Only links between nodes with same color of ArrayList remain in ArrayList.
			foreach (ILink link in _graph.Links)
			{
				// Links are attached only now, after all moves and splits, so each lands in its
				// nodes' final part.
				ElementCollection firstPart = partitionMap[link.Origin];
				ElementCollection secondPart = partitionMap[link.Destination];
				if (firstPart == secondPart)
					firstPart.Add(link);
			}

			return parts;
		}

		/// <summary>
		/// Groups container nodes into stars for the second tier. Each node with exactly one link
		/// joins, together with that link, the part of the node at its other end. Every node left
		/// over becomes a part of its own.
		/// </summary>
		private List<ElementCollection> Get1StarTreePartition(ElementCollection items,
			Dictionary<INode, ElementCollection> partitionMap)
		{
			List<ElementCollection> result = new List<ElementCollection>();

			Set<IElement> partitioned = new Set<IElement>();
			foreach (IElement element in items)
			{
				INode node = element as INode;
				// The partitioned check stops a leaf from being handled twice. It also stops a
				// node already used as a center from becoming another star's leaf, as happens when
				// two single-link nodes link only to each other.
				if (node != null &&
					node.InLinks.Count + node.OutLinks.Count == 1 &&
					!partitioned.Contains(element))
				{
					ILink link = null;
					INode center = null;

					if (node.InLinks.Count > 0)
					{
						link = node.InLinks[0];
						center = link.Origin;
					}
					else
					{
						link = node.OutLinks[0];
						center = link.Destination;
					}

					ElementCollection part = null;
					// A center that already heads or sits in a star is reused, so all leaves of
					// one node share a part.
					foreach (ElementCollection set in result)
					{
						if (set.Contains(center))
						{
							part = set;
							break;
						}
					}

					if (part == null)
					{
						part = new ElementCollection();
						part.Add(center);
						partitioned.Add(center);
						result.Add(part);
						partitionMap[center] = part;
					}

					part.Add(link);
					part.Add(node);
					partitioned.Add(link);
					partitioned.Add(node);
					partitionMap[node] = part;
				}
			}

			// Any node not placed in a star, such as one with two or more links and no leaves,
			// becomes a single-node part, so every node ends up mapped.
			foreach (IElement element in items)
			{
				INode node = element as INode;
				if (node != null && !partitioned.Contains(node))
				{
					ElementCollection part = new ElementCollection();
					part.Add(node);
					result.Add(part);
					partitionMap[node] = part;
				}
			}

			// Sorting puts nodes ahead of links, so items[0] in GetBounds is a node.
			NodesBeforeLinksComparer comparer = new NodesBeforeLinksComparer();
			foreach (ElementCollection set in result)
				set.Sort(comparer);

			return result;
		}

		/// <summary>
		/// Orders elements by one key, 0 for an INode and 1 for anything else, so an ascending sort
		/// puts nodes before links. Two nodes, or two non-nodes, compare equal.
		/// </summary>
		private class NodesBeforeLinksComparer : IComparer, IComparer<IElement>
		{
			public int Compare(object x, object y)
			{
				int a = (x as INode == null) ? 1 : 0;
				int b = (y as INode == null) ? 1 : 0;
				return a.CompareTo(b);
			}

			public int Compare(IElement x, IElement y)
			{
				int a = (x as INode == null) ? 1 : 0;
				int b = (y as INode == null) ? 1 : 0;
				return a.CompareTo(b);
			}
		}

		/// <summary>
		/// Builds a Graph with one Vertex per list entry and one weight-1 Edge for each link of
		/// igraph whose two ends are both in the list. The maps let callers turn vertices and edges
		/// back into nodes and links. Each entry is cast to INode, so a non-node entry throws.
		/// </summary>
		private static Graph GraphFromNodes<T>(IGraph igraph, List<T> nodes,
			Dictionary<Vertex, INode> nodesMap, 
			Dictionary<Edge, ILink> linksMap)
			where T : IElement
		{
			Graph graph = new Graph();

			Dictionary<INode, Vertex> vertices = new Dictionary<INode, Vertex>();
			foreach (T next in nodes)
			{
				INode nextNode = (INode)next;
				Vertex v = new Vertex();
				graph.Vertices.Add(v);
				nodesMap[v] = nextNode;
				vertices[nextNode] = v;
			}

			foreach (ILink link in igraph.Links)
			{
				if (vertices.ContainsKey(link.Origin) &&
					vertices.ContainsKey(link.Destination))
				{
					Vertex source = vertices[link.Origin];
					Vertex target = vertices[link.Destination];
					Edge e = graph.AddEdge(source, target);
					linksMap[e] = link;
					e.Weight = 1F;
				}
			}

			return graph;
		}

		/// <summary>
		/// Like GraphFromNodes, but reads both nodes and links from the collection alone. Non-node
		/// entries are skipped when making vertices, and only links present in the collection with
		/// both ends included become edges.
		/// </summary>
		private static Graph GraphFromElements(ElementCollection elements,
			Dictionary<Vertex, INode> nodesMap, Dictionary<Edge, ILink> linksMap)
		{
			Graph graph = new Graph();

			Dictionary<INode, Vertex> vertices = new Dictionary<INode, Vertex>();
			foreach (IElement next in elements)
			{
				INode nextNode = next as INode;
				if (nextNode != null)
				{
					Vertex v = new Vertex();
					graph.Vertices.Add(v);
					nodesMap[v] = nextNode;
					vertices[nextNode] = v;
				}
			}

			foreach (IElement el in elements)
			{
				ILink link = el as ILink;
				if (link != null &&
					vertices.ContainsKey(link.Origin) &&
					vertices.ContainsKey(link.Destination))
				{
					Vertex source = vertices[link.Origin];
					Vertex target = vertices[link.Destination];
					Edge e = graph.AddEdge(source, target);
					linksMap[e] = link;
					e.Weight = 1F;
				}
			}

			return graph;
		}

		/// <summary>
		/// Runs one tier and returns how many real links were re-routed along virtual links. Each
		/// part is laid out and replaced by a virtual container sized to its bounds. Links between
		/// parts are bundled into virtual links between containers, and the containers are laid
		/// out. The parts and bundled links are then moved to match.
		/// </summary>
		private int ArrangePartition(ElementCollection items,
			List<ElementCollection> partition, 
			Dictionary<INode, ElementCollection> partitionMap, 
			int level)
		{
			// containers
			Dictionary<ElementCollection, INode> partitionContainers =
				new Dictionary<ElementCollection, INode>();

			ElementCollection virtualItems = new ElementCollection();
			LinkCollection virtualLinks = new LinkCollection();

			// initial layout
			foreach (ElementCollection s in partition)
			{
				// Empty parts get no container and are skipped again in every later loop that
				// looks a container up.
				if (s.Count == 0)
					continue;

				// At level 0 the custom layout runs first, then the tree layout if the part's
				// nodes form a tree, then the general subgraph layout; each delegate that returns
				// false hands over to the next. Level 1 parts are the stars from
				// Get1StarTreePartition and use only the midtree layout.
				if (level == 0)
				{
					if (!ArrangeCustom(s) &&
						!ArrangeTree(s))
						ArrangeGraph(s);
				}
				else if (level == 1)
					ArrangeMidtree(s);

				foreach (IElement element in s)
				{
					// Elements are refreshed, and links marked modified, after the delegate runs
					// and before the part's bounds are measured for its container.
					element.UpdateFromSource();
					if (element is ILink)
						(element as ILink).IsModified = true;
				}

				// create funny container and add to master layout
				INode virtualNode = _graph.CreateVirtualNode(GetBounds(s, _info.RotateSubgraphs));
				partitionContainers[s] = virtualNode;
				virtualItems.Add(virtualNode);
			}

			// virtual links
			Dictionary<ILink, List<ILink>> linkMap = new Dictionary<ILink, List<ILink>>();

			Set<ILink> reverse = new Set<ILink>();
			foreach (IElement item in items)
			{
				ILink link = item as ILink;
				if (link != null)
				{
					// Both ends of every link in items must map to a part that has a container. A
					// link inside one part is left to that part's own layout.
					ElementCollection set1 = partitionMap[link.Origin];
					ElementCollection set2 = partitionMap[link.Destination];

					INode c1 = partitionContainers[set1];
					INode c2 = partitionContainers[set2];

					if (set1 != set2)
					{
						ILink virtualLink;

						// GetCommonLinks looks in both directions, so all real links between two
						// parts share one virtual link whichever way they run. For example, a link
						// from part B to part A, added after a virtual link from A to B was made,
						// is recorded in reverse.
						LinkCollection commonLinks = GetCommonLinks(c1, c2);
						if (commonLinks.Count == 0)
						{
							virtualLink = _graph.CreateVirtualLink(c1, c2);
							virtualItems.Add(virtualLink);
							virtualLinks.Add(virtualLink);
							linkMap[virtualLink] = new List<ILink>();
						}
						else
							virtualLink = commonLinks[0];

						linkMap[virtualLink].Add(link);
						if (virtualLink.Origin == c2)
							reverse.Add(link);
					}
				}
			}

			foreach (ILink virtualLink in linkMap.Keys)
			{
				List<ILink> realLinks = linkMap[virtualLink];
				bool sameOrigin = true;

				bool sameDestination = true;

				// When all bundled links share an origin, the virtual link's first point is set to
				// that origin's center, and likewise the last point for a shared destination. With
				// a single bundled link, both apply.
				for (int j = 0; j < realLinks.Count - 1; j++)
				{
					if (realLinks[j].Origin != realLinks[j + 1].Origin)
						sameOrigin = false;

					if (realLinks[j].Destination != realLinks[j + 1].Destination)
						sameDestination = false;

					if (!sameOrigin && !sameDestination)
						break;
				}

				if (sameOrigin)
				{
					virtualLink.Points.First = realLinks[0].Origin.Center;
					virtualLink.IsModified = true;
				}
				if (sameDestination)
				{
					virtualLink.Points.Last = realLinks[0].Destination.Center;
					virtualLink.IsModified = true;
				}

				if (virtualLink.IsModified)
					virtualLink.Update();
			}

			// arrange master layout
			if (level == 0 && _info.UseAdditionalPartitioning)
			{
				List<ElementCollection> partition2 = null;
				Dictionary<INode, ElementCollection> partitionMap2 = new Dictionary<INode, ElementCollection>();

				partition2 = Get1StarTreePartition(virtualItems, partitionMap2);
				ArrangePartition(virtualItems, partition2, partitionMap2, 1);
			}
			else
				ArrangeMaster(virtualItems);

			// apply arranged master layout
			foreach (IElement element in virtualItems)
			{
				// Refreshed after the master layout and before any container center is read below.
				element.UpdateFromSource();
				if (element is ILink)
					(element as ILink).IsModified = true;
			}

			// re-arrange internals
			foreach (ElementCollection s in partition)
			{
				if (s.Count == 0)
					continue;

				// Each part is moved so the center of its node bounds matches its container's
				// center; the part's link points move by the same amount.
				OffsetSubgraph(s, partitionContainers[s]);
			}

			// rotate, flip
			if (_info.RotateSubgraphs)
			{
				// Tries 36 rotations in 10-degree steps, 0 to 350, each with and without a
				// horizontal mirror. It keeps the one with the smallest summed distance along the
				// part's crossing links. The strict comparison keeps the earliest of equal scores,
				// so a part with no crossing links scores 0 everywhere and stays unrotated and
				// unmirrored.
				foreach (ElementCollection set in partition)
				{
					if (set.Count == 0)
						continue;

					INode virtualNode = partitionContainers[set];
					Point flipCenter = virtualNode.Center;
					// collect virtual links connected to sub-graph
					List<ILink> affectedLinks = new List<ILink>();
					// Every link of a container here is a virtual link made in this pass, so
					// linkMap has an entry for each.
					foreach (ILink link in GetAllLinks(virtualNode))
						affectedLinks.AddRange(linkMap[link]);

					// look for best angle
					double bestScore = double.MaxValue;
					double bestAngle = 0.0;
					bool bestFlip = false;

					for (int i = 0; i < 36; i++)
					{
						double score = EvalTransform(set, affectedLinks,
							flipCenter, false, i * 10);

						if (bestScore > score)
						{
							bestScore = score;
							bestAngle = i * 10;
							bestFlip = false;
						}

						score = EvalTransform(set, affectedLinks,
							flipCenter, true, i * 10);

						if (bestScore > score)
						{
							bestScore = score;
							bestAngle = i * 10;
							bestFlip = true;
						}
					}

					ApplyTransform(set, flipCenter, bestFlip, bestAngle);
				}
			}

			// update transformed elements
			foreach (ElementCollection part in partition)
			{
				// Runs after offsetting and rotating, and before the crossing links below are
				// re-routed.
				foreach (IElement element in part)
					element.Update();
			}

			// the virtual links now cover the real links,
			// but we need them be forked correctly and possibly reversed
			int shift = 0;
			foreach (ILink virtualLink in virtualLinks)
			{
				List<ILink> realLinks = linkMap[virtualLink];

				foreach (ILink realLink in realLinks)
				{
					realLink.UpdateFromSource();
					realLink.IsModified = true;
				}

				List<ILink> sortedLinks = 
					new List<ILink>(realLinks);

				// sort by direction towards the link
				if (sortedLinks.Count > 1)
				{
					sortedLinks.Sort(new AngleComparer(reverse, virtualLink));
				}

				// compute the shifting offset
				double delta = 5.0 * _info.UnitsPerPixel;
				double offset = -delta * (sortedLinks.Count - 1) / 2.0;
				foreach (ILink realLink in sortedLinks)
				{
					List<Point> points = 
						new List<Point>(virtualLink.Points);

					// shorten the virtual link
					bool isReverse = reverse.Contains(realLink);

					// Both ends are pulled back along their end segments by 10 pixels, but never
					// to less than a third of the segment. With UnitsPerPixel 1, a 60-unit segment
					// becomes 50 (max of 20 and 50) and a 12-unit one becomes 4 (max of 4 and 2).
					// This needs at least two points on the virtual link.
					double angle = 0.0, distance = 0.0;
					Convert.CartesianToPolar(points[1], points[0], ref angle, ref distance);
					distance = Math.Max(distance / 3.0, distance - 10.0 * _info.UnitsPerPixel);
					Point shortened = Convert.PolarToCartesian(points[1], angle, distance);
					points[0] = shortened;

					Convert.CartesianToPolar(points[points.Count - 2], points[points.Count - 1],
						ref angle, ref distance);
					distance = Math.Max(distance / 3.0, distance - 10.0 * _info.UnitsPerPixel);
					shortened = Convert.PolarToCartesian(points[points.Count - 2], angle, distance);
					points[points.Count - 1] = shortened;

					// The shift direction is 90 degrees less than the polar angle of the last
					// segment, measured from its second-to-last point to its last.
					double shiftAngle = angle - 90.0;

					realLink.UpdateFromSource();
					realLink.IsModified = true;
					// At level 1 the real links are the level-0 virtual links. Such a link takes
					// the shortened points unchanged, with no offset, and reversed when it runs
					// against the bundle.
					if (realLink.IsVirtual)
					{
						realLink.Points.Clear();
						realLink.Points.AddRange(points);
						if (isReverse)
							realLink.Points.Reverse();
					}
					else
					{
						// for programmatically created links
						realLink.Points.RemoveRange(1, realLink.Points.Count - 2);

						// Only the link's own first and last points remain. Every shifted bundle
						// point goes between them, in order, or in reverse order when each is
						// inserted at index 1, so the route still starts at the link's origin.
						for (int j = 0; j < points.Count; j++)
						{
							Point newPoint =
								Convert.PolarToCartesian(points[j], shiftAngle, offset);
							// forked links should have direction preserved
							if (isReverse)
								realLink.Points.Insert(1, newPoint);
							else
								realLink.Points.Insert(j + 1, newPoint);
						}
					}

					realLink.Update();
					++shift;

					offset += delta;
				}
			}

			// remove virtual containers
			foreach (IElement element in virtualItems)
			{
				// Every virtual node and link this pass created is removed, leaving only the real
				// elements in the graph.
				if (element is INode)
					_graph.RemoveVirtualNode(element as INode);
				else if (element is ILink)
					_graph.RemoveVirtualLink(element as ILink);
			}

			return shift;
		}

		/// <summary>
		/// Async twin of ArrangePartition with the same steps. It uses the async delegates, awaits
		/// the tier recursion and the master layout, and returns true instead of a link count.
		/// </summary>
		private async Task<bool> ArrangePartitionAsync(ElementCollection items,
			List<ElementCollection> partition,
			Dictionary<INode, ElementCollection> partitionMap,
			int level)
		{
			Dictionary<ElementCollection, INode> partitionContainers = 
				new Dictionary<ElementCollection, INode>();

			ElementCollection virtualItems = new ElementCollection();
			LinkCollection virtualLinks = new LinkCollection();

			List<Task<bool>> layoutTasks = new List<Task<bool>>();

			foreach (ElementCollection s in partition)
			{
				if (s.Count == 0)
					continue;

				// ArrangeSubAsync keeps the custom, then tree, then subgraph order of the
				// synchronous pass.
				if (level == 0)
					layoutTasks.Add(ArrangeSubAsync(s));
				else if (level == 1)
					layoutTasks.Add(ArrangeMidtreeAsync(s));

				// WhenAll is awaited inside the loop, so each part's task, and any still pending,
				// completes before the next part's task is created. Parts are therefore laid out
				// one after another.
				await Task.WhenAll(layoutTasks);
			}

			// This loop covers every part, empty ones included, so an empty part also gets a
			// container, built from the zero-sized Rect that GetBounds returns.
			foreach (ElementCollection s in partition)
			{
				foreach (IElement element in s)
				{
					element.UpdateFromSource();
					if (element is ILink)
						(element as ILink).IsModified = true;
				}

				// create funny container and add to master layout
				INode virtualNode = _graph.CreateVirtualNode(GetBounds(s, _info.RotateSubgraphs));
				partitionContainers[s] = virtualNode;
				virtualItems.Add(virtualNode);
			}

			Dictionary<ILink, List<ILink>> linkMap = new Dictionary<ILink, List<ILink>>();

			Set<ILink> reverse = new Set<ILink>();
			foreach (IElement item in items)
			{
				ILink link = item as ILink;
				if (link != null)
				{
					ElementCollection set1 = partitionMap[link.Origin];
					ElementCollection set2 = partitionMap[link.Destination];

					INode c1 = partitionContainers[set1];
					INode c2 = partitionContainers[set2];

					if (set1 != set2)
					{
						ILink virtualLink;

						LinkCollection commonLinks = GetCommonLinks(c1, c2);
						if (commonLinks.Count == 0)
						{
							virtualLink = _graph.CreateVirtualLink(c1, c2);
							virtualItems.Add(virtualLink);
							virtualLinks.Add(virtualLink);
							linkMap[virtualLink] = new List<ILink>();
						}
						else
							virtualLink = commonLinks[0];

						linkMap[virtualLink].Add(link);
						if (virtualLink.Origin == c2)
							reverse.Add(link);
					}
				}
			}

			foreach (ILink virtualLink in linkMap.Keys)
			{
				List<ILink> realLinks = linkMap[virtualLink];
				bool sameOrigin = true;

				bool sameDestination = true;

				for (int j = 0; j < realLinks.Count - 1; j++)
				{
					if (realLinks[j].Origin != realLinks[j + 1].Origin)
						sameOrigin = false;

					if (realLinks[j].Destination != realLinks[j + 1].Destination)
						sameDestination = false;

					if (!sameOrigin && !sameDestination)
						break;
				}

				if (sameOrigin)
				{
					virtualLink.Points.First = realLinks[0].Origin.Center;
					virtualLink.IsModified = true;
				}

				if (sameDestination)
				{
					virtualLink.Points.Last = realLinks[0].Destination.Center;
					virtualLink.IsModified = true;
				}

				if (virtualLink.IsModified)
					virtualLink.Update();
			}

			if (level == 0 && _info.UseAdditionalPartitioning)
			{
				List<ElementCollection> partition2 = null;
				Dictionary<INode, ElementCollection> partitionMap2 = new Dictionary<INode, ElementCollection>();

				partition2 = Get1StarTreePartition(virtualItems, partitionMap2);
				// The recursion's result is discarded. Its level-1 pass uses ArrangeMidtreeAsync
				// for the stars and then ArrangeMasterAsync.
				await ArrangePartitionAsync(virtualItems, partition2, partitionMap2, 1);
			}
			else
				await ArrangeMasterAsync(virtualItems);

			foreach (IElement element in virtualItems)
			{
				element.UpdateFromSource();
				if (element is ILink)
					(element as ILink).IsModified = true;
			}

			foreach (ElementCollection s in partition)
			{
				if (s.Count == 0)
					continue;
				OffsetSubgraph(s, partitionContainers[s]);
			}

			if (_info.RotateSubgraphs)
			{
				foreach (ElementCollection set in partition)
				{
					if (set.Count == 0)
						continue;

					INode virtualNode = partitionContainers[set];
					Point flipCenter = virtualNode.Center;

					List<ILink> affectedLinks = new List<ILink>();
					foreach (ILink link in GetAllLinks(virtualNode))
						affectedLinks.AddRange(linkMap[link]);

					double bestScore = double.MaxValue;
					double bestAngle = 0.0;
					bool bestFlip = false;

					for (int i = 0; i < 36; i++)
					{
						double score = EvalTransform(set, affectedLinks,
							flipCenter, false, i * 10);

						if (bestScore > score)
						{
							bestScore = score;
							bestAngle = i * 10;
							bestFlip = false;
						}

						score = EvalTransform(set, affectedLinks,
							flipCenter, true, i * 10);

						if (bestScore > score)
						{
							bestScore = score;
							bestAngle = i * 10;
							bestFlip = true;
						}
					}

					ApplyTransform(set, flipCenter, bestFlip, bestAngle);
				}
			}

			foreach (ElementCollection part in partition)
			{
				foreach (IElement element in part)
					element.Update();
			}

			// Link re-routing below follows the same spacing, shortening and insertion rules as
			// ArrangePartition; shift is counted but not returned.
			int shift = 0;
			foreach (ILink virtualLink in virtualLinks)
			{
				List<ILink> realLinks = linkMap[virtualLink];

				foreach (ILink realLink in realLinks)
				{
					realLink.UpdateFromSource();
					realLink.IsModified = true;
				}

				List<ILink> sortedLinks = new List<ILink>(realLinks);

				if (sortedLinks.Count > 1)
				{
					sortedLinks.Sort(new AngleComparer(
						reverse, virtualLink));
				}

				double delta = 5.0 * _info.UnitsPerPixel;
				double offset = -delta * (sortedLinks.Count - 1) / 2.0;
				foreach (ILink realLink in sortedLinks)
				{
					List<Point> points =
						new List<Point>(virtualLink.Points);

					// shorten the virtual link
					bool isReverse = reverse.Contains(realLink);

					double angle = 0.0, distance = 0.0;
					Convert.CartesianToPolar(points[1], points[0], ref angle, ref distance);
					distance = Math.Max(distance / 3.0, distance - 10.0 * _info.UnitsPerPixel);
					Point shortened = Convert.PolarToCartesian(points[1], angle, distance);
					points[0] = shortened;

					Convert.CartesianToPolar(points[points.Count - 2], points[points.Count - 1],
						ref angle, ref distance);
					distance = Math.Max(distance / 3.0, distance - 10.0 * _info.UnitsPerPixel);
					shortened = Convert.PolarToCartesian(
						points[points.Count - 2], angle, distance);
					points[points.Count - 1] = shortened;

					double shiftAngle = angle - 90.0;

					realLink.UpdateFromSource();
					realLink.IsModified = true;
					if (realLink.IsVirtual)
					{
						realLink.Points.Clear();
						realLink.Points.AddRange(points);
						if (isReverse)
							realLink.Points.Reverse();
					}
					else
					{
						// for programmatically created links
						realLink.Points.RemoveRange(1, realLink.Points.Count - 2);

						for (int j = 0; j < points.Count; j++)
						{
							Point newPoint =
								Convert.PolarToCartesian(points[j], shiftAngle, offset);

							if (isReverse)
								realLink.Points.Insert(1, newPoint);
							else
								realLink.Points.Insert(j + 1, newPoint);
						}
					}

					realLink.Update();
					++shift;
					offset += delta;
				}
			}

			foreach (IElement element in virtualItems)
			{
				if (element is INode)
					_graph.RemoveVirtualNode(element as INode);
				else if (element is ILink)
					_graph.RemoveVirtualLink(element as ILink);
			}

			return true;
		}

		/// <summary>
		/// Collects a node's incoming and outgoing links into one new collection.
		/// </summary>
		private LinkCollection GetAllLinks(INode node)
		{
			LinkCollection links = new LinkCollection();
			links.AddRange(node.InLinks);
			links.AddRange(node.OutLinks);
			return links;
		}

		/// <summary>
		/// Used on level-0 parts. It succeeds only if the part's nodes form a tree and
		/// SubtreeLayout is set, and then returns that delegate's result. A false result lets the
		/// caller fall back to the subgraph layout.
		/// </summary>
		private bool ArrangeTree(ElementCollection items)
		{
			NodeCollection nodes = new NodeCollection();

			foreach (IElement el in items)
			{
				INode nd = el as INode;
				if (nd != null)
					nodes.Add(nd);
			}

			Dictionary<Vertex, INode> vertices = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> edges = new Dictionary<Edge, ILink>();

			// Links come from the whole graph here, not from items, so a link between two of the
			// part's nodes counts even if the part does not list it.
			Graph graph = GraphFromNodes<INode>(_graph, nodes, vertices, edges);
			if (!graph.IsTree())
				return false;

			if (_info.SubtreeLayout == null)
				return false;

			return _info.SubtreeLayout(_graph, items);
		}

		/// <summary>
		/// Used on level-1 star parts. Unlike ArrangeTree, it builds the graph from the part's own
		/// nodes and links through GraphFromElements.
		/// </summary>
		private bool ArrangeMidtree(ElementCollection items)
		{
			// as it is now only trees are expected
			Dictionary<Vertex, INode> vertices = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> edges = new Dictionary<Edge, ILink>();

			Graph graph = GraphFromElements(items, vertices, edges);
			if (!graph.IsTree())
				return false;

			if (_info.MidtreeLayout == null)
				return false;

			return _info.MidtreeLayout(_graph, items);
		}

		/// <summary>
		/// Last resort for level-0 parts; with no SubgraphLayout set it returns false and the part
		/// keeps its current layout.
		/// </summary>
		private bool ArrangeGraph(ElementCollection items)
		{
			if (_info.SubgraphLayout == null)
				return false;

			return _info.SubgraphLayout(_graph, items);
		}

		/// <summary>
		/// Async counterpart of ArrangeTree, with the same tree test, calling AsyncSubtreeLayout.
		/// </summary>
		private async Task<bool> ArrangeTreeAsync(ElementCollection items)
		{
			NodeCollection nodes = new NodeCollection();

			foreach (IElement el in items)
			{
				INode nd = el as INode;
				if (nd != null)
					nodes.Add(nd);
			}

			Dictionary<Vertex, INode> vertices = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> edges = new Dictionary<Edge, ILink>();

			Graph graph = GraphFromNodes<INode>(_graph, nodes, vertices, edges);
			if (!graph.IsTree())
				return false;

			if (_info.AsyncSubtreeLayout == null)
				return false;

			return await _info.AsyncSubtreeLayout(_graph, items);
		}

		/// <summary>
		/// Async counterpart of ArrangeMidtree, calling AsyncMidtreeLayout.
		/// </summary>
		private async Task<bool> ArrangeMidtreeAsync(ElementCollection items)
		{
			// as it is now only trees are expected
			Dictionary<Vertex, INode> vertices = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> edges = new Dictionary<Edge, ILink>();

			Graph graph = GraphFromElements(items, vertices, edges);
			if (!graph.IsTree())
				return false;

			if (_info.AsyncMidtreeLayout == null)
				return false;

			return await _info.AsyncMidtreeLayout(_graph, items);
		}

		private async Task<bool> ArrangeGraphAsync(ElementCollection items)
		{
			if (_info.AsyncSubgraphLayout == null)
				return false;

			return await _info.AsyncSubgraphLayout(_graph, items);
		}

		/// <summary>
		/// Tries the synchronous custom layout, then the async tree layout, then the async subgraph
		/// layout, each only if the one before returned false. It returns true when custom or tree
		/// succeeds, otherwise the subgraph result.
		/// </summary>
		private async Task<bool> ArrangeSubAsync(ElementCollection items)
		{
			if (!ArrangeCustom(items))
			{
				if (!await ArrangeTreeAsync(items))
					return (await ArrangeGraphAsync(items));
			}

			return true;
		}

		/// <summary>
		/// Lays out the containers with AsyncMasterLayout when it is set; otherwise returns false
		/// and leaves them where they are.
		/// </summary>
		private async Task<bool> ArrangeMasterAsync(ElementCollection items)
		{
			if (_info.AsyncMasterLayout == null)
				return false;

			return await _info.AsyncMasterLayout(_graph, items);
		}

		/// <summary>
		/// Runs the caller's CustomLayout first for every level-0 part; a true result skips the
		/// tree and subgraph layouts.
		/// </summary>
		private bool ArrangeCustom(ElementCollection items)
		{
			if (_info.CustomLayout == null)
				return false;

			return _info.CustomLayout(_graph, items);
		}

		/// <summary>
		/// Lays out one tier's container nodes and virtual links; ArrangePartition does not check
		/// the result.
		/// </summary>
		private bool ArrangeMaster(ElementCollection items)
		{
			if (_info.MasterLayout == null)
				return false;

			return _info.MasterLayout(_graph, items);
		}

		// Offsets subgraph so that its center is at the center of given container.
		private void OffsetSubgraph(ElementCollection subgraph, INode container)
		{
			// Bounds are measured unsquared, so the part's real node extent is centered, not the
			// squared container size. For example, a part centered at (10, 10) in a container
			// centered at (50, 30) moves by (40, 20).
			Rect bounds = GetBounds(subgraph, false);
			Point center = GetCenter(bounds);
			Point o = container.Center;

			double deltaX = o.X - center.X;
			double deltaY = o.Y - center.Y;

			foreach (IElement item in subgraph)
			{
				INode node = item as INode;
				if (node != null)
				{
					Rect r = node.Bounds;
					r.X += deltaX;
					r.Y += deltaY;
					node.Bounds = r;
				}
				else
				{
					ILink link = item as ILink;
					if (link != null)
						for (int i = 0; i < link.Points.Count; i++)
						{
							Point p = link.Points[i];
							p.X += deltaX;
							p.Y += deltaY;
							link.Points[i] = p;
						}
				}
			}
		}

		private Point GetCenter(Rect r)
		{
			return new Point(
				r.X + r.Width / 2,
				r.Y + r.Height / 2);
		}

		/// <summary>
		/// Returns the union of the node bounds in items, ignoring link points apart from the seed
		/// below. An empty collection gives a zero-sized Rect at the origin.
		/// </summary>
		private Rect GetBounds(ElementCollection items, bool square)
		{
			if (items.Count == 0)
				return new Rect();

			// The seed is items[0], so a link in first place would have its bounds included. Every
			// part built here lists its nodes before its links.
			Rect result = items[0].GetBounds();

			foreach (IElement item in items)
			{
				if (item is INode)
					result.Union(item.GetBounds());
			}

			if (square)
			{
				// Inflate grows both opposite sides by the amount given, so the shorter side gains
				// the full difference and the center stays put: 100 by 40 becomes 100 by 100.
				if (result.Width > result.Height)
				{
					result.Inflate(0,
						(result.Width - result.Height) / 2.0);
				}
				else
				{
					result.Inflate(
						(result.Height - result.Width) / 2.0,
						0);
				}
			}

			return result;
		}

		/// <summary>
		/// Finds links joining the two nodes in either direction, listing node1's outgoing ones
		/// first.
		/// </summary>
		private LinkCollection GetCommonLinks(INode node1, INode node2)
		{
			LinkCollection result = new LinkCollection();

			foreach (ILink link in node1.OutLinks)
			{
				if (link.Destination == node2)
					result.Add(link);
			}

			foreach (ILink link in node1.InLinks)
			{
				if (link.Origin == node2)
					result.Add(link);
			}

			return result;
		}

		/// <summary>
		/// Scores a candidate mirror and rotation without moving anything. For each crossing link,
		/// the end inside the part (the origin if it belongs to the part, else the destination) is
		/// transformed about the pivot. Its straight-line distance to the unmoved other end is
		/// added to the score; lower is better.
		/// </summary>
		private double EvalTransform(ElementCollection subset,
			List<ILink> externalLinks,
			Point pivot,
			bool flip, double angle)
		{
			Set<INode> nodes = new Set<INode>();
			foreach (IElement element in subset)
			{
				INode node = element as INode;
				if (node != null)
					nodes.Add(node);
			}

			double score = 0.0;
			foreach (ILink link in externalLinks)
			{
				// s stands for subgraph node,
				// ex stands for external node which may or may not be in another subgraph
				bool isFirstInternal =
					nodes.Contains(link.Origin);

				Point sCenter = isFirstInternal ?
					link.Origin.Center : link.Destination.Center;
				Point exCenter = isFirstInternal ?
					link.Destination.Center : link.Origin.Center;

				// Mirroring is about the vertical line through the pivot and comes before
				// rotating, as in TransformPoint, so the scored position matches what
				// ApplyTransform produces. For example, with pivot X 50, X 70 becomes 30.
				if (flip)
				{
					double d = sCenter.X - pivot.X;
					sCenter.X = pivot.X - d;
				}

				transformHelper.CenterX = pivot.X;
				transformHelper.CenterY = pivot.Y;
				transformHelper.Angle = angle;
				Point np = transformHelper.Transform(sCenter);

				score += Utilities.Distance(np, exCenter);
			}

			return score;
		}

		/// <summary>
		/// Moves a part to the chosen mirror and rotation. Each node keeps its size and is
		/// re-centered on its transformed center, so it changes position but not shape, and every
		/// link point is transformed on its own.
		/// </summary>
		private void ApplyTransform(ElementCollection subset,
			Point pivot,
			bool flip, double angle)
		{
			foreach (IElement element in subset)
			{
				INode node = element as INode;
				ILink link;
				if (node != null)
				{
					Point center = TransformPoint(node.Center, pivot, flip, angle);

					Rect b = node.Bounds;
					b.X = center.X - b.Width / 2;
					b.Y = center.Y - b.Height / 2;
					node.Bounds = b;
				}
				else
				{
					link = element as ILink;
					if (link != null)
					{
						for (int i = 0; i < link.Points.Count; i++)
						{
							link.Points[i] = TransformPoint(link.Points[i],
								pivot, flip, angle);
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors X about the pivot if asked, then rotates about the pivot by angle degrees
		/// through the shared RotateTransform, where positive angles turn clockwise on screen.
		/// </summary>
		private Point TransformPoint(Point point, Point pivot,
			bool flip, double angle)
		{
			if (flip)
			{
				double d = point.X - pivot.X;
				point.X = pivot.X - d;
			}

			transformHelper.CenterX = pivot.X;
			transformHelper.CenterY = pivot.Y;
			transformHelper.Angle = angle;
			return transformHelper.Transform(point);
		}
	}
}
