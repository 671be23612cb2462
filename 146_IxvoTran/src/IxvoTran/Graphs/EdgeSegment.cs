/*
 * One piece of an edge's route as an integer offset, with a settable lane that starts at -1 and a
 * neighbor count that starts at 1.
 */
namespace IxvoTran.Graphs
{
	internal class EdgeSegment
	{
		public EdgeSegment(Edge edge, int dx, int dy)
		{
			this.edge = edge;
			this.dx = dx;
			this.dy = dy;

			lane = -1;
			maxNeighbors = 1;
		}

		public Edge Edge
		{
			get { return edge; }
		}
		private Edge edge;
		
		public int DX
		{
			get { return dx; }
		}
		private int dx;
		
		public int DY
		{
			get { return dy; }
		}
		private int dy;

		/// <summary>
		/// Only DY is checked, so a segment with both offsets zero also counts as horizontal.
		/// </summary>
		public bool Horizontal
		{
			get { return DY == 0; }
		}

		public int Lane
		{
			get { return lane; }
			set { lane = value; }
		}
		private int lane;

		public int MaxNeighbors
		{
			get { return maxNeighbors; }
			set { maxNeighbors = value; }
		}
		private int maxNeighbors;
	}
}
