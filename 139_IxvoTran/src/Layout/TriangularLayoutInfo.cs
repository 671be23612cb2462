/*
 * Holds the settings TriangularLayout reads: orientation (vertical by default), whether replaced
 * nonplanar links get bend points (off by default), and the grid spacing that scales grid
 * coordinates (75 by default).
 */
namespace IxvoTran.Layout
{
	[Access(AccessType.Public)]
	internal class TriangularLayoutInfo
	{
		private Orientation	orientation;
		private bool bendNonplanarLinks;
		private double gridSize;
		
		public TriangularLayoutInfo()
		{
			orientation = IxvoTran.Layout.Orientation.Vertical;
			bendNonplanarLinks = false;

			gridSize = 75;
		}
		
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		public bool BendNonplanarLinks
		{
			get { return bendNonplanarLinks; }
			set { bendNonplanarLinks = value; }
		}
		
		public double GridSize
		{
			get { return gridSize; }
			set { gridSize = value; }
		}
	}
}
