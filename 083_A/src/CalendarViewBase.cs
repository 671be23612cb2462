using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Collections;
using IxvoTran.Scheduling;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;
using TimeUnit = IxvoTran.Scheduling.Wpf.TimeUnit;
using IxvoTran.Scheduling.Wpf;

/// <summary>
/// Base for calendar layouts: child-dispatching members forward to Children in list order, and
/// date-range members fall back to FirstVisibleDate and LastVisibleDate.
/// </summary>
internal abstract class CalendarViewBase : ICalendarLayout
{
    private Calendar m_Calendar;
    private ICalendarLayout m_Parent;
    private Point m_ScrollPosition;
    /// <summary>
    /// Static, so every instance reads the same list through Children unless a subclass overrides
    /// that property.
    /// </summary>
    private static List<ICalendarLayout> m_Children;

    protected CalendarViewBase(Calendar calendar, ICalendarLayout parent)
    {
        m_Calendar = calendar;
        m_Parent = parent;
    }

    public abstract DateTime FirstVisibleDate();
    public abstract DateTime LastVisibleDate();
    public abstract DateTime TodayDate();
    public abstract DateTime SelectedDate();
    public abstract void Accept(ILayoutVisitor visitor);

    public virtual FrameworkElement ContentElement()
    {
        return null;
    }
    public virtual FrameworkElement BackgroundElement()
    {
        return null;
    }

    /// <summary>
    /// Forwards to every child; with no children list nothing happens.
    /// </summary>
    public virtual void Invalidate()
    {
        if (Children != null)
        {
            foreach (ICalendarLayout child in Children)
                child.Invalidate();
        }
    }

    public virtual void Arrange()
    {
    }

    /// <summary>
    /// Passes a change notification on to the child elements.
    /// </summary>
    public virtual void NotifyChanged(LayoutChangeKind kind, object item)
    {
        if (Children != null)
        {
            foreach (ICalendarLayout calItemsPanel in Children)
                calItemsPanel.NotifyChanged(kind, item);
        }
    }

    /// <summary>
    /// Overriden by calendar elements which display related to time.
    /// </summary>
    public virtual DateTime? GetDateAtPoint(Point position)
    {
        // Children may be null here, which yields null rather than an exception.
        if (Children != null)
        {
            // The first child that recognises the point wins; later children are not asked.
            foreach (ICalendarLayout child in Children)
            {
                DateTime? result = child.GetDateAtPoint(position);
                if (result != null)
                    return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Get visual elements associated with specified item.
    /// </summary>
    public virtual List<FrameworkElement> GetItemElements(Item item)
    {
        // Unlike Invalidate and GetDateAtPoint, there is no null check, so a null Children throws
        // here.
        foreach (ICalendarLayout element in Children)
        {
            // A child returning null means "not mine", so the search moves to the next child; an
            // empty list still stops the search.
            List<FrameworkElement> visuals = element.GetItemElements(item);
            if (visuals != null)
                return visuals;
        }
        return null;
    }

    /// <summary>
    /// Get header visual elements.
    /// </summary>
    public virtual List<FrameworkElement> GetHeaderElements()
    {
        // Same first-non-null rule as GetItemElements, and it also needs Children to be non-null.
        foreach (ICalendarLayout element in Children)
        {
            List<FrameworkElement> visuals = element.GetHeaderElements();
            if (visuals != null)
                return visuals;
        }
        return null;
    }

    public virtual List<FrameworkElement> GetSelectedElements()
    {
        return null;
    }

    public virtual List<ICalendarLayout> Children
    {
        get
        {
            return m_Children;
        }
    }

    /// <summary>
    /// Parent element
    /// </summary>
    public virtual ICalendarLayout Parent
    {
        get
        {
            return m_Parent;
        }
    }

    /// <summary>
    /// Gets or sets the scrolling position.
    /// </summary>
    public virtual Point ScrollPosition
    {
        get
        {
            return m_ScrollPosition;
        }
        set
        {
            m_ScrollPosition = value;
        }
    }

    /// <summary>
    /// Returns the number of rows in the current date range.
    /// </summary>
    public virtual int RowCount
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Start date of current calendar element, should be divisible by 'cell step' for the corresponding cell.
    /// </summary>
    public virtual DateTime StartDate()
    {
        return FirstVisibleDate();
    }

    /// <summary>
    /// End date of current calendar element, should be divisible by 'cell step' for the corresponding cell.
    /// </summary>
    public virtual DateTime EndDate()
    {
        return LastVisibleDate();
    }

    protected Calendar Calendar
    {
        get
        {
            return m_Calendar;
        }
    }

    /// <summary>
    /// Returns the number of columns in the current date range.
    /// </summary>
    public virtual int ColumnCount
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Checks if an element is visible.
    /// </summary>
    /// <param name="item">A calendar element.</param>
    /// <returns>True if the element is visible; false otherwise.</returns>
    public virtual bool IsAncestorOf(ICalendarLayout item)
    {
        // An item ending exactly at the start bound, or starting exactly at the end bound, counts
        // as outside, so touching ranges do not overlap.
        if (item.LastVisibleDate() <= FirstVisibleDate())
            return false;

        if (item.FirstVisibleDate() >= LastVisibleDate())
            return false;

        return true;
    }

    /// <summary>
    /// Check if date is visible in this calendar element.
    /// </summary>
    public virtual bool IsVisibleDate(DateTime date)
    {
        // Only the date part of the argument is compared, so any time on the last visible day
        // still counts as visible.
        return FirstVisibleDate() <= date.Date && date.Date <= LastVisibleDate();
    }

    public virtual void ScrollToCell(int start, int end)
    {
    }

    /// <summary>
    /// Returns the number of rows in the data source.
    /// </summary>
    public virtual int VisibleRowCount
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Returns the number of columns in the data source.
    /// </summary>
    public virtual int VisibleColumnCount
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Specifies whether the visual element is rendered vertically or horizontally.
    /// </summary>
    public virtual Orientation Orientation
    {
        get
        {
            return Orientation.Horizontal;
        }
    }

    /// <summary>
    /// Specifies whether items are rendered vertically or horizontally.
    /// </summary>
    public virtual Orientation ItemOrientation
    {
        get
        {
            return Orientation.Horizontal;
        }
    }

    /// <summary>
    /// Gets time unit which this calendar elemnt represents.
    /// </summary>
    public virtual TimeUnit TimeUnit
    {
        get
        {
            return TimeUnit.Day;
        }
    }

    /// <summary>
    /// Appends to whatever definitions the grid already has and returns the same grid, so calls can
    /// be chained. Zero or negative counts add nothing.
    /// </summary>
    protected Grid AddGridDefinitions(Grid g, int columns, int rows)
    {
        int cnt = 0;
        while (cnt < columns)
        {
            g.ColumnDefinitions.Add(new ColumnDefinition());
            cnt++;
        }

        for (int i = 0; i < rows; i++)
            g.RowDefinitions.Add(new RowDefinition());

        return g;
    }

    /// <summary>
    /// Checks if the item spans the first visible date.
    /// </summary>
    public bool ContainsItemOnDate(Item item)
    {
        // True only when the first visible date lies within [StartTime, EndTime], both ends
        // inclusive. An item starting after that date is false even if it overlaps later visible
        // days.
        if (FirstVisibleDate() >= item.StartTime)
            if (FirstVisibleDate() <= item.EndTime)
                return true;

        return false;
    }

    public virtual void FillList(ICollection items)
    {
    }

    public virtual bool CanPlaceItem(DateTime date, Resource resource, Item item)
    {
        return false;
    }

    public virtual bool IsWorkingDay(DateTime day)
    {
           return false;
    }

    public virtual void SetScrollBarVisibility(ScrollBarVisibility horizontal, ScrollBarVisibility vertical)
    {
        if (Children == null)
            return;

        foreach (ICalendarLayout element in Children)
            element.SetScrollBarVisibility(horizontal, vertical);
    }

    /// <summary>
    /// Compares items handling the case when recurring master is passed as argument.
    /// </summary>
    protected bool IsSameOrRecurrenceMaster(Item item1, Item item2)
    {
        // When item2 is a recurrence master, an item1 without a Recurrence does not match; a
        // master passed as item1 itself does not match by this branch.
        if (item2.RecurrenceState == RecurrenceState.Master)
            return item1.Recurrence != null && item1.Recurrence.Master == item2;
        return item1 == item2;
    }

    public virtual Resource GetResource()
    {
        return null;
    }

    public virtual Size ContentBounds
    {
        get
        {
            return new Size(0, 0);
        }
    }

    public virtual Size MainHeaderBounds
    {
        get
        {
            return new Size(0, 0);
        }
    }
}
