using System;
using System.Windows;
using System.Xml;
using System.Collections;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Two-dimensional array of cell objects.
	/// </summary>
	internal class CellMatrix
	{
		/// <summary>
		/// Saves the cell matrix to an XML element.
		/// </summary>
		/// <param name="element">The element to save the matrix to.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		public void SaveToXml(XmlElement element, XmlPersistContext context)
		{
			element.SetAttribute("ColumnCount", Converter.FromInt32(ColumnCount));
			element.SetAttribute("RowCount", Converter.FromInt32(RowCount));

			// Cells are written column by column. Each element carries explicit Row and Column
			// attributes, so loading does not rely on element order.
			for (int i = 0; i < ColumnCount; ++i)
			{
				for (int j = 0; j < RowCount; ++j)
				{
					XmlElement cellElement = context.AddChildElement("Cell", element);
					cellElement.SetAttribute("Row", Converter.FromInt32(j));
					cellElement.SetAttribute("Column", Converter.FromInt32(i));

					(this[i, j] as Cell).SaveToXml(cellElement, context);
				}
			}
		}

		/// <summary>
		/// Restores the cell matrix from an XML element.
		/// </summary>
		/// <param name="element">The element to restore the matrix from.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		public void LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			int columnCount = Converter.ToInt32(element.GetAttribute("ColumnCount"));
			int rowCount = Converter.ToInt32(element.GetAttribute("RowCount"));

			// Handlers are removed from the old cells before the array is replaced, so those cells
			// stop raising CellChanged on this matrix.
			foreach (Cell c in data)
				c.Changed -= OnCellChanged;

			// Positions that have no Cell element in the XML stay null in the new array.
			data = new ICell[columnCount, rowCount];
			XmlNodeList nl = element.SelectNodes("Cell");
			foreach (XmlElement cellElement in nl)
			{
				Cell c = new Cell();
				c.LoadFromXml(cellElement, context);
				int r = Converter.ToInt32(cellElement.GetAttribute("Row"));
				int cl = Converter.ToInt32(cellElement.GetAttribute("Column"));

				c.Changed += OnCellChanged;
				// The coordinates come straight from the attributes. A Row or Column outside the
				// stated counts throws IndexOutOfRangeException.
				this[cl, r] = c;
			}
		}

		/// <summary>
		/// Saves the cell matrix to a JSON object.
		/// </summary>
		/// <param name="obj">The JSON object to save the matrix to.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		public void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("rowCount", RowCount);
			obj.Add("columnCount", ColumnCount);
			
			// Cells are flattened column by column, with row varying fastest. LoadFromJson relies
			// on this same order, since the JSON stores no per-cell coordinates.
			ArrayList cells = new ArrayList();
			for (int i = 0; i < ColumnCount; ++i)
			{
				for (int j = 0; j < RowCount; ++j)
				{
					cells.Add(this[i, j]);
				}
			}

			// Every entry is cast to Cell. An entry that is not a Cell would make this foreach
			// throw an InvalidCastException.
			ArrayList values = new ArrayList();
			foreach (Cell c in cells)
			{
				JsonObject cellValue = new JsonObject();
				c.SaveToJson(cellValue, context);

				values.Add(cellValue);
			}

			obj.Add("data", new JsonValue(values));
		}

		/// <summary>
		/// Restores the cell matrix from a json object.
		/// </summary>
		/// <param name="obj">The JSON object to restore the matrix from.</param>
		/// <param name="context">An object that applies context to serialization of some expandable objects.</param>
		public void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			int rowCount = (int)obj["rowCount"];
			int columnCount = (int)obj["columnCount"];

			foreach (Cell c in data)
				c.Changed -= OnCellChanged;

			data = new ICell[columnCount, rowCount];

			// The list is read in the same column-by-column order in which SaveToJson wrote it. It
			// must hold at least columnCount × rowCount entries, or the indexer throws.
			ArrayList cells = obj["data"].ToArrayList();
			int itemIndex = 0;

			for (int cl = 0; cl < columnCount; ++cl)
			{
				for (int r = 0; r < rowCount; ++r)
				{
					Cell c = new Cell();
					c.LoadFromJson(cells[itemIndex] as JsonObject, context);

					c.Changed += OnCellChanged;
					this[cl, r] = c;
					itemIndex++;
				}
			}
		}

		/// <summary>
		/// Ocurs when a cell in the matrix has changed.
		/// </summary>
		public event EventHandler CellChanged;

		/// <summary>
		/// Raises the <see cref="CellChanged" /> event.
		/// </summary>
		/// <param name="e">An object that describes the event.</param>
		private void OnCellChanged(EventArgs e)
		{
			if (CellChanged != null)
				CellChanged(this, e);
		}

		/// <summary>
		/// Handles the <see cref="Cell.Changed" /> event.
		/// </summary>
		/// <param name="sender">The object originating the event.</param>
		/// <param name="e">An object that describes the event.</param>
		private void OnCellChanged(object sender, EventArgs e)
		{
			OnCellChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Initializes an instance of the <see cref="CellMatrix" /> class.
		/// </summary>
		public CellMatrix()
		{
			data = new ICell[0, 0];
		}

		/// <summary>
		/// Gets or sets a cell in the matrix.
		/// </summary>
		/// <param name="column">The 0-based index of the cell column.</param>
		/// <param name="row">The 0-based index of the cell row.</param>
		/// <value>An <see cref="ICell" /> object.</value>
		public ICell this[int column, int row]
		{
			get { return data[column, row]; }
			set { data[column, row] = value; }
		}

		/// <summary>
		/// Gets the column count in the matrix.
		/// </summary>
		/// <value>An <see cref="Int32" /> value.</value>
		public int ColumnCount
		{
			get { return data.GetLength(0); }
		}

		/// <summary>
		/// Gets the row count in the matrix.
		/// </summary>
		/// <value>An <see cref="Int32" /> value.</value>
		public int RowCount
		{
			get { return data.GetLength(1); }
		}

		/// <summary>
		/// Inserts columns in the matrix.
		/// </summary>
		/// <param name="index">The column index at which to insert.</param>
		/// <param name="count">The number of columns that will be added.</param>
		public void InsertColumns(int index, int count)
		{
			if (count <= 0)
				return;

			// The row count is unchanged, so the loops that follow can safely read RowCount from
			// the old array.
			int rc = RowCount;
			ICell[,] data = new ICell[this.ColumnCount + count, rc];

			for (int r = 0; r < RowCount; ++r)
			{
				for (int c = 0; c < index; ++c)
					data[c, r] = this.data[c, r];

				// Cells at and after the index shift right by count. For example, with 3 columns,
				// index 1 and count 2, old columns 1 and 2 move to 3 and 4.
				for (int c = index; c < this.ColumnCount; ++c)
					data[c + count, r] = this.data[c, r];
			}

			// Fresh subscribed cells fill the gap left by the shift. Index must be between 0 and
			// ColumnCount, or the array accesses throw.
			for (int i = index; i < index + count; ++i)
			{
				for (int j = 0; j < RowCount; ++j)
				{
					Cell c = new Cell();
					c.Changed += OnCellChanged;
					data[i, j] = c;
				}
			}

			this.data = data;
		}

		/// <summary>
		/// Inserts rows in the matrix.
		/// </summary>
		/// <param name="index">The row index at which to insert.</param>
		/// <param name="count">The number of rows that will be added.</param>
		public void InsertRows(int index, int count)
		{
			if (count <= 0)
				return;

			int cc = ColumnCount;
			ICell[,] data = new ICell[cc, RowCount + count];

			for (int c = 0; c < ColumnCount; ++c)
			{
				for (int r = 0; r < index; ++r)
					data[c, r] = this.data[c, r];

				// Rows at and after the index move down by count, and the new rows fill the gap in
				// every column.
				for (int r = index; r < RowCount; ++r)
					data[c, r + count] = this.data[c, r];
			}

			for (int i = index; i < index + count; ++i)
			{
				for (int j = 0; j < cc; ++j)
				{
					Cell c = new Cell();
					c.Changed += OnCellChanged;
					data[j, i] = c;
				}
			}

			this.data = data;
		}

		/// <summary>
		/// Removes columns from the matrix.
		/// </summary>
		/// <param name="index">The column index to remove from.</param>
		/// <param name="count">The number of columns that will be removed.</param>
		public void RemoveColumns(int index, int count)
		{
			if (count <= 0)
				return;

			// Count is clamped to the columns that actually exist. For example, with 5 columns,
			// index 3 and count 10, count becomes 2.
			if (index + count >= ColumnCount)
				count = ColumnCount - index;

			int rc = RowCount;
			ICell[,] data = new ICell[ColumnCount - count, rc];

			for (int r = 0; r < RowCount; ++r)
			{
				for (int c = 0; c < index; ++c)
					data[c, r] = this.data[c, r];

				for (int c = index + count; c < this.ColumnCount; ++c)
					data[c - count, r] = this.data[c, r];

				// The removed cells are unsubscribed so they no longer raise CellChanged. This
				// assumes each of them is a Cell.
				for (int i = index; i < index + count; ++i)
					(this.data[i, r] as Cell).Changed -= OnCellChanged;
			}

			this.data = data;
		}

		/// <summary>
		/// Removes rows from the matrix.
		/// </summary>
		/// <param name="index">The row index to remove from.</param>
		/// <param name="count">The number of rows that will be removed.</param>
		public void RemoveRows(int index, int count)
		{
			if (count <= 0)
				return;

			// Count is clamped the same way for rows. For example, with 4 rows, index 2 and count
			// 9, count becomes 2.
			if (index + count >= RowCount)
				count = RowCount - index;

			int rc = RowCount - count;
			ICell[,] data = new ICell[ColumnCount, rc];

			for (int c = 0; c < ColumnCount; ++c)
			{
				for (int r = 0; r < index; ++r)
					data[c, r] = this.data[c, r];

				for (int r = index + count; r < RowCount; ++r)
					data[c, r - count] = this.data[c, r];

				for (int r = index; r < index + count; ++r)
					(this.data[c, r] as Cell).Changed -= OnCellChanged;
			}

			this.data = data;
		}

		/// <summary>
		/// The underlying data matrix.
		/// </summary>
		private ICell[,] data;
	}
}
