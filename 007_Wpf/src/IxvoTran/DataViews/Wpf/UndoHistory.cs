using System.Collections.Generic;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The undo and redo stacks of a project. Commands executed between StartCompositeOperation
	/// and EndCompositeOperation form one step; composite operations nest. A command executed
	/// while another is being done, undone or redone is part of that one and isn't recorded.
	/// </summary>
	internal class UndoHistory
	{
		ProjectViewModel project;
		List<Command> undoStack = new List<Command>();
		List<Command> redoStack = new List<Command>();
		Stack<CompositeCommand> composites = new Stack<CompositeCommand>();
		bool busy;

		internal UndoHistory(ProjectViewModel project)
		{
			this.project = project;
		}

		internal bool CanUndo
		{
			get { return undoStack.Count > 0; }
		}

		internal bool CanRedo
		{
			get { return redoStack.Count > 0; }
		}

		internal void ExecuteCommand(Command command)
		{
			if (busy)
			{
				command.Execute();
				return;
			}

			command.Execute();
			if (composites.Count > 0)
				composites.Peek().Commands.Add(command);
			else
			{
				undoStack.Add(command);
				redoStack.Clear();
			}
		}

		internal void StartCompositeOperation()
		{
			if (!busy)
				composites.Push(new CompositeCommand(project));
		}

		/// <summary>
		/// Ends the innermost composite operation: committed, it becomes one step (or part of the
		/// enclosing operation); cancelled, its commands are undone.
		/// </summary>
		internal void EndCompositeOperation(bool commit)
		{
			if (busy || composites.Count == 0)
				return;

			CompositeCommand composite = composites.Pop();
			if (!commit)
			{
				Run(composite.Undo);
				return;
			}
			if (composite.Commands.Count == 0)
				return;

			Command step = composite.Commands.Count == 1 ? composite.Commands[0] : composite;
			if (composites.Count > 0)
				composites.Peek().Commands.Add(step);
			else
			{
				undoStack.Add(step);
				redoStack.Clear();
			}
		}

		internal void Undo()
		{
			if (Move(undoStack, redoStack, command => command.Undo()))
				project.RaiseActionUndone(redoStack[redoStack.Count - 1]);
		}

		internal void Redo()
		{
			if (Move(redoStack, undoStack, command => command.Redo()))
				project.RaiseActionRedone(undoStack[undoStack.Count - 1]);
		}

		/// <summary>
		/// Undoes or redoes the last command of one stack and puts it on the other; nothing happens
		/// while a composite operation is open.
		/// </summary>
		private bool Move(List<Command> from, List<Command> to, System.Action<Command> action)
		{
			if (from.Count == 0 || composites.Count > 0)
				return false;

			Command command = from[from.Count - 1];
			from.RemoveAt(from.Count - 1);
			Run(() => action(command));
			to.Add(command);
			return true;
		}

		private void Run(System.Action action)
		{
			busy = true;
			try
			{
				action();
			}
			finally
			{
				busy = false;
			}
		}

		/// <summary>
		/// The commands of a composite operation, undone in reverse order.
		/// </summary>
		private class CompositeCommand : Command
		{
			internal List<Command> Commands = new List<Command>();

			internal CompositeCommand(ProjectViewModel project)
				: base(project)
			{
			}

			internal override void Execute()
			{
				Redo();
			}

			internal override void Undo()
			{
				for (int i = Commands.Count - 1; i >= 0; i--)
					Commands[i].Undo();
			}

			internal override void Redo()
			{
				foreach (Command command in Commands)
					command.Redo();
			}
		}
	}
}
