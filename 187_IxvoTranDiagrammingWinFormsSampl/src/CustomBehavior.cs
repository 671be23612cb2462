/*
 * Supplies a shape-linking behavior for a diagram view whose node factory always returns a new
 * ReflectiveNode.
 */
namespace IxvoTran.Diagramming.WinForms.Samples.CS.Reflections
{
	class CustomBehavior : IxvoTran.Diagramming.WinForms.Behaviors.LinkShapesBehavior
	{
		public CustomBehavior(DiagramView diagramView)
			: base(diagramView)
		{ }

		protected override DiagramNode CreateNode()
		{
			return new ReflectiveNode();
		}
	}
}
