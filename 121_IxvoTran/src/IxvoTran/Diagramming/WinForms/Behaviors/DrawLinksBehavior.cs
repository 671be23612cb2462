using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Draws links only: from a node, or from empty space where the diagram allows unconnected
	/// links (Behavior.DrawLinks).
	/// </summary>
	public class DrawLinksBehavior : BehaviorBase
	{
		protected internal DrawLinksBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		public override InteractionState StartDraw(PointF point)
		{
			return new InteractionState(CreateLink(), null, InteractionState.Action.Create);
		}

		public override SinglePointerController SelectController(InputState state)
		{
			SinglePointerController ctrl = base.SelectController(state);
			if (ctrl != null)
				return ctrl;

			DiagramNode node = state.PointedItem as DiagramNode;
			if (node != null && !node.AcceptLinks(true))
				return null;
			return new LinkCreationController(Diagram, node);
		}

		public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
		{
			startInteraction = true;
			AdjustmentHandle handle = Diagram.ActiveItem != null && Diagram.IsItemInteractive(Diagram.ActiveItem)
				? Diagram.ActiveItem.HitTestHandle(point) : null;
			if (handle != null)
				return SetModfCursor(point, handle, true, false);

			CurrentCursor = CursorHint.DrawLink;
			return CurrentCursor;
		}
	}
}
