/*
 * Models one time slot of a calendar view, with a start, an end, an optional resource and a time
 * unit, and builds the CellPresenter that draws it. The date-based constructor snaps a date to the
 * start of its unit and places the end one unit later, while the other constructor takes both
 * bounds as given. Render passes the bounds to Calendar.OnCellPresenterCreating, which may supply
 * a presenter, and otherwise creates a default one. It then fills the presenter from the cell's
 * fields and initializes it. Update and GetDateAt then work on that presenter, and TryDispose
 * releases it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Scheduling;

namespace App.MultiCalendarCells
{
	internal class UnitCell : ScheduleViewBase
	{
		/// <summary>
		/// Keeps the given bounds exactly, with no snapping or capping, unlike the date-based
		/// constructor below.
		/// </summary>
		public UnitCell(IxvoTran.Scheduling.Silverlight.Calendar calendar, IViewElement parent, DateTime startTime, DateTime endTime, Resource reference, IxvoTran.Scheduling.Silverlight.TimeUnit type) : base(calendar, parent)
		{
			this.timeUnit = type;
			this.startTime = startTime;
			this.endTime = endTime;
			this.resource = reference;
		}

		/// <summary>
		/// In Timetable view only Day snaps to midnight, and every other unit becomes a
		/// CellTime-long slot starting at the whole second. In other views the date is truncated to
		/// the start of its unit and the end is set one unit later, capped so the DateTime
		/// constructor never gets ticks above MaxValue.
		/// </summary>
		public UnitCell(IxvoTran.Scheduling.Silverlight.Calendar calendar, IViewElement parent, DateTime date, Resource reference, IxvoTran.Scheduling.Silverlight.TimeUnit type) : base(calendar, parent)
		{
			this.timeUnit = type;
			long ticks = 0L;
			long endTicks;
			if (calendar.CurrentView == IxvoTran.Scheduling.Silverlight.CalendarView.Timetable)
			{
				if (type == IxvoTran.Scheduling.Silverlight.TimeUnit.Day)
				{
					this.startTime = date.Date;
					// A date at 14:30 gives a start at that day's 00:00 and an end at the next
					// 00:00.
					ticks = this.startTime.Ticks + new TimeSpan(TimeSpanHelpers.Day.Ticks).Ticks;
					ticks = Math.Min(ticks, DateTime.MaxValue.Ticks);
					this.endTime = new DateTime(ticks);
				}
				else
				{
					// The remainder removes sub-second ticks: 09:15:42.7 becomes 09:15:42, and
					// with a 30-minute CellTime the slot ends at 09:45:42.
					this.startTime = new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerSecond);
					this.endTime = new DateTime(Math.Min(this.startTime.Ticks + calendar.TimetableSettings.CellTime.Ticks, DateTime.MaxValue.Ticks));
				}
			}
			else if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Second)
			{
				this.startTime = new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerSecond);
				ticks = this.startTime.Ticks + new TimeSpan(TimeSpanHelpers.Second.Ticks).Ticks;
				ticks = Math.Min(ticks, DateTime.MaxValue.Ticks);
				this.endTime = new DateTime(ticks);
			}
			else if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Minute)
			{
				// Drops seconds and below, so 10:07:33 starts at 10:07:00 and ends at 10:08:00.
				this.startTime = new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerMinute);
				ticks = this.startTime.Ticks + new TimeSpan(TimeSpanHelpers.Minute.Ticks).Ticks;
				ticks = Math.Min(ticks, DateTime.MaxValue.Ticks);
				this.endTime = new DateTime(ticks);
			}
			else if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Hour)
			{
				this.startTime = new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerHour);
				ticks = this.startTime.Ticks + new TimeSpan(TimeSpanHelpers.Hour.Ticks).Ticks;
				ticks = Math.Min(ticks, DateTime.MaxValue.Ticks);
				this.endTime = new DateTime(ticks);
			}
			else if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Day)
			{
				this.startTime = date.Date;
				ticks = this.startTime.Ticks + new TimeSpan(TimeSpanHelpers.Day.Ticks).Ticks;
				ticks = Math.Min(ticks, DateTime.MaxValue.Ticks);
				this.endTime = new DateTime(ticks);
			}
			else
			{
				if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Week)
				{
					// Walks back one day at a time, keeping ticks and date in step, until date
					// falls on the culture's first day of the week or a further step would pass
					// MinValue. With Monday first and a Thursday date, three steps leave ticks at
					// Monday's midnight.
					for (ticks = date.Date.Ticks; ticks > 0L; ticks -= TimeSpanHelpers.Day.Ticks)
					{
						if (date.Date.DayOfWeek == Calendar.GetDateTimeFormat().FirstDayOfWeek)
						{
							break;
						}
						if (date.Date.Ticks - TimeSpanHelpers.Day.Ticks < DateTime.MinValue.Ticks)
						{
							break;
						}
						date -= TimeSpanHelpers.Day;
					}
					long startTicks = Math.Max(ticks, DateTime.MinValue.Ticks);
					this.startTime = new DateTime(startTicks);
					long weekEndTicks = this.startTime.Ticks + new TimeSpan(TimeSpanHelpers.FromDays(7L).Ticks).Ticks;
					endTicks = Math.Min(weekEndTicks, DateTime.MaxValue.Ticks);
					this.endTime = new DateTime(endTicks);
				}
				if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Month)
				{
					this.startTime = new DateTime(date.Date.Year, date.Date.Month, 1);
					this.endTime = this.startTime;
					// ticks is still 0 here because the Week branch did not run, so the end is the
					// start plus the month's length: a 30-day month ends at the 1st of the next
					// month.
					long monthTicks = new TimeSpan(TimeSpanHelpers.FromDays(DateTime.DaysInMonth(this.endTime.Year, this.endTime.Month)).Ticks).Ticks;
					// The cap keeps the end at or before DateTime.MaxValue in the final
					// month of DateTime.
					ticks += Math.Min(monthTicks, DateTime.MaxValue.Ticks - this.endTime.Ticks);
					this.endTime = this.endTime.AddTicks(ticks);
				}
				if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Year)
				{
					this.startTime = new DateTime(date.Date.Year, 1, 1);
					// The last year of DateTime has no following January 1, so its end is MaxValue
					// instead.
					if (date.Date.Year != DateTime.MaxValue.Year)
					{
						this.endTime = new DateTime(this.startTime.Year + 1, this.startTime.Month, this.startTime.Day);
					}
					else
					{
						this.endTime = DateTime.MaxValue;
					}
				}
			}
			this.resource = reference;
		}

		private void CreateHatchBrushes()
		{
			// Black is the fallback when the border brush is not a solid color.
			Color color = Colors.Black;
			Color transparent = Colors.Transparent;
			if (Calendar.ResourceViewSettings.CellStyle.BorderBrush is SolidColorBrush)
			{
				Color color2 = (Calendar.ResourceViewSettings.CellStyle.BorderBrush as SolidColorBrush).Color;
				int a = (int)color2.A;
				int r = (int)color2.R;
				// Each channel loses half of itself, rounded down: 200 becomes 100 and 255 becomes
				// 128, while alpha is kept.
				int r2 = Math.Max((int)color2.R - r / 2, 0);
				int g = (int)color2.G;
				int g2 = Math.Max((int)color2.G - g / 2, 0);
				int b = (int)color2.B;
				int b2 = Math.Max((int)color2.B - b / 2, 0);
				color = Color.FromArgb((byte)a, (byte)r2, (byte)g2, (byte)b2);
			}
			// With absolute mapping and a repeating 2-pixel gradient, the brush draws stripes
			// every 2 pixels; the horizontal brush varies along y and the vertical one along x.
			this.horizontalHatchBrush = ElementExtensions.CreateLinearGradientBrush(color, transparent, 0.0);
			this.horizontalHatchBrush.SpreadMethod = GradientSpreadMethod.Repeat;
			this.horizontalHatchBrush.MappingMode = BrushMappingMode.Absolute;
			this.horizontalHatchBrush.StartPoint = new Point(0.0, 0.0);
			this.horizontalHatchBrush.EndPoint = new Point(0.0, 2.0);
			this.verticalHatchBrush = ElementExtensions.CreateLinearGradientBrush(color, transparent, 0.0);
			this.verticalHatchBrush.SpreadMethod = GradientSpreadMethod.Repeat;
			this.verticalHatchBrush.MappingMode = BrushMappingMode.Absolute;
			this.verticalHatchBrush.StartPoint = new Point(0.0, 0.0);
			this.verticalHatchBrush.EndPoint = new Point(2.0, 0.0);
		}

		protected virtual string FormatHeader(DateTime cellTime, IxvoTran.Scheduling.Silverlight.CellSettings settings)
		{
			// A day cell on the 1st uses the year format in January and the month format in other
			// months; all other cells use the general format, and every result is trimmed.
			if (this.timeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Day && cellTime.Day == 1)
			{
				if (cellTime.Month == 1)
				{
					return cellTime.ToString(settings.FirstDayOfYearFormat, Calendar.GetDateTimeFormat()).Trim();
				}
				return cellTime.ToString(settings.FirstDayOfMonthFormat, Calendar.GetDateTimeFormat()).Trim();
			}
			else
			{
				return cellTime.ToString(settings.GeneralFormat, Calendar.GetDateTimeFormat()).Trim();
			}
		}

		public override void Update(UpdateType type, object parameter)
		{
			// Selection state is refreshed only outside ResourceView and Timetable. Both branches
			// need the presenter that Render creates.
			if (type == UpdateType.UpdateSelection && Calendar.CurrentView != IxvoTran.Scheduling.Silverlight.CalendarView.ResourceView && Calendar.CurrentView != IxvoTran.Scheduling.Silverlight.CalendarView.Timetable)
			{
				this.presenter.UpdateSelectionState();
			}
			if (type == UpdateType.UpdateAll || type == UpdateType.UpdateUnitCellStyles)
			{
				this.presenter.UpdateSettings();
				this.presenter.UpdateStyle();
				if (this.presenter.CellSettings != null)
				{
					this.presenter.HeaderText = this.FormatHeader(this.startTime, this.presenter.CellSettings);
				}
			}
		}

		public override DateTime? GetDateAt(Point point)
		{
			// Any point inside the presenter's bounds, measured relative to the calendar, maps to
			// the cell start; the date is not interpolated within the cell.
			Rect relativeBounds = ElementExtensions.GetRelativeBounds(this.presenter, this.Calendar);
			if (relativeBounds.Contains(point))
			{
				return new DateTime?(this.GetFirstDate());
			}
			return null;
		}

		private bool IsLaneSelected()
		{
			bool flag = false;
			// Outside List view every lane counts as selected. In List view the resource must be,
			// by ==, the selected contact, location, task or resource, unless lanes are
			// aggregated.
			if (Calendar.CurrentView != IxvoTran.Scheduling.Silverlight.CalendarView.List)
			{
				return true;
			}
			if (this.resource is Contact && this.resource == Calendar.Selection.Contact)
			{
				return true;
			}
			if (this.resource is Location && this.resource == Calendar.Selection.Location)
			{
				return true;
			}
			if (this.resource is IxvoTran.Scheduling.Task && this.resource == Calendar.Selection.Task)
			{
				return true;
			}
			if (this.resource != null && this.resource == Calendar.Selection.Resource)
			{
				return true;
			}
			if (Calendar.EffectiveListLayout == IxvoTran.Scheduling.Silverlight.ListLayout.AggregateLanes)
			{
				return true;
			}
			return flag;
		}

		public override System.Windows.FrameworkElement Render()
		{
			CellPresenterCreatingEventArgs cellPresenterCreatingEventArgs = new CellPresenterCreatingEventArgs();
			cellPresenterCreatingEventArgs.StartTime = this.startTime;
			cellPresenterCreatingEventArgs.EndTime = this.endTime;
			cellPresenterCreatingEventArgs.Resource = this.resource;
			// Handlers can supply their own presenter through the args; otherwise a default one is
			// created.
			Calendar.OnCellPresenterCreating(cellPresenterCreatingEventArgs);
			if (cellPresenterCreatingEventArgs.CellPresenter != null)
			{
				this.presenter = cellPresenterCreatingEventArgs.CellPresenter;
			}
			else
			{
				this.presenter = new IxvoTran.Scheduling.Silverlight.CellPresenter(Calendar);
			}
			if (Calendar.CurrentView != IxvoTran.Scheduling.Silverlight.CalendarView.Timetable && Calendar.CurrentView != IxvoTran.Scheduling.Silverlight.CalendarView.ResourceView)
			{
				this.presenter.CellType = CellStyle2.WithHeader;
			}
			else
			{
				this.presenter.CellType = CellStyle2.Simple;
				if (Calendar.CurrentView == IxvoTran.Scheduling.Silverlight.CalendarView.Timetable)
				{
					// In Timetable view a Day-unit cell is the all-day cell.
					this.presenter.IsAllDayCell = (this.TimeUnit == IxvoTran.Scheduling.Silverlight.TimeUnit.Day);
				}
			}
			// The end is exclusive here, so a day cell ending at midnight does not also claim the
			// following day.
			this.presenter.IsTodayCell = (DateTime.Now >= this.startTime && DateTime.Now < this.endTime);
			this.presenter.StartTime = this.startTime;
			this.presenter.EndTime = this.endTime;
			this.presenter.Resource = this.resource;
			this.presenter.ParentStartTime = this.Parent.GetFirstDate();
			this.presenter.IsPadding = this.IsPadding;
			this.presenter.Cell = this;
			this.presenter.Tag = this;
			// Initialize runs only after every property is set, and the Created event fires last
			// with the finished presenter.
			this.presenter.Initialize();
			Calendar.OnCellPresenterCreated(new CellPresenterEventArgs(this.presenter));
			return this.presenter;
		}

		public override void TryDispose()
		{
			base.TryDispose();
			// The presenter exists only after Render or the Presenter setter has run, hence the
			// null check.
			if (this.presenter != null)
			{
				this.presenter.Release();
			}
		}

		public override Resource GetResource()
		{
			return this.resource;
		}

		/// <summary>
		/// Always false here; Render copies this value to the presenter, and subclasses may
		/// override it.
		/// </summary>
		public virtual bool IsPadding
		{
			get
			{
				return false;
			}
		}

		public override DateTime GetFirstDate()
		{
			return this.startTime;
		}

		public override DateTime GetLastDate()
		{
			return this.endTime;
		}

		/// <summary>
		/// The visible range equals the full range for this cell.
		/// </summary>
		public override DateTime GetFirstVisibleDate()
		{
			return this.startTime;
		}

		public override DateTime GetLastVisibleDate()
		{
			return this.endTime;
		}

		public bool ShowHeader
		{
			get
			{
				return this.showHeader;
			}
			set
			{
				this.showHeader = value;
			}
		}

		public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitUnitCell(this);
		}

		public override IxvoTran.Scheduling.Silverlight.TimeUnit TimeUnit
		{
			get
			{
				return this.timeUnit;
			}
		}

		internal IxvoTran.Scheduling.Silverlight.CellPresenter Presenter
		{
			get
			{
				return this.presenter;
			}
			set
			{
				this.presenter = value;
			}
		}

		private IxvoTran.Scheduling.Silverlight.TimeUnit timeUnit;

		private DateTime startTime;

		private DateTime endTime;

		private Resource resource;

		private IxvoTran.Scheduling.Silverlight.CellPresenter presenter;

		private LinearGradientBrush horizontalHatchBrush;

		private LinearGradientBrush verticalHatchBrush;

		private bool showHeader = true;
	}
}
