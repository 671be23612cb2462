/*
 * Behavior that starts a move-style interaction instead of drawing. StartDraw, and StartDrawCommon
 * for a scroll-mapped button, both return a state holding a new Selection, the Move handle and the
 * Modify action. The cursor stays RectPan.
 */
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="ZoomBehavior"]/ZoomBehavior/*'/>
	public class ZoomBehavior : BehaviorBase
	{
		protected internal ZoomBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		protected internal override InteractionState StartDrawCommon(PointF point, MouseButtons button)
		{
			if (DiagramView.IsMouseAction(
					button,
					MouseButtonActions.Scroll))
			{
				return new InteractionState(
					new Selection(Diagram, true, DiagramView),
					NodeAdjustmentHandle.Move,
					Action.Modify);
			}

			// Any button not mapped to scrolling gets the base behavior's handling.
			return base.StartDrawCommon(point, button);
		}

		public override InteractionState StartDraw(PointF point)
		{
			return new InteractionState(
				new Selection(Diagram, true, DiagramView),
				NodeAdjustmentHandle.Move,
				Action.Modify);
		}

		public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
		{
			CurrentCursor = CursorHint.RectPan;
			// Hovering never starts an interaction here.
			startInteraction = false;
			return CurrentCursor;
		}
	}
}
