using System;

namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Draws a new node of a type: it is spread from where the touch went down to where it is.
	/// </summary>
	public class TouchController_DrawNode : InteractionTouchController
	{
		public TouchController_DrawNode(Diagram diagram, Type nodeType)
			: base(diagram)
		{
			this.nodeType = nodeType;
		}

		protected override InteractionState CreateInteraction()
		{
			var node = (DiagramNode)Activator.CreateInstance(nodeType, Diagram);
			return new InteractionState(node, NodeAdjustmentHandle.ResizeBottomRight, Action.Create);
		}

		private readonly Type nodeType;
	}
}
