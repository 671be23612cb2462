namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/SelectionStyle.cs (other platform's copy).
	/// <summary>
	/// Specifies how selection is displayed.
	/// </summary>
	public enum SelectionStyle
	{
		/// <summary>
		/// SelectionHandles is 0, so default(SelectionStyle) equals SelectionHandles.
		/// </summary>
		SelectionHandles = 0,
		Frame = 1
	}
}
