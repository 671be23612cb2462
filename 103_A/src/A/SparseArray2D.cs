using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    /// <summary>
    /// Sparse 2D array.
    /// </summary>
    internal class SparseArray2D<T> : PXZ<T>, IEnumerable<T> where T : class
    {
        // Cells are grouped by row, in order to
        // accelerate enumeration of cells in a row.
        private Dictionary<int, Dictionary<int, T>> cells;
        /// <summary>
        /// Dimensions are one past the largest occupied index. Clearing a cell never lowers them;
        /// only UpdateDimensions or Clear does.
        /// </summary>
        private int columnCount, rowCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="SparseArray2D{T}"/> class.
        /// </summary>
        public SparseArray2D()
            : base()
        {
            this.cells = new Dictionary<int, Dictionary<int, T>>();
        }

        /// <summary>
        /// Removes all cells from the sparse array.
        /// </summary>
        public void Clear()
        {
            this.cells.Clear();
            this.columnCount = 0;
            this.rowCount = 0;
        }

        /// <summary>
        /// Recomputes the dimensions.
        /// </summary>
        public void UpdateDimensions()
        {
            this.columnCount = 0;
            this.rowCount = 0;
            // The outer key is the row and the inner key is the column, so x feeds rowCount and y
            // feeds columnCount. An empty array gives 0 and 0.
            foreach (int x in this.cells.Keys)
            {
                Dictionary<int, T> rowData = this.cells[x];
                foreach (int y in rowData.Keys)
                {
                    this.columnCount = Math.Max(this.columnCount, y + 1);
                    this.rowCount = Math.Max(this.rowCount, x + 1);
                }
            }
        }

        /// <summary>
        /// Enumerates the cells in the specified rectangle, bounds included.
        /// </summary>
        public IEnumerable<T> GetCellsInRange(int column, int row, int lastColumn, int lastRow)
        {
            // Rows outside the range are skipped one by one rather than looked up, so the cost
            // grows with the number of occupied rows. The order follows dictionary enumeration,
            // not index order.
            foreach (int y in this.cells.Keys)
            {
                if (y < row || y > lastRow)
                {
                    continue;
                }

                Dictionary<int, T> rowData = this.cells[y];
                foreach (int x in rowData.Keys)
                {
                    if (x < column || x > lastColumn)
                    {
                        continue;
                    }

                    yield return rowData[x];
                }
            }
        }

        /// <summary>
        /// Enumerates cells in the specified row.
        /// </summary>
        public IEnumerable<T> GetRowCells(int rowIndex)
        {
            Dictionary<int, T> rowData;
            // Returns null instead of an empty sequence when the row has no cells, so callers must
            // check for null.
            if (this.cells.TryGetValue(rowIndex, out rowData))
            {
                return rowData.Values;
            }
            return null;
        }

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.cells.Values.SelectMany(row => row.Values).GetEnumerator();
        }

        #endregion


        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets or sets a cell at the specified column and row.
        /// </summary>
        public T this[int column, int row]
        {
            get
            {
                Dictionary<int, T> rowData;
                if (!this.cells.TryGetValue(row, out rowData))
                {
                    return null;
                }

                T value;
                if (!rowData.TryGetValue(column, out value))
                {
                    return null;
                }
                return value;
            }
            set
            {
                // Assigning null removes the cell. A row left empty is dropped as well, so no
                // empty inner dictionaries remain, and row enumeration and GetRowCells see only
                // occupied rows.
                if (value == null)
                {
                    Dictionary<int, T> rowData;
                    if (this.cells.TryGetValue(row, out rowData))
                    {
                        bool removed = rowData.Remove(column);
                        if (rowData.Count == 0)
                        {
                            removed = this.cells.Remove(row);
                        }
                    }
                }
                else
                {
                    Dictionary<int, T> rowData;
                    if (!this.cells.TryGetValue(row, out rowData))
                    {
                        rowData = new Dictionary<int, T>();
                        this.cells[row] = rowData;
                    }
                    rowData[column] = value;
                    // Setting a cell at column 4, row 9 raises the dimensions to at least 5
                    // columns and 10 rows.
                    this.columnCount = Math.Max(this.columnCount, column + 1);
                    this.rowCount = Math.Max(this.rowCount, row + 1);
                }
            }
        }

        /// <summary>
        /// Number of columns.
        /// </summary>
        public int Columns
        {
            get { return this.columnCount; }
        }

        /// <summary>
        /// Number of rows.
        /// </summary>
        public int Rows
        {
            get { return this.rowCount; }
        }
    }
}
