// Stand-in for the Excel host program (not served, can't run here): a worksheet's cells (values
// and number formats) and its tables, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
	public class Worksheet
	{
		internal const int MaxRows = 1048576;
		internal const int MaxColumns = 16384;

		class Cell
		{
			public object Value;
			public string NumberFormat;
		}

		readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
		readonly Dictionary<int, string> columnFormats = new Dictionary<int, string>();

		internal Worksheet(Workbook workbook, string name)
		{
			Parent = workbook;
			Name = name;
			ListObjects = new ListObjects(this);
		}

		public string Name { get; set; }

		public object Parent { get; private set; }

		internal Workbook Workbook
		{
			get { return (Workbook)Parent; }
		}

		public Application Application
		{
			get { return Workbook.Application; }
		}

		public ListObjects ListObjects { get; private set; }

		/// <summary>The whole sheet; index it with an address ("A1", "B2:C4") or a row and column.</summary>
		public Range Range
		{
			get { return new Range(this, 1, 1, MaxRows, MaxColumns); }
		}

		public Range Cells
		{
			get { return Range; }
		}

		/// <summary>The pivot tables of the sheet; the stand-in makes none.</summary>
		public object PivotTables(object Index = null)
		{
			return new PivotTables();
		}

		static long Key(int row, int column)
		{
			return (long)row * (MaxColumns + 1) + column;
		}

		internal object GetValue(int row, int column)
		{
			Cell cell;
			return cells.TryGetValue(Key(row, column), out cell) ? cell.Value : null;
		}

		internal void SetValue(int row, int column, object value)
		{
			Get(row, column).Value = value;
		}

		/// <summary>The cell's own format, else its column's, else "General".</summary>
		internal string GetFormat(int row, int column)
		{
			Cell cell;
			string format;
			if (cells.TryGetValue(Key(row, column), out cell) && cell.NumberFormat != null)
				return cell.NumberFormat;
			return columnFormats.TryGetValue(column, out format) ? format : "General";
		}

		internal void SetFormat(int row, int column, string format)
		{
			Get(row, column).NumberFormat = format;
		}

		internal void SetColumnFormat(int column, string format)
		{
			columnFormats[column] = format;
			foreach (var cell in cells.Where(c => c.Key % (MaxColumns + 1) == column))
				cell.Value.NumberFormat = null;
		}

		internal void Clear(int row, int column, int lastRow, int lastColumn)
		{
			foreach (long key in cells.Keys.Where(k => k / (MaxColumns + 1) >= row && k / (MaxColumns + 1) <= lastRow
				&& k % (MaxColumns + 1) >= column && k % (MaxColumns + 1) <= lastColumn).ToList())
				cells.Remove(key);
		}

		Cell Get(int row, int column)
		{
			Cell cell;
			if (!cells.TryGetValue(Key(row, column), out cell))
				cells[Key(row, column)] = cell = new Cell();
			return cell;
		}

		/// <summary>
		/// Moves the cells of the given rows from the given column rightwards by the offset (negative:
		/// leftwards), as inserting or deleting cells of a table column does.
		/// </summary>
		internal void ShiftCells(int firstRow, int lastRow, int fromColumn, int offset)
		{
			var moved = cells.Where(c =>
			{
				long row = c.Key / (MaxColumns + 1), column = c.Key % (MaxColumns + 1);
				return row >= firstRow && row <= lastRow && column >= fromColumn;
			}).ToList();
			foreach (var c in moved)
				cells.Remove(c.Key);
			foreach (var c in moved)
				cells[c.Key + offset] = c.Value;
		}
	}
}
