/*
 * Builds the root cell for a calendar view by switching on the view value and creating the
 * matching cell over the given calendar, with null passed for its other arguments.
 */
using System;
using IxvoTran.Scheduling.Silverlight;

namespace App.MultiCalendarCells
{
    /// <summary>
    /// Creates the root cell of a calendar view.
    /// </summary>
    internal sealed class CellFactory
    {
        private CellFactory()
        {
        }

        public static IViewElement CreateCell(CalendarView view, Calendar calendar, DateTime date)
        {
            switch (view)
            {
                case CalendarView.MonthRange:
                    return new YearCell(calendar, null, date);
                case CalendarView.SingleMonth:
                    // Cast selects the overload taking an IViewElement second argument.
                    return new MonthCell(calendar, (IViewElement)null, date);
                case CalendarView.WeekRange:
                    return new WeekRangeCell(calendar, null, date, null);
                case CalendarView.List:
                    return new ListCell(calendar, null, date);
                case CalendarView.Timetable:
                    // Date is not passed to timetable or resource cells.
                    return new TimetableCell(calendar, null);
                case CalendarView.ResourceView:
                    return new ResourceViewCell(calendar, null);
                default:
                    // Unmatched views yield null.
                    return null;
            }
        }
    }
}
