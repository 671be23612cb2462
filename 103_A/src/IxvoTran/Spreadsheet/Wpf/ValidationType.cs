namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Defines types of validation.
	/// </summary>
	public enum ValidationType
	{
		/// <summary>
		/// All values are allowed.
		/// </summary>
		AllValues,

		/// <summary>
		/// The value must be a whole number.
		/// </summary>
		WholeNumber,

		/// <summary>
		/// The value must be a decimal number.
		/// </summary>
		Decimal,

		/// <summary>
		/// The value must be a date.
		/// </summary>
		Date,

		/// <summary>
		/// The value must be a time interval.
		/// </summary>
		Time,

		/// <summary>
		/// The value must be a text.
		/// </summary>
		Text,

		/// <summary>
		/// The value must be one of the items in a list.
		/// </summary>
		List,

		/// <summary>
		/// The value must be a text of a specific length.
		/// </summary>
		TextLength
	}
}
