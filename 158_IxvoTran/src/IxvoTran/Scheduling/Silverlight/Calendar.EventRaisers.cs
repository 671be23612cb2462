/*
 * Raises the calendar's events and lets the rest of the assembly trigger them. Each protected
 * virtual On method calls its private delegate field only when that field is non-null, passing the
 * calendar as sender. Internal Raise methods give other code in the assembly a way in, and some of
 * them build DateEventArgs from a date, bounds and index. Helpers such as CanModifyItems,
 * CanSelectItem, IsItemFiltered and GetHeaderText create an args object, raise the event, then
 * read Confirm or Text back so handlers can veto or change a step. The event accessors at the end
 * add and remove handlers on the same private fields the On methods check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using App.MultiCalendarCells;
namespace IxvoTran.Scheduling.Silverlight
{
    public partial class Calendar
    {
        /// <summary>
        /// With no subscribers the null check makes this a no-op. An override that skips the base
        /// call stops ItemDeleted subscribers from being notified, because this is the only place
        /// itemHandlerOne is invoked.
        /// </summary>
        protected virtual void OnItemDeleted(ItemEventArgs e)
        {
            if (itemHandlerOne != null)
                itemHandlerOne(this, e);
        }
        /// <summary>
        /// Handlers receive the same args object the caller holds, so any change they make to
        /// Confirm is visible to the caller once this returns.
        /// </summary>
        protected virtual void OnItemInplaceEditStarting(ItemConfirmEventArgs e)
        {
            if (itemConfirmHandlerTwo != null)
                itemConfirmHandlerTwo(this, e);
        }
        /// <summary>
        /// This is the delegate that ItemInplaceEditEnding subscribes to, so that event's handlers
        /// run here.
        /// </summary>
        protected virtual void OnItemInplaceEditEnding(ItemEditConfirmEventArgs e)
        {
            if (itemEditConfirmHandler != null)
                itemEditConfirmHandler(this, e);
        }
        protected virtual void OnItemInplaceEdited(ItemEventArgs e)
        {
            if (itemHandlerTwo != null)
                itemHandlerTwo(this, e);
        }
        /// <summary>
        /// The confirm args let creation handlers answer through Confirm before the item is
        /// created.
        /// </summary>
        protected virtual void OnItemCreating(ItemConfirmEventArgs e)
        {
            if (itemConfirmHandlerThree != null)
                itemConfirmHandlerThree(this, e);
        }
        protected virtual void OnItemCreated(ItemEventArgs e)
        {
            if (itemCreatedHandler != null)
                itemCreatedHandler(this, e);
        }
        /// <summary>
        /// This is protected internal rather than protected, so presenter code elsewhere in the
        /// assembly can raise it directly.
        /// </summary>
        protected internal virtual void OnItemPresenterCreated(ItemPresenterEventArgs e)
        {
            if (itemPresenterCreatedHandler != null)
                itemPresenterCreatedHandler(this, e);
        }
        protected virtual void OnRebuilding(EventArgs e)
        {
            if (plainHandlerTwo != null)
                plainHandlerTwo(this, e);
        }
        protected virtual void OnRebuilt(EventArgs e)
        {
            if (plainHandlerThree != null)
                plainHandlerThree(this, e);
        }
        /// <summary>
        /// OnRebuilt is protected, so internal callers go through this wrapper, and any override of
        /// OnRebuilt still runs.
        /// </summary>
        internal void RaiseRebuilt(EventArgs e)
        {
            OnRebuilt(e);
        }
        protected internal virtual void OnCellPresenterCreated(CellPresenterEventArgs e)
        {
            if (cellPresenterCreatedHandler != null)
                cellPresenterCreatedHandler(this, e);
        }
        /// <summary>
        /// The Creating args are raised before the matching Created notification at the next
        /// method, each on its own delegate field.
        /// </summary>
        protected internal virtual void OnCellPresenterCreating(CellPresenterCreatingEventArgs e)
        {
            if (cellPresenterCreatingHandler != null)
                cellPresenterCreatingHandler(this, e);
        }
        protected virtual void OnItemCloning(ItemConfirmEventArgs e)
        {
            if (itemCloningHandler != null)
                itemCloningHandler(this, e);
        }
        protected virtual void OnItemCloned(ItemEventArgs e)
        {
            if (itemClonedHandler != null)
                itemClonedHandler(this, e);
        }
        protected virtual void OnItemStartModifying(ItemConfirmEventArgs e)
        {
            if (itemConfirmHandlerFive != null)
                itemConfirmHandlerFive(this, e);
        }
        /// <summary>
        /// Asks about each item in turn and stops at the first veto. With items A, B and C where a
        /// handler clears Confirm for B, the method returns false and C is never raised. An empty
        /// array returns true. With no handlers, the result depends on the Confirm value that
        /// ItemConfirmEventArgs sets for itself.
        /// </summary>
        internal bool CanModifyItems(Item[] items)
        {
            foreach (Item itm in items)
            {
                var args = new ItemConfirmEventArgs(itm);
                OnItemStartModifying(args);

                if (!args.Confirm)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// The modify args are a separate type from the plain confirm args raised by
        /// OnItemStartModifying, so this is a distinct step from the per-item check in
        /// CanModifyItems.
        /// </summary>
        protected virtual void OnItemModifying(ItemModifyConfirmEventArgs e)
        {
            if (itemModifyConfirmHandler != null)
                itemModifyConfirmHandler(this, e);
        }
        protected virtual void OnItemModified(ItemModifiedEventArgs e)
        {
            if (itemModifiedHandler != null)
                itemModifiedHandler(this, e);
        }
        protected virtual void OnItemModificationCanceled(ItemEventArgs e)
        {
            if (itemHandlerFive != null)
                itemHandlerFive(this, e);
        }
        protected virtual void OnItemCreationCanceled(ItemEventArgs e)
        {
            if (itemCreationCanceledHandler != null)
                itemCreationCanceledHandler(this, e);
        }
        /// <summary>
        /// Wraps the click details in a new DateEventArgs so header-click code need not build one.
        /// The other header Raise methods below follow the same pattern.
        /// </summary>
        internal void RaiseMonthHeaderClick(DateTime date, Rect bounds, int index)
        {
            OnMonthHeaderClick(new DateEventArgs(date, bounds, index));
        }
        protected virtual void OnMonthHeaderClick(DateEventArgs e)
        {
            if (dateHandlerThree != null)
                dateHandlerThree(this, e);
        }
        internal void RaiseMonthWeekHeaderClick(DateTime date, Rect bounds, int index)
        {
            OnMonthWeekHeaderClick(new DateEventArgs(date, bounds, index));
        }
        protected virtual void OnMonthWeekHeaderClick(DateEventArgs e)
        {
            if (dateHandlerFour != null)
                dateHandlerFour(this, e);
        }
        internal void RaiseMonthRangeHeaderClick(DateTime date, Rect bounds, int index)
        {
            OnMonthRangeHeaderClick(new DateEventArgs(date, bounds, index));
        }
        protected virtual void OnMonthRangeHeaderClick(DateEventArgs e)
        {
            if (dateHandlerFive != null)
                dateHandlerFive(this, e);
        }
        internal void RaiseListViewHeaderClick(DateTime date, Rect bounds, int index)
        {
            OnListViewHeaderClick(new DateEventArgs(date, bounds, index));
        }
        protected virtual void OnListViewHeaderClick(DateEventArgs e)
        {
            if (dateHandlerSix != null)
                dateHandlerSix(this, e);
        }
        internal void RaiseWeekRangeHeaderClick(DateTime date, Rect bounds, int index)
        {
            OnWeekRangeHeaderClick(new DateEventArgs(date, bounds, index));
        }
        protected virtual void OnWeekRangeHeaderClick(DateEventArgs e)
        {
            if (dateHandlerSeven != null)
                dateHandlerSeven(this, e);
        }
        internal void RaiseTimetableColumnHeaderClick(DateTime date, Rect bounds, int index)
        {
            OnTimetableColumnHeaderClick(new DateEventArgs(date, bounds, index));
        }
        protected virtual void OnTimetableColumnHeaderClick(DateEventArgs e)
        {
            if (dateHandlerEight != null)
                dateHandlerEight(this, e);
        }
        /// <summary>
        /// The timeline clicks use the two-argument DateEventArgs constructor, so these args carry
        /// no index.
        /// </summary>
        internal void RaiseResourceViewTopTimelineClick(DateTime date, Rect bounds)
        {
            OnResourceViewTopTimelineClick(new DateEventArgs(date, bounds));
        }
        protected virtual void OnResourceViewTopTimelineClick(DateEventArgs e)
        {
            if (dateHandlerNine != null)
                dateHandlerNine(this, e);
        }
        internal void RaiseResourceViewMiddleTimelineClick(DateTime date, Rect bounds)
        {
            OnResourceViewMiddleTimelineClick(new DateEventArgs(date, bounds));
        }
        protected virtual void OnResourceViewMiddleTimelineClick(DateEventArgs e)
        {
            if (dateHandlerTen != null)
                dateHandlerTen(this, e);
        }
        internal void RaiseResourceViewBottomTimelineClick(DateTime date, Rect bounds)
        {
            OnResourceViewBottomTimelineClick(new DateEventArgs(date, bounds));
        }
        protected virtual void OnResourceViewBottomTimelineClick(DateEventArgs e)
        {
            if (dateHandlerEleven != null)
                dateHandlerEleven(this, e);
        }
        /// <summary>
        /// Unlike the Raise methods above, this one invokes the field directly, with no protected
        /// On method in between. An override must be made in this assembly, since the method is
        /// internal virtual.
        /// </summary>
        internal virtual void RaiseResourceDateClick(ResourceDateEventArgs e)
        {
            if (resourceDateHandlerTwo != null)
                resourceDateHandlerTwo(this, e);
        }
        protected virtual void OnItemSelectionChanged(ItemSelectionEventArgs e)
        {
            if (itemSelectionHandler != null)
                itemSelectionHandler(this, e);
        }
        protected virtual void OnItemSelectionComplete(EventArgs e)
        {
            if (plainHandlerFour != null)
                plainHandlerFour(this, e);
        }
        /// <summary>
        /// Raises OnItemSelecting for a single item and returns Confirm as it stands once the
        /// handlers have run.
        /// </summary>
        bool CanSelectItem(Item item)
        {
            var args = new ItemConfirmEventArgs(item);
            OnItemSelecting(args);
            return args.Confirm;
        }
        protected virtual void OnItemSelecting(ItemConfirmEventArgs e)
        {
            if (itemConfirmHandlerSix != null)
                itemConfirmHandlerSix(this, e);
        }
        /// <summary>
        /// Same pattern as CanSelectItem, but raised through OnItemDeselecting on its own field.
        /// </summary>
        bool CanDeselectItem(Item item)
        {
            var args = new ItemConfirmEventArgs(item);
            OnItemDeselecting(args);
            return args.Confirm;
        }
        protected virtual void OnItemDeselecting(ItemConfirmEventArgs e)
        {
            if (itemConfirmHandlerSeven != null)
                itemConfirmHandlerSeven(this, e);
        }
        /// <summary>
        /// Gives internal callers a route to the protected OnHScroll, so any override of it runs.
        /// </summary>
        internal void RaiseHorizontalScroll(ScrollEventArgs e)
        {
            OnHScroll(e);
        }
        protected virtual void OnHScroll(ScrollEventArgs e)
        {
            if (verticalScrollHandler != null)
                verticalScrollHandler(this, e);
        }
        internal void RaiseVerticalScroll(ScrollEventArgs e)
        {
            OnVScroll(e);
        }
        protected virtual void OnVScroll(ScrollEventArgs e)
        {
            if (horizontalScrollHandler != null)
                horizontalScrollHandler(this, e);
        }
        /// <summary>
        /// Invokes plainHandlerFive directly. This is not the field behind the public Scroll event,
        /// which uses plainHandlerOne.
        /// </summary>
        internal virtual void RaiseScroll(EventArgs e)
        {
            if (plainHandlerFive != null)
                plainHandlerFive(this, e);
        }
        protected virtual void OnItemListLaneChanged(ItemEventArgs e)
        {
            if (itemHandlerSeven != null)
                itemHandlerSeven(this, e);
        }
        protected virtual void OnQueryHeaderText(QueryHeaderTextEventArgs e)
        {
            if (queryHeaderTextHandler != null)
                queryHeaderTextHandler(this, e);
        }
        /// <summary>
        /// Passes RefreshEventArgs to styleEventHandler with no overridable On method.
        /// </summary>
        internal void RaiseCustomEvent(RefreshEventArgs e)
        {
            if (styleEventHandler != null)
                styleEventHandler(this, e);
        }
        /// <summary>
        /// Returns whatever Text holds after the handlers run, so a handler that assigns Text
        /// replaces the header string for that date.
        /// </summary>
        internal string GetHeaderText(DateTime date, string text)
        {
            var args = new QueryHeaderTextEventArgs(date, text);
            OnQueryHeaderText(args);
            return args.Text;
        }
        protected virtual void OnFilterItem(ItemConfirmEventArgs e)
        {
            if (itemConfirmHandlerEight != null)
                itemConfirmHandlerEight(this, e);
        }
        /// <summary>
        /// Returning early when nobody is subscribed skips creating the args and treats every item
        /// as not filtered.
        /// </summary>
        internal bool IsItemFiltered(Item item)
        {
            if (itemConfirmHandlerEight == null) return false;

            var args = new ItemConfirmEventArgs(item);
            // Confirm is forced to false, so an item counts as filtered only when some handler
            // sets Confirm to true. For example, one handler that leaves the args untouched gives
            // false.
            args.Confirm = false;
            OnFilterItem(args);
            return args.Confirm;
        }
        /// <summary>
        /// The explicit accessors store subscribers on the private fields the On methods invoke.
        /// Adding combines the handler into the multicast delegate, and removing a handler that was
        /// never added leaves the field unchanged.
        /// </summary>
        public event EventHandler<ItemMouseEventArgs> ItemClick
        {
            add { itemMouseHandler += value; }
            remove { itemMouseHandler -= value; }
        }
        /// <summary>
        /// Subscribers go to resourceDateHandler, which is separate from resourceDateHandlerTwo
        /// raised by RaiseResourceDateClick.
        /// </summary>
        public event EventHandler<ResourceDateEventArgs> DateClick
        {
            add { resourceDateHandler += value; }
            remove { resourceDateHandler -= value; }
        }
        public event EventHandler<DateChangedEventArgs> VisibleDateChanged
        {
            add { dateChangedHandler += value; }
            remove { dateChangedHandler -= value; }
        }
        /// <summary>
        /// The Scroll event's subscribers are kept in plainHandlerOne.
        /// </summary>
        public event EventHandler Scroll
        {
            add { plainHandlerOne += value; }
            remove { plainHandlerOne -= value; }
        }
        /// <summary>
        /// Being internal, this event can be subscribed to only from within the assembly.
        /// </summary>
        internal event EventHandler<DateEventArgs> DateHeaderClick
        {
            add { dateHandlerOne += value; }
            remove { dateHandlerOne -= value; }
        }
        public event EventHandler<DateEventArgs> HiddenItemClick
        {
            add { dateHandlerTwo += value; }
            remove { dateHandlerTwo -= value; }
        }
        /// <summary>
        /// ItemConfirmEventArgs handlers for deletion are stored on itemConfirmHandlerOne.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemDeleting
        {
            add { itemConfirmHandlerOne += value; }
            remove { itemConfirmHandlerOne -= value; }
        }
        /// <summary>
        /// Recurring deletions get their own args type and delegate field, separate from
        /// ItemDeleting.
        /// </summary>
        public event EventHandler<RecurringItemConfirmEventArgs> RecurringItemDeleting
        {
            add { recurringConfirmHandler += value; }
            remove { recurringConfirmHandler -= value; }
        }
        /// <summary>
        /// Adds to itemHandlerOne, the field that OnItemDeleted invokes.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemDeleted
        {
            add { itemHandlerOne += value; }
            remove { itemHandlerOne -= value; }
        }
        /// <summary>
        /// Adds to itemConfirmHandlerTwo, which OnItemInplaceEditStarting invokes.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemInplaceEditStarting
        {
            add { itemConfirmHandlerTwo += value; }
            remove { itemConfirmHandlerTwo -= value; }
        }
        /// <summary>
        /// Adds to itemEditConfirmHandler, which OnItemInplaceEditEnding invokes with
        /// ItemEditConfirmEventArgs.
        /// </summary>
        public event EventHandler<ItemEditConfirmEventArgs> ItemInplaceEditEnding
        {
            add { itemEditConfirmHandler += value; }
            remove { itemEditConfirmHandler -= value; }
        }
    }
}
