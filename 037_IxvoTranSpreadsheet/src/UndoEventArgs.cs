/*
 * Event arguments carrying a Command, set once by the internal constructor and read-only to
 * handlers.
 */
using System;
using System.Windows.Forms;

#nullable disable

namespace IxvoTran.Spreadsheet
{
    public class UndoEventArgs : EventArgs
    {
        Command command;

        internal UndoEventArgs(Command command)
        {
            Command = command;
        }

        public Command Command
        {
            get => command;
            private set => command = value;
        }
    }
}
