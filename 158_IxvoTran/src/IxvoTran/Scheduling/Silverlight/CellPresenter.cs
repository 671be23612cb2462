/*
 * Shows one calendar cell of a Silverlight calendar control and keeps its look in step with the
 * calendar's current view, the selection and the cell's own time span. ApplyCell binds a UnitCell:
 * it writes the cell's times, resource and padding flag into dependency properties, whose change
 * callbacks copy the values into private fields, and then calls RefreshCell. RefreshCell
 * recomputes selection, z-index, body and header styles, and header layout and text, all from
 * those fields and the owning Calendar's settings. Because the fields are filled by property
 * callbacks, the properties must be set before RefreshCell runs. Three style-key properties and
 * CellType together choose the control template, which is loaded once per key change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// A Control that stands for one UnitCell; most of its state is exposed as dependency
    /// properties so the template can bind to it, and several of them have private fields that the
    /// styling and selection methods read.
    /// </summary>
    public class CellPresenter : Control
    {
        /// <summary>
        /// The owner type for every registration below and the DefaultStyleKey set in the
        /// constructor; it is assigned first in the static constructor because every Register call
        /// passes it as the owner.
        /// </summary>
        private static readonly Type ThisType;

        /// <summary>
        /// Registers all dependency properties. Properties with a change callback either copy the
        /// new value into a private field or start a recompute; the rest are plain values bound by
        /// the template.
        /// </summary>
        static CellPresenter()
        {
            ThisType = typeof(CellPresenter);
            // The change callback copies the value into the calendar field, which the styling and
            // selection methods read instead of calling GetValue.
            CalendarProperty =
                DependencyProperty.Register(
                "Calendar",
                typeof(Calendar),
                ThisType,
                new PropertyMetadata(null, new PropertyChangedCallback(OnCalendarChanged)));
            // A new CellSettings value reapplies the styles and recomputes the header, because
            // header size, position and formats come from these settings.
            CellSettingsProperty =
                DependencyProperty.Register(
                "CellSettings",
                typeof(CellSettings),
                ThisType,
                new PropertyMetadata(null, new PropertyChangedCallback(OnCellSettingsChanged)));
            // When this changes, OnCurrentViewChanged calls UpdateCellSettings, so the presenter
            // picks up the settings object that belongs to the new view.
            CurrentViewProperty =
                DependencyProperty.Register(
                "CurrentView",
                typeof(CalendarView?),
                ThisType,
                new PropertyMetadata(new PropertyChangedCallback(OnCurrentViewChanged)));
            // A change to CellStyle recomputes CellMargin, because the margin is derived from the
            // style's Margin.
            CellStyleProperty =
                DependencyProperty.Register(
                "CellStyle",
                typeof(CalendarStyle),
                ThisType,
                new PropertyMetadata(new PropertyChangedCallback(OnCellStyleChanged)));
            // Has no metadata and so no callback; only UpdateCellMargin writes it.
            CellMarginProperty =
                DependencyProperty.Register(
                "CellMargin",
                typeof(Thickness),
                ThisType,
                null);
            CellHeaderStyleProperty =
                DependencyProperty.Register(
                "CellHeaderStyle",
                typeof(CalendarStyle),
                ThisType,
                new PropertyMetadata(null));
            // StartTime and EndTime copy into startTime and endTime and then call the virtual
            // hooks, so subclasses are told after the fields are current.
            StartTimeProperty =
                DependencyProperty.Register(
                "StartTime",
                typeof(DateTime),
                ThisType,
                new PropertyMetadata(default(DateTime),
                new PropertyChangedCallback(OnStartTimeChanged)));
            EndTimeProperty =
                DependencyProperty.Register(
                "EndTime",
                typeof(DateTime),
                ThisType,
                new PropertyMetadata(default(DateTime),
                new PropertyChangedCallback(OnEndTimeChanged)));
            // Holds the first date of the cell's parent, as set by ApplyCell; it has no callback.
            ParentStartTimeProperty =
                DependencyProperty.Register(
                "ParentStartTime",
                typeof(DateTime),
                ThisType,
                new PropertyMetadata(default(DateTime)));
            // Copied into the resource field, which UpdateIsSelected passes to
            // ItemHelper.IsSelectableCellFast.
            ResourceProperty =
                DependencyProperty.Register(
                "Resource",
                typeof(Resource),
                ThisType,
                new PropertyMetadata(null, new PropertyChangedCallback(OnResourceChanged)));
            // Copied into isPadding, which ApplyCellStyles uses to give month padding days their
            // own style.
            IsPaddingProperty =
                DependencyProperty.Register(
                "IsPadding",
                typeof(bool),
                ThisType,
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsPaddingChanged)));
            // When true, UpdateZIndex leaves the z-index alone. It is separate from IsTodayCell,
            // which ApplyCell sets.
            IsTodayProperty =
                DependencyProperty.Register(
                "IsToday",
                typeof(bool),
                ThisType,
                new PropertyMetadata(false));
            // Copied into isStaticallySelected; UpdateIsSelected compares its new result with that
            // field to decide whether anything changed.
            IsSelectedProperty =
                DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                ThisType,
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsSelectedChanged)));
            // Defaults to true, which matches the canSelect field's initializer, so the field and
            // the property agree before the first change.
            CanSelectProperty =
                DependencyProperty.Register(
                "CanSelect",
                typeof(bool),
                ThisType,
                new PropertyMetadata(true, new PropertyChangedCallback(OnCanSelectChanged)));
            // All three style-key properties share OnStyleKeysChanged, so changing any of them
            // re-resolves the template through UpdateStyleKey.
            StyleKeySimpleProperty =
                DependencyProperty.Register(
                "StyleKeySimple",
                typeof(string),
                ThisType,
                new PropertyMetadata(null, new PropertyChangedCallback(OnStyleKeysChanged)));
            StyleKeyWithHeaderProperty =
                DependencyProperty.Register(
                "StyleKeyWithHeader",
                typeof(string),
                ThisType,
                new PropertyMetadata(null, new PropertyChangedCallback(OnStyleKeysChanged)));
            StyleKeyTodayProperty =
                DependencyProperty.Register(
                "StyleKeyToday",
                typeof(string),
                ThisType,
                new PropertyMetadata(null, new PropertyChangedCallback(OnStyleKeysChanged)));
            HeaderTextProperty =
                DependencyProperty.Register(
                "HeaderText",
                typeof(string),
                ThisType,
                new PropertyMetadata(null));
            HeaderHorizontalAlignmentProperty =
                DependencyProperty.Register(
                "HeaderHorizontalAlignment",
                typeof(HorizontalAlignment),
                ThisType,
                new PropertyMetadata(HorizontalAlignment.Left));
            HeaderVerticalAlignmentProperty =
                DependencyProperty.Register(
                "HeaderVerticalAlignment",
                typeof(VerticalAlignment),
                ThisType,
                new PropertyMetadata(VerticalAlignment.Top));
            // HeaderWidth and HeaderHeight start at 0.0; UpdateHeader later writes either a size
            // or NaN, which lets that dimension size automatically.
            HeaderWidthProperty =
                DependencyProperty.Register(
                "HeaderWidth",
                typeof(double),
                ThisType,
                new PropertyMetadata(0.0));
            HeaderHeightProperty =
                DependencyProperty.Register(
                "HeaderHeight",
                typeof(double),
                ThisType,
                new PropertyMetadata(0.0));
            HeaderTextRotationProperty =
                DependencyProperty.Register(
                "HeaderTextRotation",
                typeof(double),
                ThisType,
                new PropertyMetadata(0.0));
            // Written by ApplyCellStyles from the chosen style's Background, or from a week or
            // month alternating brush when one is set.
            BackgroundProperty =
                DependencyProperty.Register(
                "Background",
                typeof(Brush),
                ThisType,
                new PropertyMetadata(null));
            IsAllDayCellProperty =
                DependencyProperty.Register(
                "IsAllDayCell",
                typeof(bool),
                ThisType,
                new PropertyMetadata(false));
            IsTodayCellProperty =
                DependencyProperty.Register(
                "IsTodayCell",
                typeof(bool),
                ThisType,
                new PropertyMetadata(false));
            // Defaults to Visible, but the constructor calls UpdateHiddenItemsCue while
            // hasHiddenItems is still false, so a new presenter starts with the cue Collapsed.
            HiddenItemsCueVisibilityProperty =
                DependencyProperty.Register(
                "HiddenItemsCueVisibility",
                typeof(Visibility),
                ThisType,
                new PropertyMetadata(Visibility.Visible));
        }

        /// <summary>
        /// Private copy of CanSelect; UpdateIsSelected reads it and yields false for every view
        /// when it is false.
        /// </summary>
        bool canSelect = true;

        /// <summary>
        /// The style key whose Style was last applied. UpdateStyleKey compares against it so the
        /// resource lookup and the Style assignment only happen when the key really changes.
        /// </summary>
        private string styleKeyCell;
        /// <summary>
        /// Backing field for CellType; UpdateStyleKey maps it to one of the three style keys.
        /// </summary>
        private CellStyle2 cellType;
        /// <summary>
        /// The bound UnitCell. FormatHeaderText reads its TimeUnit, and the Timetable branch of
        /// ApplyCellStyles reads its Parent.
        /// </summary>
        private UnitCell cell;
        /// <summary>
        /// Set through HasHiddenItems; it feeds UpdateHiddenItemsCue.
        /// </summary>
        private bool hasHiddenItems;
        private Calendar calendar;
        /// <summary>
        /// Mirrors IsSelected. It chooses the selected styles in ApplyCellStyles and the z-index in
        /// UpdateZIndex.
        /// </summary>
        private bool isStaticallySelected;
        private bool isPadding;
        private DateTime startTime;
        private DateTime endTime;
        private Resource resource;

        #region Constructors

        /// <summary>
        /// Initializes new instance of the <see cref="CellPresenter"/> class.
        /// </summary>
        /// <param name="calendar">The <see cref="Calendar"/> instance that owns this cell presenter.</param>
        public CellPresenter(Calendar calendar)
        {
            // Makes the default style lookup use this control's type.
            DefaultStyleKey = ThisType;

            // Each assignment fires OnStyleKeysChanged, so UpdateStyleKey already runs here,
            // before any cell is applied, and resolves a Style for whichever key the current
            // cellType selects; if that resource is missing it throws ArgumentException.
            StyleKeySimple = "ctCellSimpleTemplate";
            StyleKeyWithHeader = "ctCellWithHeaderTemplate";
            StyleKeyToday = "ctCellTodayTemplate";

            // Must come before UpdateHiddenItemsCue and CurrentView: the first reads
            // Calendar.ItemSettings, and the second's callback reads the calendar field that
            // OnCalendarChanged fills.
            Calendar = calendar;

            UpdateHiddenItemsCue();

            // When the value changes, OnCurrentViewChanged runs UpdateCellSettings, which fills
            // CellSettings for month, week-range and list views. For other views CellSettings
            // keeps its value, and UpdateHeader returns early while it is null.
            CurrentView = calendar.CurrentView;

            // Keeps the cell out of keyboard tab navigation.
            IsTabStop = false;
        }

        #endregion

        #region Presenters

        /// <summary>
        /// Binds this presenter to a view element. Anything other than a UnitCell is ignored and no
        /// state changes. Timetable and ResourceView cells get the Simple template and all other
        /// views get WithHeader. IsAllDayCell is written only in Timetable, where a Day time unit
        /// marks the all-day row; in ResourceView it keeps whatever value it had before.
        /// </summary>
        internal void ApplyCell(IViewElement interval)
        {
            var cell = interval as UnitCell;
            if (cell == null)
                return;

            if (Calendar.CurrentView == CalendarView.Timetable ||
                Calendar.CurrentView == CalendarView.ResourceView)
            {
                CellType = CellStyle2.Simple;
                if (Calendar.CurrentView == CalendarView.Timetable)
                  IsAllDayCell = (interval.TimeUnit == TimeUnit.Day);
            }
            else
            {
                CellType = CellStyle2.WithHeader;
            }

            if (interval != null)
            {
                // The today test is half-open. For a cell from 09:00 to 09:30 of the current day,
                // it is true at 09:00 and at 09:29, and false at 09:30.
                IsTodayCell = DateTime.Now >= interval.GetFirstDate() &&
                              DateTime.Now < interval.GetLastDate();
                // These are set before RefreshCell because their callbacks fill startTime,
                // endTime, resource and isPadding, which UpdateIsSelected and ApplyCellStyles
                // read.
                StartTime = interval.GetFirstDate();
                EndTime = interval.GetLastDate();
                Resource = interval.GetResource();
                // Reads interval.Parent without a check, so every bound element needs a parent.
                ParentStartTime = interval.Parent.GetFirstDate();
                IsPadding = interval is PaddingDay;
                // Cell must be set before RefreshCell: ApplyCellStyles reads Cell.Parent in
                // Timetable view, and UpdateHeader only writes HeaderText when a cell is bound.
                Cell = cell;

                // Two-way link: the cell can reach its presenter, and Tag carries the cell for
                // code that only holds the element.
                Cell.Presenter = this;
                Tag = Cell;
            }
            else
            {
                Cell.Presenter = null;
                Cell = null;
                Tag = null;
            }

            // Styles, selection and header are settled first, so handlers of the created event see
            // a presenter that is already fully set up.
            RefreshCell();
            Calendar.OnCellPresenterCreated(new CellPresenterEventArgs(this));
        }

        /// <summary>
        /// Derives CellMargin from CellStyle.Margin and leaves CellMargin unchanged while CellStyle
        /// is null. It runs from OnCellStyleChanged, so it follows each style change that
        /// ApplyCellStyles makes.
        /// </summary>
        internal void UpdateCellMargin()
        {
            CalendarStyle style = CellStyle;
            if (style == null)
                return;

            // Timetable cells other than all-day ones leave room for the column band on the
            // leading edge and pull in the opposite edges by one pixel.
            if (Calendar.CurrentView == CalendarView.Timetable && !IsAllDayCell)
            {
                TimetableSettings timetableSettings = Calendar.TimetableSettings;

                // Thickness is a struct, so m is a copy and changing it leaves the shared style's
                // Margin untouched. For example, a ColumnBandSize of 5, a horizontal orientation
                // and a zero style margin give Left 6, Right -1, Bottom -1.
                Thickness m = style.Margin;
                if (timetableSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                {
                    m.Left += timetableSettings.ColumnBandSize + 1;
                    m.Right -= 1;
                    m.Bottom -= 1;
                }
                else
                {
                    m.Top += timetableSettings.ColumnBandSize + 1;
                    m.Bottom -= 1;
                    m.Right -= 1;
                }

                CellMargin = m;
            }
            else
            {
                CellMargin = style.Margin;
            }
        }

        /// <summary>
        /// Finds the optional template part named HiddenCue. Clicking it raises
        /// Calendar.OnHiddenItemClick with StartTime read at click time, so the handler reports the
        /// cell that is bound at that moment. A template without the part just gets no handler.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var hiddenCue = GetTemplateChild("HiddenCue") as FrameworkElement;
            if (hiddenCue != null)
                hiddenCue.MouseLeftButtonDown += (s, e) =>
                Calendar.OnHiddenItemClick(new DateEventArgs(StartTime, Rect.Empty));
        }

        #endregion

        #region CellSettings Dependency Property

        /// <summary>
        /// Gets the associated Calendar instance.
        /// </summary>
        public Calendar Calendar
        {
            // The setter is private, so the Calendar passed to the constructor is the only value
            // this class assigns.
            get { return (Calendar)GetValue(CalendarProperty); }
            private set { SetValue(CalendarProperty, value); }
        }
        public static readonly DependencyProperty CalendarProperty;
        /// <summary>
        /// Keeps the private calendar field equal to the property.
        /// </summary>
        private static void OnCalendarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).calendar = e.NewValue as Calendar;
        }

        /// <summary>
        /// Written only by UpdateCellSettings; its callback reapplies the styles and the header.
        /// </summary>
        private static readonly DependencyProperty CellSettingsProperty;

        /// <summary>
        /// Gets the settings of the cell in the current view.
        /// </summary>
        public CellSettings CellSettings
        {
            get { return (CellSettings)GetValue(CellSettingsProperty); }
            private set { SetValue(CellSettingsProperty, value); }
        }

        /// <summary>
        /// ApplyCellStyles comes first so the style choice is current before UpdateHeader lays out
        /// the header.
        /// </summary>
        private static void OnCellSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CellPresenter cellPresenter = (d as CellPresenter);
            cellPresenter.ApplyCellStyles();
            cellPresenter.UpdateHeader();
        }

        #endregion

        #region CurrentView Dependency Property

        private static readonly DependencyProperty CurrentViewProperty;

        /// <summary>
        /// Private and used only to trigger UpdateCellSettings through its callback. The rest of
        /// the code reads calendar.CurrentView directly.
        /// </summary>
        private CalendarView CurrentView
        {
            get { return (CalendarView)GetValue(CurrentViewProperty); }
            set { SetValue(CurrentViewProperty, value); }
        }

        private static void OnCurrentViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).UpdateCellSettings();
        }

        /// <summary>
        /// Picks CellSettings from the calendar's settings for the current view: DaySettings for
        /// Month and SingleMonth, and CellSettings for WeekRange and List. Timetable and
        /// ResourceView match no branch, so the previous value stays.
        /// </summary>
        internal void UpdateCellSettings()
        {
            CalendarView view = calendar.CurrentView;

            if (view == CalendarView.Month ||
                view == CalendarView.SingleMonth)
                CellSettings = calendar.MonthSettings.DaySettings;
            else if (view == CalendarView.WeekRange)
                CellSettings = calendar.WeekRangeSettings.CellSettings;
            else if (view == CalendarView.List)
                CellSettings = calendar.ListViewSettings.CellSettings;
        }

        #endregion

        #region Header

        /// <summary>
        /// The order matters: UpdateIsSelected refreshes isStaticallySelected, which UpdateZIndex
        /// and ApplyCellStyles then read. Its return value is ignored here, so everything is
        /// recomputed even when the selection did not change.
        /// </summary>
        internal void RefreshCell()
        {
            UpdateIsSelected();

            UpdateZIndex();
            ApplyCellStyles();
            UpdateHeader();
        }

        /// <summary>
        /// Setting CellStyle to null fires OnCellStyleChanged, but UpdateCellMargin returns early,
        /// so CellMargin keeps its last value.
        /// </summary>
        internal void ClearStyles()
        {
            CellHeaderStyle = null;
            CellStyle = null;
        }

        /// <summary>
        /// Chooses the body style and the header style from the view and the cell's state, then
        /// sets Background. In month views the order of precedence is selected, then padding, then
        /// a normal day. If the view matches no branch, both styles become null and Background is
        /// not touched.
        /// </summary>
        internal void ApplyCellStyles()
        {
            CalendarStyle derived = null;
            CalendarStyle headerStyle = null;

            CalendarView view = calendar.CurrentView;

            if (view == CalendarView.Month || view == CalendarView.SingleMonth)
            {
                if (isStaticallySelected)
                {
                    derived = calendar.MonthSettings.SelectedElementsStyle;
                    headerStyle = calendar.MonthSettings.SelectedElementsHeaderStyle;
                }
                else if (isPadding)
                {
                    derived = calendar.MonthSettings.PaddingDaysStyle;
                    headerStyle = calendar.MonthSettings.PaddingDaysHeaderStyle;
                }
                else
                {
                    derived = calendar.MonthSettings.DaySettings.CalendarStyle;
                    headerStyle = calendar.MonthSettings.DaySettings.HeaderStyle;
                }

                // The chosen style must not be null here, because its Background is read without a
                // check.
                Background = derived.Background;
            }
            else if (view == CalendarView.WeekRange)
            {
                if (isStaticallySelected)
                {
                    derived = calendar.WeekRangeSettings.SelectedElementsStyle;
                    headerStyle = calendar.WeekRangeSettings.SelectedElementsHeaderStyle;
                }
                else
                {
                    derived = calendar.WeekRangeSettings.CellSettings.CalendarStyle;
                    headerStyle = calendar.WeekRangeSettings.CellSettings.HeaderStyle;
                }

                Background = derived.Background;

                // Alternating month brushes only apply to cells that are not selected, and only
                // when the brush is set. A month is always 1 to 12, so exactly one of the two
                // tests passes; for example month 3 is odd and uses OddMonthsBrush.
                if (!isStaticallySelected)
                {
                    if (startTime.Month % 2 == 0)
                    {
                        if (calendar.WeekRangeSettings.EvenMonthsBrush != null)
                            Background = calendar.WeekRangeSettings.EvenMonthsBrush;
                    }
                    if (startTime.Month % 2 == 1)
                    {
                        if (calendar.WeekRangeSettings.OddMonthsBrush != null)
                            Background = calendar.WeekRangeSettings.OddMonthsBrush;
                    }
                }
            }
            else if (view == CalendarView.List)
            {
                if (isStaticallySelected)
                {
                    derived = calendar.ListViewSettings.SelectedElementsStyle;
                    headerStyle = calendar.ListViewSettings.SelectedElementsHeaderStyle;
                }
                else
                {
                    derived = calendar.ListViewSettings.CellSettings.CalendarStyle;
                    headerStyle = calendar.ListViewSettings.CellSettings.HeaderStyle;
                }

                Background = derived.Background;
                if (!isStaticallySelected)
                {
                    // List view alternates by the week number of startTime. For example, week 7
                    // gives a remainder of 1 and uses OddWeeksBrush if it is set; otherwise the
                    // style's Background stays.
                    if (calendar.GetWeekNumber(startTime) % 2 == 0)
                    {
                        if (calendar.ListViewSettings.EvenWeeksBrush != null)
                            Background = calendar.ListViewSettings.EvenWeeksBrush;
                    }
                    if (calendar.GetWeekNumber(startTime) % 2 == 1)
                    {
                        if (calendar.ListViewSettings.OddWeeksBrush != null)
                            Background = calendar.ListViewSettings.OddWeeksBrush;
                    }
                }
            }
            else if (view == CalendarView.Timetable)
            {
                // Timetable starts from CellStyle for both body and header. The work-time check
                // may replace it, and an all-day cell overrides both, because its assignment comes
                // last.
                derived = calendar.TimetableSettings.CellStyle;
                headerStyle = calendar.TimetableSettings.CellStyle;

                var timetableSettings = calendar.TimetableSettings;
                // The default work hours come from WorkTimeStart and WorkTimeEnd. A ScheduleColumn
                // parent can override them by its ColumnIndex when the per-column lists are long
                // enough; with two entries in WorkTimeStarts, column 3 falls back to the default.
                TimeSpan start = timetableSettings.WorkTimeStart;
                TimeSpan end = timetableSettings.WorkTimeEnd;

                var column = Cell.Parent as ScheduleColumn;

                if (column != null)
                {
                    if (column.ColumnIndex < timetableSettings.WorkTimeStarts.Count)
                        start = timetableSettings.WorkTimeStarts[column.ColumnIndex];
                    if (column.ColumnIndex < timetableSettings.WorkTimeEnds.Count)
                        end = timetableSettings.WorkTimeEnds[column.ColumnIndex];
                }

                // A cell counts as work time only when it lies wholly inside the hours measured
                // from the day of startTime and ShowWorkTime is on. With hours from 09:00 to
                // 17:00, a cell from 16:30 to 17:00 qualifies, but one from 17:00 to 17:30 does
                // not, because its end is past 17:00.
                if (startTime >= startTime.Date.Add(start) &&
                    endTime <= startTime.Date.Add(end) &&
                    timetableSettings.ShowWorkTime)
                {
                    derived = timetableSettings.WorkTimeCellStyle;
                    headerStyle = timetableSettings.WorkTimeCellStyle;
                }

                if (IsAllDayCell)
                {
                    derived = timetableSettings.SubHeaderStyle;
                    headerStyle = timetableSettings.SubHeaderStyle;
                }

                Background = derived.Background;
            }
            else if (view == CalendarView.ResourceView)
            {
                // In ResourceView a cell whose start falls on either of the calendar's two weekend
                // days gets WeekendStyle for both body and header.
                if (startTime.DayOfWeek == calendar.FirstWeekendDay ||
                    startTime.DayOfWeek == calendar.SecondWeekendDay)
                {
                    derived = calendar.ResourceViewSettings.WeekendStyle;
                    headerStyle = calendar.ResourceViewSettings.WeekendStyle;
                }
                else
                {
                    derived = calendar.ResourceViewSettings.CellStyle;
                    headerStyle = calendar.ResourceViewSettings.CellStyle;
                }

                Background = derived.Background;
            }

            // Assigning CellStyle fires OnCellStyleChanged only when the value differs, so the
            // margin is recomputed only on a real style change.
            CellStyle = derived;
            CellHeaderStyle = headerStyle;
        }

        /// <summary>
        /// Updates the "Static Selection" aspect of the CellPresenter IsSelected property.
        /// </summary>
        /// <returns>True if presenter selected property changed; false otherwise.</returns>
        private bool UpdateIsSelected()
        {
            // Month, SingleMonth and WeekRange test only whether the selection contains startTime.
            // List, Timetable and ResourceView test whether it overlaps the whole span from
            // startTime to endTime. Each case also needs IsSelectableCellFast for the cell's
            // resource. When canSelect is false the result is false, so a selected cell is
            // cleared.
            CalendarView view = calendar.CurrentView;
            bool selected = false;

            if (canSelect)
            {
                if (view == CalendarView.Month ||
                    view == CalendarView.SingleMonth)
                {
                    if (calendar.Selection.Contains(startTime))
                    {
                        if (ItemHelper.IsSelectableCellFast(view, calendar, resource))
                            selected = true;
                    }
                }
                else if (view == CalendarView.WeekRange)
                {
                    if (calendar.Selection.Contains(startTime))
                    {
                        if (ItemHelper.IsSelectableCellFast(view, calendar, resource))
                            selected = true;
                    }
                }
                else if (view == CalendarView.List)
                {
                    if (calendar.Selection.Intersects(startTime, endTime))
                    {
                        if (ItemHelper.IsSelectableCellFast(view, calendar, resource))
                            selected = true;
                    }
                }
                else if (view == CalendarView.Timetable)
                {
                    selected = calendar.Selection.Intersects(startTime, endTime) &&
                        ItemHelper.IsSelectableCellFast(view, calendar, resource);
                }
                else if (view == CalendarView.ResourceView)
                {
                    selected = calendar.Selection.Intersects(startTime, endTime) &&
                        ItemHelper.IsSelectableCellFast(view, calendar, resource);
                }
            }

            // IsSelected is written only on a change; its callback updates isStaticallySelected.
            // The true result tells callers that styles and z-index must follow.
            if (selected == isStaticallySelected)
                return false;

            IsSelected = selected;
            return true;
        }

        /// <summary>
        /// Cheaper than RefreshCell: z-index and styles are redone only when the selection state
        /// really changed, and the header is left alone.
        /// </summary>
        internal void RefreshSelection()
        {
            if (!UpdateIsSelected())
                return;

            UpdateZIndex();
            ApplyCellStyles();
        }

        /// <summary>
        /// Cells whose IsToday is true keep their z-index. Otherwise a selected cell gets -1, which
        /// puts it above unselected cells at -2.
        /// </summary>
        internal void UpdateZIndex()
        {
            if (IsToday)
                return;

            if (isStaticallySelected)
                ElementExtensions.SetZIndex(this, -1);
            else
                ElementExtensions.SetZIndex(this, -2);
        }

        /// <summary>
        /// Lays out the header from CellSettings.HeaderSize and HeaderPosition and returns early
        /// while CellSettings is null. A size of 0 or less leaves both dimensions NaN and
        /// stretched. Position.None gives a zero-sized header. For example, a size of 20 with Top
        /// gives HeaderHeight 20, NaN width and horizontal stretch. A position matching no branch
        /// keeps the previous layout.
        /// </summary>
        internal void UpdateHeader()
        {
            CellSettings settings = this.CellSettings;
            if (settings == null)
                return;

            int headerSize = settings.HeaderSize;
            Position headerPosition = settings.HeaderPosition;

            if (headerSize <= 0)
            {
                HeaderWidth = double.NaN;
                HeaderHeight = double.NaN;
                HeaderVerticalAlignment = VerticalAlignment.Stretch;
                HeaderHorizontalAlignment = HorizontalAlignment.Stretch;
            }
            else if (headerPosition == Position.None)
            {
                HeaderWidth = 0;
                HeaderHeight = 0;
                HeaderVerticalAlignment = VerticalAlignment.Top;
                HeaderHorizontalAlignment = HorizontalAlignment.Left;
            }
            else if (headerPosition == Position.Left)
            {
                HeaderVerticalAlignment = VerticalAlignment.Stretch;
                HeaderHorizontalAlignment = HorizontalAlignment.Left;
                HeaderWidth = headerSize;
                HeaderHeight = double.NaN;
            }
            else if (headerPosition == Position.Right)
            {
                HeaderVerticalAlignment = VerticalAlignment.Stretch;
                HeaderHorizontalAlignment = HorizontalAlignment.Right;
                HeaderWidth = headerSize;
                HeaderHeight = double.NaN;
            }
            else if (headerPosition == Position.Top)
            {
                HeaderVerticalAlignment = VerticalAlignment.Top;
                HeaderHorizontalAlignment = HorizontalAlignment.Stretch;
                HeaderWidth = double.NaN;
                HeaderHeight = headerSize;
            }
            else if (headerPosition == Position.Bottom)
            {
                HeaderVerticalAlignment = VerticalAlignment.Bottom;
                HeaderHorizontalAlignment = HorizontalAlignment.Stretch;
                HeaderWidth = double.NaN;
                HeaderHeight = headerSize;
            }

            // Text is produced only when a cell is bound, because FormatHeaderText reads
            // cell.TimeUnit.
            if (settings != null && cell != null)
                HeaderText = FormatHeaderText(StartTime, settings);
        }

        /// <summary>
        /// A day cell on the first of a month uses FirstDayOfYearFormat in January and
        /// FirstDayOfMonthFormat in other months. Any other cell uses GeneralFormat. All of them
        /// are formatted with the calendar's DateTimeFormat and then trimmed of surrounding white
        /// space. The caller must make sure cell is not null.
        /// </summary>
        internal string FormatHeaderText(DateTime time, CellSettings settings)
        {
            string text;
            if ((cell.TimeUnit == TimeUnit.Day) && (time.Day == 1))
            {
                if (time.Month == 1)
                    text = time.ToString(settings.FirstDayOfYearFormat, Calendar.GetDateTimeFormat());
                else
                    text = time.ToString(settings.FirstDayOfMonthFormat, Calendar.GetDateTimeFormat());
            }
            else
                text = time.ToString(settings.GeneralFormat, Calendar.GetDateTimeFormat());

            return text.Trim();
        }

        #endregion

        #region Style
        /// <summary>
        /// Gets or sets the shared appearance settings of the cell.
        /// </summary>
        public static readonly DependencyProperty CellStyleProperty;

        /// <summary>
        /// Gets or sets the shared appearance settings of the cell.
        /// </summary>
        public CalendarStyle CellStyle
        {
            get { return (CalendarStyle)GetValue(CellStyleProperty); }
            private set { SetValue(CellStyleProperty, value); }
        }

        /// <summary>
        /// A CellStyle change only recomputes CellMargin; the header style and Background are
        /// handled by ApplyCellStyles.
        /// </summary>
        private static void OnCellStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CellPresenter cellPresenter = (d as CellPresenter);
            cellPresenter.UpdateCellMargin();
        }

        public static readonly DependencyProperty CellMarginProperty;

        /// <summary>
        /// The private setter means UpdateCellMargin is the only writer.
        /// </summary>
        public Thickness CellMargin
        {
            get { return (Thickness)GetValue(CellMarginProperty); }
            private set { SetValue(CellMarginProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shared header of the cell.
        /// </summary>
        public static readonly DependencyProperty CellHeaderStyleProperty;

        public CalendarStyle CellHeaderStyle
        {
            get { return (CalendarStyle)GetValue(CellHeaderStyleProperty); }
            private set { SetValue(CellHeaderStyleProperty, value); }
        }
        #endregion

        #region Interval

        public static readonly DependencyProperty StartTimeProperty;

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            internal set { SetValue(StartTimeProperty, value); }
        }
        /// <summary>
        /// Copies the new start into startTime first, then calls the virtual hook, so an override
        /// already sees the current field.
        /// </summary>
        private static void OnStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).startTime = (DateTime)e.NewValue;
            (d as CellPresenter).OnStartTimeChanged((DateTime)e.OldValue,
                (DateTime)e.NewValue);
        }
        /// <summary>
        /// Empty here; derived classes can override it to react to a new start time.
        /// </summary>
        protected virtual void OnStartTimeChanged(DateTime oldTime, DateTime newTime)
        {
        }

        public static readonly DependencyProperty EndTimeProperty;

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            internal set { SetValue(EndTimeProperty, value); }
        }
        /// <summary>
        /// Same order as for the start time: the field is updated before the hook runs.
        /// </summary>
        private static void OnEndTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).endTime = (DateTime)e.NewValue;
            (d as CellPresenter).OnEndTimeChanged((DateTime)e.OldValue,
                (DateTime)e.NewValue);
        }
        protected virtual void OnEndTimeChanged(DateTime oldTime, DateTime newTime)
        {
        }

        internal static readonly DependencyProperty ParentStartTimeProperty;

        /// <summary>
        /// Read-write internally; ApplyCell sets it to the first date of the bound element's
        /// parent.
        /// </summary>
        internal DateTime ParentStartTime
        {
            get { return (DateTime)GetValue(ParentStartTimeProperty); }
            set { SetValue(ParentStartTimeProperty, value); }
        }

        public static readonly DependencyProperty ResourceProperty;

        public Resource Resource
        {
            get { return GetValue(ResourceProperty) as Resource; }
            internal set { SetValue(ResourceProperty, value); }
        }
        /// <summary>
        /// Keeps resource equal to the property, for the selectability check in UpdateIsSelected.
        /// </summary>
        private static void OnResourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).resource = e.NewValue as Resource;
        }

        public static readonly DependencyProperty IsPaddingProperty;

        public bool IsPadding
        {
            get { return (bool)GetValue(IsPaddingProperty); }
            set { SetValue(IsPaddingProperty, value); }
        }
        /// <summary>
        /// Keeps isPadding equal to the property, for the padding-day style in month views.
        /// </summary>
        private static void OnIsPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).isPadding = (bool)e.NewValue;
        }

        #endregion

        #region Presenter

        internal static readonly DependencyProperty IsTodayProperty;

        internal bool IsToday
        {
            get { return (bool)GetValue(IsTodayProperty); }
            set { SetValue(IsTodayProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty;

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            internal set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// Keeps isStaticallySelected equal to IsSelected, which UpdateIsSelected relies on when it
        /// detects changes.
        /// </summary>
        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).isStaticallySelected = (bool)e.NewValue;
        }

        public static readonly DependencyProperty CanSelectProperty;

        public bool CanSelect
        {
            get { return (bool)GetValue(CanSelectProperty); }
            set { SetValue(CanSelectProperty, value); }
        }
        /// <summary>
        /// Updates canSelect before RefreshSelection so the selection is recomputed with the new
        /// permission; turning it off deselects a selected cell and restyles it.
        /// </summary>
        private static void OnCanSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CellPresenter).canSelect = (bool)e.NewValue;
            (d as CellPresenter).RefreshSelection();
        }

        #endregion

        #region Style Keys
        public static readonly DependencyProperty StyleKeySimpleProperty;

        /// <summary>
        /// Gets or sets the ResourceKey of the template that generates simple cell presenter.
        /// </summary>
        public string StyleKeySimple
        {
            get { return (string)GetValue(StyleKeySimpleProperty); }
            set { SetValue(StyleKeySimpleProperty, value); }
        }

        public static readonly DependencyProperty StyleKeyWithHeaderProperty;

        /// <summary>
        /// Gets or sets the ResourceKey of the template that generates
        /// cell presenter with embedded presenter in the top region.
        /// </summary>
        public string StyleKeyWithHeader
        {
            get { return (string)GetValue(StyleKeyWithHeaderProperty); }
            set { SetValue(StyleKeyWithHeaderProperty, value); }
        }

        public static readonly DependencyProperty StyleKeyTodayProperty;

        /// <summary>
        /// Gets or sets the ResourceKey of the template used for cells
        /// that are neither simple nor with header.
        /// </summary>
        public string StyleKeyToday
        {
            get { return (string)GetValue(StyleKeyTodayProperty); }
            set { SetValue(StyleKeyTodayProperty, value); }
        }
        /// <summary>
        /// Any key change recomputes the template, but a change to a key that the current cellType
        /// does not use yields the same key, so nothing is reloaded.
        /// </summary>
        private static void OnStyleKeysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CellPresenter presenter = (CellPresenter)d;
            presenter.UpdateStyleKey();
        }
        #endregion

        #region Cell type

        /// <summary>
        /// Updates the cell presenter style based on the composition of the Cell instance.
        /// </summary>
        private void UpdateStyleKey()
        {
            // Simple maps to StyleKeySimple, WithHeader maps to StyleKeyWithHeader, and any other
            // value maps to StyleKeyToday. The Style is looked up only when the key differs from
            // the one last applied. A lookup that finds nothing throws ArgumentException, naming
            // the property that supplied the key.
            string styleKey = cellType == CellStyle2.Simple ?
                StyleKeySimple :
                (cellType == CellStyle2.WithHeader ?
                    StyleKeyWithHeader :
                    StyleKeyToday);

            if (styleKeyCell != styleKey)
            {
                Style style = (Style)ItemHelper.FindResource(styleKey);
                if (style == null)
                    throw new ArgumentException("CellPresenter template with StyleKeySimple=" +
                        styleKey + "could not be found. Did do you define the appropriate resource style?",
                        cellType == CellStyle2.Simple ? "StyleKeySimple" : (cellType == CellStyle2.WithHeader ? "StyleKeyWithHeader" : "StyleKeyToday"));

                // styleKeyCell is recorded only after Style is applied, so a failed lookup leaves
                // the old key in place and the next call tries again.
                Style = style;
                styleKeyCell = styleKey;
            }
        }

        /// <summary>
        /// The setter always calls UpdateStyleKey, even for the same value; the styleKeyCell check
        /// keeps a repeat from reloading the Style.
        /// </summary>
        internal CellStyle2 CellType
        {
            get { return cellType; }
            set
            {
                cellType = value;
                UpdateStyleKey();
            }
        }

        #endregion

        #region Header

        public static readonly DependencyProperty HeaderTextProperty;

        /// <summary>
        /// Written by UpdateHeader through FormatHeaderText; it stays unchanged while no cell or
        /// settings are present.
        /// </summary>
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            internal set { SetValue(HeaderTextProperty, value); }
        }

        public static readonly DependencyProperty HeaderHorizontalAlignmentProperty;

        /// <summary>
        /// Together with the vertical alignment, this places the header strip at the edge chosen by
        /// HeaderPosition, or stretches it when the header size is 0 or less.
        /// </summary>
        public HorizontalAlignment HeaderHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(HeaderHorizontalAlignmentProperty); }
            private set { SetValue(HeaderHorizontalAlignmentProperty, value); }
        }

        public static readonly DependencyProperty HeaderVerticalAlignmentProperty;

        public VerticalAlignment HeaderVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(HeaderVerticalAlignmentProperty); }
            private set { SetValue(HeaderVerticalAlignmentProperty, value); }
        }

        public static readonly DependencyProperty HeaderWidthProperty;

        /// <summary>
        /// NaN means this dimension sizes automatically, and a number is the fixed header size from
        /// CellSettings.
        /// </summary>
        public double HeaderWidth
        {
            get { return (double)GetValue(HeaderWidthProperty); }
            private set { SetValue(HeaderWidthProperty, value); }
        }

        public static readonly DependencyProperty HeaderHeightProperty;

        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            private set { SetValue(HeaderHeightProperty, value); }
        }

        public static readonly DependencyProperty HeaderTextRotationProperty;

        public double HeaderTextRotation
        {
            get { return (double)GetValue(HeaderTextRotationProperty); }
            private set { SetValue(HeaderTextRotationProperty, value); }
        }

        #endregion

        #region  Membership

        public static readonly DependencyProperty BackgroundProperty;

        public Brush Background
        {
            get { return GetValue(BackgroundProperty) as Brush; }
            private set { SetValue(BackgroundProperty, value); }
        }

        public static readonly DependencyProperty IsAllDayCellProperty;

        /// <summary>
        /// ApplyCell sets it in Timetable view. It chooses SubHeaderStyle in ApplyCellStyles and
        /// skips the band adjustment in UpdateCellMargin.
        /// </summary>
        public bool IsAllDayCell
        {
            get { return (bool)GetValue(IsAllDayCellProperty); }
            set { SetValue(IsAllDayCellProperty, value); }
        }

        public static readonly DependencyProperty IsTodayCellProperty;

        /// <summary>
        /// Set by ApplyCell from the current time at the moment the cell is bound; it is not
        /// recomputed as time passes.
        /// </summary>
        public bool IsTodayCell
        {
            get { return (bool)GetValue(IsTodayCellProperty); }
            set { SetValue(IsTodayCellProperty, value); }
        }
        #endregion

        public static readonly DependencyProperty HiddenItemsCueVisibilityProperty;

        public Visibility HiddenItemsCueVisibility
        {
            get { return (Visibility)GetValue(HiddenItemsCueVisibilityProperty); }
            set { SetValue(HiddenItemsCueVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the cell presenter has hidden items.
        /// </summary>
        internal bool HasHiddenItems
        {
            get { return hasHiddenItems; }
            // Stores the flag, then recomputes the cue's visibility at once.
            set
            {
                hasHiddenItems = value;
                UpdateHiddenItemsCue();
            }
        }

        /// <summary>
        /// The cue is Visible only when the calendar's ItemSettings turn the more-items cue on and
        /// this cell has hidden items; in every other case it is Collapsed.
        /// </summary>
        private void UpdateHiddenItemsCue()
        {
            if (Calendar.ItemSettings.ShowMoreItemsCue &&
                hasHiddenItems)
                HiddenItemsCueVisibility = Visibility.Visible;
            else HiddenItemsCueVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A plain property without change notification. Assigning it does not restyle the cell;
        /// ApplyCell calls RefreshCell after binding a new cell.
        /// </summary>
        internal UnitCell Cell
        {
            get { return cell; }
            set { cell = value; }
        }
    }
}
