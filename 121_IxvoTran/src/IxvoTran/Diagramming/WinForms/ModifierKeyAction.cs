namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Specifies what a modifier key does while the user works with the mouse in a diagram view
	/// (see <see cref="ModifierKeyActions"/>).
	/// </summary>
	public enum ModifierKeyAction
	{
		/// <summary>
		/// The key does nothing.
		/// </summary>
		None,

		/// <summary>
		/// Clicked items are added to the selection or removed from it.
		/// </summary>
		ExtendSelection,

		/// <summary>
		/// Moved items keep to the horizontal or the vertical direction.
		/// </summary>
		ConstrainMovement,

		/// <summary>
		/// Links follow their nodes.
		/// </summary>
		FollowLinks,

		/// <summary>
		/// The current behavior is overridden: a handle of the active item is not taken.
		/// </summary>
		OverrideBehavior
	}
}
