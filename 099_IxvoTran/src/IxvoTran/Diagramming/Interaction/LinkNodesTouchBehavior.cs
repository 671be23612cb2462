/*
 * Combines link and node drawing. Once a drag reaches 4 and no handle controller applies, a drag
 * on a node body that accepts links draws a link.
 */
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public class LinkNodesTouchBehavior<TNodeType> : BaseTouchBehavior
		where TNodeType : DiagramNode
	{
		public LinkNodesTouchBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Overloaded. Selects and returns a mouse controller that combines link drawing and node drawing.
		/// </summary>
		public override TouchController SelectController(InputState state)
		{
			if (state.DragDistance < 4)
				return null;

			TouchController controller = base.SelectController(state);
			if (controller != null)
				return controller;

			if (state.PointedHandle == null && state.PointedItem is DiagramNode)
				if ((state.PointedItem as DiagramNode).AcceptLinks(true))
					return new TouchController_DrawLink(Diagram, state.PointedItem as DiagramNode);

			// Reached for a pointed link or a node refusing links: no controller starts, while
			// empty space draws a new TNodeType node below.
			if (state.PointedItem != null)
				return null;

			return new TouchController_DrawNode(Diagram, typeof(TNodeType));
		}
	}
}
