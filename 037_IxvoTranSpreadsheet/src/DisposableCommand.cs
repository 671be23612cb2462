/*
 * Makes a command that finishes when disposed. Dispose calls Commit unless the command has already
 * executed or been cancelled. Execute refuses to run a second time or after Cancel, then marks
 * itself executed and calls the Clean hook that subclasses override.
 */
using System;

#nullable disable

namespace IxvoTran.Spreadsheet
{
    public abstract class DisposableCommand : Command, IDisposable
    {
        bool disposed;
        bool undone;

        protected DisposableCommand(Workbook workbook) : base(workbook)
        {
        }

        public void Dispose()
        {
            if (disposed || undone)
                return;
            Commit();
        }

        internal virtual void Clean()
        {
            // override in descendants
        }

        protected internal override bool Execute()
        {
            if (disposed)
                throw new InvalidOperationException(
                    "Listening has already ended.");

            if (undone)
                throw new InvalidOperationException(
                    "The command has been cancelled.");

            // The flag is set before Clean runs, so if Clean throws, the command still counts as
            // executed and a later Dispose skips Commit.
            disposed = true;
            Clean();

            return true;
        }

        public void Cancel()
        {
            Undo();
        }

        protected internal override void Undo()
        {
            undone = true;
        }

        protected internal override void Redo()
        {
            // nothing to do
        }

        internal bool Executed
        {
            get => disposed;
            set => disposed = value;
        }
    }
}
