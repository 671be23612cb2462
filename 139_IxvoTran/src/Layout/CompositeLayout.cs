/*
 * Lays out a graph in two tiers. It splits the nodes into groups and arranges each group with a
 * layout delegate from the info object. It then stands each group in for one virtual node sized to
 * the group's bounds, arranges those virtual nodes with a master layout, and moves each group onto
 * its virtual node. Each partition method fills a map from node to group; links with both ends in
 * one group join that group, and the other links are bundled under virtual links between the
 * groups. Afterwards the groups may be rotated or mirrored to shorten those bundled links, and the
 * bundled links are rerouted along their virtual link's path. _graph and _info are set by each
 * Arrange call and read by every helper, and transformHelper is scratch state that is reset before
 * each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Graphs;
using IxvoTran.Geometry2D;
using Convert = IxvoTran.Geometry2D.Convert;

namespace IxvoTran.Layout
{
	[Access(AccessType.Public)]
	internal class CompositeLayout
	{
		/// <summary>
		/// The graph being laid out. The helpers read its links and create and remove virtual nodes
		/// and links on it.
		/// </summary>
		private IGraph _graph;
		/// <summary>
		/// The settings and layout delegates for the current Arrange call.
		/// </summary>
		private CompositeLayoutInfo _info;
		/// <summary>
		/// A single rotation that EvalTransform and TransformPoint reuse, setting its center and
		/// angle before every transform.
		/// </summary>
		private RotateTransform transformHelper;

		/// <summary>
		/// Initializes a new instance of the <see cref="CompositeLayout"/> class.
		/// </summary>
		public CompositeLayout()
		{
			this.transformHelper = new RotateTransform();
		}

		#region Layout methods

		/// <summary>
		/// Calculates layout of a graph using automatic partition method.
		/// </summary>
		public bool Arrange(IGraph graph, CompositeLayoutInfo info)
		{
			// With no custom partition, choosing PartitionMethod.Custom makes Arrange return
			// false.
			return Arrange(graph, info, null, null);
		}

		/// <summary>
		/// Calculates layout of a graph using automatic partition method.
		/// </summary>
		public bool Arrange(IGraph graph, CompositeLayoutInfo info, LayoutProgress progress)
		{
			return Arrange(graph, info, null, progress);
		}

		/// <summary>
		/// Calculates layout of a graph supplying custom partition method for graph nodes.
		/// </summary>
		public bool Arrange(IGraph graph, CompositeLayoutInfo info, List<NodeCollection> customPartition, LayoutProgress progress)
		{
			// these fields must be set before GetPartition() is called
			_graph = graph;
			_info = info;

			// Maps each node to the collection that holds it. ArrangePartition looks up both ends
			// of every link here.
			Dictionary<INode, ElementCollection> partitionMap
				= new Dictionary<INode, ElementCollection>();
			List<ElementCollection> partition = null;

			// If PartitionMethod is none of these three values, partition stays null and the
			// method returns false.
			if (info.PartitionMethod == PartitionMethod.BiconnectedComponents)
			{
				partition = GetBlockTreePartition(partitionMap);
			}
			else if (info.PartitionMethod == PartitionMethod.ShortestPath)
			{
				partition = GetPartition(partitionMap);
			}
			else if (info.PartitionMethod == PartitionMethod.Custom)
			{
				if (customPartition == null)
					return false;
				// An empty custom partition counts as success but moves nothing.
				if (customPartition.Count == 0)
					return true;

				partition = new List<ElementCollection>();

				foreach (NodeCollection nodes in customPartition)
				{
					Dictionary<Vertex, INode> nodesMap = new Dictionary<Vertex, INode>();
					Dictionary<Edge, ILink> linksMap = new Dictionary<Edge, ILink>();
					// The graph itself is not used, only its maps: nodesMap gives back this list's
					// nodes, and linksMap gives the graph links with both ends in the list.
					GraphFromNodes(graph, nodes, nodesMap, linksMap);

					ElementCollection collection = new ElementCollection();
					foreach (INode node in nodesMap.Values)
					{
						collection.Add(node);
						// A node that appears in two custom lists is added to both collections but
						// maps to the later one.
						partitionMap[node] = collection;
					}

					foreach (ILink link in linksMap.Values)
						collection.Add(link);

					partition.Add(collection);
				}
			}

			if (partition == null)
				return false;

			// Every node and link. ArrangePartition scans these for links whose ends lie in
			// different groups.
			ElementCollection allItems = new ElementCollection();
			foreach (INode node in _graph.Nodes)
				allItems.Add(node);
			foreach (ILink link in _graph.Links)
				allItems.Add(link);

			// Level 0 is the top tier. The count that ArrangePartition returns is not used.
			ArrangePartition(allItems, partition, partitionMap, 0);
			return true;
		}

		/// <summary>
		/// Gets automatic partition of the graph with k roughly equal components.
		/// Where k is (number of vertices)/(desired size).
		/// </summary>
		private List<ElementCollection> GetPartition(Dictionary<INode, ElementCollection> partitionMap)
		{
			Dictionary<Vertex, INode> nodesMap = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> linksMap = new Dictionary<Edge, ILink>();
			Graph graph = GraphLibUtilities.GraphFromIGraph(_graph, nodesMap, linksMap);

			// A tree goes to PartitionTree with the desired size. Any other graph asks Partition
			// for vertex count / DesiredSubgraphSize parts, using integer division (50 vertices
			// with size 12 give 4), along with the constant 320 and the tolerance.
			Set<Set<Vertex>> partitionSet =
				graph.IsTree() ?
				graph.PartitionTree(_info.DesiredSubgraphSize) :
				graph.Partition(
					graph.Vertices.Count / _info.DesiredSubgraphSize,
					320,
					_info.Tolerance);

			// copy entities from _graph to result partition
			List<ElementCollection> result = new List<ElementCollection>();

			Set<Vertex> assignedVertices = new Set<Vertex>();

			foreach (Set<Vertex> subset in partitionSet)
			{
				ElementCollection collection = new ElementCollection();
				result.Add(collection);

				foreach (Vertex vertex in subset)
				{
					assignedVertices.Add(vertex);
					INode node = nodesMap[vertex];
					collection.Add(node);
					partitionMap[node] = collection;
				}
			}

			// add links whose ends lie in the same component
			foreach (ILink link in _graph.Links)
			{
				// Links that span two groups are left out of every group; ArrangePartition later
				// bundles them under virtual links.
				ElementCollection originItems = partitionMap[link.Origin];
				ElementCollection destinationItems = partitionMap[link.Destination];
				if (originItems == destinationItems)
					originItems.Add(link);
			}

			return result;
		}

        /// <summary>
        /// Gets automatic partition of the graph based on its block and cutpoint graph.
        /// </summary>
        private List<ElementCollection> GetBlockTreePartition(Dictionary<INode, ElementCollection> partitionMap)
        {
            // When set, tree-like pieces may take nodes away from groups that already claimed them
            // (see below).
            bool subtreesAsBlocks = _info.EmphasizeTrees;

            Set<INode> assignedNodes = new Set<INode>();

            Dictionary<Vertex, INode> nodesMap = new Dictionary<Vertex, INode>();
            Dictionary<Edge, ILink> linksMap = new Dictionary<Edge, ILink>();
            IxvoTran.Graphs.Graph graph = GraphLibUtilities.GraphFromIGraph(_graph, nodesMap, linksMap);

            // A tree has no block with more than two vertices, so the block step would find
            // nothing, and the shortest-path partition is used instead.
            if (graph.IsTree())
                return GetPartition(partitionMap);

            BlockCutpointGraph blockCutpointGraph = new BlockCutpointGraph(graph);

            List<Graph> blocks = new List<Graph>();
            List<Vertex> blockNodes = new List<Vertex>();

            // Block vertices are told apart from cutpoint vertices. Only blocks larger than a
            // single edge become groups of their own, and their vertices are remembered so they
            // can be removed.
            foreach (Vertex v in blockCutpointGraph.Vertices)
            {
                if (blockCutpointGraph.IsBnode(v))
                {
                    Graph block = blockCutpointGraph.GetBlock(v);
                    if (block.Vertices.Count > 2)
                    {
                        blocks.Add(block);
                        blockNodes.Add(v);
                    }
                }
            }

            List<ElementCollection> result = new List<ElementCollection>();

            // Add blocks with more than two vertices
            foreach (Graph block in blocks)
            {
                ElementCollection collection = new ElementCollection();
                result.Add(collection);

                foreach (Vertex blockV in block.Vertices)
                {
                    Vertex v = blockV;

                    // The block's vertices are copies. vertexCopyToOrigMap leads back to the
                    // vertex of graph, and nodesMap leads from there to the node.
                    INode node = nodesMap[block.vertexCopyToOrigMap[v]];

                    // A cutpoint shared by several large blocks stays in the first block that
                    // claims it.
                    if (assignedNodes.Contains(node))
                        continue;

                    collection.Add(node);
                    partitionMap[node] = collection;
                    assignedNodes.Add(node);
                }
            }

            // Remove the block nodes already added
            foreach (Vertex v in blockNodes)
            {
                // Removing the large blocks leaves pieces made of the remaining small blocks and
                // the cutpoints that join them.
                blockCutpointGraph.RemoveVertex(v);
            }

            // Add remaining components
            Graph[] connectedComponents = blockCutpointGraph.GetConnectedComponents();

			foreach (Graph component in connectedComponents)
			{
				ElementCollection collection = new ElementCollection();

				foreach (Vertex componentVertex in component.Vertices)
				{
					// Cutpoint vertices carry no nodes of their own. Their nodes come in through
					// the blocks that contain them.
					if (blockCutpointGraph.IsCnode(componentVertex))
					{
						continue;
					}

					Graph block = blockCutpointGraph.GetBlock(componentVertex);

					foreach (Vertex blockVertex in block.Vertices)
					{
						Vertex v = blockVertex;

						INode node = nodesMap[block.vertexCopyToOrigMap[v]];

						if (assignedNodes.Contains(node))
						{
							// By default a node keeps its first group. With EmphasizeTrees and a
							// piece of at least four block-cutpoint vertices, the node moves out
							// of its earlier group into this one. For example, the cutpoint where
							// a tree hangs off a large cycle leaves the cycle's group.
							if (!subtreesAsBlocks)
								continue;

							if (component.Vertices.Count < 4)
								continue;

							if (partitionMap[node] == collection)
								continue;

							partitionMap[node].Remove(node);
						}

						collection.Add(node);
						partitionMap[node] = collection;
						assignedNodes.Add(node);
					}
				}

				// A piece whose nodes were all kept by earlier groups stays empty and is dropped.
				if (collection.Count > 0)
					result.Add(collection);
			}

            Set<ElementCollection> components = new Set<ElementCollection>();
            // Split components that are too large
            foreach (ElementCollection collection in result)
            {
                int elementsCount = collection.Count;

                // Links are not added until the end, so Count is the node count here. With size 10
                // and tolerance 1.5, any group with more than 15 nodes is split.
                if (elementsCount > _info.DesiredSubgraphSize * _info.Tolerance)
                    components.Add(collection);
            }

			// The oversized groups were gathered first so that result can be changed inside this
			// loop.
			foreach (ElementCollection c in components)
			{
				Dictionary<Vertex, INode> cNodesMap = new Dictionary<Vertex, INode>();
				Dictionary<Edge, ILink> cLinksMap = new Dictionary<Edge, ILink>();
				// The cast to INode inside GraphFromNodes holds because the group contains only
				// nodes so far.
				IxvoTran.Graphs.Graph cGraph = GraphFromNodes<IElement>(_graph, c, cNodesMap, cLinksMap);

				// For 40 nodes with size 10, Partition is asked for 4 parts and is passed 10 (40 /
				// 4) as its second argument.
				Set<Set<Vertex>> cPartitionSet =
					cGraph.IsTree() ?
					cGraph.PartitionTree(_info.DesiredSubgraphSize) :
					cGraph.Partition(
						c.Count / _info.DesiredSubgraphSize,
						c.Count / 4,
						_info.Tolerance);

				// The oversized group is replaced by its pieces, and the map entries of the nodes
				// in those pieces now point to the new collections.
				result.Remove(c);
				foreach (Set<Vertex> subset in cPartitionSet)
				{
					ElementCollection collection = new ElementCollection();
					result.Add(collection);

					foreach (Vertex vertex in subset)
					{
						INode node = cNodesMap[vertex];
						collection.Add(node);
						partitionMap[node] = collection;
					}
				}
			}

			// Add links whose ends lie in the same component
			foreach (ILink link in _graph.Links)
			{
				ElementCollection originItems = partitionMap[link.Origin];
				ElementCollection destinationItems = partitionMap[link.Destination];
				if (originItems == destinationItems)
					originItems.Add(link);
			}

			return result;
		}

		/// <summary>
		/// Generates partition for star-tree algorithm: 
		/// 1-stars get collapsed into point-star, the rest components remain the same.
		/// </summary>
		private List<ElementCollection> Get1StarTreePartition(ElementCollection items, Dictionary<INode, ElementCollection> partitionMap)
		{
			List<ElementCollection> result = new List<ElementCollection>();

			Set<IElement> assignedItems = new Set<IElement>();

			// First pass: each node with exactly one link joins its neighbour's group, together
			// with that link. The neighbour's group is created if it does not exist yet. At level
			// 1 the items are virtual nodes and virtual links.
			foreach (IElement i in items)
			{
				IElement ielement = i;

				INode inode = ielement as INode;
				if (inode == null)
					continue;

				if (inode.InLinks.Count + inode.OutLinks.Count != 1)
					continue;

				// If two nodes are linked only to each other, the first becomes a leaf in the
				// second's group. The second is then already assigned and is skipped.
				if (assignedItems.Contains(ielement))
					continue;

				// inode is a node of 1-star, found as isolated element by star-tree algorithm

				ILink link = null;
				INode root = null;
				if (inode.InLinks.Count > 0)
				{
					link = inode.InLinks[0];
					root = link.Origin;
				}
				else
				{
					link = inode.OutLinks[0];
					root = link.Destination;
				}

				ElementCollection rootCollection = null;

				// find if there is already created point-star with the same root
				foreach (ElementCollection collection in result)
				{
					// A linear search finds whether a group containing this root already exists.
					if (collection.Contains(root))
					{
						rootCollection = collection;
						break;
					}
				}

				// if not, create new point-star for root
				if (rootCollection == null)
				{
					rootCollection = new ElementCollection();
					rootCollection.Add(root);
					assignedItems.Add(root);

					result.Add(rootCollection);
					partitionMap[root] = rootCollection;
				}

				// add link and isolated node to root's collection
				rootCollection.Add(link);
				rootCollection.Add(inode);

				assignedItems.Add(link);
				assignedItems.Add(inode);

				partitionMap[inode] = rootCollection;
			}

			// Second pass: every node still unplaced becomes a group of its own. Links that were
			// not attached stay outside every group.
			foreach (IElement i in items)
			{
				IElement ielement = i;

				INode inode = ielement as INode;
				if (inode == null)
					continue;

				if (assignedItems.Contains(inode))
					continue;

				ElementCollection collection = new ElementCollection();
				collection.Add(inode);

				result.Add(collection);
				partitionMap[inode] = collection;
			}

			// After sorting, every node comes before any link. List.Sort is not stable, so the
			// order among the nodes is not kept.
			NodesBeforeLinksComparer comparer = new NodesBeforeLinksComparer();
			foreach (ElementCollection collection in result)
			{
				collection.Sort(comparer);
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Creates one vertex for each listed element and one edge of weight 1 for each igraph link
		/// whose ends are both listed. The maps lead from vertices and edges back to the nodes and
		/// links. Each element is cast to INode, so the list must hold only nodes.
		/// </summary>
		private static Graph GraphFromNodes<T>(IGraph igraph, List<T> nodes, Dictionary<Vertex, INode> nodesMap, Dictionary<Edge, ILink> linksMap)
			where T : IElement
		{
			Graph result = new Graph();

			Dictionary<INode, Vertex> originalVertices = new Dictionary<INode, Vertex>();

			foreach (T element in nodes)
			{
				INode node = (INode)element;
				Vertex vertex = new Vertex();
				result.Vertices.Add(vertex);

				nodesMap[vertex] = node;
				originalVertices[node] = vertex;
			}

			foreach (ILink link in igraph.Links)
			{
				if (!originalVertices.ContainsKey(link.Origin))
					continue;
				if (!originalVertices.ContainsKey(link.Destination))
					continue;

				Vertex origin = originalVertices[link.Origin];
				Vertex desn = originalVertices[link.Destination];

				Edge e = result.AddEdge(origin, desn);
				linksMap[e] = link;
				e.Weight = 1;
			}

			return result;
		}

		/// <summary>
		/// Like GraphFromNodes, except that links are taken from the collection itself rather than
		/// from the whole graph, and non-node elements are skipped instead of cast.
		/// </summary>
		private static Graph GraphFromElements(ElementCollection elements, Dictionary<Vertex, INode> nodesMap, Dictionary<Edge, ILink> linksMap)
		{
			Graph result = new Graph();

			Dictionary<INode, Vertex> originalVertices = new Dictionary<INode, Vertex>();

			foreach (IElement element in elements)
			{
				INode node = element as INode;
				if (node == null)
					continue;

				Vertex vertex = new Vertex();
				result.Vertices.Add(vertex);

				nodesMap[vertex] = node;
				originalVertices[node] = vertex;
			}

			foreach (IElement element in elements)
			{
				ILink link = element as ILink;
				if (link == null)
					continue;

				if (!originalVertices.ContainsKey(link.Origin))
					continue;
				if (!originalVertices.ContainsKey(link.Destination))
					continue;

				Vertex origin = originalVertices[link.Origin];
                Vertex desn = originalVertices[link.Destination];

				Edge e = result.AddEdge(origin, desn);
				linksMap[e] = link;
				e.Weight = 1;
			}

			return result;
		}

		/// <summary>
		/// Arranges each group, builds a virtual node for each group and bundled virtual links
		/// between them, and lays out that virtual graph, either directly or through one recursive
		/// level. It then moves, optionally rotates, and reroutes the groups, and removes the
		/// virtuals. Returns the number of cross-group links that were rerouted.
		/// </summary>
		private int ArrangePartition(ElementCollection items, List<ElementCollection> partition, Dictionary<INode, ElementCollection> partitionMap, int level)
		{
			Dictionary<ElementCollection, INode> collectionNodes = new Dictionary<ElementCollection, INode>();
			ElementCollection virtualElements = new ElementCollection();

			LinkCollection virtualLinks = new LinkCollection();

			// create virtual node for each component
			foreach (ElementCollection collection in partition)
			{
				// skip empty components
				if (collection.Count == 0)
					continue;

				// At level 0 a group gets CustomLayout. If that fails, it gets the tree layout
				// when its nodes form a tree, and SubgraphLayout otherwise. At level 1 only
				// MidtreeLayout is tried.
				if (level == 0)
				{
					if (!ArrangeCustom(collection))
					{
						if (!ArrangeTree(collection))
							ArrangeGraph(collection);
					}
				}
				else if (level == 1)
				{
					ArrangeMidtree(collection);
				}

				foreach (IElement element in collection)
				{
					element.UpdateFromSource();

					if (element is ILink)
						((ILink)element).IsModified = true;
				}

				// The virtual node covers the union of the group's node bounds. When
				// RotateSubgraphs is on, that area is made square by growing its shorter side.
				INode collectionNode = _graph.CreateVirtualNode(GetBounds(collection, _info.RotateSubgraphs));
				collectionNodes[collection] = collectionNode;
				virtualElements.Add(collectionNode);
			}

			Dictionary<ILink, List<ILink>> virtualToRealLinks
				= new Dictionary<ILink, List<ILink>>();
			Set<ILink> reverseLinks = new Set<ILink>();

			// create virtual links connecting virtual nodes
			foreach (IElement element in items)
			{
				ILink realLink = element as ILink;
				if (realLink == null)
					continue;

				// Both map lookups happen before the same-group test, so each end of every link
				// must belong to a non-empty group.
				ElementCollection originCollection = partitionMap[realLink.Origin];
				ElementCollection destinCollection = partitionMap[realLink.Destination];

				INode originNode = collectionNodes[originCollection];
				INode destinNode = collectionNodes[destinCollection];

				if (originCollection == destinCollection)
					continue;

				// All real links between the same pair of groups share one virtual link, whatever
				// their direction. Real links that run against the virtual link's direction are
				// recorded in reverseLinks.
				LinkCollection commonLinks = GetCommonLinks(originNode, destinNode);
				ILink virtualLink;
				if (commonLinks.Count == 0)
				{
					virtualLink = _graph.CreateVirtualLink(originNode, destinNode);
					virtualElements.Add(virtualLink);
					virtualLinks.Add(virtualLink);
					virtualToRealLinks[virtualLink] = new List<ILink>();
				}
				else
					virtualLink = commonLinks[0];

				virtualToRealLinks[virtualLink].Add(realLink);

				if (virtualLink.Origin == destinNode)
					reverseLinks.Add(realLink);
			}

			foreach (ILink virtualLink in virtualToRealLinks.Keys)
			{
				List<ILink> realLinks = virtualToRealLinks[virtualLink];
				
				// check for degenerate case (if two components are linked by path)
				bool overlapsOrigin = true;
				bool overlapsDestin = true;

				for (int i = 0; i < realLinks.Count - 1; i++)
				{
					if (realLinks[i].Origin != realLinks[i + 1].Origin)
						overlapsOrigin = false;
					if (realLinks[i].Destination != realLinks[i + 1].Destination)
						overlapsDestin = false;
					if (!overlapsOrigin && !overlapsDestin)
						break;
				}

				if (overlapsOrigin)
				{
					virtualLink.Points[0] = realLinks[0].Origin.Center;
					virtualLink.IsModified = true;
				}

				if (overlapsDestin)
				{
					virtualLink.Points[virtualLink.Points.Count - 1] = realLinks[0].Destination.Center;
					virtualLink.IsModified = true;
				}

				// Update runs only when at least one end was pinned.
				if (virtualLink.IsModified)
					virtualLink.Update();
			}

			// Arrange master level
			if (level == 0 && _info.UseAdditionalPartitioning)
			{
				List<ElementCollection> partitionTwo = null;
				Dictionary<INode, ElementCollection> partitionMapTwo = new Dictionary<INode, ElementCollection>();

				partitionTwo = Get1StarTreePartition(virtualElements, partitionMapTwo);

				ArrangePartition(virtualElements, partitionTwo, partitionMapTwo, 1);
			}
			else
			{
				ArrangeMaster(virtualElements);
			}

			// Refreshes the virtual elements after the master layout, before the groups are moved
			// to the virtual node centers.
			foreach (IElement element in virtualElements)
			{
				element.UpdateFromSource();
				if (element is ILink)
					((ILink)element).IsModified = true;
			}

			// move each component into its virtual node
			foreach (ElementCollection collection in partition)
			{
				if (collection.Count == 0)
					continue;

				INode node = collectionNodes[collection];
				// Shifts the group so that the center of its node bounds matches the virtual
				// node's center.
				OffsetSubgraph(collection, node);
			}

			if (_info.RotateSubgraphs)
			{
				foreach (ElementCollection collection in partition)
				{
					// ignore empty collections
					if (collection.Count == 0)
						continue;

					INode node = collectionNodes[collection];
					Point virtualNodeCenter = node.Center;

					// find optimal orientation of the component: 
					// for all rotations, calculate
					// the sum of straight distances between attractor nodes
					List<ILink> collectionLinks = new List<ILink>();
					// At this level the virtual node's links are all virtual links of this call.
					// Their bundles give the real links that leave this group.
					foreach (ILink l in GetAllLinks(node))
					{
						ILink link = l;
						collectionLinks.AddRange(virtualToRealLinks[link]);
					}

					// Tries 36 angles in 10-degree steps, each unmirrored and mirrored. The lowest
					// total distance wins, and the strict comparison keeps the earlier candidate
					// on a tie. A group with no outside links scores 0 everywhere, so it keeps
					// angle 0 with no mirroring.
					double nFufResult = double.MaxValue;
					double angleResult = 0;
					bool flipResult = false;
					for (int i = 0; i < 36; i++)
					{
						double normalFitness = EvalTransform(collection, collectionLinks, virtualNodeCenter, false, i * 10);
						if (nFufResult > normalFitness)
						{
							nFufResult = normalFitness;
							angleResult = i * 10;
							flipResult = false;
						}

						double flippedFitness = EvalTransform(collection, collectionLinks, virtualNodeCenter, true, i * 10);
						if (nFufResult > flippedFitness)
						{
							nFufResult = flippedFitness;
							angleResult = i * 10;
							flipResult = true;
						}
					}

					ApplyTransform(collection, virtualNodeCenter, flipResult, angleResult);
				}
			}

			// update bounds and links after arrangement
			foreach (ElementCollection collection in partition)
			{
				foreach (IElement element in collection)
					element.Update();
			}

			// now try to beautify connector lines
			int gIndex = 0;
			foreach (ILink virtualLink in virtualLinks)
			{
				List<ILink> realLinks = virtualToRealLinks[virtualLink];

				foreach (ILink real in realLinks)
				{
					ILink rLink = real;
					rLink.UpdateFromSource();
					rLink.IsModified = true;
				}

				// Sorting by AngleComparer orders the bundle's links by the angle of their
				// starting points around the virtual link's start.
				List<ILink> links = new List<ILink>(realLinks);
				if (links.Count > 1)
					links.Sort(new AngleComparer(reverseLinks, virtualLink));

				// Spacing of 5 pixels, centered on the path. For example, with UnitsPerPixel 1,
				// three links get offsets of -5, 0 and +5.
				double _offset = 5 * _info.UnitsPerPixel;
				double offset = -_offset * (links.Count - 1) / 2;
				foreach (ILink link in links)
				{
					List<Point> tmpPoints
						= new List<Point>(virtualLink.Points);
					bool reverse = reverseLinks.Contains(link);

					double angle = 0;
					double mag = 0;
					// Each end point is recomputed at a distance of max(mag/3, mag - 10 px) from
					// its neighbouring point, along the angle just measured. A 60 px end segment
					// becomes 50, and a 12 px one becomes 4. The virtual link needs at least two
					// points.
					Convert.CartesianToPolar(tmpPoints[1], tmpPoints[0], ref angle, ref mag);
					mag = Math.Max(mag / 3, mag - 10 * _info.UnitsPerPixel);
					Point offsetBy = Convert.PolarToCartesian(tmpPoints[1], angle, mag);
					tmpPoints[0] = offsetBy;
					Convert.CartesianToPolar(tmpPoints[tmpPoints.Count - 2], tmpPoints[tmpPoints.Count - 1], ref angle, ref mag);
					mag = Math.Max(mag / 3, mag - 10 * _info.UnitsPerPixel);
					offsetBy = Convert.PolarToCartesian(tmpPoints[tmpPoints.Count - 2], angle, mag);
					tmpPoints[tmpPoints.Count - 1] = offsetBy;

					// Uses the angle of the last segment, turned by 90 degrees, as the offset
					// direction for every point.
					double offsetAngle = angle - 90;

					link.UpdateFromSource();
					link.IsModified = true;

					// At level 1 the real links are the virtual links of level 0. They take the
					// whole path, reversed if they run against it, with no offset.
					if (link.IsVirtual)
					{
						link.Points.Clear();
						link.Points.AddRange(tmpPoints);

						if (reverse)
							link.Points.Reverse();
					}
					else
					{
						// clear real link points keeping its terminal points
						link.Points.RemoveRange(1, link.Points.Count - 2);

						// insert new points from tmpPoints
						for (int i = 0; i < tmpPoints.Count; i++)
						{
							Point newTmpPoint = Convert.PolarToCartesian(tmpPoints[i], offsetAngle, offset);
							if (reverse)
								link.Points.Insert(1, newTmpPoint);
							else
								link.Points.Insert(i + 1, newTmpPoint);
						}
					}

					link.Update();

					gIndex++;
					offset += _offset;
				}
			}

			// remove virtuals nodes and links
			foreach (IElement element in virtualElements)
			{
				INode node = element as INode;
				if ((object)node != null)
				{
					_graph.RemoveVirtualNode(node);
					continue;
				}

				ILink link = element as ILink;
				if ((object)link != null)
				{
					_graph.RemoveVirtualLink(link);
					continue;
				}
			}

			return gIndex;
		}

		private LinkCollection GetAllLinks(INode node)
		{
			LinkCollection all = new LinkCollection();
			all.AddRange(node.InLinks);
			all.AddRange(node.OutLinks);
			return all;
		}

		private bool ArrangeTree(ElementCollection items)
		{
			NodeCollection nodes = new NodeCollection();
			foreach (IElement e in items)
			{
				INode node = e as INode;
				if (node != null)
					nodes.Add(node);
			}

			Dictionary<Vertex, INode> nodesMap = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> linksMap = new Dictionary<Edge, ILink>();
			Graph graph = GraphFromNodes(_graph, nodes, nodesMap, linksMap);

			if (!graph.IsTree())
				return false;
			if (_info.SubtreeLayout == null)
				return false;
			return _info.SubtreeLayout(_graph, items);
		}

		private bool ArrangeMidtree(ElementCollection items)
		{
			Dictionary<Vertex, INode> nodesMap = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> linksMap = new Dictionary<Edge, ILink>();
			Graph graph = GraphFromElements(items, nodesMap, linksMap);

			if (!graph.IsTree())
				return false;
			if (_info.MidtreeLayout == null)
				return false;
			return _info.MidtreeLayout(_graph, items);
		}

		private bool ArrangeGraph(ElementCollection items)
		{
			if (_info.SubgraphLayout == null)
				return false;
			return _info.SubgraphLayout(_graph, items);
		}

		private bool ArrangeCustom(ElementCollection items)
		{
			if (_info.CustomLayout == null)
				return false;
			return _info.CustomLayout(_graph, items);
		}

		private bool ArrangeMaster(ElementCollection items)
		{
			if (_info.MasterLayout == null)
				return false;
			return _info.MasterLayout(_graph, items);
		}

		/// <summary>
		/// Moves every node and every link point by the distance between the group's center and the
		/// container's center. With a bounds center of (50,50) and a container at (200,120),
		/// everything shifts by (150,70).
		/// </summary>
		private void OffsetSubgraph(ElementCollection subgraph, INode container)
		{
			Rect rcSubgraph = GetBounds(subgraph, false);

			Point ptSubIntCenter = GetCenter(rcSubgraph);
			Point ptExtCenter = container.Center;
			double offx = ptExtCenter.X - ptSubIntCenter.X;
			double offy = ptExtCenter.Y - ptSubIntCenter.Y;

			// now make arrangement by moving nodes
			foreach (IElement elvis in subgraph)
			{
				INode node = elvis as INode;
				if (node != null)
				{
					Rect nodeRect = node.Bounds;
					nodeRect.X += offx;
					nodeRect.Y += offy;
					node.Bounds = nodeRect;
				}
				else
				{
					ILink link = elvis as ILink;
					if (link != null)
					{
						for (int i = 0; i < link.Points.Count; i++)
						{
							Point pt = link.Points[i];
							pt.X += offx;
							pt.Y += offy;
							link.Points[i] = pt;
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
		/// Returns an empty Rect for an empty collection. Otherwise it starts from the first item's
		/// bounds and unions in every node's bounds. When square is set, it grows the shorter axis
		/// by half the difference on each side, so a 100×40 box grows by 30 vertically.
		/// </summary>
		private Rect GetBounds(ElementCollection items, bool square)
		{
			if (items.Count == 0)
				return new Rect();

			Rect result = items[0].GetBounds();

			foreach (IElement element in items)
			{
				if (element is INode)
					result.Union(element.GetBounds());
			}

			if (square)
			{
				if (result.Width > result.Height)
					result = Utilities.Inflate(result, 0, (result.Width - result.Height) / 2);
				else
					result = Utilities.Inflate(result, (result.Height - result.Width) / 2, 0);
			}

			return result;
		}

		/// <summary>
		/// Finds the links between the two nodes in either direction, with node1's out-links listed
		/// first.
		/// </summary>
		private LinkCollection GetCommonLinks(INode node1, INode node2)
		{
			LinkCollection result = new LinkCollection();

			foreach (ILink l in node1.OutLinks)
			{
				ILink link = l;
				if (link.Destination == node2)
					result.Add(link);
			}

			foreach (ILink l in node1.InLinks)
			{
				ILink link = l;
				if (link.Origin == node2)
					result.Add(link);
			}

			return result;
		}

		/// <summary>
		/// Scores one candidate placement. For each outside link, the end inside the subset is
		/// mirrored across the vertical line through the pivot (when flip is set) and then rotated
		/// around the pivot. The score is the sum of its distances to the outer ends. A link whose
		/// origin is not in the subset is treated as having its destination inside. The
		/// mirror-then-rotate order matches TransformPoint.
		/// </summary>
		private double EvalTransform(ElementCollection subset, List<ILink> externalLinks, Point pivot, bool flip, double angle)
		{
			Set<INode> innerNodes = new Set<INode>();
			foreach (IElement element in subset)
			{
				INode node = element as INode;
				if (node != null)
					innerNodes.Add(node);
			}

			double totalDist = 0;

			foreach (ILink link in externalLinks)
			{
				bool originInner = innerNodes.Contains(link.Origin);
				Point innerPoint = originInner ? link.Origin.Center : link.Destination.Center;
				Point externPoint = originInner ? link.Destination.Center : link.Origin.Center;

				if (flip)
				{
					double offsetInner = innerPoint.X - pivot.X;
					innerPoint.X = pivot.X - offsetInner;
				}

				transformHelper.CenterX = pivot.X;
				transformHelper.CenterY = pivot.Y;
				transformHelper.Angle = angle;
				innerPoint = transformHelper.Transform(innerPoint);

				totalDist += Utilities.Distance(innerPoint, externPoint);
			}

			return totalDist;
		}

		/// <summary>
		/// Each node's center is transformed while its size is kept, so the node moves but its box
		/// is not turned. Link points are transformed directly.
		/// </summary>
		private void ApplyTransform(ElementCollection subset, Point pivot, bool flip, double angle)
		{
			foreach (IElement element in subset)
			{
				// move whole subgraph
				INode node = element as INode;
				if (node != null)
				{
					Point center = TransformPoint(node.Center, pivot, flip, angle);
					Rect bounds = node.Bounds;
					bounds.X = center.X - bounds.Width / 2;
					bounds.Y = center.Y - bounds.Height / 2;
					node.Bounds = bounds;
					continue;
				}

				ILink link = element as ILink;
				if (link != null)
				{
					for (int j = 0; j < link.Points.Count; j++)
						link.Points[j] = TransformPoint(link.Points[j], pivot, flip, angle);
					continue;
				}
			}
		}

		/// <summary>
		/// Mirrors the point across the vertical line through the pivot, then rotates it. This
		/// resets the shared transformHelper every time.
		/// </summary>
		private Point TransformPoint(Point point, Point pivot, bool flip, double angle)
		{
			if (flip)
			{
				double offset = point.X - pivot.X;
				point.X = pivot.X - offset;
			}

			transformHelper.CenterX = pivot.X;
			transformHelper.CenterY = pivot.Y;
			transformHelper.Angle = angle;

			return transformHelper.Transform(point);
		}

		/// <summary>
		/// Nodes compare as 0 and everything else as 1. Both interfaces give the same order.
		/// </summary>
		private class NodesBeforeLinksComparer : System.Collections.IComparer, IComparer<IElement>
		{
			public int Compare(object x, object y)
			{
				int xval = x is INode ? 0 : 1;
				int yval = y is INode ? 0 : 1;

				return xval.CompareTo(yval);
			}

			public int Compare(IElement x, IElement y)
			{
				int xval = x is INode ? 0 : 1;
				int yval = y is INode ? 0 : 1;

				return xval.CompareTo(yval);
			}
		}

	}

	/// <summary>
	/// Comparer for virtual links, goes clockwise.
	/// </summary>
	internal class AngleComparer : IComparer<ILink>
	{
		/// <summary>
		/// Links in this set run against relativeTo, so their last point is compared instead of
		/// their first.
		/// </summary>
		private Set<ILink> reverse;
		private ILink relativeTo;
		private Point originPoint;

		/// <summary>
		/// Initializes a new instance of the <see cref="AngleComparer"/> class.
		/// </summary>
		/// <param name="reverse">The reverse.</param>
		/// <param name="relativeTo">The relative to.</param>
		public AngleComparer(Set<ILink> reverse, ILink relativeTo)
		{
			this.reverse = reverse;
			this.relativeTo = relativeTo;

			// The reference point is the virtual link's first point pulled toward its second point
			// by max(mag/3, mag - 10), using the same conversion as the rerouting step.
			originPoint = relativeTo.Points[0];
			double angle = 0, mag = 0;
			
			Convert.CartesianToPolar(relativeTo.Points[1], originPoint, ref angle, ref mag);
			mag = Math.Max(mag / 3, mag - 10);
			originPoint = Convert.PolarToCartesian(relativeTo.Points[1], angle, mag);
		}

		/// <summary>
		/// Compares the specified links.
		/// </summary>
		public int Compare(ILink a, ILink b)
		{
			bool aReverse = reverse.Contains(a);
			bool bReverse = reverse.Contains(b);

			Point aPoint = aReverse ? a.Points[a.Points.Count - 1] : a.Points[0];
			Point bPoint = bReverse ? b.Points[b.Points.Count - 1] : b.Points[0];

			double gangle = 0;
			double aangle = 0;
			double bangle = 0;

			// gangle receives the magnitudes, which are ignored. Only the angles as seen from
			// originPoint are compared.
			Convert.CartesianToPolar(originPoint, aPoint, ref aangle, ref gangle);
			Convert.CartesianToPolar(originPoint, bPoint, ref bangle, ref gangle);

			while (aangle < 0) aangle += 360;
			while (bangle < 0) bangle += 360;
			// The angles are normalized into [0, 360).
			aangle %= 360;
			bangle %= 360;

			// Angles on either side of 0 count as neighbours. With a = 350 and b = 10, b becomes
			// 370, so a sorts first.
			if (aangle > 270 && bangle < 90)
				bangle += 360;
			if (bangle > 270 && aangle < 90)
				aangle += 360;

			return aangle.CompareTo(bangle);
		}
	}

}
