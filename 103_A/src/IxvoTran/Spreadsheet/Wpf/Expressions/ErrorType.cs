namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Defines types of errors.
	/// </summary>
	public enum ErrorType
	{
		/// <summary>
		/// No error.
		/// </summary>
		None,

		/// <summary>
		/// Intersection of two cell ranges is empty.
		/// </summary>
		Null,

		/// <summary>
		/// Division by zero is attempted.
		/// </summary>
		Div0,

		/// <summary>
		/// Wrong type of an argument or operand, or an invalid argument value.
		/// </summary>
		Value,

		/// <summary>
		/// Invalid cell reference.
		/// </summary>
		Ref,

		/// <summary>
		/// A string evaluates to no name or an unrecognized name.
		/// </summary>
		Name,

		/// <summary>
		/// Invalid numeric data or argument.
		/// </summary>
		Num,

		/// <summary>
		/// A value is not available.
		/// </summary>
		NA,

		/// <summary>
		/// Some other error occurred.
		/// </summary>
		General
	}
}
