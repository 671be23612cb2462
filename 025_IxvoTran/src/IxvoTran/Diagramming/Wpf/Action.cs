namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Defines valid Diagram item action types.
	/// </summary>
	public enum Action
	{
		/// <summary>
		/// No specific action - the item has been clicked.
		/// </summary>
		None,

		/// <summary>
		/// The item is being created.
		/// </summary>
		Create,

		/// <summary>
		/// The item is being modified.
		/// </summary>
		Modify,

		/// <summary>
		/// The item is being split.
		/// </summary>
		Split
	}
}
