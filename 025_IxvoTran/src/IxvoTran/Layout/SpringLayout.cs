using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Parameters of the spring layout algorithm.
	/// </summary>
	[Access(AccessType.Public)]
	internal class SpringLayoutInfo
	{
		public SpringLayoutInfo()
		{
			// Rect.Empty leaves the layout area unset, so callers can tell that no explicit area
			// was given.
			LayoutArea = Rect.Empty;
		}

		/// <summary>
		/// Initializes layout information with the specified values.
		/// </summary>
		/// <param name="iterationCount">How many iterations to execute.</param>
		/// <param name="nodeDistance">Ideal distance between two disconnected nodes.</param>
		/// <param name="minimizeCrossings">Whether to minimize edge crossings.</param>
		/// <param name="enableClusters">Whether to place connected graph components in separate clusters.</param>
		public SpringLayoutInfo(int iterationCount, double nodeDistance, bool minimizeCrossings, bool enableClusters)
		{
			_iterationCount = iterationCount;
			_nodeDistance = nodeDistance;
			_minimizeCrossings = minimizeCrossings;
			_enableClusters = enableClusters;
			LayoutArea = Rect.Empty;
		}

		/// <summary>
		/// Gets or sets how many iterations to execute.
		/// </summary>
		public int IterationCount
		{
			get { return _iterationCount; }
			set { _iterationCount = value; }
		}

		/// <summary>
		/// Gets or sets the ideal distance between two disconnected nodes.
		/// </summary>
		public double NodeDistance
		{
			get { return _nodeDistance; }
			set { _nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether to minimize number of edge crossings.
		/// </summary>
		public bool MinimizeCrossings
		{
			get { return _minimizeCrossings; }
			set { _minimizeCrossings = value; }
		}

		/// <summary>
		/// Gets or sets whether to place connected graph components in separate clusters.
		/// </summary>
		public bool EnableClusters
		{
			get { return _enableClusters; }
			set { _enableClusters = value; }
		}

		/// <summary>
		/// Gets or sets repulsion factor.
		/// </summary>
		public double RepulsionFactor
		{
			get { return _repulsionFactor; }
			set { _repulsionFactor = value; }
		}

		/// <summary>
		/// Gets or sets the random seed value used to initiate the positions of the nodes, 
		/// when they are randomly generated.
		/// </summary>
		public int RandomSeed { get; set; }

		/// <summary>
		/// Gets or sets whether to randomize the initial position of the nodes.
		/// </summary>
		public bool Randomize { get; set; }

		/// <summary>
		/// Gets or sets the layout area.
		/// </summary>
		public Rect LayoutArea { get; set; }

		/// <summary>
		/// Gets or sets the layout method that is going to be used during the layout.
		/// </summary>
		public SpringLayoutMethod LayoutMethod { get; set; } = SpringLayoutMethod.FruchtermanReingold;

		/// <summary>
		/// Defaults used when the parameterless constructor leaves these unset: 200 iterations,
		/// node distance 30, repulsion factor 150.
		/// </summary>
		int _iterationCount = 200;
		double _nodeDistance = 30;
		bool _minimizeCrossings = true;
		bool _enableClusters;
		double _repulsionFactor = 150;
	}

	/// <summary>
	/// Stores spring layout data for an edge.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class SpringEdgeData
	{
		/// <summary>
		/// Each edge starts with a length of 60 unless it is changed.
		/// </summary>
		public double Length { get; set; } = 60;
		public int Crossings { get; set; }
	}

	/// <summary>
	/// Stores spring layout data for a vertex.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class SpringVertexData
	{
		/// <summary>
		/// Edge and repulsion components are kept apart from the combined DX and DY so that each
		/// force can be gathered separately before they are summed.
		/// </summary>
		double _edgedx;
		double _edgedy;
		double _repulsiondx;
		double _repulsiondy;
		double _dx;
		double _dy;
		int _crossings;
		int slowDown;

		public double EdgeDX
		{
			get { return _edgedx; }
			set { _edgedx = value; }
		}

		public double EdgeDY
		{
			get { return _edgedy; }
			set { _edgedy = value; }
		}

		public double RepulsionDX
		{
			get { return _repulsiondx; }
			set { _repulsiondx = value; }
		}

		public double RepulsionDY
		{
			get { return _repulsiondy; }
			set { _repulsiondy = value; }
		}

		public double DX
		{
			get { return _dx; }
			set { _dx = value; }
		}

		public double DY
		{
			get { return _dy; }
			set { _dy = value; }
		}

		public int Crossings
		{
			get { return _crossings; }
			set { _crossings = value; }
		}

		public int SlowDown
		{
			get { return slowDown; }
			set { slowDown = value; }
		}

		/// <summary>
		/// Per-node working state that is not exposed through properties: the frozen flag and the
		/// position the node held before the layout.
		/// </summary>
		internal bool frozen;
		internal Point originalPosition;
	}
}
