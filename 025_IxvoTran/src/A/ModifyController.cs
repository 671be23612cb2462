/*
 * Drives a modify gesture over the diagram's current selection with one pointer, through an
 * InteractionState built with the Modify action. On construction the controller copies the
 * selected items and records the bounds of every selected node. A press creates the state at the
 * start point. Each move checks the cursor, then either cancels and drops the state or updates it.
 * A release completes the state, or cancels it when IsAllowed rejects the point. After a move
 * update or a completed release, the diagram is resized to fit the selection unless AutoResize is
 * None.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace A
{
    class ModifyController : SinglePointerController
    {
        private Diagram diagram;

        private NodeAdjustmentHandle adjustmentHandle;

        private readonly List<DiagramItem> selectedItems;

        private readonly List<DiagramItem> addedItems;

        private InteractionState interactionState;

        /// <summary>
        /// Maps each node that was selected at construction to its bounds at that moment; links get
        /// no entry. Rect is a struct, so later changes to a node's bounds do not alter the stored
        /// value. Callers read it through OriginalBoundsDict.
        /// </summary>
        private readonly Dictionary<DiagramItem, Rect> originalBounds = new Dictionary<DiagramItem, Rect>();

        public ModifyController(Diagram diagram, AdjustmentHandle handle)
        {
            Diagram = diagram;
            // The list is built from the selection's items as they are now, so later changes to
            // the selection do not alter selectedItems.
            selectedItems = new List<DiagramItem>(diagram.Selection.Items);
            addedItems = new List<DiagramItem>();
            // The as cast yields null when the handle passed in is not a NodeAdjustmentHandle, and
            // that null is then handed to the InteractionState on press.
            AdjustmentHandle = handle as NodeAdjustmentHandle;
            foreach (DiagramItem item in selectedItems)
            {
                DiagramItem selected = item;
                DiagramNode node = selected as DiagramNode;
                if (node != null)
                {
                    // Dictionary.Add throws on a repeated key, so each node may appear only once
                    // in the selection.
                    originalBounds.Add(selected, node.Bounds);
                }
            }
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);
            Point point = pointer.StartPoint;
            // Each press replaces any earlier state with a new one built from the selection and
            // handle as they are at that moment.
            interactionState = new InteractionState(Diagram.Selection, AdjustmentHandle, IxvoTran.Diagramming.Wpf.Action.Modify);
            interactionState.Start(point, Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);
            if (DL || interactionState == null)
            {
                return;
            }
            EL = true;
            Point point = pointer.CurrentPoint;
            CursorHint cursorHint = interactionState.ValidateAndSetCursor(point, Diagram);
            // When a drag is cancelled here, the state is set to null. Every later move then
            // returns at the early check until the next press creates a new state.
            if (interactionState.ShouldCancelDrag())
            {
                interactionState.Cancel(Diagram);
                interactionState = null;
                Diagram.EQY();
                return;
            }
            bool updated = interactionState.Update(point, Diagram);
            // The resize runs after every update, so the diagram grows to fit the selection while
            // it is still being dragged, not only on release.
            if (Diagram.AutoResize != AutoResizeMode.None)
            {
                Diagram.ResizeToFitItem(Diagram.Selection);
            }
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);
            if (DL || interactionState == null)
            {
                return;
            }
            Point point = pointer.CurrentPoint;
            // A release after a cancelled drag has no state and returns above, so a state exists
            // here.
            if (!interactionState.IsAllowed(point))
            {
                interactionState.Cancel(Diagram);
                return;
            }
            interactionState.Complete(point, Diagram);
            if (Diagram.AutoResize != AutoResizeMode.None)
            {
                Diagram.ResizeToFitItem(Diagram.Selection);
            }
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            // No state exists if the cancel arrives before any press, or after a move has already
            // cancelled and cleared it.
            if (interactionState != null)
            {
                interactionState.Cancel(Diagram);
            }
        }

        private bool NoNodesAdded()
        {
            // Returns true when addedItems is empty or holds only non-node items, and false as
            // soon as it finds a DiagramNode.
            foreach (DiagramItem item in addedItems)
            {
                DiagramNode node = item as DiagramNode;
                if (node != null)
                {
                    return false;
                }
            }
            return true;
        }

        private void ProcessNode(DiagramNode node)
        {
        }

        private void ProcessLink(DiagramLink link)
        {
        }

        private void ProcessSelectedItems()
        {
            foreach (DiagramItem item in selectedItems)
            {
                DiagramItem current = item;
                DiagramNode node = current as DiagramNode;
                // Each item is passed to both handlers: a link reaches ProcessNode as null, and a
                // node reaches ProcessLink as null.
                ProcessNode(node);
                DiagramLink link = current as DiagramLink;
                ProcessLink(link);
            }
        }

        private Diagram Diagram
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

        public NodeAdjustmentHandle AdjustmentHandle
        {
            get
            {
                return adjustmentHandle;
            }
            private set
            {
                adjustmentHandle = value;
            }
        }

        public Dictionary<DiagramItem, Rect> OriginalBoundsDict
        {
            get
            {
                return originalBounds;
            }
        }
    }
}
