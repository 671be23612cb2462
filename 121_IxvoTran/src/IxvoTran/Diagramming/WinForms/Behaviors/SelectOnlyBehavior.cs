using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Lets the user select items by clicking them or drawing a lasso, but neither modify nor
	/// create items (Behavior.SelectOnly).
	/// </summary>
	public class SelectOnlyBehavior : BehaviorBase
	{
		protected internal SelectOnlyBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		public override InteractionState StartDraw(PointF point)
		{
			return new InteractionState(new Selection(Diagram, true, null),
				NodeAdjustmentHandle.Move, InteractionState.Action.Create);
		}

		public override SinglePointerController SelectController(InputState state)
		{
			return null;
		}

		public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
		{
			startInteraction = false;
			CurrentCursor = CursorHint.Pointer;
			return CurrentCursor;
		}
	}
}
