using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Draws nodes created by <see cref="LinkNodesBehavior{T}.CreateNode"/> on empty space and
	/// links between them; the behaviors for each node type override CreateNode.
	/// </summary>
	/// <remarks>Written from its callers: LinkShapesBehavior and LinkFreeFormsBehavior derive
	/// from it and pass the view alone.</remarks>
	public class LinkNodesBehavior : LinkNodesBehavior<DiagramNode>
	{
		protected internal LinkNodesBehavior(DiagramView diagramView)
			: base(diagramView, null)
		{
		}

		/// <summary>
		/// Creates a shape node; derived behaviors create their own node type.
		/// </summary>
		protected internal override DiagramNode CreateNode()
		{
			return new ShapeNode(Diagram);
		}
	}
}
