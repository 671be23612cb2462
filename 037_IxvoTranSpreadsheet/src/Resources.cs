namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Messages and default texts of the worksheet collections and charts (looked up by name).
	/// </summary>
	internal static class Resources
	{
		internal const string InvalidInsertCount = "The number of columns to insert must be positive.";
		internal const string InvalidInsertColumn = "The column to insert at is out of range.";
		internal const string ColumnCountLimit = "The worksheet cannot hold more columns.";
		internal const string InvalidRemoveCount = "The number of columns to remove must be positive.";
		internal const string InvalidRemoveColumn = "The column to remove is out of range.";
		internal const string InvalidMoveCount = "The number of columns to move must be positive.";
		internal const string InvalidMoveSource = "The columns to move are out of range.";
		internal const string InvalidMoveTarget = "The column to move to is out of range.";
		internal const string DefaultSeriesName = "Series {0}";
		internal const string DefaultDataSeriesName = "Series 1";
		internal const string DefaultDataSeriesName2 = "Series 2";
		internal const string ChartCell = "={0}!${1}${2}";
		internal const string ChartRange = "={0}!${1}${2}:${3}${4}";
	}
}
