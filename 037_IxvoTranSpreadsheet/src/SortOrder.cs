namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies the sorting order of the data elements.
	/// </summary>
	public enum SortOrder
	{
		/// <summary>
		/// Sort data elements in an ascending order.
		/// </summary>
		Ascending,

		/// <summary>
		/// Sort data elements in an descending order.
		/// </summary>
		Descending
	}
}
