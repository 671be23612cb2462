using System;

namespace IxvoTran.Scheduling
{
    public partial class Calendar : Xamarin.Forms.AbsoluteLayout
    {

        /// <summary>
        /// Occurs before an item is modified, after ItemResize(ing) or ItemMove(ing) event.
        /// </summary>
        public event EventHandler<ItemModifyConfirmEventArgs> ItemModifying
        {
            // Stores the handler in the backing delegate itemModifying; += and -= on a null delegate are
            // valid in C#, so subscribing before any other handler needs no guard.
            add { itemModifying += value; }
            // Removing a handler that was never added leaves itemModifying unchanged and throws nothing; if
            // several equal handlers were added, only the last one is removed.
            remove { itemModifying -= value; }
        }


        /// <summary>
        /// Occurs when an item was modified succesfully, after ItemResize(ed) or ItemMove(ed) event.
        /// </summary>
        public event EventHandler<ItemModifiedEventArgs> ItemModified
        {
            // Each event keeps its own backing field, so ItemModified subscribers stay apart from
            // ItemModifying and ItemModificationCanceled subscribers.
            add { itemModified += value; }
            remove { itemModified -= value; }
        }


        /// <summary>
        /// Occurs when an item modification is canceled, after ItemResize(ed) or ItemMove(ed) event.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemModificationCanceled
        {
            // The add and remove pair here takes no lock, unlike a field-like event, so concurrent
            // subscription from several threads can lose a handler.
            add { itemModificationCanceled += value; }
            remove { itemModificationCanceled -= value; }
        }


        /// <summary>
        /// Occurs when a month view header is clicked.
        /// </summary>
        public event EventHandler<DateEventArgs> MonthHeaderClick
        {
            add { monthHeaderClick += value; }
            remove { monthHeaderClick -= value; }
        }


        /// <summary>
        /// Occurs when a month week view header is clicked.
        /// </summary>
        public event EventHandler<DateEventArgs> MonthWeekHeaderClick
        {
            add { monthWeekHeaderClick += value; }
            remove { monthWeekHeaderClick -= value; }
        }


        /// <summary>
        /// Occurs when the calendar's list view is clicked.
        /// </summary>
        public event EventHandler<DateEventArgs> ListViewHeaderClick
        {
            add { listViewHeaderClick += value; }
            remove { listViewHeaderClick -= value; }
        }


        /// <summary>
        /// Occurs when the calendar's timetable column header is clicked.
        /// </summary>
        public event EventHandler<DateEventArgs> TimetableColumnHeaderClick
        {
            add { timetableColumnHeaderClick += value; }
            remove { timetableColumnHeaderClick -= value; }
        }

        /// <summary>
        /// Occurs before an item is drawn and allows to provide a custom image, which actual drawing is still handled by the calendar.
        /// </summary>
        public event EventHandler<DrawEventArgs> ItemDrawing
        {
            // ItemDrawing uses fc while Drawing uses ff; swapping the two fields would send item
            // draws to element handlers.
            add { itemDrawing += value; }
            remove { itemDrawing -= value; }
        }

        /// <summary>
        /// Occurs before an item is drawn.
        /// </summary>
        public event EventHandler BeginItemDrawing
        {
            // BeginItemDrawing and EndItemDrawing carry plain EventArgs, so handlers learn nothing
            // about the item from the arguments.
            add { beginItemDrawing += value; }
            remove { beginItemDrawing -= value; }
        }

        /// <summary>
        /// Occurs after an item was drawn.
        /// </summary>
        public event EventHandler EndItemDrawing
        {
            add { endItemDrawing += value; }
            remove { endItemDrawing -= value; }
        }

        /// <summary>
        /// Occurs before an element of the calendar is drawn and allows to provide a custom image, which actual drawing is still handled by the calendar.
        /// </summary>
        public event EventHandler<DrawEventArgs> Drawing
        {
            add { drawing += value; }
            remove { drawing -= value; }
        }

        /// <summary>
        /// Occurs after an element of the calendar was drawn.
        /// </summary>
        public event EventHandler<DrawEventArgs> Draw
        {
            add { draw += value; }
            remove { draw -= value; }
        }

        /// <summary>
        /// Occurs before drawing texts in the calendar, allowing to customize the text.
        /// </summary>
        public event EventHandler<CalendarTextEventArgs> CustomizeText
        {
            add { customizeText += value; }
            remove { customizeText -= value; }
        }


        /// <summary>
        /// Occurs when a cell in the top timeline is clicked.
        /// </summary>
        public event EventHandler<DateEventArgs> ResourceViewTopTimelineClick
        {
            // The three timeline click events use separate fields fi, fj and fk, so a handler
            // added to one timeline never fires for another.
            add { resourceViewTopTimelineClick += value; }
            remove { resourceViewTopTimelineClick -= value; }
        }


        /// <summary>
        /// Occurs when a cell in the middle timeline is clicked.
        /// </summary>
        public event EventHandler<DateEventArgs> ResourceViewMiddleTimelineClick
        {
            add { resourceViewMiddleTimelineClick += value; }
            remove { resourceViewMiddleTimelineClick -= value; }
        }


        /// <summary>
        /// Occurs when a cell in the bottom timeline is clicked.
        /// </summary>
        public event EventHandler<DateEventArgs> ResourceViewBottomTimelineClick
        {
            add { resourceViewBottomTimelineClick += value; }
            remove { resourceViewBottomTimelineClick -= value; }
        }


        /// <summary>
        /// Occurs when a rowheader cell is clicked.
        /// </summary>
        public event EventHandler<ResourceDateEventArgs> ResourceViewRowHeaderClick
        {
            // Only this click event uses ResourceDateEventArgs; the other header and timeline
            // clicks use DateEventArgs.
            add { resourceViewRowHeaderClick += value; }
            remove { resourceViewRowHeaderClick -= value; }
        }
    }
}
