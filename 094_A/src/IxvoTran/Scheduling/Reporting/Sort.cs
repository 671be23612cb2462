namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Specifies how the rows of a report are sorted by a column.
	/// </summary>
	public enum Sort
	{
		/// <summary>
		/// The column does not sort the rows.
		/// </summary>
		None,
		/// <summary>
		/// The rows are sorted by the column's values in ascending order.
		/// </summary>
		Ascending,
		/// <summary>
		/// The rows are sorted by the column's values in descending order.
		/// </summary>
		Descending
	}
}
