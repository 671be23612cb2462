using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Linear undo history. pos indexes the last applied command, and -1 means nothing is left to
	/// undo.
	/// </summary>
	class CommandStack
	{
		#region Constructor

		public CommandStack(Workbook spreadsheet)
		{
			workbook = spreadsheet;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Executes a command and records it on the stack or in the open composite command.
		/// </summary>
		/// <param name="command">The command to execute.</param>
		public void Execute(Command command)
		{
			if (!command.Execute())
				return;

			// While a composite is open, executed commands join it instead of becoming separate
			// undo steps.
			if (openComposite == null)
				CommitCompleted(command);
			else
				openComposite.Commands.Add(command);
		}

		#endregion

		/// <summary>
		/// Commits an executed command on the command stack.
		/// </summary>
		/// <param name="command">The command to commit.</param>
		private void CommitCompleted(Command command)
		{
			// Commands without an effect are never recorded, so they cannot be undone.
			if (!command.HasEffect)
				return;

			// Committing after some undos discards the redo branch past pos.
			if (pos < commandList.Count - 1)
				commandList.RemoveRange(pos + 1, (commandList.Count - pos - 1));

			commandList.Add(command);
			pos++;

			workbook.OnAddCommand();
		}

		/// <summary>
		/// Starts a composite command. All subsequent Execute calls are added to the currently
		/// open composite command.
		/// </summary>
		/// <returns>The initialized composite.</returns>
		public CompositeCommand OpenCompositeCommand()
		{
			if (openComposite == null)
				openComposite = new CompositeCommand(workbook);

			// Nested opens share one composite, and only the outermost close commits or cancels
			// it.
			compositeNesting++;

			return openComposite;
		}

		/// <summary>
		/// Closes an already opened composite command.
		/// </summary>
		public void CloseCompositeCommand()
		{
			CloseCompositeCommand(true);
		}

		/// <summary>
		/// Closes an already opened composite command.
		/// </summary>
		/// <param name="commit">Whether to execute or roll back the composite.</param>
		public void CloseCompositeCommand(bool commit)
		{
			if (compositeNesting == 0)
				throw new InvalidOperationException("No open composite commands");

			compositeNesting--;

			if (compositeNesting == 0)
			{
				if (commit)
				{
					CommitCompleted(openComposite);

                    openComposite.Executed = true;
				}
				else
					openComposite.Cancel();
				// Clearing this lets the next open start a fresh composite.
				openComposite = null;
			}
		}

		#region Undo/Redo

		public void Undo()
		{
			if (!CanUndo)
				return;

			Command command = commandList[pos];
			command.Undo();
			pos--;

			workbook.OnUndoCommand(command);
			workbook.OnAddCommand();
		}

		public void Redo()
		{
			if (!CanRedo)
				return;

			// pos moves forward before the read, because the command to redo sits just after the
			// last applied one.
			pos++;
			Command command = commandList[pos];
			command.Redo();

			workbook.OnRedoCommand(command);
			workbook.OnAddCommand();
		}
		internal bool CanUndo
		{
			get { return pos >= 0; }
		}

		internal bool CanRedo
		{
			get { return pos < commandList.Count - 1; }
		}
		#endregion

		#region Fields

		List<Command> commandList = new List<Command>();
		Workbook workbook;
		int compositeNesting;
		CompositeCommand openComposite;
		int pos = -1;

		#endregion
	}
}
