using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Lets the user select, move and resize existing items, and draw a selection lasso on
	/// empty space; no items are created (Behavior.Modify).
	/// </summary>
	public class ModifyBehavior : BehaviorBase
	{
		protected internal ModifyBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		/// <summary>
		/// A drag on empty space draws a lasso.
		/// </summary>
		public override InteractionState StartDraw(PointF point)
		{
			return new InteractionState(new Selection(Diagram, true, null),
				NodeAdjustmentHandle.Move, InteractionState.Action.Create);
		}

		/// <summary>
		/// Handles are taken first; a drag that starts on a node selects it and moves the
		/// selection.
		/// </summary>
		public override SinglePointerController SelectController(InputState state)
		{
			SinglePointerController ctrl = base.SelectController(state);
			if (ctrl != null)
				return ctrl;

			DiagramNode node = state.PointedItem as DiagramNode;
			if (node != null && Diagram.IsItemInteractive(node))
			{
				if (!node.Selected)
					Diagram.Selection.Change(node);
				return new MoveSelectionController(Diagram);
			}

			return null;
		}

		public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
		{
			startInteraction = true;
			AdjustmentHandle handle = Diagram.ActiveItem != null && Diagram.IsItemInteractive(Diagram.ActiveItem)
				? Diagram.ActiveItem.HitTestHandle(point) : null;
			if (handle != null)
				return SetModfCursor(point, handle, true, false);

			if (Diagram.GetNodeAt(point) != null)
			{
				CurrentCursor = CursorHint.Move;
				return CurrentCursor;
			}

			startInteraction = false;
			CurrentCursor = CursorHint.Pointer;
			return CurrentCursor;
		}
	}
}
