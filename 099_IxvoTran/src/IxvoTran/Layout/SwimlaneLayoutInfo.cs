/*
 * Holds swimlane layout settings: orientation, flow direction, grid, cell size, column counts and
 * adapt flags. It only stores these values; it does no validation or computation.
 */
namespace IxvoTran.Layout
{
	internal class SwimlaneLayoutInfo
	{
		Orientation m_orientation;
		Direction m_layoutDirection;
		ISwimlaneGrid m_grid;
		Windows.Foundation.Size m_cellSize;
		double m_cols;
		double m_maxCols;
		bool m_adaptSize;
		bool m_adaptExtraSize;
		bool m_adaptHeader;
		bool m_adaptEmptySwimlanes;

		/// <summary>
		/// Defaults to horizontal orientation and left-to-right flow. All other settings keep their
		/// type defaults: a null grid, zero size and counts, and false flags.
		/// </summary>
		public SwimlaneLayoutInfo()
		{
			m_orientation = Orientation.Horizontal;
			m_layoutDirection = Direction.LeftToRight;
		}

		public Orientation Orientation
		{
			get { return m_orientation; }
			set { m_orientation = value; }
		}

		public Direction FlowDirection
		{
			get { return m_layoutDirection; }
			set { m_layoutDirection = value; }
		}

		public ISwimlaneGrid Grid
		{
			get { return m_grid; }
			set { m_grid = value; }
		}

		public Windows.Foundation.Size CellSize
		{
			get { return m_cellSize; }
			set { m_cellSize = value; }
		}

		public double Cols
		{
			get { return m_cols; }
			set { m_cols = value; }
		}

		public double MaxCols
		{
			get { return m_maxCols; }
			set { m_maxCols = value; }
		}

		public bool AdaptCellSize
		{
			get { return m_adaptSize; }
			set { m_adaptSize = value; }
		}

		public bool AdaptCellExtraSize
		{
			get { return m_adaptExtraSize; }
			set { m_adaptExtraSize = value; }
		}

		public bool AdaptHeader
		{
			get { return m_adaptHeader; }
			set { m_adaptHeader = value; }
		}

		public bool AdaptEmptySwimlanes
		{
			get { return m_adaptEmptySwimlanes; }
			set { m_adaptEmptySwimlanes = value; }
		}
	}
}
