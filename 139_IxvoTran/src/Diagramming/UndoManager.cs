/*
 * Records diagram edits as commands in a linear history that supports undo and redo.
 * ChangeItemCommand snapshots an item's state when it is constructed and swaps states on each Undo
 * or Redo. UndoManager runs each command, then appends it to the history or to an open composite.
 * Nested StartComposite/EndComposite pairs share one composite, which reaches the history only
 * when the outermost pair closes, and the diagram is told after each history change.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Implements a command for items modification.
	/// </summary>
	public class ChangeItemCommand : Command
	{
		DiagramItemState state;
		DiagramItem item;

		/// <summary>
		/// Initializes a new instance of the ChangeItemCommand class.
		/// </summary>
		/// <param name="diagram">diagram</param>
		/// <param name="item">item</param>
		public ChangeItemCommand(Diagram diagram, DiagramItem item): base(diagram)
		{
			// The snapshot is taken here, so the command must be constructed before the item
			// changes; Execute does nothing and leaves the change itself to the caller.
			state = item.SaveState();
			this.item = item;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		public override void Execute()
		{
		}

		/// <summary>
		/// Undoes the command.
		/// </summary>
		public override void Undo()
		{
			ExchangeStates();
		}

		/// <summary>
		/// Redoes the command.
		/// </summary>
		public override void Redo()
		{
			ExchangeStates();
		}

		private void ExchangeStates()
		{
			DiagramItemState temp = item.SaveState();
			item.RestoreState(state);
			state = temp;
		}
	}

	class UndoManager
	{
		public UndoManager(Diagram diagram)
		{
			this.diagram = diagram;
		}

		public void ExecuteCommand(Command command)
		{
			command.Execute();

			if (currentComposite == null)
				AddToHistory(command);
			else
				currentComposite.Commands.Add(command);
		}

		private void AddToHistory(Command command)
		{
			// Drops every command past undoIndex: with 5 entries and undoIndex 2, RemoveRange(3,
			// 2) removes the two undone ones before the new command lands at index 3.
			if (undoIndex < history.Count - 1)
				history.RemoveRange(undoIndex+1, history.Count - undoIndex - 1);

			history.Add(command);
			undoIndex++;

			diagram.UpdateCanUndo();
		}
		
		public CompositeCommand StartComposite()
		{
			if (currentComposite == null)
				currentComposite = new CompositeCommand(diagram);
			startCompositeCounter++;
			return currentComposite;
		}

		public void EndComposite()
		{
			EndComposite(true);
		}

		public void EndComposite(bool addToHistory)
		{
			// Only the outermost EndComposite commits; with addToHistory false the composite is
			// dropped, although its commands have already executed.
			startCompositeCounter--;
			if (startCompositeCounter == 0)
			{
				if (addToHistory)
					AddToHistory(currentComposite);
				currentComposite = null;
			}
		}

		public void Undo()
		{
			if (CanUndo)
			{
				Command command = history[undoIndex];
				command.Undo();
				undoIndex--;
				diagram.RaiseActionUndone(command);
				diagram.UpdateCanUndo();
			}
		}

		public void Redo()
		{
			if (CanRedo)
			{
				undoIndex++;
				Command command = history[undoIndex];
				command.Redo();
				diagram.RaiseActionRedone(command);
				diagram.UpdateCanUndo();
			}
		}

		internal bool CanUndo
		{
			get
			{
				return undoIndex >= 0;
			}
		}

		internal bool CanRedo
		{
			get
			{
				return undoIndex < history.Count - 1;
			}
		}

		private Diagram diagram;
		private List<Command> history =
			new List<Command>();
		/// <summary>
		/// undoIndex is the index of the last applied command; -1 means nothing can be undone.
		/// </summary>
		private int undoIndex = -1,
			startCompositeCounter;
		private CompositeCommand currentComposite;
	}
}
