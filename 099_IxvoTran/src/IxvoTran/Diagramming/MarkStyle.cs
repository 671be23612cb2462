namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/MarkStyle.cs (other platform's copy),
	// for AnchorPoint.MarkStyle, which the web converters (141's AnchorPointConverter) carry.
	/// <summary>
	/// Specifies how an anchor point is marked.
	/// </summary>
	public enum MarkStyle
	{
		None = 0,
		Cross = 1,
		X = 2,
		Circle = 3,
		Rectangle = 4,
		Custom = 5
	}
}
