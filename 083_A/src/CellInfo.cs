/*
 * Represents one calendar cell as a time span plus an optional resource, either taken as given or
 * derived from a date and a time unit. ContentElement builds the cell's presenter, letting a
 * handler of OnCellPresenterCreating supply one, fills it from the cell's fields and raises
 * OnCellPresenterCreated. NotifyChanged and Invalidate then work on that presenter, so
 * ContentElement must run before NotifyChanged is called, and Invalidate skips disposal while no
 * presenter exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

	internal class CellInfo : CalendarViewBase
	{
		/// <summary>
		/// Stores the span exactly as passed, with no rounding or clamping.
		/// </summary>
		public CellInfo(Calendar parentCalendar, ICalendarLayout parent, DateTime startTime, DateTime endTime, Resource resource, TimeUnit timeUnit)
			: base(parentCalendar, parent)
		{
			cellUnit = timeUnit;
			cellStart = startTime;
			cellEnd = endTime;
			cellResource = resource;
		}

		/// <summary>
		/// Rounds date down to the start of its unit and adds one unit, clamping every end to
		/// DateTime.MaxValue; the Timetable view only distinguishes Day cells from CellTime-long
		/// cells.
		/// </summary>
		public CellInfo(Calendar parentCalendar, ICalendarLayout parent, DateTime date, Resource resource, TimeUnit timeUnit) : base(parentCalendar, parent)
		{
			cellUnit = timeUnit;
			if (parentCalendar.CurrentView == CalendarView.Timetable)
			{
				if (timeUnit == TimeUnit.Day)
				{
					cellStart = date.Date;
					// Clamping keeps a cell on the last representable day from overflowing when
					// one day is added.
					cellEnd = new DateTime(Math.Min(cellStart.Ticks + TimeSpanFactory.OneDay.Ticks, DateTime.MaxValue.Ticks));
				}
				else
				{
					// Truncates to the whole second, so 09:30:15.7 starts at 09:30:15 and ends
					// CellTime later.
					cellStart = new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerSecond));
					cellEnd = new DateTime(Math.Min(cellStart.Ticks + parentCalendar.TimetableSettings.CellTime.Ticks, DateTime.MaxValue.Ticks));
				}
			}
			else
			{
				// A unit with no case below leaves both cellStart and cellEnd at
				// default(DateTime).
				switch (cellUnit)
				{
					case TimeUnit.Second:
						cellStart = new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerSecond));
						cellEnd = new DateTime(Math.Min(cellStart.Ticks + new TimeSpan(TimeSpanFactory.OneSecond.Ticks).Ticks, DateTime.MaxValue.Ticks));
						break;

					case TimeUnit.Minute:
						// For example, 10:47:33 becomes a cell from 10:47:00 to 10:48:00.
						cellStart = new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerMinute));
						cellEnd = new DateTime(Math.Min(cellStart.Ticks + new TimeSpan(TimeSpanFactory.OneMinute.Ticks).Ticks, DateTime.MaxValue.Ticks));
						break;

					case TimeUnit.Hour:
						cellStart = new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerHour));
						cellEnd = new DateTime(Math.Min(cellStart.Ticks + new TimeSpan(TimeSpanFactory.OneHour.Ticks).Ticks, DateTime.MaxValue.Ticks));
						break;

					case TimeUnit.Day:
						cellStart = date.Date;
						cellEnd = new DateTime(Math.Min(cellStart.Ticks + new TimeSpan(TimeSpanFactory.OneDay.Ticks).Ticks, DateTime.MaxValue.Ticks));
						break;

					case TimeUnit.Week:
						// weekStartTicks is moved back in step with date until the day of week matches the
						// culture's first day of week.
						long weekStartTicks = date.Date.Ticks;
						while (date.Date.DayOfWeek != Calendar.GetFormatInfo().FirstDayOfWeek)
						{
							weekStartTicks -= TimeSpanFactory.OneDay.Ticks;
							// Stops before date would fall below DateTime.MinValue; weekStartTicks may then
							// have been decremented past the range, and the Max below clamps it.
							if (date.Date.Ticks - TimeSpanFactory.OneDay.Ticks < DateTime.MinValue.Ticks)
							{
								break;
							}
							date -= TimeSpanFactory.OneDay;
						}
						// For example, a Wednesday with Monday as first day of week steps back two
						// days, giving a span from Monday 00:00 to the next Monday 00:00.
						cellStart = new DateTime(Math.Max(weekStartTicks, DateTime.MinValue.Ticks));
						cellEnd = new DateTime(Math.Min(cellStart.Ticks + TimeSpanFactory.FromDays(7L).Ticks, DateTime.MaxValue.Ticks));
						break;

					case TimeUnit.Month:
						// The cell spans the whole month: a 30-day month starting on the 1st ends
						// at midnight on the 1st of the following month.
						cellStart = new DateTime(date.Date.Year, date.Date.Month, 1);
					cellEnd = cellStart;
					long ticks = new TimeSpan(TimeSpanFactory.FromDays((long)DateTime.DaysInMonth(cellEnd.Year, cellEnd.Month)).Ticks).Ticks;
					// The added length is capped at the ticks left before DateTime.MaxValue, so
					// the last month of the range cannot overflow.
					cellEnd += new TimeSpan(Math.Min(ticks, DateTime.MaxValue.Ticks - cellEnd.Ticks));
						break;

					case TimeUnit.Year:
						cellStart = new DateTime(date.Date.Year, 1, 1);
						// Constructing year+1 would throw for the maximum year, so that year ends
						// at DateTime.MaxValue instead.
						cellEnd = ((date.Date.Year != DateTime.MaxValue.Year) ? new DateTime(cellStart.Year + 1, cellStart.Month, cellStart.Day) : DateTime.MaxValue);
						break;
				}
			}
			cellResource = resource;
		}

		/// <summary>
		/// Halves each RGB channel of a solid border brush and keeps its alpha, so R=200 becomes
		/// 100; any other brush type falls back to black. Both brushes repeat every 2 absolute
		/// units, one vertically and one horizontally.
		/// </summary>
		private void CreateGridBrushes()
		{
			Color baseColor = Colors.Black;
			Color transparent = Colors.Transparent;
			if (Calendar.ResourceViewSettings.CellStyle.BorderBrush is SolidColorBrush)
			{
				Color color = (Calendar.ResourceViewSettings.CellStyle.BorderBrush as SolidColorBrush).Color;
				byte a = color.A;
				int red = Math.Max(color.R - (color.R / 2), 0);
				int green = Math.Max(color.G - (color.G / 2), 0);
				int blue = Math.Max(color.B - (color.B / 2), 0);
				baseColor = Color.FromArgb(a, (byte)red, (byte)green, (byte)blue);
			}
			verticalBrush = ControlExtensions.CreateTwoColorBrush(baseColor, transparent, 0.0);
			verticalBrush.SpreadMethod = GradientSpreadMethod.Repeat;
			verticalBrush.MappingMode = BrushMappingMode.Absolute;
			verticalBrush.StartPoint = new Point(0.0, 0.0);
			verticalBrush.EndPoint = new Point(0.0, 2.0);
			horizontalBrush = ControlExtensions.CreateTwoColorBrush(baseColor, transparent, 0.0);
			horizontalBrush.SpreadMethod = GradientSpreadMethod.Repeat;
			horizontalBrush.MappingMode = BrushMappingMode.Absolute;
			horizontalBrush.StartPoint = new Point(0.0, 0.0);
			horizontalBrush.EndPoint = new Point(2.0, 0.0);
		}

		/// <summary>
		/// Day cells on the 1st use FirstDayOfYearFormat in January and FirstDayOfMonthFormat in
		/// other months; all other days and every other unit use GeneralFormat, trimmed.
		/// </summary>
		protected virtual string FormatHeader(DateTime day, CellSettings settings)
		{
			string result;
			if (cellUnit == TimeUnit.Day)
			{
				if (day.Day == 1)
				{
					if (day.Month == 1)
					{
						result = day.ToString(settings.FirstDayOfYearFormat, Calendar.GetFormatInfo()).Trim();
						return result;
					}
					result = day.ToString(settings.FirstDayOfMonthFormat, Calendar.GetFormatInfo()).Trim();
					return result;
				}
			}
			result = day.ToString(settings.GeneralFormat, Calendar.GetFormatInfo()).Trim();
			return result;
		}

		public override void NotifyChanged(LayoutChangeKind updateType, object change)
		{
			// The presenter's UpdateSelection is skipped in the ResourceView and Timetable views.
			if (updateType == LayoutChangeKind.UpdateSelection && Calendar.CurrentView != CalendarView.ResourceView)
			{
				if (Calendar.CurrentView != CalendarView.Timetable)
				{
					presenter.UpdateSelection();
				}
			}
			// UpdateAll and Settings refresh header and styles, then reformat the header from
			// cellStart only when the presenter has cell settings.
			if (updateType == LayoutChangeKind.UpdateAll || updateType == LayoutChangeKind.Settings)
			{
				presenter.UpdateHeader();
				presenter.UpdateStyles();
				if (presenter.CellSettings != null)
				{
					presenter.HeaderText = FormatHeader(cellStart, presenter.CellSettings);
				}
			}
		}

		/// <summary>
		/// Any point inside the presenter's bounds, measured relative to the calendar, maps to the
		/// cell's start, so positions within a cell are not resolved further.
		/// </summary>
		public override DateTime? GetDateAtPoint(Point p)
		{
			DateTime? result;
			if (presenter.GetBoundsRelativeTo(Calendar).Contains(p))
			{
				result = new DateTime?(FirstVisibleDate());
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Outside the List view every cell counts as selected. In the List view a cell counts only
		/// when its resource equals the calendar's selected resource of the same kind, or when
		/// there is no grouping; otherwise it returns false.
		/// </summary>
		private bool IsInSelection()
		{
			bool result = false;
			bool inSelection;
			if (Calendar.CurrentView != CalendarView.List)
			{
				inSelection = true;
			}
			else
			{
				if (cellResource is Contact)
				{
					if (cellResource == Calendar.Selection.Contact)
					{
						inSelection = true;
						return inSelection;
					}
				}
				if (cellResource is Location)
				{
					if (cellResource == Calendar.Selection.Location)
					{
						inSelection = true;
						return inSelection;
					}
				}
				if (cellResource is Task)
				{
					if (cellResource == Calendar.Selection.Task)
					{
						inSelection = true;
						return inSelection;
					}
				}
				if (cellResource != null)
				{
					if (cellResource == Calendar.Selection.Resource)
					{
						inSelection = true;
						return inSelection;
					}
				}
				if (Calendar.RealGroupType == GroupType.None)
				{
					inSelection = true;
				}
				else
				{
					inSelection = result;
				}
			}
			return inSelection;
		}

		public override FrameworkElement ContentElement()
		{
			CellPresenterCreatingEventArgs cellPresenterCreatingEventArgs = new CellPresenterCreatingEventArgs();
			cellPresenterCreatingEventArgs.StartTime = cellStart;
			cellPresenterCreatingEventArgs.EndTime = cellEnd;
			cellPresenterCreatingEventArgs.Resource = cellResource;
			// A handler may set CellPresenter on the event arguments to replace the default
			// presenter; when none is set a new CellPresenter is created.
			Calendar.OnCellPresenterCreating(cellPresenterCreatingEventArgs);
			if (cellPresenterCreatingEventArgs.CellPresenter != null)
			{
				presenter = cellPresenterCreatingEventArgs.CellPresenter;
			}
			else
			{
				presenter = new CellPresenter(Calendar);
			}
			if (Calendar.CurrentView == CalendarView.Timetable || Calendar.CurrentView == CalendarView.ResourceView)
			{
				// Timetable and ResourceView share one style key and the remaining views use
				// another; only Timetable marks all-day cells, which are its Day-unit cells.
				presenter.StyleKey = StringLookup.beu(15025);
				if (Calendar.CurrentView == CalendarView.Timetable)
				{
					presenter.IsAllDayCell = (TimeUnit == TimeUnit.Day);
				}
			}
			else
			{
				presenter.StyleKey = StringLookup.beu(15038);
			}
			// The span is treated as half-open, so the instant of cellEnd belongs to the next
			// cell, and the check uses the time at creation only.
			presenter.IsTodayCell = (DateTime.Now >= cellStart && DateTime.Now < cellEnd);
			presenter.StartTime = cellStart;
			presenter.EndTime = cellEnd;
			presenter.Resource = cellResource;
			// ParentStartTime comes from the parent layout, not from this cell.
			presenter.ParentStartTime = Parent.FirstVisibleDate();
			presenter.IsPadding = IsPadding;
			presenter.Cell = this;
			presenter.Tag = this;
			// InitializeState runs after all properties are assigned, and the created event fires
			// only after that.
			presenter.InitializeState();
			Calendar.OnCellPresenterCreated(new CellPresenterEventArgs(presenter));
			return presenter;
		}

		public override void Invalidate()
		{
			base.Invalidate();
			// presenter is null until ContentElement has run.
			if (presenter != null)
			{
				// Disposing the presenter lets a later ContentElement call build a fresh one.
				presenter.TryDispose();
			}
		}

		public override Resource GetResource()
		{
			return cellResource;
		}

		public virtual bool IsPadding
		{
			get
			{
				return false;
			}
		}

		public override DateTime FirstVisibleDate()
		{
			return cellStart;
		}

		public override DateTime LastVisibleDate()
		{
			return cellEnd;
		}

		/// <summary>
		/// TodayDate reports the cell start and SelectedDate the cell end, matching
		/// FirstVisibleDate and LastVisibleDate.
		/// </summary>
		public override DateTime TodayDate()
		{
			return cellStart;
		}

		public override DateTime SelectedDate()
		{
			return cellEnd;
		}

		public bool ShowHeader
		{
			get
			{
				return showHeader;
			}
			set
			{
				showHeader = value;
			}
		}

		public override void Accept(ILayoutVisitor evisitor)
		{
			evisitor.VisitCellLayout(this);
		}

		public override TimeUnit TimeUnit
		{
			get
			{
				return cellUnit;
			}
		}

		internal CellPresenter Presenter
		{
			get
			{
				return presenter;
			}
			set
			{
				presenter = value;
			}
		}

		private TimeUnit cellUnit;
		private DateTime cellStart;
		/// <summary>
		/// Exclusive upper bound of the cell; for derived spans it is at most DateTime.MaxValue.
		/// </summary>
		private DateTime cellEnd;
		private Resource cellResource;
		/// <summary>
		/// Set by ContentElement or through the Presenter property; stays null until then.
		/// </summary>
		private CellPresenter presenter;
		private LinearGradientBrush verticalBrush;
		private LinearGradientBrush horizontalBrush;
		/// <summary>
		/// Headers are shown unless ShowHeader is set to false.
		/// </summary>
		private bool showHeader = true;
	}
