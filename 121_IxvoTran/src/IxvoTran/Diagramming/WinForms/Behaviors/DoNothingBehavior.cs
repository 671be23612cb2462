using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Ignores the mouse: nothing is created, modified or selected (Behavior.DoNothing).
	/// </summary>
	public class DoNothingBehavior : BehaviorBase
	{
		protected internal DoNothingBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		public override InteractionState StartDraw(PointF point)
		{
			return null;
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

		internal override bool AllowSelectNodes()
		{
			return false;
		}
	}
}
