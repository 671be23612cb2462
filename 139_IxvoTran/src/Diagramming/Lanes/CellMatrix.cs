/*
 * Stores lane cells in a two-dimensional array indexed [column, row], so ColumnCount and RowCount
 * read the array's first and second dimensions. Each insert or remove builds a new array of the
 * new size, copies the surviving cells to shifted positions and swaps it in. An ICell reference
 * therefore keeps its object but may move to another index. SaveToXml writes the size and then one
 * Cell element per slot with its Column and Row; LoadFromXml resizes to the saved size and places
 * each cell by those attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Lanes
{
    internal class CellMatrix
    {		
        public CellMatrix()
        {
            // Starts empty at 0 by 0, so both counts are zero until rows or columns are inserted
            // or a load runs.
            this.data = new ICell[0, 0];
        }

        public void SaveToXml(XElement element, XmlPersistContext context)
        {
            element.SetAttribute("ColumnCount", Converter.FromInt32(this.ColumnCount));
            element.SetAttribute("RowCount", Converter.FromInt32(this.RowCount));
            
            for (int c = 0; c < this.ColumnCount; ++c)
            {
                for (int r = 0; r < this.RowCount; ++r)
                {
                    XElement cell = context.AddChildElement("Cell", element);
                    cell.SetAttribute("Row", Converter.FromInt32(r));
                    cell.SetAttribute("Column", Converter.FromInt32(c));
                    (this[c, r] as Cell).SaveToXml(cell, context);
                }
            }
        }

        public void LoadFromXml(XElement element, XmlPersistContext context)
        {
            int columnCount = Converter.ToInt32(element.GetAttribute("ColumnCount"));
            int rowCount = Converter.ToInt32(element.GetAttribute("RowCount"));
            // Slots with no matching Cell element stay null, and a repeated Row and Column pair
            // keeps the last cell read.
            this.data = new ICell[columnCount, rowCount];
            
            IEnumerable<XElement> cellNodes = element.SelectNodes("Cell");
            foreach (XElement cellNode in cellNodes)
            {
                Cell cell = new Cell();
                cell.LoadFromXml(cellNode, context);

                int row = Converter.ToInt32(cellNode.GetAttribute("Row"));
                int col = Converter.ToInt32(cellNode.GetAttribute("Column"));

                // Placement uses the attributes rather than document order, so the column-major
                // order that SaveToXml writes is not needed on load.
                this[col, row] = cell;
            }
        }

        public void InsertColumns(int index, int count)
        {
            if (count <= 0) return;

            int rows = this.RowCount;
            int cols = this.ColumnCount + count;
            // Example: with 3 columns, index 1 and count 2, the result has 5 columns. Old column 0
            // stays, old columns 1 and 2 move to 3 and 4, and new Cells fill columns 1 and 2.
            ICell[,] tmp = new ICell[cols, rows];

            for (int r = 0; r < this.RowCount; ++r)
            {
                for (int c = 0; c < index; ++c) tmp[c, r] = this.data[c, r];
                for (int c = index; c < this.ColumnCount; ++c) tmp[c + count, r] = this.data[c, r];
            }

            for (int c = index; c < index + count; ++c)
            {
                // With zero rows no Cells are made, yet ColumnCount still grows, because the new
                // array's first dimension is cols.
                for (int r = 0; r < this.RowCount; ++r) tmp[c, r] = new Cell();
            }

            this.data = tmp;
        }

        public void InsertRows(int index, int count)
        {
            if (count <= 0) return;

            int cols = this.ColumnCount;
            int rows = this.RowCount + count;
            ICell[,] tmp = new ICell[cols, rows];

            for (int c = 0; c < this.ColumnCount; ++c)
            {
                for (int r = 0; r < index; ++r) tmp[c, r] = this.data[c, r];
                for (int r = index; r < this.RowCount; ++r) tmp[c, r + count] = this.data[c, r];
            }

            for (int r = index; r < index + count; ++r)
            {
                for (int c = 0; c < this.ColumnCount; ++c) tmp[c, r] = new Cell();
            }

            this.data = tmp;
        }

        public void RemoveColumns(int index, int count)
        {
            if (count <= 0) return;

            // Clamps the range to the end: with 5 columns, index 3 and count 4, count becomes 2,
            // leaving 3 columns.
            if (index + count >= this.ColumnCount) count = this.ColumnCount - index;

            int rows = this.RowCount;
            int cols = this.ColumnCount - count;
            ICell[,] tmp = new ICell[cols, rows];

            for (int r = 0; r < this.RowCount; ++r)
            {
                for (int c = 0; c < index; ++c) tmp[c, r] = this.data[c, r];
                // Columns after the removed range shift left by count, and the removed cells are
                // simply dropped from the new array.
                for (int c = index + count; c < this.ColumnCount; ++c) tmp[c - count, r] = this.data[c, r];
            }

            this.data = tmp;
        }

        public void RemoveRows(int index, int count)
        {
            if (count <= 0) return;

            // Applies the same clamp as RemoveColumns, here to rows.
            if (index + count >= this.RowCount) count = this.RowCount - index;

            int rows = this.RowCount - count;
            int cols = this.ColumnCount;
            ICell[,] tmp = new ICell[cols, rows];

            for (int c = 0; c < this.ColumnCount; ++c)
            {
                for (int r = 0; r < index; ++r) tmp[c, r] = this.data[c, r];
                for (int r = index + count; r < this.RowCount; ++r) tmp[c, r - count] = this.data[c, r];
            }
            
            this.data = tmp;
        }


        private void OnCellChanged(EventArgs e)
		{
            EventHandler handlers = this.CellChanged;
			if (handlers != null) handlers(this, e);
		}

        private void OnCellChanged(object sender, EventArgs e)
        {
            OnCellChanged(EventArgs.Empty);
        }

        
        public ICell this[int column, int row] 
        {
	        get { return this.data[column, row]; }
	        set { this.data[column, row] = value; }
        }

        public int ColumnCount
        {
            get { return this.data.GetLength(0); }
        }

        public int RowCount
        {
            get { return this.data.GetLength(1); }
        }


	    public event EventHandler CellChanged;
        

        private ICell[,] data;
    }
}
