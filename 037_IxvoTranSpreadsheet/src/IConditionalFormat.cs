namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A conditional formatting rule: when it holds for a cell, its <see cref="Style"/> is applied
	/// over the cell's own style.
	/// </summary>
	public interface IConditionalFormat
	{
		/// <summary>
		/// Removes the rule from the conditional formats of its style.
		/// </summary>
		void Reset();

		/// <summary>
		/// Checks whether the rule holds for the specified cell and value.
		/// </summary>
		bool Check(Workbook workbook, Cell cell, object cellValue);

		/// <summary>
		/// Gets or sets how the rule decides whether it holds.
		/// </summary>
		ConditionalFormatType Type { get; set; }

		/// <summary>
		/// Gets or sets the operator that compares the cell value with <see cref="First"/> and <see cref="Second"/>.
		/// </summary>
		ComparisonOperator Operator { get; set; }

		/// <summary>
		/// Gets or sets the first argument (a value or a formula), in the worksheet's locale.
		/// </summary>
		string First { get; set; }

		/// <summary>
		/// Gets or sets the first argument in locale-neutral form.
		/// </summary>
		string FirstInvariant { get; set; }

		/// <summary>
		/// Gets or sets the second argument (a value or a formula), in the worksheet's locale.
		/// </summary>
		string Second { get; set; }

		/// <summary>
		/// Gets or sets the second argument in locale-neutral form.
		/// </summary>
		string SecondInvariant { get; set; }

		/// <summary>
		/// Gets the style applied to the cells for which the rule holds.
		/// </summary>
		IStyle Style { get; }
	}
}
