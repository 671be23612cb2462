using System.Drawing;
namespace IxvoTran.Layout
{
	/// <summary>Holds the settings used by the spring
	/// layout method.</summary>
	internal class LayoutSettings
	{
		private int iterationCount = 200;
		private float nodeDistance = 30f;
		/// <summary>
		/// On by default; the four-argument constructor overrides it from reduceEdges.
		/// </summary>
		private bool minimizeCrossings = true;
		/// <summary>
		/// Off unless set through the four-argument constructor or EnableClusters.
		/// </summary>
		private bool enableClusters   = false;
		private double repulsionFactor = 150.0d;
		/// <summary>
		/// Left at the language default of 0 by both constructors, so RandomSeed reads 0 until it
		/// is set.
		/// </summary>
		private int randomSeed;
		private bool randomize   = false;
		private RectangleF layoutArea;
		private IxvoTran.Layout.SpringLayoutMethod layoutMethod = IxvoTran.Layout.SpringLayoutMethod.FruchtermanReingold;


		/// <summary>
		/// Creates a LayoutSettings instance with default settings.
		/// </summary>
		public LayoutSettings()
		{
			// RectangleF.Empty has zero location and size; both constructors assign it, so
			// LayoutArea starts empty.
			layoutArea = RectangleF.Empty;
		}

		/// <summary>
		/// Creates a LayoutSettings instance with the specified values.
		/// </summary>	
		/// <param name="iterCount">Specifies the number of iterations made by layout.</param>
		///	<param name="nodeDist">Specifies the desired node distance.</param>	
		///	<param name="reduceEdges">Specifies whether to minimize edge crossings.</param>	
		///	<param name="enableClusters">Specifies whether to create clusters.</param>			
		public LayoutSettings(int iterCount, float nodeDist, bool reduceEdges, bool enableClusters)
		{
			// Only these four settings come from arguments; repulsion 150, seed 0, randomize false
			// and the FruchtermanReingold method keep their field initializers.
			iterationCount  = iterCount;
			nodeDistance    = nodeDist;
			minimizeCrossings  = reduceEdges;
			this.enableClusters = enableClusters;
			layoutArea = RectangleF.Empty;
		}

        /// <summary>
        /// Gets or sets the number of iterations made by the
        /// layout method.
        /// </summary>
        /// <remarks>
        /// By default the layout method runs for 200 iterations.
        /// </remarks>
		public int IterationCount
		{
			get
			{
				return iterationCount;
			}
			
			set
			{
				// Stored as given; this class applies no range check, so zero or negative counts
				// are kept unchanged.
				iterationCount = value;
			}
		}


        /// <summary>
        /// Gets or sets the desired distance between nodes.
        /// </summary>
        /// <remarks>
        /// The default value is 30.
        /// </remarks>
		public float NodeDistance
		{
			get
			{
				return nodeDistance;
			}
			
			set
			{
				nodeDistance = value;
			}
		}

        /// <summary>
        /// Gets or sets whether layout should minimize number
        /// of edge crossings.
        /// </summary>
        /// <remarks>
        /// The default value is true.
        /// </remarks>
		public bool MinimizeCrossings
		{
			get
			{
				return minimizeCrossings;
			}
			
			set
			{
				minimizeCrossings = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to create clusters for containers.
		/// </summary>
        /// <remarks>
        /// The default value is false.
        /// </remarks>
		public bool EnableClusters
		{
			get
			{
				return enableClusters;
			}
			
			set
			{
				enableClusters = value;
			}
		}

        /// <summary>
        /// Gets or sets the repulsion factor with which the spring layout
        /// method calculates node placements.
        /// </summary>
        /// <remarks>
        /// The default value is 150.
        /// </remarks>
        public double RepulsionFactor
        {
            get
            {
                return this.repulsionFactor;
            }
            set
            {
                this.repulsionFactor = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the value for the seed, used in determining the node placements.
        /// </summary>
        /// <remarks>
        /// The default value is 0.
        /// </remarks>
        public int RandomSeed
        {
            get
            {
                return randomSeed;
            }
            set
            {
                randomSeed = value;
            }
        }

        /// <summary>
        /// Gets or sets whether node positions should be randomized before the
        /// layout algorithm makes iterations.
        /// </summary>
        /// <remarks>
        /// The default value is false.
        /// </remarks>
        public bool Randomize
        {
            get
            {
                return randomize;
            }
            set
            {
                randomize = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the bounding rectangle for the layout result.
        /// </summary>
        /// <remarks>
        /// The default value is an empty rectangle.
        /// </remarks>
        public RectangleF LayoutArea
        {
            // RectangleF is a struct, so this returns a copy; changing its members does not alter
            // the setting, so assign a whole rectangle instead.
            get
            {
                return layoutArea;
            }
            set
            {
                layoutArea = value;
            }
        }

        /// <summary>
        /// Defaults to FruchtermanReingold; neither constructor changes it.
        /// </summary>
        public IxvoTran.Layout.SpringLayoutMethod LayoutMethod
        {
            get
            {
                return layoutMethod;
            }
            set
            {
                layoutMethod = value;
            }
        }

	}
}
