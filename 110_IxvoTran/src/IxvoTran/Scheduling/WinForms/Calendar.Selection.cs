namespace IxvoTran.Scheduling.WinForms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Text;

	/// <summary>
	/// Provides information about current date or time range selection.
	/// </summary>
    /// <remarks>
    /// Allows tracking programmatic and mouse triggered selection.
    /// Take into account that some changes of <see cref="Calendar"/>
    /// can change selection contents.
    /// </remarks>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class Selection : IDisposable
    {
        EventHandler changed;
        EventHandler selectedElementsStyleChanged;
        EventHandler<global::DateRangeEventArgs> changedFromClient;
        EventHandler styleChanged;
        EventHandler multipleChanged;
        EventHandler continuousChanged;
        EventHandler enabledChanged;

        Calendar calendar;
        Style selectedElementsStyle;
        global::DateRangeList ranges;
        IList<DateTime> dayRanges;
        bool dayRangesInitialized;
        State allowMultiple;
        State continuous;
        State enabled;
        SelectionStyle style;
        Resource resource;
        global::ResourceCollection2 resourcePath;
        Brush brush;
        Pen pen;

        /// <summary>
        /// While true, Changed is not raised; setting it back to false raises Changed once.
        /// </summary>
        bool silenceChanged = false;


        /// <summary>
        /// A null calendar is allowed: theme lookups are skipped and the property getters fall back
        /// to built-in defaults.
        /// </summary>
        internal Selection(Calendar calendar)
        {
            this.calendar = calendar;

            allowMultiple = State.Unspecified;
            continuous = State.Unspecified;
            enabled = State.Unspecified;
            style = SelectionStyle.Unspecified;

            ranges = new global::DateRangeList();

            this.resource = null;
            this.resourcePath = null;

            this.dayRangesInitialized = false;

            this.silenceChanged = false;

            CreatePens();

            if (calendar != null)
            {
                Style selElements = calendar.GetTheme().SelectionSelectedElementsStyle;
                // A new Style built from the theme style, with its own Changed handler attached.
                this.selectedElementsStyle = new Style(selElements);
                this.selectedElementsStyle.Changed += new EventHandler(SelectedStyleChanged);

                calendar.SystemColorsChanged += OnSystemColorsChanged;
                calendar.ThemeChanged += CreateTheming;
            }
            else
                this.selectedElementsStyle = new Style();
        }

        /// <summary>
        /// Designer serialization is needed only when at least one property differs from its theme
        /// or default value.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if (
                this.ShouldSerializeAllowMultiple() == true ||
                this.ShouldSerializeContinuous() == true ||
                this.ShouldSerializeEnabled() == true ||
                this.ShouldSerializeSelectedElementsStyle() == true ||
                this.ShouldSerializeStyle() == true
                )
                return true;
            return false;
        }

        internal void ResetProperties()
        {
            this.ResetAllowMultiple();
            this.ResetContinuous();
            this.ResetEnabled();
            this.ResetSelectedElementsStyle();
            this.ResetStyle();
        }

        /// <summary>
        /// The hatch pen and brush are disposed and rebuilt when system colors change; Dispose only
        /// releases these two objects.
        /// </summary>
        private void OnSystemColorsChanged(object sender, EventArgs ev)
        {
            Dispose();
            CreatePens();
        }

        /// <summary>
        /// Re-cascades the selected elements style to the new theme's style so inherited values
        /// follow the theme.
        /// </summary>
        private void CreateTheming(object sender, EventArgs ev)
        {
            if (calendar != null)
                this.selectedElementsStyle.SetCascadeStyle(calendar.GetTheme().SelectionSelectedElementsStyle);
        }

        private void CreatePens()
        {
            brush = new HatchBrush(HatchStyle.Percent50, Color.White, Color.Black);
            // Pen width 0 draws one-pixel lines whatever the transform; the 50% hatch gives the
            // dotted focus frame.
            pen = new Pen(brush, 0f);
        }

        /// <summary>
        /// Frees resources used by this object.
        /// </summary>
        public void Dispose()
        {
            if (pen != null)
                pen.Dispose();
            if (brush != null)
                brush.Dispose();
        }

        /// <summary>
        /// Snapshot the internal state of this object.
        /// </summary>
        /// <remarks>
        /// This method is used to retain the current selection. For example
        /// a client might return <see cref="SelectionState"/> as a custom
        /// undo entry and restore selection in its undo handler.
        /// </remarks>
        /// <returns><see cref="SelectionState"/> holding a copy
        /// of the currently selected ranges.</returns>
        public SelectionState Save()
        {
            return new SelectionState(this);
        }

        /// <summary>
        /// Restore state created with <see cref="Save()"/>.
        /// </summary>
        /// <param name="state">The state to restore.</param>
        /// <remarks>
        /// This method is used to reset the selection from a given state.
        /// For example a client might return <see cref="SelectionState"/> as a 
        /// custom undo entry and restore the selection in its redo handler.
        /// </remarks>
        public void Restore(SelectionState state)
        {
            state.Restore(this);
        }

        /// <summary>
        /// Selects a single day.
        /// </summary>
        /// <param name="date">Sets the selection range to equal the
        /// specified day and cancels all previous ranges.</param>
        public void Set(DateTime date)
        {
            // One day is [date, date + 1 day). A date with a time part gives a 24-hour range
            // starting at that time, not a calendar day.
            this.Set(date, date + global::TimeSpanFactory.OneDay);
        }

        /// <summary>
        /// Selects a single time range
        /// </summary>
        /// <param name="start">Sets the selection range start date
        /// and cancels all previous ranges.</param>
        /// <param name="end">Sets the selection range end date
        /// and cancels all previous ranges.</param>
        public void Set(DateTime start, DateTime end)
        {
            SetRange(start, end);
            // ChangedFromClient is raised even when SetRange returned early because selection is
            // disabled.
            OnChangedFromClient(new global::DateRangeEventArgs(start, end));
        }

        internal void SetRange(DateTime start, DateTime end)
        {
            // Every mutating path does nothing while selection is not enabled.
            if (this.Enabled != State.Enabled)
                return;

            this.ranges.Clear();

            // normalize date range
            if (start <= end)
                this.ranges.Add(start, end);
            else
                this.ranges.Add(end, start);

            // A plain date selection drops any resource association.
            this.resource = null;
            this.resourcePath = null;

            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Selects a single item time range and selects a resource.
        /// </summary>
        /// <param name="start">Sets the selection range start date</param>
        /// <param name="end">Sets the selection range end date</param>
        /// <param name="resource">Sets the selected resource.</param>
        public void Set(DateTime start, DateTime end, Resource resource)
        {
            if (this.Enabled != State.Enabled)
                return;

            this.ranges.Clear();

            if (start <= end)
                this.ranges.Add(start, end);
            else
                this.ranges.Add(end, start);

            // A single resource is stored as a one-element path so path comparisons also work for
            // it.
            this.resource = resource;
            this.resourcePath = resource != null ? 
                new global::ResourceCollection2(new Resource[] { resource }) : null;
            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Selects a single item time range and resource path.
        /// </summary>
        /// <param name="start">Sets the selection range start date</param>
        /// <param name="end">Sets the selection range end date</param>
        /// <param name="resources">Sets the selected resource path.</param>
        public void Set(DateTime start, DateTime end, Resource[] resources)
        {
            SetResourceChain(start, end, new global::ResourceCollection2(resources));
        }

        internal void SetResourceChain(DateTime start, DateTime end,
            global::ResourceCollection2 resources)
        {
            if (this.Enabled != State.Enabled)
                return;

            this.ranges.Clear();

            if (start <= end)
                this.ranges.Add(start, end);
            else
                this.ranges.Add(end, start);

            this.resource = null;
            // The selected resource is the last link of the chain; an empty chain leaves it null
            // while the path stays set.
            if (resources.Length > 0)
                this.resource = resources.Resources[resources.Length - 1];

            this.resourcePath = resources;

            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds a given day to the selection.
        /// </summary>
        /// <param name="date">The day to add.</param>
        /// <remarks>
        /// If <see cref="Continuous"/> property is true, this method replaces
        /// all existing values.
        /// </remarks>
        public void Add(DateTime date)
        {
            this.Add(date, date + global::TimeSpanFactory.OneDay);
        }

        /// <summary>
        /// Adds a given time range to the selection.
        /// </summary>
        /// <param name="start">Start date of the new selection range.</param>
        /// <param name="end">End date of the new selection range.</param>
        /// <remarks>
        /// If <see cref="Continuous"/> property is true, this method replaces
        /// all existing values.
        /// </remarks>
        public void Add(DateTime start, DateTime end)
        {
            this.InternalAdd(start, end);
            OnChangedFromClient(new global::DateRangeEventArgs(start, end));
        }

        private void InternalAdd(DateTime start, DateTime end)
        {
            if (this.Enabled != State.Enabled) return;

            // In continuous mode Set replaces the earlier ranges first, so the range is added
            // again on top of a one-range selection.
            if (this.Continuous == State.Enabled)
                this.Set(start, end);

            this.ranges.Add(start, end);

            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds a time range to the selection and selects a resource.
        /// </summary>
        /// <param name="start">Start date of the new selection range.</param>
        /// <param name="end">End date of the new selection range.</param>
        /// <param name="resource">Sets the selected resource</param>
        /// <remarks>
        /// If <see cref="Continuous"/> property is true, this method replaces
        /// all existing values.
        /// </remarks>
        public void Add(DateTime start, DateTime end, Resource resource)
        {
            if (this.Enabled != State.Enabled) return;

            // Switching to another resource, or continuous mode, restarts the selection, so ranges
            // of different resources never mix.
            if (this.resource != resource || 
                this.Continuous == State.Enabled
                )
                this.Set(start, end, resource);

            this.ranges.Add(start, end);

            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds a time range to the selection and selects a resource path.
        /// </summary>
        /// <param name="start">Start date of the new selection range.</param>
        /// <param name="end">End date of the new selection range.</param>
        /// <param name="resources">Sets the selected resource path</param>
        /// <remarks>
        /// If <see cref="Continuous"/> property is true, this method replaces
        /// all existing values.
        /// </remarks>
        public void Add(DateTime start, DateTime end, Resource[] resources)
        {
            AddResourceChain(start, end, new global::ResourceCollection2(resources));
        }

        internal void AddResourceChain(DateTime start, DateTime end, global::ResourceCollection2 resources)
        {
            if (this.Enabled != State.Enabled) return;

            // Paths are compared with object.Equals, so the result depends on how
            // ResourceCollection2 defines equality.
            if (!object.Equals(this.resourcePath, resources) || 
                this.Continuous == State.Enabled
                )
                this.SetResourceChain(start, end, resources);

            this.ranges.Add(start, end);

            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Removes a given day from the selection.
        /// </summary>
        /// <param name="date">The day to remove.</param>
        /// <remarks>
        /// If <see cref="Continuous"/> property is true, this method does nothing.
        /// </remarks>
        public void Remove(DateTime date)
        {
            this.Remove(date, date + global::TimeSpanFactory.OneDay);
        }

        /// <summary>
        /// Removes a given time range from the selection.
        /// </summary>
        /// <param name="start">Start time of the range to remove</param>
        /// <param name="end">End time of the range to remove</param>
        /// <remarks>
        /// If <see cref="Continuous"/> property is true, this method does nothing.
        /// </remarks>
        public void Remove(DateTime start, DateTime end)
        {
            this.RemoveRange(start, end);
            OnChangedFromClient(new global::DateRangeEventArgs(start, end));
        }

        internal void RemoveRange(DateTime start, DateTime end)
        {
            if (this.Enabled != State.Enabled) return;
            // Continuous selections cannot be cut; removal is ignored.
            if (this.Continuous == State.Enabled) return;

            this.ranges.Remove(start, end);

            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether a given date is contained in the selection.
        /// </summary>
        /// <param name="date">A date</param>
        /// <returns>true of the date is selected</returns>
        public bool Contains(DateTime date)
        {
            // Membership test is left to DateRangeList.SmartTest.
            return this.ranges.SmartTest(date);
        }

        internal bool HasRangeOverlap(DateTime start, DateTime end)
        {
            // Ranges is a flat list of start/end pairs, so it is walked two items at a time.
            for (int i = 0; i < this.ranges.Ranges.Count; i += 2)
            {
                DateTime sel_start = this.ranges.Ranges[i];
                DateTime sel_end = this.ranges.Ranges[i + 1];

                // Half-open overlap test: ranges that only touch, like 10:00-11:00 and
                // 11:00-12:00, do not overlap.
                if (sel_start < end && start < sel_end)
                    return true;
            }
            return false;
        }

        // will the selection contain the given date-resource pair?
        internal bool ContainsInResource(DateTime date, Resource resource)
        {
            // check date part
            if (this.Contains(date) == false)
                return false;

            // check resource
            return resource == this.resource;
        }

        // will the selection contain the given date-resources pair?
        internal bool ContainsInResourceChain(DateTime date, global::ResourceCollection2 resources)
        {
            // check date part
            if (this.Contains(date) == false)
                return false;

            // check resource path
            return object.Equals(resources, this.resourcePath); 
        }

        /// <summary>
        /// Determines whether a given day is contained in the selection.
        /// </summary>
        /// <param name="date">A date</param>
        /// <returns>true of the day is selected</returns>
        public bool ContainsDay(DateTime date)
        {
            // The day ranges are widened to whole days, so a range ending exactly at midnight does
            // not include that day, and a range within one day, e.g. 10:00 to 14:00, matches that
            // day.
            DateTime date_only = date.Date;
            IList<DateTime> day_ranges = this.DayRanges;

            // search for the day in given range list
            for (int i = 0; i < day_ranges.Count; i += 2)
            {
                DateTime range_start = day_ranges[i];
                DateTime range_end = day_ranges[i + 1];

                if (range_start.Date <= date_only &&
                    date_only < range_end.Date)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the selection ranges.
        /// </summary>
        public void Reset()
        {
            ranges.Clear();

            SelectionChanged();
            OnCommonChanged(EventArgs.Empty);
        }


        private void SelectedStyleChanged(object sender, EventArgs e)
        {
            OnSelectedElementsStyleChanged(EventArgs.Empty);
        }

        private void OnCommonChanged(EventArgs ev)
        {
            if (silenceChanged)
                return;
            
            if (changed != null)
                changed(this, ev);
        }

        private void OnChangedFromClient(global::DateRangeEventArgs ev)
        {
            if (changedFromClient != null)
                changedFromClient(this, ev);
        }

        private void OnSelectedElementsStyleChanged(EventArgs ev)
        {
            if (selectedElementsStyleChanged != null)
                selectedElementsStyleChanged(this, ev);
        }

        private void OnStyleChanged(EventArgs ev)
        {
            if (styleChanged != null)
                styleChanged(this, ev);
        }

        private void OnMultipleChanged(EventArgs e)
        {
            if (multipleChanged != null)
                multipleChanged(this, e);
        }

        private void OnContinuousChanged(EventArgs e)
        {
            if (continuousChanged != null)
                continuousChanged(this, e);
        }

        private void OnEnabledChanged(EventArgs e)
        {
            if (enabledChanged != null)
                enabledChanged(this, e);
        }

        /// <summary>
        /// Invalidates the DayRanges cache; every change to the ranges must call this.
        /// </summary>
        private void SelectionChanged()
        {
            dayRangesInitialized = false;
        }

        /// <summary>
        /// Builds the widened day ranges lazily and caches them until the next change.
        /// </summary>
        private void EnsureDayRange()
        {
            if (dayRangesInitialized)
                return;

            dayRangesInitialized = true;

            IList<DateTime> ranges = this.ranges.Ranges;

            global::DateRangeList helper = new global::DateRangeList();
            for (int i = 0; i < ranges.Count; i += 2)
            {
                DateTime start = ranges[i];
                DateTime end = ranges[i + 1];

                // The start snaps down to midnight; an end with a time part rounds up to the next
                // midnight. 10:30 to 14:00 of one day becomes that midnight to the next.
                if (start != start.Date)
                    start = start.Date;

                if (end != end.Date)
                    end = end.Date + global::TimeSpanFactory.OneDay;

                // Passing the widened ranges through a DateRangeList leaves combining any that now
                // overlap to DateRangeList.Add.
                helper.Add(start, end);
            }

            // A copied read-only array, so callers never see later changes to the cache.
            this.dayRanges = Array.AsReadOnly(new List<DateTime>(helper.Ranges).ToArray());
        }

        /// <summary>
        /// Gets or sets the visualization style to apply to selected elements.
        /// </summary>
        [Description("The visualization style to apply to selected elements.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Style SelectedElementsStyle
        {
            get { return selectedElementsStyle; }
            set
            {
                if (value == null)
                {
                    object[] args = new object[] { global::StringResources.GetString(19670) };
                    throw new ArgumentNullException(global::StringResources.GetString(19664),
                        global::MessageFormatter.Format(global::StringResources.GetString(19663), args));
                }

                // The old style is unhooked and cut from the theme cascade before it is replaced,
                // so it stops raising events here.
                this.selectedElementsStyle.Changed -= SelectedStyleChanged;
                this.selectedElementsStyle.SetCascadeStyle(null);
                selectedElementsStyle = value;

                if (calendar != null)
                    selectedElementsStyle.SetCascadeStyle(calendar.GetTheme().SelectionSelectedElementsStyle);

                selectedElementsStyle.Changed += SelectedStyleChanged;
                OnSelectedElementsStyleChanged(EventArgs.Empty);
            }
        }

        private bool ShouldSerializeSelectedElementsStyle()
        {
            return this.SelectedElementsStyle.ShouldSerialize();
        }

        private void ResetSelectedElementsStyle()
        {
            this.SelectedElementsStyle.Reset();
        }

        /// <summary>
        /// Gets a value indicating whether the selection contains any date.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEmpty
        {
            get { return ranges.Ranges.Count == 0; }
        }

        internal DateTime FirstRangeStart
        {
            get
            {
                IList<DateTime> ranges = this.ranges.Ranges;
                // With no selection the first-range bounds fall back to the current time, not an
                // exception.
                if (ranges.Count == 0)
                    return DateTime.Now;
                return ranges[0];
            }
        }

        internal DateTime FirstRangeEnd
        {
            get
            {
                IList<DateTime> ranges = this.ranges.Ranges;
                if (ranges.Count == 0)
                    return DateTime.Now;
                return ranges[1];
            }
        }

        /// <summary>
        /// Gets a read-only collection of date ranges in the selection.
        /// </summary>
        /// <remarks>
        /// The collection contains an even number of elements. The elements at even indexes
        /// designate start dates and elements at odd indexes designate end dates.
        /// </remarks>
        [Browsable(false)]
        public IList<DateTime> Ranges
        {
            get { return ranges.Ranges; }
        }

        /// <summary>
        /// Gets a read-only collection of day ranges in the selection.
        /// </summary>
        /// <remarks>
        /// The collection contains an even number of elements. The elements at
        /// even indexes designate start dates and elements at odd indexes designate
        /// end dates. Each range is widened to whole days.
        /// </remarks>
        [Browsable(false)]
        public IList<DateTime> DayRanges
        {
            get
            {
                EnsureDayRange();
                return dayRanges;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether multiple time ranges can be selected at a time.
        /// </summary>
        [Description("Specifies whether multiple elements can be selected at a time.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State AllowMultiple
        {
            get 
            {
                // An explicit value wins, then the theme, then the built-in default.
                if (allowMultiple != State.Unspecified)
                    return allowMultiple;
                if (calendar != null)
                    return calendar.GetTheme().SelectionAllowMultiple;
                return State.Enabled;
            }
            set
            {
                // The comparison is on the stored value, so setting Unspecified when the theme
                // already gives the same value still counts as a change.
                if (allowMultiple == value)
                    return;
                allowMultiple = value;

                // Leaving multiple-selection mode clears what is already selected.
                if (this.AllowMultiple != State.Enabled)
                    this.Reset();

                OnMultipleChanged(EventArgs.Empty);
            }
        }

        private bool ShouldSerializeAllowMultiple()
        {
            return allowMultiple != State.Unspecified;
        }

        private void ResetAllowMultiple()
        {
            this.AllowMultiple = State.Unspecified;
        }

        /// <summary>
        /// Gets or sets a value indicating whether users can select only one time range at the time.
        /// </summary>
        [Description("Specifies whether users can select only one range of dates in the calendar.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State Continuous
        {
            get
            {
                if (continuous != State.Unspecified)
                    return continuous;
                if (calendar != null)
                    return calendar.GetTheme().SelectionContinuous;
                return State.Disabled;
            }
            set
            {
                if (continuous == value)
                    return;
                continuous = value;

                // Any non-disabled value clears the selection so continuous mode begins empty.
                if (this.Continuous != State.Disabled)
                    this.Reset();

                OnContinuousChanged(EventArgs.Empty);
            }
        }

        private bool ShouldSerializeContinuous()
        {
            return continuous != State.Unspecified;
        }

        private void ResetContinuous()
        {
            this.Continuous = State.Unspecified;
        }

        /// <summary>
        /// Gets or sets a value indicating whether users can select ranges
        /// in this calendar.
        /// </summary>
        [Description("Specifies whether the selection is enabled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public State Enabled
        {
            get 
            {
                if (enabled != State.Unspecified)
                    return enabled;
                if (calendar != null)
                    return calendar.GetTheme().SelectionEnabled;
                return State.Enabled;
            }
            set
            {
                if (enabled == value)
                    return;

                enabled = value;

                // Disabling clears the selection, since the mutators ignore calls while disabled.
                if (this.Enabled != State.Enabled)
                    this.Reset();

                OnEnabledChanged(EventArgs.Empty);
            }
        }

        private bool ShouldSerializeEnabled()
        {
            return enabled != State.Unspecified;
        }

        private void ResetEnabled()
        {
            this.Enabled = State.Unspecified;
        }

        /// <summary>
        /// Gets or sets the visual style of the selection.
        /// </summary>
        [Description("The style of the frame drawn around selected elements.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public SelectionStyle Style
        {
            get 
            {
                if (style != SelectionStyle.Unspecified)
                    return style;
                if (calendar != null)
                    return calendar.GetTheme().SelectionStyle;
                return SelectionStyle.FocusFrame;
            }
            set
            {
                if (style == value)
                    return;
                style = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private bool ShouldSerializeStyle()
        {
            return style != SelectionStyle.Unspecified;
        }

        private void ResetStyle()
        {
            this.Style = SelectionStyle.Unspecified;
        }

        /// <summary>
        /// Gets a resource if the selection ranges apply to a single resource.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Resource Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Gets a resource path if the selection ranges apply to multiple resources.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Resource[] Resources
        {
            get 
            {
                if (resourcePath == null)
                    return null;
                return resourcePath.Resources; 
            }
        }

        internal global::ResourceCollection2 ResourcePath
        {
            get { return resourcePath; }
        }

        internal Pen Pen
        {
            get
            {
                // The hatched pen is handed out only for the focus-frame style; null means no
                // frame is drawn.
                if (this.Style == SelectionStyle.FocusFrame)
                    return pen;
                return null;
            }
        }

        internal Brush Brush
        {
            get { return null; }
        }

        internal Calendar Calendar
        {
            get { return calendar; }
        }

        internal bool SilenceChangedEvent
        {
            get { return silenceChanged; }
            set
            {
                if (silenceChanged == value)
                    return;

                silenceChanged = value;
                // Raised after the flag is updated, so clearing the flag fires Changed but setting
                // it does not.
                OnCommonChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the selection has changed.
        /// </summary>
        [Description("Occurs when the selection has changed.")]
        public event EventHandler Changed
        {
            add { changed += value; }
            remove { changed -= value; }
        }

        /// <summary>
        /// Occurs when the <see cref="SelectedElementsStyle"/> property
        /// has changed.
        /// </summary>
        [Description("Occurs when the SelectedElementsStyle property has changed.")]
        public event EventHandler SelectedElementsStyleChanged
        {
            add { selectedElementsStyleChanged += value; }
            remove { selectedElementsStyleChanged -= value; }
        }

        internal event EventHandler<global::DateRangeEventArgs> ChangedFromClient
        {
            add { changedFromClient += value; }
            remove { changedFromClient -= value; }
        }

        internal event EventHandler StyleChanged
        {
            add { styleChanged += value; }
            remove { styleChanged -= value; }
        }

        internal event EventHandler MultipleChanged
        {
            add { multipleChanged += value; }
            remove { multipleChanged -= value; }
        }

        internal event EventHandler ContinuousChanged
        {
            add { continuousChanged += value; }
            remove { continuousChanged -= value; }
        }

        internal event EventHandler EnabledChanged
        {
            add { enabledChanged += value; }
            remove { enabledChanged -= value; }
        }
	}
}
