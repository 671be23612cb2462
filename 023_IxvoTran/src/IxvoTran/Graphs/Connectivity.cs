/*
 * Splits a graph into highly connected parts using a flow network that mirrors it, with each graph
 * edge turned into two opposite arcs of capacity 1 and cost 0. Max flow between two vertices marks
 * saturated arcs, whose graph edges are taken out for a moment to find components and then put
 * back. MinimumEdgeCut keeps the smallest cut found this way. SplitRecursively removes that cut
 * when it is small, recurses on the two parts and restores the edges before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Class that performs connectivity analysis of a <see cref="Graph">Graph</see>.
	/// </summary>
	public class Connectivity
	{
		private Graph graph;
		private Network network;

		/// <summary>
		/// Vertices are mapped both ways; nw2graph_edges maps each arc back to its graph edge, so
		/// every graph edge has two arcs pointing to it.
		/// </summary>
		private Dictionary<Vertex, Vertex> graph2nw = new Dictionary<Vertex, Vertex>();
		private Dictionary<Vertex, Vertex> nw2graph = new Dictionary<Vertex, Vertex>();
		private Dictionary<Edge, Edge> nw2graph_edges = new Dictionary<Edge, Edge>();

		/// <summary>
		/// Initializes a new instance of the <see cref="Connectivity"/> class.
		/// </summary>
		/// <param name="graph">The base graph.</param>
		public Connectivity(Graph graph)
		{
			this.graph = graph;

			// The network is built once, and EdgeCutSubGraphPartitions reuses it for every vertex
			// pair.
			CreateEquivalentNetwork();
		}

		private void CreateEquivalentNetwork()
		{
			network = new Network();

			// Create a equivalent network from the graph
			foreach( Vertex v in graph.Vertices )
			{
				Vertex nv = network.AddVertex( v.debugId );
				graph2nw[v] = nv;
				nw2graph[nv] = v;
			}

			foreach( Edge e in graph.Edges )
			{
				Edge ne1 = network.AddEdge( graph2nw[e.Origin], graph2nw[e.Destination] );
				// With capacity 1, each arc carries at most one unit of flow, and the reverse arc
				// below lets flow cross the edge either way.
				ne1.Capacity = 1;
				ne1.Cost = 0;
				nw2graph_edges[ne1] = e;

				Edge ne2 = network.AddEdge( graph2nw[e.Destination], graph2nw[e.Origin] );
				ne2.Capacity = 1;
				ne2.Cost = 0;
				nw2graph_edges[ne2] = e;
			}
		}

		/// <summary>
		/// The vertex sets of the two partitions are used to pick graph edges by testing each
		/// edge's endpoints.
		/// </summary>
		private Set<Edge> EdgeCut( Vertex v_A, Vertex v_B )
		{
			Graph[] graphs = EdgeCutSubGraphPartitions( v_A, v_B );
			Set<Vertex> subgraph_A = new Set<Vertex>( graphs[0].Vertices );
			Set<Vertex> subgraph_B = new Set<Vertex>( graphs[1].Vertices );

			Set<Edge> cut_edges = new Set<Edge>();
			foreach( Edge e in graph.Edges )
			{
				bool from_A = subgraph_A.Contains( e.Origin );
				bool to_B = subgraph_B.Contains( e.Destination );
				if( from_A == to_B )
					cut_edges.Add( e );
			}
			return cut_edges;
		}

		private Graph[] EdgeCutSubGraphPartitions( Vertex v_A, Vertex v_B )
		{
			Vertex nw_v_A = graph2nw[v_A];
			Vertex nw_v_B = graph2nw[v_B];

			network.MaxFlow( nw_v_A, nw_v_B );

			Set<Edge> max_flow_edges = new Set<Edge>();
			foreach( Edge e in network.Edges )
			{
				// Arcs whose flow equals their capacity are saturated.
				if( e.Flow == e.Capacity )
					max_flow_edges.Add( e );
			}
			Set<Edge> original_edges = new Set<Edge>();
			foreach( Edge e in max_flow_edges )
			{
				// Each saturated arc is mapped to its graph edge; both arcs of one edge map to the
				// same edge, so the set keeps it once.
				original_edges.Add( nw2graph_edges[e] );
			}

			// These edges are removed only to compute components and are re-added at once, so the
			// graph is left as it was.
			foreach( Edge e in original_edges )
				graph.RemoveEdge( e );

			Graph[] components = graph.GetConnectedComponents();

			foreach( Edge e in original_edges )
				graph.AddEdge( e );

			// Two components, or fewer, are returned as they are.
			if( components.Length < 3 )
				return components;

			// Otherwise v_A's component is kept and all others are merged. If it has one vertex,
			// v_B's is used instead. Example: {a}, {b,c}, {d} with v_A=a and v_B=b gives [{a,d},
			// {b,c}].
			Graph A = null;
			Graph B = null;

			foreach( Graph gr in components )
			{
				if( gr.Vertices.Contains( v_A ) )
				{
					A = gr;
					break;
				}
			}

			B = new Graph();
			foreach( Graph gr in components )
			{
				if( gr != A )
				{
					B.Vertices.AddRange( gr.Vertices );
					B.Edges.AddRange( gr.Edges );
				}
			}

			if( A.Vertices.Count > 1 )
				return new Graph[]{ A, B };

			Graph B2 = null;
			Graph A2 = null;

			foreach( Graph gr in components )
			{
				if( gr.Vertices.Contains( v_B ) )
				{
					A2 = gr;
					break;
				}
			}
			B2 = new Graph();
			foreach( Graph gr in components )
			{
				if( gr != A2 )
				{
					B2.Vertices.AddRange( gr.Vertices );
					B2.Edges.AddRange( gr.Edges );
				}
			}

			return new Graph[] { B2, A2 };
		}

		/// <summary>
		/// Returns the smallest edge cut.
		/// </summary>
		/// <returns>The smallest edge cut.</returns>
		public Set<Edge> MinimumEdgeCut()
		{
			// The starting cut is the edge list of a lowest-degree vertex, with ties keeping the
			// earlier vertex.
			Set<Edge> min_edge_cut = new Set<Edge>( graph.Vertices.Aggregate( ( v1, v2 ) => v1.Degree <= v2.Degree ? v1 : v2 ).Edges );

			foreach( Vertex u in graph.Vertices )
			{
				Set<Vertex> dominating_set = graph.DominatingSet( u );
				// The loop ends after the first vertex whose set has a second member. Because of
				// <=, a later cut of equal size replaces the current one.
				Vertex v = dominating_set.RemoveFirst();
				if( dominating_set.Count > 0 )
				{
					foreach( Vertex w in dominating_set )
					{
						Set<Edge> edge_cut = EdgeCut( v, w );
						if( edge_cut.Count <= min_edge_cut.Count )
							min_edge_cut = edge_cut;
					}
					break;
				}
			}

			return min_edge_cut;
		}

		private bool IsHighlyConnected( Graph graph, Set<Edge> edge_cut )
		{
			// Integer division: with 7 vertices the threshold is 3, so a cut of 4 or more counts
			// as highly connected.
			return edge_cut.Count > graph.Vertices.Count / 2;
		}

		/// <summary>
		/// Decomposes a <see cref="Graph"/> into subgraphs based on the graph connectivity.
		/// </summary>
		/// <returns>Subgraph partitions.</returns>
		internal List<Graph> SplitRecursively()
		{
			Set<Edge> minimum_edge_cut = MinimumEdgeCut();
			if( !IsHighlyConnected( graph, minimum_edge_cut ) )
			{
				// The cut is restored on every path. The graph is split only when exactly two
				// components appear; otherwise it is returned whole.
				graph.RemoveEdges( minimum_edge_cut );
				Graph[] components = graph.GetConnectedComponents();
				if( components.Length == 2 )
				{
					Connectivity conn_A = new Connectivity( components[0] );
					List<Graph> partitions_A = conn_A.SplitRecursively();

					Connectivity conn_B = new Connectivity( components[1] );
					List<Graph> partitions_B = conn_B.SplitRecursively();

					graph.AddEdges( minimum_edge_cut );

					partitions_A.AddRange( partitions_B );
					return partitions_A;
				}
				graph.AddEdges( minimum_edge_cut );
			}
			return new List<Graph> { graph };
		}
	}

}
