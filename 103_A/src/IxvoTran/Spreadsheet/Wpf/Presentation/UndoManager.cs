/*
 * Keeps a linear history of executed commands, with a pointer to the last one applied, and
 * notifies the Workbook after each change. AddCommand executes the command first. While a
 * composite is open, successful commands go into the composite instead of the history.
 * BeginComposite and EndComposite nest by depth, and only the outermost EndComposite saves or
 * cancels the composite. Undo moves the pointer back and Redo moves it forward.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Presentation
{
	class UndoManager
	{
		private Workbook doc;
		private CompositeCommand pendingComposite;
		private int depth;

		private List<Command> commandList = new List<Command>();
		private int commandListPointer = -1;
		
		public UndoManager(Workbook doc)
		{
			this.doc = doc;
		}

		public void AddCommand(Command command)
		{
			// A command whose Execute returns false is dropped and nothing is recorded.
			if (!command.Execute())
				return;

			if (pendingComposite == null)
				AddToCommandList(command);
			else
				pendingComposite.Commands.Add(command);
		}

		private void AddToCommandList(Command command)
		{
			// Commands without effect are skipped, and no change notification is raised.
			if (!command.HasEffect)
				return;

			// Remove unused commands
			if (commandListPointer < commandList.Count - 1)
				commandList.RemoveRange(commandListPointer + 1, commandList.Count - commandListPointer - 1);

			commandList.Add(command);
			commandListPointer++; // Use new command

			doc.OnCanUndoRedoChanged();
		}

		public CompositeCommand BeginComposite()
		{
			// Nested calls return the same composite and only raise depth.
			if (pendingComposite == null)
				pendingComposite = new CompositeCommand(doc);

			depth++;
			return pendingComposite;
		}

		public void EndComposite()
		{
			EndComposite(true);
		}

		public void EndComposite(bool save)
		{
			// An EndComposite without a matching BeginComposite throws.
			if (depth == 0)
				throw new InvalidOperationException("Unbalanced BeginComposite/EndComposite.");

			depth--;

			if (depth == 0)
			{
				if (save)
				{
					// The outer composite goes through the same HasEffect check as single commands
					// before Executed is set.
					AddToCommandList(pendingComposite);
					pendingComposite.Executed = true;
				}
				else
				{
					pendingComposite.Cancel();
				}
				pendingComposite = null;
			}
		}

		public void Undo()
		{
			if (CanUndo)
			{
				Command command = commandList[commandListPointer];

				command.Undo();
				commandListPointer--;

				doc.OnUndo(command);
				doc.OnCanUndoRedoChanged();
			}
		}

		public void Redo()
		{
			if (CanRedo)
			{
				// The pointer marks the last applied command, so it moves forward before the
				// command is read.
				commandListPointer++;

				Command command = commandList[commandListPointer];
				command.Redo();
				doc.OnRedo(command);
				doc.OnCanUndoRedoChanged();
			}
		}

		internal bool CanUndo
		{
			get { return commandListPointer >= 0; }
		}

		internal bool CanRedo
		{
			get { return commandListPointer < (commandList.Count - 1); }
		}
	}
}
