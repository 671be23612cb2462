using IxvoTran.Licensing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Implements the month layout.
/// </summary>
internal class MonthLayout : CalendarViewBase
{
	/// <summary>
	/// This is null until Arrange runs and is replaced on every Arrange.
	/// </summary>
	private List<ICalendarLayout> children;
	private DateTime startDate;
	private DateTime endDate;
	private DateTime date;
	private int daysInMonth;
	private int year;
	private int month;
	private bool showLeadingDays;
	private bool showTrailingDays;
	private bool fillParent;
	private int lastMonthControlIndex;
	private int lastFiller;
	/// <summary>
	/// This is null until ContentElement or the Presenter setter assigns it. HandleRefresh,
	/// NotifyChanged and GetPanelElements check for null, but the other members that use it
	/// dereference it directly.
	/// </summary>
	internal MonthCellPresenter monthCellPresenter;

	/// <summary>
	/// Initializes a new instance of the MonthLayout class.
	/// </summary>
	/// <param name="calendar">The calendar that owns the layout.</param>
	/// <param name="parent">The parent layout.</param>
	/// <param name="date">A date included in the displayed month.</param>
	public MonthLayout(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime date)
		: this(calendar, parent, date, calendar.MonthSettings.ShowPaddingDays, calendar.MonthSettings.ShowPaddingDays, true)
	{
	}

	/// <summary>
	/// Initializes a new instance of the MonthLayout class.
	/// </summary>
	/// <param name="calendar">The calendar that owns the layout.</param>
	/// <param name="parent">The parent layout.</param>
	/// <param name="date">A date included in the displayed month.</param>
	/// <param name="showLeadingDays">Indicates whether to display days of preceding month.</param>
	/// <param name="showTrailingDays">Indicates whether to display days of following month.</param>
	/// <param name="fillParent">
	/// Indicates whether the control needs to fill its parent.
	/// </param>
	public MonthLayout(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime date,
		bool showLeadingDays, bool showTrailingDays, bool fillParent)
		: base(calendar, parent)
	{
		// Dropping the time of day keeps startDate and endDate on midnight boundaries.
		this.date = date.Date;
		this.showLeadingDays = showLeadingDays;
		this.showTrailingDays = showTrailingDays;
		this.fillParent = fillParent;

		this.year = this.date.Year;
		this.month = this.date.Month;

		this.daysInMonth = DateTime.DaysInMonth(year, month);
		this.startDate = new DateTime(year, month, 1);

		// The sum is capped at DateTime.MaxValue.Ticks so that a December 9999 month does not
		// throw when its end date is built. For a month in an ordinary year, such as March,
		// endDate is midnight on the first of the next month, making the range exclusive at the
		// end.
		long endDateTicks = Math.Min(startDate.Ticks + TimeSpanFactory.FromDays(daysInMonth).Ticks, DateTime.MaxValue.Ticks);
		this.endDate = new DateTime(endDateTicks);
	}

	internal void HandleRefresh(object sender, UpdateTypeEventArgs e)
	{
		if (monthCellPresenter != null)
			monthCellPresenter.Refresh();
	}

	/// <summary>
	/// Gets a value indicating whether the month includes leading days.
	/// </summary>
	internal bool ShowLeadingDays
	{
		get { return showLeadingDays; }
	}

	/// <summary>
	/// Gets a value indicating whether the month includes trailing days.
	/// </summary>
	internal bool ShowTrailingDays
	{
		get { return showTrailingDays; }
	}

	/// <summary>
	/// Sets a new displayed month.
	/// </summary>
	/// <param name="date">The new date.</param>
	/// <param name="showLeadingDays">True if the days at the start should be shown.</param>
	/// <param name="showTrailingDays">True if the days at the end should be shown.</param>
	internal void UpdateMonth(DateTime date, bool showLeadingDays, bool showTrailingDays)
	{
		this.date = date.Date;
		this.showLeadingDays = showLeadingDays;
		this.showTrailingDays = showTrailingDays;


		this.year = this.date.Year;
		this.month = this.date.Month;

		this.daysInMonth = DateTime.DaysInMonth(year, month);

		this.startDate = new DateTime(year, month, 1);

		// This repeats the constructor's end-date calculation. The local holds the end ticks even
		// though it is named startDateTicks.
		long startDateTicks = Math.Min(startDate.Ticks + TimeSpanFactory.FromDays(daysInMonth).Ticks, DateTime.MaxValue.Ticks);
		this.endDate = new DateTime(startDateTicks);
	}

	/// <summary>
	/// Gets the orientation in which the view navigates cells.
	/// </summary>
	/// <value>A <see cref="Orientation"/> value.</value>
	public override Orientation Orientation
	{
		// A month layout always reports horizontal navigation, whatever the calendar's settings
		// are.
		get { return Orientation.Horizontal; }
	}

	/// <summary>
	/// Gets the orientation in which the view navigates the items inside cells.
	/// </summary>
	/// <value>A <see cref="Orientation"/> value.</value>
	public override Orientation ItemOrientation
	{
		get { return Orientation.Horizontal; }
	}

	/// <summary>
	/// Notifies the presenter and its cells of a change.
	/// </summary>
	public override void NotifyChanged(LayoutChangeKind kind, object value)
	{
		if (monthCellPresenter != null)
		{
			monthCellPresenter.ApplyViewAction(kind, value);

			// Each child element is cast to CellPresenter, so any other element type among the
			// children throws here.
			foreach (FrameworkElement dayChild in monthCellPresenter.ChildrenElements)
				((CellPresenter)dayChild).Cell.NotifyChanged(kind, value);
		}
	}

	/// <summary>
	/// Gets the presenters of the specified item.
	/// </summary>
	public override List<FrameworkElement> GetItemElements(Item item)
	{
		List<FrameworkElement> result = new List<FrameworkElement>();
		// This throws if Arrange has laid out cells but ContentElement has not yet created the
		// presenter. Each element is assumed to be an ItemPresenter.
		foreach (FrameworkElement element in monthCellPresenter.ItemCollection)
		{
			if ((element as ItemPresenter).Item == item)
				result.Add(element);
		}

		return result;
	}

	public override List<FrameworkElement> GetHeaderElements()
	{
		List<FrameworkElement> result = new List<FrameworkElement>();
		foreach (FrameworkElement element in monthCellPresenter.ItemCollection)
			result.Add(element);

		foreach (FrameworkElement element in monthCellPresenter.HiddenItemCollection)
			result.Add(element);

		return result;
	}

	public override List<FrameworkElement> GetSelectedElements()
	{
		List<FrameworkElement> result = new List<FrameworkElement>();
		if (monthCellPresenter != null)
		{
			if (monthCellPresenter.ChildrenGrid != null)
				result.Add(monthCellPresenter.ChildrenGrid);
		}

		return result;
	}

	/// <summary>
	/// Removes the presenters of the specified items.
	/// </summary>
	public override void FillList(ICollection items)
	{
		foreach (Item item in items)
		{
			// The loop walks backwards so that removing an entry does not shift the indexes still
			// to be visited. Every presenter of a matching item or of its recurrence is removed,
			// and the active tool is cleared each time one is removed.
			for (int i = monthCellPresenter.ItemCollection.Count - 1; i >= 0; i--)
			{
				if (IsSameOrRecurrenceMaster((monthCellPresenter.ItemCollection[i] as ItemPresenter).Item, item))
				{
					// Removing the element from the grid before removing it from the list keeps
					// the two collections in step. The element is read by index before either
					// removal happens.
					monthCellPresenter.ChildrenGrid.Children.Remove(monthCellPresenter.ItemCollection[i]);
					monthCellPresenter.ItemCollection.Remove(monthCellPresenter.ItemCollection[i]);
					Calendar.Tool = null;
				}
			}
		}
	}

	public override FrameworkElement ContentElement()
	{
		// A new presenter replaces any earlier one each time this is called, and the later lookups
		// on this layout use only the newest.
		monthCellPresenter = new MonthCellPresenter(Calendar, this);

		return monthCellPresenter;
	}

	internal int GetLeadingDayCount()
	{
		int startOfs = 0;
		// The offset is counted only when leading days are hidden. With them shown, the padding
		// cells fill that gap, so 0 is returned.
		if ((!RealShowLeadingDays))
		{
			// Adding 7 before taking the modulus keeps the result in the range 0 to 6. For
			// example, a month starting on a Wednesday (3) with weeks starting on Monday (1) gives
			// (3 - 1 + 7) % 7 = 2 blank slots.
			startOfs = ((int)startDate.DayOfWeek - (int)Calendar.GetFormatInfo().FirstDayOfWeek + 7) % 7;
			if (startOfs < 0)
				startOfs = 0;
		}
		return startOfs;
	}

	/// <summary>
	/// Creates the cells of the displayed month.
	/// </summary>
	public override void Arrange()
	{
		children = new List<ICalendarLayout>();
		// In single-month view the shown month follows Calendar.Date, so the fields are refreshed
		// before the cells are built.
		if (Calendar.CurrentView == CalendarView.SingleMonth)
			UpdateMonth(Calendar.Date, showLeadingDays, showTrailingDays);

		DateTimeFormatInfo dtfInfo = Calendar.GetFormatInfo();

		DateTime calStartDate = this.startDate;
		// This starts a week after the first day and steps back one day at a time until it reaches
		// the first weekday. The number of steps is the count of days from the week start up to
		// the 1st. For example, a Wednesday 1st with a Monday week start gives 2 steps, and a 1st
		// that falls on the week start gives 0 steps.
		DateTime calEndDate = calStartDate + new TimeSpan(7, 0, 0, 0);
		int leadingDaysCount = 0;
		while (calEndDate.DayOfWeek != dtfInfo.FirstDayOfWeek)
		{
			calEndDate -= TimeSpanFactory.OneDay;
			// The start date is clamped at DateTime.MinValue so that months near year 1 do not
			// underflow. RealShowLeadingDays hides padding for the earliest month anyway.
			calStartDate = new DateTime(Math.Max(calStartDate.Ticks - TimeSpanFactory.OneDay.Ticks, DateTime.MinValue.Ticks));
			leadingDaysCount++;
		}

		// Each extra leading week adds 7 padding days before the partial first week.
		for (int i = 0; i < RealLeadingWeekCount; i++)
		{
			leadingDaysCount += 7;
			calEndDate -= TimeSpanFactory.FromDays(7L);
			calStartDate = new DateTime(Math.Max(calStartDate.Ticks - TimeSpanFactory.FromDays(7L).Ticks, DateTime.MinValue.Ticks));
		}


		if (RealShowLeadingDays)
		{
			for (int i = 0; i < leadingDaysCount; i++)
			{
				PaddingDay cell = new PaddingDay(Calendar, this, calStartDate + TimeSpanFactory.FromDays(i));
				children.Add(cell);
			}
		}

		// This marks the index of the first day that belongs to the month, after all the leading
		// padding cells.
		this.lastMonthControlIndex = children.Count;

		for (int i = 0; i < daysInMonth; i++)
		{
			CellInfo cell = new CellInfo(Calendar, this, startDate + TimeSpanFactory.FromDays(i), null, TimeUnit.Day);
			children.Add(cell);
		}

		// This is the index of the last day of the month, which is the last non-trailing child.
		lastFiller = children.Count - 1;

		if (RealShowTrailingDays)
			for (int i = leadingDaysCount + daysInMonth; i < RowCount * ColumnCount; i++)
			{
				// Dates that would pass DateTime.MaxValue are skipped, so the grid can end short
				// for the last month of year 9999.
				if (startDate.Ticks + TimeSpanFactory.FromDays(i - leadingDaysCount).Ticks < DateTime.MaxValue.Ticks)
				{
					PaddingDay cell = new PaddingDay(Calendar, this, startDate + TimeSpanFactory.FromDays(i - leadingDaysCount));
					children.Add(cell);
				}
			}
	}

	/// <summary>Gets the row count.</summary>
	/// <value>The row count.</value>
	public override int RowCount
	{
		get
		{
			// The simple layout is one row of 37 cells, with no padding. 37 covers a 31-day month
			// that starts as late as the seventh weekday slot: 6 + 31 = 37.
			if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
				return 1;

			// Six weeks always hold a month. A 31-day month that starts on the last weekday needs
			// 6 + 31 = 37 slots, and 37 slots fit within 42.
			int rowCount = 6;
			if (RealShowLeadingDays)
				rowCount += CalendarSettings.SafePeriod(Calendar.MonthSettings.LeadingWeekCount, 0, 1000);

			if (RealShowTrailingDays)
				rowCount += CalendarSettings.SafePeriod(Calendar.MonthSettings.TrailingWeekCount, 0, 1000);

			return rowCount;
		}
	}

	/// <summary>
	/// Gets the column count.
	/// </summary>
	/// <value>The column count.</value>
	public override int ColumnCount
	{
		get
		{
			if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
				return 37;
			else
				return 7;
		}
	}

	private bool RealShowLeadingDays
	{
		get
		{
			if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
				return false;

			// Leading padding is turned off for the month that starts at DateTime.MinValue,
			// because no earlier dates exist to show.
			return (startDate != DateTime.MinValue.Date) && (showLeadingDays);
		}
	}

	private bool RealShowTrailingDays
	{
		get
		{
			if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
				return false;


			return (showTrailingDays);
		}
	}

	private int RealLeadingWeekCount
	{
		get
		{
			if (RealShowLeadingDays)
				return CalendarSettings.SafePeriod(Calendar.MonthSettings.LeadingWeekCount, 0, 1000);
			else
				return 0;
		}
	}

	/// <summary>Gets the children in this layout.</summary>
	/// <value>The children.</value>
	public override List<ICalendarLayout> Children
	{
		get { return this.children; }
	}

	/// <summary>
	/// Gets the first date of the displayed month.
	/// </summary>
	/// <returns></returns>
	public override DateTime FirstVisibleDate()
	{
		// The visible range is the month itself, from the 1st up to the exclusive endDate, even
		// when padding days are displayed.
		return startDate;
	}

	/// <summary>
	/// Gets the date that follows the displayed month.
	/// </summary>
	/// <returns></returns>
	public override DateTime LastVisibleDate()
	{
		return endDate;
	}

	public override DateTime TodayDate()
	{
		return startDate;
	}

	public override DateTime SelectedDate()
	{
		return endDate;
	}

	public override void Accept(ILayoutVisitor visitor)
	{
		visitor.VisitColumnLayout(this);
	}

	internal List<FrameworkElement> CellGridChildren
	{
		get { return monthCellPresenter.ChildrenElements; }
	}

	internal MonthCellPresenter Presenter
	{
		get { return monthCellPresenter; }
		set { monthCellPresenter = value; }
	}
}
