namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Moves a point of a link through its adjustment handle; an end dropped on a node connects to it.
	/// </summary>
	public class TouchController_AdjustLink : InteractionTouchController
	{
		public TouchController_AdjustLink(Diagram diagram, DiagramLink link, LinkAdjustmentHandle handle)
			: base(diagram)
		{
			this.link = link;
			this.handle = handle;
		}

		protected override InteractionState CreateInteraction()
		{
			return new InteractionState(link, handle, Action.Modify);
		}

		private readonly DiagramLink link;
		private readonly LinkAdjustmentHandle handle;
	}
}
