/*
 * Draws free-form nodes. A drag under 4 does nothing, a drag from empty space sketches a free form
 * with the conversion flag, and a drag on an item falls back to node drawing.
 */
using Xamarin.Forms;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Interaction
{
	public class DrawFreeFormsTouchBehavior : DrawNodesTouchBehavior<FreeFormNode>
	{
		public DrawFreeFormsTouchBehavior(Diagram diagram, bool convertToShape)
			: base(diagram)
		{
			this.convertToShape = convertToShape;
		}

		private bool convertToShape;

		public override TouchController SelectController(InputState state)
		{
			if (state.DragDistance < 4)
				return null;

			if (state.PointedItem == null)
				return new TouchController_FreeForm(Diagram, convertToShape);

			return base.SelectController(state);
		}
	}
}
