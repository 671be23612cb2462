namespace IxvoTran.Diagramming.Animations
{
	/// <summary>
	/// Identifies the appearance value an item animation overrides on its item while it runs
	/// (DiagramItem.eco sets it, DiagramItem.ecq drops it). Written from its callers, the
	/// animations of this namespace.
	/// </summary>
	internal enum Command2
	{
		FillColor,
		StrokeColor,
		Opacity,
		Location,
		Bounce,
		Pulse,
		Shake
	}
}
