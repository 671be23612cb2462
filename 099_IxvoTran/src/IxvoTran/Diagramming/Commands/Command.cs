using System.Collections.Generic;

namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// Base class of the undoable actions of a diagram (the ...Cmd classes of this namespace).
	/// A command may hold subcommands that are executed, undone and redone with it. Written from
	/// its subclasses and their callers (UndoManager, Diagram); 139's Command (Silverlight) is a
	/// different design.
	/// </summary>
	public abstract class Command
	{
		private string title;
		private List<Command> subCommands = new List<Command>();
		private CommandContext context;

		/// <summary>
		/// Initializes a new command with the title shown for it in undo lists.
		/// </summary>
		protected Command(string title)
		{
			this.title = title;
		}

		/// <summary>
		/// Gets the title of the command.
		/// </summary>
		public string Title
		{
			get { return title; }
		}

		/// <summary>
		/// Gets the commands that are executed, undone and redone together with this one.
		/// </summary>
		public List<Command> SubCommands
		{
			get { return subCommands; }
		}

		/// <summary>
		/// Gets the context of the command: the diagram it was recorded for.
		/// </summary>
		public CommandContext Context
		{
			get { return context; }
			internal set { context = value; }
		}

		/// <summary>
		/// Performs the command; <paramref name="undoEnabled"/> tells whether it will be kept for
		/// undo.
		/// </summary>
		internal protected virtual void Execute(bool undoEnabled)
		{
			foreach (Command cmd in subCommands)
				cmd.Execute(undoEnabled);
		}

		/// <summary>
		/// Reverses the command.
		/// </summary>
		internal protected virtual void Undo()
		{
			for (int i = subCommands.Count - 1; i >= 0; i--)
				subCommands[i].Undo();
		}

		/// <summary>
		/// Performs the command again after it was undone.
		/// </summary>
		internal protected virtual void Redo()
		{
			foreach (Command cmd in subCommands)
				cmd.Redo();
		}

		/// <summary>
		/// Releases what the command keeps for undoing it, once it leaves the undo history.
		/// </summary>
		internal virtual void __ncddd8936d481b7f8c57809be()
		{
			foreach (Command cmd in subCommands)
				cmd.__ncddd8936d481b7f8c57809be();
		}

		/// <summary>
		/// Releases what the command keeps for redoing it, once it leaves the redo history.
		/// </summary>
		internal virtual void __n12abb66b3a1aaaec8ff14193()
		{
			foreach (Command cmd in subCommands)
				cmd.__n12abb66b3a1aaaec8ff14193();
		}

		/// <summary>
		/// Returns the item the command changes, or null.
		/// </summary>
		internal virtual DiagramItem __n061561183fa6cbfe57e03444()
		{
			return null;
		}

		/// <summary>
		/// The titles of the commands the diagram creates itself.
		/// </summary>
		internal static class BuiltInTitles
		{
			/// <summary>
			/// Title of DisconnectLinkCmd.
			/// </summary>
			internal static readonly string kuw = typeof(DisconnectLinkCmd).Name;

			/// <summary>
			/// Title of PageContainerCmd.
			/// </summary>
			internal static readonly string kug = typeof(PageContainerCmd).Name;
		}
	}
}
