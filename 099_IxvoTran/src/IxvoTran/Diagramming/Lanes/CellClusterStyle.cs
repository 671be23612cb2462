/*
 * Presents a rectangular block of grid cells as a single Style. Reading a border or the background
 * returns the top-left cell's value, and writing one copies the value into every cell of the
 * block. Instances get the grid and inclusive row and column bounds, and subscribe to the grid's
 * LayoutChanged event. The first layout change marks the object stale and detaches it. After that,
 * every overridden getter and setter throws InvalidOperationException instead of touching the
 * grid.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming.Lanes
{
    internal class CellClusterStyle : Style
    {
        Grid gridControl;
        /// <summary>
        /// These bounds are inclusive. The constructor takes them in row1, row2, column1, column2
        /// order, not in the order declared here.
        /// </summary>
        int m_row1, m_column1, m_row2, m_column2;
        bool valid;

        public CellClusterStyle(Grid gridControl, int row1, int row2, int column1, int column2)
        {
            this.gridControl = gridControl;
            // The grid's event keeps a reference to this object until the first layout change,
            // when GridChanged removes it.
            this.gridControl.LayoutChanged += GridChanged;

            m_row1 = row1;
            m_row2 = row2;
            m_column1 = column1;
            m_column2 = column2;
            this.valid = true;
        }

        /// <summary>
        /// Runs at most once per instance because it unsubscribes itself. Nothing sets the flag
        /// back to true, so staleness is permanent.
        /// </summary>
        private void GridChanged(object sender, EventArgs e)
        {
            valid = false;
            gridControl.LayoutChanged -= GridChanged;
        }

        public override Brush BackgroundBrush
        {
            get
            {
                // Checked on every access, so a style fetched before a layout change cannot read
                // the grid after that change.
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot query for its properties.");

                // NOTE: This is valid because when you set a value in a cell cluster,
                // it will be applied in all cells of the cluster.
                return gridControl[m_row1, m_column1].Style.BackgroundBrush;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot modify its properties.");

                // Bounds are inclusive. For rows 1..2 and columns 0..1 the loops write four cells:
                // (1,0), (1,1), (2,0) and (2,1). If a first index exceeds its last, nothing is
                // written, although the getter still reads the first cell.
                for (int row = m_row1; row <= m_row2; row++)
                    for (int column = m_column1; column <= m_column2; column++)
                        gridControl[row, column].Style.BackgroundBrush = value;
            }
        }

        public override Pen LeftBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot query for its properties.");

                // Like the other pen getters, this reports only the top-left cell, so cells
                // changed one by one after a cluster write may differ from it.
                return gridControl[m_row1, m_column1].Style.LeftBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot modify its properties.");

                // Each pen setter assigns the same value object to every cell's style, row by row.
                for (int row = m_row1; row <= m_row2; row++)
                    for (int column = m_column1; column <= m_column2; column++)
                        gridControl[row, column].Style.LeftBorderPen = value;
            }
        }

        public override Pen TopBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot query for its properties.");

                return gridControl[m_row1, m_column1].Style.TopBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot modify its properties.");

                for (int row = m_row1; row <= m_row2; row++)
                    for (int column = m_column1; column <= m_column2; column++)
                        gridControl[row, column].Style.TopBorderPen = value;
            }
        }

        public override Pen RightBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot query for its properties.");

                return gridControl[m_row1, m_column1].Style.RightBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot modify its properties.");

                for (int row = m_row1; row <= m_row2; row++)
                    for (int column = m_column1; column <= m_column2; column++)
                        gridControl[row, column].Style.RightBorderPen = value;
            }
        }

        public override Pen BottomBorderPen
        {
            get
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot query for its properties.");

                return gridControl[m_row1, m_column1].Style.BottomBorderPen;
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("The style object is" +
                        " no longer valid. You cannot modify its properties.");

                for (int row = m_row1; row <= m_row2; row++)
                    for (int column = m_column1; column <= m_column2; column++)
                        gridControl[row, column].Style.BottomBorderPen = value;
            }
        }
    }
}
