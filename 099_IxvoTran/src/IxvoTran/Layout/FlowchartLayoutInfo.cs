/*
 * Holds mutable flowchart layout settings: an orientation and three spacing values, defaulting to
 * 45 for RowSpacing, 15 for ColumnSpacing and 75 for Margin.
 */
namespace IxvoTran.Layout
{
	[Access(AccessType.Friend)]
	class FlowchartLayoutInfo
	{
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		Orientation orientation;


		public double RowSpacing
		{
			get { return xSpacing; }
			set { xSpacing = value; }
		}

		double xSpacing = 45.0;


		public double ColumnSpacing
		{
			get { return ySpacing; }
			set { ySpacing = value; }
		}

		double ySpacing = 15;


		public double Margin
		{
			get { return navig_margin; }
			set { navig_margin = value; }
		}

		double navig_margin = 75;
	}
}
