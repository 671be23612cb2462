namespace IxvoTran.Diagramming.Wpf.Layout
{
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
