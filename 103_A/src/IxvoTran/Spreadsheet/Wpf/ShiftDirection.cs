namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies the direction in which cells are shifted when calling InsertCell and DeleteCell methods.
	/// </summary>
	public enum ShiftDirection
	{
		/// <summary>
		/// The cells are shifted up. 
		/// </summary>
		Up,

		/// <summary>
		/// The cells are shifted left.
		/// </summary>
		Left
	}
}
