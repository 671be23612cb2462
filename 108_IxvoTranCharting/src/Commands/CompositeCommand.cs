/*
 * Groups child commands into one undo step: Undo walks the Commands list from newest to oldest and
 * Redo from oldest to newest, and both raise a manager event for each child.
 */
namespace IxvoTran.Charting.Commands
{
    using System.Collections.Generic;
    using IxvoTran.Charting;

    public sealed class CompositeCommand : DisposableCommand
    {
        internal CompositeCommand(UndoManager manager):
            base(manager)
        {
            Commands = new List<Command>();
        }

        protected internal override bool Execute()
        {
            // Executing only closes the open composite on the manager; base Execute is not called,
            // so Executed stays false here.
            Manager.EndComposite(true);
            return false;
        }

        protected internal override void Undo()
        {
            base.Undo();

            for (int i = Commands.Count - 1; i >= 0; --i)
            {
                Commands[i].Undo();

                // Per-child undo events are raised only once Executed is set.
                if (this.Executed)
                    Manager.RaiseActionUndone(Commands[i]);
            }
        }

        protected internal override void Redo()
        {
            base.Redo();

            foreach (var command in Commands)
            {
                command.Redo();
                Manager.RaiseActionRedone(command);
            }
        }

        public IList<Command> Commands { get; private set; }
    }
}
