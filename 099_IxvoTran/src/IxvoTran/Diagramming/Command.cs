using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Base class for a custom undoable command.
    /// </summary>
    public abstract class Command
    {
        private Diagram diagram;

        /// <summary>
        /// Executes the command.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Performs undo on the command.
        /// </summary>
        public abstract void Undo();

        /// <summary>
        /// Redos the command.
        /// </summary>
        public abstract void Redo();

        /// <summary>
        /// Constructs up the command.
        /// </summary>
        public Command(Diagram diagram)
        {
            this.diagram = diagram;
        }

        /// <summary>
        /// Returns the diagram to which the command refers.
        /// </summary>
        public Diagram Diagram
        {
            get { return diagram; }
        }
    }

    /// <summary>
    /// Aggregates multiple commands into one.
    /// </summary>
    /// <remarks>
    /// When executed, the composite command executes each subcommand.
    /// When it is undoed, each subcommand is undoed.
    /// When it is redoed, each subcommand is redoed.
    /// </remarks>
    public class CompositeCommand : Command
    {
        private List<Command> commands = new List<Command>();

        public CompositeCommand(Diagram diagram)
            : base(diagram)
        {
        }

        public override void Execute()
        {
            // Subcommands run in list order, and an empty list does nothing. An exception stops
            // the rest from running.
            foreach (Command command in commands)
                command.Execute();
        }

        public override void Undo()
        {
            // undo all commands in reverse order
            for (int i = commands.Count - 1; i >= 0; --i)
            {
                commands[i].Undo();
                // Each subcommand is handed to the diagram right after its own undo, so the
                // diagram receives them last one first.
                Diagram.PushUndoComposition(commands[i]);
            }
        }

        public override void Redo()
        {
            // redo all commands in original order
            foreach (Command command in commands)
            {
                command.Redo();
                // Each subcommand is handed to the diagram right after its redo, in original
                // order.
                Diagram.PushRedoComposition(command);
            }
        }

        /// <summary>
        /// Gets the list of subcommands.
        /// </summary>
        public List<Command> Commands
        {
            // Returns the live list, so subcommands added here take part in later Execute, Undo
            // and Redo calls.
            get { return commands; }
        }
    }
}
