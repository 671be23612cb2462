namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies which direction to move the cells when you insert or delete a range.
	/// </summary>
	public enum ShiftDirection
	{
		/// <summary>
		/// The direction is up.
		/// </summary>
		Up,

		/// <summary>
		/// The direction is left.
		/// </summary>
		Left
	}
}
