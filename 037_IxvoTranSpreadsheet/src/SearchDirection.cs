namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies the search direction.
	/// </summary>
	public enum SearchDirection
	{
		/// <summary>
		/// Cells are searched for in a forward direction, moving downwards, or to the right in a <see cref="Worksheet.Range"/>.
		/// </summary>
		Forward,

		/// <summary>
		/// Cells are searched for in the direction opposite to <see cref="Forward"/>, moving upwards, or to the left in a <see cref="Worksheet.Range"/>.
		/// </summary>
		Backward,

		/// <summary>Name used by the WinForms dialogs (080).</summary>
		Forwards = Forward,

		/// <summary>Name used by the WinForms dialogs (080).</summary>
		Backwards = Backward
	}
}
