namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Draws a new link from the node where the touch went down (or from empty space where the
	/// diagram allows unconnected links) to the node where it leaves.
	/// </summary>
	public class TouchController_DrawLink : InteractionTouchController
	{
		public TouchController_DrawLink(Diagram diagram, DiagramNode origin)
			: base(diagram)
		{
			this.origin = origin;
		}

		protected override InteractionState CreateInteraction()
		{
			var link = new DiagramLink(Diagram);
			if (origin != null)
				link.Origin = origin;
			return new InteractionState(link, null, Action.Create);
		}

		private readonly DiagramNode origin;
	}
}
