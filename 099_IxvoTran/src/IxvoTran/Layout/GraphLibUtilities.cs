namespace IxvoTran.Layout
{
	using System.Collections.Generic;
	using IxvoTran.Graphs;

	/// <summary>
	/// Utilities for working with IxvoTran.Graphs library.
	/// </summary>
	static class GraphLibUtilities
	{
		/// <summary>
		/// Converts a diagram graph to IxvoTran.Graphs graph.
		/// </summary>
		/// <param name="map">Maps graph vertices to nodes.</param>
		/// <param name="backMap">Maps graph edges to links.</param>
		/// <returns>Converted graph.</returns>
		public static IxvoTran.Graphs.Graph ConvertGraph(IGraph graph, Dictionary<Vertex, INode> map, Dictionary<Edge, ILink> backMap)
		{
			IxvoTran.Graphs.Graph result = new IxvoTran.Graphs.Graph();

			foreach (INode n in graph.Nodes)
			{
				Vertex v = new Vertex();
				result.Vertices.Add(v);

				// The vertex is stored on the node under GraphTag so that the link loop below can
				// find both endpoints.
				map[v] = n;
				n.Traits[Layout.LayeredLayout.GraphTag] = v;
			}

			foreach (ILink l in graph.Links)
			{
				// A link whose end node is not in graph.Nodes has no GraphTag vertex here, so null
				// is passed.
				Edge e = result.AddEdge
				(
					l.From.Traits[Layout.LayeredLayout.GraphTag] as Vertex,
					l.To.Traits[Layout.LayeredLayout.GraphTag] as Vertex
				);

				backMap[e] = l;
				l.Traits[Layout.LayeredLayout.GraphTag] = e;

				e.Weight = (float)l.Weight;
			}

			return result;
		}
	}
}
