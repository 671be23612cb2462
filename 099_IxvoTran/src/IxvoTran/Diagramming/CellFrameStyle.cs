namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/CellFrameStyle.cs (other platform's copy).
	/// <summary>
	/// Specifies the frame style of table cells.
	/// </summary>
	public enum CellFrameStyle
	{
		/// <summary>
		/// None is 0, so default(CellFrameStyle) equals None.
		/// </summary>
		None = 0,
		Simple = 1,
		System3D = 2
	}
}
