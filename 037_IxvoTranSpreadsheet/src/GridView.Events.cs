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
        /// Each event forwards add and remove to a backing delegate field declared in another part
        /// of this partial class, so raising code must invoke that field and not the event.
        /// </summary>
        public event EventHandler<InplaceEditEventArgs> InplaceEditStarted
        {
            add { buy += value; }
            remove { buy -= value; }
        }

        /// <summary>
        /// Subscribers receive validation arguments here, so a handler can judge the edited value
        /// before the edit finishes, unlike the Started and Ended events.
        /// </summary>
        public event EventHandler<InplaceEditValidationEventArgs> InplaceEditEnding
        {
            add { buz += value; }
            remove { buz -= value; }
        }

        public event EventHandler<InplaceEditEventArgs> InplaceEditEnded
        {
            add { bva += value; }
            remove { bva -= value; }
        }

        public event EventHandler<RequestWorksheetEventArgs> RequestWorksheet
        {
            add { bvb += value; }
            remove { bvb -= value; }
        }

        /// <summary>
        /// The validation-style events for objects (start modifying, modifying, selecting,
        /// deleting) come before their completed counterparts and let a handler decide the outcome
        /// first.
        /// </summary>
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectStartModifying
        {
            add { bvc += value; }
            remove { bvc -= value; }
        }

        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectModifying
        {
            add { bvd += value; }
            remove { bvd -= value; }
        }

        public event EventHandler<ObjectInteractionEventArgs> ObjectModified
        {
            add { bve += value; }
            remove { bve -= value; }
        }

        /// <summary>
        /// Fired instead of ObjectModified when a modification does not complete, so a handler sees
        /// only one of the two for an interaction.
        /// </summary>
        public event EventHandler<ObjectInteractionEventArgs> ObjectModifyCancelled
        {
            add { bvf += value; }
            remove { bvf -= value; }
        }

        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectSelecting
        {
            add { bvg += value; }
            remove { bvg -= value; }
        }

        public event EventHandler<ObjectEventArgs> ObjectSelected
        {
            add { bvh += value; }
            remove { bvh -= value; }
        }

        public event EventHandler<ObjectEventArgs> ObjectDeselected
        {
            add { bvi += value; }
            remove { bvi -= value; }
        }

        public event EventHandler<ObjectValidationEventArgs> ObjectDeleting
        {
            add { bvj += value; }
            remove { bvj -= value; }
        }

        public event EventHandler<ObjectEventArgs> ObjectDeleted
        {
            add { bvk += value; }
            remove { bvk -= value; }
        }

        public event EventHandler<CellEventArgs> HyperlinkClicked
        {
            add { bvl += value; }
            remove { bvl -= value; }
        }

        public event EventHandler<OutlineEventArgs> ColumnOutlineLevelToggled
        {
            add { bvm += value; }
            remove { bvm -= value; }
        }

        public event EventHandler<OutlineEventArgs> RowOutlineLevelToggled
        {
            add { bvn += value; }
            remove { bvn -= value; }
        }

        public event EventHandler<ColumnEventArgs> ColumnGroupExpanded
        {
            add { bvo += value; }
            remove { bvo -= value; }
        }

        public event EventHandler<ColumnEventArgs> ColumnGroupCollapsed
        {
            add { bvp += value; }
            remove { bvp -= value; }
        }

        public event EventHandler<RowEventArgs> RowGroupExpanded
        {
            add { bvq += value; }
            remove { bvq -= value; }
        }

        public event EventHandler<RowEventArgs> RowGroupCollapsed
        {
            add { bvr += value; }
            remove { bvr -= value; }
        }

        /// <summary>
        /// Handlers get column header drawing arguments; keep the field name paired with DrawRow's
        /// field when editing, since the two are easy to swap.
        /// </summary>
        public event EventHandler<DrawColumnEventArgs> DrawColumn
        {
            add { bvs += value; }
            remove { bvs -= value; }
        }

        public event EventHandler<DrawRowEventArgs> DrawRow
        {
            add { bvt += value; }
            remove { bvt -= value; }
        }

        /// <summary>
        /// The range arguments let one notification cover several columns resized together;
        /// RowsResized does the same for rows.
        /// </summary>
        public event EventHandler<ColumnRangeEventArgs> ColumnsResized
        {
            add { bvu += value; }
            remove { bvu -= value; }
        }

        public event EventHandler<RowRangeEventArgs> RowsResized
        {
            add { bvv += value; }
            remove { bvv -= value; }
        }
    }
}
