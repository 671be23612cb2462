using System.Collections.Generic;

using IxvoTran.Graphs;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides utility methods for the graph lib.
	/// </summary>
	static class GraphLibUtilities
	{
		/// <summary>
		/// Converts diagram nodes and link to an equivalent graph.
		/// </summary>
		/// <param name="igraph">the diagram to convert.</param>
		/// <param name="nodeMap">Vertex to node map.</param>
		/// <param name="linkMap">Edge to link map.</param>
		/// <returns>A Graph object equivalent to the diagram.</returns>
		public static IxvoTran.Graphs.Graph GraphFromIGraph(IGraph igraph, Dictionary<Vertex, INode> nodeMap, Dictionary<Edge, ILink> linkMap)
		{
			// Builds a new graph. Both maps are filled so layout results can be mapped back to
			// diagram items.
			IxvoTran.Graphs.Graph graph = new IxvoTran.Graphs.Graph();

			foreach (INode node in igraph.Nodes)
			{
				Vertex v = new Vertex();
				graph.Vertices.Add(v);
				nodeMap[v] = node;
				// The "Tag" entry links each node to its vertex, which the edge loop needs. Any
				// previous Tag value is overwritten.
				node.RuntimeData["Tag"] = v;
			}

			foreach (ILink link in igraph.Links)
			{
				// Nodes must be processed first. A link whose end node is not in igraph.Nodes has
				// no vertex Tag, so null is passed for that end.
				Edge edge = graph.AddEdge(
					link.Origin.RuntimeData["Tag"] as Vertex,
					link.Destination.RuntimeData["Tag"] as Vertex);
				linkMap[edge] = link;
				link.RuntimeData["Tag"] = edge;
				// The link weight is narrowed from double to float for the graph library.
				edge.Weight = (float)link.Weight;
			}

			return graph;
		}
	}
}
