namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/RelativeToLink.cs (WPF copy).
	/// <summary>
	/// Specifies what a link label is positioned relative to.
	/// </summary>
	public enum RelativeToLink
	{
		Segment = 0,
		ControlPoint = 1,
		LinkLength = 2
	}
}
