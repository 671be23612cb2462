/*
 * Provides the Calendar control's internal helpers for layout and pointer work. These cover column
 * counts derived from the active grouping, orientation and snapping rules for each view, rounding
 * of dates to snap units, and hit testing that sorts the visual elements under a point into item,
 * cell, header and other slots. HitTest feeds GetCellStart, which turns a pointer position inside
 * a cell's grid column or row into a proportional date, and GetRoundedDate then aligns such dates
 * to the step of the current view. The two hit-test callbacks share the cl list, which HitTest
 * replaces before each walk of the visual tree. ApplyViewAction sends a layout change either to a
 * full refresh or to bq, then restores the scroll positions it read beforehand.
 */
using System;
using System.Collections.Generic;

using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Point = System.Windows.Point;
using RangeBase = System.Windows.Controls.Primitives.RangeBase;
using UserControl = System.Windows.Controls.UserControl;
using Window = System.Windows.Window;
using Cursor = System.Windows.Input.Cursor;
using System.Windows.Input;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Represents the main visual control in the IxvoTran.Scheduling.Wpf namespace.
	/// </summary>
	public partial class Calendar : UserControl
	{
		#region Properties

        /// <summary>
        /// Returns the group count for the resolved grouping. Under a GroupBy mode it is the size
        /// of the matching collection, and it is 1 for any other mode, so multiplying by it leaves
        /// a value unchanged. An empty grouped collection yields 0.
        /// </summary>
        internal int GetGroupCount()
        {
            int k = 1;
            switch (RealGroupType)
            {
                case GroupType.GroupByContacts:
                    k = ItemContacts.Count;
                    break;
                case GroupType.GroupByResources:
                    k = ItemResources.Count;
                    break;
                case GroupType.GroupByLocations:
                    k = ItemLocations.Count;
                    break;
                case GroupType.GroupByTasks:
                    k = ItemTasks.Count;
                    break;
            }
            return k;
        }

        /// <summary>
        /// Gives the number of columns for one date. This is the group count alone, without the
        /// date factor that GetTotalColumnCount applies.
        /// </summary>
        internal int GetColumnCount()
        {
            return GetGroupCount();
        }

        /// <summary>
        /// Total columns are the timetable dates times the groups. For example, 3 dates grouped by
        /// 4 contacts give 12 columns. A non-grouping mode leaves the date count as it is, and an
        /// empty grouped collection makes the total 0.
        /// </summary>
        internal int GetTotalColumnCount()
        {
            int k = TimetableSettings.Dates.Count;
            switch (RealGroupType)
            {
                case GroupType.GroupByContacts:
                    k *= ItemContacts.Count;
                    break;
                case GroupType.GroupByResources:
                    k *= ItemResources.Count;
                    break;
                case GroupType.GroupByLocations:
                    k *= ItemLocations.Count;
                    break;
                case GroupType.GroupByTasks:
                    k *= ItemTasks.Count;
                    break;
            }
            return k;
        }

        /// <summary>
        /// The month count comes from the calendar system chosen by GetCalendar, so it is not fixed
        /// at 12; the Hebrew calendar, for instance, reports 13 in a leap year.
        /// </summary>
        internal int CountMonthsInYear(int year)
        {
            return GetCalendar().GetMonthsInYear(year);
        }

        /// <summary>
        /// Gets the associated layout state for the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The layout state.</returns>
        internal ItemLayoutState GetViewData(Item item)
        {
            // The layout state is created on first request and stored on the item, so later calls
            // return that same object.
            if (item.ViewData == null)
            {
                by[item] = null;
                item.ViewData = new ItemLayoutState();
            }

            // If ViewData already holds an object that is not an ItemLayoutState, the result is
            // null and no new state is created.
            return item.ViewData as ItemLayoutState;
        }

        /// <summary>
        /// These are properties despite the Get prefix. LoadItem reads their Value as the first
        /// visible lane.
        /// </summary>
        internal ScrollBar GetVScrollBar
        {
            get
            {
                return verticalScrollBar;
            }
        }

        internal ScrollBar GetHScrollBar
        {
            get
            {
                return horizontalScrollBar;
            }
        }

        /// <summary>
        /// The visible start and end are queried from bq on every read; nothing is cached here.
        /// </summary>
        internal DateTime RealStartDate
        {
            get
            {
                return bq.FirstVisibleDate();
            }
        }

        internal DateTime RealEndDate
        {
            get
            {
                return bq.LastVisibleDate();
            }
        }

        internal bool IsModifyingItem
        {
            get
            {
                // This is derived from the runtime type of ct on each read, so it changes as soon
                // as ct is replaced.
                return ct is ItemDragInteraction;
            }
        }

        internal bool IsFreeDrag
        {
            get
            {
                // Free dragging applies only in the List view; every other view ignores
                // ListViewSettings.FreeDrag.
                return CurrentView == CalendarView.List && this.ListViewSettings.FreeDrag;
            }
        }

        internal bool IsSnapping
        {
            get
            {
                // Each view reads the snapping flag from its own settings object, and views other
                // than List, Timetable and ResourceView never snap. GetCellStart uses this result
                // to choose between a proportional date and the cell's first date.
                if (CurrentView == CalendarView.List)
                {
                    if (this.ListViewSettings.EnableSnapping)
                        return true;
                }
                if (CurrentView == CalendarView.Timetable)
                {
                    if (this.TimetableSettings.EnableSnapping)
                        return true;
                }
                if (CurrentView == CalendarView.ResourceView)
                {
                    if (this.ResourceViewSettings.EnableSnapping)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns false when a resize or move in progress is one of the actions that expand the
        /// active item and the presenter is selected, or when the Timetable disables collisions.
        /// Otherwise it returns true. The branches are tested in order and the first match decides.
        /// </summary>
        internal bool CanEditItem(ItemPresenter presenter, Grid alignedTo)
        {
            bool change = true;
            // Every view other than Timetable reads the ResourceView flags here, including List.
            ItemAction action = CurrentView == CalendarView.Timetable ? TimetableSettings.ExpandActiveItemOn : ResourceViewSettings.ExpandActiveItemOn;
            // Each action is tested as a bit flag, so an ExpandActiveItemOn value that combines
            // several actions matches each of them.
            if (isResizingStart && (action & ItemAction.ResizeStart) == ItemAction.ResizeStart && presenter.Selected)
                change = false;
            else if (isResizingEnd && (action & ItemAction.ResizeEnd) == ItemAction.ResizeEnd && presenter.Selected)
                change = false;
            else if (isMoving && (action & ItemAction.Move) == ItemAction.Move && presenter.Selected)
                change = false;                        
            else if (this.CurrentView == CalendarView.Timetable && !this.TimetableSettings.EnableCollisions)
                change = false; 

            return change;
        }

        /// <summary>
        /// Applies the same rules as the presenter overload, but looks up selection in
        /// cal.ItemSelection instead of reading the presenter's Selected flag. Use it when only the
        /// Item is at hand.
        /// </summary>
        internal bool CanEditItem(Item item, Grid alignedTo, Calendar cal)
        {
            bool change = true;
            ItemAction action = CurrentView == CalendarView.Timetable ? TimetableSettings.ExpandActiveItemOn : ResourceViewSettings.ExpandActiveItemOn;
            if (isResizingStart && (action & ItemAction.ResizeStart) == ItemAction.ResizeStart && cal.ItemSelection.Contains(item))
                change = false;
            else if (isResizingEnd && (action & ItemAction.ResizeEnd) == ItemAction.ResizeEnd && cal.ItemSelection.Contains(item))
                change = false;
            else if (isMoving && (action & ItemAction.Move) == ItemAction.Move && cal.ItemSelection.Contains(item))
                change = false;         
            else if (this.CurrentView == CalendarView.Timetable && !TimetableSettings.EnableCollisions)
                change = false;

            return change;
        }

        /// <summary>
        /// Only the List and Timetable views have a configurable layout direction; the month, week,
        /// resource and any other view are horizontal.
        /// </summary>
        internal Orientation ViewOrientation
        {
            get
            {
                if (CurrentView == CalendarView.MonthRange || 
                    CurrentView == CalendarView.SingleMonth)
                    return System.Windows.Controls.Orientation.Horizontal;
                if (CurrentView == CalendarView.WeekRange)
                    return System.Windows.Controls.Orientation.Horizontal;
                if (CurrentView == CalendarView.List)
                    return ListViewSettings.Orientation;
                else if (CurrentView == CalendarView.Timetable)
                {
                    // Any Timetable orientation other than Vertical maps to Horizontal.
                    if (TimetableSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
                        return System.Windows.Controls.Orientation.Vertical;
                    else
                        return System.Windows.Controls.Orientation.Horizontal;
                }

                if (CurrentView == CalendarView.ResourceView)
                    return System.Windows.Controls.Orientation.Horizontal;
                return System.Windows.Controls.Orientation.Horizontal;
            }
        }

        /// <summary>
        /// Works like ViewOrientation, except that the List view reads ItemOrientation instead of
        /// Orientation. HitTest uses the result to decide which pair of edges forms an item's
        /// resize bands.
        /// </summary>
        internal Orientation ItemOrientation
        {
            get
            {
                if (CurrentView == CalendarView.MonthRange || 
                    CurrentView == CalendarView.SingleMonth)
                    return System.Windows.Controls.Orientation.Horizontal;
                if (CurrentView == CalendarView.WeekRange)
                    return System.Windows.Controls.Orientation.Horizontal;
                if (CurrentView == CalendarView.List)
                    return ListViewSettings.ItemOrientation;
                else if (CurrentView == CalendarView.Timetable)
                {
                    if (TimetableSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
                        return System.Windows.Controls.Orientation.Vertical;
                    else
                        return System.Windows.Controls.Orientation.Horizontal;
                }
                if (CurrentView == CalendarView.ResourceView)
                    return System.Windows.Controls.Orientation.Horizontal;
                return System.Windows.Controls.Orientation.Horizontal;
            }
        }

        /// <summary>
        /// Classifies GroupType in three states: true for the GroupBy modes, false for the FilterBy
        /// modes and null for any other value. It reads GroupType, not RealGroupType.
        /// </summary>
        internal bool? GroupTypeBehavior
        {
            get
            {
                if (GroupType == GroupType.GroupByContacts
                         || GroupType == GroupType.GroupByLocations
                         || GroupType == GroupType.GroupByTasks
                         || GroupType == GroupType.GroupByResources)
                    return true;
                if (GroupType == GroupType.FilterByContacts
                          || GroupType == GroupType.FilterByLocations
                          || GroupType == GroupType.FilterByTasks
                          || GroupType == GroupType.FilterByResources)
                    return false;
                return null;
            }
        }

        /// <summary>
        /// Rounds a value to the nearest multiple of step, and a zero step returns the value
        /// unchanged. For example, 37 with step 15 gives Math.Round(2.47) = 2, so 30. Math.Round
        /// rounds halves to even, so 22.5 gives 1.5 → 2 → 30, while 7.5 gives 0.5 → 0 → 0.
        /// </summary>
        internal static double SnapToGrid(double value, double step)
        {
            if (step == 0)
                return value;
            return (float)Math.Round(value / step) * step;
        }

        /// <summary>
        /// Intervals overlap when each starts before the other ends, so an item that only touches
        /// the bar's edge does not overlap. A zero-length bar is widened by one tick so that an
        /// item covering that instant still counts. For example, bar 10:00–10:00 overlaps item
        /// 9:00–11:00, and also item 10:00–11:00, because 10:00 is before 10:00 plus one tick.
        /// </summary>
        internal bool IsOverlapping(DateTime itemStart, DateTime itemEnd, DateTime barStart, DateTime barEnd)
        {
            long ticks = barEnd.Ticks;
            if (barStart == barEnd)
                ticks++;
            return
              barStart.Ticks < itemEnd.Ticks &&
              itemStart.Ticks < ticks;
        }

        internal int VisibleColumnCount
        {
            get
            {
                return bq.VisibleColumnCount;
            }
        }

        internal int VisibleRowCount
        {
            get
            {
                return bq.VisibleRowCount;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The calendar of bt's DateTimeFormat is the fallback when bs or its Calendar is null, so
        /// month arithmetic always has a calendar to use.
        /// </summary>
        private System.Globalization.Calendar GetCalendar()
        {
            if (bs != null)
            {
                if (bs.Calendar != null)
                    return bs.Calendar;
            }
            return bt.DateTimeFormat.Calendar;
        }

        /// <summary>
        /// Turns a position inside a cell element into a date. With snapping on, the position's
        /// share of the cell's grid column width (horizontal) or row height (vertical) is applied
        /// linearly to the cell's visible time span. Without snapping, the cell's first visible
        /// date is returned. For example, x = 30 in a 120-wide column spanning 08:00–09:00 gives
        /// ratio 0.25 and 08:15. The element's Tag is expected to hold a CalendarViewBase, and its
        /// parent is expected to be a Grid.
        /// </summary>
        private System.DateTime GetCellStart(FrameworkElement elem, Point pos)
        {
            System.DateTime cellStart = System.DateTime.MinValue;

            CalendarViewBase info = elem.Tag as CalendarViewBase;

            Grid grid = elem.Parent as Grid;
            if (IsSnapping)
            {
                // The axis is chosen by bq's orientation, not by ViewOrientation.
                if (bq.Orientation == Orientation.Horizontal)
                {
                    double x = pos.X;
                    // A zero coordinate is moved to 1 and a zero width becomes 1, so a column not
                    // yet measured never causes a division by zero.
                    if (x == 0) x = 1;
                    // The element's column index is clamped to the last column definition so an
                    // index past the end cannot go out of range.
                    int col = Math.Min(ControlExtensions.GetGridColumn(elem), grid.ColumnDefinitions.Count - 1);
                    double width = grid.ColumnDefinitions[col].ActualWidth;
                    if (width == 0) width = 1;
                    double ratio = x / width;
                    System.TimeSpan delta = info.LastVisibleDate() - info.FirstVisibleDate();
                    // The ticks are scaled as a double and truncated to long, so any fraction of a
                    // tick is dropped toward the cell start.
                    System.TimeSpan span = new System.TimeSpan((long)(delta.Ticks * ratio));

                    cellStart = info.FirstVisibleDate() + span;
                }
                else
                {
                    double y = pos.Y;
                    if (y == 0) y = 1;
                    // The row index is clamped and a zero height is replaced by 1, for the same
                    // reasons as on the horizontal axis.
                    int row = Math.Min(ControlExtensions.GetGridRow(elem), grid.RowDefinitions.Count - 1);
                    double height = grid.RowDefinitions[row].ActualHeight;
                    if (height == 0) height = 1;
                    double ratio = y / height;
                    System.TimeSpan delta = info.LastVisibleDate() - info.FirstVisibleDate();
                    System.TimeSpan span = new System.TimeSpan((long)(delta.Ticks * ratio));

                    cellStart = info.FirstVisibleDate() + span;
                }
            }
            else
            {
                cellStart = info.FirstVisibleDate();
            }

            return cellStart;
        }

        /// <summary>
        /// Overload for callers without a timeline tag; it forwards an empty key.
        /// </summary>
        internal System.DateTime GetRoundedDate(System.DateTime cell, DragMode mode, CalendarViewBase info, bool snap)
        {
            return GetRoundedDate(cell, mode, info, snap, "");
        }

        /// <summary>
        /// Aligns a date to the step of the current view. List, Timetable and ResourceView each
        /// choose an anchor start and a unit with a count. The date is then floored to a multiple
        /// of unit × count measured from the anchor, and End mode adds one more step so an end
        /// lands on the far boundary of its slot. For example, in the Timetable with a 15-minute
        /// snap, 10:37 floors from midnight to 10:30, and End mode gives 10:45.
        /// </summary>
        internal System.DateTime GetRoundedDate(System.DateTime cell, DragMode mode, CalendarViewBase info, bool snap, string s)
        {
            System.DateTime date = cell;

            System.DateTime start = System.DateTime.MinValue;

            TimeUnit unit = TimeUnit.Day;
            int count = 0;

            if (CurrentView == CalendarView.List || CurrentView == CalendarView.Timetable || CurrentView == CalendarView.ResourceView)
            {
                if (CurrentView == CalendarView.List)
                {
                    // The List view measures slots from the control's Date, not from the midnight
                    // of each cell.
                    start = this.Date;
                    if (snap)
                    {
                        if (this.ListViewSettings.EnableSnapping)
                        {
                            unit = this.ListViewSettings.SnapUnit;
                            count = CalendarSettings.GetValue(this.ListViewSettings.SnapUnitCount, 1, 1000);
                        }
                        else
                        {
                            // When snap is false or snapping is off, the step is one cell unit.
                            unit = this.ListViewSettings.CellUnits;
                            count = 1;
                        }
                    }
                    else
                    {
                        unit = this.ListViewSettings.CellUnits;
                        count = 1;
                    }

                }
                else if (CurrentView == CalendarView.Timetable)
                {
                    // The Timetable anchors each date at its own midnight.
                    start = cell.Date;
                    // Cells whose own unit is a day round to whole days, whatever the snap
                    // settings say.
                    if (info != null && info.TimeUnit == TimeUnit.Day)
                    {
                        unit = TimeUnit.Day;
                        count = 1;
                    }
                    else if (this.TimetableSettings.EnableSnapping)
                    {
                        unit = this.TimetableSettings.SnapUnit;
                        count = CalendarSettings.GetValue(this.TimetableSettings.SnapUnitCount, 1, 1000);
                    }
                    else
                    {
                        unit = TimeUnit.Second;
                        // The cell length is converted to whole seconds, and any fraction is
                        // truncated; for example, a 90.5-second cell gives a count of 90.
                        count = (int)this.TimetableSettings.CellTime.TotalSeconds;
                    }
                }
                else if (CurrentView == CalendarView.ResourceView)
                {
                    start = this.Date;
                    // A key equal to one of three localized timeline tags selects the unit and
                    // count of that timeline. Otherwise the snap settings decide, and the bottom
                    // timeline is the last fallback.
                    if (s == LocalizedStrings.GetString(12270))
                    {
                        unit = this.ResourceViewSettings.TopTimelineSettings.Unit;
                        count = this.ResourceViewSettings.TopTimelineSettings.UnitCount;
                    }
                    else if (s == LocalizedStrings.GetString(12274))
                    {
                        unit = this.ResourceViewSettings.MiddleTimelineSettings.Unit;
                        count = this.ResourceViewSettings.MiddleTimelineSettings.UnitCount;
                    }
                    else if (s == LocalizedStrings.GetString(12281))
                    {
                        unit = this.ResourceViewSettings.BottomTimelineSettings.Unit;
                        count = this.ResourceViewSettings.BottomTimelineSettings.UnitCount;
                    }
                    else if (this.ResourceViewSettings.EnableSnapping)
                    {
                        unit = this.ResourceViewSettings.SnapUnit;
                        // The ResourceView snap count is raised to at least 1, so zero or a
                        // negative setting never reaches the span arithmetic.
                        count = Math.Max(1, this.ResourceViewSettings.SnapUnitCount);
                    }
                    else
                    {
                        unit = this.ResourceViewSettings.BottomTimelineSettings.Unit;
                        count = this.ResourceViewSettings.BottomTimelineSettings.UnitCount;
                    }
                }

                // The expression cell − (cell − start) mod span floors to a boundary when the cell
                // is at or after start. Before start, the C# remainder takes the sign of the
                // dividend, so the date moves up to the next boundary instead: with start 10:00
                // and a 15-minute span, 9:50 gives 10:00.
                switch (unit)
                {
                    case TimeUnit.Second:
                        {
                            System.TimeSpan span = new System.TimeSpan(System.TimeSpan.TicksPerSecond * count);
                            date = new System.DateTime(cell.Ticks - (cell.Ticks - start.Ticks) % span.Ticks);
                            if (mode == DragMode.End)
                                date += span;
                        }
                        break;

                    case TimeUnit.Minute:
                        {
                            System.TimeSpan span = new System.TimeSpan(System.TimeSpan.TicksPerMinute * count);
                            date = new System.DateTime(cell.Ticks - (cell.Ticks - start.Ticks) % span.Ticks);
                            if (mode == DragMode.End)
                                date += span;
                        }
                        break;

                    case TimeUnit.Hour:
                        {
                            System.TimeSpan span = new System.TimeSpan(System.TimeSpan.TicksPerHour * count);
                            date = new System.DateTime(cell.Ticks - (cell.Ticks - start.Ticks) % span.Ticks);
                            if (mode == DragMode.End)
                                date += span;
                        }
                        break;

                    case TimeUnit.Day:
                        {
                            System.TimeSpan span = new System.TimeSpan(System.TimeSpan.TicksPerDay * count);
                            date = new System.DateTime(cell.Ticks - (cell.Ticks - start.Ticks) % span.Ticks);
                            if (mode == DragMode.End)
                                date += span;
                        }
                        break;

                    case TimeUnit.Week:
                        {
                            // The anchor is first stepped back to the culture's first day of the
                            // week, and the floored date is stepped back again. Each loop takes at
                            // most six steps, so the result always falls on that weekday. For
                            // example, with a Monday start, a Wednesday anchor moves back two
                            // days.
                            System.TimeSpan span = new System.TimeSpan(TimeSpanFactory.OneWeek.Ticks * count);
                            var day = GetFormatInfo().FirstDayOfWeek;
                            while (start.DayOfWeek != day)
                                start -= TimeSpanFactory.OneDay;

                            System.DateTime weekStart = new System.DateTime(cell.Ticks - (cell.Ticks - start.Ticks) % span.Ticks);
                            while (weekStart.DayOfWeek != day)
                                weekStart -= TimeSpanFactory.OneDay;

                            date = weekStart;

                            if (mode == DragMode.End)
                                date += span;
                        }
                        break;

                    case TimeUnit.Month:
                        {
                            // The date is first floored to a day boundary measured from start,
                            // then its day of month is stepped back to the 1st. For example, 17
                            // Mar 14:00 with a midnight anchor becomes 17 Mar, then 1 Mar; End
                            // mode with count 2 gives 1 May. The count only widens the End result,
                            // so starts snap to single months.
                            System.DateTime monthStart = new System.DateTime(cell.Ticks - (cell.Ticks - start.Ticks) % TimeSpan.TicksPerDay);
                            monthStart -= TimeSpanFactory.FromDays(monthStart.Day - 1);
                            date = monthStart;

                            if (mode == DragMode.End)
                                date = date.AddMonths(count);
                        }
                        break;

                    case TimeUnit.Year:
                        {
                            // The start goes to 1 January of the cell's year, ignoring the anchor,
                            // and End mode adds count years.
                            date = new System.DateTime(cell.Year, 1, 1);

                            if (mode == DragMode.End)
                                date = date.AddYears(count);
                        }
                        break;
                }

            }
            else
            {
                // The other views work in whole days. The date part is kept, and End mode adds one
                // day with the tick sum capped at DateTime.MaxValue, so the last representable day
                // does not overflow.
                date = cell.Date;
                if (mode == DragMode.End)
                {
                    long ticks = Math.Min(date.Ticks + TimeSpanFactory.OneDay.Ticks, System.DateTime.MaxValue.Ticks);
                    date = new DateTime(ticks);
                }
            }

            return date;
        }

        /// <summary>
        /// Builds a four-slot array in the fixed order contact, resource, location, task. At most
        /// one slot is filled: the one matching the current group type, and only when the resource
        /// has the matching subtype. Under GroupByResources, any non-null resource fills the
        /// resource slot whatever its subtype. In non-grouping modes all four slots are null.
        /// </summary>
        private Resource[] GetResources(Resource resource)
        {
            Resource rsrc = null;
            Contact cnt = null;
            Location lct = null;
            Task tsk = null;
            if (RealGroupType == GroupType.GroupByContacts)
            {
                if (resource is Contact)
                    cnt = resource as Contact;
            }
            else if (RealGroupType == GroupType.GroupByLocations)
            {
                if (resource is Location)
                    lct = resource as Location;
            }
            else if (RealGroupType == GroupType.GroupByTasks)
            {
                if (resource is Task)
                    tsk = resource as Task;
            }
            else if (RealGroupType == GroupType.GroupByResources && resource != null)
            {
                rsrc = resource;
            }

            return new Resource[] { cnt, rsrc, lct, tsk };
        }

        /// <summary>
        /// An element takes part in hit testing only if it is Visible and is either an
        /// ItemPresenter or tagged with a CellInfo or a string. These are the kinds HitTest sorts
        /// into its slots.
        /// </summary>
        private bool IsAppropriate(FrameworkElement elem)
        {
            if (elem != null)
            {
                if (elem.Tag is CellInfo || elem is ItemPresenter || elem.Tag is string)
                    return elem.Visibility == Visibility.Visible;
            }
            return false;
        }

        /// <summary>
        /// Collapsed elements are pruned together with their subtree. Other elements that are
        /// rejected are skipped themselves, but their children are still visited, so a cell nested
        /// inside an untagged panel is still found. Hidden elements fall into this second case
        /// because IsAppropriate requires Visible.
        /// </summary>
        private HitTestFilterBehavior FilterHitTestInvisibles(DependencyObject potentialHitTestTarget)
        {
            FrameworkElement element = potentialHitTestTarget as FrameworkElement;
            if (element != null)
            {
                if (element.Visibility == Visibility.Collapsed)
                {
                    return HitTestFilterBehavior.ContinueSkipSelfAndChildren; // Skip this visual and its descendants
                }
            }

            if (IsAppropriate(element))
            {
                return HitTestFilterBehavior.Continue;
            }

            return HitTestFilterBehavior.ContinueSkipSelf;
        }

        /// <summary>
        /// Adds every reported hit to cl and never stops the walk, so HitTest sees every accepted
        /// element in the order the visual tree hit test delivers them.
        /// </summary>
        private HitTestResultBehavior EnumerateHitTestInvisibles(HitTestResult result)
        {
            cl.Add(result);

            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// The position is measured relative to RootVisual, the same frame that the point overload
        /// transforms from.
        /// </summary>
        private ItemVisuals HitTest(MouseEventArgs e)
        {
            Point pos = e.GetPosition(RootVisual);

            return HitTest(pos);
        }

        /// <summary>
        /// Fills one slot per category (item, cell, header, other) with the first matching element.
        /// The find flags make later matches of a category ignored. cl is replaced before the walk
        /// because the result callback appends to it.
        /// </summary>
        internal ItemVisuals HitTest(Point pos)
        {
            ItemVisuals result = new ItemVisuals();

            var filterCallback = new HitTestFilterCallback(this.FilterHitTestInvisibles);
            var resultCallback = new HitTestResultCallback(this.EnumerateHitTestInvisibles);

            cl = new List<HitTestResult>();

            VisualTreeHelper.HitTest(this, filterCallback, resultCallback,
                new PointHitTestParameters(pos));

            // Only elements accepted by IsAppropriate reach cl, so each one is a FrameworkElement
            // and the loop's cast holds.
            var elements = cl.Select(x => x.VisualHit as UIElement).ToList();

            if (elements.Count > 0)
            {
                bool findCell = false;
                bool findHeader = false;
                bool findItem = false;
                bool findOther = false;

                foreach (FrameworkElement elem in elements)
                {
                    if (elem is ItemPresenter && !findItem)
                    {
                        int borderSize = ItemSettings.ResizeBandSize;
                        ItemPresenter offLimitsItemControl = elem as ItemPresenter;
                        Point p = (RootVisual.TransformToVisual(offLimitsItemControl).Transform(pos));
                        // An unselected simple item is taken only if the point is more than
                        // ResizeBandSize inside both of its ends along ItemOrientation; complex
                        // and selected items are taken anywhere. For example, with a band of 5 on
                        // a 100-wide horizontal item, X must lie strictly between 5 and 95, and a
                        // press in the band leaves ItemElement empty.
                        if (ItemOrientation == System.Windows.Controls.Orientation.Horizontal &&
                            !offLimitsItemControl.Selected &&
                            p.X > borderSize && p.X < offLimitsItemControl.ActualWidth - borderSize ||
                            ItemOrientation == System.Windows.Controls.Orientation.Vertical &&
                            !offLimitsItemControl.Selected &&
                            p.Y > borderSize && p.Y < offLimitsItemControl.ActualHeight - borderSize
                            ||
                            (
                            offLimitsItemControl.ItemType == ItemType.Complex || offLimitsItemControl.Selected)
                            )
                        {
                            result.ItemElement = elem as ItemPresenter;
                            findItem = true;

                            // cs is reported as the resize element only when the hit item is cd,
                            // cs is visible, and the point lies within cs itself.
                            if (cd == elem && cs != null && cs.IsVisible &&
                                VisualTreeHelper.HitTest(cs, TransformToDescendant(cs).Transform(pos)) != null)
                            {
                                result.ResizeElement = cs;
                            }
                        }
                    }
                    if (elem.Tag is CellInfo && !findCell)
                    {
                        if (CurrentView != CalendarView.Timetable)
                        {
                            result.CellElement = elem;
                            findCell = true;
                        }
                        else
                        {
                            result.CellElement = elem;
                            findCell = true;
                        }
                        // The cell's layout and the date under the pointer, which a press and a
                        // drag snap to.
                        result.Cell = result.CellFromElement(elem);
                        // The pointer is converted into the cell's own coordinates because
                        // GetCellStart measures against the cell's column width or row height.
                        result.SnapDate = GetCellStart(elem, RootVisual.TransformToVisual(elem).Transform(pos));
                    }
                    // Header and other slots are recognised by comparing a string Tag with
                    // localized tags: the header needs one specific tag, and the other slot
                    // accepts either of two.
                    if (elem.Tag is string && !findHeader && elem.Tag as string == LocalizedStrings.GetString(11434))
                    {
                        result.HeaderElement = elem;
                        findHeader = true;
                    }
                    if (elem.Tag is string && !findOther)
                    {
                        string s = elem.Tag as string;
                        if (s == LocalizedStrings.GetString(11398) || s == LocalizedStrings.GetString(11622))
                        {
                            result.Item4 = elem;
                            findOther = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Decides whether a press qualifies for in-place editing. Editing must be allowed, cs must
        /// be null, an element must be hit, no Control or Shift key may be held and no resize may
        /// be in progress. The pointer also must not have moved more than 3 units from cq on either
        /// axis; for example, a move of (2, 3) qualifies and (4, 0) does not.
        /// </summary>
        private bool CoordinatesInCell(Point pos, FrameworkElement elem)
        {
            if (!AllowInplaceEdit)
                return false;

            if (cs != null)
                return false;

            if (elem == null)
                return false;

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                    (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ||
                    isResizingStart || isResizingEnd)
                return false;

            if (Math.Abs(pos.X - cq.X) > 3 || Math.Abs(pos.Y - cq.Y) > 3)
                return false;

            return true;
        }

        /// <summary>
        /// Returns true when no cell settings exist, false when their header size is 0, and true in
        /// any view but List. In List, it returns true when free dragging is on, virtual item space
        /// is off, or the item's lane is not above the first visible lane. For example, lane 3 with
        /// scroll value 5 gives −2 and is excluded.
        /// </summary>
        private bool LoadItem(ItemLayoutState holder)
        {
            CellSettings cellHeaderSettings = ItemVisibility.GetCellSettings(this);
            if (cellHeaderSettings == null) return true;
            if (cellHeaderSettings.HeaderSize == 0) return false;

            if (CurrentView != CalendarView.List)
                return true;
            // Because && binds tighter than ||, each lane test is paired with its own orientation:
            // the vertical bar applies when the layout is horizontal, and the horizontal bar when
            // it is vertical.
            return this.ListViewSettings.FreeDrag || !this.ListViewSettings.EnableVirtualItemSpace ||
                holder.ActualListLane - (int)GetVScrollBar.Value >= 0 && bq.Orientation == Orientation.Horizontal ||
                holder.ActualListLane - (int)GetHScrollBar.Value >= 0 && bq.Orientation == Orientation.Vertical;
        }

        /// <summary>
        /// True when the point lies within 5 units of the item's start or end edge along bq's item
        /// orientation, and only if that end of the item falls inside the visible dates of its
        /// start or end cell. A part of an item cut off by the view therefore offers no resize.
        /// </summary>
        private bool IsResizableStart(Point pos, ItemPresenter offLimitsItemControl)
        {
            bool isResizableItem = false;

            if (bq.ItemOrientation == Orientation.Vertical)
            {
                if (pos.Y <= 5 && offLimitsItemControl.Item.StartTime >= offLimitsItemControl.StartCell.FirstVisibleDate())
                    isResizableItem = true;
                else if (pos.Y >= offLimitsItemControl.ActualHeight - 5 && 
                    (offLimitsItemControl.Item).EndTime <= offLimitsItemControl.EndCell.LastVisibleDate())
                    isResizableItem = true;
            }
            else
            {
                if (pos.X <= 5 && offLimitsItemControl.Item.StartTime >= offLimitsItemControl.StartCell.FirstVisibleDate())
                    isResizableItem = true;
                else if (pos.X >= offLimitsItemControl.ActualWidth - 5 && (offLimitsItemControl.Item).EndTime <= offLimitsItemControl.EndCell.LastVisibleDate())
                    isResizableItem = true;
            }
            

            return isResizableItem;
        }

        /// <summary>
        /// Only the Timetable reports day-spanning holders: a holder covering at least one day
        /// counts when day items are enabled.
        /// </summary>
        private bool IsItemDaySpan(CalendarViewBase holder)
        {
            bool isDaySpan = false;
            if (CurrentView == CalendarView.Timetable)
            {
                if (holder.LastVisibleDate() - holder.FirstVisibleDate() >= TimeSpan.FromDays(1) &&
                    this.TimetableSettings.EnableDayItems)
                    isDaySpan = true;
            }
            return isDaySpan;
        }

        /// <summary>
        /// In the Timetable, a holder covering a day or more is not clickable unless whole-day
        /// selection on header click is enabled; every other holder is clickable.
        /// </summary>
        private bool IsClickableCell(CalendarViewBase holder)
        {
            bool clickable = true;
            if (CurrentView == CalendarView.Timetable)
            {
                if (holder.LastVisibleDate() - holder.FirstVisibleDate() >= TimeSpan.FromDays(1) &&
                    this.TimetableSettings.SelectWholeDayOnHeaderClick == false)
                    clickable = false;
            }
            return clickable;
        }

        /// <summary>
        /// True only when none of Control, Shift and Alt is held.
        /// </summary>
        private bool IsModifiersReleased
        {
            get
            {
                return (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control
                    && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift
                    && ((Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt);
            }
        }

        /// <summary>
        /// This sets a flag rather than counting, so one ResumeDrag undoes any number of
        /// SuppressDrag calls. While the flag is set, ApplyViewAction does nothing.
        /// </summary>
        internal void SuppressDrag()
        {
            isDragSuppressed = true;
        }

        internal void ResumeDrag()
        {
            isDragSuppressed = false;
        }

        /// <summary>
        /// Applies a layout change and returns whether it ran. It returns false with no effect
        /// while bw or bv is false, drag is suppressed, or blockCount is above zero. A Full change
        /// rebuilds through DoCalendarRefresh, and other kinds are passed to bq. Afterwards the
        /// scroll-changed event fires, the scroll state refreshes, and both scroll positions are
        /// set back to the values read before the change.
        /// </summary>
        internal bool ApplyViewAction(LayoutChangeKind sourceBuffer, object sourceElement)
        {
            if (!bw)
                return false;
            if (!bv)
                return false;
            if (isDragSuppressed)
                return false;
            double vBuffer = VScrollPos;
            double hBuffer = HScrollPos;

            if (blockCount > 0)
                return false;

            // The counter l stays raised only around the refresh or notification, not during the
            // scroll handling that follows.
            this.l++;
            if (sourceBuffer == LayoutChangeKind.Full)
            {
                DoCalendarRefresh();
            }
            else if (bq != null)
                bq.NotifyChanged(sourceBuffer, sourceElement);

            this.l--;


            OnScrollChanged(new UpdateTypeEventArgs(sourceBuffer));

            DoScrollRefresh();
            // Restoring after DoScrollRefresh means the offsets read before the change override
            // any offsets the refresh set.
            VScrollPos = vBuffer;
            HScrollPos = hBuffer;

            return true;
        }
        #endregion
    }
}
