using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents a flow network in which edges have capacity and cost values.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The <see cref="Network"/> class extends the <see cref="Graph"/> class
	/// to add support for maixmizing network flow and minimizing the cost of flow.
	/// </para>
	/// <para>
	/// <h2>Maximum flow</h2>
	/// Find the greatest flow through the network from a source vertex to a sink vertex with
	/// respect to capacities specified by the edges. The maximum flow can be
	/// obtained through the <see cref="MaxFlow"/> method of the <see cref="Network"/> class.
	/// It is bounded by a time complexity of Θ(|V|⋅|E|²).
	/// </para>
	/// <para>
	/// <h2>Minimum cost circuation</h2>
	/// Find flow through the network that satisfies the demans of all vertices
	/// with minimum cost. Edges in the network must define capacities (which might
	/// be infinite) and fixed costs for unit flow. <see cref="MinCostFlow"/>
	/// allows to obtain circulation with minimum cost for a network.
	/// </para>
	/// </remarks>
	public class Network : Graph
	{
		/// <summary>
		/// Initializes an instance of the <see cref="Network"/> class.
		/// </summary>
		public Network()
			: base()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="Network"/> class as a copy of an existing one.
		/// </summary>
		/// <param name="network">Another instance of <see cref="Network"/>.</param>
		public Network(Network network)
			: base(network, true)
		{
		}

		/// <summary>
		/// Finds maximum flow in the network between two vertices using
		/// the Ford-Fulkerson method.
		/// </summary>
		/// <param name="s">The source vertex in the network.</param>
		/// <param name="t">The sink vertex in the network.</param>
		/// <remarks>
		/// <P>The method assumes for each edge in the network that its
		/// head vertex is its destination and tail is its origin.</P>
		/// <P>The method clears all previously existing flow on edges of the
		/// network. A residual network is returned by this method - one that is
		/// not allowed to carry more flow with respect to available capacity.</P>
		/// <P>The method uses the Edmonds-Karp implementation of the
		/// Ford-Fulkerson method and all edmonds-Karp bounds hold.
		/// I.e. the method runs in T(|V|⋅|E|²).</P>
		/// </remarks>
		/// <returns>
		/// The residual network of the last iteration. The flow that maximizes
		/// the sum of exit values in S or entry values in T is assigned to the
		/// edges of the current network.
		/// </returns>
		public Network MaxFlow(Vertex s, Vertex t)
		{
			// Existing flow is discarded, so the result never builds on flow left by an earlier
			// call.
			foreach (Edge e in edges)
				e.Flow = 0;

			Dictionary<Vertex, Vertex> pred = new Dictionary<Vertex, Vertex>();
			Set<Vertex> visited = new Set<Vertex>();
			// Seeding the visited set with t lets the loop run at least once; the loop stops when
			// a search no longer reaches t.
			visited.Add(t);
			Network residual = null;

			while (visited.Contains(t))
			{
				// The residual network is rebuilt from current flows on each pass, so every search
				// sees the capacities left after the previous augmentation.
				residual = CreateResidualNetwork();
				visited.Clear();

				// Breadth-first search for an augmenting path
				foreach (Vertex v in Vertices)
					pred[v] = null;

				visited.Add(s);
				Queue<Vertex> q = new Queue<Vertex>();
				q.Enqueue(s);
				while (q.Count > 0 && !visited.Contains(t))
				{
					Vertex u = q.Dequeue();
					// The search walks the residual copy but records original vertices in pred and
					// visited, so the map lookups translate in both directions.
					foreach (Edge e in residual.vertexOrigToCopyMap[u].OutEdges)
					{
						Vertex originalVertex = residual.vertexCopyToOrigMap[e.Destination];
						if (!visited.Contains(originalVertex))
						{
							pred[originalVertex] = u;
							visited.Add(originalVertex);
							q.Enqueue(originalVertex);
						}
					}
				}

				if (visited.Contains(t))
				{
					// We have an augmenting path
					List<Edge> path = new List<Edge>();
					Vertex u = t;
					do
					{
						// Walks pred back from t to s; each step must find a residual edge between
						// the copies, which the search just used.
						Vertex uPred = residual.vertexOrigToCopyMap[pred[u]];
						Vertex uCopy = residual.vertexOrigToCopyMap[u];
						path.Add(uPred.EdgeTo(uCopy));
						u = pred[u];
					} while (u != s);

					path.Reverse();

					// Find the smallest capacity in the path
					int minCapacity = int.MaxValue;
					// The bottleneck is the smallest residual capacity on the path, e.g.
					// capacities 5, 2 and 7 push 2 units.
					foreach (Edge e in path)
						minCapacity = Math.Min(minCapacity, e.Capacity);

					// Augment the path and update flow on edges
					foreach (Edge e in path)
					{
						// A forward residual edge adds flow to its original edge; a reverse one
						// cancels flow on the original edge running the other way.
						if (!e.reverseEdge)
							residual.edgeCopyToOrigMap[e].Flow += minCapacity;
						else
						{
							Vertex origin = residual.vertexCopyToOrigMap[e.Origin];
							residual.vertexCopyToOrigMap[e.Destination].EdgeTo(origin).Flow -= minCapacity;
						}
					}
				}
			}

			// This is the residual of the last pass, where t was not reachable; it is null only if
			// the loop never ran.
			return residual;
		}

		/// <summary>
		/// Finds out if a circulation of flow for the current network is feasible.
		/// </summary>
		/// <returns>
		/// True if the flow fulfills the constraints, false otherwise.
		/// </returns>
		public bool FeasibleSolution()
		{
			// add super-source and super-sink
			Vertex superS = AddVertex();
			// Two temporary vertices turn the balance problem into a single max-flow from superS
			// to superT.
			Vertex superT = AddVertex();

			// The vertex list is copied first because AddEdge may change the collection while it
			// is enumerated.
			foreach (Vertex tmp in (new List<Vertex>(vertices)))
			{
				// A positive balance is supply fed from superS, a negative one is demand drained
				// to superT; a zero balance gets no edge.
				if (tmp.Balance > 0)
					AddEdge(superS, tmp).Capacity = tmp.Balance;
				if (tmp.Balance < 0)
					AddEdge(tmp, superT).Capacity = -tmp.Balance;
			}

			// MaxFlow clears and overwrites the flow on every edge of this network, including the
			// real ones.
			MaxFlow(superS, superT);

			// find out if all super-source edges are saturated
			bool feasible = true;
			foreach (Edge e in superS.OutEdges)
			{
				// The flow is feasible only when every supply and demand edge is saturated.
				if (e.Capacity != e.Flow)
					feasible = false;
			}

			foreach (Edge e in superT.InEdges)
			{
				if (e.Capacity != e.Flow)
					feasible = false;
			}

			// remove super source and super sink
			RemoveVertex(superS);
			// The temporary vertices are removed before returning so the network keeps only its
			// own vertices.
			RemoveVertex(superT);

			return feasible;
		}

		/// <summary>
		/// Uses a minimum cost flow algorithm to find a feasible flow for the current network
		/// and sets the flow on the original network edges.
		/// </summary>
		/// <param name="s">The source (supply) vertex.</param>
		/// <param name="t">The sink (demand) vertex.</param>
		/// <returns>
		/// True if the network has a feasible solution, false otherwise.
		/// </returns>
		/// <remarks>
		/// The method requires <see cref="Edge.Capacity"/> and
		/// <see cref="Edge.Cost"/> of each edge to be set.
		/// </remarks>
		public bool MinCostFlow(Vertex s, Vertex t)
		{
			// Without a feasible circulation no minimum-cost flow exists, so the method returns
			// false at once.
			if (!FeasibleSolution())
				return false;

			bool solutionFound = false;
			Network residual = null;

			while (!solutionFound)
			{
				residual = CreateResidualNetwork();

				Vertex s1 = residual.vertexOrigToCopyMap[s];
				Vertex t1 = residual.vertexOrigToCopyMap[t];

				// Edges added by MakeFeasible connect s1 to every vertex with a large cost, so a
				// path from s1 always exists.
				residual.MakeFeasible(s1);

				List<Edge> negPath = residual.MinCostPathOrNegativeCycle(s1, t1);
				// A result running from s1 to t1 is a shortest path, meaning no negative cycle
				// remains; otherwise it is a cycle to cancel.
				if (negPath[0].Origin == s1 && negPath[negPath.Count - 1].Destination == t1)
				{
					solutionFound = true;
				}
				else
				{
					// We have a negative cost cycle
					List<Edge> path = negPath;

					// Find the smallest capacity in the path
					int minCapacity = int.MaxValue;
					// Flow pushed around a negative cycle is limited by its smallest residual
					// capacity, and each push lowers the total cost.
					foreach (Edge e in path)
						minCapacity = Math.Min(minCapacity, e.Capacity);

					// Augment the path and update flow on edges
					foreach (Edge e in path)
					{
						if (!e.reverseEdge)
							residual.edgeCopyToOrigMap[e].Flow += minCapacity;
						else
						{
							Vertex origin = residual.vertexCopyToOrigMap[e.Origin];
							residual.vertexCopyToOrigMap[e.Destination].EdgeTo(origin).Flow -= minCapacity;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Creates a new network with the same vertices and edges where each edge has a
		/// capacity that is the difference between the capacity of the corresponding edge
		/// of the initial network and its flow. It also has maps redefined to make traversal
		/// between the corresponding vertices and edges of the two networks easier.
		/// </summary>
		/// <returns>The residual network for the current network.</returns>
		public Network CreateResidualNetwork()
		{
			// a deep copy of the current network is created
			// with reversed capacities in all forward/backward edges
			Network residual = new Network(this);
			// The reverse maps link copied vertices and edges back to the originals for flow
			// updates.
			residual.CreateReverseMaps();

			foreach (Edge e in Edges)
			{
				Edge eResidual = residual.edgeOrigToCopyMap[e];
				eResidual.Capacity = e.Capacity - e.Flow;

				// A saturated edge leaves the residual graph but still gets a reverse edge when it
				// carries flow.
				if (eResidual.Capacity <= 0)
					residual.RemoveEdge(eResidual);

				// create inverse edge
				Edge eReverse = eResidual.CreateReverseEdge();
				eReverse.Cost = -e.Cost;
				// The reverse edge can cancel up to the current flow and refunds its cost through
				// the negated value.
				eReverse.Capacity = e.Flow;
				if (eReverse.Capacity > 0)
					residual.AddEdge(eReverse);
			}

			return residual;
		}

		private void MakeFeasible(Vertex dummy)
		{
			// M is set from the largest absolute edge cost so dummy edges cost more than any path
			// of real edges.
			int M = int.MinValue;
			foreach (Edge e in edges)
			{
				M = Math.Max(M, Math.Abs(e.Cost));
			}

			// Scales by twice the edge count plus twice the vertex count, e.g. max cost 3 with 4
			// edges and 2 vertices gives 3 * 2 * 8 = 48. Large inputs are capped at int.MaxValue.
			long scaledM = (long)M * 2 * (edges.Count + (long)vertices.Count * 2);
			M = (int)Math.Min(scaledM, int.MaxValue);

			foreach (Vertex v in vertices)
			{
				if (v != dummy)
				{
					// Dummy edges run both ways between the given vertex and every other vertex.
					AddDummyEdge(dummy, v, M);
					AddDummyEdge(v, dummy, M);
				}
			}
		}

		private Edge AddDummyEdge(Vertex o, Vertex d, int cost)
		{
			Edge e = AddEdge(o, d);
			e.dummyEdge = true;
			// Dummy edges have unlimited capacity, so only their cost discourages their use.
			e.Capacity = int.MaxValue;
			e.Cost = cost;

			return e;
		}

		private void subtractLowerFlowBound()
		{
			foreach (Edge e in Edges)
			{
				// Shifting by the lower bound makes the lower limit zero; restoreLowerFlowBound
				// adds the same amount back.
				e.Flow -= e.LowerFlowBound;
				e.Capacity -= e.LowerFlowBound;
			}
		}

		private void restoreLowerFlowBound()
		{
			foreach (Edge e in Edges)
			{
				e.Flow += e.LowerFlowBound;
				e.Capacity += e.LowerFlowBound;
			}
		}

		private List<Edge> reverseNegativeCostEdges()
		{
			List<Edge> negativeEdges = new List<Edge>();
			foreach (Edge e in Edges)
			{
				if (e.Cost < 0)
				{
					// Reversing the edge and negating its cost keeps the meaning while leaving
					// only non-negative costs; restoreNegativeCostEdges undoes both.
					e.Reverse();
					negativeEdges.Add(e);
					e.Cost = -e.Cost; // reset negative cost to positive
				}
			}

			return negativeEdges;
		}

		private void restoreNegativeCostEdges(List<Edge> edges)
		{
			foreach (Edge e in edges)
			{
				e.Reverse();
				e.Cost = -e.Cost;
			}
		}

		internal Edge GetOriginalEdge(Edge e)
		{
			// A reverse residual edge has no entry in the copy map, so its original is the edge in
			// the opposite direction.
			if (!e.reverseEdge)
				return edgeCopyToOrigMap[e];

			Vertex origin = vertexCopyToOrigMap[e.Origin];
			return vertexCopyToOrigMap[e.Destination].EdgeTo(origin);
		}
	}
}
