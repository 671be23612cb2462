/*
 * Presents the styles of a rectangle of grid cells as a single Style object. Each getter reads its
 * value from the top-left cell of the block, at columnStart and rowStart. Each setter writes its
 * value into the Style of every cell in the block, including both ends of each bound. Once the
 * grid raises Invalidated, the object marks itself invalid and stops listening, and every property
 * access after that throws InvalidOperationException.
 */
using System;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf.Lanes;

namespace A
{
    internal class LaneCellRangeStyle : Style
    {
        private Grid grid;
        private int columnStart;
        private int columnEnd;
        private int rowStart;
        private int rowEnd;
        private bool valid;
        /// <summary>
        /// Subscribes to the grid's Invalidated event, so the grid holds a reference to this object
        /// until the grid is next invalidated.
        /// </summary>
        public LaneCellRangeStyle(Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
        {
            this.grid = grid;
            this.grid.Invalidated += new EventHandler(OnGridInvalidated);
            this.columnStart = columnStart;
            this.columnEnd = columnEnd;
            this.rowStart = rowStart;
            this.rowEnd = rowEnd;
            valid = true;
        }

        private void OnGridInvalidated(object sender, EventArgs e)
        {
            // This runs at most once, because the handler removes itself; later invalidations
            // never reach this object.
            valid = false;
            grid.Invalidated -= new EventHandler(OnGridInvalidated);
        }

        public override Brush BackgroundBrush
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // Only the top-left cell is read; if other cells in the block hold a different
                // brush, that difference is not reported.
                return grid[columnStart, rowStart].Style.BackgroundBrush;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // Every cell from columnStart to columnEnd and from rowStart to rowEnd, inclusive,
                // gets the brush; for example, columns 0 to 2 with rows 1 to 2 update six cells.
                // The brush is set on each cell's existing Style, which is not replaced.
                for (int col = columnStart; col <= columnEnd; col++)
                    for (int row = rowStart; row <= rowEnd; row++)
                        grid[col, row].Style.BackgroundBrush = value;
            }
        }

        public override Pen LeftBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // As with the background, the left pen of the top-left cell stands for the whole
                // block.
                return grid[columnStart, rowStart].Style.LeftBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // Every cell in the block gets this left pen, including inner cells whose left
                // edge lies inside the block, not only the cells on its left side.
                for (int col = columnStart; col <= columnEnd; col++)
                    for (int row = rowStart; row <= rowEnd; row++)
                        grid[col, row].Style.LeftBorderPen = value;
            }
        }

        public override Pen TopBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                return grid[columnStart, rowStart].Style.TopBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // Uses the same inclusive loop, so inner cells receive the top pen as well.
                for (int col = columnStart; col <= columnEnd; col++)
                    for (int row = rowStart; row <= rowEnd; row++)
                        grid[col, row].Style.TopBorderPen = value;
            }
        }

        public override Pen RightBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                return grid[columnStart, rowStart].Style.RightBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // As with the other pens, this goes to every cell in the block, not just those on
                // its right edge.
                for (int col = columnStart; col <= columnEnd; col++)
                    for (int row = rowStart; row <= rowEnd; row++)
                        grid[col, row].Style.RightBorderPen = value;
            }
        }

        public override Pen BottomBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                return grid[columnStart, rowStart].Style.BottomBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("This style object is no longer valid.");

                // The bottom pen likewise goes to every cell in the block.
                for (int col = columnStart; col <= columnEnd; col++)
                    for (int row = rowStart; row <= rowEnd; row++)
                        grid[col, row].Style.BottomBorderPen = value;
            }
        }
    }
}
