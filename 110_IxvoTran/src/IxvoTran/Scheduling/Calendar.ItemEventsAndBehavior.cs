using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents xamarin scheduling control.
    /// </summary>
    public partial class Calendar: AbsoluteLayout
    {
        /// <summary>
        /// Occurs when current date of the calendar changes.
        /// </summary>
        public event EventHandler<DateChangedEventArgs> VisibleDateChanged
        {
            add { visibleDateChanged += value; }
            remove { visibleDateChanged -= value; }
        }

        /// <summary>
        /// Occurs when calendar is scrolled in any direction.
        /// </summary>
        public event EventHandler Scroll
        {
            add { scroll += value; }
            remove { scroll -= value; }
        }

        /// <summary>
        /// Occurs when built-in context menu is created on the UI control.
        /// </summary>
        public event EventHandler<MenuEventArgs> MenuCreated
        {
            add { menuCreated += value; }
            remove { menuCreated -= value; }
        }

        /// <summary>
        /// Occurs when the user clicks on a day in day, work week, week or month view.
        /// </summary>
        public event EventHandler<ResourceDateEventArgs> DateClick
        {
            add { dateClick += value; }
            remove { dateClick -= value; }
        }

        /// <summary>
        /// Occurs when the user clicks on a month cell.
        /// </summary>
        public event EventHandler<DateEventArgs> MonthCellClick
        {
            add { monthCellClick += value; }
            remove { monthCellClick -= value; }
        }

        /// <summary>
        /// Occurs when the user single clicks an item.
        /// </summary>
        public event EventHandler<ItemTouchEventArgs> ItemClick
        {
            add { itemClick += value; }
            remove { itemClick -= value; }
        }

        /// <summary>
        /// Occurs before a simple item is deleted.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemDeleting
        {
            add { itemDeleting += value; }
            remove { itemDeleting -= value; }
        }

        /// <summary>
        /// Occurs before an occurrence of a recurring item is deleted.
        /// </summary>
        public event EventHandler<RecurringItemConfirmEventArgs> RecurringItemDeleting
        {
            add { recurringItemDeleting += value; }
            remove { recurringItemDeleting -= value; }
        }

        /// <summary>
        /// Occurs after an item has been deleted.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemDeleted
        {
            add { itemDeleted += value; }
            remove { itemDeleted -= value; }
        }

        /// <summary>
        /// Occurs before inplace edit of an item is attempted.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemInplaceEditStarting
        {
            add { itemInplaceEditStarting += value; }
            remove { itemInplaceEditStarting -= value; }
        }

        /// <summary>
        /// Occurs before inplace edit mode is exited.
        /// </summary>
        public event EventHandler<ItemEditConfirmEventArgs> ItemInplaceEditEnding
        {
            add { itemInplaceEditEnding += value; }
            remove { itemInplaceEditEnding -= value; }
        }

        /// <summary>
        /// Occurs after inplace edit of an item is complete.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemInplaceEdited
        {
            add { itemInplaceEdited += value; }
            remove { itemInplaceEdited -= value; }
        }

        /// <summary>
        /// Occurs before an item is created from a user action.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemCreating
        {
            add { itemCreating += value; }
            remove { itemCreating -= value; }
        }

        /// <summary>
        /// Occurs when an item has been created by a user action.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemCreated
        {
            add { itemCreated += value; }
            remove { itemCreated -= value; }
        }

        internal bool IsGrouped
        {
            get
            {
                // True for the four grouping modes listed here; any other GroupType value gives
                // false.
                return groupType == GroupType.GroupByContacts ||
                    groupType == GroupType.GroupByResources ||
                    groupType == GroupType.GroupByLocations ||
                    groupType == GroupType.GroupByTasks;
            }
        }

        public bool IsRightToLeft
        {
            get { return isRightToLeft; }
            set
            {
                // The early return means an unchanged value raises no change notifications and
                // skips the view update.
                if (isRightToLeft == value)
                    return;
                // PropertyChanging fires before the field is updated and PropertyChanged fires
                // after it, so handlers see the old and the new value respectively.
                OnPropertyChanging(nameof(IsRightToLeft));
                isRightToLeft = value;
                OnPropertyChanged(nameof(IsRightToLeft));
                UpdateView(default(ViewUpdate));
            }
        }

        public bool EnsureVisibleSelection
        {
            get { return ensureVisibleSelection; }
            set { ensureVisibleSelection = value; }
        }

        public bool KeepItemSelection
        {
            get { return keepItemSelection; }
            set { keepItemSelection = value; }
        }

        public DragBehavior DragBehavior
        {
            get { return itemDragBehavior; }
            set { itemDragBehavior = value; }
        }

        internal global::k cvt => hg;
       
        internal global::ItemSelectionEntry cvu => hi;

        public DateTime CurrentTime
        {
            get 
            {
                // A stored DateTime.MinValue means no fixed time was set, so the getter follows
                // the system clock and returns DateTime.Now on every read. Assigning
                // DateTime.MinValue again switches back to the live clock.
                if (currentTime == DateTime.MinValue)
                    return DateTime.Now;
                return currentTime;
            }
            set
            {
                currentTime = value;
            }
        }

        public bool DragItemsOnDisabledAreas
        {
            get { return dragItemsOnDisabledAreas; }
            set { dragItemsOnDisabledAreas = value; }
        }

        internal bool IsVirtualListView
        {
            get
            {
                // Both conditions must hold: the List view is active and its
                // EnableVirtualItemSpace is Enabled.
                return
                    calendarView == CalendarView.List &&
                    listView.EnableVirtualItemSpace == State.Enabled;
            }
        }

        internal bool cvw
        {
            get
            {
                // Re-evaluated on every read. The release date comes from the ReleaseDateAttribute
                // on this assembly; if the attribute is absent, the cast yields null and the
                // ToDateTime call throws. The result is true only when CheckLicense returns the
                // default KeyValidity value.
                return IxvoTran.Licensing.LicenseManager.CheckLicense(
                    ((IxvoTran.Licensing.ReleaseDateAttribute)typeof(Calendar).GetTypeInfo().Assembly.GetCustomAttributes(typeof(IxvoTran.Licensing.ReleaseDateAttribute)).FirstOrDefault()).ToDateTime(),
                    "Timetable",
                    "IxvoTran.Scheduling.dll") == default(IxvoTran.Licensing.KeyValidity);
            }
        }

        public string LicenseKey
        {
            get { return licenseKey; }
            set
            {
                // Only a changed key is passed to AddLicense, so assigning the same string again
                // does not register it a second time.
                if (licenseKey == value) return;
                licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        public IList<ItemEffect> ItemEffects
        {
            // There is no setter, so callers change the contents of this list rather than
            // replacing it.
            get { return effects; }
        }

        internal bool cvx
        {
            get { return ho; }
            set { ho = value; }
        }
    }
}
