/*
 * Stores cells in a two-dimensional array indexed [column, row] and wires each cell to three grid
 * handlers. Content changes are re-raised as CellChanged, and font or format queries are answered
 * with the defaults given to the constructor. Loading and insertion subscribe the cells they add,
 * and reloading and removal unsubscribe the cells they drop, so dropped cells stop reporting to
 * the grid. The grid persists to binary, XML and JSON; binary cells are stored as references whose
 * ids encode their position, decoded in RestoreReference. Before any load rebuilds the array,
 * CheckCellCount rejects negative or oversized dimensions.
 */
using System;
using System.Drawing;
using IxvoTran.Diagramming;
using Lanes = IxvoTran.Diagramming.Lanes;

internal class CellGrid : IPersists
{
	public CellGrid(Font font, StringFormat format)
		: base()
	{
		// Starts empty, 0 by 0. ColumnCount and RowCount are read from the array itself, so there
		// is no separate size field to keep in step.
		this.cells = new Lanes.ICell[0, 0];
		this.defaultFont = font;
		this.defaultFormat = format;
	}

	int IPersists.GetClassId()
	{
		return this.GetGridClassId();
	}

	void IPersists.SaveTo(
	    System.IO.BinaryWriter writer,
	    PersistContext context)
	{
		this.SaveBinary(writer, context);
	}

	void IPersists.LoadFrom(
	    System.IO.BinaryReader reader,
	    PersistContext context)
	{
		this.LoadBinary(reader, context);
	}

	void IPersists.SetReference(
	    int id,
	    object target,
	    PersistContext context)
	{
		this.RestoreReference(id, target);
	}

	public int GetGridClassId()
	{
		return 50;
	}

	public void SaveBinary(System.IO.BinaryWriter writer, PersistContext context)
	{
		// Dimensions are written first so LoadBinary can size the array before any cell reference
		// is resolved.
		context.Writer.Write(this.ColumnCount);
		context.Writer.Write(this.RowCount);

		for (int i = 0; i < this.ColumnCount; i++)
		{
			for (int j = 0; j < this.RowCount; j++)
			{
				// Each cell's reference id is its column-major position, column times RowCount
				// plus row; with 3 rows, cell [2, 1] gets id 7. RestoreReference reverses this, so
				// the formula must stay the same on both sides.
				context.SaveReference(this, (this.cells[i, j] as IPersists),
				                      i * this.RowCount + j);
			}
		}
	}

	public void SaveToXml(System.Xml.XmlElement item, XmlPersistContext context)
	{
		item.SetAttribute("ColumnCount",
		                  Converter.FromInt32(this.ColumnCount));
		item.SetAttribute("RowCount",
		                  Converter.FromInt32(this.RowCount));

		for (int i = 0; i < this.ColumnCount; i++)
		{
			for (int j = 0; j < this.RowCount; j++)
			{
				// Each cell gets its own Cell element with its position in attributes, so
				// LoadFromXml places cells by those attributes and not by element order.
				System.Xml.XmlElement mcell = context.AddChildElement("Cell", item);
				mcell.SetAttribute("Row",
				                   Converter.FromInt32(j));
				mcell.SetAttribute("Column",
				                   Converter.FromInt32(i));
				(this.cells[i, j] as CellContent).SaveToXml(mcell, context);
			}
		}
	}

	public void LoadBinary(System.IO.BinaryReader reader, PersistContext context)
	{
		int nextColumnCount =
		    context.Reader.ReadInt32();
		int nextRowCount =
		    context.Reader.ReadInt32();
		System.IO.Stream stream = context.Reader.BaseStream;
		// For a seekable stream the cell count is bounded by the bytes left; for a non-seekable
		// one the bound is long.MaxValue, so only the negative check can fail.
		CheckCellCount(nextColumnCount, nextRowCount,
		               stream.CanSeek ? stream.Length - stream.Position : long.MaxValue);
		Lanes.ICell[,] oldCells =
		    this.cells;
		int lastColumn = oldCells.GetUpperBound(0);
		int lastRow = oldCells.GetUpperBound(1);
		// Existing cells are unsubscribed before the array is replaced, so they no longer raise
		// CellChanged here or take this grid's defaults.
		for (int i = oldCells.GetLowerBound(0); i <= lastColumn; i++)
		{
			for (int j = oldCells.GetLowerBound(1); j <= lastRow; j++)
			{
				CellContent ce = (CellContent)oldCells[i, j];
				ce.Changed -= this.OnCellContentChanged;
				ce.QueryDefaultFont -= this.OnQueryDefaultFont;
				ce.QueryDefaultFormat -= this.OnQueryDefaultFormat;
			}
		}
		// The new array starts empty. Each LoadReference call is expected to end in
		// RestoreReference, which places the cell and subscribes it.
		this.cells = new Lanes.ICell[nextColumnCount, nextRowCount];

		for (int i = 0; i < nextColumnCount; i++)
		{
			for (int j = 0; j < nextRowCount; j++)
			{
				context.LoadReference(this);
			}
		}
	}

	public void LoadFromXml(System.Xml.XmlElement item, XmlPersistContext context)
	{
		int nextColumnCount =
		    Converter.ToInt32(
		        item.GetAttribute("ColumnCount"));
		int nextRowCount =
		    Converter.ToInt32(
		        item.GetAttribute("RowCount"));
		// The product of the two count attributes may not exceed the number of Cell elements
		// present.
		CheckCellCount(nextColumnCount, nextRowCount,
		               item.SelectNodes("Cell").Count);

		Lanes.ICell[,] oldCells =
		    this.cells;
		int lastColumn = oldCells.GetUpperBound(0);
		int lastRow = oldCells.GetUpperBound(1);
		for (int i = oldCells.GetLowerBound(0); i <= lastColumn; i++)
		{
			for (int j = oldCells.GetLowerBound(1); j <= lastRow; j++)
			{
				CellContent ce = (CellContent)oldCells[i, j];
				ce.Changed -= this.OnCellContentChanged;
				ce.QueryDefaultFont -= this.OnQueryDefaultFont;
				ce.QueryDefaultFormat -= this.OnQueryDefaultFormat;
			}
		}
		this.cells = new Lanes.ICell[nextColumnCount, nextRowCount];

		foreach (System.Xml.XmlElement cele in
		         item.SelectNodes("Cell"))
		{
			CellContent ncell =
			    new CellContent();
			ncell.LoadFromXml(cele, context);
			// Cells are placed by their Row and Column attributes; the indexer takes the column
			// first.
			int nc = Converter.ToInt32(cele.GetAttribute("Row"));
			int nr = Converter.ToInt32(cele.GetAttribute("Column"));
			ncell.Changed += this.OnCellContentChanged;
			ncell.QueryDefaultFont += this.OnQueryDefaultFont;
			ncell.QueryDefaultFormat += this.OnQueryDefaultFormat;
			this[nr, nc] = ncell;
		}
	}

	public void SaveToJson(IxvoTran.Json.JsonObject item, JsonPersistContext context)
	{
		// The counts come first, then all cells as one flat list in column-major order, with
		// columns outer and rows inner.
		item.Add("RowCount", this.RowCount);
		item.Add("ColumnCount", this.ColumnCount);

		var cells = new System.Collections.ArrayList();
		for (int i = 0; i < this.ColumnCount; i++)
		{
			for (int j = 0; j < this.RowCount; j++)
			{
				cells.Add(this[i, j]);
			}
		}

		var jsonCells = new System.Collections.ArrayList();
		// Every cell is cast to CellContent, since SaveToJson is defined on that class.
		foreach (CellContent cell in cells)
		{
			var jsonCell = new IxvoTran.Json.JsonObject();
			cell.SaveToJson(jsonCell, context);
			jsonCells.Add(jsonCell);
		}

		item.Add("Cells", new IxvoTran.Json.JsonValue(jsonCells));
	}

	public void LoadFromJson(IxvoTran.Json.JsonObject item, JsonPersistContext context)
	{
		int columnCount = (int)item["ColumnCount"];
		int rowCount = (int)item["RowCount"];
		var jsonCells =
		    item["Cells"].ToArrayList();
		// The list must hold at least columnCount times rowCount entries; the fill loop below
		// never reads entries past that product.
		CheckCellCount(columnCount, rowCount, jsonCells.Count);
		Lanes.ICell[,] oldCells = this.cells;
		int lastColumn = oldCells.GetUpperBound(0);
		int lastRow = oldCells.GetUpperBound(1);
		for (int i = oldCells.GetLowerBound(0); i <= lastColumn; i++)
		{
			for (int j = oldCells.GetLowerBound(1); j <= lastRow; j++)
			{
				CellContent ce = (CellContent)oldCells[i, j];
				ce.Changed -= this.OnCellContentChanged;
				ce.QueryDefaultFont -= this.OnQueryDefaultFont;
				ce.QueryDefaultFormat -= this.OnQueryDefaultFormat;
			}
		}
		// The array is allocated as [columnCount, rowCount] and filled as this[i, j] with i over
		// columns. This matches SaveToJson's column-major order, so any change must keep the two
		// consistent.
		this.cells = new Lanes.ICell[columnCount, rowCount];
		int index = 0;
		for (int i = 0; i < columnCount; i++)
		{
			for (int j = 0; j < rowCount; j++)
			{
				var cell =
				    new CellContent();
				// index walks the flat list in step with the loops, so with 2 rows the entry at
				// index 3 lands at [1, 1].
				cell.LoadFromJson(jsonCells[index]
				        as IxvoTran.Json.JsonObject, context);
				cell.Changed += this.OnCellContentChanged;
				cell.QueryDefaultFont += this.OnQueryDefaultFont;
				cell.QueryDefaultFormat += this.OnQueryDefaultFormat;
				this[i, j] = cell;
				++index;
			}
		}
	}

	private static void CheckCellCount(int columnCount, int rowCount, long available)
	{
		// The product is taken as long so it cannot overflow int: 70000 by 70000 is 4.9 billion,
		// which does not fit in 32 bits but compares correctly here.
		if (columnCount < 0 || rowCount < 0 ||
		    (long)columnCount * rowCount > available)
			throw new System.IO.InvalidDataException(
			    "The grid size does not match the stored cell data.");
	}

	public void RestoreReference(int id, object target)
	{
		// Decodes the id written by SaveBinary: with RowCount 3, id 7 gives column 2 and row 1.
		// RowCount comes from the array LoadBinary allocated, so that array must be in place
		// before references resolve.
		int ci = id / this.RowCount;
		int cj = id % this.RowCount;

		this.cells[ci, cj] = target as Lanes.ICell;

		var cell =
		    this.cells[ci, cj] as CellContent;
		cell.Changed += this.OnCellContentChanged;
		cell.QueryDefaultFont += this.OnQueryDefaultFont;
		cell.QueryDefaultFormat += this.OnQueryDefaultFormat;
	}

	/// <summary>
	/// Builds a wider array and copies the old cells around a gap. With 4 columns, inserting 2 at
	/// column 1 keeps column 0, moves columns 1 to 3 to columns 3 to 5, and fills columns 1 and 2
	/// with new subscribed cells. No CellChanged is raised.
	/// </summary>
	public void InsertColumns(int column, int count)
	{
		// A count of zero or less leaves the grid untouched.
		if (count <= 0)
			return;

		int rows = this.RowCount;
		Lanes.ICell[,] newCells =
		    new Lanes.ICell[this.ColumnCount + count, rows];

		for (int i = 0; i < this.RowCount; i++)
		{
			for (int k = 0; k < column; k++)
			{
				newCells[k, i] = this.cells[k, i];
			}
			for (int k = column; k < this.ColumnCount; k++)
			{
				newCells[k + count, i] = this.cells[k, i];
			}
		}

		for (int j = column; j < column + count; j++)
		{
			for (int i = 0; i < this.RowCount; i++)
			{
				var cell =
				    new CellContent();
				cell.Changed += this.OnCellContentChanged;
				cell.QueryDefaultFont += this.OnQueryDefaultFont;
				cell.QueryDefaultFormat += this.OnQueryDefaultFormat;
				newCells[j, i] = cell;
			}
		}

		this.cells = newCells;
	}

	/// <summary>
	/// Follows the same scheme as InsertColumns along the row dimension. New cells are subscribed
	/// before they go in, so they take this grid's defaults at once.
	/// </summary>
	public void InsertRows(int row, int count)
	{
		if (count <= 0)
			return;

		int columns = this.ColumnCount;
		Lanes.ICell[,] newCells =
		    new Lanes.ICell[columns, this.RowCount + count];

		for (int i = 0; i < this.ColumnCount; i++)
		{
			for (int j = 0; j < row; j++)
			{
				newCells[i, j] = this.cells[i, j];
			}
			for (int j = row; j < this.RowCount; j++)
			{
				newCells[i, j + count] = this.cells[i, j];
			}
		}

		for (int j = row; j < row + count; j++)
		{
			for (int i = 0; i < this.ColumnCount; i++)
			{
				var cell =
				    new CellContent();
				cell.Changed += this.OnCellContentChanged;
				cell.QueryDefaultFont += this.OnQueryDefaultFont;
				cell.QueryDefaultFormat += this.OnQueryDefaultFormat;
				newCells[i, j] = cell;
			}
		}

		this.cells = newCells;
	}

	public void RemoveColumns(int column, int count)
	{
		if (count <= 0)
			return;

		// A range running past the end is shortened to stop at the last column: with 5 columns,
		// column 3 and count 4 gives count 2, removing columns 3 and 4.
		if (column + count >= this.ColumnCount)
			count = this.ColumnCount - column;
		int rows = this.RowCount;

		Lanes.ICell[,] newCells =
		    new Lanes.ICell[this.ColumnCount - count, rows];

		for (int i = 0; i < this.RowCount; i++)
		{
			for (int k = 0; k < column; k++)
			{
				newCells[k, i] = this.cells[k, i];
			}
			for (int k = column + count; k < this.ColumnCount; k++)
			{
				newCells[k - count, i] = this.cells[k, i];
			}

			// Removed cells are unsubscribed so they no longer forward changes or take defaults
			// from this grid.
			for (int j = column; j < column + count; j++)
			{
				CellContent removedCell =
				    (this.cells[j, i] as CellContent);
				removedCell.Changed -= this.OnCellContentChanged;
				removedCell.QueryDefaultFont -= this.OnQueryDefaultFont;
				removedCell.QueryDefaultFormat -= this.OnQueryDefaultFormat;
			}
		}

		this.cells = newCells;
	}

	public void RemoveRows(int row, int count)
	{
		if (count <= 0)
			return;

		// Clamped like RemoveColumns: with 6 rows, row 4 and count 10 gives count 2.
		if (row + count >= this.RowCount)
			count = this.RowCount - row;

		int newCount = this.RowCount - count;

		Lanes.ICell[,] newCells =
		    new Lanes.ICell[this.ColumnCount, newCount];

		for (int i = 0; i < this.ColumnCount; i++)
		{
			for (int j = 0; j < row; j++)
			{
				newCells[i, j] = this.cells[i, j];
			}
			for (int j = row + count; j < this.RowCount; j++)
			{
				newCells[i, j - count] = this.cells[i, j];
			}

			for (int j = row; j < row + count; j++)
			{
				CellContent removedCell =
				    (this.cells[i, j] as CellContent);
				removedCell.Changed -= this.OnCellContentChanged;
				removedCell.QueryDefaultFont -= this.OnQueryDefaultFont;
				removedCell.QueryDefaultFormat -= this.OnQueryDefaultFormat;
			}
		}

		this.cells = newCells;
	}

	private void OnCellChanged(EventArgs e)
	{
		if (this.cellChanged != null)
		{
			this.cellChanged(this, e);
		}
	}

	private void OnCellContentChanged(object sender, EventArgs e)
	{
		this.OnCellChanged(EventArgs.Empty);
	}

	private void OnQueryDefaultFont(object sender, FontEventArgs e)
	{
		// Each subscribed cell receives the same font object that was passed to the constructor.
		e.Font = this.defaultFont;
	}

	private void OnQueryDefaultFormat(object sender, StringFormatEventArgs e)
	{
		e.Format = this.defaultFormat;
	}

	/// <summary>
	/// The column comes first to match the array layout. The setter stores the cell without
	/// subscribing it, so callers that put in a new cell subscribe it themselves, as the load paths
	/// do.
	/// </summary>
	public Lanes.ICell this[int column, int row]
	{
		get
		{
			return this.cells[column, row];
		}
		set
		{
			this.cells[column, row] = value;
		}
	}

	public int ColumnCount
	{
		get
		{
			return this.cells.GetLength(0);
		}
	}

	public int RowCount
	{
		get
		{
			return this.cells.GetLength(1);
		}
	}

	public event EventHandler CellChanged
	{
		// Uses the same compare-and-swap subscription loop as the cell events.
		add
		{
			EventHandler h =
			    this.cellChanged;
			EventHandler i;
			do
			{
				i = h;
				EventHandler j = (EventHandler)System.Delegate.Combine(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.cellChanged,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}

		remove
		{
			EventHandler h =
			    this.cellChanged;
			EventHandler i;
			do
			{
				i = h;
				EventHandler j = (EventHandler)System.Delegate.Remove(i, value);
				h = System.Threading.Interlocked.CompareExchange(
				        ref this.cellChanged,
				        j,
				        i);
			}
			while ((object)h != (object)i);
		}
	}

	private EventHandler cellChanged;

	private Lanes.ICell[,] cells;

	private Font defaultFont;

	private StringFormat defaultFormat;
}
