/*
 * Maps a CalendarView value to a new top-level view element with no parent, built on the given
 * calendar and bounds.
 */
using System;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed class ElementFactory {
    /// <summary>
    /// The private constructor leaves the static Create method as the only entry point.
    /// </summary>
    private ElementFactory() {
    }

    /// <summary>
    /// Only the month-range, single-month, week-range and list views receive the date. Values
    /// outside the six cases return null, so callers must check the result.
    /// </summary>
    public static ViewElement Create(CalendarView view, Calendar calendar, Rectangle bounds, DateTime date) {
        switch (view) {
            case CalendarView.MonthRange:
                return new MonthRangeView(calendar, null, bounds, date);
            case CalendarView.SingleMonth:
                return new MonthView(calendar, (ViewElement)null, bounds, date);
            case CalendarView.WeekRange:
                return new WeekRangeView(calendar, null, bounds, date);
            case CalendarView.List:
                return new ListViewSection(calendar, null, bounds, date);
            case CalendarView.Timetable:
                return new TimetableView(calendar, null, bounds);
            case CalendarView.ResourceView:
                return new ResourceView2(calendar, null, bounds);
            default:
                return null;
        }
    }
}
