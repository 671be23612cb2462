/*
 * Converts a diagram model to a graph. It fills the maps back to diagram items and stores each
 * graph object under the item's "Tag" key.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;

static class GraphBuilder
{
	public static Graph BuildGraph(IDiagramModel model, Dictionary<Vertex, ITreeMapNode> nodeMap,
		Dictionary<Edge, IConnectorLink> edgeMap)
	{
		var graph = new Graph();

		foreach (ITreeMapNode zz in model.nodes)
		{
			var node = new Vertex();
			graph.Vertices.Add(node);
			nodeMap[node] = zz;
			zz.data["Tag"] = node;
		}

		// Nodes must be converted first, because edges find their end vertices through each node's
		// "Tag" entry.
		foreach (IConnectorLink x in model.layers)
		{
			var edge = graph.AddEdge(x.Origin.data["Tag"] as Vertex,
				x.Destination.data["Tag"] as Vertex);
			edgeMap[edge] = x;
			((IAnnotatedElement)x).data["Tag"] = edge;
			edge.Weight = (float)((IAnnotatedElement)x).weight;
		}

		return graph;
	}
}
