/// -- CompositeLayoutInfo.cs

namespace IxvoTran.Layout
{
    /// <summary>
    /// A mutable bag of composite-layout settings. The setters store any value unchecked, including
    /// negative numbers and null callbacks.
    /// </summary>
    internal class CompositeLayoutInfo
    {
        private PartitionMethod partitionMethod;
        private int vertexThreshold;
        private double edgeGaps;
        private bool interleaveLayout;
        private LayoutCallback callback;

        private LayoutCallback startLayoutCallback;
        private LayoutCallback endLayoutCallback;
        private LayoutCallback partitionCallback;
        private LayoutCallback orderCallback;
        private bool drawingBox;
        private bool aroundEndpointBounds;
        /// <summary>
        /// The initializer and the constructor both set this to 1, so it starts at 1 either way.
        /// </summary>
        private double contourDistance = 1;

        /// <summary>
        /// Defaults are BiconnectedComponents partitioning, a vertex threshold of 32, edge gaps of
        /// 0.2, interleaving and the drawing box on, endpoint-bounds contouring off, and all five
        /// callbacks null.
        /// </summary>
        public CompositeLayoutInfo()
        {
            partitionMethod = PartitionMethod.BiconnectedComponents;
            vertexThreshold = 32;
            edgeGaps = 0.2;
            interleaveLayout = true;
            callback = null;
            startLayoutCallback = null;
            endLayoutCallback = null;
            partitionCallback = null;
            orderCallback = null;
            drawingBox = true;
            contourDistance = 1;
            aroundEndpointBounds = false;
        }

        public PartitionMethod PartitionMethod
        {
            get { return partitionMethod; }
            set { partitionMethod = value; }
        }

        /// <summary>
        /// Stored as given; zero or negative thresholds are not rejected here.
        /// </summary>
        public int VertexThreshold
        {
            get { return vertexThreshold; }
            set { vertexThreshold = value; }
        }

        public double EdgeGaps
        {
            get { return edgeGaps; }
            set { edgeGaps = value; }
        }

        public bool InterleaveLayout
        {
            get { return interleaveLayout; }
            set { interleaveLayout = value; }
        }

        /// <summary>
        /// This and the four callbacks below all start as null and are stored as given. Code that
        /// reads them must handle null.
        /// </summary>
        public LayoutCallback Callback
        {
            get { return callback; }
            set { callback = value; }
        }

        public LayoutCallback StartLayoutCallback
        {
            get { return startLayoutCallback; }
            set { startLayoutCallback = value; }
        }

        public LayoutCallback EndLayoutCallback
        {
            get { return endLayoutCallback; }
            set { endLayoutCallback = value; }
        }

        public LayoutCallback PartitionCallback
        {
            get { return partitionCallback; }
            set { partitionCallback = value; }
        }

        public LayoutCallback OrderCallback
        {
            get { return orderCallback; }
            set { orderCallback = value; }
        }

        public bool DrawingBox
        {
            get { return drawingBox; }
            set { drawingBox = value; }
        }

        /// <summary>
        /// Any double is accepted, including zero and negative values.
        /// </summary>
        public double ContourDistance
        {
            get { return contourDistance; }
            set { contourDistance = value; }
        }

        public bool AroundEndpointBounds
        {
            get { return aroundEndpointBounds; }
            set { aroundEndpointBounds = value; }
        }
    }
}
