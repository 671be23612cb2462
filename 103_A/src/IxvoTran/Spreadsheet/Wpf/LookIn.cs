namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Provides options to specify what to search in: the formulas or the formula results.
	/// </summary>
	public enum LookIn
	{
		/// <summary>
		/// Usually, an inner expression of the formula.
		/// </summary>
		Formula,

		/// <summary>
		/// A value that results from calculating the formula.
		/// </summary>
		Value
	};
}
