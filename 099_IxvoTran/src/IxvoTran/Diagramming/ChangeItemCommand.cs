namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a command that changes an item's write properties.
	/// </summary>
	public class ChangeItemCommand : Command
	{
		DiagramItemState itemOldState;
		DiagramItem item;

		/// <summary>
		/// Creates a new command that changes an item's write properties.
		/// </summary>
		/// <param name="diagram">Parent diagram of the action.</param>
		/// <param name="item">The item that can be changed.</param>
		public ChangeItemCommand(
			Diagram diagram,
			DiagramItem item)
			: base(diagram)
		{
			// The state is taken at construction, so the command must be created before the item
			// is changed.
			itemOldState = item.SaveState();
			this.item = item;
		}

		/// <summary>
		/// Executes some action.
		/// </summary>
		/// <remarks>
		/// Nothing to do here, the execution of the action itself is not recorded; only changes in the state
		/// of the selected items are recorded.
		/// </remarks>
		public override void Execute()
		{
		}

		/// <summary>
		/// Returns the diagram items to their old state.
		/// </summary>
		public override void Undo()
		{
			undoRedo();
		}

		/// <summary>
		/// Returns the diagram items to their new state.
		/// </summary>
		public override void Redo()
		{
			undoRedo();
		}

		private void undoRedo()
		{
			// Undo and Redo both swap the current and saved states, so each call toggles between
			// the old and new state and the two must alternate.
			DiagramItemState temp = item.SaveState();
			item.RestoreState(itemOldState);
			itemOldState = temp;
		}
	}
}
