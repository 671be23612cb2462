namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Specifies whether a button raises its click once, or repeatedly while it is held down.
	/// Written from its callers (ButtonComponent).
	/// </summary>
	public enum ButtonType
	{
		Normal,
		Repeat
	}
}
