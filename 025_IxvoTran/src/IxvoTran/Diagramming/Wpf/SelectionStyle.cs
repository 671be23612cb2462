namespace IxvoTran.Diagramming.Wpf
{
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
