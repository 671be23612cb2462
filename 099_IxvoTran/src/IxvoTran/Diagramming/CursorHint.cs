namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/CursorHint.cs (WPF copy); the values
	// after DontChange are the ones the WinForms core and view (121) use beside them.
	/// <summary>
	/// Tells the view which mouse cursor to show over a point of the diagram.
	/// </summary>
	public enum CursorHint
	{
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
		DontChange = 11,
		/// <summary>
		/// No particular cursor: the view keeps looking (label, manipulator, behavior).
		/// </summary>
		CursorDefault = 12,
		/// <summary>
		/// The view's default cursor.
		/// </summary>
		Default = 13,
		Crosshair = 14,
		Pan = 15,
		RectPan = 16,
		NotAllowed = 17,
		/// <summary>
		/// Over a point where a link being drawn snaps to a node.
		/// </summary>
		Magnet = 18,
		/// <summary>
		/// Over a node where a new link can start.
		/// </summary>
		LinkPointer = 19
	}
}
