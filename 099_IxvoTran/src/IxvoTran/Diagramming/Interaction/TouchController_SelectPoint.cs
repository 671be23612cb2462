namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Selects the items within the rectangle that the touch spreads (a lasso).
	/// </summary>
	public class TouchController_SelectPoint : InteractionTouchController
	{
		public TouchController_SelectPoint(Diagram diagram)
			: base(diagram)
		{
		}

		protected override InteractionState CreateInteraction()
		{
			return new InteractionState(Diagram.Selection, null, Action.Create);
		}
	}
}
