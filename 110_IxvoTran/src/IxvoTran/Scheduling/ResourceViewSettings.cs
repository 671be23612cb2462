/*
 * Holds the settings of a calendar's resource view and resolves each one through a chain: a value
 * stored on this instance wins, else the matching value in the owning calendar's theme, else a
 * built-in default. Unset values are marked by sentinels (mostly -1, Unspecified or null), which
 * the constructor writes into fields and Defaults() writes back through the setters. Every setter
 * that stores a value calls OnPropertyChanged with a category (Layout, Settings, Appearance or
 * Behavior). The override recomputes the HiddenDaysFitUnit cache first and then passes the
 * notification to the base class. Changes from the three timeline objects and the two styles are
 * forwarded into that same path, and a theme change re-links both styles to the new theme.
 */
using System;

namespace IxvoTran.Scheduling {
    /// <summary>
    /// An inherited setting stays live: the getters ask the theme on every read, so after the theme
    /// changes they return the new theme's values without anything being stored here.
    /// </summary>
    public class ResourceViewSettings : ViewSettings {
        /// <summary>
        /// Writes the sentinels straight into the fields and does not go through the setters, so
        /// construction raises no change notifications. Owner, as available after the base
        /// constructor runs, may be null; in that case the styles are standalone and no theme
        /// subscription is made.
        /// </summary>
        internal ResourceViewSettings(Calendar calendar) : base(calendar) {
            viewStyle = ResourceViewStyle.Unspecified;
            timelines = -1;
            timelineScale = -1;
            // new TimeSpan(-1) is a span of minus one tick; the ScrollStep getter tests Ticks !=
            // -1 to tell this unset mark from a real value.
            scrollStep = new TimeSpan(-1);

            // HeaderSpacing uses -2 as its unset mark because -1 is a value the setter accepts and
            // also the built-in default, so -1 cannot double as the sentinel.
            headerSpacing = -2;
            laneSize = -1;
            groupRowHeader = State.Unspecified;
            rowHeaderSize = -1;
            expandableRows = State.Unspecified;
            gridStyle = LineStyle.Unspecified;
            innerGridStyle = LineStyle.Unspecified;

            resourceLengthMethod = ResourceLengthMethod.Unspecified;
            minResourceLength = -1;
            visibleRows = -1;
            minRowSize = -1;
            minItemSize = -1;
            maxItemSize = -1;

            snapUnit = TimeUnit.Unspecified;
            snapUnitCount = -1;
            snapToItems = State.Unspecified;
            snapToItemsThreshold = TimeSpan.FromTicks(-1);

            subTickSize = -1;
            showSubTicks = State.Unspecified;
            resourceResizeMethod = ResourceResizeMethod.Unspecified;
            showResourceDuration = State.Unspecified;
            showPaddingDates = State.Unspecified;

            // CellOffset, HiddenDays, the visible times and NumberOfDays have no unset state: they
            // hold real values that the getters return directly, with no theme lookup.
            cellOffset = 0;

            hiddenDays = DaysOfWeek.None;
            visibleStartTime = DefaultVisibleStartTime;
            visibleEndTime = DefaultVisibleEndTime;
            // NumberOfDays starts at 60 here, and Defaults() leaves this field as it is.
            numberOfDays = 60;

            enableRowTitleFormat = State.Unspecified;
            enableCollisions = State.Unspecified;

            // Each timeline is given the owner and its level. All three report into
            // OnTimelineSettingsChanged, so a change on any level reaches this object's listeners
            // with the timeline's own property type.
            bottomTimeline = new TimelineSettings(Owner, TimelineKind.Bottom);
            bottomTimeline.PropertyChanged +=
                new EventHandler<SettingsChangedEventArgs>(OnTimelineSettingsChanged);
            middleTimeline = new TimelineSettings(Owner, TimelineKind.Middle);
            middleTimeline.PropertyChanged +=
                new EventHandler<SettingsChangedEventArgs>(OnTimelineSettingsChanged);
            topTimeline = new TimelineSettings(Owner, TimelineKind.Top);
            topTimeline.PropertyChanged +=
                new EventHandler<SettingsChangedEventArgs>(OnTimelineSettingsChanged);

            // Both styles are built from the theme's styles and raise Changed into OnStyleChanged.
            // The ThemeChanged subscription lets OnCalendarThemeChanged re-cascade them when the
            // calendar's theme changes.
            if (Owner != null) {
                style = new Style(Owner.ThemeInternal().ResourceViewSettings.Style);
                style.Changed += OnStyleChanged;

                weekendStyle = new Style(Owner.ThemeInternal().ResourceViewSettings.WeekendStyle);
                weekendStyle.Changed += OnStyleChanged;

                Owner.ThemeChanged += OnCalendarThemeChanged;
            }
            else {
                // With no owner there is no theme to build from or follow, so the styles start
                // empty and unsubscribed; their changes do not reach this object unless a style is
                // later assigned through the Style or WeekendStyle setter.
                style = new Style();
                weekendStyle = new Style();
            }
        }

        /// <summary>
        /// Returns the settings to their unset state through the public setters, so each property
        /// whose value actually changes raises its own notification, and one call can raise many.
        /// It keeps the existing style and timeline objects and resets them in place, so the
        /// handlers attached in the constructor stay attached. NumberOfDays is not touched.
        /// </summary>
        internal void Defaults() {
            ViewStyle = ResourceViewStyle.Unspecified;
            Timelines = -1;
            TimelineScale = -1;
            ScrollStep = new TimeSpan(-1);

            HeaderSpacing = -2;
            LaneSize = -1;
            GroupRowHeader = State.Unspecified;
            RowHeaderSize = -1;
            ExpandableRows = State.Unspecified;
            GridStyle = LineStyle.Unspecified;
            InnerGridStyle = LineStyle.Unspecified;

            ResourceLengthMethod = ResourceLengthMethod.Unspecified;
            MinResourceLength = -1;
            VisibleRows = -1;
            MinRowSize = -1;
            MinItemSize = -1;
            MaxItemSize = -1;

            SnapUnit = TimeUnit.Unspecified;
            SnapUnitCount = -1;
            SnapToItems = State.Unspecified;
            SnapToItemsThreshold = TimeSpan.FromTicks(-1);

            SubTickSize = -1;
            ShowSubTicks = State.Unspecified;
            ResourceResizeMethod = ResourceResizeMethod.Unspecified;
            ShowResourceDuration = State.Unspecified;
            ShowPaddingDates = State.Unspecified;
            CellOffset = 0;

            HiddenDays = DaysOfWeek.None;
            // VisibleStartTime is reset before VisibleEndTime. Setting the start to 0 passes its
            // check, because the stored end is always a whole hour above the stored start and so
            // above 0.
            VisibleStartTime = DefaultVisibleStartTime;
            VisibleEndTime = DefaultVisibleEndTime;

            EnableRowTitleFormat = State.Unspecified;
            EnableCollisions = State.Unspecified;

            style.Reset();
            weekendStyle.Reset();

            bottomTimeline.Reset();
            middleTimeline.Reset();
            topTimeline.Reset();

            // Going through the RowTitleFormat setter with null also drops the cached
            // GeneralFormat, so RowTitleFormatBuffer rebuilds it from the inherited format.
            RowTitleFormat = null;
        }

        /// <summary>
        /// Forwards a timeline's change with the timeline's own category, so listeners see it as a
        /// change of this view's settings.
        /// </summary>
        private void OnTimelineSettingsChanged(object sender, SettingsChangedEventArgs e) {
            OnPropertyChanged(e.PropertyType);
        }

        /// <summary>
        /// Any change inside either style is reported as Appearance, while replacing the Style
        /// object itself reports Layout.
        /// </summary>
        private void OnStyleChanged(object sender, EventArgs e) {
            OnPropertyChanged(PropertyType.Appearance);
        }

        /// <summary>
        /// Recomputes hiddenDaysFitUnit before notifying, so listeners reacting to a change already
        /// read an up-to-date HiddenDaysFitUnit. It runs for every category, which matters because
        /// changes to the bottom timeline's unit arrive here as well.
        /// </summary>
        internal override void OnPropertyChanged(PropertyType propertyType) {
            CheckHiddenDays();
            base.OnPropertyChanged(propertyType);
        }

        /// <summary>
        /// Re-points both styles at the new theme's styles and discards the cached GeneralFormat,
        /// so RowTitleFormatBuffer rebuilds it from whatever RowTitleFormat now resolves to. This
        /// handler raises no notification of its own.
        /// </summary>
        private void OnCalendarThemeChanged(object sender, EventArgs e) {
            if (Owner != null) {
                style.SetCascadeStyle(Owner.ThemeInternal().ResourceViewSettings.Style);
                weekendStyle.SetCascadeStyle(Owner.ThemeInternal().ResourceViewSettings.WeekendStyle);
                generalFormat = null;
            }
        }

        /// <summary>
        /// Null is rejected. The old style is unsubscribed and detached from the theme, so it stops
        /// feeding this object. The new one is cascaded onto the theme's style when there is an
        /// owner and subscribed in its place, and the swap reports Layout.
        /// </summary>
        public override Style Style {
            get {
                return style;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Style", string.Format(Resources.ExNullArgument, "Style"));
                }

                style.Changed -= OnStyleChanged;
                style.SetCascadeStyle(null);
                style = value;
                if (Owner != null) {
                    style.SetCascadeStyle(Owner.ThemeInternal().ResourceViewSettings.Style);
                }
                style.Changed += OnStyleChanged;

                OnPropertyChanged(PropertyType.Layout);
            }
        }

        /// <summary>
        /// Performs the same swap as Style, but a replacement reports Appearance.
        /// </summary>
        public Style WeekendStyle {
            get {
                return weekendStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException("WeekendStyle", string.Format(Resources.ExNullArgument, "WeekendStyle"));
                }

                weekendStyle.Changed -= OnStyleChanged;
                weekendStyle.SetCascadeStyle(null);
                weekendStyle = value;
                if (Owner != null) {
                    weekendStyle.SetCascadeStyle(Owner.ThemeInternal().ResourceViewSettings.WeekendStyle);
                }
                weekendStyle.Changed += OnStyleChanged;

                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// This resolution order is shared by most properties below: a stored value wins, else the
        /// owner's theme is asked, and with no owner the built-in default (General here) is used.
        /// Setting Unspecified stores the sentinel and so restores inheritance. Equal values return
        /// early without a notification.
        /// </summary>
        public ResourceViewStyle ViewStyle {
            get {
                if (viewStyle != ResourceViewStyle.Unspecified) return viewStyle;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ViewStyle;
                return ResourceViewStyle.General;
            }
            set {
                if (viewStyle == value) return;
                viewStyle = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        /// <summary>
        /// With no owner and nothing stored, this reads 2.
        /// </summary>
        public int Timelines {
            get {
                if (timelines != -1) return timelines;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.Timelines;
                return 2;
            }
            set {
                // Accepts 1 to 3, or -1 to return to inheriting; 0 or 4 throws. For example,
                // setting 3 stores it and raises Layout, and setting 3 again returns early with no
                // notification.
                if (value != -1 && (value < 1 || value > 3))
                    throw new ArgumentOutOfRangeException("Timelines",
                        string.Format(Resources.ExOutOfRange, value, "Timelines", 1, 3));

                if (timelines == value)
                    return;

                timelines = value;
                OnPropertyChanged(PropertyType.Layout);
            }
        }

        public int TimelineScale {
            get {
                if (timelineScale != -1) return timelineScale;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.TimelineScale;
                return 100;
            }
            set {
                // Accepts 10 to 1000, or -1 to inherit. For example, 5 throws and 250 is stored;
                // the built-in default is 100.
                if (value != -1 && (value < 10 || value > 1000))
                    throw new ArgumentOutOfRangeException("TimelineScale",
                        string.Format(Resources.ExOutOfRange, value, "TimelineScale", 10, 1_000));

                if (timelineScale == value)
                    return;

                timelineScale = value;
                OnPropertyChanged(PropertyType.Layout);
            }
        }

        /// <summary>
        /// The three timeline objects are assigned only in the constructor, so callers can keep a
        /// reference to one and it stays the object this view uses.
        /// </summary>
        public TimelineSettings BottomTimelineSettings {
            get {
                return bottomTimeline;
            }
        }

        public TimelineSettings MiddleTimelineSettings {
            get {
                return middleTimeline;
            }
        }

        public TimelineSettings TopTimelineSettings {
            get {
                return topTimeline;
            }
        }

        public TimeSpan ScrollStep {
            get {
                if (scrollStep.Ticks != -1) return scrollStep;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ScrollStep;
                return TimeSpan.FromDays(1);
            }
            set {
                // 10_000_000 ticks is one second, because a tick is 100 ns, and that is the
                // smallest step accepted. Exactly -1 tick means unset, and any other negative span
                // is below one second and throws.
                if (value.Ticks != -1 && value.Ticks < 10_000_000)
                    throw new ArgumentOutOfRangeException("ScrollStep",
                        string.Format(Resources.ExBelowLowBound, value, "ScrollStep", "1 second"));

                if (scrollStep == value)
                    return;

                scrollStep = value;
                OnPropertyChanged(PropertyType.Behavior);
            }
        }

        /// <summary>
        /// Precondition: Owner must be set, because the start of the visible range is the
        /// calendar's current date.
        /// </summary>
        internal DateTime VisibleDateStart {
            get {
                return Owner.Date;
            }
        }

        /// <summary>
        /// The end is the start plus NumberOfDays read through the owner's ResourceViewSettings.
        /// For example, with the starting value of 60, a start date D gives an end of D plus 60
        /// days.
        /// </summary>
        internal DateTime VisibleDateEnd {
            get {
                return VisibleDateStart.AddDays(Owner.ResourceViewSettings.NumberOfDays);
            }
        }

        public int HeaderSpacing {
            get {
                if (headerSpacing != -2) return headerSpacing;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.HeaderSpacing;
                return -1;
            }
            set {
                // Accepts -1 and above, or -2 to inherit; -3 throws.
                if (value != -2 && value < -1)
                    throw new ArgumentOutOfRangeException("HeaderSpacing",
                        string.Format(Resources.ExBelowLowBound, value, "HeaderSpacing", -1));

                if (headerSpacing == value)
                    return;

                headerSpacing = value;
                OnPropertyChanged(PropertyType.Layout);
            }
        }

        /// <summary>
        /// Built-in default 26.
        /// </summary>
        public int LaneSize {
            get {
                if (laneSize != -1) return laneSize;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.LaneSize;
                return 26;
            }
            set {
                // Accepts 10 and above, or -1 to inherit; 9 throws.
                if (value != -1 && value < 10)
                    throw new ArgumentOutOfRangeException("LaneSize",
                        string.Format(Resources.ExBelowLowBound, value, "LaneSize", 10));

                if (laneSize == value)
                    return;

                laneSize = value;
                OnPropertyChanged(PropertyType.Layout);
            }
        }

        /// <summary>
        /// There is no range check, and assigning Unspecified restores inheritance. The default
        /// with no owner is Enabled.
        /// </summary>
        public State GroupRowHeader {
            get {
                if (groupRowHeader != State.Unspecified) return groupRowHeader;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.GroupRowHeader;
                return State.Enabled;
            }
            set {
                if (groupRowHeader == value)
                    return;

                groupRowHeader = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        /// <summary>
        /// The Timetable view always shows the header, whatever GroupRowHeader says. In other
        /// styles only a resolved Enabled shows it, so any other resolved state hides it.
        /// </summary>
        internal bool IsHeaderVisible {
            get {
                if (ViewStyle == ResourceViewStyle.Timetable) return true;

                return GroupRowHeader == State.Enabled;
            }
        }

        /// <summary>
        /// There is no range check: any int is stored, and -1 restores inheritance with a built-in
        /// default of 100.
        /// </summary>
        public int RowHeaderSize {
            get {
                if (rowHeaderSize != -1) return rowHeaderSize;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.RowHeaderSize;
                return 100;
            }
            set {
                if (rowHeaderSize == value)
                    return;

                rowHeaderSize = value;
                OnPropertyChanged(PropertyType.Layout);
            }
        }

        /// <summary>
        /// With no owner and nothing stored this resolves to Enabled, and changes report Settings.
        /// </summary>
        public State ExpandableRows {
            get {
                if (expandableRows != State.Unspecified) return expandableRows;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ExpandableRows;
                return State.Enabled;
            }
            set {
                if (expandableRows == value)
                    return;

                expandableRows = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        /// <summary>
        /// The Timetable view never shows the expand control. In other styles, ExpandableRows must
        /// resolve to Enabled for the control to show.
        /// </summary>
        internal bool IsExpandVisible {
            get {
                if (ViewStyle == ResourceViewStyle.Timetable) return false;

                return ExpandableRows == State.Enabled;
            }
        }

        /// <summary>
        /// With no owner this defaults to Dotted, as InnerGridStyle does, and changes report
        /// Appearance.
        /// </summary>
        public LineStyle GridStyle {
            get {
                if (gridStyle != LineStyle.Unspecified) return gridStyle;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.GridStyle;
                return LineStyle.Dotted;
            }
            set {
                if (gridStyle == value)
                    return;

                gridStyle = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        public LineStyle InnerGridStyle {
            get {
                if (innerGridStyle != LineStyle.Unspecified) return innerGridStyle;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.InnerGridStyle;
                return LineStyle.Dotted;
            }
            set {
                if (innerGridStyle == value)
                    return;

                innerGridStyle = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// With no owner this defaults to Exact; changes report Settings rather than Layout.
        /// </summary>
        public ResourceLengthMethod ResourceLengthMethod {
            get {
                if (resourceLengthMethod != ResourceLengthMethod.Unspecified) return resourceLengthMethod;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ResourceLengthMethod;
                return ResourceLengthMethod.Exact;
            }
            set {
                if (resourceLengthMethod == value)
                    return;

                resourceLengthMethod = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        public int MinResourceLength {
            get {
                if (minResourceLength != -1) return minResourceLength;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.MinResourceLength;
                return 50;
            }
            set {
                // Accepts 5 and above, or -1 to inherit; the built-in default is 50.
                if (value != -1 && value < 5)
                    throw new ArgumentOutOfRangeException("MinResourceLength",
                        string.Format(Resources.ExBelowLowBound, value, "MinResourceLength", 5));

                if (minResourceLength == value)
                    return;

                minResourceLength = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        public int VisibleRows {
            get {
                if (visibleRows != -1) return visibleRows;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.VisibleRows;
                return 1;
            }
            set {
                // Accepts 1 and above, or -1 to inherit. The default of 1 is the smallest valid
                // value, and changes report Layout.
                if (value != -1 && value < 1)
                    throw new ArgumentOutOfRangeException("VisibleRows",
                        string.Format(Resources.ExBelowLowBound, value, "VisibleRows", 1));

                if (visibleRows == value)
                    return;

                visibleRows = value;
                OnPropertyChanged(PropertyType.Layout);
            }
        }

        public int MinRowSize {
            get {
                if (minRowSize != -1) return minRowSize;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.MinRowSize;
                return 20;
            }
            set {
                // Accepts 10 and above, or -1 to inherit; the built-in default is 20.
                if (value != -1 && value < 10)
                    throw new ArgumentOutOfRangeException("MinRowSize",
                        string.Format(Resources.ExBelowLowBound, value, "MinRowSize", 10));

                if (minRowSize == value)
                    return;

                minRowSize = value;
                OnPropertyChanged(PropertyType.Layout);
            }
        }

        public int MinItemSize {
            get {
                if (minItemSize != -1) return minItemSize;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.MinItemSize;
                return 15;
            }
            set {
                // Accepts 5 and above, or -1 to inherit; the built-in default is 15, and changes
                // report Appearance.
                if (value != -1 && value < 5)
                    throw new ArgumentOutOfRangeException("MinItemSize",
                        string.Format(Resources.ExBelowLowBound, value, "MinItemSize", 5));

                if (minItemSize == value)
                    return;

                minItemSize = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        public int MaxItemSize {
            get {
                if (maxItemSize != -1) return maxItemSize;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.MaxItemSize;
                return 15;
            }
            set {
                // Accepts 0 and above, or -1 to inherit; the built-in default is 15.
                if (value != -1 && value < 0)
                    throw new ArgumentOutOfRangeException("MaxItemSize",
                        string.Format(Resources.ExBelowLowBound, value, "MaxItemSize", 0));

                if (maxItemSize == value)
                    return;

                maxItemSize = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// Together with SnapUnitCount this gives the snap step. With no owner and nothing stored,
        /// both resolve to Day and 1, which is one day.
        /// </summary>
        public TimeUnit SnapUnit {
            get {
                if (snapUnit != TimeUnit.Unspecified) return snapUnit;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.SnapUnit;
                return TimeUnit.Day;
            }
            set {
                if (snapUnit == value)
                    return;

                snapUnit = value;
                OnPropertyChanged(PropertyType.Behavior);
            }
        }

        public int SnapUnitCount {
            get {
                if (snapUnitCount != -1) return snapUnitCount;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.SnapUnitCount;
                return 1;
            }
            set {
                // Accepts 1 and above, or -1 to inherit. For example, SnapUnit Hour with a count
                // of 6 gives a six-hour step.
                if (value != -1 && value < 1)
                    throw new ArgumentOutOfRangeException("SnapUnitCount",
                        string.Format(Resources.ExBelowLowBound, value, "SnapUnitCount", 1));

                if (snapUnitCount == value)
                    return;

                snapUnitCount = value;
                OnPropertyChanged(PropertyType.Behavior);
            }
        }

        /// <summary>
        /// With no owner this defaults to Disabled, and changes report Behavior, as all the snap
        /// settings do.
        /// </summary>
        public State SnapToItems {
            get {
                if (snapToItems != State.Unspecified) return snapToItems;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.SnapToItems;
                return State.Disabled;
            }
            set {
                if (snapToItems == value)
                    return;

                snapToItems = value;
                OnPropertyChanged(PropertyType.Behavior);
            }
        }

        public TimeSpan SnapToItemsThreshold {
            get {
                if (snapToItemsThreshold.Ticks != -1) return snapToItemsThreshold;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.SnapToItemsThreshold;
                return TimeSpan.FromMinutes(5);
            }
            set {
                // Uses the same one-second floor and -1-tick sentinel as ScrollStep; the built-in
                // default is five minutes.
                if (value.Ticks != -1 && value.Ticks < 10_000_000)
                    throw new ArgumentOutOfRangeException("SnapToItemsThreshold",
                        string.Format(Resources.ExBelowLowBound, value, "SnapToItemsThreshold", "1 second"));

                if (snapToItemsThreshold == value)
                    return;

                snapToItemsThreshold = value;
                OnPropertyChanged(PropertyType.Behavior);
            }
        }

        /// <summary>
        /// With no owner this defaults to Disabled; SubTickSize carries the length.
        /// </summary>
        public State ShowSubTicks {
            get {
                if (showSubTicks != State.Unspecified) return showSubTicks;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ShowSubTicks;
                return State.Disabled;
            }
            set {
                if (showSubTicks == value)
                    return;

                showSubTicks = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        public int SubTickSize {
            get {
                if (subTickSize != -1) return subTickSize;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.SubTickSize;
                return 4;
            }
            set {
                // Accepts 0 and above, or -1 to inherit; the built-in default is 4.
                if (value != -1 && value < 0)
                    throw new ArgumentOutOfRangeException("SubTickSize",
                        string.Format(Resources.ExBelowLowBound, value, "SubTickSize", 0));

                if (subTickSize == value)
                    return;

                subTickSize = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// With no owner this defaults to Enabled, and changes report Appearance.
        /// </summary>
        public State ShowResourceDuration {
            get {
                if (showResourceDuration != State.Unspecified) return showResourceDuration;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ShowResourceDuration;
                return State.Enabled;
            }
            set {
                if (showResourceDuration == value)
                    return;

                showResourceDuration = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// With no owner this defaults to ItemBounds; changes report Behavior.
        /// </summary>
        public ResourceResizeMethod ResourceResizeMethod {
            get {
                if (resourceResizeMethod != ResourceResizeMethod.Unspecified) return resourceResizeMethod;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ResourceResizeMethod;
                return ResourceResizeMethod.ItemBounds;
            }
            set {
                if (resourceResizeMethod == value)
                    return;
                resourceResizeMethod = value;
                OnPropertyChanged(PropertyType.Behavior);
            }
        }

        public State ShowPaddingDates {
            get {
                if (showPaddingDates != State.Unspecified) return showPaddingDates;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.ShowPaddingDates;
                return State.Enabled;
            }
            set {
                // The condition is inverted compared with the other setters, but the result is the
                // same: only a different value is stored and notified.
                if (showPaddingDates != value)
                {
                    showPaddingDates = value;
                    OnPropertyChanged(PropertyType.Appearance);
                }
            }
        }

        /// <summary>
        /// HiddenDays has no theme fallback. A change reports Settings, and that notification also
        /// reruns CheckHiddenDays through the OnPropertyChanged override.
        /// </summary>
        public DaysOfWeek HiddenDays {
            get {
                return hiddenDays;
            }
            set {
                if (hiddenDays == value)
                    return;
                hiddenDays = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        /// <summary>
        /// The bound check compares the raw value with the stored end; only after it passes is the
        /// value truncated to whole hours and clamped to 0..24. For example, with the end at 17h,
        /// 16:30 passes and is stored as 16h, while 17:00 throws. A value of -2h passes and is
        /// stored as 0.
        /// </summary>
        public TimeSpan VisibleStartTime {
            get {
                return visibleStartTime;
            }
            set {
                if (value >= visibleEndTime)
                    throw new ArgumentOutOfRangeException("VisibleStartTime",
                        string.Format(Resources.ExAboveHighBound, value, "VisibleStartTime", "VisibleEndTime"));

                if (visibleStartTime != value) {
                    int hours = (int)value.TotalHours;
                    if (hours < 0) hours = 0;
                    if (hours > 24) hours = 24;
                    visibleStartTime = TimeSpan.FromHours(hours);
                    OnPropertyChanged(PropertyType.Settings);
                }
            }
        }

        public TimeSpan VisibleEndTime {
            get {
                return visibleEndTime;
            }
            set {
                // The check truncates before comparing. For example, with the start at 9h, 9:45
                // becomes 9h and throws, while 25h passes and is then clamped to 24h.
                if (TimeSpan.FromHours((int)value.TotalHours) <= visibleStartTime)
                    throw new ArgumentOutOfRangeException("VisibleEndTime",
                        string.Format(Resources.ExBelowLowBound, value, "VisibleEndTime", "VisibleStartTime"));

                // This stores whole hours only, clamped to 0..24. For example, 17:45 is stored as
                // 17 hours. The comparison with VisibleStartTime uses the value after truncation.
                if (visibleEndTime != value) {
                    int hours = (int) value.TotalHours;
                    if (hours < 0) hours = 0;
                    if (hours > 24) hours = 24;
                    visibleEndTime = TimeSpan.FromHours(hours);
                    OnPropertyChanged(PropertyType.Settings);
                }
            }
        }

        /// <summary>
        /// The value must be at least 1, and zero or a negative value throws. This setter has no
        /// equality check, so it notifies even when the value is unchanged.
        /// </summary>
        public int NumberOfDays {
            get {
                return numberOfDays;
            }
            set {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("NumberOfDays",
                        string.Format(Resources.ExBelowLowBound, value, "NumberOfDays", 1));

                numberOfDays = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        public float CellOffset {
            get {
                return cellOffset;
            }
            set {
                // Values that DoubleUtils.AreClose treats as equal count as unchanged and raise
                // nothing.
                if (DoubleUtils.AreClose(cellOffset, value)) return;
                cellOffset = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// With no owner this defaults to Disabled, and changes report Appearance.
        /// </summary>
        public State EnableRowTitleFormat {
            get {
                if (enableRowTitleFormat != State.Unspecified) return enableRowTitleFormat;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.EnableRowTitleFormat;
                return State.Disabled;
            }
            set {
                if (enableRowTitleFormat == value)
                    return;

                enableRowTitleFormat = value;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// With no owner this defaults to Enabled; changes report Settings.
        /// </summary>
        public State EnableCollisions {
            get {
                if (enableCollisions != State.Unspecified) return enableCollisions;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.EnableCollisions;
                return State.Enabled;
            }
            set {
                if (enableCollisions == value)
                    return;

                enableCollisions = value;
                OnPropertyChanged(PropertyType.Settings);
            }
        }

        /// <summary>
        /// Null means inherit, and with no owner the fallback is "t". The string comparison in the
        /// setter is by content, so assigning an equal string returns early.
        /// </summary>
        public string RowTitleFormat {
            get {
                if (rowTitleFormat != null) return rowTitleFormat;
                if (Owner != null)
                    return Owner.ThemeInternal().ResourceViewSettings.RowTitleFormat;
                return "t";
            }
            set {
                if (rowTitleFormat == value) return;
                rowTitleFormat = value;
                // A non-null format is parsed into GeneralFormat right away, while null only
                // clears the cache and leaves the rebuild to RowTitleFormatBuffer.
                if (rowTitleFormat != null)
                    generalFormat = new GeneralFormat(rowTitleFormat);
                else
                    generalFormat = null;
                OnPropertyChanged(PropertyType.Appearance);
            }
        }

        /// <summary>
        /// Builds lazily from the resolved RowTitleFormat, which may be the stored, theme or
        /// built-in one, and keeps the result until RowTitleFormat is set again or the theme
        /// changes.
        /// </summary>
        internal GeneralFormat RowTitleFormatBuffer {
            get {
                if (generalFormat == null) generalFormat = new GeneralFormat(RowTitleFormat);
                return generalFormat;
            }
        }

        /// <summary>
        /// Decides whether hidden days and the visible hour window apply to the current bottom
        /// timeline, and stores the answer in hiddenDaysFitUnit. It reads the fields directly, not
        /// the getters. For example, Hour with a count of 1 and Saturday and Sunday hidden gives
        /// true; Day with a count of 2 gives false; Minute with a count of 15 and default settings
        /// gives false.
        /// </summary>
        private void CheckHiddenDays() {
            var unit = bottomTimeline.Unit;
            int unitCount = bottomTimeline.UnitCount;

            bool unitFit = true;
            // Only Day, Hour and Minute can qualify; any other bottom unit fails here.
            switch (unit) {
                case TimeUnit.Day:
                case TimeUnit.Hour:
                case TimeUnit.Minute:
                    break;
                default:
                    unitFit = false;
                    break;
            }
            // Day and Hour also need a unit count of exactly 1, while Minute passes with any
            // count.
            if (unitFit)
                switch (unit) {
                    case TimeUnit.Hour:
                    case TimeUnit.Day:
                        if (unitCount != 1) {
                            unitFit = false;
                        }
                        break;
                }
            // When nothing is restricted, meaning no hidden days and the full 0 to 24 hour window,
            // there is nothing to apply, so the result is false.
            if (hiddenDays == DaysOfWeek.None && visibleStartTime == DefaultVisibleStartTime && visibleEndTime == DefaultVisibleEndTime) {
                unitFit = false;
            }
            // Hiding every day would leave nothing to show, so that case is false as well.
            if (hiddenDays == DaysOfWeek.All) {
                unitFit = false;
            }
            hiddenDaysFitUnit = unitFit;
        }

        /// <summary>
        /// The resource view is laid out horizontally regardless of any setting.
        /// </summary>
        internal override Orientation Orientaion {
            get {
                return Orientation.Horizontal;
            }
        }

        internal TimelineSettings GetTimelineSettings(TimelineKind level) {
            switch (level) {
                case TimelineKind.Top:
                    return topTimeline;
                case TimelineKind.Middle:
                    return middleTimeline;
                case TimelineKind.Bottom:
                    return bottomTimeline;
            }
            // Any TimelineKind other than the three levels gives null.
            return null;
        }

        /// <summary>
        /// The default window covers the full day. These values are the starting values, the reset
        /// target, and the "no restriction" marker in CheckHiddenDays and in the buffer fallbacks.
        /// </summary>
        internal static TimeSpan DefaultVisibleStartTime = TimeSpan.FromHours(0);
        internal static TimeSpan DefaultVisibleEndTime = TimeSpan.FromHours(24);

        /// <summary>
        /// The stored window applies only when the bottom timeline counts hours or minutes; for Day
        /// or any other unit the full-day start is returned. A window set while days are shown is
        /// kept but not used.
        /// </summary>
        internal TimeSpan VisibleStartTimeBuffer {
            get {
                TimeUnit unit = bottomTimeline.Unit;
                if (unit == TimeUnit.Hour || unit == TimeUnit.Minute)
                    return VisibleStartTime;
                return DefaultVisibleStartTime;
            }
        }

        /// <summary>
        /// This mirrors VisibleStartTimeBuffer: for a bottom unit other than Hour or Minute it
        /// returns the full-day end of 24h.
        /// </summary>
        internal TimeSpan VisibleEndTimeBuffer {
            get {
                TimeUnit unit = bottomTimeline.Unit;
                if (unit == TimeUnit.Hour || unit == TimeUnit.Minute)
                    return VisibleEndTime;
                return DefaultVisibleEndTime;
            }
        }

        /// <summary>
        /// Returns the result of the most recent CheckHiddenDays run without recomputing it.
        /// </summary>
        internal bool HiddenDaysFitUnit {
            get {
                return hiddenDaysFitUnit;
            }
        }

        // Top level style
        Style style;

        // Top level weekend style
        Style weekendStyle;

        // View style
        ResourceViewStyle viewStyle;

        // Timelines
        TimelineSettings bottomTimeline;
        TimelineSettings middleTimeline;
        TimelineSettings topTimeline;

        // Timelines - general settings
        int timelines;
        int timelineScale;

        // Scroll step
        TimeSpan scrollStep;

        // Scheduler layout
        int headerSpacing;
        int laneSize;
        State groupRowHeader;
        int rowHeaderSize;
        State expandableRows;
        LineStyle gridStyle;
        LineStyle innerGridStyle;

        // Row level
        ResourceLengthMethod resourceLengthMethod;
        int minResourceLength;
        int visibleRows;
        int minRowSize;
        int minItemSize;
        int maxItemSize;

        // Snap
        TimeUnit snapUnit;
        int snapUnitCount;
        State snapToItems;
        TimeSpan snapToItemsThreshold;

        // Miscellaneous
        int subTickSize;
        State showSubTicks;
        ResourceResizeMethod resourceResizeMethod;
        State showResourceDuration;
        State showPaddingDates;

        // Cells
        float cellOffset;

        // Display
        DaysOfWeek hiddenDays;
        TimeSpan visibleStartTime;
        TimeSpan visibleEndTime;
        int numberOfDays;

        /// <summary>
        /// Written only by CheckHiddenDays.
        /// </summary>
        bool hiddenDaysFitUnit;
        State enableRowTitleFormat;
        State enableCollisions;
        /// <summary>
        /// Null means no stored format, so the getter inherits it.
        /// </summary>
        string rowTitleFormat;
        /// <summary>
        /// A cache of the parsed row title format. It is cleared when the format is set to null or
        /// the theme changes, and rebuilt by RowTitleFormatBuffer.
        /// </summary>
        GeneralFormat generalFormat;
    }
}
