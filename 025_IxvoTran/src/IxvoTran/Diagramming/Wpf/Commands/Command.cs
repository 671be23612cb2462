using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf.Commands
{
	// The undo commands stand in no WPF copy (099 holds GDI+ ports of the same Cmd design, 139
	// the Silverlight Command classes); written from their WPF callers: the diagram (AddItemCmd,
	// ModifyItemCmd, group and composite commands), the table manipulators (column, row and
	// scroll commands) and 025's own PageContainerCmd/ContainerPagesCmd, which derive from
	// Command and walk SubCommands.
	/// <summary>
	/// The base class of the undoable actions recorded by the UndoManager.
	/// </summary>
	public abstract class Command
	{
		/// <summary>
		/// Initializes a new instance of the Command class.
		/// </summary>
		protected Command(string title)
		{
			Title = title;
		}

		/// <summary>Gets or sets the title of the command, as shown in an undo list.</summary>
		public string Title { get; set; }

		/// <summary>Gets the commands executed as part of this one.</summary>
		public List<Command> SubCommands
		{
			get { return subCommands; }
		}

		/// <summary>Gets the diagram the command was recorded in.</summary>
		public CommandContext Context { get; internal set; }

		/// <summary>
		/// Adds a sub-command.
		/// </summary>
		public void AddSubCmd(Command cmd)
		{
			subCommands.Add(cmd);
		}

		/// <summary>
		/// Executes the command: records the state the action leaves.
		/// </summary>
		public void Execute()
		{
			Execute(true);
		}

		/// <summary>
		/// Executes the command and its sub-commands.
		/// </summary>
		protected internal virtual void Execute(bool undoEnabled)
		{
			foreach (Command cmd in subCommands)
				cmd.Execute(undoEnabled);
		}

		/// <summary>
		/// Undoes the command's sub-commands, last first.
		/// </summary>
		protected internal virtual void Undo()
		{
			for (int i = subCommands.Count - 1; i >= 0; i--)
				subCommands[i].Undo();
		}

		/// <summary>
		/// Redoes the command's sub-commands.
		/// </summary>
		protected internal virtual void Redo()
		{
			foreach (Command cmd in subCommands)
				cmd.Redo();
		}

		/// <summary>
		/// Returns the diagram the command works on.
		/// </summary>
		internal Diagram GetDiagram(DiagramItem item)
		{
			if (Context != null && Context.Document != null)
				return Context.Document;
			return item != null ? item.Parent : null;
		}

		private readonly List<Command> subCommands = new List<Command>();
	}

	/// <summary>
	/// Identifies the diagram a command was recorded in.
	/// </summary>
	public class CommandContext
	{
		/// <summary>
		/// Initializes a new instance of the CommandContext class.
		/// </summary>
		public CommandContext(Diagram diagram)
		{
			Document = diagram;
		}

		/// <summary>Gets the diagram.</summary>
		public Diagram Document { get; private set; }
	}

	/// <summary>
	/// A command made of sub-commands that are undone and redone together.
	/// </summary>
	public class CompositeCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the CompositeCmd class.
		/// </summary>
		public CompositeCmd(string title)
			: base(title)
		{
		}
	}
}
