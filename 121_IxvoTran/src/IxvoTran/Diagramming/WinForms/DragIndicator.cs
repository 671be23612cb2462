namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Specifies how a diagram view shows an item dragged over it from a list control.
	/// </summary>
	public enum DragIndicator
	{
		/// <summary>
		/// The system's drag cursors only.
		/// </summary>
		None,

		/// <summary>
		/// The dragged item is shown instead of the copy cursor.
		/// </summary>
		Item,

		/// <summary>
		/// An indicator is shown beside the system's drag cursors.
		/// </summary>
		Additional
	}
}
