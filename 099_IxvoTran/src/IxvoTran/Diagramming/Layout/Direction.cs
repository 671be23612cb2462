namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/Direction.cs (other platform's copy).
	/// <summary>
	/// Specifies layout direction.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Straight is 0, so default(Direction) equals Straight.
		/// </summary>
		Straight = 0,
		Reversed = 1
	}
}
