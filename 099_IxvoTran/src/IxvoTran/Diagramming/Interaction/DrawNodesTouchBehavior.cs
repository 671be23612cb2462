/*
 * Creates nodes of the type given by the type argument. After a drag of at least 4, handle
 * controllers come first, and any other drag, even on an item, draws a node.
 */
namespace IxvoTran.Diagramming.Interaction
{
	public class DrawNodesTouchBehavior<TNodeType>
		: BaseTouchBehavior
		where TNodeType : DiagramNode
	{
		public DrawNodesTouchBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		public override TouchController SelectController(InputState state)
		{
			if (state.DragDistance < 4)
				return null;

			TouchController controller = base.SelectController(state);
			if (controller != null)
				return controller;

			return new TouchController_DrawNode(Diagram, typeof(TNodeType));
		}
	}
}
