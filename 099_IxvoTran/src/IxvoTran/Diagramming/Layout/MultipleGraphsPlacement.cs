namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/MultipleGraphsPlacement.cs (other platform's copy).
	/// <summary>
	/// Specifies how disconnected graphs are placed.
	/// </summary>
	public enum MultipleGraphsPlacement
	{
		Vertical = 0,
		Horizontal = 1,
		MinimalArea = 2,
		/// <summary>
		/// Sorted variants, 3 to 6, follow MinimalArea; Vertical and Horizontal keep 0 and 1.
		/// </summary>
		VerticalSortDescending = 3,
		VerticalSortAscending = 4,
		HorizontalSortDescending = 5,
		HorizontalSortAscending = 6
	}
}
