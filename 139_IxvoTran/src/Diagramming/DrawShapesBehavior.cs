using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Draws shapes in diagrams.
	/// </summary>
	/// <remarks>
	/// DrawShapesBehavior lets users create ShapeNode instances.
	/// </remarks>
	public class DrawShapesBehavior : DrawNodesBehavior
	{
		/// <summary>
		/// Used by the diagram itself; the only change from the base behavior is the kind of node
		/// it creates.
		/// </summary>
		protected internal DrawShapesBehavior(
			Diagram diagram) : base(diagram) { }

		/// <summary>
		/// Overridden. Creates ShapeNodes.
		/// </summary>
		/// <returns>New DiagramNode instance.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// The new node is created for the same diagram the behavior works on.
			return new ShapeNode(this.Diagram);
		}
	}
}
