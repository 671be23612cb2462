/*
 * Lays out calendar item presenters in the WPF grid of a cell view and stacks overlapping items
 * into lanes. ArrangeItemPresenters collects the cell view's container, item, hidden-item and
 * projection lists. It hides the presenters it must rebuild, then creates or reuses one presenter
 * for each run of adjacent cells an item occurrence covers. Resource view and non-all-day
 * timetable holders then go to ArrangeResourceLanes; other holders go to PositionItemPresenters.
 * Both place each item in the first lane whose DateRangeSet does not overlap its time and turn
 * that lane into a grid row, column or margin. orderedSegments and maxLane are filled by the
 * flatten methods and then read by GetFreeLanesCount and ArrangeResourceLanes, so flattening must
 * run before spans or grid definitions are computed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

using Calendar = IxvoTran.Scheduling.Wpf.Calendar;
using ItemCollection = IxvoTran.Scheduling.ItemCollection;

/// <summary>
/// Keeps lane state between calls, so one instance serves one holder grid at a time; the flatten
/// methods overwrite orderedSegments and maxLane on every run.
/// </summary>
internal class LaneLayout
{
    /// <summary>
    /// Highest lane index given out by the last PositionItemPresenters run; reset to 0 at the start
    /// of each run.
    /// </summary>
    internal int peakLane;
    /// <summary>
    /// Highest lane index found by the last flatten; it can be raised to minMaxLane during a drag
    /// or fixed to LaneCount - 1 in the Lanes style.
    /// </summary>
    private int maxLane;
    /// <summary>
    /// -1 means no value is held. FlattenItems stores the previous maxLane here on its first call
    /// with a non-null source, so the lane count cannot shrink while that source is being arranged;
    /// a call with a null source resets it.
    /// </summary>
    private int minMaxLane = -1;
    /// <summary>
    /// One DateRangeSet per lane, with the list index as the lane number; each set holds the time
    /// ranges already placed in that lane. Null until a flatten method first runs.
    /// </summary>
    private List<DateRangeSet> orderedSegments;
	private Thickness resizeTopMargin;
	private Thickness resizeBottomMargin;

	public LaneLayout()
	{
        resizeTopMargin = new Thickness(4, 0, 0, 0);
        resizeBottomMargin = new Thickness(0, 4, 0, 0);
	}

    #region Properties

    /// <summary>
    /// Gets the maximal lane index.
    /// </summary>
    public int MaxLane
    {
        get { return maxLane; }
    }

    /// <summary>
    /// Gets the ordered segments collection.
    /// </summary>
    public List<DateRangeSet> Occupied
    {
        get { return orderedSegments; }
    }
    
    #endregion
    
    #region Utilities

    /// <summary>
    /// Counts how many lanes, starting with the item's own lane, the item can span before reaching
    /// a lane that already holds overlapping time. Example: own lane 1, four lanes, lane 2 free
    /// over the item's time and lane 3 overlapping, giving 2. With no segments yet the result is 1,
    /// and it is never less than 1.
    /// </summary>
    int GetFreeLanesCount(ItemLayoutState presenter, DateTime startTime, DateTime endTime)
    {
        int count = 1;
        if (orderedSegments != null)
        {
            // Only lanes after the item's own lane are checked, because the item's own time is
            // already stored in its lane and would always overlap.
            for (int i = presenter.ActualListLane + 1; i < orderedSegments.Count; i++)
            {
                if (orderedSegments[i].Overlaps(startTime, endTime))
                    break;
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Sets which edges of the presenter draw a solid border and whether the start and end arrows
    /// show. Along the item's time axis, an edge is solid only when the item really starts or ends
    /// inside the cell shown and that cell's grid row or column has no tag; otherwise the arrow
    /// marks that the item continues.
    /// </summary>
    void SetBorderProperties(
        Calendar calendar, ItemPresenter presenter, Orientation viewOrientation,
        Orientation itemOrientation, Grid grid, bool startRounded)
    {
        presenter.Orientation = itemOrientation;
        if (itemOrientation == Orientation.Vertical)
        {
            // solid border only on the start and end elements of the item.
            presenter.DrawTopBorder =
                presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate() &&
                ControlExtensions.GetRowTag(
                grid.RowDefinitions[ControlExtensions.GetGridRow(presenter.StartElement)]) == null;

            // The arrow follows the uncapped test, so it must be computed before
            // CapIncompleteSegments forces the border on; swapping these steps would hide the
            // arrows whenever capping is enabled.
            presenter.StartArrowImageVisibility = calendar.GetVisibilityFromBool(presenter.DrawTopBorder);

            if (calendar.ItemSettings.CapIncompleteSegments)
                presenter.DrawTopBorder = true;

            presenter.DrawBottomBorder =
                presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate() &&
                ControlExtensions.GetRowTag(
                grid.RowDefinitions[ControlExtensions.GetGridRow(presenter.EndElement)]) == null;

            presenter.EndArrowImageVisibility = calendar.GetVisibilityFromBool(presenter.DrawBottomBorder);

            if (calendar.ItemSettings.CapIncompleteSegments)
                presenter.DrawBottomBorder = true;

            // Borders across the time axis are drawn in all cases; only the start and end edges
            // depend on where the item is cut.
            presenter.DrawLeftBorder = true;
            presenter.DrawRightBorder = true;
        }
        else
        {
            // solid border only on the start and end elements of the item.
            presenter.DrawLeftBorder =
                presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate() &&
                ControlExtensions.GetColumnTag(
                grid.ColumnDefinitions[ControlExtensions.GetGridColumn(presenter.StartElement)]) == null;

            presenter.StartArrowImageVisibility = calendar.GetVisibilityFromBool(presenter.DrawLeftBorder);

            if (calendar.ItemSettings.CapIncompleteSegments)
                presenter.DrawLeftBorder = true;

            presenter.DrawRightBorder =
                presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate() &&
                ControlExtensions.GetColumnTag(
                grid.ColumnDefinitions[ControlExtensions.GetGridColumn(presenter.EndElement)]) == null;

            // startRounded is set when PositionItemPresenters shortened the presenter by one
            // column, so the presenter no longer reaches the item's real end. The right border is
            // dropped, and because the end arrow is computed afterwards it is hidden as well.
            if (startRounded)
            {
                presenter.DrawRightBorder = false;
            }

            presenter.EndArrowImageVisibility = calendar.GetVisibilityFromBool(presenter.DrawRightBorder);

            if (calendar.ItemSettings.CapIncompleteSegments)
                presenter.DrawRightBorder = true;

            presenter.DrawTopBorder = true;
            presenter.DrawBottomBorder = true;
        }
    }

    /// <summary>
    /// Despite its name, returns the pixel distance from the start of the start cell to the item's
    /// start, used as the leading margin. Example: cell 8:00 to 10:00, usable length 100, item
    /// starts 8:30, giving 30/120 * 100 = 25. The cell's first and last visible dates must differ,
    /// or the division is by zero.
    /// </summary>
    double GetWidth(Calendar calendar, FrameworkElement syncItem, Grid grid, Thickness padding)
    {
        Orientation itemOrientation = calendar.ItemOrientation;
        ItemPresenter presenter = syncItem as ItemPresenter;

        // element width
        double width = itemOrientation == Orientation.Horizontal ?
            presenter.StartElement.ActualWidth - (padding.Left + padding.Right) :
            presenter.StartElement.ActualHeight - (padding.Top + padding.Bottom);

		// Timetable cells are measured by the configured CellSize instead of their rendered size.
		if (calendar.CurrentView == CalendarView.Timetable)
		{
			if (itemOrientation == Orientation.Horizontal)
				width = calendar.TimetableSettings.CellSize - (padding.Left + padding.Right);
			else
				width = calendar.TimetableSettings.CellSize - (padding.Top + padding.Bottom);
		}

        // offset of item's start time and start element's start time 
        // related to element width
        DateTime presenterStart = presenter.StartCell.FirstVisibleDate();
        DateTime presenterEnd = presenter.StartCell.LastVisibleDate();
        DateTime itemStart = presenter.Item.StartTime;

        double offset = (itemStart.Ticks - presenterStart.Ticks)
            / (double)(presenterEnd.Ticks - presenterStart.Ticks) * width;
        // An item that starts before the cell gives a negative offset; resource view and timetable
        // clamp it to 0, while other views keep the negative value.
        if (calendar.CurrentView == CalendarView.ResourceView || calendar.CurrentView == CalendarView.Timetable)
            return Math.Max(offset, 0);
        return offset;
    }

    /// <summary>
    /// Despite its name, returns the trailing margin: the pixel distance from the item's end to the
    /// far edge of the end cell. Example: cell 8:00 to 10:00, length 100, item ends 9:00, giving
    /// 100 - 50 = 50; an item ending after the cell gives 0 because of the clamp.
    /// </summary>
    double GetHeight(Calendar calendar, FrameworkElement syncItem, Grid grid, Thickness padding)
    {
        TimetableSettings settings = calendar.TimetableSettings;
        Orientation itemOrientation = calendar.ItemOrientation;
        ItemPresenter presenter = syncItem as ItemPresenter;
        // element width

        double width = itemOrientation == Orientation.Horizontal ?
            presenter.EndElement.ActualWidth - (padding.Left + padding.Right) :
            presenter.EndElement.ActualHeight - (padding.Top + padding.Bottom);

        if (calendar.CurrentView == CalendarView.Timetable)
        {
            if (itemOrientation == Orientation.Horizontal)
                width = calendar.TimetableSettings.CellSize - (padding.Left + padding.Right);
            else
                width = calendar.TimetableSettings.CellSize - (padding.Top + padding.Bottom);
        }

        // offset of item's end time and end element's start time 
        // related to element width
        DateTime presenterStart = presenter.EndCell.FirstVisibleDate();
        DateTime presenterEnd = presenter.EndCell.LastVisibleDate();
        DateTime itemEnd = presenter.Item.EndTime;

        // Prevent offscale items to fill the entire day width.
        if (itemEnd == presenter.Item.StartTime && settings.EnableSnapping && !settings.ShowPadding)
            itemEnd = calendar.GetRoundedDate(itemEnd, DragMode.ResizeEnd, null, true);

        double offset = (itemEnd.Ticks - presenterStart.Ticks)
            / (double)(presenterEnd.Ticks - presenterStart.Ticks) * width;
        if (calendar.CurrentView == CalendarView.ResourceView)
        {
            ResourceViewSettings resourceViewSettings = calendar.ResourceViewSettings;

            // visibleCalendarWidth is the calendar width minus the row header when headers are
            // grouped. gridWidth is how far the grid reaches past that width, and never goes below
            // 0.
            double visibleCalendarWidth = resourceViewSettings.GroupRowHeader ?
                Math.Max(calendar.ActualWidth - resourceViewSettings.RowHeaderSize, 0) : Math.Max(calendar.ActualWidth, 0);

            double gridWidth = Math.Max(grid.ActualWidth - visibleCalendarWidth, 0);
            double width_ = Math.Max(width - offset, 0);

            // In the last column the trailing margin is raised to the grid's excess width.
            // Example: grid 1200, calendar 1000, header 100, so visible 900 and excess 300; a
            // trailing margin of 50 becomes 300.
            if (width_ < gridWidth && ControlExtensions.GetGridColumn(presenter.EndElement) == grid.ColumnDefinitions.Count - 1)
                width_ = gridWidth;

            return width_;
        }
        return Math.Max(width - offset, 0);
    }

    /// <summary>
    /// Returns the start time that occupies a lane. With snapping and no timetable padding, the
    /// item start is clipped to the start cell's first visible date: cell from 8:00 and item from
    /// 7:30 gives 8:00, and item from 8:15 gives 8:15. Otherwise the whole cell start is used, so
    /// collisions are tested per cell.
    /// </summary>
    DateTime GetStart(ItemPresenter presenter, Calendar calendar)
    {
        if (calendar.IsSnapping)
            return (!IsPadded(calendar)) ?
                (presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate() ? presenter.Item.StartTime : presenter.StartCell.FirstVisibleDate()) :
                presenter.StartCell.FirstVisibleDate();
        else
            return presenter.StartCell.FirstVisibleDate();
    }

    /// <summary>
    /// Mirror of GetStart for the end: with snapping and no padding, the item end is clipped to the
    /// end cell's last visible date; otherwise the end cell's last visible date is used.
    /// </summary>
    DateTime GetEnd(ItemPresenter presenter, Calendar calendar)
    {
        if (calendar.IsSnapping)
            return (!IsPadded(calendar)) ?
                (presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate() ? presenter.Item.EndTime : presenter.EndCell.LastVisibleDate()) :
                presenter.EndCell.LastVisibleDate();
        else
            return presenter.EndCell.LastVisibleDate();
    }

    /// <summary>
    /// Decides whether lanes become grid columns (vertical) or rows (horizontal) in
    /// ArrangeResourceLanes; only the timetable follows its own setting.
    /// </summary>
    Orientation GetItemOrientation(Calendar calendar)
    {
        // The item view orientation must be recalculated in the timetable due to the different orientation of each day item.
        if (calendar.CurrentView == CalendarView.Timetable)
            return calendar.TimetableSettings.Orientation;
        else
            return Orientation.Horizontal;
    }

    /// <summary>
    /// Despite its name, decides whether an item is laid out as a complex (day) item. It returns
    /// true only in timetable and resource view, except for timetable all-day items when day items
    /// are enabled. ArrangeItemPresenters skips a timetable item when this result equals its allDay
    /// flag, so the all-day holder receives exactly the items this returns false for.
    /// </summary>
    bool CanShowItem(Calendar calendar, Item item)
    {
		if (calendar.CurrentView != CalendarView.Timetable && calendar.CurrentView != CalendarView.ResourceView)
			return false;

		if (calendar.CurrentView == CalendarView.Timetable)
        {
            if (item.IsAllDayItem && calendar.TimetableSettings.EnableDayItems)
                return false;
        }

        return true;
    }

	/// <summary>
	/// Gives lanes past the first a star size of 0 when that lane plus those before it would not
	/// fit at the minimum item size. Example: minimum 20, width 70: lane 1 needs 40 and lane 2
	/// needs 60, so both keep 1*; lane 3 needs 80 and collapses. Lane 0 is never collapsed, and a
	/// null holder is ignored.
	/// </summary>
	void ClearGridConstraints(Grid holder, Calendar calendar)
    {
        if (holder != null)
        {
            double size = GetMinItemSize(calendar);
            if (GetItemOrientation(calendar) == Orientation.Vertical)
			{
                for (int i = 1; i < holder.ColumnDefinitions.Count; i++)
				{
					// In views other than timetable and resource view the minimum size is 0, so
					// every lane keeps 1*.
					if (size * (i + 1) > holder.ActualWidth)
						holder.ColumnDefinitions[i].Width = new GridLength(0, GridUnitType.Star);
					else 
						holder.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
                }
			}
            else
			{
                for (int i = 1; i < holder.RowDefinitions.Count; i++)
				{
					if (size * (i + 1) > holder.ActualHeight)
						holder.RowDefinitions[i].Height = new GridLength(0, GridUnitType.Star);
					else
						holder.RowDefinitions[i].Height = new GridLength(1, GridUnitType.Star);
                }
			}
        }
    }
	
    /// <summary>
    /// Determines the breadth of the calendar visible area of viewWorkaround.
    /// </summary>
    double GetCalendarBreadth(Grid viewWorkaround, Calendar calendar)
    {
        // Vertical items stack their lanes across the width, so that is the breadth; horizontal
        // items use the height.
        if (calendar.ItemOrientation == Orientation.Vertical)
            return viewWorkaround.ActualWidth;
        else
            return viewWorkaround.ActualHeight;
    }

    /// <summary>
    /// Margins are first built with Top and Bottom on the time axis and Left on the lane axis. This
    /// swaps horizontal and vertical sides (Left takes Top, Top takes Left, Right takes Bottom,
    /// Bottom takes Right) for vertical items in timetable complex presenters and for horizontal
    /// items otherwise. Example: (0, 25, 0, 40) becomes (25, 0, 40, 0).
    /// </summary>
    Thickness GetPadding(Thickness padding, Calendar calendar, ItemPresenter presenter)
    {
        return calendar.ItemOrientation == Orientation.Vertical ?
            ((calendar.CurrentView == CalendarView.Timetable) && (presenter.ItemType == ItemType.Complex) ?
            new Thickness(padding.Top, padding.Left, padding.Bottom, padding.Right) : padding) :
            ((calendar.CurrentView == CalendarView.Timetable) && (presenter.ItemType == ItemType.Complex) ?
            padding : new Thickness(padding.Top, padding.Left, padding.Bottom, padding.Right));
    }

    /// <summary>
    /// Offsets at or above -padding become exactly -padding. Lower offsets are moved further down
    /// so that offset + padding is a whole multiple of cellSize. Example: padding 4, cell 20,
    /// offset -30: 26 % 20 = 6, so 14 is subtracted, giving -44 (and -44 + 4 = -40).
    /// </summary>
    double GetReverseOffset(double offset, double padding, double cellSize)
    {
        double o = offset;
        if (o < -padding)
        {
            if (Math.Abs(o + padding) % cellSize != 0)
                o -= cellSize - Math.Abs(o + padding) % cellSize;
        }
        else
            o = -padding;

        return o;
    }

    /// <summary>
    /// Only the timetable has padding; every other view reports false.
    /// </summary>
    bool IsPadded(Calendar calendar)
    {
        bool padded = false;
        if (calendar.CurrentView == CalendarView.Timetable)
            padded = calendar.TimetableSettings.ShowPadding;

        return padded;
    }

    bool IsWeekGrouping(Calendar calendar)
    {
        return calendar.CurrentView == CalendarView.WeekRange && calendar.WeekRangeSettings.GroupWeekends;
    }

    /// <summary>
    /// Returns the desired size of a segment cell in the calendar view.
    /// </summary>
    /// <param name="calendar"></param>
    /// <returns></returns>
    int GetCellSize(Calendar calendar)
    {
        if (calendar.CurrentView == CalendarView.Timetable)
			return calendar.TimetableSettings.CellSize;
        else if (calendar.CurrentView == CalendarView.ResourceView)
			return calendar.ResourceViewSettings.CellSize;

        return 0;
    }

	/// <summary>
	/// Returns the minimal size of a segment cell in the calendar view.
	/// </summary>
	/// <param name="calendar"></param>
	/// <returns></returns>
	int GetMinItemSize(Calendar calendar)
	{
		if (calendar.CurrentView == CalendarView.Timetable)
			return calendar.TimetableSettings.MinItemSize;
		else if (calendar.CurrentView == CalendarView.ResourceView)
			return calendar.ResourceViewSettings.MinItemSize;

		return 0;
	}

    /// <summary>
    /// Converts the selection range attached to syncItem into margins inside the whole grid. It
    /// assumes each column or row is exactly one cell size long. Example: cell 50, 4 columns, so
    /// 200 units; visible 8:00 to 12:00, selection 9:00 to 10:00: leading offset 50, end offset
    /// 100, trailing margin 200 - 100 - 1 = 99.
    /// </summary>
    Thickness GetSelectionMargin(Calendar calendar, FrameworkElement syncItem, Grid grid, DateTime startCell, DateTime endCell)
    {
        Thickness margin = new Thickness();
        double cellSize = GetCellSize(calendar);
        double units = calendar.ViewOrientation == Orientation.Horizontal ?
            cellSize * grid.ColumnDefinitions.Count : cellSize * grid.RowDefinitions.Count;

        // The attached DateRangeSet must have been set before this call, as UpdateSelectionBorders
        // does; Ranges[0] and Ranges[1] are its start and end.
        DateTime start = ((ControlExtensions.GetAttachedValue(syncItem) as DateRangeSet).Ranges[0]);
        DateTime end = ((ControlExtensions.GetAttachedValue(syncItem) as DateRangeSet).Ranges[1]);

        double topOffset = (start.Ticks - startCell.Ticks) / (double)(endCell.Ticks - startCell.Ticks) * units;
        double bottomOffset = (end.Ticks - startCell.Ticks) / (double)(endCell.Ticks - startCell.Ticks) * units;
        double diff = units - bottomOffset;
        
        if (calendar.ViewOrientation == Orientation.Vertical)
        {
            margin.Top = topOffset;
            // The trailing margin is one pixel short and never below -1, so a selection reaching
            // the view's end overlaps the edge by one pixel.
            margin.Bottom = Math.Max(diff - 1, -1);
            // In the timetable the selection starts one pixel past the column band, so the band
            // stays uncovered.
            if (calendar.CurrentView == CalendarView.Timetable)
            {
                margin.Left = calendar.TimetableSettings.ColumnBandSize + 1;
                margin.Right -= 1;
            }
        }
        if (calendar.ViewOrientation == Orientation.Horizontal)
        {
            margin.Left = topOffset;
            margin.Right = Math.Max(diff - 1, -1);
            if (calendar.CurrentView == CalendarView.Timetable)
            {
                margin.Top = calendar.TimetableSettings.ColumnBandSize + 1;
                margin.Bottom -= 1;
            }
        }


        return margin;
    }
	
	/// <summary>
	/// Creates a new item presenter for a simple item.
	/// </summary>
	/// <param name="calendar"></param>
	/// <param name="item"></param>
	/// <returns></returns>
	ItemPresenter NewSimplePresenter(Calendar calendar, Item item, Orientation itemOrientation)
	{
		ItemPresenter p = NewPresenter(calendar, item);			
		p.StyleKey = "SimpleItemDefaultStyleKey";
		p.ItemType = ItemType.Simple;
		p.StartArrowImage = new System.Windows.Controls.Image();
		p.EndArrowImage = new System.Windows.Controls.Image();
		p.RecurrenceImage = new System.Windows.Controls.Image();
		p.ReminderImage = new System.Windows.Controls.Image();
		return p;
	}

    /// <summary>
    /// Creates a new item presenter for a complex item.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    ItemPresenter NewDayPresenter(Calendar calendar, Item item, Orientation itemOrientation)
	{
        ItemPresenter p = NewPresenter(calendar, item);
        p.StyleKey = "DayItemDefaultStyleKey";
        p.ItemType = ItemType.Complex;
        if (calendar.CurrentView == CalendarView.Timetable)
        {
            Border border = new Border();
            p.Projection = border;
        }
        return p;
    }

    /// <summary>
    /// Creates a new item presenter.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    ItemPresenter NewPresenter(Calendar calendar, Item item)
    {
        ItemPresenter syncPresenter = null;
        ItemPresenterAttribute syncAttr = Attribute.GetCustomAttribute(
            item.GetType(), typeof(ItemPresenterAttribute)) as ItemPresenterAttribute;

        if (syncAttr != null)
        {
            Type presenterType = syncAttr.PresenterType;
            if (presenterType != null &&
                presenterType.IsSubclassOf(typeof(ItemPresenter)))
            {
                ConstructorInfo constructor = presenterType.GetConstructor(
                    new Type[] { typeof(Calendar) });
                if (constructor != null)
                {
                    syncPresenter = constructor.Invoke(
                        new Object[] { calendar }) as ItemPresenter;
                }
            }
        }

        if (syncPresenter == null)
            syncPresenter = new ItemPresenter(calendar);

        // Item is set before OnItemPresenterCreated is raised, so handlers of that event already
        // see the item.
        syncPresenter.Item = item;
        
        calendar.OnItemPresenterCreated(new ItemPresenterEventArgs(syncPresenter));
        
        return syncPresenter;
    }

    /// <summary>
    /// Used when reusing hidden presenters: the type must match exactly, so a subclass never counts
    /// as valid. Items without the attribute accept only the base ItemPresenter.
    /// </summary>
    bool IsPresenterValid(Item item, Type type)
    {
        ItemPresenterAttribute syncAttr = Attribute.GetCustomAttribute(
            item.GetType(), typeof(ItemPresenterAttribute)) as ItemPresenterAttribute;

        if (syncAttr == null)
            return type == typeof(ItemPresenter);

        return syncAttr.PresenterType == type;
    }

    /// <summary>
    /// Returns the hosting grid element for this cell presenter.
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="allDay"></param>
    /// <returns></returns>
    Grid GetChildrenGrid(CalendarViewBase cell, bool allDay)
    {
        // The all-day side is served only by an AllDayHost; in every other case, including a
        // presenter not yet created, the result is null.
        if (allDay)
        {
            if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
                return (cell as AllDayHost).Presenter.AllDayHolder;
        }
        else
        {
            if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
               return (cell as MonthLayout).Presenter.ChildrenGrid;

			else if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				return (cell as ResourceWeekRow).Presenter.ChildrenGrid;

			else if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				return (cell as ListColumnCell).Presenter.ChildrenGrid;

			else if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				return (cell as ResourceRow).Presenter.ChildrenGrid;

			else if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
                return (cell as AllDayHost).Presenter.ChildrenGrid;
        }
            return null;
    }

    /// <summary>
    /// Returns the container for the visible items on the specified cell's presenter.
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="allDay"></param>
    /// <returns></returns>
    List<FrameworkElement> GetContainerCollection(CalendarViewBase cell, bool allDay)
    {
        // On the all-day side a new one-element list wrapping the holder's first child is
        // returned, so the holder must already have a child. Elements added to that list are not
        // kept. The other branches return the presenter's own list.
        if (allDay)
        {
            if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
            {
                Grid allDayHolder = (cell as AllDayHost).Presenter.AllDayHolder;
                return new List<FrameworkElement>() { allDayHolder.Children[0] as FrameworkElement };
            }
        }
        else
        {
            if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
                return (cell as MonthLayout).Presenter.ChildrenElements;

			else if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				return (cell as ResourceWeekRow).Presenter.ChildrenElements;

			else if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				return (cell as ListColumnCell).Presenter.ChildrenElements;

			else if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				return (cell as ResourceRow).Presenter.ChildrenElements;

			else if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
                return (cell as AllDayHost).Presenter.ChildrenElements;
        }
        return null;
    }
    
    /// <summary>
    /// Returns the items collection for the specified cell's presenter.
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="allDay"></param>
    /// <returns></returns>
    List<FrameworkElement> GetItemCollection(CalendarViewBase cell, bool allDay)
    {
        // The returned list is the presenter's live collection; ArrangeItemPresenters adds and
        // removes presenters in it directly.
        if (allDay)
        {
            if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
                return (cell as AllDayHost).Presenter.AllDayItemCollection;
        }
        else
        {
			if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
                return (cell as MonthLayout).Presenter.ItemCollection;

			else if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				return (cell as ResourceWeekRow).Presenter.ItemCollection;

			else if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				return (cell as ListColumnCell).Presenter.ItemCollection;

			else if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				return (cell as ResourceRow).Presenter.ItemCollection;

			else if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
                return (cell as AllDayHost).Presenter.ItemCollection;
        }
        return null;
    }

	/// <summary>
	/// Returns the collection for the hidden items for the specified cell's presenter.
	/// </summary>
	List<FrameworkElement> GetHiddenItemCollection(CalendarViewBase cell, bool allDay)
	{
		// This list is the pool of collapsed presenters that ArrangeItemPresenters reuses before
		// creating new ones.
		if (allDay)
		{
			if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				return (cell as AllDayHost).Presenter.AllDayHiddenItemCollection;
		}
		else
		{
			if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
				return (cell as MonthLayout).Presenter.HiddenItemCollection;

			else if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				return (cell as ResourceWeekRow).Presenter.HiddenItemCollection;

			else if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				return (cell as ListColumnCell).Presenter.HiddenItemCollection;

			else if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				return (cell as ResourceRow).Presenter.HiddenItemCollection;

			else if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				return (cell as AllDayHost).Presenter.HiddenItemCollection;
		}
		return null;
	}

	/// <summary>
	/// Returns the collection for the recurrence projections for the specified cell's presenter.
	/// </summary>
	List<FrameworkElement> GetProjectionCollection(CalendarViewBase cell, bool allDay)
    {
        // Projections are kept only on the non-all-day side of an AllDayHost; every other cell
        // returns null.
        if (cell is AllDayHost)
        {
            if ((cell as AllDayHost).Presenter != null && !allDay)
                return (cell as AllDayHost).Presenter.ProjectionCollection;
        }
        return null;
    }

    /// <summary>
    /// Returns the collection for the hidden recurrence projections for the specified cell's presenter.
    /// </summary>
    List<FrameworkElement> GetHiddenProjectionCollection(CalendarViewBase cell, bool allDay)
    {
        // Same rule as GetProjectionCollection: only the non-all-day side of an AllDayHost has a
        // hidden projection list.
        if (cell is AllDayHost)
        {
            if ((cell as AllDayHost).Presenter != null && !allDay)
                return (cell as AllDayHost).Presenter.HiddenProjectionCollection;
        }
        return null;
    }
    #endregion
    
    
    #region Painting

    /// <summary>
    /// Positions the selection segments.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="selection"></param>
    /// <param name="grid"></param>
    /// <param name="cellSource"></param>
    public void UpdateSelectionBorders(Calendar calendar, List<FrameworkElement> selection, Grid grid, List<FrameworkElement> cellSource)
    {
        // The first and last containers give the visible time span; an empty container list leaves
        // the existing segments as they are.
        if (cellSource.Count < 1)
            return;
        
        DateTime startCell = (cellSource[0].Tag as CalendarViewBase).FirstVisibleDate();
        DateTime endCell = (cellSource[cellSource.Count - 1].Tag as CalendarViewBase).LastVisibleDate();

        // TimeRanges is read as a flat list of start and end pairs, so it must hold an even number
        // of entries.
        IList<DateTime> originalRanges = calendar.Selection.TimeRanges;
        // All segments are collapsed first; the loop below then reuses them in order, so leftover
        // segments stay hidden.
        for (int i = selection.Count - 1; i >= 0; i--)
            selection[i].Visibility = Visibility.Collapsed;

        // When the grid is not visible for this cell's resource, every segment stays collapsed.
        if (ItemVisibility.IsGridVisible(calendar, (cellSource[0].Tag as CalendarViewBase).GetResource()))
        {
            for (int i = 0; i < originalRanges.Count; i += 2)
            {
                // Ranges that start at or after the visible end, or end at or before the visible
                // start, are skipped, so a range that only touches the boundary draws nothing.
                if (originalRanges[i] >= endCell ||
                    originalRanges[i + 1] <= startCell)
                    continue;

                Border segment = null;
                for (int j = 0; j < selection.Count; j++)
                {
                    if (selection[j].Visibility == Visibility.Collapsed)
                    {
                        segment = selection[j] as Border;
                        segment.Visibility = Visibility.Visible;
                        break;
                    }
                }

                // A new Border is created only when no collapsed one is left. Its style bindings
                // are set once here, and only for resource view and timetable; reused borders keep
                // the bindings they were created with.
                if (segment == null)
                {
                    segment = new Border();
                    selection.Add(segment);
                    grid.Children.Add(segment);

                    if (calendar.CurrentView == CalendarView.ResourceView)
                    {
                        ResourceViewSettings resourceViewSettings = calendar.ResourceViewSettings;
                        segment.SetBinding(Border.BackgroundProperty,
                            new Binding("SelectedElementsStyle.Background")
                            {
                                Source = resourceViewSettings
                            });
                        segment.SetBinding(Border.BorderBrushProperty,
                            new Binding("SelectedElementsStyle.BorderBrush")
                            {
                                Source = resourceViewSettings
                            });
                        segment.SetBinding(Border.BorderThicknessProperty,
                            new Binding("SelectedElementsStyle.BorderThickness")
                            {
                                Source = resourceViewSettings
                            });
                    }

                    if (calendar.CurrentView == CalendarView.Timetable)
                    {
                        TimetableSettings timetableSettings = calendar.TimetableSettings;

                        segment.SetBinding(Border.BackgroundProperty,
                            new Binding("SelectedElementsStyle.Background")
                            {
                                Source = timetableSettings
                            });
                        segment.SetBinding(Border.BorderBrushProperty,
                            new Binding("SelectedElementsStyle.BorderBrush")
                            {
                                Source = timetableSettings
                            });
                        segment.SetBinding(Border.BorderThicknessProperty,
                            new Binding("SelectedElementsStyle.BorderThickness")
                            {
                                Source = timetableSettings
                            });
                    }
                }

                // The range is attached to the segment because GetSelectionMargin reads it back
                // from there.
                DateRangeSet selectedRange = new DateRangeSet();
                selectedRange.Add(originalRanges[i], originalRanges[i + 1]);
                ControlExtensions.SetAttachedValue(segment, selectedRange);

                // Z-index -1 keeps the selection under item presenters, which use 0 or 1.
                ControlExtensions.SetElementZIndex(segment, -1);
                if (calendar.ShowSelectionToolTips)
                {
                    ToolTipService.SetToolTip(segment,
                        string.Format("[{0}] - [{1}]",
                        originalRanges[i].ToString(calendar.SelectionToolTipFormat),
                        originalRanges[i + 1].ToString(calendar.SelectionToolTipFormat)));
                }
                // The segment spans every row and column; its position comes from the margin
                // alone.
                ControlExtensions.SetGridRowSpan(segment, Int32.MaxValue);
                ControlExtensions.SetGridColumnSpan(segment, Int32.MaxValue);

                segment.Margin = GetSelectionMargin(calendar, segment, grid, startCell, endCell);
            }
        }
    }

    /// <summary>
    /// Paints the selected elements on the calendar.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="selection"></param>
    public void RefreshItemSelection(Calendar calendar, ref List<FrameworkElement> selection)
    {
        if (selection == null)
            return;

        foreach (FrameworkElement element in selection)
            {
                ItemPresenter item = element as ItemPresenter;

                bool selected = calendar.ItemSelection.Contains(item.Item);
                if (selected != item.Selected)
                {
                    item.Selected = selected;

                    #region Painting

                    // Selected presenters go above others (1 over 0). Their projections stay below
                    // all presenters, but a selected item's projection (-1) sits above unselected
                    // ones (-2).
                    if (item.Selected)
                    {
                        ControlExtensions.SetElementZIndex(element, 1);
                        if(item.Projection != null)
                            ControlExtensions.SetElementZIndex(item.Projection, -1);
                    }
                    else
                    {
                        ControlExtensions.SetElementZIndex(element, 0);
                        if (item.Projection != null)
                            ControlExtensions.SetElementZIndex(item.Projection, -2);
                    }
                    #endregion
                    ItemVisibility.UpdateItemVisualState(calendar, item);
            }
        }
    }

    /// <summary>
    /// Picks the membership test by the resource's runtime type: a Contact must be in the item's
    /// Contacts, a Location or Task must equal the item's own, and any other resource must be in
    /// Resources.
    /// </summary>
    bool ConnectedRecurrences(Item item1, Resource resource)
    {
        Contact contact = resource as Contact;
        if (contact != null)
            return item1.Contacts.Contains(contact);

        Location location = resource as Location;
        if (location != null)
            return item1.Location == location;

        Task task = resource as Task;
        if (task != null)
            return item1.Task == task;

        return item1.Resources.Contains(resource);
    }

    /// <summary>
    /// Paints the calendar.
    /// </summary>
    /// <param name="calendar">The calendar to be painted.</param>
    /// <param name="viewPresenter">The view hosting this cell.</param>
    /// <param name="syncSource">The context which contains the data required to draw the item presenters.</param>
    /// <param name="allDay">Specifies whether the provided syncSource object is an all-day context.</param>
    /// <param name="changeKind">The kind of the layout change.</param>
    public void ArrangeItemPresenters(Calendar calendar, CalendarViewBase viewPresenter, object syncSource, bool allDay, LayoutChangeKind changeKind)
    {
        List<FrameworkElement> cells = GetContainerCollection(viewPresenter, allDay);
        List<FrameworkElement> cellItems = GetItemCollection(viewPresenter, allDay);
		List<FrameworkElement> cellHiddenItems = GetHiddenItemCollection(viewPresenter, allDay);
        List<FrameworkElement> cellProjections = GetProjectionCollection(viewPresenter, allDay);
        List<FrameworkElement> cellHiddenProjections = GetHiddenProjectionCollection(viewPresenter, allDay);
        Grid holding = GetChildrenGrid(viewPresenter, allDay);

        CalendarView currentView = calendar.CurrentView;
        GroupType groupType = calendar.RealGroupType;
        Resource resource = viewPresenter.GetResource();
        bool? enableGroupTypeBehavior = calendar.GroupTypeBehavior;

        // Returns if no presenters are provided.
        if (cells == null || cells.Count == 0)
            return;

        // A first container without a cell means there is nothing to lay out.
        if ((cells[0] as CellPresenter).Cell == null)
            return;

        // only those items must be displayed
        DateTime minTime = (cells[0] as CellPresenter).Cell.FirstVisibleDate();
        // In month and week views, trailing containers that have no cell or are not Visible are
        // skipped when finding the last visible date. If none is found, maxTime stays
        // DateTime.MinValue, so every occurrence is filtered out later.
        DateTime maxTime = DateTime.MinValue;                 
        // finds the last visible cell
        if (currentView == CalendarView.MonthRange ||
            currentView == CalendarView.SingleMonth ||
            currentView == CalendarView.WeekRange)
        {
            for (int i = cells.Count - 1; i >= 0; --i)
            {
                // skips collapsed padding cells
                if ((cells[i] as CellPresenter).Cell != null &&
                    cells[i].Visibility == Visibility.Visible)
                {
                    maxTime = (cells[i] as CellPresenter).Cell.LastVisibleDate();
                    break;
                }
            }
        }
        else
        {
            maxTime = (cells[cells.Count - 1] as CellPresenter).Cell.LastVisibleDate();
        }

        #region Retrieving Presenters for Removal

        // Lookup of items still in the schedule; Dictionary.Add throws if the schedule holds the
        // same item twice.
        Dictionary<Item, Item> storedItems = new Dictionary<Item,Item>();
        foreach (Item item in calendar.Schedule.Items)
            storedItems.Add(item,item);

        // itemTable is the set of items whose presenters are rebuilt: the source item, the items
        // of a source array, or, for any other source, every scheduled item. A recurring item is
        // replaced by its master so all its occurrences are regenerated; a non-recurring item
        // repeated in an array makes Add throw.
        Dictionary<Item, Item> itemTable = new Dictionary<Item,Item>();
        if (syncSource is Item)
        {
            Item dragItem = syncSource as Item;
            if (dragItem.Recurrence != null)
            {
                Item master = dragItem.Recurrence.Master;               // remove only the master
                if (!itemTable.ContainsKey(master)) itemTable.Add(master, master);
            }
            else
                itemTable.Add(dragItem, dragItem);
        }
        else if (syncSource is Item[])
        {
            foreach (Item dragItem in syncSource as Item[])
                if (dragItem.Recurrence != null)
                {
                    Item master = dragItem.Recurrence.Master;           
                    if (!itemTable.ContainsKey(master)) itemTable.Add(master, master);
                }
                else
                    itemTable.Add(dragItem, dragItem);
        }
        else
            itemTable = storedItems;

        // Walks backwards because presenters are removed from cellItems inside the loop. A
        // presenter is hidden when its item is being rebuilt, has left the schedule, or is not
        // connected to this cell's resource.
        for (int i = cellItems.Count - 1; i >= 0; --i)
        {
            ItemPresenter syncPresenter = cellItems[i] as ItemPresenter; 
            Item item = syncPresenter.Item;
            if (itemTable.ContainsKey(item) ||
                !storedItems.ContainsKey(item) ||
                !ItemVisibility.ConnectedItem(calendar, currentView, enableGroupTypeBehavior, groupType, item, resource))                                
            {
                // hide the item presenters for the visible to the user cell.
                syncPresenter.Visibility = Visibility.Collapsed;
                cellItems.Remove(syncPresenter);
				// Hidden presenters move to the hidden list, where the arrangement step below can
				// reuse them.
				cellHiddenItems.Add(syncPresenter);

                if (syncPresenter.Projection != null)
                {
                    syncPresenter.Projection.Visibility = Visibility.Collapsed;
                    cellProjections.Remove(syncPresenter.Projection);
                    cellHiddenProjections.Add(syncPresenter.Projection);
                }

                // rearrange the master item of the occurrence as well
                if (item.RecurrenceState == RecurrenceState.Occurrence ||
                    item.RecurrenceState == RecurrenceState.Exception)
                {
                    Item master = item.Recurrence.Master;
                    if (master != null && !itemTable.ContainsKey(master))
                    {
                        if (storedItems.ContainsKey(master))
                            itemTable.Add(master, master);
                    }
                }
            }
        }

        #endregion

        // Only month views can show items in padding days, and only when ShowPaddingItems is set.
        bool showPadding = false;
        if (currentView == CalendarView.MonthRange || currentView == CalendarView.SingleMonth)
            showPadding = calendar.MonthSettings.ShowPaddingItems;

        #region Item Arrangement Step 1

        foreach (Item source in itemTable.Keys)
        {
            ItemCollection occurrences = new ItemCollection();  // for resource and time point recurrences
            if (source.Recurrence == null)
            {
                occurrences.Add(source);
            }
            else
            {
                // generate occurrences in the currently visible dates
                DateTime start = (minTime > source.StartTime) ? source.StartTime : minTime;
                DateTime end = (maxTime < source.EndTime) ? source.EndTime : maxTime;

                occurrences = source.Recurrence.GenerateItems(start, end);
            }

            foreach (Item drag in occurrences)
            {
                // Occurrences wholly outside the visible span or not connected to the resource are
                // skipped; one ending exactly at minTime is kept.
                if (drag.EndTime < minTime || drag.StartTime > maxTime ||
                    !ItemVisibility.ConnectedItem(calendar, currentView, enableGroupTypeBehavior, groupType, drag, resource))
                    continue;

                bool isDayItem = CanShowItem(calendar, drag);
                // In the timetable the all-day holder and the main holder each take only their own
                // kind of item.
                if (currentView == CalendarView.Timetable &&
                    isDayItem == allDay)
                    continue;

                ItemPresenter syncPresenter = null;
                // Creates a synchronized presenter to be drawn over the boundary cells
                Orientation viewOrientation = calendar.ItemOrientation;
                // Timetable all-day items with day items enabled run across the other axis, so
                // their orientation is flipped.
                if (currentView == CalendarView.Timetable &&
                    drag.IsAllDayItem &&
                    calendar.TimetableSettings.EnableDayItems)
                    viewOrientation = viewOrientation == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical;

                for (int i = 0; i < cells.Count; i++)
                {
                    CellPresenter cellContainer = cells[i] as CellPresenter;
                    if (cellContainer.Cell == null)
                        continue;

                    if (cellContainer.Cell is PaddingDay && !showPadding)
                        continue;

                    if (cellContainer.Visibility == Visibility.Collapsed)
                        continue;

                    CalendarViewBase cell = cellContainer.Cell;

                    // Skip elements which are not within the item's range.
                    if (!calendar.IsOverlapping(cell.FirstVisibleDate(), 
                        cell.LastVisibleDate(), 
                        drag.StartTime, 
                        drag.EndTime))
                        continue;

                    // A presenter covers one run of adjacent cells. A new run begins with the
                    // first matching cell, or for simple items when a cell's grid row (horizontal)
                    // or column (vertical) differs from that of the preceding cell in the list.
                    // Example: in a month grid with weeks as rows, a Friday to Monday item gets
                    // one presenter spanning three cells and a second one for Monday. Day items
                    // never split.
                    if (syncPresenter == null ||
                        (i > 0 && ControlExtensions.GetGridRow(cellContainer) != ControlExtensions.GetGridRow(cells[i - 1]) &&
                        viewOrientation == Orientation.Horizontal && !isDayItem) ||
                        (i > 0 && ControlExtensions.GetGridColumn(cellContainer) != ControlExtensions.GetGridColumn(cells[i - 1]) &&
                        viewOrientation == Orientation.Vertical && !isDayItem))
                    {
                        bool addNew = true;
                        // Reuse prefers a hidden presenter that last showed this very item, and
                        // otherwise takes the last hidden presenter of exactly the right type.
                        if (cellHiddenItems.Count > 0)
                        {
                            ItemPresenter p = null;
                            for (int j = 0; j < cellHiddenItems.Count; j++)
                            {
                                if (((cellHiddenItems[j] as ItemPresenter).Item == drag))
                                {
                                    p = cellHiddenItems[j] as ItemPresenter;
                                    break;
                                }
                            }

                            if (p == null)
                            {
                                // Look for a presenter of the same type (included to optimize a bit for large item quantities)
                                for (int j = cellHiddenItems.Count - 1; j >= 0; --j)
                                {
                                    p = cellHiddenItems[j] as ItemPresenter;
                                    if (p != null)
                                    {
                                        if (IsPresenterValid(drag, p.GetType()))
                                            break;
                                        p = null;
                                    }
                                }
                            }

                            if (p != null)
                            {
                                addNew = false;
                                syncPresenter = p;
                                syncPresenter.Visibility = Visibility.Visible;
                                cellHiddenItems.Remove(syncPresenter);
                                if (syncPresenter.Projection != null)
                                {
                                    syncPresenter.Projection.Visibility = Visibility.Visible;
                                    cellHiddenProjections.Remove(syncPresenter.Projection);
                                }
                            }
                        }
                        // Only newly created presenters are added to the grid; reused ones are
                        // already its children.
                        if (syncPresenter == null || addNew)
                        {
                            if (isDayItem)
                                syncPresenter = NewDayPresenter(calendar, drag, viewOrientation);
                            else
                                syncPresenter = NewSimplePresenter(calendar, drag, viewOrientation);
                            
                            holding.Children.Add(syncPresenter);
                            if (syncPresenter.Projection != null)
                                holding.Children.Add(syncPresenter.Projection);
                        }

                        // Every per-item value is reset here, because a reused presenter may carry
                        // another item's state.
                        syncPresenter.Item = drag;
                        syncPresenter.ItemData = calendar.GetViewData(drag);
                        syncPresenter.Selected = calendar.ItemSelection.Contains(drag);
                        
                        syncPresenter.StartCell = cell;
                        syncPresenter.EndCell = cell;

                        syncPresenter.StartElement = cellContainer;
                        syncPresenter.EndElement = cellContainer;

                        // Each presenter joins cellItems here, including reused ones that the loop
                        // above had removed.
                        cellItems.Add(syncPresenter);

                        ToolTipService.SetToolTip(syncPresenter, calendar.GetItemTooltip(drag));

                        if (syncPresenter.Projection != null)
                            cellProjections.Add(syncPresenter.Projection);

                        // Complex items get a fixed thickness of ItemSettings.Size across the time
                        // axis and stretch along it.
                        if (syncPresenter.ItemType == ItemType.Complex)
                        {
                            if (viewOrientation == Orientation.Horizontal)
                            {
                                syncPresenter.VerticalAlignment = VerticalAlignment.Top;
                                syncPresenter.Height = calendar.ItemSettings.Size;
                                syncPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                                syncPresenter.Width = double.NaN;
                            }

                            if (viewOrientation == Orientation.Vertical)
                            {
                                syncPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                syncPresenter.Width = calendar.ItemSettings.Size;
                                syncPresenter.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                                syncPresenter.Height = Double.NaN;
                            }
                        }

                        // The presenter starts with a span of one cell along the time axis; the
                        // else branch below grows it. Complex items take the cell's cross-axis
                        // position and span, while simple items take the lane stored as
                        // ActualListLane in their layout state.
                        if (viewOrientation == Orientation.Horizontal)
                        {
                            syncPresenter.Column = ControlExtensions.GetGridColumn(cellContainer);
                            syncPresenter.ColumnSpan = 1;

                            if (syncPresenter.ItemType == ItemType.Complex)
                            {
                                syncPresenter.Row = ControlExtensions.GetGridRow(cellContainer);
                                syncPresenter.RowSpan = ControlExtensions.GetGridRowSpan(cellContainer);
                            }
                            else
                            {
                                syncPresenter.Row = syncPresenter.ItemData.ActualListLane;
                                syncPresenter.RowSpan = 1;
                            }
                        }
                        else if (viewOrientation == Orientation.Vertical)
                        {
                            syncPresenter.Row = ControlExtensions.GetGridRow(cellContainer);
                            syncPresenter.RowSpan = 1;

                            if (syncPresenter.ItemType == ItemType.Complex)
                            {
                                syncPresenter.Column = ControlExtensions.GetGridColumn(cellContainer);
                                syncPresenter.ColumnSpan = ControlExtensions.GetGridColumnSpan(cellContainer);
                            }
                            else
                            {
                                syncPresenter.Column = syncPresenter.ItemData.ActualListLane;
                                syncPresenter.ColumnSpan = 1;
                            }
                        }

                        if (syncPresenter.Projection != null)
                        {
                            // The projection is z-ordered with the same -1 and -2 values
                            // RefreshItemSelection uses.
                            ControlExtensions.SetElementZIndex(syncPresenter.Projection, syncPresenter.Selected ? -1 : -2);

                            // The projection is a band of ColumnBandSize thickness along the
                            // leading edge of the timetable cell.
                            if (calendar.TimetableSettings.Orientation == Orientation.Horizontal)
                            {
                                syncPresenter.Projection.Height = calendar.TimetableSettings.ColumnBandSize;
                                syncPresenter.Projection.Width = double.NaN;
                                syncPresenter.Projection.VerticalAlignment = VerticalAlignment.Top;
                                syncPresenter.Projection.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                            }

                            if (calendar.TimetableSettings.Orientation == Orientation.Vertical)
                            {
                                syncPresenter.Projection.Width = calendar.TimetableSettings.ColumnBandSize;
                                syncPresenter.Projection.Height = Double.NaN;
                                syncPresenter.Projection.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                syncPresenter.Projection.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                            }
                        }
                    }
                    else
                    {
                        // A later cell in the same run extends the current presenter by one cell
                        // and moves its end to that cell.
                        if (viewOrientation == Orientation.Horizontal)
                            syncPresenter.ColumnSpan += 1;
                        else if (viewOrientation == Orientation.Vertical)
                            syncPresenter.RowSpan += 1;
                        syncPresenter.EndCell = cell;
                        syncPresenter.EndElement = cellContainer;
                    }
                }
            }
        }

        #endregion

        // Resource view and the non-all-day timetable use free lanes that can span several rows or
        // columns; all other holders are stacked by margins in PositionItemPresenters.
        bool flatten = false;
        if (currentView == CalendarView.ResourceView)
            flatten = true;
        else if (currentView == CalendarView.Timetable && !allDay)
            flatten = true;

        if (cellItems != null)
            {
            if (flatten)
                ArrangeResourceLanes(calendar, cellItems, holding, syncSource, changeKind);
            else
            PositionItemPresenters(calendar, cellItems, holding, syncSource, 0, holding.RowDefinitions.Count, changeKind);
            }
    }

    /// <summary>
    /// Positions the specified items.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="painted"></param>
    /// <param name="holding"></param>
    /// <param name="source"></param>
    /// <param name="rowStart"></param>
    /// <param name="rowEnd"></param>
    /// <param name="changeKind"></param>
    public void PositionItemPresenters(Calendar calendar, List<FrameworkElement> painted, Grid holding, object source, int rowStart, int rowEnd, LayoutChangeKind changeKind)
    {
        // peakLane is reset on each call, so it reflects only this layout pass.
        peakLane = 0;
        Thickness padding = ItemVisibility.GetPadding(calendar, true);
        CellSettings cellSettings = ItemVisibility.GetCellSettings(calendar);

        Orientation viewOrientation = calendar.ViewOrientation;
        Orientation itemOrientation = calendar.ItemOrientation;
        double itemSize = calendar.ItemSettings.Size;
        HashSet<CellPresenter> hiddenHosts = new HashSet<CellPresenter>();
        // Each lane shifts an item by its size plus its padding. Example: size 18 and bottom
        // padding 2 give 20 per lane, so lane 3 starts 60 from the cell edge.
        double itemTextOffset = itemOrientation == Orientation.Horizontal ?
            itemSize + calendar.ItemSettings.Padding.Bottom : itemSize + calendar.ItemSettings.Padding.Right;

        // In the timetable the local item orientation is flipped; this flipped value is used for
        // the fit checks and the borders below.
        if (calendar.CurrentView == CalendarView.Timetable)
            itemOrientation = itemOrientation == Orientation.Vertical ?
               Orientation.Horizontal : Orientation.Vertical;

        // With a vertical view orientation the row loop runs once and takes every presenter,
        // whatever its row.
        if (viewOrientation == Orientation.Vertical)
        {
            rowStart = 0;
            rowEnd = 0;
        }

        ItemOrderComparer comparer = new ItemOrderComparer(calendar);
        for (int r = rowStart; r < rowEnd + 1; r++)
        {
            // Each grid row is laid out on its own with its own lane sets, so lanes only conflict
            // within a row.
            List<FrameworkElement> rowPainted = new List<FrameworkElement>();
            for (int i = 0; i < painted.Count; i++)
            {
                ItemPresenter p = painted[i] as ItemPresenter;
                if (viewOrientation == Orientation.Vertical || p.Row == r)
                {
                    ControlExtensions.SetGridColumn(p, p.Column);
                    ControlExtensions.SetGridColumnSpan(p, p.ColumnSpan);
                    ControlExtensions.SetGridRow(p, p.Row);
                    ControlExtensions.SetGridRowSpan(p, p.RowSpan);
                    rowPainted.Add(p);
                }
            }

            // Sorts the contained cells.
            rowPainted.Sort(comparer);
            List<DateRangeSet> tempSegments = new List<DateRangeSet>();
            tempSegments.Add(new DateRangeSet());

            for (int j = 0; j < rowPainted.Count; j++)
            {
				ItemPresenter presenter = rowPainted[j] as ItemPresenter;

				DateTime start = GetStart(presenter, calendar);
				DateTime end = GetEnd(presenter, calendar);

				Thickness margin = new Thickness();
				ItemLayoutState data = presenter.ItemData;

				// Normally the search starts at lane 0. During a free drag it starts at the item's
				// stored ListLane, with -1 treated as 0.
				int currentLane = 0;
				if (calendar.IsFreeDrag)
				{
					currentLane = data.ListLane;
					if (currentLane == -1)
						currentLane = 0;
				}
				int oldLane = -1;

				// Find item positioning, occupy calendar space
				if (presenter.Item.IsAffectedByLayout)
				{
					bool newLane = false;
					// Takes the first lane from currentLane onward whose time is free. If none is
					// free, lanes are appended until one at or past currentLane exists. Example:
					// stored lane 3 and only lane 0 present, so lanes 1 to 3 are added and the
					// item gets lane 3.
					for (int k = currentLane; k < tempSegments.Count; k++)
					{
						if (!tempSegments[k].Overlaps(start, end))
						{
							newLane = true;
							oldLane = k;
							break;
						}
					}

					if (!newLane)
					{
						while (oldLane < currentLane)
						{
							tempSegments.Add(new DateRangeSet());
							oldLane = tempSegments.Count - 1;
						}
					}
				}
				else
				{
					// Items not affected by layout keep currentLane and do not look for a free
					// lane.
					oldLane = currentLane;
				}


				tempSegments[oldLane].Add(start, end);
				data.ActualListLane = oldLane;
				// The stored ListLane is updated only when no item is being modified, so an edit
				// in progress keeps its earlier lane.
				if (!calendar.IsModifyingItem)
				{
					if (data.ListLane != oldLane)
						data.ListLane = oldLane;
				}
				if (oldLane > peakLane)
					peakLane = oldLane;

				// Set segment alignment values
				margin.Left += itemTextOffset * oldLane;


				// With virtual item space in the list view, lanes scrolled past are shifted out by
				// whole lane steps.
				if (calendar.CurrentView == CalendarView.List && calendar.ListViewSettings.EnableVirtualItemSpace)
				{
					ScrollBar scrollBar = calendar.ListViewSettings.Orientation == Orientation.Vertical ?
					calendar.GetHScrollBar : calendar.GetVScrollBar;

					margin.Left -= itemTextOffset * (int)scrollBar.Value;
				}


				// Outside the timetable, with snapping on, an item starting or ending inside an
				// untagged cell is inset by its leading and trailing time offsets. The int casts
				// drop fractions, for example 25.7 becomes 25.
				if (calendar.IsSnapping && calendar.CurrentView != CalendarView.Timetable)
				{
					if (presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate() && ControlExtensions.GetRowTag(
						holding.RowDefinitions[ControlExtensions.GetGridRow(presenter.StartElement)]) == null)
						margin.Top = (int)(margin.Top + GetWidth(calendar, presenter, holding, padding));
					if (presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate() && ControlExtensions.GetRowTag(
						holding.RowDefinitions[ControlExtensions.GetGridRow(presenter.EndElement)]) == null)
						margin.Bottom = (int)(margin.Bottom + GetHeight(calendar, presenter, holding, padding));
				}
				// Apply the needed element padding
				margin = ItemVisibility.ApplyPadding(GetPadding(margin, calendar, presenter), padding);


				// Timetable lanes from 0 to MaxAllDayItems - 1 are shown; with a maximum of 3,
				// lane 3 and higher are collapsed.
				if (calendar.CurrentView == CalendarView.Timetable)
					presenter.Visibility = oldLane < calendar.TimetableSettings.MaxAllDayItems ?
						Visibility.Visible : Visibility.Collapsed;
				else
				{
					// When the cell has a header, the item is shown only if it fits in the start
					// cell's rows or columns. Example: row 100, span 1, bottom margin 4, so the
					// limit is 96; top margin 80 plus size 18 gives 98, so the item is collapsed.
					if (cellSettings != null && 
						cellSettings.HeaderSize != 0)
					{
						if (itemOrientation == Orientation.Horizontal)
						{
							int span = ControlExtensions.GetGridRowSpan(presenter.StartElement);
							double maxSize = holding.RowDefinitions[ControlExtensions.GetGridRow(presenter)].ActualHeight * span - margin.Bottom;
							if ((margin.Top + itemSize) < maxSize && margin.Top >= padding.Top)
								presenter.Visibility = Visibility.Visible;
							else
								presenter.Visibility = Visibility.Collapsed;
						}
						else if (itemOrientation == Orientation.Vertical)
						{
							int span = ControlExtensions.GetGridColumnSpan(presenter.StartElement);
							double maxSize = holding.ColumnDefinitions[ControlExtensions.GetGridColumn(presenter)].ActualWidth * span - margin.Right;
							if ((margin.Left + itemSize) < maxSize && margin.Left >= padding.Left)
								presenter.Visibility = Visibility.Visible;
							else
								presenter.Visibility = Visibility.Collapsed;
						}
					}
					else
						presenter.Visibility = Visibility.Visible;
				}

				bool startRounded = false;
				// In week ranges with grouped weekends, an item that does not fit the end cell's
				// height loses its last column if it spans more than one and stays visible. A
				// one-column item is collapsed instead.
				if (IsWeekGrouping(calendar) && 
					(presenter.Visibility == Visibility.Visible))
				{
					int span = ControlExtensions.GetGridRowSpan(presenter.EndElement);
					if ((margin.Top + itemSize) >= (holding.RowDefinitions[ControlExtensions.GetGridRow(presenter.EndElement)].ActualHeight * span - margin.Bottom))
					{
						if (ControlExtensions.GetGridColumnSpan(presenter) > 1)
						{
							presenter.Visibility = Visibility.Visible;
							startRounded = true;

							ControlExtensions.SetGridColumnSpan(presenter, ControlExtensions.GetGridColumnSpan(presenter) - 1);
						}
						else
						{
							presenter.Visibility = Visibility.Collapsed;
						}
					}
				}

				// A collapsed item flags every cell from its start container to its end container,
				// in the order the grid's children appear.
				if (presenter.Visibility == Visibility.Collapsed)
				{
					CellPresenter startContainer = presenter.StartElement as CellPresenter;
					CellPresenter endContainer = presenter.EndElement as CellPresenter;
					if (startContainer != null && endContainer != null)
					{
						bool hiddenItemsStarted = false;
						foreach (UIElement e in holding.Children)
						{
							if (e is CellPresenter)
							{
								CellPresenter container = e as CellPresenter;
								
								if (container == startContainer)
									hiddenItemsStarted = true;

								if (hiddenItemsStarted)
								{
									container.HasHiddenItems = true;
									// hiddenHosts holds the cells flagged during this call, so a
									// later visible item in the same call cannot clear a flag an
									// earlier hidden item set.
									hiddenHosts.Add(container);
								}

								if (container == endContainer)
									break;
							}
						}
					}
				}
				else
				{
					CellPresenter startContainer = presenter.StartElement as CellPresenter;
					CellPresenter endContainer = presenter.EndElement as CellPresenter;
					if (startContainer != null && endContainer != null)
					{
						bool hiddenItemsStarted = false;
						foreach (UIElement e in holding.Children)
						{
							if (e is CellPresenter)
							{
								CellPresenter container = e as CellPresenter;

								if (container == startContainer)
									hiddenItemsStarted = true;


								// A visible item clears the flag only on cells no hidden item has
								// flagged yet in this call.
								if (hiddenItemsStarted && !hiddenHosts.Contains(container))
									container.HasHiddenItems = false;

								if (container == endContainer)
									break;
							}
						}
					}
				}
				// The margin is assigned only when it differs, skipping redundant writes to the
				// dependency property.
				if ((presenter as FrameworkElement).Margin != margin)
					(presenter as FrameworkElement).Margin = margin;

				// Borders are set after visibility, margin and the startRounded decision, because
				// they depend on all three.
				SetBorderProperties(calendar, presenter, viewOrientation, itemOrientation, holding, startRounded);

				presenter.UpdateTimes();

				ItemVisibility.UpdateItemVisualState(calendar, presenter);
            }
        }
    }

    /// <summary>
    /// Finds the item for the same occurrence (same master and OccurrenceIndex) among the
    /// presenters. For an AllDayHost it searches the hidden lists of every sibling host, so the
    /// parent must be a TimetablePresenter. master must have a Recurrence; when nothing matches,
    /// the argument is returned unchanged.
    /// </summary>
    Item GetMasterItem(Item master, List<FrameworkElement> painted, CalendarViewBase target)
    {
        if (target is AllDayHost)
        {
            foreach (ICalendarLayout layout in (target.Parent as TimetablePresenter).Children)
            {
                foreach (FrameworkElement element in ((AllDayHost)layout).Presenter.HiddenItemCollection)
                {
                    Item itm = (element as ItemPresenter).Item;
                    if (itm.Recurrence != null &&
                        itm.Recurrence.Master == master.Recurrence.Master &&
                        itm.OccurrenceIndex == master.OccurrenceIndex)
                        return itm;
                }
            }
        }
        else
        {
            foreach (FrameworkElement element in painted)
            {
                Item itm = (element as ItemPresenter).Item;
                if (itm.Recurrence != null &&
                    itm.Recurrence.Master == master.Recurrence.Master &&
                    itm.OccurrenceIndex == master.OccurrenceIndex)
                    return itm;
            }
        }
        return master;
    }

    /// <summary>
    /// Positions the specified resource-based items.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="holding"></param>
    /// <param name="painted"></param>
    /// <param name="source"></param>
    void FlattenItems(Calendar calendar, Grid holding, List<FrameworkElement> painted, object source)
    {
		// A non-null source keeps the lane count from dropping below what it was when that source
		// first arrived; a null source clears this floor.
		if (source != null)
		{
			if (minMaxLane == -1)
				minMaxLane = maxLane;
		}
		else if (source == null)
			minMaxLane = -1;
        maxLane = 0;

        CalendarView currentView = calendar.CurrentView;
        bool? enableGroupTypeBehavior = calendar.GroupTypeBehavior;
        GroupType groupType = calendar.RealGroupType;
        Resource resource = ((holding.Tag as CalendarViewBase).GetResource());
        List<FrameworkElement> visible = null;
        long visibleTimeSpan = 0;
        DateTime minVisibleTime = DateTime.MinValue;
        DateTime maxVisibleTime = DateTime.MinValue;
        // With a source, only items inside a window three visible spans wide, centred on the
        // visible range, are placed. Example: visible 1 to 8 March gives 22 February to 15 March.
        // This needs holding.Tag to be a ResourceRow.
        if (source != null)
        {
            visible = (holding.Tag as ResourceRow).Presenter.ChildrenElements;
            visibleTimeSpan = (visible[visible.Count - 1].Tag as CalendarViewBase).LastVisibleDate().Ticks -
                (visible[0].Tag as CalendarViewBase).FirstVisibleDate().Ticks;
            minVisibleTime = new DateTime((visible[0].Tag as CalendarViewBase).FirstVisibleDate().Ticks - visibleTimeSpan);
            maxVisibleTime = new DateTime(minVisibleTime.Ticks + visibleTimeSpan * 3);
        }

        List<Item> wantedItems = new List<Item>();
        for (int i = 0; i < calendar.Schedule.Items.Count; i++)
        {
            Item finalSource = calendar.Schedule.Items[i];
            if (finalSource.Recurrence == null)
            {
                if (source != null)
                {
                    if (finalSource.EndTime.Ticks < minVisibleTime.Ticks)
                        continue;
                    if (finalSource.StartTime.Ticks > maxVisibleTime.Ticks)
                        continue;
                }

                if (ItemVisibility.ConnectedItem(
                    calendar, currentView, enableGroupTypeBehavior, groupType, finalSource, resource))
                    wantedItems.Add(finalSource);
            }
            // generate all occurrences for all resource recurrences. 
            else
            {
                // Occurrences are generated and filtered by the window, and the connected ones are
                // added to wantedItems.
                ItemCollection occurrences = finalSource.Recurrence.GenerateItems(calendar.RealStartDate, calendar.RealEndDate);
                foreach (Item syncOccurrence in occurrences)
                {
                    if (source != null)
                    {
                        if (syncOccurrence.EndTime.Ticks < minVisibleTime.Ticks)
                            continue;
                        if (syncOccurrence.StartTime.Ticks > maxVisibleTime.Ticks)
                            continue;
                    }

                    if (ItemVisibility.ConnectedItem(
                        calendar, currentView, enableGroupTypeBehavior, groupType, syncOccurrence, resource))
                        wantedItems.Add(syncOccurrence);
                }
            }
        }

        #region Creates the Initial Set of placed segments

        // Sorting sets lane priority: earlier items claim lower lanes.
        wantedItems.Sort(new ItemComparer(calendar));

        orderedSegments = new List<DateRangeSet>();
        orderedSegments.Add(new DateRangeSet());
        for (int i = 0; i < wantedItems.Count; i++)
        {
            Item drag = wantedItems[i];
            DateTime start = drag.StartTime;
            DateTime end = drag.EndTime;
            ItemLayoutState data = calendar.GetViewData(drag);

			// In the General style, items that cannot be edited in this holder are pinned to lane
			// 0 and not recorded in any lane, so they never block other items.
			if (calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General && !calendar.CanEditItem(drag, holding, calendar))
			{
				data.ActualListLane = 0;
				data.ListLane = 0;
				continue;
			}

			int startLane = 0;
			int firstLane = -1;
			if (drag.IsAffectedByLayout)
			{
				bool newLane = false;
				// Same first-free-lane rule as PositionItemPresenters; since the search starts at
				// lane 0, at most one lane is appended for each item.
				for (int j = startLane; j < orderedSegments.Count; j++)
				{
					if (!orderedSegments[j].Overlaps(start, end))
					{
						newLane = true;
						firstLane = j;
						break;
					}
				}
				if (!newLane)
				{
					while (firstLane < startLane)
					{
						orderedSegments.Add(new DateRangeSet());
						firstLane = orderedSegments.Count - 1;
					}
				}
			}
			else
			{
				firstLane = startLane;
			}

			orderedSegments[firstLane].Add(start, end);
			data.ActualListLane = firstLane;

			if (firstLane > maxLane)
				maxLane = firstLane;
        }
        #endregion
		// Applies the floor stored at the start; without a source the lane count is whatever this
		// pass found.
		if (source != null && maxLane < minMaxLane)
            maxLane = minMaxLane;
    }

    /// <summary>
    /// Positions the specified resource-insensitive items.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="holding"></param>
    /// <param name="painted"></param>
    void FlattenOutItems(Calendar calendar, Grid holding, List<FrameworkElement> painted)
    {
        maxLane = 0;

        #region Creates the Initial Set of placed segments

        orderedSegments = new List<DateRangeSet>();

        // Sorts the caller's list in place, so ArrangeResourceLanes later walks the presenters in
        // this lane order.
        painted.Sort(new ItemOrderComparer(calendar));
        orderedSegments.Add(new DateRangeSet());

        for (int i = 0; i < painted.Count; i++)
        {
            ItemPresenter p = (ItemPresenter)painted[i];
            // Times come from GetStart and GetEnd, so without snapping, items in the same cell
            // collide even if their times do not.
            DateTime start = GetStart(p, calendar);
            DateTime end = GetEnd(p, calendar);

            ItemLayoutState data = p.ItemData;

            // Non-editable items are pinned to lane 0 without occupying it in the General resource
            // style and in every view other than resource view.
            if ((calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General || calendar.CurrentView != CalendarView.ResourceView) &&
                !calendar.CanEditItem(p, holding))
            {
                data.ActualListLane = 0;
                data.ListLane = 0;
                continue;
            }

            int startLane = 0;
            int firstLane = -1;
            if (p.Item.IsAffectedByLayout)
			{
				bool newLane = false;
				for (int j = startLane; j < orderedSegments.Count; j++)
				{
					if (!orderedSegments[j].Overlaps(start, end))
					{
						newLane = true;
						firstLane = j;
						break;
					}
				}
				if (!newLane)
				{
					while (firstLane < startLane)
					{
						orderedSegments.Add(new DateRangeSet());
						firstLane = orderedSegments.Count - 1;
					}
				}
			}
			else
			{
				firstLane = startLane;
			}
			orderedSegments[firstLane].Add(start, end);
			data.ActualListLane = firstLane;

            if (firstLane > maxLane)
                maxLane = firstLane;
        }

        #endregion

        // In the Lanes style with a positive LaneCount, the lane count is fixed to LaneCount
        // whatever the items need; items placed beyond it are hidden in ArrangeResourceLanes.
        if (calendar.CurrentView == CalendarView.ResourceView &&
            calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Lanes &&
            calendar.ResourceViewSettings.LaneCount > 0)
            maxLane = calendar.ResourceViewSettings.LaneCount - 1;
    }

    /// <summary>
    /// Calculates the lanes of the specified items and occupies the available grid with the calculated layout.
    /// </summary>
    /// <param name="calendar"></param>
    /// <param name="painted"></param>
    /// <param name="holding"></param>
    /// <param name="source"></param>
    /// <param name="changeKind"></param>
    public void ArrangeResourceLanes(Calendar calendar, List<FrameworkElement> painted, Grid holding, object source, LayoutChangeKind changeKind)
    {
        // itemTable lists the source items whose margins are recomputed below; with a null source
        // every presenter is recomputed.
        Dictionary<Item, Item> itemTable = new Dictionary<Item, Item>();
        if (source is Item)
        {
            itemTable.Add(source as Item, source as Item);
        }
        else if (source is Item[])
        {
            foreach (Item item in source as Item[])
                itemTable.Add(item, item);
        }

        // Calculate optimal lanes for segments in the view
        FlattenOutItems(calendar, holding, painted);

        // Update grid layout
        if (GetItemOrientation(calendar) == Orientation.Vertical)
        {
            // Grid definitions are rebuilt only when the lane count changed or a reset was
            // requested.
            if (holding.ColumnDefinitions.Count != maxLane + 1 || changeKind == LayoutChangeKind.Reset)
            {
                holding.ColumnDefinitions.Clear();
                for (int i = 0; i < maxLane + 1; ++i)
                    holding.ColumnDefinitions.Add(new ColumnDefinition());
            }
        }
        else
        {
            ResourceRow band = (holding.Tag as ResourceRow);
            ResourceViewSettings settings = calendar.ResourceViewSettings;

            // A collapsed band in the Lanes style keeps a single row.
            int actualLanes = maxLane + 1;
            if (calendar.CurrentView == CalendarView.ResourceView &&
                settings.ViewStyle == ResourceViewStyle.Lanes && !band.Expanded)
                actualLanes = 1;

            if (holding.RowDefinitions.Count != actualLanes || changeKind == LayoutChangeKind.Reset)
            {
                holding.RowDefinitions.Clear();
                for (int i = 0; i < actualLanes; ++i)
                    holding.RowDefinitions.Add(new RowDefinition());
            }

            if (calendar.CurrentView == CalendarView.ResourceView)
            {
                if (settings.ViewStyle == ResourceViewStyle.Lanes)
                {
                    // In the Lanes style the height is fixed: lanes times LaneSize when expanded
                    // (3 lanes of 30 give 90), otherwise one lane with a grouped row header or 0
                    // without one. Other styles size automatically.
                    if (band.Expanded)
                        holding.Height = (maxLane + 1) * settings.LaneSize;
                    else
                    {
                        if (settings.GroupRowHeader)
                            holding.Height = settings.LaneSize;
                        else
                            holding.Height = 0;
                    }
                }
                else
                    holding.Height = Double.NaN;
            }
        }


        // Clear Horizontal Constraints
		if (calendar.CurrentView == CalendarView.Timetable || 
			calendar.CurrentView == CalendarView.ResourceView && 
			calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General)
            ClearGridConstraints(holding, calendar);

        // Stretch presenters on the calendar grid
        for (int i = 0; i < painted.Count; ++i)
        {
            ItemPresenter presenter = painted[i] as ItemPresenter;

            // Editable items go in their lane and span the free lanes after it. Example: lane 0
            // with lanes 1 and 2 free and lane 3 taken gives a span of 3. Non-editable items start
            // at lane 0 with Int32.MaxValue, which the grid limits to the lanes that exist.
            bool present = calendar.CanEditItem(presenter, holding);
            int row = present ? presenter.ItemData.ActualListLane : 0;
            int rowSpan = present ?
                GetFreeLanesCount(presenter.ItemData, presenter.Item.StartTime, presenter.Item.EndTime) : Int32.MaxValue;

            if (GetItemOrientation(calendar) == Orientation.Vertical)
            {
                presenter.Column = row;
                presenter.ColumnSpan = rowSpan;
            }
            else
            {
                presenter.Row = row;
                if (calendar.CurrentView == CalendarView.ResourceView &&
                    calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Lanes)
                {
                    // With a fixed LaneCount, items beyond the last lane are hidden and their cell
                    // is flagged; holding.Children is indexed by the presenter's column, so the
                    // cell presenters must come first, in column order.
                    if (calendar.ResourceViewSettings.LaneCount > 0)
                    {
                        presenter.Visibility = presenter.Row > maxLane ?
                            Visibility.Collapsed : Visibility.Visible;
                        if (presenter.Row > maxLane)
                        {
                            CellPresenter cell = (holding.Children[presenter.Column] as CellPresenter);
                            cell.HasHiddenItems = true;
                        }
                    }
                    // In the Lanes style each item takes exactly one lane.
                    presenter.RowSpan = 1;
                }
                else
                    presenter.RowSpan = rowSpan;
            }

            ControlExtensions.SetGridColumn(presenter, presenter.Column);
            ControlExtensions.SetGridColumnSpan(presenter, presenter.ColumnSpan);
            ControlExtensions.SetGridRow(presenter, presenter.Row);
            ControlExtensions.SetGridRowSpan(presenter, presenter.RowSpan);

            // Cleanup related projections
            if (presenter.Projection != null)
            {
                // The projection lines up with its presenter along the time axis and spans the
                // whole cross axis.
                if (calendar.ViewOrientation == Orientation.Horizontal)
                {
                    ControlExtensions.SetGridColumn(presenter.Projection, presenter.Column);
                    ControlExtensions.SetGridColumnSpan(presenter.Projection, presenter.ColumnSpan);
                    ControlExtensions.SetGridRow(presenter.Projection, 0);
                    ControlExtensions.SetGridRowSpan(presenter.Projection, Int32.MaxValue);
                }
                if (calendar.ViewOrientation == Orientation.Vertical)
                {
                    ControlExtensions.SetGridRow(presenter.Projection, presenter.Row);
                    ControlExtensions.SetGridRowSpan(presenter.Projection, presenter.RowSpan);
                    ControlExtensions.SetGridColumn(presenter.Projection, 0);
                    ControlExtensions.SetGridColumnSpan(presenter.Projection, Int32.MaxValue);
                }
            }

			// item must be part of occurrence/exception connected set, if a master item is marked for arrangement
            if (itemTable.ContainsKey(presenter.Item) ||
                source == null ||
                presenter.Item.RecurrenceState == RecurrenceState.Occurrence ||
                presenter.Item.RecurrenceState == RecurrenceState.Exception)
            {
                double size = calendar.ItemSettings.ResizeBandSize;
                // The presenter reaches ResizeBandSize beyond the item's time edges, and the move
                // band adds it back. Example: size 5, leading 25 and trailing 40 give presenter
                // margins 20 and 35, move band 25 and 40.
                Thickness margin = new Thickness(0, -size, calendar.ItemSettings.Padding.Right, -size);
                
                // Shift the item's view to the specified event.
                if (calendar.CurrentView == CalendarView.Timetable)
                {
                    margin.Left += calendar.TimetableSettings.ItemOffset;
                }
                margin.Top += GetWidth(calendar, presenter, holding, new Thickness(0));
                margin.Bottom += GetHeight(calendar, presenter, holding, new Thickness(0));
                Thickness moveAreaMargin = new Thickness(0, margin.Top + size, 0, margin.Bottom + size);
                Thickness projectionMargin = new Thickness(1, margin.Top + size, 0, margin.Bottom + size);
                bool useSmartPadding = IsPadded(calendar);
                bool useSnap = calendar.IsSnapping;
                // With padding or without snapping, the margins pass through GetReverseOffset. In
                // timetable and resource view GetWidth and GetHeight are never negative, so both
                // become exactly -ResizeBandSize and the presenter fills whole cells.
                if (useSmartPadding || !useSnap)
                {
                    margin.Top = GetReverseOffset(margin.Top, size, GetCellSize(calendar));
                    margin.Bottom = GetReverseOffset(margin.Bottom, size, GetCellSize(calendar));
                    projectionMargin = new Thickness(1, 0, 0, 0);
                }
                // With snapping and no padding, the presenter margin already places the item's
                // time, so the move band needs no inset.
                if (!useSmartPadding && useSnap)
                {
                    moveAreaMargin = new Thickness(0);
                }

                // All three margins are rotated to the item's axes the same way.
                margin = GetPadding(margin, calendar, presenter);
                moveAreaMargin = GetPadding(moveAreaMargin, calendar, presenter);
                projectionMargin = GetPadding(projectionMargin, calendar, presenter);

                if ((presenter as FrameworkElement).Margin != margin)
                    (presenter as FrameworkElement).Margin = margin;

                // Move bands and projections are adjusted only in the timetable; projections
                // follow ShowItemSpans, and zero-length items get no move band.
                if (calendar.CurrentView == CalendarView.Timetable)
                {
                    if (presenter.MoveBandMargin != moveAreaMargin)
                        presenter.MoveBandMargin = moveAreaMargin;

                    if (presenter.Projection != null)
                    {
                        if (presenter.Projection.Margin != projectionMargin)
                            presenter.Projection.Margin = projectionMargin;
                        if (calendar.TimetableSettings.ShowItemSpans && 
							presenter.Projection.Visibility != Visibility.Visible)
                            presenter.Projection.Visibility = Visibility.Visible;
                        else if (!calendar.TimetableSettings.ShowItemSpans &&
                            presenter.Projection.Visibility != Visibility.Collapsed)
                                presenter.Projection.Visibility = Visibility.Collapsed;
                    }

                    if (presenter.Item.StartTime == presenter.Item.EndTime)
                        presenter.MoveBandVisibility = Visibility.Collapsed;
                    else
                        presenter.MoveBandVisibility = Visibility.Visible;
                }

                ItemVisibility.UpdateItemVisualState(calendar, presenter);
            }
        }
    }

	/// <summary>
	/// Removes the specified item presenters from the calendar.
	/// </summary>
	/// <param name="syncLogicalTree"></param>
	/// <param name="holding"></param>
	/// <param name="calendar"></param>
	public void RemoveItemPresenters(List<FrameworkElement> syncLogicalTree, Grid holding, Calendar calendar)
    {
        if (syncLogicalTree != null)
        {
            for (int i = 0; i < syncLogicalTree.Count; i++)
            {
                ItemPresenter s = (syncLogicalTree[i] as ItemPresenter);
                if (s.Projection != null)
                    holding.Children.Remove(s.Projection);

                syncLogicalTree[i].Effect = null;
                holding.Children.Remove(syncLogicalTree[i]);
                calendar.ItemSelection.Remove(s.Item);
            }
        }
    }
    #endregion
}
