// Stand-in for the Excel host program (not served, can't run here): tables (list objects) of a
// worksheet held in memory: a header row over at least one data row, columns that may be mapped
// to an XML map, and a filter per column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
	public class ListObjects : IEnumerable
	{
		readonly Worksheet sheet;
		readonly List<ListObject> tables = new List<ListObject>();

		internal ListObjects(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public int Count
		{
			get { return tables.Count; }
		}

		/// <summary>
		/// Makes a table of the source range: its first row is the header (empty headers are named
		/// "Column1", "Column2"…); a one-row range gets one empty data row below it.
		/// </summary>
		public ListObject AddEx(XlListObjectSourceType SourceType = XlListObjectSourceType.xlSrcRange, object Source = null,
			object LinkSource = null, XlYesNoGuess XlListObjectHasHeaders = XlYesNoGuess.xlGuess, object Destination = null,
			object TableStyleName = null)
		{
			var range = (Range)Source;
			int number = 1;
			while (sheet.Workbook.AllListObjects.Any(t => t.Name == "Table" + number))
				number++;
			var table = new ListObject(sheet, "Table" + number, range.Row, range.Column, Math.Max(1, range.LastRow - range.Row));
			for (int c = range.Column; c <= range.LastColumn; c++)
				table.AddColumn(table.ColumnCount + 1, sheet.GetValue(range.Row, c) as string);
			tables.Add(table);
			return table;
		}

		public IEnumerator GetEnumerator()
		{
			return tables.GetEnumerator();
		}
	}

	public class ListObject
	{
		readonly Worksheet sheet;
		readonly int headerRow, firstColumn;
		readonly List<ListColumn> columns = new List<ListColumn>();

		internal ListObject(Worksheet sheet, string name, int headerRow, int firstColumn, int dataRows)
		{
			this.sheet = sheet;
			Name = name;
			this.headerRow = headerRow;
			this.firstColumn = firstColumn;
			DataRows = dataRows;
			ListColumns = new ListColumns(this, columns);
		}

		public string Name { get; set; }

		public string DisplayName
		{
			get { return Name; }
			set { Name = value; }
		}

		public object Parent
		{
			get { return sheet; }
		}

		public Application Application
		{
			get { return sheet.Application; }
		}

		public ListColumns ListColumns { get; private set; }

		internal int DataRows { get; private set; }

		internal int ColumnCount
		{
			get { return columns.Count; }
		}

		int LastColumn
		{
			get { return firstColumn + columns.Count - 1; }
		}

		public Range Range
		{
			get { return new Range(sheet, headerRow, firstColumn, headerRow + DataRows, LastColumn); }
		}

		public Range HeaderRowRange
		{
			get { return new Range(sheet, headerRow, firstColumn, headerRow, LastColumn); }
		}

		public Range DataBodyRange
		{
			get { return new Range(sheet, headerRow + 1, firstColumn, headerRow + DataRows, LastColumn); }
		}

		/// <summary>The XML map the table's columns are mapped to, or null.</summary>
		public XmlMap XmlMap
		{
			get { return columns.Select(c => c.XPath.Map).FirstOrDefault(m => m != null); }
		}

		public AutoFilter AutoFilter
		{
			get { return new AutoFilter(columns); }
		}

		internal bool Contains(int row, int column)
		{
			return row >= headerRow && row <= headerRow + DataRows && column >= firstColumn && column <= LastColumn;
		}

		internal Range ColumnRange(ListColumn column, bool header)
		{
			int c = firstColumn + columns.IndexOf(column);
			return new Range(sheet, header ? headerRow : headerRow + 1, c, headerRow + DataRows, c);
		}

		internal int IndexOf(ListColumn column)
		{
			return columns.IndexOf(column) + 1;
		}

		/// <summary>Inserts a column at the position (from 1), moving the cells of the table's rows right.</summary>
		internal ListColumn AddColumn(int position, string name)
		{
			int column = firstColumn + position - 1;
			if (position <= columns.Count)
				sheet.ShiftCells(headerRow, headerRow + DataRows, column, 1);
			if (string.IsNullOrEmpty(name))
			{
				int number = position;
				while (columns.Any(c => c.Name == "Column" + number))
					number++;
				name = "Column" + number;
			}
			var listColumn = new ListColumn(this);
			columns.Insert(position - 1, listColumn);
			sheet.SetValue(headerRow, column, name);
			return listColumn;
		}

		internal void DeleteColumn(ListColumn listColumn)
		{
			int column = firstColumn + columns.IndexOf(listColumn);
			sheet.Clear(headerRow, column, headerRow + DataRows, column);
			sheet.ShiftCells(headerRow, headerRow + DataRows, column + 1, -1);
			columns.Remove(listColumn);
		}

		/// <summary>Grows or shrinks the data rows (at least one stays); rows given up are emptied.</summary>
		internal void SetDataRows(int rows)
		{
			rows = Math.Max(1, rows);
			if (rows < DataRows)
				sheet.Clear(headerRow + rows + 1, firstColumn, headerRow + DataRows, LastColumn);
			DataRows = rows;
		}
	}

	public class ListColumns : IEnumerable
	{
		readonly ListObject table;
		readonly List<ListColumn> columns;

		internal ListColumns(ListObject table, List<ListColumn> columns)
		{
			this.table = table;
			this.columns = columns;
		}

		public int Count
		{
			get { return columns.Count; }
		}

		/// <summary>By position (from 1) or by name.</summary>
		public ListColumn this[object Index]
		{
			get
			{
				var name = Index as string;
				ListColumn column = name != null ? columns.FirstOrDefault(c => c.Name == name) : columns[Convert.ToInt32(Index) - 1];
				if (column == null)
					throw new ArgumentException("No column " + name);
				return column;
			}
		}

		/// <summary>A new column at the position (from 1), or after the last one.</summary>
		public ListColumn Add(object Position = null, object AlwaysInsert = null)
		{
			return table.AddColumn(Position is int ? (int)Position : columns.Count + 1, null);
		}

		public IEnumerator GetEnumerator()
		{
			return columns.ToList().GetEnumerator();
		}
	}

	public class ListColumn
	{
		readonly ListObject table;

		internal ListColumn(ListObject table)
		{
			this.table = table;
			XPath = new XPath();
			Filter = new Filter();
		}

		public object Parent
		{
			get { return table; }
		}

		public int Index
		{
			get { return table.IndexOf(this); }
		}

		/// <summary>The text of the column's header cell.</summary>
		public string Name
		{
			get { return Convert.ToString(Range[1].Value); }
			set { Range[1].Value = value; }
		}

		/// <summary>The header cell and the data cells.</summary>
		public Range Range
		{
			get { return table.ColumnRange(this, true); }
		}

		public Range DataBodyRange
		{
			get { return table.ColumnRange(this, false); }
		}

		public XPath XPath { get; private set; }

		internal Filter Filter { get; private set; }

		internal void SetFilter(object criteria1, XlAutoFilterOperator op, object criteria2)
		{
			Filter = new Filter(criteria1, op, criteria2);
		}

		public void Delete()
		{
			table.DeleteColumn(this);
		}
	}

	/// <summary>The binding of a table column to an element of an XML map.</summary>
	public class XPath
	{
		public XmlMap Map { get; private set; }

		/// <summary>The element's path, or null when the column is not mapped.</summary>
		public string Value { get; private set; }

		/// <summary>Whether the column is bound to a repeating element.</summary>
		public bool Repeating { get; private set; }

		public void SetValue(XmlMap Map, string XPath, object SelectionNamespace = null, object Repeating = null)
		{
			if (Map == null || string.IsNullOrEmpty(XPath))
				throw new ArgumentException("A map and a path are needed.");
			this.Map = Map;
			Value = XPath;
			this.Repeating = Repeating is bool && (bool)Repeating;
		}

		public void Clear()
		{
			Map = null;
			Value = null;
			Repeating = false;
		}
	}

	public class AutoFilter
	{
		internal AutoFilter(List<ListColumn> columns)
		{
			Filters = new Filters(columns);
		}

		public Filters Filters { get; private set; }
	}

	public class Filters
	{
		readonly List<ListColumn> columns;

		internal Filters(List<ListColumn> columns)
		{
			this.columns = columns;
		}

		public int Count
		{
			get { return columns.Count; }
		}

		/// <summary>The filter of the column at the position (from 1).</summary>
		public Filter this[int Index]
		{
			get { return columns[Index - 1].Filter; }
		}
	}

	/// <summary>A column's filter; its criteria and operator can be read only while it is on, as in Excel.</summary>
	public class Filter
	{
		readonly object criteria1, criteria2;
		readonly XlAutoFilterOperator op;

		internal Filter()
		{
		}

		internal Filter(object criteria1, XlAutoFilterOperator op, object criteria2)
		{
			On = true;
			this.criteria1 = criteria1;
			this.op = op;
			this.criteria2 = criteria2;
		}

		public bool On { get; private set; }

		public object Criteria1
		{
			get { return On ? criteria1 : throw new InvalidOperationException("The filter is off."); }
		}

		public object Criteria2
		{
			get { return On && criteria2 != null ? criteria2 : throw new InvalidOperationException("The filter has no second criterion."); }
		}

		public XlAutoFilterOperator Operator
		{
			get { return On ? op : throw new InvalidOperationException("The filter is off."); }
		}
	}
}
