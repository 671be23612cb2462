using System.Linq;
using System.Windows;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Class containing specific info about the layered layout algorithm.
    /// </summary>
    [Access(AccessType.Public)]
    internal class LayeredLayoutInfo
    {
        /// <summary>
        /// Only a holder of settings; the layout algorithm reads these values.
        /// </summary>
        private Orientation _orientation;
        private Direction _direction;
        private double _layerDistance;
        private double _nodeDistance;
        private Size _margins;
        private bool _splitLayers;
        private double _compactFactor;
        private long _timeLimit;
        private int _swapPairIterations;
        private bool ignoreNodeSize;
        private bool enableCustomLayers;
        private bool _straightenLongLinks;
        private LayeredLayoutStatistics statistics;
        private bool enforceLinkFlow;
        private bool stableSort;
        /// <summary>
        /// The start and end nodes are not set by either constructor and stay null until assigned.
        /// </summary>
        private INode _startNode;
        private INode _endNode;

        /// <summary>
        /// Default constructor of the <see cref="IxvoTran.Layout.LayeredLayoutInfo">LayeredLayoutInfo</see>
        /// class.
        /// </summary>
        /// <remarks>
        /// <para>This class can be used to specify custom specific behavior. The default constructor
        /// of the class initializes the instance with predefined values.</para>
        /// <para>This class can thought of as a properties container. Thus it contains properties for
        /// influencing the layout of the graph with specific behavior, like the node and layer distance,
        /// the layered orientation etc.</para>
        /// <para>As explained this class could be usefull if the user want's to specify custom
        /// values, or just retrieve default ones based on certain logic.</para>
        /// </remarks>        
        public LayeredLayoutInfo()
        {
            _orientation = Orientation.Vertical;
            _direction = Direction.Straight;
            // Defaults: layers 25 apart, nodes 20 apart, margins of 5 by 5, and a compact factor
            // of 1.
            _layerDistance = 25.0F;
            _nodeDistance = 20.0F;
            _margins = new Size(5.0F, 5.0F);
            _splitLayers = false;
            _compactFactor = 1.0F;
            // The time limit starts at 10000; the units are set by the layout code that reads it.
            _timeLimit = 10000;
            // Five swap-pair sweeps match the largest value the setter accepts without a warning.
            _swapPairIterations = 5;
            ignoreNodeSize = true;
            enableCustomLayers = false;
            _straightenLongLinks = false;
            stableSort = false;
            // Each instance gets its own statistics object, which is read-only from outside.
            statistics = new LayeredLayoutStatistics();
        }

        /// <summary>
        /// A constructor that allows defeining defined orientation, layer and node distance, and
        /// margins.
        /// </summary>
        /// <remarks>
        /// <para>This constructor allows the user to create instance of the <see cref="IxvoTran.Layout.LayeredLayoutInfo">LayeredLayoutInfo</see>
        /// class with defined values if those are different from the predefined ones. The remaining
        /// properties are set to the default ones.</para>
        /// </remarks>
        /// <param name="orientation">The orientation of the graph drawn from above.</param>
        /// <param name="layerDistance">The distance between the layers.</param>
        /// <param name="nodeDistance">The distance between the nodes on the same layer.</param>
        /// <param name="margins">The margins around nodes.</param>        
        public LayeredLayoutInfo(
             Orientation orientation,
             double layerDistance,
             double nodeDistance,
             Size margins)
        {
            // Sets the same defaults as the parameterless constructor except for the four given
            // values.
            _orientation = orientation;
            _direction = Direction.Straight;
            _layerDistance = layerDistance;
            _nodeDistance = nodeDistance;
            _margins = margins;
            _splitLayers = false;
            _compactFactor = 1.0;
            _timeLimit = 10000;
            _swapPairIterations = 5;
            ignoreNodeSize = true;
            enableCustomLayers = false;
            _straightenLongLinks = false;
            stableSort = false;
            statistics = new LayeredLayoutStatistics();
        }

        /// <summary>
        /// Gets and sets the orientation of the graph drawn from above.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="Orientation"]/*'/>
        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        /// <summary>
        /// Gets and sets the layered layout direction.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="Direction"]/*'/>
        public Direction Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// Gets and sets the distance between the layers.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="LayerDistance"]/*'/>
        public double LayerDistance
        {
            get { return _layerDistance; }
            set { _layerDistance = value; }
        }

        /// <summary>
        /// Gets and sets the distance between the nodes.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="NodeDistance"]/*'/>
        public double NodeDistance
        {
            get { return _nodeDistance; }
            set { _nodeDistance = value; }
        }

        /// <summary>
        /// Gets and sets the margins.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="Margins"]/*'/>
        public Size Margins
        {
            get { return _margins; }
            set { _margins = value; }
        }

        /// <summary>
        /// Gets and sets whether to split the layers.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="SplitLayers"]/*'/>
        public bool SplitLayers
        {
            get { return _splitLayers; }
            set { _splitLayers = value; }
        }

        /// <summary>
        /// Gets and sets the swap pairs iterations.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="SwapPairsIterations"]/*'/>
        public int SwapPairsIterations
        {
            get
            {
                return _swapPairIterations;
            }
            set
            {
                // Negative values are clamped to 0; values above 5 are kept but log a debug
                // warning.
                if (value < 0)
                    value = 0;
                if (value > 5)
                    System.Diagnostics.Debug.WriteLine("WARNING: 3 or 4 pair-swap sweeps are usually enough for LayeredLayout to find a good enough layout according to the evaluation function. The function reaches a (local) minima at that point, and setting larger SwapPairIterations values does not help finding better configurations, but just wastes processing time.");
                _swapPairIterations = value;
            }
        }

        /// <summary>
        /// Gets and sets the links compact factor.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="LinksCompactFactor"]/*'/>        
        public double LinksCompactFactor
        {
            get { return _compactFactor; }
            set { _compactFactor = value; }
        }

        /// <summary>
        /// Gets and sets the time limit of the layout iterations.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="TimeLimit"]/*'/>
        public long TimeLimit
        {
            get { return _timeLimit; }
            set { _timeLimit = value; }
        }

        /// <summary>
        /// Gets and sets whether to ignore the node size.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="IgnoreNodeSize"]/*'/>
        public bool IgnoreNodeSize
        {
            get { return ignoreNodeSize; }
            set { ignoreNodeSize = value; }
        }

        /// <summary>
        /// Gets and sets whether custom layers are enabled.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="EnableCustomLayers"]/*'/>
        /// <remarks>
        /// <para>This member is related to the '<i>Layer</i>' property of the <see cref="NodeData.LayeredLayoutData"/> class.</para>
        /// </remarks>
        public bool EnableCustomLayers
        {
            get { return enableCustomLayers; }
            set { enableCustomLayers = value; }
        }
        
        /// <summary>
        /// Gets the layout statistics.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="Statistics"]/*'/>
        /// <remarks>
        /// <para>The structure containing the information about the layout process can be accessed using this member.
        /// It offers statistics that can be used to evaluate the performance of the algorithm. For example how many times
        /// a given part of the process was preformed, or how much link crossings are there in the final layout.</para>
        /// </remarks>
        public LayeredLayoutStatistics Statistics
        {
            get { return statistics; }
        }

        /// <summary>
        /// Gets and sets whether enforce's the flow of the links.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="EnforceLinkFlow"]/*'/>
        public bool EnforceLinkFlow
        {
            // Not set by either constructor, so it defaults to false.
            get { return enforceLinkFlow; }
            set { enforceLinkFlow = value; }
        }

        /// <summary>
        /// Gets and sets whether to straighten the links.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="StraightenLongLinks"]/*'/>
        public bool StraightenLongLinks
        {
            get { return _straightenLongLinks; }
            set { _straightenLongLinks = value; }
        }

        /// <summary>
        /// Gets and sets whether the layouter algorithm iterations are stable.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="StableSort"]/*'/>
        public bool StableSort
        {
            get { return stableSort; }
            set { stableSort = value; }
        }

        /// <summary>
        /// Gets and sets the start node.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="StartNode"]/*'/>
        /// <see cref="NodeData.LayeredLayoutData.StartNode"/>.
        public INode StartNode
        {
            get { return _startNode; }
            set { _startNode = value; }
        }

        /// <summary>
        /// Gets and sets the end node.
        /// </summary>
        /// <include file='include.xml' path='docs/members/LayeredLayoutInfo/property[@name="EndNode"]/*'/>
        /// <see cref="NodeData.LayeredLayoutData.EndNode"/>
        public INode EndNode
        {
            get { return _endNode; }
            set { _endNode = value; }
        }
    }
}
