/*
 * Builds a visibility representation from the base Representation's coordinates. Each vertex
 * becomes a horizontal segment at its Y value, spanning between its two faces, and each edge
 * becomes a vertical segment at the X value of its left face.
 */
using System;
using System.Collections.Generic;
namespace IxvoTran.Graphs
{
	public class Visibility : Representation
	{
		public Visibility(Graph stGraph)
			: this(stGraph, null)
		{ }

		public Visibility(Graph stGraph, StEmbedding stEmbedding)
			: base(stGraph, true, true, stEmbedding)
		{
			vertexSegments = new Dictionary<Vertex, HSegment>();
			edgeSegments = new Dictionary<Edge, VSegment>();

			foreach (Vertex v in stGraph.Vertices)
			{
				HSegment vertexSegment = new HSegment();
				vertexSegment.y = Y[v.index];
				// The vertex spans from its left face's X to its right face's X, ordered with Min
				// and Max and shortened by one on the right; faces at 2 and 5 give x1 2 and x2 4.
				float x1 = X[d.faceToVertex[LeftFace(v)].index];
				float x2 = X[d.faceToVertex[RightFace(v)].index];
				vertexSegment.x1 = Math.Min(x1, x2);
				vertexSegment.x2 = Math.Max(x1, x2) - 1;
				vertexSegments[v] = vertexSegment;
			}

			foreach (Edge edge in stGraph.Edges)
			{
				VSegment edgeSegment = new VSegment();
				edgeSegment.x = X[d.faceToVertex[LeftFace(edge)].index];
				// y2 takes the origin's Y and y1 the destination's.
				edgeSegment.y2 = Y[Orig(edge).index];
				edgeSegment.y1 = Y[Dest(edge).index];
				edgeSegments[edge] = edgeSegment;
			}
		}
		
		private Dictionary<Vertex, HSegment> vertexSegments;
		private Dictionary<Edge, VSegment> edgeSegments;

		public Dictionary<Vertex, HSegment> VertexSegments
		{
			get { return vertexSegments; }
		}

		public Dictionary<Edge, VSegment> EdgeSegments
		{
			get { return edgeSegments; }
		}
	}
}
