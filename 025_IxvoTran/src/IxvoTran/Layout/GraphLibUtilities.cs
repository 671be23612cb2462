/*
 * Converts a diagram IGraph into a Graphs.Graph for layout, with one vertex per node and one edge
 * per link, filling the caller's maps back to the diagram objects. Each node's and link's
 * RuntimeData["Tag"] is overwritten with its vertex or edge. Edges find their endpoints through
 * those tags, so nodes are processed first.
 */
namespace IxvoTran.Layout
{
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
    using System.Windows;

	using Graphs = IxvoTran.Graphs;
	using IxvoTran.Graphs;

	internal static class GraphLibUtilities
	{
		/// <summary>
		/// Builds a graph suitable for layout from an IGraph
		/// </summary>
        public static Graphs.Graph GraphFromIGraph(IGraph igraph, Dictionary<Vertex, INode> nodeMap, Dictionary<Edge, ILink> linkMap)
		{
            Graphs.Graph result = new Graphs.Graph();

            foreach (INode n in igraph.Nodes)
			{
                Vertex v = new Vertex();
				
				result.Vertices.Add(v);

				nodeMap[v] = n;
                n.RuntimeData["Tag"] = v;
			}

            foreach (ILink l in igraph.Links)
			{
                // An endpoint node outside igraph.Nodes keeps whatever Tag it had before, so the
                // cast may yield null or a vertex from an earlier conversion.
                Edge e = result.AddEdge(l.Origin.RuntimeData["Tag"] as Vertex,
                    l.Destination.RuntimeData["Tag"] as Vertex);

				linkMap[e] = l;
                l.RuntimeData["Tag"] = e;
				// The link weight is narrowed to float here.
				e.Weight = (float)l.Weight;
			}

            return result;

		}
	}
}
