using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a composite command used to remove a diagram item from 
	/// the diagram and all the links attached to it.
	/// </summary>
	public class RemoveItemCommand : Command
	{
		private DiagramItem item;

		/// <summary>
		/// Initializes a new instance of the RemoveItemCommand class.
		/// </summary>
		/// <param name="diagram">Diagram to which the item belongs.</param>
		/// <param name="item">The item to remove.</param>
		public RemoveItemCommand(Diagram diagram, DiagramItem item) :
			base(diagram)
		{
			this.item = item;
		}
	
		/// <summary>
		/// Executes the composite command.
		/// </summary>
		public override void Execute()
		{
			// Execute and Redo differ only in the flag passed to DoRemoveItem: true on the first
			// run, false on redo.
			this.Diagram.DoRemoveItem(item, true);
		}

		/// <summary>
		/// Undoes the command, putting the item back to its original position.
		/// </summary>
		public override void Undo()
		{
			// Re-adds the same item instance that was removed.
			this.Diagram.DoAddItem(this.item);
		}

		/// <summary>
		/// Redoes the command, removing the item from the diagram.
		/// </summary>
		public override void Redo()
		{
			this.Diagram.DoRemoveItem(this.item, false);
		}
	}
}
