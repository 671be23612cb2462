namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies what happens when the Delete key is pressed.
	/// </summary>
	public enum DelKeyAction
	{
		/// <summary>
		/// None is 0, so default(DelKeyAction) equals None.
		/// </summary>
		None = 0,
		DeleteActiveItem = 1,
		DeleteSelectedItems = 2
	}
}
