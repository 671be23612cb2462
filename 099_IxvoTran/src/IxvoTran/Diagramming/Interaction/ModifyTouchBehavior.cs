/*
 * After a drag of at least 4, a handle controller is used if one applies; any other drag becomes a
 * point selection.
 */
namespace IxvoTran.Diagramming.Interaction
{
	public class ModifyTouchBehavior : BaseTouchBehavior
	{
		public ModifyTouchBehavior(Diagram diagram)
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

			return new TouchController_SelectPoint(Diagram);
		}
	}
}
