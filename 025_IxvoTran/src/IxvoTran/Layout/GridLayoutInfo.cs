/*
 * Holds settings for a grid-based layout: iteration count, grid cell size, margins, optional start
 * and end nodes, random seed, a longest-path flag and a time limit. It only stores values and
 * checks none of them. The default constructor gives 3000 iterations, grid size 25, 10 by 10
 * margins and a time limit of 10000.
 */
using System.Windows;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Stores grid-based layout options.
    /// </summary>
	[Access(AccessType.Public)]
	internal class GridLayoutInfo
	{
		int _iterations;
		double _gridSize;
		Size _margins;
        /// <summary>
        /// The start and end nodes are set by neither constructor, so they stay null until
        /// assigned.
        /// </summary>
        INode _startNode;
        INode _endNode;
		/// <summary>
		/// Left at 0 by both constructors.
		/// </summary>
		int _randomSeed;
        /// <summary>
        /// The initializer runs before either constructor body, so this flag starts true on both
        /// paths.
        /// </summary>
        bool useLongestPath = true;
        long _timeLimit;

		public GridLayoutInfo()
		{
			_iterations = 3000;
            _gridSize = 25.0;
			_margins = new Size(10, 10);
			_timeLimit = 10000;
		}

		/// <summary>
		/// Apart from the three arguments, this matches the default constructor, including the time
		/// limit of 10000.
		/// </summary>
		public GridLayoutInfo(int iterations, double gridSize, Size margins)
		{
			_iterations = iterations;
			_gridSize = gridSize;
			_margins = margins;
			_timeLimit = 10000;
		}

		public int Iterations
		{
			get { return _iterations; }
			set { _iterations = value; }
		}

        public double GridSize
		{
			get { return _gridSize; }
			set { _gridSize = value; }
		}

		public Size Margins
		{
			get { return _margins; }
			set { _margins = value; }
		}
		
		public INode StartNode
		{
			get { return _startNode; }
			set { _startNode = value; }
		}
		
		public INode EndNode
		{
			get { return _endNode; }
			set { _endNode = value; }
		}
		
		public int RandomSeed
		{
			get { return _randomSeed; }
			set { _randomSeed = value; }
		}
		
        public bool UseLongestPath
        {
            get { return useLongestPath; }
            set { useLongestPath = value; }
        }

        public long TimeLimit
        {
            get { return _timeLimit; }
            set { _timeLimit = value; }
        }
	}

}
