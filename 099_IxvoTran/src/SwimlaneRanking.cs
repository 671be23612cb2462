using System;
using System.Collections.Generic;
using IxvoTran.Graphs;
#if UWP
using Graph = IxvoTran.Graphs.Graph; // beside the UWP engine's IxvoTran.Layout.Graph
#endif
using IxvoTran.Layout;

/// <summary>
/// Ranks swimlane layout vertices into layers and orders them within each layer. Every vertex
/// reached must be a key in the maps passed in, or the lookups throw KeyNotFoundException.
/// </summary>
internal static class SwimlaneRanking
{
    /// <summary>
    /// Gives every vertex a layer so that each link goes to a higher layer and no two vertices in
    /// the same cell share a layer. cellCount receives the highest layer plus one, and stays 0 when
    /// there are no nodes.
    /// </summary>
    public static Dictionary<LayoutVertex, int> ComputeLayers(LayoutModel intent, Dictionary<LayoutVertex, int> vertexCell, out int cellCount)
    {
        Dictionary<LayoutVertex, int> result = new Dictionary<LayoutVertex, int>();
        Dictionary<int, int> layerDepth = new Dictionary<int, int>();
        cellCount = 0;

        if (intent.Nodes.Count == 0)
            return result;

        Dictionary<Vertex, LayoutVertex> verticesMap = new Dictionary<Vertex, LayoutVertex>();
        Dictionary<Edge, LayoutEdge> edgesMap = new Dictionary<Edge, LayoutEdge>();
        Graph graph = BuildGraph(intent, verticesMap, edgesMap);

        // The matching layout links are reversed too, so they point the same way as the graph
        // edges after cycle breaking.
        List<Edge> reversedEdges = graph.MakeAcyclic();
        foreach (Edge reversedEdge in reversedEdges)
            edgesMap[reversedEdge].Reverse();

        Dictionary<LayoutVertex, int> vertexLayer = new Dictionary<LayoutVertex, int>();
        Queue<LayoutVertex> layoutableVertices = new Queue<LayoutVertex>();

        // Initialize layout queue with the vertices that have no in-links.
        foreach (LayoutVertex currentVertex in intent.Nodes)
        {
            if (currentVertex.InLinks.Count == 0)
            {
                #region in-layer depth calculation

                // Roots in the same cell get consecutive layers: the first root in a cell takes 0,
                // the next takes 1, and so on.
                if (!layerDepth.ContainsKey(vertexCell[currentVertex]))
                {
                    vertexLayer[currentVertex] = 0;
                    layerDepth[vertexCell[currentVertex]] = 0;
                }
                else
                {
                    int depth = layerDepth[vertexCell[currentVertex]] + 1;
                    vertexLayer[currentVertex] = depth;
                    layerDepth[vertexCell[currentVertex]] = depth;
                }

                #endregion

                layoutableVertices.Enqueue(currentVertex);
            }
        }

        // Layer each graph vertex.
        while (layoutableVertices.Count > 0)
        {
            LayoutVertex vertex = layoutableVertices.Dequeue();
            foreach (LayoutEdge edge in vertex.OutLinks)
            {
                LayoutVertex target = edge.Destination;
                int destinationCell = vertexCell[target];

                #region in-layer depth calculation

                if (!vertexLayer.ContainsKey(target))
                {
                    // The target must sit below its source and past the last layer already used in
                    // its cell. E.g. with the source at 1 and the cell depth at 3, the target gets
                    // max(2, 4) = 4.
                    int vertexDepth = Math.Max(vertexLayer[vertex] + 1, NextDepthInCell(destinationCell, layerDepth));
                    vertexLayer.Add(target, vertexDepth);
                    layerDepth[destinationCell] = vertexLayer[target];
                }
                else
                {
                    // A layer is only ever raised. When it is raised, the vertex also takes a
                    // fresh slot past its cell's current depth, so layers within a cell stay
                    // distinct.
                    int vertexDepth = Math.Max(vertexLayer[target], vertexLayer[vertex] + 1);
                    if (vertexLayer[target] != vertexDepth)
                    {
                        vertexDepth = Math.Max(vertexDepth, NextDepthInCell(destinationCell, layerDepth));
                        vertexLayer[target] = vertexDepth;
                        layerDepth[destinationCell] = vertexLayer[target];
                    }
                }

                #endregion

                // The target is queued again so its successors are pushed down after its layer
                // changes. The loop ends only because the graph has been made acyclic.
                if (!layoutableVertices.Contains(target))
                    layoutableVertices.Enqueue(target);
            }
        }

        foreach (LayoutVertex vertex in vertexLayer.Keys)
            cellCount = Math.Max(cellCount, vertexLayer[vertex] + 1);

        foreach (LayoutVertex vertex in vertexLayer.Keys)
        {
            int layer = vertexLayer[vertex];
            result.Add(vertex, layer);
        }

        return result;
    }

    /// <summary>
    /// Ensures a proper ordering of vertices within layers.
    /// </summary>
    public static Dictionary<LayoutVertex, int> AssignLayerPositions(LayoutModel intent, Dictionary<LayoutVertex, int> vertexCell)
    {
        // The map passed as vertexCell is read here as vertex-to-layer, and its values are grouped
        // into per-layer lists.
        int maxLayer = -1;
        Dictionary<int, List<LayoutVertex>> layerVertices = new Dictionary<int, List<LayoutVertex>>();

        foreach (KeyValuePair<LayoutVertex, int> pair in vertexCell)
        {
            LayoutVertex vertex = pair.Key;
            int layer = pair.Value;

            if (layer > maxLayer)
                maxLayer = layer;

            if (!layerVertices.ContainsKey(layer))
                layerVertices[layer] = new List<LayoutVertex>();

            layerVertices[layer].Add(vertex);
        }

        Dictionary<LayoutVertex, int> vertexOrder = new Dictionary<LayoutVertex, int>();
        // Vertices without a SortOrder trait sort last. List.Sort is unstable, so vertices with
        // equal keys may come out in any order.
        foreach (List<LayoutVertex> layer in layerVertices.Values)
        {
            // Order nodes with their SortOrder trait.
            layer.Sort(CompareSortOrder);

            for (int k = 0; k < layer.Count; k++)
                vertexOrder[layer[k]] = k;
        }

        if (intent.Nodes.Count == 0)
            return vertexOrder;

        // Layers are walked from the top down, so each vertex's successors are pushed right of it
        // before their own layer is processed. Orders only grow and may leave gaps; only their
        // relative order counts.
        for (int layerNo = 0; layerNo <= maxLayer; layerNo++)
        {
            if (layerVertices.ContainsKey(layerNo))
            {
                List<LayoutVertex> vertices = layerVertices[layerNo];
                foreach (LayoutVertex vertex in vertices)
                {
                    int vertexOrderLocal = vertexOrder[vertex];
                    Dictionary<int, LayoutVertex> nextLinks = FindSuccessorsByLayer(vertex, vertexCell, vertexOrder);
                    foreach (int outLinkCell in nextLinks.Keys)
                    {
                        LayoutVertex destination = nextLinks[outLinkCell];
                        // In each lower layer, the leftmost successor is moved to at least one
                        // past this vertex, along with everything after it in that layer's list.
                        if (vertexOrder[destination] <= vertexOrderLocal)
                            ShiftOrder(destination, vertexOrderLocal + 1, layerVertices[outLinkCell], vertexOrder);
                    }

                    // Then the vertex is pulled right to sit just before its leftmost successor,
                    // taking the rest of its layer along. E.g. with the vertex at 0 and the
                    // successor at 3, the vertex moves to 2.
                    LayoutVertex collapseVertex = FindLowestOrderedSuccessor(vertex, vertexCell, vertexOrder);
                    if (collapseVertex != null && vertexOrderLocal < (vertexOrder[collapseVertex] - 1))
                        ShiftOrder(vertex, vertexOrder[collapseVertex] - 1, vertices, vertexOrder);
                }
            }
        }

        return vertexOrder;
    }

    /// <summary>
    /// Returns the layer after the last one used in the cell, or 0 for an empty cell.
    /// </summary>
    private static int NextDepthInCell(int aCell, Dictionary<int, int> aLayerDepth)
    {
        return aLayerDepth.ContainsKey(aCell) ? aLayerDepth[aCell] + 1 : 0;
    }

    private static int CompareSortOrder(LayoutVertex first, LayoutVertex second)
    {
        // A SortOrder trait must hold a boxed int, or the cast throws.
        int firstOrder = first.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ?
                    (int)first.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
        int secondOrder = second.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ?
                    (int)second.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;

        return firstOrder.CompareTo(secondOrder);
    }

    /// <summary>
    /// Returns the successor in a strictly higher layer with the lowest order, or null if there is
    /// none. On ties the first link wins.
    /// </summary>
    private static LayoutVertex FindLowestOrderedSuccessor(LayoutVertex vertex,
        Dictionary<LayoutVertex, int> cellMap, Dictionary<LayoutVertex, int> orderMap)
    {
        int vertexLayer = cellMap[vertex];
        LayoutVertex vertexLink = null;
        int vertexOrder = int.MaxValue;

        foreach (LayoutEdge outLink in vertex.OutLinks)
        {
            LayoutVertex destination = outLink.Destination;
            if (cellMap[destination] > vertexLayer)
            {
                int linkOrder = orderMap[destination];
                if (linkOrder < vertexOrder)
                {
                    vertexOrder = linkOrder;
                    vertexLink = destination;
                }
            }
        }

        return vertexLink;
    }

    /// <summary>
    /// Maps each higher layer reached by a link to the lowest-ordered successor in that layer.
    /// </summary>
    private static Dictionary<int, LayoutVertex> FindSuccessorsByLayer(LayoutVertex intent,
        Dictionary<LayoutVertex, int> cellMap, Dictionary<LayoutVertex, int> orderMap)
    {
        int vertexLayer = cellMap[intent];
        Dictionary<int, LayoutVertex> result = new Dictionary<int, LayoutVertex>();

        foreach (LayoutEdge outLink in intent.OutLinks)
        {
            LayoutVertex destination = outLink.Destination;
            int linkLayer = cellMap[destination];
            if (linkLayer > vertexLayer)
            {
                if (result.ContainsKey(linkLayer))
                {
                    if (orderMap[destination] < orderMap[result[linkLayer]])
                    {
                        result[linkLayer] = destination;
                    }
                }
                else
                {
                    result[linkLayer] = destination;
                }
            }
        }

        return result;
    }

    private static void ShiftOrder(LayoutVertex newVertex, int newOrderValue,
        List<LayoutVertex> sourceLayer, Dictionary<LayoutVertex, int> orderMap)
    {
        // Adds the same delta to the vertex and to every vertex after it in the list, so their
        // gaps are kept. The vertex must be in the list; otherwise IndexOf returns -1 and the
        // indexer throws.
        int formerOrder = orderMap[newVertex];
        int valueDelta = newOrderValue - formerOrder;
        int vertexIndex = sourceLayer.IndexOf(newVertex);
        for (int k = vertexIndex; k < sourceLayer.Count; k++)
        {
            LayoutVertex nextVertex = sourceLayer[k];
            orderMap[nextVertex] += valueDelta;
        }
    }

    private static Graph BuildGraph(LayoutModel intent,
        Dictionary<Vertex, LayoutVertex> verticesMap, Dictionary<Edge, LayoutEdge> edgesMap)
    {
        Graph newGraph = new Graph();

        foreach (LayoutVertex currentNode in intent.Nodes)
        {
            Vertex vertex = new Vertex();
            newGraph.Vertices.Add(vertex);
            verticesMap[vertex] = currentNode;
            // Each node's Vertex is stored in its RuntimeData so the link loop can find both ends.
            // Any earlier value under that key is overwritten.
            currentNode.Node.RuntimeData[StringDecoder.Lookup(34353)] = vertex;
        }

        foreach (LayoutEdge currentLink in intent.Links)
        {
            Edge edge = newGraph.AddEdge(
                currentLink.Origin.Node.RuntimeData[StringDecoder.Lookup(34353)] as Vertex,
                currentLink.Destination.Node.RuntimeData[StringDecoder.Lookup(34353)] as Vertex);
            edgesMap[edge] = currentLink;
            currentLink.Link.RuntimeData[StringDecoder.Lookup(34353)] = edge;
            edge.Weight = (float)currentLink.Link.Weight;
        }

        return newGraph;
    }
}
