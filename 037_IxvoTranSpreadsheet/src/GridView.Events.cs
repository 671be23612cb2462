/*
 * Exposes the grid control's notifications as public events whose add and remove accessors only
 * combine or remove the handler on a matching delegate field. Subscriptions are therefore stored
 * in those named fields rather than in compiler-generated event storage. The events form groups:
 * in-place editing, worksheet requests, object modification, selection and deletion, hyperlinks,
 * outline levels and groups, column and row drawing, and resizing. Several groups pair an "-ing"
 * event that carries a validation argument type with later events that carry a plain type.
 */
using IxvoTran.Drawing;
using IxvoTran.Licensing;
using Microsoft.Win32;
using System;
using System.Windows.Forms;
namespace IxvoTran.Spreadsheet
{
    internal partial class GridView : Control
    {
        /// <summary>
        /// Because the accessor uses +=, a handler added twice is stored twice, and -= drops only
        /// its last occurrence. Removing a handler that was never added leaves the field unchanged.
        /// The same holds for every accessor below.
        /// </summary>
        public event EventHandler<InplaceEditEventArgs> InplaceEditStarted
        {
            add { inplaceEditStartedHandler += value; }
            remove { inplaceEditStartedHandler -= value; }
        }

        /// <summary>
        /// Typed with the validation argument, unlike the Started and Ended events around it, which
        /// share InplaceEditEventArgs.
        /// </summary>
        public event EventHandler<InplaceEditValidationEventArgs> InplaceEditEnding
        {
            add { inplaceEditEndingHandler += value; }
            remove { inplaceEditEndingHandler -= value; }
        }

        public event EventHandler<InplaceEditEventArgs> InplaceEditEnded
        {
            add { inplaceEditEndedHandler += value; }
            remove { inplaceEditEndedHandler -= value; }
        }

        /// <summary>
        /// Has no paired validation or follow-up event, and its handlers are kept in a field of
        /// their own.
        /// </summary>
        public event EventHandler<RequestWorksheetEventArgs> RequestWorksheet
        {
            add { requestWorksheetHandler += value; }
            remove { requestWorksheetHandler -= value; }
        }

        /// <summary>
        /// ObjectStartModifying and ObjectModifying both take the validation argument type.
        /// ObjectModified and ObjectModifyCancelled take the plain interaction type.
        /// </summary>
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectStartModifying
        {
            add { objectStartModifyingHandler += value; }
            remove { objectStartModifyingHandler -= value; }
        }

        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectModifying
        {
            add { objectModifyingHandler += value; }
            remove { objectModifyingHandler -= value; }
        }

        public event EventHandler<ObjectInteractionEventArgs> ObjectModified
        {
            add { objectModifiedHandler += value; }
            remove { objectModifiedHandler -= value; }
        }

        public event EventHandler<ObjectInteractionEventArgs> ObjectModifyCancelled
        {
            add { objectModifyCancelledHandler += value; }
            remove { objectModifyCancelledHandler -= value; }
        }

        /// <summary>
        /// Selecting takes the interaction validation type, while Selected and Deselected take only
        /// ObjectEventArgs.
        /// </summary>
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectSelecting
        {
            add { objectSelectingHandler += value; }
            remove { objectSelectingHandler -= value; }
        }

        public event EventHandler<ObjectEventArgs> ObjectSelected
        {
            add { objectSelectedHandler += value; }
            remove { objectSelectedHandler -= value; }
        }

        public event EventHandler<ObjectEventArgs> ObjectDeselected
        {
            add { objectDeselectedHandler += value; }
            remove { objectDeselectedHandler -= value; }
        }

        /// <summary>
        /// Deleting uses ObjectValidationEventArgs, not the interaction validation variant used by
        /// the modify and select events.
        /// </summary>
        public event EventHandler<ObjectValidationEventArgs> ObjectDeleting
        {
            add { objectDeletingHandler += value; }
            remove { objectDeletingHandler -= value; }
        }

        public event EventHandler<ObjectEventArgs> ObjectDeleted
        {
            add { objectDeletedHandler += value; }
            remove { objectDeletedHandler -= value; }
        }

        public event EventHandler<CellEventArgs> HyperlinkClicked
        {
            add { hyperlinkClickedHandler += value; }
            remove { hyperlinkClickedHandler -= value; }
        }

        /// <summary>
        /// The column and row outline toggles share OutlineEventArgs. The expand and collapse
        /// events below split into ColumnEventArgs and RowEventArgs.
        /// </summary>
        public event EventHandler<OutlineEventArgs> ColumnOutlineLevelToggled
        {
            add { columnOutlineLevelToggledHandler += value; }
            remove { columnOutlineLevelToggledHandler -= value; }
        }

        public event EventHandler<OutlineEventArgs> RowOutlineLevelToggled
        {
            add { rowOutlineLevelToggledHandler += value; }
            remove { rowOutlineLevelToggledHandler -= value; }
        }

        public event EventHandler<ColumnEventArgs> ColumnGroupExpanded
        {
            add { columnGroupExpandedHandler += value; }
            remove { columnGroupExpandedHandler -= value; }
        }

        public event EventHandler<ColumnEventArgs> ColumnGroupCollapsed
        {
            add { columnGroupCollapsedHandler += value; }
            remove { columnGroupCollapsedHandler -= value; }
        }

        public event EventHandler<RowEventArgs> RowGroupExpanded
        {
            add { rowGroupExpandedHandler += value; }
            remove { rowGroupExpandedHandler -= value; }
        }

        public event EventHandler<RowEventArgs> RowGroupCollapsed
        {
            add { rowGroupCollapsedHandler += value; }
            remove { rowGroupCollapsedHandler -= value; }
        }

        /// <summary>
        /// Column and row drawing each keep a separate field and a separate argument type, so a
        /// handler can subscribe to one without the other.
        /// </summary>
        public event EventHandler<DrawColumnEventArgs> DrawColumn
        {
            add { drawColumnHandler += value; }
            remove { drawColumnHandler -= value; }
        }

        public event EventHandler<DrawRowEventArgs> DrawRow
        {
            add { drawRowHandler += value; }
            remove { drawRowHandler -= value; }
        }

        /// <summary>
        /// The resize events report ranges, through ColumnRangeEventArgs and RowRangeEventArgs,
        /// rather than the single column or row arguments of the group events.
        /// </summary>
        public event EventHandler<ColumnRangeEventArgs> ColumnsResized
        {
            add { columnsResizedHandler += value; }
            remove { columnsResizedHandler -= value; }
        }

        public event EventHandler<RowRangeEventArgs> RowsResized
        {
            add { rowsResizedHandler += value; }
            remove { rowsResizedHandler -= value; }
        }
    }
}
