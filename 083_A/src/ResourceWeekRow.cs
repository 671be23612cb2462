using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

/// <summary>
/// Represents a cell made up of other cells.
/// </summary>
class ResourceWeekRow : CalendarViewBase
{
	DateTime weekStart;
	internal int visibleRowCount;
	List<ICalendarLayout> children;
	CalendarCellPresenter presenter;
	Resource reference;

	/// <summary>Initializes a new instance of the ResourceWeekRow class.</summary>
	public ResourceWeekRow(Calendar owner, ICalendarLayout parent, DateTime weekStart, Resource reference)
		: base(owner, parent)
	{
		this.weekStart = weekStart;
		this.reference = reference;
		visibleRowCount = 0;
		
		// Arrange replaces this list, so the empty one only serves until the first layout pass.
		children = new List<ICalendarLayout>();
	}

	internal void OnCalendarRefresh(object sender, UpdateTypeEventArgs e)
	{
		if (presenter != null)
			presenter.UpdateHeight();
	}

	/// <summary>Updates state of visual element associated with node in response
	/// to calendar invalidation.</summary>
	public override void NotifyChanged(LayoutChangeKind flags, object tag)
	{
		// Cells are only notified through the presenter, so before ContentElement runs a change
		// notice does nothing.
		bool childrenToo = presenter != null;

		if (childrenToo)
		{
			presenter.Invalidate(flags, tag);

			foreach (CellPresenter child in presenter.ChildrenElements)
			{
				// Child presenters without a cell are skipped.
				if (child.Cell != null)
					child.Cell.NotifyChanged(flags, tag);
			}
		}
	}

	/// <summary>
	/// Collects visual elements (and their containers) that display an item
	/// </summary>
	/// <param name="item">The item we're looking for</param>
	public override List<FrameworkElement> GetItemElements(Item item)
	{
		List<FrameworkElement> items = new List<FrameworkElement>();

		// Only ItemPresenter entries are checked; the foreach cast assumes ItemCollection holds
		// nothing else.
		foreach (ItemPresenter itemPresenter in presenter.ItemCollection)
			if (itemPresenter.Item == item)
				items.Add(itemPresenter);

		return items;
	}

	/// <summary>
	/// Collects visual elements (and their containers) to that display an item
	/// </summary>
	public override List<FrameworkElement> GetHeaderElements()
	{
		List<FrameworkElement> items = new List<FrameworkElement>();

		foreach (FrameworkElement item in presenter.ItemCollection)
			items.Add(item);

		foreach (FrameworkElement item in presenter.HiddenItemCollection)
			items.Add(item);

		return items;
	}

    public override List<System.Windows.FrameworkElement> GetSelectedElements()
    {
        return new List<FrameworkElement> { 
            presenter.ChildrenGrid
        };
    }

    public override System.Windows.Controls.Orientation Orientation
	{
		get { return Orientation.Horizontal; }
	}

	public override System.Windows.Controls.Orientation ItemOrientation
	{
		get { return Orientation.Horizontal; }
	}

    /// <summary>
    /// Removes items that were deleted
    /// </summary>
    /// <param name="removed">The deleted items</param>
    public override void FillList(System.Collections.ICollection removed)
	{
        // Nothing to remove before ContentElement has created the presenter.
        if (presenter == null)
            return;

        foreach (Item item in removed)
        {
            // Runs backwards because matching presenters are removed from ItemCollection inside
            // the loop.
            for (int i = presenter.ItemCollection.Count-1; i >= 0; i--)
			{
                var ip = presenter.ItemCollection[i] as ItemPresenter;
                if (ip != null && IsSameOrRecurrenceMaster(ip.Item, item))
                {
                    // Removed from the grid before the collection, while index i still points at
                    // the same element.
                    presenter.ChildrenGrid.Children.Remove(presenter.ItemCollection[i]);
					presenter.ItemCollection.Remove(presenter.ItemCollection[i]);
					// The active tool is cleared on every removal, since it may be acting on the
					// element just taken away.
					Calendar.Tool = null;
                }
			}
        }
    }

	/// <summary>Instantiates CalendarCellPresenter class.</summary>
	public override FrameworkElement ContentElement()
	{
		presenter = new CalendarCellPresenter(Calendar, this);
		return presenter;
	}

	/// <summary>
	/// Gets the number of rows occupied by the elements of this cell.
	/// </summary>
	public override int RowCount
	{
		get { return visibleRowCount; }
	}

	/// <summary>
	/// Initializes the subcells of this one.
	/// </summary>
	public override void Arrange()
	{
		// Initialize children
		children = new List<ICalendarLayout>();
		WeekRangeSettings settings = Calendar.WeekRangeSettings;
		
		DateTimeFormatInfo fi = Calendar.GetFormatInfo();
		DateTime firstWeekDay = Calendar.Date;

		// realign it to the formats first day of week
		while (firstWeekDay.DayOfWeek != fi.FirstDayOfWeek)
			firstWeekDay -= TimeSpanFactory.OneDay;

        // When weekends are grouped and the week starts on the second weekend day, the start moves
        // back one more day so both weekend days fall in the same week.
        if (fi.FirstDayOfWeek == Calendar.SecondWeekendDay && 
            settings.GroupWeekends)
            firstWeekDay -= TimeSpanFactory.OneDay;

        // dayCount counts whole days, so with firstWeekDay on the 3rd and EndDate on the 9th it is
        // 6 and the loop below makes 7 cells, including the end date itself.
        int dayCount = (int)(Calendar.EndDate - firstWeekDay).TotalDays;
		for (int i = 0; i <= dayCount; i++)
			children.Add(new CellInfo(Calendar, this, firstWeekDay + TimeSpanFactory.FromDays(i), reference,
				TimeUnit.Day));
	}

	/// <summary>
	/// Returns the minimum date seen in this calendar
	/// </summary>
	public override DateTime FirstVisibleDate()
	{
		// An empty row reports the widest range, MinValue here and MaxValue below.
		if (children.Count == 0)
			return DateTime.MinValue;

		return children[0].FirstVisibleDate();
	}

	/// <summary>
	/// Returns the max date seen in this calendar
	/// </summary>
	public override DateTime LastVisibleDate()
	{
		if (children.Count == 0)
			return DateTime.MaxValue;

		return children[children.Count - 1].LastVisibleDate();
	}

	/// <summary>
	/// Returns the first visible date in this calendar
	/// </summary>
	public override DateTime TodayDate()
	{
		// Each scrollbar step is one week; the value is truncated to a whole step, so a value of
		// 2.7 gives children[0] plus 14 days.
		return children[0].FirstVisibleDate() +
			TimeSpan.FromDays((int)Calendar.GetVScrollBar.Value * 7);
	}

	/// <summary>
	/// Returns the last visible date in this calendar
	/// </summary>
	public override DateTime SelectedDate()
	{
		if (Calendar.WeekRangeSettings.ViewStyle == WeekRangeViewStyle.WeekPerRow)
		{
			// The index is capped at the last cell so a VisibleRows value larger than the range
			// cannot run past the list.
			int dayCount = Calendar.WeekRangeSettings.VisibleRows * 7;
			if (dayCount > children.Count - 1)
				dayCount = children.Count - 1;

			DateTime selectedDate = children[dayCount].FirstVisibleDate() +
				TimeSpan.FromDays((int)Calendar.GetVScrollBar.Value * 7);
			// The result never goes past the start of the last cell, even when the scroll offset
			// pushes it further.
			if (selectedDate > children[children.Count - 1].FirstVisibleDate())
				selectedDate = children[children.Count - 1].FirstVisibleDate();
			return selectedDate;
		}
		else
		{
			// The +1 counts the week at the scroll position itself, so a value of 0 gives the
			// start plus 7 days.
			return children[0].FirstVisibleDate() +
				TimeSpan.FromDays((int)(Calendar.GetVScrollBar.Value + 1) * 7);
		}
	}

	
	/// <summary>Gets the cells composing this one.</summary>
	public override List<ICalendarLayout> Children
	{
		get { return children; }
	}

	/// <summary>
	/// Gets a reference do the row (resource) of this cell, if any.
	/// </summary>
	public Resource Reference
	{
		get { return reference; }
	}

	/// <summary>
	/// Accepts an ILayoutVisitor object.
	/// </summary>
	public override void Accept(ILayoutVisitor visitor)
	{
		visitor.VisitItemLayout(this);
	}

	/// <summary>
	/// Makes the space for a new row.
	/// </summary>
	/// <param name="at">The starting time of the space to create.</param>
	/// <param name="resource">The resource of the space to create.</param>
	/// <param name="item">The item to update visible state of when done.</param>
	public override bool CanPlaceItem(DateTime at, Resource resource, Item item)
	{
		// Without an item the row is kept for the given start; with one, for the item's end time.
		// The answer is always true.
		if (item == null)
			presenter.EnsureRowForStart(at);
		else
			presenter.EnsureRowForStart(item.EndTime);

		return true;
	}

	internal CalendarCellPresenter Presenter
	{
		get { return presenter; }
		set { presenter = value; }
	}
}
