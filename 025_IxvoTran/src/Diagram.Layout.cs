/*
 * Assigns diagram nodes to numbered layers and then to positions within each layer, for a layout
 * that also groups nodes into lanes. AssignLayers first copies the diagram into a plain graph,
 * removes cycles by reversing the links of the edges that MakeAcyclic returns, and then spreads
 * layer numbers forward from nodes without incoming links. The same layer is never handed out
 * twice within a lane. OrderWithinLayers takes that layer map, sorts each layer by the optional
 * SortOrder trait, and then shifts nodes to the right so that parents and their leftmost children
 * line up.
 */
using System;
using System.Collections.Generic;

using IxvoTran.Graphs;
using IxvoTran.Layout;
using Graph = IxvoTran.Graphs.Graph;

internal static class LayerAssigner
{
    /// <summary>
    /// Every node must have an entry in lanes, or the lookups throw. Nodes that cannot be reached
    /// from any node without in-links get no layer and are left out of the result. layerCount is
    /// one more than the highest layer assigned.
    /// </summary>
    public static Dictionary<NodeLayout, int> AssignLayers(LayoutGraph2 graph, Dictionary<NodeLayout, int> lanes, out int layerCount)
    {
        Dictionary<NodeLayout, int> result = new Dictionary<NodeLayout, int>();
        Dictionary<int, int> laneLayers = new Dictionary<int, int>();
        layerCount = 0;

        // An empty graph returns an empty map with layerCount still 0.
        if (graph.Nodes.Count == 0)
            return result;

        Dictionary<Vertex, NodeLayout> vertexMap = new Dictionary<Vertex, NodeLayout>();
        Dictionary<Edge, AnnealingLink> edgeMap = new Dictionary<Edge, AnnealingLink>();

        // The reversal happens before the source nodes are chosen, so the pass below sees the
        // links after cycles are broken.
        foreach (Edge edge in BuildGraph(graph, vertexMap, edgeMap).MakeAcyclic())
        {
            var link = edgeMap[edge];
            link.Reverse();
        }

        Dictionary<NodeLayout, int> layers = new Dictionary<NodeLayout, int>();

        Queue<NodeLayout> queue = new Queue<NodeLayout>();
        // Source nodes in the same lane get consecutive layers: two sources in lane 0 get layers 0
        // and 1, and a lone source in lane 2 gets 0.
        foreach (var node in graph.Nodes)
        {
            if (node.InLinks.Count == 0)
            {
                if (!laneLayers.ContainsKey(lanes[node]))
                {
                    layers[node] = 0;
                    laneLayers[lanes[node]] = 0;
                }
                else
                {
                    int layer = laneLayers[lanes[node]] + 1;
                    layers[node] = layer;
                    laneLayers[lanes[node]] = layer;
                }

                queue.Enqueue(node);
            }
        }

        // Breadth-first propagation: a child must sit below its parent and past the last layer
        // already used in its own lane.
        while (queue.Count > 0)
        {
            var current = queue.Dequeue();

            foreach (var link in current.OutLinks)
            {
                var target = link.Destination;

                int lane = lanes[target];
                if (!layers.ContainsKey(target))
                {
                    // Example: the parent is at layer 1 and the child's lane last used layer 3, so
                    // the child takes max(2, 4) = 4.
                    int layer = System.Math.Max(layers[current] + 1, NextLayerInLane(lane, laneLayers));
                    layers.Add(target, layer);
                    laneLayers[lane] = layers[target];
                }
                else
                {
                    // A node reached again only moves down, and only when the new parent forces it
                    // to; its lane then advances past the new layer as well.
                    int layer = System.Math.Max(layers[target], layers[current] + 1);

                    if (layers[target] != layer)
                    {
                        layer = System.Math.Max(layer, NextLayerInLane(lane, laneLayers));

                        layers[target] = layer;
                        laneLayers[lane] = layers[target];
                    }
                }

                // A node whose layer was just set or raised is queued again, so that its children
                // are rechecked against the new value.
                if (!queue.Contains(target))
                    queue.Enqueue(target);
            }
        }

        foreach (var node in layers.Keys)
            layerCount = System.Math.Max(layerCount, layers[node] + 1);

        foreach (var node in layers.Keys)
        {
            int layer = layers[node];
            result.Add(node, layer);
        }

        return result;
    }

    /// <summary>
    /// The result maps each node to a horizontal position within its layer. Positions start out as
    /// 0..n-1 but can later contain gaps, because ShiftNodes only ever moves nodes to the right.
    /// </summary>
    public static Dictionary<NodeLayout, int> OrderWithinLayers(LayoutGraph2 graph, Dictionary<NodeLayout, int> layers)
    {
        int maxLayer = -1;
        Dictionary<int, List<NodeLayout>> layerNodes = new Dictionary<int, List<NodeLayout>>();

        foreach (KeyValuePair<NodeLayout, int> kvp in layers)
        {
            NodeLayout node = kvp.Key;
            int layer = kvp.Value;

            if (layer > maxLayer)
                maxLayer = layer;

            if (!layerNodes.ContainsKey(layer))
                layerNodes[layer] = new List<NodeLayout>();

            layerNodes[layer].Add(node);
        }

        Dictionary<NodeLayout, int> order = new Dictionary<NodeLayout, int>();
        foreach (List<NodeLayout> lst in layerNodes.Values)
        {
            // Nodes without a SortOrder trait compare as int.MaxValue and sort after all nodes
            // that have one. List.Sort is not stable, so the relative order of ties is not
            // guaranteed.
            lst.Sort(CompareSortOrder);
            for (int i = 0; i < lst.Count; ++i)
                order[lst[i]] = i;
        }

        if (graph.Nodes.Count == 0)
            return order;

        // Layers are handled from top to bottom, so a node's position is final before it is used
        // to push its children.
        for (int i = 0; i <= maxLayer; ++i)
        {
            if (layerNodes.ContainsKey(i))
            {
                var nodes = layerNodes[i];
                foreach (var n in nodes)
                {
                    int position = order[n];
                    var children = GetLeftmostChildPerLayer(n, layers, order);
                    foreach (int k in children.Keys)
                    {
                        var child = children[k];
                        if (order[child] <= position)
                        {
                            // A leftmost child at or to the left of its parent moves to the
                            // parent's position + 1, and every node after it in that layer moves
                            // by the same amount. Example: parent at 2, children at 0, 1, 2 become
                            // 3, 4, 5.
                            ShiftNodes(child, position + 1, layerNodes[k], order);
                        }
                    }

                    var leftmost = FindLeftmostChild(n, layers, order);
                    if (leftmost != null)
                    {
                        // When the closest child lies more than one step to the right, the parent
                        // and the nodes after it move right so that the parent sits just before
                        // that child.
                        if (position < order[leftmost] - 1)
                        {
                            ShiftNodes(n, order[leftmost] - 1, nodes, order);
                        }
                    }
                }
            }
        }

        return order;
    }

    /// <summary>
    /// Returns one past the last layer used in the lane, or 0 for a lane not used yet.
    /// </summary>
    private static int NextLayerInLane(int lane, Dictionary<int, int> laneLayers)
    {
        if (laneLayers.ContainsKey(lane))
            return laneLayers[lane] + 1;

        return 0;
    }

    /// <summary>
    /// Reads the SortOrder trait as an int; a node without the trait gets int.MaxValue.
    /// </summary>
    private static int CompareSortOrder(NodeLayout first, NodeLayout second)
    {
        int firstOrder = first.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ? (int)first.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
        int secondOrder = second.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ? (int)second.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
        return firstOrder.CompareTo(secondOrder);
    }

    private static NodeLayout FindLeftmostChild(NodeLayout node, Dictionary<NodeLayout, int> layers, Dictionary<NodeLayout, int> order)
    {
        int layer = layers[node];

        NodeLayout result = null;
        int minOrder = int.MaxValue;
        foreach (var link in node.OutLinks)
        {
            var child = link.Destination;

            if (layers[child] > layer)
            {
                int childOrder = order[child];
                if (childOrder < minOrder)
                {
                    minOrder = childOrder;
                    result = child;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Looks only at children in deeper layers and keeps, for each such layer, the child with the
    /// smallest current position.
    /// </summary>
    private static Dictionary<int, NodeLayout> GetLeftmostChildPerLayer(NodeLayout node, Dictionary<NodeLayout, int> layers, Dictionary<NodeLayout, int> order)
    {
        int layer = layers[node];

        Dictionary<int, NodeLayout> result = new Dictionary<int, NodeLayout>();
        foreach (var link in node.OutLinks)
        {
            NodeLayout child = link.Destination;
            int childLayer = layers[child];
            if (childLayer > layer)
            {
                if (result.ContainsKey(childLayer))
                {
                    if (order[child] < order[result[childLayer]])
                        result[childLayer] = child;
                }
                else
                    result[childLayer] = child;
            }
        }

        return result;
    }

    /// <summary>
    /// Adds the same offset to the node and to every node after it in layerList. This relies on the
    /// list order matching ascending positions, which holds because shifts only move a suffix of
    /// the list to the right.
    /// </summary>
    private static void ShiftNodes(NodeLayout node, int newPosition, List<NodeLayout> layerList, Dictionary<NodeLayout, int> order)
    {
        int oldPosition = order[node];
        int offset = newPosition - oldPosition;

        for (int i = layerList.IndexOf(node); i < layerList.Count; ++i)
        {
            var current = layerList[i];

            order[current] = order[current] + offset;
        }
    }

    /// <summary>
    /// Creates one vertex per node and one weighted edge per link. The vertex is stored in the
    /// node's RuntimeData under a key from ResourceStrings, and the links find their end vertices
    /// through that key. edgeMap lets callers map each edge back to its link.
    /// </summary>
    private static Graph BuildGraph(LayoutGraph2 graph, Dictionary<Vertex, NodeLayout> vertexMap, Dictionary<Edge, AnnealingLink> edgeMap)
    {
        Graph result = new Graph();

        foreach (var node in graph.Nodes)
        {
            Vertex vertex = new Vertex();
            result.Vertices.Add(vertex);
            vertexMap[vertex] = node;
            node.Node.RuntimeData[ResourceStrings.GetString(15016)] = vertex;
        }

        foreach (var link in graph.Links)
        {
            Edge edge = result.AddEdge(link.Origin.Node.RuntimeData[ResourceStrings.GetString(15016)] as Vertex, link.Destination.Node.RuntimeData[ResourceStrings.GetString(15016)] as Vertex);
            edgeMap[edge] = link;
            link.Link.RuntimeData[ResourceStrings.GetString(15016)] = edge;
            edge.Weight = (float)link.Link.Weight;
        }

        return result;
    }
}
