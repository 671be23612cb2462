/*
 * Builds one week row for each group resource, or a single row with no resource when the calendar
 * returns none, and hands most date queries to those rows. StartDate, FirstVisibleDate,
 * IsVisibleDate and TodayDate come from the first row, while EndDate, LastVisibleDate and
 * SelectedDate come from the last. Arrange rebuilds the rows from the stored first week and
 * visible count. ScrollToCell records the count and passes the first cell on to every row. An
 * empty row list gives fixed MinValue or MaxValue dates, false, or zero counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

internal class ResourceWeekGroup : CalendarViewBase
{
	int visibleWeekCount;
	DateTime firstVisibleWeek;
	List<ICalendarLayout> weeks = new List<ICalendarLayout>();


	public ResourceWeekGroup(Calendar calendar, ICalendarLayout owner, DateTime date)
		: base(calendar, owner)
	{
		firstVisibleWeek = date.Date;
		// -1 means no count has been set yet, so VisibleColumnCount falls back to the calendar's
		// VisibleWeekCount.
		visibleWeekCount = -1;

		Arrange();
	}

	public override bool IsAncestorOf(ICalendarLayout item)
	{
		// Each row is one column, so a child counts as a descendant only if its index lies inside
		// the scrolled window. For example, X=2 with 3 visible columns accepts indices 2 to 4, and
		// a non-child's index of -1 always fails.
		int firstWeek = (int)ScrollPosition.X;
		int lastWeek = (int)(ScrollPosition.X + VisibleColumnCount - 1);

		int itemIndex = weeks.IndexOf(item);
		if (itemIndex >= firstWeek && itemIndex <= lastWeek)
			return true;
		
		return false;
	}

	public override void Accept(ILayoutVisitor visitor)
	{
		visitor.VisitGroupLayout(this);
	}

	public override FrameworkElement ContentElement()
	{
		return base.ContentElement();
	}

	public override void Arrange()
	{
		// A new list replaces the old rows, so each call drops any earlier children.
		weeks = new List<ICalendarLayout>();

		ICollection resources = Calendar.GetGroupResources();
		if (resources == null)
		{
			ResourceWeekRow week = new ResourceWeekRow(Calendar, this, firstVisibleWeek, null);
			weeks.Add(week);
			week.ScrollToCell(-1, visibleWeekCount);
		}
		else
		{
			foreach (Resource resource in resources)
			{
				ResourceWeekRow week = new ResourceWeekRow(Calendar, this, firstVisibleWeek, resource);
				weeks.Add(week);
				week.ScrollToCell(-1, visibleWeekCount);
			}
		}
	}

	public override DateTime FirstVisibleDate()
	{
		if (weeks == null || weeks.Count == 0)
			return DateTime.MinValue;

		return weeks[0].FirstVisibleDate();
	}

	public override DateTime StartDate()
	{
		if (weeks == null || weeks.Count == 0)
			return base.StartDate();

		return weeks[0].StartDate();
	}

	public override DateTime EndDate()
	{
		if (weeks == null || weeks.Count == 0)
			return base.EndDate();

		return weeks[weeks.Count - 1].EndDate();
	}

	public override DateTime LastVisibleDate()
	{
		if (weeks == null || weeks.Count == 0)
			return DateTime.MaxValue;

		return weeks[weeks.Count - 1].LastVisibleDate();
	}

	public override bool IsVisibleDate(DateTime date)
	{
		if (weeks == null || weeks.Count == 0)
			return false;

		return weeks[0].IsVisibleDate(date);
	}

	public override DateTime TodayDate()
	{
		if (weeks == null || weeks.Count == 0)
			return DateTime.MinValue;

		return weeks[0].TodayDate();
	}

	public override DateTime SelectedDate()
	{
		if (weeks == null || weeks.Count == 0)
			return DateTime.MaxValue;

		return weeks[weeks.Count - 1].SelectedDate();
	}

	public override void ScrollToCell(int firstCell, int visibleCount)
	{
		base.ScrollToCell(firstCell, visibleCount);
		visibleWeekCount = visibleCount;

		// Rows receive -1 as their visible count, while the group keeps the real count itself.
		foreach (ICalendarLayout week in weeks)
			week.ScrollToCell(firstCell, -1);
	}


	#region Primitives

	public override List<ICalendarLayout> Children
	{
		get { return weeks; }
	}

	public override int RowCount
	{
		get 
		{
			if (weeks == null || weeks.Count == 0)
				return 0;
			return weeks[0].RowCount; 
		}
	}

	public override int ColumnCount
	{
		get 
		{
			if (weeks == null || weeks.Count == 0)
				return 0;
			
			return weeks.Count;
		}
	}

	public override int VisibleRowCount
	{
		get 
		{
			if (weeks.Count > 0)
				return weeks[0].VisibleRowCount; 

			return 0;
		}
	}

	public override int VisibleColumnCount
	{
		get 
		{
			if (visibleWeekCount != -1)
				return visibleWeekCount;

			return Calendar.VisibleWeekCount;
		}
	}
	#endregion
}
