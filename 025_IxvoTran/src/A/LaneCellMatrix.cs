/*
 * Stores lane grid cells in a two-dimensional array indexed by column first, then row, and raises
 * a single CellChanged event whenever a subscribed cell reports a change. The load, insert and
 * remove methods rebuild the array: they attach OnCellChanged to each cell they create and detach
 * it from each cell they drop. Save and load walk the cells column by column, covering every row
 * within a column before moving on. Both the XML and JSON forms record the column and row counts.
 */
using System;
using System.Collections;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Lanes;
using IxvoTran.Json.Wpf;

namespace A
{
    internal class LaneCellMatrix
    {
        private ICell[,] cells;
        public LaneCellMatrix()
        {
            // Starts as a 0 by 0 array, so both counts are 0 and the save methods write no cells.
            this.cells = new ICell[0, 0];
        }

        public void SaveToXml(System.Xml.XmlElement element, XmlPersistContext context)
        {
            element.SetAttribute("col-count", Converter.FromInt32(this.ColumnCount));
            element.SetAttribute("row-count", Converter.FromInt32(this.RowCount));

            // Each Cell element carries its own row and col attributes, so LoadFromXml places
            // cells by those attributes rather than by the order of the elements.
            for (int col = 0; col < this.ColumnCount; col++)
                for (int row = 0; row < this.RowCount; row++)
                {
                    System.Xml.XmlElement cellElement = context.AddChildElement("Cell", element);

                    cellElement.SetAttribute("row", Converter.FromInt32(row));
                    cellElement.SetAttribute("col", Converter.FromInt32(col));

                    (this[col, row] as LaneCell).SaveToXml(cellElement, context);
                }
        }

        public void LoadFromXml(System.Xml.XmlElement element, XmlPersistContext context)
        {
            int columns = Converter.ToInt32(element.GetAttribute("col-count"));
            int rows = Converter.ToInt32(element.GetAttribute("row-count"));

            // Handlers are detached from the old cells before the array is replaced, so discarded
            // cells can no longer raise CellChanged on this matrix.
            foreach (ICell cell in this.cells)
                ((LaneCell)cell).Changed -= new EventHandler(OnCellChanged);

            this.cells = new ICell[columns, rows];

            foreach (System.Xml.XmlElement cellElement in element.SelectNodes("Cell"))
            {
                LaneCell cell = new LaneCell();
                cell.LoadFromXml(cellElement, context);

                int row = Converter.ToInt32(cellElement.GetAttribute("row"));
                int col = Converter.ToInt32(cellElement.GetAttribute("col"));

                cell.Changed += new EventHandler(OnCellChanged);

                this[col, row] = cell;
            }
        }

        public void SaveToJson(JsonObject obj, JsonPersistContext context)
        {
            obj.Add("rows", (JsonValue)this.RowCount);
            obj.Add("cols", (JsonValue)this.ColumnCount);

            // Cells are flattened in column-major order: with 2 columns and 3 rows the order is
            // (0,0), (0,1), (0,2), (1,0), (1,1), (1,2). LoadFromJson reads them back in that same
            // order.
            System.Collections.ArrayList cells = new ArrayList();
            for (int col = 0; col < this.ColumnCount; col++)
                for (int row = 0; row < this.RowCount; row++)
                {
                    cells.Add(this[col, row]);
                }

            ArrayList cellsArray = new ArrayList();
            foreach (LaneCell cell in cells)
            {
                JsonObject cellObj = new JsonObject();
                cell.SaveToJson(cellObj, context);
                int i = cellsArray.Add(cellObj);
            }
            obj.Add("cells", new JsonValue(cellsArray));
        }

        public void LoadFromJson(JsonObject obj, JsonPersistContext context)
        {
            int cols = (int)obj["cols"];
            int rows = (int)obj["rows"];

            foreach (ICell cell in this.cells)
                ((LaneCell)cell).Changed -= new EventHandler(OnCellChanged);

            this.cells = new ICell[cols, rows];

            ArrayList cells = obj["cells"].ToArrayList();

            // index walks the flat cells array in the order SaveToJson wrote it, so the array must
            // hold at least cols times rows objects.
            int index = 0;
            for (int col = 0; col < cols; col++)
                for (int row = 0; row < rows; row++)
                {
                    LaneCell cell = new LaneCell();
                    cell.LoadFromJson(cells[index] as JsonObject, context);
                    cell.Changed += new EventHandler(OnCellChanged);

                    this[col, row] = cell;

                    index++;
                }
        }

        public void InsertColumns(int index, int count)
        {
            // A count of zero or less changes nothing.
            if (count <= 0)
                return;

            int rows = this.RowCount;

            // Columns before index keep their place, and columns from index onward shift right by
            // count; index is expected to lie between 0 and ColumnCount. For example, with 3
            // columns, InsertColumns(1, 2) moves old column 1 to column 3 and old column 2 to
            // column 4, then fills columns 1 and 2 with new cells.
            ICell[,] newLayout = new ICell[this.ColumnCount + count, rows];

            for (int row = 0; row < this.RowCount; row++)
            {
                for (int i = 0; i < index; i++)
                    newLayout[i, row] = this.cells[i, row];

                for (int i = index; i < this.ColumnCount; i++)
                    newLayout[i + count, row] = this.cells[i, row];
            }

            // The new cells are subscribed here, because the indexer setter attaches no handler.
            for (int col = index; col < index + count; col++)
                for (int row = 0; row < this.RowCount; row++)
                {
                    LaneCell cell = new LaneCell();
                    cell.Changed += new EventHandler(OnCellChanged);
                    newLayout[col, row] = cell;
                }

            this.cells = newLayout;
        }

        public void InsertRows(int index, int count)
        {
            if (count <= 0)
                return;

            int cols = this.ColumnCount;
            // Uses the same scheme as InsertColumns along the row dimension: rows from index
            // onward move down by count.
            int rows = this.RowCount + count;

            ICell[,] newLayout = new ICell[cols, rows];

            for (int col = 0; col < this.ColumnCount; col++)
            {
                for (int i = 0; i < index; i++)
                    newLayout[col, i] = this.cells[col, i];

                for (int i = index; i < this.RowCount; i++)
                    newLayout[col, i + count] = this.cells[col, i];
            }

            for (int row = index; row < index + count; row++)
                for (int col = 0; col < this.ColumnCount; col++)
                {
                    LaneCell cell = new LaneCell();
                    cell.Changed += new EventHandler(OnCellChanged);
                    newLayout[col, row] = cell;
                }

            this.cells = newLayout;
        }

        public void RemoveColumns(int index, int count)
        {
            if (count <= 0)
                return;

            // count is clipped to the columns that actually exist from index onward. For example,
            // with 5 columns, RemoveColumns(3, 4) removes 2 columns and leaves 3.
            if (index + count >= this.ColumnCount)
                count = this.ColumnCount - index;

            int rows = this.RowCount;
            ICell[,] newLayout = new ICell[this.ColumnCount - count, rows];

            for (int row = 0; row < this.RowCount; row++)
            {
                for (int i = 0; i < index; i++)
                    newLayout[i, row] = this.cells[i, row];

                for (int i = index + count; i < this.ColumnCount; i++)
                    newLayout[i - count, row] = this.cells[i, row];

                // Removed cells are detached so that their later changes no longer raise
                // CellChanged.
                for (int i = index; i < index + count; i++)
                    ((LaneCell)this.cells[i, row]).Changed -= new EventHandler(OnCellChanged);
            }

            this.cells = newLayout;
        }

        public void RemoveRows(int index, int count)
        {
            if (count <= 0)
                return;

            // Rows are clipped and shifted the same way RemoveColumns handles columns.
            if (index + count >= this.RowCount)
                count = this.RowCount - index;

            int cols = this.ColumnCount;
            int rows = this.RowCount - count;

            ICell[,] newLayout = new ICell[cols, rows];

            for (int col = 0; col < this.ColumnCount; col++)
            {
                for (int i = 0; i < index; i++)
                    newLayout[col, i] = this.cells[col, i];

                for (int i = index + count; i < this.RowCount; i++)
                    newLayout[col, i - count] = this.cells[col, i];

                for (int i = index; i < index + count; i++)
                    ((LaneCell)this.cells[col, i]).Changed -= new EventHandler(OnCellChanged);
            }

            this.cells = newLayout;
        }

        private void RaiseCellChanged(EventArgs e)
        {
            if (CellChanged != null)
                CellChanged(this, e);
        }

        private void OnCellChanged(object sender, EventArgs e)
        {
            // Every cell change is re-raised with this matrix as the sender and EventArgs.Empty,
            // not with the cell as the sender.
            RaiseCellChanged(System.EventArgs.Empty);
        }

        public ICell this[int column, int row]
        {
            get
            {
                return cells[column, row];
            }
            // The setter stores the cell as given and attaches no handler.
            set
            {
                cells[column, row] = value;
            }
        }

        public int ColumnCount
        {
            get
            {
                // Dimension 0 holds columns and dimension 1 holds rows, matching the indexer's
                // column-then-row order.
                return cells.GetLength(0);
            }
        }

        public int RowCount
        {
            get
            {
                return cells.GetLength(1);
            }
        }

        public event EventHandler CellChanged;
    }
}
