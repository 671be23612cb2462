using IxvoTran.Diagramming;
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public class LinkFreeFormsTouchBehavior : LinkNodesTouchBehavior<FreeFormNode>
	{
		public LinkFreeFormsTouchBehavior(Diagram diagram, bool convertToShape)
			: base(diagram)
		{
			this.convertToShape = convertToShape;
		}

		bool convertToShape;

		/// <summary>
		/// Overloaded. Selects and returns a mouse controller that starts a new shape or a new freeform depending on whether the
		/// pointer is over an existing node. Returns null if the current drag distance is less than the minimum drag distance.
		/// </summary>
		/// <param name="state">An InputState object representing the current state of the input handler.</param>
		/// <returns>A MouseController object for controlling the logic of the mouse input.</returns>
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
