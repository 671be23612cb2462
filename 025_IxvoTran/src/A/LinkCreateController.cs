/*
 * Turns one pointer gesture into a new DiagramLink. A press creates the link and an
 * InteractionState in Create mode; moves check and update that state, a release completes or
 * cancels it, and OnCancel cancels it. The interaction field is the state these handlers share:
 * null means no gesture is in progress, and the move and release handlers return early when it is
 * null or NV is true.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;

using System.Windows;

namespace A
{
    class LinkCreateController: SinglePointerController
    {
        private Diagram diagram;
        private DiagramLink link;
        private DiagramNode originNode;
        private System.Type linkType;
        private InteractionState interaction;

        /// <summary>
        /// originNode may be null; the press then anchors the link's origin on the diagram's Dummy
        /// node instead.
        /// </summary>
        public LinkCreateController(Diagram diagram, DiagramNode originNode)
        {
            this.Diagram = diagram;
            this.originNode = originNode;
            this.linkType = typeof(DiagramLink);
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            Point startPoint = pointer.StartPoint;
            // Each press builds a fresh link, replacing any link held from an earlier press.
            this.Link = new DiagramLink(this.Diagram);
            if (this.originNode != null)
            {
                this.Link.OriginConnection = this.originNode.CreateConnectionPoint(this.Link, startPoint, false);
            }
            else
            {
                this.Link.OriginConnection = this.Diagram.Dummy.CreateConnectionPoint(this.Link, startPoint, false);
            }

            // Links pass null where NodeCreateController passes a resize handle.
            this.interaction = new InteractionState(this.Link, null, Action.Create);
            this.interaction.Start(startPoint, this.Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);
            if (this.NV || this.interaction == null)
            {
                return;
            }

            this.VV = true;
            Point currentPoint = pointer.CurrentPoint;
            CursorHint cursorHint = this.interaction.ValidateAndSetCursor(currentPoint, this.Diagram);
            // When the drag should stop, the interaction is cancelled and cleared, so the rest of
            // the gesture, including the release, is ignored; KPQ is then called on the diagram.
            if (this.interaction.ShouldCancelDrag())
            {
                this.interaction.Cancel(this.Diagram);
                this.interaction = null;
                this.Diagram.KPQ();
                return;
            }

            bool updated = this.interaction.Update(currentPoint, this.Diagram);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);
            if (this.NV || this.interaction == null)
            {
                return;
            }

            this.VV = true;
            Point point = pointer.CurrentPoint;
            // A release at a disallowed point cancels the link. interaction is cleared, so later
            // events do nothing.
            if (!this.interaction.IsAllowed(point))
            {
                this.interaction.Cancel(this.Diagram);
                this.interaction = null;
                return;
            }

            this.interaction.Complete(point, this.Diagram);
        }

        /// <summary>
        /// Cancels any interaction still active when the pointer sequence is cancelled.
        /// </summary>
        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            if (this.interaction != null)
            {
                this.interaction.Cancel(this.Diagram);
            }
        }

        /// <summary>
        /// Returns the link built by the latest press, or null if no press has happened.
        /// </summary>
        internal override object HV()
        {
            return this.Link;
        }

        /// <summary>
        /// Returns the link-specific disallow cursor hint.
        /// </summary>
        public override CursorHint DisallowCursor()
        {
            return CursorHint.DisallowLink;
        }

        internal override bool KV()
        {
            return true;
        }

        private Diagram Diagram
        {
            get
            {
                return this.diagram;
            }
            set
            {
                this.diagram = value;
            }
        }

        internal DiagramLink Link
        {
            get
            {
                return this.link;
            }
            set
            {
                this.link = value;
            }
        }
    }
}
