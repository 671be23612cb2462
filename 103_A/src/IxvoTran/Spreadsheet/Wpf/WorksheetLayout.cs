/*
 * Holds a worksheet layout: the row and column indexes in list order, their size and mapping
 * dictionaries, arrays of cell layouts keyed by an int, and the overall width and height. The
 * constructor keeps the caller's collections by reference, so later changes to them show through
 * here. TotalWidth and TotalHeight stay 0 until set.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Media.Effects;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class WorksheetLayout
	{
	  #region Fields

	  private Worksheet worksheet;
	  private Dictionary<int, CellLayoutInfo[]> cellInfo;
	  private List<int> rows;
	  private Dictionary<int,int> rowHeights;
	  private Dictionary<int,int> rowHeightMap;
	  private List<int> columns;
	  private Dictionary<int,int> columnWidths;
	  private Dictionary<int,int> columnWidthMap;
	  private double totalWidth;
	  private double totalHeight;

	  #endregion Fields

	  #region Constructors

	  public WorksheetLayout(Worksheet worksheet, Dictionary<int, CellLayoutInfo[]> cellInfo, List<int> columns, Dictionary<int, int> columnWidths, Dictionary<int, int> columnWidthMap, List<int> rows, Dictionary<int, int> rowHeights, Dictionary<int, int> rowHeightMap)
	  {
		Worksheet = worksheet;
		CellInfo = cellInfo;
		Columns = columns;
		ColumnWidths = columnWidths;
		ColumnWidthMap = columnWidthMap;
		Rows = rows;
		RowHeights = rowHeights;
		RowHeightMap = rowHeightMap;
	  }

	  #endregion Constructors

	  #region Properties

	  public Worksheet Worksheet
	  {
		get { return this.worksheet; }
		private set { this.worksheet = value; }
	  }

	  public Dictionary<int, CellLayoutInfo[]> CellInfo
	  {
		get { return this.cellInfo; }
		private set { this.cellInfo = value; }
	  }

	  public int FirstColumn
	  {
		get
		{
		  // First and last come from list position, not from comparing values. An empty list gives
		  // 0, which a caller cannot tell apart from a real index 0 without checking Count.
		  if (Columns.Count > 0)
		  {
			return Columns[0];
		  }

		  return 0;
		}
	  }

	  public int FirstRow
	  {
		get
		{
		  if (Rows.Count > 0)
		  {
			return Rows[0];
		  }

		  return 0;
		}
	  }

	  public int LastColumn
	  {
		get
		{
		  if (Columns.Count > 0)
		  {
			return Columns[Columns.Count - 1];
		  }

		  return 0;
		}
	  }

	  public int LastRow
	  {
		get
		{
		  if (Rows.Count > 0)
		  {
			return Rows[Rows.Count - 1];
		  }

		  return 0;
		}
	  }

	  /// <summary>
	  /// Private setters fix which collections are used after construction, but their contents can
	  /// still be changed through the returned references.
	  /// </summary>
	  public List<int> Rows
	  {
		  get { return this.rows; }
		private set { this.rows = value; }
	  }

	  public Dictionary<int, int> RowHeights
	  {
		  get { return this.rowHeights; }
		private set { this.rowHeights = value; }
	  }

	  public Dictionary<int, int> RowHeightMap
	  {
		  get { return this.rowHeightMap; }
		private set { this.rowHeightMap = value; }
	  }

	  public List<int> Columns
	  {
		  get { return this.columns; }
		private set { this.columns = value; }
	  }

	  public Dictionary<int, int> ColumnWidths
	  {
		  get { return this.columnWidths; }
		private set { this.columnWidths = value; }
	  }

	  public Dictionary<int, int> ColumnWidthMap
	  {
		  get { return this.columnWidthMap; }
		private set { this.columnWidthMap = value; }
	  }

	  public double TotalWidth
	  {
		get { return this.totalWidth; }
		set { this.totalWidth = value; }
	  }

	  public double TotalHeight
	  {
		get { return this.totalHeight; }
		set { this.totalHeight = value; }
	  }

	  #endregion Properties
	}
}
