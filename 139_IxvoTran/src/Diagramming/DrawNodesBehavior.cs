using System;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// DrawNodesBehavior is responsible for creating new diagram node by 
	/// mouse events.
	/// </summary>
	public abstract class DrawNodesBehavior : BehaviorBase
	{
		/// <summary>
		/// Creates new instance of the compatible node.
		/// </summary>
		protected internal abstract DiagramNode CreateNode();

		#region Constructor

		protected internal DrawNodesBehavior(Diagram diagram)
			: base(diagram)
		{
		}
		#endregion
		
		#region Drag interface

		/// <summary>
		/// Creates a new diagram node under the given mouse position.
		/// </summary>
		/// <param name="point">The mouse position passed to StartDrawBehavior method.</param>
		/// <returns>Returns an instance of InteractionState class that need to be passed to
		/// further mouse events drawing of the diagram item.</returns>
		public override InteractionState StartDraw(Point point)
		{
			DiagramNode node = this.CreateNode();
			// The node starts as a zero-size rectangle at the point as adjusted by AlignResize for
			// the top-left handle. Later mouse moves grow it from there.
			Point newPos = this.Diagram.AlignResize(
				node, point, AdjustmentHandles.ResizeTopLeft);
			node.Bounds = new Rect(newPos, newPos);
			// The node joins the diagram as soon as the drag starts, before its final size is
			// known.
			this.Diagram.AddItem(node);
			// The state keeps the raw mouse point, not the aligned one.
			return new InteractionState(node, Action.Create, 2, point);
		}

		#endregion

		#region Mouse cursor

		/// <summary>
		/// Sets the mouse cursor for the specified mouse position.
		/// </summary>
		/// <param name="point">The coordinates of the point to check.</param>
		/// <param name="startInteraction">Set to true by this method to start an interaction.</param>
		/// <returns>Returns the system cursor that reflects the compatible operation of the
		/// containing diagram item.</returns>
		public override System.Windows.Input.Cursor SetMouseCursor(Point point, out bool startInteraction)
		{
			int handle = 0;
			bool modfHandle = false, anchorHandle = false;
			// Stays true unless nothing is found under the mouse.
			startInteraction = true;

			AdjustmentHandle handleItem = this.Diagram.Selection.HitTestHandle(point);
			if (handleItem != null)
			{
				// Only node handles with an index below 8 get a resize cursor. Every other handle
				// gets the move cursor.
				if (handleItem.Item is DiagramNode && handleItem.Index < 8)
				{
					CurrentCursor = GetResizeCursor(handleItem.Index);
				}
				else
					CurrentCursor = CursorHint.Move;
			}
			else
			{
				// check whether a custom handle is under the mouse
				if (this.Diagram.ActiveItem != null &&
					this.Diagram.ActiveItem.HitTestHandle(point, ref handle))
						modfHandle = true;
				
				// check whether an anchor is under the mouse
				else if (this.Diagram.AutoHandlesItem != null &&
					this.Diagram.AutoHandlesItem.HitTestHandle(point, ref handle))
						anchorHandle = true;

				if (modfHandle || anchorHandle)
					SetModfCursor(point, handle, modfHandle, anchorHandle);
				else
				{
					// Over empty space no interaction starts, and the pointer cursor is shown.
					CurrentCursor = CursorHint.Pointer;
					startInteraction = false;
				}
			}

			return this.CurrentCursor;
		}
		#endregion
	}
}
