namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// The visual state of an <see cref="IxvoTranButton"/>.
	/// </summary>
	public enum ButtonState
	{
		Normal,
		MouseOver,
		Pressed
	}
}
