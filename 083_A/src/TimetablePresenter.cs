/*
 * Lays out a calendar's timetable view by building one AllDayHost child per date, or per date and
 * group resource, and pairing them with a ScheduleCellPresenter that ContentElement creates as the
 * visual content. Row and column counts swap with the timetable orientation: along one axis are
 * time cells, along the other are date-and-resource columns. Queries for dates, elements and
 * bounds are answered from the children list or the cell presenter. Change notifications, list
 * refills and scroll requests are forwarded to them. Arrange rebuilds the children list, and
 * several members dereference gridPresenter without a null check, so ContentElement has to run
 * before they are used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Linq;
using System.Collections;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using System.Windows.Media.Media3D;

using Calendar = IxvoTran.Scheduling.Wpf.Calendar;


internal class TimetablePresenter : CalendarViewBase
{
    #region Fields

    /// <summary>
    /// Private and never reassigned in this class, so every child Arrange creates is scrolled to
    /// cell (-1, -1).
    /// </summary>
    private int visualColumnIndex = -1;
    private int visualRowIndex = -1;
    /// <summary>
    /// Replaced by a fresh list on each Arrange; its order sets the child indices that TodayDate
    /// and SelectedDate look up.
    /// </summary>
    private List<ICalendarLayout> children = new List<ICalendarLayout>();

    /// <summary>
    /// Stays null until ContentElement runs, and is replaced by a new presenter on each later call.
    /// </summary>
    private ScheduleCellPresenter gridPresenter;

    #endregion

    #region Constructor

    public TimetablePresenter(Calendar _calendar, ICalendarLayout _parent)
        : base(_calendar, _parent)
    {
    }

    #endregion


    #region Event Handlers

    /// <summary>
    /// Realises the cell grid first, then asks each child host's presenter to size its grids; the
    /// loop's cast to AllDayHost holds because Arrange adds only AllDayHost children.
    /// </summary>
    internal void ResizeChildGrids(object sender, UpdateTypeEventArgs e)
    {
        if (gridPresenter != null)
            gridPresenter.RealiseGridChildren();

        foreach (AllDayHost childVisual in this.Children)
        {
            if (childVisual.Presenter != null)
                childVisual.Presenter.SetChildrenGridSize();
        }
    }

    /// <summary>
    /// A group type of None, or any type outside these four, gives false even when resources exist;
    /// a null or empty resource collection also gives false.
    /// </summary>
    internal bool IsGroupedByResource()
    {            
        bool result = false;

        if (this.Calendar.GroupType == GroupType.GroupByContacts ||
            this.Calendar.GroupType == GroupType.GroupByLocations ||
            this.Calendar.GroupType == GroupType.GroupByResources ||
            this.Calendar.GroupType == GroupType.GroupByTasks)
        {
            if (this.Calendar.GetGroupResources() != null &&
                this.Calendar.GetGroupResources().Count > 0)
            {
                result = true;
            }
        }

        return result;
    }

    #endregion


    #region Methods

    /// <summary>
    /// Does nothing before ContentElement; otherwise the view action reaches the grid presenter and
    /// then the cell of every column element, each cast to ScheduleColumnPresenter.
    /// </summary>
    public override void NotifyChanged(LayoutChangeKind kind, object value)
    {
        if (gridPresenter != null)
        {
            gridPresenter.ApplyViewAction(kind, value);
            foreach (FrameworkElement element in gridPresenter.ChildrenElements)
                ((ScheduleColumnPresenter)element).Cell.NotifyChanged(kind, value);
        }
    }

    #endregion


    #region Properties

    /// <summary>
    /// Orientation and ItemOrientation both read the same timetable setting, so items always follow
    /// the layout's own orientation.
    /// </summary>
    public override Orientation Orientation
    {
        get { return this.Calendar.TimetableSettings.Orientation; }
    }

    public override Orientation ItemOrientation
    {
        get { return this.Calendar.TimetableSettings.Orientation; }
    }

    /// <summary>
    /// Counts only items in the range that affect layout and whose group visibility for the given
    /// resource is Show; items filtered out still come from GetAllItems.
    /// </summary>
    int GetItemsAmountForSegment(DateTime dtStart, DateTime dtEnd, Resource resourceToShow)
    {
        int amount = 0;
        foreach (Item item in this.Calendar.Schedule.GetAllItems(dtStart, dtEnd))
        {
            if (item.AffectsLayout && 
                ItemDates.GetGroupVisibility(item, this.Calendar.RealGroupType, dtStart, dtEnd, resourceToShow) == ScaleMode.Show)
            {
                amount++;
            }
        }

        return amount;
    }

    /// <summary>
    /// In a vertical timetable the rows are time cells; otherwise the time cells become columns, so
    /// the two real counts trade places.
    /// </summary>
    public override int RowCount
    {
        get
        {
            if (Calendar.TimetableSettings.IsVertical)
                return this.RealRowCount;
            return this.RealColumnCount;
        }
    }
    
    private int RealRowCount
    {
        get
        {
            TimetableSettings settings = Calendar.TimetableSettings;
            // For example, StartTime 480, RealEndTime 1035 and a CellTime of 1800 seconds give 555
            // * 60 / 1800 = 18.5, rounded up to 19, so a partial last slot still gets a row.
            return (int)Math.Ceiling((settings.RealEndTime - settings.StartTime) * 60f / settings.CellTime.TotalSeconds);
        }
    }

    /// <summary>
    /// A null collection counts as one sub-column, but an empty one yields zero, which makes
    /// RealColumnCount zero.
    /// </summary>
    private int SubColumnsPerGroup
    {
        get
        {
            int columns = 1;

            ICollection collection = Calendar.GetGroupResources();

            if (collection != null)
                columns = collection.Count;

            return columns;
        }
    }

    public override int ColumnCount
    {
        get
        {
            if (Calendar.TimetableSettings.IsVertical)
                return this.RealColumnCount;
            return this.RealRowCount;
        }
    }

    private int RealColumnCount
    {
        get
        {
            TimetableSettings settings = Calendar.TimetableSettings;
            // For example, 5 dates with 3 group resources give 15 columns; with no resources, 5.
            return settings.Dates.Count * SubColumnsPerGroup;
        }
    }

    /// <summary>
    /// This tests Orientation rather than IsVertical. When vertical, it counts the whole cells that
    /// fit in the height left after the all-day, sub-header and header grids. For example, (600 -
    /// 100 - 20 - 30) / 25 = 18, truncated. The result is 1 before content exists.
    /// </summary>
    public override int VisibleRowCount
    {
        get
        {
            if (Calendar.TimetableSettings.Orientation == Orientation.Vertical)
            {
                if (this.gridPresenter != null)
                    return (int)((this.gridPresenter.ActualHeight -
                                    this.gridPresenter.AllDayGrid.ActualHeight -
                                    this.gridPresenter.SubHeaderGrid.ActualHeight -
                                    this.gridPresenter.HeaderGrid.ActualHeight) / Calendar.TimetableSettings.CellSize);
                else
                    return 1;
            }
            else
                return Calendar.TimetableSettings.Dates.Count;
        }
    }

    /// <summary>
    /// Mirrors VisibleRowCount: the date count when vertical, otherwise whole cells fitting in the
    /// leftover width, or 1 before content exists.
    /// </summary>
    public override int VisibleColumnCount
    {
        get
        {
            if (Calendar.TimetableSettings.Orientation == Orientation.Vertical)
                return Calendar.TimetableSettings.Dates.Count;
            else
            {
                if (this.gridPresenter != null)
                    return (int)((this.gridPresenter.ActualWidth -
                                    this.gridPresenter.AllDayGrid.ActualWidth -
                                    this.gridPresenter.SubHeaderGrid.ActualWidth -
                                    this.gridPresenter.HeaderGrid.ActualWidth) / Calendar.TimetableSettings.CellSize);
                else
                    return 1;
            }
        }
    }

    /// <summary>
    /// Needs gridPresenter to be set. For each given item, every item presenter showing that item
    /// or its recurrence master is taken off the all-day grid along with its projection. The
    /// children then refill their own lists.
    /// </summary>
    public override void FillList(ICollection items)
    {
        foreach (Item item in items)
        {
            // Walking backward keeps the remaining indices valid while entries are removed from
            // ItemCollection.
            for (int k = this.gridPresenter.ItemCollection.Count - 1; k >= 0; k--)
            {
                ItemPresenter itemPresenter = this.gridPresenter.ItemCollection[k] as ItemPresenter;
                if (this.IsSameOrRecurrenceMaster(itemPresenter.Item, item))
                {
                    this.gridPresenter.AllDayGrid.Children.Remove(itemPresenter.Projection);
                    this.gridPresenter.AllDayGrid.Children.Remove(this.gridPresenter.ItemCollection[k]);
                    this.gridPresenter.ItemCollection.Remove(this.gridPresenter.ItemCollection[k]);
                }
            }
        }

        foreach (ICalendarLayout child in Children)
        {
            child.FillList(items);
        }
    }

    /// <summary>
    /// The selection area is the whole children grid, returned as a single element.
    /// </summary>
    public override List<FrameworkElement> GetSelectedElements()
    {
        return new List<FrameworkElement> { this.gridPresenter.ChildrenGrid };
    }

    /// <summary>
    /// Returns the scroll viewer that runs along the time axis for the current orientation.
    /// </summary>
    internal FrameworkElement GetScrollViewer()
    {
        if (Calendar.TimetableSettings.Orientation == Orientation.Vertical)
            return this.gridPresenter.ScrollViewerVertical;
        else
            return this.gridPresenter.ScrollViewerHorizontal;
    }

    /// <summary>
    /// Concatenates the item elements of every child in child order.
    /// </summary>
    public override List<FrameworkElement> GetItemElements(Item item)
    {
        List<FrameworkElement> childrenPresenters = new List<FrameworkElement>();

        for (int i = 0; i < children.Count; i++)
        {
            foreach (FrameworkElement child in children[i].GetItemElements(item))
            {
                childrenPresenters.Add(child);
            }
        }

        return childrenPresenters;
    }

    /// <summary>
    /// Concatenates the header elements of every child in child order.
    /// </summary>
    public override List<FrameworkElement> GetHeaderElements()
    {
        var childPresenters = new List<FrameworkElement>();

        for (int i = 0; i < children.Count; i++)
        {
            foreach (FrameworkElement child in children[i].GetHeaderElements())
            {
                childPresenters.Add(child);
            }
        }

        return childPresenters;
    }

    /// <summary>
    /// Returns an empty size before ContentElement has created the grid.
    /// </summary>
    public override Size ContentBounds
    {
        get
        {
            if (this.gridPresenter != null)
                return new Size( this.gridPresenter.ChildrenGrid.ActualWidth, this.gridPresenter.ChildrenGrid.ActualHeight);
            return new Size();
        }
    }

    public override Size MainHeaderBounds
    {
        get
        {
            if (this.gridPresenter != null)
                return new Size(this.gridPresenter.HeaderGrid.ActualWidth, this.gridPresenter.HeaderGrid.ActualHeight);
            return new Size();
        }
    }

    public override FrameworkElement ContentElement()
    {
        gridPresenter = new ScheduleCellPresenter(this.Calendar, this);
        return gridPresenter;
    }


    /// <summary>
    /// Rebuilds the children from the dates and the group resources, scrolling each new child to
    /// the stored cell.
    /// </summary>
    public override void Arrange()
    {

        TimetableSettings settings = Calendar.TimetableSettings;
        this.children = new List<ICalendarLayout>();

        ICollection collection = Calendar.GetGroupResources();

        // With no dates, every child is dated today: one child with no resource, or one per group
        // resource with sequential indices.
        if (settings.Dates.Count == 0)
        {
            ICalendarLayout child = null;
            if (collection == null)
            {
                this.children.Add(child = new AllDayHost(Calendar, this, DateTime.Now.Date, null, this.children.Count));
                child.ScrollToCell(visualColumnIndex, visualRowIndex);

                // The early return skips the resource loop, whose collection is null here.
                return;
            }

            foreach (Resource item in collection)
            {
                this.children.Add(child = new AllDayHost(Calendar, this, DateTime.Now.Date, item, this.children.Count));
                child.ScrollToCell(visualColumnIndex, visualRowIndex);
            }
        }
        else
        {
            if (collection == null)
            {
                for (int i = 0; i < settings.Dates.Count; i++)
                {
                    ICalendarLayout child = new AllDayHost(Calendar, this, settings.Dates[i], null, i);
                    this.children.Add(child);
                    child.ScrollToCell(visualColumnIndex, visualRowIndex);
                }
            }
            else
            {                    
                // Resource-major order, with all dates for the first resource and then the next,
                // is used only when grouping is active; otherwise children go date-major. Either
                // way, each child receives its date index, so children sharing a date share an
                // index.
                if (settings.ReverseGrouping && this.Calendar.GroupType != GroupType.None)
                {
                    foreach (Resource item in collection)
                    {
                        for (int i = 0; i < settings.Dates.Count; i++)
                        {
                            ICalendarLayout child = new AllDayHost(Calendar, this, settings.Dates[i], item, i);
                            this.children.Add(child);
                            child.ScrollToCell(visualColumnIndex, visualRowIndex);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < settings.Dates.Count; i++)
                    {
                        foreach (Resource item in collection)
                        {
                            ICalendarLayout child = new AllDayHost(Calendar, this, settings.Dates[i], item, i);
                            this.children.Add(child);
                            child.ScrollToCell(visualColumnIndex, visualRowIndex);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns MinValue when there are no children; otherwise the first child's first date.
    /// </summary>
    public override DateTime FirstVisibleDate()
    {
        if (this.children == null || this.children.Count == 0)
            return DateTime.MinValue;

        return this.children[0].FirstVisibleDate();
    }

    /// <summary>
    /// Returns MaxValue when there are no children; otherwise the last child's last date.
    /// </summary>
    public override DateTime LastVisibleDate()
    {
        if (this.children == null || this.children.Count == 0)
            return DateTime.MaxValue;

        return this.children[this.children.Count - 1].LastVisibleDate();
    }

    /// <summary>
    /// The scroll offset along the date axis, X when vertical and Y otherwise, is truncated and
    /// used directly as a child index.
    /// </summary>
    public override DateTime TodayDate()
    {
        if (this.children == null || this.children.Count == 0)
            return DateTime.MinValue;

        int pos;
        if (Calendar.TimetableSettings.IsVertical)
            pos = (int)ScrollPosition.X;
        else
            pos = (int)ScrollPosition.Y;

        return this.children[pos].TodayDate();
    }

    /// <summary>
    /// Returns MaxValue when there are no children or nothing is visible. Otherwise it takes the
    /// last visible child: a scroll X of 2 with 5 visible columns selects child 6.
    /// </summary>
    public override DateTime SelectedDate()
    {            
        if (this.children == null || this.children.Count == 0)
            return DateTime.MaxValue;
        if (this.VisibleColumnCount == 0 || (!Calendar.TimetableSettings.IsVertical && this.VisibleRowCount == 0))
            return DateTime.MaxValue;
        
        int pos;
        if (Calendar.TimetableSettings.IsVertical)
            pos = (int)ScrollPosition.X + this.VisibleColumnCount - 1;
        else
            pos = (int)ScrollPosition.Y + this.VisibleRowCount - 1;

        return this.children[pos].SelectedDate();
    }

    /// <summary>
    /// Scrolls the matching cell, or the matching item if one is given, into view, and returns true
    /// whether or not a match was found.
    /// </summary>
    public override bool CanPlaceItem(DateTime dateTime, Resource resourceToShow, Item itemToShow)
    {
        if (itemToShow == null)
        {
            bool found = false;
            //search cells
            foreach (ICalendarLayout childVisual in this.Children)
            {
                List<FrameworkElement> cellCol = (childVisual as AllDayHost).CellGridChildren;
                // A child without a cell list ends the whole search, not just that child.
                if (cellCol == null)
                    break;

                foreach (FrameworkElement cellPresenter in cellCol)
                {
                    if (cellPresenter.Tag != null && 
                        dateTime >= (cellPresenter.Tag as CellInfo).FirstVisibleDate() && 
                        dateTime <= (cellPresenter.Tag as CellInfo).LastVisibleDate())
                    {
                        // Resources are compared by reference; a null resource on either side
                        // matches any cell covering the time.
                        if ((object)(cellPresenter.Tag as CellInfo).GetResource() == (object)resourceToShow ||
                            resourceToShow == null ||
                            (cellPresenter.Tag as CellInfo).GetResource() == null)
                        {
                            this.gridPresenter.ScrollIntoView(cellPresenter);
                            found = true;
                            break;
                        }
                    }
                }
                if (found)
                    break;
            }
        }
        else
        {
            bool found = false;
            // The search only considers column elements tagged with a host, and item presenters
            // whose start time equals the given time exactly.
            foreach (FrameworkElement childVisual in this.gridPresenter.ChildrenElements)
            {
                if (childVisual.Tag != null)
                {
                    foreach (ItemPresenter itemPresenter in (childVisual.Tag as AllDayHost).ItemCollection)
                    {
                        if (dateTime == itemPresenter.Item.StartTime)
                        {
                            bool matches = false;
                            if (resourceToShow == null)
                            {
                                matches = true;
                            }
                            else
                            {
                                // Gathers the item's contacts, location and task, plus any entry
                                // in Resources whose exact runtime type is not Contact, Task or
                                // Location; subclasses of those types are therefore still added.
                                List<Resource> itemResources = new List<Resource>();
                                foreach (Contact contact in itemPresenter.Item.Contacts)
                                    itemResources.Add(contact);
                                if (itemPresenter.Item.Location != null)
                                    itemResources.Add(itemPresenter.Item.Location);
                                if (itemPresenter.Item.Task != null)
                                    itemResources.Add(itemPresenter.Item.Task);
                                foreach (Resource resource in itemPresenter.Item.Resources)
                                {
                                    if (resource.GetType() != typeof(Contact) &&
                                        resource.GetType() != typeof(Task) &&
                                        resource.GetType() != typeof(Location))
                                        itemResources.Add(resource);
                                }

                                // An item with no resources matches whatever resource is
                                // requested.
                                if (itemResources.Count <= 0)
                                {
                                    matches = true;
                                }
                                else
                                {
                                    foreach (Resource resource in itemResources)
                                    {
                                        if ((object)resource == (object)resourceToShow)
                                            matches = true;
                                    }
                                }
                            }

                            if (matches)
                            {
                                this.gridPresenter.ScrollIntoView(itemPresenter);
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found)
                        break;
                }
            }
        }

        return true;
    }

    public override List<ICalendarLayout> Children
    {
        get { return children; }
    }

    /// <summary>
    /// Double dispatch: the visitor receives this layout through its timetable-specific method.
    /// </summary>
    public override void Accept(ILayoutVisitor actionListener)
    {
        actionListener.VisitTimetableLayout(this);
    }

    #endregion
}
