/*
 * Builds the day cells of one month grid: the month's own days, plus optional padding days from
 * the weeks before and after. The constructor and UB work out the month's first day, its length,
 * and an exclusive end, which is the next month's first day. Arrange re-reads Calendar.Date in
 * single-month view, then fills days with leading PaddingDay cells, one CellInfo per day of the
 * month, and trailing PaddingDay cells up to RowCount × ColumnCount. ContentElement creates the
 * MonthCellPresenter that the element queries and change notifications use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran.Scheduling.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace A
{
    internal class MonthLayout : CalendarViewBase
    {
        private List<ICalendarLayout> days;
		private DateTime monthStart;
		/// <summary>
		/// Exclusive end: the first day of the next month, or DateTime.MaxValue for December of
		/// year 9999.
		/// </summary>
		private DateTime monthEnd;
		private DateTime currentDate;
		private int dayCount;
		private int year;
		private int month;
		private bool showLeadingDays;
		private bool showTrailingDays;
		private bool flag;
		/// <summary>
		/// Index in days of the month's first real day; Arrange sets it after the leading padding.
		/// </summary>
		private int firstDayIndex;
		private int lastDayIndex;

        /// <summary>
        /// Leading and trailing padding both follow the single ShowPaddingDays setting.
        /// </summary>
        public MonthLayout(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime date)
          : this(calendar, parent, date, calendar.MonthSettings.ShowPaddingDays, calendar.MonthSettings.ShowPaddingDays, true)
        {
        }

        public MonthLayout(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime date, bool leading, bool trailing, bool flag)
          : base(calendar, parent)
        {
            currentDate = date.Date;
            showLeadingDays = leading;
            showTrailingDays = trailing;
            this.flag = flag;
            year = currentDate.Year;
            month = currentDate.Month;
            dayCount = System.DateTime.DaysInMonth(year, month);
            monthStart = new DateTime(year, month, 1);
            // Capped at MaxValue ticks, because December 9999 plus 31 days would otherwise be past
            // the largest DateTime.
            long endTicks = monthStart.Ticks + TimeSpanFactory.FromDays(dayCount).Ticks;
            long ticks;
            {
                DateTime maxDate = DateTime.MaxValue;
                ticks = Math.Min(endTicks, maxDate.Ticks);
                monthEnd = new DateTime(ticks);
            }
        }

		internal IxvoTran.Scheduling.Wpf.MonthCellPresenter W;

		/// <summary>
		/// Has the shape of a layout change handler; it does nothing before a presenter exists.
		/// </summary>
		internal void YB(object sender, LayoutChangeEventArgs e)
		{
			if (W != null)
				W.YJ();
		}

		internal bool ShowLeadingDays
		{
			get
			{
				return showLeadingDays;
			}
		}

		internal bool ShowTrailingDays
		{
			get
			{
				return showTrailingDays;
			}
		}

		/// <summary>
		/// Repeats the constructor's month calculation for a new date, so the layout can move to
		/// another month without being rebuilt.
		/// </summary>
		internal void UB(DateTime date, bool leading, bool trailing)
		{
			currentDate = date.Date;
			showLeadingDays = leading;
			showTrailingDays = trailing;
			year = currentDate.Year;
			month = currentDate.Month;
			dayCount = System.DateTime.DaysInMonth(year, month);
			monthStart = new DateTime(year, month, 1);
			long endTicks = monthStart.Ticks + TimeSpanFactory.FromDays(dayCount).Ticks;
			long ticks;
			{
				DateTime maxDate = DateTime.MaxValue;
				ticks = Math.Min(endTicks, maxDate.Ticks);
				monthEnd = new DateTime(ticks);
			}
		}

		public override Orientation Orientation
		{
			get
			{
				return Orientation.Horizontal;
			}
		}

		public override Orientation ItemOrientation
		{
			get
			{
				return Orientation.Horizontal;
			}
		}

		public override void NotifyChanged(LayoutChangeKind change, object value)
		{
			if (W != null)
			{
				W.XJ(change, value);
				foreach (FrameworkElement element in W.ChildrenElements)
					((IxvoTran.Scheduling.Wpf.CellPresenter)element).Cell.NotifyChanged(change, value);
			}
		}

		/// <summary>
		/// Matches by reference on ItemPresenter.Item; W must already exist here.
		/// </summary>
		public override List<FrameworkElement> GetItemElements(IxvoTran.Scheduling.Item item)
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			foreach (FrameworkElement element in W.ItemCollection)
				if ((element as IxvoTran.Scheduling.Wpf.ItemPresenter).Item == item)
					retval.Add(element);
			return retval;
		}

		public override List<FrameworkElement> GetHeaderElements()
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			foreach (FrameworkElement item in W.ItemCollection)
				retval.Add(item);
			foreach (FrameworkElement item in W.HiddenItemCollection)
				retval.Add(item);
			return retval;
		}

		public override List<FrameworkElement> GetSelectedElements()
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			if (W != null)
				if (W.ChildrenGrid != null)
					retval.Add(W.ChildrenGrid);
			return retval;
		}

		/// <summary>
		/// Walks backward so that removals do not shift entries still to be checked; every removal
		/// also clears Calendar.Tool.
		/// </summary>
		public override void FillList(ICollection items)
		{
			foreach (IxvoTran.Scheduling.Item item in items)
			{
				for (int i = W.ItemCollection.Count - 1; i >= 0; i--)
				{
					if (IsSameOrRecurrenceMaster(
						(W.ItemCollection[i] as IxvoTran.Scheduling.Wpf.ItemPresenter)
							.Item, item))
					{
						W.ChildrenGrid.Children.Remove(W.ItemCollection[i]);
						bool res = W.ItemCollection.Remove(W.ItemCollection[i]);
						Calendar.Tool = null;
					}
				}
			}
		}

		public override FrameworkElement ContentElement()
		{
			W = new IxvoTran.Scheduling.Wpf.MonthCellPresenter(Calendar, this);
			return W;
		}

		/// <summary>
		/// Column offset of the month's first day when no leading padding is shown. For example, a
		/// Wednesday (3) with weeks starting on Monday (1) gives (3 − 1 + 7) % 7 = 2.
		/// </summary>
		internal int SB()
		{
			int retval = 0;
			if (!HasLeadingDays)
			{
				retval = ((int)monthStart.DayOfWeek - (int)Calendar.JG().FirstDayOfWeek + 7) % 7;
				if (retval < 0)
					retval = 0;
			}
			return retval;
		}

		public override void Arrange()
		{
			days = new List<ICalendarLayout>();
			// In single-month view the layout follows the calendar date before building anything.
			if (Calendar.CurrentView == 
				IxvoTran.Scheduling.Wpf.CalendarView.SingleMonth)
				UB(Calendar.Date, showLeadingDays, showTrailingDays);

			MonthViewSettings settings = Calendar.MonthSettings;
			DateTimeFormatInfo format = Calendar.JG();
			
			DateTime date = monthStart;
			// Steps back from one week after the month start until reaching the first day of the
			// week. Each step also moves date back one day and counts it in day. For a month
			// starting on Wednesday with Sunday-first weeks: Tuesday, Monday, Sunday, so day = 3
			// and date is the Sunday before.
			DateTime weekStart = date + TimeSpan.FromDays(7);
			int day = 0;
			while (weekStart.DayOfWeek != format.FirstDayOfWeek)
			{
				weekStart -= TimeSpanFactory.OneDay;
				// Clamped at DateTime.MinValue so stepping back from the year-1 minimum cannot
				// throw.
				date = new DateTime(Math.Max(date.Ticks - TimeSpanFactory.OneDay.Ticks, DateTime.MinValue.Ticks));
				day++;
			}

			// Each extra leading week adds 7 padding days and moves date back a further week.
			for (int i = 0; i < LeadingWeeks; i++)
			{
				day += 7;
				weekStart -= TimeSpanFactory.FromDays(7L);
				date = new DateTime(Math.Max(date.Ticks - TimeSpanFactory.FromDays(7L).Ticks, DateTime.MinValue.Ticks));
			}

			if (HasLeadingDays)
			{
				for (int i = 0; i < day; i++)
				{
					PaddingDay n = new PaddingDay(Calendar, this, date + TimeSpanFactory.FromDays(i));

					days.Add(n);
				}
			}

			// day is counted even without leading padding, so the trailing loop below still
			// measures positions from the grid's first column.
			firstDayIndex = days.Count;

			for (int i = 0; i < dayCount; i++)
			{
				days.Add(new CellInfo(Calendar, this, monthStart + TimeSpanFactory.FromDays(i), null, 
					IxvoTran.Scheduling.Wpf.TimeUnit.Day));
			}

			lastDayIndex = days.Count - 1;

			if (HasTrailingDays)
			{
				// Fills the grid to RowCount × ColumnCount. With 42 cells, day = 3 and a 31-day
				// month, positions 34 to 41 give 8 trailing days.
				for (int i = day + dayCount; i < RowCount * ColumnCount; i++)
				{
					// Skips any padding day that would reach DateTime.MaxValue.
					if (monthStart.Ticks + TimeSpanFactory.FromDays(i - day).Ticks < DateTime.MaxValue.Ticks)
					{
						PaddingDay n = new PaddingDay(Calendar, this, monthStart + TimeSpanFactory.FromDays(i - day));
						days.Add(n);
					}
				}
			}
		}

		/// <summary>
		/// Six week rows, plus the clamped leading and trailing week counts when those paddings are
		/// shown; the Single layout is one row.
		/// </summary>
		public override int RowCount
		{
			get
			{
				if (Calendar.MonthSettings.CellLayout == 
					IxvoTran.Scheduling.Wpf.MonthCellLayout.Single)
					return 1;
				int retval = 6;
				if (HasLeadingDays)
					retval += CalendarSettings.YJ(Calendar.MonthSettings.
						LeadingWeekCount, 0, 1000);
				if (HasTrailingDays)
					retval += CalendarSettings.YJ(Calendar.MonthSettings.
						TrailingWeekCount, 0, 1000);

				return retval;
			}
		}

		public override int ColumnCount
		{
			get
			{
				if (Calendar.MonthSettings.CellLayout == 
					IxvoTran.Scheduling.Wpf.MonthCellLayout.Single)
					return 37;
				return 7;
			}
		}

		private bool HasLeadingDays
		{
			get
			{
				if (Calendar.MonthSettings.CellLayout == 
					IxvoTran.Scheduling.Wpf.MonthCellLayout.Single)
					return false;
				// No earlier dates exist before January of year 1, so that month never gets
				// leading padding.
				return monthStart != DateTime.MinValue.Date && 
					showLeadingDays;
			}
		}

		private bool HasTrailingDays
		{
			get
			{
				if (Calendar.MonthSettings.CellLayout == 
					IxvoTran.Scheduling.Wpf.MonthCellLayout.Single)
					return false;
				return showTrailingDays;
			}
		}

		private int LeadingWeeks
		{
			get
			{
				if (HasLeadingDays)
					return CalendarSettings.YJ(Calendar.MonthSettings.LeadingWeekCount, 
						0, 1000);
				return 0;
			}
		}

		public override System.Collections.Generic.List<ICalendarLayout> Children
		{
			get
			{
				return days;
			}
		}

		/// <summary>
		/// The month bounds exclude padding days; TodayDate and SelectedDate return the same two
		/// bounds.
		/// </summary>
		public override DateTime FirstVisibleDate()
		{
			return monthStart;
		}

		public override DateTime LastVisibleDate()
		{
			return monthEnd;
		}

		public override DateTime TodayDate()
		{
			return monthStart;
		}

		public override DateTime SelectedDate()
		{
			return monthEnd;
		}

		public override void Accept(ILayoutVisitor visitor)
		{
			visitor.VisitColumnLayout(this);
		}

		internal List<FrameworkElement> CellGridChildren
		{
			get
			{
				return W.ChildrenElements;
			}
		}

		internal IxvoTran.Scheduling.Wpf.MonthCellPresenter Presenter
		{
			get
			{
				return W;
			}
			set
			{
				W = value;
			}
		}
    }
}
