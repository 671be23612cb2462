/*
 * Keeps a two-dimensional array of cells indexed [column, row], saves and loads it as XML or JSON,
 * and resizes it by inserting or removing whole columns or rows. The grid subscribes to the
 * Changed event of each cell it creates or loads, and unsubscribes from each cell it discards. Any
 * such cell change is then re-raised as the grid's CellChanged event. Each resize builds a new
 * array and swaps it in only at the end, so ColumnCount and RowCount report the old size
 * throughout the copy.
 */
using System;
using System.Collections;
using System.Xml;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Lanes;
using IxvoTran.Json.Wpf;

internal class CellGrid
{
	/// <summary>
	/// Backing delegate for CellChanged; it stays null while no handler is attached.
	/// </summary>
	private EventHandler _onCellChanged;

	/// <summary>
	/// Starts as an empty 0 by 0 array, so both counts are zero and the unsubscribe loops in the
	/// Read methods do nothing on a first load.
	/// </summary>
	private ICell[,] _cells = new ICell[0, 0];

	/// <summary>
	/// Setting a cell through the indexer does not subscribe to its Changed event; only the load
	/// and insert methods below do that.
	/// </summary>
	public ICell this[int column, int row]
	{
		get
		{
			return _cells[column, row];
		}
		set
		{
			_cells[column, row] = value;
		}
	}

	public int ColumnCount => _cells.GetLength(0);

	public int RowCount => _cells.GetLength(1);

	public event EventHandler CellChanged
	{
		// Synchronized locks on this instance, so concurrent add and remove calls cannot lose a
		// handler while the delegates are combined.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		add
		{
			_onCellChanged = (EventHandler)System.Delegate.Combine(_onCellChanged, value);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		remove
		{
			_onCellChanged = (EventHandler)System.Delegate.Remove(_onCellChanged, value);
		}
	}

	public void WriteXml(XmlElement xmlCellSet, XmlPersistContext context)
	{
		// The dimensions are written first so ReadXml can size the array before it places any
		// cell.
		xmlCellSet.SetAttribute("cols", Converter.FromInt32(ColumnCount));
		xmlCellSet.SetAttribute("rows", Converter.FromInt32(RowCount));
		for (int col = 0; col < ColumnCount; col++)
		{
			for (int row = 0; row < RowCount; row++)
			{
				// Each cell records its own row and col, so ReadXml places cells by these
				// attributes and not by element order.
				XmlElement xmlCell = context.AddChildElement("cell", xmlCellSet);
				xmlCell.SetAttribute("row", Converter.FromInt32(row));
				xmlCell.SetAttribute("col", Converter.FromInt32(col));
				(this[col, row] as GridCell).WriteXml(xmlCell, context);
			}
		}
	}

	public void ReadXml(XmlElement xmlCellSet, XmlPersistContext context)
	{
		int cols = Converter.ToInt32(xmlCellSet.GetAttribute("cols"));
		int rows = Converter.ToInt32(xmlCellSet.GetAttribute("rows"));
		// Detaches from every cell about to be discarded so they stop raising this grid's
		// CellChanged; this must happen before _cells is replaced.
		ICell[,] cells = _cells;
		int maxCol = cells.GetUpperBound(0);
		int maxRow = cells.GetUpperBound(1);
		for (int i = cells.GetLowerBound(0); i <= maxCol; i++)
		{
			for (int j = cells.GetLowerBound(1); j <= maxRow; j++)
			{
				((GridCell)cells[i, j]).Changed -= CellsChanged;
			}
		}
		// The array is sized from the attributes, and each loaded cell then goes to its recorded
		// col and row in whatever order the elements appear.
		_cells = new ICell[cols, rows];
		foreach (XmlElement xmlCell in xmlCellSet.SelectNodes("cell"))
		{
			GridCell cell = new GridCell();
			cell.ReadXml(xmlCell, context);
			int row = Converter.ToInt32(xmlCell.GetAttribute("row"));
			int col = Converter.ToInt32(xmlCell.GetAttribute("col"));
			cell.Changed += CellsChanged;
			this[col, row] = cell;
		}
	}

	public void WriteJson(JsonObject jsonCellSet, JsonPersistContext context)
	{
		jsonCellSet.Add("rows", RowCount);
		jsonCellSet.Add("columns", ColumnCount);
		// Cells are gathered column by column, rows within each column; ReadJson relies on this
		// order because the JSON cells carry no coordinates.
		ArrayList lstAll = new ArrayList();
		for (int col = 0; col < ColumnCount; col++)
		{
			for (int row = 0; row < RowCount; row++)
			{
				lstAll.Add(this[col, row]);
			}
		}
		ArrayList lstExport = new ArrayList();
		// The foreach casts each element to GridCell, so every cell in the grid has to be a
		// GridCell.
		foreach (GridCell layoutCell in lstAll)
		{
			JsonObject cell = new JsonObject();
			layoutCell.WriteJson(cell, context);
			lstExport.Add(cell);
		}
		jsonCellSet.Add("cells", new JsonValue(lstExport));
	}

	public void ReadJson(JsonObject jsonCellSet, JsonPersistContext context)
	{
		int rows = (int)jsonCellSet["rows"];
		int cols = (int)jsonCellSet["columns"];
		ICell[,] cells = _cells;
		int maxCol = cells.GetUpperBound(0);
		int maxRow = cells.GetUpperBound(1);
		for (int i = cells.GetLowerBound(0); i <= maxCol; i++)
		{
			for (int j = cells.GetLowerBound(1); j <= maxRow; j++)
			{
				((GridCell)cells[i, j]).Changed -= CellsChanged;
			}
		}
		_cells = new ICell[cols, rows];
		// Cells are read back in write order: the cell for (col, row) sits at index col * rows +
		// row, so with 2 rows, cell (1, 0) is at index 2.
		ArrayList cellsPool = jsonCellSet["cells"].ToArrayList();
		int index = 0;
		for (int col = 0; col < cols; col++)
		{
			for (int row = 0; row < rows; row++)
			{
				GridCell cell = new GridCell();
				cell.ReadJson(cellsPool[index] as JsonObject, context);
				cell.Changed += CellsChanged;
				this[col, row] = cell;
				index++;
			}
		}
	}

	public void InsertColumns(int col, int count)
	{
		// A zero or negative count leaves the grid unchanged.
		if (count <= 0)
		{
			return;
		}
		int numRows = RowCount;
		// Example with 3 columns, col 1 and count 2: old column 0 stays at 0, old columns 1 and 2
		// move to 3 and 4, and new cells fill columns 1 and 2.
		ICell[,] newCells = new ICell[ColumnCount + count, numRows];
		for (int iRow = 0; iRow < RowCount; iRow++)
		{
			for (int iCol = 0; iCol < col; iCol++)
			{
				newCells[iCol, iRow] = _cells[iCol, iRow];
			}
			for (int iCol2 = col; iCol2 < ColumnCount; iCol2++)
			{
				newCells[iCol2 + count, iRow] = _cells[iCol2, iRow];
			}
		}
		// RowCount still describes the old array here because _cells is replaced only at the end;
		// the height does not change.
		for (int iCol3 = col; iCol3 < col + count; iCol3++)
		{
			for (int iRow2 = 0; iRow2 < RowCount; iRow2++)
			{
				// New cells are subscribed so that their later style changes reach CellChanged.
				GridCell cell = new GridCell();
				cell.Changed += CellsChanged;
				newCells[iCol3, iRow2] = cell;
			}
		}
		_cells = newCells;
	}

	public void InsertRows(int row, int count)
	{
		if (count <= 0)
		{
			return;
		}
		// Shifts along the row axis just as InsertColumns does along columns: with row 0 and count
		// 1, every existing row moves down one and row 0 is new.
		int numCols = ColumnCount;
		int numRows = RowCount + count;
		ICell[,] newCells = new ICell[numCols, numRows];
		for (int iCol = 0; iCol < ColumnCount; iCol++)
		{
			for (int iRow = 0; iRow < row; iRow++)
			{
				newCells[iCol, iRow] = _cells[iCol, iRow];
			}
			for (int iRow2 = row; iRow2 < RowCount; iRow2++)
			{
				newCells[iCol, iRow2 + count] = _cells[iCol, iRow2];
			}
		}
		for (int iRow3 = row; iRow3 < row + count; iRow3++)
		{
			for (int iCol2 = 0; iCol2 < ColumnCount; iCol2++)
			{
				GridCell cell = new GridCell();
				cell.Changed += CellsChanged;
				newCells[iCol2, iRow3] = cell;
			}
		}
		_cells = newCells;
	}

	public void RemoveColumns(int col, int count)
	{
		if (count <= 0)
		{
			return;
		}
		// A range that runs past the last column is clipped: with 5 columns, col 3 and count 4,
		// count becomes 2 and the result has 3 columns.
		if (col + count >= ColumnCount)
		{
			count = ColumnCount - col;
		}
		int numRows = RowCount;
		ICell[,] newCells = new ICell[ColumnCount - count, numRows];
		for (int iRow = 0; iRow < RowCount; iRow++)
		{
			for (int iCol = 0; iCol < col; iCol++)
			{
				newCells[iCol, iRow] = _cells[iCol, iRow];
			}
			for (int iCol2 = col + count; iCol2 < ColumnCount; iCol2++)
			{
				newCells[iCol2 - count, iRow] = _cells[iCol2, iRow];
			}
			// The removed cells are detached through the indexer, which still reads the old array
			// because _cells is swapped only after these loops.
			for (int iCol3 = col; iCol3 < col + count; iCol3++)
			{
				(this[iCol3, iRow] as GridCell).Changed -= CellsChanged;
			}
		}
		_cells = newCells;
	}

	public void RemoveRows(int row, int count)
	{
		if (count <= 0)
		{
			return;
		}
		// Clipped as in RemoveColumns: with 4 rows, row 2 and count 5 removes only rows 2 and 3.
		if (row + count >= RowCount)
		{
			count = RowCount - row;
		}
		int newNumRows = RowCount - count;
		ICell[,] newCells = new ICell[ColumnCount, newNumRows];
		for (int iCol = 0; iCol < ColumnCount; iCol++)
		{
			for (int iRow = 0; iRow < row; iRow++)
			{
				newCells[iCol, iRow] = _cells[iCol, iRow];
			}
			for (int iRow2 = row + count; iRow2 < RowCount; iRow2++)
			{
				newCells[iCol, iRow2 - count] = _cells[iCol, iRow2];
			}
			for (int iRow3 = row; iRow3 < row + count; iRow3++)
			{
				(this[iCol, iRow3] as GridCell).Changed -= CellsChanged;
			}
		}
		_cells = newCells;
	}

	/// <summary>
	/// Raises CellChanged with the grid as sender.
	/// </summary>
	private void OnCellChange(EventArgs ea)
	{
		if (_onCellChanged != null)
		{
			_onCellChanged(this, ea);
		}
	}

	/// <summary>
	/// Every subscribed cell's change arrives here and is re-raised with EventArgs.Empty, so
	/// handlers learn that the grid changed but not which cell did.
	/// </summary>
	private void CellsChanged(object sender, EventArgs eventArgs)
	{
		OnCellChange(EventArgs.Empty);
	}
}
