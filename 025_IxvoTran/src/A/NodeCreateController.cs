/*
 * Turns one pointer gesture into a new node, following the same pattern as LinkCreateController. A
 * press calls the nodeConstructor delegate and starts an InteractionState in Create mode on the
 * node's ResizeBottomRight handle. Moves validate and update that state, and a release completes
 * it or, at a disallowed point, cancels it. Moves and releases are ignored while NV is true or
 * interaction is null.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;

using System.Windows;

namespace A
{
    class NodeCreateController: SinglePointerController
    {
        private Diagram diagram;
        private DiagramNode node;
        private NodeAdjustmentHandle adjustmentHandle;
        /// <summary>
        /// Internal, so other code in the assembly can swap the delegate. It must be non-null by
        /// the first press, since OnPointerDown invokes it without a check.
        /// </summary>
        internal NodeConstructor nodeConstructor;
        private InteractionState interaction;

        public NodeCreateController(Diagram diagram, NodeConstructor constructor)
        {
            this.nodeConstructor = constructor;
            this.Diagram = diagram;
            this.AdjustmentHandle = new NodeAdjustmentHandle(NodeHandleType.Move);
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            Point startPoint = pointer.StartPoint;
            // Every press asks the delegate for a new node, so a node from an earlier gesture is
            // no longer held by Node.
            this.Node = this.nodeConstructor.Invoke();
            this.interaction = new InteractionState(this.Node, NodeAdjustmentHandle.ResizeBottomRight, Action.Create);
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
            // A drag that should stop is cancelled and interaction is cleared, so the release that
            // follows does nothing; KPQ is then called on the diagram.
            if (this.interaction.ShouldCancelDrag())
            {
                this.interaction.Cancel(this.Diagram);
                this.interaction = null;
                this.Diagram.KPQ();
                return;
            }

            this.interaction.Update(currentPoint, this.Diagram);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);
            if (this.NV || this.interaction == null)
            {
                return;
            }

            this.VV = true;
            Point currentPoint = pointer.CurrentPoint;
            // A release at a disallowed point cancels the node instead of completing it.
            if (!this.interaction.IsAllowed(currentPoint))
            {
                this.interaction.Cancel(this.Diagram);
                return;
            }

            this.interaction.Complete(currentPoint, this.Diagram);
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            if (this.interaction != null)
            {
                this.interaction.Cancel(this.Diagram);
            }
        }

        /// <summary>
        /// Returns the node made by the latest press, or null before any press.
        /// </summary>
        internal override object HV()
        {
            return this.Node;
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

        internal DiagramNode Node
        {
            get
            {
                return this.node;
            }
            set
            {
                this.node = value;
            }
        }

        private NodeAdjustmentHandle AdjustmentHandle
        {
            get
            {
                return this.adjustmentHandle;
            }
            set
            {
                this.adjustmentHandle = value;
            }
        }
    }
}
