/*
 * Models one cell of the calendar's time grid, covering a span from a start time to an end time
 * for an optional resource, and builds the WPF presenter that displays it. The span is either
 * passed in directly or derived from a single date by snapping that date down to the boundary of
 * the cell's time unit; the timetable view uses its configured cell length instead. Render creates
 * and configures the presenter, letting calendar event handlers supply their own. Update then
 * forwards scroll, resize, selection and full refreshes to it, so Render has to run before any
 * selection or full-refresh update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Represents a time unit in the current partition.
    /// </summary>
    internal class UnitCell : Cell
    {
        /// <summary>
        /// Granularity of the cell; it decides how the date-only constructor derives the span and
        /// whether the header may use the first-of-month formats.
        /// </summary>
        private TimeUnit _timeUnit;
        private DateTime _startTime;
        /// <summary>
        /// For date-derived cells this is the start of the following unit, e.g. 10:38:00 for a
        /// minute cell starting at 10:37:00.
        /// </summary>
        private DateTime _endTime;
        private Resource _reference;
        private bool showHeader = true;

        /// <summary>
        /// Set only by Render; Update and GetDateAt dereference it, so they rely on Render having
        /// run first.
        /// </summary>
        private CellPresenter presenter;
        private LinearGradientBrush linearVert, linearHor;

        /// <summary>
        /// Takes the given span as it is, with no snapping to unit boundaries.
        /// </summary>
        public UnitCell(Calendar calendar, ICell parent, DateTime startTime, DateTime endTime, Resource reference, TimeUnit type)
            : base(calendar, parent)
        {
            _timeUnit = type;

            _startTime = startTime;
            _endTime = endTime;
            _reference = reference;
        }

        /// <summary>
        /// Derives the span from any moment inside it, choosing the rule by the current view and
        /// the time unit.
        /// </summary>
        public UnitCell(Calendar calendar, ICell parent, DateTime date, Resource reference, TimeUnit type)
            : base(calendar, parent)
        {
            _timeUnit = type;

            if (calendar.CurrentView == CalendarView.Timetable)
            {
                if (type == TimeUnit.Day)
                {
                    _startTime = date.Date;
                    _endTime = _startTime + new TimeSpan(TimeSpans.Day.Ticks);
                }
                else
                {
                    // Don't use DateTime.Parse here
                    _startTime = new DateTime(date.Ticks - date.Ticks % TimeSpans.Second.Ticks);

                    // Timetable cells other than all-day ones last TimetableSettings.CellTime from
                    // the floored start, rather than one whole unit.
                    _endTime = _startTime + calendar.TimetableSettings.CellTime;
                }
            }
            else
            {
                // Each case floors the date to the start of its unit by subtracting the remainder
                // of the ticks, and sets the end to the start of the next unit. An unrecognised
                // unit leaves both times at the default DateTime value.
                switch (_timeUnit)
                {
                    case TimeUnit.Second:
                        _startTime = new DateTime(date.Ticks - date.Ticks % TimeSpans.Second.Ticks);

                        _endTime = _startTime + new TimeSpan(TimeSpans.Second.Ticks);
                        break;
                    case TimeUnit.Minute:
                        _startTime = new DateTime(date.Ticks - date.Ticks % TimeSpans.Minute.Ticks);

                        _endTime = _startTime + new TimeSpan(TimeSpans.Minute.Ticks);
                        break;
                    case TimeUnit.Hour:
                        _startTime = new DateTime(date.Ticks - date.Ticks % TimeSpans.Hour.Ticks);

                        _endTime = _startTime + new TimeSpan(TimeSpans.Hour.Ticks);
                        break;
                    case TimeUnit.Day:
                        _startTime = date.Date;

                        _endTime = _startTime + new TimeSpan(TimeSpans.Day.Ticks);
                        break;
                    case TimeUnit.Week:
                        _startTime = date.Date;
                        // Steps back one day at a time until reaching the culture's first day of
                        // week, so a Wednesday with Sunday as first day goes back three days; the
                        // end is seven days later.
                        while (_startTime.DayOfWeek != this.Calendar.GetFormatInfo().FirstDayOfWeek)
                            _startTime -= TimeSpans.Day;

                        _endTime = _startTime + new TimeSpan(TimeSpans.FromDays(7).Ticks);
                        break;
                    case TimeUnit.Month:
                        _startTime = new DateTime(date.Date.Year, date.Date.Month, 1);

                        _endTime = _startTime;

                        // Adds the month's length in days, so a 30-day month ends at midnight on
                        // the first of the next month.
                        _endTime += new TimeSpan(TimeSpans.FromDays(
                            DateTime.DaysInMonth(
                                _endTime.Year,
                                _endTime.Month)).Ticks);
                        break;
                    case TimeUnit.Year:
                        _startTime = new DateTime(date.Date.Year, 1, 1);

                        // Next year's first day, since the start's month and day are both 1.
                        _endTime = new DateTime(_startTime.Year + 1, _startTime.Month, _startTime.Day);
                        break;
                    default:
                        break;
                }
            }

            _reference = reference;
        }

        /// <summary>
        /// Builds two dashed gradient brushes in a darker shade of the cell border colour, one
        /// repeating vertically and one horizontally.
        /// </summary>
        private void CreateDottedBrushes()
        {
            Color color = Colors.Black;
            Color empty = Colors.Transparent;

            // Without a solid border brush the dashes stay black.
            if (Calendar.ResourceViewSettings.CellStyle.BorderBrush is SolidColorBrush)
            {                
                Color brush = (Calendar.ResourceViewSettings.CellStyle.BorderBrush as SolidColorBrush).Color;

                byte alpha = brush.A;
                // Halves each channel, keeping the larger half: 200 becomes 100 and 255 becomes
                // 128, while alpha is kept as it is.
                int red = Math.Max(brush.R - brush.R / 2, 0);
                int green = Math.Max(brush.G - brush.G / 2, 0);
                int blue = Math.Max(brush.B - brush.B / 2, 0);

                color = Color.FromArgb(alpha, (byte)red, (byte)green, (byte)blue);
            }

            linearVert = Interop.CreateLinearGradientBrush(color, empty, 0);
            linearVert.SpreadMethod = GradientSpreadMethod.Repeat;
            // Absolute mapping with an end point two units away makes the pattern repeat every two
            // device-independent units, whatever the cell size.
            linearVert.MappingMode = BrushMappingMode.Absolute;
            linearVert.StartPoint = new Point(0, 0);
            linearVert.EndPoint = new Point(0, 2);

            linearHor = Interop.CreateLinearGradientBrush(color, empty, 0);
            linearHor.SpreadMethod = GradientSpreadMethod.Repeat;
            linearHor.MappingMode = BrushMappingMode.Absolute;
            linearHor.StartPoint = new Point(0, 0);
            linearHor.EndPoint = new Point(2, 0);
        }

        /// <summary>
        /// Uses the year format for a day cell on January 1, the month format for a day cell on the
        /// first of any other month, and the general format otherwise. Each result uses the
        /// calendar's format info and is trimmed.
        /// </summary>
        protected virtual string FormatHeader(DateTime cellTime, CellSettings settings)
        {
            // Custom Date and Time Formats http://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
            // If the zero ("0") custom format specifier is the only character in the c, d, e, f, F, 
            // g, h, H, K, m, M, s, t, y, z, or time separator ("") format string, it is interpreted 
            // as a custom format specifier instead of a standard date and time format string. 
            if (_timeUnit == TimeUnit.Day && cellTime.Day == 1)
            {
                if (cellTime.Month == 1)
                    return cellTime.ToString(
                        settings.FirstDayOfYearFormat,
                        Calendar.GetFormatInfo()).Trim();
                else
                    return cellTime.ToString(
                        settings.FirstDayOfMonthFormat,
                        Calendar.GetFormatInfo()).Trim();
            }
            else
            {
                return cellTime.ToString(
                    settings.GeneralFormat,
                    Calendar.GetFormatInfo()).Trim();
            }
        }

        protected virtual void UpdateStyles()
        {
        }

        public override void Update(UpdateType type, object parameter)
        {
            // Each update type is tested against every branch independently, and a type matching
            // none of them does nothing.
            if (type == UpdateType.ScrollView ||
                type == UpdateType.Resize)
            {
                UpdateStyles();
            }

            if (type == UpdateType.UpdateSelection)
            {
                // Resource and timetable views skip the per-cell selection refresh.
                if (Calendar.CurrentView != CalendarView.ResourceView &&
                    Calendar.CurrentView != CalendarView.Timetable)
                {
                    presenter.UpdateSelection();
                }
            }

            if (type == UpdateType.UpdateAll)
            {
                presenter.UpdateHeader();

                // The header text is reassigned only when the presenter has cell settings.
                if (presenter.CellSettings != null)
                    presenter.HeaderText = FormatHeader(_startTime, presenter.CellSettings);

                UpdateStyles();
            }
        }

        /// <summary>
        /// Hit-tests the point against the presenter's bounds relative to the calendar, returning
        /// the cell's start time on a hit and null otherwise.
        /// </summary>
        public override DateTime? GetDateAt(Point point)
        {
            if (Interop.GetRelativeBounds(presenter, Calendar).Contains(point))
                return GetFirstDate();

            return null;
        }

        /// <summary>
        /// Outside the list view every cell is selectable. In the list view a cell qualifies if its
        /// resource is the selected contact, location, task or resource, or if items are grouped by
        /// date.
        /// </summary>
        private bool IsSelectable()
        {
            bool isMultSelect = false;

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

            if (Calendar.RealGroupType == GroupType.ByDate)
            {
                return true;
            }

            return isMultSelect;
        }

        public override FrameworkElement Render()
        {
            CellPresenterCreatingEventArgs args = new CellPresenterCreatingEventArgs();
            args.StartTime = _startTime;
            args.EndTime = _endTime;
            args.Resource = _reference;

            // Handlers of the creating event may supply their own presenter through the args;
            // otherwise a default one is built.
            Calendar.OnCellPresenterCreating(args);
            if (args.CellPresenter != null)
                presenter = args.CellPresenter;
            else
                presenter = new CellPresenter(Calendar);

            // Timetable and resource views use the simple style, and the timetable marks its
            // day-unit cells as all-day; every other view shows a header.
            if (Calendar.CurrentView == CalendarView.Timetable)
            {
                presenter.StyleKey = "Simple";
                presenter.IsAllDayCell = (TimeUnit == TimeUnit.Day);
            }
            else if (Calendar.CurrentView == CalendarView.ResourceView)
            {
                presenter.StyleKey = "Simple";
            }
            else
            {
                presenter.StyleKey = "WithHeader";
            }

            presenter.StartTime = _startTime;
            presenter.EndTime = _endTime;
            presenter.Resource = _reference;
            presenter.ParentStartTime = Parent.GetFirstDate();

            presenter.IsPadding = IsPadding;
            // InitializeState runs only after all properties are assigned, and the created event
            // fires last, so handlers receive a configured presenter.
            presenter.InitializeState();
            Calendar.OnCellPresenterCreated(new CellPresenterEventArgs(presenter));

            return presenter;
        }

        public override Resource GetResource()
        {
            return _reference;
        }

        /// <summary>
        /// False here; derived cells can override it, and Render copies the value onto the
        /// presenter.
        /// </summary>
        public virtual bool IsPadding
        {
            get { return false; }
        }

        public override DateTime GetFirstDate()
        {
            return _startTime;
        }

        /// <summary>
        /// For date-derived cells this is the start of the next unit, not the last moment inside
        /// the cell.
        /// </summary>
        public override DateTime GetLastDate()
        {
            return _endTime;
        }

        /// <summary>
        /// The whole span counts as visible, so the visible bounds match GetFirstDate and
        /// GetLastDate.
        /// </summary>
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
            get { return _timeUnit; }
        }
    }
}
