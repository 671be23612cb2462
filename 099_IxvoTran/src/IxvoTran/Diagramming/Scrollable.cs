using IxvoTran.Diagramming.Commands;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// An item whose content scrolls under a ScrollBarManipulator (the tree view node): the
	/// scroll bar asks it for its range and shape and tells it the new position. Written from
	/// ScrollBarManipulator, its one caller.
	/// </summary>
	internal interface Scrollable
	{
		/// <summary>
		/// Returns the shape of the item's frame, which the scroll bar follows.
		/// </summary>
		SimpleShape GetShape();

		/// <summary>
		/// Returns the largest scroll position in the given direction.
		/// </summary>
		float GetScrollbarMaximum(bool horizontal);

		/// <summary>
		/// Returns how far a page step scrolls in the given direction.
		/// </summary>
		float GetScrollbarLargeChange(bool horizontal);

		/// <summary>
		/// Scrolls the content to the position.
		/// </summary>
		void UpdateScrollPosition(float value, bool horizontal);

		/// <summary>
		/// Returns an undo command that captures the current scroll position; the scroll bar
		/// records it when the scrolling ends.
		/// </summary>
		Commands.Command CreateScrollCommand();
	}
}
