/*
 * Lets the user resize the whole current selection by dragging an adjustment handle. The
 * constructor takes a snapshot of the selected items and of each selected node's starting bounds.
 * The pointer handlers then pass the drag to an InteractionState built from Diagram.Selection:
 * down starts it, move checks and updates it, and up either completes it or rolls it back. After
 * each update or completion, the diagram is resized to fit the selection when AutoResize is not
 * None.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.TextFormatting;

namespace IxvoTran.Diagramming.Wpf.Controllers
{
    internal class ModifySelectionController : SinglePointerController
    {
        #region Controller Fields
        /// <summary>
        /// Holds each selected node's Bounds as they were at construction time, keyed by the item.
        /// Links are not recorded.
        /// </summary>
        private readonly Dictionary<DiagramItem, Rect> originalBoundsDict = new Dictionary<DiagramItem, Rect>();

        private readonly List<DiagramItem> selection;
        private readonly List<DiagramItem> toMove;

        private InteractionState interactionState;
        #endregion

        #region ModifySelectionController Constructor
        public ModifySelectionController(Diagram diagram, AdjustmentHandle handle) {
            Diagram = diagram;

            // Cache initial position of selected items:
            selection = new List<DiagramItem>(diagram.Selection.Items);
            toMove = new List<DiagramItem>();

            // The `as` cast gives null when the handle is not a NodeAdjustmentHandle. That null is
            // then passed to InteractionState on pointer down.
            AdjustmentHandle = handle as NodeAdjustmentHandle;

            foreach (DiagramItem item in selection) {
                DiagramNode node = item as DiagramNode;
                if (node != null)
                    originalBoundsDict.Add(item, node.Bounds);
            }
        }
        #endregion

        #region Real-time events

        /// <summary>
        /// Raised to begin interactive resizing operation.
        /// </summary>
        public override void OnPointerDown(PointerInfo pointer) {
            base.OnPointerDown(pointer);

            Point p = pointer.StartPoint;
            interactionState = new InteractionState(Diagram.Selection, AdjustmentHandle, Action.Modify);
            interactionState.Start(p, Diagram);
        }

        /// <summary>
        /// Raised to continue interactive resizing operation.
        /// </summary>
        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);

            // interactionState becomes null once a drag is cancelled below, so every later move
            // and the pointer up are ignored.
            if (canceled || interactionState == null)
                return;

            validated = true;

            Point p = pointer.CurrentPoint;

            // The cursor and validity are refreshed before ShouldCancelDrag is asked, so that
            // check sees the current point.
            interactionState.ValidateAndSetCursor(p, Diagram);

            if (interactionState.ShouldCancelDrag())
            {
                interactionState.Cancel(Diagram);
                // Clearing the state stops the rest of this gesture, and Invalidate redraws the
                // diagram with the rolled-back items.
                interactionState = null;
                Diagram.Invalidate();
                return;
            }

            interactionState.Update(p, Diagram);

            // Runs after Update so the diagram grows to contain the selection's new size.
            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(Diagram.Selection);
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

            // A drop point that is not allowed rolls the changes back through Cancel. In that case
            // the auto-resize step is skipped.
            if (!interactionState.IsAllowed(p))
            {
                interactionState.Cancel(Diagram);
                return;
            }

            interactionState.Complete(p, Diagram);

            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(Diagram.Selection);

        }

        /// <summary>
        /// Raised to cancel the tracking operation.
        /// </summary>
        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);

            // A cancel can arrive after a cancelled drag has already cleared the state, so null is
            // checked first.
            if (interactionState != null)
                interactionState.Cancel(Diagram);
        }
        #endregion

        /// <summary>
        /// Checks if the selection contains only links.
        /// </summary>
        /// <returns>True if the selection contains only links.</returns>
        private bool LinksOnly()
        {
            // Returns true when toMove holds no node, which includes an empty list.
            foreach (DiagramItem item in toMove)
                if (item is DiagramNode)
                    return false;

            return true;
        }

        private void AddNodeDependenciesToMediator(DiagramNode node)
        {
        }

        private void AddLinkDependenciesToMediator(DiagramLink link)
        {
        }

        private void AddItemsToMediator()
        {
            // Each item is cast both ways, so at most one of the two calls gets a non-null value
            // and the other gets null.
            foreach (var item in selection)
            {
                DiagramNode node = item as DiagramNode;
                AddNodeDependenciesToMediator(node);

                DiagramLink link = item as DiagramLink;
                AddLinkDependenciesToMediator(link);
            }
        }

        #region Properties

        private Diagram Diagram { get; set; }

        public NodeAdjustmentHandle AdjustmentHandle { get; private set; }

        /// <summary>
        /// Returns a dictionary caching original positions of diagram
        /// nodes, which will be serialized with an Edit record for
        /// support of undo operations.
        /// </summary>
        public Dictionary<DiagramItem, Rect> OriginalBoundsDict => originalBoundsDict;

        #endregion
    }
}
