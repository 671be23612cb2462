/*
 * Presents a rectangle of grid cells, with both ends of each bound inclusive, as a single ICell.
 * Reading Style returns a new LaneCellRangeStyle over the same block. Assigning Style sets that
 * one Style object on every cell in the block. Once the grid raises Invalidated, both Style
 * accessors throw InvalidOperationException.
 */
using System;
using IxvoTran.Diagramming.Wpf.Lanes;

namespace A
{
    internal sealed class LaneCellRange : ICell
    {
        private Grid grid;
        private int columnStart;
        private int columnEnd;
        private int rowStart;
        private int rowEnd;
        private bool valid;
        public LaneCellRange(Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
        {
            this.grid = grid;
            this.grid.Invalidated += new EventHandler(OnGridInvalidated);
            this.columnStart = columnStart;
            this.columnEnd = columnEnd;
            this.rowStart = rowStart;
            this.rowEnd = rowEnd;
            this.valid = true;
        }

        private void OnGridInvalidated(object sender, EventArgs e)
        {
            this.valid = false;
            // The handler removes itself, so a range reacts to only the first invalidation and the
            // grid no longer references it afterwards.
            this.grid.Invalidated -= new EventHandler(OnGridInvalidated);
        }

        public Style Style
        {
            get
            {
                if (!this.valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // Each read creates a new style object, and that object registers its own handler
                // with the grid.
                return new LaneCellRangeStyle(this.grid, this.columnStart, this.columnEnd, this.rowStart, this.rowEnd);
            }
            set
            {
                if (!this.valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // The bounds are inclusive: columns 1 to 2 and rows 0 to 1 cover four cells, and
                // all four receive the same Style object.
                for (int col = this.columnStart; col <= this.columnEnd; col++)
                    for (int row = this.rowStart; row <= this.rowEnd; row++)
                        this.grid[col, row].Style = value;
            }
        }

        public int ColumnStart
        {
            get
            {
                return this.columnStart;
            }
        }

        public int ColumnEnd
        {
            get
            {
                return this.columnEnd;
            }
        }

        public int RowStart
        {
            get
            {
                return this.rowStart;
            }
        }

        public int RowEnd
        {
            get
            {
                return this.rowEnd;
            }
        }
    }
}
