namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Specifies layout orientation.
	/// </summary>
	public enum Orientation
	{
		/// <summary>
		/// Vertical is 0 here but 2 in Wpf.Orientation; convert by name, not by cast.
		/// </summary>
		Vertical = 0,
		Horizontal = 1
	}
}
