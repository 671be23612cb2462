namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides a command to undo/redo AddItem action.
	/// </summary>
	public class AddItemCommand : Command
	{
		/// <summary>
		/// Initializes a new instance of <see cref="AddItemCommand"/> class.
		/// </summary>
		/// <param name="diagram">The diagram to which the item is added.</param>
		/// <param name="item">The item being added.</param>
		public AddItemCommand(Diagram diagram, DiagramItem item) : base(diagram)
		{
			this.item = item;
		}

		/// <summary>
		/// Execute and Redo both add the same item instance, so undo and redo cycles keep its
		/// identity.
		/// </summary>
		public override void Execute()
		{
			Diagram.DoAddItem(item);
		}

		public override void Undo()
		{
			// Removes the exact item instance that was added. The false argument is passed to
			// DoRemoveItem as given.
			Diagram.DoRemoveItem(item, false);
		}

		public override void Redo()
		{
			Diagram.DoAddItem(item);
		}

		private DiagramItem item;
	}
}
