using System;
using System.Windows.Input;

using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Allows drawing diagram links by dragging from one diagram node to different nodes.
	/// </summary>
	/// <seealso cref="Behavior"/>
	/// <seealso cref="FreeHandBehavior"/>
	/// <seealso cref="MoveSizeRotateBehavior"/>
	/// <seealso cref="KeyboardBehavior"/>	
	public class DrawLinksBehavior : BehaviorBase
	{
		protected internal DrawLinksBehavior(Diagram diagram)
			: base(diagram) { }
		/// <inheritdoc />
		public override InteractionState StartDraw(Point point)
		{
			DiagramNode node = Diagram.GetNodeAt(point, true, true);

			if (node != null && node.AcceptLinks(true))
			{
				// Drag from node to create a new link				
				DiagramLink draggedLink = CreateLink(node, point);

				Diagram.AddItem(draggedLink);

				// The last control point is the one that follows the mouse while the link is
				// created.
				return new InteractionState(
					draggedLink,
					Action.Create,
					draggedLink.ControlPoints.Count - 1,
					point);
			}
			else if (node == null && Diagram.AllowUnconnectedLinks)
			{
				// Drag anywhere on the plane to create a link with free origin
				DiagramLink draggedLink = CreateLink(Diagram.Dummy, point);

				Diagram.AddItem(draggedLink);

				return new InteractionState(
							draggedLink,
							Action.Create,
							draggedLink.ControlPoints.Count - 1,
							point);
			}
			else
			{
				// Rubber band selection
				return new InteractionState(
					Diagram.Selection,
					Action.Create,
					null,
					point);
			}
		}
		/// <inheritdoc />
		public override Cursor SetMouseCursor(Point point, out bool startInteraction)
		{
			bool staticLink = false, dynamicLink = false;
			bool modifyHandles = false;

			int index = 0;
			startInteraction = true;
			// Selection handles take priority, then the active item's handles, then automatic
			// handles.
			if (Diagram.Selection.HitTestHandle(point, ref index))
			{
				CurrentCursor = Cursors.Hand;
			}
			else
			{
				// Handles of the active item
				if (Diagram.ActiveItem != null &&
					Diagram.ActiveItem.HitTestHandle(point, ref index))
				{
					staticLink = true;
					modifyHandles = true;
				}
				// Auto-handles of nodes
				else if (Diagram.AutoHandlesItem != null &&
					Diagram.AutoHandlesItem.HitTestHandle(point, ref index))
				{
					dynamicLink = true;
					modifyHandles = true;
				}

				if (modifyHandles)
				{
					SetModfCursor(point, index, staticLink, dynamicLink);
				}
				else
				{
					DiagramNode node = Diagram.GetNodeAt(point);
					if (node != null && node.AcceptLinks(true))
					{
						CurrentCursor = CursorHint.DrawLink;
					}
					else
					{
						CurrentCursor = CursorHint.Pointer;
						// Only here does the cursor position not start an interaction.
						startInteraction = false;
					}
				}
			}

			return CurrentCursor;
		}
	}
}
