/*
 * Holds the options for a layered layout. Both constructors set the same defaults, except that the
 * second takes orientation, layer distance, node distance and margins as arguments. Only
 * SwapPairsIterations checks its input. Statistics has no setter, and each instance creates its
 * own LayeredLayoutStatistics object. LayerTowardsStart, CompactLaterally, LinkPadding and the
 * enforceLinkFlow field are set by neither constructor, so they start as false or 0.
 */
using System.Windows;

namespace IxvoTran.Layout
{   
    /// <summary>
    /// Stores layered graph layout options.
    /// </summary>
	[Access(AccessType.Public)]
	internal class LayeredLayoutInfo
	{
		Orientation _orientation;
		Direction _direction;
		double _layerDistance;
		double _nodeDistance;
		Size _margins;
		bool _splitLayers;
		int _swapPairIterations;
        double _compactFactor;
		long _timeLimit;
        bool ignoreNodeSize;
        bool enableCustomLayers;
        bool _straightenLongLinks;
        /// <summary>
        /// Each constructor creates a new statistics object, so two info instances never share one.
        /// </summary>
        LayeredLayoutStatistics statistics;
        /// <summary>
        /// Not assigned in either constructor, so EnforceLinkFlow starts false.
        /// </summary>
        bool enforceLinkFlow;
        bool stableSort;

        INode _startNode;
        INode _endNode;

		/// <summary>
		/// The defaults are vertical orientation, straight direction, layer distance 25, node
		/// distance 20, 5 by 5 margins, compact factor 1, time limit 10000 and five swap-pair
		/// iterations; node sizes are ignored, custom layers are off and long links are not
		/// straightened.
		/// </summary>
		public LayeredLayoutInfo()
		{
			_orientation = Orientation.Vertical;
			_direction = Direction.Straight;
			_layerDistance = 25;
			_nodeDistance = 20;
			_margins = new Size(5,5);
			_splitLayers = false;
            _compactFactor = 1;
			_timeLimit = 10000;
			_swapPairIterations = 5;
            ignoreNodeSize = true;
            enableCustomLayers = false;
            _straightenLongLinks = false;
            stableSort = false;
            statistics = new LayeredLayoutStatistics();
		}

		/// <summary>
		/// The default assignments here duplicate those of the default constructor, so a new
		/// field's default must be added to both bodies or the two construction paths will diverge.
		/// </summary>
		public LayeredLayoutInfo(Orientation orientation, double layerDistance, double nodeDistance, Size margins)
		{
			_orientation = orientation;
			_direction = Direction.Straight;
			_layerDistance = layerDistance;
			_nodeDistance = nodeDistance;
			_margins = margins;
			_splitLayers = false;
            _compactFactor = 1;
			_timeLimit = 10000;
			_swapPairIterations = 5;
            ignoreNodeSize = true;
            enableCustomLayers = false;
            _straightenLongLinks = false;
            stableSort = false;
            statistics = new LayeredLayoutStatistics();
		}

        public Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		public Direction Direction
		{
			get {	return _direction; }
			set {	_direction = value; }
		}

        public double LayerDistance
		{
			get { return _layerDistance; }
			set { _layerDistance = value; }
		}

        public double NodeDistance
		{
			get { return _nodeDistance; }
			set { _nodeDistance = value; }
		}
	
		public Size Margins
		{
			get { return _margins; }
			set { _margins = value; }
		}

        public bool SplitLayers
		{
			get { return _splitLayers; }
			set { _splitLayers = value; }
		}

        public int SwapPairsIterations
		{
			get { return _swapPairIterations; }
			set 
			{
				// Out-of-range values are clamped rather than rejected: setting 8 stores 5 and
				// setting -2 stores 0.
				if (value<0)
					value = 0;
				if (value>5)
					value = 5;
				_swapPairIterations =  value; 
			}
		}

        public double LinksCompactFactor
		{
            get { return _compactFactor; }
            set { _compactFactor = value; }
		}

		public long TimeLimit
		{
			get { return _timeLimit; }
			set { _timeLimit = value; }
		}

        public bool IgnoreNodeSize
        {
            get { return ignoreNodeSize; }
            set { ignoreNodeSize = value; }
        }

        public bool EnableCustomLayers
        {
            get { return enableCustomLayers; }
            set { enableCustomLayers = value; }
        }

        /// <summary>
        /// Read-only, so callers read results from the object created at construction and cannot
        /// replace it.
        /// </summary>
        public LayeredLayoutStatistics Statistics
        {
            get { return statistics; }
        }

        public bool EnforceLinkFlow
        {
            get { return enforceLinkFlow; }
            set { enforceLinkFlow = value; }
        }

        /// <summary>
        /// This auto-property, like CompactLaterally and LinkPadding below, is not set by either
        /// constructor and so begins at false or 0.
        /// </summary>
        public bool LayerTowardsStart
        {
            get;
            set;
        }

        public bool StraightenLongLinks
        {
            get { return _straightenLongLinks; }
            set { _straightenLongLinks = value; }
        }

        public bool StableSort
        {
            get { return stableSort; }
            set { stableSort = value; }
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

        public bool CompactLaterally
        {
            get;
            set;
        }

        public double LinkPadding
        {
            get;
            set;
        }
	}
}
