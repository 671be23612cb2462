using System;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Undo event arguments.
    /// </summary>
    public class UndoEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the internal constructor; handlers can read it but never replace it.
        /// </summary>
        private Command command;

        internal UndoEventArgs(Command command)
        {
            Command = command;
        }

        /// <summary>
        /// Gets the <see cref="Command"/> that was undone/redone.
        /// </summary>
        public Command Command
        {
            get
            {
                return command;
            }

            private set
            {
                command = value;
            }
        }
    }
}
