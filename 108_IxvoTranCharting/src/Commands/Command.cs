/*
 * Defines the base undoable operation: subclasses supply Execute, Undo and Redo, and each command
 * is bound at construction to a non-null UndoManager, and Register passes the command to that
 * manager to execute.
 */
namespace IxvoTran.Charting.Commands
{
    using System;
    using System.Text;
    using IxvoTran.Charting;

    public abstract class Command
    {
        protected internal abstract bool Execute();
        protected internal abstract void Undo();
        protected internal abstract void Redo();
        /// <summary>
        /// Defaults to true; subclasses override it to report whether anything changed.
        /// </summary>
        protected internal virtual bool HasEffect { get { return true; } }

        internal Command(UndoManager manager)
        {
            if (manager == null)
                throw new ArgumentException(StringResources.GetString(16736));

            Manager = manager;
        }

        internal virtual void Register()
        {
            Manager.ExecuteCommand(this);
        }

        internal UndoManager Manager { get; private set;  }
    }
}
