/*
 * Drives interactive creation of a node with one pointer. On each press it calls the supplied
 * NodeConstructor delegate to build the node. It then starts an InteractionState in create mode,
 * giving it the bottom-right resize handle. Moves validate the point, set the cursor and update
 * the state, and a move that requests a cancel drops the state so that later events do nothing.
 * The release completes the creation, or cancels it when its point is not allowed.
 */
namespace IxvoTran.Diagramming.Wpf.Controllers
{
	using System;
	using System.Windows;
	using Action = IxvoTran.Diagramming.Wpf.Action;

	/// <summary>
	/// Controlls the process of interactive node creation.
	/// </summary>
	class CreateNodeController : SinglePointerController
	{
        // ------------------------------------------------------------ 

        /// <summary>
        /// Initializes a new instance of the CreateNodeController class.
        /// </summary>
        public CreateNodeController(Diagram diagram, NodeConstructor nodeConstructor)
        {
            this.nodeConstructor = nodeConstructor;
            this.Diagram = diagram;
            this.AdjustmentHandle = new NodeAdjustmentHandle(NodeHandleType.Move);
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            var startPoint = pointer.StartPoint;
            // The delegate runs once per press, so every press produces a new node. Node stays
            // null until then.
            this.Node = nodeConstructor();
            // The state gets the new node, the bottom-right resize handle and the create action.
            // It must exist before Start is called.
            this.interactionState = new InteractionState(
                this.Node,
                NodeAdjustmentHandle.ResizeBottomRight,
                Action.Create);

            this.interactionState.Start(startPoint, this.Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);
            // Skips the move after a cancel, or once a previous move has dropped the state.
            if (canceled || interactionState == null)
                return;

            validated = true;
            var currPoint = pointer.CurrentPoint;
            this.interactionState.ValidateAndSetCursor(currPoint, this.Diagram);

            if (this.interactionState.ShouldCancelDrag())
            {
                this.interactionState.Cancel(this.Diagram);
                // With the state cleared, later moves and the release return early.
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
            // A release point that is not allowed cancels the creation instead of completing it.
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
            // The state is null when nothing was pressed or a move already cancelled the drag.
            if (this.interactionState != null)
                this.interactionState.Cancel(this.Diagram);
        }

        internal override object OverrideTarget()
		{
			// Null until the first press builds the node.
			return Node;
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

        internal DiagramNode Node
        {
            get;
            set;
        }

        private NodeAdjustmentHandle AdjustmentHandle
        {
            get;
            set;
        }

        /// <summary>
        /// Invoked once per press in OnPointerDown; its result becomes Node and the item the
        /// interaction state works on.
        /// </summary>
        internal NodeConstructor nodeConstructor;

        private InteractionState interactionState;

        // ------------------------------------------------------------
    }
}
