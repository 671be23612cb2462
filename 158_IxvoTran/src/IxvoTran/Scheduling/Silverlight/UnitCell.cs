/*
 * Models one calendar time unit, from a second up to a year, with an optional resource, and
 * renders it through a CellPresenter. The date-based constructor snaps the date to the unit's
 * boundary and ends the cell one unit later, clamped to the DateTime limits; in timetable view,
 * non-day cells instead last one CellTime. Render lets a handler of the calendar's creating event
 * supply the presenter, then fills it from the cell's range and the current view. Update and
 * GetDateAt need that presenter, so Render must run before them. Subclasses change the header
 * text, the padding flag or the rendered cell type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Silverlight
{                
	internal class UnitCell : Cell
	{
		private TimeUnit _timeUnit;
		private DateTime _startTime;
		private DateTime _endTime;
		private Resource _reference;
		private CellPresenter presenter;
		private bool showHeader = true;
		private LinearGradientBrush linearVert;
		private LinearGradientBrush linearHor;

		/// <summary>
		/// Takes the range as given, with no snapping or clamping.
		/// </summary>
		public UnitCell(Calendar calendar, ICell parent, DateTime startTime, DateTime endTime, Resource reference, TimeUnit type)
            : base(calendar, parent)
        {
            _timeUnit = type;
            _startTime = startTime;
            _endTime = endTime;
			_reference = reference;
		}

		public UnitCell(Calendar calendar, ICell parent, DateTime date, Resource reference, TimeUnit type)
            : base(calendar, parent)
		{
			_timeUnit = type;
			long ticks;

			#region in timetable
			// Timetable day cells cover the whole date. Other timetable cells start at the whole
			// second and last one CellTime.
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				if (type == TimeUnit.Day)
				{
					_startTime = date.Date;
					_endTime = new DateTime(Math.Min(_startTime.Ticks + TimeSpans.Day.Ticks, DateTime.MaxValue.Ticks));
				}
				else  
				{
					_startTime = new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerSecond));
					_endTime = new DateTime(Math.Min(_startTime.Ticks +
						calendar.TimetableSettings.CellTime.Ticks, DateTime.MaxValue.Ticks));
				}
			}
			#endregion
			#region in other orientation
			else
				switch (_timeUnit)
				{
				// Each fixed-length unit removes the remainder of its tick size and adds one unit,
				// clamped at DateTime.MaxValue. For example, Hour turns 10:47:12 into a cell from
				// 10:00 to 11:00.
				case TimeUnit.Second:
					_startTime =new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerSecond));
					ticks = _startTime.Ticks + TimeSpans.Second.Ticks;
					_endTime = new DateTime(Math.Min(ticks, DateTime.MaxValue.Ticks));
					break;

				case TimeUnit.Minute :
					_startTime = new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerMinute));
					ticks = _startTime.Ticks + TimeSpans.Minute.Ticks;
					_endTime = new DateTime(Math.Min(ticks, DateTime.MaxValue.Ticks));
					break;

				case TimeUnit.Hour : 
					_startTime = new DateTime(date.Ticks - (date.Ticks % TimeSpan.TicksPerHour));
					ticks = _startTime.Ticks + TimeSpans.Hour.Ticks;
					_endTime = new DateTime(Math.Min(ticks, DateTime.MaxValue.Ticks));
					break;

				case TimeUnit.Day : 
					_startTime = date.Date;
					ticks = _startTime.Ticks + TimeSpans.Day.Ticks;
					_endTime = new DateTime(Math.Min(ticks, DateTime.MaxValue.Ticks));
					break;

				// Steps back one day at a time until the day of week equals the format's
				// FirstDayOfWeek. With Monday as the first day, a Thursday steps back three days,
				// and the week ends seven days after that Monday.
				case TimeUnit.Week :  
				{
					ticks = date.Date.Ticks;
					while (date.Date.DayOfWeek != Calendar.GetFormatInfo().FirstDayOfWeek)
					{
						ticks -= TimeSpans.Day.Ticks;
						// Stops before moving date below DateTime.MinValue. By then ticks has
						// already dropped by a day, so the Math.Max below clamps the start back to
						// MinValue.
						if (date.Date.Ticks - TimeSpans.Day.Ticks >= DateTime.MinValue.Ticks)
							date -= TimeSpans.Day;
						else
							break;
					}

					_startTime = new DateTime(Math.Max(ticks, DateTime.MinValue.Ticks));
					ticks = _startTime.Ticks + TimeSpans.FromDays(7).Ticks;
					long newTicks = Math.Min(ticks, DateTime.MaxValue.Ticks);
					_endTime = new DateTime(newTicks);
				}
					break;
				
				case TimeUnit.Month :
					// The month runs from its first day for DaysInMonth days; for example,
					// February 2024 gives 29 days and ends at March 1. The tick count is capped so
					// the end never passes DateTime.MaxValue.
					_startTime = new DateTime(date.Date.Year, date.Date.Month, 1);
					_endTime = _startTime;
					ticks = TimeSpans.FromDays(DateTime.DaysInMonth(_endTime.Year, _endTime.Month)).Ticks;
					ticks = Math.Min(ticks, DateTime.MaxValue.Ticks - _endTime.Ticks);
					_endTime += new TimeSpan(ticks);
					break;

				case TimeUnit.Year :
					_startTime = new DateTime(date.Date.Year, 1, 1);
					// The last representable year ends at DateTime.MaxValue, since the following
					// January 1 cannot be constructed.
					if (date.Date.Year != DateTime.MaxValue.Year)
						_endTime = new DateTime(_startTime.Year+1, _startTime.Month, _startTime.Day);
					else
						_endTime = DateTime.MaxValue;
					break;
				}
			#endregion

			_reference = reference;
		}

		/// <summary>
		/// Darkens a solid border color by halving each channel and keeping alpha, so 200 becomes
		/// 100 and 255 becomes 128; other brushes fall back to black. Repeat spread over an
		/// absolute 2-unit span makes the gradient repeat every 2 units, vertically for one brush
		/// and horizontally for the other.
		/// </summary>
		private void CreateDottedBrushes()
		{
			Color startColor1 = Colors.Black;
			Color endColor1 = Colors.Transparent;
			if (Calendar.ResourceViewSettings.CellStyle.BorderBrush is SolidColorBrush)
			{
				Color borderColor = (Calendar.ResourceViewSettings.CellStyle.BorderBrush as SolidColorBrush).Color;
				int a = borderColor.A;
				int r1 = Math.Max(borderColor.R - borderColor.R / 2, 0);
				int g1 = Math.Max(borderColor.G - borderColor.G / 2, 0);
				int b1 = Math.Max(borderColor.B - borderColor.B / 2, 0);
				startColor1 = Color.FromArgb((byte)a, (byte)r1, (byte)g1, (byte)b1);
			}

			linearVert = Interop.CreateLinearGradientBrush(startColor1, endColor1, 0.0);
			linearVert.SpreadMethod = GradientSpreadMethod.Repeat;
			linearVert.MappingMode = BrushMappingMode.Absolute;
			linearVert.StartPoint = new Point(0, 0);
			linearVert.EndPoint = new Point(0, 2);

			linearHor = Interop.CreateLinearGradientBrush(startColor1, endColor1, 0.0);
			linearHor.SpreadMethod = GradientSpreadMethod.Repeat;
			linearHor.MappingMode = BrushMappingMode.Absolute;
			linearHor.StartPoint = new Point(0, 0);
			linearHor.EndPoint = new Point(2, 0);
		}

		/// <summary>
		/// For day cells, January 1 uses the first-day-of-year format, any other first of the month
		/// uses the first-day-of-month format, and every other date uses the general format. The
		/// result is trimmed.
		/// </summary>
		protected virtual string FormatHeader(DateTime cellTime, CellSettings settings)
		{
			if (_timeUnit == TimeUnit.Day)
			{
				if (cellTime.Day == 1)
				{
					if (cellTime.Month == 1)
					{						
						return cellTime.ToString(settings.FirstDayOfYearFormat, 
							Calendar.GetFormatInfo()).Trim();
					}
					return cellTime.ToString(settings.FirstDayOfMonthFormat,
						Calendar.GetFormatInfo()).Trim();
				}
			}
			return cellTime.ToString(settings.GeneralFormat, Calendar.GetFormatInfo()).Trim(); ;
		}

		/// <summary>
		/// Selection updates are ignored in resource and timetable views. Full and style updates
		/// refresh the header and styles, and reset the header text only when cell settings exist.
		/// </summary>
		public override void Update(UpdateType type, object parameter)
		{
			if (type == UpdateType.UpdateSelection)
			{
				if (Calendar.CurrentView != CalendarView.ResourceView &&
					Calendar.CurrentView != CalendarView.Timetable)
					presenter.UpdateSelection();
			}

			if (type == UpdateType.UpdateAll || type == UpdateType.UpdateUnitCellStyles)
			{
				presenter.UpdateHeader();
				presenter.UpdateStyles();
				if (presenter.CellSettings != null)
					presenter.HeaderText = FormatHeader(_startTime, presenter.CellSettings);
			}
		}

		/// <summary>
		/// Returns the cell's start when the point falls inside the presenter's bounds relative to
		/// the calendar, otherwise null.
		/// </summary>
		public override DateTime? GetDateAt(Point point)
		{
			Rect bounds = Interop.GetRelativeBounds(presenter, Calendar);
			if (bounds.Contains(point))
				return GetFirstDate();
			return null;
		}

		/// <summary>
		/// Outside list view, every cell is selectable. In list view, the reference must equal the
		/// current selection of the same kind, or the calendar must have no grouping.
		/// </summary>
		private bool IsSelectable()
		{
			bool isSelectable = false;
			if (Calendar.CurrentView != CalendarView.List)
				return true;

			if (_reference is Contact && _reference == Calendar.Selection.Contact)
				return true;
			if (_reference is Location && _reference == Calendar.Selection.Location)
				return true;
			if (_reference is Task && _reference == Calendar.Selection.Task)
				return true;
			if (_reference != null && _reference == Calendar.Selection.Resource)
				return true;
			if (Calendar.RealGroupType == GroupType.None)
				return true;

			return isSelectable;
		}

		public override FrameworkElement Render()
		{
			CellPresenterCreatingEventArgs e = new CellPresenterCreatingEventArgs();
			e.StartTime = _startTime;
            e.EndTime = _endTime;
            e.Resource = _reference;
			// A handler may set CellPresenter on the event args to supply its own presenter;
			// otherwise a default one is created.
			Calendar.OnCellPresenterCreating(e);

			if (e.CellPresenter != null)
				presenter = e.CellPresenter;
			else
				presenter = new CellPresenter(this.Calendar);

			// Timetable and resource views get simple headerless cells, and only timetable view
			// marks day-unit cells as all-day. Other views show a header.
			if (Calendar.CurrentView == CalendarView.Timetable ||
				Calendar.CurrentView == CalendarView.ResourceView)
			{
				presenter.CellType = CellType.Simple;
				if (Calendar.CurrentView == CalendarView.Timetable)
					presenter.IsAllDayCell = TimeUnit == TimeUnit.Day;
			}
			else
			{
				presenter.CellType = CellType.WithHeader;
			}

			// The cell counts as today when the current time lies in the half-open range from
			// start to end.
			presenter.IsTodayCell = DateTime.Now >= _startTime && DateTime.Now < _endTime;
			presenter.StartTime = _startTime;
			presenter.EndTime = _endTime;
			presenter.Resource = _reference;
			// Requires a non-null parent, since the parent's first date is read here.
			presenter.ParentStartTime = Parent.GetFirstDate();
			presenter.IsPadding = IsPadding;
			presenter.Cell = this;
			presenter.Tag = this;
			// State is initialized only after all the properties above are set, and the created
			// event fires last so handlers see a ready presenter.
			presenter.InitializeState();

			Calendar.OnCellPresenterCreated(new CellPresenterEventArgs(presenter)); 

			return presenter;
		}

		/// <summary>
		/// Disposes the base first, then the presenter if Render created one.
		/// </summary>
		public override void TryDispose()
		{
			base.TryDispose();
			if (presenter != null)
				presenter.TryDispose();
		}

		public override Resource GetResource()
		{
			return _reference;
		}

		/// <summary>
		/// Render copies this flag to the presenter; PaddingDayCell overrides it to return true.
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
			return _startTime;
		}

		public override DateTime GetLastDate()
		{
			return _endTime;
		}

		public override DateTime GetFirstVisibleDate()
		{
			return _startTime;
		}

		public override DateTime GetLastVisibleDate()
		{
			return _endTime;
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

		public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitUnitCell(this);
		}

		public override TimeUnit TimeUnit
		{
			get
			{
				return _timeUnit;
			}
		}

		internal CellPresenter Presenter
		{
			get { return presenter; }
			set { presenter = value; }
		}
	}
}
