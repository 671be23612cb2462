using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

/// <summary>
/// The month range view: NumberOfMonths months from the month of the calendar's date, shown
/// MonthsPerRow to a row, each as a month layout.
/// </summary>
internal class MonthRangeView : CalendarViewBase
{
	public MonthRangeView(Calendar calendar, ICalendarLayout parent, DateTime date)
		: base(calendar, parent)
	{
		start = new DateTime(date.Year, date.Month, 1);
		months = new List<ICalendarLayout>();
	}

	public override void Arrange()
	{
		MonthRangeSettings settings = Calendar.MonthRangeSettings;
		months = new List<ICalendarLayout>();
		int count = CalendarSettings.Clamp(settings.NumberOfMonths, 1, 1000);
		DateTime first = start.AddMonths((int)Calendar.VScrollPos * ColumnCount);
		for (int i = 0; i < count; i++)
			months.Add(new MonthLayout(Calendar, this, first.AddMonths(i)));
	}

	public override FrameworkElement ContentElement()
	{
		presenter = new CellGridPresenter(Calendar, this);
		return presenter;
	}

	public override int ColumnCount
	{
		get { return CalendarSettings.Clamp(Calendar.MonthRangeSettings.MonthsPerRow, 1, 1000); }
	}

	public override int RowCount
	{
		get { return (months.Count + ColumnCount - 1) / ColumnCount; }
	}

	public override int VisibleRowCount
	{
		get { return CalendarSettings.Clamp(Calendar.MonthRangeSettings.VisibleRows, 1, 1000); }
	}

	public override void NotifyChanged(LayoutChangeKind kind, object value)
	{
		if (kind == LayoutChangeKind.UpdateScroll && presenter != null)
			presenter.Refresh();
		else
			base.NotifyChanged(kind, value);
	}

	public override List<ICalendarLayout> Children
	{
		get { return months; }
	}

	public override DateTime FirstVisibleDate()
	{
		return months.Count > 0 ? months[0].FirstVisibleDate() : start;
	}

	public override DateTime LastVisibleDate()
	{
		return months.Count > 0 ? months[months.Count - 1].LastVisibleDate() : start.AddMonths(1);
	}

	public override DateTime TodayDate()
	{
		return FirstVisibleDate();
	}

	public override DateTime SelectedDate()
	{
		return LastVisibleDate();
	}

	public override void Accept(ILayoutVisitor visitor)
	{
		visitor.VisitHeaderLayout(this);
	}

	private readonly DateTime start;
	private List<ICalendarLayout> months;
	private CellGridPresenter presenter;
}
