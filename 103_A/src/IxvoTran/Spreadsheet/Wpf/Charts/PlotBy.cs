namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	/// <summary>
	/// Specifies the direction in which a chart is plotted.
	/// </summary>
	public enum PlotBy
	{
		/// <summary>
		/// The chart is plotted by rows, which means that values and categories
		/// that belong to the same series are located in the same row.
		/// </summary>
		Row,

		/// <summary>
		/// The chart is plotted by columns, which means that values and categories
		/// that belong to the same series are located in the same column.
		/// </summary>
		Column
	}
}
