namespace IxvoTran.Graphs
{
	/// <summary>
	///  Represents a location on an edge together with the lanes it occupies.
	/// </summary>
	public class Bend
	{
		/// <summary>
		///  Associates the bend with a particular edge.
		/// </summary>
		private readonly Edge edge;
		
		/// <summary>
		///  Specifies the id of the horizontal lane occupied by the bend.
		/// </summary>
		private int horizontalLane;
		
		/// <summary>
		///  Stores the maximum number of other edges that
		///  passes through the bend's horizontal lane
		///  and is directed in the bend's horizontal direction.
		/// </summary>
		private int maxHNeighbors;
		
		/// <summary>
		///  Specifies the id of the vertical lane occupied by the bend.
		/// </summary>
		private int verticalLane;
		
		/// <summary>
		///  Stores the maximum number of other edges that
		///  passes through the bend's vertical lane
		///  and is directed in the bend's vertical direction.
		/// </summary>
		private int maxVNeighbors;

		/// <summary>
		///  Stores the points of the preceding and succeeding bends.
		/// </summary>
		private Point[] neighborPoints;
		
		/// <summary>
		///  Initializes a new instance of the Bend class.
		/// </summary>
		/// <param name="edge">
		///  The edge to which the constructed bend belongs.
		/// </param>
		public Bend(Edge edge)
		{
			this.edge = edge;
			// A lane of -1 means no lane has been assigned yet.
			horizontalLane = -1;
			// Counts start at 1 so a bend with no neighbours still counts its own edge.
			maxHNeighbors = 1;
			verticalLane = -1;
			maxVNeighbors = 1;			
		}
		
		/// <summary>
		///  Returns the edge this bend belongs to.
		/// </summary>
		public Edge Edge
		{
			get { return edge; }
		}
		

		/// <summary>
		///  Returns the horizontal lane this bend lies on.
		/// </summary>
		public int HorizontalLane
		{
			get { return horizontalLane; }
			set { horizontalLane= value; }
		}

		/// <summary>
		///  Returns the maximum number of neighbours in horizontal direction.
		/// </summary>
		public int MaxHNeighbors
		{
			get { return maxHNeighbors; }
			set { maxHNeighbors= value; }
		}

		/// <summary>
		///  Returns the vertical lane this bend lies on.
		/// </summary>
		public int VerticalLane
		{
			get { return verticalLane; }
			set { verticalLane= value; }
		}


		/// <summary>
		///  Returns the maximum number of neighbours in vertical direction.
		/// </summary>
		public int MaxVNeighbors
		{
			get { return maxVNeighbors; }
			set { maxVNeighbors= value; }
		}

		/// <summary>
		///  Returns an array of the points of the preceding and succeeding bends on the same edge.
		/// </summary>
		public Point[] NeighborPoints
		{
			get { return neighborPoints; }
			set { neighborPoints= value; }
		}
	}
}
