/*
 * Makes this drawing behavior create a new ContainerNode bound to the behavior's diagram each time
 * it creates a node.
 */
namespace IxvoTran.Diagramming
{
    public class DrawContainersBehavior : DrawNodesBehavior
    {
		protected internal DrawContainersBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			return new ContainerNode(Diagram);
		}
	}
}
