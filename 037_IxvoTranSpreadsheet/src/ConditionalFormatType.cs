namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies how a conditional format decides whether it applies to a cell.
	/// </summary>
	public enum ConditionalFormatType
	{
		/// <summary>
		/// The cell value is compared with First (and Second) by the Operator.
		/// </summary>
		CellValue,

		/// <summary>
		/// The formula in First is evaluated for the cell; a true result applies the format.
		/// </summary>
		Expression,

		/// <summary>
		/// The name 080's dialogs use for <see cref="CellValue"/>.
		/// </summary>
		Cell = CellValue,

		/// <summary>
		/// The name 080's conditional format dialog uses for <see cref="CellValue"/>.
		/// </summary>
		Simple = CellValue,

		/// <summary>
		/// The name 080's dialogs use for <see cref="Expression"/>.
		/// </summary>
		Formula = Expression
	}
}
