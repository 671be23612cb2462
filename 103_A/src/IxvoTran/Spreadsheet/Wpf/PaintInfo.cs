using System.Collections.Generic;
using System.Windows;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Accessor for the grid of cells to paint.
	/// </summary>
	/// <remarks>
	/// Regular cells are accessible directly by their col and row.
	/// Master merged cells are also accessible directly by their col and row,
	/// overflown cells must be accessed via their master cells using the OverflowInfo property.
	/// Inner merged cells must be accessed via their master cells using the MergeInfo property.
	/// When the CellInfo is populated all master and regular cells must be accessed only via CellInfo,
	/// since this is where the additional measurements are made.
	/// </remarks>
	/// <seealso cref="CellPaintInfo.OverflowInfo"/>
	/// <seealso cref="CellPaintInfo.MergeInfo"/>
	internal class PaintInfo
	{
		/// <summary>
		/// Initializes a new instance of the PaintInfo class.
		/// </summary>
		public PaintInfo(
			Worksheet worksheet,
			Dictionary<int, CellPaintInfo[]> cellInfo,
			List<int> columns, Dictionary<int, int> columnWidths, Dictionary<int, int> columnWidthMap,
			List<int> rows, Dictionary<int, int> rowHeights, Dictionary<int, int> rowHeightMap)
		{
			Worksheet = worksheet;
			// Stored by reference, not copied; later changes to these collections by the caller
			// show through this instance.
			CellInfo = cellInfo;
			Columns = columns;
			ColumnWidths = columnWidths;
			ColumnWidthMap = columnWidthMap;
			Rows = rows;
			RowHeights = rowHeights;
			RowHeightMap = rowHeightMap;
		}

		/// <summary>
		/// Gets associated worksheet.
		/// </summary>
		public Worksheet Worksheet
		{
			get; private set;
		}

		/// <summary>
		/// Gets 2D array of CellPaintInfo instances indexed by row and column.
		/// </summary>
		public Dictionary<int, CellPaintInfo[]> CellInfo
		{
			// Keyed by row; each array holds the row's cells by column, so a lookup needs both the
			// row key and a column position.
			get; private set;
		}

		/// <summary>
		/// Gets the first visible column(index).
		/// </summary>
		public int FirstColumn
		{
			// When no column is visible this returns 0, which is also a valid column index, so
			// check Columns.Count to tell an empty view from one starting at column 0.
			get { return Columns.Count > 0 ? Columns[0] : 0; }
		}

		/// <summary>
		/// Gets the first visible row(index).
		/// </summary>
		public int FirstRow
		{
			// As with FirstColumn, an empty Rows list yields 0, indistinguishable from a view
			// whose first row is 0.
			get { return Rows.Count > 0 ? Rows[0] : 0; }
		}

		/// <summary>
		/// Gets the last visible column(index).
		/// </summary>
		public int LastColumn
		{
			// Assumes Columns is in ascending order; the last list entry is taken as the rightmost
			// visible column.
			get { return Columns.Count > 0 ? Columns[Columns.Count - 1] : 0; }
		}

		/// <summary>
		/// Gets the last visible row(index).
		/// </summary>
		public int LastRow
		{
			// Assumes Rows is in ascending order; an empty list yields 0.
			get { return Rows.Count > 0 ? Rows[Rows.Count - 1] : 0; }
		}

		/// <summary>
		/// Gets a list of visible rows(indices).
		/// </summary>
		public List<int> Rows
		{
			get; private set;
		}

		/// <summary>
		/// Gets a dictionary with the visible rows and their heights.
		/// </summary>
		public Dictionary<int, int> RowHeights
		{
			get; private set;
		}

		/// <summary>
		/// Gets a map of all rows and their heights (visible and hidden).
		/// </summary>
		public Dictionary<int, int> RowHeightMap
		{
			get; private set;
		}

		/// <summary>
		/// Gets a list of visible columns(indices).
		/// </summary>
		public List<int> Columns
		{
			get; private set;
		}

		/// <summary>
		/// Gets a dictionary with the visible columns and their widths.
		/// </summary>
		public Dictionary<int, int> ColumnWidths
		{
			get; private set;
		}

		/// <summary>
		/// Gets a map of all columns and their widths (visible and hidden).
		/// </summary>
		public Dictionary<int, int> ColumnWidthMap
		{
			get; private set;
		}

		/// <summary>
		/// Gets or sets total width of all cells.
		/// </summary>
		public double TotalWidth
		{
			// Not set by the constructor; stays 0 until the layout code assigns it.
			get; set;
		}

		/// <summary>
		/// Gets or sets total height of all cells.
		/// </summary>
		public double TotalHeight
		{
			get; set;
		}
	}
}
