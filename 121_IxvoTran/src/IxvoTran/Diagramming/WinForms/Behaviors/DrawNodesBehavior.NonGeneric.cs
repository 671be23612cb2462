using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Draws nodes created by <see cref="DrawNodesBehavior{T}.CreateNode"/>, which the
	/// behaviors for each node type override (DrawShapesBehavior, DrawTablesBehavior, ...).
	/// </summary>
	/// <remarks>Written from its callers: the Draw*Behavior classes derive from it and pass the
	/// view alone.</remarks>
	public class DrawNodesBehavior : DrawNodesBehavior<DiagramNode>
	{
		protected internal DrawNodesBehavior(DiagramView diagramView)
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
