namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Moves, resizes or rotates a node through one of its adjustment handles.
	/// </summary>
	public class TouchController_AdjustNode : InteractionTouchController
	{
		public TouchController_AdjustNode(Diagram diagram, DiagramNode node, NodeAdjustmentHandle handle)
			: base(diagram)
		{
			this.node = node;
			this.handle = handle;
		}

		protected override InteractionState CreateInteraction()
		{
			return new InteractionState(node, handle, Action.Modify);
		}

		private readonly DiagramNode node;
		private readonly NodeAdjustmentHandle handle;
	}
}
