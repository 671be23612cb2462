/*
 * Drives the drawing of the selection rectangle with one pointer. On press it records the press
 * point and starts an InteractionState on the diagram's Selection object, with the Move handle and
 * the create action. Moves validate the point, set the cursor and update the state, dropping it
 * when a cancel is requested. The release completes the selection, or cancels it when the point is
 * not allowed. Unlike the creation controllers, it never sets validated.
 */
namespace IxvoTran.Diagramming.Wpf.Controllers
{
	using System;
	using System.Windows;
	using Action = IxvoTran.Diagramming.Wpf.Action;

	/// <summary>
	/// Controlls the process of drawing the selection rectangle.
	/// </summary>
	class DrawSelectionController : SinglePointerController
	{
        // ------------------------------------------------------------ 

        /// <summary>
        /// Initializes a new instance of the DrawSelectionController class.
        /// </summary>
        public DrawSelectionController(Diagram diagram)
        {
            this.Diagram = diagram;
            buttonDownPos = new Point();
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            // The press takes CurrentPoint, where the link and node creation controllers take
            // StartPoint.
            var startPoint = pointer.CurrentPoint;
            // Keeps the press position in buttonDownPos.
            buttonDownPos = startPoint;
            this.interactionState = new InteractionState(
                this.Diagram.Selection,
               NodeAdjustmentHandle.Move,
                Action.Create);
            this.interactionState.Start(startPoint, this.Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);
            if (canceled || interactionState == null)
                return;

            var currPoint = pointer.CurrentPoint;
            this.interactionState.ValidateAndSetCursor(currPoint, this.Diagram);

            if (this.interactionState.ShouldCancelDrag())
            {
                this.interactionState.Cancel(this.Diagram);
                // Once the state is cleared, later moves and the release return early.
                this.interactionState = null;
                this.Diagram.Invalidate();
            }
            else
                this.interactionState.Update(currPoint, this.Diagram);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);
            if (canceled || interactionState == null)
                return;

            var newPoint = pointer.CurrentPoint;
            // A release point that is not allowed cancels the selection drawing instead of
            // completing it.
            if (this.interactionState.IsAllowed(newPoint) == false)
                this.interactionState.Cancel(this.Diagram);
            else
                this.interactionState.Complete(newPoint, this.Diagram);
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            // The state is null when no press happened or a move cancelled the drag.
            if (this.interactionState != null)
                this.interactionState.Cancel(this.Diagram);
        }

        private Diagram Diagram
        {
            get;
            set;
        }

        // ------------------------------------------------------------

        Point buttonDownPos;

        private InteractionState interactionState;
    }
}
