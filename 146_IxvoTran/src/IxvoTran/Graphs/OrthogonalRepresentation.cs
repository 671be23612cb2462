using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents an orthogonal drawing.
	/// </summary>
	public class OrthogonalRepresentation
	{
		private Dictionary<Face, List<EdgeShape>> faceShapes =
			new Dictionary<Face, List<EdgeShape>>();

		/// <summary>
		/// Creates a new OrthogonalRepresentation instance.
		/// </summary>
		public OrthogonalRepresentation()
		{
		}

		/// <summary>
		/// Gets or sets faces to shapes mapping.
		/// </summary>
		public Dictionary<Face, List<EdgeShape>> FaceShapes
		{
			get { return faceShapes; }
			set { faceShapes = value; }
		}

		/// <summary>
		/// Retrieves the edge shape of the specified edge in a face.
		/// </summary>
		/// <param name="face">A Face object.</param>
		/// <param name="edge">An Edge object.</param>
		/// <returns>Shape of the specified edge or
		/// null if the edge does not belong to the face.</returns>
		public EdgeShape ShapeOfEdge(Face face, Edge edge)
		{
			// Throws KeyNotFoundException when the face has no entry in the mapping; only an edge
			// missing from a face's list yields null.
			foreach (EdgeShape shape in faceShapes[face])
			{
				if (shape.Edge == edge)
					return shape;
			}

			return null;
		}

		/// <summary>
		/// Retrieves the next shape for an edge in a face.
		/// </summary>
		/// <param name="face">A Face object.</param>
		/// <param name="edge">An Edge object.</param>
		/// <returns>Shape of the next edge in the face or
		/// null if the edge does not belong to the face.</returns>
		public EdgeShape NextShape(Face face, Edge edge)
		{
			List<EdgeShape> shapes = faceShapes[face];

			for (int i = 0; i < shapes.Count; i++)
			{
				EdgeShape shape = shapes[i];
				if (shape.Edge == edge)
				{
					// Shapes form a cycle around the face, so the last shape's successor is the
					// first one.
					int nextIndex = (i + 1) % shapes.Count;
					return shapes[nextIndex];
				}
			}

			return null;
		}

		/// <summary>
		/// Splits an edge that belongs to a given face in two parts.
		/// </summary>
		/// <param name="face">A Face object.</param>
		/// <param name="edge">Edge to be split.</param>
		/// <param name="segment1">First segment of the edge.</param>
		/// <param name="segment2">Second segment of the edge.</param>
		public void SplitEdge(Face face, Edge edge, Edge segment1, Edge segment2)
		{			
			EdgeShape shape = ShapeOfEdge(face, edge);
			List<EdgeShape> shapes = faceShapes[face];

			// The edge must belong to the face; a missing shape gives null here and the split
			// cannot proceed.
			int index = shapes.IndexOf(shape);

			EdgeShape shape1 = new EdgeShape(segment1);
			// The joint between the two halves is a straight angle, so the new shape at the split
			// point gets 180.
			shape1.Angle = 180;

			EdgeShape shape2 = new EdgeShape(segment2);
			// The second half keeps the original angle because it ends where the original edge
			// ended.
			shape2.Angle = shape.Angle;

			// Order matters: replacing first and then inserting leaves segment1 directly before
			// segment2 at the original position.
			shapes[index] = shape2;
			shapes.Insert(index, shape1);
		}

		/// <summary>
		/// Returns the face's edges in the cyclic order of its shapes.
		/// </summary>
		public List<Edge> EdgesFromShape(Face face)
		{
			List<Edge> result = new List<Edge>();

			foreach (EdgeShape shape in faceShapes[face])
				result.Add(shape.Edge);

			return result;
		}
	}
}
