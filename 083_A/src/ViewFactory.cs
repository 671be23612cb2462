/*
 * Builds a new top-level layout for the calendar from the chosen CalendarView value; every created
 * view gets a null parent, so it sits at the root of the layout tree.
 */
using System;
using System.Collections.Generic;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;
using CalendarView = IxvoTran.Scheduling.Wpf.CalendarView;
using IxvoTran.Scheduling.Wpf;

/// <summary>
/// Implements view elements factory.
/// </summary>
internal sealed class ViewFactory
{
    /// <summary>
    /// The private constructor blocks instances, so the class is used only through the static
    /// CreateView.
    /// </summary>
    private ViewFactory()
    {
    }

    public static ICalendarLayout CreateView(CalendarView calendarView, Calendar calendar, DateTime baseDate)
    {
        switch (calendarView)
        {
            case CalendarView.MonthRange:
                return new MonthRangeView(calendar, null, baseDate);
            case CalendarView.SingleMonth:
                return new MonthLayout(calendar, (ICalendarLayout)null, baseDate);
            case CalendarView.WeekRange:
                return new ResourceWeekRow(calendar, null, baseDate, null);
            case CalendarView.List:
                return new ListViewCellGroup(calendar, null, baseDate);
            // The Timetable and ResourceView cases take no base date, so baseDate is ignored for
            // them.
            case CalendarView.Timetable:
                return new TimetablePresenter(calendar, null);
            case CalendarView.ResourceView:
                return new ResourceRow2(calendar, null);
            // A CalendarView value not listed above yields null, so callers must check the result.
            default:
                return null;
        }
    }
}
