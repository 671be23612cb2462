namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A direction in the grid, in which cells are shifted, filled or navigated.
	/// </summary>
	public enum Direction
	{
		/// <summary>No direction.</summary>
		None,
		/// <summary>Towards lower column indices.</summary>
		Left,
		/// <summary>Towards lower row indices.</summary>
		Up,
		/// <summary>Towards higher column indices.</summary>
		Right,
		/// <summary>Towards higher row indices.</summary>
		Down
	}
}
