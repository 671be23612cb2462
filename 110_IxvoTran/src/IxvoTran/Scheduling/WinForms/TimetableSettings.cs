using System;
using IxvoTran.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Scheduling.WinForms.Design;

namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Defines settings of the <see cref="CalendarView.Timetable"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class TimetableSettings : ViewSettings
    {
        /// <summary>
        /// The constructor marks every option as unset with a sentinel: -1 for numbers, Unspecified
        /// for enums, Color.Empty for colors, null for brushes and strings, and a TimeSpan of -1
        /// ticks for durations. Each getter tests for its sentinel and falls back to the calendar
        /// theme, then to a built-in default. Each ShouldSerialize method tests the same sentinel,
        /// so a value stays unset until someone assigns it.
        /// </summary>
        internal TimetableSettings(Calendar calendar)
            : base(calendar)
        {
            timelineSize = -1;
            timelinePadding = -1;
            mainHeaderSize = -1;
            subHeaderSize = -1;
            cellSize = -1;
            infoHeaderBrush = null;
            dayHeaderBrush = null;
            startTime = -1;
            endTime = -1;
            cellTime = new TimeSpan(-1);
            workTimeStartHour = -1;
            workTimeEndHour = -1;
            minuteFormat = WinForms.MinuteFormat.Unspecified;
            showAM = State.Unspecified;
            twelveHourFormat = State.Unspecified;
            hourFormat = null;
            showMinutesInHourHeaders = State.Unspecified;
            secondTimelineStyle = Alignment.Unspecified;
            secondTimelineOffset = -1;
            showCurrentTime = State.Unspecified;

            extendedCurrentTimeMarker = State.Unspecified;

            nowColor = Color.Empty;
            nowFillColor = Color.Empty;

            visibleColumns = -1;
            showDayHeader = State.Unspecified;
            showInfoHeader = State.Unspecified;
            dayHeaderMinSize = -1;
            infoHeaderSize = -1;
            maxAllDayItems = -1;
            allowResizeColumns = State.Unspecified;
            headerDateFormat = null;
            minColumnSize = -1;
            minItemSize = -1;
            maxItemSize = -1;
            columnBandSize = -1;
            showNavigationButtons = State.Unspecified;
            showMoreItemsCue = State.Unspecified;
            headerShadowStyle = ShadowStyle.Unspecified;
            headerShadowColor = Color.Empty;
            headerShadowOffset = -1;
            orientation = WinForms.Orientation.Unspecified;
            rotateHeaderTexts = State.Unspecified;
            rotateTimelineTexts = State.Unspecified;
            useZoom = State.Unspecified;
            zoomFactor = -1;
            generalFormat = null;
            groupHours = State.Unspecified;
            groupHourCount = -1;
            showWorkTime = State.Unspecified;
            selectWholeDayOnHeaderClick = State.Unspecified;
            scrollStep = -1;
            reverseGrouping = State.Unspecified;
            showPadding = State.Unspecified;
            enableSnapping = State.Unspecified;
            snapInterval = new TimeSpan(-1);
            expandActiveItemOn = ItemAction.Unspecified;
            enableDayItems = State.Unspecified;
            showItemSpans = State.Unspecified;
            itemOffset = -1;
            enableAutoDayChange = State.Unspecified;
            enableCollisions = State.Unspecified;
            enableWorkOnWeekends = State.Unspecified;
            allowReorderResources = State.Unspecified;
            reorderIndicatorColor = Color.Empty;
            reorderIndicatorWidth = -1;

            // A settings object with no calendar has no theme to follow. It gets plain styles and
            // no dates collection, and it does not subscribe to ThemeChanged.
            if (calendar != null)
            {
                // Dates starts empty here. GetSnapOffset returns zero while it is empty.
                this.dates = new DateCollection();
                this.dates.DatesCollPropChanged += OnDatesChanged;

                // Each style is built on the matching theme style and is then hooked to
                // OnStyleChanged, so any change to it triggers a repaint.
                style = new Style(
                    Calendar.GetTheme().TimetableSettings.Style);
                style.Changed += OnStyleChanged;

                cellStyle = new Style(
                    Calendar.GetTheme().TimetableSettings.CellStyle);
                cellStyle.Changed += OnStyleChanged;

                workTimeCellStyle = new Style(
                    Calendar.GetTheme().TimetableSettings.WorkTimeCellStyle);
                workTimeCellStyle.Changed += OnStyleChanged;

                timelineStyle = new Style(
                    Calendar.GetTheme().TimetableSettings.TimelineStyle);
                timelineStyle.Changed += OnStyleChanged;
                // The theme can be swapped later, and OnThemeChanged re-points the cascade of all
                // four styles to the new theme's styles.
                Calendar.ThemeChanged += OnThemeChanged;
            }
            else
            {
                style = new Style();
                cellStyle = new Style();
                workTimeCellStyle = new Style();
                timelineStyle = new Style();
            }
        }

        /// <summary>
        /// Reports whether any option differs from its unset or default state, so the calendar can
        /// skip serializing the whole object when nothing was customized.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return
                ShouldSerializeAllowResizeColumns() ||
                ShouldSerializeCellSize() ||
                ShouldSerializeCellStyle() ||
                ShouldSerializeCellTime() ||
                ShouldSerializeColumnBandSize() ||
                ShouldSerializeDayHeaderBrush() ||
                ShouldSerializeDayHeaderMinSize() ||
                ShouldSerializeDates() ||
                ShouldSerializeEnableCollisions() ||
                ShouldSerializeEnableWorkOnWeekends() ||
                ShouldSerializeEnableAutoDayChange() ||
                ShouldSerializeEnableDayItems() ||
                ShouldSerializeEnableSnapping() ||
                ShouldSerializeEndTime() ||
                ShouldSerializeExpandActiveItemOn() ||
                ShouldSerializeGeneralFormat() ||
                ShouldSerializeGroupHours() ||
                ShouldSerializeGroupHourCount() ||
                ShouldSerializeHeaderDateFormat() ||
                ShouldSerializeHeaderShadowColor() ||
                ShouldSerializeHeaderShadowOffset() ||
                ShouldSerializeHeaderShadowStyle() ||
                ShouldSerializeInfoHeaderBrush() ||
                ShouldSerializeInfoHeaderSize() ||
                ShouldSerializeItemOffset() ||
                ShouldSerializeMaxAllDayItems() ||
                ShouldSerializeMaxItemSize() ||
                ShouldSerializeMinColumnSize() ||
                ShouldSerializeMinItemSize() ||
                ShouldSerializeMinuteFormat() ||
                ShouldSerializeNowColor() ||
                ShouldSerializeNowFillColor() ||
                ShouldSerializeOrientation() ||
                ShouldSerializeReverseGrouping() ||
                ShouldSerializeRotateHeaderTexts() ||
                ShouldSerializeRotateTimelineTexts() ||
                ShouldSerializeScrollStep() ||
                ShouldSerializeSecondTimelineOffset() ||
                ShouldSerializeSecondTimelineStyle() ||
                ShouldSerializeSelectWholeDayOnHeaderClick() ||
                ShouldSerializeShowAM() ||
                ShouldSerializeShowCurrentTime() ||
                ShouldSerializeExtendedCurrentTimeMarker() ||
                ShouldSerializeShowDayHeader() ||
                ShouldSerializeShowInfoHeader() ||
                ShouldSerializeShowItemSpans() ||
                ShouldSerializeShowMinutesInHourHeaders() ||
                ShouldSerializeShowMoreItemsCue() ||
                ShouldSerializeShowNavigationButtons() ||
                ShouldSerializeShowPadding() ||
                ShouldSerializeShowWorkTime() ||
                ShouldSerializeSnapInterval () ||
                ShouldSerializeStartTime() ||
                ShouldSerializeStyle() ||
                ShouldSerializeMainHeaderSize() ||
                ShouldSerializeSubHeaderSize() ||
                ShouldSerializeTimelineSize() ||
                ShouldSerializeTimelineStyle() ||
                ShouldSerializeTwelveHourFormat() ||
                ShouldSerializeHourFormat() ||
                ShouldSerializeUseZoom() ||
                ShouldSerializeVisibleColumns() ||
                ShouldSerializeWorkTimeCellStyle() ||
                ShouldSerializeWorkTimeEndHour() ||
                ShouldSerializeWorkTimeStartHour() ||
                ShouldSerializeZoomFactor();
        }

        /// <summary>
        /// Each Reset method assigns the sentinel through the public property. The sentinel passes
        /// validation, and every option that actually changes raises its own notification.
        /// </summary>
        internal void Reset()
        {
            ResetAllowResizeColumns();
            ResetCellSize();
            ResetCellStyle();
            ResetCellTime();
            ResetColumnBandSize();
            ResetDates();
            ResetDayHeaderBrush();
            ResetDayHeaderMinSize();
            ResetEnableCollisions();
            ResetEnableWorkOnWeekends();
            ResetEnableAutoDayChange();
            ResetEnableDayItems();
            ResetEnableSnapping();
            ResetEndTime();
            ResetExpandActiveItemOn();
            ResetGeneralFormat();
            ResetGroupHours();
            ResetGroupHourCount();
            ResetHeaderDateFormat();
            ResetHeaderShadowColor();
            ResetHeaderShadowOffset();
            ResetHeaderShadowStyle();
            ResetInfoHeaderBrush();
            ResetInfoHeaderSize();
            ResetItemOffset();
            ResetMaxAllDayItems();
            ResetMaxItemSize();
            ResetMinColumnSize();
            ResetMinItemSize();
            ResetMinuteFormat();
            ResetNowColor();
            ResetNowFillColor();
            ResetOrientation();
            ResetReverseGrouping();
            ResetRotateHeaderTexts();
            ResetRotateTimelineTexts();
            ResetScrollStep();
            ResetSecondTimelineOffset();
            ResetSecondTimelineStyle();
            ResetSelectWholeDayOnHeaderClick();
            ResetShowAM();
            ResetShowCurrentTime();
            ResetShowDayHeader();
            ResetShowInfoHeader();
            ResetShowItemSpans();
            ResetShowMinutesInHourHeaders();
            ResetShowMoreItemsCue();
            ResetShowNavigationButtons();
            ResetShowPadding();
            ResetShowWorkTime();
            ResetSnapInterval();
            ResetStartTime();
            ResetStyle();
            ResetMainHeaderSize();
            ResetSubHeaderSize();
            ResetTimelineSize();
            ResetTimelineStyle();
            ResetTwelveHourFormat();
            ResetHourFormat();
            ResetUseZoom();
            ResetVisibleColumns();
            ResetWorkTimeCellStyle();
            ResetWorkTimeEndHour();
            ResetWorkTimeStartHour();
            ResetZoomFactor();
            ResetExtendedCurrentTimeMarker();
        }

        /// <summary>
        /// Style edits affect only appearance, so they request a repaint and no layout pass.
        /// </summary>
        void OnStyleChanged(object sender, EventArgs e)
        {
            OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
        }

        /// <summary>
        /// Adding or removing dates changes which columns exist, so this requests a Dates update.
        /// </summary>
        void OnDatesChanged(object sender, EventArgs e)
        {
            OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
        }

        /// <summary>
        /// Only the cascade (fallback) of each style changes here. Values set directly on a style
        /// still take precedence over the new theme.
        /// </summary>
        void OnThemeChanged(object sender, EventArgs e)
        {
            if (Calendar != null)
            {
                style.SetCascadeStyle(
                    Calendar.GetTheme().TimetableSettings.Style);

                cellStyle.SetCascadeStyle(
                    Calendar.GetTheme().TimetableSettings.CellStyle);

                workTimeCellStyle.SetCascadeStyle(
                    Calendar.GetTheme().TimetableSettings.WorkTimeCellStyle);

                timelineStyle.SetCascadeStyle(
                    Calendar.GetTheme().TimetableSettings.TimelineStyle);
            }
        }

        /// <summary>
        /// With zoom disabled, this returns CellSize unchanged. With zoom enabled, it divides the
        /// viewport by a height derived from the total cell count scaled by 100 / ZoomFactor.
        /// Example: StartTime 0, RealEndTime 1440 and CellTime 30 minutes give 48 cells. At
        /// ZoomFactor 200 this gives 48 * 0.5 = 24, and a viewport of 600 gives 600 / 24 = 25.
        /// </summary>
        internal int GetVisibleCellCount(int viewportSize)
        {
            // Convert to minutes
            if (UseZoom == State.Enabled)
            {
                int cellHeight =
                    (int)((int)Math.Round((float)TimeSpan.FromMinutes(RealEndTime - StartTime).Ticks / (float)CellTime.Ticks) * (100f / ZoomFactor));

                // Clamping to 1 keeps the next division from dividing by zero when a large zoom
                // factor truncates the height to 0.
                if (cellHeight < 1)
                    cellHeight = 1;

                int cellsVisible = viewportSize / cellHeight;
                // Always returns at least 1, so callers can divide by the result.
                if (cellsVisible < 1)
                    cellsVisible = 1;

                return cellsVisible;
            }

            return CellSize;
        }

        Style style;
        /// <summary>
        /// Gets or sets the style of calendar elements.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Specified value is a null reference.
        /// </exception>
        [Description("The default visual appearance of calendar elements.")]
        public override Style Style
        {
            get { return style; }
            set
            {
                // The null check runs before the old style is detached, so a rejected value leaves
                // the current style fully wired.
                if (value == null)
                {
                    string[] args = new string[] { "Style" };
                    throw new ArgumentNullException("value",
                        String.Format(Strings.NullReferenceArg, args));
                }

                // Detaching the old style stops its later edits from repainting this view and
                // stops it from following this calendar's theme.
                style.Changed -= OnStyleChanged;
                style.SetCascadeStyle(null);

                style = value;
                // A replacement style is attached to the theme the same way the constructor
                // attaches the original, so it keeps inheriting unset attributes.
                if (Calendar != null)
                    style.SetCascadeStyle(
                        Calendar.GetTheme().TimetableSettings.Style);

                style.Changed += OnStyleChanged;

                // Replacing the main style requests a full layout, unlike the other style setters,
                // which only repaint.
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="Style"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="Style"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeStyle()
        {
            return style.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="Style"/> property to its default value.
        /// </summary>
        void ResetStyle()
        {
            style.Reset();
        }

        Style timelineStyle;
        /// <summary>
        /// Gets or sets the style of the timeline header.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentNullException">
        /// Specified value is a null reference.
        /// </exception>
        [Description("The style of the timeline header.")]
        public Style TimelineStyle
        {
            get { return timelineStyle; }
            set
            {
                if (value == null)
                {
                    string[] args = new string[] { "TimelineStyle" };
                    throw new ArgumentNullException("value",
                        String.Format(Strings.NullReferenceArg, args));
                }

                // Same detach, cascade and attach sequence as Style, kept in this order so that
                // exactly one style is subscribed at any time.
                timelineStyle.Changed -= OnStyleChanged;
                timelineStyle.SetCascadeStyle(null);

                timelineStyle = value;
                if (Calendar != null)
                    timelineStyle.SetCascadeStyle(
                        Calendar.GetTheme().TimetableSettings.TimelineStyle);

                timelineStyle.Changed += OnStyleChanged;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="TimelineStyle"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="TimelineStyle"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeTimelineStyle()
        {
            return timelineStyle.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="TimelineStyle"/> property to its default value.
        /// </summary>
        void ResetTimelineStyle()
        {
            timelineStyle.Reset();
        }

        Style cellStyle;
        /// <summary>
        /// Gets or sets the style of a time segment cell.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Specified value is a null reference.
        /// </exception>
        [Description("The style of a time segment cell.")]
        public Style CellStyle
        {
            get { return cellStyle; }
            set
            {
                if (value == null)
                {
                    string[] args = new string[] { "CellStyle" };
                    throw new ArgumentNullException("value",
                        String.Format(Strings.NullReferenceArg, args));
                }

                // Same detach, cascade and attach sequence as Style.
                cellStyle.Changed -= OnStyleChanged;
                cellStyle.SetCascadeStyle(null);

                cellStyle = value;
                if (Calendar != null)
                    cellStyle.SetCascadeStyle(
                        Calendar.GetTheme().TimetableSettings.CellStyle);

                cellStyle.Changed += OnStyleChanged;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="CellStyle"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="CellStyle"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeCellStyle()
        {
            return cellStyle.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="CellStyle"/> property to its default value.
        /// </summary>
        void ResetCellStyle()
        {
            cellStyle.Reset();
        }

        Style workTimeCellStyle;
        /// <summary>
        /// Gets or sets the style of cells in the work time interval.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Specified value is a null reference.
        /// </exception>
        [Description("The style of cells in the work time interval.")]
        public Style WorkTimeCellStyle
        {
            get { return workTimeCellStyle; }
            set
            {
                if (value == null)
                {
                    string[] args = new string[] { "WorkTimeStyle" };
                    throw new ArgumentNullException("value",
                        String.Format(Strings.NullReferenceArg, args));
                }

                // Same detach, cascade and attach sequence as Style.
                workTimeCellStyle.Changed -= OnStyleChanged;
                workTimeCellStyle.SetCascadeStyle(null);

                workTimeCellStyle = value;
                if (Calendar != null)
                    workTimeCellStyle.SetCascadeStyle(
                        Calendar.GetTheme().TimetableSettings.WorkTimeCellStyle);

                workTimeCellStyle.Changed += OnStyleChanged;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="WorkTimeCellStyle"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="WorkTimeCellStyle"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeWorkTimeCellStyle()
        {
            return workTimeCellStyle.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="WorkTimeCellStyle"/> property to its default value.
        /// </summary>
        void ResetWorkTimeCellStyle()
        {
            workTimeCellStyle.Reset();
        }

        int timelineSize;
        /// <summary>
        /// Gets or sets the size of the timeline header.
        /// </summary>
        /// <seealso cref="TimelineStyle"/>
        /// <seealso cref="HeaderShadowStyle"/>
        /// <seealso cref="SecondTimelineOffset"/>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero.
        /// </exception>
        [Description("The size of the timeline header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int TimelineSize
        {
            get
            {
                if (timelineSize != -1)
                    return timelineSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.TimelineSize;

                return 40;
            }
            set
            {
                // -1 is let through because it is the unset sentinel that ResetTimelineSize
                // assigns.
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "TimelineSize", 0 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                // Returning early on an equal value avoids a redundant layout notification.
                if (timelineSize == value)
                    return;

                timelineSize = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="TimelineSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="TimelineSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeTimelineSize()
        {
            return (timelineSize != -1);
        }

        /// <summary>
        /// Resets the <see cref="TimelineSize"/> property to its default value.
        /// </summary>
        void ResetTimelineSize()
        {
            TimelineSize = -1;
        }

        int timelinePadding;
        /// <summary>
        /// Gets or sets the padding of the separator lines in the timeline.
        /// </summary>
        /// <seealso cref="TimelineStyle"/>
        /// <seealso cref="HeaderShadowStyle"/>
        /// <seealso cref="SecondTimelineOffset"/>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero.
        /// </exception>
        [Description("The padding of the separator lines in the timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int TimelinePadding
        {
            get
            {
                if (timelinePadding != -1)
                    return timelinePadding;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.TimelinePadding;

                return 10;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "TimelinePadding", 0 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (timelinePadding == value)
                    return;

                timelinePadding = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="TimelinePadding"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="TimelinePadding"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeTimelinePadding()
        {
            return (timelinePadding != -1);
        }

        /// <summary>
        /// Resets the <see cref="TimelinePadding"/> property to its default value.
        /// </summary>
        void ResetTimelinePadding()
        {
            TimelinePadding = -1;
        }

        int mainHeaderSize;
        /// <summary>
        /// Gets or sets the size of the main header.
        /// </summary>
        /// <remarks>
        /// 
        /// Changing this setting notifies the calendar of layout changes.
        /// Primary header is displayed on the top of the TimeTable view.
        /// 
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero.
        /// </exception>
        [Description("The size of the main header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int MainHeaderSize
        {
            get
            {
                if (mainHeaderSize != -1)
                    return mainHeaderSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.MainHeaderSize;

                return 24;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "HeaderSize", 0 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (mainHeaderSize == value)
                    return;

                mainHeaderSize = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="MainHeaderSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="MainHeaderSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeMainHeaderSize()
        {
            return (mainHeaderSize != -1);
        }
        /// <summary>
        /// Resets the <see cref="MainHeaderSize"/> property to its default value.
        /// </summary>
        void ResetMainHeaderSize()
        {
            MainHeaderSize = -1;
        }

        int subHeaderSize;
        /// <summary>
        /// Gets or sets the size of the secondary header.
        /// </summary>
        /// <remarks>
        /// 
        /// Changing this setting notifies the calendar of layout changes.
        /// Secondary header is displayed next to Primary header.
        /// Used for displaying multiple headers for Timetable view.
        /// 
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero.
        /// </exception>
        [Description("The size of the secondary header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int SubHeaderSize
        {
            get
            {
                if (subHeaderSize != -1)
                    return subHeaderSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.SubHeaderSize;

                return 0;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "HeaderSize", 0 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (subHeaderSize == value)
                    return;

                subHeaderSize = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="SubHeaderSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="SubHeaderSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeSubHeaderSize()
        {
            return (subHeaderSize != -1);
        }
        /// <summary>
        /// Resets the <see cref="SubHeaderSize"/> property to its default value.
        /// </summary>
        void ResetSubHeaderSize()
        {
            SubHeaderSize = -1;
        }

        int cellSize;
        /// <summary>
        /// Gets or sets the size of time cells.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is smaller than 10.
        /// </exception>
        [Description("The size of time cells.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int CellSize
        {
            get
            {
                if (cellSize != -1)
                    return cellSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.CellSize;

                return 25;
            }
            set
            {
                // The minimum is 10, but -1 is still accepted as the unset sentinel.
                if (value != -1 && value < 10)
                {
                    object[] args = new object[] { value, "CellSize", 10 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (cellSize == value)
                    return;

                cellSize = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="CellSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="CellSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeCellSize()
        {
            return cellSize != -1;
        }

        /// <summary>
        /// Resets the <see cref="CellSize"/> property to its default value.
        /// </summary>
        void ResetCellSize()
        {
            CellSize = -1;
        }

        IxvoTran.Drawing.Brush dayHeaderBrush;
        /// <summary>
        /// Gets or sets the brush used to paint the subheader where the
        /// all-day items are displayed.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        [Description("The brush used to paint the subheader where the all-day items are displayed.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public IxvoTran.Drawing.Brush DayHeaderBrush
        {
            get
            {
                if (dayHeaderBrush != null)
                    return dayHeaderBrush;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.DayHeaderBrush;

                return null;
            }
            set
            {
                // Brushes are compared by reference, so assigning an equal but distinct brush
                // still notifies the calendar.
                if (dayHeaderBrush == value)
                    return;

                dayHeaderBrush = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="DayHeaderBrush"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="DayHeaderBrush"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeDayHeaderBrush()
        {
            return dayHeaderBrush != null;
        }

        /// <summary>
        /// Resets the <see cref="DayHeaderBrush"/> property to its default value.
        /// </summary>
        void ResetDayHeaderBrush()
        {
            DayHeaderBrush = null;
        }


        IxvoTran.Drawing.Brush infoHeaderBrush;

        /// <summary>
        /// Gets or sets brush used to paint the info header
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        [Description("The brush used to paint the info header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public IxvoTran.Drawing.Brush InfoHeaderBrush
        {
            get
            {
                if (infoHeaderBrush != null)
                    return infoHeaderBrush;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.InfoHeaderBrush;

                return null;
            }
            set
            {
                if (infoHeaderBrush == value)
                    return;

                infoHeaderBrush = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="InfoHeaderBrush"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="InfoHeaderBrush"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeInfoHeaderBrush()
        {
            return infoHeaderBrush != null;
        }

        /// <summary>
        /// Resets the <see cref="InfoHeaderBrush"/> property to its default value.
        /// </summary>
        void ResetInfoHeaderBrush()
        {
            InfoHeaderBrush = null;
        }

        int startTime;
        /// <summary>
        /// Gets or sets the start time of the timetable, expressed in minutes
        /// since the beginning of the day.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of date- and layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero or exceeds 24 hours (1440 minutes).
        /// </exception>
        [Description("The start time of the timetable, expressed in minutes since the beginning of the day.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int StartTime
        {
            get
            {
                if (startTime != -1)
                    return startTime;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.StartTime;

                return 0;
            }
            set
            {
                // StartTime is limited to a single day (0..1440 minutes). EndTime allows up to
                // 2880 so that a timetable can run past midnight.
                if (value != -1 && (value < 0 || value > 24 * 60))
                {
                    object[] args = new object[] { value, "StartTime", 0, 24 * 60 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (startTime == value)
                    return;

                startTime = value;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="StartTime"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="StartTime"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeStartTime()
        {
            return startTime != -1;
        }

        /// <summary>
        /// Resets the <see cref="StartTime"/> property to its default value.
        /// </summary>
        void ResetStartTime()
        {
            StartTime = -1;
        }

        int endTime;
        /// <summary>
        /// Gets or sets the end time of the timetable, expressed in minutes
        /// since the beginning of the day.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of date- and layout changes.
        /// 
        /// If the end time is less than or equal to the start time it is assumed
        /// that the timetable extends beyond the end of the day, and the returned value is
        /// adjusted accordingly. Consider the following code:
        /// <code>
        /// calendar.Timetable.StartTime = 23 * 60; // 11 PM
        /// calendar.Timetable.EndTime = 60;        // 1 AM
        /// int jobStartTime = 23 * 60 + 15;        // 11:15 PM
        /// int jobEndTime = 10;                    // 12:10 AM
        /// </code>
        /// In this case, even though the last job starts before the end of
        /// the day, it actually ends after the timetable's end time. To check
        /// whether a job is fully contained inside the timetable *before*
        /// rendering it, <see cref="RealEndTime"/> must be used instead of
        /// this property, to adjust the end time. From the code above, this would
        /// be needed only for bounds checking, because <see cref="CalendarView.Timetable"/>
        /// automatically adjusts jobs' end times internally.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero or exceeds 48 hours (2880 minutes).
        /// </exception>
        [Description("The end time of the timetable, expressed in minutes since the beginning of the day.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int EndTime
        {
            get
            {
                if (endTime != -1)
                    return endTime;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.EndTime;

                return 24 * 60;
            }
            set
            {
                if (value != -1 && (value < 0 || value > 48 * 60))
                {
                    object[] args = new object[] { value, "EndTime", 0, 48 * 60 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (endTime == value)
                    return;

                endTime = value;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="EndTime"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="EndTime"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeEndTime()
        {
            return endTime != -1;
        }

        /// <summary>
        /// Resets the <see cref="EndTime"/> property to its default value.
        /// </summary>
        void ResetEndTime()
        {
            EndTime = -1;
        }

        /// <summary>
        /// Returns EndTime moved into the next day when it is not after StartTime. Example:
        /// StartTime 1380 (23:00) and EndTime 60 give 60 + 1440 = 1500. StartTime 0 and EndTime
        /// 1440 give 1440. Equal start and end times give a full 24-hour span.
        /// </summary>
        internal int RealEndTime
        {
            get
            {
                int startTime = StartTime;
                int endTime = EndTime;
                if (endTime > startTime)
                    return endTime; // It is the same on the same day
                return endTime + 24 * 60; // Adjust forward
            }
        }

        TimeSpan cellTime;
        /// <summary>
        /// Gets or sets the time length of a single cell in a timetable view,
        /// accurate to the nearest second.
        /// </summary>
        /// <remarks>
        /// The default value of this setting is 30 minutes.
        /// 
        /// Changing this setting notifies the calendar of date- and
        /// layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified value is less than one second or exceeds one day.
        /// </exception>
        [Description("The time length of a single cell in a timetable view, accurate to the nearest second.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public TimeSpan CellTime
        {
            get
            {
                // A TimeSpan of -1 ticks is the unset sentinel for this property.
                if (cellTime.Ticks != -1)
                    return cellTime;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.CellTime;

                return TimeSpan.FromMinutes(30);
            }
            set
            {
                // Truncate the value to full seconds
                TimeSpan normalized;

                // Validation is skipped for the -1-tick sentinel so that ResetCellTime can pass it
                // through.
                if (value.Ticks != -1)
                {
                    if (value.Ticks < TimeSpan.TicksPerSecond ||
                        value.Ticks > TimeSpan.TicksPerDay)
                    {
                        object[] args = new object[] {
                            value, "CellTime", "TimeSpan.FromSeconds(1)",
                            "TimeSpan.FromDays(10)" };
                        ScheduleHelpers.ThrowArgumentOutOfRange(
                            "value",
                            String.Format(Strings.InvalidBounds, args));
                    }
                }

                normalized = value;
                // Drops sub-second ticks. For example, 90.7 seconds is stored as 90 seconds. The
                // sentinel is excluded, because truncating -1 ticks would produce zero.
                if (value.Ticks != -1)
                    normalized = new TimeSpan(value.Ticks - (value.Ticks % TimeSpan.TicksPerSecond));

                // The comparison uses the truncated value, so setting 90.7 seconds when 90 seconds
                // is stored causes no notification.
                if (cellTime == normalized)
                    return;

                cellTime = normalized;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="CellTime"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="CellTime"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeCellTime()
        {
            return cellTime.Ticks != -1;
        }

        /// <summary>
        /// Resets the <see cref="CellTime"/> property to its default value.
        /// </summary>
        void ResetCellTime()
        {
            CellTime = new TimeSpan(-1);
        }

        int workTimeStartHour;
        /// <summary>
        /// Gets or sets the start hour of the work time interval.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero or exceeds 24.
        /// </exception>
        [Description("The start hour of the work time interval.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int WorkTimeStartHour
        {
            get
            {
                if (workTimeStartHour != -1)
                    return workTimeStartHour;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.WorkTimeStartHour;

                return 8;
            }
            set
            {
                // The start hour stays within a single day. The end hour allows up to 48 so that
                // work time can extend past midnight.
                if (value != -1 && (value < 0 || value > 24))
                {
                    object[] args = new object[] { value, "WorkTimeStartHour", 0, 24 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (workTimeStartHour == value)
                    return;

                workTimeStartHour = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="WorkTimeStartHour"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="WorkTimeStartHour"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeWorkTimeStartHour()
        {
            return workTimeStartHour != -1;
        }

        /// <summary>
        /// Resets the <see cref="WorkTimeStartHour"/> property to its default value.
        /// </summary>
        void ResetWorkTimeStartHour()
        {
            WorkTimeStartHour = -1;
        }

        int workTimeEndHour;
        /// <summary>
        /// Gets or sets the end hour of the work time interval.
        /// </summary>
        /// <remarks>
        /// If the end time is less than or equal to the start time it is assumed
        /// that the timetable extends beyond the end of the day, and the returned value is
        /// adjusted accordingly.
        /// 
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than zero or exceeds 48.
        /// </exception>
        [Description("The end hour of the work time interval.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int WorkTimeEndHour
        {
            get
            {
                if (workTimeEndHour != -1)
                    return workTimeEndHour;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.WorkTimeEndHour;

                return 17;
            }
            set
            {
                if (value != -1 && (value < 0 || value > 2 * 24))
                {
                    object[] args = new object[] { value, "WorkTimeEndHour", 0, 2 * 24 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (workTimeEndHour == value)
                    return;

                workTimeEndHour = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="WorkTimeEndHour"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="WorkTimeEndHour"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeWorkTimeEndHour()
        {
            return workTimeEndHour != -1;
        }

        /// <summary>
        /// Resets the <see cref="WorkTimeEndHour"/> property to its default value.
        /// </summary>
        void ResetWorkTimeEndHour()
        {
            WorkTimeEndHour = -1;
        }

        /// <summary>
        /// Like RealEndTime, but in hours. Example: start hour 22 and end hour 6 give 6 + 24 = 30.
        /// </summary>
        internal int RealWorkTimeEndHour
        {
            get
            {
                int startHour = WorkTimeStartHour;
                int endHour = WorkTimeEndHour;
                if (endHour > startHour)
                    return endHour; // It is the same on the same day
                return endHour + 24; // Adjust forward
            }
        }

        MinuteFormat minuteFormat;
        /// <summary>
        /// Gets or sets a <see cref="MinuteFormat"/> value specifying how to
        /// format and display minutes.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies how to format and display minutes.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public MinuteFormat MinuteFormat
        {
            get
            {
                if (minuteFormat != WinForms.MinuteFormat.Unspecified)
                    return minuteFormat;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.MinuteFormat;

                return WinForms.MinuteFormat.LeadingZero;
            }
            set
            {
                if (minuteFormat == value)
                    return;

                minuteFormat = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="MinuteFormat"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="MinuteFormat"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeMinuteFormat()
        {
            return minuteFormat != WinForms.MinuteFormat.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="MinuteFormat"/> property to its default value.
        /// </summary>
        void ResetMinuteFormat()
        {
            MinuteFormat = WinForms.MinuteFormat.Unspecified;
        }

        State showAM;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying whether the
        /// AM and PM suffixes are displayed.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// The specified value is valid only for <see cref="TwelveHourFormat"/>.
        /// </exception>
        [Description("Specifies whether the AM and PM suffixes are displayed.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowAM
        {
            get
            {
                if (showAM != State.Unspecified)
                    return showAM;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowAM;

                return State.Enabled;
            }
            set
            {
                if (showAM == value)
                    return;

                showAM = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowAM"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowAM"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowAM()
        {
            return showAM != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowAM"/> property to its default value.
        /// </summary>
        void ResetShowAM()
        {
            ShowAM = State.Unspecified;
        }

        State twelveHourFormat;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying whether
        /// to use a 12-hour format.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether to use a 12-hour format.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State TwelveHourFormat
        {
            get
            {
                if (twelveHourFormat != State.Unspecified)
                    return twelveHourFormat;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.TwelveHourFormat;

                return State.Enabled;
            }
            set
            {
                if (twelveHourFormat == value)
                    return;

                twelveHourFormat = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="TwelveHourFormat"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="TwelveHourFormat"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeTwelveHourFormat()
        {
            return twelveHourFormat != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="TwelveHourFormat"/> property to its default value.
        /// </summary>
        void ResetTwelveHourFormat()
        {
            TwelveHourFormat = State.Unspecified;
        }

        string hourFormat;
        /// <summary>
        /// Gets or sets the format of the hours displayed in the timeline.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="FormatException">
        /// Specified value cannot be applied to DateTime values.
        /// </exception>
        [Description("The format of the hours displayed in the timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string HourFormat
        {
            get
            {
                if (hourFormat != null)
                    return hourFormat;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.HourFormat;

                return null;
            }
            set
            {
                if (hourFormat == value)
                    return;

                hourFormat = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="HourFormat"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="HourFormat"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeHourFormat()
        {
            return hourFormat != null;
        }

        /// <summary>
        /// Resets the <see cref="HourFormat"/> property to its default value.
        /// </summary>
        void ResetHourFormat()
        {
            HourFormat = null;
        }

        /// <summary>
        /// An empty HourFormat is treated the same as null, so the 12-hour and 24-hour fallbacks
        /// apply.
        /// </summary>
        internal string GetHourFormatText()
        {
            if (!String.IsNullOrEmpty(HourFormat))
                return HourFormat;

            if (TwelveHourFormat == State.Enabled)
                return "%h";

            return "HH";
        }

        State showMinutesInHourHeaders;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether to display the minutes of each hour in the timeline header
        /// when it displays whole hour cells.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether to display the minutes of each hour in the timeline header when it displays whole hour cells.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowMinutesInHourHeaders
        {
            get
            {
                if (showMinutesInHourHeaders != State.Unspecified)
                    return showMinutesInHourHeaders;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowMinutesInHourHeaders;

                return State.Enabled;
            }
            set
            {
                if (showMinutesInHourHeaders == value)
                    return;

                showMinutesInHourHeaders = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowMinutesInHourHeaders"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowMinutesInHourHeaders"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowMinutesInHourHeaders()
        {
            return showMinutesInHourHeaders != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowMinutesInHourHeaders"/> property to its default value.
        /// </summary>
        void ResetShowMinutesInHourHeaders()
        {
            ShowMinutesInHourHeaders = State.Unspecified;
        }

        Alignment secondTimelineStyle;
        /// <summary>
        /// Gets or sets a <see cref="Alignment"/> enumeration value specifying
        /// the alignment of the second timeline.
        /// </summary>
        /// <remarks>
        /// This setting displays a second timeline next to the first
        /// one, offset (in hours) by the amount specified by the
        /// <see cref="SecondTimelineOffset"/> property. When the offset
        /// is zero, the second timeline is not visible.
        /// 
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// The specified enumeration value does not match one of the
        /// defined enumeration values.
        /// </exception>
        [Description("Specifies the alignment of the second timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Alignment SecondTimelineStyle
        {
            get
            {
                if (secondTimelineStyle != Alignment.Unspecified)
                    return secondTimelineStyle;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.SecondTimelineStyle;

                return Alignment.None;
            }
            set
            {
                if (secondTimelineStyle == value)
                    return;

                secondTimelineStyle = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="SecondTimelineStyle"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="SecondTimelineStyle"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeSecondTimelineStyle()
        {
            return secondTimelineStyle != Alignment.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="SecondTimelineStyle"/> property to its default value.
        /// </summary>
        void ResetSecondTimelineStyle()
        {
            SecondTimelineStyle = Alignment.Unspecified;
        }

        int secondTimelineOffset;
        /// <summary>
        /// Gets or sets the offset in hours of the second timeline.
        /// </summary>
        /// <remarks>
        /// The second timeline usually represents a different time zone.
        /// A typical usage for this feature would be to show a second timeline that
        /// extends on the left side of the main (first) timeline. In such cases the
        /// offset property has a negative value.
        /// 
        /// To disable the second timeline, set the value to zero.
        /// 
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified value is greater than 23.
        /// </exception>
        [Description("The offset in hours of the second timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int SecondTimelineOffset
        {
            get
            {
                if (secondTimelineOffset != -1)
                    return secondTimelineOffset;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.SecondTimelineOffset;

                return 1;
            }
            set
            {
                // The value must be between 0 and 23 hours, with -1 reserved as the unset
                // sentinel.
                if (value != -1 && (value < 0 || value > 23))
                {
                    object[] args = new object[] { value, "SecondTimelineOffset", 0, 23 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (secondTimelineOffset == value)
                    return;

                secondTimelineOffset = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="SecondTimelineOffset"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="SecondTimelineOffset"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeSecondTimelineOffset()
        {
            return secondTimelineOffset != -1;
        }

        /// <summary>
        /// Resets the <see cref="SecondTimelineOffset"/> property to its default value.
        /// </summary>
        void ResetSecondTimelineOffset()
        {
            SecondTimelineOffset = -1;
        }

        State showCurrentTime;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether to indicate the current time in the timeline.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether to indicate the current time in the timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowCurrentTime
        {
            get
            {
                if (showCurrentTime != State.Unspecified)
                    return showCurrentTime;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowCurrentTime;

                return State.Disabled;
            }
            set
            {
                if (showCurrentTime == value)
                    return;

                showCurrentTime = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowCurrentTime"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowCurrentTime"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowCurrentTime()
        {
            return showCurrentTime != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowCurrentTime"/> property to its default value.
        /// </summary>
        void ResetShowCurrentTime()
        {
            ShowCurrentTime = State.Unspecified;
        }

        State extendedCurrentTimeMarker;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether current-time marker spans the full extent of timetable view.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether current-time marker spans the full extent of timetable view.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ExtendedCurrentTimeMarker
        {
            get
            {
                if (extendedCurrentTimeMarker != State.Unspecified)
                    return extendedCurrentTimeMarker;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ExtendedCurrentTimeMarker;

                return State.Disabled;
            }
            set
            {
                if (extendedCurrentTimeMarker == value)
                    return;

                extendedCurrentTimeMarker = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ExtendedCurrentTimeMarker"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ExtendedCurrentTimeMarker"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeExtendedCurrentTimeMarker()
        {
            return extendedCurrentTimeMarker != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ExtendedCurrentTimeMarker"/> property to its default value.
        /// </summary>
        void ResetExtendedCurrentTimeMarker()
        {
            ExtendedCurrentTimeMarker = State.Unspecified;
        }

        Color nowColor;
        /// <summary>
        /// Gets or sets a <see cref="Color"/> value specifying the color used to
        /// mark the current time in the timeline.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        [Description("The color used to mark the current time in the timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color NowColor
        {
            get
            {
                // Color.Empty doubles as the unset marker, so it cannot be kept as an explicit
                // value. Assigning it reverts to the theme color.
                if (!nowColor.Equals(Color.Empty))
                    return nowColor;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.NowColor;

                return Color.Orange;
            }
            set
            {
                if (nowColor.Equals(value))
                    return;

                nowColor = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="NowColor"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="NowColor"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeNowColor()
        {
            return !nowColor.Equals(Color.Empty);
        }

        /// <summary>
        /// Resets the <see cref="NowColor"/> property to its default value.
        /// </summary>
        void ResetNowColor()
        {
            NowColor = Color.Empty;
        }

        Color nowFillColor;
        /// <summary>
        /// Gets or sets a <see cref="Color"/> value specifying the fill color
        /// used to mark the current time in the timeline.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        [Description("The fill color used to mark the current time in the timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color NowFillColor
        {
            get
            {
                if (!nowFillColor.Equals(Color.Empty))
                    return nowFillColor;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.NowFillColor;

                return Color.Orange;
            }
            set
            {
                if (nowFillColor.Equals(value))
                    return;

                nowFillColor = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="NowFillColor"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="NowFillColor"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeNowFillColor()
        {
            return !nowFillColor.Equals(Color.Empty);
        }

        /// <summary>
        /// Resets the <see cref="NowFillColor"/> property to its default value.
        /// </summary>
        void ResetNowFillColor()
        {
            NowFillColor = Color.Empty;
        }

        DateCollection dates;
        /// <summary>
        /// Gets the collection of all dates visualized in the timetable.
        /// </summary>
        [Description("A collection of all dates visualized in the timetable.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DateCollection Dates
        {
            get { return dates; }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="Dates"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="Dates"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeDates()
        {
            // The default is exactly one date equal to the calendar's current date without its
            // time. Any other count, or a different date, has to be serialized.
            if (dates.Count != 1)
                return true;

            if (dates[0] != Calendar.Date.Date)
                return true;

            return false;
        }

        /// <summary>
        /// Resets the <see cref="Dates"/> property to its default value.
        /// </summary>
        void ResetDates()
        {
            // Restores that default single date. The resulting Changed events from the collection
            // trigger Dates notifications.
            dates.Clear();
            dates.Add(Calendar.Date);
        }

        int visibleColumns;
        /// <summary>
        /// Gets or sets the number of resource columns visible in the
        /// view at any given time.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 1.
        /// </exception>
        [Description("The number of columns visible in the view.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int VisibleColumns
        {
            get
            {
                if (visibleColumns != -1)
                    return visibleColumns;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.VisibleColumns;

                return 1;
            }
            set
            {
                if (value != -1 && value < 1)
                {
                    object[] args = new object[] { value, "VisibleColumns", 1 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (visibleColumns == value)
                    return;

                visibleColumns = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="VisibleColumns"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="VisibleColumns"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeVisibleColumns()
        {
            return visibleColumns != -1;
        }

        /// <summary>
        /// Resets the <see cref="VisibleColumns"/> property to its default value.
        /// </summary>
        void ResetVisibleColumns()
        {
            VisibleColumns = -1;
        }

        State showDayHeader;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether to show the header displaying all-day items.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether to show the header displaying all-day items.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowDayHeader
        {
            get
            {
                if (showDayHeader != State.Unspecified)
                    return showDayHeader;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowDayHeader;

                return State.Disabled;
            }
            set
            {
                if (showDayHeader == value)
                    return;

                showDayHeader = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowDayHeader"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowDayHeader"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowDayHeader()
        {
            return showDayHeader != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowDayHeader"/> property to its default value.
        /// </summary>
        void ResetShowDayHeader()
        {
            ShowDayHeader = State.Unspecified;
        }

        State showInfoHeader;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether to show the info header.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether to show the info header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowInfoHeader
        {
            get
            {
                if (showInfoHeader != State.Unspecified)
                    return showInfoHeader;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowInfoHeader;

                return State.Disabled;
            }
            set
            {
                if (showInfoHeader == value)
                    return;

                showInfoHeader = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowInfoHeader"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowInfoHeader"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowInfoHeader()
        {
            return showInfoHeader != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowInfoHeader"/> property to its default value.
        /// </summary>
        void ResetShowInfoHeader()
        {
            ShowInfoHeader = State.Unspecified;
        }

        int dayHeaderMinSize;
        /// <summary>
        /// Gets or sets the minimum size of the header displaying all-day items.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 5.
        /// </exception>
        [Description("The minimum size of the header displaying all-day items.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int DayHeaderMinSize
        {
            get
            {
                if (dayHeaderMinSize != -1)
                    return dayHeaderMinSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.DayHeaderMinSize;

                return 20;
            }
            set
            {
                if (value != -1 && value < 5)
                {
                    object[] args = new object[] { value, "DayHeaderMinSize", 5 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (dayHeaderMinSize == value)
                    return;

                dayHeaderMinSize = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="DayHeaderMinSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="DayHeaderMinSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeDayHeaderMinSize()
        {
            return dayHeaderMinSize != -1;
        }

        /// <summary>
        /// Resets the <see cref="DayHeaderMinSize"/> property to its default value.
        /// </summary>
        void ResetDayHeaderMinSize()
        {
            DayHeaderMinSize = -1;
        }

        int infoHeaderSize;
        /// <summary>
        /// Gets or sets the size of the info header.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 1.
        /// </exception>
        [Description("The size of the info header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int InfoHeaderSize
        {
            get
            {
                if (infoHeaderSize != -1)
                    return infoHeaderSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.InfoHeaderSize;

                return 20;
            }
            set
            {
                if (value != -1 && value < 1)
                {
                    object[] args = new object[] { value, "InfoHeaderSize", 1 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (infoHeaderSize == value)
                    return;

                infoHeaderSize = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="InfoHeaderSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="InfoHeaderSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeInfoHeaderSize()
        {
            return infoHeaderSize != -1;
        }

        /// <summary>
        /// Resets the <see cref="InfoHeaderSize"/> property to its default value.
        /// </summary>
        void ResetInfoHeaderSize()
        {
            InfoHeaderSize = -1;
        }

        int maxAllDayItems;
        /// <summary>
        /// Gets or sets the maximum number of all day items visible in the
        /// columns header at a time.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 1 or exceeds 20.
        /// </exception>
        [Description("The maximum number of all day items visible in the columns header at a time.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int MaxAllDayItems
        {
            get
            {
                if (maxAllDayItems != -1)
                    return maxAllDayItems;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.MaxAllDayItems;

                return 4;
            }
            set
            {
                if (value != -1 && (value < 1 || value > 20))
                {
                    object[] args = new object[] { value, "MaxAllDayItems", 1, 20 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (maxAllDayItems == value)
                    return;

                maxAllDayItems = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="MaxAllDayItems"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="MaxAllDayItems"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeMaxAllDayItems()
        {
            return maxAllDayItems != -1;
        }

        /// <summary>
        /// Resets the <see cref="MaxAllDayItems"/> property to its default value.
        /// </summary>
        void ResetMaxAllDayItems()
        {
            MaxAllDayItems = -1;
        }

        State allowResizeColumns;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying whether
        /// the users can resize timetable columns.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether the users can resize timetable columns.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State AllowResizeColumns
        {
            get
            {
                if (allowResizeColumns != State.Unspecified)
                    return allowResizeColumns;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.AllowResizeColumns;

                return State.Enabled;
            }
            set
            {
                if (allowResizeColumns == value)
                    return;

                allowResizeColumns = value;

                OnInternalSettingsChanged(UpdateType.Interaction, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="AllowResizeColumns"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="AllowResizeColumns"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeAllowResizeColumns()
        {
            return allowResizeColumns != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="AllowResizeColumns"/> property to its default value.
        /// </summary>
        void ResetAllowResizeColumns()
        {
            AllowResizeColumns = State.Unspecified;
        }

        string headerDateFormat;
        /// <summary>
        /// Gets or sets a <see cref="string"/> value specifying how to format
        /// and display dates in the timetable header.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="FormatException">
        /// Specified value cannot be applied to DateTime values.
        /// </exception>
        [Description("Specifies how to format and display dates in the timetable header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string HeaderDateFormat
        {
            get
            {
                if (headerDateFormat != null)
                    return headerDateFormat;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.HeaderDateFormat;

                return "d";
            }
            set
            {
                // Formatting the current time with the candidate string throws a FormatException
                // for an invalid pattern before the field is touched, so the stored format stays
                // unchanged.
                if (value != null)
                {
                    try
                    {
                        DateTime.Now.ToString(value);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                if (headerDateFormat == value)
                    return;

                headerDateFormat = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="HeaderDateFormat"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="HeaderDateFormat"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeHeaderDateFormat()
        {
            return headerDateFormat != null;
        }

        /// <summary>
        /// Resets the <see cref="HeaderDateFormat"/> property to its default value.
        /// </summary>
        void ResetHeaderDateFormat()
        {
            HeaderDateFormat = null;
        }

        int minColumnSize;
        /// <summary>
        /// Gets or sets the smallest size allowed for timetable columns.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of
        /// layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 10.
        /// </exception>
        [Description("The smallest size allowed for timetable columns.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int MinColumnSize
        {
            get
            {
                if (minColumnSize != -1)
                    return minColumnSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.MinColumnSize;

                return 20;
            }
            set
            {
                if (value != -1 && value < 10)
                {
                    object[] args = new object[] { value, "MinColumnSize", 10 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (minColumnSize == value)
                    return;

                minColumnSize = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="MinColumnSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="MinColumnSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeMinColumnSize()
        {
            return minColumnSize != -1;
        }

        /// <summary>
        /// Resets the <see cref="MinColumnSize"/> property to its default value.
        /// </summary>
        void ResetMinColumnSize()
        {
            MinColumnSize = -1;
        }

        int minItemSize;
        /// <summary>
        /// Gets or sets the smallest size allowed for schedule items.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of
        /// visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 5.
        /// </exception>
        [Description("The smallest size allowed for schedule items.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int MinItemSize
        {
            get
            {
                if (minItemSize != -1)
                    return minItemSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.MinItemSize;

                return 15;
            }
            set
            {
                if (value != -1 && value < 5)
                {
                    object[] args = new object[] { value, "MinItemSize", 5 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (minItemSize == value)
                    return;

                minItemSize = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="MinItemSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="MinItemSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeMinItemSize()
        {
            return minItemSize != -1;
        }

        /// <summary>
        /// Resets the <see cref="MinItemSize"/> property to its default value.
        /// </summary>
        void ResetMinItemSize()
        {
            MinItemSize = -1;
        }

        int maxItemSize;
        /// <summary>
        /// Gets or sets the largest size allowed for schedule items.
        /// </summary>
        /// <remarks>
        /// 
        /// Use a negative value to disable the setting.
        /// 
        /// Changing this setting notifies the calendar of
        /// visual changes only.
        /// 
        /// </remarks>
        [Description("The largest size allowed for schedule items.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int MaxItemSize
        {
            get
            {
                if (maxItemSize != -1)
                    return maxItemSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.MaxItemSize;

                return 50;
            }
            // MaxItemSize has no range check. Negative values other than -1 are stored as given.
            set
            {
                if (maxItemSize == value)
                    return;

                maxItemSize = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="MaxItemSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="MaxItemSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeMaxItemSize()
        {
            return maxItemSize != -1;
        }

        /// <summary>
        /// Resets the <see cref="MaxItemSize"/> property to its default value.
        /// </summary>
        void ResetMaxItemSize()
        {
            MaxItemSize = -1;
        }

        int columnBandSize;
        /// <summary>
        /// Gets or sets the size of the bands displayed on the left/top
        /// side of each schedule column.
        /// </summary>
        /// <remarks>
        /// The bands act as time indicators of schedule items in the
        /// corresponding column. Set the value of this setting to zero to
        /// disable the bands.
        /// 
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 0.
        /// </exception>
        [Description("The size of the bands displayed on the left/top side of each schedule column.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ColumnBandSize
        {
            get
            {
                if (columnBandSize != -1)
                    return columnBandSize;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ColumnBandSize;

                return 5;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "ColumnBandSize", 0 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (columnBandSize == value)
                    return;

                columnBandSize = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ColumnBandSize"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ColumnBandSize"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeColumnBandSize()
        {
            return columnBandSize != -1;
        }

        /// <summary>
        /// Resets the <see cref="ColumnBandSize"/> property to its default value.
        /// </summary>
        void ResetColumnBandSize()
        {
            ColumnBandSize = -1;
        }

        State showNavigationButtons;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying whether
        /// the Timetable view displays navigation buttons.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether the Timetable view displays navigation buttons.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowNavigationButtons
        {
            get
            {
                if (showNavigationButtons != State.Unspecified)
                    return showNavigationButtons;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowNavigationButtons;

                return State.Disabled;
            }
            set
            {
                if (showNavigationButtons == value)
                    return;

                showNavigationButtons = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowNavigationButtons"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowNavigationButtons"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowNavigationButtons()
        {
            return showNavigationButtons != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowNavigationButtons"/> property to its default value.
        /// </summary>
        void ResetShowNavigationButtons()
        {
            ShowNavigationButtons = State.Unspecified;
        }

        State showMoreItemsCue;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether to display a 'more items' icon in the timeline header when
        /// some items in a timetable column are not currently visible.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of
        /// visual changes only.
        /// </remarks>
        [Description("Specifies whether to display a 'more items' icon in the timeline header when some items in a timetable column are not currently visible.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowMoreItemsCue
        {
            get
            {
                if (showMoreItemsCue != State.Unspecified)
                    return showMoreItemsCue;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowMoreItemsCue;

                return State.Enabled;
            }
            set
            {
                if (showMoreItemsCue == value)
                    return;

                showMoreItemsCue = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowMoreItemsCue"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowMoreItemsCue"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowMoreItemsCue()
        {
            return showMoreItemsCue != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowMoreItemsCue"/> property to its default value.
        /// </summary>
        void ResetShowMoreItemsCue()
        {
            ShowMoreItemsCue = State.Unspecified;
        }

        ShadowStyle headerShadowStyle;
        /// <summary>
        /// Gets or sets a <see cref="ShadowStyle"/> enumeration value specifying
        /// the style of the shadow cast by headers.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="ShadowStyle.Unspecified"/>.
        /// </exception>
        [Description("The style of the shadow cast by headers.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ShadowStyle HeaderShadowStyle
        {
            get
            {
                if (headerShadowStyle != ShadowStyle.Unspecified)
                    return headerShadowStyle;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.HeaderShadowStyle;

                return ShadowStyle.None;
            }
            set
            {
                if (headerShadowStyle == value)
                    return;

                headerShadowStyle = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="HeaderShadowStyle"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="HeaderShadowStyle"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeHeaderShadowStyle()
        {
            return headerShadowStyle != ShadowStyle.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="HeaderShadowStyle"/> property to its default value.
        /// </summary>
        void ResetHeaderShadowStyle()
        {
            HeaderShadowStyle = ShadowStyle.Unspecified;
        }

        Color headerShadowColor;
        /// <summary>
        /// Gets or sets a <see cref="Color"/> value specifying the color of the
        /// shadows cast by headers.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        [Description("The color of the shadows cast by headers.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color HeaderShadowColor
        {
            get
            {
                if (!headerShadowColor.Equals(Color.Empty))
                    return headerShadowColor;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.HeaderShadowColor;

                return Color.FromArgb(100, 0, 0, 0);
            }
            set
            {
                if (headerShadowColor.Equals(value))
                    return;

                headerShadowColor = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="HeaderShadowColor"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="HeaderShadowColor"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeHeaderShadowColor()
        {
            return !headerShadowColor.Equals(Color.Empty);
        }

        /// <summary>
        /// Resets the <see cref="HeaderShadowColor"/> property to its default value.
        /// </summary>
        void ResetHeaderShadowColor()
        {
            HeaderShadowColor = Color.Empty;
        }

        int headerShadowOffset;
        /// <summary>
        /// Gets or sets an <see cref="int"/> value specifying the offset of the
        /// shadows from the headers that cast them.
        /// </summary>
        /// <remarks>
        /// Use this setting together with the <see cref="HeaderShadowStyle"/>
        /// value to produce different shadow styles.
        /// 
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 1 or grater than 5.
        /// </exception>
        [Description("The offset of the shadows from the headers that cast them.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int HeaderShadowOffset
        {
            get
            {
                if (headerShadowOffset != -1)
                    return headerShadowOffset;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.HeaderShadowOffset;

                return 3;
            }
            set
            {
                if (value != -1 && (value < 1 || value > 5))
                {
                    object[] args = new object[] { value, "HeaderShadowOffset", 1, 5 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (headerShadowOffset == value)
                    return;

                headerShadowOffset = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="HeaderShadowOffset"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="HeaderShadowOffset"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeHeaderShadowOffset()
        {
            return headerShadowOffset != -1;
        }

        /// <summary>
        /// Resets the <see cref="HeaderShadowOffset"/> property to its default value.
        /// </summary>
        void ResetHeaderShadowOffset()
        {
            HeaderShadowOffset = -1;
        }

        WinForms.Orientation orientation;
        /// <summary>
        /// Gets or sets an <see cref="Orientation"/> enumeration value
        /// specifying the orientation of the Timetable view.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// The specified enumeration value does not match one of the
        /// defined enumeration values.
        /// </exception>
        [Description("The orientation of the Timetable view.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Orientation Orientation
        {
            get
            {
                if (orientation != WinForms.Orientation.Unspecified)
                    return orientation;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.Orientation;

                return WinForms.Orientation.Vertical;
            }
            set
            {
                if (orientation == value)
                    return;

                orientation = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="Orientation"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="Orientation"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeOrientation()
        {
            return orientation != WinForms.Orientation.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="Orientation"/> property to its default value.
        /// </summary>
        void ResetOrientation()
        {
            Orientation = WinForms.Orientation.Unspecified;
        }

        State rotateHeaderTexts;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying whether
        /// the header texts are rotated in a view with Horizontal orientation.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether the header texts are rotated in a view with Horizontal orientation.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State RotateHeaderTexts
        {
            get
            {
                if (rotateHeaderTexts != State.Unspecified)
                    return rotateHeaderTexts;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.RotateHeaderTexts;

                return State.Enabled;
            }
            set
            {
                if (rotateHeaderTexts == value)
                    return;

                rotateHeaderTexts = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="RotateHeaderTexts"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="RotateHeaderTexts"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeRotateHeaderTexts()
        {
            return rotateHeaderTexts != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="RotateHeaderTexts"/> property to its default value.
        /// </summary>
        void ResetRotateHeaderTexts()
        {
            RotateHeaderTexts = State.Unspecified;
        }

        State rotateTimelineTexts;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying whether
        /// the timeline texts are rotated in a view with Horizontal orientation.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether the timeline texts are rotated in a view with Horizontal orientation.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State RotateTimelineTexts
        {
            get
            {
                if (rotateTimelineTexts != State.Unspecified)
                    return rotateTimelineTexts;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.RotateTimelineTexts;

                return State.Enabled;
            }
            set
            {
                if (rotateTimelineTexts == value)
                    return;

                rotateTimelineTexts = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="RotateTimelineTexts"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="RotateTimelineTexts"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeRotateTimelineTexts()
        {
            return rotateTimelineTexts != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="RotateTimelineTexts"/> property to its default value.
        /// </summary>
        void ResetRotateTimelineTexts()
        {
            RotateTimelineTexts = State.Unspecified;
        }

        State useZoom;
        /// <summary>
        /// Gets or sets a value specifying whether to use the associated zoom 
        /// factor or the fixed cell height when displaying cells.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        [Description("Specifies whether to use the associated zoom factor or the fixed cell height when displaying cells.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State UseZoom
        {
            get
            {
                if (useZoom != State.Unspecified)
                    return useZoom;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.UseZoom;

                return State.Disabled;
            }
            set
            {
                if (useZoom == value)
                    return;

                useZoom = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="UseZoom"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="UseZoom"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeUseZoom()
        {
            return useZoom != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="UseZoom"/> property to its default value.
        /// </summary>
        void ResetUseZoom()
        {
            UseZoom = State.Unspecified;
        }

        int zoomFactor;
        /// <summary>
        /// Gets or sets a value specifying the zoom factor when zoom is enabled.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less then 100 or greater than 1000.
        /// </exception>
        [Description("Specifies the zoom factor when zoom is enabled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ZoomFactor
        {
            get
            {
                if (zoomFactor != -1)
                    return zoomFactor;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ZoomFactor;

                return 100;
            }
            set
            {
                if (value != -1 && (value < 100 || value > 1000))
                {
                    object[] args = new object[] { value, "ZoomFactor", 100, 1000 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidBounds, args));
                }

                if (zoomFactor == value)
                    return;

                zoomFactor = value;

                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ZoomFactor"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ZoomFactor"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeZoomFactor()
        {
            return zoomFactor != -1;
        }

        /// <summary>
        /// Resets the <see cref="ZoomFactor"/> property to its default value.
        /// </summary>
        void ResetZoomFactor()
        {
            ZoomFactor = -1;
        }

        string generalFormat;
        /// <summary>
        /// Gets or sets a <see cref="string"/> value specifying the string to use when
        /// formatting times in the timeline.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        /// <exception cref="FormatException">
        /// Specified value cannot be applied to DateTime values.
        /// </exception>
        [Description("The string to use when formatting times in the timeline.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string GeneralFormat
        {
            get
            {
                if (generalFormat != null)
                    return generalFormat;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.GeneralFormat;

                return "G";
            }
            set
            {
                // Same validation as HeaderDateFormat: an invalid pattern throws before anything
                // is stored.
                if (value != null)
                {
                    try
                    {
                        DateTime.Now.ToString(value);
                    }
                    catch
                    {
                        throw;
                    }
                }

                if (generalFormat == value)
                    return;

                generalFormat = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="GeneralFormat"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="GeneralFormat"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeGeneralFormat()
        {
            return generalFormat != null;
        }

        /// <summary>
        /// Resets the <see cref="GeneralFormat"/> property to its default value.
        /// </summary>
        void ResetGeneralFormat()
        {
            GeneralFormat = null;
        }

        State groupHours;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether hours displayed in the timeline are grouped.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether hours displayed in the timeline are grouped.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State GroupHours
        {
            get
            {
                if (groupHours != State.Unspecified)
                    return groupHours;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.GroupHours;

                return State.Enabled;
            }
            set
            {
                if (groupHours == value)
                    return;

                groupHours = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="GroupHours"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="GroupHours"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeGroupHours()
        {
            return groupHours != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="GroupHours"/> property to its default value.
        /// </summary>
        void ResetGroupHours()
        {
            GroupHours = State.Unspecified;
        }

        int groupHourCount;
        /// <summary>
        /// Gets or sets a value specifying the number of hours to group when <see cref="GroupHours"/>
        /// is set to Enabled.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("The number of hours to group when GroupHours is set to Enabled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int GroupHourCount
        {
            get
            {
                if (groupHourCount != -1)
                    return groupHourCount;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.GroupHourCount;

                return 1;
            }
            set
            {
                // GroupHourCount is stored without a range check.
                if (groupHourCount == value)
                    return;

                groupHourCount = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="GroupHourCount"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="GroupHourCount"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeGroupHourCount()
        {
            return groupHourCount != -1;
        }

        /// <summary>
        /// Resets the <see cref="GroupHourCount"/> property to its default value.
        /// </summary>
        void ResetGroupHourCount()
        {
            GroupHourCount = -1;
        }

        State showWorkTime;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether the work time should be displayed with different style.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        [Description("Specifies whether the work time should be displayed with different style.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowWorkTime
        {
            get
            {
                if (showWorkTime != State.Unspecified)
                    return showWorkTime;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowWorkTime;

                return State.Enabled;
            }
            set
            {
                if (showWorkTime == value)
                    return;

                showWorkTime = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowWorkTime"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowWorkTime"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowWorkTime()
        {
            return showWorkTime != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowWorkTime"/> property to its default value.
        /// </summary>
        void ResetShowWorkTime()
        {
            ShowWorkTime = State.Unspecified;
        }

        State selectWholeDayOnHeaderClick;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether the whole day is selected when the user clicks in the
        /// column's header.
        /// </summary>
        [Description("Specifies whether the whole day is selected when the user clicks in the column's header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State SelectWholeDayOnHeaderClick
        {
            get
            {
                if (selectWholeDayOnHeaderClick != State.Unspecified)
                    return selectWholeDayOnHeaderClick;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.SelectWholeDayOnHeaderClick;

                return State.Enabled;
            }
            set
            {
                if (selectWholeDayOnHeaderClick == value)
                    return;

                selectWholeDayOnHeaderClick = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="SelectWholeDayOnHeaderClick"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="SelectWholeDayOnHeaderClick"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeSelectWholeDayOnHeaderClick()
        {
            return selectWholeDayOnHeaderClick != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="SelectWholeDayOnHeaderClick"/> property to its default value.
        /// </summary>
        void ResetSelectWholeDayOnHeaderClick()
        {
            SelectWholeDayOnHeaderClick = State.Unspecified;
        }

        int scrollStep;
        /// <summary>
        /// Gets or sets an <see cref="int"/> value specifying the number of days
        /// to scroll when the user clicks the navigation buttons.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of date-related changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 0.
        /// </exception>
        [Description("The number of days to scroll when the user clicks the navigation buttons.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ScrollStep
        {
            get
            {
                if (scrollStep != -1)
                    return scrollStep;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ScrollStep;

                return 1;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "ScrollStep", 0 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (scrollStep == value)
                    return;

                scrollStep = value;

                OnInternalSettingsChanged(UpdateType.Interaction, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ScrollStep"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ScrollStep"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeScrollStep()
        {
            return scrollStep != -1;
        }

        /// <summary>
        /// Resets the <see cref="ScrollStep"/> property to its default value.
        /// </summary>
        void ResetScrollStep()
        {
            ScrollStep = -1;
        }

        State reverseGrouping;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether grouping (if enabled) will be performed first by the
        /// resource, and then by the date.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether grouping (if enabled) will be performed first by the resource, and then by the date.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ReverseGrouping
        {
            get
            {
                if (reverseGrouping != State.Unspecified)
                    return reverseGrouping;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ReverseGrouping;

                return State.Disabled;
            }
            set
            {
                if (reverseGrouping == value)
                    return;

                reverseGrouping = value;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ReverseGrouping"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ReverseGrouping"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeReverseGrouping()
        {
            return reverseGrouping != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ReverseGrouping"/> property to its default value.
        /// </summary>
        void ResetReverseGrouping()
        {
            ReverseGrouping = State.Unspecified;
        }

        State showPadding;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether padding should be enabled.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether padding should be enabled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowPadding
        {
            get
            {
                if (showPadding != State.Unspecified)
                    return showPadding;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowPadding;

                return State.Enabled;
            }
            set
            {
                if (showPadding == value)
                    return;

                showPadding = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowPadding"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowPadding"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowPadding()
        {
            return showPadding != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowPadding"/> property to its default value.
        /// </summary>
        void ResetShowPadding()
        {
            ShowPadding = State.Unspecified;
        }

        State enableSnapping;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether custom snapping is enabled.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Specified value is <see cref="State.Unspecified"/>.
        /// </exception>
        /// <remarks>
        /// Changing this setting notifies the calendar of date-related changes.
        /// </remarks>
        [Description("Specifies whether custom snapping is enabled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State EnableSnapping
        {
            get
            {
                if (enableSnapping != State.Unspecified)
                    return enableSnapping;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.EnableSnapping;

                return State.Disabled;
            }
            set
            {
                if (enableSnapping == value)
                    return;

                enableSnapping = value;

                OnInternalSettingsChanged(UpdateType.Interaction, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="EnableSnapping"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="EnableSnapping"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeEnableSnapping()
        {
            return enableSnapping != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="EnableSnapping"/> property to its default value.
        /// </summary>
        void ResetEnableSnapping()
        {
            EnableSnapping = State.Unspecified;
        }

        TimeSpan snapInterval;
        /// <summary>
        /// Gets or sets a <see cref="TimeSpan"/> value specifying the custom
        /// snap interval.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of date-related changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified value is less than one second or exceeds one hour.
        /// </exception>
        [Description("The custom snap interval.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public TimeSpan SnapInterval
        {
            get
            {
                if (snapInterval.Ticks != -1)
                    return snapInterval;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.SnapInterval;

                return TimeSpan.FromMinutes(30);
            }
            set
            {
                // Truncate the value to full seconds
                TimeSpan normalized;

                // Snap intervals are limited to between one second and one hour. The -1-tick
                // sentinel bypasses the check.
                if (value.Ticks != -1)
                {
                    if (value.Ticks < TimeSpan.TicksPerSecond ||
                        value.Ticks > TimeSpan.TicksPerHour)
                    {
                        object[] args = new object[] {
                            value, "SnapInterval", "TimeSpan.FromSeconds(1)",
                            "TimeSpan.FromHours(10)" };
                        ScheduleHelpers.ThrowArgumentOutOfRange(
                            "value",
                            String.Format(Strings.InvalidBounds, args));
                    }
                }

                normalized = value;
                // Truncated to whole seconds, as CellTime is.
                if (value.Ticks != -1)
                    normalized = new TimeSpan(value.Ticks - (value.Ticks % TimeSpan.TicksPerSecond));

                if (snapInterval == normalized)
                    return;

                snapInterval = normalized;

                OnInternalSettingsChanged(UpdateType.Interaction, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="SnapInterval"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="SnapInterval"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeSnapInterval()
        {
            return snapInterval.Ticks != -1;
        }

        /// <summary>
        /// Resets the <see cref="SnapInterval"/> property to its default value.
        /// </summary>
        void ResetSnapInterval()
        {
            SnapInterval = new TimeSpan(-1);
        }

        ItemAction expandActiveItemOn;
        /// <summary>
        /// Gets or sets an <see cref="ItemAction"/> value specifying whether and
        /// when the active (selected) item should ignore collisions.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of
        /// visual changes only.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// Specified value does not match one of the defined enumeration values.
        /// </exception>
        [Description("Specifies whether and when the active (selected) item should ignore collisions.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ItemAction ExpandActiveItemOn
        {
            get
            {
                if (expandActiveItemOn != ItemAction.Unspecified)
                    return expandActiveItemOn;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ExpandActiveItemOn;

                return ItemAction.None;
            }
            set
            {
                if (expandActiveItemOn == value)
                    return;

                expandActiveItemOn = value;

                OnInternalSettingsChanged(UpdateType.Interaction, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ExpandActiveItemOn"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ExpandActiveItemOn"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeExpandActiveItemOn()
        {
            return expandActiveItemOn != ItemAction.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ExpandActiveItemOn"/> property to its default value.
        /// </summary>
        void ResetExpandActiveItemOn()
        {
            ExpandActiveItemOn = ItemAction.Unspecified;
        }

        State enableDayItems;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether items longer than 24 hours are displayed in the day header.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether items longer than 24 hours are displayed in the day header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State EnableDayItems
        {
            get
            {
                if (enableDayItems != State.Unspecified)
                    return enableDayItems;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.EnableDayItems;

                return State.Enabled;
            }
            set
            {
                if (enableDayItems == value)
                    return;

                enableDayItems = value;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="EnableDayItems"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="EnableDayItems"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeEnableDayItems()
        {
            return enableDayItems != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="EnableDayItems"/> property to its default value.
        /// </summary>
        void ResetEnableDayItems()
        {
            EnableDayItems = State.Unspecified;
        }

        State showItemSpans;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether item time spans are also drawn in the left band of the
        /// corresponding column.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of visual changes only.
        /// </remarks>
        [Description("Specifies whether item time spans are also drawn in the left band of the corresponding column.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State ShowItemSpans
        {
            get
            {
                if (showItemSpans != State.Unspecified)
                    return showItemSpans;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ShowItemSpans;

                return State.Enabled;
            }
            set
            {
                if (showItemSpans == value)
                    return;

                showItemSpans = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ShowItemSpans"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ShowItemSpans"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeShowItemSpans()
        {
            return showItemSpans != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="ShowItemSpans"/> property to its default value.
        /// </summary>
        void ResetShowItemSpans()
        {
            ShowItemSpans = State.Unspecified;
        }

        int itemOffset;
        /// <summary>
        /// Gets or sets an <see cref="int"/> value specifying the distance
        /// between the first item and its adjoining cell side.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of date- and layout changes.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Specified value is less than 0.
        /// </exception>
        [Description("The distance between the first item and its adjoining cell side.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ItemOffset
        {
            get
            {
                if (itemOffset != -1)
                    return itemOffset;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ItemOffset;

                return 0;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "ItemOffset", 0 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (itemOffset == value)
                    return;

                itemOffset = value;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ItemOffset"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ItemOffset"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeItemOffset()
        {
            return itemOffset != -1;
        }

        /// <summary>
        /// Resets the <see cref="ItemOffset"/> property to its default value.
        /// </summary>
        void ResetItemOffset()
        {
            ItemOffset = -1;
        }

        State enableAutoDayChange;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether the Timetable view will automatically scroll one day
        /// forth and back when the user moves the mouse at the top or
        /// at the bottom of the view.
        /// </summary>
        /// <remarks>
        /// This feature is active only when the user is editing new
        /// or an existing item's duration.
        /// 
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether the Timetable view will automatically scroll one day forth and back when the user moves the mouse at the top or at the bottom of the view.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State EnableAutoDayChange
        {
            get
            {
                if (enableAutoDayChange != State.Unspecified)
                    return enableAutoDayChange;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.EnableAutoDayChange;

                return State.Disabled;
            }
            set
            {
                if (enableAutoDayChange == value)
                    return;

                enableAutoDayChange = value;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="EnableAutoDayChange"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="EnableAutoDayChange"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeEnableAutoDayChange()
        {
            return enableAutoDayChange != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="EnableAutoDayChange"/> property to its default value.
        /// </summary>
        void ResetEnableAutoDayChange()
        {
            EnableAutoDayChange = State.Unspecified;
        }

        State enableCollisions;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether item collisions processing is enabled.
        /// </summary>
        /// <remarks>
        /// Changing this setting notifies the calendar of layout changes.
        /// </remarks>
        [Description("Specifies whether item collisions processing is enabled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State EnableCollisions
        {
            get
            {
                if (enableCollisions != State.Unspecified)
                    return enableCollisions;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.EnableCollisions;

                return State.Enabled;
            }
            set
            {
                if (enableCollisions == value)
                    return;

                enableCollisions = value;

                OnInternalSettingsChanged(UpdateType.Dates, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="EnableCollisions"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="EnableCollisions"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeEnableCollisions()
        {
            return enableCollisions != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="EnableCollisions"/> property to its default value.
        /// </summary>
        void ResetEnableCollisions()
        {
            EnableCollisions = State.Unspecified;
        }

        State enableWorkOnWeekends;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying whether to
        /// color the work-time cells in weekend days. 
        /// </summary>
        [Description("Specifies whether to color the work-time cells in weekend days.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State EnableWorkOnWeekends
        {
            get
            {
                if (enableWorkOnWeekends != State.Unspecified)
                    return enableWorkOnWeekends;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.EnableWorkOnWeekends;

                return State.Disabled;
            }
            set
            {
                if (enableWorkOnWeekends == value)
                    return;

                enableWorkOnWeekends = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="EnableWorkOnWeekends"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="EnableWorkOnWeekends"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeEnableWorkOnWeekends()
        {
            return enableWorkOnWeekends != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="EnableWorkOnWeekends"/> property to its default value.
        /// </summary>
        void ResetEnableWorkOnWeekends()
        {
            EnableWorkOnWeekends = State.Unspecified;
        }

        State allowReorderResources;
        /// <summary>
        /// Gets or sets a <see cref="State"/> enumeration value specifying
        /// whether users are allowed to reorder resource columns via drag and drop.
        /// </summary>
        [Description("Specifies whether users are allowed to reorder resource columns via drag and drop.")]
        [RefreshProperties(RefreshProperties.None)]
        public State AllowReorderResources
        {
            get
            {
                if (allowReorderResources != State.Unspecified)
                    return allowReorderResources;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.AllowReorderResources;

                return State.Disabled;
            }
            set
            {
                if (allowReorderResources == value)
                    return;

                allowReorderResources = value;

                OnInternalSettingsChanged(UpdateType.Interaction, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="AllowReorderResources"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="AllowReorderResources"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeAllowReorderResources()
        {
            return allowReorderResources != State.Unspecified;
        }

        /// <summary>
        /// Resets the <see cref="AllowReorderResources"/> property to its default value.
        /// </summary>
        void ResetAllowReorderResources()
        {
            AllowReorderResources = State.Unspecified;
        }

        Color reorderIndicatorColor;
        /// <summary>
        /// Gets or sets a <see cref="Color"/> value specifying the color of
        /// reorder indicator line.
        /// </summary>
        [Description("The color of reorder indicator line.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color ReorderIndicatorColor
        {
            get
            {
                if (!reorderIndicatorColor.Equals(Color.Empty))
                    return reorderIndicatorColor;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ReorderIndicatorColor;

                return Color.Black;
            }
            set
            {
                if (reorderIndicatorColor.Equals(value))
                    return;

                reorderIndicatorColor = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ReorderIndicatorColor"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ReorderIndicatorColor"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeReorderIndicatorColor()
        {
            return !reorderIndicatorColor.Equals(Color.Empty);
        }

        /// <summary>
        /// Resets the <see cref="ReorderIndicatorColor"/> property to its default value.
        /// </summary>
        void ResetReorderIndicatorColor()
        {
            ReorderIndicatorColor = Color.Empty;
        }

        int reorderIndicatorWidth;
        /// <summary>
        /// Gets or sets an <see cref="int"/> value specifying the width of
        /// reorder indicator line.
        /// </summary>
        [Description("The width of reorder indicator line.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ReorderIndicatorWidth
        {
            get
            {
                if (reorderIndicatorWidth != -1)
                    return reorderIndicatorWidth;

                if (Calendar != null)
                    return Calendar.GetTheme().TimetableSettings.ReorderIndicatorWidth;

                return 1;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "HeaderSize", 5 };
                    ScheduleHelpers.ThrowArgumentOutOfRange(
                        "value",
                        String.Format(Strings.InvalidLowerBound, args));
                }

                if (reorderIndicatorWidth == value)
                    return;

                reorderIndicatorWidth = value;

                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.Timetable);
            }
        }

        /// <summary>
        /// Indicates whether to serialize the <see cref="ReorderIndicatorWidth"/> property.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the value of the <see cref="ReorderIndicatorWidth"/>
        /// differs from the default value; otherwise, <b>false</b>.
        /// </returns>
        bool ShouldSerializeReorderIndicatorWidth()
        {
            return reorderIndicatorWidth != -1;
        }

        /// <summary>
        /// Resets the <see cref="ReorderIndicatorWidth"/> property to its default value.
        /// </summary>
        void ResetReorderIndicatorWidth()
        {
            ReorderIndicatorWidth = -1;
        }

        /// <summary>
        /// Creates a new Pen on each call. The caller owns it and must dispose of it.
        /// </summary>
        internal System.Drawing.Pen CreateReorderPen()
        {
            return new System.Drawing.Pen(ReorderIndicatorColor, ReorderIndicatorWidth);
        }

        internal bool IsHorizontal
        {
            get { return Orientation == Orientation.Horizontal; }
        }

        internal bool IsVertical
        {
            get { return Orientation == Orientation.Vertical; }
        }

        internal override Orientation Layout
        {
            get { return Orientation; }
        }

        /// <summary>
        /// True only when hour grouping is on, the cell length is a whole number of minutes,
        /// StartTime falls on an hour, and the cell length divides an hour evenly. Example:
        /// StartTime 480 with 30-minute cells passes every check. 45-minute cells fail, because 60
        /// % 45 is not 0.
        /// </summary>
        internal bool IsRound
        {
            get
            {
                bool round = true;

                int startTime = StartTime;
                TimeSpan cellTime = CellTime;

                if (GroupHours == State.Disabled)
                {
                    round = false;
                }
                else if (cellTime.Seconds != 0)
                {
                    round = false;
                }
                else
                {
                    int cellTimeMinutes = (int)cellTime.TotalMinutes;

                    // Check if startTime is rounded to hours
                    if (startTime % 60 != 0)
                        round = false;

                    // Check if endTime can be rounded from cellTime
                    if ((60 - startTime) % cellTimeMinutes != 0)
                        round = false;

                    // Check if an hour can be rounded from cellTime
                    if (60 % cellTimeMinutes != 0)
                        round = false;
                }

                return round;
            }
        }

        /// <summary>
        /// Returns the offset from baseDate's day back to the nearest earlier date in Dates,
        /// ignoring times of day. Example: with Dates {1st, 3rd, 7th} and a base date of the 5th,
        /// the shift is -2 days. When no earlier date exists, the shift is a plain -1 day.
        /// </summary>
        TimeSpan PrevDateShift(DateTime baseDate)
        {
            DateTime baseDateOnly = baseDate.Date;

            // Find day in Dates that is earlier than baseDate
            DateTime prevDateOnly = DateTime.MinValue;

            foreach (DateTime dt in Dates)
            {
                DateTime justDate = dt.Date;
                if (justDate < baseDateOnly && justDate > prevDateOnly)
                    prevDateOnly = justDate;
            }

            if (prevDateOnly == DateTime.MinValue)
                return TimeSpanFactory.NegativeOneDay;

            return prevDateOnly - baseDateOnly;
        }

        /// <summary>
        /// Returns the offset forward to the nearest later date in Dates. When none exists, the
        /// shift is +1 day.
        /// </summary>
        TimeSpan NextDateShift(DateTime baseDate)
        {
            DateTime baseDateOnly = baseDate.Date;

            // Find day in Dates that is later than baseDate
            DateTime nextDateOnly = DateTime.MaxValue;

            foreach (DateTime dt in Dates)
            {
                DateTime justDate = dt.Date;
                if (justDate > baseDateOnly && justDate < nextDateOnly)
                    nextDateOnly = justDate;
            }

            if (nextDateOnly == DateTime.MaxValue)
                return TimeSpanFactory.OneDay;

            return nextDateOnly - baseDateOnly;
        }

        /// <summary>
        /// Moves back one cell, but never before the start of the visible time range. When a full
        /// cell would cross dayStart, the shift stops exactly at dayStart.
        /// </summary>
        TimeSpan PrevTimeShift(DateTime baseDate)
        {
            TimeSpan negCell = CellTime;
            negCell = -negCell;

            DateTime result = baseDate + negCell;

            DateTime dayStart = baseDate.Date + TimeSpan.FromMinutes(StartTime);
            DateTime dayEnd = baseDate.Date + TimeSpan.FromMinutes(RealEndTime);

            // Need a custom adjustment due to a bug which shifts the day back by one day in the MonthCalendar control
            // If baseDate is not already shifted, we need to shift it before continuing...
            if (dayStart > baseDate || baseDate > dayEnd)
            {
                dayStart = dayStart - TimeSpanFactory.OneDay;
                dayEnd = dayEnd - TimeSpanFactory.OneDay;
            }

            if (result < dayStart)
                negCell = dayStart - baseDate;

            return negCell;
        }

        /// <summary>
        /// Moves forward one cell, but not past the last cell of the range. When the range length
        /// is not a multiple of the cell length, the last cell is the shorter remainder.
        /// </summary>
        TimeSpan NextTimeShift(DateTime baseDate)
        {
            TimeSpan cell = CellTime;
            TimeSpan result = cell;

            DateTime advanced = baseDate + result;
            DateTime dayStart = baseDate.Date + TimeSpan.FromMinutes(StartTime);
            DateTime dayEnd = baseDate.Date + TimeSpan.FromMinutes(RealEndTime);

            // Need a custom adjustment due to a bug which shifts the day back by one day in the MonthCalendar control
            // If baseDate is not already shifted, we need to shift it before continuing...
            if (dayStart > baseDate || baseDate > dayEnd)
            {
                dayStart = dayStart - TimeSpanFactory.OneDay;
                dayEnd = dayEnd - TimeSpanFactory.OneDay;
            }

            // Example: with the range 00:00 to 24:00, 30-minute cells and a base time of 23:45,
            // the cell would end at or past dayEnd. The remainder 1440 % 30 is 0, so the full cell
            // is used, and the result is 24:00 - 23:45 - 30 minutes = -15 minutes, which lands on
            // the start of the last cell at 23:30.
            if (advanced >= dayEnd)
            {
                TimeSpan modulo = TimeSpan.FromTicks(TimeSpan.FromMinutes(RealEndTime - StartTime).Ticks % cell.Ticks);

                if (modulo == TimeSpan.Zero) // Use cell
                    modulo = cell;

                // Shortcut the time shift depending on day end
                result = (dayEnd - baseDate - modulo);
            }

            return result;
        }

        /// <summary>
        /// Translates a navigation key into a time offset for the selection. In vertical layout,
        /// the up and down keys move through time and the left and right keys move between dates.
        /// Horizontal layout swaps these roles. RightToLeft reverses the left and right keys.
        /// </summary>
        internal override TimeSpan GetSnapOffset(
            DateTime baseDate,
            Keys key,
            bool ctrl,
            Rectangle viewport,
            RightToLeft rightToLeft)
        {
            // No dates -> nothing selected
            if (Dates.Count == 0)
                return TimeSpan.Zero;

            TimeSpan cellTime = CellTime;

            switch (key)
            {
                case Keys.Left:
                    // In a vertical layout, the columns are dates, so the left key steps to the
                    // previous date unless the layout is right-to-left.
                    if (IsVertical)
                    {
                        // left is next day only when RightToLeft is active
                        if (rightToLeft == RightToLeft.Yes)
                            return NextDateShift(baseDate);
                        else
                            return PrevDateShift(baseDate);
                    }
                    else
                    {
                        // In a horizontal layout, time runs along the x axis, so the left key
                        // steps one cell back in time unless the layout is right-to-left.
                        if (rightToLeft == RightToLeft.Yes)
                            return NextTimeShift(baseDate);
                        else
                            return PrevTimeShift(baseDate);
                    }

                case Keys.Right:
                    if (IsVertical)
                    {
                        if (rightToLeft == RightToLeft.Yes)
                            return PrevDateShift(baseDate);
                        else
                            return NextDateShift(baseDate);
                    }
                    else
                    {
                        if (rightToLeft == RightToLeft.Yes)
                            return PrevTimeShift(baseDate);
                        else
                            return NextTimeShift(baseDate);
                    }

                case Keys.Up:
                    if (IsVertical)
                        return PrevTimeShift(baseDate);
                    else
                        return PrevDateShift(baseDate);

                case Keys.Down:
                    if (IsVertical)
                        return NextTimeShift(baseDate);
                    else
                        return NextDateShift(baseDate);

                // Page keys move only in a vertical layout. In a horizontal layout, the code falls
                // through to the break and returns zero.
                case Keys.PageUp:
                    if (IsVertical)
                    {
                        // Count cells per screen
                        int cellHeight = GetVisibleCellCount(viewport.Height);

                        // Negative number of cells per screen
                        int screenCells = -viewport.Height / cellHeight;


                        // The negative count times the cell length gives a backward shift of one
                        // screenful of cells.
                        TimeSpan offsetTime = TimeSpan.FromTicks(cellTime.Ticks * screenCells);

                        DateTime advanced = baseDate + offsetTime;
                        DateTime dayStart = baseDate.Date + TimeSpan.FromMinutes(StartTime);
                        DateTime dayEnd = baseDate.Date + TimeSpan.FromMinutes(RealEndTime);

                        // Need a custom adjustment due to a bug which shifts the day back by one day in the MonthCalendar control
                        // If baseDate is not already shifted, we need to shift it before continuing...
                        if (dayStart > baseDate || baseDate > dayEnd)
                        {
                            dayStart = dayStart - TimeSpanFactory.OneDay;
                            dayEnd = dayEnd - TimeSpanFactory.OneDay;
                        }

                        // A page jump that would pass the start of the range stops at dayStart
                        // instead.
                        if (advanced < dayStart)
                            offsetTime = dayStart - baseDate;

                        return offsetTime;
                    }

                    break;

                case Keys.PageDown:
                    if (IsVertical)
                    {
                        // Count cells per screen
                        int cellHeight = GetVisibleCellCount(viewport.Height);
                        int screenCells = viewport.Height / cellHeight;


                        // positive
                        TimeSpan cell = TimeSpan.FromTicks(cellTime.Ticks * screenCells);

                        DateTime advanced = baseDate + cell;
                        DateTime dayStart = baseDate.Date + TimeSpan.FromMinutes(StartTime);
                        DateTime dayEnd = baseDate.Date + TimeSpan.FromMinutes(RealEndTime);

                        // Need a custom adjustment due to a bug which shifts the day back by one day in the MonthCalendar control
                        // If baseDate is not already shifted, we need to shift it before continuing...
                        if (dayStart > baseDate || baseDate > dayEnd)
                        {
                            dayStart = dayStart - TimeSpanFactory.OneDay;
                            dayEnd = dayEnd - TimeSpanFactory.OneDay;
                        }

                        // A page jump that would reach the end of the range lands on the start of
                        // the last cell instead, using the same remainder rule as NextTimeShift.
                        if (advanced >= dayEnd)
                        {
                            // Shortcut the time shift depending on day end
                            TimeSpan modulo = TimeSpan.FromTicks(TimeSpan.FromMinutes(RealEndTime - StartTime).Ticks % cellTime.Ticks);

                            if (modulo == TimeSpan.Zero) // Use cell
                                modulo = CellTime;

                            // Shortcut the time shift depending on day end
                            cell = (dayEnd - baseDate - modulo);
                        }

                        return cell;
                    }

                    break;

                default:
                    // Keys without a meaning for the timetable produce no movement.
                    return TimeSpan.Zero;
            }

            return TimeSpan.Zero;
        }
    }
}
