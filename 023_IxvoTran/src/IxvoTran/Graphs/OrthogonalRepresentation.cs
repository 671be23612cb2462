using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents metadata associated with edges for computing an orthogoinal
	/// drawing.
	/// </summary>
	public class Bend
	{
		private readonly Edge edge;
		/// <summary>
		/// A lane of -1 means no lane has been assigned yet.
		/// </summary>
		private int hlane = -1;	// Horizontal lane in the grid
		private int hmult = 1;	// Maximum neighbors in the lane
		private int vlane = -1;	// Vertical lane in the grid
		private int vmult = 1;  // Maximum neighbors in the lane
		private Point[] neighbors;	// Which points are neighbors to a particular one

		/// <summary>
		/// Initializes an instance of the <see cref="Bend"/> class.
		/// </summary>
		/// <param name="edge">The associated <see cref="Edge"/>.</param>
		public Bend(Edge edge)
		{
			this.edge = edge;
		}

		/// <summary>
		/// Gets the associated <see cref="Edge"/>.
		/// </summary>
		public Edge Edge
		{
			get
			{
				return edge;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal lane occupied by the edge.
		/// </summary>
		public int HorizontalLane
		{
			get
			{
				return hlane;
			}
			set
			{
				hlane = value;
			}
		}

		/// <summary>
		/// Gets or sets max horizontal neighbors for the <see cref="Bend"/>. This is the
		/// maximum number of edges that will be collinear to the edge horizontally.
		/// </summary>
		public int MaxHNeighbors
		{
			get
			{
				return hmult;
			}
			set
			{
				hmult = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertical lane occupied by the edge.
		/// </summary>
		public int VerticalLane
		{
			get
			{
				return vlane;
			}
			set
			{
				vlane = value;
			}
		}

		/// <summary>
		/// Gets or sets max vertical neighbors for the <see cref="Bend"/>. This is the
		/// maximum number of edges that will be collinear to the edge vertically.
		/// </summary>
		public int MaxVNeighbors
		{
			get
			{
				return vmult;
			}
			set
			{
				vmult = value;
			}
		}

		/// <summary>
		/// Gets or sets the neighbor points for the <see cref="Bend"/>.
		/// </summary>
		/// <value>The neighbor points.</value>
		public Point[] NeighborPoints
		{
			get
			{
				return neighbors;
			}
			set
			{
				neighbors = value;
			}
		}
	}

	/// <summary>
	/// Represents an orthogonal representation of a graph planar embedding. The
	/// orthogonal representation describes shapes of edges in a planar graph.
	/// Each face determines a list of edge shapes that surround it. Each shape is
	/// a list of angles that describe every outgoing edge from that particular
	/// face.
	/// </summary>
	public class OrthogonalRepresentation
	{
		/// <summary>
		/// Gets or sets the set of shape descriptors for each face in a graph.
		/// </summary>
		/// <value>The shape descriptors for a given face.</value>
		public Dictionary<Face, List<EdgeShape>> FaceShapes
		{
			get
			{
				return faceShapes;
			}
			set
			{
				faceShapes = value;
			}
		}

		// Shape descriptions of faces in a graph
		private Dictionary<Face, List<EdgeShape>> faceShapes = new Dictionary<Face, List<EdgeShape>>();

		/// <summary>
		/// Gets the angle value of the specified <see cref="Edge"/>.
		/// </summary>
		/// <param name="face"><see cref="Face"/> for the edge.</param>
		/// <param name="edge"><see cref="Edge"/> for the angle.</param>
		/// <returns>Edge angle.</returns>
		public EdgeShape ShapeOfEdge(Face face, Edge edge)
		{
			// Throws KeyNotFoundException when the face has no shape list; returns null when the
			// edge is not on the face.
			foreach (EdgeShape es in faceShapes[face])
			{
				if (es.Edge != edge)
					continue;

				return es;
			}

			return null;
		}

		/// <summary>
		/// Returns next shape in the clock-wise order around the face
		/// for the given <see cref="Edge"/>. Normally <see cref="Edge"/>
		/// is contained in two <see cref="Face"/>s.
		/// </summary>
		/// <param name="face"><see cref="Face"/> for the shape.</param>
		/// <param name="edge"><see cref="Edge"/> for the shape.</param>
		/// <returns>Shape for the next <see cref="Edge"/>.</returns>
		public EdgeShape NextShape(Face face, Edge edge)
		{
			List<EdgeShape> shapes = faceShapes[face];
			for (int i = 0; i < shapes.Count; ++i)
			{
				if (shapes[i].Edge == edge)
				{
					// The modulo wraps from the last shape back to the first, since the order
					// around a face is cyclic.
					int next = (i + 1) % shapes.Count;
					return shapes[next];
				}
			}

			return null;
		}

		/// <summary>
		/// Replaces an edge by splitting it into two in the shape.
		/// </summary>
		/// <param name="face">The face containing the edge.</param>
		/// <param name="edge">The edge to split.</param>
		/// <param name="segment1">The first segment. Will have 180 degree angle.</param>
		/// <param name="segment2">The second segment. Will preserve the angle of original edge.</param>
		public void SplitEdge(Face face, Edge edge, Edge segment1, Edge segment2)
		{
			// If the edge is not on the face, originalEdge is null and reading its Angle throws.
			EdgeShape originalEdge = ShapeOfEdge(face, edge);
			List<EdgeShape> shape = faceShapes[face];
			int indexOfOriginal = shape.IndexOf(originalEdge);
			EdgeShape e1 = new EdgeShape(segment1);
			e1.Angle = 180;

			EdgeShape e2 = new EdgeShape(segment2);
			e2.Angle = originalEdge.Angle;

			// Overwriting first and then inserting before it leaves segment1 directly ahead of
			// segment2 in the face order.
			shape[indexOfOriginal] = e2;
			shape.Insert(indexOfOriginal, e1);
		}

		/// <summary>
		/// Retrieves all edges for a given face.
		/// </summary>
		/// <param name="face">The specified face.</param>
		/// <returns>A list of edges from the face shapes.</returns>
		public List<Edge> EdgesFromShape(Face face)
		{
			List<Edge> edges = new List<Edge>();
			foreach (EdgeShape shape in faceShapes[face])
			{
				edges.Add(shape.Edge);
			}

			return edges;
		}
	}

	/// <summary>
	/// Defines shape information associated with a graph <see cref="Edge"/>.
	/// </summary>
	/// <remarks>
	/// The shape of an edge defines the relative angle between it and
	/// neighboring edges. Edges may also have a series of sharp bends in them.
	/// Number of bends and their order is also stored here.
	/// The property <see cref="Angle"/> defines the angle between
	/// the two edges.
	/// </remarks>
	public class EdgeShape
	{
		private Edge edge;					// The edge it describes
		/// <summary>
		/// Edge shapes start at 90 degrees until a value is set.
		/// </summary>
		private int angle = 90;	// Relative angle from preceding edge

		/// <summary>
		/// Initializes a new instance of the <see cref="EdgeShape"/> class.
		/// </summary>
		/// <param name="edge">The <see cref="Edge"/> described.</param>
		public EdgeShape(Edge edge)
		{
			this.edge = edge;
		}

		/// <summary>
		/// Gets or sets the <see cref="Edge"/> this shape applies to.
		/// </summary>
		/// <value>The <see cref="Edge"/> for this shape.</value>
		public Edge Edge
		{
			get
			{
				return edge;
			}
			set
			{
				edge = value;
			}
		}

		/// <summary>
		/// Gets or sets the angle with preceding edge. Angles could
		/// be 0, 90, 180 or 270.
		/// </summary>
		/// <value>The edge angle.</value>
		public int Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
			}
		}

		private List<int> anglepoints = new List<int>();	// Points where angle changes

		/// <summary>
		/// Gets or sets the node angle points.
		/// </summary>
		/// <value>The node angle points.</value>
		public List<int> Bends
		{
			get
			{
				return anglepoints;
			}
			set
			{
				anglepoints = value;
			}
		}
	}
}
