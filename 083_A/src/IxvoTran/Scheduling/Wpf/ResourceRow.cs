/*
 * Lays out one resource's row in the resource view over the date range [from, to] given at
 * construction. Arrange or BuildChildRowsCount splits that range into lane cells, one per
 * bottom-timeline step, and exposes them as Children. ContentElement creates the
 * ResourceRowCellPresenter that draws the row; change notices, item lookups and removals are
 * routed to that presenter and its cells. The expanded flag is stored here, pushed into the
 * presenter's two expanders and announced through PropertyChanged. ContentElement (or the
 * Presenter setter) must run before MaxLane while expanded, GetSelectedElements, FillList,
 * CellGridChildren or ItemCollection, because they use the presenter without a null check.
 */
namespace IxvoTran.Scheduling.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Collections;
    
    internal class ResourceRow : CalendarViewBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged; the add and remove accessors replace it atomically
        /// instead of taking a lock.
        /// </summary>
        PropertyChangedEventHandler PropertyChanged__;
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler PropertyChanged__temp;
                // Compare-and-swap loop: take a snapshot, build a new combined delegate, and store
                // it only if the field still holds the snapshot. If another thread changed the
                // field in between, CompareExchange returns the newer value and the loop retries
                // from it, so no handler is lost.
                PropertyChanged__temp = this.PropertyChanged__;
                do
                {
                    previous = PropertyChanged__temp;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
                    PropertyChanged__temp = System.Threading.Interlocked.CompareExchange(ref this.PropertyChanged__, combined, previous);
                }
                while ((PropertyChanged__temp != previous));
            }
            remove
            {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler PropertyChanged__temp;
                PropertyChanged__temp = this.PropertyChanged__;
                do
                {
                    previous = PropertyChanged__temp;
                    // Delegate.Remove yields null once the last handler is gone, which leaves the
                    // field null and makes the Expanded setter skip raising the event.
                    PropertyChangedEventHandler remaining = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
                    PropertyChanged__temp = System.Threading.Interlocked.CompareExchange(ref this.PropertyChanged__, remaining, previous);
                }
                while ((PropertyChanged__temp != previous));
            }
        }
        
        /// <summary>
        /// Lane cells for this row, one CellInfo per timeline step; cleared and rebuilt by Arrange
        /// and BuildChildRowsCount.
        /// </summary>
        List<ICalendarLayout> lanes__;
        
        Resource reference__;
        
        bool expanded__;
        
        int repeatSize;
        
        bool firstVisible__;
        
        /// <summary>
        /// actualFrom and actualTo are the row's range; FirstVisibleDate and LastVisibleDate return
        /// them as they are.
        /// </summary>
        System.DateTime actualFrom;
        
        System.DateTime actualTo;
        
        /// <summary>
        /// Stays null until ContentElement or the Presenter setter assigns it.
        /// </summary>
        ResourceRowCellPresenter presenter_cell;
        
        /// <summary>
        /// Never reassigned in this class, so RowCount yields 1 or 2 unless the row is collapsed.
        /// </summary>
        int rowSpan = 1;
        
        public ResourceRow(
                    Calendar calendar,
                    ICalendarLayout parent,
                    System.DateTime from,
                    System.DateTime to,
                    Resource resource,
                    int repeatSize) : 
                base(calendar, parent)
        {
            this.actualFrom = from;
            this.actualTo = to;
            this.reference__ = resource;
            this.repeatSize = repeatSize;
            // Rows start expanded.
            this.expanded__ = true;
            this.lanes__ = new List<ICalendarLayout>();
        }
        
        public override void NotifyChanged(LayoutChangeKind info, object arg)
        {
            // Before the presenter exists there are no cells to notify.
            if ((this.presenter_cell == null))
            {
                return;
            }
            // The presenter updates its own cells first, then each child's Cell is notified; the
            // cast expects every child element to be a CellPresenter.
            this.presenter_cell.UpdateCells(info, arg);
            foreach (FrameworkElement element in this.presenter_cell.ChildrenElements)
            {
                ((CellPresenter)(element)).Cell.NotifyChanged(info, arg);
            }
        }
        
        /// <summary>
        /// Lane count from the presenter's lane layout, counted only when the stored flag is set,
        /// plus one when GroupRowHeader is false. Example: expanded, laneLayout.MaxLane 3, no group
        /// header gives 4; collapsed with a group header gives 0.
        /// </summary>
        public int MaxLane
        {
            get
            {
                int result = 0;
                if (this.expanded__)
                {
                    result = this.presenter_cell.laneLayout.MaxLane;
                }
                if ((this.Calendar.ResourceViewSettings.GroupRowHeader == false))
                {
                    result = (result + 1);
                }
                return result;
            }
        }
        
        public override FrameworkElement ContentElement()
        {
            // Each call builds a new presenter and replaces the previous one.
            this.presenter_cell = new ResourceRowCellPresenter(this.Calendar, this);
            return this.presenter_cell;
        }
        
        /// <summary>
        /// Cuts [actualFrom, actualTo) into steps of UnitCount units. Example: 08:00 to 12:00 with
        /// Hour and count 1 gives four lanes; with count 3 it gives 08–11 and 11–14, so the last
        /// lane can run past actualTo. The do-while always creates at least one lane.
        /// </summary>
        public override void Arrange()
        {
            this.lanes__.Clear();
            ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
            System.DateTime from = this.actualFrom;
            do
            {
                System.DateTime to = ResourceRow.AddUnits(from, settings.BottomTimelineSettings.Unit, settings.BottomTimelineSettings.UnitCount);
                CellInfo lane = new CellInfo(this.Calendar, this, from, to, this.reference__, settings.BottomTimelineSettings.Unit);
                lane.ShowHeader = false;
                this.lanes__.Add(lane);
                from = to;
            }
            while ((from < this.LastVisibleDate()));
        }
        
        /// <summary>
        /// Builds exactly count lanes from actualFrom, ignoring actualTo; a count of zero or less
        /// still yields one lane because the loop body runs before the test.
        /// </summary>
        internal void BuildChildRowsCount(int count)
        {
            this.lanes__.Clear();
            ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
            System.DateTime from = this.actualFrom;
            int i = 0;
            do
            {
                System.DateTime to = ResourceRow.AddUnits(from, settings.BottomTimelineSettings.Unit, settings.BottomTimelineSettings.UnitCount);
                CellInfo lane = new CellInfo(this.Calendar, this, from, to, this.reference__, settings.BottomTimelineSettings.Unit);
                lane.ShowHeader = false;
                this.lanes__.Add(lane);
                i++;
                from = to;
            }
            while ((i < count));
        }
        
        /// <summary>
        /// Fixed-length units are added as spans from TimeSpanFactory, and a week is seven days, so
        /// Week with 2 adds 14 days.
        /// </summary>
        public static System.DateTime AddUnits(System.DateTime from, TimeUnit unit, int displasement)
        {
            switch (unit)
            {
                case TimeUnit.Second:
                    return (from + TimeSpanFactory.FromSeconds(displasement));
                case TimeUnit.Minute:
                    return (from + TimeSpanFactory.FromMinutes(displasement));
                case TimeUnit.Hour:
                    return (from + TimeSpanFactory.FromHours(displasement));
                case TimeUnit.Day:
                    return (from + TimeSpanFactory.FromDays(displasement));
                case TimeUnit.Week:
                    return (from + TimeSpanFactory.FromDays((displasement * 7)));
                // Whole calendar months are added, with the day clamped to the target month. For
                // example, Jan 31 + 1 month = Feb 28 or 29.
                case TimeUnit.Month:
                    System.DateTime result = from;
                    // A displacement of zero or less leaves the date unchanged.
                    if ((displasement > 0))
                        result = from.AddMonths(displasement);
                    return result;
                case TimeUnit.Year:
                    // The year moves by the displacement and the day is clamped to the target
                    // month's length, so a 29 February start moved into a non-leap year lands on
                    // day 28.
                    int year = (from.Year + displasement);
                    int month = from.Month;
                    int day = from.Day;
                    int daysInMonth = System.DateTime.DaysInMonth(year, month);
                    if ((day > daysInMonth))
                    {
                        day = daysInMonth;
                    }
                    // The new value keeps only fields down to the millisecond; finer ticks and the
                    // source Kind are not carried over.
                    return new System.DateTime(year, month, day, from.Hour, from.Minute, from.Second, from.Millisecond);
                default:
                    break;
            }
            // Units not handled above return the start date unchanged.
            return from;
        }
        
        /// <summary>
        /// Matches by reference, so only presenters bound to this exact Item instance are returned;
        /// an empty list comes back when there is no presenter.
        /// </summary>
        public override System.Collections.Generic.List<FrameworkElement> GetItemElements(Item displayedItem)
        {
            List<FrameworkElement> result = new List<FrameworkElement>();
            if ((this.presenter_cell != null))
            {
                foreach (ItemPresenter presenter in this.presenter_cell.ItemCollection)
                {
                    if (((object)presenter.Item == (object)displayedItem))
                    {
                        result.Add(presenter);
                    }
                }
            }
            return result;
        }
        
        public override List<FrameworkElement> GetHeaderElements()
        {
            // Visible presenters come first, then hidden ones; the foreach casts expect both
            // collections to hold only ItemPresenter objects.
            List<FrameworkElement> result = new List<FrameworkElement>();
            if ((this.presenter_cell != null))
            {
                foreach (ItemPresenter presenter in this.presenter_cell.ItemCollection)
                {
                    result.Add(presenter);
                }
                foreach (ItemPresenter presenter in this.presenter_cell.HiddenItemCollection)
                {
                    result.Add(presenter);
                }
            }
            return result;
        }
        
        public override System.Collections.Generic.List<FrameworkElement> GetSelectedElements()
        {
			return new List<FrameworkElement>(){this.presenter_cell.ChildrenGrid};
        }
        
        /// <summary>
        /// For each removed item, removes every presenter whose item is that item or its recurrence
        /// master, according to IsSameOrRecurrenceMaster.
        /// </summary>
        public override void FillList(ICollection removedItems)
        {
            foreach (Item di in removedItems)
            {
                // Walks backwards so removing entry i does not shift the entries still to be
                // visited.
                for (int i = (this.presenter_cell.ItemCollection.Count - 1); (i >= 0); i--)
                {
                    ItemPresenter presenter = (this.presenter_cell.ItemCollection[i] as ItemPresenter);
                    if (this.IsSameOrRecurrenceMaster(presenter.Item, di))
                    {
                        // The presenter's projection and the presenter itself are both taken out
                        // of the grid before the presenter is dropped from ItemCollection.
                        this.presenter_cell.ChildrenGrid.Children.Remove(presenter.Projection);
                        this.presenter_cell.ChildrenGrid.Children.Remove(this.presenter_cell.ItemCollection[i]);
                        this.presenter_cell.ItemCollection.Remove(this.presenter_cell.ItemCollection[i]);
                        // The calendar's current tool is cleared whenever a matching presenter is
                        // removed.
                        this.Calendar.Tool = null;
                    }
                }
            }
        }
        
        public override int RowCount
        {
            get
            {
                ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
                // A collapsed expandable row takes one row. Otherwise it takes rowSpan rows with a
                // group header, or one extra row without one. This reads Expanded, which the
                // General view style forces to true.
                if (settings.RealExpandableRows)
                {
                    if ((this.Expanded == false))
                    {
                        return 1;
                    }
                }
                if (settings.RealGroupRowHeader)
                {
                    return this.rowSpan;
                }
                return (this.rowSpan + 1);
            }
        }
        
        public override System.DateTime FirstVisibleDate()
        {
            return this.actualFrom;
        }
        
        public override System.DateTime LastVisibleDate()
        {
            return this.actualTo;
        }
        
        /// <summary>
        /// Today and the selected date come from the parent layout.
        /// </summary>
        public override System.DateTime TodayDate()
        {
            return this.Parent.TodayDate();
        }
        
        public override System.DateTime SelectedDate()
        {
            return this.Parent.SelectedDate();
        }
        
        public bool Expanded
        {
            get
            {
                // In the General view style the row always reports expanded, whatever the stored
                // flag is.
                if ((this.Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General))
                {
                    return true;
                }
                return this.expanded__;
            }
            set
            {
                // The setter compares against the stored flag, not the getter, so setting an
                // unchanged value raises nothing.
                if ((this.expanded__ == value))
                {
                    return;
                }
                this.expanded__ = value;
                if ((this.presenter_cell != null))
                {
                    // Both expanders are kept in step with the flag when a presenter exists.
                    this.presenter_cell.HorizontalExpander.IsExpanded = this.expanded__;
                    this.presenter_cell.VerticalExpander.IsExpanded = this.expanded__;
                }
                // The handler is copied to a local so a removal on another thread between the null
                // check and the call cannot make the call fail.
                PropertyChangedEventHandler handler = this.PropertyChanged__;
                if ((handler != null))
                {
                    handler(this, new System.ComponentModel.PropertyChangedEventArgs(@"Expanded"));
                }
            }
        }
        
        /// <summary>
        /// The stored flag, unaffected by the view style.
        /// </summary>
        internal bool RealExpanded
        {
            get
            {
                return this.expanded__;
            }
        }
        
        internal int VisibleCells
        {
            get
            {
                // Reports 0 before a presenter exists.
                if ((this.presenter_cell != null))
                {
                    return this.presenter_cell.VisibleCells;
                }
                return 0;
            }
        }
        
        public override List<ICalendarLayout> Children
        {
            get
            {
                return this.lanes__;
            }
        }
        
        public Resource Reference
        {
            get
            {
                return this.reference__;
            }
        }
        
        public override Resource GetResource()
        {
            return this.reference__;
        }
        
        public bool FirstVisible
        {
            get
            {
                return this.firstVisible__;
            }
            set
            {
                this.firstVisible__ = value;
            }
        }
        
        public override void Accept(ILayoutVisitor visitor)
        {
            // Visitors handle resource rows through their week-layout visit method.
            visitor.VisitWeekLayout(this);
        }
        
        internal System.Collections.Generic.List<FrameworkElement> CellGridChildren
        {
            get
            {
                return this.presenter_cell.ChildrenElements;
            }
        }
        
        internal System.Collections.Generic.List<FrameworkElement> ItemCollection
        {
            get
            {
                return this.presenter_cell.ItemCollection;
            }
        }
        
        /// <summary>
        /// Lets another component attach a presenter; NotifyChanged, FillList and the lookups then
        /// act on that presenter.
        /// </summary>
        internal ResourceRowCellPresenter Presenter
        {
            get
            {
                return this.presenter_cell;
            }
            set
            {
                this.presenter_cell = value;
            }
        }
    }
}
