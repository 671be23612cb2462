namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Identifies the keys a manipulator or a node component receives in OnKeyDown. The values
	/// are those of System.Windows.Forms.Keys, so that the WinForms view hands a key code on by
	/// casting it. Written from its callers (Manipulator, Manipulators.Button, ButtonComponent).
	/// </summary>
	public enum Key
	{
		None = 0,
		Back = 8,
		Tab = 9,
		Enter = 13,
		Escape = 27,
		Space = 32,
		PageUp = 33,
		PageDown = 34,
		End = 35,
		Home = 36,
		Left = 37,
		Up = 38,
		Right = 39,
		Down = 40,
		Delete = 46,
		Shift = 0x10000,
		Control = 0x20000,
		Alt = 0x40000
	}
}
