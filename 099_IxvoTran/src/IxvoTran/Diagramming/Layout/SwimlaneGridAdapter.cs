using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Supports interaction between a swimlane grid and the layout engine.
    /// Implements the layout engine's ISwimlaneGrid interface.
	/// </summary>
	internal class SwimlaneGridAdapter : IxvoTran.Layout.ISwimlaneGrid
	{
        /// <summary>
        /// The wrapped grid. Every member below forwards to it, so this adapter keeps no state of
        /// its own and always reflects the grid's current values.
        /// </summary>
        private ISwimlaneGrid grid;

        /// <summary> 
        /// Initialize a new SwimlaneGridAdapter instance. 
        /// </summary> 
        public SwimlaneGridAdapter(ISwimlaneGrid grid)
        {
            // The grid is stored without a null check. A null grid only fails when the first
            // member is called.
            this.grid = grid;
        }

        /// <summary>
        /// Sets a new row count for the grid.
        /// </summary>
        /// <param name="count">A new row count.</param>
        public void __n5af0acca57065538ce20fc86(int count)
        {
            // The count goes through unchanged. Any range check on it is left to the grid.
            grid.SetRowCount(count);
        }

        /// <summary>
        /// Sets a new column count for the grid.
        /// </summary>
        /// <param name="count">A new column count.</param>
        public void __nc52c5cb159fd21bc7eede5ba(int count)
        {
            // The count goes through unchanged. Any range check on it is left to the grid.
            grid.SetColumnCount(count);
        }

        /// <summary>
        /// Determines the number of rows in the grid.
        /// </summary>
        public int __ne2afd0550c1323c412f2f813()
        {
            return grid.GetRowCount();
        }

        /// <summary>
        /// Determines the number of columns in the grid.
        /// </summary>
        public int __n17ee6ac16a512c9cb63df51d()
        {
            return grid.GetColumnCount();
        }

        /// <summary>
        /// Sets the height of a specified row.
        /// </summary>
        public void __n7251274eafa01bbf49e54d46(int row, double height)
        {
            // The index and size go through unconverted, so they must use the grid's own indexing
            // and units.
            grid.SetRowHeight(row, (float)height);
        }

        /// <summary>
        /// Sets the width of a specified column.
        /// </summary>
        public void __n689eb917eb0b146d1063f216(int column, double width)
        {
            grid.SetColumnWidth(column, (float)width);
        }

        /// <summary>
        /// Gets the height of a specified row.
        /// </summary>
        public double __nff8c0dca41cfb35f2bafe21d(int row)
        {
            return grid.GetRowHeight(row);
        }

        /// <summary>
        /// Gets the width of a specified column.
        /// </summary>
        public double __n77e3f65c8beb6a0d577f0884(int column)
        {
            return grid.GetColumnWidth(column);
        }

        /// <summary>
        /// Sets a new left margin for the grid.
        /// </summary>
        public void __n0c9f7be7687e1dd140a43c90(double margin)
        {
            // The margin goes through unchanged. The adapter applies no limit to it.
            grid.SetLeftMargin((float)margin);
        }

        /// <summary>
        /// Sets a new top margin for the grid.
        /// </summary>
        public void __ne2e31b1d987f9a3de785b7c9(double margin)
        {
            grid.SetTopMargin((float)margin);
        }
	}
}
