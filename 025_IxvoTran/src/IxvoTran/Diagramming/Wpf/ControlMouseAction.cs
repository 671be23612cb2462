namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how mouse input on hosted controls is handled.
	/// </summary>
	public enum ControlMouseAction
	{
		/// <summary>
		/// PassToControl is 0 and is therefore the default(ControlMouseAction) value.
		/// </summary>
		PassToControl = 0,
		SelectNode = 1,
		IgnoreControl = 2
	}
}
