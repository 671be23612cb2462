/// <summary>
/// The mouse action that a gauge passes down its element tree with the mouse position.
/// </summary>
internal enum MouseAction
{
	/// <summary>
	/// A mouse button was pressed.
	/// </summary>
	MouseDown,

	/// <summary>
	/// The mouse moved.
	/// </summary>
	MouseMove,

	/// <summary>
	/// A mouse button was released.
	/// </summary>
	MouseUp,

	/// <summary>
	/// A button was pressed and released on the same element.
	/// </summary>
	Click
}
