using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// A hierarchical face (a source, a sink and the two upward paths between them) under the
	/// names the hierarchical drawing and the hierarchical triangulation use.
	/// </summary>
	internal class EdgePair : HierarchicalFace
	{
		public EdgePair()
		{
		}

		/// <summary>
		/// The face bounded by two edges that leave the same vertex.
		/// </summary>
		public EdgePair(Edge left, Edge right)
			: base(left, right)
		{
		}

		/// <summary>
		/// Shares the paths of the given face.
		/// </summary>
		private EdgePair(HierarchicalFace face)
		{
			leftPath = face.leftPath;
			rightPath = face.rightPath;
			leftEdges = face.leftEdges;
			rightEdges = face.rightEdges;
		}

		public List<Vertex> leftVertices
		{
			get { return leftPath; }
		}

		public List<Vertex> rightVertices
		{
			get { return rightPath; }
		}

		public List<Edge> leftSourcePath
		{
			get { return leftEdges; }
		}

		public List<Edge> rightSourcePath
		{
			get { return rightEdges; }
		}

		public Vertex LeftVertex
		{
			get { return Source; }
		}

		public Vertex RightVertex
		{
			get { return Sink; }
		}

		public List<Vertex> MiddleVertices
		{
			get { return leftPath; }
		}

		public List<Vertex> RightTriangle
		{
			get { return rightPath; }
		}

		public List<Edge> LeftEdges
		{
			get { return leftEdges; }
		}

		public List<Edge> RightEdges
		{
			get { return rightEdges; }
		}

		/// <summary>
		/// True when the face is a triangle, so nothing inside it is left to place.
		/// </summary>
		public bool Grow()
		{
			return IsTriangle();
		}

		/// <summary>
		/// The first bend of the right path; its neighbours inside the face come first in its
		/// edge lists.
		/// </summary>
		public Vertex FindTcVertexLeft(Dictionary<Vertex, PointD> drawing)
		{
			return GetRightApex(drawing);
		}

		/// <summary>
		/// The first bend of the left path; its neighbours inside the face come last in its edge
		/// lists.
		/// </summary>
		public Vertex FindTcVertexRight(Dictionary<Vertex, PointD> drawing)
		{
			return GetLeftApex(drawing);
		}

		public Set<Vertex> GetNodes()
		{
			return GetVertices();
		}

		public EdgePair[] SplitByEdge(Edge chord)
		{
			return Wrap(Split(chord));
		}

		public EdgePair[] SplitToLeftRight(Vertex apex, Vertex inside, List<Edge> upPath, List<Edge> downPath)
		{
			return Wrap(SplitFromRightApex(apex, inside, upPath, downPath));
		}

		public EdgePair[] SplitToRightLeft(Vertex apex, Vertex inside, List<Edge> upPath, List<Edge> downPath)
		{
			return Wrap(SplitFromLeftApex(apex, inside, upPath, downPath));
		}

		private static EdgePair[] Wrap(HierarchicalFace[] faces)
		{
			EdgePair[] result = new EdgePair[faces.Length];
			for (int i = 0; i < faces.Length; i++)
				result[i] = new EdgePair(faces[i]);

			return result;
		}
	}
}
