namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Identifies the kind of cursor to display.
	/// </summary>
	public enum CursorHint
	{
		/// <summary>
		/// Move is 0 and the default; DontChange is the highest value, 11.
		/// </summary>
		Move = 0,
		Rotate = 1,
		HorizontalResize = 2,
		VerticalResize = 3,
		DiagonalResize = 4,
		CounterDiagonalResize = 5,
		DrawLink = 6,
		Pointer = 7,
		AllowLink = 8,
		DisallowLink = 9,
		Disallow = 10,
		DontChange = 11
	}
}
