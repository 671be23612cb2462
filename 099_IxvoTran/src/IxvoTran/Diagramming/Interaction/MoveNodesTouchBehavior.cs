/*
 * Moves nodes by dragging their bodies. Past a drag of 4, a pointed node is moved through a new
 * Move handle before the base is asked, so even its own handles are bypassed. Link handles still
 * go through the base, and any other drag selects points.
 */
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public class MoveNodesTouchBehavior : BaseTouchBehavior
	{
		protected internal MoveNodesTouchBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		public override TouchController SelectController(InputState state)
		{
			if (state.DragDistance < 4)
				return null;

			if (state.PointedItem as DiagramNode != null)
				return new TouchController_AdjustNode(Diagram, state.PointedItem as DiagramNode,
					new NodeAdjustmentHandle(NodeHandleType.Move));

			TouchController controller = base.SelectController(state);
			if (controller != null)
				return controller;

			return new TouchController_SelectPoint(Diagram);
		}
	}
}
