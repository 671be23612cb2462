using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// A helper class used to store various parameters, which affect Grid Layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class GridLayoutInfo
	{
		private int _iterations;
		private double _gridSize;
		private Size _margins;
		private INode _startNode;
		private INode _endNode;
		private int _randomSeed = 0;
		private bool useLongestPath = true;
		private long _timeLimit;


		/// <summary>
		/// Initializes a new instance of a GridLayoutInfo class.
		/// </summary>
		public GridLayoutInfo()
		{
			// Defaults are 3000 iterations, cells of 25, margins of 10 by 10 and a time limit of
			// 10000. StartNode and EndNode start null, RandomSeed 0 and UseLongestPath true.
			_iterations = 3000;
			_gridSize = 25;
			_margins = new Size(10, 10);
			_timeLimit = 10000;
		}


		/// <summary>
		/// Initializes a new instance of a GridLayoutInfo class.
		/// </summary>
		/// <param name="iterations">Number of iterations to perform.</param>
		/// <param name="gridSize">Size of the grid cells.</param>
		/// <param name="margins">Distance between adjacent nodes in the resulting layout.</param>
		public GridLayoutInfo(int iterations, double gridSize, Size margins)
		{
			// Values are taken without checks, so zero or negative ones pass through. The time
			// limit matches the default constructor, so change both together.
			_iterations = iterations;
			_gridSize = gridSize;
			_margins = margins;
			_timeLimit = 10000;
		}


		/// <summary>
		/// Gets or sets the number of iterations.
		/// </summary>
		public int Iterations
		{
			get { return _iterations; }
			set { _iterations = value; }
		}


		/// <summary>
		/// Gets or sets the size of the grid cells.
		/// </summary>
		public double GridSize
		{
			get { return _gridSize; }
			set { _gridSize = value; }
		}


		/// <summary>
		/// Gets or sets the distance between adjacent nodes in the resulting layout.
		/// </summary>
		public Size Margins
		{
			get { return _margins; }
			set { _margins = value; }
		}


		/// <summary>
		/// Gets or sets the node from which to start the layout.
		/// </summary>
		public INode StartNode
		{
			get { return _startNode; }
			set { _startNode = value; }
		}


		/// <summary>
		/// Gets or sets the node where the layout should end.
		/// </summary>
		public INode EndNode
		{
			get { return _endNode; }
			set { _endNode = value; }
		}


		/// <summary>
		/// A random number, which is used to produce predictable randomization.
		/// </summary>
		public int RandomSeed
		{
			get { return _randomSeed; }
			set { _randomSeed = value; }
		}


		/// <summary>
		/// Gets or sets whether the layout should use longest paths in the graph.
		/// </summary>
		public bool UseLongestPath
		{
			get { return useLongestPath; }
			set { useLongestPath = value; }
		}


		/// <summary>
		/// The time allowed for laying out the nodes.
		/// </summary>
		public long TimeLimit
		{
			get { return _timeLimit; }
			set { _timeLimit = value; }
		}
	}
}
