/*
 * Picks the top-level cell for a calendar view. Month range, single month, week range, list,
 * timetable and resource view each get their own cell class, created with a null parent.
 * Date-based cells receive the date, timetable and resource cells do not, and an unrecognized view
 * yields null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Scheduling.Silverlight
{	
	internal sealed class CellFactory
	{	
		private CellFactory()
		{
		}
	
		public static ICell CreateCell(CalendarView view, Calendar calendar, DateTime date)
		{
			switch (view)
			{
				case CalendarView.MonthRange : 
					return new YearCell(calendar, null, date);
					
				case CalendarView.SingleMonth : 
					return new MonthCell(calendar, null, date);

				case CalendarView.WeekRange : 
					return new CalendarCell(calendar, null, date, null);

				case CalendarView.List:
					return new ListCell(calendar, null, date);
					
				case CalendarView.Timetable:
					return new ScheduleCell(calendar, null);
					
				case CalendarView.ResourceView:
					return new ResourceViewCell(calendar, null);
					
				default:
					return null;
			}
		}
	}
}
