namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Defines criterion operators.
	/// </summary>
	internal enum CriterionOp
	{
		/// <summary>
		/// Equal criterion.
		/// </summary>
		Equal,

		/// <summary>
		/// Not equal criterion.
		/// </summary>
		NotEqual,

		/// <summary>
		/// Less than criterion.
		/// </summary>
		LessThan,

		/// <summary>
		/// Less than or equal criterion.
		/// </summary>
		LessThanOrEqual,

		/// <summary>
		/// Greater than criterion.
		/// </summary>
		GreaterThan,

		/// <summary>
		/// Greater than or equal criterion.
		/// </summary>
		GreaterThanOrEqual
	}
}
