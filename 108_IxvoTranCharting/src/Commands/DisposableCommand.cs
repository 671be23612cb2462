/*
 * Gives commands a using-style lifetime: Dispose registers a command that was neither executed nor
 * cancelled, Execute may succeed once and marks the command executed, and Cancel runs Undo, which
 * marks it disposed so a later Dispose does nothing.
 */
namespace IxvoTran.Charting.Commands
{
    using System;
    using System.Text;
    using IxvoTran.Charting;

    public abstract class DisposableCommand : Command, IDisposable
    {
        internal DisposableCommand(UndoManager manager):
            base(manager)
        {
        }

        public void Dispose()
        {
            if (Executed || this.disposed)
                return;
            Register();
        }

        internal virtual void OnExecuted() { }

        protected internal override bool Execute()
        {
            // A repeated Execute, or one after Cancel or Undo, throws instead of running a second
            // time.
            if (Executed)
                throw new InvalidOperationException(StringResources.GetString(17820));
            if (this.disposed)
                throw new InvalidOperationException(StringResources.GetString(17783));

            Executed = true;
            OnExecuted();
            return true;
        }

        public void Cancel()
        {
            Undo();
        }

        protected internal override void Undo()
        {
            // Only sets the flag; subclasses call base.Undo before they revert their own state.
            this.disposed = true;
        }

        protected internal override void Redo()
        {
        }

        bool executed;
        bool disposed;

        internal bool Executed
        {
            get { return executed; }
            set { executed = value; }
        }
    }
}
