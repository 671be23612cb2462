using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	///  Represents a vertex.
	/// </summary>
	public class Vertex
	{
		/// <summary>
		///  Contains all edges that has the current vertex as origin or destination.
		/// </summary>
		private List<Edge> edges;

		/// <summary>
		///  Contains all edges that has the current vertex as destination .
		/// </summary>
		private List<Edge> inEdges;

		/// <summary>
		///  Contains all edges that has the current vertex as origin.
		/// </summary>
		private List<Edge> outEdges;

		/// <summary>
		///  Contains the user data of the current vertex.
		/// </summary>
		private object data;
  
		private int balance;

		/// <summary>
		///  Contains traits of the current vertex.
		/// </summary>
		private Dictionary<object, object> traits;

		/// <summary>
		///  Contains the index of the vertex in the vertices collection of the graph it belongs to.
		/// </summary>
		public int index;

		/// <summary>
		///  Contains the debug-id of the vertex.
		/// </summary>
		public string debugId;

		/// <summary>
		///  The weight of the vertex. By default, this value is 1.0.
		/// </summary>
		internal float weight;

		/// <summary>
		///  Contains the layer of the vertex. Used by some of the layouting algorithms.
		/// </summary>
		public int layer= -1;

		/// <summary>
		///  Construct a new vertex.
		/// </summary>
		public Vertex ()
		{
			edges= new List<Edge>();
			outEdges= new List<Edge>();
			inEdges= new List<Edge>();
			weight= 1.0f;
		}

		/// <summary>
		///  Construct a new vertex using an other vertex as prototype - only layer, debug-id, weight and balance are copied.
		/// </summary>
		public Vertex (Vertex prototype) : this()
		{
			layer = prototype.layer;
			debugId = prototype.debugId;
			weight = prototype.weight;
			balance = prototype.balance;
		}

		/// <summary>
		///  Removes an edge from the edge collections of the current vertex.
		/// </summary>
		/// <param name="edge">The edge to be removed.</param>
		public void RemoveEdge (Edge edge )
		{
			// Both blocks can run for a self-loop, which is then taken from both lists and
			// detached at both ends.
			if (edge.Origin == this)
			{
				bool ret = edges.Remove(edge);
				ret = outEdges.Remove(edge);
				// The edge is detached at this end, so any later test comparing it to this vertex
				// fails.
				edge.Origin = null;
			}

			if (edge.Destination == this)
			{
				bool ret = edges.Remove(edge);
				ret = inEdges.Remove(edge);
				edge.Destination = null;
			}
		}

		/// <summary>
		///  Determines whether the current vertex is origin or destination for the parameter edge.
		/// </summary>
		/// <param name="edge">The edge to be tested.</param>
		public bool IncidentWith ( Edge edge )
		{
			// Linear search; a self-loop appears in this list twice.
			return edges.Contains(edge);
		}

		/// <summary>
		///  Determines whether the current vertex has an edge in common with the parameter vertex.
		/// </summary>
		public bool AdjacentTo ( Vertex vertex )
		{
			foreach ( Edge e in edges )
				if ( e.GetOtherEnd(this) == vertex )
					return true;

			return false;
		}

        /// <summary>
        ///  Returns the edge between the current vertex and the parameter vertex.
        /// </summary>
        public Edge GetCommonEdge(Vertex vertex)
        {
            foreach (Edge e in edges)
                if (e.GetOtherEnd(this) == vertex)
                    return e;

            return null;
        }

		/// <summary>
		///  Returns the edge between the current vertex and the parameter
		///  vertex if current is source. Returns null if not connected.
		/// </summary>
		public Edge EdgeTo(Vertex vertex)
		{
			foreach (Edge e in outEdges)
				if (e.Destination == vertex)
					return e;

			return null;
		}

		/// <summary>
		///  Returns the adjacent vertices to the current one.
		/// </summary>
		public List<Vertex> GetNeighbors ()
		{
			List<Vertex> ret = new List<Vertex>();
			// A vertex linked by several edges appears once for each edge, and a self-loop puts
			// this vertex in twice.
			foreach ( Edge e in inEdges )
				ret.Add(e.GetOtherEnd(this));

			foreach ( Edge e in outEdges )
				ret.Add(e.GetOtherEnd(this));

			return ret;

		}

		/// <summary>
		///  Returns the edge with destination vertex that has the greatest layer that is greater than the layer of the current vertex.
		/// </summary>
		public Edge HighestUpEdge ()
		{
			// Starting from this vertex gives null from GetCommonEdge unless a self-loop exists,
			// when no destination has a higher layer.
			Vertex high = this;
			foreach (Edge e in OutEdges)
				if (e.Destination.layer > high.layer)
					high = e.Destination;

			// The first edge joining the chosen vertex is returned, which may be incoming rather
			// than outgoing.
			return GetCommonEdge(high);
		}

		/// <summary>
		///  Returns the edge with origin vertex that has the smallest layer that is smaller than the layer of the current vertex.
		/// </summary>
		public Edge LowestDownEdge ()
		{
			// When no origin has a lower layer, the result is null unless a self-loop exists.
			Vertex low = this;
			foreach (Edge e in InEdges)
				if (e.Origin.layer < low.layer)
					low = e.Origin;

			// The first edge joining the chosen vertex is returned, which may be outgoing rather
			// than incoming.
			return GetCommonEdge(low);
		}
		
		/// <summary>
		///  Retrieves all edges that are connected to the current vertex.
		/// </summary>
		public List<Edge> Edges
		{
			// The live list is returned, so callers that add to it bypass the in and out lists.
			get { return edges; }
		}

		/// <summary>
		///  Retrieves all edges that has the current vertex as destination.
		/// </summary>
		public List<Edge> InEdges
		{
			get { return inEdges; }
		}

		/// <summary>
		///  Retrieves all edges that has the current vertex as origin.
		/// </summary>
		public List<Edge> OutEdges
		{
			get { return outEdges;}
		} 

		/// <summary>
		///  Returns the number of edges that has the current vertex as origin or destination.
		/// </summary>
		public int Degree
		{
			get { return edges.Count; }
		}

		public override string ToString()
		{
			// The text is the index value, which is only meaningful after the owning graph has set
			// it.
			return index.ToString();
		}

		/// <summary>
		///  The weight of the vertex. By default, this value is 1.0f.
		/// </summary>
		public float Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		/// <summary>
		///  Additional data associated with the vertex.
		/// </summary>
		public object Data
		{
			get { return data; }
			set { data = value; }
		}

		/// <summary>
		///  The balance value of the vertex.
		/// </summary>
		public int Balance
		{
			get { return balance; }
			set { balance = value; }
		}

		/// <summary>
		///  The collection of user-defined traits owned by the vertex.
		/// </summary>
		public Dictionary<object, object> Traits
		{
			get
			{
				// The dictionary is created on first access, so vertices without traits hold none.
				if ( traits == null )
				{
					traits = new Dictionary<object, object>();
				}
				return traits ;
			}
		}
	}
}
