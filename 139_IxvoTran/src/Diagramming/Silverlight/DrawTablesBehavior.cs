namespace IxvoTran.Diagramming.Silverlight
{
    using System.Windows;


    /// <summary>
    /// Implements the runtime behavior for drawing tables.
    /// </summary>
    public class DrawTablesBehavior : DrawNodesBehavior
    {
        /// <summary>
        /// Initializes a new instance of the DrawTablesBehavior class.
        /// </summary>
        /// <param name="diagram">A pointer to the Diagram control that 
        /// should be the target of the behavior.</param>
        protected internal DrawTablesBehavior(Diagram diagram)
            : base(diagram)
        {
        }

        /// <summary>
        /// Creates a TableNode object with default properties.
        /// </summary>
        /// <returns>The new TableNode object.</returns>
        protected internal override DiagramNode CreateNode()
        {
            // Each drawing operation creates a TableNode for this behavior's diagram. The rest of
            // the drawing comes from DrawNodesBehavior.
            return new TableNode(this.Diagram);
        }
    }
}
