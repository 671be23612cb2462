namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/LinkCrossings.cs (other platform's copy).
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
