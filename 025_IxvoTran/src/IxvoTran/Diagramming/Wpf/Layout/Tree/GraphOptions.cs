namespace IxvoTran.Diagramming.Wpf.Layout.Tree
{
	/// <summary>
	/// Container for various settings used during graph layout.
	/// </summary>
	internal class GraphOptions
	{

		// orientation of the final drawing
		//
		private Orientation orientation = Orientation.Horizontal;


		// should nonplanar links be replaced with a two-link sequence 
		// containing a dummy node?
		//
		private bool bendNonplanarLinks = false;


		// size of the grid cells, used to scale the final drawing
		//
		private double gridSize = 75;

        /// <summary>
        /// Initializes the GraphOptions object.
        /// </summary>
        public GraphOptions()
        {
        }


		/// <summary>
		/// Gets or sets diagram orientation.
		/// </summary>
		public Orientation Orientation
		{
			// Defaults to horizontal; LayoutGraphAdapter passes true to GridDrawing only when this
			// is Vertical, so any other value lays out horizontally.
			get { return orientation; }
			set { orientation = value; }
		}


		/// <summary>
		/// Gets or sets a flag, indicating if nonplanar edges should
		/// be replaced by two-edge sequences with a dummy vertex in the middle.
		/// </summary>
		public bool BendNonplanarLinks
		{
			// Off by default, so crossing links keep only their two end points; when on, the
			// adapter adds a bend point per inner vertex of the replacement sequence.
			get { return bendNonplanarLinks; }
			set { bendNonplanarLinks = value; }
		}
		

		/// <summary>
		/// Gets or sets cell size of the grid, to which the resulting drawing is mapped.
		/// </summary>
		public double GridSize
		{
			// Multiplies the integer grid coordinates into diagram units, so 75 puts neighbouring
			// cells 75 apart; the bend offset of 20 does not scale with it.
			get { return gridSize; }
			set { gridSize = value; }
		}
	}
}
