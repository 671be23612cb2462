using System;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// The mouse state of a button, a bitmask: Pushed while the left button is held on it,
	/// Hovered while the pointer is over it. Pressed, Over and MouseOver are the names other
	/// callers read the same two flags by.
	/// </summary>
	[Flags]
	public enum ButtonStates
	{
		None = 0,
		Pushed = 1,
		Pressed = Pushed,
		Hovered = 2,
		Over = Hovered,
		MouseOver = Hovered
	}
}
