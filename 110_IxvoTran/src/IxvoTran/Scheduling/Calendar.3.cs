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
            add { eh += value; }
            remove { eh -= value; }
        }

        /// <summary>
        /// Occurs when calendar is scrolled in any direction.
        /// </summary>
        public event EventHandler Scroll
        {
            add { ei += value; }
            remove { ei -= value; }
        }

        /// <summary>
        /// Occurs when built-in context menu is created on the UI control.
        /// </summary>
        public event EventHandler<MenuEventArgs> MenuCreated
        {
            add { ej += value; }
            remove { ej -= value; }
        }

        /// <summary>
        /// Occurs when the user clicks on a day in day, work week, week or month view.
        /// </summary>
        public event EventHandler<ResourceDateEventArgs> DateClick
        {
            add { ek += value; }
            remove { ek -= value; }
        }

        /// <summary>
        /// Occurs when the user clicks on a month cell.
        /// </summary>
        public event EventHandler<DateEventArgs> MonthCellClick
        {
            add { el += value; }
            remove { el -= value; }
        }

        /// <summary>
        /// Occurs when the user single clicks an item.
        /// </summary>
        public event EventHandler<ItemTouchEventArgs> ItemClick
        {
            add { em += value; }
            remove { em -= value; }
        }

        /// <summary>
        /// Occurs before a simple item is deleted.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemDeleting
        {
            add { en += value; }
            remove { en -= value; }
        }

        /// <summary>
        /// Occurs before an occurrence of a recurring item is deleted.
        /// </summary>
        public event EventHandler<RecurringItemConfirmEventArgs> RecurringItemDeleting
        {
            add { eo += value; }
            remove { eo -= value; }
        }

        /// <summary>
        /// Occurs after an item has been deleted.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemDeleted
        {
            add { ep += value; }
            remove { ep -= value; }
        }

        /// <summary>
        /// Occurs before inplace edit of an item is attempted.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemInplaceEditStarting
        {
            add { eq += value; }
            remove { eq -= value; }
        }

        /// <summary>
        /// Occurs before inplace edit mode is exited.
        /// </summary>
        public event EventHandler<ItemEditConfirmEventArgs> ItemInplaceEditEnding
        {
            add { er += value; }
            remove { er -= value; }
        }

        /// <summary>
        /// Occurs after inplace edit of an item is complete.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemInplaceEdited
        {
            add { es += value; }
            remove { es -= value; }
        }

        /// <summary>
        /// Occurs before an item is created from a user action.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemCreating
        {
            add { et += value; }
            remove { et -= value; }
        }

        /// <summary>
        /// Occurs when an item has been created by a user action.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemCreated
        {
            add { eu += value; }
            remove { eu -= value; }
        }

        internal bool cvs
        {
            get
            {
                // True for the four grouping modes listed here; any other GroupType value gives
                // false.
                return cvr == GroupType.GroupByContacts ||
                    cvr == GroupType.GroupByResources ||
                    cvr == GroupType.GroupByLocations ||
                    cvr == GroupType.GroupByTasks;
            }
        }

        public bool IsRightToLeft
        {
            get { return gz; }
            set
            {
                // The early return means an unchanged value raises no change notifications and
                // skips the ij call.
                if (gz == value)
                    return;
                // PropertyChanging fires before the field is updated and PropertyChanged fires
                // after it, so handlers see the old and the new value respectively.
                OnPropertyChanging(nameof(IsRightToLeft));
                gz = value;
                OnPropertyChanged(nameof(IsRightToLeft));
                ij(default(global::s));
            }
        }

        public bool EnsureVisibleSelection
        {
            get { return ed; }
            set { ed = value; }
        }

        public bool KeepItemSelection
        {
            get { return ee; }
            set { ee = value; }
        }

        public DragBehavior DragBehavior
        {
            get { return ef; }
            set { ef = value; }
        }

        internal global::k cvt => hg;
       
        internal global::ck cvu => hi;

        public DateTime CurrentTime
        {
            get 
            {
                // A stored DateTime.MinValue means no fixed time was set, so the getter follows
                // the system clock and returns DateTime.Now on every read. Assigning
                // DateTime.MinValue again switches back to the live clock.
                if (gb == DateTime.MinValue)
                    return DateTime.Now;
                return gb;
            }
            set
            {
                gb = value;
            }
        }

        public bool DragItemsOnDisabledAreas
        {
            get { return eg; }
            set { eg = value; }
        }

        internal bool cvv
        {
            get
            {
                // Both conditions must hold: the List view is active and its
                // EnableVirtualItemSpace is Enabled.
                return
                    gn == CalendarView.List &&
                    gq.EnableVirtualItemSpace == State.Enabled;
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
            get { return gl; }
            set
            {
                // Only a changed key is passed to AddLicense, so assigning the same string again
                // does not register it a second time.
                if (gl == value) return;
                gl = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        public IList<ItemEffect> ItemEffects
        {
            // There is no setter, so callers change the contents of this list rather than
            // replacing it.
            get { return hd; }
        }

        internal bool cvx
        {
            get { return ho; }
            set { ho = value; }
        }
    }
}
