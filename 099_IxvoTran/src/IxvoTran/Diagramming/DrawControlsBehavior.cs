namespace IxvoTran.Diagramming
{
    /// <summary>
    /// This behavior enables the user to draw control nodes.
    /// </summary>
    public class DrawControlsBehavior : DrawNodesBehavior
    {
        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public DrawControlsBehavior(Diagram diagram)
            : base(diagram)
        {
        }

        protected internal override DiagramNode CreateNode()
        {
            // Content comes from DefaultControlType, read when each node is drawn, so changing it
            // affects only later nodes.
            return new ControlNode(Diagram,
                ControlNode.CreateDefaultContent(Diagram.DefaultControlType));
        }
    }
}
