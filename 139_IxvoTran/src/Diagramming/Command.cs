namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides a base class for diagram commands.
	/// </summary>
	public abstract class Command
	{
		/// <summary>
		/// Initializes a new instance of <see cref="Command"/> class.
		/// </summary>
		public Command(Diagram diagram)
		{
			// The diagram is fixed for the command's lifetime and is used by Execute, Undo and
			// Redo.
			this.diagram = diagram;
		}

		/// <summary>
		/// Performs the corresponding operation, typically adding
		/// new command objects to the diagram's undo stack.
		/// </summary>
		public abstract void Execute();

		/// <summary>
		/// Undoes the results of the command.
		/// </summary>
		public abstract void Undo();

		/// <summary>
		/// Redoes the command after it has been undone.
		/// </summary>
		public abstract void Redo();

		/// <summary>
		/// Gets the diagram on which the command is to be performed.
		/// </summary>
		public Diagram Diagram { get { return diagram; } }

		private Diagram diagram;
	}
}
