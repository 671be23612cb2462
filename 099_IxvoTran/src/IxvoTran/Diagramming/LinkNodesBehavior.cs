using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Point = Microsoft.Maui.Graphics.PointF;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// When overridden in a derived class, provides means to link containers, shapes or controls.
	/// </summary>
	public abstract class LinkNodesBehavior : BehaviorBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkNodesBehavior"/> class
		/// for a specified diagram control.
		/// </summary>
		protected LinkNodesBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Initiates user interaction at a specified point.
		/// </summary>
		public override InteractionState StartDraw(Point point)
		{
			// A press on a node that accepts links starts a link. Anywhere else, it starts a new
			// node.
			var node = Diagram.GetNodeAt(point, true, true);
			if (node != null && node.AcceptLinks(true))
			{
				var link = CreateLink(node, point);
				// The handle is the link's last control point, so dragging moves the free end.
				// This index is read before the link is added to the diagram.
				var result = new InteractionState(link, Action.Create, link.ControlPoints.Count - 1, point);
				Diagram.AddItem(link);
				return result;
			}
			else
			{
				var child = CreateNode();
				var location = Diagram.TryAlign(child, point, AdjustmentHandles.ResizeTopLeft);
				// The node starts with zero size at the snapped point, and the drag then sizes it
				// out.
				child.Bounds = new RectangleF(location, SizeF.Empty);

				var result = new InteractionState(child, Action.Create, 2, point);
				Diagram.AddItem(child);
				return result;
			}
		}

		/// <summary>
		/// Sets cursor to represent this behavior.
		/// </summary>
		public override CoreCursor SetMouseCursor(Point point, out bool startInteraction)
		{
			startInteraction = true;

			int index = 0;
			var node = Diagram.GetNodeAt(point);
			// Checks run in priority order: selection handles, then the active item's handles,
			// then the hovered item's, then link-accepting nodes.
			var over = Diagram.Selection.AdjustmentHandleFromPoint(point);
			if (over != null)
			{
				// Node handles below index 8 get a handle-specific cursor. Any other handle shows
				// the move cursor.
				if (over.Item is DiagramNode && over.Index < 8)
					cursor = ModfCursor(over.Index);
				else
					cursor = CursorHint.Move;
			}
			else if (Diagram.ActiveItem != null && Diagram.ActiveItem.HitTestHandle(point, ref index))
			{
				var selected = true;
				var active = false;
				SetModfCursor(point, index, selected, active);
			}
			else if (Diagram.HoveredItem is DiagramItem hovered && hovered.HitTestHandle(point, ref index))
			{
				var selected = false;
				var active = true;
				SetModfCursor(point, index, selected, active);
			}
			else if (node != null && node.AcceptLinks(true))
			{
				cursor = CursorHint.DrawLink;
			}
			else
			{
				cursor = CursorHint.DrawNode;
				// Over empty space the draw-node cursor is shown, but it reports that no
				// interaction starts here.
				startInteraction = false;
			}

			return cursor;
		}

		/// <summary>
		/// Called by the diagram control to create a new node.
		/// </summary>
		protected internal abstract DiagramNode CreateNode();
	}
}
