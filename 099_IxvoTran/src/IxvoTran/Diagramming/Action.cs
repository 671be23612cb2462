namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Action.cs (WPF copy), with the
	// AdjustHandle value the WinForms view's PanBehavior starts interactions with.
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
		Split,

		/// <summary>
		/// An adjustment handle of the item is being dragged.
		/// </summary>
		AdjustHandle
	}
}
