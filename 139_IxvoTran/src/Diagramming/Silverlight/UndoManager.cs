/*
 * Keeps a linear command history in which undoIndex points at the last applied command: undo steps
 * back, redo steps forward, and a new command first discards any entries that could still be
 * redone. Commands run between StartComposite and the matching EndComposite are gathered into one
 * composite that enters the history as a single entry when the outermost pair closes.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Silverlight
{
	internal class UndoManager
	{
		private List<Command> history = new List<Command>();
		private int undoIndex = -1;
		private Diagram diagram;
		private CompositeCommand currentComposite;
		private int startCompositeCounter;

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
			// With four entries and undoIndex 1 after two undos, a new command removes entries 2
			// and 3 and is then stored at index 2.
			if (undoIndex < (history.Count - 1))
				history.RemoveRange(undoIndex + 1, history.Count - undoIndex - 1);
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
			// Nested starts share one composite; it is only recorded or discarded once the counter
			// returns to zero.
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
			get { return undoIndex >= 0; }
		}

		internal bool CanRedo
		{
			get { return undoIndex < (history.Count - 1); }
		}
	}
}
