using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides information about the undo and redo events in the schedule.
    /// </summary>
    public class UndoEventArgs : EventArgs
    {
        private Command command;

        /// <summary>
        /// Initializes a new instance of the UndoEventArgs class.
        /// </summary>
        /// <param name="command">The Command that is undone or redone.</param>
        public UndoEventArgs(Command command)
        {
            // The command is stored as given, with no null check.
            this.command = command;
        }

        /// <summary>
        /// Gets the Command associated with the undo or redo event.
        /// </summary>
        public Command Command
        {
            get { return command; }
        }
    }
}
