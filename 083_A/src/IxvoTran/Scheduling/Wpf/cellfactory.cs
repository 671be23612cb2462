/*
 * Maps a CalendarView value to a new root cell for that view, passing the calendar and, for four
 * of the six views, the date; every cell is created with a null parent.
 */
using System;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf
{
	internal sealed class CellFactory
	{
		private CellFactory() {}

		public static ICell CreateCell(CalendarView view, Calendar calendar, DateTime date)
		{ 
			switch(view)
			{
				case CalendarView.MonthRange:
					return new YearCell(calendar, null, date);
				
				case CalendarView.SingleMonth:
					return new MonthCell(calendar, null, date);

				case CalendarView.WeekRange:
					return new CalendarCell(calendar, null, date, null);

				case CalendarView.List:
					return new ListCell(calendar, null, date);

				case CalendarView.Timetable:
					return new ScheduleCell(calendar, null);

				case CalendarView.ResourceView:
					return new ResourceViewCell(calendar, null);
			}

			// Any view value not handled above yields null rather than a cell.
			return null;
		}
	}
}
