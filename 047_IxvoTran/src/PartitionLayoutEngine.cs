using System;
using System.Collections.Generic;
using IxvoTran.Graphs;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using IxvoTran.Layout;
using Microsoft.Maui.Graphics;
using IxvoTran.Drawing;

internal class PartitionLayoutEngine
{
  /// <summary>
  /// Set at the start of LayoutCore and LayoutPartitionsAsync, before any partitioner or helper
  /// reads it; two overlapping layouts on one instance would share this field.
  /// </summary>
  private IDiagramModel diagram;

  /// <summary>
  /// Supplies the partition method, PartitionSize, Tolerance, Scale, the UseCompaction,
  /// ShowProgress and Enabled flags, and the stage delegates that the Run methods call.
  /// </summary>
  private PartitionLayoutSettings settings;

  /// <summary>
  /// No node lists are passed, so PartitionMethod.Custom makes this overload return false; the
  /// other methods work normally.
  /// </summary>
  public bool Layout(IDiagramModel diagram, PartitionLayoutSettings settings)
  {
    return this.LayoutCore(diagram, settings, (List<NodeCollection>) null, (ProgressCallback) null);
  }

  public bool Layout(IDiagramModel diagram, PartitionLayoutSettings settings, ProgressCallback callback)
  {
    return this.LayoutCore(diagram, settings, (List<NodeCollection>) null, callback);
  }

  /// <summary>
  /// Synchronous version of LayoutPartitionsAsync.
  /// </summary>
  public bool LayoutCore(IDiagramModel diagram, PartitionLayoutSettings settings, List<NodeCollection> list, ProgressCallback callback)
  {
    // Both fields must be set before the switch, because every partitioner builds its graph from
    // this.diagram and reads this.settings.
    this.diagram = diagram;
    this.settings = settings;
    // Filled by the chosen partitioner with each node's cluster. ArrangeClusters later looks up
    // both ends of every link in it, so every node that ends a link needs an entry.
    Dictionary<ITreeMapNode, ItemCollection> nodeClusters = new Dictionary<ITreeMapNode, ItemCollection>();
    List<ItemCollection> clusters = (List<ItemCollection>) null;
    PartitionMethod method = settings.PartitionMethod;
    // A PartitionMethod not listed here leaves clusters null, and the method returns false below.
    switch (method)
    {
      case PartitionMethod.LinkDensity:
        clusters = this.PartitionByLinkDensity(nodeClusters);
        break;
      case PartitionMethod.BiconnectedComponents:
        clusters = this.PartitionByBiconnectedComponents(nodeClusters);
        break;
      case PartitionMethod.ShortestPath:
        clusters = this.PartitionByShortestPath(nodeClusters);
        break;
      case PartitionMethod.Custom:
        // Custom needs caller lists: a null list fails, while an empty list counts as success and
        // leaves the diagram untouched.
        if (list == null)
          return false;
        if (list.Count == 0)
          return true;
        clusters = new List<ItemCollection>();
        foreach (NodeCollection nodes in list)
        {
          Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> nodeByVertex = new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>();
          Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> linkByEdge = new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>();
          // The returned graph is not kept; the call is used only to fill nodeByVertex with one
          // vertex per listed node, and linkByEdge with every diagram link whose ends are both in
          // the list.
          PartitionLayoutEngine.BuildSubgraph(diagram, nodes, nodeByVertex, linkByEdge);
          ItemCollection cluster = new ItemCollection();
          foreach (ITreeMapNode node in nodeByVertex.Values)
          {
            cluster.Append(node);
            // Nodes are appended before links, so the cluster lists nodes first. A node that
            // appears in two lists ends up mapped to the later cluster.
            nodeClusters[node] = cluster;
          }
          foreach (IConnectorLink link in linkByEdge.Values)
            cluster.Append(link);
          clusters.Add(cluster);
        }
        break;
    }
    if (clusters == null)
      return false;
    // Holds every diagram node and every link from diagram.layers. ArrangeClusters reads only the
    // links from it, to find the ones that cross clusters.
    ItemCollection items = new ItemCollection();
    items.AddRange(this.diagram.nodes);
    items.AddRange(this.diagram.layers);
    // Stage 0 is the top level, where each cluster tries Fallback, then SecondStage, then
    // FinalStage. The fanned-link count this returns is discarded.
    this.ArrangeClusters(items, clusters, nodeClusters, 0);
    return true;
  }

  /// <summary>A version of Layout that runs async.</summary>
  public Task<bool> LayoutAsync(IDiagramModel diagram, PartitionLayoutSettings settings, ProgressCallback callback)
  {
    return this.LayoutPartitionsAsync(diagram, settings, (List<NodeCollection>) null, callback);
  }

  /// <summary>
  /// Partitions the graph and arranges the partitions asynchronously.
  /// </summary>
  public async Task<bool> LayoutPartitionsAsync(IDiagramModel diagram, PartitionLayoutSettings settings, List<NodeCollection> list, ProgressCallback callback)
  {
    this.diagram = diagram;
    this.settings = settings;
    Dictionary<ITreeMapNode, ItemCollection> nodeClusters = new Dictionary<ITreeMapNode, ItemCollection>();
    List<ItemCollection> clusters = (List<ItemCollection>) null;
    PartitionMethod method = settings.PartitionMethod;
    switch (method)
    {
      case PartitionMethod.LinkDensity:
        clusters = this.PartitionByLinkDensity(nodeClusters);
        break;
      case PartitionMethod.BiconnectedComponents:
        clusters = this.PartitionByBiconnectedComponents(nodeClusters);
        break;
      case PartitionMethod.ShortestPath:
        clusters = this.PartitionByShortestPath(nodeClusters);
        break;
      case PartitionMethod.Custom:
        if (list == null)
          return false;
        if (list.Count == 0)
          return true;
        clusters = new List<ItemCollection>();
        foreach (NodeCollection nodes in list)
        {
          Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> nodeByVertex = new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>();
          Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> linkByEdge = new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>();
          PartitionLayoutEngine.BuildSubgraph(diagram, nodes, nodeByVertex, linkByEdge);
          ItemCollection cluster = new ItemCollection();
          foreach (ITreeMapNode node in nodeByVertex.Values)
          {
            cluster.Append(node);
            nodeClusters[node] = cluster;
          }
          foreach (IConnectorLink link in linkByEdge.Values)
            cluster.Append(link);
          clusters.Add(cluster);
        }
        break;
    }
    if (clusters == null)
      return false;
    ItemCollection items = new ItemCollection();
    foreach (IAnnotatedElement element in this.diagram.nodes)
      items.Append(element);
    foreach (IAnnotatedElement element in this.diagram.layers)
      items.Append(element);
    // Matches LayoutCore except for the arrangement call: at stage 0 the last per-cluster step is
    // the Strategy delegate, awaited, instead of FinalStage. Once arrangement finishes the result
    // is true.
    return await this.ArrangeClustersAsync(items, clusters, nodeClusters, 0);
  }

  private List<ItemCollection> PartitionByShortestPath(Dictionary<ITreeMapNode, ItemCollection> nodeClusters)
  {
    Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> nodeByVertex = new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>();
    Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> linkByEdge = new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>();
    // GraphBuilder fills nodeByVertex with the mapping from graph vertices back to diagram nodes,
    // which is used below to turn parts into clusters.
    IxvoTran.Graphs.Graph graph = GraphBuilder.BuildGraph(this.diagram, nodeByVertex, linkByEdge);
    // A tree is split by PartitionTree with PartitionSize. Any other graph is asked for
    // Vertices.Count / PartitionSize parts using integer division: for example 90 vertices with a
    // PartitionSize of 25 ask for 3 parts. A PartitionSize of 0 throws DivideByZeroException.
    IxvoTran.Graphs.Set<IxvoTran.Graphs.Set<IxvoTran.Graphs.Vertex>> parts = !graph.IsTree() ? graph.Partition(graph.Vertices.Count / this.settings.PartitionSize, 320, this.settings.Tolerance) : graph.PartitionTree(this.settings.PartitionSize);
    List<ItemCollection> clusters = new List<ItemCollection>();
    foreach (IxvoTran.Graphs.Set<IxvoTran.Graphs.Vertex> part in parts)
    {
      ItemCollection cluster = new ItemCollection();
      clusters.Add(cluster);
      foreach (IxvoTran.Graphs.Vertex vertex in part)
      {
        ITreeMapNode node = nodeByVertex[vertex];
        cluster.Append(node);
        nodeClusters[node] = cluster;
      }
    }
    foreach (IConnectorLink link in this.diagram.layers)
    {
      ItemCollection originCluster = nodeClusters[link.Origin];
      ItemCollection destinationCluster = nodeClusters[link.Destination];
      if (originCluster == destinationCluster)
        originCluster.Append(link);
    }
    return clusters;
  }

  private List<ItemCollection> PartitionByLinkDensity(Dictionary<ITreeMapNode, ItemCollection> nodeClusters)
  {
    IxvoTran.Graphs.Set<ITreeMapNode> placedNodes = new IxvoTran.Graphs.Set<ITreeMapNode>();
    Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> nodeByVertex = new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>();
    Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> linkByEdge = new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>();
    IxvoTran.Graphs.Graph graph = GraphBuilder.BuildGraph(this.diagram, nodeByVertex, linkByEdge);
    // A tree has no densely linked parts, so tree graphs go straight to shortest-path
    // partitioning.
    if (graph.IsTree())
      return this.PartitionByShortestPath(nodeClusters);
    // Each highly connected subgraph becomes one cluster, in the order returned. A node that lies
    // in none of them gets no cluster entry here.
    List<IxvoTran.Graphs.Graph> graphList = graph.HighlyConnectedSubgraphs();
    List<ItemCollection> clusters = new List<ItemCollection>();
    foreach (IxvoTran.Graphs.Graph subgraph in graphList)
    {
      ItemCollection cluster = new ItemCollection();
      clusters.Add(cluster);
      foreach (IxvoTran.Graphs.Vertex vertex in subgraph.Vertices)
      {
        ITreeMapNode node = nodeByVertex[vertex];
        // A node can be in more than one highly connected subgraph; it stays in the first cluster
        // that takes it, and placedNodes records that it is taken.
        if (!placedNodes.Contains(node))
        {
          cluster.Append(node);
          nodeClusters[node] = cluster;
          placedNodes.Add(node);
        }
      }
    }
    // Links are assigned after all nodes are placed, so the clusters list nodes before links,
    // which GetCollectionBounds depends on.
    foreach (IConnectorLink link in this.diagram.layers)
    {
      ItemCollection originCluster = nodeClusters[link.Origin];
      ItemCollection destinationCluster = nodeClusters[link.Destination];
      if (originCluster == destinationCluster)
        originCluster.Append(link);
    }
    return clusters;
  }

  private List<ItemCollection> PartitionByBiconnectedComponents(Dictionary<ITreeMapNode, ItemCollection> nodeClusters)
  {
    // When true, a node already placed in a large-block cluster may be pulled into a component
    // cluster further down.
    bool mayMoveNodes = this.settings.Enabled;
    IxvoTran.Graphs.Set<ITreeMapNode> placedNodes = new IxvoTran.Graphs.Set<ITreeMapNode>();
    Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> nodeByVertex = new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>();
    Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> linkByEdge = new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>();
    IxvoTran.Graphs.Graph graph = GraphBuilder.BuildGraph(this.diagram, nodeByVertex, linkByEdge);
    if (graph.IsTree())
      return this.PartitionByShortestPath(nodeClusters);
    // The block-cutpoint graph has one vertex per block and one per cut vertex; IsBnode and
    // IsCnode tell them apart, and GetBlock gives the block's own graph.
    BlockCutpointGraph blockCutpointGraph = new BlockCutpointGraph(graph);
    List<IxvoTran.Graphs.Graph> graphList = new List<IxvoTran.Graphs.Graph>();
    List<IxvoTran.Graphs.Vertex> vertexList = new List<IxvoTran.Graphs.Vertex>();
    foreach (IxvoTran.Graphs.Vertex vertex in ((IxvoTran.Graphs.Graph) blockCutpointGraph).Vertices)
    {
      if (blockCutpointGraph.IsBnode(vertex))
      {
        IxvoTran.Graphs.Graph block = blockCutpointGraph.GetBlock(vertex);
        // Blocks with only two vertices, which are single links, are left for the component pass.
        // Larger blocks become clusters, and their block vertices are remembered in vertexList.
        if (block.Vertices.Count > 2)
        {
          graphList.Add(block);
          vertexList.Add(vertex);
        }
      }
    }
    List<ItemCollection> clusters = new List<ItemCollection>();
    foreach (IxvoTran.Graphs.Graph largeBlock in graphList)
    {
      ItemCollection cluster = new ItemCollection();
      clusters.Add(cluster);
      foreach (IxvoTran.Graphs.Vertex vertex in largeBlock.Vertices)
      {
        // Block vertices are copies; vertexCopyToOrigMap leads back to the vertex of graph, which
        // nodeByVertex maps to a diagram node.
        ITreeMapNode node = nodeByVertex[largeBlock.vertexCopyToOrigMap[vertex]];
        // A cut vertex shared by two large blocks stays in the first block's cluster.
        if (!placedNodes.Contains(node))
        {
          cluster.Append(node);
          nodeClusters[node] = cluster;
          placedNodes.Add(node);
        }
      }
    }
    // Removing the large blocks' vertices breaks the block-cutpoint graph into components made
    // only of small blocks and the cut vertices between them.
    foreach (IxvoTran.Graphs.Vertex vertex in vertexList)
      ((IxvoTran.Graphs.Graph) blockCutpointGraph).RemoveVertex(vertex);
    foreach (IxvoTran.Graphs.Graph connectedComponent in ((IxvoTran.Graphs.Graph) blockCutpointGraph).GetConnectedComponents())
    {
      ItemCollection componentCluster = new ItemCollection();
      foreach (IxvoTran.Graphs.Vertex vertex in connectedComponent.Vertices)
      {
        // Cut-vertex entries are skipped, because their diagram nodes also occur inside the blocks
        // next to them.
        if (!blockCutpointGraph.IsCnode(vertex))
        {
          IxvoTran.Graphs.Graph block = blockCutpointGraph.GetBlock(vertex);
          foreach (IxvoTran.Graphs.Vertex key in block.Vertices)
          {
            ITreeMapNode node = nodeByVertex[block.vertexCopyToOrigMap[key]];
            // A node that is already placed moves here only when mayMoveNodes is set, this
            // component has at least 4 vertices, and the node is not already in this cluster.
            // Otherwise it is skipped. For example, a cut node held by a large block's cluster,
            // met in a component of 5 vertices with Enabled on, is removed from that cluster and
            // appended here. The same-cluster check also stops a node shared by two small blocks
            // from being added twice.
            if (placedNodes.Contains(node))
            {
              if (mayMoveNodes && connectedComponent.Vertices.Count >= 4 && nodeClusters[node] != componentCluster)
                nodeClusters[node].RemoveItem(node);
              else
                continue;
            }
            componentCluster.Append(node);
            nodeClusters[node] = componentCluster;
            placedNodes.Add(node);
          }
        }
      }
      // Components whose nodes were all kept by other clusters would be empty and are not added.
      if (componentCluster.Count > 0)
        clusters.Add(componentCluster);
    }
    IxvoTran.Graphs.Set<ItemCollection> oversizedClusters = new IxvoTran.Graphs.Set<ItemCollection>();
    foreach (ItemCollection cluster in clusters)
    {
      // Only nodes have been appended so far, so Count is a node count. With a PartitionSize of 20
      // and a Tolerance of 2, clusters of more than 40 nodes are split.
      if (cluster.Count > this.settings.PartitionSize * this.settings.Tolerance)
        oversizedClusters.Add(cluster);
    }
    // oversizedClusters is filled before the loop, so clusters can be removed from and added to the list here
    // without changing what is being iterated.
    foreach (ItemCollection cluster in oversizedClusters)
    {
      Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> clusterNodeByVertex = new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>();
      Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> clusterLinkByEdge = new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>();
      IxvoTran.Graphs.Graph clusterGraph = PartitionLayoutEngine.BuildSubgraph(this.diagram, cluster, clusterNodeByVertex, clusterLinkByEdge);
      // Parts are requested as for the whole graph, but within the cluster: for example 45 nodes
      // with a PartitionSize of 20 ask for 2 parts, and cluster.Count / 4 = 11 is passed as the
      // second argument.
      IxvoTran.Graphs.Set<IxvoTran.Graphs.Set<IxvoTran.Graphs.Vertex>> parts = !clusterGraph.IsTree() ? clusterGraph.Partition(cluster.Count / this.settings.PartitionSize, cluster.Count / 4, this.settings.Tolerance) : clusterGraph.PartitionTree(this.settings.PartitionSize);
      // The oversized cluster is replaced by its parts, and nodeClusters is remapped to the parts,
      // so nothing still points at the removed cluster.
      clusters.Remove(cluster);
      foreach (IxvoTran.Graphs.Set<IxvoTran.Graphs.Vertex> part in parts)
      {
        ItemCollection partCluster = new ItemCollection();
        clusters.Add(partCluster);
        foreach (IxvoTran.Graphs.Vertex key in part)
        {
          ITreeMapNode node = clusterNodeByVertex[key];
          partCluster.Append(node);
          nodeClusters[node] = partCluster;
        }
      }
    }
    // The same same-cluster link rule as the other partitioners, run after any splitting so that
    // links follow their nodes into the parts.
    foreach (IConnectorLink link in this.diagram.layers)
    {
      ItemCollection originCluster = nodeClusters[link.Origin];
      ItemCollection destinationCluster = nodeClusters[link.Destination];
      if (originCluster == destinationCluster)
        originCluster.Append(link);
    }
    return clusters;
  }

  private List<ItemCollection> GroupLeafNodes(ItemCollection items, Dictionary<ITreeMapNode, ItemCollection> nodeGroups)
  {
    List<ItemCollection> groups = new List<ItemCollection>();
    PartitionLayoutEngine.NodesFirstComparer comparer = new PartitionLayoutEngine.NodesFirstComparer();
    IxvoTran.Graphs.Set<IAnnotatedElement> set = new IxvoTran.Graphs.Set<IAnnotatedElement>();
    foreach (IAnnotatedElement element in items)
    {
      ITreeMapNode node = element as ITreeMapNode;
      // The set check skips a leaf that was already pulled in as another leaf's neighbour. For two
      // nodes joined by one link, the first becomes the leaf and the second its neighbour, in one
      // group.
      if (node != null && node.styleInfo.Count + node.OutLinkSet.Count == 1 && !set.Contains(element))
      {
        IConnectorLink link = (IConnectorLink) null;
        ITreeMapNode neighbour = (ITreeMapNode) null;
        // Links in styleInfo have the leaf as their Destination, so the neighbour is the Origin;
        // for an outgoing link it is the Destination.
        if (node.styleInfo.Count > 0)
        {
          link = (IConnectorLink) node.styleInfo[0];
          neighbour = link.Origin;
        }
        else
        {
          link = (IConnectorLink) node.OutLinkSet[0];
          neighbour = link.Destination;
        }
        ItemCollection cluster = (ItemCollection) null;
        // Linear search for a group that already holds the neighbour, so that all leaves of one
        // hub collect together.
        foreach (ItemCollection candidate in groups)
        {
          if (candidate.HasItem((IAnnotatedElement) neighbour))
          {
            cluster = candidate;
            break;
          }
        }
        if (cluster == null)
        {
          (cluster = new ItemCollection()).Append((IAnnotatedElement) neighbour);
          // Marking the neighbour keeps the second pass from giving it a group of its own as well.
          set.Add((IAnnotatedElement) neighbour);
          groups.Add(cluster);
          nodeGroups[neighbour] = cluster;
        }
        cluster.Append((IAnnotatedElement) link);
        cluster.Append((IAnnotatedElement) node);
        set.Add((IAnnotatedElement) link);
        set.Add((IAnnotatedElement) node);
        nodeGroups[node] = cluster;
      }
    }
    // Second pass: every node not yet grouped, whether hub-less or with several links, becomes a
    // one-node group.
    foreach (IAnnotatedElement element in items)
    {
      ITreeMapNode node = element as ITreeMapNode;
      if (node != null && !set.Contains(element))
      {
        ItemCollection cluster = new ItemCollection();
        cluster.Append((IAnnotatedElement) node);
        groups.Add(cluster);
        nodeGroups[node] = cluster;
      }
    }
    foreach (ItemCollection cluster in groups)
      cluster.SortBy((IComparer) comparer);
    return groups;
  }

  /// <summary>
  /// Builds a graph from the specified nodes and the diagram links between them.
  /// </summary>
  private static IxvoTran.Graphs.Graph BuildSubgraph(
    IDiagramModel diagram,
    CollectionBase collectionBase,
    Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> dictionary1,
    Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> dictionary2)
  {
    // Every element of the collection is cast to ITreeMapNode by the foreach, so the collection
    // must hold only nodes. Edges come from the diagram's full link list in diagram.layers, and
    // only links with both ends in the collection are added, each with weight 1.
    IxvoTran.Graphs.Graph graph = new IxvoTran.Graphs.Graph();
    Dictionary<ITreeMapNode, IxvoTran.Graphs.Vertex> vertexOfNode = new Dictionary<ITreeMapNode, IxvoTran.Graphs.Vertex>();
    foreach (ITreeMapNode node in collectionBase)
    {
      IxvoTran.Graphs.Vertex vertex = new IxvoTran.Graphs.Vertex();
      graph.Vertices.Add(vertex);
      dictionary1[vertex] = node;
      vertexOfNode[node] = vertex;
    }
    foreach (IConnectorLink link in diagram.layers)
    {
      if (vertexOfNode.ContainsKey(link.Origin) && vertexOfNode.ContainsKey(link.Destination))
      {
        IxvoTran.Graphs.Vertex source = vertexOfNode[link.Origin];
        IxvoTran.Graphs.Vertex target = vertexOfNode[link.Destination];
        IxvoTran.Graphs.Edge edge = graph.AddEdge(source, target);
        dictionary2[edge] = link;
        edge.Weight = 1.0f;
      }
    }
    return graph;
  }

  /// <summary>
  /// Builds a graph from the nodes and links in the specified collection.
  /// </summary>
  private static IxvoTran.Graphs.Graph BuildItemGraph(
    ItemCollection items,
    Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode> dictionary1,
    Dictionary<IxvoTran.Graphs.Edge, IConnectorLink> dictionary2)
  {
    // Unlike BuildSubgraph, non-node items are skipped, and edges come only from links inside
    // items, so links elsewhere in the diagram do not affect the tree test in RunThirdStage.
    IxvoTran.Graphs.Graph graph = new IxvoTran.Graphs.Graph();
    Dictionary<ITreeMapNode, IxvoTran.Graphs.Vertex> vertexOfNode = new Dictionary<ITreeMapNode, IxvoTran.Graphs.Vertex>();
    foreach (IAnnotatedElement element in items)
    {
      ITreeMapNode node = element as ITreeMapNode;
      if (node != null)
      {
        IxvoTran.Graphs.Vertex vertex = new IxvoTran.Graphs.Vertex();
        graph.Vertices.Add(vertex);
        dictionary1[vertex] = node;
        vertexOfNode[node] = vertex;
      }
    }
    foreach (IAnnotatedElement element in items)
    {
      IConnectorLink link = element as IConnectorLink;
      if (link != null && vertexOfNode.ContainsKey(link.Origin) && vertexOfNode.ContainsKey(link.Destination))
      {
        IxvoTran.Graphs.Vertex source = vertexOfNode[link.Origin];
        IxvoTran.Graphs.Vertex target = vertexOfNode[link.Destination];
        IxvoTran.Graphs.Edge edge = graph.AddEdge(source, target);
        dictionary2[edge] = link;
        edge.Weight = 1.0f;
      }
    }
    return graph;
  }

  /// <summary>
  /// Synchronous version of ArrangeClustersAsync.
  /// </summary>
  private int ArrangeClusters(ItemCollection items, List<ItemCollection> clusters, Dictionary<ITreeMapNode, ItemCollection> nodeClusters, int stage)
  {
    Dictionary<ItemCollection, ITreeMapNode> nodeOfCluster = new Dictionary<ItemCollection, ITreeMapNode>();
    ItemCollection clusterGraph = new ItemCollection();
    EdgeCollection2 createdLinks = new EdgeCollection2();
    foreach (ItemCollection cluster in clusters)
    {
      if (cluster.Count != 0)
      {
        // At stage 0 a cluster tries Fallback, then SecondStage (only for trees), then FinalStage,
        // stopping at the first that returns true. At stage 1 only ThirdStage runs, and only for
        // tree-shaped groups.
        if (stage == 0)
        {
          if (!this.RunFallback(cluster) && !this.RunSecondStage(cluster))
            this.RunFinalStage(cluster);
        }
        else if (stage == 1)
        {
          this.RunThirdStage(cluster);
        }
        foreach (IAnnotatedElement element in cluster)
        {
          element.Refresh();
          if (element is IConnectorLink)
            ((IConnectorLink) element).Dirty = true;
        }
        ITreeMapNode clusterNode = this.diagram.NodeAt(this.GetCollectionBounds(cluster, this.settings.UseCompaction));
        nodeOfCluster[cluster] = clusterNode;
        clusterGraph.Append(clusterNode);
      }
    }
    Dictionary<IConnectorLink, List<IConnectorLink>> linksOfClusterLink = new Dictionary<IConnectorLink, List<IConnectorLink>>();
    IxvoTran.Graphs.Set<IConnectorLink> reversedLinks = new IxvoTran.Graphs.Set<IConnectorLink>();
    foreach (IAnnotatedElement element in items)
    {
      IConnectorLink link = element as IConnectorLink;
      if (link != null)
      {
        ItemCollection sourceCluster = nodeClusters[link.Origin];
        ItemCollection targetCluster = nodeClusters[link.Destination];
        ITreeMapNode sourceNode = nodeOfCluster[sourceCluster];
        ITreeMapNode targetNode = nodeOfCluster[targetCluster];
        if (sourceCluster != targetCluster)
        {
          // FindLinksBetween checks both directions, so links from A to B and from B to A share a
          // single connector. createdLinks holds only the connectors made here, and only those are
          // fanned out later.
          EdgeCollection2 existing = this.FindLinksBetween(sourceNode, targetNode);
          IConnectorLink clusterLink;
          if (existing.Count == 0)
          {
            clusterLink = this.diagram.CreateConnector(sourceNode, targetNode);
            clusterGraph.Append((IAnnotatedElement) clusterLink);
            createdLinks.Append(clusterLink);
            linksOfClusterLink[clusterLink] = new List<IConnectorLink>();
          }
          else
            clusterLink = existing[0];
          linksOfClusterLink[clusterLink].Add(link);
          // When the connector already exists in the other direction, the link is recorded in reversedLinks
          // as running against it, so its fanned points are reversed later.
          if (clusterLink.Origin == targetNode)
            reversedLinks.Add(link);
        }
      }
    }
    foreach (IConnectorLink clusterLink in linksOfClusterLink.Keys)
    {
      List<IConnectorLink> bundled = linksOfClusterLink[clusterLink];
      // sameOrigin stays true when all gathered links share one origin, sameDestination when they share one
      // destination; the connector end is then moved onto that node so the layout sees where the
      // links really meet.
      bool sameOrigin = true;
      bool sameDestination = true;
      for (int index = 0; index < bundled.Count - 1; ++index)
      {
        if (bundled[index].Origin != bundled[index + 1].Origin)
          sameOrigin = false;
        if (bundled[index].Destination != bundled[index + 1].Destination)
          sameDestination = false;
        if (!sameOrigin && !sameDestination)
          break;
      }
      if (sameOrigin)
      {
        clusterLink.Points.First = bundled[0].Origin.position;
        clusterLink.Dirty = true;
      }
      if (sameDestination)
      {
        clusterLink.Points.Last = bundled[0].Destination.position;
        clusterLink.Dirty = true;
      }
      if (clusterLink.Dirty)
        ((IAnnotatedElement) clusterLink).Relocate();
    }
    if (stage == 0 && this.settings.ShowProgress)
    {
      Dictionary<ITreeMapNode, ItemCollection> groupOfNode = new Dictionary<ITreeMapNode, ItemCollection>();
      this.ArrangeClusters(clusterGraph, this.GroupLeafNodes(clusterGraph, groupOfNode), groupOfNode, 1);
    }
    else
      this.RunFirstStage(clusterGraph);
    foreach (IAnnotatedElement element in clusterGraph)
    {
      element.Refresh();
      if (element is IConnectorLink)
        ((IConnectorLink) element).Dirty = true;
    }
    foreach (ItemCollection cluster in clusters)
    {
      if (cluster.Count != 0)
        this.OffsetToNode(cluster, nodeOfCluster[cluster]);
    }
    // Compaction tries angles 0, 10, … 350, each plain and mirrored, and keeps the pose with the
    // smallest total length of the original links leaving this cluster. The strict comparison
    // keeps the earliest pose on ties, so 0° unmirrored stands when nothing is shorter. Clusters
    // are turned one after another in list order.
    if (this.settings.UseCompaction)
    {
      foreach (ItemCollection cluster in clusters)
      {
        if (cluster.Count != 0)
        {
          ITreeMapNode clusterNode = nodeOfCluster[cluster];
          Microsoft.Maui.Graphics.Point center = clusterNode.position;
          List<IConnectorLink> links = new List<IConnectorLink>();
          foreach (IConnectorLink clusterLink in this.GetIncidentLinks(clusterNode))
            links.AddRange((IEnumerable<IConnectorLink>) linksOfClusterLink[clusterLink]);
          double shortestLength = double.MaxValue;
          double bestAngle = 0.0;
          bool bestMirrored = false;
          for (int index = 0; index < 36; ++index)
          {
            double plainLength = this.MeasureRotatedLinkLength(cluster, links, center, false, (double) index * 10.0);
            if (shortestLength > plainLength)
            {
              shortestLength = plainLength;
              bestAngle = (double) index * 10.0;
              bestMirrored = false;
            }
            double mirroredLength = this.MeasureRotatedLinkLength(cluster, links, center, true, (double) index * 10.0);
            if (shortestLength > mirroredLength)
            {
              shortestLength = mirroredLength;
              bestAngle = (double) index * 10.0;
              bestMirrored = true;
            }
          }
          this.RotateCollection(cluster, center, bestMirrored, bestAngle);
        }
      }
    }
    foreach (ItemCollection cluster in clusters)
    {
      foreach (IAnnotatedElement element in cluster)
        element.Relocate();
    }
    int fannedCount = 0;
    foreach (IConnectorLink clusterLink in createdLinks)
    {
      // Each created connector's bundle is spread into parallel copies of the connector path, with
      // the links in the order given by EdgeAngleComparer.
      List<IConnectorLink> bundled = linksOfClusterLink[clusterLink];
      foreach (IConnectorLink link in bundled)
      {
        ((IAnnotatedElement) link).Refresh();
        link.Dirty = true;
      }
      List<IConnectorLink> sorted = new List<IConnectorLink>((IEnumerable<IConnectorLink>) bundled);
      if (sorted.Count > 1)
        sorted.Sort((IComparer<IConnectorLink>) new EdgeAngleComparer(reversedLinks, clusterLink));
      double spacing = 5.0 * this.settings.Scale;
      // Offsets are centered on the path: with 3 links and a Scale of 1 they are -5, 0 and 5.
      double offset = -spacing * (double) (sorted.Count - 1) / 2.0;
      foreach (IConnectorLink link in sorted)
      {
        List<Microsoft.Maui.Graphics.Point> points = new List<Microsoft.Maui.Graphics.Point>((IEnumerable<Microsoft.Maui.Graphics.Point>) clusterLink.Points);
        bool reversed = reversedLinks.Contains(link);
        double angle = 0.0;
        double distance = 0.0;
        Microsoft.Maui.Graphics.Point point = IxvoTran.Empty.Point;
        IxvoTran.Geometry.CartesianToPolar(points[1], points[0], ref angle, ref distance);
        // The end point is pulled toward its neighbour point while keeping the larger of one third
        // of the segment and the segment minus 10·Scale. With a Scale of 1, a 60-unit segment
        // keeps 50 and a 12-unit segment keeps 4. This needs at least two connector points.
        double startDistance = Math.Max(distance / 3.0, distance - 10.0 * this.settings.Scale);
        IxvoTran.Geometry.PolarToCartesian(points[1], angle, startDistance, ref point);
        points[0] = point;
        IxvoTran.Geometry.CartesianToPolar(points[points.Count - 2], points[points.Count - 1], ref angle, ref distance);
        double endDistance = Math.Max(distance / 3.0, distance - 10.0 * this.settings.Scale);
        IxvoTran.Geometry.PolarToCartesian(points[points.Count - 2], angle, endDistance, ref point);
        points[points.Count - 1] = point;
        // Perpendicular to the last segment; each copied point is shifted along it by the link's
        // offset.
        double offsetAngle = angle - 90.0;
        ((IAnnotatedElement) link).Refresh();
        link.Dirty = true;
        // A flagged link takes the shortened path without any sideways shift, in reverse for
        // reversed links. Any other link keeps its own first and last points, drops its inner
        // points, and has the shifted path inserted between them.
        if (((IAnnotatedElement) link).isFlagged)
        {
          link.Points.Clear();
          link.Points.AddRange((ICollection) points);
          if (reversed)
            link.Points.Reverse();
        }
        else
        {
          link.Points.RemoveRange(1, link.Points.Count - 2);
          for (int index = 0; index < points.Count; ++index)
          {
            Microsoft.Maui.Graphics.Point offsetPoint = IxvoTran.Empty.Point;
            IxvoTran.Geometry.PolarToCartesian(points[index], offsetAngle, offset, ref offsetPoint);
            // Inserting each point at index 1 builds the sequence backwards: path points a, b, c
            // end up as c', b', a' between the link's own end points.
            if (reversed)
              link.Points.Insert(1, offsetPoint);
            else
              link.Points.Insert(index + 1, offsetPoint);
          }
        }
        ((IAnnotatedElement) link).Relocate();
        ++fannedCount;
        offset += spacing;
      }
    }
    foreach (IAnnotatedElement element in clusterGraph)
    {
      ITreeMapNode node = element as ITreeMapNode;
      if (node != null)
        this.diagram.RemoveNode(node);
      else if (element is IConnectorLink link)
        this.diagram.RemoveConnector(link);
    }
    // Counts every link given a fanned path; LayoutCore discards this count.
    return fannedCount;
  }

  /// <summary>
  /// A version of ArrangeClusters that runs async.
  /// </summary>
  private async Task<bool> ArrangeClustersAsync(ItemCollection collection, List<ItemCollection> clusters, Dictionary<ITreeMapNode, ItemCollection> nodeCollectionMapping, int index)
  {
    // Same steps as ArrangeClusters, with index playing the role of stage; only the differences
    // are noted below.
    Dictionary<ItemCollection, ITreeMapNode> collectionMapping = new Dictionary<ItemCollection, ITreeMapNode>();
    ItemCollection clusterGraph = new ItemCollection();
    EdgeCollection2 createdLinks = new EdgeCollection2();
    List<Task<bool>> morphisms = new List<Task<bool>>();
    foreach (ItemCollection cluster in clusters)
    {
      if (cluster.Count != 0)
      {
        switch (index)
        {
          case 0:
            if (!this.RunFallback(cluster) && !this.RunSecondStage(cluster))
            {
              // When Fallback and SecondStage both decline, the Strategy delegate is started.
              // Other stage-0 clusters add no task.
              morphisms.Add(this.RunStrategyAsync(cluster));
              break;
            }
            break;
          case 1:
            this.RunThirdStage(cluster);
            break;
        }
        // Awaited after every non-empty cluster, so each Strategy task finishes before the next
        // cluster begins; tasks already finished are simply awaited again.
        await Task.WhenAll<bool>((IEnumerable<Task<bool>>) morphisms);
      }
    }
    foreach (ItemCollection cluster in clusters)
    {
      if (cluster.Count == 0)
        continue;
      foreach (IAnnotatedElement element in cluster)
      {
        element.Refresh();
        if (element is IConnectorLink)
          ((IConnectorLink) element).Dirty = true;
      }
      ITreeMapNode clusterNode = this.diagram.NodeAt(this.GetCollectionBounds(cluster, this.settings.UseCompaction));
      collectionMapping[cluster] = clusterNode;
      clusterGraph.Append(clusterNode);
    }
    Dictionary<IConnectorLink, List<IConnectorLink>> edges = new Dictionary<IConnectorLink, List<IConnectorLink>>();
    IxvoTran.Graphs.Set<IConnectorLink> reversedLinks = new IxvoTran.Graphs.Set<IConnectorLink>();
    foreach (IAnnotatedElement element in collection)
    {
      if (element is IConnectorLink link)
      {
        ItemCollection sourceCluster = nodeCollectionMapping[link.Origin];
        ItemCollection targetCluster = nodeCollectionMapping[link.Destination];
        ITreeMapNode sourceNode = collectionMapping[sourceCluster];
        ITreeMapNode targetNode = collectionMapping[targetCluster];
        if (sourceCluster != targetCluster)
        {
          EdgeCollection2 existing = this.FindLinksBetween(sourceNode, targetNode);
          IConnectorLink clusterLink;
          if (existing.Count == 0)
          {
            clusterLink = this.diagram.CreateConnector(sourceNode, targetNode);
            clusterGraph.Append((IAnnotatedElement) clusterLink);
            createdLinks.Append(clusterLink);
            edges[clusterLink] = new List<IConnectorLink>();
          }
          else
            clusterLink = existing[0];
          edges[clusterLink].Add(link);
          if (clusterLink.Origin == targetNode)
            reversedLinks.Add(link);
        }
      }
    }
    foreach (IConnectorLink key in edges.Keys)
    {
      List<IConnectorLink> links = edges[key];
      bool sameOrigin = true;
      bool sameDestination = true;
      for (int index1 = 0; index1 < links.Count - 1; ++index1)
      {
        if (links[index1].Origin != links[index1 + 1].Origin)
          sameOrigin = false;
        if (links[index1].Destination != links[index1 + 1].Destination)
          sameDestination = false;
        if (!sameOrigin && !sameDestination)
          break;
      }
      if (sameOrigin)
      {
        key.Points.First = links[0].Origin.position;
        key.Dirty = true;
      }
      if (sameDestination)
      {
        key.Points.Last = links[0].Destination.position;
        key.Dirty = true;
      }
      if (key.Dirty)
        ((IAnnotatedElement) key).Relocate();
    }
    if (index == 0 && this.settings.ShowProgress)
    {
      Dictionary<ITreeMapNode, ItemCollection> groupOfNode = new Dictionary<ITreeMapNode, ItemCollection>();
      this.ArrangeClusters(clusterGraph, this.GroupLeafNodes(clusterGraph, groupOfNode), groupOfNode, 1);
    }
    else
      this.RunFirstStage(clusterGraph);
    foreach (IAnnotatedElement element in clusterGraph)
    {
      element.Refresh();
      if (element is IConnectorLink)
        ((IConnectorLink) element).Dirty = true;
    }
    foreach (ItemCollection cluster in clusters)
    {
      if (cluster.Count != 0)
        this.OffsetToNode(cluster, collectionMapping[cluster]);
    }
    if (this.settings.UseCompaction)
    {
      foreach (ItemCollection cluster in clusters)
      {
        if (cluster.Count != 0)
        {
          ITreeMapNode clusterNode = collectionMapping[cluster];
          Microsoft.Maui.Graphics.Point center = clusterNode.position;
          List<IConnectorLink> links = new List<IConnectorLink>();
          foreach (IConnectorLink key in this.GetIncidentLinks(clusterNode))
            links.AddRange((IEnumerable<IConnectorLink>) edges[key]);
          double shortestLength = double.MaxValue;
          double bestAngle = 0.0;
          bool bestMirrored = false;
          for (int index1 = 0; index1 < 36; ++index1)
          {
            double plainLength = this.MeasureRotatedLinkLength(cluster, links, center, false, (double) index1 * 10.0);
            if (shortestLength > plainLength)
            {
              shortestLength = plainLength;
              bestAngle = (double) index1 * 10.0;
              bestMirrored = false;
            }
            double mirroredLength = this.MeasureRotatedLinkLength(cluster, links, center, true, (double) index1 * 10.0);
            if (shortestLength > mirroredLength)
            {
              shortestLength = mirroredLength;
              bestAngle = (double) index1 * 10.0;
              bestMirrored = true;
            }
          }
          this.RotateCollection(cluster, center, bestMirrored, bestAngle);
        }
      }
    }
    foreach (ItemCollection cluster in clusters)
    {
      foreach (IAnnotatedElement element in cluster)
        element.Relocate();
    }
    int fannedCount = 0;
    foreach (IConnectorLink clusterLink in createdLinks)
    {
      List<IConnectorLink> bundled = edges[clusterLink];
      foreach (IConnectorLink link in bundled)
      {
        ((IAnnotatedElement) link).Refresh();
        link.Dirty = true;
      }
      List<IConnectorLink> sorted = new List<IConnectorLink>((IEnumerable<IConnectorLink>) bundled);
      if (sorted.Count > 1)
        sorted.Sort((IComparer<IConnectorLink>) new EdgeAngleComparer(reversedLinks, clusterLink));
      double spacing = 5.0 * this.settings.Scale;
      double offset = -spacing * (double) (sorted.Count - 1) / 2.0;
      foreach (IConnectorLink link in sorted)
      {
        List<Microsoft.Maui.Graphics.Point> points = new List<Microsoft.Maui.Graphics.Point>((IEnumerable<Microsoft.Maui.Graphics.Point>) clusterLink.Points);
        bool reversed = reversedLinks.Contains(link);
        double segmentAngle = 0.0;
        double distance = 0.0;
        Microsoft.Maui.Graphics.Point point = IxvoTran.Empty.Point;
        IxvoTran.Geometry.CartesianToPolar(points[1], points[0], ref segmentAngle, ref distance);
        double startDistance = Math.Max(distance / 3.0, distance - 10.0 * this.settings.Scale);
        IxvoTran.Geometry.PolarToCartesian(points[1], segmentAngle, startDistance, ref point);
        points[0] = point;
        IxvoTran.Geometry.CartesianToPolar(points[points.Count - 2], points[points.Count - 1], ref segmentAngle, ref distance);
        double endDistance = Math.Max(distance / 3.0, distance - 10.0 * this.settings.Scale);
        IxvoTran.Geometry.PolarToCartesian(points[points.Count - 2], segmentAngle, endDistance, ref point);
        points[points.Count - 1] = point;
        double angle = segmentAngle - 90.0;
        ((IAnnotatedElement) link).Refresh();
        link.Dirty = true;
        if (((IAnnotatedElement) link).isFlagged)
        {
          link.Points.Clear();
          link.Points.AddRange((ICollection) points);
          if (reversed)
            link.Points.Reverse();
        }
        else
        {
          link.Points.RemoveRange(1, link.Points.Count - 2);
          for (int index1 = 0; index1 < points.Count; ++index1)
          {
            Microsoft.Maui.Graphics.Point p = IxvoTran.Empty.Point;
            IxvoTran.Geometry.PolarToCartesian(points[index1], angle, offset, ref p);
            if (reversed)
              link.Points.Insert(1, p);
            else
              link.Points.Insert(index1 + 1, p);
          }
        }
        ((IAnnotatedElement) link).Relocate();
        ++fannedCount;
        offset += spacing;
      }
    }
    foreach (IAnnotatedElement element in clusterGraph)
    {
      if (element is ITreeMapNode node)
        this.diagram.RemoveNode(node);
      else if (element is IConnectorLink link)
        this.diagram.RemoveConnector(link);
    }
    // Returns true no matter how many links were fanned or whether any stage delegate succeeded.
    return true;
  }

  /// <summary>
  /// Returns the links connected to the specified node.
  /// </summary>
  private EdgeCollection2 GetIncidentLinks(ITreeMapNode node)
  {
    EdgeCollection2 links = new EdgeCollection2();
    links.AddRange(node.styleInfo);
    links.AddRange(node.OutLinkSet);
    return links;
  }

  /// <summary>Performs a tree layout.</summary>
  private bool RunSecondStage(ItemCollection items)
  {
    NodeCollection nodes = new NodeCollection();
    foreach (IAnnotatedElement element in items)
    {
      if (element is ITreeMapNode node)
        nodes.Append(node);
    }
    // SecondStage is called only when the cluster's nodes, together with the diagram links among
    // them, form a tree and the delegate is set. Otherwise false lets the caller go on to
    // FinalStage or Strategy.
    if (!PartitionLayoutEngine.BuildSubgraph(this.diagram, nodes, new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>(), new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>()).IsTree() || this.settings.SecondStage == null)
      return false;
    return this.settings.SecondStage(this.diagram, items);
  }

  private bool RunThirdStage(ItemCollection items)
  {
    // Tree-tested on the items' own links only, via BuildItemGraph, because groups from
    // GroupLeafNodes carry their links.
    if (!PartitionLayoutEngine.BuildItemGraph(items, new Dictionary<IxvoTran.Graphs.Vertex, ITreeMapNode>(), new Dictionary<IxvoTran.Graphs.Edge, IConnectorLink>()).IsTree() || this.settings.ThirdStage == null)
      return false;
    return this.settings.ThirdStage(this.diagram, items);
  }

  private bool RunFinalStage(ItemCollection items)
  {
    // Returns false when no FinalStage delegate is set; the return value is ignored by the caller.
    if (this.settings.FinalStage == null)
      return false;
    return this.settings.FinalStage(this.diagram, items);
  }

  private async Task<bool> RunStrategyAsync(ItemCollection items)
  {
    // Returns false when no Strategy delegate is set; otherwise awaits the delegate for this
    // cluster.
    if (this.settings.Strategy == null)
      return false;
    return await this.settings.Strategy(this.diagram, items);
  }

  private bool RunFallback(ItemCollection items)
  {
    // With no Fallback delegate it returns false, so the chain goes on to SecondStage.
    if (this.settings.Fallback == null)
      return false;
    return this.settings.Fallback(this.diagram, items);
  }

  private bool RunFirstStage(ItemCollection items)
  {
    if (this.settings.FirstStage == null)
      return false;
    return this.settings.FirstStage(this.diagram, items);
  }

  private void OffsetToNode(ItemCollection items, ITreeMapNode target)
  {
    // Links are ignored in this bounds calculation, so the cluster is centered by its nodes alone.
    Microsoft.Maui.Graphics.Rect r = this.GetCollectionBounds(items, false);
    Microsoft.Maui.Graphics.Point p = this.GetCenter(r);
    Microsoft.Maui.Graphics.Point position = target.position;
    double dx = position.X - p.X;
    double dy = position.Y - p.Y;
    foreach (IAnnotatedElement element in items)
    {
      switch (element)
      {
        // Nodes move by their bounds. Link points are structs, so each one is copied, shifted, and
        // written back; other element kinds are not moved.
        case ITreeMapNode node:
          node.Bounds = node.Bounds.Offset(dx, dy);
          continue;
        case IConnectorLink link:
          for (int index = 0; index < link.Points.Count; ++index)
          {
            Microsoft.Maui.Graphics.Point point = link.Points[index];
            point.X += dx;
            point.Y += dy;
            link.Points[index] = point;
          }
          continue;
        default:
          continue;
      }
    }
  }

  private Microsoft.Maui.Graphics.Point GetCenter(Microsoft.Maui.Graphics.Rect r)
  {
    return new Microsoft.Maui.Graphics.Point(r.X + r.Width / 2.0, r.Y + r.Height / 2.0);
  }

  /// <summary>
  /// Returns IxvoTran.Empty.Rect for an empty collection. The union begins with the first item
  /// whatever its type and then adds nodes only; the clusters built here list nodes first.
  /// </summary>
  private Microsoft.Maui.Graphics.Rect GetCollectionBounds(ItemCollection items, bool square)
  {
    if (items.Count == 0)
      return IxvoTran.Empty.Rect;
    Microsoft.Maui.Graphics.Rect r = items[0].GetBounds2();
    foreach (IAnnotatedElement element in items)
    {
      if (element is ITreeMapNode)
        r = Microsoft.Maui.Graphics.Rect.Union(r, element.GetBounds2());
    }
    // Squaring grows the shorter side equally on both sides: a 100×40 box is inflated by 30 above
    // and below, to 100×100, about the same center.
    if (square)
    {
      if (r.Width > r.Height)
        r = r.Inflate(0.0, (r.Width - r.Height) / 2.0);
      else
        r = r.Inflate((r.Height - r.Width) / 2.0, 0.0);
    }
    return r;
  }

  private EdgeCollection2 FindLinksBetween(ITreeMapNode node1, ITreeMapNode node2)
  {
    // Finds node1's outgoing links to node2 and its incoming links from node2, so a connector is
    // found in either direction.
    EdgeCollection2 links = new EdgeCollection2();
    foreach (IConnectorLink link in node1.OutLinkSet)
    {
      if (link.Destination == node2)
        links.Append(link);
    }
    foreach (IConnectorLink link in node1.styleInfo)
    {
      if (link.Origin == node2)
        links.Append(link);
    }
    return links;
  }

  /// <summary>
  /// Calculates the total length of a set of links if they
  /// are rotated by the specified angle.
  /// </summary>
  /// <returns>The sum of the lengths of all links in <c>links</c>, if they were rotated by <c>angle</c>.</returns>
  private double MeasureRotatedLinkLength(
    ItemCollection items,
    List<IConnectorLink> links,
    Microsoft.Maui.Graphics.Point center,
    bool mirror,
    double angle)
  {
    // The set of cluster nodes decides which end of each link is inside the cluster. Only that
    // inner end is moved; the outer end stays where it is.
    IxvoTran.Graphs.Set<ITreeMapNode> clusterNodes = new IxvoTran.Graphs.Set<ITreeMapNode>();
    foreach (IAnnotatedElement element in items)
    {
      ITreeMapNode node = element as ITreeMapNode;
      if (node != null)
        clusterNodes.Add(node);
    }
    double totalLength = 0.0;
    foreach (IConnectorLink link in links)
    {
      bool originInside = clusterNodes.Contains(link.Origin);
      Microsoft.Maui.Graphics.Point inner = originInside ? link.Origin.position : link.Destination.position;
      Microsoft.Maui.Graphics.Point outer = originInside ? link.Destination.position : link.Origin.position;
      // Mirroring reflects x about the center: with a center X of 100, an inner X of 130 becomes
      // 70. This is done before rotation, as in TransformPoint, so the measured pose matches the
      // one RotateCollection applies.
      if (mirror)
      {
        double offsetX = inner.X - center.X;
        inner.X = center.X - offsetX;
      }
      MauiMatrix mauiMatrix = new MauiMatrix();
      mauiMatrix.RotateAt(angle, center);
      Microsoft.Maui.Graphics.Point[] points = new Microsoft.Maui.Graphics.Point[1]
      {
        inner
      };
      mauiMatrix.TransformPoints((IList<Microsoft.Maui.Graphics.Point>) points);
      Microsoft.Maui.Graphics.Point rotated = points[0];
      totalLength += IxvoTran.Utilities.Distance(rotated, outer);
    }
    return totalLength;
  }

  /// <summary>
  /// Applies the chosen pose: nodes keep their size and are re-centered on their transformed
  /// position, and every link point is transformed the same way.
  /// </summary>
  private void RotateCollection(ItemCollection items, Microsoft.Maui.Graphics.Point center, bool mirror, double angle)
  {
    foreach (IAnnotatedElement element in items)
    {
      ITreeMapNode node = element as ITreeMapNode;
      if (node != null)
      {
        Microsoft.Maui.Graphics.Point point = PartitionLayoutEngine.TransformPoint(node.position, center, mirror, angle);
        Microsoft.Maui.Graphics.Rect bounds = node.Bounds;
        bounds.X = point.X - bounds.Width / 2.0;
        bounds.Y = point.Y - bounds.Height / 2.0;
        node.Bounds = bounds;
      }
      else if (element is IConnectorLink link)
      {
        for (int index = 0; index < link.Points.Count; ++index)
          link.Points[index] = PartitionLayoutEngine.TransformPoint(link.Points[index], center, mirror, angle);
      }
    }
  }

  /// <summary>
  /// Reflects x about the center, then rotates about the center with a MauiMatrix RotateAt; y is
  /// changed only by the rotation.
  /// </summary>
  private static Microsoft.Maui.Graphics.Point TransformPoint(
    Microsoft.Maui.Graphics.Point point,
    Microsoft.Maui.Graphics.Point center,
    bool mirror,
    double angle)
  {
    if (mirror)
    {
      double offsetX = point.X - center.X;
      point.X = center.X - offsetX;
    }
    MauiMatrix mauiMatrix = new MauiMatrix();
    mauiMatrix.RotateAt(angle, center);
    Microsoft.Maui.Graphics.Point[] points = new Microsoft.Maui.Graphics.Point[1]
    {
      point
    };
    mauiMatrix.TransformPoints((IList<Microsoft.Maui.Graphics.Point>) points);
    return points[0];
  }

  /// <summary>
  /// Ranks nodes 0 and every other element 1, so sorting puts nodes ahead of links.
  /// </summary>
  private class NodesFirstComparer : IComparer
  {
    public int Compare(object a, object b)
    {
      int firstRank = a is ITreeMapNode ? 0 : 1;
      int secondRank = b is ITreeMapNode ? 0 : 1;
      return firstRank.CompareTo(secondRank);
    }
  }
}
