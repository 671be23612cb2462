namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Which drop targets a docking guide shows: the centred cross of five (DefaultWithMarker)
	/// over a window, or a single edge target (top, left, right or bottom) at the side of the
	/// dock control.
	/// </summary>
	public enum DockHandlerType
	{
		DefaultWithMarker,
		DefaultWithoutMarker,
		LeftWithoutMarker,
		RightWithoutMarker,
		BottomWithoutMarker
	}
}
