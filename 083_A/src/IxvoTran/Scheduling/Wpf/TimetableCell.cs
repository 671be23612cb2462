/*
 * Represents one time slot for one resource, bounded by a start and an end. One constructor takes
 * both bounds; the other derives them from a day and a unit by snapping the start down to that
 * unit, and caps the end at DateTime.MaxValue so that building the DateTime does not throw. Build
 * lets the calendar supply a presenter through OnCellPresenterCreating and otherwise creates a
 * CellPresenter, fills it with this cell's bounds, resource and style, and then raises
 * OnCellPresenterCreated. UpdateSymbol and GetTimeFromMousePos dereference that presenter, so they
 * need Build to have run first. Subclasses can override IsPadding and GetHeaderText.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Common.Wpf;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Displays a single cell of a calendar.
    /// </summary>
    internal class TimetableCell : AbstractCell
    {
		private TimeUnit unit;
		private DateTime start;
		private DateTime end;
        private Resource resource;
        private CellPresenter cellPresenter;
        /// <summary>
        /// Both brushes are created only by CreateBrushes.
        /// </summary>
        private LinearGradientBrush rightBrush;
        private LinearGradientBrush topBrush;

		public TimetableCell(Calendar owner, Cell parent, DateTime start, DateTime end, Resource resource, TimeUnit timeUnit)
            : base(owner, parent)
        {
            this.unit = timeUnit;
            this.start = start;
            this.end = end;
            this.resource = resource;
        }

        /// <summary>
        /// In the Timetable view a Day unit covers the whole date, and any other unit starts at day
        /// truncated to the second and ends CellTime later. Other views snap the start to the unit
        /// through the switch below.
        /// </summary>
        public TimetableCell(Calendar owner, Cell parent, DateTime day, Resource resource, TimeUnit timeUnit)
            : base(owner, parent)
        {
            this.unit = timeUnit;

            long ticks = 0;
            long endTicks;
            long max;

			if (owner.CurrentView == CalendarView.Timetable)
			{
				if (timeUnit == TimeUnit.Day)
				{
                    this.start = day.Date;

                    endTicks =
                        (this.start.Ticks + new TimeSpan(Durations.Day.Ticks).Ticks);
                    max = DateTime.MaxValue.Ticks;
        
                    // The sum is computed as a long and capped at DateTime.MaxValue.Ticks, because
                    // a DateTime beyond that limit throws.
                    ticks = Math.Min(endTicks, max);

                    this.end = new DateTime( ticks );
				}
				else
				{
					// Truncates to whole seconds; for example 09:30:15.4 becomes 09:30:15.
					this.start = new DateTime( day.Ticks - day.Ticks % TimeSpan.TicksPerSecond );
                    max = DateTime.MaxValue.Ticks;

                    endTicks = this.start.Ticks + owner.TimetableSettings.CellTime.Ticks; 

                    this.end = new DateTime(Math.Min(endTicks, max));
				}
			}
			else
			{
				switch (unit)
				{
					case TimeUnit.Second:

                        this.start = new DateTime(day.Ticks - day.Ticks % TimeSpan.TicksPerSecond);

                        endTicks = this.start.Ticks + new TimeSpan(Durations.Second.Ticks).Ticks;
                        max = DateTime.MaxValue.Ticks;

                        ticks = Math.Min(endTicks, max);

                        this.end = new DateTime( ticks );

						break;

					case TimeUnit.Minute:

                        // The remainder by TicksPerMinute drops seconds and finer parts, so
                        // 14:37:52 becomes 14:37:00.
                        this.start = new DateTime(day.Ticks - day.Ticks % TimeSpan.TicksPerMinute);

                        endTicks = this.start.Ticks + new TimeSpan(Durations.Minute.Ticks).Ticks;
                        max = DateTime.MaxValue.Ticks;

                        ticks = Math.Min(endTicks, max);

                        this.end = new DateTime( ticks );

						break;

					case TimeUnit.Hour:

                        this.start = new DateTime(day.Ticks - day.Ticks % TimeSpan.TicksPerHour);

                        endTicks = this.start.Ticks + new TimeSpan(Durations.Hour.Ticks).Ticks;
                        max = DateTime.MaxValue.Ticks;

                        ticks = Math.Min(endTicks, max);

                        this.end = new DateTime( ticks );

						break;

					case TimeUnit.Day:

						this.start = day.Date;

                        endTicks = (this.start.Ticks + new TimeSpan(Durations.Day.Ticks).Ticks);
                        max = DateTime.MaxValue.Ticks;

                        ticks = Math.Min(endTicks, max);

                        this.end = new DateTime( ticks );                      

						break;

                    // Starts from midnight and steps both day and ticks back by Durations.Day
                    // until day's weekday equals the culture's FirstDayOfWeek from
                    // Calendar.GetFormat().
                    case TimeUnit.Week:

                        ticks = day.Date.Ticks;

                        while (day.Date.DayOfWeek != Calendar.GetFormat().FirstDayOfWeek)
                        {
                            ticks -= Durations.Day.Ticks;

                            // Stops stepping once another step would go below DateTime.MinValue,
                            // and the Math.Max below keeps the start no earlier than that limit.
                            if (day.Date.Ticks - Durations.Day.Ticks < DateTime.MinValue.Ticks)
                            {
                                break;
                            }

                            day -= Durations.Day;
                        }

                        ticks = Math.Max(ticks, DateTime.MinValue.Ticks);

						this.start = new DateTime(ticks);
                        long weekEndTicks = this.start.Ticks + new TimeSpan(Durations.Days(7).Ticks).Ticks;

                        ticks = Math.Min(weekEndTicks, DateTime.MaxValue.Ticks);

                        this.end = new DateTime(ticks);
                        					
						break;

					case TimeUnit.Month:

						// Starts on the first of the month at midnight, and the end adds
						// Durations.Days of that month's length, for example 28 for February 2023.
						this.start = new DateTime(day.Date.Year, day.Date.Month, 1);
						this.end = this.start;

                        endTicks = this.start.Ticks + new TimeSpan(Durations.Days(
                            DateTime.DaysInMonth( this.end.Year, this.end.Month ) ).Ticks).Ticks;
                        max = DateTime.MaxValue.Ticks;

                        ticks = Math.Min(endTicks, max);

                        this.end = new DateTime(ticks);
						
						break;

					case TimeUnit.Year:

						this.start = new DateTime(day.Date.Year, 1, 1);

                        // In year 9999 the next year cannot be built, so the end becomes
                        // DateTime.MaxValue; otherwise the cell runs from 1 January to the next 1
                        // January.
                        if (day.Date.Year != DateTime.MaxValue.Year)
                        {
                            this.end = new DateTime(this.start.Year + 1, this.start.Month, this.start.Day);
                        }
                        else
                        {
                            this.end = DateTime.MaxValue;
                        } 

						break;
				}
			}

            this.resource = resource;
        }

        /// <summary>
        /// Darkens a solid border colour by subtracting half of each RGB channel and keeping alpha;
        /// for example R = 255 becomes 128 and R = 200 becomes 100. A border brush that is not
        /// solid gives black instead.
        /// </summary>
        private void CreateBrushes()
        {
            Color baseColor = Colors.Black;
            Color transparent = Colors.Transparent;

            if (Calendar.ResourceViewSettings.CellStyle.BorderBrush is SolidColorBrush)
            {
                Color c = (Calendar.ResourceViewSettings.CellStyle.BorderBrush as SolidColorBrush).Color;

                int a = c.A;
                int r = Math.Max(c.R - c.R / 2, 0);
                int g = Math.Max(c.G - c.G / 2, 0);
                int b = Math.Max(c.B - c.B / 2, 0);

                baseColor = Color.FromArgb((byte)a, (byte)r, (byte)g, (byte)b);
            }
 
            topBrush = DrawBlockBuilder.GetGradientBrush(baseColor, transparent, 0.0);
            topBrush.SpreadMethod = GradientSpreadMethod.Repeat;
            // With absolute mapping and Repeat, the gradient repeats every 2 units down the top
            // brush and across the right brush.
            topBrush.MappingMode = BrushMappingMode.Absolute;
            topBrush.StartPoint = new Point( 0, 0);
            topBrush.EndPoint = new Point( 0, 2 );

            rightBrush = DrawBlockBuilder.GetGradientBrush(baseColor, transparent, 0.0);
            rightBrush.SpreadMethod = GradientSpreadMethod.Repeat;
            rightBrush.MappingMode = BrushMappingMode.Absolute;
            rightBrush.StartPoint = new Point(0, 0);
            rightBrush.EndPoint = new Point( 2, 0 );
        }

        /// <summary>
        /// For the Day unit, 1 January uses FirstDayOfYearFormat, any other first of a month uses
        /// FirstDayOfMonthFormat, and every other case uses GeneralFormat.
        /// </summary>
        protected virtual string GetHeaderText(DateTime time, CellSettings cell)
        {
            if (unit == TimeUnit.Day)
            {
                if( time.Day == 1 )
                {
                    if( time.Month == 1 )
                        return time.ToString(cell.FirstDayOfYearFormat, Calendar.GetFormat()).Trim();

                    return time.ToString(cell.FirstDayOfMonthFormat, Calendar.GetFormat()).Trim();
                }
            }

            return time.ToString(cell.GeneralFormat, Calendar.GetFormat()).Trim();
        }

        public override void UpdateSymbol(ModelProperty prop, object value)
        {
            // The horizontal header is refreshed only for views other than ResourceView and
            // Timetable.
            if (prop == ModelProperty.ViewType)
            {
                if ((Calendar.CurrentView != CalendarView.ResourceView) &&
                    (Calendar.CurrentView != CalendarView.Timetable))
                {
                    cellPresenter.UpdateHorizontalHeader();
                }
            }

            // A selection change refreshes the symbol and background, and recomputes the header
            // text only when cell settings are present.
            if (prop == ModelProperty.SelectedResource ||
                prop == ModelProperty.SelectedItem)
            {
                cellPresenter.UpdateSymbol();
                cellPresenter.UpdateBackgroud();

                if (cellPresenter.CellSettings != null)
                {
                    cellPresenter.HeaderText = GetHeaderText(start, cellPresenter.CellSettings);
                }
            }
        }

        /// <summary>
        /// Returns the cell's start for any point inside the presenter's rectangle from
        /// GetTransformedRect, with no finer time resolution, and null for any other point.
        /// </summary>
        public override DateTime? GetTimeFromMousePos(Point pt)
        {
            Rect r = DrawBlockBuilder.GetTransformedRect(cellPresenter, Calendar);

            if (r.Contains(pt))
                return StartTime;

            return null;
        }

        /// <summary>
        /// Outside the List view every cell is visible. In the List view a cell is shown when its
        /// resource matches the matching selection slot; a Contact that does not match
        /// Selection.Contact is still compared with Selection.Resource. Otherwise the cell is shown
        /// only when no grouping is active.
        /// </summary>
        private bool ShouldBeVisible()
        {
            if (Calendar.CurrentView != CalendarView.List)
                return true;

            if (this.resource is Contact)
                if (this.resource == Calendar.Selection.Contact)
                    return true;

            if (this.resource is Location)
                if (this.resource == Calendar.Selection.Location)
                    return true;

            if (this.resource is Task)
                if (this.resource == Calendar.Selection.Task)
                    return true;

            if (this.resource != null)
                if (this.resource == Calendar.Selection.Resource)
                    return true;

            return Calendar.RealGroupType == GroupType.None;
        }

        public override FrameworkElement Build()
        {
            CellPresenterCreatingEventArgs args = new CellPresenterCreatingEventArgs();

            args.StartTime = this.start;
            args.EndTime = this.end;
            args.Resource = this.resource;

            Calendar.OnCellPresenterCreating(args);

            if (args.CellPresenter != null) // user created
                cellPresenter = args.CellPresenter;
            else
                cellPresenter = new CellPresenter(Calendar);

            if (Calendar.CurrentView == CalendarView.Timetable ||
                Calendar.CurrentView == CalendarView.ResourceView)
			{
                cellPresenter.StyleKey = "DefaultTimetableCell";

				if (Calendar.CurrentView == CalendarView.Timetable)
					cellPresenter.IsAllDayCell = TimeUnit == TimeUnit.Day;
			}
			else
                cellPresenter.StyleKey = "DefaultMonthCell";

            // The range is half-open: DateTime.Now equal to end is not counted as today.
            cellPresenter.IsTodayCell = (System.DateTime.Now >= start && System.DateTime.Now < end);
            cellPresenter.StartTime = this.start;
            cellPresenter.EndTime = this.end;
            cellPresenter.Resource = this.resource;
            // Reads Parent.StartTime, so a parent must be set before Build.
            cellPresenter.ParentStartTime = Parent.StartTime;
            cellPresenter.IsPadding = IsPadding;
            cellPresenter.Cell = this;
            cellPresenter.Tag = this;

            // Update runs only after every property above has been set, so the presenter refreshes
            // with this cell's final values.
            cellPresenter.Update();

            Calendar.OnCellPresenterCreated(new CellPresenterEventArgs(cellPresenter));

            return cellPresenter;
        }

        /// <summary>
        /// The presenter is disposed only if Build or the Presenter setter has assigned one.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (cellPresenter != null)
            {
                cellPresenter.Dispose();
            }
        }

        public override Resource Resource
        {
            get
            {
                return resource;
            }
        }

        public virtual bool IsPadding
        {
            get { return false; }
        }

        public override DateTime StartTime
        {
            get { return start; }
        }

        public override DateTime EndTime
        {
            get { return end; }
        }

        /// <summary>
        /// A timetable cell acts as its own parent range, so the parent bounds equal the cell's own
        /// bounds; DayColumn reads its parent times from these.
        /// </summary>
        public override DateTime ParentStartTime
        {
            get 
            { 
                return start; 
            }
        }

        public override DateTime ParentEndTime
        {
            get
            {
                return end; 
            }
        }

        bool showHeader = true;

        public bool ShowHeader
        {
            get { return showHeader; }
            set { showHeader = value; }
        }

        public override void Accept(CellVisitor visitor)
        {
            visitor.Visit(this);
        }

		public override TimeUnit TimeUnit
		{
			get { return unit; }
		}

        internal CellPresenter Presenter
        {
            get
            {
                return cellPresenter;
            }
            set
            {
                cellPresenter = value;
            }
        }
	}
}
