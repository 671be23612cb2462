using IxvoTran.Diagramming.Layout;
#if WPF
using System;
using System.Windows;
using System.Xml.Linq;
#else
using IxvoTran.UI;
using System;
using Windows.Foundation;
using System.Xml.Linq;
#endif

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Represents a 2D matrix of ICell objects.
	/// </summary>
	internal class CellMatrix
	{
        /// <summary>
        /// Occurs when the data of the matrix has changed.
        /// </summary>
        public event EventHandler MatrixChanged;

        /// <summary>
        /// Raises the MatrixChanged event.
        /// </summary>
        void OnMatrixChanged(EventArgs e)
        {
            if (MatrixChanged != null)
                MatrixChanged(this, e);
        }

        /// <summary>
        /// Handles a change in a cell.
        /// </summary>
        void OnCellChanged(object sender, EventArgs e)
        {
            OnMatrixChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A 2D matrix holding the cells of the grid.
        /// </summary>
        private ICell[,] cells;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellMatrix"/> class.
        /// </summary>
        public CellMatrix()
        {
            cells = new ICell[0, 0];
        }

        /// <summary>
        /// Serializes the cell matrix into XML.
        /// </summary>
        public void SaveToXml(XElement source, XmlPersistContext context)
        {
            InteropExtensions.dl(source, bo.ggm(21823), Converter.FromInt32(ColumnCount));
            InteropExtensions.dl(source, bo.ggm(21811), Converter.FromInt32(RowCount));

            for (int column = 0; column < this.ColumnCount; column++)
            {
                for (int row = 0; row < this.RowCount; row++)
                {
                    XElement xelem = context.AddChildElement(bo.ggm(21802), source);
                    InteropExtensions.dl(xelem, bo.ggm(21793), Converter.FromInt32(row));
                    InteropExtensions.dl(xelem, bo.ggm(21789), Converter.FromInt32(column));

                    Cell cell = this[column, row] as Cell;
                    cell.fdt(xelem, context);
                }
            }
        }

        /// <summary>
        /// Deserializes the cell matrix from XML.
        /// </summary>
        public void LoadFromXml(XElement source, XmlPersistContext context)
        {
            int columns = Converter.ToInt32(InteropExtensions.dn(source, bo.ggm(21786)));
            int rows = Converter.ToInt32(InteropExtensions.dn(source, bo.ggm(21774)));
            cells = new ICell[columns, rows];

            foreach (XElement cellElem in InteropExtensions.dk(source, bo.ggm(21761)))
            {
                Cell newCell = new Cell();
                newCell.fdu(cellElem, context);

                int row = Converter.ToInt32(InteropExtensions.dn(cellElem, bo.ggm(21756)));
                int column = Converter.ToInt32(InteropExtensions.dn(cellElem, bo.ggm(21752)));
                this[column, row] = newCell;
            }
        }

        /// <summary>
        /// Inserts a specified number of columns into the grid.
        /// </summary>
        public void InsertColumns(int index, int count)
        {
            if (count <= 0) 
                return;

            int columns = this.ColumnCount + count;
            int rows = this.RowCount;
            var newCells = new ICell[columns, rows];

            // Copy existing cells to the new array.
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < index; i++)
                    newCells[i, j] = this.cells[i, j];

                for (int i = index; i < this.ColumnCount; i++)
                    newCells[i + count, j] = this.cells[i, j];
            }

            // Create new cells inside the inserted columns.
            for (int i = index; i < index + count; i++)
            {
                for (int j = 0; j < rows; j++)
                    newCells[i, j] = new Cell();
            }

            cells = newCells;
        }

        /// <summary>
        /// Inserts a specified number of rows into the grid.
        /// </summary>
        public void InsertRows(int index, int count)
        {
            if (count <= 0) 
                return;

            int columns = this.ColumnCount;
            int rows = this.RowCount + count;
            var newCells = new ICell[columns, rows];

            // Copy existing cells to the new array.
            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < index; j++)
                    newCells[i, j] = this.cells[i, j];

                for (int j = index; j < this.RowCount; j++)
                    newCells[i, j + count] = this.cells[i, j];
            }

            // Create new cells inside the inserted rows.
            for (int j = index; j < index + count; j++)
            {
                for (int i = 0; i < columns; i++)
                    newCells[i, j] = new Cell();
            }

            cells = newCells;
        }

        /// <summary>
        /// Removes a specified number of columns from the grid.
        /// </summary>
        public void RemoveColumns(int index, int count)
        {
            if (count <= 0) return;

            if (index + count >= this.ColumnCount)
                count = this.ColumnCount - index;

            int columns = this.ColumnCount - count;
            int rows = this.RowCount;
            var newCells = new ICell[columns, rows];

            // Preserve cells not in range of removed columns.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < index; j++)
                    newCells[j, i] = this.cells[j, i];

                for (int j = index + count; j < this.ColumnCount; j++)
                    newCells[j - count , i] = this.cells[j, i];
            }

            cells = newCells;
        }

        /// <summary>
        /// Removes a specified number of rows from the grid.
        /// </summary>
        public void RemoveRows(int index, int count)
        {
            if (count <= 0) return;

            if (index + count >= this.RowCount)
                count = this.RowCount - index;

            int columns = this.ColumnCount;
            int rows = this.RowCount - count;
            var newCells = new ICell[columns, rows];

            // Preserve cells not in range of removed rows.
            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < index; j++)
                    newCells[i, j] = this.cells[i, j];

                for (int j = index + count; j < this.RowCount; j++)
                    newCells[i, j - count] = this.cells[i, j];
            }

            cells = newCells;
        }
        #region Accessors

        /// <summary>
        /// Gets or sets the cell at the specified column and row.
        /// </summary>
        public ICell this[int column, int row]
        {
            get { return cells[column, row]; }
            set { cells[column, row] = value; }
        }

        /// <summary>
        /// The number of columns in the grid.
        /// </summary>
        public int ColumnCount { get { return this.cells.GetLength(0); } }

        /// <summary>
        /// The number of rows in the grid.
        /// </summary>
        public int RowCount { get { return this.cells.GetLength(1); } }

        #endregion
    }
}
