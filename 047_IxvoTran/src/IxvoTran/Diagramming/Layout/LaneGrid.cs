using System;
using IxvoTran.Diagramming.Lanes;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    /// Represents a default implementation of the ISwimlaneGrid interface.
    /// Works by modifying a lane grid associated with the current diagram.
    /// </summary>
    public class LaneGrid : ISwimlaneGrid
    {
        /// <summary>
        /// May be null; every member then does nothing on set and returns 0 on get.
        /// </summary>
        Grid grid;

        /// <summary>
        /// Initializes a new instance of the LaneGrid class.
        /// </summary>
        /// <param name="grid">Grid object representing the lanes of the diagram.</param>
        public LaneGrid(Grid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// Applies the specified number of rows to the grid.
        /// </summary>
        /// <param name="value">Number of rows to set.</param>
        public void SetRowCount(int value)
        {
            if (grid != null)
                grid.RowCount = value;
        }

        /// <summary>
        /// Applies the specified number of columns to the grid.
        /// </summary>
        /// <param name="value">Number of columns to set.</param>
        public void SetColumnCount(int value)
        {
            if (grid != null)
                grid.ColumnCount = value;
        }

        /// <summary>
        /// Gets the number of rows in the grid.
        /// </summary>
        /// <returns>The number of rows in the grid.</returns>
        public int GetRowCount()
        {
            if (grid != null)
                return grid.RowCount;
            return 0;
        }

        /// <summary>
        /// Gets the number of columns in the grid.
        /// </summary>
        /// <returns>The number of columns in the grid.</returns>
        public int GetColumnCount()
        {
            if (grid != null)
                return grid.ColumnCount;
            return 0;
        }

        /// <summary>
        /// Specifies the height of the row in the grid with the specified index.
        /// </summary>
        /// <param name="index">The index of the row whose height is set.</param>
        public void SetRowHeight(int index, double value)
        {
            // The index is not range-checked here; an index outside the row headers fails in the
            // grid's collection.
            if (grid != null)
                grid.RowHeaders[index].Height = (float)value;
        }

        /// <summary>
        /// Specifies the width of the column in the grid with the specified index.
        /// </summary>
        /// <param name="index">The index of the column whose width is set.</param>
        public void SetColumnWidth(int index, double value)
        {
            if (grid != null)
                grid.ColumnHeaders[index].Width = (float)value;
        }

        /// <summary>
        /// Gets the height of the row in the grid with the specified index.
        /// </summary>
        /// <param name="index">Index of the row whose height is queried.</param>
        /// <returns>The height of the specified row.</returns>
        public double GetRowHeight(int index)
        {
            if (grid != null)
                return grid.RowHeaders[index].Height;
            return 0;
        }

        /// <summary>
        /// Returns the width of the column with the specified index.
        /// </summary>
        /// <param name="index">The index of the column whose width is queried.</param>
        /// <returns>The width of the specified column.</returns>
        public double GetColumnWidth(int index)
        {
            if (grid != null)
                return grid.ColumnHeaders[index].Width;
            return 0;
        }

        /// <summary>
        /// Specifies the position of the left edge of the grid.
        /// </summary>
        /// <param name="value">The coordinates of the grid's left edge.</param>
        public void SetLeftMargin(double value)
        {
            // The value is the grid's left edge; the row header width is subtracted because
            // LeftMargin is measured without the headers. For example, 100 with an 30-wide header
            // gives a margin of 70.
            if (grid != null)
                grid.LeftMargin = (float)(value - grid.RowHeadersWidth);
        }

        /// <summary>
        /// Specifies the position of the top edge of the grid.
        /// </summary>
        /// <param name="value">The coordinates of the grid's top edge.</param>
        public void SetTopMargin(double value)
        {
            // Same as SetLeftMargin, using the column header height.
            if (grid != null)
                grid.TopMargin = (float)(value - grid.ColumnHeadersHeight);
        }
    }
}
