using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// The graph operations the connectivity analysis uses.
	/// </summary>
	public partial class Graph
	{
		/// <summary>
		/// Returns a dominating set that starts with the given vertex: every vertex of the graph
		/// is in the set or adjacent to a vertex in it. The other members are picked greedily,
		/// each time the first vertex in the graph's order that is not yet dominated.
		/// </summary>
		public Set<Vertex> DominatingSet( Vertex start )
		{
			Set<Vertex> result = new Set<Vertex>();
			Set<Vertex> dominated = new Set<Vertex>();

			Vertex next = start;
			while( next != null )
			{
				result.Add( next );
				dominated.Add( next );
				foreach( Vertex neighbor in next.GetNeighbors() )
					dominated.Add( neighbor );

				next = null;
				foreach( Vertex v in vertices )
				{
					if( !dominated.Contains( v ) )
					{
						next = v;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Removes each of the given edges from the graph.
		/// </summary>
		public void RemoveEdges( IEnumerable<Edge> edgesToRemove )
		{
			foreach( Edge e in new List<Edge>( edgesToRemove ) )
				RemoveEdge( e );
		}

		/// <summary>
		/// Adds each of the given edges, with their own ends, to the graph.
		/// </summary>
		public void AddEdges( IEnumerable<Edge> edgesToAdd )
		{
			foreach( Edge e in edgesToAdd )
				AddEdge( e );
		}
#if NET || NETSTANDARD

		/// <summary>
		/// Splits the graph into its highly connected subgraphs (see
		/// <see cref="Connectivity"/>). The flow layout of the .NET 10 and Xamarin.Forms builds clusters by them.
		/// </summary>
		public List<Graph> HighlyConnectedSubgraphs()
		{
			return new Connectivity( this ).SplitRecursively();
		}
#endif
	}
}
