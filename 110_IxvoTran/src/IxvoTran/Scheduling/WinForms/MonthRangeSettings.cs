/*
 * Holds the month-range view settings, where each value is either set here or left unset so that
 * it is inherited. Each property keeps a sentinel meaning "unset": -1 for most integers, -2 for
 * HeaderSpacing, null for strings, Unspecified for the enums and Color.Empty for the shadow color.
 * A getter returns the local value if set, otherwise the value of the calendar's
 * GetViewSettings().MonthRangeSettings, and otherwise a built-in default when there is no
 * calendar. Setters validate, ignore unchanged values, store, and raise OnInternalSettingsChanged
 * with an update kind that fits the property (Layout, Range, Repaint or Scroll). ShouldSerialize
 * and Reset tie the per-property helpers together for designer persistence.
 */
using System;
using System.Windows.Forms;
using IxvoTran.Drawing;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Specifies view settings that are characteristic to month range views.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MonthRangeSettings : ViewSettings
	{
        /// <summary>
        /// A null calendar is accepted and yields standalone settings: every getter then falls back
        /// to its hard-coded default and the style has no cascade source.
        /// </summary>
        internal MonthRangeSettings(Calendar calendar)
            : base(calendar)
        {
            // Every field starts at its "unset" sentinel, so a new instance reports nothing to
            // serialize and inherits all values until one is assigned.
            this.months = -1;
            this.rows = -1;
            this.numMonths = -1;
            this.margin = -1;
            this.contentsMargin = -1;
            this.monthSpacing = -1;
            this.headerStyle = MonthRangeHeaderStyles.Unspecified;
            this.headerHeight = -1;
            // HeaderSpacing uses -2 rather than -1 as its sentinel because -1 is a legal value for
            // it (its setter accepts anything from -1 upward).
            this.headerSpacing = -2;
            // Null strings mean "inherit"; the getters treat only null, not an empty string, as
            // unset.
            this.titleFormat = null;
            this.titleSeparator = null;
            this.headerShadowStyle = ShadowStyle.Unspecified;
            // Color.Empty marks the shadow color as unset; any other color, including transparent
            // ones, counts as set.
            this.headerShadowColor = System.Drawing.Color.Empty;
            this.headerShadowOffset = -1;
            this.scrollInterval = -1;

            // Only with a calendar is there something to cascade from and a theme event to follow.
            if (calendar != null)
            {
                // The local style is built from the calendar's month-range style, and StyleChanged
                // is attached so that edits to it trigger a full layout update.
                this.style = new Style(calendar.GetViewSettings().MonthRangeSettings.Style);
                this.style.Changed +=
                    new EventHandler(StyleChanged);

                // The theme subscription lets OnOwnerThemeChanged re-point the cascade when the
                // owner's theme replaces its settings.
                calendar.ThemeChanged +=
                    new EventHandler(OnOwnerThemeChanged);
            }
            else
            {
                // Without a calendar the style has no cascade parent and no Changed handler, so
                // later edits to it raise no settings notification until the Style setter replaces
                // it.
                this.style = new Style();
            }
        }

        /// <summary>
        /// Returns true when at least one property holds a local value or the style itself has
        /// something to persist. Each check is cheap and the || stops at the first true one, so
        /// order does not affect the result.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeContentsMargin() ||
                ShouldSerializeHeaderHeight() ||
                ShouldSerializeHeaderShadowColor() ||
                ShouldSerializeHeaderShadowOffset() ||
                ShouldSerializeHeaderShadowStyle() ||
                ShouldSerializeHeaderSpacing() ||
                ShouldSerializeHeaderStyle() ||
                ShouldSerializeMargin() ||
                ShouldSerializeMonthSpacing() ||
                ShouldSerializeMonthsPerRow() ||
                ShouldSerializeNumberOfMonths() ||
                ShouldSerializeScrollInterval() ||
                ShouldSerializeStyle() ||
                ShouldSerializeTitleFormat() ||
                ShouldSerializeTitleSeparator() ||
                ShouldSerializeVisibleRows();
        }

        /// <summary>
        /// Restores every property to its unset sentinel by going through the public setters. Each
        /// setter that actually changes a value raises its own change notification, so a full reset
        /// can fire several layout, range, repaint and scroll updates in turn.
        /// </summary>
        internal void Reset()
        {
            ResetContentsMargin();
            ResetHeaderHeight();
            ResetHeaderShadowColor();
            ResetHeaderShadowOffset();
            ResetHeaderShadowStyle();
            ResetHeaderSpacing();
            ResetHeaderStyle();
            ResetMargin();
            ResetMonthSpacing();
            ResetMonthsPerRow();
            ResetNumberOfMonths();
            ResetScrollInterval();
            ResetStyle();
            ResetTitleFormat();
            ResetTitleSeparator();
            ResetVisibleRows();
        }

        /// <summary>
        /// Any change inside the current style can alter sizes, so it asks for a layout pass over
        /// every cell type, not only month-range cells.
        /// </summary>
        private void StyleChanged(object sender, EventArgs e)
        {
            OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
        }

        /// <summary>
        /// A theme change on the calendar reloads the style to cascade from, so unset style
        /// attributes follow the new theme while attributes set locally stay.
        /// </summary>
        private void OnOwnerThemeChanged(object sender, EventArgs e)
        {
            if (this.Calendar != null)
                this.style.SetCascadeStyle(this.Calendar.GetViewSettings().MonthRangeSettings.Style);
        }

		/// <summary>
		/// Gets or sets the default visual appearance of calendar elements.
		/// </summary>
		[Description("The default visual appearance of calendar elements.")]
		public override Style Style
		{
			get { return style; }
			set
            {
                // A null style is rejected before anything is detached, so a failed assignment
                // leaves the old style fully wired.
                if (value == null)
                    throw new ArgumentNullException("value",
                        SR.GetString("ExCantSetNull", "MonthRangeSettings.Style"));

                // The handler and the cascade are removed from the outgoing style first; otherwise
                // edits to a style no longer in use would still trigger layout passes here and it
                // would keep inheriting from the calendar.
                this.style.Changed -= new EventHandler(StyleChanged);
                this.style.SetCascadeStyle(null);

                // The new style object is used by reference; a style shared with other settings
                // objects will also receive this object's cascade and handler.
                style = value;

                // The cascade is set before the handler is attached, so wiring the new style
                // raises no StyleChanged of its own; the single notification below covers the
                // swap.
                if(this.Calendar != null)
                    this.style.SetCascadeStyle(this.Calendar.GetViewSettings().MonthRangeSettings.Style);

                this.style.Changed += new EventHandler(StyleChanged);
				OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
			}
		}

        /// <summary>
        /// Persistence of the style depends on the style's own state, not on whether the instance
        /// was replaced.
        /// </summary>
        private bool ShouldSerializeStyle()
        {
            return this.style.ShouldSerialize();
        }

        /// <summary>
        /// Resets the attributes inside the current style object and keeps the instance and its
        /// wiring, unlike assigning a new style through the setter.
        /// </summary>
        private void ResetStyle()
        {
            this.style.Reset();
        }

        /// <summary>
        /// Gets or sets the number of months to be displayed on a row.
        /// </summary>
        [Description("The number of months to be displayed on a row.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int MonthsPerRow
        {
            // Three-step resolution: a local value, then the calendar's month-range value, then 2.
            // For example, after MonthsPerRow = 3 the getter returns 3; after ResetMonthsPerRow it
            // returns the calendar's value, or 2 with no calendar.
            get
            {
                if (this.months != -1)
                    return this.months;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.MonthsPerRow;

                return 2;
            }

            set
            {
                // -1 passes validation because it is the "unset" sentinel used by
                // ResetMonthsPerRow; any other value must lie in 1 to 12, so 0 or 13 throws.
                if(value != -1 && (value < 1 || value > 12))
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueOutOfRange", value, "MonthsPerRow", 1, 12));

                // Setting the current value again returns early and raises no notification; this
                // also makes a repeated reset free.
                if (this.months == value)
                    return;

                this.months = value;
                // A changed column count only moves months around, so a layout update limited to
                // month-range cells is enough.
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeMonthsPerRow()
        {
            return this.months != -1;
        }

        private void ResetMonthsPerRow()
        {
            // Going through the setter instead of the field makes the reset raise a layout
            // notification when a local value was cleared.
            this.MonthsPerRow = -1;
        }

        /// <summary>
        /// Gets or sets the number of rows to display at the same time.
        /// </summary>
        [Description("The number of rows to display at the same time.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int VisibleRows
        {
            // Falls back to the calendar's value, and to 2 rows when there is no calendar.
            get
            {
                if (this.rows != -1)
                    return this.rows;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.VisibleRows;

                return 2;
            }

            set
            {
                // -1 is the sentinel; any other value below 1 throws, and there is no upper limit.
                if (value != -1 && value < 1)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThan", value, "VisibleRows", 1));

                if (this.rows == value)
                    return;

                this.rows = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeVisibleRows()
        {
            return this.rows != -1;
        }

        private void ResetVisibleRows()
        {
            this.VisibleRows = -1;
        }

        /// <summary>
        /// Gets or sets the total number of months to be displayed.
        /// </summary>
        [Description("The total number of months to be displayed.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int NumberOfMonths
        {
            // Falls back to the calendar's value, and to 4 months when there is no calendar.
            get
            {
                if (this.numMonths != -1)
                    return this.numMonths;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.NumberOfMonths;

                return 4;
            }

            set
            {
                if (value != -1 && value < 1)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThan", value, "NumberOfMonths", 1));

                if (this.numMonths == value)
                    return;

                this.numMonths = value;
                // Unlike the layout properties, this one raises a Range update, because the number
                // of months changes the span of dates being shown and not only their arrangement.
                OnInternalSettingsChanged(UpdateType.Range, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeNumberOfMonths()
        {
            return this.numMonths != -1;
        }

        private void ResetNumberOfMonths()
        {
            this.NumberOfMonths = -1;
        }

        /// <summary>
        /// Gets or sets the spacing between the contents border and the actual contents of the view.
        /// </summary>
        [Description("The spacing between the contents border and the actual contents of the view.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ContentsMargin
        {
            // Falls back to the calendar's value, and to 0 when there is no calendar; 0 is a legal
            // value here, not a sentinel.
            get
            {
                if (this.contentsMargin != -1)
                    return this.contentsMargin;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.ContentsMargin;

                return 0;
            }

            set
            {
                // The value != -1 test is kept, but since -1 is already below 0 and still allowed,
                // the accepted values are -1 (unset) and 0 upward.
                if (value != -1 && value < 0)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThanOrEqual", value, "ContentsMargin", 0));

                if (this.contentsMargin == value)
                    return;

                this.contentsMargin = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeContentsMargin()
        {
            return this.contentsMargin != -1;
        }

        private void ResetContentsMargin()
        {
            this.ContentsMargin = -1;
        }

        /// <summary>
        /// Gets or sets the spacing between the outermost border of the view and its contents.
        /// </summary>
        [Description("The spacing between the outermost border of the view and its contents.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Margin
        {
            get
            {
                if (this.margin != -1)
                    return this.margin;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.Margin;

                // The built-in outer margin is 1 while the inner contents margin defaults to 0.
                return 1;
            }

            set
            {
                if (value != -1 && value < 0)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThanOrEqual", value, "Margin", 0));

                if (this.margin == value)
                    return;

                this.margin = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeMargin()
        {
            return this.margin != -1;
        }

        private void ResetMargin()
        {
            this.Margin = -1;
        }

        /// <summary>
        /// Gets or sets the spacing between adjacent months.
        /// </summary>
        [Description("The spacing between adjacent months.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int MonthSpacing
        {
            get
            {
                if (this.monthSpacing != -1)
                    return this.monthSpacing;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.MonthSpacing;

                // Adjacent months touch by default when nothing is set and there is no calendar.
                return 0;
            }

            set
            {
                // Allows the sentinel -1 and any value from 0 upward; 0 means no gap.
                if (value != -1 && value < 0)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThanOrEqual", value, "MonthSpacing", 0));

                if (this.monthSpacing == value)
                    return;

                this.monthSpacing = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeMonthSpacing()
        {
            return this.monthSpacing != -1;
        }

        private void ResetMonthSpacing()
        {
            this.MonthSpacing = -1;
        }

        /// <summary>
        /// Gets or sets the style of the view's header.
        /// </summary>
        [Description("The style of the view's header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public MonthRangeHeaderStyles HeaderStyle
        {
            get
            {
                if (this.headerStyle != MonthRangeHeaderStyles.Unspecified)
                    return this.headerStyle;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.HeaderStyle;

                // With no calendar the header shows both the title and the buttons, combined as
                // flags.
                return MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons;
            }

            set
            {
                // The header style is not validated, so any combination of flags, including
                // Unspecified itself, is accepted; Unspecified then makes the getter inherit
                // again.
                if (this.headerStyle == value)
                    return;

                this.headerStyle = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeHeaderStyle()
        {
            return this.headerStyle != MonthRangeHeaderStyles.Unspecified;
        }

        private void ResetHeaderStyle()
        {
            this.HeaderStyle = MonthRangeHeaderStyles.Unspecified;
        }

        /// <summary>
        /// Gets or sets the height of the header.
        /// </summary>
        [Description("The height of the header.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int HeaderHeight
        {
            get
            {
                // Falls back to the calendar's value, and to a 24-unit header when there is no
                // calendar.
                if (this.headerHeight != -1)
                    return this.headerHeight;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.HeaderHeight;

                return 24;
            }

            set
            {
                if (value != -1 && value < 0)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThanOrEqual", value, "HeaderHeight", 0));

                if (this.headerHeight == value)
                    return;

                this.headerHeight = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeHeaderHeight()
        {
            return this.headerHeight != -1;
        }

        private void ResetHeaderHeight()
        {
            this.HeaderHeight = -1;
        }

        /// <summary>
        /// Gets or sets the amount of space between the headers.
        /// </summary>
        [Description("The amount of space between the headers.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int HeaderSpacing
        {
            get
            {
                // Only -2 means "inherit" here; a stored -1 is returned as a real value.
                if (this.headerSpacing != -2)
                    return this.headerSpacing;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.HeaderSpacing;

                return 0;
            }

            set
            {
                // Accepts -2 (unset) and any value from -1 upward; for example -3 throws, while -1
                // is stored and returned by the getter.
                if (value != -2 && value < -1)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThanOrEqual", value, "HeaderSpacing", -1));

                if (this.headerSpacing == value)
                    return;

                this.headerSpacing = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeHeaderSpacing()
        {
            return this.headerSpacing != -2;
        }

        private void ResetHeaderSpacing()
        {
            this.HeaderSpacing = -2;
        }

        /// <summary>
        /// Gets or sets the string used to format the year's title
        /// </summary>
        [Description("The string used to format the year's title")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string TitleFormat
        {
            get
            {
                if (this.titleFormat != null)
                    return this.titleFormat;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.TitleFormat;

                return StringResources.GetString(22664);
            }

            set
            {
                // Null is not checked and means "inherit"; non-null strings are tried before they
                // are stored.
                if (value != null)
                {
                    try
                    {
                        // Formatting the current date with the candidate string lets
                        // DateTime.ToString throw FormatException for an invalid pattern, so a bad
                        // format never reaches titleFormat; the rethrow keeps the original
                        // exception.
                        DateTime dt = DateTime.Now;
                        dt.ToString(value);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                // Plain string equality is used, so assigning an equal string of the same content
                // raises no update.
                if (this.titleFormat == value)
                    return;

                this.titleFormat = value;
                // A title format change only alters text, so a repaint is requested instead of a
                // layout pass.
                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeTitleFormat()
        {
            return this.titleFormat != null;
        }

        private void ResetTitleFormat()
        {
            this.TitleFormat = null;
        }

        /// <summary>
        /// Gets or sets the string used as a title separator in an year view that displays more than 1 month at a time.
        /// </summary>
        [Description("The string used as a title separator in an year view that displays more than 1 month at a time.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string TitleSeparator
        {
            get
            {
                if (this.titleSeparator != null)
                    return this.titleSeparator;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.TitleSeparator;

                // The fallback separator comes from the string resources when there is neither a
                // local value nor a calendar.
                return StringResources.GetString(22693);
            }

            // The separator is not validated; an empty string counts as set, and only null makes
            // the getter inherit again.
            set
            {
                if (this.titleSeparator == value)
                    return;

                this.titleSeparator = value;
                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeTitleSeparator()
        {
            return this.titleSeparator != null;
        }

        private void ResetTitleSeparator()
        {
            this.TitleSeparator = null;
        }

        /// <summary>
        /// Gets or sets the style of the shadows cast by headers.
        /// </summary>
        [Description("The style of the shadows cast by headers.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ShadowStyle HeaderShadowStyle
        {
            get
            {
                if (this.headerShadowStyle != ShadowStyle.Unspecified)
                    return this.headerShadowStyle;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.HeaderShadowStyle;

                // With no calendar, headers cast no shadow unless a style is set explicitly.
                return ShadowStyle.None;
            }

            set
            {
                if (this.headerShadowStyle == value)
                    return;

                this.headerShadowStyle = value;
                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeHeaderShadowStyle()
        {
            return this.headerShadowStyle != ShadowStyle.Unspecified;
        }

        private void ResetHeaderShadowStyle()
        {
            this.HeaderShadowStyle = ShadowStyle.Unspecified;
        }

        /// <summary>
        /// Gets or sets the color of the header shadow.
        /// </summary>
        [Description("The color of the header shadow.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color HeaderShadowColor
        {
            get
            {
                // Color.Equals compares the color's state as well as its ARGB value, so only
                // Color.Empty itself, not a color with the same channels, reads as unset.
                if (!this.headerShadowColor.Equals(System.Drawing.Color.Empty))
                    return this.headerShadowColor;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.HeaderShadowColor;

                // The built-in shadow is black with alpha 100 of 255, so it is partly see-through.
                return System.Drawing.Color.FromArgb(100, 0, 0, 0);
            }

            set
            {
                // The same Equals comparison decides whether the value changed, so assigning an
                // identical color raises no repaint.
                if (this.headerShadowColor.Equals(value))
                    return;

                this.headerShadowColor = value;
                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeHeaderShadowColor()
        {
            return !this.headerShadowColor.Equals(Color.Empty);
        }

        private void ResetHeaderShadowColor()
        {
            this.HeaderShadowColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the offset of the shadows from the headers that cast them.
        /// </summary>
        [Description("The offset of the shadows from the headers that cast them.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int HeaderShadowOffset
        {
            get
            {
                if (this.headerShadowOffset != -1)
                    return this.headerShadowOffset;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.HeaderShadowOffset;

                return 3;
            }
            
            set
            {
                // Allows the sentinel -1 or an offset from 1 to 5; 0 and 6 both throw.
                if (value != -1 && (value < 1 || value > 5))
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueOutOfRange", value, "HeaderShadowOffset", 1, 5));

                if (this.headerShadowOffset == value)
                    return;

                this.headerShadowOffset = value;
                // Shadow settings change only drawing, not geometry, so each shadow property
                // raises a repaint and no layout.
                OnInternalSettingsChanged(UpdateType.Repaint, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeHeaderShadowOffset()
        {
            return this.headerShadowOffset != -1;
        }

        private void ResetHeaderShadowOffset()
        {
            this.HeaderShadowOffset = -1;
        }

        /// <summary>
        /// Gets or sets the number of months to scroll the view back or forth in time when a scroll button is pressed.
        /// </summary>
        [Description("The number of months to scroll the view back or forth in time when a scroll button is pressed.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ScrollInterval
        {
            get
            {
                if (this.scrollInterval != -1)
                    return this.scrollInterval;

                if (this.Calendar != null)
                    return this.Calendar.GetViewSettings().MonthRangeSettings.ScrollInterval;

                // Falls back to the calendar's value, and to 4 months per scroll button press when
                // there is no calendar.
                return 4;
            }

            set
            {
                if (value != -1 && value < 1)
                    ScheduleHelpers.ThrowArgumentOutOfRange("value",
                        SR.GetString("ExValueLargerThan", value, "ScrollInterval", 1));

                if (this.scrollInterval == value)
                    return;

                this.scrollInterval = value;
                // A scroll update is raised, separate from layout and range, since only the step
                // of the scroll buttons changes.
                OnInternalSettingsChanged(UpdateType.Scroll, CellTypeFlags.MonthRange);
            }
        }

        private bool ShouldSerializeScrollInterval()
        {
            return this.scrollInterval != -1;
        }

        private void ResetScrollInterval()
        {
            // Clearing the local interval makes the view take the calendar's step, or 4, on the
            // next scroll.
            this.ScrollInterval = -1;
        }

		/// <summary>
		/// Gets the time interval following or preceding the specified date.
		/// </summary>
		/// <param name="d">Any date.</param>
		/// <param name="key">Virtual key that specifies left, right, up or down arrow keys</param>		
		/// <param name="forward">If TRUE, returns the interval following the date, else the one preceding it.</param>
		internal override TimeSpan GetSnapOffset(
			DateTime d, Keys key, bool forward, Rectangle bounds, RightToLeft rtol)
		{
			// Maps arrow keys to day offsets on the month grid: horizontal keys move one day,
			// vertical keys move one week, and other keys move nothing.
			switch(key)
			{
				case Keys.Left:
                    // In right-to-left layout the horizontal keys are mirrored: Left adds a day
                    // (+1) and Right takes one away (-1), matching the flipped order of days on
                    // screen.
                    if (rtol == RightToLeft.Yes)
                        return new TimeSpan(1, 0, 0, 0);
					return new TimeSpan(-1, 0, 0, 0);

				// Up and Down are not mirrored; Up always goes back 7 days and Down forward 7,
				// whatever the reading direction.
				case Keys.Up:
                    return new TimeSpan(-7, 0, 0, 0);

                case Keys.Right:
                    if (rtol == RightToLeft.Yes)
                        return new TimeSpan(-1, 0, 0, 0);
                    return new TimeSpan(1, 0, 0, 0);

				case Keys.Down:
                    return new TimeSpan(7, 0, 0, 0);

				// Keys other than the four arrows return a zero offset, so the date stays where it
				// is.
				default:
					return TimeSpan.Zero;
			}
		}

		/// <summary>
		/// Month-range views always report a horizontal orientation to the base class.
		/// </summary>
		internal override Orientation Layout
		{
			get { return Orientation.Horizontal; }
		}

		/// <summary>
		/// Backing fields for the properties above; each holds its sentinel until a value is set,
		/// and the getters never return the sentinel itself.
		/// </summary>
		private Style style;
		private int months;
		private int rows;
		private int numMonths;
		private int contentsMargin;
		private int margin;
		private int monthSpacing;
		private MonthRangeHeaderStyles headerStyle;
		private int headerHeight;
		/// <summary>
		/// This is the only integer field whose "unset" marker is -2 instead of -1.
		/// </summary>
		private int headerSpacing;
		private string titleFormat;
		private string titleSeparator;
		private ShadowStyle headerShadowStyle;
		private System.Drawing.Color headerShadowColor;
		private int headerShadowOffset;
		private int scrollInterval;
	}
}
