namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies when links are rerouted.
	/// </summary>
	public enum RerouteLinks
	{
		Never = 0,
		/// <summary>
		/// Nonzero values are distinct bits 1 to 8, though [Flags] is absent.
		/// </summary>
		WhenModified = 1,
		WhenIntersectNode = 2,
		WhileCreating = 4,
		WhileModifying = 8
	}
}
