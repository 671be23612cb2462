/*
 * Turns a CalendarView mode into a new layout object bound to the given Calendar; the modes that
 * use a date also get the starting date.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using System.Globalization;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

namespace A
{
    internal sealed class ViewFactory
    {
        /// <summary>
        /// The private constructor stops instances from being made, so callers only use the static
        /// CreateView.
        /// </summary>
        private ViewFactory() { }

        /// <summary>
        /// Builds the root view for the given mode, with no parent and no resource. An unlisted
        /// mode returns null.
        /// </summary>
        public static ICalendarLayout CreateView(CalendarView type, Calendar parent, DateTime date)
        {
            switch (type)
            {
                case CalendarView.MonthRange:
                    return new MonthRangeView(parent, null, date);
					
                case CalendarView.SingleMonth:					
					// The cast gives the null argument the type ICalendarLayout, which decides the
					// overload the compiler picks.
					return new MonthLayout(parent, (ICalendarLayout)null, date);

                case CalendarView.WeekRange:
                    return new ResourceWeekRow(parent, null, date, null);

                case CalendarView.List:
                    return new ListViewCellGroup(parent, null, date);

                // Timetable and ResourceView layouts are built without the date argument.
                case CalendarView.Timetable:
                    return new TimetableLayout(parent, null);

				case CalendarView.ResourceView:
                    return new ResourceRow2(parent, null);                    
			}
            
            return null;
        }
    }
}
