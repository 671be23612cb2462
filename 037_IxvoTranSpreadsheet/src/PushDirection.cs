namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies which direction to move the cells when you insert or delete a range.
	/// </summary>
	public enum PushDirection
	{
		/// <summary>
		/// The direction is down.
		/// </summary>
		Down,

		/// <summary>
		/// The direction is right.
		/// </summary>
		Right
	}
}
