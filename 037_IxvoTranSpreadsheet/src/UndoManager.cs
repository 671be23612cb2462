/*
 * Records executed commands in one linear history, with a cursor on the last applied command: undo
 * steps back, redo steps forward, and a newly recorded command drops the redoable tail. While a
 * composite is open, commands are collected into one shared CompositeCommand instead, and only the
 * outermost end records or cancels it.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	internal class UndoManager
	{
		private Workbook workbook;
		private CompositeCommand currentComposite;
		private int compositeLevel;

		private List<Command> undoRedoHistory = new List<Command>();
		/// <summary>
		/// Index of the last applied command; -1 means nothing is left to undo.
		/// </summary>
		private int lastCommandIndex = -1;

		public UndoManager(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public void ExecuteCommand(Command command)
		{
			// If the command failed during execution,
			// don't add it to the undo/redo stack
			if (!command.Execute())
				return;

			if (currentComposite == null)
				AddToHistory(command);
			else
				currentComposite.Commands.Add(command);
		}

		private void AddToHistory(Command command)
		{
			if (!command.HasEffect)
				return;

			// Drops commands that were undone but not redone: with 3 entries and index 0, it
			// removes the 2 entries at indices 1 and 2.
			if (lastCommandIndex < undoRedoHistory.Count - 1)
				undoRedoHistory.RemoveRange(lastCommandIndex + 1, undoRedoHistory.Count - lastCommandIndex - 1);
			
			undoRedoHistory.Add(command);
			lastCommandIndex++;

			workbook.UpdateCanUndo();
		}

		public CompositeCommand StartComposite()
		{
			if (currentComposite == null)
				currentComposite = new CompositeCommand(workbook);

			compositeLevel++;
			return currentComposite;
		}

		public void EndComposite()
		{
			EndComposite(true);
		}

		public void EndComposite(bool addToHistory)
		{
			if (compositeLevel == 0)
				throw new System.InvalidOperationException("Composite has not been started.");

			compositeLevel--;
			if (compositeLevel == 0)
			{
				if (addToHistory)
				{
					AddToHistory(currentComposite);
					currentComposite.Executed = true;
				}
				else currentComposite.Cancel();

				currentComposite = null;
			}
		}

		public void Undo()
		{
			if (CanUndo)
			{
				Command command = undoRedoHistory[lastCommandIndex];
				command.Undo();
				lastCommandIndex--;
				workbook.RaiseActionUndone(command);
				workbook.UpdateCanUndo();
			}
		}

		public void Redo()
		{
			if (CanRedo)
			{
				// The cursor is advanced before reading because it points at the applied command,
				// not at the next one.
				lastCommandIndex++;
				Command command = undoRedoHistory[lastCommandIndex];
				command.Redo();
				workbook.RaiseActionRedone(command);
				workbook.UpdateCanUndo();
			}
		}

		internal bool InComposite => compositeLevel > 0;

		internal bool CanUndo
		{ 
			get { return lastCommandIndex >= 0; }
		}

		internal bool CanRedo
		{
			get { return lastCommandIndex < undoRedoHistory.Count - 1; }
		}
	}
}
