/*
 * Converts diagrams into plain Graph objects for layout, with one vertex per node and one edge per
 * link. Each builder records the original node or link for every vertex and edge in
 * caller-supplied dictionaries, so results can be mapped back. Link weights are copied onto edges
 * as float. FromDiagram skips any link with a DummyNode at either end. FromNetwork also stores the
 * new vertex or edge in each object's RuntimeData.
 */
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Graphs;

internal static class GraphBuilder
{
    public static Graph FromDiagram(Diagram diagram, 
        Dictionary<Vertex, DiagramNode> origNodes, 
        Dictionary<Edge, DiagramLink> origLinks)
    {
        Graph newGraph = new Graph();

        // Reverse lookup used only while linking, so endpoints resolve without searching
        // origNodes.
        Dictionary<DiagramNode, Vertex> nodeMap = new Dictionary<DiagramNode, Vertex>();

        foreach (DiagramNode node in diagram.Nodes)
        {
            Vertex v = new Vertex();

            newGraph.Vertices.Add(v);
            origNodes[v] = node;
            nodeMap[node] = v;
        }

        foreach (DiagramLink link in diagram.Links)
        {
            DiagramNode origin = link.Origin;

            if (origin is DummyNode)
                origin = null;

            DiagramNode destination = link.Destination;

            if (destination is DummyNode)
                destination = null;

            // The dictionary indexer throws if an endpoint is not among diagram.Nodes.
            Vertex origOrigin = (origin != null) ? nodeMap[origin] : null;
            Vertex origDestination = (destination != null) ? nodeMap[destination] : null;

            // A dummy endpoint became null above, so such links produce no edge.
            if ((origOrigin != null) && (origDestination != null))
            {
                Edge newEdge = newGraph.AddEdge(origOrigin, origDestination);
                origLinks[newEdge] = link;
                newEdge.Weight = (float)link.Weight;
            }
        }

        return newGraph;
    }

    public static Graph FromNetwork(IDiagramDocument document, 
        Dictionary<Vertex, LayoutNode> nodeMap, 
        Dictionary<Edge, IDiagramLink> linkMap)
    {
        Graph newGraph = new Graph();

        foreach (LayoutNode node in document.Nodes)
        {
            Vertex v = new Vertex();

            newGraph.Vertices.Add(v);
            nodeMap[v] = node;
            // Nodes must be tagged before the link loop, which finds endpoint vertices through
            // this same RuntimeData key rather than a local map.
            node.RuntimeData[ResourceStrings.GetString(11413)] = v;
        }

        foreach (IDiagramLink link in document.Links)
        {
            Edge newEdge = newGraph.AddEdge(
                link.Origin.RuntimeData[ResourceStrings.GetString(11413)] as Vertex,
                link.Destination.RuntimeData[ResourceStrings.GetString(11413)] as Vertex);

            linkMap[newEdge] = link;
            // Tags the link with its edge under the same key used for nodes.
            link.RuntimeData[ResourceStrings.GetString(11413)] = newEdge;
            newEdge.Weight = (float)link.Weight;
        }

        return newGraph;
    }
}
