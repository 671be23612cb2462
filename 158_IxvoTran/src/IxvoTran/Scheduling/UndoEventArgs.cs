using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Contains the command that has been undone or redone.
    /// </summary>
    public class UndoEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only.
        /// </summary>
        private Command command;

        /// <summary>
        /// Initializes a new instance of the UndoEventArgs class.
        /// </summary>
        public UndoEventArgs(Command command)
        {
            this.command = command;
        }

        /// <summary>
        /// Gets the command that has been undone or redone.
        /// </summary>
        public Command Command
        {
            get { return command; }
        }
    }
}
