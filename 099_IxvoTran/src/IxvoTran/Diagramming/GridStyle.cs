namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/GridStyle.cs (other platform's copy).
	/// <summary>
	/// Specifies how the alignment grid is drawn.
	/// </summary>
	public enum GridStyle
	{
		/// <summary>
		/// Points is 0, so default(GridStyle) equals Points.
		/// </summary>
		Points = 0,
		Lines = 1
	}
}
