using System;
using Windows.Foundation;
using Windows.UI.Core;
using Point = Microsoft.Maui.Graphics.PointF;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines a custom behavior for drawing links.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Clients can subclass this class if they want to modify the default Create mode behavior in
	/// the Diagram component. This class defines the interaction, performed during a Create 
	/// interaction.
	/// </para>
	/// </remarks>
	public class DrawLinksBehavior : BehaviorBase
	{
		protected internal DrawLinksBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Defines the initial state of the interaction.
		/// </summary>
		/// <param name="point">A point in diagram coordinates, specifying where to start the interaction.</param>
		/// <returns>The state of the interaction performed with the Create behavior.</returns>
		public override InteractionState StartDraw(Point point)
		{
			// Both flags are passed as true; node lookup here differs from the cursor check below,
			// which calls the single-argument overload.
			DiagramNode node = Diagram.GetNodeAt(point, true, true);

			if (node != null && node.AcceptLinks(true))
			{
				// The link starts at the pointer, and the interaction drags its last control
				// point, so the far end follows the pointer while the origin stays put.
				DiagramLink link = CreateLink(node, point);
				Diagram.AddItem(link);
				return new InteractionState(
					link, Action.Create, link.ControlPoints.Count - 1, point);
			}

			// A miss on a node only starts a link when unconnected links are allowed; the
			// diagram's dummy node then stands in as the origin.
			if (node == null && Diagram.AllowUnconnectedLinks)
			{
				DiagramLink dummyLink = CreateLink(Diagram.Dummy, point);
				Diagram.AddItem(dummyLink);
				return new InteractionState(
					dummyLink, Action.Create, dummyLink.ControlPoints.Count - 1, point);
			}

			// With no link to draw, the interaction falls back to the current selection with no
			// handle index.
			return new InteractionState(
				Diagram.Selection, Action.Create, null, point);
		}

		/// <summary>
		/// Determines the mouse cursor shape during an interaction.
		/// </summary>
		/// <param name="point">The current mouse position.</param>
		/// <returns>A cursor object.</returns>
		public override CoreCursor SetMouseCursor(
			Point point, out bool startInteraction)
		{
			// Stays true for every path that returns early; it is cleared only when the pointer is
			// over empty space or a node that refuses links.
			startInteraction = true;
			bool isActive, isSelection;
			int handle = 0;

			AdjustmentHandle adj = Diagram.Selection.AdjustmentHandleFromPoint(point);

			if (adj != null)
			{
				// Indices below 8 on a node get a resize cursor from the index; any other
				// adjustment handle gets the move cursor.
				if ((adj.Item is DiagramNode) && (adj.Index < 8))
					return ModfCursor(adj.Index);
				else
					return CursorHint.Move;
			}
			else
			{
				isActive = Diagram.ActiveItem != null &&
					Diagram.ActiveItem.HitTestHandle(point, ref handle);

				// The active item is tested first, so the selection is probed only when the active
				// item's handles miss.
				isSelection = !isActive && Diagram.Selection != null &&
					Diagram.Selection.HitTestHandle(point, ref handle);

				if (isActive || isSelection)
				{
					// SetModfCursor decides the cursor itself, so null is returned here.
					SetModfCursor(point, handle, isActive, isSelection);
					return null;
				}
			}

			DiagramNode node = Diagram.GetNodeAt(point);

			if (node != null && node.AcceptLinks(true))
				return CursorHint.AllowLink;

			startInteraction = false;

			return CursorHint.Draw;
		}
	}

	/// <summary>
	/// Base for behaviors that draw a node by dragging; subclasses supply only the node type
	/// through CreateNode.
	/// </summary>
	public abstract class DrawNodesBehavior : BehaviorBase
	{
		protected internal abstract DiagramNode CreateNode();

		protected internal DrawNodesBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		public override InteractionState StartDraw(Point point)
		{
			DiagramNode node = CreateNode();

			// top-left anchor is the fixed point during resize
			Point p = Diagram.TryAlign(node, point, AdjustmentHandles.ResizeTopLeft);
			// The node starts as a zero-size rectangle at the aligned point and grows as the
			// pointer moves.
			node.Bounds = new RectangleF(p, SizeF.Empty);

			Diagram.AddItem(node);

			// Handle index 2 is the one dragged while the new node is sized.
			return new InteractionState(
				node, Action.Create, 2, point);
		}

		public override CoreCursor SetMouseCursor(Point point, out bool startInteraction)
		{
			startInteraction = true;
			bool isActive, isSelection;
			int handle = 0;

			AdjustmentHandle adj = Diagram.Selection.AdjustmentHandleFromPoint(point);

			if (adj != null)
			{
				if ((adj.Item is DiagramNode) && (adj.Index < 8))
					return ModfCursor(adj.Index);
				else
					return CursorHint.Move;
			}
			else
			{
				isActive = Diagram.ActiveItem != null &&
					Diagram.ActiveItem.HitTestHandle(point, ref handle);

				isSelection = !isActive && Diagram.Selection != null &&
					Diagram.Selection.HitTestHandle(point, ref handle);

				if (isActive || isSelection)
				{
					SetModfCursor(point, handle, isActive, isSelection);
					return null;
				}
			}

			// Unlike link drawing, empty space and nodes alike give the draw cursor without
			// starting an interaction.
			startInteraction = false;

			return CursorHint.Draw;
		}
	}

	public class DrawShapesBehavior : DrawNodesBehavior
	{
		protected internal DrawShapesBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			return new ShapeNode(Diagram);
		}
	}

	public class DrawTablesBehavior : DrawNodesBehavior
	{
		protected internal DrawTablesBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			return new TableNode(Diagram);
		}
	}

	public class DrawTreeViewsBehavior : DrawNodesBehavior
	{
		protected internal DrawTreeViewsBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			return new TreeViewNode(Diagram);
		}
	}
}
