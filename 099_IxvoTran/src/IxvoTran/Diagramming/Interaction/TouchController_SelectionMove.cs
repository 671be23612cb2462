namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Moves all selected items: with several nodes selected, any of their handles moves them together.
	/// </summary>
	public class TouchController_SelectionMove : InteractionTouchController
	{
		public TouchController_SelectionMove(Diagram diagram, AdjustmentHandle handle)
			: base(diagram)
		{
		}

		protected override InteractionState CreateInteraction()
		{
			// No node handle: the interaction moves the selection's items by the drag.
			return new InteractionState(Diagram.Selection, null, Action.Modify);
		}
	}
}
