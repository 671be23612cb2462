using System.Windows;
using IxvoTran.Diagramming.Wpf;


namespace IxvoTran.Layout
{
	/// <summary>
	/// Contains layout settings and parameters
	/// </summary>
	[Access(AccessType.Public)]
	internal class OrthogonalRouterInfo
	{
		double _bendDistance;
		double _gridSize;
		Size _margins;
		Orientation _orientation;
		double _layerDistance;
		double _nodeDistance;
		Direction _direction;
		int _randomSeed;

        IxvoTran.Diagramming.Wpf.Orientation _startOrientation;
        IxvoTran.Diagramming.Wpf.Orientation _endOrientation;

        /// <summary>
        /// Defaults: 25-unit grid, 10x10 margins, vertical orientation, straight direction.
        /// </summary>
        public OrthogonalRouterInfo()
		{
			_gridSize = 25.0;
			_margins = new Size(10,10);
			_bendDistance = 0.5;
			_layerDistance = 10.0;
			_nodeDistance = 25.0;
			_orientation = Orientation.Vertical;
			_direction = Direction.Straight;
			_randomSeed = 0;
		}
		/// <summary>
		/// Orientation, direction and both end orientations are not set here and keep their type
		/// defaults.
		/// </summary>
		public OrthogonalRouterInfo(double gridSize, Size margins, double bendDistance, double layerDistance,
			double nodeDistance)
		{
			_bendDistance = bendDistance;
			_gridSize = gridSize;
			_margins = margins;
			_layerDistance = layerDistance;
			_nodeDistance = nodeDistance;
			_randomSeed = 0;
		}

		/// <summary>
		/// If the bend distance is greater than 1 it specifies the number of vertical
		/// and horizontal lanes. If the bend distance is less than 1 it specifies the
		/// number of empty grid cells between links and vertices.
		/// </summary>
		public double BendDistance{ get{ return _bendDistance;} set { _bendDistance = value;}}

		/// <summary>
		/// Specifies the distance between grid square centers.
		/// </summary>
		public double GridSize{get{return _gridSize;} set { _gridSize = value;}}

		/// <summary>
		/// Specifies the combined padding of the cells in the horiontal and vertical
		/// directions.
		/// </summary>
		public Size Margins{get{return _margins;}set{_margins = value;}}

		/// <summary>
		/// Gets or sets the distance between nodes.
		/// </summary>
		public double NodeDistance { get { return _nodeDistance; } set { _nodeDistance = value; } }

        /// <summary>
        /// Gets or sets the distance between layers.
        /// </summary>
        public double LayerDistance { get { return _layerDistance; } set { _layerDistance = value; } }

		/// <summary>
		/// Direction, orientation and seed carry no documentation here; they are stored as given
		/// and not validated.
		/// </summary>
		public Direction GraphDirection { get {return _direction;}set{_direction = value;}}
		public Orientation GraphOrientation { get { return _orientation; } set { _orientation = value; } }
		/// <summary>
		/// Zero by default in both constructors, so unchanged settings give a repeatable seed.
		/// </summary>
		public int RandomSeed{ get{return _randomSeed;} set{_randomSeed = value;}}

        /// <summary>
        /// Gets or sets the layout start orientation.
        /// </summary>
        public IxvoTran.Diagramming.Wpf.Orientation StartOrientation { get { return _startOrientation; } set { _startOrientation = value; } }

        /// <summary>
        /// Gets or sets the layout end orientation.
        /// </summary>
        public IxvoTran.Diagramming.Wpf.Orientation EndOrientation { get { return _endOrientation; } set { _endOrientation = value; } }
	}
}
