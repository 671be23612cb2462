namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/MouseButton.cs (other platform's copy).
	/// <summary>
	/// Identifies mouse buttons.
	/// </summary>
	public enum MouseButton
	{
		None = 0,
		/// <summary>
		/// Each button is one bit, 2^20 to 2^24; Left is 0x100000.
		/// </summary>
		Left = 1048576,
		Right = 2097152,
		Middle = 4194304,
		XButton1 = 8388608,
		XButton2 = 16777216
	}
}
