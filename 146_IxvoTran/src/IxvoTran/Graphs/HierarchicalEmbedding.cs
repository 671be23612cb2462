using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// The left-to-right order of the vertices on each layer of a hierarchical graph.
	/// </summary>
	public class HierarchicalEmbedding
	{
		private Graph graph;
		private List<List<Vertex>> layers;
		private List<Dictionary<Vertex, int>> vertexPositions;

		/// <summary>
		/// Takes each layer in the order the graph holds its vertices.
		/// </summary>
		public HierarchicalEmbedding(Graph graph)
		{
			this.graph = graph;
			layers = graph.GetLayers();
			UpdatePositions(false);
		}

		/// <summary>
		/// The vertices of each layer from left to right.
		/// </summary>
		public List<List<Vertex>> Layers
		{
			get { return layers; }
		}

		/// <summary>
		/// For each layer, the position of each of its vertices.
		/// </summary>
		public List<Dictionary<Vertex, int>> VertexPositions
		{
			get { return vertexPositions; }
		}

		/// <summary>
		/// Swaps two vertices of the same layer.
		/// </summary>
		public void Exchange(Vertex v1, Vertex v2)
		{
			List<Vertex> layer = layers[v1.layer];
			Dictionary<Vertex, int> positions = vertexPositions[v1.layer];
			int p1 = positions[v1];
			int p2 = positions[v2];

			layer[p1] = v2;
			layer[p2] = v1;
			positions[v1] = p2;
			positions[v2] = p1;
		}

		/// <summary>
		/// Determines whether two edges between the same two layers cross, that is, whether
		/// their lower ends and their upper ends lie in opposite orders.
		/// </summary>
		public bool EdgesCross(Edge e1, Edge e2)
		{
			Vertex low1 = LowerEnd(e1), high1 = e1.GetOtherEnd(low1);
			Vertex low2 = LowerEnd(e2), high2 = e2.GetOtherEnd(low2);

			int lowOrder = vertexPositions[low1.layer][low1] - vertexPositions[low2.layer][low2];
			int highOrder = vertexPositions[high1.layer][high1] - vertexPositions[high2.layer][high2];

			return (lowOrder < 0 && highOrder > 0) || (lowOrder > 0 && highOrder < 0);
		}

		/// <summary>
		/// Takes a vertex out of its layer.
		/// </summary>
		public void Remove(Vertex vertex)
		{
			if (layers[vertex.layer].Remove(vertex))
				UpdatePositions(false);
		}

		/// <summary>
		/// Recomputes the positions from the layers, and when sortLinks is set also orders the
		/// links of every vertex by them.
		/// </summary>
		public void UpdatePositions(bool sortLinks)
		{
			vertexPositions = new List<Dictionary<Vertex, int>>();
			foreach (List<Vertex> layer in layers)
			{
				Dictionary<Vertex, int> positions = new Dictionary<Vertex, int>();
				for (int i = 0; i < layer.Count; i++)
					positions[layer[i]] = i;

				vertexPositions.Add(positions);
			}

			if (sortLinks)
				SortGraphLinks();
		}

		/// <summary>
		/// Orders the incoming and the outgoing links of every vertex of the graph from left to
		/// right by the positions of their other ends.
		/// </summary>
		public void SortGraphLinks()
		{
			foreach (Vertex vertex in graph.Vertices)
			{
				Vertex v = vertex;
				vertex.OutEdges.Sort((a, b) => Position(a.GetOtherEnd(v)).CompareTo(Position(b.GetOtherEnd(v))));
				vertex.InEdges.Sort((a, b) => Position(a.GetOtherEnd(v)).CompareTo(Position(b.GetOtherEnd(v))));
			}
		}

		private int Position(Vertex vertex)
		{
			int position;
			if (vertex.layer >= 0 && vertex.layer < vertexPositions.Count &&
				vertexPositions[vertex.layer].TryGetValue(vertex, out position))
				return position;

			return -1;
		}

		private static Vertex LowerEnd(Edge edge)
		{
			return edge.Origin.layer <= edge.Destination.layer ? edge.Origin : edge.Destination;
		}
	}
}
