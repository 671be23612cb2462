/*
 * Drives interactive creation of a new link with one pointer. On press it builds a DiagramLink and
 * attaches its origin connection to the origin node, or to the diagram's dummy node when no origin
 * was given. It then hands the link to an InteractionState in create mode. Each move validates the
 * point, sets the cursor and updates the state. The release completes the link, or cancels it when
 * the end point is not allowed. Once a move asks for the drag to be cancelled, the state is
 * dropped, and later moves and the release do nothing.
 */
namespace IxvoTran.Diagramming.Wpf.Controllers
{
	using System;
	using System.Windows;
	using Action = IxvoTran.Diagramming.Wpf.Action;
    using System.Windows.Threading;

	/// <summary>
	/// Controlls the process of interactive link creation.
	/// </summary>
	class CreateLinkController : SinglePointerController
	{
        // ------------------------------------------------------------ 

        /// <summary>
        /// Initializes a new instance of the CreateLinkController class.
        /// </summary>
        public CreateLinkController(Diagram diagram, DiagramNode origin)
        {
            this.Diagram = diagram;
            this.origin = origin;
            linkType = typeof(DiagramLink);
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            var startPoint = pointer.StartPoint;

            // A fresh link is created on every press, and Link stays null until the first one.
            this.Link = new DiagramLink(this.Diagram);
            // Both branches set OriginConnection, so the link always has an origin, if only the
            // dummy node.
            if (this.origin != null)
            {
                this.Link.OriginConnection = origin.CreateConnectionPoint(
                    this.Link,
                    startPoint,
                    false);
            }
            else
            {
                this.Link.OriginConnection =
                    this.Diagram.Dummy.CreateConnectionPoint(
                        this.Link,
                        startPoint,
                        false);
            }

            // The state gets no adjustment handle, only the link and the create action. It must
            // exist before Start is called, and the later handlers act on it.
            this.interactionState = new InteractionState(
                this.Link,
                null,
                Action.Create);

            this.interactionState.Start(startPoint, this.Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);
            // Does nothing after a cancel, or once an earlier move has dropped the state.
            if (canceled || interactionState == null)
                return;

            // Set before the checks below, so validated stays true even when this move ends in a
            // cancel.
            validated = true;
            var currPoint = pointer.CurrentPoint;
            // The cursor is set from this validation before the code chooses between cancelling
            // and updating.
            this.interactionState.ValidateAndSetCursor(currPoint, this.Diagram);

            if (this.interactionState.ShouldCancelDrag())
            {
                this.interactionState.Cancel(this.Diagram);
                // Clearing the state makes later moves and the release return early. Invalidate
                // then requests a redraw after the cancel.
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

            validated = true;

            var newPoint = pointer.CurrentPoint;
            // A release on a point that is not allowed cancels the creation instead of completing
            // it.
            if (this.interactionState.IsAllowed(newPoint) == false)
                this.interactionState.Cancel(this.Diagram);
            else
            {
                this.interactionState.Complete(newPoint, this.Diagram);
            }
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            // The state is null here if no press happened or a move already cancelled the drag.
            if (this.interactionState != null)
                this.interactionState.Cancel(this.Diagram);
        }
        internal override object OverrideTarget()
        {
            // Null until the first press creates the link.
            return Link;
        }

        public override CursorHint DisallowCursor()
        {
            // The no-link cursor is the hint returned for disallowed positions.
            return CursorHint.DisallowLink;
        }

        internal override bool SupportsAutoScroll()
        {
            return true;
        }

        private Diagram Diagram
        {
            get;
            set;
        }

        internal DiagramLink Link
        {
            get;
            set;
        }

        // ------------------------------------------------------------

        // Object that is origin of link being created.
        private DiagramNode origin;

        // Type of the links being created.
        private Type linkType;

        private InteractionState interactionState;
    }
}
