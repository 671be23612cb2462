namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Specifies the interaction state a button is drawn in. Written from its callers
	/// (ButtonComponent, CheckBoxComponent, Manipulators.Button).
	/// </summary>
	public enum ButtonState
	{
		Normal,
		Hovered,
		Pressed
	}
}
