/*
 * Gives a rectangular block of grid cells, bounded by inclusive column and row indexes, a single
 * Style view. It subscribes to the grid's Invalidated event on construction and, on the first
 * notification, marks itself invalid and unsubscribes. From then on every Style read or write
 * throws, because the stored bounds may no longer match the grid. Writing Style assigns the same
 * object to each covered cell.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace IxvoTran.Diagramming.Lanes
{
    internal sealed class CellCluster :
        ICell
    {
        public CellCluster(Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
        {
            this.grid = grid;
            this.grid.Invalidated += OnGridInvalidated;
            
            this.columnStart = columnStart;
            this.columnEnd = columnEnd;
            this.rowStart = rowStart;
            this.rowEnd = rowEnd;

            this.valid = true;
        }
        
        /// <summary>
        /// This is a one-way switch: nothing sets valid back to true, so a new cluster is needed
        /// after the grid's structure changes.
        /// </summary>
        private void OnGridInvalidated(object sender, EventArgs e)
        {
            this.valid = false;
            this.grid.Invalidated -= OnGridInvalidated;
        }


        public Style Style
        {
            get
            {
                if (!this.valid)
                {
                    throw new InvalidOperationException(
                        "Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");
                }

                // The CellClusterStyle bound to this range is created on first read and reused
                // afterwards.
                if (this.style == null)
                    this.style = new CellClusterStyle(this.grid, this.columnStart, this.columnEnd, this.rowStart, this.rowEnd);
                return this.style;
            }
            set
            {
                if (!this.valid)
                {
                    throw new InvalidOperationException(
                        "Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");
                }

                // Both bounds are inclusive, so columns 1 to 2 with rows 0 to 1 touch four cells:
                // (1,0), (1,1), (2,0) and (2,1).
                for (int c = this.columnStart; c <= this.columnEnd; ++c)
                    for (int r = this.rowStart; r <= this.rowEnd; ++r)
                        this.grid[c, r].Style = value;
            }
        }

        public int ColumnStart
        {
            get { return this.columnStart; }
        }

        public int ColumnEnd
        {
            get { return this.columnEnd; }
        }

        public int RowStart
        {
            get { return this.rowStart; }
        }

        public int RowEnd
        {
            get { return this.rowEnd; }
        }


        private Grid grid;
        private int columnStart;
        private int columnEnd;
        private int rowStart;
        private int rowEnd;
        /// <summary>
        /// Starts true in the constructor and goes false only in OnGridInvalidated.
        /// </summary>
        private bool valid;
        private CellClusterStyle style;
    }
}
