using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents the dual representation of an embedding of a graph on a surface.
	/// </summary>
	/// <remarks>
	/// The vertices of a dual graph constitute the <see cref="Face"/>s of the graph.
	/// The edges of the dual graph connect the two corresponding faces of each edge of the graph.
	/// </remarks>
	public class DualGraph : Graph
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the DualGraph class.
		/// </summary>
		/// <param name="graph">Graph to construct a dual graph for.</param>
		/// <param name="embedding">The embedding of the graph on a surface.</param>
		public DualGraph(Graph graph, Embedding embedding)
			: this(graph, embedding, false) { }

		/// <summary>
		/// Initializes a new instance of the DualGraph class.
		/// </summary>
		/// <param name="graph">Graph to construct a dual graph for.</param>
		/// <param name="embedding">The embedding of the graph on a surface.</param>
		/// <param name="cacheIncidentFaces">Specified whether to cache the Faces that contain a vertex.</param>
		public DualGraph(Graph graph, Embedding embedding, bool cacheIncidentFaces)
		{
			this.graph = graph;
			this.primalEmbedding = embedding;
			this.faces = new List<Face>();
			this.edgeToFace = new Dictionary<Edge, Face>();
			if (cacheIncidentFaces)
				this.incidentFaces = new Dictionary<Vertex, List<Face>>();

			// The directed edge pairs have to exist before faces are traced, because every face is
			// a cycle of directed edges.
			embedding.CreateDirectedEdges();
			foreach (Vertex v in embedding.Vertices)
			{
				foreach (Edge e in embedding[v])
				{
					if (!edgeToFace.ContainsKey(e))
					{
						Face face = new Face();

						faces.Add(face);

						Edge t = e;
						// Follows the next-right-face links from e until it gets back to e; each
						// directed edge ends up in exactly one face, which the ContainsKey check
						// above relies on.
						do
						{
							edgeToFace[t] = face;
							face.Edges.Add(t);
							t = embedding.GetNextRightFaceEdge(t);
						}
						while (t != e);

						if (cacheIncidentFaces)
						{
							foreach (var edge in face.Edges)
							{
								Vertex vertex = edge.Origin;
								List<Face> vertexFaceList;
								if (!this.incidentFaces.ContainsKey(vertex))
								{
									vertexFaceList = new List<Face>();
									this.incidentFaces[vertex] = vertexFaceList;
								}
								else
									vertexFaceList = this.incidentFaces[vertex];

								// Faces are appended in face-traversal order, so a repeat of the
								// current face can only sit at either end of the list; checking
								// both ends stops a vertex that appears twice on one face boundary
								// from listing that face twice.
								if (vertexFaceList.Count == 0 || vertexFaceList[0] != face && vertexFaceList[vertexFaceList.Count - 1] != face)
									vertexFaceList.Add(face);
							}
						}
					}
				}
			}

			// Create the vertices of the dual graph
			this.faceToVertex = new Dictionary<Face, Vertex>();
			this.vertexToFace = new Dictionary<Vertex, Face>();
			foreach (Face face in faces)
			{
				Vertex newVertex = CreateVertex(face);
			}

			// Create the edges of the dual graph
			foreach (Edge edge in graph.Edges)
			{
				// Each primal edge becomes one dual edge, running from the face of the edge to the
				// face of its reverse; the faces have to be vertices already.
				Edge newEdge = CopyEdge(edge);
			}

			SetItemIndices();
		}

		/// <summary>
		/// Initializes a new instance of the DualGraph class.
		/// </summary>
		/// <param name="graph">Graph to construct a dual graph for.</param>
		/// <param name="embedding">The embedding of the graph on a surface.</param>
		/// <param name="s">First vertex of the external face.</param>
		/// <param name="t">Second vertex of the external face</param>
		/// <remarks>
		/// Use this overload of the constructor to construct
		/// faces in which vertices <paramref name="s"/> and <paramref name="t"/> are adjacent
		/// using the SplitExternalFace method.
		/// </remarks>
		public DualGraph(Graph graph, Embedding embedding, Vertex s, Vertex t)
			: this(graph, embedding, true)
		{
			// GetIncidentFaces is used by the split, so this overload always builds with the
			// incident-face cache turned on.
			SplitExternalFace(s, t);
		}

		/// <summary>
		/// Splits the external face in two, so that vertices s and t are adjacent in the two results.
		/// </summary>
		/// <param name="s">First vertex.</param>
		/// <param name="t">Second vertex.</param>
		public void SplitExternalFace(Vertex s, Vertex t)
		{
			// For each external face having s on its border we search whether it also has t
			List<Face> incidentFaces = GetIncidentFaces(s);

			// Stays null if no face holds both s and t; the faceToVertex lookup that follows then
			// fails.
			Face externalFace = null;
			foreach (Face f in incidentFaces)
			{
				if (f.IncidentWith(t))
				{
					if (externalFace == null)
						externalFace = f;
					else
					{
						// The s and t vertices may lie on more than one common face;
						// the one with the most edges is chosen
						if (f.Edges.Count > externalFace.Edges.Count)
							externalFace = f;
					}
				}
			}

			this.splitFace = externalFace;
			this.splitVertex = faceToVertex[splitFace];

			// Split the face
			this.newFace = new Face();
			faces.Add(this.newFace);
			this.newVertex = new Vertex();
			vertices.Add(newVertex);

			faceToVertex[newFace] = this.newVertex;
			vertexToFace[this.newVertex] = newFace;

			// Move the edges
			List<Edge> edges = new List<Edge>(splitVertex.InEdges);
			// A copy of InEdges is iterated because RemoveEdge changes the vertex's own edge lists
			// during the loop.
			foreach (Edge edge in edges)
			{
				splitVertex.RemoveEdge(edge);
				// Retargeting the destination keeps every incoming dual edge, but makes it end at
				// the new vertex instead of the split vertex.
				edge.Destination = this.newVertex;
				this.newVertex.InEdges.Add(edge);
				this.newVertex.Edges.Add(edge);
			}

			foreach (Edge e in externalFace.Edges)
			{
				// Only the reverse directed edges of the chosen face are moved to the new face;
				// the forward edges keep the original face, so the two halves split the boundary
				// by edge direction.
				if (e.isReverse)
					edgeToFace[e] = newFace;
			}
		}

		#endregion

		#region Incident faces caching

		/// <summary>
		/// Gets the faces that contain the specified vertex on their border.
		/// </summary>
		/// <param name="v">A vertex that belongs to the underlying graph.</param>
		/// <returns>List of faces that contain the specified vertex.</returns>
		public List<Face> GetIncidentFaces(Vertex v)
		{
			// Throws when the cache was not built (cacheIncidentFaces false) or when v lies on no
			// face.
			return incidentFaces[v];
		}

		/// <summary>
		/// Adds a face to the list of incident faces for a given vertex.
		/// </summary>
		/// <param name="v">Vertex to add a face to.</param>
		/// <param name="f">Face to add to the list for the specified vertex.</param>
		/// <remarks>
		/// Call this method after you have added a new face to a planar embedding.
		/// </remarks>
		public void CacheIncidentFace(Vertex v, Face f)
		{
			if (!incidentFaces.ContainsKey(v))
				incidentFaces[v] = new List<Face>();

			incidentFaces[v].Add(f);
		}

		#endregion

		/// <summary>
		/// Gets the set of vertices of a face.
		/// </summary>
		/// <param name="face">Face in this dual graph.</param>
		/// <returns>Vertices of the specified face.</returns>
		public Set<Vertex> GetVertices(Face face)
		{
			Set<Vertex> result = new Set<Vertex>();

			foreach (Edge e in face.Edges)
			{
				result.Add(e.Origin);
				result.Add(e.Destination);
			}
			return result;
		}

		/// <summary>
		/// Gets the set of vertices of a list of faces.
		/// </summary>
		/// <param name="faceList">List of faces in this dual graph.</param>
		/// <returns>Vertices of the specified faces.</returns>
		public Set<Vertex> GetFaceVertices(List<Face> faceList)
		{
			Set<Vertex> result = new Set<Vertex>();

			foreach (Face f in faceList)
			{
				result.Add(this.faceToVertex[f]);
			}

			return result;
		}

		/// <summary>
		/// Gets the edge that connects two faces.
		/// </summary>
		/// <param name="f1">One of the faces.</param>
		/// <param name="f2">The other face.</param>
		/// <returns>Common edge between the two faces specified.</returns>
		public Edge GetCommonEdge(Face f1, Face f2)
		{
			// Iterate over the edges in the first face
			foreach (Edge face1Edge in f1.Edges)
			{
				// The reverse of a boundary edge of f1 lies on the face across that edge, so when
				// it maps to f2 the two faces share this edge.
				Edge dualEdge = primalEmbedding.GetReverse(face1Edge);
				if (edgeToFace[dualEdge] == f2)
					return GetOriginalEdge(face1Edge);
			}
			return null;
		}

		/// <summary>
		/// Gets the edge that connects two faces and has the smallest weight.
		/// </summary>
		/// <param name="f1">One of the faces.</param>
		/// <param name="f2">The other face.</param>
		/// <returns>Edge with the lowest weight that connects the two faces.</returns>
		/// <remarks>
		/// Two faces in a graph may have more than one edge that serves as
		/// boundary for them. You can identify the one with the smallest weight.
		/// </remarks>
		public Edge GetCommonEdgeMinWeight(Face f1, Face f2)
		{
			float minWeight = float.MaxValue;
			Edge result = null;
			// Iterate over the edges in the first face
			foreach (Edge face1Edge in f1.Edges)
			{
				Edge dualEdge = primalEmbedding.GetReverse(face1Edge);
				if (edgeToFace[dualEdge] == f2)
				{
					Edge e = GetOriginalEdge(face1Edge);
					// The lowercase field and the Weight property are read here; the minimum
					// tracking assumes they agree.
					if (e.weight < minWeight)
					{
						result = e;
						minWeight = e.Weight;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the edge in the original graph from which the specified edge is formed.
		/// </summary>
		/// <param name="e">An edge in this dual graph.</param>
		/// <returns>The edge in the underlying graph from which the given edge is formed.</returns>
		public Edge GetOriginalEdge(Edge e)
		{
			// Finds the undirected graph edge whose ends match, so the result depends on edge ends
			// and not on the direction e was traced in.
			foreach (Edge edge in e.Origin.Edges)
			{
				if (edge.Joins(e.Origin, e.Destination))
					return edge;
			}
			return null;
		}

		#region Maintenance

		internal void InsertVertexOnEdge(Edge orig, Vertex v)
		{
			// v must already be linked between the two halves of orig, with exactly its first in
			// and out edges being those halves.
			Edge inEdge = v.InEdges[0];
			Edge outEdge = v.OutEdges[0];
			Edge reverse = primalEmbedding.GetReverse(orig);

			Face left = edgeToFace[orig];
			int index = left.Edges.IndexOf(orig);
			// orig is replaced in place by inEdge followed by outEdge, which keeps the cyclic
			// order of the left face; for example, a face [a, orig, b] becomes [a, in, out, b].
			left.Edges[index] = inEdge;
			left.Edges.Insert(index + 1, outEdge);

			Face right = edgeToFace[reverse];
			Edge rout = outEdge.CreateReverseEdge();
			Edge rin = inEdge.CreateReverseEdge();
			index = right.Edges.IndexOf(reverse);
			// On the opposite face the reversed halves go in the opposite order, out first and
			// then in, so that face keeps its own orientation.
			right.Edges[index] = rout;
			right.Edges.Insert(index + 1, rin);

			edgeToFace.Remove(orig);
			edgeToFace[inEdge] = left;
			edgeToFace[outEdge] = left;
			edgeToFace.Remove(reverse);
			edgeToFace[rout] = right;
			edgeToFace[rin] = right;

			// The face maps are updated first and the embedding afterwards, since the lookups
			// above still need orig and reverse to exist.
			primalEmbedding.SplitEdge(orig, inEdge, outEdge, reverse, rout, rin, v);

			if (incidentFaces != null)
			{
				incidentFaces[v] = new List<Face>();
				incidentFaces[v].Add(left);
				incidentFaces[v].Add(right);
			}
		}

		internal void SplitFaceByEdge(Face f, Edge edge)
		{
			Edge inEdge = null, outEdge = null;
			int index = -1;
			// inEdge is the boundary edge leaving the end of the new edge and outEdge is the one
			// arriving at its start; index marks where n1's walk begins.
			for (int i = 0; i < f.Edges.Count; i++)
			{
				Edge e = f.Edges[i];
				if (e.Origin == edge.Destination)
				{
					index = i;
					inEdge = e;
				}

				if (e.Destination == edge.Origin)
					outEdge = e;
			}

			// Create two new faces
			Face n1 = new Face();
			n1.Edges.Add(edge);
			edgeToFace[edge] = n1;
			int current = index;

			Edge lastN1Edge;
			// n1 is the new edge plus the boundary from inEdge through outEdge; the walk keeps
			// going from current, so n2 picks up the rest of the boundary and stops back at index.
			do
			{
				Edge e = f.Edges[current];
				n1.Edges.Add(e);
				edgeToFace[e] = n1;
				current = (current + 1) % f.Edges.Count;
				lastN1Edge = n1.Edges[n1.Edges.Count - 1];
			}
			while (lastN1Edge != outEdge);

			Edge reverse = new Edge(edge.Destination, edge.Origin);
			Face n2 = new Face();
			n2.Edges.Add(reverse);
			edgeToFace[reverse] = n2;

			do
			{
				Edge e = f.Edges[current];
				n2.Edges.Add(e);
				edgeToFace[e] = n2;
				current = (current + 1) % f.Edges.Count;
			}
			while (current != index);

			primalEmbedding.InsertEdgePair(edge, reverse, inEdge, outEdge);

			Vertex v = faceToVertex[f];
			// Every dual edge of the old face vertex is removed before the vertex is dropped, so
			// no dual edge is left pointing at it.
			while (v.Edges.Count > 0)
				RemoveEdge(v.Edges[0]);

			faceToVertex.Remove(f);
			vertexToFace.Remove(v);
			vertices.Remove(v);

			// Create new vertices and copy edges
			Vertex n1Vertex = CreateVertex(n1);
			Vertex n2Vertex = CreateVertex(n2);
			// Dual edges are rebuilt for both new faces, so an edge shared by n1 and n2 gives one
			// dual edge in each direction.
			foreach (Edge e in n1.Edges)
				CopyEdge(e);

			foreach (Edge e in n2.Edges)
				CopyEdge(e);

			// Update face lists
			if (incidentFaces != null)
			{
				foreach (Edge e in n1.Edges)
				{
					Vertex ev = e.Origin;
					List<Face> vFaces = incidentFaces[ev];
					int vIndex = vFaces.IndexOf(f);
					if (vIndex != -1)
					{
						// modify vertex face list
						vFaces[vIndex] = n1;
						// At the ends of the new edge the old face becomes two faces, so n2 is
						// placed next to n1 in an order that follows the side it lies on.
						if (ev == edge.Origin)
							vFaces.Insert(vIndex + 1, n2);

						if (ev == edge.Destination)
							vFaces.Insert(vIndex, n2);
					}
				}

				foreach (Edge e in n2.Edges)
				{
					Vertex ev = e.Origin;
					List<Face> vFaces = incidentFaces[ev];
					int vIndex = vFaces.IndexOf(f);
					if (vIndex != -1)
						vFaces[vIndex] = n2;
				}

				// Any vertex whose list did not contain f still gets the new faces appended here,
				// which keeps every boundary vertex listed.
				foreach (Vertex v2 in n1.GetVertices())
				{
					List<Face> vFaces = GetIncidentFaces(v2);
					if (!vFaces.Contains(n1))
						vFaces.Add(n1);
				}

				foreach (Vertex v2 in n2.GetVertices())
				{
					List<Face> vFaces = GetIncidentFaces(v2);
					if (!vFaces.Contains(n2))
						vFaces.Add(n2);
				}
			}

			faces.Remove(f);
			faces.Add(n1);
			faces.Add(n2);
		}

		Vertex CreateVertex(Face f)
		{
			Vertex newVertex = new Vertex();
			vertices.Add(newVertex);
			faceToVertex[f] = newVertex;
			vertexToFace[newVertex] = f;
			return newVertex;
		}

		Edge CopyEdge(Edge e)
		{
			Edge reverse = primalEmbedding.GetReverse(e);
			Face from = edgeToFace[e];
			Face to = edgeToFace[reverse];
			Edge result = AddEdge(faceToVertex[from], faceToVertex[to]);
			result.Weight = e.Weight;
			return result;
		}

		#endregion

		#region Helpers

		internal void SetFaceIndices()
		{
			for (int i = 0; i < faces.Count; i++)
				faces[i].mark = i;
		}

		internal Face GetLeftFace(Edge edge)
		{
			// Forward edges map to their left face directly; for a reverse edge the face stored
			// under its partner is used.
			if (!edge.isReverse)
				return edgeToFace[edge];

			Edge reverse = Embedding.GetReverse(edge);
			return edgeToFace[reverse];
		}

		internal Face GetRightFace(Edge edge)
		{
			if (!edge.isReverse)
			{
				Edge reverse = Embedding.GetReverse(edge);
				return edgeToFace[reverse];
			}
			return edgeToFace[edge];
		}

		#endregion

		/// <summary>
		/// Returns a string representation of the dual graph.
		/// </summary>
		public override string ToString()
		{
			string result = "";

			foreach (Vertex v in vertices)
			{
				result += v.index + ". F" + vertexToFace[v] + ": ";
				foreach (Edge e in v.Edges)
					result += ";" + e;
				result += "\n";
			}

			return result;
		}

		#region Fields

		private Graph graph;
		private Embedding primalEmbedding;
		internal List<Face> faces;
		internal Dictionary<Face, Vertex> faceToVertex;
		internal Dictionary<Vertex, Face> vertexToFace;
		internal Dictionary<Edge, Face> edgeToFace;
		private Dictionary<Vertex, List<Face>> incidentFaces;
		internal Face splitFace;
		internal Vertex splitVertex;
		internal Face newFace;
		internal Vertex newVertex;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the planar embedding from which the dual graph was created.
		/// </summary>
		public Embedding Embedding
		{
			get { return primalEmbedding; }
		}

		/// <summary>
		/// Gets the faces in a dual graph.
		/// </summary>
		public List<Face> Faces
		{
			get { return faces; }
		}

		#endregion
	}
}
