namespace IxvoTran.Charting.Commands
{
	using System;

	/// <summary>
	/// Provides data for undo events.
	/// </summary>
	public class UndoEventArgs : EventArgs
	{
        /// <summary>
        /// Gets the command being undone.
        /// </summary>
        public Command Command
        {
            get { return command; }
            private set { command = value; }
        }
        private Command command;

        /// <summary>
        /// Only the library creates these arguments; the command is fixed once constructed.
        /// </summary>
        internal UndoEventArgs(Command command)
		{
			this.Command = command;
		}

	}
}
