namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Defines a command for removing an item from a diagram.
	/// </summary>
	public class RemoveItemCommand : Command {

		private DiagramItem item;

		/// <summary>
		///  Initializes a new instance of the <see cref="RemoveItemCommand"/> class.
		/// </summary>
		/// <param name="diagram">The diagram associated with the command.</param>
		/// <param name="item">The item to remove.</param>
		public RemoveItemCommand (Diagram diagram, DiagramItem item) : base (diagram) {
			this.item = item;
		}

		/// <summary>
		///  Executes the command.
		/// </summary>
		public override void Execute () {
			// The first removal passes true and redo passes false to DoRemoveItem.
			this.Diagram.DoRemoveItem (item, true);
		}

		/// <summary>
		///  Undoes the command.
		/// </summary>
		public override void Undo () {
			// Undo re-adds the same item instance, so its state as it was at removal comes back
			// with it.
			this.Diagram.DoAddItem (item);
		}

		/// <summary>
		/// Executes the command when it is redone.
		/// </summary>
		public override void Redo () {
			this.Diagram.DoRemoveItem (item, false);
		}

	}
}
