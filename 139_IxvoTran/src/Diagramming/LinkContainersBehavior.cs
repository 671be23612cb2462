namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a behavior that creates links between nodes and
	/// spawns new nodes inside the sponsors.
	/// </summary>
	public class LinkContainersBehavior : LinkNodesBehavior
	{
		/// <summary>
		/// Initializes a new LinkContainersBehavior instance.
		/// </summary>
		protected internal LinkContainersBehavior(Diagram diagram) : base(diagram)
		{
		}

		/// <summary>
		/// Creates a new container node.
		/// </summary>
		/// <returns>The new node.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// Each call returns a new ContainerNode for the diagram, so every drag on empty canvas
			// draws a container.
			return new ContainerNode(
				this.Diagram);
		}
	}
}
