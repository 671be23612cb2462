using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	// The Cmd design of IxvoTran.Diagramming.Commands; IxvoTran.Diagramming.Command (Command.cs) is
	// the other one.
	using CommandContext = IxvoTran.Diagramming.Commands.CommandContext;
	using CompositeCmd = IxvoTran.Diagramming.Commands.CompositeCmd;

	/// <summary>
	/// Keeps the history of the commands performed on a diagram and undoes and redoes them.
	/// Written from its callers (Diagram, the Cmd classes, the manipulators and container nodes
	/// that record their changes); 139's UndoManager (Silverlight) records the other Command
	/// design.
	/// </summary>
	public class UndoManager
	{
		private Diagram diagram;
		private bool undoEnabled;
		private int historyCapacity = 32;
		private List<Commands.Command> undoHistory = new List<Commands.Command>();
		private List<Commands.Command> redoHistory = new List<Commands.Command>();
		private Stack<CompositeCmd> composites = new Stack<CompositeCmd>();

		/// <summary>
		/// Initializes the undo manager of a diagram.
		/// </summary>
		public UndoManager(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Gets or sets whether commands are kept for undo.
		/// </summary>
		public bool UndoEnabled
		{
			get { return undoEnabled; }
			set { undoEnabled = value; }
		}

		/// <summary>
		/// Gets or sets how many commands the undo history keeps.
		/// </summary>
		public int HistoryCapacity
		{
			get { return historyCapacity; }
			set { historyCapacity = value; TrimHistory(); }
		}

		/// <summary>
		/// Gets whether there is a command to undo.
		/// </summary>
		public bool CanUndo
		{
			get { return undoHistory.Count > 0; }
		}

		/// <summary>
		/// Gets whether there is a command to redo.
		/// </summary>
		public bool CanRedo
		{
			get { return redoHistory.Count > 0; }
		}

		/// <summary>
		/// Performs a command and keeps it for undo.
		/// </summary>
		public void ExecuteCommand(Commands.Command cmd)
		{
			cmd.Context = new CommandContext(diagram);
			cmd.Execute(undoEnabled);
			RecordCommand(cmd);
		}

		/// <summary>
		/// Keeps a command that was already performed for undo.
		/// </summary>
		public void RecordCommand(Commands.Command cmd)
		{
			if (cmd.Context == null)
				cmd.Context = new CommandContext(diagram);
			if (!undoEnabled)
				return;

			if (composites.Count > 0)
			{
				composites.Peek().SubCommands.Add(cmd);
				return;
			}

			undoHistory.Add(cmd);
			foreach (Commands.Command redo in redoHistory)
				redo.__n12abb66b3a1aaaec8ff14193();
			redoHistory.Clear();
			TrimHistory();
		}

		/// <summary>
		/// Keeps a command that was already performed for undo.
		/// </summary>
		public void AddUndoableOperation(Commands.Command cmd)
		{
			RecordCommand(cmd);
		}

		/// <summary>
		/// Keeps a command that was already performed for undo.
		/// </summary>
		public void AddCommand(Commands.Command cmd)
		{
			RecordCommand(cmd);
		}

		/// <summary>
		/// Gives a command that records the change of an item (ChangeItemCmd) its context; the
		/// command captures the item's settings before the change.
		/// </summary>
		internal void hmr(DiagramItem item, Commands.Command cmd)
		{
			cmd.Context = new CommandContext(diagram);
		}

		/// <summary>
		/// Completes a command that records a change made since it was created: it captures the
		/// settings after the change and is kept for undo.
		/// </summary>
		internal void hmk(Commands.Command cmd)
		{
			cmd.Execute(undoEnabled);
			RecordCommand(cmd);
		}

		/// <summary>
		/// Starts collecting the recorded commands into one.
		/// </summary>
		public void StartComposite(string title)
		{
			composites.Push(new CompositeCmd(title));
		}

		/// <summary>
		/// Ends the collection started by StartComposite and keeps the collected commands as one.
		/// </summary>
		public void CommitComposite()
		{
			if (composites.Count == 0)
				return;
			CompositeCmd composite = composites.Pop();
			if (composite.SubCommands.Count > 0)
				RecordCommand(composite);
		}

		/// <summary>
		/// Ends the collection started by StartComposite and undoes the collected commands.
		/// </summary>
		public void CancelComposite()
		{
			if (composites.Count == 0)
				return;
			CompositeCmd composite = composites.Pop();
			composite.Undo();
		}

		/// <summary>
		/// Undoes the last command; returns false when there is none.
		/// </summary>
		public bool Undo()
		{
			if (undoHistory.Count == 0)
				return false;
			Commands.Command cmd = undoHistory[undoHistory.Count - 1];
			undoHistory.RemoveAt(undoHistory.Count - 1);
			cmd.Undo();
			redoHistory.Add(cmd);
			return true;
		}

		/// <summary>
		/// Redoes the last undone command; returns false when there is none.
		/// </summary>
		public bool Redo()
		{
			if (redoHistory.Count == 0)
				return false;
			Commands.Command cmd = redoHistory[redoHistory.Count - 1];
			redoHistory.RemoveAt(redoHistory.Count - 1);
			cmd.Redo();
			undoHistory.Add(cmd);
			return true;
		}

		/// <summary>
		/// Clears the undo and redo histories.
		/// </summary>
		public void ClearHistory()
		{
			foreach (Commands.Command cmd in undoHistory)
				cmd.__ncddd8936d481b7f8c57809be();
			foreach (Commands.Command cmd in redoHistory)
				cmd.__n12abb66b3a1aaaec8ff14193();
			undoHistory.Clear();
			redoHistory.Clear();
		}

		private void TrimHistory()
		{
			while (undoHistory.Count > historyCapacity && undoHistory.Count > 0)
			{
				undoHistory[0].__ncddd8936d481b7f8c57809be();
				undoHistory.RemoveAt(0);
			}
		}
	}
}
