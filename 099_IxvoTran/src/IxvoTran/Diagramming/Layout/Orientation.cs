namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/Orientation.cs (other platform's copy).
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
