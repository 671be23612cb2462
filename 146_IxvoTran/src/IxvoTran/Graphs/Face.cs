/*
 * A face of a planar embedding, held as an ordered, cyclic list of edges in which each edge meets
 * the next and the last wraps to the first. Vertex order, orientation checks and edge replacement
 * all walk that cycle with index (i + 1) % Count. BigAngles is a vertex list created on first
 * access for callers to fill.
 */
using System.Collections.Generic;
using System;
using Layout;
namespace IxvoTran.Graphs
{
	public class Face
	{
		#region Constructors
		public Face()
		{
			edges = new List<Edge>();
		}
		public Face(Face prototype)
		{
			edges = new List<Edge>(prototype.edges);
		}
		#endregion
		#region Methods
		public bool IncidentWith(Vertex v)
		{
			foreach (Edge e in edges)
				if (e.IncidentWith(v))
					return true;
			return false;
		}
		/// <summary>
		/// Faces are adjacent when they hold the same edge object; edges are compared by reference.
		/// </summary>
		public bool AdjacentTo(Face face)
		{
            foreach (Edge e1 in edges)
                foreach (Edge e2 in face.edges)
                {
                    if (e1 == e2)
                        return true;
                }                
            return false;
		}
		public Edge GetCommonEdge(Face face)
		{
			foreach (Edge e in edges)
			{
				Edge e1 = e;
				foreach (Edge f in face.edges)
				{
					Edge e2 = f;
					if (e1 == e2)
						return e1;
				}
			}
			return null;
		}
		public override string ToString()
		{
			string text = "";
			foreach (Edge e in edges)
				text = text + e.ToString() + ResourceStrings.ReadString(226);
			return text;
		}
        #endregion
        internal int mark;
        private List<Edge> edges;
		public List<Edge> Edges
		{
			get { return edges; }
			internal set { edges = value; }
		}
		public int Degree
		{ get { return Edges.Count; } }
		public Set<Vertex> GetVertices()
		{
			Set<Vertex> result = new Set<Vertex>();
			foreach (Edge e in edges)
			{
				result.Add(e.Origin);
				result.Add(e.Destination);
			}
			return result;
		}
		/// <summary>
		/// Each entry is the common vertex of an edge and its successor. For example, edges ab, bc,
		/// ca give b, c, a. An empty face gives an empty list.
		/// </summary>
		public List<Vertex> EnumVertices()
		{
			List<Vertex> result = new List<Vertex>();
			for (int i = 0; i < edges.Count; i++)
			{
				Edge e1 = edges[i];
				Edge e2 = edges[(i+1) % edges.Count];
				Vertex v = e1.GetCommonVertex(e2);

				result.Add(v);
			}
			return result;
		}
		/// <summary>
		/// Returns false as soon as two consecutive edges both leave or both enter their shared
		/// vertex, meaning orientation flips there; an empty face counts as a cycle.
		/// </summary>
		public bool IsCycle()
		{
			for (int i=0; i<edges.Count; i++)
			{
				Edge e1 = edges[i];
				Edge e2 = edges[(i+1) % edges.Count];
				if (e1.Destination == e2.Destination || e1.Origin == e2.Origin)
					return false;
			}
			return true;
		}
		/// <summary>
		/// Returns the edge that follows vertex around the face: the second edge of the first
		/// consecutive pair that both touch it.
		/// </summary>
		public Edge EdgeFromVertex(Vertex vertex)
		{
			for (int i = 0; i < edges.Count; i++)
			{
				Edge e1 = edges[i];
				Edge e2 = edges[(i + 1) % edges.Count];
				if (e1.IncidentWith(vertex) && e2.IncidentWith(vertex)) return e2;
			}
			return null;
		}
		public void ReplaceEdge(Edge edge, List<Edge> replacement)
		{
			// find replaced edge
			int pos = edges.IndexOf(edge);

			if (pos == -1)
				return;

			// fix edge orientation if necessary
			int nextEdge = (pos + 1) % edges.Count;
			// If the first replacement edge touches the edge after pos, the chain is reversed so
			// that it starts next to the preceding edge. A copy is reversed so the caller's list
			// is unchanged. replacement must be non-empty, since its first element is read.
			bool reverseNeeded = replacement[0].AdjacentTo(edges[nextEdge]);
			if (reverseNeeded)
			{
				replacement = new List<Edge>(replacement);
				replacement.Reverse();
			}

			// replace the edge with the replacement collection
			edges.RemoveAt(pos);
			edges.InsertRange(pos, replacement);
		}

		private List<Vertex> bigAngles;
		public List<Vertex> BigAngles
		{
			get
			{
				if (bigAngles == null)
					bigAngles = new List<Vertex>();
				
				return bigAngles;
			}
		}
	}
}
