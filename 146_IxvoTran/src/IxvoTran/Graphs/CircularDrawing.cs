/*
 * Orders a graph's vertices around a circle, all within the constructor. A greedy phase repeatedly
 * takes the unplaced vertex with the fewest unplaced neighbors. It reads that vertex from a sorted
 * dictionary keyed by this count, then adds it to whichever end of the growing order topNbrsOffset
 * scores lower. A sifting phase then runs a given number of rounds. In each round, every vertex in
 * turn moves to the slot that most lowers the crossing change, computed from neighbor lists in
 * circular order. The result is read through VertexOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Creates circular drawings of graphs.
	/// </summary>
	public class CircularDrawing
	{
		private Graph graph;
		private List<Vertex> vertexOrder;
		
		/// <summary>
		/// Holds the vertices not yet placed; numOfUnvisitedNbrs and isTailVisited both read it, so
		/// a vertex must leave it before keys are rebuilt.
		/// </summary>
		private Set<Vertex> unvisited;
		/// <summary>
		/// Keys are vertexCount * unplacedNeighbors + index, so the first key gives the fewest
		/// unplaced neighbors, with ties going to the lower index; with 5 vertices, index 3 and 2
		/// unplaced neighbors give key 13.
		/// </summary>
		private SortedDictionary<int, Vertex> unvisitedNeighbors;

		/// <summary>
		/// Creates a new CircularDrawing instance.
		/// </summary>
		/// <param name="graph"></param>
		/// <param name="siftingRounds"></param>
		public CircularDrawing(Graph graph, int siftingRounds)
		{
			this.graph = graph;
			graph.SetItemIndices();

			vertexOrder = new List<Vertex>(graph.Vertices.Count);

			unvisited = new Set<Vertex>(graph.Vertices);
			unvisitedNeighbors = new SortedDictionary<int, Vertex>();

			if (graph.Vertices.Count == 0) return;

			// Vertex 0 seeds the order and leaves unvisited before the keys below are built, so
			// their counts already exclude it.
			Vertex vertex = graph.Vertices[0];
			vertexOrder.Add(vertex);
			unvisited.Remove(vertex);

			// Fill in the sorted list with potential candidates
			int count = graph.Vertices.Count;
			for (int i = 1; i < count; i++)
			{
				Vertex candidate = graph.Vertices[i];
				unvisitedNeighbors.Add(count * numOfUnvisitedNbrs(candidate) + candidate.index, candidate);
			}

			while (unvisited.Count > 0)
			{
				// The enumerator's first entry is the smallest key; every remaining vertex got a
				// key above, so one exists each pass.
				var firstItem = unvisitedNeighbors.GetEnumerator();
				firstItem.MoveNext();

				// Find primary candidate and remove it from the candidates list
				Vertex u = firstItem.Current.Value;
				unvisited.Remove(u);
				unvisitedNeighbors.Remove(firstItem.Current.Key);

				// Update the candidates' order
				updateUnvisitedNbrsOrder(u);

				// Counts u's neighbors already placed; topNbrsOffset decrements this count as it
				// meets them.
				int unvisitedNeighborCount = 0;
				foreach (Edge edge in u.Edges)
				{
					Vertex neighbor = edge.GetOtherEnd(u);
					if (!unvisited.Contains(neighbor)) unvisitedNeighborCount++;
				}

				// Place the new vertex on the right side
				if (topNbrsOffset(u, unvisitedNeighborCount, 0, 1) <
					topNbrsOffset(u, unvisitedNeighborCount, vertexOrder.Count - 1, -1))
				{
					// The front wins only on a strictly lower score; ties append.
					vertexOrder.Insert(0, u);
				}
				else
				{
					vertexOrder.Add(u);
				}
			}

			for (int i = 0; i < siftingRounds; i++)
			{
				foreach (Vertex u in graph.Vertices)
				{
					Dictionary<Vertex, int> positions = new Dictionary<Vertex, int>();
					for (int n = 0; n < graph.Vertices.Count; n++)
						positions[vertexOrder[n]] = n;

					Dictionary<Vertex, List<Vertex>> edgesOrder = new Dictionary<Vertex, List<Vertex>>();
					foreach (Vertex v in graph.Vertices)
						edgesOrder[v] = new List<Vertex>();

					int index = positions[u];
					int V = graph.Vertices.Count;

					// Walking the circle from u appends each w to all its neighbors' lists, so
					// every list holds neighbors in circular order starting at u.
					for (int r = 0; r < V; r++)
					{
						Vertex w = vertexOrder[(index + r) % V];
						foreach (Edge e in w.Edges)
							edgesOrder[e.GetOtherEnd(w)].Add(w);
					}

					// crossings is the running change as u slides past each following vertex;
					// minCrossings starts at 0 and bestPosition at the slot before u, so only a
					// strict decrease moves u.
					int crossings = 0;
					int minCrossings = 0;
					int bestPosition = (index + V - 1) % V;

					for (int offset = 1; offset < V; offset++)
					{
						int pos = (index + offset) % V;

						Vertex v = vertexOrder[pos];
						List<Vertex> filtered_u = filterAndStartWith(edgesOrder[u], positions, pos, v);
						List<Vertex> filtered_v = filterAndStartWith(edgesOrder[v], positions, pos, u);

						int deltaCrossings = 0;
						int n1 = filtered_u.Count;
						int n2 = filtered_v.Count;
						int i1 = 0, i2 = 0;

						// Merges both circular neighbor lists: a neighbor of u met first subtracts
						// v's remaining neighbors, one of v met first adds u's remaining ones, a
						// shared one does both.
						while (i1 < n1 && i2 < n2)
						{
							if (inBetweenPos(filtered_u[i1], filtered_v[i2], v, V, positions))
							{
								deltaCrossings -= n2 - i2;
								i1++;
							}
							else if (inBetweenPos(filtered_v[i2], filtered_u[i1], v, V, positions))
							{
								deltaCrossings += n1 - i1;
								i2++;
							}
							else
							{
								deltaCrossings = deltaCrossings - (n2 - i2) + (n1 - i1);
								i1++; i2++;
							}
						}

						crossings += deltaCrossings;
						if (crossings < minCrossings)
						{
							minCrossings = crossings;
							bestPosition = (index + offset) % V;
						}
					}

					if (bestPosition % V != (index - 1) % V)
					{
						vertexOrder.RemoveAt(index);
						// After RemoveAt, later slots shift left by one, so bestPosition + 1 is
						// used only when bestPosition lay before index.
						vertexOrder.Insert(bestPosition < index ? bestPosition + 1 : bestPosition, u);
					}
				}
			}
		}

		/// <summary>
		/// Rotates vertices to start at the one nearest at or after position n going forward, then
		/// drops firstVertex. With 6 positions and n = 4, entries at 1 and 5 have distances 3 and
		/// 1, so the one at 5 leads. An empty list yields an empty result.
		/// </summary>
		private List<Vertex> filterAndStartWith(
			List<Vertex> vertices, Dictionary<Vertex, int> positions, int n, Vertex firstVertex)
		{
			int first = int.MaxValue;
			int startIdx = -1;

			for (int i = 0; i < vertices.Count; i++)
			{
				int behind = positions[vertices[i]] - n;
				if (behind < 0)
					behind += positions.Count;

				if (behind < first)
				{
					startIdx = i;
					first = behind;
				}
			}

			List<Vertex> result = new List<Vertex>();

			for (int i = 0; i < vertices.Count; i++)
			{
				Vertex v = vertices[(i + startIdx) % vertices.Count];
				if (v != firstVertex)
					result.Add(v);
			}

			return result;
		}

		// Computes the number of neighbors of v that have not been visited yet.
		private int numOfUnvisitedNbrs(Vertex v)
		{
			int result = 0;
			foreach (Edge edge in v.Edges)
			{
				Vertex neighbor = edge.GetOtherEnd(v);
				if (unvisited.Contains(neighbor))
				{
					++result;
				}
			}
			return result;
		}

		// Recomputes the keys of the neighbors of v that have not been visited yet.
		private void updateUnvisitedNbrsOrder(Vertex v)
		{
			int multiplier = graph.Vertices.Count;

			foreach (Edge edge in v.Edges)
			{
				Vertex neighbor = edge.GetOtherEnd(v);
				if (unvisited.Contains(neighbor))
				{
					unvisitedNeighbors.Remove(keyForVertex(unvisitedNeighbors, neighbor));
					unvisitedNeighbors.Add(multiplier * numOfUnvisitedNbrs(neighbor) + neighbor.index, neighbor);
				}
			}
		}

		/// <summary>
		/// Linear search; -1 when vertex is absent.
		/// </summary>
		private static int keyForVertex(SortedDictionary<int, Vertex> dict, Vertex vertex)
		{
			foreach (KeyValuePair<int, Vertex> pair in dict)
			{
				if (pair.Value == vertex)
				{
					return pair.Key;
				}
			}
			return -1;
		}

		private bool isTailVisited(Edge edge)
		{
			return unvisited.Contains(edge.Origin) || unvisited.Contains(edge.Destination);
		}

		private int visibleTillVertex(int from, int to, int center, int multiplier)
		{
			int size = vertexOrder.Count;
			int x = (from - from) % size;
			int y = (to - from) % size;
			int z = (center - from) % size;
			int w = (multiplier - from) % size;

			if (x < z && z < y && y < w) return 1;

			return 0;
		}

		/// <summary>
		/// True when a comes before b going forward from u's position, with distances wrapped into
		/// 0..n-1.
		/// </summary>
		private bool inBetweenPos(Vertex a, Vertex b, Vertex u, int n, Dictionary<Vertex, int> positions)
		{
			int target = positions[a];
			int dest = positions[b];
			int center = positions[u];

			int targetRedelta = target - center;
			while (targetRedelta < 0) targetRedelta += n;
			int destRedelta = dest - center;
			while (destRedelta < 0) destRedelta += n;

			return targetRedelta % n < destRedelta % n;
		}


		/// <summary>
		/// Steps from from by delta; each placed neighbor met decrements the counter, and each edge
		/// with an unplaced endpoint adds the current counter, so open edges passed early weigh
		/// more.
		/// </summary>
		private int topNbrsOffset(Vertex vertex, int vertexUnvisitedNeighbors, int from, int delta)
		{
			int result = 0;
			Vertex temp;
			for (int i = from; i >= 0 && i < vertexOrder.Count; i += delta)
			{
				temp = vertexOrder[i];
				if (vertex.AdjacentTo(temp))
					vertexUnvisitedNeighbors--;
				foreach (Edge t in temp.Edges)
				{
					if (isTailVisited(t))
					{
						result += vertexUnvisitedNeighbors;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the order of the graph's vertices.
		/// </summary>
		public List<Vertex> VertexOrder
		{
			get { return vertexOrder; }
		}
	}
}
