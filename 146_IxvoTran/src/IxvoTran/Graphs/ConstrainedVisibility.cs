/*
 * Builds a visibility drawing in which each st-graph vertex becomes a horizontal segment and each
 * edge a vertical segment. Edges are grouped into paths, and any edge outside the given paths
 * becomes a one-edge path appended to the caller's vpaths list. Each path gets a vertex in the
 * base class graph d, linked from the vertex of each edge's left face to that of its right face. A
 * weighted topological numbering of d gives each path's x, and the base class's Y gives heights.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents a constrained visibility drawing.
	/// </summary>
	public class ConstrainedVisibility : Representation
	{
		private Dictionary<Vertex, HSegment> vertSegments;
		private Dictionary<Edge, VSegment> edgeSegments;
		private Dictionary<List<Edge>, Vertex> vpathToVertex;
		private Dictionary<Edge, List<Edge>> edgeToVpath;

		/// <summary>
		/// Creates a new constrained visibility representation instance.
		/// </summary>
		/// <param name="stGraph">Graph to generate representation for.</param>
		/// <param name="vpaths">V-paths of the components of the STGgraph.</param>
		public ConstrainedVisibility(Graph stGraph, List<List<Edge>> vpaths)
			: base(stGraph, true, false)
		{
			// Edges of d are cleared so only the face-to-path links added below remain.
			d.RemoveAllEdges();

			edgeToVpath = new Dictionary<Edge, List<Edge>>();
			vpathToVertex = new Dictionary<List<Edge>, Vertex>();
			foreach (List<Edge> vpath in vpaths)
			{
				Vertex vertex = new Vertex();

				d.Vertices.Add(vertex);
				vpathToVertex[vpath] = vertex;

				foreach (Edge segment in vpath)
					edgeToVpath[segment] = vpath;
			}
			
			foreach (Edge edge in stGraph.Edges)
			{
				if (!edgeToVpath.ContainsKey(edge))
				{
					List<Edge> vpath = new List<Edge>();
					vpath.Add(edge);
					edgeToVpath[edge] = vpath;
					vpaths.Add(vpath);

					Vertex vertex = new Vertex();
					d.Vertices.Add(vertex);
					vpathToVertex[vpath] = vertex;
				}
			}

			foreach (KeyValuePair<Edge, List<Edge>> stPathPair in edgeToVpath)
			{
				Edge edge = stPathPair.Key;
				List<Edge> path = stPathPair.Value;

				Vertex pathVertex = vpathToVertex[path];

				Face leftFace = LeftFace(edge);
				Face rightFace = RightFace(edge);

				Vertex origVertex = d.faceToVertex[leftFace];
				Vertex destVertex = d.faceToVertex[rightFace];

				// Edges of one path can share faces, so adjacency is checked before each link is
				// added.
				if (!origVertex.AdjacentTo(pathVertex))
					d.AddEdge(origVertex, pathVertex).Weight = 0.5f;

				if (!pathVertex.AdjacentTo(destVertex))
					d.AddEdge(pathVertex, destVertex).Weight = 0.5f;
			}

			vertSegments = new Dictionary<Vertex, HSegment>();
			edgeSegments = new Dictionary<Edge, VSegment>();

			X = d.GetWeightedTopologicalNumbering(-0.5f);

			foreach (List<Edge> path in vpaths)
			{
				foreach (Edge segment in path)
				{
					VSegment vSeg = new VSegment();
					// Every segment of a path shares the path's x; y1 comes from the destination
					// and y2 from the origin.
					vSeg.x = X[vpathToVertex[path].index];
					vSeg.y2 = Y[Orig(segment).index];
					vSeg.y1 = Y[Dest(segment).index];

					edgeSegments[segment] = vSeg;
				}
			}

			foreach (Vertex vertex in stGraph.Vertices)
			{
				HSegment hSeg = new HSegment();
				hSeg.y = Y[vertex.index];
				float left = float.MaxValue;
				float right = float.MinValue;
				// The segment spans the smallest to largest x of its edges' paths; a vertex with
				// no edges keeps float.MaxValue and float.MinValue.
				foreach (Edge segment in vertex.Edges)
				{
					List<Edge> path = edgeToVpath[segment];

					left = Math.Min(left, X[vpathToVertex[path].index]);
					right = Math.Max(right, X[vpathToVertex[path].index]);
				}
				hSeg.x1 = left;
				hSeg.x2 = right;

				vertSegments[vertex] = hSeg;
			}
		}

		/// <summary>
		/// Gets the horizontal segments that correspond to the graph's vertices.
		/// </summary>
		public Dictionary<Vertex, HSegment> VertexSegments
		{
			get { return vertSegments; }
		}

		/// <summary>
		/// Gets the vertical segment that correspond to the graph's edges.
		/// </summary>
		public Dictionary<Edge, VSegment> EdgeSegments
		{
			get { return edgeSegments; }
		}
	}
}
