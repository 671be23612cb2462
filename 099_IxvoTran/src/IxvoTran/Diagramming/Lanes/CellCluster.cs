using System;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming.Lanes
{
    /// <summary>
    /// Represents a two-dimensional range of cells in a Grid.
    /// </summary>
    internal sealed class CellCluster : ICell
    {
        /// <summary>
        /// Range bounds are inclusive and fixed at creation; nothing here checks that first is not
        /// above last.
        /// </summary>
        private Grid gridControl;
        private int row1;
        private int row2;
        private int column1;
        private int column2;
        private bool valid;

        public CellCluster(Grid gridControl, int row1, int row2, int column1, int column2)
        {
            this.gridControl = gridControl;
            // Subscribes until the grid's next layout change, which makes the cluster stale.
            this.gridControl.LayoutChanged += GridChanged;

            this.row1 = row1;
            this.row2 = row2;
            this.column1 = column1;
            this.column2 = column2;
            this.valid = true;
        }

        private void GridChanged(object sender, EventArgs e)
        {
            valid = false;
            gridControl.LayoutChanged -= GridChanged;
        }

        /// <summary>
        /// Gets an object describing the appearance of the cluster.
        /// </summary>
        /// <value>An object that specifies the cells' background, borders,
        /// and text appearance.</value>
        /// <remarks>
        /// Changing this property will update the styles of all cells in the
        /// cluster. The returned object applies changes to all cells in the
        /// cluster and reports the values of the first cell.
        /// </remarks>
        /// <exception cref="System.InvalidOperationException">Thrown when the
        /// layout of the grid has changed since the cluster was created.</exception>
        public Style Style
        {
            get
            {
                // After any layout change the cluster is dead and both reading and writing throw.
                if (!valid)
                    throw new InvalidOperationException("The cell cluster is" +
                        " no longer valid. You cannot query for its properties.");

                // A new view object on each read; it holds the range, not a copy of the values,
                // and also dies on the next layout change.
                return new CellClusterStyle(gridControl, this.row1, this.row2, this.column1, this.column2);
            }
            set
            {
                if (!valid)
                    throw new InvalidOperationException("The cell cluster is" +
                        " no longer valid. You cannot modify its properties.");

                // Assigns one style instance to every cell in the range, so later edits to that
                // style show in all of them.
                for (int row = this.row1; row <= this.row2; row++)
                    for (int column = this.column1; column <= this.column2; column++)
                        gridControl[row, column].Style = value;
            }
        }

        /// <summary>
        /// Gets the first row of the cluster.
        /// </summary>
        /// <value>The index of the first row in the cluster represented by this object.</value>
        /// <remarks>The value of this property is a valid index in the grid.</remarks>
        public int FirstRow { get { return row1; } }

        /// <summary>
        /// Gets the last row of the cluster.
        /// </summary>
        /// <value>The index of the last row in the cluster represented by this object.</value>
        /// <remarks>The value of this property is a valid index in the grid.</remarks>
        public int LastRow { get { return row2; } }

        /// <summary>
        /// Gets the first column of the cluster.
        /// </summary>
        /// <value>The index of the first column in the cluster represented
        /// by this object.</value>
        /// <remarks>The value of this property is a valid index in the grid.</remarks>
        public int FirstColumn { get { return column1; } }

        /// <summary>
        /// Gets the last column of the cluster.
        /// </summary>
        /// <value>The index of the last column in the cluster represented by
        /// this object.</value>
        /// <remarks>The value of this property is a valid index in the grid.</remarks>
        public int LastColumn { get { return column2; } }
    }
}
