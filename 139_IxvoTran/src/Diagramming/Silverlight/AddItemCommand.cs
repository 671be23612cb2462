namespace IxvoTran.Diagramming.Silverlight
{
	/// <devdoc>
	/// Base class for undo/redo commands applied to a diagram.
	/// </devdoc>
	public abstract class Command
	{
		private Diagram diagram;

        /// <summary>
        /// Execute performs the action the first time; Redo reapplies it after Undo.
        /// </summary>
        public abstract void Execute();
        public abstract void Undo();
        public abstract void Redo();

        /// <summary>
        /// Initializes the new command with the specified diagram.
        /// </summary>
        /// <param name="diagram">
        /// The diagram the command is applied to.
        /// </param>
        public Command(Diagram diagram)
        {
            this.diagram = diagram;
        }

        /// <summary>
        /// Gets the diagram the command is applied to.
        /// </summary>
        public Diagram Diagram
        {
            get { return diagram; }
        }
	}



	/// <devdoc>
	/// Undo/redo command that adds an item to the diagram.
	/// </devdoc>
	public class AddItemCommand : Command
	{
		public AddItemCommand(Diagram diagram, DiagramItem item)
            : base(diagram)
		{
			this.item = item;
		}


		DiagramItem item;

        public override void Execute()
        {
            // Execute and Redo both add the same item instance, so redo restores the object that
            // undo removed.
            Diagram.DoAddItem(item);
        }

		public override void Undo()
		{
			// Undo removes the item; the false argument's meaning lies in DoRemoveItem.
			Diagram.DoRemoveItem(item, false);
		}


		public override void Redo()
		{
            Diagram.DoAddItem(item);
		}
	}
}
