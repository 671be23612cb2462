/*
 * Keeps a linear history of commands, with undoIndex pointing at the last applied one. Undo steps
 * the index back and redo steps it forward, and the schedule is notified each time. Commands whose
 * Execute returns false are dropped. Between matching StartComposite and EndComposite calls,
 * commands collect into one shared composite. When the outermost EndComposite runs, that composite
 * joins the history as a single step if it holds any commands.
 */
using System.Collections.Generic;

namespace IxvoTran.Scheduling
{
	internal class UndoManager
	{
		Schedule schedule;
		CompositeCommand currentComposite;

		int undoIndex = -1;
		int startCompositeCounter;
		List<Command> history = new List<Command>();

		public UndoManager(Schedule schedule)
		{
			this.schedule = schedule;
		}

		public void ExecuteCommand(Command command)
		{
			if (!command.Execute())
				return;

			if (currentComposite == null)
				AddToHistory(command);
			else
				currentComposite.Commands.Add(command);
		}

		void AddToHistory(Command command)
		{
			// A new command discards the redo tail. For example, with 5 entries and undoIndex 2,
			// entries 3 and 4 are removed.
			if (undoIndex < history.Count - 1)
				history.RemoveRange(undoIndex + 1, history.Count - undoIndex - 1);

			history.Add(command);
			undoIndex++;
		}

		public CompositeCommand StartComposite()
		{
			if (currentComposite == null)
				currentComposite = new CompositeCommand(schedule);

			startCompositeCounter++;

			return currentComposite;
		}

		public void EndComposite()
		{
			EndComposite(true);
		}

		public void EndComposite(bool addToHistory)
		{
			// Nested starts only raise the counter, so only the call that brings it back to zero
			// closes the composite.
			startCompositeCounter--;

			if (startCompositeCounter == 0)
			{
				if (addToHistory && currentComposite.Commands.Count > 0)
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

				schedule.RaiseActionUndone(command);
			}
		}

		public void Redo()
		{
			if (CanRedo)
			{
				undoIndex++;
				Command command = history[undoIndex];
				command.Redo();

				schedule.RaiseActionRedone(command);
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
	}
}
