namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how link crossings are drawn.
	/// </summary>
	public enum LinkCrossings
	{
		/// <summary>
		/// Straight is 0, so default(LinkCrossings) equals Straight.
		/// </summary>
		Straight = 0,
		Arcs = 1,
		Cut = 2
	}
}
