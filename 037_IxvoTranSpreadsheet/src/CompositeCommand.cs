/*
 * Bundles child commands into one unit: undo runs them from last to first and redo from first to
 * last, raising a workbook notification for each child, while executing it hands off to the
 * workbook's composite commit and returns false.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Allows executing spreadsheet operations as a single unit.
	/// </summary>
	public sealed class CompositeCommand : DisposableCommand
	{
		#region Construction

		internal CompositeCommand(Workbook workbook)
			: base(workbook)
        {
            commands = new List<Command>();
        }

        #endregion

        #region Operations

        protected internal override bool Execute()
		{
			Workbook.CommitCompositeOperation();
			return false;
		}

		protected internal override void Undo()
		{
			base.Undo();

			// Walks from the last child to the first, so with three children the undo order is 2,
			// 1, 0, the reverse of redo.
			for (int i = commands.Count - 1; i >= 0; i--)
			{
				commands[i].Undo();
				if (Executed) Workbook.RaiseActionUndone(commands[i]);
			}
		}

		protected internal override void Redo()
		{
			base.Redo();

			foreach (Command command in commands)
			{
				command.Redo();
				Workbook.RaiseActionRedone(command);
			}
		}

		#endregion

		#region Properties

        /// <summary>Gets the list of commands included in the composite command.</summary>
        public IList<Command> Commands
		{
            get { return commands; }
        }
        #endregion

        #region State

        List<Command> commands;
        #endregion
    }
}
