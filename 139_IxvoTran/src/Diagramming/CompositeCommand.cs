using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a command that consists of other commands.
	/// </summary>
	public class CompositeCommand : Command
	{
		private List<Command> commands = new List<Command>();

		/// <summary>
		/// Initializes a new CompositeCommand instance.
		/// </summary>
		/// <param name="diagram">The diagram on which the command will be executed.</param>
		public CompositeCommand(
			Diagram diagram) : base(diagram) { }

		/// <summary>
		/// Executes all commands in the composite command.
		/// </summary>
		public override void Execute()
		{
			// Runs the commands in list order; no action events are raised here.
			foreach (Command command in commands)
				command.Execute();
		}

		/// <summary>
		/// Undoes all actions in the composite command.
		/// </summary>
		public override void Undo()
		{
			// Undo walks the list in reverse so later commands are undone before the commands they
			// depend on.
			for (int i = commands.Count - 1; i >= 0; i--)
			{
				commands[i].Undo();
				// Every child raises its own undone event, after its Undo runs.
				Diagram.RaiseActionUndone(commands[i]);
			}
		}

		/// <summary>
		/// Redoes all previously undone actions in the composite command.
		/// </summary>
		public override void Redo()
		{
			foreach (Command command in commands)
			{
				command.Redo();
				Diagram.RaiseActionRedone(command);
			}
		}

		/// <summary>
		/// Gets a list of the composed commands.
		/// </summary>
		public List<Command> Commands
		{
			// The live list is returned; adding to it changes what Execute, Undo and Redo will
			// run.
			get
			{
				return this.commands;
			}
		}
	}
}
