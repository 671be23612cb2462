/*
 * Drives a pointer drag that modifies an existing diagram link through one InteractionState built
 * with Action.Modify and the handle given to the constructor. Pointer down starts it at the
 * current point. Each move validates the point, then either cancels the drag or updates it, and
 * pointer up completes it if IsAllowed accepts the point or cancels it if not. The interaction
 * field is null until a down starts one and is set back to null when a move cancels, so later move
 * and up calls return early.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System.Windows;

namespace A
{
	internal class LinkModificationController : SinglePointerController
	{
		private Diagram diagram;

		private DiagramLink link;

		private LinkAdjustmentHandle handle;

		private Rect initialBounds;

		private InteractionState interaction;

		public LinkModificationController(Diagram diagram, DiagramLink link, LinkAdjustmentHandle handle)
		{
			Diagram = diagram;
			Link = link;
			Handle = handle;
		}

		public override void OnPointerDown(PointerInfo pointer)
		{
			base.OnPointerDown(pointer);
			Point point = pointer.CurrentPoint;
			if (this.WJ)
			{
				return;
			}
			initialBounds = Link.GetBounds();
			interaction = new InteractionState(Link, Handle, Action.Modify);
			interaction.Start(point, Diagram);
		}

		public override void OnPointerMove(PointerInfo pointer)
		{
			base.OnPointerMove(pointer);
			if (this.WJ || interaction == null)
			{
				return;
			}
			DJ = true;
			Point point = pointer.CurrentPoint;
			CursorHint cursorHint = interaction.ValidateAndSetCursor(point, Diagram);
			if (interaction.ShouldCancelDrag())
			{
				interaction.Cancel(Diagram);
				interaction = null;
				Diagram.HQY();
				return;
			}
			// With AutoResize other than None, the diagram is refitted to the link after every
			// update step, not only at the end.
			interaction.Update(point, Diagram);
			if (Diagram.AutoResize != AutoResize.None)
			{
				Diagram.ResizeToFitItem(Link);
			}
		}

		public override void OnPointerUp(PointerInfo pointer)
		{
			base.OnPointerUp(pointer);
			if (this.WJ || interaction == null)
			{
				return;
			}
			DJ = true;
			Point point = pointer.CurrentPoint;
			// A rejected release cancels and returns before any resize, so the diagram keeps the
			// size the last move left it.
			if (!interaction.IsAllowed(point))
			{
				interaction.Cancel(Diagram);
				return;
			}
			interaction.Complete(point, Diagram);
			if (Diagram.AutoResize != AutoResize.None)
			{
				Diagram.ResizeToFitItem(Link);
			}
		}

		public override void OnCancel(PointerInfo pointer)
		{
            base.OnCancel(pointer);
            if (interaction != null)
			{
				interaction.Cancel(Diagram);
			}
		}

		internal override bool VJ()
		{
			return true;
		}

		internal Diagram Diagram
		{
			get
			{
				return diagram;
			}

			set
			{
				diagram = value;
			}
		}

		internal DiagramLink Link
		{
			get
			{
				return link;
			}

			set
			{
				link = value;
			}
		}

		internal LinkAdjustmentHandle Handle
		{
			get
			{
				return handle;
			}

			set
			{
				handle = value;
			}
		}
	}
}
