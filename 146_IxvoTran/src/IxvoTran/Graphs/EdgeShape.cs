using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Describes the shape of an edge in an orthogonal representation.
	/// </summary>
	public class EdgeShape
	{
		private Edge edge;
		/// <summary>
		/// Defaults to 90, a right angle; callers set other values such as 180 for a straight
		/// joint.
		/// </summary>
		private int angle = 90;
		/// <summary>
		/// One entry per part of the shape.
		/// </summary>
		private List<int> bends = new List<int>();

		public EdgeShape(Edge edge)
		{
			this.edge = edge;
		}

		/// <summary>
		/// Gets or sets the edge of the shape.
		/// </summary>
		public Edge Edge
		{
			get { return edge; }
			set { edge = value; }
		}

		/// <summary>
		/// Gets or sets the angle of the shape.
		/// </summary>
		public int Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		/// <summary>
		/// Gets or sets the number of bends for each part of the shape.
		/// </summary>
		public List<int> Bends
		{
			get { return bends; }
			set { bends = value; }
		}
	}
}
