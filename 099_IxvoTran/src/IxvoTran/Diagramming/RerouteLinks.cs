namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/RerouteLinks.cs (WPF copy).
	/// <summary>
	/// Specifies when links are routed again.
	/// </summary>
	[System.Flags]
	public enum RerouteLinks
	{
		Never = 0,
		WhenModified = 1,
		WhenIntersectNode = 2,
		WhileCreating = 4,
		WhileModifying = 8
	}
}
