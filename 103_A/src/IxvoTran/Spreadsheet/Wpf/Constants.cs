namespace IxvoTran.Spreadsheet.Wpf
{
	using System.ComponentModel;
	using System.Windows;

	/// <summary>
	/// These limits are read by other code; MaxOutlineLevel bounds ColumnStyle.Group.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class Constants
	{
		/// <summary>
		/// The number of columns in a worksheet. This constant is read-only. 
		/// </summary>
		public static readonly int MaxColumn = 1024;
		public static readonly int MaxExcelColumn = 16384;

		/// <summary>
		/// Max column letter
		/// </summary>
		public static readonly string MaxColumnLetter = CellIndex.GetColumnLetter(MaxColumn - 1);

		/// <summary>
		/// The number of rows in a worksheet. This constant is read-only.
		/// </summary>
		public static readonly int MaxRow = 1048576;

		/// <summary>
		/// The maximum function params that will be recognized by the compiler.
		/// </summary>
		public static readonly int MaxFunctionParams = 64;

		/// <summary>
		/// The default column width
		/// </summary>
		public static readonly Measure DefaultColumnWidth = new Measure(48, MeasureUnit.Point);

		/// <summary>
		/// The default row height
		/// </summary>
		public static readonly Measure DefaultRowHeight = new Measure(14.25, MeasureUnit.Point);

		/// <summary>
		/// The default column header height
		/// </summary>
		public static readonly int DefaultColumnHeaderHeight = 18;

		/// <summary>
		/// The default row header width
		/// </summary>
		public static readonly int DefaultRowHeaderWidth = 32;

		/// <summary>
		/// Max frozen column count is is the maximum number columns in a worksheet that can be frozen at once. This constant is read-only.
		/// </summary>
		public static readonly int MaxFrozenColumnCount = 20;

		/// <summary>
		/// Max frozen row count is the maximum number rows in a worksheet that can be frozen at once. This constant is read-only.
		/// </summary>
		public static readonly int MaxFrozenRowCount = 20;

		/// <summary>
		/// The object move threshold
		/// </summary>
		public static readonly int ObjectMoveThreshold = 4;

		/// <summary>
		/// The maximum value for an outline level
		/// </summary>
		public static int MaxOutlineLevel = 8;

		/// <summary>
		/// Used as an available size when measuring cell content to get the desired size.
		/// </summary>
		public static Size InfiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
	}
}
