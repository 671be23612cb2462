/*
 * Starts a drawing gesture as either a new link or a new node, and picks the mouse cursor before a
 * gesture begins. StartDraw begins a link when the point is over a node that accepts links.
 * Otherwise it takes a node from the subclass's CreateNode and adds it with zero-size bounds.
 * SetMouseCursor checks selection handles first, then the active item's handles, then the
 * auto-handles item, then a link-accepting node.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Base for Link*Behavior classes.
	/// </summary>
	public abstract class LinkNodesBehavior : BehaviorBase
	{
		/// <summary>
		/// Creates a new node.
		/// </summary>
		/// <returns>The new node.</returns>
		protected internal abstract DiagramNode CreateNode();

		/// <summary>
		/// Initializes a new LinkNodesBehavior instance.
		/// </summary>
		protected LinkNodesBehavior(Diagram diagram) : base(diagram)
		{
		}

		/// <summary>
		/// Begins drawing of a new link or a new node.
		/// </summary>
		/// <param name="point">Mouse position.</param>
		/// <returns>Interaction object.</returns>
		public override InteractionState StartDraw(Point point)
		{
			InteractionState result;
			DiagramNode node = this.Diagram.GetNodeAt(point, true, true);
			if (node != null && node.AcceptLinks(true))
			{
				DiagramLink link = CreateLink(node, point);
				// The handle index is the link's last control point, so the drag that follows
				// moves the link's free end.
				result = new InteractionState(
					link,
					Action.Create,
					link.ControlPoints.Count - 1,
					point);
				this.Diagram.AddItem(link);
			}
			else
			{
				DiagramNode node2 = CreateNode();

				Point alignedPoint = this.Diagram.AlignResize(
					node2,
					point,
					AdjustmentHandles.ResizeTopLeft);

				// Both corners start at the aligned point, so the node has no size until the drag
				// resizes it.
				node2.Bounds = new Rect(alignedPoint, alignedPoint);

				result = new InteractionState(
					node2,
					Action.Create,
					2,
					point);

                this.Diagram.AddItem(node2);
			}
			return result;
		}

		public override Cursor SetMouseCursor(Point point, out bool startInteraction)
		{
			int handleIndex = 0;
			bool modfShape = false;
			bool modfAutoHandles = false;
			startInteraction = true;

			DiagramNode node = this.Diagram.GetNodeAt(point);

			AdjustmentHandle handle = this.Diagram.Selection.HitTestHandle(point);

			if (handle != null)
			{
				// Node handles with an index below 8 get a resize cursor for that index; any other
				// selection handle shows the move cursor.
				if (handle.Item is DiagramNode && 
                    handle.Index < 8)
				{
					CurrentCursor = GetResizeCursor(handle.Index);
				}
				else
					CurrentCursor = CursorHint.Move;
			}
			else
			{
				bool overHandle = true;

				bool movableWalkable =
					this.Diagram.ActiveItem != null &&
					this.Diagram.ActiveItem.HitTestHandle(
						point, ref handleIndex);

				if (movableWalkable)
					modfShape = true;
				else				
				{
					bool autoResizable =
						this.Diagram.AutoHandlesItem != null && 
						this.Diagram.AutoHandlesItem.HitTestHandle(
						    point, ref handleIndex);

                    if (autoResizable)
                        modfAutoHandles = true;
                    else
                        overHandle = false;
				}

				if (overHandle)
				{
					// The two flags tell SetModfCursor whether the hit handle belongs to the
					// active item or to the auto-handles item.
					this.SetModfCursor(
						point,
						handleIndex,
						modfShape,
						modfAutoHandles);
				}
				else					
				{
					if (node != null && node.AcceptLinks(true))
						CurrentCursor = CursorHint.DrawLink;
					else
					{
						// This is the only branch that reports no interaction to start.
						CurrentCursor = CursorHint.Pointer;
						startInteraction = false;
					}
				}
			}
			return CurrentCursor;
		}		
	}
}
