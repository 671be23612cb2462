// Stand-in for the Excel host program (not served, can't run here): a rectangle of cells of a
// worksheet held in memory. Rows and columns count from 1, as in Excel.
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
	public class Range : IEnumerable
	{
		readonly bool countRows;

		internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn, bool countRows = false)
		{
			Worksheet = sheet;
			Row = row;
			Column = column;
			LastRow = lastRow;
			LastColumn = lastColumn;
			this.countRows = countRows;
		}

		public Worksheet Worksheet { get; private set; }

		public Application Application
		{
			get { return Worksheet.Application; }
		}

		public int Row { get; private set; }

		public int Column { get; private set; }

		internal int LastRow { get; private set; }

		internal int LastColumn { get; private set; }

		int RowCount
		{
			get { return LastRow - Row + 1; }
		}

		int ColumnCount
		{
			get { return LastColumn - Column + 1; }
		}

		/// <summary>The number of cells (of rows, for the range <see cref="Rows"/> gives).</summary>
		public int Count
		{
			get { return countRows ? RowCount : RowCount * ColumnCount; }
		}

		public Range Cells
		{
			get { return new Range(Worksheet, Row, Column, LastRow, LastColumn); }
		}

		public Range Rows
		{
			get { return new Range(Worksheet, Row, Column, LastRow, LastColumn, true); }
		}

		public Range EntireColumn
		{
			get { return new Range(Worksheet, 1, Column, Worksheet.MaxRows, LastColumn); }
		}

		/// <summary>
		/// An address ("A1", "B2:C4", relative to the sheet) or a row and a column counted from this
		/// range's first cell.
		/// </summary>
		public Range this[object RowIndex, object ColumnIndex = null]
		{
			get
			{
				if (RowIndex is string address)
				{
					string[] parts = address.Replace("$", "").Split(':');
					int[] first = ParseCell(parts[0]), last = ParseCell(parts[parts.Length - 1]);
					return new Range(Worksheet, first[0], first[1], last[0], last[1]);
				}
				int r = Row + Convert.ToInt32(RowIndex) - 1;
				int c = Column + (ColumnIndex is int ? (int)ColumnIndex - 1 : 0);
				return new Range(Worksheet, r, c, r, c);
			}
		}

		static int[] ParseCell(string cell)
		{
			Match m = Regex.Match(cell.ToUpperInvariant(), "^([A-Z]+)([0-9]+)$");
			if (!m.Success)
				throw new ArgumentException("Not a cell address: " + cell);
			int column = m.Groups[1].Value.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
			return new[] { int.Parse(m.Groups[2].Value), column };
		}

		static string ColumnName(int column)
		{
			string name = "";
			for (; column > 0; column = (column - 1) / 26)
				name = (char)('A' + (column - 1) % 26) + name;
			return name;
		}

		/// <summary>The absolute address, as "$A$1" or "$A$1:$C$4".</summary>
		public string Address
		{
			get
			{
				string first = "$" + ColumnName(Column) + "$" + Row;
				return Count == 1 && !countRows ? first : first + ":$" + ColumnName(LastColumn) + "$" + LastRow;
			}
		}

		/// <summary>
		/// One cell's value; for several cells an array indexed from 1 by row and column. Setting a
		/// single value fills every cell; setting an array fills the cells it covers.
		/// </summary>
		public object Value
		{
			get
			{
				if (RowCount == 1 && ColumnCount == 1)
					return Worksheet.GetValue(Row, Column);
				var values = (object[,])Array.CreateInstance(typeof(object), new[] { RowCount, ColumnCount }, new[] { 1, 1 });
				for (int r = Row; r <= LastRow; r++)
					for (int c = Column; c <= LastColumn; c++)
						values[r - Row + 1, c - Column + 1] = Worksheet.GetValue(r, c);
				return values;
			}
			set
			{
				var values = value as object[,];
				for (int r = Row; r <= LastRow; r++)
					for (int c = Column; c <= LastColumn; c++)
					{
						if (values == null)
							Worksheet.SetValue(r, c, value);
						else if (r - Row < values.GetLength(0) && c - Column < values.GetLength(1))
							Worksheet.SetValue(r, c, values.GetValue(r - Row + values.GetLowerBound(0), c - Column + values.GetLowerBound(1)));
					}
			}
		}

		/// <summary>The cells' format, or null when they differ; whole columns keep it as the column's.</summary>
		public object NumberFormat
		{
			get
			{
				string format = Worksheet.GetFormat(Row, Column);
				if (RowCount * ColumnCount > 1000)
					return format;
				for (int r = Row; r <= LastRow; r++)
					for (int c = Column; c <= LastColumn; c++)
						if (Worksheet.GetFormat(r, c) != format)
							return null;
				return format;
			}
			set
			{
				if (Row == 1 && LastRow == Worksheet.MaxRows)
				{
					for (int c = Column; c <= LastColumn; c++)
						Worksheet.SetColumnFormat(c, (string)value);
					return;
				}
				for (int r = Row; r <= LastRow; r++)
					for (int c = Column; c <= LastColumn; c++)
						Worksheet.SetFormat(r, c, (string)value);
			}
		}

		/// <summary>The table that holds this range's first cell, or null.</summary>
		public ListObject ListObject
		{
			get
			{
				return Worksheet.ListObjects.Cast<ListObject>().FirstOrDefault(lo =>
					lo.Contains(Row, Column));
			}
		}

		public object Select()
		{
			Worksheet.Workbook.ActiveSheet = Worksheet;
			Application.ActiveWorkbook = Worksheet.Workbook;
			Application.Selection = this;
			return true;
		}

		/// <summary>Moves the values and formats to the destination's first cell; these cells are emptied.</summary>
		public object Cut(object Destination = null)
		{
			var target = (Range)Destination;
			var moved = new object[RowCount, ColumnCount];
			var formats = new string[RowCount, ColumnCount];
			for (int r = 0; r < RowCount; r++)
				for (int c = 0; c < ColumnCount; c++)
				{
					moved[r, c] = Worksheet.GetValue(Row + r, Column + c);
					formats[r, c] = Worksheet.GetFormat(Row + r, Column + c);
				}
			Clear();
			for (int r = 0; r < RowCount; r++)
				for (int c = 0; c < ColumnCount; c++)
				{
					target.Worksheet.SetValue(target.Row + r, target.Column + c, moved[r, c]);
					target.Worksheet.SetFormat(target.Row + r, target.Column + c, formats[r, c]);
				}
			return true;
		}

		public object Clear()
		{
			Worksheet.Clear(Row, Column, LastRow, LastColumn);
			return true;
		}

		/// <summary>Sets the filter of the given column (counted from 1) of the table that holds this range.</summary>
		public object AutoFilter(object Field, object Criteria1, XlAutoFilterOperator Operator = XlAutoFilterOperator.xlAnd,
			object Criteria2 = null, object VisibleDropDown = null)
		{
			ListObject table = ListObject;
			if (table == null)
				throw new InvalidOperationException("The range is not in a table.");
			table.ListColumns[Convert.ToInt32(Field)].SetFilter(Criteria1, Operator, Criteria2);
			return true;
		}

		public IEnumerator GetEnumerator()
		{
			for (int r = Row; r <= LastRow; r++)
				for (int c = Column; c <= LastColumn; c++)
					yield return new Range(Worksheet, r, c, r, c);
		}
	}
}
