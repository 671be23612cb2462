using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// A command that contains a collection of sub-commands.
	/// </summary>
	public class CompositeCommand : Command {
		private List<Command> commands = new List<Command>();

		/// <summary>
		///  Initializes a new instance of the CompositeCommand class.
		/// </summary>
		/// <param name="diagram">Diagram for the command.</param>
		public CompositeCommand (Diagram diagram) : base (diagram) {
		}

		/// <summary>
		///  Executes the command.
		/// </summary>
		public override void Execute () {
			// Runs the sub-commands in insertion order; an exception stops the remaining ones.
			foreach (Command command in commands)
				command.Execute();
		}

		/// <summary>
		///  Undoes the command.
		/// </summary>
		public override void Undo () {
			// Undo runs in reverse so each sub-command sees the state its own Execute left behind.
			for (int i = commands.Count - 1; i >= 0; i--) {
				commands[i].Undo ();
				this.Diagram.RaiseActionUndone (commands[i]);
			}
		}

		/// <summary>
		/// Executes the command when it is redone.
		/// </summary>
		public override void Redo () {
			// Redo replays in forward order and raises a redone event for each sub-command.
			foreach (Command command in commands) {
				command.Redo ();
				this.Diagram.RaiseActionRedone (command);
			}
		}

		/// <summary>
		///  Gets the sub-commands of this composite command.
		/// </summary>
		public List<Command> Commands {
			get { return this.commands; }
		}
	}
}
