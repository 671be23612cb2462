using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf.Commands;

namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy (099 holds a GDI+ port of the same Cmd design); written from its WPF
	// callers: the diagram (PostCommand, History, ResetContext, StartComposite, UndoEnabled),
	// the table manipulators (ExecuteCommand, AddAction), the expander (OnStartExpand/OnEndExpand)
	// and the compactor (OnStartLayout/OnEndLayout), which group their changes into one command.
	/// <summary>
	/// Records the diagram's changes as commands and undoes and redoes them.
	/// </summary>
	public class UndoManager
	{
		/// <summary>
		/// Initializes a new instance of the UndoManager class.
		/// </summary>
		public UndoManager(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>Gets or sets whether changes are recorded.</summary>
		public bool UndoEnabled { get; set; }

		/// <summary>Gets or sets how many commands the history keeps.</summary>
		public int HistoryCapacity { get; set; } = 32;

		/// <summary>Gets the recorded commands that can be undone, oldest first.</summary>
		public List<Command> History
		{
			get { return undoHistory; }
		}

		/// <summary>Gets whether a command can be undone.</summary>
		public bool CanUndo
		{
			get { return undoHistory.Count > 0; }
		}

		/// <summary>Gets whether a command can be redone.</summary>
		public bool CanRedo
		{
			get { return redoHistory.Count > 0; }
		}

		/// <summary>
		/// Records a command whose action has already been done.
		/// </summary>
		internal void PostCommand(Command cmd)
		{
			if (cmd.Context == null)
				cmd.Context = new CommandContext(diagram);
			if (!UndoEnabled)
				return;
			if (composites.Count > 0)
			{
				composites.Peek().AddSubCmd(cmd);
				return;
			}
			if (!diagram.RaiseActionRecording(cmd))
				return;
			undoHistory.Add(cmd);
			redoHistory.Clear();
			while (undoHistory.Count > HistoryCapacity && undoHistory.Count > 0)
				undoHistory.RemoveAt(0);
			diagram.RaiseActionRecorded(cmd);
		}

		/// <summary>
		/// Records a command whose action has already been done.
		/// </summary>
		public void AddAction(Command cmd)
		{
			PostCommand(cmd);
		}

		/// <summary>
		/// Executes a command and records it.
		/// </summary>
		public void ExecuteCommand(Command cmd)
		{
			cmd.Context = new CommandContext(diagram);
			cmd.Execute(UndoEnabled);
			PostCommand(cmd);
		}

		/// <summary>
		/// Starts grouping the following commands into one; returns the composite command, or
		/// null while undo is disabled.
		/// </summary>
		public CompositeCmd StartComposite(string title)
		{
			if (!UndoEnabled)
				return null;
			CompositeCmd composite = new CompositeCmd(title);
			composite.Context = new CommandContext(diagram);
			composites.Push(composite);
			return composite;
		}

		/// <summary>
		/// Ends the innermost composite command and records it if it holds any command.
		/// </summary>
		public void CommitComposite()
		{
			if (composites.Count == 0)
				return;
			CompositeCmd composite = composites.Pop();
			if (composite.SubCommands.Count > 0)
				PostCommand(composite);
		}

		/// <summary>
		/// Ends the innermost composite command and undoes what it recorded.
		/// </summary>
		public void CancelComposite()
		{
			if (composites.Count == 0)
				return;
			composites.Pop().Undo();
		}

		/// <summary>Groups the changes of a layout into one command.</summary>
		internal void OnStartLayout(string title)
		{
			StartComposite(title);
		}

		/// <summary>Ends the command of a layout.</summary>
		internal void OnEndLayout()
		{
			CommitComposite();
		}

		/// <summary>Groups the changes of expanding or collapsing a node into one command.</summary>
		internal void OnStartExpand()
		{
			StartComposite("Expand");
		}

		/// <summary>Ends the command of expanding or collapsing a node.</summary>
		internal void OnEndExpand()
		{
			CommitComposite();
		}

		/// <summary>
		/// Drops open composite commands, as when a new diagram is loaded.
		/// </summary>
		internal void ResetContext()
		{
			composites.Clear();
			redoHistory.Clear();
		}

		/// <summary>
		/// Undoes the last recorded command.
		/// </summary>
		public bool Undo()
		{
			if (undoHistory.Count == 0)
				return false;
			Command cmd = undoHistory[undoHistory.Count - 1];
			undoHistory.RemoveAt(undoHistory.Count - 1);
			cmd.Undo();
			redoHistory.Add(cmd);
			diagram.InvalidateDiagram();
			return true;
		}

		/// <summary>
		/// Redoes the last undone command.
		/// </summary>
		public bool Redo()
		{
			if (redoHistory.Count == 0)
				return false;
			Command cmd = redoHistory[redoHistory.Count - 1];
			redoHistory.RemoveAt(redoHistory.Count - 1);
			cmd.Redo();
			undoHistory.Add(cmd);
			diagram.InvalidateDiagram();
			return true;
		}

		private Diagram diagram;
		private readonly List<Command> undoHistory = new List<Command>();
		private readonly List<Command> redoHistory = new List<Command>();
		private readonly Stack<CompositeCmd> composites = new Stack<CompositeCmd>();
	}
}
