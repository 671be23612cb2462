using System;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Implements a mouse interaction technique that creates links in a diagram.
	/// </summary>
	public class DrawLinksBehavior : BehaviorBase
	{
		/// <summary>
		/// Initializes a new instance of the DrawLinksBehavior class.
		/// </summary>
		protected internal DrawLinksBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Creates a new link or passes the interaction to another behavior.
		/// </summary>
		/// <param name="point">The point, where user has clicked with the mouse.</param>
		/// <returns>Determines what happens next with the interaction.</returns>
		public override InteractionState StartDraw(Point point)
		{
			DiagramNode node;
			// Looks the node up with both flags set, unlike the plain lookup used for the cursor
			// check.
			node = Diagram.GetNodeAt(point, true, true);
			// if we've clicked a node
			if (node != null && node.AcceptLinks(true))
			{
				DiagramLink link = CreateLink(node, point);
				Diagram.AddItem(link);
				// The active control point is the last one, so dragging moves the link's head
				// while the tail stays on the node.
				return new InteractionState(link, Action.Create,
					link.ControlPoints.Count - 1, point);
			}
			else if (node == null && Diagram.AllowUnconnectedLinks)
			{
				// create a link without tail
				DiagramLink link = CreateLink(Diagram.Dummy, point);
				Diagram.AddItem(link);
				return new InteractionState(link, Action.Create,
					link.ControlPoints.Count - 1, point);
			}
			// someone else will handle this interaction
			else return new InteractionState(Diagram.Selection, Action.Create, null, point);
		}
		
		/// <summary>
		/// Determines mouse cursor shape.
		/// </summary>
		/// <param name="point">The point, that user has clicked.</param>
		/// <param name="startInteraction">Determines whether to start interaction now.</param>
		/// <returns>The new mouse cursor.</returns>
		public override Cursor SetMouseCursor(Point point, out bool startInteraction)
		{
			// number of active item handle, if any

			int handle = 0;
			bool activeItem = false;
			bool autoItem = false;

			// assume we will start the interaction and implement it
			// rather than relegate it to another behavior
			startInteraction = true;

			// if selection is not empty, check if he hits a handle
			AdjustmentHandle selHandle = Diagram.Selection.HitTestHandle(point);
			if (selHandle != null)
			{
				// Node handle indices 0 to 7 are resize handles; higher node indices and all link
				// handles get the move cursor.
				if (selHandle.Item is DiagramNode &&
					selHandle.Index < 8)
					CurrentCursor = GetResizeCursor(selHandle.Index);
				else CurrentCursor = CursorHint.Move;
			}
			else
			{
				// if there is an active item to the handles of which we can
				// respond, see if we have hit one
				if (Diagram.ActiveItem != null &&
					Diagram.ActiveItem.HitTestHandle(point, ref handle))
					activeItem = true;

				// there might also be an item that responds to modification
				// handles only
				else if (Diagram.AutoHandlesItem != null &&
					Diagram.AutoHandlesItem.HitTestHandle(point, ref handle))
					autoItem = true;
                
				// if we have hit any adjustment handle
				if (activeItem || autoItem)
				{
					SetModfCursor(point, handle, activeItem, autoItem);
				}
				else
				{
					// check if the mouse is over a linkable node
					DiagramNode node = Diagram.GetNodeAt(point);
					if (node != null && node.AcceptLinks(true))
					{
						CurrentCursor = CursorHint.DrawLink;
					}
					else
					{
						CurrentCursor = CursorHint.Pointer;
						// Nothing under the pointer can start an interaction, so another behavior
						// is allowed to handle it.
						startInteraction = false;
					}
				}
			}

			return CurrentCursor;
		}

	}
}
