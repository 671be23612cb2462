namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies the direction in which cells are pushed when pasting a clipboard.
	/// </summary>
	public enum PushDirection
	{
		/// <summary>
		/// Existing cells are pushed down. 
		/// </summary>
		Down, 

		/// <summary>
		/// Existing cells are pushed to the right.
		/// </summary>
		Right
	}
}
