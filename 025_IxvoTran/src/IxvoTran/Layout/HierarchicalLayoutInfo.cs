/*
 * Holds options for HierarchicalLayout: an orientation, defaulting to Vertical, and a level
 * distance, defaulting to 150.
 */
using System.Windows;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Stores hierarchical layout options.
    /// </summary>
	[Access(AccessType.Public)]
	internal class HierarchicalLayoutInfo
	{
        Orientation orientation;
        /// <summary>
        /// HierarchicalLayout passes this as a float to HierarchicalDrawing; with a non-vertical
        /// orientation the layout swaps X and Y, so levels are then spaced along the horizontal
        /// axis.
        /// </summary>
        double levelDistance;

        public HierarchicalLayoutInfo()
        {
            orientation = Orientation.Vertical;
            levelDistance = 150;
        }
		
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}
		/// <summary>
		/// Vertical distance between layers.
		/// </summary>
		public double LevelDistance
		{
			get { return levelDistance; }
			set { levelDistance = value; }
		}
	}
}
