using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Controllers
{
    /// <summary>
    /// Declares a controller to be assigned to a <see cref="DiagramView"/>.
    /// This controller handles pointer input to resize a node interactively.
    /// </summary>
    internal class ModifyNodeController : SinglePointerController
    {
        #region Controller fields

        /// <summary>
        /// Created on pointer down and set back to null when the drag is cancelled mid-move, so
        /// move and up handlers treat null as "no resize in progress".
        /// </summary>
        private InteractionState interactionState;

        #endregion
        #region ModifyNodeController Constructor
        /// <summary>
        /// Constructs a modify controller to work with given node.
        /// </summary>
        public ModifyNodeController(Diagram diagram, DiagramNode node, AdjustmentHandle adjustmentHandle) {
            Diagram = diagram;
            Node = node;
            this.AdjustmentHandle = adjustmentHandle;
        }

        #endregion
        #region Real-time events

        /// <summary>
        /// Raised to begin interactive resizing operation.
        /// </summary>
        public override void OnPointerDown(PointerInfo pointer) {
            base.OnPointerDown(pointer);

            // The base handler may have cancelled the operation; no interaction state is created
            // then, so later events return early.
            if (canceled)
                return;

            Point p = pointer.StartPoint;
            interactionState = new InteractionState(Node, AdjustmentHandle, Action.Modify);
            interactionState.Start(p, Diagram);
        }

        /// <summary>
        /// Raised to continue interactive resizing operation.
        /// </summary>
        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);

            if (canceled || interactionState == null)
                return;

            validated = true;

            Point p = pointer.CurrentPoint;

            interactionState.ValidateAndSetCursor(p, Diagram);

            // Cancelling clears the state, so the following moves and the pointer up do nothing
            // for the rest of this drag.
            if (interactionState.ShouldCancelDrag())
            {
                interactionState.Cancel(Diagram);
                interactionState = null;
                // Invalidate so the node is redrawn after the cancelled resize.
                Diagram.Invalidate();
                return;
            }

            interactionState.Update(p, Diagram);

            // Grows the diagram after every move so the node being resized stays inside its
            // bounds.
            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(Node);
        }

        /// <summary>
        /// Raised to complete interactive resizing operation.
        /// </summary>
        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);

            if (canceled || interactionState == null)
                return;

            Point p = pointer.CurrentPoint;

            // A release at a point the state rejects rolls the resize back instead of committing
            // it.
            if (!interactionState.IsAllowed(p))
            {
                interactionState.Cancel(Diagram);
                return;
            }

            interactionState.Complete(p, Diagram);

            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(Node);
        }

        /// <summary>
        /// Raised to cancel the tracking operation.
        /// </summary>
        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);

            if (interactionState != null)
                interactionState.Cancel(Diagram);
        }
        #endregion

        /// <summary>
        /// The distinct containers of the given nodes are collected and iterated, but the loop body
        /// does nothing with them.
        /// </summary>
        internal static void OnNodesModified(DiagramNode[] nodes, NodeHandleType handle)
        {
            var containers = nodes
                .Where(n => n.Container != null)
                .Select(n => n.Container)
                .Distinct();
            foreach (var container in containers)
            {
            }
        }
        internal static void OnNodesDropped(Diagram diagram, List<DiagramNode> nodes, Point point)
        {
            // The filter accepts only interactive container nodes that are not among the dropped
            // nodes, so a node is never matched as its own drop target; the item found is not
            // used.
            diagram.GetItemAt(point, n =>
            {
                ContainerNode container = n as ContainerNode;
                if (container == null)
                    return false;

                return !nodes.Contains(container)
                    && diagram.IsItemInteractive(container);
            });
        }

        #region ModifyNodeController Properties

        /// <summary>
        /// Gets the diagram containing the node.
        /// </summary>
        internal Diagram Diagram { get; set; }

        /// <summary>
        /// Gets the node being resized.
        /// </summary>
        internal DiagramNode Node { get; set; }

        /// <summary>
        /// Gets the adjustment handle that was used to begin resizing.
        /// </summary>
        internal AdjustmentHandle AdjustmentHandle { get; set; }

        /// <summary>
        /// State of node's appearance and behavior during the 
        /// modification operation
        /// </summary>
        internal DiagramItemState State { get; set; }
        #endregion

        /// <summary>
        /// Lets the view scroll automatically while a handle is dragged near its edge.
        /// </summary>
        internal override bool SupportsAutoScroll()
        {
            return true;
        }
    }
}
