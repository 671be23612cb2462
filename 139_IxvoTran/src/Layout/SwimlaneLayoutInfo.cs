using System.Windows;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Defines information for <see cref="SwimlaneLayout"/>.
    /// </summary>
    [Access(AccessType.Public)]
    internal class SwimlaneLayoutInfo
    {
        private Orientation _orientation;
        private Direction _direction;
        private ISwimlaneGrid _swimlaneGrid;
        private Size _margins;
        private double _laneDistance;
        private double _nodeDistance;
        private bool _collapseEmptyLanes;
        private bool _compactNodes;
        private bool _keepLaneSizes;
        private bool _customSortOrder;

        /// <summary>
        /// Initializes a new instance of the SwimlaneLayoutInfo class.
        /// </summary>
        public SwimlaneLayoutInfo()
        {
            // Defaults are vertical, straight order, zero margins and distances, and every option
            // off.
            _orientation = Orientation.Vertical;
            _direction = Direction.Straight;
        }

        /// <summary>
        /// Gets or sets the layout orientation.
        /// </summary>
        public Orientation Orientation
        {
            // Vertical makes lanes columns whose width comes from node widths; Horizontal makes
            // lanes rows whose height comes from node heights.
            get { return _orientation; }
            set { _orientation = value; }
        }

        /// <summary>
        /// Gets or sets the layout direction.
        /// </summary>
        public Direction Direction
        {
            // Reversed mirrors the level order, so the last level is placed first.
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// Gets or sets the swimlane grid. If the swimlane grid exists and specifies
        /// sizes for each swimlane, the new layout keeps the specified 
        /// swimlane sizes and levels it at the same time. If you do not need 
        /// this behavior you can leave this property not set, since 
        /// processing of swimlane templates or decorators might introduce some 
        /// noticeable delay in your diagram.
        /// </summary>
        public ISwimlaneGrid SwimlaneGrid
        {
            // When set, the grid is resized and its lane sizes and margins are overwritten after
            // layout even if KeepLaneSizes is false.
            get { return _swimlaneGrid; }
            set { _swimlaneGrid = value; }
        }

        /// <summary>
        /// Gets or sets the left and top margin of the swimlanes grid.
        /// </summary>
        public Size Margins
        {
            // Width is the left margin and Height is the top margin; both are added to every node
            // position and copied to the grid.
            get { return _margins; }
            set { _margins = value; }
        }

        /// <summary>
        /// Gets or sets the distance between swimlanes. The distance is parallel
        /// to the node flow.
        /// </summary>
        public double LaneDistance
        {
            // Added to the widest (vertical) or tallest (horizontal) node of a lane; it is also
            // the size of an empty lane when lanes are not collapsed.
            get { return _laneDistance; }
            set { _laneDistance = value; }
        }

        /// <summary>
        /// Gets or sets the distance between nodes. The distance is 
        /// perpendicular to the node flow.
        /// </summary>
        public double NodeDistance
        {
            // Added to each level's largest node extent along the flow.
            get { return _nodeDistance; }
            set { _nodeDistance = value; }
        }

        /// <summary>
        /// Gets or sets whether to shrink swimlanes that have no nodes in them.
        /// </summary>
        public bool CollapseEmptyLanes
        {
            // When false, an empty lane still takes LaneDistance of space; when true, it has size
            // zero.
            get { return _collapseEmptyLanes; }
            set { _collapseEmptyLanes = value; }
        }

        /// <summary>
        /// Gets or sets whether to ignore the original node placement within 
        /// the swimlanes and to remove empty levels. Empty levels do not 
        /// indicate empty swimlanes.
        /// </summary>
        public bool CompactNodes
        {
            // Also moves nodes up into empty cells, limited by the levels of their linked nodes.
            get { return _compactNodes; }
            set { _compactNodes = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to base lane sizes
        /// on the preset swimlane sizes.
        /// </summary>
        public bool KeepLaneSizes
        {
            // Has effect only when SwimlaneGrid is set and has at least as many rows (horizontal)
            // or columns (vertical) as there are lanes.
            get { return _keepLaneSizes; }
            set { _keepLaneSizes = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the Lane Sort Order node trait to specify
        /// a custom order of nodes inside a swimlane.
        /// <para>The value of the Lane Sort Order trait controls the ordering of nodes with equal lane numbers.
        /// A node with lower <b>SortOrder</b> value is placed before a node with greater <b>SortOrder</b>
        /// value.</para>
        /// </summary>
        public bool CustomSortOrder
        {
            get { return _customSortOrder; }
            set { _customSortOrder = value; }
        }
    }
}
