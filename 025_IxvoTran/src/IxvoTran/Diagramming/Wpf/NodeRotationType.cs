namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how node rotation is performed.
	/// </summary>
	public enum NodeRotationType
	{
		Instant = 0,
		Animated = 1,
		/// <summary>
		/// None is 2, not 0, so default(NodeRotationType) is Instant.
		/// </summary>
		None = 2
	}
}
