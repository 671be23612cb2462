/*
 * Drives the modification of an existing link with one pointer, through a given
 * LinkAdjustmentHandle. On press, unless the base handling has already marked the interaction
 * cancelled, it records the link's current bounds. It then starts an InteractionState in modify
 * mode with that handle. Moves validate and update the state, dropping it when a cancel is
 * requested, and the release completes or cancels depending on whether the point is allowed. After
 * each processed move and release, the diagram is resized to fit the link when auto-resize is on.
 */
namespace IxvoTran.Diagramming.Wpf.Controllers
{
	using System;
	using System.Windows;
	using Action = IxvoTran.Diagramming.Wpf.Action;

	/// <summary>
	/// Controlls the process of modifying a link using a LinkAdjustmentHandle object.
	/// </summary>
	class ModifyLinkController : SinglePointerController
	{
		// ------------------------------------------------------------ 

		/// <summary>
		/// Initializes a new instance of the ModifyLinkController class.
		/// </summary>
		/// <param name="diagram">Which diagram is being modified.</param>
		/// <param name="link">Which link is being modified.</param>
		/// <param name="adjustmentHandle">Determines how the modification is done.</param>
		public ModifyLinkController(
			Diagram diagram,
			DiagramLink link,
            LinkAdjustmentHandle adjustmentHandle)
		{
			this.Diagram = diagram;
			this.Link = link;
			this.Handle = adjustmentHandle;
		}

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            var startPoint = pointer.CurrentPoint;

            // If the base handler cancelled the press, no state is created and every later handler
            // returns early.
            if (canceled)
                return;

			this.oldBounds = Link.GetBounds();

            // Unlike the creation controllers, the state gets the actual handle and the modify
            // action.
            this.interactionState = new InteractionState(
                this.Link,
                this.Handle,
                Action.Modify);

            this.interactionState.Start(startPoint, this.Diagram);
        }

		public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);
            if (canceled || interactionState == null)
                return;

            validated = true;
            var currPoint = pointer.CurrentPoint;
            this.interactionState.ValidateAndSetCursor(currPoint, this.Diagram);

            if (this.interactionState.ShouldCancelDrag())
            {
                this.interactionState.Cancel(this.Diagram);
                // Clearing the state makes later moves and the release return early.
                this.interactionState = null;
                this.Diagram.Invalidate();
            }
            else
                this.interactionState.Update(currPoint, this.Diagram);

            // Runs after both the update and the cancel branch, so the diagram is resized to fit
            // the link either way.
            if (this.Diagram.AutoResize != AutoResize.None)
                this.Diagram.ResizeToFitItem(Link);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);
            if (canceled || interactionState == null)
                return;

            validated = true;

            var newPoint = pointer.CurrentPoint;
            if (this.interactionState.IsAllowed(newPoint) == false)
                this.interactionState.Cancel(this.Diagram);
            else
                this.interactionState.Complete(newPoint, this.Diagram);

            // Resizing also follows a cancelled release.
            if (this.Diagram.AutoResize != AutoResize.None)
                this.Diagram.ResizeToFitItem(Link);
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            // The state is null if the press was cancelled or a move dropped it.
            if (this.interactionState != null)
                this.interactionState.Cancel(this.Diagram);
        }

        internal override bool SupportsAutoScroll()
        {
            return true;
        }

		internal Diagram Diagram
		{
			get;
			set;
		}

		internal DiagramLink Link
		{
			get;
			set;
		}

		internal LinkAdjustmentHandle Handle
		{
			get;
			set;
		}

		// ------------------------------------------------------------ 

		// Auxiliary field used to undo link modification.
		Rect oldBounds;

        private InteractionState interactionState;
    }
}
