/*
 * After a drag of at least 4, and once no handle controller applies, this starts a link from a
 * node that accepts links or from unlinked space; otherwise the drag selects points.
 */
namespace IxvoTran.Diagramming.Interaction
{
	public class DrawLinksTouchBehavior : BaseTouchBehavior
	{
		public DrawLinksTouchBehavior(Diagram diagram)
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

			DiagramNode node = state.PointedItem as DiagramNode;
			if (node != null && node.AcceptLinks(true))
				return new TouchController_DrawLink(Diagram, state.PointedItem as DiagramNode);
			// The node is null both for empty space and for a pointed link, so either can start an
			// unconnected link when the diagram allows it.
			if (node == null && Diagram.AllowUnconnectedLinks)
				return new TouchController_DrawLink(Diagram, state.PointedItem as DiagramNode);
			return new TouchController_SelectPoint(Diagram);
		}
	}
}
