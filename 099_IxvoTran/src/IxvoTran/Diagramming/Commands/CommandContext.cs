namespace IxvoTran.Diagramming.Commands
{
    /// <summary>
    /// Provides information to the Undo and Redo Command methods.
    /// </summary>
    public class CommandContext
    {
        private Diagram diagram;

        internal CommandContext(Diagram diagram)
        {
            this.diagram = diagram;
        }

        /// <summary>
        /// Gets the diagram.
        /// </summary>
        /// <value>The diagram.</value>
        public Diagram Document
        {
            get { return diagram; }
        }
    }
}
