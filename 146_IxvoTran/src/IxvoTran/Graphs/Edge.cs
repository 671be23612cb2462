/*
 * A directed graph edge between an origin and a destination Vertex, carrying a weight and
 * flow-network data (cost, capacity, flow, lower bound). Each Vertex keeps Edges, OutEdges and
 * InEdges lists, and the methods that move or flip an edge (ChangeOrigin, ChangeDestination,
 * ChangeEnd, Reverse) keep those lists in step with the endpoint fields. Only the constructor
 * given setEdges true adds a new edge to its vertices' lists. The other constructors and the
 * Origin and Destination setters change the fields alone. Queries such as AdjacentTo read the
 * vertex lists, so they only see edges that were added to them.
 */
using System.Collections.Generic;
using System;
using Layout;
namespace IxvoTran.Graphs
{
	public class Edge
	{
		internal int mark;
		internal float weight;
		#region Constructors
		public Edge(Vertex origin, Vertex destination)
		{
			originVertex = origin;
			destinationVertex = destination;
			weight = 1f;
			isReverse = false;
			isFlagged = false;
			cost = 0;
			capacity = 0;
			flow = 0;
			lowerFlowBound = 0;
		}
		/// <summary>
		/// Copies weight and the flow values from prototype, but not mark, the flags or debugId;
		/// the new edge is not added to any vertex list.
		/// </summary>
		public Edge(Vertex origin, Vertex destination, Edge prototype)
		{
			originVertex = origin;
			destinationVertex = destination;
			weight = prototype.weight;
			isReverse = false;
			isFlagged = false;
			cost = prototype.cost;
			capacity = prototype.capacity;
			flow = prototype.flow;
			lowerFlowBound = prototype.lowerFlowBound;
		}
		/// <summary>
		/// With setEdges true the edge adds itself to both ends' Edges lists, to origin.OutEdges
		/// and to destination.InEdges; the Contains checks keep this edge from appearing twice in
		/// any list.
		/// </summary>
		public Edge(Vertex origin, Vertex destination, bool setEdges)
		{
			originVertex = origin;
			destinationVertex = destination;
			if (setEdges)
			{
				if (!originVertex.Edges.Contains(this))
					originVertex.Edges.Add(this);
				if (!originVertex.OutEdges.Contains(this))
					originVertex.OutEdges.Add(this);
				if (!destinationVertex.Edges.Contains(this))
					destinationVertex.Edges.Add(this);
				if (!destinationVertex.InEdges.Contains(this))
					destinationVertex.InEdges.Add(this);
			}
			weight = 1f;
			isReverse = false;
			isFlagged = false;
			cost = 0;
			capacity = 0;
			flow = 0;
			lowerFlowBound = 0;
		}
		#endregion
		#region Methods
		/// <summary>
		/// Returns the origin for any argument other than the origin, so a vertex that is neither
		/// end also yields the origin.
		/// </summary>
		public Vertex GetOtherEnd(Vertex vertex)
		{
			return originVertex != vertex ? originVertex : destinationVertex;
		}
		/// <summary>
		/// The origin is tested first, so for two edges joining the same pair of vertices, or for a
		/// loop, the origin is returned; null means no shared end.
		/// </summary>
		public Vertex GetCommonVertex(Edge edge)
		{
			if (originVertex == edge.originVertex ||
				originVertex == edge.destinationVertex) return originVertex;
			if (destinationVertex == edge.originVertex ||
				destinationVertex == edge.destinationVertex) return destinationVertex;
			return null;
		}
		/// <summary>
		/// Direction is ignored: a→b joins (b, a) as well as (a, b).
		/// </summary>
		public bool Joins(Vertex node1, Vertex node2)
		{
			if ((originVertex == node1 && destinationVertex == node2) || 
				(originVertex == node2 && destinationVertex == node1)) return true;
			return false;
		}
		public Vertex[] GetEnds()
		{
			Vertex[] res = new Vertex[2];
			res[0] = originVertex;
			res[1] = destinationVertex;
			return res;
		}
		public bool IncidentWith(Vertex vertex)
		{
			return originVertex == vertex || destinationVertex == vertex;
		}
		/// <summary>
		/// True when edge is listed at either end of this edge, so this edge counts as adjacent to
		/// itself once it is in those lists.
		/// </summary>
		public bool AdjacentTo(Edge edge)
		{
			return originVertex.Edges.Contains(edge) || destinationVertex.Edges.Contains(edge);
		}
		public override string ToString()
		{
			return originVertex.index + ResourceStrings.ReadString(234) + destinationVertex.index;
		}
		/// <summary>
		/// Detaches from the old origin's Edges and OutEdges and attaches to v, so v must not be
		/// null.
		/// </summary>
		public void ChangeOrigin(Vertex v)
		{
			if (originVertex != null)
			{
				bool removedFromEdges = originVertex.Edges.Remove(this);
				bool removedFromOutEdges = originVertex.OutEdges.Remove(this);
			}
			v.Edges.Add(this);
			v.OutEdges.Add(this);
			originVertex = v;
		}
		public void ChangeDestination(Vertex v)
		{
			if (destinationVertex != null)
			{
				bool removedFromEdges = destinationVertex.Edges.Remove(this);
				bool removedFromInEdges = destinationVertex.InEdges.Remove(this);
			}
			v.Edges.Add(this);
			v.InEdges.Add(this);
			destinationVertex = v;
		}
		/// <summary>
		/// When both ends equal oldVertex, as for a loop, only the origin moves; if neither end
		/// matches, nothing changes.
		/// </summary>
		public void ChangeEnd(Vertex oldVertex, Vertex newVertex)
		{
			if (originVertex == oldVertex)
			{
				ChangeOrigin(newVertex);
			}
			else
			if (destinationVertex == oldVertex)
			{
				ChangeDestination(newVertex);
			}
		}
		/// <summary>
		/// Both ends stay incident, so the Edges lists are untouched and only OutEdges and InEdges
		/// swap. For a→b, the edge leaves a.OutEdges and b.InEdges and joins b.OutEdges and
		/// a.InEdges.
		/// </summary>
		public void Reverse()
		{
			Vertex v1 = originVertex;
			Vertex v2 = destinationVertex;
			
			originVertex = v2;
			bool removedOut = v1.OutEdges.Remove(this);
			originVertex.OutEdges.Add(this);
			
			destinationVertex = v1;
			bool removedIn = v2.InEdges.Remove(this);
			destinationVertex.InEdges.Add(this);
		}
		/// <summary>
		/// The reverse copy keeps weight and flow values, is marked isReverse, and is added to
		/// neither vertex's lists.
		/// </summary>
		public Edge CreateReverseEdge()
		{
			Edge reversed = new Edge(destinationVertex, originVertex, this);
			reversed.isReverse = true;

			return reversed;
		}
		/// <summary>
		/// Leaves the edge pointing into vertex; no change if vertex is already the destination or
		/// is not an end.
		/// </summary>
		public void OrientTo(Vertex vertex)
		{
			if (vertex == originVertex)
				Reverse();
		}
		/// <summary>
		/// Leaves the edge pointing out of vertex; no change if vertex is already the origin or is
		/// not an end.
		/// </summary>
		public void OrientFrom(Vertex vertex)
		{
			if (vertex == destinationVertex)
				Reverse();
		}
		#endregion
		private Vertex originVertex;
		private Vertex destinationVertex;
		public Vertex Origin
		{
			get { return originVertex; }
			set { originVertex = value; }
		}
		public Vertex Destination
		{
			get { return destinationVertex; }
			set { destinationVertex = value; }
		}
		public float Weight
		{
			get { return weight; }
			set { weight = value; }
		}
		#region Flow network stuff
		internal bool isReverse;
		internal bool isFlagged;
		private int cost;
		private int capacity;
		private int flow;
		private int lowerFlowBound;
		public int LowerFlowBound
		{
			get { return lowerFlowBound; }
			set { lowerFlowBound = value; }
		}
		public int Flow
		{
			get { return flow; }
			set { flow = value; }
		}
		public int Capacity
		{
			get { return capacity; }
			set { capacity = value; }
		}
		public int Cost
		{
			get { return cost; }
			set { cost = value; }
		}
		/// <summary>
		/// For example, capacity 5 and flow 3 leave 2.
		/// </summary>
		public int ResidualCapacity
		{
			get { return Capacity - Flow; }
		}
		public bool IsLoop
		{
			get { return originVertex == destinationVertex; }
		}
		#endregion
		#region debug members
		public string debugId;
		#endregion
	}
}
