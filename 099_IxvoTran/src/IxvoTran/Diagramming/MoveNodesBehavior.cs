/*
 * Turns pointer input on a diagram into interactions. StartDraw uses the Shift key, the active
 * item's handles and the node under the point to choose what a press begins. SetMouseCursor uses
 * the selection's handles, the active item and the control-point adjuster to pick the hover
 * cursor.
 */
using Microsoft.UI.Input;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Specifies behavior for moving, adjusting and linking nodes in a Diagram.
	/// </summary>
	public class MoveNodesBehavior : BehaviorBase
	{
		protected internal MoveNodesBehavior(Diagram diagram) : base(diagram)
		{
		}

		public override InteractionState StartDraw(Point point)
		{
			DiagramItem active = Diagram.ActiveItem;
			DiagramNode hit = Diagram.GetNodeAt(point);

			// Shift asks for a new link; if neither link case applies, control falls through to
			// the node and selection checks below this block.
			if ((InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift) & CoreVirtualKeyStates.Down) != 0)
			{
				if (hit != null && hit.AcceptLinks(true))
					return new InteractionState(
						CreateLink(hit, point), Action.Create, null, point);
				else if (hit == null && Diagram.AllowUnconnectedLinks)
					return new InteractionState(
						CreateLink(Diagram.Dummy, point), Action.Create, null, point);
			}
			else
			{
				// -1 means no handle; the active item is modified only if HitTestHandle sets a
				// different index through the ref argument.
				int handleIndex = -1;
				if (active != null && Diagram.IsItemInteractive(active))
					active.HitTestHandle(point, ref handleIndex);

				if (handleIndex != -1)
					return new InteractionState(active, Action.Modify, new AdjustmentHandle(active, handleIndex), point);
			}

			// A node hit with no handle found modifies that node with handle index 8.
			if (hit != null)
				return new InteractionState(hit, Action.Modify, new AdjustmentHandle(hit, 8), point);

			// When nothing else applies, a Create interaction starts on the selection.
			return new InteractionState(Diagram.Selection, Action.Create, null, point);
		}

		public override InputSystemCursor SetMouseCursor(Point point, out bool startInteraction)
		{
			startInteraction = true;
			int handle = 0;
			bool acceptsLinks = false;
			bool adjustable = false;

			startInteraction = true;
			AdjustmentHandle ah = Diagram.Selection.HitTestHandle(point);
			if (ah != null)
			{
				// Node handles below index 8 take their cursor from CursorFromHandle; any other
				// handle shows SizeAll.
				if (ah.Item is DiagramNode && ah.Index < 8)
					cursor = CursorFromHandle(ah.Index);
				else
					cursor = Cursor.SizeAll;
			}
			else
			{
				if (Diagram.ActiveItem != null &&
					Diagram.ActiveItem.HitTestHandle(point, ref handle))
				{
					acceptsLinks = true;
				}
				else if (Diagram.adjustControlPoint != null &&
					Diagram.adjustControlPoint.HitTestHandle(point, ref handle))
				{
					adjustable = true;
				}

				// A hit handle sets the cursor; with none, it is SizeAll over a node, otherwise
				// Arrow.
				if (acceptsLinks || adjustable)
					SetModfCursor(point, handle, acceptsLinks, adjustable);
				else if (Diagram.GetNodeAt(point) != null)
					cursor = Cursor.SizeAll;
				else
				{
					cursor = Cursor.Arrow;
					// Only empty space with no handle reports that no interaction can begin.
					startInteraction = false;
				}
			}

			return cursor;
		}
	}
}
