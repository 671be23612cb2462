/*
 * Holds the settings for orthogonal routing: grid size, margins, bend, layer and node distances,
 * graph orientation and direction, a random seed, and start and end orientations. Callers build it
 * with defaults or with the five spacing values, then change any setting through properties that
 * read or write their fields directly.
 */
using System.Windows;

namespace IxvoTran.Layout
{
    [Access(AccessType.Public)]
    class OrthogonalRouterInfo
    {
        private double _bendDistance;
        private double _gridSize;
        private Size _margins;

        /// <summary>
        /// Inside this namespace the bare name resolves to IxvoTran.Layout.Orientation, the same
        /// type GraphOrientation exposes, not System.Windows.Orientation.
        /// </summary>
        private Orientation _orientation;
        private double _layerDistance;
        private double _nodeDistance;
        private Direction _direction;

        private int _randomSeed;

        /// <summary>
        /// Neither constructor sets these two, so they hold the enum's default value until their
        /// setters run.
        /// </summary>
        private IxvoTran.Diagramming.Orientation _startOrientation;
        private IxvoTran.Diagramming.Orientation _endOrientation;
        
        
        /// <summary>
        /// Defaults are a grid of 25, margins of 10 by 10, a bend distance of 0.5, 10 between
        /// layers and 25 between nodes, with a vertical, straight layout.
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
        /// Sets only the spacing values, so orientation and direction keep their enum defaults
        /// rather than the Vertical and Straight that the parameterless constructor assigns.
        /// </summary>
        public OrthogonalRouterInfo(double gridSize, Size margins, 
                                    double bendDistance, 
                                    double layerDistance, 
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
        /// No setter checks its value, so zero or negative spacings are stored as given.
        /// </summary>
        public double BendDistance
        {
            get { return _bendDistance; }
            set { _bendDistance = value; }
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

        public double NodeDistance
        {
            get { return _nodeDistance; }
            set { _nodeDistance = value; }
        }

        public double LayerDistance
        {
            get { return _layerDistance; }
            set { _layerDistance = value; }
        }

        public IxvoTran.Layout.Direction GraphDirection
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public IxvoTran.Layout.Orientation GraphOrientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        public int RandomSeed
        {
            get { return _randomSeed; }
            set { _randomSeed = value; }
        }

        /// <summary>
        /// Uses the Diagramming Orientation type, not the Layout type behind GraphOrientation.
        /// </summary>
        public IxvoTran.Diagramming.Orientation StartOrientation
        {
            get { return _startOrientation; }
            set { _startOrientation = value; }
        }

        public IxvoTran.Diagramming.Orientation EndOrientation
        {
            get { return _endOrientation; }
            set { _endOrientation = value; }
        }
    }
}
