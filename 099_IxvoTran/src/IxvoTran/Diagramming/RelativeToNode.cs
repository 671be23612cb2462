namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/RelativeToNode.cs (other platform's copy).
	/// <summary>
	/// Specifies to which part of a node a position is relative.
	/// </summary>
	public enum RelativeToNode
	{
		/// <summary>
		/// Edge is 0, so default(RelativeToNode) equals Edge.
		/// </summary>
		Edge = 0,
		Corner = 1,
		Center = 2
	}
}
